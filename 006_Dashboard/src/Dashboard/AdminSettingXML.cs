/*
 * Reads and writes the admin policy that marks each plug-in panel as shown, hidden or greyed out.
 * A file is accepted only when an Items element carries a Name attribute with the expected marker.
 * Every Item element then becomes one entry, with its Name as the item path and its Setting text
 * as a VisibilitySetting, appended to the context's list. MakeXMLFile writes the list back in the
 * same shape, marker included, so what it saves passes the reader's check.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;

namespace Dashboard
{
    class AdminSettingXML
    {
        /// <summary>
        /// XMLファイルのタグ名
        /// </summary>
        private const string NODE_NAME_ITEMS = "Items";
        private const string NODE_NAME_ITEM = "Item";
        private const string ATTRIBUTE_NAME_NAME = "Name";
        private const string ATTRIBUTE_NAME_SETTING = "Setting";
        private const string SETTING_NAME_SHOW = "Show";
        private const string SETTING_NAME_HIDE = "Hide";
        private const string SETTING_NAME_GRAYOUT = "Grayout";

        /// <summary>
        /// XMLファイルの形式名
        /// </summary>
        private const string NODE_ITEM_NANE_VALUE = "DashboardAdminSettings";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AdminSettingXML()
        {
        }

        /// <summary>
        /// XMLファイルを読み込み、UIItemの表示設定リストを取得
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <param name="aFilePath">Settings.xmlのパス</param>
        /// <returns>true：成功　false：失敗</returns>
        public bool RestoreDataFromXML(ref DashboardDateContext aDashboardDateContext,string aFilePath)
        {
            return RestoreDataFromXML(aDashboardDateContext._UIItemVisibilityInfoList, aFilePath);
        }

        public bool RestoreDataFromXML(List<UIItemVisibilityInfo> aUIItemVisibilityInfoList, string aFilePath)
        {
            // Set only when the marker is found, and returned as the result.
            bool isUserSettings = false;

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(aFilePath);
            }
            catch (Exception)
            {
                // A missing or malformed file leaves doc null, so the method returns false without
                // touching the list.
                doc = null;
            }

            if (doc != null)
            {
                // Items elements are searched at any depth; one carrying the marker anywhere is
                // enough.
                XmlNodeList nodelistUserSettings = doc.GetElementsByTagName(NODE_NAME_ITEMS);

                if (nodelistUserSettings != null)
                {
                    foreach (XmlNode nodeUserSettings in nodelistUserSettings)
                    {
                        //Itemsタグ配下の属性を捜査
                        if (nodeUserSettings.Name == NODE_NAME_ITEMS)
                        {
                            foreach (XmlAttribute attr in nodeUserSettings.Attributes)
                            {
                               // The comparison is exact and case-sensitive for both the attribute
                               // name and the marker value.
                               if (attr.Name == ATTRIBUTE_NAME_NAME && attr.Value == NODE_ITEM_NANE_VALUE)
                               {
                                    isUserSettings = true;
                                }                                   
                            }
                        }
                    }
                }

                //DashboardAdminSettings形式のXMLでなければ終了する
                if (!isUserSettings)
                {
                    return false;
                }

                // Item elements are collected from the whole document, not just from inside the
                // marked Items element.
                XmlNodeList nodelistItems = doc.GetElementsByTagName(NODE_NAME_ITEM);

                // Each Item adds one entry to the existing list, which is never cleared here, so
                // reading twice into the same context gives every entry twice.
                if (nodelistItems != null)
                {
                    //XML要素の数だけListを作る
                    foreach (XmlNode xn in nodelistItems)
                    {
                        //UIItemVisibilityInfo構造体を宣言
                        UIItemVisibilityInfo info = new UIItemVisibilityInfo();

                        // NODE_NAME_ITEM配下のReadXml
                        foreach (XmlAttribute attr in xn.Attributes)
                        {
                            // Each attribute has its own try, so one bad attribute does not drop
                            // the rest of the entry.
                            try
                            {
                                // Attributes other than Name and Setting are ignored; a missing
                                // Name or Setting leaves that field at the value a new
                                // UIItemVisibilityInfo starts with.
                                switch (attr.Name)
                                {
                                    case ATTRIBUTE_NAME_NAME:
                                        info.UiItemPath = attr.Value;
                                        break;

                                    case ATTRIBUTE_NAME_SETTING:
                                        // The string switch is case-sensitive, so for example
                                        // "hide" matches no case and the setting stays at its
                                        // starting value.
                                        switch (attr.Value)
                                        {
                                            case SETTING_NAME_SHOW:
                                                info.Setting = VisibilitySetting.Show;
                                                break;

                                            case SETTING_NAME_HIDE:
                                                info.Setting = VisibilitySetting.Hide;
                                                break;

                                            case SETTING_NAME_GRAYOUT:
                                                info.Setting = VisibilitySetting.Grayout;
                                                break;
                                        }
                                        break;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        //DashboardDateContext._UIItemVisibilityInfoListにAdd
                        aUIItemVisibilityInfoList.Add(info);
                    }
                }
            }

            return isUserSettings;
        }

        /// <summary>
        /// UIItemの表示設定リストを書き出してXMLファイルを生成
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <param name="aFilePath">Settings.xmlのパス</param>
        /// <returns>true：成功　false：失敗</returns>
        public bool MakeXMLFile(DashboardDateContext aDashboardDateContext,string aFilePath)
        {
            return MakeXMLFile(aDashboardDateContext._UIItemVisibilityInfoList, aFilePath);
        }

        public bool MakeXMLFile(List<UIItemVisibilityInfo> items, string aFilePath)
        {
            // A null list writes nothing and still reports success.
            if (items != null)
            {

                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xmldecl);

                //Settings項目
                XmlElement nodeitems = doc.CreateElement(NODE_NAME_ITEMS);

                //Nameタグ設定
                XmlAttribute attributeItems = doc.CreateAttribute(ATTRIBUTE_NAME_NAME);
                attributeItems.Value = NODE_ITEM_NANE_VALUE;
                nodeitems.SetAttributeNode(attributeItems);
                // The marker is what RestoreDataFromXML looks for to accept the file.
                doc.AppendChild(nodeitems);


                // An empty list also skips saving and returns true, so an existing file keeps its
                // old entries.
                if (items.Count != 0)
                {
                    //Item項目
                    foreach (UIItemVisibilityInfo item in items)
                    {
                        XmlElement xe = doc.CreateElement(NODE_NAME_ITEM);

                        nodeitems.AppendChild(xe);

                        //<Item Name="xxx" Setting="xxx">

                        XmlAttribute attribute1 = null;
                        XmlAttribute attribute2 = null;

                        attribute1 = doc.CreateAttribute(ATTRIBUTE_NAME_NAME);
                        attribute1.Value = item.UiItemPath;
                        xe.SetAttributeNode(attribute1);

                        attribute2 = doc.CreateAttribute(ATTRIBUTE_NAME_SETTING);
                        string setting = null;

                        // A Setting outside these three cases leaves setting null.
                        switch (item.Setting)
                        {
                            case VisibilitySetting.Show:
                                setting = SETTING_NAME_SHOW;
                                break;

                            case VisibilitySetting.Hide:
                                setting = SETTING_NAME_HIDE;
                                break;

                            case VisibilitySetting.Grayout:
                                setting = SETTING_NAME_GRAYOUT;
                                break;
                        }

                        attribute2.Value = setting;
                        xe.SetAttributeNode(attribute2);
                    }

                    try
                    {
                        // Settings.xmlが存在しない場合の対策を行う、ディレクトリ作成
                        string dirPath = Path.GetDirectoryName(aFilePath);
                        // The folder is created if missing, but unlike the user settings writer no
                        // access rule is added to it.
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }

                        // Save replaces the whole file, so entries not in the list are gone
                        // afterwards.
                        doc.Save(aFilePath);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }

            // true means either saved or nothing to save; only a failure creating the folder or
            // saving returns false.
            return true;
        }
    }
}
