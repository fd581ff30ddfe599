/*
 * Describes one documented property as a data contract, with an observable list type used by
 * entities and by action inputs and outputs.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class Property
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Stored and serialized here, unlike Entity and Action, where this name is derived from
        /// Name.
        /// </summary>
        [DataMember]
        public string NameKnownInRest { get; set; }
        [DataMember]
        public string AvailableSinceRelease { get; set; }
        [DataMember]
        public string IntroducedByTeam { get; set; }
        [DataMember]
        public string IntroducedForProject { get; set; }
        [DataMember]
        public string Remarks { get; set; }
        [DataMember]
        public string PropertyURL { get; set; }
    }

    public class PropertyList : ObservableCollection<Property>
    {
        public PropertyList()
        {
        }
    }
}
