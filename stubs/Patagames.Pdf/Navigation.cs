// Stand-in for the links, destinations and bookmarks of the Patagames Pdfium.Net SDK (not served here), written from
// CyneLor's calls only. Each object reads and writes the PDFsharp document beneath, so a value set is found again
// through Pages[i].Links[j] or Bookmarks[i].Childs.
using PdfSharp.Pdf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Patagames.Pdf.Net
{
    /// <summary>A link annotation.</summary>
    public class PdfLink
    {
        private readonly PdfDocument _doc;
        private readonly PdfDictionary _annotation;

        internal PdfLink(PdfDocument doc, PdfDictionary annotation) { _doc = doc; _annotation = annotation; }

        /// <summary>The page the link goes to, or null (a web link, or no target); setting it rewrites the link.</summary>
        public PdfDestination Destination
        {
            get
            {
                int index = _doc.TargetOf(_annotation);
                return index < 0 ? null : new PdfDestination(_doc, index, i => _doc.SetTarget(_annotation, i));
            }
            set => _doc.SetTarget(_annotation, value?.PageIndex ?? -1);
        }
    }

    /// <summary>A target page. One read from a link writes a new PageIndex back to that link.</summary>
    public class PdfDestination
    {
        private readonly Action<int> _write;
        private int _pageIndex;

        public PdfDestination(PdfDocument document) { }

        internal PdfDestination(PdfDocument document, int pageIndex, Action<int> write)
        {
            _pageIndex = pageIndex;
            _write = write;
        }

        public int PageIndex
        {
            get => _pageIndex;
            set
            {
                _pageIndex = value;
                _write?.Invoke(value);
            }
        }

        /// <summary>A target page; the place on it (left, top, zoom) is not kept: CyneLor passes none.</summary>
        public static PdfDestination CreateXYZ(PdfDocument document, int pageIndex, float? left, float? top, float? zoom) =>
            new PdfDestination(document) { PageIndex = pageIndex };
    }

    /// <summary>A bookmark (outline entry).</summary>
    public class PdfBookmark
    {
        private readonly PdfDocument _doc;
        private readonly PdfOutline _outline;

        internal PdfBookmark(PdfDocument doc, PdfOutline outline) { _doc = doc; _outline = outline; }

        public string Title => _outline.Title;

        /// <summary>The page the bookmark goes to, or null when it names none in this document.</summary>
        public PdfDestination Destination
        {
            get
            {
                int index = _outline.DestinationPage?.Reference is { } page ? _doc.IndexOf(page) : -1;
                return index < 0 ? null : new PdfDestination(_doc) { PageIndex = index };
            }
        }

        public PdfBookmarkCollections Childs => new PdfBookmarkCollections(_doc, _outline.Outlines);
    }

    /// <summary>The bookmarks of one level.</summary>
    public class PdfBookmarkCollections : IEnumerable<PdfBookmark>
    {
        private readonly PdfDocument _doc;
        private readonly PdfOutlineCollection _outlines;

        internal PdfBookmarkCollections(PdfDocument doc, PdfOutlineCollection outlines) { _doc = doc; _outlines = outlines; }

        public int Count => _outlines.Count;

        public PdfBookmark this[int index] => new PdfBookmark(_doc, _outlines[index]);

        public void InsertAt(int index, string title, PdfDestination destination)
        {
            var outline = new PdfOutline(title, _doc.Sharp.Pages[destination.PageIndex]);
            // PDFsharp's Insert takes no index past the last entry.
            if (index == _outlines.Count)
                _outlines.Add(outline);
            else
                _outlines.Insert(index, outline);
            _doc.Touch();
        }

        public IEnumerator<PdfBookmark> GetEnumerator() => _outlines.Select(o => new PdfBookmark(_doc, o)).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
