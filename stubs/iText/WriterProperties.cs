// iText 7 (iText.Kernel.Pdf の PdfVersion, EncryptionConstants, WriterProperties) の代替。
// Stand-in for iText 7's PdfVersion, EncryptionConstants and WriterProperties: only what 005_PDFReducer calls.
namespace iText.Kernel.Pdf
{
    /// <summary>
    /// PDF バージョン (PDFsharp の Version 値: 14 = PDF 1.4)
    /// </summary>
    public class PdfVersion
    {
        public static readonly PdfVersion PDF_1_4 = new PdfVersion(14);
        public static readonly PdfVersion PDF_1_5 = new PdfVersion(15);
        public static readonly PdfVersion PDF_1_6 = new PdfVersion(16);
        public static readonly PdfVersion PDF_1_7 = new PdfVersion(17);

        internal int Value { get; }

        private PdfVersion(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// 暗号化方式
    /// </summary>
    public static class EncryptionConstants
    {
        /// <summary>
        /// AES 256 ビット (PDFsharp の V5 セキュリティハンドラー)
        /// </summary>
        public const int ENCRYPTION_AES_256 = 3;
    }

    /// <summary>
    /// 書き込み設定: バージョンと暗号化
    /// </summary>
    public class WriterProperties
    {
        internal PdfVersion Version { get; private set; } = PdfVersion.PDF_1_7;
        internal byte[] UserPassword { get; private set; }
        internal byte[] OwnerPassword { get; private set; }
        internal int Permissions { get; private set; }
        internal int? EncryptionAlgorithm { get; private set; }

        public WriterProperties SetPdfVersion(PdfVersion version)
        {
            Version = version;
            return this;
        }

        /// <summary>
        /// 標準セキュリティ: permissions は PDF の権限ビット (4 印刷, 8 変更, 16 コピー, 32 注釈, 256 フォーム入力, 1024 組立て, 2048 高品質印刷)
        /// </summary>
        public WriterProperties SetStandardEncryption(byte[] userPassword, byte[] ownerPassword, int permissions, int encryptionAlgorithm)
        {
            UserPassword = userPassword;
            OwnerPassword = ownerPassword;
            Permissions = permissions;
            EncryptionAlgorithm = encryptionAlgorithm;
            return this;
        }
    }
}
