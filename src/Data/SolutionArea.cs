/*
 * Documents one solution area: its service locator, entities and actions, and a per-feature
 * version list saved as a dotted string. currentVersion holds one number per FeatureEnum value,
 * and latestVersion holds the numbers this code supports. Both lists start null after the
 * parameterless constructor and are built on first use, from SavedVersion when it is set.
 * BuildSaveVersion turns the current list back into SavedVersion before the header is written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class SolutionArea
    {
        List<int> currentVersion;
        List<int> latestVersion;

        public SolutionArea()
        {
        }

        /// <summary>
        /// Used for a new area: starts the current versions equal to the latest ones, so with one
        /// feature both become [1].
        /// </summary>
        public SolutionArea(bool newVersion)
        {
            currentVersion = new List<int>();

            SetLatestVersion();

            foreach(int val in latestVersion)
            {
                currentVersion.Add(val);
            }
        }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ServiceLocator { get; set; }
        [DataMember]
        public string Descripion { get; set; }
        [DataMember]
        public EntityList EntityList { get; set; }
        [DataMember]
        public ActionList ActionList { get; set; }
        [DataMember]
        public string SavedVersion { get; set; }
        public FeatureEnum Feature { get; set; }

        void SetLatestVersion()
        {
            latestVersion = new List<int>();

            BuildFirstVersionList(latestVersion);
            // Only ImportFromServiceLocator has a latest version above zero.
            latestVersion[(int)FeatureEnum.ImportFromServiceLocator] = 1; //reset this to version 1 after calling this method
        }

        /// <summary>
        /// Pads the list with zeros up to the highest FeatureEnum value plus one entry; a list that
        /// is already long enough is left unchanged.
        /// </summary>
        void BuildFirstVersionList(List<int> version)
        {
            int count = 0;
            foreach (FeatureEnum feature in Enum.GetValues(typeof(FeatureEnum)))
            {
                count = (int)feature;
            }

            // With ImportFromServiceLocator = 0 as the only value, count is 0 and an empty list
            // gets exactly one zero.
            for (int i = version.Count; i <= count; i++)
            {
                version.Add(0);
            }
        }

        void SetVersion()
        {
            currentVersion = new List<int>();

            if (latestVersion == null)
            {
                SetLatestVersion();
            }
            if (!string.IsNullOrEmpty(SavedVersion))
            {
                // "1.0" gives [1, 0]; a part that is not a number makes Convert.ToInt32 throw.
                string[] strCollection = SavedVersion.Split('.');

                foreach (string str in strCollection)
                {
                    currentVersion.Add(Convert.ToInt32(str));
                }
            }

            // Pads a short or empty saved version, so an area saved before a feature existed reads
            // version 0 for it.
            BuildFirstVersionList(currentVersion);
        }

        /// <summary>
        /// Joins the current versions with dots, so [1] becomes "1" and [1, 0] becomes "1.0"; the
        /// trailing dot is trimmed.
        /// </summary>
        public void BuildSaveVersion()
        {
            SavedVersion = string.Empty;

            if (currentVersion == null)
            {
                SetVersion();
            }
            foreach (int val in currentVersion)
            {
                SavedVersion += string.Format("{0}.", val);
            }
            if (!string.IsNullOrEmpty(SavedVersion))
            {
                SavedVersion = SavedVersion.Remove(SavedVersion.Length - 1);
            }
        }

        public int CurrentVersion(FeatureEnum feature)
        {
            if (currentVersion == null)
            {
                SetVersion();
            }

            return currentVersion[(int)feature];
        }

        /// <summary>
        /// Raises the feature's current version to the latest one and never lowers it.
        /// </summary>
        public void CurrentVersionVerified(FeatureEnum feature)
        {
            int index = (int)feature;
            if (currentVersion == null)
            {
                SetVersion();
            }
            if (currentVersion[index] < latestVersion[index])
            {
                currentVersion[index] = latestVersion[index];                
            }
        }
    }

    public class SolutionAreaList : ObservableCollection<SolutionArea>
    {
        public SolutionAreaList() : base()
        {
        }
    }

}
