// Stand-in for the low-level PDF objects and annotations of the Patagames Pdfium.Net SDK (not served here), written
// from CyneLor's calls only: thin views of PDFsharp's dictionaries, arrays and indirect objects. Names are given
// without the leading slash, as CyneLor writes them.
using Patagames.Pdf.Net.BasicTypes;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using System.Linq;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace Patagames.Pdf.Net.BasicTypes
{
    public class PdfTypeBase
    {
        internal readonly PdfItem Item;

        internal PdfTypeBase(PdfItem item) { Item = item; }

        internal static PdfTypeBase Wrap(PdfItem item) => item switch
        {
            null => null,
            PdfDictionary d => new PdfTypeDictionary(d),
            PdfArray a => new PdfTypeArray(a),
            _ => new PdfTypeBase(item),
        };

        /// <summary>This object as T, following a reference first when asked; null when it is no T.</summary>
        public T As<T>(bool resolve) where T : PdfTypeBase => (resolve && Item is PdfReference r ? Wrap(r.Value) : this) as T;

        /// <summary>The object number of an indirect object, else 0.</summary>
        public int ObjectNumber => (Item as PdfObject)?.Reference?.ObjectNumber ?? 0;
    }

    public class PdfTypeDictionary : PdfTypeBase
    {
        internal PdfTypeDictionary(PdfDictionary dictionary) : base(dictionary) { }

        private PdfDictionary Dictionary => (PdfDictionary)Item;

        public bool ContainsKey(string key) => Dictionary.Elements.ContainsKey("/" + key);

        public PdfTypeBase this[string key]
        {
            get => Wrap(Dictionary.Elements["/" + key]);
            set => Dictionary.Elements["/" + key] = value.Item;
        }

        /// <summary>A copy; PDFsharp copies direct values and keeps references as they are, whatever is asked.</summary>
        public PdfTypeBase Clone(bool deep) => new PdfTypeDictionary(Dictionary.Clone());

        /// <summary>Sets the key to a reference to an object of the list.</summary>
        public void SetIndirectAt(string key, PdfIndirectList list, PdfTypeBase value) =>
            Dictionary.Elements.SetReference("/" + key, (PdfObject)value.Item);
    }

    public class PdfTypeArray : PdfTypeBase
    {
        internal PdfTypeArray(PdfArray array) : base(array) { }

        private PdfArray Array => (PdfArray)Item;

        public static PdfTypeArray Create() => new PdfTypeArray(new PdfArray());

        public void Clear() => Array.Elements.Clear();

        /// <summary>Adds a reference to the object of the list with that number.</summary>
        public void AddIndirect(PdfIndirectList list, int objectNumber) => Array.Elements.Add(list.Find(objectNumber).Reference);
    }

    /// <summary>The indirect objects of a document.</summary>
    public class PdfIndirectList
    {
        private readonly SharpDocument _doc;

        private PdfIndirectList(SharpDocument doc) { _doc = doc; }

        public static PdfIndirectList FromPdfDocument(PdfDocument document) => new PdfIndirectList(document.Sharp);

        /// <summary>Makes the object indirect and gives its number.</summary>
        public int Add(PdfTypeBase value)
        {
            _doc.Internals.AddObject((PdfObject)value.Item);
            return value.ObjectNumber;
        }

        internal PdfObject Find(int objectNumber) => _doc.Internals.GetAllObjects().First(o => o.Reference.ObjectNumber == objectNumber);
    }
}

namespace Patagames.Pdf.Net.Annotations
{
    public class PdfAnnotation
    {
        internal PdfAnnotation(PdfDictionary dictionary) { Dictionary = new PdfTypeDictionary(dictionary); }

        public PdfTypeDictionary Dictionary { get; }

        internal static PdfAnnotation Wrap(PdfDictionary dictionary) =>
            dictionary.Elements.GetName("/Subtype") == "/Widget" ? new PdfWidgetAnnotation(dictionary) : new PdfAnnotation(dictionary);
    }

    /// <summary>A form field's widget.</summary>
    public class PdfWidgetAnnotation : PdfAnnotation
    {
        internal PdfWidgetAnnotation(PdfDictionary dictionary) : base(dictionary) { }
    }
}
