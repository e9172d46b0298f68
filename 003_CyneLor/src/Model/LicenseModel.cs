/*
 * Wraps licence activation and deactivation in a bindable model. The view binds the licence text
 * to LaBox, and each operation calls the licence operator with that text and the machine name from
 * EncryptOperation. It logs the outcome and returns the LicenseEnum result unchanged. Exceptions
 * are caught and reported as LicenseEnum.ERROR rather than thrown.
 */
namespace CyneLor.Model;

using System;
using System.Threading.Tasks;
using NLog;
using CyneLor.Common.Core;

public class LicenseModel : BindableBase
{
    // ロガー
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// These helpers are created once per model instance and shared by Activate and Deactivate.
    /// </summary>
    private readonly LicenseOperatorNspCode LicenseOperatorNspCode = new LicenseOperatorNspCode();
    private readonly EncryptOperation EncryptOperation = new EncryptOperation();
    private readonly Settings Settings = new Settings();

    // Properties
    /// <summary>
    /// ライセンスボックス
    /// </summary>
    private string _LaBox;
    public string LaBox
    {
        get
        {
            return _LaBox;
        }

        set
        {
            // SetProperty stores the value and raises the change notification used by bindings.
            SetProperty(ref _LaBox, value);
        }
    }

    /// <summary>
    /// 処理中
    /// </summary>
    private bool _Processing = true;
    public bool Processing
    {
        get
        {
            return _Processing;
        }

        set
        {
            SetProperty(ref _Processing, value);
        }
    }

    public LicenseModel()
    {
    }

    /// <summary>
    /// ライセンスモデルのアクティベーション
    /// </summary>
    public async Task<LicenseEnum> Activate()
    {
        try
        {
            Processing = true;
            logger.Info("*** Start activation. ***");

            if (string.IsNullOrEmpty(LaBox))
            {
                // An empty licence box returns the enum value whose underlying number is 0 without
                // contacting the licence service.
                return 0;
            }

            // ライセンスアクティベート
            LicenseEnum p_ret = await LicenseOperatorNspCode.ActivateLicenseMain(LaBox, EncryptOperation.GetMachineName(), true);

            // Only three results get their own log text; every other value, including ERROR, is
            // logged as "Deactivated." yet still returned as received.
            if (p_ret == LicenseEnum.ACK)
            {
                logger.Info("Activated.");
            }
            else if (p_ret == LicenseEnum.NO_RESPONSE)
            {
                logger.Info("No respose a server.");
            }
            else if (p_ret == LicenseEnum.ALREADY_ACTIVATE_OTHER)
            {
                logger.Info("Already activated.");
            }
            else
            {
                logger.Info("Deactivated.");
            }

            return p_ret;
        }
        catch (Exception ex)
        {
            // Any exception, including one from the licence service call, is logged and reported
            // as ERROR instead of propagating.
            logger.Error(ex.Message);
            return LicenseEnum.ERROR;
        }
    }

    /// <summary>
    /// ライセンスモデルのディアクティベーション
    /// </summary>
    public async Task<LicenseEnum> Deactivate(bool pcOnly = false)
    {
        try
        {
            string p_enc = EncryptOperation.GetDecryptString(Settings.IsLicenseNumberEnc());

            if (string.IsNullOrEmpty(LaBox))
            {
                // An empty box returns the enum value 0 without contacting the service, and the
                // machine name is not read.
                return 0;
            }

            // マシン名取得
            string p_machineName = EncryptOperation.GetMachineName();

            // PCのみ解除しなければライセンスボックス指定で解除
            if (!pcOnly)
            {
                // With the default pcOnly of false, null goes to the service instead of this
                // computer's name; pcOnly true sends the name from GetMachineName.
                p_machineName = null;
            }

            LicenseEnum p_ret = await LicenseOperatorNspCode.DeactivateLicenseMain(LaBox, p_machineName, true);

            if (p_ret == LicenseEnum.ACK)
            {
                logger.Info("Deactivated.");
            }
            else if (p_ret == LicenseEnum.NO_RESPONSE)
            {
                logger.Info("No respose a server.");
            }
            else
            {
                // Any result other than ACK or NO_RESPONSE is logged with its enum name and
                // returned to the caller.
                logger.Info("Deactive, have error. ret:{0}", p_ret.ToString());
            }

            return p_ret;
        }
        catch (Exception ex)
        {
            logger.Error(ex.Message);
            return LicenseEnum.ERROR;
        }
    }
}
