/*
 * Backs the warning dialog shown for a free license. OpenDialog fills every caption from the
 * resource dictionary and picks the image pair by language before building the view, then shows it
 * through a fresh dialog service and returns the result. OK and Cancel close the dialog with their
 * own result and also raise RequestCloseWithResult for listeners, and key presses routed to
 * PreviewKeyDownCommand count as Cancel. The license link opens a language-dependent page through
 * the shell and logs a failure instead of throwing. The handlers use the dialog service that
 * OpenDialog creates, so they need OpenDialog to have run first.
 */
using NLog;
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Service;
using CyneLor.Views;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace CyneLor.ViewModels
{
    public class FreeLicenseWarningDialogViewModel : BindableBase,
        IDialogResultable<DialogResult>
    {
        #region Private Field

        /// <summary>
        /// A single static logger, shared by all instances, records the open, each click and any
        /// failure to open the link.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #endregion // Private Field

        #region Property

        /// <summary>
        /// Set by OpenDialog to close with None; this class's own handlers close with an explicit
        /// result instead.
        /// </summary>
        public Action? CloseAction { get; set; }

        #region Bind String Properties

        private string _Title = string.Empty;
        public string Title
        {
            get => _Title;
            set { SetProperty(ref _Title, value); }
        }

        private string _Message = string.Empty;
        public string Message
        {
            get => _Message;
            set { SetProperty(ref _Message, value); }
        }

        private string _LicenseInfoText = string.Empty;
        public string LicenseInfoText
        {
            get => _LicenseInfoText;
            set { SetProperty(ref _LicenseInfoText, value); }
        }

        private string _LinkButtonText = string.Empty;
        public string LinkButtonText
        {
            get => _LinkButtonText;
            set { SetProperty(ref _LinkButtonText, value); }
        }

        private string _CancelButtonText = string.Empty;
        public string CancelButtonText
        {
            get => _CancelButtonText;
            set { SetProperty(ref _CancelButtonText, value); }
        }

        private string _OKButtonText = string.Empty;
        public string OKButtonText
        {
            get => _OKButtonText;
            set { SetProperty(ref _OKButtonText, value); }
        }

        /// <summary>
        /// Both image URIs are bound by the view and always set together by SetImagePath.
        /// </summary>
        private string _ImagePath1 = string.Empty;
        public string ImagePath1
        {
            get => _ImagePath1;
            set { SetProperty(ref _ImagePath1, value); }
        }

        private string _ImagePath2 = string.Empty;
        public string ImagePath2
        {
            get => _ImagePath2;
            set { SetProperty(ref _ImagePath2, value); }
        }

        #endregion // Bind String Properties

        #region DelegateCommand

        public DelegateCommand OkCommandClick
        {
            get;
        }

        public DelegateCommand CancelCommandClick
        {
            get;
        }

        public DelegateCommand LicenseLinkClick
        {
            get;
        }

        #endregion // DelegateCommand

        public ICommand PreviewKeyDownCommand
        {
            get;
        }

        #endregion // Property

        #region Event Handler

        /// <summary>
        /// Raised right after the dialog service is told to close, carrying the same result, so
        /// listeners see OK or Cancel.
        /// </summary>
        public event Action<DialogResult>? RequestCloseWithResult;

        #endregion // Event Handler

        #region Constructor

        public FreeLicenseWarningDialogViewModel()
        {
            OkCommandClick = new DelegateCommand(OnOkClick);
            CancelCommandClick = new DelegateCommand(OnCancelClick);
            LicenseLinkClick = new DelegateCommand(OnLicenseLinkClick);
            // Key presses routed through this command are treated as Cancel.
            PreviewKeyDownCommand = new RelayCommand(OnCancelClick, null);
        }

        #endregion // Constructor

        #region Public Method

        /// <summary>
        /// Created by OpenDialog and dereferenced by the OK and Cancel handlers, so those commands
        /// must not fire before OpenDialog.
        /// </summary>
        IDialogService dialogService;

        public async Task<DialogResult> OpenDialog()
        {
            // Texts and images are filled before the view exists, so the bindings read final
            // values the first time.
            SetLanguageTexts();
            SetImagePath();

            var view = new FreeLicenseWarningDialog();
            view.DataContext = this;

            dialogService = new DialogService();

            var window = Application.Current.MainWindow;

            CloseAction = () => dialogService.Close(DialogResult.None);

            logger.Info("FreeLicenseWarningDialog opened.");

            // The result is OK or Cancel from the buttons, or None when CloseAction closed the
            // dialog.
            var result = await dialogService.ShowAsync(window, view, this);
            // When there is no main window, activation is skipped.
            window?.Activate();

            return result;
        }

        #endregion // Public Method

        #region Private Method

        private void SetLanguageTexts()
        {
            // Any missing resource dictionary or key leaves that text empty.
            Title = Cmn.Resource?["free_dialog_title"]?.ToString() ?? string.Empty;
            Message = Cmn.Resource?["free_dialog_message1"]?.ToString() ?? string.Empty;
            LicenseInfoText = Cmn.Resource?["free_dialog_message2"]?.ToString() ?? string.Empty;
            LinkButtonText = Cmn.Resource?["free_dialog_message3"]?.ToString() ?? string.Empty;
            CancelButtonText = Cmn.Resource?["free_dialog_cancel_button"]?.ToString() ?? string.Empty;
            OKButtonText = Cmn.Resource?["free_dialog_ok_button"]?.ToString() ?? string.Empty;
        }

        private void SetImagePath()
        {
            // This is a WPF pack URI into the CyneLor assembly. The images it names must be
            // built into that assembly as resources.
            string _basePath = "pack://application:,,,/CyneLor;component/Resources/Images/";
            // Only the exact value "JA" selects the Japanese images; every other value, including
            // null, gets the English pair.
            if (Si.Language == "JA")
            {
                ImagePath1 = _basePath + "FreeLicenseWarning_JP.png";
                ImagePath2 = _basePath + "FreeLicenseWarning_JP_Alt.png";
            }
            else
            {
                ImagePath1 = _basePath + "FreeLicenseWarning_EN.png";
                ImagePath2 = _basePath + "FreeLicenseWarning_EN_Alt.png";
            }
        }

        private void OnOkClick()
        {
            logger.Info("FreeLicenseWarningDialog: OK clicked.");
            dialogService.Close(DialogResult.OK);
            RequestCloseWithResult?.Invoke(DialogResult.OK);
        }

        private void OnCancelClick()
        {
            logger.Info("FreeLicenseWarningDialog: Cancel clicked.");
            dialogService.Close(DialogResult.Cancel);
            RequestCloseWithResult?.Invoke(DialogResult.Cancel);
        }

        private void OnLicenseLinkClick()
        {
            string url = "https://vendor.example/en/product/cynelor-lisence-ver4/";
            // Only the exact value "EN" selects the English page; every other language value gets
            // the page without the language segment.
            if (Si.Language == "EN")
            {
                url = "https://vendor.example/en/product/cynelor-lisence-ver4/";
            }
            else
            {
                url = "https://vendor.example/product/cynelor-lisence-ver4/";
            }

            try
            {
                logger.Info("FreeLicenseWarningDialog: License link clicked, opening {0}", url);
                // UseShellExecute makes the shell open the address with its default handler rather
                // than trying to run it as a program.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // Only the message is logged and nothing is rethrown, so the dialog stays open
                // after a failed launch.
                logger.Error("Failed to open license URL: {0}", ex.Message);
            }
        }

        #endregion // Private Method
    }
}
