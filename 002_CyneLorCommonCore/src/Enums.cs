/*
 * Groups the shared enums as nested types, used as Enums.X or through using static. Members
 * without a value follow the previous one plus one, so AnswerCode.NON is 2, ConnectionState.OK is
 * 1 and DISCON is 2.
 */
namespace CyneLor.Common.Core
{
	/// <summary>
	/// Enums
	/// </summary>
	public class Enums
	{

		/// <summary>
		/// SaveFileTypeName
		/// </summary>
		public enum SaveFileTypeName
		{
			/// <summary>
			/// These are numbered 0 to 3, so JPG is 1 here but 0 in RasterImageFormat; casting one
			/// to the other by number shifts the format.
			/// </summary>
			PDF,
			JPG,
			PNG,
			BMP
		}

		/// <summary>RasterImageFormat</summary>
		public enum RasterImageFormat { JPG = 0, PNG, BMP, }

		/// <summary>RotateFlip</summary>
		public enum RotateFlip { Left = 1, Right = 2 }
		/// <summary>回転</summary>
		public enum Rot { deg0 = 0, deg90 = 90, deg180 = 180, deg270 = 270 }
        /// <summary>Answer</summary>
        public enum AnswerCode { ERR = -1, NAK = 0, ACK = 1, NON };
		/// <summary>Connect</summary>
		public enum ConnectionState { ERR = -1, NON = 0, OK, DISCON }; //接続状況


		/// <summary>
		/// default(PathType) is NotExists, since NotExists is 0.
		/// </summary>
		public enum PathType { NotExists = 0, File, Directory };


		/// <summary>バージョンアップの必要性</summary>
		public enum Require { Error = -1, NoNeed = 0, Required, MajorVersionUp };


		/// <summary>ダイアログの選択情報</summary>

		public enum DialogResult { None = 0, OK, Cancel, Yes, No, Close };

		/// <summary>
		/// ACK is the only positive value and NONE is 0; every other member is a distinct negative
		/// from -1 to -14.
		/// </summary>
		public enum LicenseEnum 
		{	
			  /// <summary>エラー</summary> 
			  ERROR = -1
			  /// <summary>なし</summary> 
			, NONE = 0
			  /// <summary>肯定</summary> 
			, ACK = 1  //正常
			  /// <summary>否定</summary> 
			, NACK = -2       //ネガティブ
			  /// <summary>失敗</summary> 
			, DEACTIVATE_FAILED = -3

			  /// <summary>ドメイン無し</summary> 
			, NO_DOMAIN = -4

			  /// <summary>失敗</summary> 
			, NACK_SERVER = -5

			  /// <summary>ライセンスキーが正しくない</summary> 
			, NOT_EXIST_PRODUCT = -6

			  /// <summary>インスタンス数が正しくない</summary> 
			, NOT_AVAILABLE_NUMBER = -7
			
			  /// <summary>有効化しているドメインがある</summary> 
			, ALREADY_ACTIVATE_OTHER = -8

			  /// <summary>ライセンス認証無視</summary> 
			, IGNORE_LICENSE = -9

			  /// <summary>有効化失敗</summary> 
			, ACTIVATE_FAILED = -10
			 
			  /// <summary>レスポンスが無い</summary> 
			, NO_RESPONSE = -11
			
			  /// <summary>サーバー接続失敗</summary> 
			, SERVER_CONNECTION_FAILED = -12
			
			  /// <summary>サーバータイムアウト</summary> 
			, SERVER_TIMEOUT = -13
			
			  /// <summary>ドメイン数が上限に達した</summary> 
			, REACHED_MAX_NUMBER_DOMAIN = -14
		}
	}
}
