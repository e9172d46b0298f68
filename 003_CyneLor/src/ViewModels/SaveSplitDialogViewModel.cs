/*
 * Runs the dialog that splits the main list into separate PDF files inside a chosen folder.
 * OpenSaveSplitDialog stores the path, list, document properties and security settings, then shows
 * the dialog over the main window with this object as its DataContext. Clicking save may first
 * show a free-license warning, then OnSplitSaveExec checks the folder and disables the buttons. It
 * then runs PDFFactory.DevidePDF on a worker thread while a progress dialog shows its reported
 * progress. Afterwards it reports failure or opens the output folder, and a finally block turns
 * the buttons back on in every outcome of the split.
 */
using NLog;
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Model;
using CyneLor.Service;
using CyneLor.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CyneLor.ViewModels
{
    /// <summary>
    /// Save to split.
    /// </summary>
    internal class SaveSplitDialogViewModel : BindableBase, IDialogResultable<DialogResult>
    {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The message and progress dialog view models are created once in the constructor and
        /// reused by every save started from this dialog.
        /// </summary>
        private readonly MessageOK2DialogViewModel MessageOK2DialogViewModel;
        private readonly MessageYesNo3DialogViewModel MessageYesNo3DialogViewModel;
        private readonly ProgressDialogViewModel ProgressDialogViewModel;

        /// <summary>
        /// Every raise in this class passes Cancel: for the close button, when the split begins,
        /// and after a failure.
        /// </summary>
        public event Action<DialogResult> RequestCloseWithResult;
        /// <summary>
        /// Assigned in OpenSaveSplitDialog and called by OnCloseButtonClick without a null check,
        /// so closing depends on the dialog having been opened through that method.
        /// </summary>
        public Action CloseAction { get; set; }

        private IDialogService dialogService;
        private PDFFactory pdfFactory;
        /// <summary>
        /// Kept as the caller's list reference and handed to DevidePDF as the source of the split.
        /// </summary>
        private List<ListModel> _MainListModel;

        private bool _RefButtonIsEnabled = true;
        /// <summary>
        /// Ref button is enabled or disabled.
        /// </summary>
        public bool RefButtonIsEnabled
        {
            get { return _RefButtonIsEnabled; }
            set { SetProperty(ref _RefButtonIsEnabled, value); }
        }

        private bool _SaveSplitButtonIsEnabled = true;
        /// <summary>
        /// Save split button is enabled or disabled.
        /// </summary>
        public bool SaveSplitButtonIsEnabled
        {
            get { return _SaveSplitButtonIsEnabled; }
            set { SetProperty(ref _SaveSplitButtonIsEnabled, value); }
        }


        private string _SplitPath;
        /// <summary>
        /// Save to split.
        /// </summary>
        public string SplitPath
        {
            get { return _SplitPath; }
            set { SetProperty(ref _SplitPath, value); }
        }

        private string _Prefix;
        /// <summary>
        /// Prefix to split.
        /// </summary>
        public string Prefix
        {
            get { return _Prefix; }
            set { SetProperty(ref _Prefix, value); }
        }

        /// <summary>
        /// Turned into an integer at save time by removing the dot, so the default "1.7" becomes
        /// "17" and then 17.
        /// </summary>
        private string _SelectPdfVersion = "1.7";
        public string SelectPdfVersion
        {
            get { return _SelectPdfVersion; }
            set { SetProperty(ref _SelectPdfVersion, value); }
        }

        private int _PDFComboIndex;
        public int PDFComboIndex
        {
            get { return _PDFComboIndex; }
            set { SetProperty(ref _PDFComboIndex, value); }
        }

        private bool _SaveSplitGridIsEnabled = true;
        /// <summary>
        /// SaveSplitGrid is enabled or disabled.
        /// </summary>
        public bool SaveSplitGridIsEnabled
        {
            get { return _SaveSplitGridIsEnabled; }
            set { SetProperty(ref _SaveSplitGridIsEnabled, value); }
        }

        private DocumentProperty _DocumentProperty;
        /// <summary>
        /// Document property.
        /// </summary>
        public DocumentProperty DocumentProperty
        {
            get { return _DocumentProperty; }
            set { SetProperty(ref _DocumentProperty, value); }
        }

        private SecurityItem _SecurityItem;
        public SecurityItem SecurityItem
        {
            get { return _SecurityItem; }
            set { SetProperty(ref _SecurityItem, value); }
        }

        public DelegateCommand Loaded { get; }
        public DelegateCommand SplitSaveButtonClick { get; }
        public DelegateCommand CloseButtonClick { get; }
        public DelegateCommand RefButtonClick { get; }
        public ICommand PreviewKeyDownCommand { get; }


        public SaveSplitDialogViewModel()
        {
            MessageOK2DialogViewModel = new();
            MessageYesNo3DialogViewModel = new();
            ProgressDialogViewModel = new();

            Loaded = new DelegateCommand(OnLoaded);
            SplitSaveButtonClick = new DelegateCommand(OnSplitSaveButtonClick);
            CloseButtonClick = new DelegateCommand(OnCloseButtonClick);
            RefButtonClick = new DelegateCommand(ReferenceSplitButton_Click);
            // Key previews are routed to the same handler as the close button.
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick, null);
        }


        private void OnLoaded()
        {
        }


        /// <summary>
        /// Failure is only logged here, because OnSplitSaveExec already shows its own message
        /// dialogs.
        /// </summary>
        public async void OnSplitSaveButtonClick()
        {
            // The warning is shown only when this flag is false. Any answer other than OK ends
            // the save before any file is written.
            if (!Li.la)
            {
                FreeLicenseWarningDialogViewModel flDialog = new();

                // Light version warning
                if (await flDialog.OpenDialog() != DialogResult.OK)
                {
                    logger.Info("OnSplitSaveButtonClick() User canceled FREE license warning.");
                    return;
                }

                logger.Info("OnSplitSaveButtonClick() User accepted FREE license warning.");
            }


            if (!await OnSplitSaveExec())
            {
                logger.Error("Failed to Save split exec.");
            }
        }

        #region Button event
        /// <summary>
        /// Close button click.
        /// </summary>
        private void OnCloseButtonClick()
        {
            // Listeners get Cancel first, and then CloseAction closes the dialog service with
            // None.
            RequestCloseWithResult?.Invoke(DialogResult.Cancel);
            CloseAction();
        }

        /// <summary>
        /// Reference to split click.
        /// </summary>
        private void ReferenceSplitButton_Click()
        {
            // Display the file dialog
            SplitPath = WindowsOP.OnReference(_SplitPath);
        }
        #endregion Button event

        /// <summary>
        /// Open the SaveSplitDialog.
        /// </summary>
        public async void OpenSaveSplitDialog(string path, List<ListModel> MainListModel, DocumentProperty property, SecurityItem security)
        {
            // Set parameter
            SplitPath = path;
            DocumentProperty = property;
            SecurityItem = security;
            // The list is stored, not copied, so changes the caller makes before saving reach the
            // split.
            _MainListModel = MainListModel;

            SaveSplitDialog saveDialog = new()
            {
                DataContext = this
            };

            // A new service is created on each open, and CloseAction closes that same instance.
            dialogService = new DialogService();

            // Setting dialog parent window.
            var mainWindow = System.Windows.Application.Current.MainWindow;
            CloseAction = () =>
            {
                dialogService.Close(DialogResult.None);
            };
            await dialogService.ShowAsync(mainWindow, saveDialog, this);
        }


        /// <summary>
        /// Save split
        /// Async
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnSplitSaveExec()
        {
            try
            {
                // Only an exactly empty path stops the save here. The message is read from a
                // resource key and falls back to empty text if the resource or key is missing.
                if (SplitPath == string.Empty)
                {
                    logger.Warn("OnSplitSaveExec() Didn't indicate folder name.");
                    _ = await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_NeedDirName"]?.ToString() ?? string.Empty);

                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from the message dialog is logged, and execution then goes on to
                // the split.
                logger.Warn("OnSplitSaveExec() {0}", ex.Message);
            }
            finally
            {
                // Runs on every exit from the check, including the early return.
                SaveSplitGridIsEnabled = true;
            }

            // Close SaveSplit dialog.
            RequestCloseWithResult?.Invoke(DialogResult.Cancel);

            // The buttons stay disabled until the finally block at the end of this method.
            UIDisabled();

            try
            {
                logger.Info("OnSplitSaveExec() Start to split.");
                ProgressDialogViewModel.UIInitialSave();
                // Cleared before each split so that a value left by an earlier save does not carry
                // over.
                CancelToken.Token = false;

                // Created on the UI thread, so Progress<int> posts ProgressChanged back to that
                // thread even though the split reports from a pool thread.
                Progress<int> progress = new(ProgressDialogViewModel.ProgressChanged);
                // Non-digit text here throws a FormatException, which the catch below logs as a
                // failed split.
                int version = int.Parse(SelectPdfVersion.Replace(".", ""));
                // Each save builds a fresh factory from the current document properties and
                // security item.
                pdfFactory = new PDFFactory(DocumentProperty, SecurityItem);

                // Open the ProgressDialog.
                Task<bool> PTask = ProgressDialogViewModel.OpenDialog();

                // Split process
                Task<bool> pdfTask = Task.Run(() => pdfFactory.DevidePDF(SplitPath, _MainListModel, version, 300, RasterImageFormat.JPG, 80, Prefix, 300, 70, SaveFileTypeName.PDF, progress));

                // Returns when either task ends. If the progress dialog finishes first, reading
                // pdfTask.Result below blocks until the split returns, and a faulted split throws
                // there.
                await Task.WhenAny(pdfTask, PTask);

                if (!pdfTask.Result)
                {
                    logger.Error("OnSplitSaveExec() Failed to split.");

                    // The progress dialog is switched to its failure state before it is closed and
                    // the error message is shown.
                    ProgressDialogViewModel.UIFailedSave();
                    RequestCloseWithResult?.Invoke(DialogResult.Cancel); // Kill ProgressDialog.

                    _ = await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_FailedSplit2"]?.ToString() ?? string.Empty);
                    return false;
                }
                else
                {
                    // Change the window
                    ProgressDialogViewModel.UIFinishedSave();

                    // Open the output with the shell.
                    if (SaveParameter.openPdf && Directory.Exists(_SplitPath))
                    {
                        // The folder is opened only when it still exists after the split.
                        logger.Info("OnSplitSaveExec() Exec smartcopy of iText.");

                        try
                        {
                            // UseShellExecute is needed to open a directory path, because
                            // Process.Start in modern .NET defaults it to false. With it set, the
                            // shell opens the folder with its default handler.
                            ProcessStartInfo psInfo = new(_SplitPath)
                            {
                                UseShellExecute = true
                            };

                            _ = Process.Start(psInfo);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("OnSplitSaveExec() Faile to exec smartcopy of iText. {0}", ex.Message);

                            // Opening the folder failed after the files were written, yet the
                            // method still returns false.
                            RequestCloseWithResult?.Invoke(DialogResult.Cancel); // Kill ProgressDialog.

                            _ = await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_FailedOpenFile"]?.ToString() ?? string.Empty);
                            return false;
                        }
                    }

                    // True means the split succeeded and, if requested, the folder was opened.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This catches the version parse, factory construction and any exception rethrown
                // by pdfTask.Result.
                logger.Error("OnSplitSaveExec() Failed to split. {0}", ex.Message);

                ProgressDialogViewModel.UIFailedSave();
                return false;
            }
            finally
            {
                // Runs after every return inside this try, so the buttons are re-enabled whether
                // the split succeeded, failed or threw.
                UIEnabled();
            }
        }


        /// <summary>
        /// UI transition at start of save.
        /// </summary>
        private void UIDisabled()
        {
            // Blocks the folder picker and a second save while a split is running.
            RefButtonIsEnabled = false;
            SaveSplitButtonIsEnabled = false;
        }


        /// <summary>
        /// UI transition at end of save.
        /// </summary>
        private void UIEnabled()
        {
            // Undoes UIDisabled; OnSplitSaveExec calls it from its finally block.
            RefButtonIsEnabled = true;
            SaveSplitButtonIsEnabled = true;
        }
    }
}
