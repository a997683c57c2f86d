/*
 * Loads an XML file and keeps the names of the child nodes of the first element with a given name,
 * reporting failure when the file cannot be read or no child is found.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Dashboard
{
    public class ItemsXML
    {
		#region プロパティ
		
        /// <summary>
        /// Items.DLLのファイル名リスト
        /// </summary>
        public IList<string> ItemsDllNameList { get; private set; } = new List<string>();

        #endregion

        #region メソッド

        /// <summary>
        /// XMLファイルを読み込み、Itemリストを取得
        /// </summary>
        /// <param name="filePath">XMLファイルのパス</param>
        /// <param name="itemName">取得するノード名</param>
        /// <returns>true：Dllリストの取得に成功　false：Dllリストの取得に失敗</returns>
        public bool LoadXML(string filePath, string itemName)
        {
            // Cleared first so a failed load never leaves names from an earlier call.
            ItemsDllNameList.Clear();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                // With no element of that name SelectSingleNode gives null and the loop throws
                // into the catch.
                foreach (XmlNode node in doc.SelectSingleNode($"//{itemName}").ChildNodes)
                {
                    ItemsDllNameList.Add(node.Name);
                }

            }
            catch (Exception)
            {
                return false;
            }

            return (ItemsDllNameList.Count == 0) ? false : true;
        }

        #endregion

    }
}
