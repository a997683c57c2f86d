/*
 * Saves and restores the user's last main item, sub item and skin as three attributes of a Setting
 * element under UserSettings. MakeXMLFile rebuilds the whole document and writes it to the
 * settings path, creating the folder with an extra access rule when it is missing. Restoring reads
 * either that file or a per-model default file; the model is found once per instance from the BIOS
 * product name in the registry and cached in _Model. Both restore paths share RestoreDataFromXML,
 * which copies only the attributes present into the context.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Xml;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Dashboard
{
    class UserSettingXML
    {
        /// <summary>
        /// Settings.xmlの項目名
        /// </summary>
        private const string NODE_NAME_ITEMS = "UserSettings";
        private const string NODE_NAME_ITEM = "Setting";
        private const string ATTRIBUTE_NAME_SELECTED_MI = "SelectedMainItem";
        private const string ATTRIBUTE_NAME_SELECTED_SI = "SelectedSubItem";
        private const string ATTRIBUTE_NAME_SELECTED_SKIN = "SelectedSkin";

        /// <summary>
        /// default_settings.xmlの機種名
        /// </summary>
        private int? _Model;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserSettingXML()
        {
        }

        /// <summary>
        /// 選択MIとSIをXMLファイルに出力する
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <returns>true：成功　false：失敗</returns>
        public bool MakeXMLFile(DashboardDateContext aDashboardDateContext)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement items = doc.CreateElement(NODE_NAME_ITEMS);
            doc.AppendChild(items);

            XmlElement node = doc.CreateElement(NODE_NAME_ITEM);
            items.AppendChild(node);

            #region Item Element
            XmlAttribute attribure1 = null;
            XmlAttribute attribure2 = null;
            XmlAttribute attribure3 = null;

            attribure1 = doc.CreateAttribute(ATTRIBUTE_NAME_SELECTED_MI);
            attribure1.Value = aDashboardDateContext.SelectedMainItemName;
            node.SetAttributeNode(attribure1);

            attribure2 = doc.CreateAttribute(ATTRIBUTE_NAME_SELECTED_SI);
            attribure2.Value = aDashboardDateContext.SelectedSubItemName;
            node.SetAttributeNode(attribure2);

            attribure3 = doc.CreateAttribute(ATTRIBUTE_NAME_SELECTED_SKIN);
            // The Business/Field choice is written as its integer value, the form
            // RestoreDataFromXML parses back with Int32.Parse; the contrast skin follows the
            // system setting and is not kept.
            attribure3.Value = ((int)aDashboardDateContext.SkinBusinessField).ToString();
            node.SetAttributeNode(attribure3);
            #endregion

            // ディレクトリ作成
            {
                string filePath = CommonConstant.XML_FILE_SETTINGS;
                string dirPath = Path.GetDirectoryName(filePath);
                // Access rules are set only when this call creates the folder; an existing folder
                // keeps its rights.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);

                    #region ディレクトリ作成権限付与
                    try
                    {
                        DirectorySecurity security = Directory.GetAccessControl(dirPath);

                        bool isProtected = true;
                        bool preserveInheritance = true;
                        // Protection with preserveInheritance true stops inheritance from the
                        // parent but copies the inherited rules in as explicit ones, so the rule
                        // added next joins them instead of replacing them.
                        security.SetAccessRuleProtection(isProtected, preserveInheritance);

                        // All user
                        FileSystemAccessRule accessRuleAllUserFull = new FileSystemAccessRule
                           ( "BUILTIN\\Users"
                           , FileSystemRights.FullControl
                           , (InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit)
                           , PropagationFlags.None
                           , AccessControlType.Allow);
                        bool authorModifified = false;
                        // Adds full control for the local Users group, inherited by files and
                        // subfolders, so any member of that group can rewrite the settings file.
                        security.ModifyAccessRule(AccessControlModification.Add, accessRuleAllUserFull, out authorModifified);

                        // Nothing changes on disk until SetAccessControl; any failure in this
                        // block is ignored and the file is still saved.
                        Directory.SetAccessControl(dirPath, security);
                    }
                    catch (Exception)
                    {
                        // 権限設定に失敗しても、動作は継続する。
                    }
                    #endregion
                }
            }

            try
            {
                // Save replaces an existing file, so it always holds exactly one Setting element.
                doc.Save(CommonConstant.XML_FILE_SETTINGS);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// デフォルト設定情報を読み込む
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <returns>true：成功　false：失敗</returns>
        public bool ResotreDataFromDafaultSettingsXML(ref DashboardDateContext aDashboardDateContext)
        {
            String modelno;

            // _Model caches the model: null means not looked up yet, 0 unknown, 1 and 2 pick the
            // two default files. It is preset to 0 so a name matching neither pattern, or any
            // exception, leaves 0 and later calls skip the registry.
            if (_Model == null)
            {
                try
                {
                    _Model = 0;
                    // レジストリからBIOSモデル名を取得
                    modelno = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName", null).ToString();
                    // A missing registry value makes GetValue return null and ToString throw into
                    // the catch. A hyphen in the third position is removed before matching, for
                    // example "AB-123" becomes "AB123"; the length check keeps index 2 in range.
                    if (modelno.Length >= 3 && modelno[2] == '-')
                    {
                        modelno = modelno.Remove(2, 1);
                    }

                    // The two patterns come from ItemsXml and are tried in order, so a name
                    // matching both gives 1.
                    if (Regex.IsMatch(modelno, aDashboardDateContext.ItemsXml.Tough))
                    {
                        _Model = 1;
                    }
                    else if (Regex.IsMatch(modelno, aDashboardDateContext.ItemsXml.Light))
                    {
                        _Model = 2;
                    }
                }
                catch (Exception)
                {
                    _Model = 0;
                }
            }

            if (_Model != null)
            {
                // Model 0 matches no case and the method returns false, leaving the context
                // unchanged.
                switch (_Model)
                {
                    case 1:
                        return RestoreDataFromXML(ref aDashboardDateContext, CommonConstant.XML_FILE_DEFAULT_SETTINGS_TOUGH);

                    case 2:
                        return RestoreDataFromXML(ref aDashboardDateContext, CommonConstant.XML_FILE_DEFAULT_SETTINGS_LIGHT);
                };
            }

            return false;
        }

        /// <summary>
        /// ユーザー設定情報を読み込む
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <returns>true：成功　false：失敗</returns>
        public bool ResotreDataFromUserSettingsXML(ref DashboardDateContext aDashboardDateContext)
        {
            return RestoreDataFromXML(ref aDashboardDateContext, CommonConstant.XML_FILE_SETTINGS);
        }

		/// <summary>
        /// DashboardDateContextに値をセット
        /// </summary>
        /// <param name="aDashboardDateContext">DashboardDateContext</param>
        /// <returns>true：成功　false：失敗</returns>
        private bool RestoreDataFromXML(ref DashboardDateContext aDashboardDateContext, string aFilePath)
        {
            string selectedMainItemName = null;
            string selectedSubItemName = null;
            string selectedSkin = null;

            try
            {
                // Every Setting element in the file is applied in document order, so the last one
                // wins, and a missing attribute leaves the context value as it was. A missing
                // file, bad XML or a non-numeric skin throws into the catch and returns false, but
                // values copied before the error stay in the context.
                using (XmlReader reader = XmlReader.Create(aFilePath))
                {
                    while (reader.Read())
                    {
                        if(reader.NodeType == XmlNodeType.Element && reader.Name == NODE_NAME_ITEM)
                        {
                            selectedMainItemName = reader.GetAttribute(ATTRIBUTE_NAME_SELECTED_MI);
                            if (selectedMainItemName != null)
                            {
                                aDashboardDateContext.SelectedMainItemName = selectedMainItemName;
                            }

                            selectedSubItemName = reader.GetAttribute(ATTRIBUTE_NAME_SELECTED_SI);
                            if (selectedSubItemName != null)
                            {
                                aDashboardDateContext.SelectedSubItemName = selectedSubItemName;
                            }

                            selectedSkin = reader.GetAttribute(ATTRIBUTE_NAME_SELECTED_SKIN);
                            if (selectedSkin != null)
                            {
                                // The cast does not check that the number is a defined SkinType
                                // member.
                                aDashboardDateContext.Skin = (SkinType)Int32.Parse(selectedSkin);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
	}
}
