/*
 * Shows a small fixed tool-window dialog for external detector calibration and passes its button
 * clicks to the owning Form1. FORWARD calls StartShortCal and leaves the dialog open. DONE calls
 * DoneCalibration and then closes it. REFLECTED only closes. The constructor sets the owner, and
 * the handlers use it without a null check.
 */
namespace SNA2009
{
    using RibbonStyle;
    using System;
    using System.Windows.Forms;

    public class CalExtForm : Form
    {
        /// <summary>
        /// Set once by the constructor. The FORWARD and DONE handlers dereference it, so a null
        /// owner throws on the first of those clicks.
        /// </summary>
        public Form1 Main_Control;
        private RibbonMenuButton btnRfl;
        private RibbonMenuButton btnFwd;
        private Label label18;
        private Label label1;
        private RibbonMenuButton btnDoneCal;
        private System.ComponentModel.Container components = null;

        public CalExtForm(Form1 main_Control)
        {
            bool initialized = false;
            try
            {
                this.InitializeComponent();
                this.Main_Control = main_Control;
                initialized = true;
            }
            finally
            {
                // If construction throws, the partly built form is disposed before the exception
                // leaves the constructor.
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        private void InitializeComponent()
        {
            this.btnRfl = new RibbonStyle.RibbonMenuButton();
            this.btnFwd = new RibbonStyle.RibbonMenuButton();
            this.label18 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDoneCal = new RibbonStyle.RibbonMenuButton();
            base.SuspendLayout();
            this.btnRfl.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
            this.btnRfl.BackColor = System.Drawing.Color.Transparent;
            this.btnRfl.ColorBase = System.Drawing.Color.Gray;
            this.btnRfl.ColorBaseStroke = System.Drawing.Color.FromArgb(100, 76, 76, 76);
            this.btnRfl.ColorOn = System.Drawing.Color.Lime;
            this.btnRfl.ColorOnStroke = System.Drawing.Color.FromArgb(100, 0, 153, 0);
            this.btnRfl.ColorPress = System.Drawing.Color.LimeGreen;
            this.btnRfl.ColorPressStroke = System.Drawing.Color.FromArgb(100, 18, 76, 18);
            this.btnRfl.FadingSpeed = 100;
            this.btnRfl.FlatAppearance.BorderSize = 0;
            this.btnRfl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRfl.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnRfl.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnRfl.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnRfl.ImageOffset = 0;
            this.btnRfl.IsPressed = false;
            this.btnRfl.KeepPress = false;
            this.btnRfl.Location = new System.Drawing.Point(170, 101);
            this.btnRfl.MaxImageSize = new System.Drawing.Point(0, 0);
            this.btnRfl.MenuPos = new System.Drawing.Point(0, 0);
            this.btnRfl.Name = "btnRfl";
            this.btnRfl.Radius = 6;
            this.btnRfl.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            this.btnRfl.Size = new System.Drawing.Size(96, 27);
            this.btnRfl.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnRfl.SplitDistance = 0;
            this.btnRfl.TabIndex = 30;
            this.btnRfl.Text = "REFLECTED";
            this.btnRfl.Title = "";
            this.btnRfl.UseVisualStyleBackColor = false;
            this.btnRfl.Click += new System.EventHandler(this.btnRfl_Click);
            this.btnFwd.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
            this.btnFwd.BackColor = System.Drawing.Color.Transparent;
            this.btnFwd.ColorBase = System.Drawing.Color.Gray;
            this.btnFwd.ColorBaseStroke = System.Drawing.Color.FromArgb(100, 76, 76, 76);
            this.btnFwd.ColorOn = System.Drawing.Color.Lime;
            this.btnFwd.ColorOnStroke = System.Drawing.Color.FromArgb(100, 0, 153, 0);
            this.btnFwd.ColorPress = System.Drawing.Color.LimeGreen;
            this.btnFwd.ColorPressStroke = System.Drawing.Color.FromArgb(100, 18, 76, 18);
            this.btnFwd.FadingSpeed = 100;
            this.btnFwd.FlatAppearance.BorderSize = 0;
            this.btnFwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFwd.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnFwd.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnFwd.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnFwd.ImageOffset = 0;
            this.btnFwd.IsPressed = false;
            this.btnFwd.KeepPress = false;
            this.btnFwd.Location = new System.Drawing.Point(170, 53);
            this.btnFwd.MaxImageSize = new System.Drawing.Point(0, 0);
            this.btnFwd.MenuPos = new System.Drawing.Point(0, 0);
            this.btnFwd.Name = "btnFwd";
            this.btnFwd.Radius = 6;
            this.btnFwd.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            this.btnFwd.Size = new System.Drawing.Size(96, 27);
            this.btnFwd.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnFwd.SplitDistance = 0;
            this.btnFwd.TabIndex = 31;
            this.btnFwd.Text = "FORWARD";
            this.btnFwd.Title = "";
            this.btnFwd.UseVisualStyleBackColor = false;
            this.btnFwd.Click += new System.EventHandler(this.btnFwd_Click);
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label18.ForeColor = System.Drawing.Color.LightGray;
            this.label18.Location = new System.Drawing.Point(12, 96);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(117, 32);
            this.label18.TabIndex = 32;
            this.label18.Text = "With external \r\ndirection coupler";
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(40, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(204, 16);
            this.label1.TabIndex = 33;
            this.label1.Text = "CONNECT STANDARD TO RF OUT";
            this.btnDoneCal.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
            this.btnDoneCal.BackColor = System.Drawing.Color.Transparent;
            this.btnDoneCal.ColorBase = System.Drawing.Color.Gray;
            this.btnDoneCal.ColorBaseStroke = System.Drawing.Color.FromArgb(100, 76, 76, 76);
            this.btnDoneCal.ColorOn = System.Drawing.Color.Lime;
            this.btnDoneCal.ColorOnStroke = System.Drawing.Color.FromArgb(100, 0, 153, 0);
            this.btnDoneCal.ColorPress = System.Drawing.Color.LimeGreen;
            this.btnDoneCal.ColorPressStroke = System.Drawing.Color.FromArgb(100, 18, 76, 18);
            this.btnDoneCal.FadingSpeed = 100;
            this.btnDoneCal.FlatAppearance.BorderSize = 0;
            this.btnDoneCal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDoneCal.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDoneCal.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnDoneCal.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnDoneCal.ImageOffset = 0;
            this.btnDoneCal.IsPressed = false;
            this.btnDoneCal.KeepPress = false;
            this.btnDoneCal.Location = new System.Drawing.Point(93, 158);
            this.btnDoneCal.MaxImageSize = new System.Drawing.Point(0, 0);
            this.btnDoneCal.MenuPos = new System.Drawing.Point(0, 0);
            this.btnDoneCal.Name = "btnDoneCal";
            this.btnDoneCal.Radius = 6;
            this.btnDoneCal.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            this.btnDoneCal.Size = new System.Drawing.Size(96, 27);
            this.btnDoneCal.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnDoneCal.SplitDistance = 0;
            this.btnDoneCal.TabIndex = 34;
            this.btnDoneCal.Text = "DONE";
            this.btnDoneCal.Title = "";
            this.btnDoneCal.UseVisualStyleBackColor = false;
            this.btnDoneCal.Click += new System.EventHandler(this.btnDoneCal_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            base.ClientSize = new System.Drawing.Size(294, 206);
            base.Controls.Add(this.btnDoneCal);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label18);
            base.Controls.Add(this.btnRfl);
            base.Controls.Add(this.btnFwd);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            base.Name = "CalExtForm";
            this.Text = "External Detector Calibration";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void btnFwd_Click(object sender, EventArgs e)
        {
            // The dialog stays open afterwards, so DONE can follow.
            this.Main_Control.StartShortCal();
        }

        private void btnRfl_Click(object sender, EventArgs e)
        {
            // Closes the dialog only; this button starts no calibration step.
            base.Close();
        }

        private void btnDoneCal_Click(object sender, EventArgs e)
        {
            // DoneCalibration runs before Close, so if it throws, the dialog stays open.
            this.Main_Control.DoneCalibration();
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                finally
                {
                    // Runs in finally so the base form is still disposed when disposing the
                    // component container throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // This is the finalizer path, so only the base form's cleanup runs.
                base.Dispose(false);
            }
        }
    }
}
