/*
 * Unit tests for the replacement helpers and for URL joining.
 */
using System.Collections.Generic;
using Microsoft.PerformancePoint.Scorecards;
using Xunit;

namespace ppscd.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ReplaceFirstAppliesOnlyTheFirstMatchingReplacement()
        {
            // The empty pattern and 'nomatch' are skipped. 'test' is the first rule that matches,
            // and it replaces every occurrence, so the 'sql' rule never runs: 'sql-test-test'
            // becomes 'sql-prod-prod'.
            var replacements = new List<Replacement> { new Replacement("", "x"), new Replacement("nomatch", "x"), new Replacement("test", "prod"), new Replacement("sql", "db") };
            Assert.Equal("sql-prod-prod", Replacement.ReplaceFirst("sql-test-test", replacements));
            // A null list returns the input unchanged.
            Assert.Equal("sql-test", Replacement.ReplaceFirst("sql-test", null));
        }

        [Fact]
        public void ReplacePropertyReplacesTheNamedProperty()
        {
            var dataSource = new DataSource { ServerName = "sql-test", DatabaseName = "test" };
            // Only the property chosen by the lambda changes, even though DatabaseName 'test'
            // would match too.
            Replacement.ReplaceProperty(dataSource, x => x.ServerName, new List<Replacement> { new Replacement("test", "prod") });
            Assert.Equal("sql-prod", dataSource.ServerName);
            Assert.Equal("test", dataSource.DatabaseName);
        }

        [Theory]
        [InlineData("file:///", "/tmp/site", "file:///tmp/site")]
        [InlineData("http://server", "sites/bi", "http://server/sites/bi")]
        [InlineData("http://server/", "sites/bi", "http://server/sites/bi")]
        [InlineData("http://server", "/sites/bi", "http://server/sites/bi")]
        public void CombineJoinsWithOneSeparator(string first, string second, string combined)
        {
            Assert.Equal(combined, UrlUtils.Combine(first, second));
        }
    }
}
