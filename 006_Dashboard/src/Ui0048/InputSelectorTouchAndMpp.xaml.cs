/*
 * Lets the user choose between pen only, touch and pen, and touch only, with one
 * ModeSelectorControl child per mode laid out in grid rows. A ModelId change picks a text table by
 * prefix regex. It writes each mode's title, detail, Narrator text and up to two confirmation
 * texts into the matching child. When a child raises Selected, OnModeCtrol_Changed reports its
 * Mode through ModeChangedEvent. ShowConfirmMessage shows the stored confirmations one after
 * another on the UI thread and answers Yes only if every shown dialog got Yes.
 */
using Ui0048.ModeSelector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Ui0048
{
    /// <summary>
    /// Bit flags: Touch is 1, Mpp is 2, and TouchMpp is 1 | 2 = 3. These are the children's Mode
    /// values in the XAML and the keys of the text dictionaries; None has no child and no entry.
    /// </summary>
    public static class InputSelectorTouchAndMpp_Modes
    {
        public static UInt32 None = 0;                                          // なし
        public static UInt32 Touch = 1;                                         // タッチ
        public static UInt32 Mpp = 2;                                           // デジタイザー
        public static UInt32 TouchMpp = Touch | Mpp;                            // タッチ＋デジタイザー
    }

    /// <summary>
    /// Same bit layout as InputSelectorTouchAndMpp_Modes, with TouchMpp = 3 meaning both bits set.
    /// </summary>
    public static class InputSelectorTouchAndMpp_ModeSupportBit
    {
        public static UInt32 None = 0;                                          // なし
        public static UInt32 Touch = 1;                                         // タッチ
        public static UInt32 Mpp = 2;                                           // デジタイザー
        public static UInt32 TouchMpp = Touch | Mpp;                            // タッチ＋デジタイザー
    }

    /// <summary>
    /// InputSelectorTouchAndMpp.xaml の相互作用ロジック
    /// </summary>
    public partial class InputSelectorTouchAndMpp : UserControl
    {
        // メッセージの情報を保持するクラス
        class CMessageInfo
        {
            // メッセージ
            public class CMessages
            {
                /// <summary>
                /// A null confirm or confirm2nd means that dialog is not shown; SetMessage copies
                /// nulls through unchanged.
                /// </summary>
                public CMessages(string title, string detail, string confirm, string confirm2nd)
                {
                    this.title = title;
                    this.detail = detail;
                    this.confirm = confirm;
                    this.confirm2nd = confirm2nd;
                }
                public string title
                {
                    private set;
                    get;
                }
                public string detail
                {
                    private set;
                    get;
                }
                public string confirm
                {
                    private set;
                    get;
                }
                public string confirm2nd
                {
                    private set;
                    get;
                }
            }
            public CMessageInfo(string modelRegex, Dictionary<uint, CMessages> dic)
            {
                this.modelRegex = modelRegex;
                this.msgDic = dic;
            }

            // 対象機種指定用の正規表現
            public string modelRegex;
            // 入力モードとメッセージの辞書
            public Dictionary<uint, CMessages> msgDic
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Holds the children in TouchMpp, Touch, Mpp order, which differs from their row order in
        /// the XAML. ShowConfirmMessage walks this list and takes the first control with the
        /// requested Mode.
        /// </summary>
        private List<ModeSelectorControl> _modeControls;

        /// <summary>
        /// The callback runs only when ModelId changes from its default "ModelId", so the children
        /// get texts only once a different ID is set.
        /// </summary>
        public static readonly DependencyProperty ModelIdProperty =                                                         //依存プロパティの宣言
            DependencyProperty.Register(
                "ModelId",                                                                                                  //プロパティ名(string)
                typeof(string),                                                                                             //プロパティの型
                typeof(InputSelectorTouchAndMpp),
                new FrameworkPropertyMetadata("ModelId", new PropertyChangedCallback(OnModelIdChanged))                     //第3引数に「値の変更があったときに呼ぶcallback関数」を登録
                );
        /// <summary>
        /// SetMessage is static here, so each child field of the changed instance is passed in
        /// explicitly.
        /// </summary>
        private static void OnModelIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)                   //意味は呼び出し先のメモ参照
        {
            if (obj is InputSelectorTouchAndMpp ui)
            {
                CMessageInfo msgInfo = ui.GetMessageInfo();
                if (msgInfo == null)
                {
                    return;
                }
                SetMessage(ref ui.ModeSelectorTouchMpp, msgInfo);
                SetMessage(ref ui.ModeSelectorTouch, msgInfo);
                SetMessage(ref ui.ModeSelectorMpp, msgInfo);
            }
        }
        public string ModelId
        {
            get { return (string)GetValue(ModelIdProperty); }
            set { SetValue(ModelIdProperty, value); }
        }


        public InputSelectorTouchAndMpp()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the named children are null until the XAML is
            // loaded.
            _modeControls = new List<ModeSelectorControl> { ModeSelectorTouchMpp, ModeSelectorTouch, ModeSelectorMpp };
            // Every child shares one handler, which reads the chosen mode from the sender.
            _modeControls.ForEach(v => v.Selected += OnModeCtrol_Changed);
        }


        /**
         *  @brief 機種に応じたメッセージを返します
         *  @retval メッセージ情報
         */
        private CMessageInfo GetMessageInfo()
        {
            // Each call rebuilds the tables and reads the resource strings anew. The model entries
            // carry null confirms, while the fallback gives Mpp and Touch a confirmation, so only
            // an unmatched model asks before switching to those modes. FirstOrDefault takes the
            // first entry whose regex matches ModelId, or else the fallback. For example, "CFQR1"
            // matches "^CFQR" and gets the CFQR touch detail with no dialog, while "CF33" matches
            // neither and gets the touch confirmation. ModelId must not be null, since
            // Regex.IsMatch throws on a null input.
            var messages = new[] {
                new CMessageInfo(
                    "^CFSR",
                    new Dictionary<uint, CMessageInfo.CMessages>
                    {
                        { InputSelectorTouchAndMpp_Modes.Mpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenMode, Dashboard.Properties.Resources.UI0048_ActivePenModeDetile_CFSR, null, null) },
                        { InputSelectorTouchAndMpp_Modes.TouchMpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenTouchMode, Dashboard.Properties.Resources.UI0048_ActivePenTouchModeDetile, null, null) },
                        { InputSelectorTouchAndMpp_Modes.Touch, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode, Dashboard.Properties.Resources.UI0048_TouchModeDetile_CFSR, null, null) }
                    }),
                new CMessageInfo(
                    "^CFQR",
                    new Dictionary<uint, CMessageInfo.CMessages>
                    {
                        { InputSelectorTouchAndMpp_Modes.Mpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenMode, Dashboard.Properties.Resources.UI0048_ActivePenModeDetile_CFQR, null, null) },
                        { InputSelectorTouchAndMpp_Modes.TouchMpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenTouchMode, Dashboard.Properties.Resources.UI0048_ActivePenTouchModeDetile, null, null) },
                        { InputSelectorTouchAndMpp_Modes.Touch, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode, Dashboard.Properties.Resources.UI0048_TouchModeDetile_CFQR, null, null) }
                    }),
            };

            // deafult用
            var defaultInfo = new CMessageInfo(
                "",
                new Dictionary<uint, CMessageInfo.CMessages>
                {
                    { InputSelectorTouchAndMpp_Modes.Mpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenMode, Dashboard.Properties.Resources.UI0048_ActivePenModeDetile_CFSR, Dashboard.Properties.Resources.UI0048_ActivePenModeConfirm_CFSR, null) },
                    { InputSelectorTouchAndMpp_Modes.TouchMpp, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenTouchMode, Dashboard.Properties.Resources.UI0048_ActivePenTouchModeDetile, null, null) },
                    { InputSelectorTouchAndMpp_Modes.Touch, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode, Dashboard.Properties.Resources.UI0048_TouchModeDetile_CFSR, Dashboard.Properties.Resources.UI0048_TouchModeConfirm_CFSR, null) }
                });

            // 該当機種のメッセージ情報を返す
            return messages.FirstOrDefault(v => Regex.IsMatch(ModelId, v.modelRegex)) ?? defaultInfo;
        }


        /**
         *  @brief 確認メッセージ表示
         *  @param mode 確認メッセージを表示するモードセレクターのモード
         *  @return MessageBoxResult.Yes、MessageBoxResult.No
         */
        public MessageBoxResult ShowConfirmMessage(uint mode)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread and blocks the
            // caller until the dialogs close.
            return Dispatcher.Invoke(new Func<MessageBoxResult>(() =>{
                // Gives the first child with that Mode, or null for a mode without a child, such
                // as None.
                var obj = _modeControls.FirstOrDefault(v => v.Mode == mode);
                // With no child or no first confirmation text the answer is Yes and no dialog
                // appears, even if a second text is set.
                if (obj?.ConfirmMsg == null)
                {
                    return MessageBoxResult.Yes;
                }
                // The first dialog defaults to No (Button2); any answer other than Yes returns No
                // without showing the second dialog.
                if (System.Windows.Forms.MessageBox.Show(obj?.ConfirmMsg ?? "",
                    Dashboard.Properties.Resources.UI0048_ItemName,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.None,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    // With only the first text set, one Yes is enough; every confirm2nd in the
                    // GetMessageInfo tables is null, so with those tables this returns Yes here.
                    if (obj?.ConfirmMsg2nd == null)
                    {
                        return MessageBoxResult.Yes;
                    }
                    // Second dialog: both answers must be Yes for the result to be Yes.
                    if (System.Windows.Forms.MessageBox.Show(obj?.ConfirmMsg2nd ?? "",
                        Dashboard.Properties.Resources.UI0048_ItemName,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.None,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return MessageBoxResult.No;
                    }
                    return MessageBoxResult.Yes;
                }
                return MessageBoxResult.No;
            }));
        }

        /**
         *  @brief モード変更時の処理
         */
        public event ModeChangedEventHandler ModeChangedEvent;
        public delegate void ModeChangedEventHandler(uint mode);


        /// <summary>
        /// The null-conditional invoke lets selection work with no subscribers attached; only the
        /// chosen Mode value is passed on.
        /// </summary>
        void OnModeCtrol_Changed(Object sender, EventArgs e) {
            if(sender is ModeSelectorControl obj)
            {
                ModeChangedEvent?.Invoke(obj.Mode);
            }
        }

        /// <summary>
        /// Every value is assigned even when null, so a ModelId change to a matched model clears
        /// confirmation texts that the fallback set earlier.
        /// </summary>
        private static void SetMessage(ref ModeSelectorControl modeCtrl, CMessageInfo msgInfo)
        {
            try
            {
                // A mode with no entry throws KeyNotFoundException here, before anything is
                // assigned, and the catch leaves the child unchanged; if a later setter throws,
                // the assignments already made stay.
                modeCtrl.Title = msgInfo.msgDic[modeCtrl.Mode].title;            // モードセレクター：説明
                modeCtrl.Detail = msgInfo.msgDic[modeCtrl.Mode].detail;            // モードセレクター：説明
                modeCtrl.ConfirmMsg = msgInfo.msgDic[modeCtrl.Mode].confirm;       // モードセレクター：確認メッセージ
                modeCtrl.ConfirmMsg2nd = msgInfo.msgDic[modeCtrl.Mode].confirm2nd;       // モードセレクター：確認メッセージ2つ目必要な場合
                // Narrator reads the title and detail joined by a space: title "A" and detail "B"
                // give "A B", and a null part concatenates as empty.
                modeCtrl.NarratorTitle = msgInfo.msgDic[modeCtrl.Mode].title + " " + msgInfo.msgDic[modeCtrl.Mode].detail; // ナレーター
            }
            catch
            {
                // モードが合致するメッセージがなかったら何もしない
            }
        }

    }

}
