/*
 * Carries a license check result: a flag, a message that starts empty, two instance counts and a
 * LicenseEnum code, which is NONE (0) until set.
 */
using static CyneLor.Common.Core.Enums;

namespace CyneLor.Common.Core
{
    public class LicenseStatusReturn
    {
        public bool ret { get; set; }
        public string message { get; set; } = string.Empty;
        public int maxInstance {  get; set; }
        public int registerdInstance {  get; set; }

        public LicenseEnum LicenseEnum { get; set; }
    }
}
