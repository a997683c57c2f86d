/*
 * Lets the user choose the screen input mode: touch and pen together, touch only, or pen only,
 * with one ModeSelectorControl child each and an icon glyph beside them. A ModelId change runs
 * OnModelIdChanged. It matches the ID against prefix regexes to pick per-mode detail and
 * confirmation texts, and writes them into the children. When a child raises Selected,
 * OnModeChange reports its Mode through ModeChangedEvent and swaps the icon to that mode's glyph.
 * ShowConfirmMessage shows the chosen child's confirmation text in a Yes/No dialog on the UI
 * thread, and returns Yes at once when the child has none.
 */
using Ui0048.ModeSelector;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace Ui0048
{
    /// <summary>
    /// Bit flags: Touch is 1, Digitizer is 2, and TouchDigitizer is 1 | 2 = 3, so the combined mode
    /// has both bits set. These values are the children's Mode values in the XAML and the keys of
    /// the text and icon dictionaries, so all three must stay in step.
    /// </summary>
    public static class InputModes
    {
        public static UInt32 None = 0;                                          // なし
        public static UInt32 Touch = 1;                                         // タッチ
        public static UInt32 Digitizer = 2;                                     // デジタイザー
        public static UInt32 TouchDigitizer = Touch | Digitizer;                // タッチ＋デジタイザー
    }

    /// <summary>
    /// Same bit layout as InputModes, with TouchDigitizer = 3 meaning both bits set.
    /// </summary>
    public static class InputModeSupportBit
    {
        public static UInt32 None = 0;                                          // なし
        public static UInt32 Touch = 1;                                         // タッチ
        public static UInt32 Digitizer = 2;                                     // デジタイザー
        public static UInt32 TouchDigitizer = Touch | Digitizer;                // タッチ＋デジタイザー
    }

    /// <summary>
    /// InputModeControl.xaml の相互作用ロジック
    /// </summary>
    public partial class InputModeControl : UserControl
    {
        // メッセージの情報を保持するクラス
        class CMessageInfo
        {
            // メッセージ
            public class CMessages
            {
                public CMessages(string detail, string confirm)
                {
                    this.detail = detail;
                    this.confirm = confirm;
                }
                public string detail
                {
                    private set;
                    get;
                }
                /// <summary>
                /// An empty string means no confirmation text; SetMessage then leaves the child's
                /// ConfirmMsg as it was.
                /// </summary>
                public string confirm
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
        /// Holds the children in list order; GetModeObject, and through it ShowConfirmMessage,
        /// finds a mode's control by scanning this list.
        /// </summary>
        private List<ModeSelectorControl> _modeControls;

        /// <summary>
        /// The callback fires only on a change from the default "ModelId", so the texts stay unset
        /// until a different ID is assigned.
        /// </summary>
        public static readonly DependencyProperty ModelIdProperty =                                                         //依存プロパティの宣言
            DependencyProperty.Register(
                "ModelId",                                                                                                  //プロパティ名(string)
                typeof(string),                                                                                             //プロパティの型
                typeof(InputModeControl),
                new FrameworkPropertyMetadata("ModelId", new PropertyChangedCallback(OnModelIdChanged))                     //第3引数に「値の変更があったときに呼ぶcallback関数」を登録
                );
        /// <summary>
        /// Fills all three children from one table; a child left out of these calls keeps whatever
        /// texts it had.
        /// </summary>
        private static void OnModelIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)                   //意味は呼び出し先のメモ参照
        {
            if (obj is InputModeControl ui)
            {
                CMessageInfo msgInfo = ui.GetMessageInfo();
                if (msgInfo == null)
                {
                    return;
                }
                ui.SetMessage(ref ui.TouchDigitizerMode, msgInfo);
                ui.SetMessage(ref ui.TouchMode, msgInfo);
                ui.SetMessage(ref ui.DigitizerMode, msgInfo);
            }
        }

        public string ModelId
        {
            get { return (string)GetValue(ModelIdProperty); }
            set { SetValue(ModelIdProperty, value); }
        }

        /// <summary>
        /// Holds one glyph string per mode value, shown as the Text of FontImage. OnModeChange
        /// looks up the selected mode here, so a Mode value with no key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<uint, string> _iconImgageDic = new Dictionary<uint, string>
        {
            { InputModes.None, "\uE955" },
            { InputModes.Touch, "\uE958" },
            { InputModes.Digitizer, "\uE956" },
            { InputModes.TouchDigitizer, "\uE957" }
        };

        public InputModeControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named children exist only once the XAML
            // is loaded.
            _modeControls = new List<ModeSelectorControl> { TouchDigitizerMode, TouchMode, DigitizerMode };
            foreach (var item in _modeControls)
            {
                item.Selected += OnModeChange;
            }
            // Starts with the touch-and-pen glyph whichever child is selected; the icon follows
            // the selection only after a Selected event.
            ImgFile = _iconImgageDic[InputModes.TouchDigitizer];
        }


        /** 
         *  @brief モデルに対応するメッセージを返します
         *  @return メッセージ情報
         */
        private CMessageInfo GetMessageInfo()
        {
            // Rebuilt on every call, so the resource strings are read anew when ModelId changes.
            CMessageInfo[] messages = new CMessageInfo[] {
                new CMessageInfo(
                    "^CF33",
                    new Dictionary<uint, CMessageInfo.CMessages>
                    {
                        { InputModes.TouchDigitizer, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchDigitizerModeDetile, "") },
                        { InputModes.Touch, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchDetile, Dashboard.Properties.Resources.UI0048_TouchConfirm) },
                        { InputModes.Digitizer, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_DigitizerDetile, Dashboard.Properties.Resources.UI0048_DigitizerConfirm) }
                    })
            };

            // 該当機種のメッセージ情報を返す
            foreach (var msgInfo in messages)
                if (Regex.IsMatch(ModelId, msgInfo.modelRegex))
                {
                    // The first regex match wins: "CF33X" matches "^CF33", while any ID not
                    // starting with CF33 gets the shared table below. ModelId must not be null,
                    // since Regex.IsMatch throws on a null input.
                    return msgInfo;
                }
            
            // 該当機種がない場合は共通の文字を返す
            return new CMessageInfo(
                "",
                new Dictionary<uint, CMessageInfo.CMessages>
                {
                    { InputModes.TouchDigitizer, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchDigitizerModeDetile, "") },
                    { InputModes.Touch, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchDetile, Dashboard.Properties.Resources.UI0048_TouchConfirm) },
                    { InputModes.Digitizer, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_DigitizerDetile,  Dashboard.Properties.Resources.UI0048_DigitizerConfirm) }
                });
        }


        /**
         *  @brief 入力モードに対応するメッセージをセットする
         *  @param ctrl モードコントロール
         *  @param msgInfo メッセージ情報
         */
        private void SetMessage(ref ModeSelectorControl ctrl, CMessageInfo msgInfo)
        {
            // A mode with no entry throws at the first lookup, and the catch skips it, so nothing
            // is set for that child.
            try
            {
                // An empty detail leaves the child's existing detail and Narrator title in place
                // instead of blanking them.
                if (msgInfo.msgDic[ctrl.Mode].detail != "")
                {
                    ctrl.ButtonDetail = msgInfo.msgDic[ctrl.Mode].detail;            // 説明
                    ctrl.NarratorTitle = msgInfo.msgDic[ctrl.Mode].detail;            // Narrator Title
                }

                // TouchDigitizer has an empty confirm in both tables, so its ConfirmMsg is never
                // written here and keeps whatever the control holds; ShowConfirmMessage skips the
                // dialog only when that value is null.
                if (msgInfo.msgDic[ctrl.Mode].confirm != "")
                {
                    ctrl.ConfirmMsg = msgInfo.msgDic[ctrl.Mode].confirm;       // 確認メッセージ
                }
            }
            catch
            {
                // モードが合致するメッセージがなかったら何もしない
            }
        }


        /**
         *  @brief 入力モード取得
         *  @param mode モード
         *  @return 入力モードコントロールオブジェクト ※見つからない場合は null
         */
        public ModeSelectorControl GetModeObject(uint mode)
        {
            // Returns the first child whose Mode equals mode, or null when none does.
            foreach (var item in _modeControls)
            {
                if (mode == item.Mode)
                {
                    return item;
                }
            }
            return null;
        }


        /**
         *  @brief 確認メッセージ表示
         *  @param mode 確認メッセージを表示するモードセレクターのモード
         *  @return MessageBoxResult.Yes、MessageBoxResult.No
         */
        public MessageBoxResult ShowConfirmMessage(uint mode)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread and blocks the
            // caller until the dialog closes, so this can be called from a worker thread as well
            // as the UI thread.
            return Dispatcher.Invoke(new System.Func<MessageBoxResult>(() => {
                var obj = GetModeObject(mode);
                // An unknown mode (obj is null) and a child with no confirmation text both count
                // as Yes, so the caller goes ahead without a dialog.
                if (obj?.ConfirmMsg == null)
                {
                    return MessageBoxResult.Yes;
                }
                // A Windows Forms message box with Button2 as the default, so pressing Enter picks
                // No.
                var result = System.Windows.Forms.MessageBox.Show(obj.ConfirmMsg,
                    Dashboard.Properties.Resources.UI0048_ItemName,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.None,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2);
                // Maps the Windows Forms result to the WPF enum: only Yes gives Yes, and every
                // other result gives No.
                if (System.Windows.Forms.DialogResult.Yes != result)
                {
                    return MessageBoxResult.No;
                }
                return MessageBoxResult.Yes;
            }));
        }


        /**
         *  @brief モード変更時の処理
         *  @param sender イベントの発信元で ModeSelectorControl にキャスト可能であることが保証されます
         *  @param e イベント
         */
        private void OnModeChange(object sender, RoutedEventArgs e)
        {
            // 入力モードを呼び出し元に伝える用
            if (sender is ModeSelectorControl modeCtrl)
            {
                // Subscribers run before the icon changes, so they still see the previous glyph in
                // ImgFile, and an exception from a handler leaves the icon unchanged.
                ModeChangedEvent?.Invoke(modeCtrl.Mode);
                ImgFile = _iconImgageDic[modeCtrl.Mode];
            }
        }

        public event ModeChangedEventHandler ModeChangedEvent;
        public delegate void ModeChangedEventHandler(uint mode);

        /// <summary>
        /// Has no backing field of its own: it reads and writes FontImage's Text directly, so
        /// setting it changes the displayed glyph at once.
        /// </summary>
        public string ImgFile
        {
            get { return FontImage.Text; }
            set { FontImage.Text = value; }
        }
    }
}
