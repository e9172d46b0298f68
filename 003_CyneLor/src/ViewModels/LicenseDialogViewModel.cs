/*
 * Backs the licence dialog with bound properties for status text and colour, button enablement, a
 * licence count and the licence number, which it reads and writes through a LicenseModel.
 * OpenDialog shows the dialog over the main window through a new dialog service and sets
 * CloseAction so the close commands can end it. LicenseLoad sets the dialog state in two stages.
 * It first reads the settings and a local check, then contacts the server, which can retry
 * activation with the stored number, set the window title and fetch the registered/maximum count.
 * The activate and deactivate handlers call the model, show a result message, and then run
 * LicenseLoad again to refresh the dialog.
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
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace CyneLor.ViewModels
{
    public class LicenseDialogViewModel : Common.Core.BindableBase
    {
        /// <summary>
        /// OpenDialog assigns this before showing the dialog. The close button and
        /// PreviewKeyDownCommand both invoke it, so they rely on OpenDialog having run first.
        /// </summary>
        public Action CloseAction { get; set; }

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A new service is created on each OpenDialog call, and CloseDialog and CloseAction act on
        /// the most recent one.
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// Created in the constructor. Processing and LaBox have no backing field here and read and
        /// write straight through to this model.
        /// </summary>
        private readonly LicenseModel LicenseModel;
        private readonly LicenseOperatorNspCode LicenseOperatorNspCode = new LicenseOperatorNspCode();
        private readonly Model.EncryptOperation EncryptOperation = new Model.EncryptOperation();
        private readonly Settings Settings = new Settings();
        /// <summary>
        /// A single instance shows every OK message from this dialog, one after another, each
        /// awaited by its caller.
        /// </summary>
        private readonly MessageOK2DialogViewModel MessageOK2DialogViewModel = new MessageOK2DialogViewModel();
        /// <summary>
        /// Used only by OnDeactivateButtonClick to confirm a deactivation when DeactivateRadioPCAll
        /// is set.
        /// </summary>
        private readonly MessageYesNo3DialogViewModel MessageYesNo3DialogViewModel = new MessageYesNo3DialogViewModel();

        private string _StatusLabel;
        public string StatusLabel
        {
            get { return this._StatusLabel; }
            set { this.SetProperty(ref this._StatusLabel, value, "StatusLabel"); }
        }
        private SolidColorBrush _StatusForeground;
        public SolidColorBrush StatusForeground
        {
            get { return this._StatusForeground; }
            set { this.SetProperty(ref this._StatusForeground, value, "StatusForeground"); }
        }
        /// <summary>
        /// Both action buttons start enabled, and LicenseLoad and the click handlers then set them.
        /// </summary>
        private bool _ActivateButtonIsEnable = true;
        public bool ActivateButtonIsEnable
        {
            get { return this._ActivateButtonIsEnable; }
            set { this.SetProperty(ref this._ActivateButtonIsEnable, value, "ActivateButtonIsEnable"); }
        }
        private bool _DeactivateButtonIsEnable = true;
        public bool DeactivateButtonIsEnable
        {
            get { return this._DeactivateButtonIsEnable; }
            set { this.SetProperty(ref this._DeactivateButtonIsEnable, value, "DeactivateButtonIsEnable"); }
        }
        private bool _lDesc09Visbility;
        public bool lDesc09Visbility
        {
            get { return this._lDesc09Visbility; }
            set { this.SetProperty(ref this._lDesc09Visbility, value, "lDesc09Visbility"); }
        }
        private bool _ConnectionCheckButtonIsEnable = true;
        public bool ConnectionCheckButtonIsEnable
        {
            get { return this._ConnectionCheckButtonIsEnable; }
            set { this.SetProperty(ref this._ConnectionCheckButtonIsEnable, value, "ConnectionCheckButtonIsEnable"); }
        }
        /// <summary>
        /// DeactivateRadioPCOnly starts true and DeactivateRadioPCAll false. PCOnly is passed to
        /// LicenseModel.Deactivate, while PCAll only decides whether a confirmation is asked first.
        /// </summary>
        private bool _DeactivateRadioPCOnly = true;
        public bool DeactivateRadioPCOnly
        {
            get { return this._DeactivateRadioPCOnly; }
            set { this.SetProperty(ref this._DeactivateRadioPCOnly, value, "DeactivateRadioPCOnly"); }
        }
        private bool _DeactivateRadioPCAll;
        public bool DeactivateRadioPCAll
        {
            get { return this._DeactivateRadioPCAll; }
            set { this.SetProperty(ref this._DeactivateRadioPCAll, value, "DeactivateRadioPCAll"); }
        }
        private bool _LaBoxIsEnable = true;
        public bool LaBoxIsEnable
        {
            get { return this._LaBoxIsEnable; }
            set { this.SetProperty(ref this._LaBoxIsEnable, value, "LaBoxIsEnable"); }
        }

        /// <summary>
        /// Same "registered / max" format that LicenseLoad writes, with both parts zero while Li.la
        /// is false.
        /// </summary>
        private string _NumOfLicense = "0 / 0";
        public string NumOfLicense
        {
            get { return this._NumOfLicense; }
            set { this.SetProperty(ref this._NumOfLicense, value, "NumOfLicense"); }
        }

        private bool _NumLicenseVisiblity = true;
        public bool NumLicenseVisiblity
        {
            get { return this._NumLicenseVisiblity; }
            set { this.SetProperty(ref this._NumLicenseVisiblity, value, "NumLicenseVisiblity"); }
        }

        /// <summary>
        /// Pass-through to LicenseModel.Processing, with no state kept in the view model.
        /// </summary>
        public bool Processing
        {
            get { return this.LicenseModel.Processing; }
            set { this.LicenseModel.Processing = value; }
        }
        /// <summary>
        /// The licence number shown in the box, stored in LicenseModel. The handlers and
        /// LicenseLoad overwrite it with Li.individualKey or clear it.
        /// </summary>
        public string LaBox
        {
            get { return this.LicenseModel.LaBox; }
            set { this.LicenseModel.LaBox = value; }
        }

        public DelegateCommand CloseButtonClick { get; }
        public DelegateCommand ActivateButtonClick { get; }
        public DelegateCommand DeactivateButtonClick { get; }
        public DelegateCommand ConCheckButtonClick { get; }
        public DelegateCommand LicenseLoaded { get; }

        public ICommand PreviewKeyDownCommand { get; }

        public LicenseDialogViewModel()
        {
            LicenseModel = new LicenseModel();
            this.SubscribeToModel(LicenseModel);

            CloseButtonClick = new DelegateCommand(OnCloseButtonClick);
            ActivateButtonClick = new DelegateCommand(OnActivateButtonClick);
            DeactivateButtonClick = new DelegateCommand(OnDeactivateButtonClick);
            ConCheckButtonClick = new DelegateCommand(OnConCheckButtonClick);
            // Runs the same close handler as the close button. OnCloseButtonClick takes no
            // argument, so the key pressed is not examined there.
            PreviewKeyDownCommand = new RelayCommand(OnCloseButtonClick, null);
            // LicenseLoad is async void, so this command starts it and returns at its first await
            // without waiting for the server part.
            LicenseLoaded = new DelegateCommand(() => this.LicenseLoad());
        }

        public void OnCloseButtonClick()
        {
            CloseAction();
        }

        public async Task<DialogResult> OpenDialog()
        {
            // Setting DataContext to this view model lets the dialog's bindings reach the
            // properties and commands above.
            var licenseDialog = new LicenseDialog() { DataContext = this };

            dialogService = new CyneLor.Service.DialogService();

            var mainWindow = Application.Current.MainWindow;
            // Assigned before ShowAsync so the close commands work while the dialog is being
            // awaited, and closing always reports DialogResult.Close.
            CloseAction = () => dialogService.Close(DialogResult.Close);

            // Completes when the dialog service closes the dialog, and that result is returned
            // unchanged to the caller.
            var resut = await dialogService.ShowAsync(mainWindow, licenseDialog, this);
            return resut;
        }

        /// <summary>
        /// Two stages. The synchronous part sets enablement and the local status; after the first
        /// await (CheckServer), the server result can replace the status, title and count. Callers
        /// cannot await it, and every exception is caught and logged inside.
        /// </summary>
        async public void LicenseLoad()
        {
            // Re-enabled on every load, whatever state a previous connection check left it in.
            ConnectionCheckButtonIsEnable = true;
            try
            {
                bool noLicenseActivation = Settings.IsNonActivateLicense();

                bool noLicenseDeactivation = Settings.IsNonDeactivateLicense();

                // Settings hold the licence number encrypted. The decrypted laText is used only
                // for the activation retry below, and an empty value takes the "no registration"
                // path.
                string numberEnc = Settings.IsLicenseNumberEnc();
                string laText = EncryptOperation.GetDecryptString(numberEnc);

                // Either administrator restriction shows the lDesc09 text and hides the licence
                // count. Only when both flags are false is the count shown.
                if (noLicenseActivation || noLicenseDeactivation)
                {
                    logger.Debug($"license registration limited by administrator. NAL:{noLicenseActivation}NDL:{noLicenseDeactivation}");
                    this.lDesc09Visbility = true;
                    this.NumLicenseVisiblity = false;
                }
                else
                {
                    this.lDesc09Visbility = false;
                    this.NumLicenseVisiblity = true;
                }

                // Activation is offered only when it is not blocked and Li.la is false. For
                // example, NAL false with Li.la true disables both the button and the licence box.
                if (noLicenseActivation == false && Li.la == false)
                {
                    this.ActivateButtonIsEnable = true;
                    this.LaBoxIsEnable = true;
                }
                else
                {
                    this.ActivateButtonIsEnable = false;
                    this.LaBoxIsEnable = false;
                }
                // When deactivation is not blocked but Li.la is false, neither branch matches and
                // DeactivateButtonIsEnable keeps its previous value.
                if (noLicenseDeactivation == false && Li.la == true)
                {
                    this.DeactivateButtonIsEnable = true;
                }
                else if (noLicenseDeactivation)
                {
                    this.DeactivateButtonIsEnable = false;
                }

                // The local check runs before any server contact. NAK shows the red IGNORE status
                // and returns, so the server check, title and licence count are skipped.
                Ans ans = LicenseOperatorNspCode.LocalLicenseChecker();

                if (ans == Ans.NAK)
                {
                    logger.Info($"Loaded() : NAK");
                    this.StatusLabel = Cmn.Resource?["LicenseIGNORE"]?.ToString() ?? string.Empty;
                    this.StatusForeground = Brushes.Red;
                    return;
                }
                else
                {
                    if (Li.la == true)
                    {
                        logger.Info($"Loaded() : ACK");
                        this.StatusLabel = Cmn.Resource?["LicenseACK"]?.ToString() ?? string.Empty;
                        this.StatusForeground = Brushes.Blue;
                        // The licence box is filled with Li.individualKey only when deactivation
                        // is not restricted; otherwise it keeps its current text.
                        if (noLicenseDeactivation == false)
                        {
                            this.LaBox = Li.individualKey;
                        }
                    }
                    else
                    {
                        logger.Info($"Loaded() : DEACK");
                        this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                        this.StatusForeground = Brushes.Black;
                    }
                }
                logger.Info($"Loaded() Si.la:{Li.la}");

                // Only Con.OK continues. Any other answer leaves the status from the local check
                // and leaves the title and NumOfLicense untouched.
                Con con = await LicenseOperatorNspCode.CheckServer();
                if (con == Con.OK) // Server connection check OK
                {
                    // Reuses ans, so from here on the server's answer, not the local one, drives
                    // the status chain below.
                    ans = await LicenseOperatorNspCode.CheckLicenseMain();

                    // NON or ERR retries activation with the stored licence number. The status
                    // chain below runs afterwards: NON then always ends on the DEACK status
                    // whatever the retry returned, while ERR keeps the status the retry set.
                    if (ans == Ans.NON || ans == Ans.ERR)
                    {
                        logger.Info("*** [LNM] Start activation. ***");

                        if (!string.IsNullOrEmpty(laText)) // *There is registration of the license number
                        {
                            // Uses the decrypted stored number and the machine name from
                            // EncryptOperation. The returned LicenseEnum only picks the status
                            // shown here.
                            LicenseEnum result = await LicenseOperatorNspCode.ActivateLicenseMain(laText, EncryptOperation.GetMachineName(), true);

                            // The 500 ms pause runs whatever the result, before the status is
                            // updated.
                            await Task.Delay(500);
                            if (result == LicenseEnum.ACK)
                            {
                                logger.Info("Loaded() : ACK");
                                this.StatusLabel = Cmn.Resource?["LicenseACK"]?.ToString() ?? string.Empty;
                                this.StatusForeground = Brushes.Blue;
                                if (noLicenseDeactivation == false)
                                {
                                    this.LaBox = Li.individualKey;
                                }
                            }
                            else if (result == LicenseEnum.NO_RESPONSE)
                            {
                                // NO_RESPONSE and ALREADY_ACTIVATE_OTHER only log, leaving the
                                // status from the local check in place.
                                logger.Info("No respose a server.");
                            }
                            else if (result == LicenseEnum.ALREADY_ACTIVATE_OTHER)
                            {
                                logger.Info("Already activated other.");
                            }
                            else
                            {
                                logger.Info("Loaded() : DEACK");
                                this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                                this.StatusForeground = Brushes.Black;
                            }
                        }
                        else // *No registration of the license number
                        {
                            logger.Info("Loaded() : DEACK");
                            this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                            this.StatusForeground = Brushes.Black;
                        }

                        // Set Window Title
                        Application.Current.MainWindow.Title = Li.la ? Cmn.Resource?["Title"]?.ToString() ?? string.Empty : Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
                    }
                    // Local license and NSP server limit error
                    if (ans == Ans.NON)
                    {
                        logger.Info("Loaded() : DEACK");
                        this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                        this.StatusForeground = Brushes.Black;
                    }
                    // ignoring date with license
                    else if (ans == Ans.NAK)
                    {
                        logger.Info($"Loaded() : IGNORE");
                        this.StatusLabel = Cmn.Resource?["LicenseIGNORE"]?.ToString() ?? string.Empty;
                        this.StatusForeground = Brushes.Red;
                    }
                    else if (ans == Ans.ACK)
                    {
                        logger.Info($"Loaded() : ACK");
                        this.StatusLabel = Cmn.Resource?["LicenseACK"]?.ToString() ?? string.Empty;
                        this.StatusForeground = Brushes.Blue;
                    }
                    // No-response
                    else if (ans == Ans.ERR)
                    {
                        // ERR only logs here, so the status set during the retry above stays
                        // visible.
                        logger.Info($"Loaded() : ERR");
                    }
                    else
                    {
                        logger.Info($"Loaded() ans:{ans}");
                    }

                    // The title is set again for every answer, not only for NON and ERR.
                    if (Application.Current.MainWindow != null)
                    {
                        // The title uses the Title resource when Li.la is true and TitleSub
                        // otherwise, read after the retry may have changed Li.la.
                        Application.Current.MainWindow.Title = Li.la ? Cmn.Resource?["Title"]?.ToString() ?? string.Empty : Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
                    }

                    if (Li.la == true) // license registration
                    {
                        // A null LaBox skips the count request and keeps the previous NumOfLicense
                        // text.
                        if (this.LaBox != null)
                        {
                            LicenseStatusReturn licenseStatusReturn = await LicenseOperatorNspCode.LicenseCheck(this.LaBox);
                            // Builds "registered / max"; for example, registerdInstance 3 and
                            // maxInstance 5 give "3 / 5".
                            this.NumOfLicense = licenseStatusReturn.registerdInstance.ToString() + " / " + licenseStatusReturn.maxInstance.ToString();
                        }
                    }
                    else // none license registration
                    {
                        // Without an active licence the count is reset, even if an earlier load
                        // showed real numbers.
                        this.NumOfLicense = "0 / 0";
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is logged. Properties set before the exception keep their
                // values, so the dialog can show a partly updated state.
                logger.Error($"Loaded() : " + e.Message);
            }
        }

        private void CloseDialog()
        {
            // Closes through the service created in OpenDialog with the same DialogResult.Close as
            // CloseAction.
            dialogService.Close(DialogResult.Close);
        }

        async public void OnActivateButtonClick()
        {
            logger.Debug($"OnClick_ActivateButton()");
            // Both action buttons stay disabled while LicenseModel.Activate runs, so a second
            // click cannot start another request.
            this.ActivateButtonIsEnable = false;
            this.DeactivateButtonIsEnable = false;
            LicenseEnum result = await this.LicenseModel.Activate();
            // The status, message, reload and re-enabling below run only when LaBox holds text
            // after Activate returns.
            if (this.LaBox != null && this.LaBox != string.Empty)
            {
                // LaBox is replaced with Li.individualKey before the result is judged, on success
                // and on failure alike.
                this.LaBox = Li.individualKey;

                // ACK gives the blue ACK status and the m_Activated message. Every other result
                // gives the black DEACK status and a message picked by result.
                if (result == LicenseEnum.ACK)
                {
                    this.StatusLabel = Cmn.Resource?["LicenseACK"]?.ToString() ?? string.Empty;
                    this.StatusForeground = Brushes.Blue;

                    await this.MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_Activated"]?.ToString() ?? string.Empty);
                }
                else
                {
                    this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                    this.StatusForeground = Brushes.Black;

                    // Message keys are paired by case, not by name. NO_RESPONSE shows
                    // m_NoResponseServer, NACK shows m_InvalidLicenseNo, and any unlisted
                    // result shows m_FailedActivation.
                    string message;
                    if (result == LicenseEnum.ALREADY_ACTIVATE_OTHER)
                    {
                        message = Cmn.Resource?["m_AlreadyActivated"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NO_RESPONSE)
                    {
                        message = Cmn.Resource?["m_NoResponseServer"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NACK)
                    {
                        message = Cmn.Resource?["m_InvalidLicenseNo"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NOT_EXIST_PRODUCT)
                    {
                        message = Cmn.Resource?["m_DefferProduct"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.IGNORE_LICENSE)
                    {
                        message = Cmn.Resource?["m_InvalidLicense"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NOT_AVILABLE_NUMBER)
                    {
                        // NOT_AVILABLE_NUMBER shares the generic "any" failure text rather than a
                        // specific one.
                        message = Cmn.Resource?["m_FailedActivationAny"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.SERVER_CONNECTION_FAILED)
                    {
                        message = Cmn.Resource?["m_FailedServer"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.REACHED_MAX_NUMBER_DOMAIN)
                    {
                        message = Cmn.Resource?["m_LimitNumberLicense"]?.ToString() ?? string.Empty;
                    }
                    else
                    {
                        message = Cmn.Resource?["m_FailedActivation"]?.ToString() ?? string.Empty;
                    }
                    // The message dialog is awaited, so the reload below starts only after the
                    // user dismisses it.
                    await this.MessageOK2DialogViewModel.OpenDialog(message);

                }

                // LicenseLoad is not awaited. The next two lines run once it reaches its first
                // await, while its server check and status updates finish later.
                this.LicenseLoad();

                this.ActivateButtonIsEnable = true;
                this.DeactivateButtonIsEnable = true;
            }
        }

        async public void OnDeactivateButtonClick()
        {
            // With LaBox null or empty the click does nothing: no confirmation, no request, and no
            // change to the buttons.
            if (this.LaBox != null && this.LaBox != string.Empty)
            {
                // Only the "all PCs" choice asks for confirmation, while the PC-only choice
                // deactivates straight away.
                if (this.DeactivateRadioPCAll)
                {
                    var resut = await this.MessageYesNo3DialogViewModel.OpenDialog(Cmn.Resource?["m_AskDeactivated"]?.ToString() ?? string.Empty);
                    // Any answer but Yes (No, or the dialog closed) closes the confirmation and
                    // returns; only Yes goes on to deactivate.
                    if (resut != DialogResult.Yes)
                    {
                        this.MessageYesNo3DialogViewModel.CloseAction();
                        return;
                    }
                }

                logger.Debug($"OnClick_DeactivateButton()");
                this.ActivateButtonIsEnable = false;
                this.DeactivateButtonIsEnable = false;
                // DeactivateRadioPCOnly selects the scope, so true deactivates this PC only. LaBox
                // is then set to Li.individualKey, and a successful result clears it below.
                LicenseEnum result = await this.LicenseModel.Deactivate(this.DeactivateRadioPCOnly);
                this.LaBox = Li.individualKey;

                if (result == LicenseEnum.ACK)
                {
                    // On success the box is emptied, so the Activate handler's non-empty check
                    // fails until a number is typed again.
                    this.LaBox = string.Empty;
                    this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                    this.StatusForeground = Brushes.Black;

                    await this.MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_Deactivated"]?.ToString() ?? string.Empty);
                }
                else
                {
                    // Failure shows the same black DEACK status as success, and only the message
                    // that follows tells them apart.
                    this.StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
                    this.StatusForeground = Brushes.Black;

                    string msg;
                    // NOT_EXIST_PRODUCT, NO_RESPONSE and NO_DOMAIN have their own texts, while
                    // ERROR and any other result share m_FailedDeactivationAny.
                    if (result == LicenseEnum.NOT_EXIST_PRODUCT)
                    {
                        msg = Cmn.Resource?["m_DeactDefferProduct"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NO_RESPONSE)
                    {
                        msg = Cmn.Resource?["m_NoResponseServer"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.NO_DOMAIN)
                    {
                        msg = Cmn.Resource?["m_NoRegisterPC"]?.ToString() ?? string.Empty;
                    }
                    else if (result == LicenseEnum.ERROR)
                    {
                        msg = Cmn.Resource?["m_FailedDeactivationAny"]?.ToString() ?? string.Empty;
                    }
                    else
                    {
                        msg = Cmn.Resource?["m_FailedDeactivationAny"]?.ToString() ?? string.Empty;
                    }
                    await this.MessageOK2DialogViewModel.OpenDialog(msg);
                }
                // As in the activate handler, the reload is not awaited before both buttons are
                // set enabled.
                this.LicenseLoad();
                this.ActivateButtonIsEnable = true;
                this.DeactivateButtonIsEnable = true;
            }
        }

        /// <summary>
        /// The button stays disabled for the whole check and the message dialog, and the finally
        /// block re-enables it even when an exception occurs. NON has its own message, and any
        /// other non-success value (ERR) shows m_FailedServerError.
        /// </summary>
        async public void OnConCheckButtonClick()
        {
            logger.Debug($"OnClick_ConnectionCheckButton()");
            try
            {
                this.ConnectionCheckButtonIsEnable = false;

                // Same server check that LicenseLoad runs, but here only its answer is reported
                // and no licence state or status label changes.
                Con ret = await LicenseOperatorNspCode.CheckServer();
                logger.Info($"ret:{ret.ToString()}");

                // Starts empty, but every branch below assigns a resource text or an empty string
                // when the resource is missing.
                string message = string.Empty;
                if (ret == Con.DISCON)
                {
                    message = Cmn.Resource?["m_FailedConnectServer"]?.ToString() ?? string.Empty;
                }
                else if (ret == Con.OK)
                {
                    message = Cmn.Resource?["m_SuccessConnectServer"]?.ToString() ?? string.Empty;
                }
                else if (ret == Con.NON)
                {
                    message = Cmn.Resource?["m_FailedServerIncluded"]?.ToString() ?? string.Empty;
                }
                else
                {
                    message = Cmn.Resource?["m_FailedServerError"]?.ToString() ?? string.Empty;
                }

                await this.MessageOK2DialogViewModel.OpenDialog(message);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.ConnectionCheckButtonIsEnable = true;
            }

        }

    }
}
