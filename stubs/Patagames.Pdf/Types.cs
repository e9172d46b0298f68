// Stand-in for the value types, enums and exceptions of the Patagames Pdfium.Net SDK (not served here), written from
// CyneLor's calls only. Enum numbers are the ones CyneLor relies on: PageRotate steps by one from Normal = 0, and the
// permission bits are those of the PDF standard (so -3904 holds the reserved bits and -4 allows everything).
using System;

namespace Patagames.Pdf
{
    /// <summary>An ARGB colour.</summary>
    public struct FS_COLOR
    {
        public int A, R, G, B;

        public FS_COLOR(int a, int r, int g, int b) { A = a; R = r; G = g; B = b; }

        public static FS_COLOR White => new FS_COLOR(255, 255, 255, 255);
    }

    /// <summary>A PDF transformation matrix [a b c d e f].</summary>
    public struct FS_MATRIX
    {
        public float a, b, c, d, e, f;

        public FS_MATRIX(float a, float b, float c, float d, float e, float f)
        {
            this.a = a; this.b = b; this.c = c; this.d = d; this.e = e; this.f = f;
        }
    }

    public struct FS_SIZEF
    {
        public float Width, Height;

        public FS_SIZEF(float width, float height) { Width = width; Height = height; }
    }
}

namespace Patagames.Pdf.Enums
{
    /// <summary>Page rotation clockwise, in steps of 90 degrees.</summary>
    public enum PageRotate { Normal = 0, Rotate90 = 1, Rotate180 = 2, Rotate270 = 3 }

    [Flags]
    public enum RenderFlags { None = 0, FPDF_ANNOT = 0x01, FPDF_LCD_TEXT = 0x02 }

    [Flags]
    public enum SaveFlags { None = 0, NoIncremental = 1, RemoveSecurity = 2, RemoveUnusedObjects = 4 }

    /// <summary>The user access permission bits of the PDF standard (table "User access permissions").</summary>
    [Flags]
    public enum PdfUserAccessPermission
    {
        Print = 1 << 2,
        Modify = 1 << 3,
        Copy = 1 << 4,
        Annot = 1 << 5,
        FillForm = 1 << 8,
        ExtractText = 1 << 9,
        Assemble = 1 << 10,
        PrintHigh = 1 << 11,
    }

    public enum EncriptionAlgorithm { RC4 = 0, AES256 = 1 }
}

namespace Patagames.Pdf.Net.Exceptions
{
    /// <summary>Thrown by PdfDocument.Load when a protected file is opened without its password or with a wrong one.</summary>
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException() : base("The password is missing or wrong.") { }
    }
}
