/*
 * Holds the serializable description of an action provider with its release, team and project
 * fields, plus an observable list of providers for binding to views.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class ActionProvider
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string AvailableSinceRelease { get; set; }
        [DataMember]
        public string IntroducedByTeam { get; set; }
        [DataMember]
        public string IntroducedForProject { get; set; }

    }

    public class ActionProviderList : ObservableCollection<ActionProvider>
    {
        public ActionProviderList()
        {
        }
    }
}
