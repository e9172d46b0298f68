using NLog;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.ViewModels;
using Patagames.Pdf;
using Patagames.Pdf.Enums;
using Patagames.Pdf.Net;
using Patagames.Pdf.Net.Exceptions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace CyneLor.Model
{
    public class FileFactory : BindableBase
    {
        #region logger
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
        #region dialog and bindable

        private readonly PasswordDialogViewModel PasswordDialogViewModel = new PasswordDialogViewModel();

        private readonly MessageOK2DialogViewModel MessageOK2DialogViewModel = new MessageOK2DialogViewModel();

        public ObservableCollection<ListModel> MainList
        {
            get
            {
                return _MainList;
            }
            set
            {
                SetProperty(ref _MainList, value);

            }
        }
        private ObservableCollection<ListModel> _MainList = new ObservableCollection<ListModel>();
        #endregion

        #region Constructor

        public FileFactory()
        {
        }

        #endregion Constructor

        #region members

        /// <summary>
        /// 256 lies outside the 235..255 range, so the first color never has to be redrawn.
        /// </summary>
        private int before_green = 256;
        private int before_blue = 256;
        private int before_red = 256;
        private static bool _pdfiumInitialized = false;

        #endregion members
        #region methods

        /// <summary>
        /// Returns false only for an empty path or an unexpected error. A cancelled or wrong
        /// password returns true after informing the user, so callers do not show a second error.
        /// </summary>
        public async Task<bool> OpenFile(string path)
        {
            if (path == string.Empty)
            {
                logger.Warn("OpenFile() path is empty.");
                return false;
            }
            PdfDocument doc = default;
            //load file or get file from cache

            try
            {
                logger.Info("OpenFile() load path:{0}", path);

                // Images are converted to a one-page PDF and cached under the image path, so
                // reopening the image skips conversion.
                if (path != string.Empty && !Cache.ContainsKey(path))
                {
                    logger.Info("OpenFile() load path:{0}", path);

                    // Check if file is an image
                    if (IsImageFile(path))
                    {
                        logger.Info("OpenFile() Image file detected: {0}", path);
                        doc = await ConvertImageToPdf(path);

                        if (doc == null)
                        {
                            logger.Error("OpenFile() Failed to convert image to PDF");
                            return false;
                        }
                    }
                    else
                    {
                        // A protected file throws InvalidPasswordException here; it is handled
                        // below by asking for a password and loading again.
                        doc = PdfDocument.Load(path, null, null);
                    }

                    Cache.Add(path, doc);
                }
                if (Cache.ContainsKey(path))
                {
                    doc = Cache.Get(path);
                    logger.Info("OpenFile() Got cache : {0}", path);
                }

                ProcessDocument(doc, path);

            }
            catch (InvalidPasswordException)
            {
                // to fix can't open secured file on version 1.7.7
                // 1 . file has password.
                // 2 . open with password
                // 3 . store file to the cach
                logger.Info("OpenFile() File has security : {0}", path);

                PasswordDialogViewModel.PassText2 = path;
                PasswordDialogViewModel.PassText1 = Cmn.Resource?["m_OpenSecurityFile"]?.ToString() ?? string.Empty;

                DialogResult result = await PasswordDialogViewModel.OpenDialog();

                if (result == DialogResult.Cancel)
                {
                    logger.Info("OpenFile() Cancel input password.");

                    // The password is cleared on every exit path so it is not kept in the shared
                    // dialog view model.
                    PasswordDialogViewModel.Password = string.Empty;

                    return true;
                }

                // mark records the failure so the message dialog can be awaited outside the catch
                // block.
                int mark = 0;

                try
                {
                    if (path != string.Empty && !Cache.ContainsKey(path))
                    {
                        doc = PdfDocument.Load(path, null, PasswordDialogViewModel.Password);
                        Cache.Add(path, doc);
                        logger.Info("OpenFile() load with security. path:{0}", path);
                    }

                    if (Cache.ContainsKey(path))
                    {
                        doc = Cache.Get(path);
                        logger.Info("OpenFile() Got cache with security. : {0}", path);

                    }

                    PasswordDialogViewModel.Password = string.Empty;

                    ProcessDocument(doc, path);

                }
                catch (InvalidPasswordException)
                {
                    mark = 1;
                }
                catch (Exception ex)
                {
                    logger.Error("OpenFile() Error with security file. : {0} ex: {1}", path, ex.Message);
                    PasswordDialogViewModel.Password = string.Empty;
                    return false;
                }

                if (mark == 1)
                {
                    await MessageOK2DialogViewModel.
                        OpenDialog(Cmn.Resource?["m_InvalidPassword"]?.ToString() ?? string.Empty);

                    logger.Warn("OpenFile() Invalid password. : {0}", path);

                    PasswordDialogViewModel.Password = string.Empty;
                    doc = null;

                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Error("OpenFile() Error with security file. : {0} ex: {1}", path, ex.Message);
                return false;
            }

            return true;
        }

        private void ProcessDocument(PdfDocument doc, string path)
        {
            // Index is taken before Add, so it is the item's position in MainList. EndPage is the
            // page count, so a 12-page file shows 1 to 12.
            ListModel MainItem = new ListModel()
            {
                FileName = System.IO.Path.GetFileName(path),
                FilePath = path,
                StartPage = "1",
                EndPage = doc.Pages.Count.ToString(),
                RotationPage = PageRotate.Normal,
                Page = Cmn.Resource?["Page"]?.ToString() ?? string.Empty,
                Index = MainList.Count,
                ItemBackColor = GetRandomColor(),
            };

            MainList.Add(MainItem);
        }

        /// <summary>
        /// Replaces MainList with a new collection, dropping earlier entries, then opens each path
        /// in order. One failing file shows a message and the rest still load.
        /// </summary>
        public async Task<bool> OpenFiles(string[] pathes)
        {
            logger.Info("OpenFile() Multiple files. number:{0}", pathes.Length);

            MainList = new ObservableCollection<ListModel>();

            foreach (string path in pathes)
            {
                if (!await OpenFile(path))
                {
                    logger.Error("OpenFile() Multiple files. have error : {0}", path);

                    await MessageOK2DialogViewModel
                        .OpenDialog((Cmn.Resource?["m_FailedOpenFile2"]?.ToString() ?? string.Empty) + " " + path);

                    continue;
                }
            }
            return true;
        }
        /// <summary>
        /// Generate a random background color (RGB in the 235-255 range)
        /// to be used as the ListView item background color.
        /// </summary>        
        public string GetRandomColor()
        {
            // A new Random is created per call, which the loops below tolerate because they redraw
            // until the color is far enough from the last one.
            Random Rand = new Random();

            // Generate random RGB values, each component is guaranteed to be at least 235
            int Red_Rand = Rand.Next(235, 256);
            int Green_Rand = Rand.Next(235, 256);
            int Blue_Rand = Rand.Next(235, 256);

            // Make sure consecutive generated colors are not too close to each other;
            // adjust again if the difference is less than a threshold (e.g. 5)
            while (System.Math.Abs(Red_Rand - before_red) < 5)
            {
                Red_Rand = Rand.Next(235, 256);
            }
            before_red = Red_Rand;

            while (System.Math.Abs(Green_Rand - before_green) < 5)
            {
                Green_Rand = Rand.Next(235, 256);
            }
            before_green = Green_Rand;

            while (System.Math.Abs(Blue_Rand - before_blue) < 5)
            {
                Blue_Rand = Rand.Next(235, 256);
            }
            before_blue = Blue_Rand;

            return string.Format("#{0:X2}{1:X2}{2:X2}", Red_Rand, Green_Rand, Blue_Rand);
        }

        /// <summary>
        /// Renaming the file to .temp and back fails if another process holds it open, and that
        /// failure is reported as false. A missing file counts as not in use.
        /// </summary>
        public static bool CheckFileIsUsing(string outPutFilename)
        {
            // 如果内部生成了文件，需要提前先判断文件是否存在且正在使用中，如果正在使用中需要退出方法并提示
            if (File.Exists(outPutFilename))
            {
                try
                {
                    File.Move(outPutFilename, outPutFilename + ".temp");
                    File.Move(outPutFilename + ".temp", outPutFilename);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Method to determine the input path is file or directory
        /// </summary>
        /// <param name="path">The input path that needs to be determined whether it is file or directory. No default setting.</param>
        /// <returns>PathType.File if input is a file, PathType.Directory if input is a directory, PathType.NotExists if neither</returns>
        public PathType GetPathType(string path)
        {
            if (string.IsNullOrEmpty(path))
                return PathType.NotExists;

            // Check if it is directory and results determined
            if (Directory.Exists(path))
                return PathType.Directory;

            //Check if it is file and results determined
            if (File.Exists(path))
                return PathType.File;

            //If file/folder is neither, return none
            return PathType.NotExists;
        }

        /// <summary>
        /// Check if the file is an image file
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <returns>True if file is a supported image format</returns>
        private bool IsImageFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            // Matching is case-insensitive, so .JPG is accepted, but .tif is not in the list.
            string extension = System.IO.Path.GetExtension(filePath).ToLower();
            string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tiff" };

            return imageExtensions.Contains(extension);
        }

        /// <summary>
        /// Convert image file to PDF using Pdfium
        /// </summary>
        /// <param name="imagePath">Path to the image file</param>
        /// <returns>PdfDocument if successful, null if failed</returns>
        private async Task<PdfDocument?> ConvertImageToPdf(string imagePath)
        {
            PdfDocument? pdfDoc = null;

            try
            {
                // Initialize PDFium SDK before using PDF functions
                if (!_pdfiumInitialized)
                {
                    PdfCommon.Initialize(null, null, null);
                    _pdfiumInitialized = true;
                    logger.Info("ConvertImageToPdf() PDFium SDK initialized");
                }

                logger.Info("ConvertImageToPdf() Converting image to PDF: {0}", imagePath);

                // Create PDF from image
                pdfDoc = PdfDocument.CreateNew();

                using (PdfBitmap bitmap = PdfBitmapExtension.FromFile(imagePath))
                {
                    // Create PDF page matching image size
                    // PDF uses 72 DPI, so scale accordingly
                    float pdfWidth = bitmap.Width * 72.0f / 96.0f; // Assume 96 DPI for image
                    float pdfHeight = bitmap.Height * 72.0f / 96.0f;

                    FS_SIZEF pageSize = new FS_SIZEF(pdfWidth, pdfHeight);

                    // Insert new page with image dimensions
                    PdfPage page = pdfDoc.Pages.InsertPageAt(pdfDoc.Pages.Count, pageSize.Width, pageSize.Height);

                    // Create image object and add to page
                    PdfImageObject imageObj = PdfImageObject.Create(pdfDoc, bitmap, 0, 0);

                    // Scale image object to fit page
                    imageObj.Matrix = new FS_MATRIX(pageSize.Width, 0, 0, pageSize.Height, 0, 0);

                    page.PageObjects.Add(imageObj);
                    page.GenerateContent();
                }

                return pdfDoc;
            }
            catch (Exception ex)
            {
                logger.Error("ConvertImageToPdf() Error: {0}\n{1}", ex.Message, ex.StackTrace);
                // The partly built document is disposed on failure, and the method returns null,
                // which OpenFile treats as a failed open.
                if (pdfDoc != null)
                {
                    pdfDoc.Dispose();
                }
                return null;
            }
        }


        #endregion methods
    }
}
