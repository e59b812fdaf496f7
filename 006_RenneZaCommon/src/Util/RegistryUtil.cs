using System;
using System.IO;
using System.Linq;
using System.Web;
using Microsoft.Win32;
using System.Globalization;

namespace RenneZa.Common.Util
{
    public class RegistryUtil
    {
        /// <summary>
        /// Reads a .reg-style text file. Only sections under HKEY_CURRENT_USER are written; value
        /// lines in any other section are skipped because rootKey is null there.
        /// </summary>
        public static void RegisteFromFile(string file)
        {
            string[] lines = File.ReadAllLines(file);
            RegistryKey rootKey = null;
            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        string data = line.Substring(1, line.Length - 2);
                        if (data.StartsWith("HKEY_CURRENT_USER"))
                        {
                            // For [HKEY_CURRENT_USER\Software\App] the subkey path passed is
                            // \Software\App.
                            rootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(data.Replace("HKEY_CURRENT_USER", ""));
                        }
                        else
                        {
                            rootKey = null;
                        }
                    }
                    else if (line.Contains("=") && rootKey != null)
                    {
                        // Only the first two '='-separated parts are used as name and value.
                        string[] keys = line.Split('=');
                        string name = keys[0];
                        string value = keys[1];
                        object tmpValue = null;
                        // Drops the first and last character, so the name is expected in quotes,
                        // e.g. "Path" becomes Path.
                        name = name.Substring(1, name.Length - 2);
                        RegistryValueKind valueKind = RegistryValueKind.String;
                        if (value.StartsWith("\"") && value.EndsWith("\""))
                        {
                            tmpValue = value.Substring(1, value.Length - 2);
                        }
                        else if (value.StartsWith("dword:"))
                        {
                            valueKind = RegistryValueKind.DWord;
                            // The digits are read as hex: dword:0000000a gives 10, and values
                            // above 7fffffff come back negative, e.g. ffffffff gives -1.
                            tmpValue = Convert.ToInt32(value.Replace("dword:", ""), 16);
                        }
                        else if (value.StartsWith("hex:"))
                        {
                            valueKind = RegistryValueKind.Binary;
                            // Comma-separated hex bytes: hex:01,ff gives { 0x01, 0xFF }.
                            string[] values = value.Replace("hex:", "").Split(new char[] { ',' });
                            byte[] bytes = new byte[values.Length];
                            int i = 0;
                            foreach (string s in values)
                            {
                                bytes[i++] = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                            }
                            tmpValue = bytes;
                        }

                        // Value formats other than quoted, dword: and hex: leave tmpValue null
                        // with kind String.
                        rootKey.SetValue(name, tmpValue, valueKind);
                    }
                }
            }
        }
    }
}
