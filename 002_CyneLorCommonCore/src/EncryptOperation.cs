/*
 * Encrypts and decrypts strings with DES or AES, using a key held in a static field; GetEncString
 * and GetDecryptString pick the algorithm by their AESEnable flag, and the flag must match between
 * the two calls. Both algorithms build Key and IV from the same UTF-8 key bytes through
 * ResizeBytesArray, so a given string always encrypts to the same Base64 text. Every private
 * routine catches all exceptions, logs them and returns string.Empty. The class also lists the
 * physical addresses of active network interfaces and returns the machine name in DES-encrypted
 * form.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace CyneLor.Common.Core
{
	/// <summary>
	/// 暗号/復号化操作クラス
	/// </summary>
	public class EncryptOperation
	{
		/// <summary>ログ</summary>
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>暗号化鍵</summary>
		private static string? encKey = "ENCRYPTION_KEY_PLACEHOLDER";
		/// <summary>
		/// 文字列を暗号化
		/// </summary>
		/// <param name="str">暗号化する文字列</param>
		/// <param name="key">暗号化鍵</param>
		/// <returns>暗号化した文字列</returns>
		private static string EncryptString(string str, string key)
		{
			// Any failure, including a null str or key, ends in the catch below, so callers get
			// string.Empty rather than an exception.
			try
			{
				// 文字列を UTF-8 の byte 配列に
				byte[] d = System.Text.Encoding.UTF8.GetBytes(str);

				// 暗号化鍵をbyte配列に変換
				byte[] k = System.Text.Encoding.UTF8.GetBytes(key);

				// DESCryptoServiceProviderオブジェクトの作成
				var des = new System.Security.Cryptography.DESCryptoServiceProvider();

				// 共有鍵のサイズになるようにリサイズ
				des.Key = ResizeBytesArray(k, des.Key.Length);

				// 初期化ベクタのサイズになるようにリサイズ
				des.IV = ResizeBytesArray(k, des.IV.Length);


				// 暗号化するためのストリームを作成
				var encStream = new System.IO.MemoryStream();
				// 暗号化するためのオブジェクトを作成
				var decryptor = des.CreateEncryptor();
				var csencStream = new System.Security.Cryptography.CryptoStream(encStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);

				// 暗号化
				csencStream.Write(d, 0, d.Length);
				// Writes the final padded block (the provider defaults to CBC with PKCS7), so
				// ToArray must follow this call. A 5-byte input gives 8 bytes, or 12 Base64
				// characters; an 8-byte input gives 16 bytes, or 24 characters.
				csencStream.FlushFinalBlock();

				// 暗号化されたバイト配列を作成
				byte[] enc = encStream.ToArray();
				csencStream.Close();
				encStream.Close();

				logger.Info("EncryptString()");

				// 暗号化されたバイト配列を BASE64 文字列に変換して返す
				return Convert.ToBase64String(enc);
			}
			catch (Exception ex)
			{
				logger.Error("EncryptString() ex:{0}", ex.Message);
				return string.Empty;
			}
		}

		/// <summary>
		/// Follows the same flow as EncryptString but with AES; its output differs from the DES
		/// version, and in this class only DecryptStringAES reads it. A 5-byte input pads to one
		/// 16-byte block, or 24 Base64 characters.
		/// </summary>
		private static string EncryptStringAES(string str, string key)
		{
			try
			{
				byte[] d = System.Text.Encoding.UTF8.GetBytes(str);

				using (Aes aes = Aes.Create())
				{
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;

					byte[] k = System.Text.Encoding.UTF8.GetBytes(key);
					// The default key that Aes.Create makes is read only for its size, 32 bytes,
					// and the IV only for its size, 16 bytes.
					aes.Key = ResizeBytesArray(k, aes.Key.Length);
					aes.IV = ResizeBytesArray(k, aes.IV.Length);

					using (var encStream = new MemoryStream())
					{
						using (var encryptor = aes.CreateEncryptor())
						using (var csEncStream = new CryptoStream(encStream, encryptor, CryptoStreamMode.Write))
						{
							csEncStream.Write(d, 0, d.Length);
							csEncStream.FlushFinalBlock();
							byte[] enc = encStream.ToArray();
							logger.Info("EncryptString()");
							return Convert.ToBase64String(enc);
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error("EncryptString() ex:{0}", ex.Message);
				return string.Empty;
			}
		}

		/// <summary>
		/// 文字列を復号化
		/// </summary>
		/// <param name="str">暗号化されている文字列</param>
		/// <param name="key">暗号化鍵</param>
		/// <returns>復号化した文字列</returns>
		private static string DecryptString(string str, string key)
		{
			// Invalid Base64 or a padding error throws and ends in string.Empty, the same result
			// as decrypting an encrypted empty string, so the two cannot be told apart.
			try
			{
				// DESCryptoServiceProviderオブジェクトの作成
				var des = new System.Security.Cryptography.DESCryptoServiceProvider();

				// 暗号化鍵をbyte配列に変換
				byte[] k = System.Text.Encoding.UTF8.GetBytes(key);

				// 共有鍵のサイズになるようにリサイズ
				des.Key = ResizeBytesArray(k, des.Key.Length);

				// 初期化ベクタのサイズになるようにリサイズ
				des.IV = ResizeBytesArray(k, des.IV.Length);

				// 復号化するためのストリームを作成
				var fromStream = new System.IO.MemoryStream(Convert.FromBase64String(str));

				// 復号化するためのオブジェクトを作成
				var decryptor = des.CreateDecryptor();
				var csStream = new System.Security.Cryptography.CryptoStream(fromStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);
				// Reads the plaintext back as UTF-8, the encoding EncryptString used.
				var sr = new System.IO.StreamReader(csStream, System.Text.Encoding.UTF8);

				// 復号化
				string ret = sr.ReadToEnd();

				sr.Close();
				csStream.Close();
				fromStream.Close();

				logger.Info("DecryptString()");

				return ret;
			}
			catch (Exception ex)
			{
				logger.Error("DecryptString() str:{0} ex:{1}", str, ex.Message);
				return string.Empty;
			}
		}
		/// <summary>
		/// Mirrors EncryptStringAES; the key must derive the same 32-byte Key and 16-byte IV.
		/// </summary>
		private static string DecryptStringAES(string str, string key)
		{
			try
			{
				using (Aes aes = Aes.Create())
				{
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;

					byte[] k = System.Text.Encoding.UTF8.GetBytes(key);
					aes.Key = ResizeBytesArray(k, aes.Key.Length);
					aes.IV = ResizeBytesArray(k, aes.IV.Length);

					using (var fromStream = new MemoryStream(Convert.FromBase64String(str)))
					{
						using (var decryptor = aes.CreateDecryptor())
						using (var csStream = new CryptoStream(fromStream, decryptor, CryptoStreamMode.Read))
						using (var sr = new StreamReader(csStream, System.Text.Encoding.UTF8))
						{
							string ret = sr.ReadToEnd();
							logger.Info("DecryptString()");
							return ret;
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error("DecryptString() str:{0} ex:{1}", str, ex.Message);
				return string.Empty;
			}
		}

		/// <summary>
		/// Byte配列のサイズを変更する
		/// </summary>
		/// <param name="bytes">サイズを変更するbyte[]</param>
		/// <param name="newSize">新しいサイズ</param>
		private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
		{
			//新しいbyte配列を用意する
			byte[] newBytes = new byte[newSize];

			//byte配列のサイズの比較
			//新しいほうが大きいか同じ場合
			if (bytes.Length <= newSize)
			{
				//同じところまでコピーする
				for (var i = 0; i < bytes.Length; i++)
				{
					// A short key is copied and zero-padded, so 5 key bytes into 8 leave bytes 5
					// to 7 at zero.
					newBytes[i] = bytes[i];
				}
			}
			else
			{
				//newBytesのインデックス
				int j = 0;
				//bytes配列のすべての要素について
				for (int i = 0; i < bytes.Length; i++)
				{
					//排他的論理和を求める
					newBytes[j] ^= bytes[i];
					// A long key is folded by XOR, so 10 bytes into 8 give newBytes[0] = b0^b8 and
					// newBytes[1] = b1^b9, with b2 to b7 unchanged.
					j++;
					//newBytesの最後まで来たら、最初に戻る
					if (j >= newBytes.Length)
					{
						j = 0;
					}
				}
			}

			return newBytes;
		}

		/// <summary>
		/// PHYSICAL Address取得
		/// </summary>
		/// <returns>PhysicalAddressの配列</returns>
		public static List<PhysicalAddress> GetPhysicalAddress()
        {
            List<PhysicalAddress> phs = new List<PhysicalAddress>();

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
				// Keeps only interfaces that are up and are neither Unknown nor Loopback; the list
				// can be empty.
				if ((OperationalStatus.Up == nic.OperationalStatus) &&
					(NetworkInterfaceType.Unknown != nic.NetworkInterfaceType)&&
					(NetworkInterfaceType.Loopback != nic.NetworkInterfaceType))
					phs.Add(nic.GetPhysicalAddress());
            }

            logger.Info("GetPhysicalAddress()");
            return phs;
        }

        /// <summary>
        /// マシン名を取得
        /// </summary>
        /// <returns>暗号化したマシン名</returns>
        public static string GetMachineName()
        {
            // Always uses DES, whatever AESEnable callers use elsewhere, so the value only matches
            // others made this way; it is empty if encryption failed.
            string domain = EncryptString(Environment.MachineName.ToString(), encKey);
            domain = new string(domain.Where(c => !char.IsControl(c)).ToArray());

            logger.Info("GetMachineName() domain:{0}", domain);
            return domain;
        }

        /// <summary>
        /// 暗号化
        /// </summary>
        /// <param name="str">元文字</param>
        /// <returns>暗号化された文字</returns>
        public static string GetEncString(string str, bool AESEnable=false)
        {
			string ret = string.Empty;
			
			// The same flag value must be passed to GetDecryptString to read this result back.
			if (AESEnable)
			{
				ret = EncryptStringAES(str, encKey);
            }
			else
			{
				ret = EncryptString(str, encKey);
			}

			return ret;
        }

        /// <summary>
        /// 復号化
        /// </summary>
        /// <param name="str">暗号化された文字</param>
        /// <returns>復号化された文字</returns>
        public static string GetDecryptString(string str, bool AESEnable=false)
        {
			string ret = string.Empty;

			if (AESEnable)
			{
				ret = DecryptStringAES(str, encKey);
			}
			else
			{
				ret = DecryptString(str, encKey);
			}
			return ret;
		}
	}
}
