using System.Drawing;
using System.Windows.Forms;

namespace Verwaltung
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.toolStripMenuItemHelp = new ToolStripMenuItem();
            this.labelApplicationDataDirectory = new Label();
            this.textBoxApplicationDataDirectory = new TextBox();
            this.labelMonitoredDirectory = new Label();
            this.textBoxMonitoredDirectory = new TextBox();
            this.labelStorageDirectory = new Label();
            this.textBoxStorageDirectory = new TextBox();
            this.labelErrorDirectory = new Label();
            this.textBoxErrorDirectory = new TextBox();
            this.labelFilterForAttachmentName = new Label();
            this.textBoxFilterForAttachmentName = new TextBox();
            this.labelInterval = new Label();
            this.numericUpDownInterval = new NumericUpDown();
            this.comboBoxIntervalUnit = new ComboBox();
            this.checkBoxLogProcessedFiles = new CheckBox();
            this.checkBoxMoveSuccessfullyProcessedPDFFiles = new CheckBox();
            this.checkBoxMoveNoneMatchingPDFFiles = new CheckBox();
            this.labelLicence = new Label();
            this.linkLabelUpdate = new LinkLabel();
            this.buttonSave = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
            this.SuspendLayout();
            //
            // menuStrip
            //
            this.menuStrip.Items.Add(this.toolStripMenuItemHelp);
            //
            // toolStripMenuItemHelp
            //
            this.toolStripMenuItemHelp.Text = "&Hilfe";
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Produktseite", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.Product });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Bestellen", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.Order });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Lizenzvertrag (EULA)", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.EULA });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Online-Hilfe", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.Help });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Download", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.Download });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Weitere Produkte", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.OtherProducts });
            this.toolStripMenuItemHelp.DropDownItems.Add(new ToolStripMenuItem("Produktsupport", null, this.ToolStripMenuItemUrl_Click) { Tag = Urls.Support });
            //
            // labels and text boxes of the folders and the filter
            //
            this.labelApplicationDataDirectory.Text = "Datenverzeichnis:";
            this.labelApplicationDataDirectory.SetBounds(12, 38, 200, 20);
            this.textBoxApplicationDataDirectory.SetBounds(220, 35, 360, 20);
            this.labelMonitoredDirectory.Text = "Überwachtes Verzeichnis:";
            this.labelMonitoredDirectory.SetBounds(12, 66, 200, 20);
            this.textBoxMonitoredDirectory.SetBounds(220, 63, 360, 20);
            this.labelStorageDirectory.Text = "Ablageverzeichnis:";
            this.labelStorageDirectory.SetBounds(12, 94, 200, 20);
            this.textBoxStorageDirectory.SetBounds(220, 91, 360, 20);
            this.labelErrorDirectory.Text = "Fehlerverzeichnis:";
            this.labelErrorDirectory.SetBounds(12, 122, 200, 20);
            this.textBoxErrorDirectory.SetBounds(220, 119, 360, 20);
            this.labelFilterForAttachmentName.Text = "Filter für den Anlagennamen:";
            this.labelFilterForAttachmentName.SetBounds(12, 150, 200, 20);
            this.textBoxFilterForAttachmentName.SetBounds(220, 147, 360, 20);
            //
            // interval
            //
            this.labelInterval.Text = "Intervall:";
            this.labelInterval.SetBounds(12, 178, 200, 20);
            this.numericUpDownInterval.Maximum = int.MaxValue;
            this.numericUpDownInterval.SetBounds(220, 175, 100, 20);
            this.comboBoxIntervalUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxIntervalUnit.Items.AddRange(new object[] { "Sekunden", "Minuten", "Stunden" });
            this.comboBoxIntervalUnit.SetBounds(330, 175, 120, 20);
            //
            // switches
            //
            this.checkBoxLogProcessedFiles.Text = "Verarbeitete Dateien protokollieren";
            this.checkBoxLogProcessedFiles.SetBounds(12, 206, 568, 22);
            this.checkBoxMoveSuccessfullyProcessedPDFFiles.Text = "Erfolgreich verarbeitete PDF-Dateien in das Ablageverzeichnis verschieben";
            this.checkBoxMoveSuccessfullyProcessedPDFFiles.SetBounds(12, 234, 568, 22);
            this.checkBoxMoveNoneMatchingPDFFiles.Text = "PDF-Dateien ohne passende Anlage in das Fehlerverzeichnis verschieben";
            this.checkBoxMoveNoneMatchingPDFFiles.SetBounds(12, 262, 568, 22);
            //
            // licence, update notice and saving
            //
            this.labelLicence.SetBounds(12, 298, 568, 20);
            this.linkLabelUpdate.Text = "Eine neue Version ist verfügbar. Zum Download ...";
            this.linkLabelUpdate.Visible = false;
            this.linkLabelUpdate.SetBounds(12, 322, 400, 20);
            this.linkLabelUpdate.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelUpdate_LinkClicked);
            this.buttonSave.Text = "Speichern";
            this.buttonSave.SetBounds(480, 318, 100, 26);
            this.buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            //
            // MainForm
            //
            this.ClientSize = new Size(592, 356);
            this.Controls.AddRange(new Control[] {
                this.menuStrip,
                this.labelApplicationDataDirectory, this.textBoxApplicationDataDirectory,
                this.labelMonitoredDirectory, this.textBoxMonitoredDirectory,
                this.labelStorageDirectory, this.textBoxStorageDirectory,
                this.labelErrorDirectory, this.textBoxErrorDirectory,
                this.labelFilterForAttachmentName, this.textBoxFilterForAttachmentName,
                this.labelInterval, this.numericUpDownInterval, this.comboBoxIntervalUnit,
                this.checkBoxLogProcessedFiles, this.checkBoxMoveSuccessfullyProcessedPDFFiles, this.checkBoxMoveNoneMatchingPDFFiles,
                this.labelLicence, this.linkLabelUpdate, this.buttonSave });
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ZUGFeRD Invoice Extractor - Verwaltung";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MenuStrip menuStrip;
        private ToolStripMenuItem toolStripMenuItemHelp;
        private Label labelApplicationDataDirectory;
        private TextBox textBoxApplicationDataDirectory;
        private Label labelMonitoredDirectory;
        private TextBox textBoxMonitoredDirectory;
        private Label labelStorageDirectory;
        private TextBox textBoxStorageDirectory;
        private Label labelErrorDirectory;
        private TextBox textBoxErrorDirectory;
        private Label labelFilterForAttachmentName;
        private TextBox textBoxFilterForAttachmentName;
        private Label labelInterval;
        private NumericUpDown numericUpDownInterval;
        private ComboBox comboBoxIntervalUnit;
        private CheckBox checkBoxLogProcessedFiles;
        private CheckBox checkBoxMoveSuccessfullyProcessedPDFFiles;
        private CheckBox checkBoxMoveNoneMatchingPDFFiles;
        private Label labelLicence;
        private LinkLabel linkLabelUpdate;
        private Button buttonSave;
    }
}
