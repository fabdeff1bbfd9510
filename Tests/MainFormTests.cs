/*
 * Drives MainForm through its private controls. It checks that the stored settings appear and that
 * edits are saved. It also checks that a folder which cannot be written blocks the whole save,
 * that the licence line reports no licence, and that each help item opens its address through
 * xdg-open.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Shared;
using Verwaltung;
using Xunit;

namespace Tests
{
    public class MainFormTests : TestBase
    {
        [Fact]
        public void MainForm_ShowsTheSavedSettingsAndSavesTheEditedOnes()
        {
            SaveOptions(o => { o.FilterForAttachmentName = "factur-x.xml"; o.Interval = 3; o.IntervalUnit = Options.IntervalUnits.Hours; o.LogProcessedFiles = false; });
            using (var form = new MainForm())
            {
                // Showing the form makes the controls visible, which PerformClick needs before it
                // raises Click.
                form.Show();
                Assert.Equal(Monitored, GetField<TextBox>(form, "textBoxMonitoredDirectory").Text);
                Assert.Equal("factur-x.xml", GetField<TextBox>(form, "textBoxFilterForAttachmentName").Text);
                Assert.Equal(3, GetField<NumericUpDown>(form, "numericUpDownInterval").Value);
                // Hours is the third unit, so the combo box shows index 2.
                Assert.Equal(2, GetField<ComboBox>(form, "comboBoxIntervalUnit").SelectedIndex);
                Assert.False(GetField<CheckBox>(form, "checkBoxLogProcessedFiles").Checked);

                var newStorage = Path.Combine(Dir, "Neue Ablage");
                GetField<TextBox>(form, "textBoxStorageDirectory").Text = newStorage;
                GetField<NumericUpDown>(form, "numericUpDownInterval").Value = 30;
                // Index 0 is seconds, so the 30 entered becomes 30 × 1000 = 30000 milliseconds
                // after saving.
                GetField<ComboBox>(form, "comboBoxIntervalUnit").SelectedIndex = 0;
                GetField<CheckBox>(form, "checkBoxMoveNoneMatchingPDFFiles").Checked = false;
                GetField<Button>(form, "buttonSave").PerformClick();

                Options.Reload();
                Assert.Equal(newStorage, Options.Instance.StorageDirectory);
                Assert.Equal(30000, Options.Instance.IntervalInMilliseconds);
                Assert.False(Options.Instance.MoveNoneMatchingPDFFiles);
                // The filter was not edited, so saving writes back the value that was loaded.
                Assert.Equal("factur-x.xml", Options.Instance.FilterForAttachmentName);
            }
        }

        [Fact]
        public void MainForm_ShowsAMessageAndSavesNothingWhenAFolderCannotBeWritten()
        {
            SaveOptions();
            var file = Path.Combine(Dir, "Datei");
            File.WriteAllText(file, "");
            using (var form = new MainForm())
            {
                form.Show();
                // A folder below an existing file can neither exist nor be written, so the
                // writability check in ButtonSave_Click fails for it.
                GetField<TextBox>(form, "textBoxErrorDirectory").Text = Path.Combine(file, "Fehler");
                GetField<TextBox>(form, "textBoxFilterForAttachmentName").Text = "factur-x.xml";

                // The message box is modal, so a timer running inside its message loop closes it.
                var messageShown = false;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        messageShown = true;
                        dialog.Close();
                    }
                };
                timer.Start();
                GetField<Button>(form, "buttonSave").PerformClick();
                timer.Stop();

                Assert.True(messageShown);
                Options.Reload();
                // Both the bad folder and the edited filter are discarded; the filter keeps its
                // default, ZUGFeRD-invoice.xml.
                Assert.Equal(Error, Options.Instance.ErrorDirectory);
                Assert.Equal("ZUGFeRD-invoice.xml", Options.Instance.FilterForAttachmentName);
            }
        }

        [Fact]
        public void MainForm_TellsThatThereIsNoValidLicence()
        {
            SaveOptions();
            // The form is never shown here, because the constructor alone sets the licence text.
            using (var form = new MainForm())
            {
                Assert.Contains("keine gültige Lizenz", GetField<Label>(form, "labelLicence").Text);
            }
        }

        [Fact]
        public void MainForm_HelpItemsOpenEveryProductPageWithXdgOpen()
        {
            SaveOptions();
            // xdg-open hands the address to the program named in BROWSER, here a script that records it.
            var opened = Path.Combine(Dir, "geoeffnet.txt");
            var browser = Path.Combine(Dir, "browser.sh");
            File.WriteAllText(browser, $"echo \"$1\" >> '{opened}'\n");
            Environment.SetEnvironmentVariable("BROWSER", "sh " + browser);
            using (var form = new MainForm())
            {
                form.Show();
                // Each click goes through ToolStripMenuItemUrl_Click to OpenUrl, which on Unix
                // starts xdg-open with the item's address.
                foreach (ToolStripItem item in GetField<ToolStripMenuItem>(form, "toolStripMenuItemHelp").DropDownItems)
                    item.PerformClick();
            }

            var expected = new[] { Urls.Product, Urls.Order, Urls.EULA, Urls.Help, Urls.Download, Urls.OtherProducts, Urls.Support };
            // xdg-open runs apart from the test, so the test polls up to 100 times at 100 ms (at
            // most 10 seconds) until all seven addresses are written.
            for (int i = 0; i < 100 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < expected.Length); i++)
                Thread.Sleep(100);
            // Both sides are sorted because the separate browser processes may append in any
            // order.
            Assert.Equal(expected.OrderBy(u => u), File.ReadAllLines(opened).OrderBy(u => u));
        }
    }
}
