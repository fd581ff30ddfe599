// Stands in for the host product's service locator.
using System.Collections.Generic;
using System.Xml.Serialization;
using HostProduct;

namespace Exact.Services.Utilities.Locator
{
    public static class ServiceLocator
    {
        /// <summary>
        /// Reads the locator file at the given path, relative to the product folder, e.g.
        /// "xmd\exact.servicelocation.finance.config".
        /// </summary>
        public static Configuration Current(string serviceLocator)
        {
            return Product.Read<Configuration>(serviceLocator);
        }
    }

    public class Configuration
    {
        public List<Service> Services { get; set; }
        public List<Action> Actions { get; set; }

        public class Service
        {
            [XmlAttribute]
            public string Name { get; set; }
            [XmlAttribute]
            public string OperationsProviderName { get; set; }
            [XmlAttribute]
            public string EntitiesOperationsProviderName { get; set; }
            [XmlAttribute]
            public string MetadataProviderName { get; set; }
            [XmlAttribute]
            public string FixedCriteriaPath { get; set; }
        }

        public class Action
        {
            [XmlAttribute]
            public string Name { get; set; }
            [XmlAttribute]
            public string OperationsProviderName { get; set; }
        }
    }
}
