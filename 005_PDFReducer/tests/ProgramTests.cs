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
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            doc.Save(path);
            return path;
        }

        private static int Run(params string[] args)
        {
            var psi = new ProcessStartInfo("dotnet") { UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PDFReducer.dll"));
            foreach (string a in args)
            {
                psi.ArgumentList.Add(a);
            }
            using Process p = Process.Start(psi);
            p.WaitForExit();
            return (sbyte)p.ExitCode;
        }

        [Fact]
        public void Rewrite_at_14_keeps_pages_and_info()
        {
            string path = MakePdf();
            Assert.Equal(0, Run("-f", path, "-v", "14"));
            var doc = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            Assert.Equal(14, doc.Version);
            Assert.Equal(3, doc.PageCount);
            Assert.Equal(("タイトル", "Author", "Subject", "k1 k2", "Creator"),
                (doc.Info.Title, doc.Info.Author, doc.Info.Subject, doc.Info.Keywords, doc.Info.Creator));
        }

        [Fact]
        public void User_password_is_needed_to_open()
        {
            string path = MakePdf();
            Assert.Equal(0, Run("-f", path, "-u", "pw"));
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(path, PdfDocumentOpenMode.Import));
            Assert.Equal(3, PdfReader.Open(path, "pw", PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void Bad_arguments_exit_minus_1_and_leave_the_file()
        {
            string path = MakePdf();
            byte[] before = File.ReadAllBytes(path);
            Assert.Equal(-1, Run("-v", "14", "-f"));
            Assert.Equal(-1, Run("-f", path, "-t", "abc"));
            Assert.Equal(before, File.ReadAllBytes(path));
        }
    }
}
