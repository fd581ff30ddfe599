// Stands in for the host product's action metadata.
using System.Collections.Generic;
using System.Xml.Serialization;
using Exact.Services.MetaModel.Action.Data;
using HostProduct;

namespace Exact.Services.MetaModel.Action
{
    public class Metadata
    {
        /// <summary>
        /// Reads the Input part of xmd\action\&lt;name&gt;.xml below the product folder.
        /// </summary>
        public MetadataAction RetrieveInputMetadata(string name)
        {
            return Read(name).Input;
        }

        /// <summary>
        /// Reads the Output part of xmd\action\&lt;name&gt;.xml below the product folder.
        /// </summary>
        public MetadataAction RetrieveOutputMetadata(string name)
        {
            return Read(name).Output;
        }

        static ActionDefinition Read(string name)
        {
            return Product.Read<ActionDefinition>("xmd", "action", name + ".xml");
        }
    }

    /// <summary>
    /// Root of an action's metadata file.
    /// </summary>
    public class ActionDefinition
    {
        public MetadataAction Input { get; set; }
        public MetadataAction Output { get; set; }
    }
}

namespace Exact.Services.MetaModel.Action.Data
{
    public class MetadataAction
    {
        public List<MetadataProperty> Properties { get; set; }
    }

    public class MetadataProperty
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public bool Mandatory { get; set; }
        [XmlAttribute]
        public int Length { get; set; }
        [XmlAttribute]
        public int Scale { get; set; }
        [XmlAttribute]
        public string SelectionValues { get; set; }
    }
}
