/*
 * Holds a drop's screen position plus the dropped file paths and extensions, both lists starting
 * empty.
 */
using System.Collections.Generic;
using System.Windows;

namespace CyneLor.Model
{
    public class DropInfo()
    {
        public Point ScreenPosition { get; set; }

        public List<string> FilePaths { get; set; } = new List<string>();

        public List<string> FileExtensions { get; set; }  = new List<string>();
      

    }
}
