/*
 * Backs a screen that assigns actions to programmable positions, grouped into six place types. The
 * constructor wires everything together. model.Assign and model.Master feed a subscription that
 * spreads assign records into per-type slot properties, and each slot is projected into a display
 * record. Commands look up the slot for EditingKeyPosition to find the PlaceId they send to the
 * model's Set*Async methods, and most of them then await LoadConfig. IsConfigurating is raised
 * around each write and feeds IsReady, while view-side focus, submenu and dialog work goes through
 * the public Action fields, which are invoked only when set.
 */
using Dashboard.UiItem.Ui0061.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Ui0061
{
    public class Ui0061ViewModel
    {
        /// <summary>
        /// Callbacks supplied by the view. Every call site uses ?.Invoke, so any of them may be
        /// left null and the matching UI step is skipped. CacheFocusedElement and
        /// SetFocusToCachedElement are paired around the asynchronous commands so that focus
        /// returns to the element that was active before the write.
        /// </summary>
        public Action<ProgramablePosition> ShowSubMenu;
        public Action<Order> AlignActionId;
        public Action UpdateStateOfRestoreDefaultButton;
        public Action CacheFocusedElement;
        public Action SetFocusToCachedElement;
        public Action FocusEditProgramDialog;
        public Action FocusEditCameraDialog;
        public Action<bool> InitEditProgramDialog;
        public Action<bool> InitEditCameraDialog;
        /// <summary>
        /// Awaits model.LoadConfigAsync and then invokes UpdateStateOfRestoreDefaultButton. It is
        /// set once in the constructor. Most commands await it after a write, and the shortcut-key
        /// commands await it only on their failure path.
        /// </summary>
        private readonly Func<System.Threading.Tasks.Task> LoadConfig;

        /// <summary>
        /// Static, so every instance shares it and each construction overwrites it. The
        /// shortcut-key commands and SetKeyStrokeAsync call the model through this field, while the
        /// other commands use the constructor's model parameter.
        /// </summary>
        private static Ui0061Model Model;

        #region ReactiveProperty
        /// <summary>
        /// Mirrors model.Assign. Every value that passes through also refreshes the slot
        /// dictionaries, the TypeN visibility flags and the editing fields, because the filter
        /// predicate does that work and then always returns true.
        /// </summary>
        public MvvmCommon.ReactiveProperty<Assign> Assign { get; }

        /// <summary>
        /// TypeN is true when the most recent Assign pass placed at least one record of that place
        /// type into a slot. All six start false.
        /// </summary>
        public MvvmCommon.ReactiveProperty<bool> Type1 { get; }
        public MvvmCommon.ReactiveProperty<bool> Type2 { get; }
        public MvvmCommon.ReactiveProperty<bool> Type3 { get; }
        public MvvmCommon.ReactiveProperty<bool> Type4 { get; }
        public MvvmCommon.ReactiveProperty<bool> Type5 { get; }
        public MvvmCommon.ReactiveProperty<bool> Type6 { get; }

        public MvvmCommon.ReactiveProperty<ActionId>[] Type1AssignedActionId { get; }
        /// <summary>
        /// Display records per slot, in position order: index 0 is bound to TypeN_1, index 1 to
        /// TypeN_2 and so on. Type1Config and Type2Config hold four entries and the others three,
        /// matching the slot dictionaries.
        /// </summary>
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type1Config { get; }
        public MvvmCommon.ReactiveProperty<ActionId>[] Type2AssignedActionId { get; }
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type2Config { get; }
        public MvvmCommon.ReactiveProperty<ActionId>[] Type3AssignedActionId { get; }
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type3Config { get; }
        public MvvmCommon.ReactiveProperty<ActionId>[] Type4AssignedActionId { get; }
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type4Config { get; }
        public MvvmCommon.ReactiveProperty<ActionId>[] Type5AssignedActionId { get; }
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type5Config { get; }
        public MvvmCommon.ReactiveProperty<ActionId>[] Type6AssignedActionId { get; }
        public MvvmCommon.ReactiveProperty<PlaceStateAssigned>[] Type6Config { get; }
        
        /// <summary>
        /// Slot dictionaries, one per place type. Their keys are created once in the constructor,
        /// and each value starts as a property holding a null PlaceState that the Assign pass
        /// overwrites. A slot not reached in a later pass keeps the PlaceState it held before.
        /// </summary>
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type1PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type2PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type3PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type4PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type5PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();
        private readonly Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> Type6PlaceStates = new Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?>();

        /// <summary>
        /// Position whose settings are shown in the submenu; ProgramablePosition.Non means none.
        /// Every write command looks this value up in the slot dictionaries to find the PlaceId it
        /// sends.
        /// </summary>
        public MvvmCommon.ReactiveProperty<ProgramablePosition> EditingKeyPosition { get; }
        /// <summary>
        /// The Editing* properties hold the values of the action record that applies to the edited
        /// position. UpdateEditingValues fills them, and the dialog OK commands write them back to
        /// the model.
        /// </summary>
        public MvvmCommon.ReactiveProperty<ActionId> EditingSelectedActionId { get; }
        public MvvmCommon.ReactiveProperty<string?> EditingProgramPath { get; }
        public MvvmCommon.ReactiveProperty<string?> EditingProgramName { get; }
        public MvvmCommon.ReactiveProperty<string?> EditingProgramArguments { get; }
        public MvvmCommon.ReactiveProperty<string?> EditingProgramWorkingDirectory { get; }
        /// <summary>
        /// True when arguments or working directory are non-empty. The OK commands clear both
        /// fields when the view reports the option is off.
        /// </summary>
        public MvvmCommon.ReactiveProperty<bool> EditingProgramAdvancedOption { get; }
        /// <summary>
        /// True when the edited place has any lock cause other than NotLocked; while true, IsReady
        /// is false.
        /// </summary>
        public MvvmCommon.ReactiveProperty<bool> EditingPositionIsLocked { get; }
        public MvvmCommon.ReactiveProperty<bool> EditingIsShowLockedNotice_ConcealedMode { get; }
        public MvvmCommon.ReactiveProperty<bool> EditingIsShowLockedNotice_BacklitKeyboard { get; }
        public MvvmCommon.ReactiveProperty<DisplayOrientation> EditingDisplayOrientation { get; }

        public MvvmCommon.ReactiveProperty<string?> SubMenuTitle { get; }

        public MvvmCommon.ReactiveProperty<bool> IsEditProgramDialogShowing { get; }
        public MvvmCommon.ReactiveProperty<bool> IsEditCameraDialogShowing { get; }
        public MvvmCommon.ReactiveProperty<bool> IsAnyDialogShowing { get; }
        #endregion
        #region ReactiveCommand
        public MvvmCommon.ReactiveCommand InitializeUIState_Command { get; }
        public MvvmCommon.ReactiveCommand<ProgramablePosition> KeyButton_Command { get; }
        public MvvmCommon.ReactiveCommand ShowEditProgramDialog_Command { get; }
        public MvvmCommon.ReactiveCommand ShowEditCameraDialog_Command { get; }
        public MvvmCommon.ReactiveCommand<ActionId> SetSelectedActionIdCommand { get; }
        public MvvmCommon.ReactiveCommand<DisplayOrientation> SetDisplayOrientationCommand { get; }
        public MvvmCommon.ReactiveCommand EditProgramDialog_ReferenceButton_Command { get; }
        public MvvmCommon.ReactiveCommand<bool> EditProgramDialog_OKButton_Command { get; }
        public MvvmCommon.ReactiveCommand EditProgramDialog_CancelButton_Command { get; }
        public MvvmCommon.ReactiveCommand<bool> EditCameraDialog_OKButton_Command { get; }
        public MvvmCommon.ReactiveCommand EditCameraDialog_CancelButton_Command { get; }
        public MvvmCommon.ReactiveCommand RestoreDefault_Command { get; }
        public MvvmCommon.ReactiveCommand ReloadConfig_Command { get; }
        #endregion

        #region ReactiveProperty 38種
        public MvvmCommon.ReactiveProperty<bool> IsDebug { get; }
        public MvvmCommon.ReactiveProperty<bool> IsReady { get; }
        public MvvmCommon.ReactiveProperty<bool> IsAllowedEditConfig { get; }
        public MvvmCommon.ReactiveProperty<bool> IsConfigurating { get; }

        /// <summary>
        /// Holds the keystroke shortcut state. The shortcut commands store its GetEmulatedKeyString
        /// result as the arguments of the KeystrokeShortcuts action record.
        /// </summary>
        public Ui0061ViewModel_ShortcutKeyStatus ShortcutKeyStatus { get; }
        #endregion
        #region ReactiveCommand 12種
        public MvvmCommon.ReactiveCommand ChkBoxCommand { get; }
        public MvvmCommon.ReactiveCommand EmulatedKeyClearCommand { get; }
        public MvvmCommon.ReactiveCommand<KeystrokeOption> SetKeyStrokeOptionCommand { get; }
        #endregion

        #region Model
        /// <summary>
        /// Creates every property and command and subscribes to the model, and the order of these
        /// steps matters. The editing properties must exist before UpdateEditingValues can run. The
        /// slot dictionaries must be filled before the Assign subscription writes into them and
        /// before subscribeTypePlaceStateAssigned checks their keys.
        /// </summary>
        public Ui0061ViewModel(Ui0061Model model)
        {
            // UI全体が初期化されるまで画面を表示しないのでfalseをセットするだけ
            Type1 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            Type2 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            Type3 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            Type4 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            Type5 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            Type6 = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);

            EditingKeyPosition = new MvvmCommon.ReactiveProperty<ProgramablePosition>(ProgramablePosition.Non, MvvmCommon.DispatchType.CalledThread);
            EditingSelectedActionId = new MvvmCommon.ReactiveProperty<ActionId>(ActionId.NoAction, MvvmCommon.DispatchType.CalledThread);
            EditingProgramPath = new MvvmCommon.ReactiveProperty<string?>(MvvmCommon.DispatchType.CalledThread);
            EditingProgramName = new MvvmCommon.ReactiveProperty<string?>(MvvmCommon.DispatchType.CalledThread);
            EditingProgramArguments = new MvvmCommon.ReactiveProperty<string?>(MvvmCommon.DispatchType.CalledThread);
            EditingProgramWorkingDirectory = new MvvmCommon.ReactiveProperty<string?>(MvvmCommon.DispatchType.CalledThread);
            EditingProgramAdvancedOption = new MvvmCommon.ReactiveProperty<bool>(MvvmCommon.DispatchType.CalledThread);
            EditingPositionIsLocked = new MvvmCommon.ReactiveProperty<bool>(MvvmCommon.DispatchType.CalledThread);
            EditingIsShowLockedNotice_ConcealedMode = new MvvmCommon.ReactiveProperty<bool>(MvvmCommon.DispatchType.CalledThread);
            EditingIsShowLockedNotice_BacklitKeyboard = new MvvmCommon.ReactiveProperty<bool>(MvvmCommon.DispatchType.CalledThread);
            EditingDisplayOrientation = new MvvmCommon.ReactiveProperty<DisplayOrientation>(MvvmCommon.DispatchType.CalledThread);
            SubMenuTitle = new MvvmCommon.ReactiveProperty<string?>("", MvvmCommon.DispatchType.CalledThread);

            IsEditProgramDialogShowing = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            IsEditCameraDialogShowing = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            // OR of the two dialog flags, recomputed by CombineLatest whenever either one changes.
            IsAnyDialogShowing 
                = MvvmCommon.ReactivePropertyHelper.ToReactiveProperty(
                    MvvmCommon.ObservableHelper.CombineLatest(IsEditProgramDialogShowing, IsEditCameraDialogShowing,
                        (v1, v2) => v1 || v2
                    )
                );

            #region イベント登録
            IsDebug = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);
            IsConfigurating = new MvvmCommon.ReactiveProperty<bool>(false, MvvmCommon.DispatchType.CalledThread);

            // True only while model.Master holds a record whose Mode is HKLMMode.HKCU. A null
            // Master yields a null mode, which compares unequal, so editing is disallowed.
            IsAllowedEditConfig = MvvmCommon.ReactivePropertyHelper.ToReactiveProperty(
                MvvmCommon.ObservableHelper.Select(model.Master, v => v?.Mode == HKLMMode.HKCU)
            );

            // Ready means no write in flight, editing allowed and the edited key not locked.
            // Example: with Mode HKCU, IsConfigurating false and EditingPositionIsLocked true, the
            // result is !false && true && !true = false.
            IsReady = MvvmCommon.ReactivePropertyHelper.ToReactiveProperty(
                MvvmCommon.ObservableHelper.CombineLatest(
                    IsConfigurating,
                    IsAllowedEditConfig,
                    EditingPositionIsLocked,
                (v1, v2, v3) => !v1 && v2 && !v3
                )
            );

            Model = model;

            #region subscribe関数
            // Builds the display record for one slot. When the position is not a key of dict, it
            // returns a constant property holding PlaceStateAssigned(false) that never changes.
            // Otherwise it projects every new PlaceState of that slot.
            MvvmCommon.ReactiveProperty<PlaceStateAssigned> subscribeTypePlaceStateAssigned(Dictionary<ProgramablePosition, MvvmCommon.ReactiveProperty<PlaceState>?> dict, ProgramablePosition position)
                => dict.ContainsKey(position)
                    ? MvvmCommon.ReactivePropertyHelper.ToReactiveProperty(
                        MvvmCommon.ObservableHelper.Select(dict[position],
                        v =>
                        {
                            // An empty slot yields an unassigned record.
                            if (v == null)
                            {
                                return new PlaceStateAssigned(false);
                            }
                            // The action shown is the selected one. ActionId.Max is the fallback
                            // when there is none, and ConvertActionIdToString maps Max to an empty
                            // string.
                            ActionId assignedActionId = v?.AssignRecord.SelectedActionId ?? ActionId.Max;

                            bool lockState = v.LockState != PlaceActionLockCause.NotLocked;
                            // While locked, the lock configuration whose cause equals the current
                            // LockState overrides the selection. With no matching configuration
                            // the action falls back to ActionId.Max, so no action record is found
                            // and the text is empty.
                            if (lockState)
                            {
                                var lockedConfig = v.LockConfigs.FirstOrDefault(lcr => lcr.LockCause == v.LockState);
                                assignedActionId = lockedConfig?.LockedActionID ?? ActionId.Max;
                            }

                            // List.Find returns null when no record has the id, and every later
                            // read of the result is null-conditional.
                            var assignedActionRecord = v.AssignRecord.ActionRecords.Find(id => id.ActionId == assignedActionId);

                            var actionIdText = ConvertActionIdToString(assignedActionRecord?.ActionId);
                            string programName = "";
                            // The program name is only shown for ExecuteProgram, as the file-name
                            // part of Program; for example, dir\tool.exe gives tool.exe. A null
                            // Program gives null, and any other action gives an empty string.
                            if (assignedActionRecord?.ActionId == ActionId.ExecuteProgram)
                            {
                                programName = assignedActionRecord?.Program != null
                                    ? System.IO.Path.GetFileName(assignedActionRecord?.Program) : null;
                            }
                            else
                            {
                                programName = "";
                            }

                            return new PlaceStateAssigned(
                                true,
                                assignedActionRecord?.Program,
                                assignedActionRecord?.Arguments,
                                assignedActionRecord?.Directory,
                                actionIdText,
                                programName
                                );
                        })
                    )
                    : new MvvmCommon.ReactiveProperty<PlaceStateAssigned>(new PlaceStateAssigned(false), MvvmCommon.DispatchType.CalledThread);
            #endregion

            // Array sizes match the slot counts created below: four for Type1 and Type2, three for
            // the rest.
            Type1Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[4];
            Type2Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[4];
            Type3Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[3];
            Type4Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[3];
            Type5Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[3];
            Type6Config = new MvvmCommon.ReactiveProperty<PlaceStateAssigned>[3];

            // Copies the action record that applies to a PlaceState into the Editing* properties.
            // It is called from the Assign pass for the current EditingKeyPosition and from
            // KeyButton_Command. With null input everything resets: the action becomes
            // ActionId.Max, the key is unlocked, both notices are false, path, name, arguments and
            // directory are null, and the advanced option is false. Orientation and shortcut state
            // keep their old values because no record is found for them.
            Action<PlaceState?> UpdateEditingValues = (editingPlaceState) =>
            {
                var SelectedAssignRecord = editingPlaceState?.AssignRecord;

                uint? editingPlaceId = SelectedAssignRecord?.PlaceId;

                // ActionId.Max is the fallback when there is no assign record. Max matches no
                // action record, so the program fields end up null.
                ActionId assignedActionId = SelectedAssignRecord?.SelectedActionId ?? ActionId.Max;

                // ロック中はロック指定の値を採用
                bool lockState = (editingPlaceState?.LockState ?? PlaceActionLockCause.NotLocked) != PlaceActionLockCause.NotLocked;
                if (lockState)
                {
                    var lockedConfig = editingPlaceState.LockConfigs.FirstOrDefault(lc => lc.LockCause == editingPlaceState.LockState);
                    assignedActionId = lockedConfig?.LockedActionID ?? ActionId.Max;
                }

                EditingSelectedActionId.Value = assignedActionId;
                EditingPositionIsLocked.Value = lockState;
                // Each notice flag is true only for its own lock cause, so at most one of them is
                // set.
                EditingIsShowLockedNotice_ConcealedMode.Value
                    = editingPlaceState?.LockState == PlaceActionLockCause.LockedByConcealdMode;
                EditingIsShowLockedNotice_BacklitKeyboard.Value
                    = editingPlaceState?.LockState == PlaceActionLockCause.LockedByBacklitKeyboard;

                // Null when the chosen action has no record in the list, which leaves path, name,
                // arguments and directory null.
                var actionRecord = SelectedAssignRecord?.ActionRecords.FirstOrDefault(a => a.ActionId == assignedActionId);
                var editingActionId = actionRecord?.ActionId.ToString();
                string programName = "";
                if (actionRecord?.ActionId == ActionId.ExecuteProgram)
                {
                    programName = System.IO.Path.GetFileName(actionRecord.Program);
                }

                EditingProgramPath.Value = actionRecord?.Program;
                EditingProgramName.Value = actionRecord?.Program != null ? System.IO.Path.GetFileName(actionRecord?.Program) : null;
                EditingProgramArguments.Value = actionRecord?.Arguments;
                EditingProgramWorkingDirectory.Value = actionRecord?.Directory;
                // The advanced section counts as in use when either optional field has text; an
                // empty string counts as unused.
                EditingProgramAdvancedOption.Value = !string.IsNullOrEmpty(EditingProgramArguments.Value) ||
                                                     !string.IsNullOrEmpty(EditingProgramWorkingDirectory.Value);
                // Orientation and shortcut state are read from their own records whatever the
                // chosen action is, so switching to RotateDisplay or KeystrokeShortcuts shows the
                // stored values. When the record is missing, the previous values stay.
                var actionRecordRotateDisplay = SelectedAssignRecord?.ActionRecords.Find(x => x.ActionId == ActionId.RotateDisplay);
                if (actionRecordRotateDisplay != null)
                {
                    EditingDisplayOrientation.Value = Ui0061ViewModel_RotateDisplay.ConvertStringToDisplayOrientation(actionRecordRotateDisplay.Arguments);
                }

                var actionRecordKeystrokeShortcuts = SelectedAssignRecord?.ActionRecords.Find(x => x.ActionId == ActionId.KeystrokeShortcuts);
                if (actionRecordKeystrokeShortcuts != null)
                {
                    ShortcutKeyStatus.UpdatePropertyValues(actionRecordKeystrokeShortcuts.Arguments);
                }
            };

            // The restore-default callback runs only after the load has completed.
            LoadConfig = async () =>
            {
                await model.LoadConfigAsync();
                UpdateStateOfRestoreDefaultButton?.Invoke();
            };

            // ProgramablePosition.Type1_1 + i uses enum arithmetic, so the keys are the enum
            // values Type1_1 through Type1_1 + 3. Each slot starts as a property holding a null
            // PlaceState. These loops must precede the subscriptions below, which read the
            // dictionaries.
            for (int i = 0; i < 4; i++)
            {
                var key = ProgramablePosition.Type1_1 + i;
                Type1PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }
            for (int i = 0; i < 4; i++)
            {
                var key = ProgramablePosition.Type2_1 + i;
                Type2PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }
            for (int i = 0; i < 3; i++)
            {
                var key = ProgramablePosition.Type3_1 + i;
                Type3PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }
            for (int i = 0; i < 3; i++)
            {
                var key = ProgramablePosition.Type4_1 + i;
                Type4PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }
            for (int i = 0; i < 3; i++)
            {
                var key = ProgramablePosition.Type5_1 + i;
                Type5PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }
            for (int i = 0; i < 3; i++)
            {
                var key = ProgramablePosition.Type6_1 + i;
                Type6PlaceStates.Add(key, new MvvmCommon.ReactiveProperty<PlaceState>(null, MvvmCommon.DispatchType.CalledThread));
            }

            // Where is used for its side effect: each Assign value is spread into the slots and
            // then passed on unchanged, because the predicate returns true.
            Assign
                = MvvmCommon.ReactivePropertyHelper.ToReactiveProperty(
                    MvvmCommon.ObservableHelper.Where(model.Assign, v =>
                    {
                        Master master = model.Master.Value;

                        // These are the next free slot per type. Records are placed in the order
                        // they appear in AssignRecords, and a counter advances only after a
                        // successful placement.
                        ProgramablePosition key1 = ProgramablePosition.Type1_1;
                        ProgramablePosition key2 = ProgramablePosition.Type2_1;
                        ProgramablePosition key3 = ProgramablePosition.Type3_1;
                        ProgramablePosition key4 = ProgramablePosition.Type4_1;
                        ProgramablePosition key5 = ProgramablePosition.Type5_1;
                        ProgramablePosition key6 = ProgramablePosition.Type6_1;

                        bool hasType1 = false;
                        bool hasType2 = false;
                        bool hasType3 = false;
                        bool hasType4 = false;
                        bool hasType5 = false;
                        bool hasType6 = false;

                        // A null Assign value is treated as an empty list, which sets all six
                        // TypeN flags to false.
                        foreach (var ar in v?.AssignRecords ?? new List<AssignRecord>())
                        {
                            // A record is skipped without consuming a slot when its PlaceId is not
                            // below master.Place.Size or when no master place record has its
                            // PlaceId.
                            if (ar.PlaceId >= master.Place.Size)
                            {
                                continue;
                            }

                            var pr = master.Place.PlaceRecords.FirstOrDefault(mpr => mpr.PlaceId == ar.PlaceId);
                            if (pr == null)
                            {
                                continue;
                            }

                            // The current lock cause comes from the master place record. The lock
                            // configurations cover every lock record that names this place, each
                            // with the action it forces, or ActionId.Max when that entry gives
                            // none.
                            PlaceActionLockCause lockState = pr.ActionLock;

                            // The query is deferred and captures this iteration's pr, so it yields
                            // this place's configurations whenever it is enumerated.
                            var lockConfigs = master.Lock.LockRecords
                                .Where(lr => lr.LockPlaceRecords.FirstOrDefault(lpr => lpr.PlaceId == pr.PlaceId) != null)
                                .Select(lr => {
                                    var lc = new PlaceState.LockConfig();
                                    lc.LockCause = lr.LockCause;
                                    lc.LockedActionID = lr.LockPlaceRecords.FirstOrDefault(lpr => lpr.PlaceId == pr.PlaceId)?.LockedActionID
                                        ?? ActionId.Max;
                                    return lc;
                                });

                            // A type with more records than slots runs past its last key. The
                            // dictionary indexer then throws KeyNotFoundException, which is
                            // caught, and the record is dropped. Example: five Type1 records fill
                            // Type1_1 to Type1_4, and the fifth looks up Type1_1 + 4, which is not
                            // a key.
                            try
                            {
                                switch (pr.Type)
                                {
                                    case PlaceType.Type1:
                                        Type1PlaceStates[key1].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key1++;
                                        hasType1 = true;
                                        break;

                                    case PlaceType.Type2:
                                        Type2PlaceStates[key2].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key2++;
                                        hasType2 = true;
                                        break;

                                    case PlaceType.Type3:
                                        Type3PlaceStates[key3].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key3++;
                                        hasType3 = true;
                                        break;

                                    case PlaceType.Type4:
                                        Type4PlaceStates[key4].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key4++;
                                        hasType4 = true;
                                        break;

                                    case PlaceType.Type5:
                                        Type5PlaceStates[key5].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key5++;
                                        hasType5 = true;
                                        break;

                                    case PlaceType.Type6:
                                        Type6PlaceStates[key6].Value = new PlaceState(ar, lockState, lockConfigs);
                                        key6++;
                                        hasType6 = true;
                                        break;
                                    // Place types outside the six cases are ignored without
                                    // touching any slot.
                                    default:
                                        break;
                                }
                            }
                            catch (KeyNotFoundException)
                            {
                                continue;
                            }
                        }

                        // The visibility flags are set after the loop, from whether any record of
                        // each type was placed.
                        Type1.Value = hasType1;
                        Type2.Value = hasType2;
                        Type3.Value = hasType3;
                        Type4.Value = hasType4;
                        Type5.Value = hasType5;
                        Type6.Value = hasType6;
                        // AlignActionId receives master.Order after all slots have been filled.
                        AlignActionId?.Invoke(master.Order);

                        // Takes the fresh PlaceState of the edited position from the last
                        // dictionary that has it, so the editing fields follow reloaded data. When
                        // the position is Non or not a key, state stays null and
                        // UpdateEditingValues resets the fields.
                        PlaceState? state = null;
                        state = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type1PlaceStates[EditingKeyPosition.Value].Value : state;
                        state = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type2PlaceStates[EditingKeyPosition.Value].Value : state;
                        state = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type3PlaceStates[EditingKeyPosition.Value].Value : state;
                        state = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type4PlaceStates[EditingKeyPosition.Value].Value : state;
                        state = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type5PlaceStates[EditingKeyPosition.Value].Value : state;
                        state = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                            ? Type6PlaceStates[EditingKeyPosition.Value].Value : state;

                        UpdateEditingValues(state);

                        return true;
                    })
                );

            // Each call reads the dictionary at this moment, so it must run after the slot
            // dictionaries are filled. A position missing at this point would get a display record
            // that never updates.
            Type1Config[0] = subscribeTypePlaceStateAssigned(Type1PlaceStates, ProgramablePosition.Type1_1);
            Type1Config[1] = subscribeTypePlaceStateAssigned(Type1PlaceStates, ProgramablePosition.Type1_2);
            Type1Config[2] = subscribeTypePlaceStateAssigned(Type1PlaceStates, ProgramablePosition.Type1_3);
            Type1Config[3] = subscribeTypePlaceStateAssigned(Type1PlaceStates, ProgramablePosition.Type1_4);
            Type2Config[0] = subscribeTypePlaceStateAssigned(Type2PlaceStates, ProgramablePosition.Type2_1);
            Type2Config[1] = subscribeTypePlaceStateAssigned(Type2PlaceStates, ProgramablePosition.Type2_2);
            Type2Config[2] = subscribeTypePlaceStateAssigned(Type2PlaceStates, ProgramablePosition.Type2_3);
            Type2Config[3] = subscribeTypePlaceStateAssigned(Type2PlaceStates, ProgramablePosition.Type2_4);
            Type3Config[0] = subscribeTypePlaceStateAssigned(Type3PlaceStates, ProgramablePosition.Type3_1);
            Type3Config[1] = subscribeTypePlaceStateAssigned(Type3PlaceStates, ProgramablePosition.Type3_2);
            Type3Config[2] = subscribeTypePlaceStateAssigned(Type3PlaceStates, ProgramablePosition.Type3_3);
            Type4Config[0] = subscribeTypePlaceStateAssigned(Type4PlaceStates, ProgramablePosition.Type4_1);
            Type4Config[1] = subscribeTypePlaceStateAssigned(Type4PlaceStates, ProgramablePosition.Type4_2);
            Type4Config[2] = subscribeTypePlaceStateAssigned(Type4PlaceStates, ProgramablePosition.Type4_3);
            Type5Config[0] = subscribeTypePlaceStateAssigned(Type5PlaceStates, ProgramablePosition.Type5_1);
            Type5Config[1] = subscribeTypePlaceStateAssigned(Type5PlaceStates, ProgramablePosition.Type5_2);
            Type5Config[2] = subscribeTypePlaceStateAssigned(Type5PlaceStates, ProgramablePosition.Type5_3);
            Type6Config[0] = subscribeTypePlaceStateAssigned(Type6PlaceStates, ProgramablePosition.Type6_1);
            Type6Config[1] = subscribeTypePlaceStateAssigned(Type6PlaceStates, ProgramablePosition.Type6_2);
            Type6Config[2] = subscribeTypePlaceStateAssigned(Type6PlaceStates, ProgramablePosition.Type6_3);

            // Returns to the initial state: no edited position, both dialogs closed, and the
            // submenu hidden through ShowSubMenu(Non).
            InitializeUIState_Command = new MvvmCommon.ReactiveCommand(() =>
            {
                EditingKeyPosition.Value = ProgramablePosition.Non;
                IsEditProgramDialogShowing.Value = false;
                IsEditCameraDialogShowing.Value = false;
                ShowSubMenu?.Invoke(ProgramablePosition.Non);
            });
            // Selecting a key closes both dialogs, shows its submenu and loads its values into the
            // editing fields. The title puts the enum name of v directly before "key"; for
            // example, Type2_1 gives "Select actions for the Type2_1key."
            KeyButton_Command = new MvvmCommon.ReactiveCommand<ProgramablePosition>((v) =>
            {
                if (v == EditingKeyPosition.Value)
                {
                    // エディット中のキーが選択されていれば
                    // サブメニューウィンドウをクローズしたいので強制的に非表示にする
                    // 反応性を高めるためModelに送信する前にValueを変更しておく
                    v = ProgramablePosition.Non;
                }
                IsEditProgramDialogShowing.Value = false;
                IsEditCameraDialogShowing.Value = false;
                ShowSubMenu?.Invoke(v);
                SubMenuTitle.Value = $"Select actions for the {v}key.";
                EditingKeyPosition.Value = v;

                // The ?? chain takes the first dictionary that has v. A position found in none of
                // them, such as Non, leaves the property null, and UpdateEditingValues then resets
                // the editing fields.
                MvvmCommon.ReactiveProperty<PlaceState>? editingPlaceState
                    = Type1PlaceStates.ContainsKey(v) ? Type1PlaceStates[v] : null;
                    editingPlaceState = editingPlaceState ?? (Type2PlaceStates.ContainsKey(v) ? Type2PlaceStates[v] : null);
                    editingPlaceState = editingPlaceState ?? (Type3PlaceStates.ContainsKey(v) ? Type3PlaceStates[v] : null);
                    editingPlaceState = editingPlaceState ?? (Type4PlaceStates.ContainsKey(v) ? Type4PlaceStates[v] : null);
                    editingPlaceState = editingPlaceState ?? (Type5PlaceStates.ContainsKey(v) ? Type5PlaceStates[v] : null);
                    editingPlaceState = editingPlaceState ?? (Type6PlaceStates.ContainsKey(v) ? Type6PlaceStates[v] : null);

                UpdateEditingValues(editingPlaceState?.Value);
            });
            // Writes the newly selected action for the edited place, then reloads. IsConfigurating
            // stays true for the whole write, which keeps IsReady false. Failures only reach debug
            // output, and the flag is cleared and focus restored either way.
            SetSelectedActionIdCommand = new MvvmCommon.ReactiveCommand<ActionId>(async (v) =>
            {
                CacheFocusedElement?.Invoke();
                IsConfigurating.Value = true;

                try
                {
                // The lookup takes the last dictionary containing EditingKeyPosition. If none
                // contains it, assign stays null, and if the slot still holds a null PlaceState,
                // reading AssignRecord throws. In both cases an exception reaches the catch and
                // the model is not called.
                AssignRecord assign = null;
                assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;

                uint editingPlaceId = assign.PlaceId;

                await model.SetActionIdAsync(editingPlaceId, v);

                await LoadConfig();
                }
                catch (Exception e)
                {
                    DebugPrint("Exception:SetSelectedActionIdCommand: " + e.Message);
                }

                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // Sets EditingDisplayOrientation before the write so the view reflects the choice at
            // once, and restores previousOrientation if the write throws. The orientation string
            // is sent as the arguments of the RotateDisplay record, with the current editing path
            // and directory. No reload follows a successful write.
            SetDisplayOrientationCommand = new MvvmCommon.ReactiveCommand<DisplayOrientation>(async (v) =>
            {
                CacheFocusedElement?.Invoke();
                IsConfigurating.Value = true;
                var previousOrientation = EditingDisplayOrientation.Value;
                EditingDisplayOrientation.Value = v;
                string rotateStr = Ui0061ViewModel_RotateDisplay.ConvertDisplayOrientationToString(v);
                try
                {
                    AssignRecord assign = null;
                    assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;

                    uint editingPlaceId = assign.PlaceId;
                    await model.SetActionRecordAsync(editingPlaceId, ActionId.RotateDisplay,
                        EditingProgramPath.Value, rotateStr,
                        EditingProgramWorkingDirectory.Value
                    );
                }
                catch (Exception e)
                {
                    DebugPrint("Exception:SetDisplayOrientationCommand: " + e.Message);
                    EditingDisplayOrientation.Value = previousOrientation;
                }
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // IsEditProgramDialogShowing goes true first. The advanced option is then recomputed
            // from the editing values and passed to InitEditProgramDialog before focus moves into
            // the dialog.
            ShowEditProgramDialog_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                CacheFocusedElement?.Invoke();
                IsEditProgramDialogShowing.Value = true;
                await System.Threading.Tasks.Task.Delay(10);    // 数値 - 無くすと初回時に描画されない

                bool isUsingOption = !string.IsNullOrEmpty(EditingProgramArguments.Value)
                    || !string.IsNullOrEmpty(EditingProgramWorkingDirectory.Value);
                EditingProgramAdvancedOption.Value = isUsingOption;

                InitEditProgramDialog?.Invoke(isUsingOption);
                FocusEditProgramDialog?.Invoke();
            });
            // Same sequence as the program dialog, using the camera dialog's flag and its own init
            // and focus callbacks.
            ShowEditCameraDialog_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                CacheFocusedElement?.Invoke();
                IsEditCameraDialogShowing.Value = true;
                await System.Threading.Tasks.Task.Delay(10);    // 数値 - 無くすと初回時に描画されない

                bool isUsingOption = !string.IsNullOrEmpty(EditingProgramArguments.Value)
                    || !string.IsNullOrEmpty(EditingProgramWorkingDirectory.Value);
                EditingProgramAdvancedOption.Value = isUsingOption;

                InitEditCameraDialog?.Invoke(isUsingOption);
                FocusEditCameraDialog?.Invoke();
            });
            // Starts in the current program's folder when it exists, otherwise in the user's
            // personal folder. Example: an empty path gives a null dirName, and a bare tool.exe
            // gives an empty directory name that Directory.Exists rejects, so both open in the
            // personal folder.
            EditProgramDialog_ReferenceButton_Command = new MvvmCommon.ReactiveCommand(() =>
            {
                var path = EditingProgramPath?.Value;
                string dirName;
                if (string.IsNullOrWhiteSpace(path)) { dirName = null; }
                else { dirName = System.IO.Path.GetDirectoryName(path); }
                string initialDirectory = (dirName != null && System.IO.Directory.Exists(dirName))
                    ? dirName : System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // FilterIndex is one-based, so the .exe filter is preselected. With
                // DereferenceLinks false, choosing a shortcut file returns the shortcut's own path
                // rather than its target.
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    FilterIndex = 1,
                    Filter = "Exe Files (.exe)|*.exe|All Files (*.*)|*.*",
                    CheckFileExists = true,
                    DereferenceLinks = false,
                    InitialDirectory = initialDirectory,
                    Multiselect = false
                };
                var result = dialog.ShowDialog();

                // ShowDialog returns a nullable bool. Only true updates the path and name, so
                // cancelling keeps the previous values.
                if (result == true)
                {
                    EditingProgramPath.Value = dialog.FileName;
                    EditingProgramName.Value = Path.GetFileName(dialog.FileName);
                }
            });
            // isUsingOption comes from the view. When it is false, arguments and working directory
            // are emptied before the write, so the stored record carries empty strings. Errors are
            // shown in a message box, and the config is reloaded afterwards whether or not the
            // write succeeded, before the dialog closes.
            EditProgramDialog_OKButton_Command = new MvvmCommon.ReactiveCommand<bool>(async (isUsingOption) =>
            {
                IsConfigurating.Value = true;
                try
                {
                    AssignRecord assign = null;
                    assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    // With no record for the edited position, the dialog closes without writing or
                    // reloading.
                    if (assign == null) { IsEditProgramDialogShowing.Value = false; IsConfigurating.Value = false; SetFocusToCachedElement?.Invoke(); return; }
                    uint editingPlaceId = assign.PlaceId;

                    if (!isUsingOption)
                    {
                        EditingProgramArguments.Value = "";
                        EditingProgramWorkingDirectory.Value = "";
                        EditingProgramAdvancedOption.Value = false;
                    }

                    await model.SetActionRecordAsync(editingPlaceId, EditingSelectedActionId.Value, EditingProgramPath.Value,
                        EditingProgramArguments.Value, EditingProgramWorkingDirectory.Value);
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
                await LoadConfig();
                IsEditProgramDialogShowing.Value = false;
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // Writes nothing: it reloads the config with IsConfigurating raised, then closes the
            // dialog and restores focus.
            EditProgramDialog_CancelButton_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                IsConfigurating.Value = true;
                await LoadConfig();
                IsEditProgramDialogShowing.Value = false;
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // Same flow as EditProgramDialog_OKButton_Command, sending the selected action and
            // program fields in the same way; only the dialog flag differs.
            EditCameraDialog_OKButton_Command = new MvvmCommon.ReactiveCommand<bool>(async (isUsingOption) =>
            {
                IsConfigurating.Value = true;
                try
                {
                    AssignRecord assign = null;
                    assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    if (assign == null) { IsEditCameraDialogShowing.Value = false; IsConfigurating.Value = false; SetFocusToCachedElement?.Invoke(); return; }
                    uint editingPlaceId = assign.PlaceId;

                    if (!isUsingOption)
                    {
                        EditingProgramArguments.Value = "";
                        EditingProgramWorkingDirectory.Value = "";
                        EditingProgramAdvancedOption.Value = false;
                    }

                    await model.SetActionRecordAsync(editingPlaceId, EditingSelectedActionId.Value, EditingProgramPath.Value,
                        EditingProgramArguments.Value, EditingProgramWorkingDirectory.Value);
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
                await LoadConfig();
                IsEditCameraDialogShowing.Value = false;
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            EditCameraDialog_CancelButton_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                IsConfigurating.Value = true;
                await LoadConfig();
                IsEditCameraDialogShowing.Value = false;
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // Asks the model to restore defaults, then reloads. Unlike the other write commands,
            // it neither caches nor restores focus.
            RestoreDefault_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                IsConfigurating.Value = true;
                await model.SetDefaultAsync();
                await LoadConfig();
                IsConfigurating.Value = false;
            });
            // A plain reload, with IsConfigurating raised for its duration.
            ReloadConfig_Command = new MvvmCommon.ReactiveCommand(async () =>
            {
                IsConfigurating.Value = true;
                await LoadConfig();
                IsConfigurating.Value = false;
            });
            #endregion
            #region 2023/10/24 ショートカットキー対応
            ShortcutKeyStatus = new Ui0061ViewModel_ShortcutKeyStatus();
            // Stores the current shortcut state after a checkbox change, through the static Model.
            // On failure the config is reloaded; on success no reload follows.
            ChkBoxCommand = new MvvmCommon.ReactiveCommand(async () =>
            {
                CacheFocusedElement?.Invoke();
                IsConfigurating.Value = true;
                try
                {
                    AssignRecord assign = null;
                    assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    uint editingPlaceId = assign.PlaceId;
                    await Model.SetActionRecordAsync(editingPlaceId, ActionId.KeystrokeShortcuts,
                        EditingProgramPath.Value, ShortcutKeyStatus.GetEmulatedKeyString(), EditingProgramWorkingDirectory.Value);
                }
                catch (Exception e)
                {
                    DebugPrint("Exception:ChkBoxCommand: " + e.Message);
                    await LoadConfig();
                }
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            // Clears the emulated key text and stores the result. The clear happens after the
            // record lookup, so a failed lookup leaves the text as it was and triggers a reload
            // instead.
            EmulatedKeyClearCommand = new MvvmCommon.ReactiveCommand(async () =>
             {
                 CacheFocusedElement?.Invoke();
                 IsConfigurating.Value = true;
                 try
                 {
                     AssignRecord assign = null;
                     assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                         ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                     uint editingPlaceId = assign.PlaceId;
                     ShortcutKeyStatus.ClearEmulatedText();
                     await Model.SetActionRecordAsync(editingPlaceId, ActionId.KeystrokeShortcuts,
                         EditingProgramPath.Value, ShortcutKeyStatus.GetEmulatedKeyString(), EditingProgramWorkingDirectory.Value);
                 }
                 catch (Exception e)
                 {
                     DebugPrint("Exception:EmulatedKeyClearCommand: " + e.Message);
                     await LoadConfig();
                 }
                 IsConfigurating.Value = false;
                 SetFocusToCachedElement?.Invoke();
             });
            // Applies the chosen keystroke option to ShortcutKeyStatus and stores the resulting
            // string. Like the other shortcut commands, it reloads only on failure.
            SetKeyStrokeOptionCommand = new MvvmCommon.ReactiveCommand<KeystrokeOption>(async (v) =>
            {
                CacheFocusedElement?.Invoke();
                IsConfigurating.Value = true;
                try
                {
                    AssignRecord assign = null;
                    assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                        ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                    uint editingPlaceId = assign.PlaceId;
                    ShortcutKeyStatus.SetKeystrokeOption(v);
                    await Model.SetActionRecordAsync(editingPlaceId, ActionId.KeystrokeShortcuts,
                        EditingProgramPath.Value, ShortcutKeyStatus.GetEmulatedKeyString(), EditingProgramWorkingDirectory.Value);
                }
                catch (Exception e)
                {
                    DebugPrint("Exception:SetKeyStrokeOptionCommand: " + e.Message);
                    await LoadConfig();
                }
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
            });
            #endregion
        }
        #region 2023/10/24 ショートカットキー対応
        /// <summary>
        /// Records a pressed key as the emulated key of the edited place. It returns false when
        /// ConvertKeyCode gives null or empty for the key, in which case nothing is written, or
        /// when the lookup or write throws. It returns true after a successful write, and
        /// IsConfigurating is cleared on every path.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SetKeyStrokeAsync(Key key)
        {
            CacheFocusedElement?.Invoke();

            IsConfigurating.Value = true;
            try
            {
                AssignRecord assign = null;
                assign = Type1PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type1PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type2PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type2PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type3PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type3PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type4PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type4PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type5PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type5PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                assign = Type6PlaceStates.ContainsKey(EditingKeyPosition.Value)
                    ? Type6PlaceStates[EditingKeyPosition.Value].Value.AssignRecord : assign;
                uint editingPlaceId = assign.PlaceId;
                // The name is checked before SetEmulatedKey, so a key that cannot be converted
                // leaves ShortcutKeyStatus unchanged.
                string keyName = ShortcutKeyStatus.ConvertKeyCode(key);
                if (string.IsNullOrEmpty(keyName))
                {
                    IsConfigurating.Value = false;
                    return false;
                }
                ShortcutKeyStatus.SetEmulatedKey(keyName);
                await Model.SetActionRecordAsync(editingPlaceId, ActionId.KeystrokeShortcuts,
                    EditingProgramPath.Value, ShortcutKeyStatus.GetEmulatedKeyString(), EditingProgramWorkingDirectory.Value);
            }
            catch (Exception e)
            {
                DebugPrint("Exception:SetKeyStrokeAsync: " + e.Message);
                IsConfigurating.Value = false;
                SetFocusToCachedElement?.Invoke();
                return false;
            }
            IsConfigurating.Value = false;
            SetFocusToCachedElement?.Invoke();
            return true;
        }
        #endregion

        /// <summary>
        /// Refreshes ShortcutKeyStatus from the KeystrokeShortcuts record of assignRecord when
        /// actionId is KeystrokeShortcuts. A null record or any other action does nothing.
        /// </summary>
        private void CheckArguments(ActionId actionId, AssignRecord assignRecord)
        {
            if (assignRecord == null)
            {
                return;
            }
            #region 2023/10/24 ショートカットキー対応
            if (actionId == ActionId.KeystrokeShortcuts)
            {
                var actionRecordKeystrokeShortcuts = assignRecord.ActionRecords.Find(x => x.ActionId == ActionId.KeystrokeShortcuts);
                ShortcutKeyStatus.UpdatePropertyValues(actionRecordKeystrokeShortcuts.Arguments);
            }
            #endregion
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method, argument evaluation included, from
        /// builds compiled without the DEBUG symbol, so in those builds IsDebug stays false.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void SetDebug()
        {
            IsDebug.Value = true;
        }
        /// <summary>
        /// Same attribute, so the catch blocks' message concatenation and the debug output happen
        /// only in DEBUG builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugPrint(string text)
        {
            System.Diagnostics.Debug.WriteLine(text);
        }

        /// <summary>
        /// Maps an action to its localized label from the resources. Null and any unlisted value,
        /// such as the ActionId.Max fallback, give string.Empty. ProgrammableButtonsKeys uses the
        /// UI0061_ItemName resource rather than a radio button label.
        /// </summary>
        internal static string ConvertActionIdToString(ActionId? actionId)
        {
            switch (actionId)
            {
                case ActionId.NoAction:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_000NoAction;

                case ActionId.ExecuteProgram:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_001ExecuteProgram;

                case ActionId.DisplayOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_002DisplayOff;

                case ActionId.EditDayNightMode:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_003EditDayNightMode;

                case ActionId.EditBacklitKeyboardColor:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_004EditBacklitKeyboardColor;

                case ActionId.ExecuteCamera:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_005ExecuteCamera;

                case ActionId.ExecutePCSettings:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_006ExecutePCSettings;

                case ActionId.ReadBarcode:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_007ReadBarcode;

                case ActionId.ConcealedMode:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_008ConcealedMode;

                case ActionId.AirplaneMode:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_009AirplaneMode;

                case ActionId.TouchscreenOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_010TouchscreenOnOff;

                case ActionId.CtrlAltDel:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_011CtrlAltDel;

                case ActionId.BluetoothOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_012BluetoothOnOff;

                case ActionId.WirelessLANOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_013WirelessLANOnOff;

                case ActionId.WirelessWANOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_014WirelessWANOnOff;

                case ActionId.MicrophoneOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_015MicrophoneOnOff;

                case ActionId.KeyboardOnScreenOnOff:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_016KeyboardOnScreenOnOff;

                case ActionId.KeystrokeShortcuts:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_017KeystrokeShortcuts;

                case ActionId.ProjectScreen:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_018ProjectScreen;

                case ActionId.RotateDisplay:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_019RotateDisplay;

                case ActionId.TouchscreenMode:
                    return Dashboard.Properties.Resources.UI0061_RadioButton_020TouchscreenMode;

                case ActionId.ProgrammableButtonsKeys:
                    return Dashboard.Properties.Resources.UI0061_ItemName;

                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
