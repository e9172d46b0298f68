/*
 * Picks the 32- or 64-bit DLL by process pointer size, loads it into DPL.library, and unlocks it,
 * ending the process if unlocking fails.
 */
using System;
using System.Windows.Forms;

namespace CyneLor
{
    public class QPLibrary
    {
        public DebenuPDFLibraryDLL1016.PDFLibrary UnlockQPDll()
        {
            string libraryName = "DebenuPDFLibraryDLL1016.dll";
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; the native DLL must
            // match that bitness.
            if (IntPtr.Size == 4)
                libraryName = "DebenuPDFLibraryDLL1016.dll";
            else
                libraryName = "DebenuPDFLibrary64DLL1016.dll";
            DPL.library = new DebenuPDFLibraryDLL1016.PDFLibrary(libraryName);
            DPL.library.UnlockKey("YOUR_LICENSE_KEY");
            if (DPL.library.Unlocked() == 0)
            {
                MessageBox.Show("Dll unlock failed.");
                Environment.Exit(0);
            }
            return DPL.library;
        }

    }
}
