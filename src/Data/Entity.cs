/*
 * Describes one documented entity as a data contract: its provider names, which operations it
 * supports directly and through REST, its metadata and browse settings, and its own property list.
 * The derived members are not data members and are computed from stored fields on each read.
 * EntityList keeps entities in an observable collection so bound views follow changes.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class Entity
    {
        [DataMember]
        public string Name { get; set; } 
        /// <summary>
        /// Same rule as for actions: dots and spaces become underscores, so "Account.Bank Link"
        /// gives "Account_Bank_Link"; a null Name throws.
        /// </summary>
        public string NameKnownInRest { get { return Name.Replace(".", "_").Replace(" ", "_"); } } 

        [DataMember]
        public string EntityProviderName { get; set; }
        [DataMember]
        public bool CanCreate { get; set; }
        [DataMember]
        public bool CanRetrieve { get; set; }
        [DataMember]
        public bool CanUpdate { get; set; }
        [DataMember]
        public bool CanDelete { get; set; }
        [DataMember]
        public bool CanSave { get; set; }
        [DataMember]
        public bool CanOpenNew { get; set; }
        [DataMember]
        public bool CanValidate { get; set; }
        [DataMember]
        public bool CanRestCreate { get; set; }
        [DataMember]
        public bool CanRestRetrieve { get; set; }
        [DataMember]
        public bool CanRestUpdate { get; set; }
        [DataMember]
        public bool CanRestDelete { get; set; }
        [DataMember]
        public bool IsMetadataGenerated { get; set; }
        /// <summary>
        /// True only when a metadata provider name is set; an empty string counts as none.
        /// </summary>
        public bool IsDynamicMetadata { get { return !string.IsNullOrEmpty(MetadataProviderName); } }
        [DataMember]
        public string MetadataProviderName { get; set; }
        [DataMember]
        public bool SupportRetrieveSet { get; set; }
        [DataMember]
        public bool IsBrowseEntity { get; set; }
        [DataMember]
        public string EntitiesProviderName { get; set; }
        [DataMember]
        public string FixedCriteria { get; set; }
        /// <summary>
        /// Empty or null criteria both count as no fixed criteria.
        /// </summary>
        public bool HasFixedCriteria { get { return !string.IsNullOrEmpty(FixedCriteria); } }

        [DataMember]
        public bool SupportSorting { get; set; }
        [DataMember]
        public string AvailableSinceRelease { get; set; }
        [DataMember]
        public string IntroducedByTeam { get; set; }
        [DataMember]
        public string IntroducedForProject { get; set; }
        [DataMember]
        public string Remarks { get; set; }
        [DataMember]
        public string EntityURL { get; set; }
        /// <summary>
        /// Not created by the class, so it is null until assigned or filled in by deserialization.
        /// </summary>
        [DataMember]
        public PropertyList PropertyList { get; set; }
    }

    public class EntityList : ObservableCollection<Entity>
    {
        public EntityList()
        {
        }
    }
}
