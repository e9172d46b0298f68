/*
 * Merges whole PDF files into one and extracts a page range into a new file using Patagames
 * PdfDocument, reporting problems as a returned message string that stays empty on success. It
 * also holds two bindable models, for document metadata and for security options. Each model
 * copies its bound fields into a snapshot object (DocumentProperty or SecurityItem) only when
 * Set() runs. The constructors and Clear() both end by calling Set().
 */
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
                foreach(string file in list)
                {
                    if (!File.Exists(file))
                    {
                        str += "The file does not exist:" + file;
                        return str;
                    }
                }
                //New
                using PdfDocument dest = PdfDocument.CreateNew();

                //Source
                foreach (string item in list)
                {
                    using PdfDocument src = PdfDocument.Load(item);
                    try
                    {
                        // The range "1-N" takes every page of the source. Inserting at
                        // dest.Pages.Count appends it, so a 3-page file followed by a 2-page file
                        // gives pages 1-3 then 4-5.
                        dest.Pages.ImportPages(src, $"1-{src.Pages.Count}", dest.Pages.Count);
                    }
                    catch (Exception ex)
                    {
                        // Returning here skips Save, so a failure on any source leaves no merged
                        // file.
                        str += "Failed to merge files:" + ex.Message;
                        return str;
                    }
                }
                //Output
                dest.Save(newpath, SaveFlags.RemoveUnusedObjects | SaveFlags.NoIncremental, version);
                dest.Dispose();
                return str;
            }
            catch (Exception ex)
            {
                // Catches failures from Load, CreateNew and Save and turns them into the returned
                // message instead of throwing.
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
                // The page argument must look like "start-end". Without a '-', pages[1] throws
                // IndexOutOfRangeException, and non-numeric parts make int.Parse throw
                // FormatException; the outer catch turns both into the error string.
                string[] pages = page.Split('-');

                //Source
                using (PdfDocument src = PdfDocument.Load(devidefile))
                {
                    // Only the two upper bounds are compared with the page count. For a 10-page
                    // file, "3-12" fails here because 12 > 10. Any other values go to ImportPages,
                    // and whatever it throws is caught below.
                    if (int.Parse(pages[0]) > src.Pages.Count || (int.Parse(pages[1]) > src.Pages.Count))
                    {
                        str += $"Page number does not exist. MaxPage:{src.Pages.Count} Pages:{pages[0]}-{pages[1]}";
                        return str;
                    }
                    //New
                    using (PdfDocument dest = PdfDocument.CreateNew())
                    {
                        // The same "start-end" text is passed unchanged as the import range,
                        // appended to the empty new document.
                        dest.Pages.ImportPages(src, $"{pages[0]}-{pages[1]}", dest.Pages.Count);


                        //Output
                        dest.Save(newfile, SaveFlags.RemoveUnusedObjects | SaveFlags.NoIncremental, version);
                    }
                }
            }
            catch(Exception ex)
            {
                str += "Failed to extract the page :" + ex.Message;
                return str;
            }

            // Reached after a successful save with str still empty, which callers can treat as
            // success.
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


        /// <summary>
        /// The backing fields are assigned directly, so no change notifications fire during
        /// construction. Set() then builds the first Property snapshot from these initial values.
        /// </summary>
        public PropertyModel()
        {
            _Title = string.Empty;

            _Author = string.Empty;
            _SubTitle = string.Empty;
            _Keyword = string.Empty;
            // The application text comes from the PRO or FREE resource entry depending on Li.la,
            // and falls back to an empty string when the entry is missing.
            _Application = Li.la ?
                Cmn.Resource["property_application_PRO"]?.ToString() ?? string.Empty :
                Cmn.Resource["property_application_FREE"]?.ToString() ?? string.Empty;
            _Visibility = true;
            _Property = new DocumentProperty();
            Set();
        }

        /// <summary>
        /// This goes through the public setters, so bound views are notified. Visibility is not
        /// reset. Set() is called last so that Property matches the cleared values.
        /// </summary>
        public void Clear()
        {
            Title = string.Empty;
            Author = string.Empty;
            SubTitle = string.Empty;
            Keyword = string.Empty;
            Application = Li.la
                ? Cmn.Resource["property_application_PRO"]?.ToString() ?? string.Empty
                : Cmn.Resource["property_application_FREE"]?.ToString() ?? string.Empty;
            Set();
        }
        /// <summary>
        /// A new DocumentProperty replaces Property on each call, which raises a change
        /// notification for Property. SubTitle maps to Subtitle and Keyword maps to Keywords. The
        /// one Application value fills Creator, Producer and Application.
        /// </summary>
        public void Set()
        {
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
    /// <summary>
    /// セキュリティ設定 (SecurityDialog の状態)。Set() で Security に反映し、PDFFactory が保存時に使う。
    /// </summary>
    public class SecurityModel : BindableBase
    {
        #region Model

        /// <summary>
        /// The initializers give the defaults: security off, both groups disabled, every permission
        /// allowed, and empty passwords. Clear() restores exactly these values.
        /// </summary>
        private bool _Group1Enabled;
        private bool _Group2Enabled;
        private bool _SecurityChecked;
        private bool _PrintChecked = true;
        private bool _CommentChecked = true;
        private bool _FormChecked = true;
        private bool _AssemblyChecked = true;
        private bool _ModifyChecked = true;
        private bool _CopyChecked = true;
        private bool _AccessibilityChecked = true;
        private string _OpenPassword = string.Empty;
        private string _EditPassword = string.Empty;
        private SecurityItem _Security;
        #endregion

        #region Binding

        public bool Group1Enabled { get { return _Group1Enabled; } set { SetProperty(ref _Group1Enabled, value); } }
        public bool Group2Enabled { get { return _Group2Enabled; } set { SetProperty(ref _Group2Enabled, value); } }
        public bool SecurityChecked { get { return _SecurityChecked; } set { SetProperty(ref _SecurityChecked, value); } }
        public bool PrintChecked { get { return _PrintChecked; } set { SetProperty(ref _PrintChecked, value); } }
        public bool CommentChecked { get { return _CommentChecked; } set { SetProperty(ref _CommentChecked, value); } }
        public bool FormChecked { get { return _FormChecked; } set { SetProperty(ref _FormChecked, value); } }
        public bool AssemblyChecked { get { return _AssemblyChecked; } set { SetProperty(ref _AssemblyChecked, value); } }
        public bool ModifyChecked { get { return _ModifyChecked; } set { SetProperty(ref _ModifyChecked, value); } }
        public bool CopyChecked { get { return _CopyChecked; } set { SetProperty(ref _CopyChecked, value); } }
        public bool AccessibilityChecked { get { return _AccessibilityChecked; } set { SetProperty(ref _AccessibilityChecked, value); } }
        public string OpenPassword { get { return _OpenPassword; } set { SetProperty(ref _OpenPassword, value); } }
        public string EditPassword { get { return _EditPassword; } set { SetProperty(ref _EditPassword, value); } }
        public SecurityItem Security { get { return _Security; } set { SetProperty(ref _Security, value); } }
        #endregion

        /// <summary>
        /// Calls Set() so that Security is non-null and reflects the field defaults right after
        /// construction.
        /// </summary>
        public SecurityModel()
        {
            Set();
        }

        public void Clear()
        {
            SecurityChecked = false;
            Group1Enabled = false;
            Group2Enabled = false;
            OpenPassword = string.Empty;
            EditPassword = string.Empty;
            // Chained assignment sets each permission property to true in turn, so each one raises
            // its own notification.
            PrintChecked = CommentChecked = FormChecked = AssemblyChecked = true;
            ModifyChecked = CopyChecked = AccessibilityChecked = true;
            Set();
        }

        /// <summary>
        /// Security は Set() を呼ぶまで更新されないスナップショット。
        /// </summary>
        public void Set()
        {
            // OpenPassword becomes the user password and EditPassword the owner password. Of the
            // two group flags, only Group2Enabled is copied into the snapshot.
            Security = new SecurityItem
            {
                checkEnabled = SecurityChecked,
                userPassword = OpenPassword,
                ownerPassword = EditPassword,
                group2Enabled = Group2Enabled,
                print = PrintChecked,
                modify = ModifyChecked,
                comment = CommentChecked,
                form = FormChecked,
                assembly = AssemblyChecked,
                copy = CopyChecked,
                accessibility = AccessibilityChecked,
            };
        }
    }
}
