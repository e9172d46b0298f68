using Patagames.Pdf.Enums;
using Patagames.Pdf.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyneLor.Common.Core;
namespace CyneLor.Model
{
    class PDFFactoryArg
    {
        private readonly DocumentProperty dp = new DocumentProperty();


        /// <summary>
        /// PDFファイルのマージ
        /// </summary>
        public static string MergePDF(string newpath,List<string> list, int version = 17)
        {
            string str = string.Empty;
            try
            {
                // Every source is checked before any document is created, so one missing file
                // stops the merge before anything is written.
                foreach(string file in list)
                {
                    if (!File.Exists(file))
                    {
                        str += "Already exist the file:" + file;
                        return str;
                    }
                }
                //New
                PdfDocument dest = PdfDocument.CreateNew();

                //Source
                foreach (string item in list)
                {
                    PdfDocument src = null;

                    src = PdfDocument.Load(item);
                    try
                    {
                        // Inserting at the current page count appends each whole file ("1-N") at
                        // the end, so the output keeps the order of the list.
                        dest.Pages.ImportPages(src, $"{1}-{src.Pages.Count}", dest.Pages.Count);
                    }
                    catch (Exception)
                    {
                    }
                }
                //Output
                dest.Save(newpath, SaveFlags.RemoveUnusedObjects | SaveFlags.NoIncremental, version);
                dest.Dispose();
                return str;
            }
            catch (Exception ex)
            {
                str += "Failed to merge files:" + ex.Message;
                return str;
            }
        }


        /// <summary>
        /// PDFページの抜粋
        /// </summary>
        public static string DevidePDF(string newfile, string devidefile, string page,int version = 17)
        {
            string str = string.Empty;
            try 
            {
                if (!File.Exists(devidefile))
                {
                    str += "The file does not exist:" + devidefile;
                    return str;
                }
                string[] pages = page.Split('-');

                //Source
                using (PdfDocument src = PdfDocument.Load(devidefile))
                {
                    // A part that is not a number, or text with no '-', makes int.Parse throw or
                    // the index go out of range; the catch below turns either into the failure
                    // message.
                    if (int.Parse(pages[0]) > src.Pages.Count || (int.Parse(pages[1]) > src.Pages.Count))
                    {
                        str += $"Page number does not exist. MaxPage:{src.Pages.Count} Pages:{pages[0]}-{pages[1]}";
                        return str;
                    }
                    //New
                    using (PdfDocument dest = PdfDocument.CreateNew())
                    {
                        dest.Pages.ImportPages(src, $"{pages[0]}-{pages[1]}", dest.Pages.Count);


                        //Output
                        string Destnationfile = newfile;
                        dest.Save(Destnationfile, SaveFlags.RemoveUnusedObjects | SaveFlags.NoIncremental, 0);
                    }
                }
            }
            catch(Exception ex)
            {
                str += "Failed to extract the page :" + ex.Message;
                return str;
            }

            return str;
        }
    }
    public class PropertyModel : BindableBase
    {
        #region Model

        private string _Title;
        private string _Author;
        private string _SubTitle;
        private string _Keyword;
        private string _Application;
        private bool _Visibility;
        private DocumentProperty _Property;
        #endregion

        #region Binding

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }
        public string Author
        {
            get { return _Author; }
            set { SetProperty(ref _Author, value); }
        }
        public string SubTitle
        {
            get { return _SubTitle; }
            set { SetProperty(ref _SubTitle, value); }
        }
        public string Keyword
        {
            get { return _Keyword; }
            set { SetProperty(ref _Keyword, value); }
        }
        public string Application
        {
            get { return _Application; }
            set { SetProperty(ref _Application, value); }
        }
        public bool Visibility
        {
            get { return _Visibility; }
            set { SetProperty(ref _Visibility, value); }
        }
        public DocumentProperty Property
        {
            get { return _Property; }
            set { SetProperty(ref _Property, value); }
        }
        #endregion


        public PropertyModel()
        {
            _Title = string.Empty;

            _Author = string.Empty;
            _SubTitle = string.Empty;
            _Keyword = string.Empty;
            // The licence flag picks the professional or free application name; a missing resource
            // entry becomes an empty string rather than null.
            _Application = Li.la ?
                Cmn.Resource["property_application_PRO"]?.ToString() ?? string.Empty :
                Cmn.Resource["property_application_FREE"]?.ToString() ?? string.Empty;
            _Visibility = true;
            _Property = new DocumentProperty();
            // Builds Property from the starting values, so it is never null after construction.
            Set();
        }

        public void Clear()
        {
            Title = string.Empty;
            Author = string.Empty;
            SubTitle = string.Empty;
            Keyword = string.Empty;
            // Same choice as the constructor, so clearing restores the licence-dependent
            // application name.
            Application = Li.la
                ? Cmn.Resource["property_application_PRO"]?.ToString() ?? string.Empty
                : Cmn.Resource["property_application_FREE"]?.ToString() ?? string.Empty;
            // The fields are set through the properties so bindings are notified, and Property is
            // rebuilt afterwards to match them.
            Set();
        }
        /// <summary>
        /// Property is a snapshot; editing Title or the other fields does not refresh it until this
        /// runs again.
        /// </summary>
        public void Set()
        {
            // One application name fills Creator, Producer and Application alike.
            Property = new DocumentProperty
            {
                Author = Author,
                Title = Title,
                Subtitle = SubTitle,
                Keywords = Keyword,
                Creator = Application,
                Producer = Application,
                Application = Application,
            };
        }
    }
}
