// Stand-in for the document classes of the Patagames Pdfium.Net SDK (PdfCommon, PdfDocument, its page collection and
// pages; not served here), written from CyneLor's calls only. The document is held by PDFsharp 6.2.4; pages are drawn
// by PDFium through PDFtoImage.
//
// A file opened with Load is read and imported from, never written (PDFsharp's import mode); CyneLor writes only
// documents made by CreateNew. PDFsharp saves a document once, so when a new document must be drawn or imported from
// mid-way, it is saved to memory (a snapshot) and work goes on with the reloaded copy.
using Patagames.Pdf.Enums;
using Patagames.Pdf.Net.BasicTypes;
using Patagames.Pdf.Net.Exceptions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace Patagames.Pdf.Net
{
    /// <summary>
    /// Library start and end. PDFtoImage loads PDFium when it first draws, so there is nothing to set up or free here,
    /// and both may be called any number of times. No key is checked.
    /// </summary>
    public static class PdfCommon
    {
        public static void Initialize(string key = null, string arg2 = null, string arg3 = null) { }

        public static void Release() { }
    }

    public class PdfDocument : IDisposable
    {
        internal SharpDocument Sharp;
        internal readonly string Password;
        private readonly byte[] _file;
        private Dictionary<SharpPage, PdfPage> _pages = new Dictionary<SharpPage, PdfPage>(ReferenceEqualityComparer.Instance);
        private int _changes;
        private int _snapshotAt = -1;
        private byte[] _snapshot;
        private SharpDocument _importCopy;
        private int _importCopyAt = -1;
        private Action<SharpDocument> _protection;

        private PdfDocument(SharpDocument sharp, byte[] file, string password)
        {
            Sharp = sharp;
            _file = file;
            Password = password;
            Pages = new PdfPageCollection(this);
        }

        public static PdfDocument CreateNew() => new PdfDocument(new SharpDocument(), null, null);

        public static PdfDocument Load(string path) => Load(path, null, null);

        /// <summary>Opens a file; a protected one needs its user or owner password, else InvalidPasswordException.</summary>
        public static PdfDocument Load(string path, object forms, string password)
        {
            var file = File.ReadAllBytes(path);
            // The provider is asked only when the password is missing or wrong; aborting makes Open return null.
            var sharp = PdfReader.Open(new MemoryStream(file), password, PdfDocumentOpenMode.Import, args => args.Abort = true);
            if (sharp == null)
                throw new InvalidPasswordException();
            return new PdfDocument(sharp, file, password);
        }

        public PdfPageCollection Pages { get; }

        public PdfBookmarkCollections Bookmarks => new PdfBookmarkCollections(this, Sharp.Outlines);

        public PdfTypeDictionary Root => new PdfTypeDictionary(Sharp.Internals.Catalog);

        public string Title { get => Sharp.Info.Title; set { Sharp.Info.Title = value; Touch(); } }

        public string Author { get => Sharp.Info.Author; set { Sharp.Info.Author = value; Touch(); } }

        public string Subject { get => Sharp.Info.Subject; set { Sharp.Info.Subject = value; Touch(); } }

        public string Keywords { get => Sharp.Info.Keywords; set { Sharp.Info.Keywords = value; Touch(); } }

        public string Creator { get => Sharp.Info.Creator; set { Sharp.Info.Creator = value; Touch(); } }

        /// <summary>PDFsharp writes its own name here and keeps the given one as "(Original: ...)".</summary>
        public string Producer { get => Sharp.Info.Producer; set { SetInfo("/Producer", value); } }

        /// <summary>A date in any form DateTime reads (CyneLor passes DateTime.Now.ToString()) is written as a PDF date.</summary>
        public string CreationDate { get => Sharp.Info.Elements.GetString("/CreationDate"); set { SetDate("/CreationDate", value); } }

        public string ModificationDate { get => Sharp.Info.Elements.GetString("/ModDate"); set { SetDate("/ModDate", value); } }

        private void SetInfo(string key, string value)
        {
            Sharp.Info.Elements.SetString(key, value ?? string.Empty);
            Touch();
        }

        private void SetDate(string key, string value)
        {
            if (DateTime.TryParse(value, out var date))
                Sharp.Info.Elements.SetDateTime(key, date);
            else
                SetInfo(key, value);
            Touch();
        }

        /// <summary>
        /// Protects the document when it is saved: user and owner password (null for none: PDFsharp takes an empty
        /// user password for that), the permissions and the algorithm; RC4 is PDFsharp's 128-bit RC4 and AES256 its
        /// strongest, AES-256 (security handler revision 6).
        /// ExtractText (extraction for accessibility) stays allowed: PDFsharp sets that bit always, as PDF 2.0 asks.
        /// </summary>
        public void SetPasswordProtection(string userPassword, string ownerPassword, PdfUserAccessPermission permissions,
            bool encryptMetadata, EncriptionAlgorithm algorithm)
        {
            _protection = doc =>
            {
                var s = doc.SecuritySettings;
                s.UserPassword = userPassword ?? string.Empty;
                s.OwnerPassword = ownerPassword;
                s.PermitPrint = permissions.HasFlag(PdfUserAccessPermission.Print);
                s.PermitModifyDocument = permissions.HasFlag(PdfUserAccessPermission.Modify);
                s.PermitExtractContent = permissions.HasFlag(PdfUserAccessPermission.Copy);
                s.PermitAnnotations = permissions.HasFlag(PdfUserAccessPermission.Annot);
                s.PermitFormsFill = permissions.HasFlag(PdfUserAccessPermission.FillForm);
                s.PermitAssembleDocument = permissions.HasFlag(PdfUserAccessPermission.Assemble);
                s.PermitFullQualityPrint = permissions.HasFlag(PdfUserAccessPermission.PrintHigh);
                if (algorithm == EncriptionAlgorithm.AES256)
                    doc.SecurityHandler.SetEncryptionToV5(encryptMetadata);
                else
                    doc.SecurityHandler.SetEncryptionToV2With128Bits();
            };
        }

        /// <summary>
        /// Writes the whole file at the version given (14 to 17; 0 keeps PDFsharp's). PDFsharp always writes the whole
        /// file and only the objects in use; a new document carries no protection but the one SetPasswordProtection
        /// set, which RemoveSecurity leaves out. A document is saved once.
        /// </summary>
        public void Save(string path, SaveFlags flags, int version)
        {
            if (!flags.HasFlag(SaveFlags.RemoveSecurity))
                _protection?.Invoke(Sharp);
            // after the protection, which would raise the version to 2.0 for AES-256
            if (version > 0)
                Sharp.Version = version;
            // PDFsharp writes no empty outline root but still names it in the catalog and the xref (a damaged file),
            // as after CyneLor looks for bookmarks in a document that has none; such a root is dropped.
            if (Sharp.Internals.Catalog.Elements["/Outlines"] is PdfReference outlines && Sharp.Outlines.Count == 0)
            {
                Sharp.Internals.Catalog.Elements.Remove("/Outlines");
                Sharp.Internals.RemoveObject((PdfObject)outlines.Value);
            }
            Sharp.Save(path);
        }

        public void Dispose()
        {
            Sharp?.Dispose();
            _importCopy?.Dispose();
        }

        internal void Touch() => _changes++;

        internal PdfPage Wrap(SharpPage page)
        {
            if (!_pages.TryGetValue(page, out var wrapper))
                _pages[page] = wrapper = new PdfPage(this, page);
            return wrapper;
        }

        internal void Forget(SharpPage page) => _pages.Remove(page);

        internal int IndexOf(PdfReference page)
        {
            for (int i = 0; i < Sharp.PageCount; i++)
                if (Sharp.Pages[i].Reference == page)
                    return i;
            return -1;
        }

        /// <summary>The file as it is now, for PDFium; for a new document a snapshot (see the top of the file).</summary>
        internal byte[] Snapshot()
        {
            if (_file != null)
                return _file;
            if (_snapshotAt == _changes)
                return _snapshot;
            var old = Sharp;
            var order = old.Pages.Cast<SharpPage>().ToList();
            var stream = new MemoryStream();
            old.Save(stream, false);
            _snapshot = stream.ToArray();
            _snapshotAt = _changes;
            Sharp = PdfReader.Open(new MemoryStream(_snapshot), PdfDocumentOpenMode.Modify);
            // Every page keeps its wrapper, which now points at the reloaded page and can be drawn from the snapshot.
            var pages = new Dictionary<SharpPage, PdfPage>(ReferenceEqualityComparer.Instance);
            for (int i = 0; i < order.Count; i++)
            {
                var wrapper = Wrap(order[i]);
                wrapper.Reload(Sharp.Pages[i], _snapshot, i);
                pages[Sharp.Pages[i]] = wrapper;
            }
            _pages = pages;
            return _snapshot;
        }

        /// <summary>PDFsharp imports only from a document opened in import mode; a new one is reopened so from a snapshot.</summary>
        internal SharpDocument ImportSource()
        {
            if (_file != null)
                return Sharp;
            var bytes = Snapshot();
            if (_importCopyAt != _snapshotAt)
            {
                _importCopy?.Dispose();
                _importCopy = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);
                _importCopyAt = _snapshotAt;
            }
            return _importCopy;
        }

        /// <summary>The page index a link or bookmark target names ([page /XYZ ...] or a GoTo action), or -1.</summary>
        internal int TargetOf(PdfDictionary annotation)
        {
            var target = annotation.Elements["/Dest"];
            var action = annotation.Elements.GetDictionary("/A");
            if (target == null && action != null && action.Elements.GetName("/S") == "/GoTo")
                target = action.Elements["/D"];
            var array = (target is PdfReference r ? r.Value : target) as PdfArray;
            return array != null && array.Elements.Count > 0 && array.Elements[0] is PdfReference page ? IndexOf(page) : -1;
        }

        /// <summary>Points a link at a page of this document; an index outside the document leaves it without target.</summary>
        internal void SetTarget(PdfDictionary annotation, int pageIndex)
        {
            annotation.Elements.Remove("/A");
            annotation.Elements.Remove("/Dest");
            if (pageIndex >= 0 && pageIndex < Sharp.PageCount)
                annotation.Elements["/Dest"] = new PdfArray(Sharp, Sharp.Pages[pageIndex].Reference, new PdfName("/XYZ"),
                    PdfNull.Value, PdfNull.Value, PdfNull.Value);
            Touch();
        }
    }

    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        private readonly PdfDocument _doc;
        private int _currentIndex;

        internal PdfPageCollection(PdfDocument doc) { _doc = doc; }

        public int Count => _doc.Sharp.PageCount;

        public PdfPage this[int index] => _doc.Wrap(_doc.Sharp.Pages[index]);

        /// <summary>The page a viewer shows; setting another raises CurrentPageChanged.</summary>
        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                if (_currentIndex == value) return;
                _currentIndex = value;
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentPageChanged;

        /// <summary>
        /// Copies the pages of <paramref name="pageRange"/> ("2-4", "1,3,5-7"; numbered from 1) of another document to
        /// <paramref name="index"/>. Links keep their target when it is among the pages copied here (pointing at the copy),
        /// and lose it otherwise.
        /// </summary>
        public void ImportPages(PdfDocument source, string pageRange, int index)
        {
            var from = source.ImportSource();
            var picked = new List<int>();
            foreach (var part in pageRange.Split(','))
            {
                var ends = part.Split('-');
                int first = int.Parse(ends[0]), last = int.Parse(ends[ends.Length - 1]);
                for (int p = first; p <= last; p++)
                    picked.Add(p - 1);
            }
            var copies = picked.Select((p, k) => _doc.Sharp.Pages.Insert(index + k, from.Pages[p])).ToList();
            for (int k = 0; k < copies.Count; k++)
            {
                var sourceLinks = PdfPage.LinksOf(from.Pages[picked[k]]);
                var copyLinks = PdfPage.LinksOf(copies[k]);
                for (int j = 0; j < copyLinks.Count; j++)
                {
                    int target = picked.IndexOf(source.TargetOf(sourceLinks[j]));
                    _doc.SetTarget(copyLinks[j], target < 0 ? -1 : index + target);
                    copyLinks[j].Elements.Remove("/P");
                }
            }
            _doc.Touch();
        }

        /// <summary>Adds an empty page of the size given in points.</summary>
        public PdfPage InsertPageAt(int index, float width, float height)
        {
            var page = _doc.Sharp.Pages.Insert(index);
            page.MediaBox = new PdfRectangle(new XRect(0, 0, width, height));
            page.Elements.Remove("/CropBox");
            _doc.Touch();
            return _doc.Wrap(page);
        }

        public void DeleteAt(int index)
        {
            var page = _doc.Sharp.Pages[index];
            _doc.Sharp.Pages.RemoveAt(index);
            _doc.Forget(page);
            _doc.Touch();
        }

        public IEnumerator<PdfPage> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PdfPage
    {
        private readonly PdfDocument _doc;
        private SharpPage _page;
        // Where PDFium can draw this page as it is now: a snapshot of a new document and the page's index in it.
        private byte[] _drawFrom;
        private int _drawIndex;

        internal PdfPage(PdfDocument doc, SharpPage page) { _doc = doc; _page = page; }

        internal void Reload(SharpPage page, byte[] snapshot, int index)
        {
            _page = page;
            if (_drawFrom == null)
            {
                _drawFrom = snapshot;
                _drawIndex = index;
            }
        }

        private void Changed()
        {
            _drawFrom = null;
            _doc.Touch();
        }

        /// <summary>Width in points as the page is shown (crop box, turned by its rotation).</summary>
        public float Width => Rotation == PageRotate.Normal || Rotation == PageRotate.Rotate180 ? Box.Width : Box.Height;

        public float Height => Rotation == PageRotate.Normal || Rotation == PageRotate.Rotate180 ? Box.Height : Box.Width;

        private (float Width, float Height) Box
        {
            get
            {
                var box = _page.Elements.ContainsKey("/CropBox") ? _page.CropBox : _page.MediaBox;
                return ((float)box.Width, (float)box.Height);
            }
        }

        public PageRotate Rotation
        {
            get => (PageRotate)((_page.Elements.GetInteger("/Rotate") % 360 + 360) % 360 / 90);
            set
            {
                _page.Elements.SetInteger("/Rotate", (int)value * 90);
                Changed();
            }
        }

        /// <summary>The page's links in their order on the page.</summary>
        public IReadOnlyList<PdfLink> Links => LinksOf(_page).Select(a => new PdfLink(_doc, a)).ToList();

        /// <summary>The page's annotations, or null when it has none.</summary>
        public IReadOnlyList<Annotations.PdfAnnotation> Annots =>
            _page.Elements.ContainsKey("/Annots") ? AnnotsOf(_page).Select(Annotations.PdfAnnotation.Wrap).ToList() : null;

        /// <summary>Objects added to the page and not yet written by GenerateContent (the stand-in adds images only).</summary>
        public IList<PdfImageObject> PageObjects { get; } = new List<PdfImageObject>();

        /// <summary>Writes the added objects into the page's content.</summary>
        public void GenerateContent()
        {
            if (PageObjects.Count == 0) return;
            using (var gfx = XGraphics.FromPdfPage(_page, XGraphicsPdfPageOptions.Append))
            {
                double pageHeight = gfx.PageSize.Height;
                foreach (var image in PageObjects)
                {
                    // The matrices CyneLor sets scale and move the unit square (a, d and e, f); XGraphics counts from the
                    // top.
                    var m = image.Matrix;
                    gfx.DrawImage(XImage.FromStream(new MemoryStream(image.Data)), m.e, pageHeight - m.f - m.d, m.a, m.d);
                }
            }
            PageObjects.Clear();
            Changed();
        }

        /// <summary>Draws the page by PDFium into the bitmap, in the rectangle given in pixels.</summary>
        public void Render(PdfBitmap bitmap, int x, int y, int width, int height, PageRotate rotate, RenderFlags flags)
        {
            // A new document is drawn from a snapshot, which gives each of its pages a place to draw from; a loaded
            // file from the file itself.
            if (_drawFrom == null)
                _doc.Snapshot();
            var file = _drawFrom ?? _doc.Snapshot();
            int index = _drawFrom != null ? _drawIndex : _doc.IndexOf(_page.Reference);
            var options = new PDFtoImage.RenderOptions(Width: width, Height: height,
                WithAnnotations: flags.HasFlag(RenderFlags.FPDF_ANNOT), Rotation: (PDFtoImage.PdfRotation)rotate,
                BackgroundColor: SKColors.Transparent);
            using (var image = PDFtoImage.Conversion.ToImage(file, index, _doc.Password, options))
            using (var canvas = new SKCanvas(bitmap.Skia))
                canvas.DrawBitmap(image, x, y, new SKSamplingOptions(), null);
        }

        internal static List<PdfDictionary> AnnotsOf(SharpPage page) =>
            (page.Elements.GetArray("/Annots")?.Elements ?? Enumerable.Empty<PdfItem>())
                .Select(a => (a is PdfReference r ? r.Value : a) as PdfDictionary).Where(a => a != null).ToList();

        internal static List<PdfDictionary> LinksOf(SharpPage page) =>
            AnnotsOf(page).Where(a => a.Elements.GetName("/Subtype") == "/Link").ToList();
    }
}
