/*
 * Shows six touch mode choices and fills each one with a title, a detail text, narrator text and
 * one or two confirmation texts, chosen by model number and digitizer support. Setting ModelId
 * runs OnModelIdChanged. That calls GetMessageInfo to pick a message table, then SetMessage to
 * copy one entry into each ModeSelectorControl. The DataContext must already be a
 * CustomDataContext at that moment, or digitizer support is read as false. Picking a control
 * raises ModeChangedEvent with its mode number. ShowConfirmMessage is separate from that event: it
 * reads the texts now stored on the controls and returns Yes only if every prompt shown is
 * answered Yes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Ui0048.ModeSelector;
using System.Text.RegularExpressions;
using Dashboard.HModeDll;

namespace Ui0048
{
    /// <summary>
    /// 動作モード (Get/SetRequestMode, GetLastMode, GetDefaultMode の値)。0 は要求なし
    /// </summary>
    public static class TouchModes
    {
        public static uint Touch = 1;
        public static uint Pen = 2;
        public static uint PenTouch = 3;
        public static uint Glove = 4;
        public static uint Water = 5;
        public static uint Auto = 6;
    }

    /// <summary>
    /// GetSupportMode のビット: 動作モード n は 1 &lt;&lt; n (HModeDllWrapper.SUPPORT_MODE_* と同じ)
    /// </summary>
    public static class TouchModeSupportBit
    {
        public static uint Touch = HModeDllWrapper.SUPPORT_MODE_TOUCH;
        public static uint Pen = HModeDllWrapper.SUPPORT_MODE_PEN;
        public static uint PenTouch = HModeDllWrapper.SUPPORT_MODE_PENTOUCH;
        public static uint Glove = HModeDllWrapper.SUPPORT_MODE_GLOVE;
        public static uint Water = HModeDllWrapper.SUPPORT_MODE_WATER;
        public static uint Auto = 1u << 6;
    }

    /// <summary>
    /// TouchModeSelectorControl.xaml の相互作用ロジック
    /// </summary>
    public partial class TouchModeSelectorControl : UserControl
    {
        /// <summary>
        /// Holds the same six controls as the XAML fields, in grid order from Auto to Water. The
        /// constructor wires each control's Selected event through this list, and GetModeObject
        /// searches it in this order.
        /// </summary>
        private List<ModeSelectorControl> _modeControls;

        // 各モードが押下されたときのイベントハンドラ
        public delegate void ModeChangedEventHandler(uint mode);
        /// <summary>
        /// Raised with the uint mode of the control the user picked. It fires on the selection
        /// itself, apart from any confirmation dialog.
        /// </summary>
        public event ModeChangedEventHandler ModeChangedEvent;

        /// <summary>
        /// The default value is the literal text "ModelId". WPF does not run the changed callback
        /// for a default value, and it runs it only when a new value differs from the old one. So
        /// the controls get no texts until a real model id is set, and setting the same id again
        /// refreshes nothing.
        /// </summary>
        public static readonly DependencyProperty ModelIdProperty =
             DependencyProperty.Register("ModelId", typeof(string), typeof(TouchModeSelectorControl),
             new FrameworkPropertyMetadata("ModelId", new PropertyChangedCallback(OnModelIdChanged)));

        // 親側(MainWindow._XAMLWindow.cs)から設定する
        private static void OnModelIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances. obj is the control whose ModelId
            // changed, so all work goes through target.
            var target = obj as TouchModeSelectorControl;
            if (target == null)
            {
                return;
            }

            // 型番を元にして、案内文を取得する
            CMessageInfo msgInfo = target.GetMessageInfo();
            // GetMessageInfo falls back to a generic table when no entry matches, so all six
            // controls are processed. Modes absent from the chosen table are skipped inside
            // SetMessage and keep the texts they had before.
            if (msgInfo == null)
            {
                return;
            }

            // 各モードに案内文をセットする
            target.SetMessage(ref target.Auto, msgInfo);
            target.SetMessage(ref target.PenMode, msgInfo);
            target.SetMessage(ref target.PenTouchMode, msgInfo);
            target.SetMessage(ref target.TouchMode, msgInfo);
            target.SetMessage(ref target.GloveMode, msgInfo);
            target.SetMessage(ref target.WaterMode, msgInfo);
        }

        /// <summary>
        /// CLR wrapper for ModelIdProperty. WPF bindings and XAML set the dependency property
        /// directly and bypass these accessors, so any logic for a change belongs in
        /// OnModelIdChanged, not here.
        /// </summary>
        public string ModelId
        {
            get
            {
                return (string)GetValue(ModelIdProperty);
            }
            set
            {
                SetValue(ModelIdProperty, value);
            }
        }

        /// <summary>
        /// InitializeComponent must run first. It creates the named ModeSelectorControl fields,
        /// which are null before it runs, and the list below would hold nulls without it.
        /// </summary>
        public TouchModeSelectorControl()
        {
            InitializeComponent();

            _modeControls = new List<ModeSelectorControl>()
            {
                Auto,
                PenMode,
                PenTouchMode,
                TouchMode,
                GloveMode,
                WaterMode
            };

            // 各モードのハンドラーを割り当てる
            foreach (var mode in _modeControls)
            {
                // All six controls share OnModeChange, which tells them apart by the sender. Each
                // control is subscribed once, here in the constructor.
                mode.Selected += OnModeChange;
            }
        }

        // モード切り替え時の案内文データベース
        private class CMessageInfo
        {
            /// <summary>
            /// Holds one mode's texts. confirm is the first prompt, and confirm2nd is a second
            /// prompt that is shown only when it is not null. The values are set only by the
            /// constructor, because the setters are private.
            /// </summary>
            public class CMessages
            {
                /// <summary>
                /// The texts are stored exactly as passed. Passing null for confirm2nd means the
                /// mode asks for confirmation only once.
                /// </summary>
                public CMessages(string title, string detail, string confirm, string confirm2nd, int index)
                {
                    this.title = title;
                    this.detail = detail;
                    this.confirm = confirm;
                    this.confirm2nd = confirm2nd;
                    this.index = index;
                }

                public string title { get; private set; }
                public string detail { get; private set; }
                public string confirm { get; private set; }
                public string confirm2nd { get; private set; }
                public int index { get; private set; }
            }

            /// <summary>
            /// An anchored pattern tested against ModelId with Regex.IsMatch. For example, "^CF20"
            /// matches any model id that begins with CF20, but not one that merely contains it
            /// later.
            /// </summary>
            public string modelRegex { get; }
            /// <summary>
            /// Keyed by the uint mode numbers from TouchModes, which are the same numbers the
            /// controls expose as Mode. A control whose mode is not a key gets no texts from this
            /// table.
            /// </summary>
            public Dictionary<uint, CMessages> msgDic { get; }
            /// <summary>
            /// This flag must equal the device's digitizer support exactly for the entry to match.
            /// That lets the same model prefix carry one table for devices with a digitizer and
            /// another for devices without one.
            /// </summary>
            public bool existDigitizer { get; }

            public CMessageInfo(string modelRegex, bool digitizer, Dictionary<uint, CMessages> dic)
            {
                this.modelRegex = modelRegex;
                msgDic = dic;
                this.existDigitizer = digitizer;
            }
        }

        // 型番に該当する切り替え案内文を取得する。型番でヒットしない場合は汎用メッセージを返す。
        private CMessageInfo GetMessageInfo()
        {
            // Entries are tested in array order, and the first one whose pattern and digitizer
            // flag both match wins. A broader pattern placed earlier would therefore hide a later,
            // more specific one with the same flag. The whole array, including every resource
            // string, is rebuilt on each call.
            CMessageInfo[] msgInfos = new CMessageInfo[]
            {
                new CMessageInfo(
                "^CFQV",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm_CFRZ,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenMode,
                                                                        Dashboard.Properties.Resources.UI0048_ActivePenModeDetile_CFQV,
                                                                        Dashboard.Properties.Resources.UI0048_ActivePenModeConfirm_CFQV,
                                                                        null,
                                                                        2
                                                                        )
                    }
                }),
                new CMessageInfo(
                "^CFXZ",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm_CFRZ,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Glove,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_ActivePenMode,
                                                                        Dashboard.Properties.Resources.UI0048_ActivePenModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_ActivePenModeConfirm,
                                                                        Dashboard.Properties.Resources.UI0048_ActivePenModeReConfirm,
                                                                        3
                                                                        )
                    }
                }),
                
                new CMessageInfo(
                "^CF20",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenModeConfirm_Included,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenTouchModeDetail_Included,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenTouchModeConfirm_Included,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeConfirm_Included,
                                                                        null,
                                                                        3
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeConfirm,
                                                                        null,
                                                                        4
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeConfirm,
                                                                        null,
                                                                        5
                                                                        )
                    }
                }),
                new CMessageInfo(
                "^CF20",
                true,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeConfirm_Included_DigiPen,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeConfirm,
                                                                        null,
                                                                        3
                                                                        )
                    }
                }),

                new CMessageInfo(
                "^FZM1",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenModeDetail_Optional,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenModeConfirm_Optional,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenTouchModeDetail_Optional,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_PenTouchModeConfirm_Optional,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeConfirm_Optional,
                                                                        null,
                                                                        3
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeConfirm,
                                                                        null,
                                                                        4
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeConfirm,
                                                                        null,
                                                                        5
                                                                        )
                    }
                }),

                // G1 筆圧単体機器
                new CMessageInfo(
                "^FZG1",
                true,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeConfirm,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_TouchModeConfirm_Included_DigiPen,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_GloveModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_UI0047_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeDetail,
                                                                        Dashboard.Properties.Resources.UI0048_UI0047_WaterModeConfirm,
                                                                        null,
                                                                        3
                                                                        )
                    }
                }),

                // G2 切り替えメッセージが大分異なる機器
                new CMessageInfo(
                "^CF33",
                true,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeConfirm,
                                                                        null,
                                                                        3
                                                                        )
                    }
                }),
                new CMessageInfo(
                "^CF54",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeDetail_Optional,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeConfirm_Optional,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeDetail_Optional,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm_Optional,
                                                                        null,
                                                                        3
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeConfirm,
                                                                        null,
                                                                        4
                                                                        )
                    }
                }),
                new CMessageInfo(
                "^FZ40",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Auto,      new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_AutoMode,
                                                                        Dashboard.Properties.Resources.UI0048_AutoModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_AutoModeConfirm,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeConfirm,
                                                                        null,
                                                                        3
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm,
                                                                        null,
                                                                        4
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeConfirm,
                                                                        null,
                                                                        5
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeConfirm,
                                                                        null,
                                                                        6
                                                                        )
                    }
                })
            };
            // digitizer接続状態
            bool supportDigitizer = false;
            // If DataContext is not a CustomDataContext yet, the cast gives null and
            // supportDigitizer stays false. In that case only entries built with false can match,
            // so DataContext has to be set before ModelId for the digitizer tables to be chosen.
            CustomDataContext viewModel = this.DataContext as CustomDataContext;
            if (viewModel != null)
            {
                // Digitizer support comes from the input mode view model. This single value
                // decides, among other things, which of the two CF20 tables applies.
                supportDigitizer = (viewModel.inputmode.IsSupport(InputModes.Digitizer));
            }

            // The device check is computed once before the loop and compared by equality. It is
            // not a filter that accepts either value, so an entry built with false never matches a
            // device that supports the digitizer.
            foreach (var msgInfo in msgInfos)
            {
                // Example: ModelId "CF20ABC" on a device with a digitizer fails the first CF20
                // entry on its false flag and matches the second, so only Touch, Glove and Water
                // get texts. The same id without a digitizer stops at the first CF20 entry.
                // "CFQV1" with a digitizer fails the CFQV flag, matches no other pattern, and
                // falls through to the generic table.
                if (Regex.IsMatch(ModelId, msgInfo.modelRegex) && msgInfo.existDigitizer == supportDigitizer)
                {
                    // The matched entry is returned as it is, and later entries with the same
                    // prefix are never examined.
                    return msgInfo;
                }
            }
            // 該当する型番がない場合の汎用メッセージ
            {
                // Generic table used whenever nothing matched. Pen, PenTouch, Touch, Glove and
                // Water have texts, and none of them has a second confirmation. Auto has no entry,
                // so the Auto control keeps whatever texts it had before.
                return new CMessageInfo(
                "",
                false,
                new Dictionary<uint, CMessageInfo.CMessages>()
                {
                    { TouchModes.Pen,       new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenModeConfirm,
                                                                        null,
                                                                        1
                                                                        )
                    },
                    { TouchModes.PenTouch,  new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_PenTouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_PenTouchModeConfirm,
                                                                        null,
                                                                        2
                                                                        )
                    },
                    { TouchModes.Touch,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_TouchMode,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_TouchModeConfirm,
                                                                        null,
                                                                        3
                                                                        )
                    },
                    { TouchModes.Glove,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_GloveMode,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_GloveModeConfirm,
                                                                        null,
                                                                        4
                                                                        )
                    },
                    { TouchModes.Water,     new CMessageInfo.CMessages(Dashboard.Properties.Resources.UI0048_WaterMode,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeDetile,
                                                                        Dashboard.Properties.Resources.UI0048_WaterModeConfirm,
                                                                        null,
                                                                        5
                                                                        )
                    }
                });
            }
        }

        #region private method

        // 案内文をセットする
        private void SetMessage(ref ModeSelectorControl ctrl, CMessageInfo msgInfo)
        {
            // Any exception is swallowed. A mode missing from msgDic makes the first lookup throw
            // KeyNotFoundException before any assignment, so none of this control's properties
            // change, and the caller still goes on to fill the remaining controls.
            try
            {
                // Every lookup uses the control's own Mode, so one table gives each of the six
                // controls a different entry.
                ctrl.Title = msgInfo.msgDic[ctrl.Mode].title;
                ctrl.Detail = msgInfo.msgDic[ctrl.Mode].detail;
                ctrl.ConfirmMsg = msgInfo.msgDic[ctrl.Mode].confirm;
                // Null for every entry built without a second text; among the tables above, only
                // the CFXZ Pen entry supplies one. ShowConfirmMessage uses this null to decide
                // whether it shows a second prompt.
                ctrl.ConfirmMsg2nd = msgInfo.msgDic[ctrl.Mode].confirm2nd;
                // Narrator text joins the title and the detail with one space, so title "T" and
                // detail "D" give "T D". A null detail concatenates as empty, leaving "T " with a
                // trailing space.
                ctrl.NarratorTitle = msgInfo.msgDic[ctrl.Mode].title + " " + msgInfo.msgDic[ctrl.Mode].detail;
            }
            catch
            {
            }
        }

        // モードのオブジェクトを取得する
        public ModeSelectorControl GetModeObject(uint mode)
        {
            // Linear search in _modeControls order. The first control whose Mode equals the given
            // number is returned, and null is returned when no control has that mode.
            foreach (var modecontrol in _modeControls)
            {
                if (mode == modecontrol.Mode)
                {
                    return modecontrol;
                }
            }
            return null;
        }
        
        // 確認メッセージの表示
        public MessageBoxResult ShowConfirmMessage(uint mode)
        {
            // Dispatcher.Invoke runs both dialogs on this control's UI thread and blocks the
            // calling thread until the user answers. The method can therefore be called from
            // another thread and still return the final answer.
            return this.Dispatcher.Invoke(() =>
            {
                // The first prompt uses the control's ConfirmMsg. The message is empty when no
                // control has this mode or its text is null. Button2 makes No the default button,
                // so pressing Enter declines the change.
                var result = System.Windows.Forms.MessageBox.Show(
                    GetModeObject(mode)?.ConfirmMsg ?? "",
                    Dashboard.Properties.Resources.UI0048_ItemName,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.None,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2
                    );

                // Any answer other than Yes returns No here, and the second prompt is never shown.
                // The WinForms DialogResult is translated into the WPF MessageBoxResult that the
                // method returns.
                if (System.Windows.Forms.DialogResult.Yes != result)
                {
                    return MessageBoxResult.No;
                }

                // 2回確認メッセージチェック
                string confirm = GetModeObject(mode).ConfirmMsg2nd;
                // Example: on a CFXZ model choosing Pen, Yes in the first box opens a second box,
                // and No there still returns No. A mode whose entry has no second text skips this
                // block.
                if (confirm != null)
                {
                    var result2nd = System.Windows.Forms.MessageBox.Show(
                        confirm,
                        Dashboard.Properties.Resources.UI0048_ItemName,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.None,
                        System.Windows.Forms.MessageBoxDefaultButton.Button2
                        );

                    if (System.Windows.Forms.DialogResult.Yes != result2nd)
                    {
                        return MessageBoxResult.No;
                    }
                }
                // Reached only when every prompt that was shown got Yes.
                return MessageBoxResult.Yes;
            });
        }

        #endregion

        #region Event

        /// <summary>
        /// Shared handler for the Selected event of all six controls. The sender identifies which
        /// mode was picked.
        /// </summary>
        private void OnModeChange(object sender, RoutedEventArgs e)
        {
            // A sender that is not a ModeSelectorControl is ignored, and no event is raised.
            var control = sender as ModeSelectorControl;
            if (control == null)
            {
                return;
            }
            
            // Passes the control's Mode number unchanged to subscribers. No confirmation is asked
            // here.
            ModeChangedEvent?.Invoke(control.Mode);
        }

        #endregion
    }
}
