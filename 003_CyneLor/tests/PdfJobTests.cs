/*
 * Runs merge, split, password and rasterize jobs through PDFFactory, and command-line merge and
 * extract through PDFFactoryArg, then reopens each result with PDFsharp. Each test instance gets
 * its own temporary folder. Input pages are told apart by width, 200 points plus 10 per page
 * index, so the width lists in the assertions show which source pages landed where and in what
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using CyneLor.Model;
using Patagames.Pdf.Enums;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;
using static CyneLor.Common.Core.Enums;

namespace CyneLor.Tests
{
    /// <summary>
    /// 結合・分割・セキュリティ・コマンドラインモード: 003 のモデル (PDFFactory, PDFFactoryArg) を画面と同じ引数で呼ぶ。
    /// 入力 PDF は PDFsharp で作り、結果も PDFsharp で開いて確かめる。
    /// </summary>
    public class PdfJobTests
    {
        private readonly string dir = Directory.CreateTempSubdirectory("cynelor").FullName;
        /// <summary>
        /// A Progress with no handler, so the jobs can report to it without effect.
        /// </summary>
        private readonly IProgress<int> progress = new Progress<int>();

        /// <summary>n ページの PDF。1 ページ目に 3 ページ目へのリンク、4 ページ目に 1 ページ目へのリンク、しおり "A"(1 ページ目) と "B"(3 ページ目)。</summary>
        private string MakePdf(string name, int n, string userPassword = null)
        {
            var doc = new PdfDocument();
            for (int i = 0; i < n; i++)
            {
                doc.AddPage().Width = PdfSharp.Drawing.XUnit.FromPoint(200 + 10 * i);
            }
            if (n >= 3)
            {
                // Link targets are 1-based, so 3 means the third page, index 2.
                doc.Pages[0].AddDocumentLink(new PdfRectangle(new PdfSharp.Drawing.XRect(10, 10, 50, 50)), 3);
                doc.Outlines.Add("A", doc.Pages[0]);
                doc.Outlines.Add("B", doc.Pages[2]);
            }
            if (n >= 4)
            {
                doc.Pages[3].AddDocumentLink(new PdfRectangle(new PdfSharp.Drawing.XRect(10, 10, 50, 50)), 1);
            }
            if (userPassword != null)
            {
                doc.SecuritySettings.UserPassword = userPassword;
            }
            string path = Path.Combine(dir, name);
            doc.Save(path);
            return path;
        }

        /// <summary>
        /// Start and end pages are passed as 1-based text, the form the list rows hold them in.
        /// </summary>
        private static ListModel Range(string path, int start, int end, PageRotate rotate = PageRotate.Normal) =>
            new ListModel { FilePath = path, FileName = Path.GetFileName(path), StartPage = start.ToString(), EndPage = end.ToString(), RotationPage = rotate };

        /// <summary>
        /// 文書情報。DocumentProperty のコンストラクターは WPF の言語辞書 (Cmn.Resource) を読むので、ここでは通さずに作る。
        /// </summary>
        private static DocumentProperty Property(string title = "")
        {
            var property = (DocumentProperty)RuntimeHelpers.GetUninitializedObject(typeof(DocumentProperty));
            property.Title = title;
            // An uninitialized object has null strings, so every text field is set to empty.
            property.Author = property.Subtitle = property.Keywords = property.Producer = property.Creator = property.Application = string.Empty;
            property.CreationDate = property.ModificationDate = DateTime.Now.ToString();
            return property;
        }

        private static SecurityItem NoSecurity() => new SecurityModel().Security;

        /// <summary>
        /// Follows the first annotation's destination, given either directly as /Dest or as the /D
        /// of an /A action; its first element is the target page reference, turned into a 0-based
        /// index, or -1 when no page matches.
        /// </summary>
        private static int LinkTarget(PdfDocument doc, PdfPage page)
        {
            var annot = page.Annotations[0];
            var dest = annot.Elements.GetArray("/Dest") ?? annot.Elements.GetDictionary("/A")?.Elements.GetArray("/D");
            var target = (PdfReference)dest.Elements[0];
            return doc.Pages.Cast<PdfPage>().ToList().FindIndex(p => p.Reference == target);
        }

        [Fact]
        public void MergeKeepsOrderRotationsBookmarksAndLinks()
        {
            string a = MakePdf("a.pdf", 4), b = MakePdf("b.pdf", 2);
            string output = Path.Combine(dir, "merged.pdf");
            // b supplies widths 200 and 210 unrotated, then pages 1 to 3 of a give 200, 210 and
            // 220 rotated 90.
            var list = new List<ListModel> { Range(b, 1, 2), Range(a, 1, 3, PageRotate.Rotate90) };

            // 15 requests PDF version 1.5, which the check below reads back as 15.
            Assert.True(new PDFFactory(Property("T"), NoSecurity())
                .MergePDF(output, list, 15, 300, RasterImageFormat.JPG, 80, SaveFileTypeName.PDF, progress));

            using var doc = PdfReader.Open(output, PdfDocumentOpenMode.Import);
            Assert.Equal(5, doc.PageCount);
            Assert.Equal(15, doc.Version);
            Assert.Equal("T", doc.Info.Title);
            Assert.Equal(new[] { 200.0, 210, 200, 210, 220 }, doc.Pages.Cast<PdfPage>().Select(p => p.Width.Point));
            Assert.Equal(new[] { 0, 0, 90, 90, 90 }, doc.Pages.Cast<PdfPage>().Select(p => p.Rotate));
            // Both bookmarks survive because their pages, 1 and 3, lie inside a's range.
            Assert.Equal(new[] { "A", "B" }, doc.Outlines.Select(o => o.Title));
            // Page 1 of a sits at merged index 2 after b's two pages, so its link to page 3 of a
            // must land at 2 + 2 = 4.
            Assert.Equal(4, LinkTarget(doc, doc.Pages[2]));

            // 範囲の始めより前のページへのリンクは、前のファイルのページに向け直さない
            string back = Path.Combine(dir, "back.pdf");
            Assert.True(new PDFFactory(Property(), NoSecurity())
                .MergePDF(back, new List<ListModel> { Range(b, 1, 2), Range(a, 3, 4) }, 17, 300, RasterImageFormat.JPG, 80, SaveFileTypeName.PDF, progress));
            using var backDoc = PdfReader.Open(back, PdfDocumentOpenMode.Import);
            // Index 3 is page 4 of a, whose link to page 1 points outside the taken range 3 to 4.
            Assert.Null(backDoc.Pages[3].Annotations[0].Elements["/Dest"]);
        }

        [Fact]
        public void SplitWritesOnePdfPerRange()
        {
            string a = MakePdf("a.pdf", 4);
            string outDir = Path.Combine(dir, "split");
            // Two ranges of one file: page 1 alone, then pages 2 to 4 rotated 180.
            var list = new List<ListModel> { Range(a, 1, 1), Range(a, 2, 4, PageRotate.Rotate180) };

            Assert.True(new PDFFactory(Property(), NoSecurity())
                .DevidePDF(outDir, list, 17, 300, RasterImageFormat.JPG, 80, "part", 300, 70, SaveFileTypeName.PDF, progress).Result);

            var files = Directory.GetFiles(outDir).OrderBy(f => f).ToArray();
            // Files are named from the given prefix plus the 0-based range index.
            Assert.Equal(new[] { "part0.pdf", "part1.pdf" }, files.Select(Path.GetFileName));
            using var second = PdfReader.Open(files[1], PdfDocumentOpenMode.Import);
            // The second file holds pages 2 to 4 of a, widths 210, 220 and 230.
            Assert.Equal(new[] { 210.0, 220, 230 }, second.Pages.Cast<PdfPage>().Select(p => p.Width.Point));
            Assert.All(second.Pages.Cast<PdfPage>(), p => Assert.Equal(180, p.Rotate));
        }

        [Fact]
        public void MergeWithUserPasswordOpensOnlyWithIt()
        {
            string a = MakePdf("a.pdf", 2);
            string output = Path.Combine(dir, "secure.pdf");
            var security = new SecurityModel { SecurityChecked = true, OpenPassword = "user", EditPassword = "owner", Group2Enabled = true, PrintChecked = false };
            // Set is called after each change to the model and before its Security is handed to
            // PDFFactory.
            security.Set();

            Assert.True(new PDFFactory(Property(), security.Security)
                .MergePDF(output, new List<ListModel> { Range(a, 1, 2) }, 17, 300, RasterImageFormat.JPG, 80, SaveFileTypeName.PDF, progress));

            // Without a password the encrypted file cannot be opened.
            Assert.ThrowsAny<Exception>(() => PdfReader.Open(output, PdfDocumentOpenMode.Import));
            using var doc = PdfReader.Open(output, "owner", PdfDocumentOpenMode.Modify);
            Assert.Equal(2, doc.PageCount);
            // /P holds the PDF permission bits: value 4 allows printing and 16 allows copying text
            // and graphics.
            int permissions = doc.SecurityHandler.Elements.GetInteger("/P");
            Assert.Equal(0, permissions & 4);      // 印刷不可
            Assert.Equal(16, permissions & 16);    // コピー可

            // 分割の保存も同じく保護される
            string splitDir = Path.Combine(dir, "securesplit");
            Assert.True(new PDFFactory(Property(), security.Security)
                .DevidePDF(splitDir, new List<ListModel> { Range(a, 1, 2) }, 17, 300, RasterImageFormat.JPG, 80, "part", 300, 70, SaveFileTypeName.PDF, progress).Result);
            Assert.ThrowsAny<Exception>(() => PdfReader.Open(Path.Combine(splitDir, "part0.pdf"), PdfDocumentOpenMode.Import));

            // 編集パスワードだけ: パスワードなしで開け、権限は設定どおり
            string editOnly = Path.Combine(dir, "editonly.pdf");
            // An empty open password leaves only the edit password, so the file opens without a
            // password while its permissions still apply.
            security.OpenPassword = string.Empty;
            security.PrintChecked = true;
            security.CopyChecked = false;
            security.Set();
            Assert.True(new PDFFactory(Property(), security.Security)
                .MergePDF(editOnly, new List<ListModel> { Range(a, 1, 2) }, 17, 300, RasterImageFormat.JPG, 80, SaveFileTypeName.PDF, progress));
            using var open = PdfReader.Open(editOnly, PdfDocumentOpenMode.Import);
            Assert.Equal(2, open.PageCount);
            Assert.IsNotType<PdfNull>(open.Internals.Catalog.Elements["/Outlines"]);   // しおりなし: 書かれていない根を指さない
            permissions = open.SecurityHandler.Elements.GetInteger("/P");
            Assert.Equal(4, permissions & 4);      // 印刷可
            Assert.Equal(0, permissions & 16);     // コピー不可
        }

        [Fact]
        public void RasterizedMergeGivesImageOnlyPagesOfTheSameSize()
        {
            string a = MakePdf("a.pdf", 2);
            string output = Path.Combine(dir, "raster.pdf");
            // The rasterize switch is static, so it is reset in finally to keep it from leaking
            // into other tests.
            SaveParameter.rasterize = true;
            try
            {
                Assert.True(new PDFFactory(Property(), NoSecurity())
                    .MergePDF(output, new List<ListModel> { Range(a, 1, 2) }, 17, 72, RasterImageFormat.JPG, 80, SaveFileTypeName.PDF, progress));
            }
            finally
            {
                SaveParameter.rasterize = false;
            }

            using var doc = PdfReader.Open(output, PdfDocumentOpenMode.Import);
            // Rasterizing keeps each page's size, 200 and 210 points.
            Assert.Equal(new[] { 200.0, 210 }, doc.Pages.Cast<PdfPage>().Select(p => p.Width.Point));
            Assert.All(doc.Pages.Cast<PdfPage>(), p =>
            {
                var xobjects = p.Resources.Elements.GetDictionary("/XObject");
                // Each page must hold exactly one XObject and no fonts, so no text is left.
                Assert.Single(xobjects.Elements);
                Assert.Null(p.Resources.Elements.GetDictionary("/Font"));
            });
        }

        [Fact]
        public void CommandLineMergeAndExtract()
        {
            string a = MakePdf("a.pdf", 4), b = MakePdf("b.pdf", 2);
            string merged = Path.Combine(dir, "m.pdf"), extracted = Path.Combine(dir, "d.pdf");

            // PDFFactoryArg returns an empty string on success and a message on failure; 14 is the
            // version to write.
            Assert.Equal(string.Empty, PDFFactoryArg.MergePDF(merged, new List<string> { a, b }, 14));
            Assert.Equal(string.Empty, PDFFactoryArg.DevidePDF(extracted, a, "2-3", 15));
            // The checks below expect these failed calls to leave m.pdf and d.pdf as the first two
            // calls wrote them.
            Assert.StartsWith("The file does not exist:", PDFFactoryArg.MergePDF(merged, new List<string> { a, "missing.pdf" }));
            // a has 4 pages, so a range ending at 9 is refused.
            Assert.StartsWith("Page number does not exist.", PDFFactoryArg.DevidePDF(extracted, a, "2-9"));

            using var m = PdfReader.Open(merged, PdfDocumentOpenMode.Import);
            // Four pages of a and two of b give 6.
            Assert.Equal((6, 14), (m.PageCount, m.Version));
            using var d = PdfReader.Open(extracted, PdfDocumentOpenMode.Import);
            // The range 2-3 takes the pages of a with widths 210 and 220.
            Assert.Equal(new[] { 210.0, 220 }, d.Pages.Cast<PdfPage>().Select(p => p.Width.Point));
            Assert.Equal(15, d.Version);
        }

        [Fact]
        public void RotationRules()
        {
            // 左回転は 1 段戻し、右回転は 1 段進める (Normal と Rotate270 の間で回り込む)
            Assert.Equal(PageRotate.Rotate270, PDFFactory.TransDegree(RotateFlip.Left, PageRotate.Normal));
            // Right from Rotate270 wraps round to Normal.
            Assert.Equal(PageRotate.Normal, PDFFactory.TransDegree(RotateFlip.Right, PageRotate.Rotate270));
            // 範囲の回転とページ自身の回転の和: 270 + 180 = 90
            Assert.Equal(PageRotate.Rotate90, PDFFactory.PlusFlips(PageRotate.Rotate270, PageRotate.Rotate180));
        }
    }
}
