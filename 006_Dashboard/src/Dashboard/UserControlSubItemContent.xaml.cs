/*
 * Builds the grid of plug-in setting panels for a sub item. The constructor takes the shared
 * context from the common control and runs SetUIItems, which walks the item models and loads each
 * plug-in. Every plug-in that initialized with a panel is wrapped in a template, the admin
 * visibility entries are applied, and visible panels are stacked in new grid rows. The same pass
 * serves a command mode that forwards a command to one named plug-in and a restore-default mode
 * that resets one or all plug-ins; LoadedSuccess reports whether any panel was placed.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

namespace Dashboard
{
    /// <summary>
    /// SubItemボタン押下時に表示する領域（画面）
    /// </summary>
    public partial class UserControlSubItemContent : UserControl
    {
        /// <summary>
        /// XMLファイル読込時のロード成功フラグ
        /// </summary>
        private bool _bloaded;

        /// <summary>
        /// Items(XML)
        /// </summary>
        private ItemsXML _UIItemsXML = new ItemsXML();

        /// <summary>
        /// DLLを読み込みUIItemとする
        /// </summary>
        private IPlugin _TmpPlugin;

        /// <summary>
        /// DashboardContextの情報を含んだ構造体
        /// </summary>
        private DashboardDateContext _DashboardDataContext;

        /// <summary>
        /// CommonContolのインスタンス
        /// </summary>
        private ICommonControl _CommonCtrl;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="CommonCtrl">CommonControlのインスタンス</param>
        public UserControlSubItemContent(ICommonControl CommonCtrl)
        {
            InitializeComponent();

            // With a null CommonCtrl the constructor stops here: no DataContext is set, the grid
            // stays empty and LoadedSuccess stays false.
            if (CommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = CommonCtrl;
            _DashboardDataContext = _CommonCtrl.GetDashboardDataContext();
            // Panels added to the grid later inherit this DataContext through WPF property
            // inheritance unless they set their own.
            DataContext = _DashboardDataContext;

            if (SetUIItems())
            {
                _bloaded = true;
            }
            else
            {
                _bloaded = false;
            }
        }

        /// <summary>
        /// XMLファイルのロード成否
        /// </summary>
        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }


        /// <summary>
        /// UIItemリストの読み込みと表示
        /// </summary>
        private bool SetUIItems()
        {
            try
            {
                Stopwatch uiItemLoadTime = null;
                InitializeTime initializeTime = null;

                if (_DashboardDataContext.DebugMode)
                {
                    uiItemLoadTime = new Stopwatch();
                }

                // The 'as' cast gives null when Items() returns another type; the access then
                // throws into the outer catch and the method returns false.
                foreach (var siItemModel in (_CommonCtrl.Items() as InfoXmlSerializerSiItemModel).UiItems)
                {
                    string path = siItemModel.Name;

                    // Each item has its own try, so a plug-in that throws is skipped and the
                    // others still load.
                    try
                    {
                        _TmpPlugin = null;

                        // A non-null PDAliasCommand selects command mode: with "StartUp" each
                        // item's UiItems is only constructed and the item skipped, so no panel is
                        // added; with any other command only the item whose name equals
                        // PDAliasSubCommand, compared case-sensitively, goes on.
                        if (_DashboardDataContext.PDAliasCommand != null)
                        {
                            if (_DashboardDataContext.PDAliasCommand == "StartUp")
                            {
                                UiItems item = new UiItems(siItemModel, ref _DashboardDataContext);
                                continue;
                            }
 
                            else if (_DashboardDataContext.PDAliasSubCommand != path)
                            {
                                continue;
                            }
                        }

                        if (_DashboardDataContext.RestoreDefaultMode)
                        {
                            // In restore-default mode only the item named by RestoreDefaultTarget
                            // goes on, or every item when the target is "ALL".
                            if (_DashboardDataContext.RestoreDefaultTarget != "ALL" && _DashboardDataContext.RestoreDefaultTarget != path)
                            {
                                continue;
                            }
                        }

                        if (uiItemLoadTime != null)
                        {
                            //計測開始
                            initializeTime = new InitializeTime { StrUiName = path };
                            uiItemLoadTime.Restart();
                        }

                        UiItems uiItem = new UiItems(siItemModel, ref _DashboardDataContext);
                        _TmpPlugin = uiItem.UiItem;

                        // Only a plug-in that is initialized and has a Panel gets a template;
                        // others are neither shown nor recorded in UiItems.
                        if (_TmpPlugin != null && _TmpPlugin.DLLInfo.Initialized && _TmpPlugin.DLLInfo.Panel != null)
                        {
                            if (uiItemLoadTime != null && initializeTime != null)
                            {
                                initializeTime.bSuccess = true;
                            }

                            UserControlUIItemTemplate UIItemTemplate = new UserControlUIItemTemplate(_CommonCtrl);
                            UIItemTemplate.SetItem(_TmpPlugin);
                            UIItemTemplate.SetItemDLLPath(path);

                            bool bSetUIItem = false;
                            bool bIsVisibility = true;

                            // Every entry whose path equals the item's name ignoring case is
                            // passed to the template in list order. Any matching Hide entry keeps
                            // the panel out of the grid unless DisplayAdminSetting is true.
                            foreach (UIItemVisibilityInfo x in _CommonCtrl.GetDashboardDataContext()._UIItemVisibilityInfoList)
                            {
                                if (String.Compare(path, x.UiItemPath, true/*ignoreCase*/) == 0)
                                {
                                    UIItemTemplate.SetItemVisibilitySettings(x.Setting, path);
                                    bSetUIItem = true;

                                    if (x.Setting == VisibilitySetting.Hide && !_CommonCtrl.GetDashboardDataContext().DisplayAdminSetting)
                                    {
                                        bIsVisibility = false;
                                    }
                                }
                            }

                            // An item without an entry is treated as Show.
                            if (!bSetUIItem)
                            {
                                UIItemTemplate.SetItemVisibilitySettings(VisibilitySetting.Show, path);
                            }

                            if (bIsVisibility)
                            {
                                // The panel goes into a new Auto-height row whose index is the
                                // current child count, e.g. with panels already in rows 0 and 1
                                // the next goes into row 2; this holds because each panel added
                                // here also adds exactly one row.
                                int nummax = SubItemContentGrid.Children.Count;
                                SubItemContentGrid.RowDefinitions.Add(new RowDefinition { Height = System.Windows.GridLength.Auto });
                                Grid.SetRow(UIItemTemplate, nummax);
                                SubItemContentGrid.Children.Add(UIItemTemplate);

                                // Only panels that reach the grid are recorded in the context's
                                // UiItems.
                                _DashboardDataContext.UiItems.Add(uiItem);
                            }
                            else
                            {
                                //DashB非表示のため何もしない
                                UIItemTemplate = null;
                            }
                        }
                        else
                        {
                            if (uiItemLoadTime != null && initializeTime != null)
                            {
                                initializeTime.bSuccess = false;
                            }
                        }

                        if (uiItemLoadTime != null && initializeTime != null)
                        {
                            //計測終了
                            uiItemLoadTime.Stop();

                            initializeTime.Time = uiItemLoadTime.Elapsed;
                        }

                        // In command mode the command and arguments go to the processed plug-in if
                        // it initialized with a Panel, even when its panel was hidden, and the
                        // result overwrites PDAliasReturnCode.
                        if (_DashboardDataContext.PDAliasCommand != null)
                        {
                            if (_TmpPlugin != null)
                            {
                                if (_TmpPlugin.DLLInfo.Initialized && _TmpPlugin.DLLInfo.Panel != null)
                                {
                                    _DashboardDataContext.PDAliasReturnCode = _TmpPlugin.PDAliasCommand(_DashboardDataContext.PDAliasCommand, _DashboardDataContext.PDAliasArgs, true);
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise, in restore-default mode, RestoreDefault runs on the
                            // target plug-in, or on each one for "ALL", whether or not its panel
                            // was shown.
                            if (_DashboardDataContext.RestoreDefaultMode)
                            {
                                if (_TmpPlugin != null && _TmpPlugin.DLLInfo.Initialized && _TmpPlugin.DLLInfo.Panel != null)
                                {
                                    if (_DashboardDataContext.RestoreDefaultTarget == "ALL" || _DashboardDataContext.RestoreDefaultTarget == path)
                                    {
                                        bool bRestoreDefault = _TmpPlugin.RestoreDefault();
                                        if (uiItemLoadTime != null && initializeTime != null)
                                        {
                                            initializeTime.bRestoreDefault = bRestoreDefault;
                                        }
                                    }
                                }
                            }
                        }

                        if (uiItemLoadTime != null && initializeTime != null)
                        {
                            if (_DashboardDataContext.UiItemDebugInfo != null)
                            {
                                _DashboardDataContext.UiItemDebugInfo.Add(initializeTime);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }

                // Success means at least one panel reached the grid, so command mode with
                // "StartUp", which adds none, returns false.
                if (SubItemContentGrid.Children.Count != 0)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// このメソッドが呼ばれる時は、UIItemのDLLがすべて読み込まれているので
        /// UIItemボタンのグリッドを返します
        /// </summary>
        public Grid GetSubItemContentUiItems()
        {
 
 
            // The grid itself is returned, not a copy; since an element can have only one visual
            // parent, a caller must detach it from this control before placing it elsewhere.
            return SubItemContentGrid;
        }
    }
}
