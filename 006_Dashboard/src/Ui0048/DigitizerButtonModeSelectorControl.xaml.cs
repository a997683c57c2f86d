/*
 * Lets the user choose the pen side-button function, either right-click or eraser, with one
 * ModeSelectorControl child per mode. Setting ModelId runs OnModelIdChanged. It picks a text table
 * by matching the model ID against prefix regexes, and SetMessage writes each mode's text into its
 * child. When a child raises Selected, OnModeChange passes that child's Mode value to
 * ModeChangedEvent subscribers. GetModeObject lets callers reach a child by its Mode value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Ui0048.ModeSelector;
using System.Text.RegularExpressions;

namespace Ui0048
{
	/// <summary>
	/// DigitizerButtonModeSelectorControl.xaml の相互作用ロジック
	/// </summary>
	public partial class DigitizerButtonModeSelectorControl : UserControl
	{
        // メッセージの情報を保持するクラス
        class CMessageInfo
        {
            // メッセージ
            public class CMessages
            {
                public CMessages(string detail)
                {
                    this.detail = detail;
                }
                /// <summary>
                /// Can be set only in the constructor; SetMessage uses the one text for both the
                /// visible detail and the Narrator title.
                /// </summary>
                public string detail
                {
                    private set;
                    get;
                }
            }
            /// <summary>
            /// Pairs a model-ID pattern with texts keyed by DigitizerButtonModes values;
            /// GetMessageInfo tests modelRegex with Regex.IsMatch, so it is a regex pattern, not an
            /// exact ID.
            /// </summary>
            public CMessageInfo(string modelRegex, Dictionary<uint, CMessages> dic)
            {
                this.modelRegex = modelRegex;
                this.msgDic = dic;
            }

            // 対象機種指定用の正規表現
            public string modelRegex;
            // デジタイザーボタンモードとメッセージの辞書
            public Dictionary<uint, CMessages> msgDic
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Filled in the constructor with the two named children; GetModeObject searches it in this
        /// order, so the first control with a given Mode wins.
        /// </summary>
        private List<ModeSelectorControl> _modeControls;

        /// <summary>
        /// The default value is the string "ModelId", and the callback runs only when the value
        /// changes, so no texts are written until a different model ID is assigned.
        /// </summary>
        public static readonly DependencyProperty ModelIdProperty =                                                         //依存プロパティの宣言
            DependencyProperty.Register(
                "ModelId",                                                                                                  //プロパティ名(string)
                typeof(string),                                                                                             //プロパティの型
                typeof(DigitizerButtonModeSelectorControl),
                new FrameworkPropertyMetadata("ModelId", new PropertyChangedCallback(OnModelIdChanged))                     //第3引数に「値の変更があったときに呼ぶcallback関数」を登録
                );
        /// <summary>
        /// Static because WPF calls it for whichever instance changed; it casts obj back and fills
        /// both children, so any new mode child also needs its own SetMessage call here.
        /// </summary>
        private static void OnModelIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)                   //意味は呼び出し先のメモ参照
        {
            if (obj is DigitizerButtonModeSelectorControl ui)
            {
                // ModelId already holds the new value when this callback runs, so GetMessageInfo
                // matches against it.
                CMessageInfo msgInfo = ui.GetMessageInfo();
                if (msgInfo == null)
                {
                    return;
                }
                ui.SetMessage(ref ui.RightClickMode, msgInfo);
                ui.SetMessage(ref ui.EraserMode, msgInfo);
            }
        }

        public string ModelId
        {
            get { return (string)GetValue(ModelIdProperty); }
            set { SetValue(ModelIdProperty, value); }
        }

        public DigitizerButtonModeSelectorControl()
		{
			InitializeComponent();
            // InitializeComponent must run first: the named child fields are null until the XAML
            // is loaded, and the list would otherwise hold nulls.
            _modeControls = new List<ModeSelectorControl> { RightClickMode, EraserMode };
            foreach (var item in _modeControls)
            {
                // Both children share one handler; the sender tells which one was chosen.
                item.Selected += OnModeChange;
            }
        }


        /**
         *  @brief 機種に応じたメッセージを返します
         *  @retval メッセージ情報
         */
        private CMessageInfo GetMessageInfo()
        {
            // Rebuilt on every call, so the resource strings are read anew and follow the resource
            // culture in effect when ModelId changes.
            CMessageInfo[] messages = new CMessageInfo[] {
                new CMessageInfo(
                    "^CF33",
                    new Dictionary<uint, CMessageInfo.CMessages>
                    {
                        { DigitizerButtonModes.RightClick, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_RightClick) },
                        { DigitizerButtonModes.Eraser, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_Eraser) }
                    })
            }; // モデルに対応するメッセージを返す

            // 該当機種のメッセージ情報を返す
            foreach (var msgInfo in messages)
                if (Regex.IsMatch(ModelId, msgInfo.modelRegex))
                {
                    // The first match wins; "^CF33" anchors at the start, so "CF33A" matches while
                    // "XCF33" falls through to the shared table below. ModelId must not be null,
                    // since Regex.IsMatch throws on a null input.
                    return msgInfo;
                }
 
            // 該当機種がない場合は共通の文字を返す
            return new CMessageInfo(
                "",
                new Dictionary<uint, CMessageInfo.CMessages>
                {
                    { DigitizerButtonModes.RightClick, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_RightClick) },
                    { DigitizerButtonModes.Eraser, new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_Eraser) }
                });
        }


        /**
         *  @brief モードに対応するメッセージをセットする
         *  @param ctrl モードコントロール
         *  @param msgInfo メッセージ情報
         */
        private void SetMessage(ref ModeSelectorControl ctrl, CMessageInfo msgInfo)
        {
            try
            {
                // The dictionary indexer throws KeyNotFoundException when ctrl.Mode has no entry,
                // and the catch then leaves both texts as they were.
                ctrl.ButtonDetail = msgInfo.msgDic[ctrl.Mode].detail;             // 説明
                // Narrator reads the same detail text that is shown on screen.
                ctrl.NarratorTitle = msgInfo.msgDic[ctrl.Mode].detail;            // Narrator Title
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
            // Scans the two children in list order; a mode with no child gives null, so callers
            // must check the result.
            foreach( var item in _modeControls)
            {
                if (mode == item.Mode)
                {
                    return item;
                }
            }
            return null;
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
                // Subscribers receive only the mode value, not the control that raised Selected.
                ModeChangedEvent?.Invoke(modeCtrl.Mode);
            }
        }

        public event ModeChangedEventHandler ModeChangedEvent;
        public delegate void ModeChangedEventHandler(uint mode);

    }
}
