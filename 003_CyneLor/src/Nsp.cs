/*
 * Holds the string literals of the licence server protocol: action names sent as woo_sl_action,
 * reply field names that GetAck searches for, and licence_status values. LicenseOperatorNspCode
 * sends ACTIVATE, CHECK and DEACTIVATE and accepts R_ACTIVE as a valid status.
 */
namespace CyneLor
{
    public class Nsp
    {
        public static readonly string ACTIVATE = "activate";
        public static readonly string CHECK = "status-check";
        public static readonly string INFO = "plugin_information";
        public static readonly string DELETE = "key_delete";
        public static readonly string DEACTIVATE = "deactivate";

        public static readonly string C_STATUS = "status";
        public static readonly string C_STATUS_CODE = "status_code";
        public static readonly string C_MESSAGE = "message";
        public static readonly string C_LICENSE_STATUS = "licence_status";

        public static readonly string R_ACTIVE = "active";
        public static readonly string R_SUCCESS = "success";
        public static readonly string R_ERROR = "error";
        public static readonly string R_BLOCKED = "blocked";
        public static readonly string R_EXPIRED = "expired";
        public static readonly string R_PENDING = "pending";
    }
}
