/*
 * Imports text laid out like a Windows .reg export into the current user's registry. Lines that
 * end in a backslash are first joined to the next line. After that, each bracketed section header
 * selects or creates a key under HKEY_CURRENT_USER. Each name=value line below a header writes a
 * string, DWORD or binary value. A header for any other hive resets the current key, so the values
 * under it are skipped.
 */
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
        public static void RegisteFromFile(string file)
        {
            string[] lines = File.ReadAllLines(file);
            System.Collections.Generic.List<string> joined = new System.Collections.Generic.List<string>();
            foreach (string raw in lines)
            {
                // A previous line that ends in '\' is continued: the backslash is dropped and the
                // trimmed next line is appended, so "hex:01,\" followed by "  02" becomes
                // "hex:01,02".
                if (joined.Count > 0 && joined[joined.Count - 1].EndsWith("\\"))
                    joined[joined.Count - 1] = joined[joined.Count - 1].Substring(0, joined[joined.Count - 1].Length - 1) + raw.Trim();
                else
                    joined.Add(raw);
            }
            lines = joined.ToArray();
            // Stays null until a HKEY_CURRENT_USER header is read, so value lines that come before
            // any header are ignored.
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
                            // Only the hive name is removed, so "[HKEY_CURRENT_USER\Software\A]"
                            // gives "\Software\A"; CreateSubKey opens that key or creates it if it
                            // is missing.
                            rootKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(data.Replace("HKEY_CURRENT_USER", ""));
                        }
                        else
                        {
                            rootKey = null;
                        }
                    }
                    else if (line.Contains("=") && rootKey != null)
                    {
                        // The line is split at the first '=' into name and value.
                        string[] keys = line.Split(new char[] { '=' }, 2);
                        string name = keys[0];
                        string value = keys[1];
                        object tmpValue = null;
                        // Drops the first and last character, which are the quotes around the
                        // name, so "\"Path\"" becomes "Path".
                        name = name.Substring(1, name.Length - 2);
                        RegistryValueKind valueKind = RegistryValueKind.String;
                        if (value.StartsWith("\"") && value.EndsWith("\""))
                        {
                            // The outer quotes are removed and the text inside is stored exactly
                            // as written, with no unescaping.
                            tmpValue = value.Substring(1, value.Length - 2);
                        }
                        else if (value.StartsWith("dword:"))
                        {
                            valueKind = RegistryValueKind.DWord;
                            // The digits after dword: are read as hexadecimal, so dword:0000000a
                            // gives 10.
                            tmpValue = Convert.ToInt32(value.Replace("dword:", ""), 16);
                        }
                        else if (value.StartsWith("hex:"))
                        {
                            valueKind = RegistryValueKind.Binary;
                            // Each comma-separated pair becomes one byte, so hex:0a,ff gives the
                            // bytes 10 and 255.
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
                        // and are skipped.
                        if (tmpValue != null)
                            rootKey.SetValue(name, tmpValue, valueKind);
                    }
                }
            }
        }
    }
}
