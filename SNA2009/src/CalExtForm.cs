namespace SNA2009
{
    using RibbonStyle;
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class CalExtForm : Form
    {
        public Form1 Main_Control;
        private RibbonMenuButton btnRfl;
        private RibbonMenuButton btnFwd;
        private Label label18;
        private Label label1;
        private RibbonMenuButton btnDoneCal;
        private System.ComponentModel.Container components = null;

        public CalExtForm(Form1 main_Control)
        {
            bool flag = false;
            try
            {
                this.InitializeComponent();
                this.Main_Control = main_Control;
                flag = true;
            }
            finally
            {
                // If construction throws, the partly built form is disposed before the exception
                // leaves the constructor.
                if (!flag)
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
            System.Drawing.Color transparent = System.Drawing.Color.Transparent;
            this.btnRfl.BackColor = transparent;
            System.Drawing.Color gray = System.Drawing.Color.Gray;
            this.btnRfl.ColorBase = gray;
            System.Drawing.Color color4 = System.Drawing.Color.FromArgb(100, 0x4c, 0x4c, 0x4c);
            this.btnRfl.ColorBaseStroke = color4;
            System.Drawing.Color lime = System.Drawing.Color.Lime;
            this.btnRfl.ColorOn = lime;
            System.Drawing.Color color7 = System.Drawing.Color.FromArgb(100, 0, 0x99, 0);
            this.btnRfl.ColorOnStroke = color7;
            System.Drawing.Color limeGreen = System.Drawing.Color.LimeGreen;
            this.btnRfl.ColorPress = limeGreen;
            System.Drawing.Color color10 = System.Drawing.Color.FromArgb(100, 0x12, 0x4c, 0x12);
            this.btnRfl.ColorPressStroke = color10;
            this.btnRfl.FadingSpeed = 100;
            this.btnRfl.FlatAppearance.BorderSize = 0;
            this.btnRfl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRfl.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnRfl.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnRfl.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnRfl.ImageOffset = 0;
            this.btnRfl.IsPressed = false;
            this.btnRfl.KeepPress = false;
            System.Drawing.Point point = new System.Drawing.Point(170, 0x65);
            this.btnRfl.Location = point;
            System.Drawing.Point point2 = new System.Drawing.Point(0, 0);
            this.btnRfl.MaxImageSize = point2;
            System.Drawing.Point point3 = new System.Drawing.Point(0, 0);
            this.btnRfl.MenuPos = point3;
            this.btnRfl.Name = "btnRfl";
            this.btnRfl.Radius = 6;
            this.btnRfl.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            System.Drawing.Size size = new System.Drawing.Size(0x60, 0x1b);
            this.btnRfl.Size = size;
            this.btnRfl.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnRfl.SplitDistance = 0;
            this.btnRfl.TabIndex = 30;
            this.btnRfl.Text = "REFLECTED";
            this.btnRfl.Title = "";
            this.btnRfl.UseVisualStyleBackColor = false;
            this.btnRfl.Click += new System.EventHandler(this.btnRfl_Click);
            this.btnFwd.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
            System.Drawing.Color color11 = System.Drawing.Color.Transparent;
            this.btnFwd.BackColor = color11;
            System.Drawing.Color color12 = System.Drawing.Color.Gray;
            this.btnFwd.ColorBase = color12;
            System.Drawing.Color color15 = System.Drawing.Color.FromArgb(100, 0x4c, 0x4c, 0x4c);
            this.btnFwd.ColorBaseStroke = color15;
            System.Drawing.Color color16 = System.Drawing.Color.Lime;
            this.btnFwd.ColorOn = color16;
            System.Drawing.Color color17 = System.Drawing.Color.FromArgb(100, 0, 0x99, 0);
            this.btnFwd.ColorOnStroke = color17;
            System.Drawing.Color color18 = System.Drawing.Color.LimeGreen;
            this.btnFwd.ColorPress = color18;
            System.Drawing.Color color19 = System.Drawing.Color.FromArgb(100, 0x12, 0x4c, 0x12);
            this.btnFwd.ColorPressStroke = color19;
            this.btnFwd.FadingSpeed = 100;
            this.btnFwd.FlatAppearance.BorderSize = 0;
            this.btnFwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFwd.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnFwd.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnFwd.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnFwd.ImageOffset = 0;
            this.btnFwd.IsPressed = false;
            this.btnFwd.KeepPress = false;
            System.Drawing.Point point4 = new System.Drawing.Point(170, 0x35);
            this.btnFwd.Location = point4;
            System.Drawing.Point point5 = new System.Drawing.Point(0, 0);
            this.btnFwd.MaxImageSize = point5;
            System.Drawing.Point point6 = new System.Drawing.Point(0, 0);
            this.btnFwd.MenuPos = point6;
            this.btnFwd.Name = "btnFwd";
            this.btnFwd.Radius = 6;
            this.btnFwd.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            System.Drawing.Size size2 = new System.Drawing.Size(0x60, 0x1b);
            this.btnFwd.Size = size2;
            this.btnFwd.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnFwd.SplitDistance = 0;
            this.btnFwd.TabIndex = 0x1f;
            this.btnFwd.Text = "FORWARD";
            this.btnFwd.Title = "";
            this.btnFwd.UseVisualStyleBackColor = false;
            this.btnFwd.Click += new System.EventHandler(this.btnFwd_Click);
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            System.Drawing.Color lightGray = System.Drawing.Color.LightGray;
            this.label18.ForeColor = lightGray;
            System.Drawing.Point point7 = new System.Drawing.Point(12, 0x60);
            this.label18.Location = point7;
            this.label18.Name = "label18";
            System.Drawing.Size size3 = new System.Drawing.Size(0x75, 0x20);
            this.label18.Size = size3;
            this.label18.TabIndex = 0x20;
            this.label18.Text = "With external \r\ndirection coupler";
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            System.Drawing.Color color27 = System.Drawing.Color.LightGray;
            this.label1.ForeColor = color27;
            System.Drawing.Point point8 = new System.Drawing.Point(40, 0x16);
            this.label1.Location = point8;
            this.label1.Name = "label1";
            System.Drawing.Size size4 = new System.Drawing.Size(0xcc, 0x10);
            this.label1.Size = size4;
            this.label1.TabIndex = 0x21;
            this.label1.Text = "CONNECT STANDARD TO RF OUT";
            this.btnDoneCal.Arrow = RibbonStyle.RibbonMenuButton.e_arrow.None;
            System.Drawing.Color color28 = System.Drawing.Color.Transparent;
            this.btnDoneCal.BackColor = color28;
            System.Drawing.Color color29 = System.Drawing.Color.Gray;
            this.btnDoneCal.ColorBase = color29;
            System.Drawing.Color color32 = System.Drawing.Color.FromArgb(100, 0x4c, 0x4c, 0x4c);
            this.btnDoneCal.ColorBaseStroke = color32;
            System.Drawing.Color color33 = System.Drawing.Color.Lime;
            this.btnDoneCal.ColorOn = color33;
            System.Drawing.Color color34 = System.Drawing.Color.FromArgb(100, 0, 0x99, 0);
            this.btnDoneCal.ColorOnStroke = color34;
            System.Drawing.Color color35 = System.Drawing.Color.LimeGreen;
            this.btnDoneCal.ColorPress = color35;
            System.Drawing.Color color36 = System.Drawing.Color.FromArgb(100, 0x12, 0x4c, 0x12);
            this.btnDoneCal.ColorPressStroke = color36;
            this.btnDoneCal.FadingSpeed = 100;
            this.btnDoneCal.FlatAppearance.BorderSize = 0;
            this.btnDoneCal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDoneCal.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDoneCal.GroupPos = RibbonStyle.RibbonMenuButton.e_groupPos.None;
            this.btnDoneCal.ImageLocation = RibbonStyle.RibbonMenuButton.e_imagelocation.Left;
            this.btnDoneCal.ImageOffset = 0;
            this.btnDoneCal.IsPressed = false;
            this.btnDoneCal.KeepPress = false;
            System.Drawing.Point point9 = new System.Drawing.Point(0x5d, 0x9e);
            this.btnDoneCal.Location = point9;
            System.Drawing.Point point10 = new System.Drawing.Point(0, 0);
            this.btnDoneCal.MaxImageSize = point10;
            System.Drawing.Point point11 = new System.Drawing.Point(0, 0);
            this.btnDoneCal.MenuPos = point11;
            this.btnDoneCal.Name = "btnDoneCal";
            this.btnDoneCal.Radius = 6;
            this.btnDoneCal.ShowBase = RibbonStyle.RibbonMenuButton.e_showbase.Show;
            System.Drawing.Size size5 = new System.Drawing.Size(0x60, 0x1b);
            this.btnDoneCal.Size = size5;
            this.btnDoneCal.SplitButton = RibbonStyle.RibbonMenuButton.e_splitbutton.None;
            this.btnDoneCal.SplitDistance = 0;
            this.btnDoneCal.TabIndex = 0x22;
            this.btnDoneCal.Text = "DONE";
            this.btnDoneCal.Title = "";
            this.btnDoneCal.UseVisualStyleBackColor = false;
            this.btnDoneCal.Click += new System.EventHandler(this.btnDoneCal_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            System.Drawing.Color color37 = System.Drawing.Color.FromArgb(0x40, 0x40, 0x40);
            this.BackColor = color37;
            System.Drawing.Size size6 = new System.Drawing.Size(0x126, 0xce);
            base.ClientSize = size6;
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
            this.Main_Control.DoneCalibration();
            base.Close();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
                base.Dispose(false);
            }
        }
    }
}
