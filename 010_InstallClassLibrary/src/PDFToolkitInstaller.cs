using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Collections;
using System.ComponentModel;
using System.Security.Cryptography;
namespace InstallClassLibrary
{
    [RunInstaller(true)]
    public class PDFToolkitInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;

        public PDFToolkitInstaller()
            : base()
        {
            this.InitializeComponent();
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {

            base.Install(stateSaver);
            ConfigureRegistry();
        }

        private static void ConfigureRegistry()
        {
            string value = "{YTh394jhu9JD31O8923XMOAL1}";
            string data = "{5O2sTNBpaXdVVcMw13083pFWkL}";

            Microsoft.Win32.RegistryKey softwareKeyData =
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\OpID", true);

            // The seed values are written only when OpID is newly created, so a reinstall keeps
            // whatever values already exist. The braced strings in value and data are the value
            // names.
            if (softwareKeyData == null)
            {
                softwareKeyData = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Classes\OpID");
                softwareKeyData.SetValue(data, "ZBMzBENzYMAxMiAU1NzYwDowMjM0wOTZERkNCMDowMENUJEDtQkxNERc1MOTcvMjjFEREEwOUDNjgxRNUQxQjQxNzY3NTkIxODUFGT9aNG7nwNkIwR");
                softwareKeyData.SetValue(value, "YyNTY4dfltMT456N5M0JDDoyNj9EYzNTBENDg4QTg0QgddsQTMiAQjAzREUc3OEo3RCRjUxN0MD7MjAx0MkM1RkTUxNUNBQURE3QjUyN0ZGRUM"); 
            }

            //Open the entry that contains the Data subkey
            Microsoft.Win32.RegistryKey softwareKeyDataSubKey =
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\OpID\Data", true);

            // This runs even when OpID already existed, so the Data subkey is always present
            // afterwards. CreateSubKey also creates any missing parent keys.
            if (softwareKeyDataSubKey == null)
            {
                softwareKeyDataSubKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Classes\OpID\Data");
            }

            //Close registry resources
            softwareKeyData.Close();
            softwareKeyDataSubKey.Close();

        }

        string DecryptDate(string d)
        {
            // EncryptDate trims the '=' padding, so it is restored here. For example, a length of
            // 22 gives mod4 2, so "==" is appended.
            int mod4 = d.Length % 4;
            if (mod4 > 0)
            {
                d += new string('=', 4 - mod4);
            }
            byte[] b = Convert.FromBase64String(d);
            // The result is the whole "text;hash" string. The hash part is not split off or
            // checked here.
            string decoded = System.Text.Encoding.ASCII.GetString(b);
            return decoded;
        }

        string EncryptDate(string d)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(d.ToString());
            SHA256Managed hash = new SHA256Managed();
            byte[] secret = hash.ComputeHash(bytes);
            // The format is the input text, then ';', then 64 uppercase hex characters of the
            // 32-byte SHA-256 hash.
            String hashString = d.ToString() + ";" + ByteArrayToString(secret);
            byte[] bytes2 = Encoding.ASCII.GetBytes(hashString);
            char[] ch = { '=' };
            string hashEncode = Convert.ToBase64String(bytes2).TrimEnd(ch);
            return hashEncode;
        }

        private string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                // "X2" gives two uppercase digits per byte, so 10 becomes "0A".
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
        private byte[] StrToByteArray(string s)
        {
            s = s.Replace(" ", String.Empty);
            // Spaces are removed before sizing, so "0A 1F" becomes two bytes.
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
