/*
 * Top-level documentation record for one product: its solution areas and its entity, entities and
 * action provider lists, with everything but Prefix written by a data-contract serializer.
 */
using System.Runtime.Serialization;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class DocumentHeader
    {
        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public SolutionAreaList SolutionArea { get; set; }

        [DataMember]
        public EntityProviderList EntityProvider { get; set; }
        [DataMember]
        public EntitiesProviderList EntitiesProvider { get; set; }
        [DataMember]
        public ActionProviderList ActionProvider { get; set; }

        /// <summary>
        /// Not a data member, so it is not saved; MainWindow sets it after loading to the prefix
        /// the file was read for.
        /// </summary>
        public string Prefix { get; set; }
    }

    public enum FeatureEnum : int
    {
        /// <summary>
        /// Each value is an index into a SolutionArea version list.
        /// </summary>
        ImportFromServiceLocator,
    }
}
