/*
 * Runs PDFReducer.dll from the test output folder through dotnet with real command-line arguments,
 * waits for it to exit, and checks its exit code and the PDF it rewrites in place. The sample PDF
 * carries document info, a link from page 1 to page 3 and a bookmark on page 3, so the tests can
 * see that these survive the rewrite.
 */
using System;
using System.Diagnostics;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDFReducer.Tests
{
    /// <summary>
    /// PDFReducer を利用者と同じくコマンドラインで起動する
    /// </summary>
    public class ProgramTests
    {
        private static string MakePdf()
        {
            var doc = new PdfDocument();
            doc.Info.Title = "タイトル";
            doc.Info.Author = "Author";
            doc.Info.Subject = "Subject";
            doc.Info.Keywords = "k1 k2";
            doc.Info.Creator = "Creator";
            for (int i = 0; i < 3; i++)
            {
                doc.AddPage();
            }
            // 1 ページ目に 3 ページ目へのリンク、しおり "Last" (3 ページ目)
            doc.Pages[0].AddDocumentLink(new PdfRectangle(new PdfSharp.Drawing.XRect(10, 10, 50, 50)), 3);
            doc.Outlines.Add("Last", doc.Pages[2]);
            // A unique temporary name keeps tests from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            doc.Save(path);
            return path;
        }

        private static int Run(params string[] args)
        {
            var psi = new ProcessStartInfo("dotnet") { UseShellExecute = false };
            // ArgumentList passes each argument as it is, so paths with spaces need no quoting.
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PDFReducer.dll"));
            foreach (string a in args)
            {
                psi.ArgumentList.Add(a);
            }
            using Process p = Process.Start(psi);
            p.WaitForExit();
            // Exit codes may come back in the range 0 to 255, so -1 can read as 255; casting to
            // sbyte maps 255 back to -1.
            return (sbyte)p.ExitCode;
        }

        [Fact]
        public void Rewrite_at_14_keeps_pages_and_info()
        {
            string path = MakePdf();
            // 0 means success; the checks below read the same path, which the run has now
            // rewritten.
            Assert.Equal(0, Run("-f", path, "-v", "14"));
            var doc = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            Assert.Equal(14, doc.Version);
            Assert.Equal(3, doc.PageCount);
            Assert.Equal(("タイトル", "Author", "Subject", "k1 k2", "Creator"),
                (doc.Info.Title, doc.Info.Author, doc.Info.Subject, doc.Info.Keywords, doc.Info.Creator));
            // しおりとリンクは書き直した 3 ページ目へ
            Assert.Equal("Last", Assert.Single(doc.Outlines).Title);
            // The bookmark must point at the page 3 object of the rewritten file.
            Assert.Same(doc.Pages[2].Reference, doc.Outlines[0].DestinationPage.Reference);
            var annot = doc.Pages[0].Annotations[0];
            var dest = annot.Elements.GetArray("/Dest") ?? annot.Elements.GetDictionary("/A")?.Elements.GetArray("/D");
            Assert.Same(doc.Pages[2].Reference, dest.Elements[0]);
        }

        [Fact]
        public void User_password_is_needed_to_open()
        {
            string path = MakePdf();
            Assert.Equal(0, Run("-f", path, "-u", "pw"));
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(path, PdfDocumentOpenMode.Import));
            Assert.Equal(3, PdfReader.Open(path, "pw", PdfDocumentOpenMode.Import).PageCount);
            // 利用者パスワードのある元は書き直せず (-1)、元のまま残る
            byte[] encrypted = File.ReadAllBytes(path);
            Assert.Equal(-1, Run("-f", path, "-v", "15"));
            Assert.Equal(encrypted, File.ReadAllBytes(path));
        }

        [Fact]
        public void Bad_arguments_exit_minus_1_and_leave_the_file()
        {
            string path = MakePdf();
            byte[] before = File.ReadAllBytes(path);
            // -f given with no value is a bad argument.
            Assert.Equal(-1, Run("-v", "14", "-f"));
            // A non-numeric value for -t is refused too, and the file is left byte for byte as it
            // was.
            Assert.Equal(-1, Run("-f", path, "-t", "abc"));
            Assert.Equal(before, File.ReadAllBytes(path));
        }
    }
}
