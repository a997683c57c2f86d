/*
 * Reports whether TrustDelete counts as installed by reading the Path value under its HKLM
 * WOW6432Node key. A missing key, a missing or non-string value, or any exception gives false.
 */
using System;
using Microsoft.Win32;
using Lorvolin.Misc;

namespace Ui0057.Model
{
    internal class TrustDelete : ITrustDelete
    {
        readonly CMiscDLL cMiscDLL;

        public TrustDelete(CMiscDLL miscDLL)
        {
            cMiscDLL = miscDLL;
        }

        public bool IsInstalled()
        {
            string path = "";

            try
            {
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\OneBe\TrustDelete");
                if (rKey == null)
                {
                    return false;
                }

                path = (string)rKey.GetValue("Path");
                rKey.Close();
                // String == is an ordinal, case-sensitive comparison, so the trailing backslash
                // and the casing must match exactly.
                return path == @"C:\Program Files (x86)\OneBe\TrustDelete\";
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
