/*
 * Backs the about dialog. OpenDialog fills the version text and the send-to caption, builds the
 * view with this object as its data context, shows it through a dialog service owned by the main
 * window, and returns the result. The constructor routes each button command to a handler. Most
 * handlers end by invoking CloseAction, which OpenDialog sets to close the dialog with None, so
 * those handlers rely on OpenDialog having run first. The update handler turns each of the
 * updater's four outcomes into its own message flow, and the log handler confirms, builds and
 * reports through message boxes.
 */
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Interface;
using CyneLor.Model;
using CyneLor.Service;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace CyneLor.ViewModels
{

    public class AboutWindowViewModel : BindableBase
    {
        #region Private Field

        /// <summary>
        /// One updater instance is kept for the life of this view model and reused by every update
        /// click.
        /// </summary>
        readonly SoftwareUpdater SoftwareUpdater = new SoftwareUpdater();

        /// <summary>
        /// The child dialog view models are created once and reused each time a message or license
        /// dialog is shown.
        /// </summary>
        readonly MessageOK2DialogViewModel MessageOK2DialogViewModel = new MessageOK2DialogViewModel();
        readonly MessageYesNo3DialogViewModel MessageYesNo3DialogViewModel = new MessageYesNo3DialogViewModel();
        readonly LicenseDialogViewModel LicenseDialogViewModel = new LicenseDialogViewModel();

        #endregion // Private Field

        #region Property

        /// <summary>
        /// OpenDialog assigns this; the handlers call Invoke on it directly, so they must only run
        /// while a dialog opened by OpenDialog is showing.
        /// </summary>
        public System.Action? CloseAction
        {
            get; set;
        }

        #region Bind String Properties

        string? _SendToContent;
        /// <summary>
        /// Caption of the send-to button; OpenDialog picks it by whether a send-to entry exists,
        /// and the send-to handler replaces it with whatever MakeSendTo returns.
        /// </summary>
        public string? SendToContent
        {
            get => _SendToContent;
            set { SetProperty(ref _SendToContent, value); }
        }

        string? _VersionText;
        public string? VersionText
        {
            get => _VersionText;
            set { SetProperty(ref _VersionText, value); }
        }

        #endregion // Bind String Properties

        /// <summary>
        /// Holds No until ShowAsync returns, then whatever result the dialog service reports, which
        /// is None when the dialog was closed through CloseAction.
        /// </summary>
        DialogResult _Result = DialogResult.No;
        public DialogResult Result
        {
            get => _Result;
            set { SetProperty(ref _Result, value); }
        }

        public System.Windows.Input.ICommand PreviewKeyDownCommand
        {
            get;
        }

        public DelegateCommand WebButtonClick
        {
            get;
        }
        public DelegateCommand UpdateButtonClick
        {
            get;
        }
        public DelegateCommand LicenseButtonClick
        {
            get;
        }
        public DelegateCommand SendToButtonClick
        {
            get;
        }
        public DelegateCommand LogButtonClick
        {
            get;
        }
        public DelegateCommand CloseButtonClick
        {
            get;
        }

        /// <summary>
        /// Double-click handler: launches the License Administrator tool.
        /// </summary>
        public DelegateCommand TextBoxDoubleClickCommand
        {
            get;
        }

        #endregion // Property

        #region Constructor

        public AboutWindowViewModel()
        {
            WebButtonClick = new DelegateCommand(OnWebButtonClick);
            UpdateButtonClick = new DelegateCommand(OnUpdateButtonClick);
            LicenseButtonClick = new DelegateCommand(OnLicenseButtonClick);
            SendToButtonClick = new DelegateCommand(OnSendToButtonClick);
            LogButtonClick = new DelegateCommand(OnLogButtonClick);
            CloseButtonClick = new DelegateCommand(OnCloseButtonClick);
            // Key presses routed through this command run the same handler as the close button.
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick, null);
            TextBoxDoubleClickCommand =
                new DelegateCommand(OnManageLicenseButtonClick);
        }

        #endregion // Constructor

        #region Public Method

        /// <summary>
        /// Replaced on every OpenDialog call; CloseAction reads this field when it runs, so it
        /// closes the dialog opened most recently.
        /// </summary>
        IDialogService dialogService;

        public async Task<DialogResult> OpenDialog()
        {
            // Set version.

            var vers = Assembly.GetExecutingAssembly().GetName().Version;
            // Fallback so the text still formats, giving "ver 0.0.0".
            if (vers == null)
            {
                vers = new System.Version(0, 0, 0);
            }

            string appver = "ver "
                        + vers.Major + "."
                        + vers.Minor + "."
                        + vers.Build;
            VersionText = "CyneLor  " + appver;

            // The resource key depends on whether a send-to entry already exists; a missing
            // resource dictionary or key leaves an empty caption.
            SendToContent = WindowsOP.ExistSendTo()
                ? Cmn.Resource?["aSendToSub"]?.ToString() ?? string.Empty
                : Cmn.Resource?["aSendTo"]?.ToString() ?? string.Empty;

            var view = new CyneLor.Views.About2Dialog();
            view.DataContext = this;

            dialogService = new DialogService();

            // The main window owns the dialog and is reactivated afterwards so focus returns to
            // it.
            var window = Application.Current.MainWindow;

            this.CloseAction = () => this.dialogService.Close(DialogResult.None);

            // The await keeps OpenDialog suspended until the dialog closes by any route.
            Result = await dialogService.ShowAsync(window, view, this);
            window.Activate();

            return Result;
        }

        #endregion // Public Method

        #region Event Handler

        void OnCloseButtonClick()
        {
            CloseAction.Invoke();
        }
        void OnWebButtonClick()
        {
            // Close the dialog first so the user sees the browser window,
            // then open the URL.
            CloseAction.Invoke();
            WindowsOP.OpenWeb();
        }

        /// <summary>
        /// Each of the four Require outcomes gets its own message; any other value shows nothing.
        /// Both Yes branches close this dialog before starting the download or opening the web
        /// page.
        /// </summary>
        async void OnUpdateButtonClick()
        {
            var ver = await SoftwareUpdater.VersionChecker();

            if (ver == Require.Error)
            {
                await MessageOK2DialogViewModel.OpenDialog(
                    Cmn.Resource?["m_FailedUpdateCheck"]?.ToString()
                        ?? string.Empty);
            }
            else if (ver == Require.NoNeed)
            {
                await MessageOK2DialogViewModel.OpenDialog(
                    Cmn.Resource?["m_UptoDate"]?.ToString()
                        ?? string.Empty);
            }
            else if (ver == Require.Required)
            {
                var result = await MessageYesNo3DialogViewModel.OpenDialog(
                    Cmn.Resource?["m_UpdateExist"]?.ToString()
                        ?? string.Empty);

                if (result == DialogResult.Yes)
                {
                    CloseAction.Invoke();
                    SoftwareUpdater.ExecDownload();
                }
            }
            else if (ver == Require.MajorVersionUp)
            {
                // A major version is not downloaded in place; on Yes the user is sent to the web
                // page instead.
                var result = await MessageYesNo3DialogViewModel.OpenDialog(
                    Cmn.Resource?["m_MajorUpdateExist"]?.ToString()
                        ?? string.Empty);

                if (result == DialogResult.Yes)
                {
                    CloseAction.Invoke();
                    WindowsOP.OpenWeb();
                }
            }
        }

        async void OnLicenseButtonClick()
        {
            // Show the license manager modally, then close this dialog.
            await LicenseDialogViewModel.OpenDialog();

            // The about dialog closes once the license dialog returns, whatever that dialog's
            // result was.
            CloseAction.Invoke();
        }

        void OnSendToButtonClick()
        {
            // The caption takes whatever string MakeSendTo returns.
            SendToContent = WindowsOP.MakeSendTo();
        }

        /// <summary>
        /// Display Confirmation, Create zip file, Display completion.
        /// Check the required items before performing.
        /// </summary>
        void OnLogButtonClick()
        {
            // Display Confirmation.
            if (MessageBox.Show(
                    Cmn.Resource?["m_LogExecute"]?.ToString() ?? string.Empty,
                    "Execution",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // Perform.
            var path = string.Empty;
            // MakeLogs fills path through ref; on false the path is not used and only a warning is
            // shown.
            if (WindowsOP.MakeLogs(ref path) == false)
            {
                MessageBox.Show("Failed to make logs.", "Failed",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Display the execution result.
            string msg = (Cmn.Resource?["m_LogInfo"]?.ToString() ?? string.Empty)
                         + Environment.NewLine + Environment.NewLine
                         + Path.GetFileName(path);
            // Only the file name of the created archive is shown, not its folder.
            MessageBox.Show(msg, "Success",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Launches the License Administrator tool.
        /// Triggered by a double-click on the version-info TextBox.
        /// </summary>
        void OnManageLicenseButtonClick()
        {
            // Started by bare file name; if it can't be found, Process.Start throws and the
            // exception leaves this handler.
            Process.Start("ManageLicenseAdministrator.exe");
        }

        #endregion // Event Handler

    }

}
