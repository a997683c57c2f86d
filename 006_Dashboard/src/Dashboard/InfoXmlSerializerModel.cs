/*
 * The menu read from Items.xml by XmlSerializer: main items, their sub items and the UI item
 * plugins each sub item holds, with the device and model conditions UiItems checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dashboard
{
    /// <summary>
    /// Maps the root element &lt;Items&gt;. Attributes map by property name, and each repeated
    /// &lt;MiItem&gt; child becomes one list entry. A missing attribute leaves its string property
    /// null.
    /// </summary>
    [XmlRoot("Items")]
    public class InfoXmlSerializerModel
    {
        /// <summary>
        /// Version, Tough and Light stay as raw strings; the serializer does no conversion or check
        /// on them.
        /// </summary>
        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string Tough { get; set; }
        [XmlAttribute] public string Light { get; set; }
        /// <summary>
        /// Initialized here so an Items element with no MiItem children still yields an empty list
        /// rather than null.
        /// </summary>
        [XmlElement("MiItem")] public List<InfoXmlSerializerMiItemModel> MiItems { get; set; } = new List<InfoXmlSerializerMiItemModel>();
    }

    public class InfoXmlSerializerMiItemModel
    {
        [XmlAttribute] public string Name { get; set; }
        /// <summary>
        /// One entry per &lt;SiItem&gt; under the main item, in file order.
        /// </summary>
        [XmlElement("SiItem")] public List<InfoXmlSerializerSiItemModel> SiItems { get; set; } = new List<InfoXmlSerializerSiItemModel>();
    }

    public class InfoXmlSerializerSiItemModel
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlElement("UiItem")] public List<InfoXmlSerializerUiItemModel> UiItems { get; set; } = new List<InfoXmlSerializerUiItemModel>();
    }

    public class InfoXmlSerializerUiItemModel
    {
        [XmlAttribute] public string Name { get; set; }
        /// <summary>
        /// Visible, StartUp and StartUpArg are kept as text, so whoever reads them must parse them.
        /// </summary>
        [XmlAttribute] public string Visible { get; set; }
        [XmlAttribute] public string StartUp { get; set; }
        [XmlAttribute] public string StartUpArg { get; set; }
        /// <summary>
        /// Zero or more &lt;Device&gt; and &lt;Model&gt; child elements that hold the conditions;
        /// when none are present the list is empty.
        /// </summary>
        [XmlElement("Device")] public List<InfoXmlSerializerDeviceIdModel> Devices { get; set; } = new List<InfoXmlSerializerDeviceIdModel>();
        [XmlElement("Model")] public List<InfoXmlSerializerModelIdModel> Models { get; set; } = new List<InfoXmlSerializerModelIdModel>();
    }

    public class InfoXmlSerializerDeviceIdModel
    {
        [XmlAttribute] public string Type { get; set; }
        [XmlAttribute] public string Id { get; set; }
    }

    public class InfoXmlSerializerModelIdModel
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Deliver { get; set; }
        [XmlAttribute] public string Execute { get; set; }
    }
}
