/*
 * Tests Importer inside the test process. Before any test runs, the static constructor writes a
 * config with two Location rules and a workspace, then makes their folder the current directory,
 * because the settings are read from the working folder. All tests share that one folder and
 * config.
 */
using System;
using System.IO;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;
using Xunit;

namespace ppscd.Tests
{
    /// <summary>
    /// Importer in this process, with a ppcd.config in a folder of its own made the working folder,
    /// since the settings are read from there once a process
    /// </summary>
    public class ImporterTests
    {
        private static readonly string Folder = Directory.CreateTempSubdirectory("ppscd").FullName;
        private static readonly string Site = Path.Combine(Folder, "site");

        static ImporterTests()
        {
            // Order matters here, because the first matching rule wins. If the general /sites/old
            // rule came first, the Content list would land under Site instead of at Moved.
            File.WriteAllText(Path.Combine(Folder, "ppcd.config"), $@"<PerformancePoint DestinationServer='file:///' SiteCollectionPath='{Site}'>
  <Location Replace='/sites/old/Lists/Content' With='/sites/old/Lists/Moved' />
  <Location Replace='/sites/old' With='{Site}' />
</PerformancePoint>");
            // Chart depends on 'Missing', which no item in the workspace defines.
            File.WriteAllText(Path.Combine(Folder, "ws.ddwx"), @"<Workspace>
  <DataSource Name='Orders' ListUrl='/sites/old/Data Connections' />
  <ReportView Name='Chart' ListUrl='/sites/old/Data Connections'><Dependency Name='Missing' /></ReportView>
  <ReportView Name='Portal' ListUrl='/sites/old/Lists/Content' />
</Workspace>");
            Directory.SetCurrentDirectory(Folder);
        }

        [Fact]
        public void InitializeImportMapsLocationsByTheFirstMatchingReplacement()
        {
            var importer = new Importer();
            importer.InitializeImport("ws.ddwx", Site);
            // Orders matches the /sites/old rule, and the assertion expects it relative to the
            // site as 'Data Connections'. Portal matches only the first rule, so it stays the full
            // '/sites/old/Lists/Moved'.
            Assert.Equal(new[] { "Data Connections", "/sites/old/Lists/Moved" }, importer.GetPerformancePointItemsDeployLocation());
        }

        [Fact]
        public void ImportThrowsForMissingDependencyWhenNotIgnored()
        {
            var importer = new Importer { IgnoreMissingDependencies = false };
            importer.InitializeImport(Path.Combine(Folder, "ws.ddwx"), Site);
            // The exception message must name the missing dependency.
            Assert.Contains("Missing", Assert.Throws<InvalidOperationException>(() => importer.Import()).Message);
        }
    }
}
