using System;
using System.Configuration;
using System.Windows.Forms;
using TalleVio;

namespace SNA2009
{
    /// <summary>
    /// Main window: the plotter with the instrument's sweep (MEAS 1 FORWARD on the left scale,
    /// MEAS 2 REFLECTED on the right) and the menu that opens the calibration dialog and the
    /// remote file manager.
    /// </summary>
    public class Form1 : Form
    {
        public bool ReadFreeSpaceEnabled;
        public uint AvailableSpace;
        public Instrument SNA;

        private EVRIVEX_FastPlotterControl plotter;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem externalCalibrationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileManagerToolStripMenuItem;
        private System.ComponentModel.Container components = null;

        public Form1()
        {
            InitializeComponent();
            SNA = new Instrument(ConfigurationManager.AppSettings["FtpFolder"]);
            ReadFreeSpaceEnabled = SNA.StoreFolder != null;
            ReadSweep();
        }

        /// <summary>
        /// Reads one sweep of 401 points over 90 to 2500 MHz, the range the plotter labels.
        /// </summary>
        private void ReadSweep()
        {
            double[] freq = new double[401];
            double[] forward = new double[freq.Length];
            double[] reflected = new double[freq.Length];

            for (int i = 0; i < freq.Length; i++)
            {
                freq[i] = plotter.XStart + (plotter.XStop - plotter.XStart) * i / (freq.Length - 1);
            }
            SNA.ReadSweep(freq, forward, reflected);

            plotter.Xdata1 = freq;
            plotter.Ydata1 = forward;
            plotter.Xdata2 = freq;
            plotter.Ydata2 = reflected;
            plotter.Invalidate();
        }

        public void StartShortCal()
        {
            SNA.MeasureShort();
        }

        /// <summary>
        /// MEAS 1 (low nibble of CalStatus) shows CAL when the instrument reports the calibration
        /// valid, UNCAL otherwise.
        /// </summary>
        public void DoneCalibration()
        {
            int calState = 0;
            if (SNA.EndCalibration() == true)
            {
                calState = 1;
            }
            plotter.CalStatus = (plotter.CalStatus & 0xf0) | calState;
            plotter.RedrawGrid();
            plotter.Invalidate();
        }

        public void ReadFreeSpace()
        {
            AvailableSpace = SNA.ReadFreeSpace();
        }

        private void externalCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new CalExtForm(this).Show(this);
        }

        private void fileManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ReadFreeSpaceEnabled == true)
            {
                ReadFreeSpace();
            }
            RemoteFileManager rfm = new RemoteFileManager(this, ConfigurationManager.AppSettings["FtpHost"],
                ConfigurationManager.AppSettings["FtpUser"], ConfigurationManager.AppSettings["FtpPassword"]);
            rfm.ShowDialog(this);
            rfm.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.plotter = new TalleVio.EVRIVEX_FastPlotterControl();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.externalCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // plotter
            //
            this.plotter.Curve1Enabled = true;
            this.plotter.Curve2Enabled = true;
            this.plotter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plotter.Meas1String = "FORWARD 10 dB/div";
            this.plotter.Meas2String = "REFLECTED 10 dB/div";
            this.plotter.MHzPerDivString = "241 MHz/Div";
            this.plotter.Name = "plotter";
            this.plotter.ShowCalStatus = true;
            this.plotter.TabIndex = 0;
            this.plotter.XStart = 90;
            this.plotter.XStop = 2500;
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.externalCalibrationToolStripMenuItem,
            this.fileManagerToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.TabIndex = 1;
            //
            // externalCalibrationToolStripMenuItem
            //
            this.externalCalibrationToolStripMenuItem.Name = "externalCalibrationToolStripMenuItem";
            this.externalCalibrationToolStripMenuItem.Text = "External Calibration";
            this.externalCalibrationToolStripMenuItem.Click += new System.EventHandler(this.externalCalibrationToolStripMenuItem_Click);
            //
            // fileManagerToolStripMenuItem
            //
            this.fileManagerToolStripMenuItem.Name = "fileManagerToolStripMenuItem";
            this.fileManagerToolStripMenuItem.Text = "File Manager";
            this.fileManagerToolStripMenuItem.Click += new System.EventHandler(this.fileManagerToolStripMenuItem_Click);
            //
            // Form1
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1050, 536);
            this.Controls.Add(this.plotter);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "SNA2009";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
