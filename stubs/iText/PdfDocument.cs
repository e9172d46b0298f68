// iText 7 (iText.Kernel.Pdf の PdfReader, PdfWriter, PdfDocument, PdfDocumentInfo) の代替。PDFsharp 6.2.4 で読み書きする。
// Stand-in for iText 7's PdfReader, PdfWriter, PdfDocument and PdfDocumentInfo: only what 005_PDFReducer calls, on PDFsharp.
using System.Text;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace iText.Kernel.Pdf
{
    /// <summary>
    /// 読み込むファイル
    /// </summary>
    public class PdfReader
    {
        internal string Path { get; }

        public PdfReader(string path)
        {
            Path = path;
        }

        /// <summary>
        /// PDFsharp は開く時にファイルを読み終えて閉じるので、ここでは何もしない
        /// </summary>
        public void Close()
        {
        }
    }

    /// <summary>
    /// 書き出すファイルと設定
    /// </summary>
    public class PdfWriter
    {
        internal string Path { get; }
        internal WriterProperties Properties { get; }

        public PdfWriter(string path, WriterProperties properties)
        {
            Path = path;
            Properties = properties;
        }

        /// <summary>
        /// PDFsharp の取り込みは同じ元オブジェクトを一度だけ書くので、既にスマートモードと同じ
        /// </summary>
        public PdfWriter SetSmartMode(bool smartMode)
        {
            return this;
        }

        /// <summary>
        /// 書き出しは PdfDocument.Close で済む
        /// </summary>
        public void Close()
        {
        }
    }

    /// <summary>
    /// PDF 文書 (PDFsharp の PdfDocument を包む)
    /// </summary>
    public class PdfDocument
    {
        internal PdfSharp.Pdf.PdfDocument Document { get; }
        private readonly PdfWriter writer;
        private bool closed;

        public PdfDocument(PdfReader reader)
        {
            Document = PdfSharp.Pdf.IO.PdfReader.Open(reader.Path, PdfDocumentOpenMode.Import);
        }

        public PdfDocument(PdfWriter writer)
        {
            this.writer = writer;
            Document = new PdfSharp.Pdf.PdfDocument();
        }

        public PdfDocumentInfo GetDocumentInfo()
        {
            return new PdfDocumentInfo(Document.Info);
        }

        public int GetNumberOfPages()
        {
            return Document.PageCount;
        }

        /// <summary>
        /// 書き込み用の文書は暗号化とバージョンを設定してファイルに保存する
        /// </summary>
        public void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            if (writer != null)
            {
                WriterProperties p = writer.Properties;
                if (p.EncryptionAlgorithm != null)
                {
                    var s = Document.SecuritySettings;
                    s.UserPassword = Password(p.UserPassword);
                    s.OwnerPassword = Password(p.OwnerPassword);
                    // Any non-null algorithm number gives AES-256 here; the number is never read,
                    // while iText picks the cipher from it, so 1 would give RC4 128 bits there.
                    Document.SecurityHandler.SetEncryptionToV5();
                    // Only these seven bits are read, so bit 512 (text extraction for
                    // accessibility) is not passed on, whereas iText writes the permission value
                    // as given.
                    s.PermitPrint = (p.Permissions & 4) != 0;
                    s.PermitModifyDocument = (p.Permissions & 8) != 0;
                    s.PermitExtractContent = (p.Permissions & 16) != 0;
                    s.PermitAnnotations = (p.Permissions & 32) != 0;
                    s.PermitFormsFill = (p.Permissions & 256) != 0;
                    s.PermitAssembleDocument = (p.Permissions & 1024) != 0;
                    s.PermitFullQualityPrint = (p.Permissions & 2048) != 0;
                }
                // V5 は版を 2.0 に上げるので、暗号化の後に指定の版を書く
                Document.Version = p.Version.Value;
                // PDFsharp は空のしおりの根を書かずに、カタログと相互参照表には残す (壊れたファイルになる) ので外す
                if (Document.Internals.Catalog.Elements["/Outlines"] is PdfReference outlines && Document.Outlines.Count == 0)
                {
                    Document.Internals.Catalog.Elements.Remove("/Outlines");
                    Document.Internals.RemoveObject((PdfSharp.Pdf.PdfObject)outlines.Value);
                }
                Document.Save(writer.Path);
            }
            Document.Close();
        }

        private static string Password(byte[] password)
        {
            // A null owner password becomes an empty one here, while iText makes up a random owner
            // password when none is given.
            return password == null ? string.Empty : Encoding.Default.GetString(password);
        }
    }

    /// <summary>
    /// 文書情報 (空の値は書かない)
    /// </summary>
    public class PdfDocumentInfo
    {
        private readonly PdfSharp.Pdf.PdfDocumentInformation info;

        internal PdfDocumentInfo(PdfSharp.Pdf.PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string GetAuthor() => info.Elements.GetString("/Author");
        public string GetCreator() => info.Elements.GetString("/Creator");
        public string GetKeywords() => info.Elements.GetString("/Keywords");
        public string GetProducer() => info.Elements.GetString("/Producer");
        public string GetSubject() => info.Elements.GetString("/Subject");
        public string GetTitle() => info.Elements.GetString("/Title");
        public string GetTrapped() => info.Elements.GetName("/Trapped");

        public PdfDocumentInfo SetAuthor(string value) => Set("/Author", value, false);
        public PdfDocumentInfo SetCreator(string value) => Set("/Creator", value, false);
        public PdfDocumentInfo SetKeywords(string value) => Set("/Keywords", value, false);
        public PdfDocumentInfo SetProducer(string value) => Set("/Producer", value, false);
        public PdfDocumentInfo SetSubject(string value) => Set("/Subject", value, false);
        public PdfDocumentInfo SetTitle(string value) => Set("/Title", value, false);
        public PdfDocumentInfo SetTrapped(string value) => Set("/Trapped", value, true);

        private PdfDocumentInfo Set(string key, string value, bool name)
        {
            if (string.IsNullOrEmpty(value))
            {
                info.Elements.Remove(key);
            }
            else if (name)
            {
                info.Elements.SetName(key, value);
            }
            else
            {
                info.Elements.SetString(key, value);
            }
            return this;
        }
    }
}
