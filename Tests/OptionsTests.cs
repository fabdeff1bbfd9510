/*
 * Checks that Options round-trips every setting through Save and Reload, and that it converts the
 * interval to milliseconds for each unit.
 */
using Shared;
using Xunit;

namespace Tests
{
    public class OptionsTests : TestBase
    {
        [Fact]
        public void Save_ThenReload_GivesBackEveryValue()
        {
            SaveOptions(o =>
            {
                o.FilterForAttachmentName = "factur-x.xml";
                o.Interval = 3;
                o.IntervalUnit = Options.IntervalUnits.Hours;
                o.LogProcessedFiles = false;
                o.MoveSuccessfullyProcessedPDFFiles = false;
                o.MoveNoneMatchingPDFFiles = false;
            });

            var options = Options.Instance;
            // The expected values include this test's folders, which SaveOptions fills in before
            // applying the changes.
            Assert.Equal(new object[] { AppData, Monitored, Storage, Error, "factur-x.xml", 3, Options.IntervalUnits.Hours, false, false, false },
                new object[] { options.ApplicationDataDirectory, options.MonitoredDirectory, options.StorageDirectory, options.ErrorDirectory,
                    options.FilterForAttachmentName, options.Interval, options.IntervalUnit, options.LogProcessedFiles,
                    options.MoveSuccessfullyProcessedPDFFiles, options.MoveNoneMatchingPDFFiles });
        }

        [Fact]
        public void IntervalInMilliseconds_GivesMillisecondsForEachUnit()
        {
            SaveOptions(o => o.Interval = 2);

            // The unit is changed on the loaded instance without saving, so the conversion follows
            // the current field values.
            Options.Instance.IntervalUnit = Options.IntervalUnits.Seconds;
            Assert.Equal(2000, Options.Instance.IntervalInMilliseconds);
            Options.Instance.IntervalUnit = Options.IntervalUnits.Minutes;
            // Two minutes give 2 × 60 × 1000 = 120000; two hours below give 2 × 3600 × 1000 =
            // 7200000.
            Assert.Equal(120000, Options.Instance.IntervalInMilliseconds);
            Options.Instance.IntervalUnit = Options.IntervalUnits.Hours;
            Assert.Equal(7200000, Options.Instance.IntervalInMilliseconds);
        }
    }
}
