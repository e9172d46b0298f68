/*
 * A WPF view model shows a product license's status and activation controls, and runs activation,
 * deactivation and server checks through a LicenseOperatorNspCode instance. Each operation first
 * disables the activate/deactivate buttons, awaits the model, maps the result onto a status text
 * and brush, and finally re-enables the buttons only where Settings does not lock them. Loaded
 * applies those locks, shows the local license state, then, if the server is reachable, re-checks
 * online and may re-activate with the stored, decrypted license number. The license number comes
 * from the LaBox text, or for deactivation and reload from the encrypted value held in settings.
 */
using NLog;
using CyneLor.Model;
using Reactive.Bindings;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using static CyneLor.Model.Settings;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Security.Cryptography;
using System.Security;
using Reactive.Bindings.Extensions;
using System.Windows;
using System.Windows.Media;

namespace CyneLor.ViewModels
{
    public class LicenseWindowViewModel
            : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ReactiveProperty members raise their own change notifications; this method raises
        /// PropertyChanged for a given name on the view model itself.
        /// </summary>
        public void NotifyPropertyChanged(string PropertyName)
        {
            var e = new PropertyChangedEventArgs(PropertyName);
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        public ReactiveProperty<string> LaBox { get; set; }
        public ReactiveProperty<string> StatusLabel { get; set; }
        public ReactiveProperty<Brush> StatusForeground { get; set; }
		public ReactiveProperty<bool> ActivateButtonIsEnable { get; set; }
        public ReactiveProperty<bool> DeactivateButtonIsEnable { get; set; }
        public ReactiveProperty<bool> ConnectionCheckButtonIsEnable { get; set; }
        /// <summary>
        /// Shows or hides the notice that license changes are limited; Loaded sets it from the two
        /// settings locks.
        /// </summary>
        public ReactiveProperty<Visibility> lDesc09Visbility { get; set; }

        /// <summary>
        /// The three status texts; StatusLabel always holds one of them, paired with Blue, Black or
        /// Red in StatusForeground.
        /// </summary>
        public string LicenseACK { get; set; }
        public string LicenseDEACK { get; set; }
        public string LicenseIGNORE { get; set; }

        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly LicenseOperatorNspCode lmodel = new();
        private readonly Settings settings = new();
        private readonly EncryptOperation enc = new();
        /// <summary>
        /// Every reactive property is added here, so disposing this collection releases them all
        /// together.
        /// </summary>
        private CompositeDisposable disposables = new();

        /// <summary>
        /// Both buttons start enabled whatever the settings say; Loaded applies the administrator
        /// locks afterwards. ConnectionCheckButtonIsEnable starts false and lDesc09Visbility starts
        /// at default(Visibility), which is Visible, until Loaded runs.
        /// </summary>
        public LicenseWindowViewModel()
        {
            LaBox = new ReactiveProperty<string>().AddTo(this.disposables);
            StatusLabel = new ReactiveProperty<string>().AddTo(this.disposables);
            StatusForeground = new ReactiveProperty<Brush>().AddTo(this.disposables);
            ActivateButtonIsEnable = new ReactiveProperty<bool>().AddTo(this.disposables);
            DeactivateButtonIsEnable = new ReactiveProperty<bool>().AddTo(this.disposables);
            ConnectionCheckButtonIsEnable = new ReactiveProperty<bool>().AddTo(this.disposables);
            lDesc09Visbility = new ReactiveProperty<Visibility>().AddTo(this.disposables);

            LicenseACK = "Certified";
            LicenseDEACK = "Unauthorized";
            LicenseIGNORE = "Invalid";

            this.StatusLabel.Value = this.LicenseDEACK;
            this.ActivateButtonIsEnable.Value = true;
            this.DeactivateButtonIsEnable.Value = true;
            this.StatusForeground.Value = Brushes.Black;
        }

        // active
        public async Task<LicenseEnum> OnClick_ActivateButton()
        {
            // Activates the number typed into LaBox and returns the model's result, NONE for an
            // empty box, or ERROR if anything throws.
            try
            {
                // Disabling both buttons while the request is pending keeps a second activation or
                // deactivation from starting until the finally block restores them.
                ActivateButtonIsEnable.Value = false;
                DeactivateButtonIsEnable.Value = false;
                this.logger.Info("*** Start activation. ***");

                // With an empty box, the model is never called, but the finally block still
                // restores the buttons.
                if (!string.IsNullOrEmpty(this.LaBox.Value))
                {
                    LicenseEnum ret = await lmodel.ActivateLicenseMain(this.LaBox.Value);
                    if (ret == LicenseEnum.ACK)
                    {
                        this.StatusLabel.Value = LicenseACK;
                        this.StatusForeground.Value = Brushes.Blue;
                        this.logger.Info("Activated.");
                    }
                    else if (ret == LicenseEnum.NO_RESPONSE)
                    {
                        // NO_RESPONSE and ALREADY_ACTIVATE_OTHER leave the status label as it was,
                        // since the local state has not changed.
                        this.logger.Info("No respose a server.");
                    }
                    else if (ret == LicenseEnum.ALREADY_ACTIVATE_OTHER)
                    {
                        this.logger.Info("Already activated.");
                    }
                    else
                    {
                        // Any other result, such as NAK, marks the license Unauthorized.
                        this.StatusLabel.Value = LicenseDEACK;
                        this.StatusForeground.Value = Brushes.Black;
                        this.logger.Info("Deactivated.");
                    }
                    return ret;
                }
                else
                {
                    return LicenseEnum.NONE;
                }
            }
            catch (Exception e)
            {
                this.logger.Error(e.Message);
                return LicenseEnum.ERROR;
            }
            finally
            {
                {
                    // The buttons are restored from the settings locks rather than simply
                    // re-enabled, so a locked button stays disabled after the call. For example,
                    // if IsNonActivateLicense is true and IsNonDeactivateLicense is false, only
                    // Deactivate comes back enabled.
                    bool IsLock = settings.IsNonActivateLicense();
                    bool IsLockDeac = settings.IsNonDeactivateLicense();
                    if (!IsLock)
                    {
                        ActivateButtonIsEnable.Value = true;
                    }
                    else
                    {
                        ActivateButtonIsEnable.Value = false;
                    }
                    if (!IsLockDeac)
                    {
                        DeactivateButtonIsEnable.Value = true;
                    }
                    else
                    {
                        DeactivateButtonIsEnable.Value = false;
                    }
                }
            }
        }

        public async Task<LicenseEnum> OnClick_DeactivateButton()
        {
            try
            {
				// Deactivation uses the same disable-then-restore pattern as activation.
				ActivateButtonIsEnable.Value = false;
                DeactivateButtonIsEnable.Value = false;

                // DLNum decrypt
                string val = settings.IsLicenseNumberEnc();
                // Prefers the license number stored encrypted in settings over the typed one, so a
                // deactivation can work after a restart even with an empty LaBox.
                string decVal = enc.GetDecryptString(val);
                string decLicenseNumber;
                // Falls back to LaBox only when decryption yields null or an empty string.
                if (string.IsNullOrEmpty(decVal))
                {
                    decLicenseNumber = this.LaBox.Value;
                }
                else
                {
                    decLicenseNumber = decVal;
                }

                if (!string.IsNullOrEmpty(decLicenseNumber))
                {
                    // Unlike activation, every result except NO_RESPONSE sets the status to
                    // Unauthorized.
                    LicenseEnum ret = await lmodel.DeactivateLicenseMain(decLicenseNumber);
                    if (ret == LicenseEnum.ACK)
                    {
                        this.StatusLabel.Value = LicenseDEACK;
                        this.StatusForeground.Value = Brushes.Black;
                        this.logger.Info("Deactivated.");
                    }
                    else if (ret == LicenseEnum.NO_RESPONSE)
                    {
                        this.logger.Info("No respose a server.");
                    }
                    else
                    {
                        this.StatusLabel.Value = LicenseDEACK;
                        this.StatusForeground.Value = Brushes.Black;
                        this.logger.Info("Deactive, have error. ret:{0}", ret.ToString());
                    }
                    return ret;
                }
                else
                {
                    return LicenseEnum.NONE;
                }
            }
            catch (Exception e)
            {
                this.logger.Error(e.Message);
                return LicenseEnum.ERROR;
            }
            finally
            {
                {
                    // Same lock-based restoration as in OnClick_ActivateButton.
                    bool IsLock = settings.IsNonActivateLicense();
                    bool IsLockDeac = settings.IsNonDeactivateLicense();
                    if (!IsLock)
                    {
                        ActivateButtonIsEnable.Value = true;
                    }
                    else
                    {
                        ActivateButtonIsEnable.Value = false;
                    }
                    if (!IsLockDeac)
                    {
                        DeactivateButtonIsEnable.Value = true;
                    }
                    else
                    {
                        DeactivateButtonIsEnable.Value = false;
                    }
                }
            }
        }
        
        public void OnClick_CloseButton()
        {
        }

        /// <summary>
        /// Disables the check button for the duration of the server probe and returns the Con
        /// result for the view to act on.
        /// </summary>
        public async Task<Con> OnClick_ConnectionCheckButton()
        {
            ConnectionCheckButtonIsEnable.Value = false;
            Con ret = await lmodel.CheckServer();
            ConnectionCheckButtonIsEnable.Value = true;
            this.logger.Info("ret:" + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Runs when the window loads and returns the final Ans: the local check result if the
        /// server is unreachable, otherwise the online result or the outcome of an automatic
        /// re-activation, with ERR on any exception.
        /// </summary>
        public async Task<Ans> Loaded()
        {
            try
            {
                this.ConnectionCheckButtonIsEnable.Value = true;
                lDesc09Visbility.Value = Visibility.Hidden;

                // The two locks come from settings; both decide the button states and whether the
                // limitation notice is shown.
                bool IsLock = settings.IsNonActivateLicense();
                bool IsLockDeac = settings.IsNonDeactivateLicense();
                // The decrypted stored number is kept in lnm for the automatic re-activation
                // further down.
                string val = settings.IsLicenseNumberEnc();
                string decVal = enc.GetDecryptString(val);
                string lnm = decVal;


                // Uses the non-short-circuit OR, which gives the same result here because both
                // operands are plain bools; either lock alone shows the notice.
                if (IsLock | IsLockDeac)
                {
                    this.logger.Debug("license registration limited by administrator. NAL:" + IsLock.ToString() + "NDL:" + IsLockDeac.ToString());
                    lDesc09Visbility.Value = Visibility.Visible;
                }
                else
                {
                    lDesc09Visbility.Value = Visibility.Hidden;
                }


                if (!IsLock)
                {
                    ActivateButtonIsEnable.Value = true;
                }
                else
                {
                    ActivateButtonIsEnable.Value = false;
                }
                if (!IsLockDeac)
                {
                    DeactivateButtonIsEnable.Value = true;
                }
                else
                {
                    DeactivateButtonIsEnable.Value = false;
                }

                // The local check runs before any network call, so the window shows a status even
                // when offline. A NAK here returns at once, without contacting the server.
                Ans ret = lmodel.LocalLicenseChecker();
                if (ret == Ans.NAK)
                {
                    this.logger.Info("Loaded() : NAK");
                    this.StatusLabel.Value = LicenseIGNORE;
                    this.StatusForeground.Value = Brushes.Red;
                    return Ans.NAK;
                }
                else if (Li.la == true)
                {
                    // Apart from a NAK result, Li.la decides between Certified and Unauthorized
                    // for the local display.
                    this.logger.Info("Loaded() : ACK");
                    this.StatusLabel.Value = LicenseACK;
                    this.StatusForeground.Value = Brushes.Blue;
                }
                else
                {
                    this.logger.Info("Loaded() : DEACK");
                    this.StatusLabel.Value = LicenseDEACK;
                    this.StatusForeground.Value = Brushes.Black;
                };

                this.logger.Info("Loaded() Si.la:" + Li.la.ToString());

                // When the server is not reachable, the local result is returned and the displayed
                // status stays as set above.
                if (await lmodel.CheckServer() == Con.OK)
                {
                    ret = await lmodel.CheckLicenseMain();
                }
                else
                {
                    return ret;
                }

                // An ERR or NON from the online check triggers an automatic re-activation with the
                // stored number.
                if (ret == Ans.ERR || ret == Ans.NON)
                {
                    this.logger.Info("*** Start activation. ***");
                    if (!string.IsNullOrEmpty(lnm))
                    {
                        // The status is only updated after the one-second delay, once the
                        // activation result has been handled.
                        LicenseEnum ret1 = await lmodel.ActivateLicenseMain(lnm);
                        await Task.Delay(1000);
                        if (ret1 == LicenseEnum.ACK)
                        {
                            this.StatusLabel.Value = LicenseACK;
                            this.StatusForeground.Value = Brushes.Blue;
                            this.logger.Info("Activated.");
                            return Ans.ACK;
                        }
                        else if (ret1 == LicenseEnum.NO_RESPONSE)
                        {
                            this.logger.Info("No respose a server.");
                            // NO_RESPONSE and ALREADY_ACTIVATE_OTHER both return NON and leave the
                            // status unchanged, just as in the manual activation.
                            return Ans.NON;
                        }
                        else if (ret1 == LicenseEnum.ALREADY_ACTIVATE_OTHER)
                        {
                            this.logger.Info("Already activated.");
                            return Ans.NON;
                        }
                        else
                        {
                            this.StatusLabel.Value = LicenseDEACK;
                            this.StatusForeground.Value = Brushes.Black;
                            this.logger.Info("Deactivated.");
                            return Ans.NON;
                        }
                    }
                    else
                    {
                        // With no stored number, no activation is attempted; execution falls
                        // through to return the online ERR or NON result.
                        this.logger.Info("Loaded() : DEACK");
                        this.StatusLabel.Value = LicenseDEACK;
                        this.StatusForeground.Value = Brushes.Black;
                    }
                }
                else if (ret == Ans.NAK)
                {
                    // An online NAK overrides the local display with Invalid in red, even if the
                    // local check showed Certified.
                    this.logger.Info("Loaded() : IGNORE");
                    this.StatusLabel.Value = LicenseIGNORE;
                    this.StatusForeground.Value = Brushes.Red;
                }
                else if (ret == Ans.ACK)
                {
                    this.logger.Info("Loaded() : ACK");
                    this.StatusLabel.Value = LicenseACK;
                    this.StatusForeground.Value = Brushes.Blue;
                }

                // Reached for ACK and NAK online results and for the no-stored-number case; the
                // activation branches return earlier.
                this.logger.Info("Loaded() ans:" + ret.ToString());
                return ret;
            }
            catch (Exception e)
            {
                // Only the message is logged; the buttons keep whatever state was set before the
                // exception.
                this.logger.Error("Loaded() : " + e.Message);
                return Ans.ERR;
            }
        }
    }
}
