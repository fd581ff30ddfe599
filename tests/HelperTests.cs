/*
 * Tests Helper's static path, prefix, release and settings logic against a throwaway product
 * folder in the temp directory. The constructor creates that folder's bin subfolder and points
 * Helper.ProductBinPath at it, so every Helper call in a test resolves below it, and Dispose
 * deletes the whole tree. Each test then drops marker assemblies and config files into it with
 * AddFile and checks what Helper reports.
 */
using System;
using System.IO;
using EntityDocumentation.Data;
using Xunit;

namespace EntityDocumentation.Tests
{
    /// <summary>
    /// Helper keeps its paths in static state, so its tests stay in this one class and do not run
    /// in parallel.
    /// </summary>
    public class HelperTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own uniquely named
        /// folder.
        /// </summary>
        readonly string domain = Path.GetTempPath() + Guid.NewGuid().ToString("N");

        public HelperTests()
        {
            Directory.CreateDirectory(domain + "\\bin");
            // The trailing backslash is given on purpose; the next test expects Helper to read it
            // back without one.
            Helper.ProductBinPath = domain + "\\bin\\";
        }

        public void Dispose()
        {
            Directory.Delete(domain, true);
        }

        /// <summary>
        /// The name is relative to the domain folder. Content defaults to empty because for marker
        /// assemblies only the file's presence matters.
        /// </summary>
        void AddFile(string name, string content = "")
        {
            File.WriteAllText(string.Format("{0}\\{1}", domain, name), content);
        }

        [Fact]
        public void ProductPathsFollowFromTheBinPath()
        {
            // For "C:\Prod\bin\", the expected domain is the bin folder's parent and xmd sits
            // directly below the domain.
            Helper.ProductBinPath = "C:\\Prod\\bin\\";

            Assert.Equal("C:\\Prod\\bin", Helper.ProductBinPath);
            Assert.Equal("C:\\Prod", Helper.ProductDomainPath);
            Assert.Equal("C:\\Prod\\xmd", Helper.ProductXmdPath);
        }

        [Fact]
        public void ProductPrefixFollowsTheMarkerAssembly()
        {
            // No marker assembly exists yet, so an empty prefix is expected.
            Assert.Equal("", Helper.ProductPrefix);

            AddFile("bin\\Exact.Entity.Service.EG.dll");
            Assert.Equal("EG", Helper.ProductPrefix);

            // With both markers present, ESE is expected to win over EG.
            AddFile("bin\\Exact.Entity.ER.ESE.dll");
            Assert.Equal("ESE", Helper.ProductPrefix);

            // Removing the EG marker must still give ESE, so the prefix is expected to be found
            // again on each read rather than cached.
            File.Delete(domain + "\\bin\\Exact.Entity.Service.EG.dll");
            Assert.Equal("ESE", Helper.ProductPrefix);
        }

        [Fact]
        public void ReleaseOfEseComesFromVersionConfig()
        {
            AddFile("bin\\Exact.Entity.ER.ESE.dll");
            // The comment node and the name element are placed so the release has to be picked out
            // by its own element. The expected value is 412.
            AddFile("version.config", "<configuration><name>Product</name><!-- set by the installer --><release>412</release></configuration>");

            Helper.SetProductRelease();

            Assert.Equal("412", Helper.ProductRelease);
        }

        [Fact]
        public void ReleaseOfEgComesFromCurrentBatch()
        {
            AddFile("bin\\Exact.Entity.Service.EG.dll");
            // Both batch keys are present, so reading PreviousBatch (41) instead of CurrentBatch
            // (42) would fail the test.
            AddFile("bin\\baco.ini", "[Batch]\r\nPreviousBatch=41\r\nCurrentBatch=42\r\n");

            Helper.SetProductRelease();

            Assert.Equal("42", Helper.ProductRelease);
        }

        [Fact]
        public void WriteSettingNeedsAnExistingFile()
        {
            // xmd.xml is never created, so WriteSetting is expected to throw rather than create
            // the file.
            Assert.Throws<FileNotFoundException>(() => Helper.WriteSetting(new DocumentHeader(), domain + "\\xmd.xml"));
        }
    }
}
