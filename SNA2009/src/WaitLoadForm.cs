using System.Windows.Forms;

namespace SNA2009
{
    /// <summary>
    /// "Please wait" window shown while the file manager talks to the instrument.
    /// </summary>
    public class WaitLoadForm : Form
    {
        private System.Windows.Forms.Label lblWait;

        public WaitLoadForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblWait = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // lblWait
            //
            this.lblWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWait.Name = "lblWait";
            this.lblWait.TabIndex = 0;
            this.lblWait.Text = "Please wait...";
            this.lblWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // WaitLoadForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 60);
            this.Controls.Add(this.lblWait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WaitLoadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SNA2009";
            this.ResumeLayout(false);
        }
    }
}
