// iText 7 (iText.Kernel.Utils.PdfMerger) の代替。PDFsharp でページを取り込み、しおりとページ間のリンクも引き継ぐ。
// Stand-in for iText 7's PdfMerger: only what 005_PDFReducer calls, on PDFsharp.
using System.Collections.Generic;
using iText.Kernel.Pdf;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Annotations;
using PdfDocument = iText.Kernel.Pdf.PdfDocument;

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
        /// fromPage から toPage まで (1 始まり) を追加する。取り込んだページへのリンクとしおりはそのコピーを指し、
        /// 取り込まないページへのリンクは行き先を持たない
        /// </summary>
        public PdfMerger Merge(PdfDocument from, int fromPage, int toPage)
        {
            // 元のページ → 取り込んだページ
            var copies = new Dictionary<PdfReference, PdfPage>();
            for (int i = fromPage; i <= toPage; i++)
            {
                PdfPage source = from.Document.Pages[i - 1];
                copies[source.Reference] = destination.Document.AddPage(source);
            }
            foreach (var pair in copies)
            {
                if (!pair.Value.Elements.ContainsKey("/Annots"))
                {
                    continue;
                }
                // PDFsharp は注釈を同じ順に取り込み、リンク先のページは木の外のコピーにする
                PdfAnnotations sourceAnnots = ((PdfPage)pair.Key.Value).Annotations;
                PdfAnnotations copyAnnots = pair.Value.Annotations;
                for (int j = 0; j < copyAnnots.Count; j++)
                {
                    PdfArray target = Target(sourceAnnots[j]);
                    if (target == null || target.Elements.Count == 0)
                    {
                        continue;
                    }
                    PdfAnnotation copy = copyAnnots[j];
                    copy.Elements.Remove("/P");
                    if (target.Elements[0] is PdfReference page && copies.TryGetValue(page, out PdfPage copiedPage))
                    {
                        Target(copy).Elements[0] = copiedPage.Reference;
                    }
                    else
                    {
                        copy.Elements.Remove("/Dest");
                        copy.Elements.Remove("/A");
                    }
                }
            }
            CopyOutlines(from.Document.Outlines, destination.Document.Outlines, copies);
            return this;
        }

        /// <summary>
        /// リンクの行き先 ([page /XYZ ...] か GoTo アクションの /D)、なければ null
        /// </summary>
        private static PdfArray Target(PdfDictionary annotation)
        {
            if (annotation.Elements.GetName("/Subtype") != "/Link")
            {
                return null;
            }
            return annotation.Elements.GetArray("/Dest") ?? annotation.Elements.GetDictionary("/A")?.Elements.GetArray("/D");
        }

        /// <summary>
        /// 取り込んだページを指すしおりを、題名と入れ子のまま写す
        /// </summary>
        private static void CopyOutlines(PdfOutlineCollection from, PdfOutlineCollection to, Dictionary<PdfReference, PdfPage> copies)
        {
            foreach (PdfOutline outline in from)
            {
                if (outline.DestinationPage?.Reference is PdfReference page && copies.TryGetValue(page, out PdfPage copiedPage))
                {
                    CopyOutlines(outline.Outlines, to.Add(outline.Title, copiedPage).Outlines, copies);
                }
            }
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
