// iText 7 (iText.Kernel.Utils.PdfMerger) の代替。PDFsharp でページを取り込む。
// Stand-in for iText 7's PdfMerger: only what 005_PDFReducer calls, on PDFsharp.
using iText.Kernel.Pdf;

namespace iText.Kernel.Utils
{
    /// <summary>
    /// 文書のページを結合先に取り込む
    /// </summary>
    public class PdfMerger
    {
        private readonly PdfDocument destination;

        public PdfMerger(PdfDocument destination)
        {
            this.destination = destination;
        }

        /// <summary>
        /// fromPage から toPage まで (1 始まり) を追加する
        /// </summary>
        public PdfMerger Merge(PdfDocument from, int fromPage, int toPage)
        {
            for (int i = fromPage; i <= toPage; i++)
            {
                destination.Document.AddPage(from.Document.Pages[i - 1]);
            }
            return this;
        }

        /// <summary>
        /// 結合先を閉じて保存する
        /// </summary>
        public void Close()
        {
            destination.Close();
        }
    }
}
