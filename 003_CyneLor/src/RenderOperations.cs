/*
 * Renders one page from the shared DPL.library into a System.Drawing image.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;

namespace CyneLor
{
    class RenderOperations
    {
        public RenderOperations()
        {
        }

        internal System.Drawing.Image RenderPage(int pageNumber, int renderDPI)
        {
            // The lock serializes renders on the shared library instance across threads.
            lock (DPL.library)
            {
                byte[] bytes = DPL.library.RenderPageToString(
                    renderDPI, pageNumber, 0);
                // Image.FromStream needs this stream kept open for the image's lifetime.
                MemoryStream strm = new MemoryStream(bytes);
                return System.Drawing.Image.FromStream(strm);
            }
        }
    }
}
