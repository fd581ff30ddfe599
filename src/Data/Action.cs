/*
 * Describes one documented action and its input and output property lists as a data contract, so
 * only the [DataMember] properties are serialized and the derived name and flags are recomputed
 * from them. ActionList holds actions in an observable collection so bound views follow adds and
 * removals.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class Action
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Replaces dots and spaces with underscores, so "Sales Order.Post" becomes
        /// "Sales_Order_Post"; throws if Name is null.
        /// </summary>
        public string NameKnownInRest { get { return Name.Replace(".", "_").Replace(" ", "_"); } } 
        [DataMember]
        public string ActionProviderName { get; set; }

        [DataMember]
        public bool CanVerify { get; set; }
        [DataMember]
        public bool CanProcess { get; set; }

        /// <summary>
        /// False both for a missing list and for an empty one.
        /// </summary>
        public bool HasInputProperty { get { return InputPropertyList != null && (InputPropertyList.Count > 0); } }
        [DataMember]
        public PropertyList InputPropertyList { get; set; }
        public bool HasOutputProperty { get { return OutputPropertyList != null && (OutputPropertyList.Count > 0); } }
        [DataMember]
        public PropertyList OutputPropertyList { get; set; }

        [DataMember]
        public string AvailableSinceRelease { get; set; }
        [DataMember]
        public string IntroducedByTeam { get; set; }
        [DataMember]
        public string IntroducedForProject { get; set; }
        [DataMember]
        public string Remarks { get; set; }
    }

    public class ActionList : ObservableCollection<Action>
    {
        public ActionList()
        {
        }
    }
}
