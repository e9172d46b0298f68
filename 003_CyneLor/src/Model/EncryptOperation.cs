/*
 * Provides two kinds of encryption. Strings are encrypted with DES under a fixed built-in key and
 * returned as Base64; this is used for the machine name and for values kept in the registry. Files
 * are compressed with Deflate and then encrypted with AES in CBC mode, with a random IV written
 * unencrypted at the start of the output. The string methods catch every exception and return
 * null, while the file methods let exceptions reach the caller. Decode reverses Encode only
 * because both use the same key text, block size, mode and IV-first layout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using static System.Environment;
using System.Linq;
using System.IO;
using System.IO.Compression;
using NLog;

namespace CyneLor.Model
{
    public class EncryptOperation
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Key text for the AES file methods. Its UTF-8 bytes must form a valid AES key length (16,
        /// 24 or 32 bytes), or assigning aes.Key throws; any length other than 16 also changes the
        /// KeySize of 128 set just before it.
        /// </summary>
        private const string encKeyText = "REPLACE_WITH_KEY";

        /// <summary>
        /// Key text for the DES string methods. ResizeBytesArray fits it to the 8-byte DES key and
        /// IV, so text of any length is accepted.
        /// </summary>
        private static string encKey = "REPLACE_WITH_ENC_KEY";

        /// <summary>
        /// Chunk size of the copy loops in Encode and Decode.
        /// </summary>
        private const int BUFFER_SIZE = 4096;
        private const int KEY_SIZE = 128;
        private const int BLOCK_SIZE = 128;

        /// <summary>
        /// Encrypts the UTF-8 bytes of str with DES and returns the cipher bytes as Base64. Key and
        /// IV both come from the same key text, so the same str and key always give the same
        /// output; LocalLicenseChecker relies on this when it compares a freshly encrypted machine
        /// name with the stored one.
        /// </summary>
        private string EncryptString(string str, string key)
        {
            try
            {
                /*
                 * TripleDESCryptoServiceProviderクラスは、キーの長さによって、
                 * トリプルDESとオリジナルのDES方式を使ったアルゴリズムを自動選択するらしいです。
                 * DESCryptoServiceProviderクラスは、8バイトの値しか指定できませんが、
                 * トリプルDESなら128ビット (バイトにすると16バイト) もしくは 192ビット(24バイト) の値を指定できます。
                 */

                // 暗号化する文字列を符号化
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(str);


                /************ 暗号化 ************/
                // DESCryptoServiceProviderオブジェクトの作成
                DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 
                // 共有キーと初期化ベクトルを設定
                byte[] keyBytes = Encoding.UTF8.GetBytes(key);
                // DES takes exactly 8 bytes for Key and for IV. Shorter key text is padded with
                // zeros, and longer text is folded in by XOR.
                des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
                des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

                // 暗号化データ格納先指定
                MemoryStream msEncrypt = new MemoryStream();

                // 暗号化オブジェクトの作成
                ICryptoTransform encryptor = des.CreateEncryptor();
                
                // 暗号ストリームを作成
                CryptoStream encStream =
                    new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                // 暗号化する文字列を書き込む
                encStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the last padded block. ToArray is called after it, so the
                // output includes those final bytes.
                encStream.FlushFinalBlock();
                byte[] dest = msEncrypt.ToArray();
                //リソースを解放する
                encStream.Close();
                msEncrypt.Close();
                logger.Info("EncryptString()");
                return Convert.ToBase64String(dest);
            }
            catch (Exception e)
            {
                logger.Error("EncryptString() ex:{0}", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverses EncryptString by Base64-decoding str, decrypting it with the same key-derived
        /// Key and IV, and reading the plain bytes as UTF-8. Invalid Base64, a different key or bad
        /// padding throws inside the try. The exception is logged together with the input, and the
        /// method returns null.
        /// </summary>
        private string DecryptString(string str, string key)
        {
            try
            {
                // DESCryptoServiceProviderオブジェクトの作成
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // 共有キーと初期化ベクトルを設定

                byte[] keyBytes = Encoding.UTF8.GetBytes(key);
                // Key and IV must be derived exactly as in EncryptString, or the padding check
                // fails on decryption.
                des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
                des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

                // 復号化するファイルからデータを取得可能な ストリームを作成
                MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(str));
                // 暗号化オブジェクトの作成

                ICryptoTransform decryptor = des.CreateDecryptor();

                // 暗号ストリームを作成
                CryptoStream decStream =
                    new CryptoStream(msDecrypt, decryptor,
                        CryptoStreamMode.Read);

                // 複号化したデータを文字列として読み取る
                StreamReader srDecrypt = new StreamReader(decStream, Encoding.UTF8);
                string plainText = srDecrypt.ReadToEnd();

                //リソースを解放する
                srDecrypt.Close();
                decStream.Close();
                msDecrypt.Close();
                logger.Info("DecryptString()");
                return plainText;
            }
            catch (Exception e)
            {
                logger.Error("DecryptString() str:{0} ex:{1}", str, e.Message);
                return null;
            }
        }
        /// <summary>
        /// 指定したバイト配列を結合して、指定したサイズのバイト配列にして返す
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        /// <param name="newSize">結合サイズ</param>
        /// <returns>結合したバイト配列</returns>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            // Example with newSize 8: a 5-byte input is copied to positions 0–4, and positions 5–7
            // stay 0. A 10-byte input first fills positions 0–7, then j wraps to 0, so byte 8 is
            // XORed into position 0 and byte 9 into position 1.
            byte[] newBytes = new byte[newSize];
            if (bytes.Length <= newSize)
            {
                //受け取ったバイト配列の方が小さい場合
                //足りない分に0を追加する
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            //受け取ったバイト配列の方が大きい場合
            else
            {
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // XOR, not assignment, so bytes past newSize mix into the earlier bytes
                    // instead of overwriting them.
                    newBytes[j++] ^= bytes[i];
                    if (j >= newBytes.Length)
                    {
                        //最後まで行ったら最初に戻す
                        j = 0;
                    }
                }
            }
            return newBytes;
        }

        private uint CRYPT = 305;
        /// <summary>
        /// XORs cry with CRYPT and reports whether the upper 16 bits equal the lower 16 bits.
        /// Example: 0x01310000 ^ 305 (0x131) gives 0x01310131, whose halves are equal, so the
        /// result is true. 0x00010001 gives 0x00010130, whose halves differ, so the result is
        /// false.
        /// </summary>
        private bool s_d(uint cry)
        {
            cry ^= CRYPT;
            uint sec = cry >> 16;
            uint first = cry & 0x0000FFFF;

            return (sec == first);
        }
        /// <summary>
        /// Mac address (up, not unknown and not loopback)
        /// </summary>
        /// <returns>MAC address list</returns>
        public List<PhysicalAddress> GetPhysicalAddress()
        {
            List<PhysicalAddress> list = new List<PhysicalAddress>();

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in adapters)
            {
                // An adapter is kept only if it is up and its type is neither Unknown nor
                // Loopback. The list is empty when no adapter qualifies.
                if (OperationalStatus.Up == adapter.OperationalStatus && NetworkInterfaceType.Unknown != adapter.NetworkInterfaceType && NetworkInterfaceType.Loopback != adapter.NetworkInterfaceType)
                {
                    list.Add(adapter.GetPhysicalAddress());
                }
            }
            logger.Info("GetPhysicalAddress()");
            return list;
        }

        /// <summary>
        /// コンピュータ名をEncryptして、制御文字を削除する
        /// </summary>
        /// <returns>変換したコンピュータ名</returns>
        public string GetMachineName()
        {
            // Because the DES string encryption is deterministic, the same computer name always
            // yields the same string. If EncryptString returns null, the Where call on the next
            // line throws instead of returning null.
            string name = MachineName;
            string encname = EncryptString(name.ToString(), encKey);
            encname = new string(encname.Where(c => !Char.IsControl(c)).ToArray());
            logger.Info("GetMachineName() domain:{0}", encname);
            return encname;
        }

        /// <summary>
        /// Uses the shared string key and returns null on failure.
        /// </summary>
        public string GetEncString(string str)
        {
            return EncryptString(str, encKey);
        }

        /// <summary>
        /// Reverses GetEncString and GetMachineName, which share the same key, and returns null on
        /// failure.
        /// </summary>
        internal string GetDecryptString(String str)
        {
            return DecryptString(str, encKey);
        }
        /// <summary>
        /// srcファイルを圧縮・暗号して、dstファイルに出力する。
        /// </summary>
        /// <param name="src">暗号するファイル</param>
        /// <param name="dst">暗号したデータを出力するファイル</param>
        public static void Encode(string src, string dst)
        {
            // AES暗号化サービスプロバイダ
            using (AesManaged aes = new AesManaged())
            {
                // 鍵長
                aes.KeySize = KEY_SIZE;
                // ブロックサイズ
                aes.BlockSize = BLOCK_SIZE;
                // 暗号利用モード
                aes.Mode = CipherMode.CBC;
                // 共通鍵
                aes.Key = Encoding.UTF8.GetBytes(encKeyText);
                // 共通初期化ベクタを生成
                aes.GenerateIV();
                // A new random IV on each call means encrypting the same file twice gives
                // different bytes. The IV goes into the file before the cipher text so that Decode
                // can read it back.
                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (FileStream fs = new FileStream(dst, FileMode.Create, FileAccess.Write))
                {
                    // 初期化ベクタ書き
                    fs.Write(aes.IV, 0, aes.IV.Length);

                    // CryptoStreamを作成
                    using (CryptoStream cs = new CryptoStream(fs, encryptor, CryptoStreamMode.Write))
                    {
                        // Data flows from source through Deflate and AES into fs. The nested
                        // usings dispose in reverse order, so Deflate flushes its last compressed
                        // bytes before CryptoStream writes its final padded block.
                        using (DeflateStream ds = new DeflateStream(cs, CompressionMode.Compress))
                        {
                            using (FileStream source = new FileStream(src, FileMode.Open, FileAccess.Read))
                            {
                                byte[] data = new byte[BUFFER_SIZE];
                                int readSize = source.Read(data, 0, data.Length);

                                // Read returns 0 only at end of file, so the loop copies every
                                // byte, including a final partial chunk.
                                while (readSize > 0)
                                {
                                    ds.Write(data, 0, readSize);
                                    readSize = source.Read(data, 0, data.Length);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// srcファイルを復号・展開して、dstファイルに出力する。
        /// </summary>
        /// <param name="src">暗号されたファイル</param>
        /// <param name="dst">復号したデータを出力するファイル</param>
        public void Decode(string src, string dst)
        {
            // AES暗号化サービスプロバイダ
            using (AesManaged aes = new AesManaged())
            {
                // 鍵長
                aes.KeySize = KEY_SIZE;
                // ブロックサイズ
                aes.BlockSize = BLOCK_SIZE;
                // 暗号利用モード
                aes.Mode = CipherMode.CBC;
                // 共通鍵
                aes.Key = Encoding.UTF8.GetBytes(encKeyText);

                // The file layout must match Encode's: the first IV-length bytes (16 for a 128-bit
                // block) are the IV, and everything after them is cipher text.
                using (FileStream fs = new FileStream(src, FileMode.Open, FileAccess.Read))
                {
                    // 初期化ベクタ読み
                    byte[] hsIV = new byte[aes.IV.Length];
                    fs.Read(hsIV, 0, hsIV.Length);
                    // 初期化ベクタ設定
                    aes.IV = hsIV;
                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                    // CryptoStreamを作成
                    using (CryptoStream cs = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
                    {
                        // Decompression reads through decryption, the reverse of Encode's order. A
                        // different key or a corrupt file surfaces as an exception from Read,
                        // which this method does not catch.
                        using (DeflateStream ds = new DeflateStream(cs, CompressionMode.Decompress))
                        {
                            // The destination is created or truncated before any data is read, so
                            // a decode that fails partway can leave an empty or partial output
                            // file.
                            using (FileStream destination = new FileStream(dst, FileMode.Create, FileAccess.Write))
                            {
                                byte[] data = new byte[BUFFER_SIZE];
                                int readSize = ds.Read(data, 0, data.Length);

                                while (readSize > 0)
                                {
                                    destination.Write(data, 0, readSize);
                                    readSize = ds.Read(data, 0, data.Length);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
