/*
 * Reads and writes the CPU suppression switch through one EC request and keeps a per-user notify
 * flag in the item's XML settings, starting a helper program when that flag is saved. Every EC
 * call passes the same command and first data byte; the second data byte selects run, read or
 * write. A reply counts as good only when the call succeeds and both the command result and the
 * first read byte are zero. Failures are reported through CPUSuppressionFailedEvent and
 * NotifyFailedEvent, which the owner assigns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;

using Lorvolin.Misc;
using AppTeamCommon.Models;
using Dashboard.UiItem.Ui0072.Model;

namespace Ui0072
{
    public class Ui0072Model
    {
        private const string UIITEM_NAME = "Ui0072";
        private const string XML_SETTING_NOTIFY = "notify";
        public static readonly byte ExecuteEcH8Cmd = (byte)0xc0;
        public static readonly byte ExecuteEcH8Dat1 = (byte)0xEE;
        public static readonly byte ExecuteEcH8Dat2_Run = 0x00;
        public static readonly byte ExecuteEcH8Dat2_Read = 0x01;
        public static readonly byte ExecuteEcH8Dat2_Write = 0x02;
        public static readonly byte ExecuteEcH8Dat3 = 0x00;
        public Action CPUSuppressionFailedEvent { get; set; }
        public Action NotifyFailedEvent { get; set; }
        public readonly bool DEFAULT_SUPPRESSION = true;
        public readonly bool DEFULAT_NOTIFY = true;
        private readonly IExecuteEc _misc;

        public Ui0072Model(Lorvolin.Misc.CMiscDLL misc)
        {
            _misc = new CExecuteEc(misc);
        }

        // Enable or disable CPU suppression through the EC.
        public bool EnableCPUSuppression(bool enable)
        {
            // Without support there is nothing to switch, so the request counts as done.
            if (!IsSupportCPUSuppressionOnOff())
            {
                return true;
            }
            bool ret = true;

            // The write is skipped when the current state already matches. A failed read returns
            // null, which never equals enable, so it forces a write attempt.
            if (IsEnableCPUSuppression() != enable)
            {
                byte btCom = 0x00;
                byte btReadValuePrimary = 0X00;

                byte btReadValueSecond = 0x00;
                byte btReadValueThird = 0x00;
                byte btReadValueFourth = 0x00;

                // The fourth request byte carries the new state: 1 to enable, 0 to disable. A
                // missing wrapper maps to MISC_UNSUPPORTED and so to failure.
                var result = _misc?.ExecuteEcH8(ref btCom, ExecuteEcH8Cmd, ExecuteEcH8Dat1, ExecuteEcH8Dat2_Write, (byte)(enable ? 0x01 : 0x00), ref btReadValuePrimary, ref btReadValueSecond, ref btReadValueThird, ref btReadValueFourth)
                    ?? MiscError.MISC_UNSUPPORTED;
                if (result == MiscError.MISC_SUCCESS)
                {
                    ret = btCom == (byte)0 && btReadValuePrimary == (byte)0;
                }
                else
                {
                    ret = false;
                }

                if (!ret)
                {
                    CPUSuppressionFailedEvent?.Invoke();
                }
            }

            return ret;
        }

        public bool? IsEnableCPUSuppression()
        {
            byte btCommandResult = 0x00;
            byte btReadValuePrimary = 0x00;

            byte btReadValueSecond = 0x00;
            byte btReadValueThird = 0x00;
            byte btReadValueFourth = 0x00;

            // Sends the same read request as IsSupportCPUSuppressionOnOff. The state is the second
            // read byte: 1 means enabled, any other value disabled. A failed call or a non-zero
            // status gives null and raises the failure event.
            var result = _misc?.ExecuteEcH8(ref btCommandResult, ExecuteEcH8Cmd, ExecuteEcH8Dat1, ExecuteEcH8Dat2_Read, ExecuteEcH8Dat3, ref btReadValuePrimary, ref btReadValueSecond, ref btReadValueThird, ref btReadValueFourth);
            if (result == MiscError.MISC_SUCCESS)
            {
                if (btCommandResult == (byte)0 && btReadValuePrimary == (byte)0)
                {
                    return (btReadValueSecond == (byte)1);
                }
                else
                {
                    CPUSuppressionFailedEvent?.Invoke();
                    return null;
                }
            }
            CPUSuppressionFailedEvent?.Invoke();
            return null;
        }

        public bool SetNotify(bool notify)
        {
            // The flag is stored as text "1" or "0" under item Ui0072, setting notify, and a
            // return of 1 counts as saved. After saving, the helper starts with /Start or /Stop; a
            // failed save raises NotifyFailedEvent and starts nothing.
            string value = notify ? "1" : "0";

            if (NativeMethods.PdUwpXmlSaveCurrentUser(UIITEM_NAME, XML_SETTING_NOTIFY, 0, value) == 1)
            {
                CallSubModule(notify ? "/Start" : "/Stop");
                return true;
            }

            NotifyFailedEvent?.Invoke();
            return false;
        }

        public bool GetNotify()
        {
            // Stored text is parsed as a number, so "1" gives true, "0" or "2" gives false, and
            // non-numeric text throws to the caller.
            var text = new StringBuilder(10);
            if (NativeMethods.PdUwpXmlLoadCurrentUser(UIITEM_NAME, XML_SETTING_NOTIFY, 0, text, text.Capacity) == 1)
            {
                return Convert.ToUInt16(text.ToString()) == 1;
            }

            // When nothing can be loaded, the default is written back so later reads find it, then
            // returned.
            NativeMethods.PdUwpXmlSaveCurrentUser(UIITEM_NAME, XML_SETTING_NOTIFY, 0, DEFULAT_NOTIFY ? "1" : "0");
            return DEFULAT_NOTIFY;
        }

        public bool IsSupportCPUSuppressionOnOff()
        {
            byte btCommandResult = 0x00;
            byte btReadValuePrimary = 0x00;

            byte btReadValueSecond = 0x00;
            byte btReadValueThird = 0x00;
            byte btReadValueFourth = 0x00;

            var result = _misc?.ExecuteEcH8(
                    ref btCommandResult, ExecuteEcH8Cmd, ExecuteEcH8Dat1, ExecuteEcH8Dat2_Read, ExecuteEcH8Dat3
                    , ref btReadValuePrimary, ref btReadValueSecond, ref btReadValueThird, ref btReadValueFourth);
            // Support means the read request succeeds with both status bytes zero; the state byte
            // is not examined.
            return result == MiscError.MISC_SUCCESS && btCommandResult == (byte)0 && btReadValuePrimary == (byte)0;
        }

        public bool IsDefault()
        {
            try
            {
                // When the switch is unsupported it counts as default. A failed read gives null,
                // which differs from the default, so the item reports non-default. Any exception,
                // such as unparsable notify text, also yields false.
                var isSuppression = IsSupportCPUSuppressionOnOff() ? IsEnableCPUSuppression() : DEFAULT_SUPPRESSION;
                var isNotify = GetNotify();
                return isSuppression == DEFAULT_SUPPRESSION && isNotify == DEFULAT_NOTIFY;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            // Returns 0 for a Set whose first of at least two arguments is SuppressionVisible or
            // SuppressionRun, and -1 otherwise. The EC state changes only when the wrapper's
            // runtime type is exactly CExecuteEcDummy; the run case then also starts the helper.
            // Any second argument other than "1" means off.
            int sub = -1;

            if (cmd == "Set")
            {
                if (args.Length > 1)
                {
                    if (args[0] == "SuppressionVisible")
                    {
                        if (typeof(CExecuteEcDummy) == _misc?.GetType())
                        {
                            _misc?.ChangeSuppressionVisible(args[1].Equals("1"));
                        }
                        sub = 0;
                    }
                    else if (args[0] == "SuppressionRun")
                    {
                        if (typeof(CExecuteEcDummy) == _misc?.GetType())
                        {
                            _misc?.ChangeSuppressionRun(args[1].Equals("1"));
                            CallSubModule(args[1].Equals("1") ? "/SuppressionRun" : "/SuppressionStop");
                        }
                        sub = 0;
                    }
                }
            }

            return sub;
        }

        private void CallSubModule(string command)
        {
            try
            {
                // The helper path is built from this assembly's folder. Disposing the Process
                // releases only the handle, and the started program keeps running. Any start
                // failure shows a launch-failed message box.
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Control\Ui0072\BatLimNotif.exe");
                    p.StartInfo.Arguments = command;
                    p.Start();
                }
            }
            catch
            {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        public static bool IsECMatching()
        {
            CMiscDLL misc = null;

            bool hasSuppression = false;

            try
            {
                // A separate driver instance is built from an embedded resource, so this static
                // check works before any model exists. A missing resource makes stm null, and the
                // resulting exception yields false.
                using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dashboard.Resources.PFunc"))
                {
                    byte[] data = new byte[stm.Length];
                    stm.Read(data, 0, data.Length);
                    misc = new CMiscDLL(data);
                }

                misc.OpenDriver();

                byte btCommandResult = 0x00;
                byte btReadValuePrimary = 0x00;

                byte btReadValueSecond = 0x00;
                byte btReadValueThird = 0x00;
                byte btReadValueFourth = 0x00;

                // Uses the run code as the second data byte; the same zero-status rule decides the
                // result.
                if (misc.ExecuteEcH8(ref btCommandResult, ExecuteEcH8Cmd, ExecuteEcH8Dat1, ExecuteEcH8Dat2_Run, ExecuteEcH8Dat3, ref btReadValuePrimary, ref btReadValueSecond, ref btReadValueThird, ref btReadValueFourth) == MiscError.MISC_SUCCESS)
                {
                    hasSuppression = btCommandResult == (byte)0 && btReadValuePrimary == (byte)0;

                }
                else
                {
                    hasSuppression = false;
                }

            }
            catch
            {
                hasSuppression = false;
            }
            finally
            {
                // The driver is closed and disposed on every path, including after exceptions.
                misc?.CloseDriver();
                misc?.Dispose();
                misc = null;
            }

            return hasSuppression;
        }
    }
}
