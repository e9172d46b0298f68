/*
 * Keeps license data and window settings as string values under a per-user registry key.
 * MakeNewLicRegData stores the domain in curK and the license string, encrypted by
 * EncryptOperation, in curL; it also assigns the plain string to Li.individualKey. The clear
 * methods overwrite values with empty strings instead of deleting them.
 */
using Microsoft.Win32;
using System;

namespace CyneLor.Model
{
    // レジストリ操作クラス
    public class RegistryOperation
    {
        // 暗号化クラス
        EncryptOperation enc = new EncryptOperation();
        // レジストリ KEY名
        private String REG = "Software\\CyneLor";

        public void MakeNewLicRegData(string licenseStr, string localDm)
        {
            // The plain license is assigned in memory while only the encrypted form goes to the
            // registry.
            Li.individualKey = licenseStr;
            WriteRegkey("curK", localDm);
            WriteRegkey("curL", enc.GetEncString(licenseStr));
        }

        internal void ClearLicenseRegData()
        {
            Li.individualKey = null;
            // After clearing, GetRegkeyK and GetRegkeyL return empty strings rather than null,
            // because the values still exist.
            WriteRegkey("curK", string.Empty);
            WriteRegkey("curL", string.Empty);

        }

        internal void ClearRegData()
        {
            // The window-layout and zoom values are blanked, so callers reading them must handle
            // an empty string.
            WriteRegkey("MainWindowHeight", string.Empty);
            WriteRegkey("MainWindowWidth", string.Empty);
            WriteRegkey("MainWindowTop", string.Empty);
            WriteRegkey("MainWindowLeft", string.Empty);
            WriteRegkey("check_merged_open", string.Empty);
            WriteRegkey("Zoom", string.Empty);
            WriteRegkey("ZoomSizeMode", string.Empty);
        }

        internal void WriteRegkey(string name, string value)
        {
            // CreateSubKey opens the key or creates it, so writes never need the key to exist
            // first; the handle is closed after the write.
            using RegistryKey regKey = Registry.CurrentUser.CreateSubKey(REG);
            regKey.SetValue(name, value);
        }

        internal string GetRegkeyK()
        {
            return GetRegkey("curK");
        }

        internal string GetRegkeyL()
        {
            return GetRegkey("curL");
        }

        internal string GetRegkey(string value)
        {
            // The key is opened read-only. The method returns null when the key has never been
            // created, and GetValue also yields null for a value name that is absent.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(REG, false);

            if (regKey == null)
                return null;

            String returnStr = (string)regKey.GetValue(value);

            regKey.Close();

            return returnStr;
        }
    }
}
