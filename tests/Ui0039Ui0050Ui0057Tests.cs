/*
 * Covers three feature models. Ui0050 is checked with none of its tools present, and Ui0039's
 * PwrManager reads ODD_SUPPORT from a registry key under HKLM. Ui0057's DualSimSlotSelector takes
 * support from CMiscDLL settings and runs its slot rules against injected trust-delete and eSIM
 * objects. Each test undoes what it changes in a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Ui0057.Model;
using Xunit;

namespace Lorvolin.Tests
{
    public class Ui0039Ui0050Ui0057Tests
    {
        [Fact]
        public void Ui0050Func_NoToolInstalled_ReportsAbsentAndFails()
        {
            Assert.False(Ui0050.Ui0050Func.IsExistExecApp_LowTemperatureBurns());
            Assert.False(Ui0050.Ui0050Func.IsExistExecApp_Dust());
            // Seeded with CMD_RESULT_FAILED; after the failed call it still holds that value.
            int nResult = Ui0050.Ui0050Func.CMD_RESULT_FAILED;
            Assert.False(Ui0050.Ui0050Func.GetCurrentNotifyLowTemperatureBurns(ref nResult));
            Assert.Equal(Ui0050.Ui0050Func.CMD_RESULT_FAILED, nResult);
        }

        [Fact]
        public void Ui0039_PwrManager_SupportFollowsOddSupportValue()
        {
            // Mono keeps registry data in files under MONO_REGISTRY_PATH. An existing value is
            // kept; otherwise a temp folder is used.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "issue7-registry"));
            }
            // Opens the 64-bit view of HKLM, the view under which the test deletes and creates
            // REG_KEY.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            var pwr = new Ui0039.PwrManager();
            try
            {
                // Passing false makes a missing key no error, so the test starts with no key,
                // which reads as unsupported.
                hklm.DeleteSubKeyTree(Ui0039.PwrManager.REG_KEY, false);
                Assert.False(pwr.IsSupportedOpdoff());
                using (var key = hklm.CreateSubKey(Ui0039.PwrManager.REG_KEY))
                {
                    // On the same instance, a DWORD of 1 reads as supported and 0 as not, so each
                    // call rereads the value.
                    key.SetValue("ODD_SUPPORT", 1, RegistryValueKind.DWord);
                    Assert.True(pwr.IsSupportedOpdoff());
                    key.SetValue("ODD_SUPPORT", 0, RegistryValueKind.DWord);
                    Assert.False(pwr.IsSupportedOpdoff());
                }
            }
            finally
            {
                hklm.DeleteSubKeyTree(Ui0039.PwrManager.REG_KEY, false);
            }
        }

        [Fact]
        public void Ui0057_Supported_WhenMiscReportsAnEnabledESimModem()
        {
            string saved = Lorvolin.Misc.MiscSettings.FilePath;
            // GetTempFileName creates an empty file, so the first check runs with no entries.
            string file = Lorvolin.Misc.MiscSettings.FilePath = Path.GetTempFileName();
            try
            {
                var misc = new Lorvolin.Misc.CMiscDLL(null);
                Assert.False(DualSimSlotSelector.CreateDualSimSlotSelector(misc).IsSupported());
                // The two lines differ only in the third field: 2 leaves the feature unsupported
                // and 1 enables it. A new selector is built after each write.
                File.WriteAllText(file, "Device.800A.8A35=0,1,2,0,0\n");
                Assert.False(DualSimSlotSelector.CreateDualSimSlotSelector(misc).IsSupported());
                File.WriteAllText(file, "Device.800A.8A35=0,1,1,0,0\n");
                Assert.True(DualSimSlotSelector.CreateDualSimSlotSelector(misc).IsSupported());
            }
            finally
            {
                File.Delete(file);
                Lorvolin.Misc.MiscSettings.FilePath = saved;
            }
        }

        class FakeTrustDelete : ITrustDelete
        {
            /// <summary>
            /// Flipped mid-test to change what the selector sees.
            /// </summary>
            public bool Installed;
            public bool IsInstalled() => Installed;
        }

        class FakeWirelessWan : IWirelessWan
        {
            public bool IsSierraATeSIMModel() => true;
        }

        class FakeESim : IESim
        {
            /// <summary>
            /// Slot is what GetStatus returns and SetStatus stores. Sets counts writes, so the test
            /// can show that a same-slot select skips SetStatus.
            /// </summary>
            public SlotStatus Slot;
            public bool Ready = true;
            public int Sets;
            public bool IsPrepared => true;
            public bool Prepare() => true;
            public bool IsReady() => Ready;
            public SlotStatus GetStatus() => Slot;
            public SlotStatus SetStatus(SlotStatus slot) { Sets++; return Slot = slot; }
        }

        /// <summary>
        /// Calls the non-public (ITrustDelete, IWirelessWan) constructor, then overwrites the
        /// private eSim field, so LoadSlot and SelectSlot use the given eSIM object. If that
        /// signature or field name changes, a lookup returns null and the test fails with
        /// NullReferenceException.
        /// </summary>
        static DualSimSlotSelector Selector(FakeTrustDelete td, FakeESim eSim)
        {
            var selector = (DualSimSlotSelector)typeof(DualSimSlotSelector)
                .GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ITrustDelete), typeof(IWirelessWan) }, null)
                .Invoke(new object[] { td, new FakeWirelessWan() });
            typeof(DualSimSlotSelector).GetField("eSim", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(selector, eSim);
            return selector;
        }

        [Fact]
        public void Ui0057_DualSimSlotSelector_SelectableRuleAndSameSlotSelect()
        {
            // LoadSlot reports the slot to SimBiosNotice.exe under the program folder.
            string tool = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "Control", "Ui0057", "SimBiosNotice.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(tool));
            // The script exits at once. On Unix, chmod +x is needed before the file can be started
            // as a program.
            File.WriteAllText(tool, "#!/bin/sh\nexit 0\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + tool + "\"").WaitForExit();
            try
            {
                var td = new FakeTrustDelete { Installed = true };
                var eSim = new FakeESim { Slot = SlotStatus.First };
                var selector = Selector(td, eSim);

                // Selectable rule, traced: First slot with trust delete installed is not
                // selectable, and uninstalling makes it selectable. An eSIM that is not ready
                // blocks selection. On the Second slot, an installed trust delete no longer blocks
                // it.
                var res = selector.LoadSlot();
                Assert.Equal(SlotStatus.First, res.CurrentSlot);
                Assert.False(res.IsSelectable);
                td.Installed = false;
                Assert.True(selector.LoadSlot().IsSelectable);
                eSim.Ready = false;
                Assert.False(selector.LoadSlot().IsSelectable);
                eSim.Ready = true;
                td.Installed = true;
                eSim.Slot = SlotStatus.Second;
                Assert.True(selector.LoadSlot().IsSelectable);

                // Selecting the slot that is already current returns it without calling SetStatus.
                Assert.Equal(SlotStatus.Second, selector.SelectSlot(SlotStatus.Second));
                Assert.Equal(0, eSim.Sets);

                // A notice program still running after the two-second wait leaves the slot read.
                File.WriteAllText(tool, "#!/bin/sh\nsleep 3\n");
                Assert.True(selector.LoadSlot().IsSelectable);
            }
            finally
            {
                // Deletes the Ui0057 folder holding the script.
                Directory.Delete(Path.GetDirectoryName(tool), true);
            }
        }
    }
}
