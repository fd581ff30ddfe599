// Stands in for the host product's entity metadata.
using System.Collections.Generic;
using System.Xml.Serialization;
using Exact.Services.MetaModel.Entity.Data;
using HostProduct;

namespace Exact.Services.MetaModel.Entity
{
    public class Metadata
    {
        /// <summary>
        /// Reads xmd\entity\&lt;name&gt;.xml below the product folder.
        /// </summary>
        public MetadataEntity Retrieve(string name)
        {
            return Product.Read<MetadataEntity>("xmd", "entity", name + ".xml");
        }
    }
}

namespace Exact.Services.MetaModel.Entity.Data
{
    public class MetadataEntity
    {
        public MetadataOperationPermissions OperationPermissions { get; set; }
        public MetadataInterface Interface { get; set; }
    }

    public class MetadataOperationPermissions
    {
        [XmlArrayItem("Operation")]
        public List<string> Operations { get; set; }
    }

    public class MetadataInterface
    {
        public string KeyProperty { get; set; }
        public List<MetadataProperty> Properties { get; set; }
    }

    public class MetadataProperty
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Caption { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        [XmlAttribute]
        public string Type { get; set; }
        [XmlAttribute]
        public bool Mandatory { get; set; }
        [XmlAttribute]
        public string SourceName { get; set; }
        [XmlAttribute]
        public int Length { get; set; }
        [XmlAttribute]
        public int Scale { get; set; }
        [XmlAttribute]
        public string DefaultValue { get; set; }
        [XmlAttribute]
        public string LowerRange { get; set; }
        [XmlAttribute]
        public string UpperRange { get; set; }
        [XmlAttribute]
        public string AllowedCharacters { get; set; }
        [XmlAttribute]
        public bool AutoIncrement { get; set; }
        [XmlAttribute]
        public bool NumericString { get; set; }
        [XmlAttribute]
        public bool RightAligned { get; set; }
        [XmlAttribute]
        public bool Unsigned { get; set; }
        [XmlAttribute]
        public bool UpperCase { get; set; }
        [XmlAttribute]
        public bool ZeroEqualsNull { get; set; }
        [XmlAttribute]
        public bool ZeroFill { get; set; }
        [XmlAttribute]
        public string SelectionValues { get; set; }
    }
}
