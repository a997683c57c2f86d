/*
 * Declarations for calling PdUwp.dll. It offers load and save pairs for three scopes, Default,
 * AllUser and CurrentUser, each addressed by id, item and folder, plus a toast call taking three
 * messages and an image. CharSet.Unicode passes every string as UTF-16.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace AppTeamCommon.Models
{
    public static class NativeMethods
    {
        /// <summary>
        /// Each load call writes into the caller's StringBuilder, which is marshalled as LPWStr.
        /// The len passed should not exceed that builder's capacity. The int return is the native
        /// call's own status.
        /// </summary>
        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlLoadDefault(string id, string item, int folder, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, int len);
        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlSaveDefault(string id, string item, int folder, string value);

        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlLoadAllUser(string id, string item, int folder, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, int len);
        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlSaveAllUser(string id, string item, int folder, string value);

        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlLoadCurrentUser(string id, string item, int folder, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, int len);
        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpXmlSaveCurrentUser(string id, string item, int folder, string value);

        [DllImport("PdUwp.dll", CharSet = CharSet.Unicode)]
        public static extern int PdUwpShowToast(int type, string message1, string message2, string message3, string image);

    }
}
