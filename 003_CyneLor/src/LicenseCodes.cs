/*
 * Result codes and display labels for license operations and server communication. In LicenseEnum,
 * ACK is 1 and NONE is 0, and every failure is a distinct negative value. Con holds connection
 * states, Ans holds server answer states, and ActivateString holds the status labels shown for
 * each license state.
 */
namespace CyneLor
{
    public enum LicenseEnum
    {
        ERROR = -1,
        NONE = 0,
        ACK = 1,

        NACK = -2,
        DEACTIVATE_FAILED = -3,
        NO_DOMAIN = -4,
        NACK_SERVER = -5,  // サーバ側の問題でNACKが返ってきた場合
        NOT_EXIST_PRODUCT = -6,
        NOT_AVILABLE_NUMBER = -7,
        ALREADY_ACTIVATE_OTHER = -8,
        IGNORE_LICENSE = -9,
        ACTIVATE_FAILED = -10,
        NO_RESPONSE = -11,
        SERVER_CONNECTION_FAILED = -12,
        SERVER_TIMEOUT = -13,
        REACHED_MAX_NUMBER_DOMAIN = -14,
    }

    public enum Con
    {
        ERR = -1,
        NON = 0,
        OK = 1,
        DISCON = 2,
    }

    public enum Ans
    {
        ERR = -1,
        NAK = 0,
        ACK = 1,
        NON = 2,
    }

    public struct ActivateString
    {
        public const string ACK = "認 証 済";
        public const string DEACK = "未 認 証";
        public const string IGNORE = "無  効";
    }
}
