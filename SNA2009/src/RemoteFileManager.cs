/*
 * Manages files in the root directory of a remote FTP server from a small dialog: it lists,
 * renames, deletes, downloads to the local machine and uploads from it. Each operation builds a
 * new FTP client from the host and login stored by the constructor and shows WaitForm while it
 * runs. Any operation that changes the server calls LoadFileList again, so the list box and the
 * free-space label match it. Free space comes from the main form passed in, which also decides
 * whether it is known at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SNA2009
{
    //---------------------------------------------------------------------------------
    public class RemoteFileManager : Form
    {
        /// <summary>
        /// Host and login copied in by the constructor; each operation passes them to a new FTP
        /// client instead of keeping one connection open.
        /// </summary>
        public string Fname, FtpHostName, FtpUsr, FtpPassw;

        private System.Windows.Forms.Label lblFreeSpace;
        private System.Windows.Forms.Button btnRename;
        /// <summary>
        /// Busy window shown around remote calls; this form creates it in the constructor and
        /// disposes it in Dispose.
        /// </summary>
        public WaitLoadForm WaitForm;
        public Form1 mainControl;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSavePC;
        private System.Windows.Forms.Button btnSaveSNA;
        private System.Windows.Forms.ListBox list1;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Refreshes the free-space label, then refills the list box with root-directory files
        /// ending in one of five extensions, and enables Delete and Save to PC only if any were
        /// found.
        /// </summary>
        public void LoadFileList()
        {
            bool filesInDir;
            List<string> repFiles;
            ftpClient.FTPclientClass ftp = null;

            repFiles = null;

            if (mainControl.ReadFreeSpaceEnabled == false)
            {
                lblFreeSpace.Text = "Free Space: Unknown";
            }
            else
            {
                // The last 10,000,000 bytes count as unusable, and comparing first keeps the uint
                // subtraction from wrapping to a huge value.
                if (mainControl.AvailableSpace < 10000000)
                {
                    lblFreeSpace.Text = "No space left on device!";
                }
                else
                {
                    // For example, an AvailableSpace of 25,000,000 gives 15,000,000, printed with
                    // group separators; a result of zero prints as 0.
                    uint freeSpace = mainControl.AvailableSpace - 10000000;
                    lblFreeSpace.Text = "Free Space: " + freeSpace.ToString("###,###,##0") +
                    "Bytes";
                }
            }

            // Refresh paints the wait window at once, since the FTP calls below run synchronously
            // on the UI thread.
            WaitForm.Show();
            WaitForm.Refresh();

            ftp = new ftpClient.FTPclientClass(FtpHostName, FtpUsr, FtpPassw);

            repFiles = ftp.ListDirectory("/");
            filesInDir = false;

            list1.Items.Clear();

            // EndsWith is case-sensitive here, so "run.stp" is listed but "RUN.STP" is not.
            foreach (string tmpName in repFiles)
            {
                if ((tmpName.EndsWith(".stp") == true) ||
                    (tmpName.EndsWith(".pstp") == true) ||
                    (tmpName.EndsWith(".txt") == true) ||
                    (tmpName.EndsWith(".bmp") == true) ||
                    (tmpName.EndsWith(".png") == true))
                {
                    list1.Items.Add(tmpName);
                    filesInDir = true;
                }
            }

            // Rename and Save to SNA are not switched here; only the actions that need a listed
            // file are.
            btnDelete.Enabled = filesInDir;
            btnSavePC.Enabled = filesInDir;

            if (filesInDir == true)
            {
                // The list box is sorted, so index 0 is the alphabetically first name.
                list1.SelectedIndex = 0;
            }

            WaitForm.Hide();
        }

        //-------------------------------------------------------------
        private void btnSavePC_Click(object sender, EventArgs e)
        {
            Save2PC();
        }

        /// <summary>
        /// Downloads each selected remote file, asking for a local destination once per file;
        /// cancelling one dialog skips only that file.
        /// </summary>
        public void Save2PC()
        {
            SaveFileDialog SFD;
            string ext, filen;
            System.Collections.IEnumerator locEnumerator;
            System.IDisposable disposable1;
            ftpClient.FTPclientClass ftp;
            ListBox.SelectedObjectCollection SelFList = null;

            locEnumerator = null;
            filen = null;
            SFD = null;
            ext = null;
            ftp = null;

            SelFList = list1.SelectedItems;

            // The enumerator is walked by hand and disposed in finally if it is IDisposable, the
            // same cleanup a foreach loop does.
            locEnumerator = SelFList.GetEnumerator();
            try
            {
                while (locEnumerator.MoveNext())
                {
                    filen = (string)locEnumerator.Current;
                    SFD = new SaveFileDialog();
                    // The extension is the text after the last dot: "log.txt" gives "txt" and the
                    // filter "txt files (*.txt)|*.txt|All files (*.*)|*.*". With no dot,
                    // LastIndexOf returns -1 and the whole name becomes the extension.
                    ext = filen.Substring(filen.LastIndexOf('.') + 1);
                    SFD.Filter = ext + " files (*." + ext + ")|*." + ext + "|All files (*.*)|*.*";
                    SFD.FilterIndex = 1;
                    SFD.RestoreDirectory = true;
                    SFD.FileName = filen;
                    if (SFD.ShowDialog() == DialogResult.OK)
                    {
                        WaitForm.Show();
                        WaitForm.Refresh();

                        // A failed download shows an error box, and the loop goes on with the
                        // remaining files.
                        ftp = new ftpClient.FTPclientClass(FtpHostName, FtpUsr, FtpPassw);
                        if (ftp.Download(filen, SFD.FileName, true) == false)
                        {
                            MessageBox.Show("File transfer error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        WaitForm.Hide();
                    } // if SFD.ShowDialog
                }
            }
            finally
            {
                disposable1 = locEnumerator as IDisposable;
                if (!(disposable1 == null))
                {
                    disposable1.Dispose();
                }
            }
        }

        //-------------------------------------------------------------
        private void btnSaveSNA_Click(object sender, EventArgs e)
        {
            Save2SNA();
        }

        //-------------------------------------------------------------
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteFile();
        }

        /* Save local files in SNA2009 */
        public void Save2SNA()
        {
            OpenFileDialog open1 = null;
            string filen = null;
            ftpClient.FTPclientClass ftp = null;
            string outMsg = null;

            // Uploads one chosen local file into the remote root under its bare name, then reloads
            // the list so the new file appears.
            open1 = new OpenFileDialog();
            open1.Filter = "All files (*.*)|*.*";
            open1.FilterIndex = 1;
            open1.RestoreDirectory = true;

            if (open1.ShowDialog() == DialogResult.OK)
            {
                WaitForm.Show();
                WaitForm.Refresh();

                // Keeps only the file name, whatever the path separator. For example, "C:\a\b.stp"
                // or "/a/b.stp" is uploaded as "b.stp".
                filen = Path.GetFileName(open1.FileName);

                ftp = new ftpClient.FTPclientClass(FtpHostName, FtpUsr, FtpPassw);

                // Only the boolean result picks the message box; the text placed in outMsg is not
                // shown.
                if (ftp.Upload(open1.FileName, filen, ref outMsg) == false)
                {
                    MessageBox.Show("File transfer error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("File: " + open1.FileName + "\nTransfer completed.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // WaitForm is hidden before LoadFileList, which shows and hides it again itself.
                WaitForm.Hide();
                LoadFileList();
            }
        }

        /// <summary>
        /// After a Yes, deletes each selected file through one shared client, updates the
        /// free-space label after every deletion, then reloads the list.
        /// </summary>
        public void DeleteFile()
        {
            System.Collections.IEnumerator locEnumerator;
            System.IDisposable disposable1;
            string filen;
            ftpClient.FTPclientClass ftp;
            ListBox.SelectedObjectCollection SelFList = null;

            ftp = null;
            locEnumerator = null;
            filen = null;

            if (MessageBox.Show("Do you really want to delete the selected file(s)?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // list1 is reloaded only after the loop, so SelectedItems does not change while it
                // is enumerated.
                SelFList = list1.SelectedItems;
                ftp = new ftpClient.FTPclientClass(FtpHostName, FtpUsr, FtpPassw);

                WaitForm.Show();
                WaitForm.Refresh();

                locEnumerator = SelFList.GetEnumerator();
                try
                {
                    while (locEnumerator.MoveNext())
                    {
                        filen = (string)locEnumerator.Current;
                        // A failed delete shows an error, and the loop continues with the next
                        // file.
                        if (ftp.FtpDelete(filen) == false)
                        {
                            MessageBox.Show("File operation error!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }

                        if (mainControl.ReadFreeSpaceEnabled == true)
                        {
                            // ReadFreeSpace runs first so the AvailableSpace read next reflects
                            // the deletion; the label logic matches LoadFileList.
                            mainControl.ReadFreeSpace();

                            if (mainControl.AvailableSpace < 10000000)
                            {
                                lblFreeSpace.Text = "No space left on device!";
                            }
                            else
                            {
                                uint freeSpace = mainControl.AvailableSpace - 10000000;
                                lblFreeSpace.Text = "Free Space: " + freeSpace.ToString("###,###,##0") +
                                "Bytes";
                            }
                        }
                    }
                }
                finally
                {
                    disposable1 = locEnumerator as System.IDisposable;
                    if (!(disposable1 == null))
                    {
                        disposable1.Dispose();
                    }
                }

                WaitForm.Hide();
                LoadFileList();
            }
        }

        /// <summary>
        /// If anything throws before the end of the try block, initialized stays false and the
        /// partly built form is disposed before the exception propagates.
        /// </summary>
        public RemoteFileManager(Form1 MainControl, string host_name, string usr, string psw)
        {
            bool initialized = false;
            try
            {
                // Controls are created before anything else is set; the FTP details are only
                // stored here, and the first connection happens in the Load handler.
                InitializeComponent();
                mainControl = MainControl;
                this.WaitForm = new SNA2009.WaitLoadForm();
                FtpHostName = host_name;
                FtpUsr = usr;
                FtpPassw = psw;
                Fname = "";
                initialized = true;
            }
            finally
            {
                if (initialized == false)
                {
                    base.Dispose(true);
                }
            }
        }

        private void RemoteFileManager_Load(object sender, EventArgs e)
        {
            LoadFileList();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            RenameFile();
        }

        /// <summary>
        /// Renames one file: RenameForm gets the current name, and on OK its NewName is sent to the
        /// server and the list reloaded. With several files selected, only the first in the
        /// selection is used.
        /// </summary>
        public void RenameFile()
        {
            RenameForm rf;
            string filen = null;

            rf = null;

            filen = Convert.ToString(this.list1.SelectedItem);
            rf = new RenameForm(filen);

            if (rf.ShowDialog() == DialogResult.OK)
            {
                ftpClient.FTPclientClass ftp = new ftpClient.FTPclientClass(FtpHostName, FtpUsr, FtpPassw);
                ftp.RenameFile(filen, rf.NewName);
                LoadFileList();
            }
        }

        /// <summary>
        /// Disposes the designer container and the owned WaitForm before the base form; the finally
        /// makes base.Dispose run even if one of them throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                    if (WaitForm != null)
                    {
                        WaitForm.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Builds the controls and wires the click and Load handlers. list1 allows Shift and Ctrl
        /// multi-selection, which Save2PC and DeleteFile iterate, and keeps its items sorted.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSavePC = new System.Windows.Forms.Button();
            this.list1 = new System.Windows.Forms.ListBox();
            this.lblFreeSpace = new System.Windows.Forms.Label();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnSaveSNA = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // btnDelete
            //
            this.btnDelete.Location = new System.Drawing.Point(280, 86);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(85, 38);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            // btnSavePC
            //
            this.btnSavePC.Location = new System.Drawing.Point(280, 141);
            this.btnSavePC.Name = "btnSavePC";
            this.btnSavePC.Size = new System.Drawing.Size(85, 38);
            this.btnSavePC.TabIndex = 17;
            this.btnSavePC.Text = "Save to PC";
            this.btnSavePC.UseVisualStyleBackColor = true;
            this.btnSavePC.Click += new System.EventHandler(this.btnSavePC_Click);
            //
            // list1
            //
            this.list1.FormattingEnabled = true;
            this.list1.Location = new System.Drawing.Point(12, 33);
            this.list1.Name = "list1";
            this.list1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.list1.Size = new System.Drawing.Size(245, 251);
            this.list1.Sorted = true;
            this.list1.TabIndex = 15;
            //
            // lblFreeSpace
            //
            this.lblFreeSpace.AutoSize = true;
            this.lblFreeSpace.Location = new System.Drawing.Point(9, 9);
            this.lblFreeSpace.Name = "lblFreeSpace";
            this.lblFreeSpace.Size = new System.Drawing.Size(35, 13);
            this.lblFreeSpace.TabIndex = 19;
            this.lblFreeSpace.Text = "label1";
            //
            // btnRename
            //
            this.btnRename.Location = new System.Drawing.Point(280, 33);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(85, 38);
            this.btnRename.TabIndex = 21;
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            //
            // btnSaveSNA
            //
            this.btnSaveSNA.Location = new System.Drawing.Point(280, 196);
            this.btnSaveSNA.Name = "btnSaveSNA";
            this.btnSaveSNA.Size = new System.Drawing.Size(85, 38);
            this.btnSaveSNA.TabIndex = 22;
            this.btnSaveSNA.Text = "Save to SNA";
            this.btnSaveSNA.UseVisualStyleBackColor = true;
            this.btnSaveSNA.Click += new System.EventHandler(this.btnSaveSNA_Click);
            //
            // RemoteFileManager
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 294);
            this.Controls.Add(this.btnSaveSNA);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.lblFreeSpace);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSavePC);
            this.Controls.Add(this.list1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RemoteFileManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remote File Manager";
            this.Load += new System.EventHandler(this.RemoteFileManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    } // class RemoteFileManager
}
