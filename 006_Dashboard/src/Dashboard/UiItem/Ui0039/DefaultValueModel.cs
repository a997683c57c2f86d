/*
 * Maps an XML document for XmlSerializer to read into named unsigned default values. Its root Item
 * element holds one Variables element, which contains repeated Variable elements, each with a Name
 * attribute and an unsigned 32-bit Value attribute.
 */
using System;
using System.Collections.Generic;

namespace Dashboard.UiItem.Ui0039
{
    /// <summary>
    /// ローカルマシン以下共通定義.xml
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Item")]
    public class DefaultValueModel
    {
        /// <summary> デフォルト値リスト </summary>
        [System.Xml.Serialization.XmlElement("Variables")]
        public DefaultValue2Model Variables;
    }

    public class DefaultValue2Model
    {
        /// <summary> 設定群 </summary>
        [System.Xml.Serialization.XmlElement("Variable")]
        public List<DefaultValue3Model> Variable;
    }

    /// <summary>
    /// Value must parse as an unsigned 32-bit integer; a negative or non-numeric attribute makes
    /// deserialization fail.
    /// </summary>
    public class DefaultValue3Model
    {
        /// <summary> 設定群名称 </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name;
        /// <summary> 設定群のデフォルト値 </summary>
        [System.Xml.Serialization.XmlAttribute("Value")]
        public UInt32 Value;
    }
}
