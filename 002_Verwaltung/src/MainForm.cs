/*
 * Edits the settings held by Options.Instance. The constructor reloads them and copies each value
 * into its control. The save button copies the controls back and saves, but only after every
 * non-blank folder passes the writability check. The constructor also sets the licence line from
 * ZIELManager and shows the update link once UpdateManager raises OnUpdateAvailable. The help menu
 * items and the update link both end in OpenUrl, which logs a failure to start a browser instead
 * of throwing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Shared;

namespace Verwaltung
{
    /// <summary>
    /// Shows and saves the settings, tells the licence state and offers the product pages and a found update.
    /// </summary>
    public partial class MainForm : Form
    {
        private UpdateManager _updateManager;

        public MainForm()
        {
            InitializeComponent();

            // Reloading first makes the controls show the stored settings rather than whatever the
            // shared instance held before.
            Options.Reload();
            textBoxApplicationDataDirectory.Text = Options.Instance.ApplicationDataDirectory;
            textBoxMonitoredDirectory.Text = Options.Instance.MonitoredDirectory;
            textBoxStorageDirectory.Text = Options.Instance.StorageDirectory;
            textBoxErrorDirectory.Text = Options.Instance.ErrorDirectory;
            textBoxFilterForAttachmentName.Text = Options.Instance.FilterForAttachmentName;
            numericUpDownInterval.Value = Options.Instance.Interval;
            // The enum value is used as the list index, so IntervalUnits must keep the order of
            // the items Sekunden, Minuten, Stunden; Hours gives index 2.
            comboBoxIntervalUnit.SelectedIndex = (int)Options.Instance.IntervalUnit;
            checkBoxLogProcessedFiles.Checked = Options.Instance.LogProcessedFiles;
            checkBoxMoveSuccessfullyProcessedPDFFiles.Checked = Options.Instance.MoveSuccessfullyProcessedPDFFiles;
            checkBoxMoveNoneMatchingPDFFiles.Checked = Options.Instance.MoveNoneMatchingPDFFiles;

            labelLicence.Text = new ZIELManager().Valid ? "Lizenz: gültig" : "Lizenz: keine gültige Lizenz vorhanden";

            _updateManager = new UpdateManager();
            // The link stays hidden until this event fires, and the handler only changes its
            // visibility.
            _updateManager.OnUpdateAvailable += (sender, e) => linkLabelUpdate.Visible = true;
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is saved as long as one of the given folders cannot be written to.
                foreach (var directory in new[] { textBoxApplicationDataDirectory.Text, textBoxMonitoredDirectory.Text, textBoxStorageDirectory.Text, textBoxErrorDirectory.Text })
                {
                    // Blank entries skip the check, and the attachment filter is never checked.
                    // The first folder that fails shows the message and returns before anything is
                    // copied into Options.Instance.
                    if (!string.IsNullOrWhiteSpace(directory) && !Processor.GetCanWriteToDirectory(directory))
                    {
                        MessageBox.Show($"In das Verzeichnis \"{directory}\" kann nicht geschrieben werden. Die Einstellungen wurden nicht gespeichert.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                Options.Instance.ApplicationDataDirectory = textBoxApplicationDataDirectory.Text;
                Options.Instance.MonitoredDirectory = textBoxMonitoredDirectory.Text;
                Options.Instance.StorageDirectory = textBoxStorageDirectory.Text;
                Options.Instance.ErrorDirectory = textBoxErrorDirectory.Text;
                Options.Instance.FilterForAttachmentName = textBoxFilterForAttachmentName.Text;
                // The control's maximum is int.MaxValue, so the decimal value fits the cast.
                Options.Instance.Interval = (int)numericUpDownInterval.Value;
                Options.Instance.IntervalUnit = (Options.IntervalUnits)comboBoxIntervalUnit.SelectedIndex;
                Options.Instance.LogProcessedFiles = checkBoxLogProcessedFiles.Checked;
                Options.Instance.MoveSuccessfullyProcessedPDFFiles = checkBoxMoveSuccessfullyProcessedPDFFiles.Checked;
                Options.Instance.MoveNoneMatchingPDFFiles = checkBoxMoveNoneMatchingPDFFiles.Checked;
                Options.Instance.Save();
            }
            catch (Exception exception)
            {
                // Any failure while checking or saving is only logged, and the user sees no
                // message. Values already copied into Options.Instance stay there unsaved.
                Log.LogException(exception);
            }
        }

        private void ToolStripMenuItemUrl_Click(object sender, EventArgs e)
        {
            // Each help item carries its address in Tag, set when the menu is built, so this one
            // handler serves all seven items.
            OpenUrl((string)((ToolStripItem)sender).Tag);
        }

        private void LinkLabelUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenUrl(Urls.Download);
        }

        private void OpenUrl(string url)
        {
            try
            {
                // Mono's shell execute does not hand an address to xdg-open, so it is called directly there.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", url);
                else
                    Process.Start(url);
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }
    }
}
