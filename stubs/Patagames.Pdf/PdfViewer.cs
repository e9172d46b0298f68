// Stand-in for the WPF page viewer of the Patagames Pdfium.Net SDK (PdfViewer, SizeModes; not served here): a renderer,
// so it is not rebuilt. It is a plain control that draws nothing and keeps the state CyneLor and its views set and read:
// document, current page, zoom, size mode and scroll offsets.
using Patagames.Pdf.Enums;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Patagames.Pdf.Net.Controls.Wpf
{
    public enum SizeModes { FitToSize, Zoom }

    public class PdfViewer : Control
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(PdfDocument), typeof(PdfViewer), new PropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty SizeModeProperty = DependencyProperty.Register(
            nameof(SizeMode), typeof(SizeModes), typeof(PdfViewer), new PropertyMetadata(SizeModes.FitToSize));

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom), typeof(float), typeof(PdfViewer), new PropertyMetadata(1f));

        public PdfDocument Document
        {
            get => (PdfDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public SizeModes SizeMode
        {
            get => (SizeModes)GetValue(SizeModeProperty);
            set => SetValue(SizeModeProperty, value);
        }

        /// <summary>1 is 100 %.</summary>
        public float Zoom
        {
            get => (float)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }

        /// <summary>The document's current page (Pages.CurrentIndex), -1 without a document.</summary>
        public int CurrentIndex
        {
            get => Document?.Pages.CurrentIndex ?? -1;
            set { if (Document != null) Document.Pages.CurrentIndex = value; }
        }

        /// <summary>Raised when the document's current page changes.</summary>
        public event EventHandler CurrentPageChanged;

        public double ViewportWidth => ActualWidth;

        public double ViewportHeight => ActualHeight;

        public double HorizontalOffset { get; private set; }

        public double VerticalOffset { get; private set; }

        public void SetHorizontalOffset(double offset) => HorizontalOffset = offset;

        public void SetVerticalOffset(double offset) => VerticalOffset = offset;

        /// <summary>The stand-in shows no page, so there is nothing to turn.</summary>
        public void RotatePage(int pageIndex, PageRotate angle) { }

        /// <summary>A point of the control in page units: the scroll offset added, the zoom taken out.</summary>
        public Point ClientToPage(int pageIndex, Point point) =>
            new Point((point.X + HorizontalOffset) / Zoom, (point.Y + VerticalOffset) / Zoom);

        /// <summary>Scrolls so that the page point lies at the control's top left corner.</summary>
        public void ScrollToPoint(int pageIndex, Point point)
        {
            HorizontalOffset = point.X * Zoom;
            VerticalOffset = point.Y * Zoom;
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (PdfViewer)d;
            if (e.OldValue is PdfDocument old)
                old.Pages.CurrentPageChanged -= viewer.OnCurrentPageChanged;
            if (e.NewValue is PdfDocument doc)
                doc.Pages.CurrentPageChanged += viewer.OnCurrentPageChanged;
            viewer.OnCurrentPageChanged(viewer, EventArgs.Empty);
        }

        private void OnCurrentPageChanged(object sender, EventArgs e) => CurrentPageChanged?.Invoke(this, EventArgs.Empty);
    }
}
