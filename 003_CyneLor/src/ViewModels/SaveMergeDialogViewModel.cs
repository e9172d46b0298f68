/*
 * A WPF view model for a dialog that saves a list of items, either merged into one file or split
 * into a folder. OpenSaveDialog loads the path, list, document properties and security settings,
 * then shows the view. The checkbox commands copy their state into the static SaveParameter, and
 * the save work later reads it from there. The save button runs a chain: an optional warning
 * dialog, a check of the path kind, then OnSaveExec. OnSaveExec validates the target, closes this
 * dialog, parses the combo strings and runs PDFFactory on a worker thread while a progress dialog
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Model;
using CyneLor.Service;

namespace CyneLor.ViewModels
{
    /// <summary>
    /// The dialog service receives this instance in ShowAsync and can close it through
    /// RequestCloseWithResult, while CloseAction closes it with DialogResult.None.
    /// </summary>
    internal class SaveMergeDialogViewModel : BindableBase, IDialogResultable<DialogResult>
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Assigned in OpenSaveDialog to close that call's DialogService instance.
        /// OnCloseButtonClick invokes it without a null check, so OpenSaveDialog must run before
        /// the close command.
        /// </summary>
        public Action CloseAction { get; set; }
        /// <summary>
        /// Raised with DialogResult.No by the close button and at the start of the save work, so
        /// this dialog is dismissed before the progress dialog opens.
        /// </summary>
        public event Action<DialogResult>? RequestCloseWithResult;

        /// <summary>
        /// These three helper dialogs are created once in the constructor and reused for every
        /// message, prompt and progress display.
        /// </summary>
        readonly MessageOK2DialogViewModel MessageOK2DialogViewModel;
        readonly MessageYesNo3DialogViewModel MessageYesNo3DialogViewModel;
        readonly ProgressDialogViewModel ProgressDialogViewModel;

        IDialogService dialogService;
        PDFFactory pdfFactory;
        FileFactory fileFactory;
        /// <summary>
        /// Snapshot of MergePath taken in OnLoaded. Split mode strips the extension from MergePath,
        /// and this snapshot restores the path when split is unchecked again.
        /// </summary>
        string initSavePath = string.Empty;
        /// <summary>
        /// Set by OpenSaveDialog and passed unchanged to PDFFactory as the source list.
        /// </summary>
        List<ListModel> _MainListModel;

        #region Bindable

        bool _OpenIsChecked;
        public bool OpenIsChecked
        {
            get { return _OpenIsChecked; }
            set { SetProperty(ref _OpenIsChecked, value); }
        }

        bool _OpenIsEnabled = true;
        public bool OpenIsEnabled
        {
            get { return _OpenIsEnabled; }
            set { SetProperty(ref _OpenIsEnabled, value); }
        }

        bool _SplitSaveIsChecked;
        public bool SplitSaveIsChecked
        {
            get { return _SplitSaveIsChecked; }
            // Re-running OnFileTypeChanged on a change keeps the raster, DPI and quality controls
            // consistent with the new mode.
            set 
            {
                if (SetProperty(ref _SplitSaveIsChecked, value))
                {
                    OnFileTypeChanged();
                }
            }
        }

        bool _SplitSaveIsEnabled = true;
        public bool SplitSaveIsEnabled
        {
            get { return _SplitSaveIsEnabled; }
            set { SetProperty(ref _SplitSaveIsEnabled, value); }
        }

        string _MergePath;
        public string MergePath
        {
            get { return _MergePath; }
            set { SetProperty(ref _MergePath, value); }
        }

        bool _MergePathIsFocused;
        public bool MergePathIsFocused
        {
            get { return _MergePathIsFocused; }
            set { SetProperty(ref _MergePathIsFocused, value); }
        }

        bool _RefIsEnabled = true;
        public bool RefIsEnabled
        {
            get { return _RefIsEnabled; }
            set { SetProperty(ref _RefIsEnabled, value); }
        }

        bool _MergeSaveButtonIsEnabled = true;
        public bool MergeSaveButtonIsEnabled
        {
            get { return _MergeSaveButtonIsEnabled; }
            set { SetProperty(ref _MergeSaveButtonIsEnabled, value); }
        }

        /// <summary>
        /// Parsed in OnSaveExec by removing dots, so "1.7" becomes the integer 17. A null value
        /// throws there and the save fails.
        /// </summary>
        string _SelectPdfVersion;
        public string SelectPdfVersion
        {
            get { return _SelectPdfVersion; }
            set { SetProperty(ref _SelectPdfVersion, value); }
        }

        string _SelectedDpi;
        public string SelectedDpi
        {
            get { return _SelectedDpi; }
            set { SetProperty(ref _SelectedDpi, value); }
        }

        int _DpiComboIndex = 3;
        public int DpiComboIndex
        {
            get { return _DpiComboIndex; }
            set { SetProperty(ref _DpiComboIndex, value); }
        }

        string _SelectedJpgQuality;
        public string SelectedJpgQuality
        {
            get { return _SelectedJpgQuality; }
            set { SetProperty(ref _SelectedJpgQuality, value); }
        }

        int _JpgQualityComboIndex = 3;
        public int JpgQualityComboIndex
        {
            get { return _JpgQualityComboIndex; }
            set { SetProperty(ref _JpgQualityComboIndex, value); }
        }

        bool _JpgQualityIsEnabled = true;
        public bool JpgQualityIsEnabled
        {
            get { return _JpgQualityIsEnabled; }
            set { SetProperty(ref _JpgQualityIsEnabled, value); }
        }

        /// <summary>
        /// Compared as exact strings ("BMP", "JPG", "PNG", "PDF") in OnFileTypeChanged. OnSaveExec
        /// parses it into SaveFileTypeName without regard to case.
        /// </summary>
        string _SelectedFileType;
        public string SelectedFileType
        {
            get { return _SelectedFileType; }
            set 
            {
                if (SetProperty(ref _SelectedFileType, value))
                {
                    OnFileTypeChanged();
                }
            }
        }

        int _PDFFileTypeComboIndex;
        public int PDFFileTypeComboIndex
        {
            get { return _PDFFileTypeComboIndex; }
            set { SetProperty(ref _PDFFileTypeComboIndex, value); }
        }

        bool _RasterIsChecked;
        public bool RasterIsChecked
        {
            get { return _RasterIsChecked; }
            set { SetProperty(ref _RasterIsChecked, value); }
        }

        bool _RasterIsEnabled = true;
        public bool RasterIsEnabled
        {
            get { return _RasterIsEnabled; }
            set { SetProperty(ref _RasterIsEnabled, value); }
        }

        string _SelectedRasterFormat;
        public string SelectedRasterFormat
        {
            get { return _SelectedRasterFormat; }
            // Enables or disables the merged JPG quality control through OnRasterFormatChanged.
            set 
            {
                if(SetProperty(ref _SelectedRasterFormat, value))
                {
                    OnRasterFormatChanged();
                }
            }
        }

        int _RasterFormatComboIndex;
        public int RasterFormatComboIndex
        {
            get { return _RasterFormatComboIndex; }
            set { SetProperty(ref _RasterFormatComboIndex, value); }
        }

        int _PDFVersionComboIndex;
        public int PDFVersionComboIndex
        {
            get { return _PDFVersionComboIndex; }
            set { SetProperty(ref _PDFVersionComboIndex, value); }
        }

        DocumentProperty _DocumentProperty;
        public DocumentProperty DocumentProperty
        {
            get { return _DocumentProperty; }
            set { SetProperty(ref _DocumentProperty, value); }
        }

        SecurityItem _SecurityItem;
        public SecurityItem SecurityItem
        {
            get { return _SecurityItem; }
            set { SetProperty(ref _SecurityItem, value); }
        }

        string _Prefix;
        public string Prefix
        {
            get { return _Prefix; }
            set { SetProperty(ref _Prefix, value); }
        }

        bool _RasterGroupBoxIsEnabled = true;
        public bool RasterGroupBoxIsEnabled
        {
            get { return _RasterGroupBoxIsEnabled; }
            set 
            {
                SetProperty(ref _RasterGroupBoxIsEnabled, value);
            }
        }

        /// <summary>
        /// The split DPI and JPG quality are passed only to DevidePDF. OnSaveExec still parses them
        /// in merge mode, so they must hold integers in both modes.
        /// </summary>
        string _SelectedDpiSplit;
        public string SelectedDpiSplit
        {
            get { return _SelectedDpiSplit; }
            set { SetProperty(ref _SelectedDpiSplit, value); }
        }

        int _DpiSplitComboIndex = 3;
        public int DpiSplitComboIndex
        {
            get { return _DpiSplitComboIndex; }
            set { SetProperty(ref _DpiSplitComboIndex, value); }
        }

        bool _DpiSplitIsEnabled;
        public bool DpiSplitIsEnabled
        {
            get { return _DpiSplitIsEnabled; }
            set { SetProperty(ref _DpiSplitIsEnabled, value); }
        }

        string _SelectedJpgQualitySplit;
        public string SelectedJpgQualitySplit
        {
            get { return _SelectedJpgQualitySplit; }
            set { SetProperty(ref _SelectedJpgQualitySplit, value); }
        }

        int _JpgQualitySplitComboIndex = 3;
        public int JpgQualitySplitComboIndex
        {
            get { return _JpgQualitySplitComboIndex; }
            set { SetProperty(ref _JpgQualitySplitComboIndex, value); }
        }

        bool _JpgQualitySplitIsEnabled;
        public bool JpgQualitySplitIsEnabled
        {
            get { return _JpgQualitySplitIsEnabled; }
            // OnFileTypeChanged assigns this property itself. When that changes the value, this
            // setter runs OnFileTypeChanged once more. That second pass assigns the same value,
            // SetProperty reports no change, and the re-entry stops.
            set 
            {
                if(SetProperty(ref _JpgQualitySplitIsEnabled, value))
                {
                    OnFileTypeChanged();
                }
            }
        }

        bool _SplitGroupBoxIsEnabled = true;
        public bool SplitGroupBoxIsEnabled
        {
            get { return _SplitGroupBoxIsEnabled; }
            set { SetProperty(ref _SplitGroupBoxIsEnabled, value); }
        }


        public DelegateCommand Loaded { get; }
        public DelegateCommand CloseMergeButtonClick { get; }
        public DelegateCommand RefButtonClick { get; }
        public DelegateCommand CheckMergedOpenClick { get; }
        public DelegateCommand CheckSplitSaveClick { get; }
        public DelegateCommand CheckRasterClick { get; }
        public DelegateCommand MergeSaveButtonClick { get; }
        public ICommand PreviewKeyDownCommand { get; }
        #endregion

        public SaveMergeDialogViewModel()
        {
            MessageOK2DialogViewModel = new MessageOK2DialogViewModel();
            MessageYesNo3DialogViewModel = new MessageYesNo3DialogViewModel();
            ProgressDialogViewModel = new ProgressDialogViewModel();

            Loaded = new DelegateCommand(OnLoaded);
            CloseMergeButtonClick = new DelegateCommand(OnCloseButtonClick);
            RefButtonClick = new DelegateCommand(OnReferenceSplitButtonClick);
            CheckMergedOpenClick = new DelegateCommand(OnCheckMergedOpenClick);
            CheckSplitSaveClick = new DelegateCommand(OnCheckSplitSaveClick);
            CheckRasterClick = new DelegateCommand(OnCheckRasterClick);
            MergeSaveButtonClick = new DelegateCommand(OnSaveButtonClick);
            // Runs the same close handler as the close button.
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick, null);
        }

        /// <summary>
        /// The open checkbox comes from SaveParameter. Split mode is reset to off on every load,
        /// and splitSave and rasterize are written back so the static state matches the checkboxes
        /// from the start. MergePath must already be set, which OpenSaveDialog does, for
        /// initSavePath to capture the real path.
        /// </summary>
        public void OnLoaded()
        {
            OpenIsChecked = SaveParameter.openPdf;
            initSavePath = MergePath;
            SplitSaveIsChecked = false;
            SaveParameter.rasterize = RasterIsChecked;
            SaveParameter.splitSave = SplitSaveIsChecked;
        }

        /// <summary>
        /// The fields are filled before the view is shown so bindings and OnLoaded see them. Each
        /// call creates a new DialogService, and CloseAction is rebound to that instance. The
        /// method is async void, so callers cannot await the dialog's end.
        /// </summary>
        public async void OpenSaveDialog(string path, List<ListModel> MainListModel, DocumentProperty property, SecurityItem security)
        {
            // Load setting.
            MergePath = path;
            DocumentProperty = property;
            SecurityItem = security;
            _MainListModel = MainListModel;

            // Open Save dialog.
            var content = new Views.SaveMergeDialog();
            content.DataContext = this;
            dialogService = new DialogService();
            var owner = Application.Current.MainWindow;
            CloseAction = () =>
            {
                dialogService.Close(DialogResult.None);
            };
            await dialogService.ShowAsync(owner, content, this);
        }

        void OnReferenceSplitButtonClick()
        {
            // The current path and split flag are handed to WindowsOP.OnReference, and whatever
            // path it returns replaces MergePath.
            MergePath = Model.WindowsOP.OnReference(_MergePath, SplitSaveIsChecked);
        }

        /// <summary>
        /// Two phases. The first validates the target while this dialog stays open, and any failure
        /// there returns false without disabling the UI. The second closes the dialog, disables the
        /// controls and runs the work. Its finally re-enables the controls on every exit path,
        /// including parse errors.
        /// </summary>
        public async Task<bool> OnSaveExec()
        {
            try
            {
                // Check MergePath.
                if(MergePath == string.Empty) 
                {
                    logger.Warn("OnSaveExec() Didn't indicate file name.");
                    await MessageOK2DialogViewModel.OpenDialog(
                            Cmn.Resource?["m_NeedFilename"]?.ToString() ?? string.Empty);
                    return false;
                }

                // Check whether file is using now.
                if (!FileFactory.CheckFileIsUsing(MergePath))
                {
                    logger.Warn("OnSaveExec() The file is using now.");
                    await MessageOK2DialogViewModel.OpenDialog(
                        Cmn.Resource?["m_OtherUsingFile"]?.ToString() ?? string.Empty);
                    return false;
                }

                // Check whether the save file exists.
                if (File.Exists(MergePath))
                {
                    logger.Warn("OnSaveExec() The file exists.");
                    var result = await MessageYesNo3DialogViewModel.OpenDialog(
                        Cmn.Resource?["m_OverWrite"]?.ToString() ?? string.Empty);
                    // Only an explicit Yes overwrites the file. No, or closing the three-way dialog,
                    // cancels.
                    if(result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("OnSaveExec() :{0}", ex.Message);
                return false;
            }

            // Close dialog.
            RequestCloseWithResult?.Invoke(DialogResult.No);

            // Disabled only after validation passes, so early returns above need no re-enable. The
            // finally block below restores the controls.
            UIDisabled();

            try
            {
                logger.Info("OnSaveExec() Start to merge.");

                ProgressDialogViewModel.UIInitialSave();

                // Clears the shared CancelToken flag before the work starts, so a value left from
                // an earlier run is not carried into this one.
                CancelToken.Token = false;

                // Any parse failure below throws ArgumentException. The outer catch logs it, marks
                // the progress dialog as failed and returns false.
                if (!int.TryParse(_SelectPdfVersion.Replace(".", ""), out int version))
                {
                    throw new ArgumentException("The PDF version value is invalid. :" + _SelectPdfVersion);
                }

                if (!int.TryParse(_SelectedDpi, out int dpi))
                {
                    throw new ArgumentException("The DPI value is invalid. :" + _SelectedDpi);
                }

                if (!int.TryParse(_SelectedJpgQuality, out int jpgCompression))
                {
                    throw new ArgumentException("The JPG quality value is invalid. :" + _SelectedJpgQuality);
                }

                // With ignoreCase set to true, "jpg" and "JPG" parse to the same enum member.
                if (!Enum.TryParse(_SelectedRasterFormat, true, out RasterImageFormat rasterFormat))
                {
                    throw new ArgumentException("The raster format value is invalid. :" + _SelectedRasterFormat);
                }

                if (!Enum.TryParse(_SelectedFileType, true, out SaveFileTypeName saveFileTypeName))
                {
                    throw new ArgumentException("The save file type value is invalid. :" + _SelectedFileType);
                }

                if (!int.TryParse(_SelectedDpiSplit, out int dpiSplit))
                {
                    throw new ArgumentException("The DPI value is invalid. :" + _SelectedDpiSplit);
                }

                if (!int.TryParse(_SelectedJpgQualitySplit, out int jpgCompressionSplit))
                {
                    throw new ArgumentException("The JPG quality value is invalid. :" + _SelectedJpgQualitySplit);
                }

                // Progress<T> captures the synchronization context of the UI thread it is created
                // on. ProgressChanged therefore runs on the UI thread even though the factory
                // reports from the worker.
                var progress = new Progress<int>(ProgressDialogViewModel.ProgressChanged);

                // A new factory is built for each save from the current DocumentProperty and
                // SecurityItem.
                pdfFactory = new PDFFactory(DocumentProperty, SecurityItem);

                // The static SaveParameter.splitSave, not SplitSaveIsChecked, picks the branch.
                // DevidePDF receives the extra prefix and split DPI/quality values, while MergePDF
                // does not.
                var task = SaveParameter.splitSave
                    ? Task.Run(() => pdfFactory.DevidePDF(MergePath, _MainListModel, version, dpi, rasterFormat, jpgCompression, Prefix, dpiSplit, jpgCompressionSplit, saveFileTypeName, progress))
                    : Task.Run(() => pdfFactory.MergePDF(MergePath, _MainListModel, version, dpi, rasterFormat, jpgCompression, saveFileTypeName, progress));
                var resultTask = ProgressDialogViewModel.OpenDialog();

                // WhenAny resumes when either the work or the progress dialog finishes. If the
                // dialog ends first, task.Result below waits for the work to complete. An
                // exception thrown by the work surfaces there as AggregateException and reaches
                // the outer catch.
                await Task.WhenAny(task, resultTask);

                if (!task.Result)
                {
                    logger.Error("OnMergeSaveExec() Failed to merge.");
                    ProgressDialogViewModel.UIFailedSave();
                    await MessageOK2DialogViewModel.OpenDialog(
                        Cmn.Resource?["m_FailedMerge2"]?.ToString() ?? string.Empty);
                    return false;
                }

                ProgressDialogViewModel.UIFinishedSave();

                // Open PDF.
                if (SaveParameter.openPdf 
                    && (File.Exists(MergePath) || Directory.Exists(MergePath)))
                {
                    logger.Info("OnSaveExec() Open PDF.");
                    try
                    {
                        var openini = new System.Diagnostics.ProcessStartInfo(MergePath);
                        // Without UseShellExecute, Process.Start on .NET Core tries to run the
                        // path as an executable instead of opening it.
                        openini.UseShellExecute = true;
                        System.Diagnostics.Process.Start(openini);
                        // The progress dialog is closed here only when the output is opened.
                        // Otherwise it stays open in its finished state for the user to close.
                        ProgressDialogViewModel.CloseAction();
                    }
                    catch (Exception ex)
                    {
                        logger.Error("OnSaveExec() Failed to open. {0}", ex.Message);

                        // Close dialog.
                        RequestCloseWithResult?.Invoke(DialogResult.No);

                        await MessageOK2DialogViewModel.OpenDialog(
                            Cmn.Resource?["m_FailedOpenFile"]?.ToString() ?? string.Empty);
                        return false;
                    }
                }

                return true;
            }
            catch(Exception ex)
            {
                logger.Error("OnSaveExec() Failed to merge. {0}", ex.Message);
                ProgressDialogViewModel.UIFailedSave();
                return false;
            }
            finally
            {
                UIEnabled();
            }
        }

        /// <summary>
        /// Runs in order: the warning dialog when Li.la is false (the save continues only on OK),
        /// then a check of the path kind against the mode, then OnSaveExec. It is async void
        /// because it is bound as a command handler.
        /// </summary>
        async void OnSaveButtonClick()
        {
            if (!Li.la)
            {
                var result = await new FreeLicenseWarningDialogViewModel().OpenDialog();
                if (result != DialogResult.OK)
                {
                    logger.Info("OnMergeSaveButtonClick() User canceled FREE license warning.");
                    return;
                }
                else
                {
                    logger.Info("OnMergeSaveButtonClick() User accepted FREE license warning.");
                }
            }
            // A new FileFactory is created on every click, and GetPathType reports whether
            // MergePath is a file, a directory or missing.
            fileFactory = new FileFactory();
            var pathType = fileFactory.GetPathType(MergePath);
            // A path that does not exist yet reports NotExists and is accepted in both modes. An
            // existing path must match the mode: a folder for split, a file for merge.
            if (SaveParameter.splitSave)
            {
                if (!(pathType == PathType.Directory
                    || pathType == PathType.NotExists))
                {
                    logger.Error("The path is not directory. {0}", MergePath);
                    await MessageOK2DialogViewModel.OpenDialog(
                        Cmn.Resource?["m_NotDir"]?.ToString() ?? string.Empty);
                    return;
                }
            }
            else
            {
                if (!(pathType == PathType.File
                    || pathType == PathType.NotExists))
                {
                    logger.Error("The path is not file. {0}", MergePath);
                    await MessageOK2DialogViewModel.OpenDialog(
                        Cmn.Resource?["m_NotFile"]?.ToString() ?? string.Empty);
                    return;
                }
            }

            if (await OnSaveExec() == false)
            {
                logger.Error("Failed to Save merge exec.");
            }
        }

        void OnCloseButtonClick()
        {
            // The event is raised first and then CloseAction closes the dialog service with
            // DialogResult.None.
            RequestCloseWithResult?.Invoke(DialogResult.No);
            CloseAction();
        }

        void OnCheckMergedOpenClick()
        {
            // The bound property setters do not update SaveParameter, so these click handlers are
            // what carry each checkbox into the static save settings.
            SaveParameter.openPdf = OpenIsChecked;
        }

        void OnCheckSplitSaveClick()
        {
            SaveParameter.splitSave = SplitSaveIsChecked;

            // Unchecking restores the path captured at load time, undoing any extension stripping
            // done when split was checked.
            if (SplitSaveIsChecked is false)
            {
                MergePath = initSavePath;
                return;
            }

            // Removing the extension turns a file target into a folder-like name. For example,
            // "out\merged.pdf" becomes "out\merged". An empty path or one with no extension is
            // left as it is.
            if (MergePath != string.Empty
                && Path.GetExtension(MergePath) != string.Empty)
            {
                MergePath = Path.ChangeExtension(MergePath, null);
            }
        }

        void OnCheckRasterClick()
        {
            SaveParameter.rasterize = RasterIsChecked;
        }

        /// <summary>
        /// Only the open checkbox, the reference button and the save button are toggled. The split
        /// and raster controls keep their state while the work runs.
        /// </summary>
        void UIDisabled()
        {
            OpenIsEnabled = false;
            RefIsEnabled = false;
            MergeSaveButtonIsEnabled = false;
        }

        void UIEnabled()
        {
            OpenIsEnabled = true;
            RefIsEnabled = true;
            MergeSaveButtonIsEnabled = true;
        }

        /// <summary>
        /// Does nothing while no file type is selected. In split mode, an image type such as "PNG"
        /// clears and disables rasterizing, disables split JPG quality and enables split DPI. "PDF"
        /// re-enables the raster group and disables both split DPI and split JPG quality. In merge
        /// mode, only the raster group is re-enabled, and the split controls keep whatever state
        /// they last had.
        /// </summary>
        void OnFileTypeChanged()
        {
            if (SelectedFileType is not null)
            {
                if (SplitSaveIsChecked is true)
                {
                    if (SelectedFileType == "BMP" 
                        || SelectedFileType == "JPG" 
                        || SelectedFileType == "PNG")
                    {
                        RasterIsChecked = false;
                        RasterGroupBoxIsEnabled = false;
                    }
                    else
                    {
                        RasterGroupBoxIsEnabled = true;
                    }

                    if (SelectedFileType == "JPG")
                    {
                        JpgQualitySplitIsEnabled = true;
                    }
                    else
                    {
                        JpgQualitySplitIsEnabled = false;
                    }

                    if (SelectedFileType == "PDF")
                    {
                        DpiSplitIsEnabled = false;
                    }
                    else
                    {
                        DpiSplitIsEnabled = true;
                    }
                }
                else
                {
                    RasterGroupBoxIsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Uses an exact match on "JPG", so a format string differing only in case disables the
        /// quality control, even though OnSaveExec would parse it successfully.
        /// </summary>
        void OnRasterFormatChanged()
        {
            if (SelectedRasterFormat is not null)
            {
                if (SelectedRasterFormat == "JPG")
                {
                    JpgQualityIsEnabled = true;
                }
                else
                {
                    JpgQualityIsEnabled = false;
                }
            }
        }
    }
}
