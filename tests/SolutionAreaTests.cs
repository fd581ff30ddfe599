/*
 * Round-trips SolutionArea objects through the save path, which wraps them in a DocumentHeader and
 * writes it with Helper.WriteSetting, and reads them back with DataContractSerializer. One test
 * checks that nested entity and action documentation survives. The others check how SavedVersion,
 * BuildSaveVersion and the per-feature CurrentVersion/CurrentVersionVerified pair interact. New
 * areas save "1", areas read without a version report 0 until verified, and a higher saved version
 * is kept.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using EntityDocumentation.Data;
using Xunit;

namespace EntityDocumentation.Tests
{
    public class SolutionAreaTests
    {
        /// <summary>
        /// Saves the area in a header through Helper.WriteSetting, as ClickSave does, and reads it
        /// back with DataContractSerializer, as ReadSetting does.
        /// </summary>
        static SolutionArea SaveAndReadBack(SolutionArea area)
        {
            // GetTempFileName creates an empty file, which WriteSetting needs to exist.
            string fileName = Path.GetTempFileName();
            try
            {
                // The header is the serialized type, so the area travels as the only item of its
                // list.
                DocumentHeader header = new DocumentHeader { SolutionArea = new SolutionAreaList { area } };
                Helper.WriteSetting<DocumentHeader>(header, fileName);
                using (FileStream stream = new FileStream(fileName, FileMode.Open))
                {
                    return ((DocumentHeader)new DataContractSerializer(typeof(DocumentHeader)).ReadObject(stream)).SolutionArea[0];
                }
            }
            finally
            {
                // The file is removed even when writing or reading throws.
                File.Delete(fileName);
            }
        }

        [Fact]
        public void DocumentationOfEntitiesAndActionsIsSaved()
        {
            // Data.Action is qualified because the using for System also brings System.Action into
            // scope, which would make a bare Action ambiguous.
            SolutionArea area = new SolutionArea(true)
            {
                EntityList = new EntityList
                {
                    new Entity { Name = "GLAccount", CanRestCreate = true, PropertyList = new PropertyList { new Property { Name = "Code", Remarks = "Account code" } } }
                },
                ActionList = new ActionList
                {
                    new Data.Action { Name = "PostEntry", OutputPropertyList = new PropertyList { new Property { Name = "Amount.Posted", NameKnownInRest = "Amount_Posted" } } }
                }
            };

            SolutionArea read = SaveAndReadBack(area);

            Assert.True(read.EntityList[0].CanRestCreate);
            Assert.Equal("Account code", read.EntityList[0].PropertyList[0].Remarks);
            Assert.Equal("Amount_Posted", read.ActionList[0].OutputPropertyList[0].NameKnownInRest);
        }

        [Fact]
        public void NewAreaSavesTheLatestVersion()
        {
            SolutionArea area = new SolutionArea(true) { Name = "xmd\\finance.config" };

            // BuildSaveVersion must run before saving so the version is written; the second assert
            // shows "1" survives the round trip.
            area.BuildSaveVersion();

            Assert.Equal("1", area.SavedVersion);
            Assert.Equal("1", SaveAndReadBack(area).SavedVersion);
        }

        [Fact]
        public void AreaSavedWithoutVersionNeedsPatchingUntilVerified()
        {
            // SavedVersion is never set, so the area comes back with no saved version, and the
            // feature is expected to report version 0.
            SolutionArea area = SaveAndReadBack(new SolutionArea(true) { Name = "xmd\\finance.config" });

            Assert.Equal(0, area.CurrentVersion(FeatureEnum.ImportFromServiceLocator));

            // Verifying the feature is expected to raise its version from 0 to 1. BuildSaveVersion
            // then records "1".
            area.CurrentVersionVerified(FeatureEnum.ImportFromServiceLocator);
            Assert.Equal(1, area.CurrentVersion(FeatureEnum.ImportFromServiceLocator));

            area.BuildSaveVersion();
            Assert.Equal("1", area.SavedVersion);

            // An area built with the parameterless constructor is also expected to reach 1 after
            // verification.
            area = new SolutionArea();
            area.CurrentVersionVerified(FeatureEnum.ImportFromServiceLocator);
            Assert.Equal(1, area.CurrentVersion(FeatureEnum.ImportFromServiceLocator));
        }

        [Fact]
        public void HigherSavedVersionIsKept()
        {
            SolutionArea area = SaveAndReadBack(new SolutionArea(true) { SavedVersion = "2" });

            // Verification must not lower a saved "2" to 1, and BuildSaveVersion must keep "2".
            area.CurrentVersionVerified(FeatureEnum.ImportFromServiceLocator);

            Assert.Equal(2, area.CurrentVersion(FeatureEnum.ImportFromServiceLocator));
            area.BuildSaveVersion();
            Assert.Equal("2", area.SavedVersion);
        }
    }
}
