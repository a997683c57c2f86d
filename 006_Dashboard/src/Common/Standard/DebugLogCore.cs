using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.Standard
{
    /// <summary>
    /// debug log core class
    /// </summary>
    /// <remarks>
    /// Basic supply unit test.
    /// </remarks>
    public abstract class DebugLogCore
    {
        public DebugLogCore()
        {
            // initialize properties
            generalProperty.DebugOut = false;
            generalProperty.ConsoleOut = false;
            generalProperty.LogOut = false;
            logProperty.FilePath = "";
            logProperty.FileEncoding = Encoding.UTF8;

            processId = Process.GetCurrentProcess().Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
            fileName = ExeFileName();
        }

        protected void writeLine(string format, params object[] args)
        {
            if (!generalProperty.DebugOut && !generalProperty.ConsoleOut && !generalProperty.LogOut)
            {
                return;
            }

            // make message line
            string msgExt = "[" + fileName + ":" + processId + "], ";
            if (0 == args.Length)
            {
                msgExt += format;
            }
            else
            {
                string msg = format;
                try
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        msg = msg.Replace("{" + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}",
                            Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception)
                {
                    /* nop */
                }

                msgExt += msg;
            }

            lineOut(msgExt);
        }

        protected  void lastError(string memberName, string sourceFilePath, int sourceLineNumber)
        {
            int wErrCode = 0;                    // 0:noError
            wErrCode = NativeMethods.GetLastWin32Error();
            error(wErrCode, memberName, sourceFilePath, sourceLineNumber);
        }

        protected void error(int errCode, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            if (!generalProperty.DebugOut && !generalProperty.ConsoleOut && !generalProperty.LogOut)
            {
                return;
            }
                        
            // make line
            string msgExt = "[" + fileName + ":" + processId + "], ";
            if (0 == errCode)
            {
                // no last windows error
                msgExt += "Not found Last Error.";
            }
            else
            {
                // create windows error message
                StringBuilder wSb = new StringBuilder(255); // Assume this buffer is enough
                if (0 < NativeMethods.FormatMessage(NativeMethods.FormatMessageFromSystem, System.IntPtr.Zero, (uint)errCode, 0, wSb, wSb.Capacity, System.IntPtr.Zero))
                {
                    msgExt += "Error = " + wSb.ToString();
                }

                // add..
                msgExt += "\tmember name: " + memberName + System.Environment.NewLine;
                msgExt += "\tsource file path: " + sourceFilePath + System.Environment.NewLine;
                msgExt += "\tsource line number: " + sourceLineNumber.ToString() + System.Environment.NewLine;
            }

            lineOut(msgExt);
        }

        private void lineOut(string msgExt)
        {
            // DebugOut
            if (generalProperty.DebugOut)
            {
                try
                {
#if UI_DEBUG_LOG
                    System.Diagnostics.Debug.WriteLine(msgExt);
#endif
                }
                catch
                {
                    /* nop */
                }
            }
            // ConsoleOut
            if (generalProperty.ConsoleOut)
            {
                try
                {
                    Console.WriteLine(msgExt);
                }
                catch
                {
                    /* nop */
                }
            }
            // LogOut
            if (generalProperty.LogOut && logProperty.FilePath != "")
            {
                DateTime dt = DateTime.Now;
                msgExt = dt.ToString("yyyy/MM/dd, HH:mm:ss", CultureInfo.InvariantCulture) + "." + dt.Millisecond.ToString(CultureInfo.InvariantCulture) + ", " + msgExt;
                try
                {
                    using (StreamWriter sw = new StreamWriter(logProperty.FilePath, true, logProperty.FileEncoding))
                    {
                        sw.WriteLine(msgExt);
                    }
                }
                catch (Exception)
                {
                    /* nop */
                }
            }
        }

        protected string ExeFileName()
        {
            string exeFileName = "";
            string fullPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            if (!String.IsNullOrWhiteSpace(fullPath))
            {
                try
                {
                    exeFileName = Path.GetFileName(fullPath);
                }
                catch (Exception)
                {
                    return "";
                }
            }
            return exeFileName;
        }

        protected struct GeneralProperty
        {
            public bool DebugOut;
            public bool ConsoleOut;
            public bool LogOut;
        }

        protected struct LogProperty
        {
            public string FilePath;
            public Encoding FileEncoding;
        }

        protected GeneralProperty generalProperty;
        protected LogProperty logProperty;

        private string processId = "";
        private string fileName = "";

        internal static class NativeMethods
        {
            // from windows c++ headers
            public const uint FormatMessageFromSystem = 0x00001000;

            // from windows c# headers
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
            public static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId,
                StringBuilder lpBuffer, int nSize, IntPtr Arguments);

            public static int GetLastWin32Error()
            {
                return (int)Marshal.GetLastWin32Error();
            }
        }
    }
}
