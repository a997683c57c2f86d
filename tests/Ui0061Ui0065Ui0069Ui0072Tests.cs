/*
 * Tests Ui0061 display-rotation arguments, shortcut-key strings and the key-assignment model over
 * an in-memory IDataStore. It also covers the Ui0065 check flags, CheckDefault, Ui0069 fan mode
 * and Ui0072 CPU suppression. The last two read the CMiscDLL settings file named by the static
 * MiscSettings.FilePath. Misc repoints that path at a new temp file on each call, so this state is
 * shared by every test using it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dashboard.UiItem.Ui0061.Data;
using Dashboard.UiItem.Ui0061.DataStore;
using Dashboard.UiItem.Ui0065.ViewModel;
using Dashboard.UiItem.Ui0066.Model;
using Dashboard.UiItem.Ui0069.Data;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using Lorvolin.Misc;
using MvvmCommon;
using Ui0061;
using Ui0069;
using Ui0072;
using Xunit;

namespace Lorvolin.Tests
{
    public class Ui0061Ui0065Tests
    {
        [Fact]
        public void Ui0061_RotateDisplayArgument()
        {
            foreach (DisplayOrientation o in new[] { DisplayOrientation.RotateToRight90, DisplayOrientation.RotateToLeft90, DisplayOrientation.Flipped180 })
            {
                // Each rotation survives conversion to its argument string and back.
                Assert.Equal(o, Ui0061ViewModel_RotateDisplay.ConvertStringToDisplayOrientation(Ui0061ViewModel_RotateDisplay.ConvertDisplayOrientationToString(o)));
            }
            Assert.Equal("-f180", Ui0061ViewModel_RotateDisplay.ConvertDisplayOrientationToString(DisplayOrientation.Flipped180));
            // An unrecognised argument falls back to RotateToRight90.
            Assert.Equal(DisplayOrientation.RotateToRight90, Ui0061ViewModel_RotateDisplay.ConvertStringToDisplayOrientation("x"));
        }

        [Fact]
        public void Ui0061_KeystrokeString()
        {
            var status = new Ui0061ViewModel_ShortcutKeyStatus();
            status.IsWinChecked.Value = true;
            status.IsCtrlChecked.Value = true;
            // With Win and Ctrl checked and Tab chosen, the string is 5B+A2+09, Win first.
            status.SetKeystrokeOption(KeystrokeOption.TabKey);
            Assert.Equal("5B+A2+09", status.GetEmulatedKeyString());

            // Parsing sets Alt and Shift, clears Win, picks Tab and clears EmulatedText. Encoding
            // again reproduces the same string.
            status.UpdatePropertyValues("A4+A0+09");
            Assert.False(status.IsWinChecked.Value);
            Assert.True(status.IsAltChecked.Value && status.IsShiftChecked.Value);
            Assert.Equal(KeystrokeOption.TabKey, status.SelectedKeystrokeOption.Value);
            Assert.Null(status.EmulatedText.Value);
            Assert.Equal("A4+A0+09", status.GetEmulatedKeyString());
        }

        private class FakeStore : IDataStore
        {
            /// <summary>
            /// Holds the master, default and user assignments in fields. SaveAssign replaces User,
            /// and DeleteAll counts calls and drops User.
            /// </summary>
            public Master Master = new Master();
            public Assign Default = new Assign();
            public Assign User;
            public int Deleted;
            public Master LoadMaster() => Master;
            public Assign LoadAssignDefault() => Default;
            public Assign LoadAssign() => User;
            public void SaveAssign(Assign assign) => User = assign;
            public void DeleteAll() { Deleted++; User = null; }
            public bool IsAvailable() => true;
        }

        /// <summary>
        /// Builds a record for one place, with the given selected action and one ActionRecord per
        /// listed action.
        /// </summary>
        private static AssignRecord Record(uint place, ActionId? selected, params ActionId[] actions)
        {
            var record = new AssignRecord { PlaceId = place, SelectedActionId = selected };
            foreach (var id in actions)
            {
                record.ActionRecords.Add(new ActionRecord { ActionId = id });
            }
            return record;
        }

        [Theory]
        [InlineData(HKLMMode.HKCU, ActionId.NoAction, true)]
        [InlineData(HKLMMode.HKLM, ActionId.DisplayOff, false)]
        public void Ui0061_ModelOverDataStore(HKLMMode mode, ActionId place0, bool customised)
        {
            var store = new FakeStore();
            store.Master.Mode = mode;
            // The master lists three actions. The default selects DisplayOff at place 0, and at
            // place 1 selects 50 with no actions; 50 is not a master action. The user assignment
            // selects NoAction at place 0.
            store.Master.Action.ActionRecords.AddRange(Record(0, null, ActionId.NoAction, ActionId.DisplayOff, ActionId.ExecuteProgram).ActionRecords);
            store.Default.AssignRecords.Add(Record(0, ActionId.DisplayOff, ActionId.NoAction));
            store.Default.AssignRecords.Add(Record(1, (ActionId)50));
            store.User = new Assign { AssignRecords = new List<AssignRecord> { Record(0, ActionId.NoAction) } };
            var model = new Ui0061Model(store);

            // HKCU mode takes place 0 from the user assignment (NoAction) and counts as
            // customised. HKLM takes the default (DisplayOff) and does not. In both modes, place 1
            // reads Unknown and gains the master's three actions.
            model.LoadConfig();
            Assert.Equal(place0, model.Assign.Value.AssignRecords[0].SelectedActionId);
            Assert.Equal(ActionId.Unknown, model.Assign.Value.AssignRecords[1].SelectedActionId);
            Assert.Equal(3, model.Assign.Value.AssignRecords[1].ActionRecords.Count);
            Assert.Equal(customised, model.IsConfigCostomized());

            // SetDefault deletes stored data once, only in the customised case. The later
            // SetActionId saves the whole assignment, place 1 included, to the store.
            Assert.True(model.SetDefault());
            Assert.Equal(customised ? 1 : 0, store.Deleted);
            model.SetActionId(1, ActionId.DisplayOff);
            Assert.Equal(ActionId.DisplayOff, store.User.AssignRecords[1].SelectedActionId);
        }

        [Fact]
        public void Ui0061_RotationThatFailsToSaveIsUndone()
        {
            // No key is being edited, so the rotation has no record to be saved in.
            var vm = new Ui0061ViewModel(new Ui0061Model(new FakeStore()));
            vm.SetDisplayOrientationCommand.Execute(DisplayOrientation.Flipped180);
            // Afterwards the orientation reads RotateToRight90 rather than Flipped180, and
            // configuring mode is off.
            Assert.Equal(DisplayOrientation.RotateToRight90, vm.EditingDisplayOrientation.Value);
            Assert.False(vm.IsConfigurating.Value);
        }

        [Theory]
        [InlineData(null, false, false, false)]
        [InlineData(ExternalDisplayEnableFunction.WAL, false, true, true)]
        public void Ui0065_ExternalDisplayFlags(ExternalDisplayEnableFunction? value, bool walWoa, bool old, bool laps)
        {
            // Built with null, yet the flags follow ExternalDisplayEnable. Null clears all three
            // flags. WAL leaves the WaL/WoA check off and sets the oLD and LookAwayPowerSaving
            // checks.
            var vm = new Ui0065ViewModel(null);
            vm.ExternalDisplayEnable.Value = value;
            Assert.Equal(walWoa, vm.CheckExternalDisplayDisableWaLWoA.Value);
            Assert.Equal(old, vm.CheckExternalDisplayDisableoLD.Value);
            Assert.Equal(laps, vm.CheckExternalDisplayDisableLookAwayPowerSaving.Value);
        }

        [Fact]
        public void Ui0065_ChecksFollowTheSettingsThatAreOn()
        {
            var vm = new Ui0065ViewModel(null);
            // Each check follows whether its setting is on; switching LookAwayPowerSaving off
            // clears its check at once.
            vm.LookAwayPowerSaving.Value = LookAwayPowerSavingSetting.On;
            vm.CameraBlur.Value = Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.CameraSettingType.Enable;
            Assert.True(vm.CheckLookAwayPowerSaving.Value && vm.CheckCameraBlur.Value);
            vm.LookAwayPowerSaving.Value = LookAwayPowerSavingSetting.Off;
            Assert.False(vm.CheckLookAwayPowerSaving.Value);
        }

        [Fact]
        public void CheckDefault_ComparesOnlyWhenEnabled()
        {
            var value = new ReactiveProperty<int>(1, DispatchType.CalledThread);
            var enable = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
            // While enable is false, IsDefault is true whatever the value. Once enabled, it
            // compares the value with the default 2, so 1 fails and 2 passes.
            using (var check = new CheckDefault<int>(null, value, 2, enable))
            {
                Assert.True(check.IsDefault());
                enable.Value = true;
                Assert.False(check.IsDefault());
                value.Value = 2;
                Assert.True(check.IsDefault());
            }
        }
    }

    // Ui0069 and Ui0072 over the CMiscDLL stand-in, whose values live in one settings file.
    public class Ui0069Ui0072Tests
    {
        private static CMiscDLL Misc(params string[] lines)
        {
            // Each call points the shared path at a new random temp file holding the given lines,
            // then returns a CMiscDLL.
            MiscSettings.FilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(MiscSettings.FilePath, lines);
            return new CMiscDLL(new byte[0]);
        }

        [Fact]
        public void Ui0069_LoadGetSet()
        {
            // With ETM.3.0=5 and ETM.4.0=2, Cool is supported and selected while Quiet is not. Get
            // returns 2, Cool is not the default, and Set with 1 is rejected with -1.
            var vm = new Ui0069ViewModel(new Ui0069Model(Misc("ETM.3.0=5", "ETM.4.0=2")));
            Assert.True(vm.IsLoaded);
            Assert.True(vm.IsCoolSupported.Value);
            Assert.False(vm.IsQuietSupported.Value);
            Assert.Equal(FanModeSettings.Cool, vm.SelectedFanControl.Value);
            Assert.Equal(2, vm.PDAliasCommand("Get", new string[0], true));
            Assert.False(vm.IsDefault());
            Assert.Equal(-1, vm.PDAliasCommand("Set", new[] { "1" }, true));
        }

        [Theory]
        [InlineData("ETM.3.0=4")]
        [InlineData("ETM.3.0=1")]
        public void Ui0069_NotLoadedWithoutStandardAndAnotherMode(string mask)
        {
            // Neither mask 4 nor mask 1 lets the view model load.
            Assert.False(new Ui0069ViewModel(new Ui0069Model(Misc(mask))).IsLoaded);
        }

        [Fact]
        public void Ui0069_ModelSetsPolicyCategory4()
        {
            var misc = Misc("ETM.3.0=33", "ETM.4.0=2");
            // After SetEtmFanMode(Standard), a second model over the same CMiscDLL reads Standard:
            // Get gives 0 and IsDefault is true. Mask 33 also supports Quiet.
            Assert.True(new Ui0069Model(misc).SetEtmFanMode(FanModeSettings.Standard));
            var vm = new Ui0069ViewModel(new Ui0069Model(misc));
            Assert.True(vm.IsQuietSupported.Value);
            Assert.Equal(0, vm.PDAliasCommand("Get", new string[0], true));
            Assert.True(vm.IsDefault());
        }

        [Theory]
        [InlineData("0,0,1", true)]
        [InlineData("0,1,1", false)]
        [InlineData("1,0,1", false)]
        public void Ui0072_StartupGateReadsTheEcRunReply(string reply, bool expected)
        {
            // IsECMatching is static and takes no CMiscDLL, so it relies on the path Misc just
            // set. Of the replies tried, only 0,0,1 matches.
            Misc("EC.C0.EE.00.00=" + reply);
            Assert.Equal(expected, Ui0072Model.IsECMatching());
        }

        [Fact]
        public void Ui0072_SuppressionReadAndWriteAreNotSentToTheEc()
        {
            // The key's reply exists, yet support reads false and the enabled state reads null;
            // disabling still reports success. Set needs both a name and a value, returning 0 when
            // both are given and -1 when the value is missing. Get with an extra argument returns
            // -1.
            var model = new Ui0072Model(Misc("EC.C0.EE.01.00=0,0,1"));
            Assert.False(model.IsSupportCPUSuppressionOnOff());
            Assert.Null(model.IsEnableCPUSuppression());
            Assert.True(model.EnableCPUSuppression(false));
            Assert.Equal(0, model.PDAliasCommand("Set", new[] { "SuppressionVisible", "1" }, true));
            Assert.Equal(-1, model.PDAliasCommand("Set", new[] { "SuppressionVisible" }, true));
            Assert.Equal(-1, model.PDAliasCommand("Get", new[] { "SuppressionVisible", "1" }, true));
        }
    }
}
