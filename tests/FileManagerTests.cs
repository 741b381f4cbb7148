using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace SNA2009.Tests
{
    // Each test gets its own FTP store: Debian's pyftpdlib on a free port in a temporary folder.
    public class FileManagerTests : IDisposable
    {
        private readonly string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Process server;
        private readonly Form1 main = new Form1();
        private readonly RemoteFileManager rfm;

        public FileManagerTests()
        {
            Directory.CreateDirectory(store);
            foreach (string name in new string[] { "b.stp", "a.pstp", "c.txt", "d.bmp", "e.png", "A.TXT", "f.dat" })
                File.WriteAllText(Path.Combine(store, name), name);
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + store + " -u sna -P pw") { UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
            main.SNA = new Instrument(store);
            main.ReadFreeSpaceEnabled = true;
            rfm = new RemoteFileManager(main, "127.0.0.1:" + port, "sna", "pw");
            rfm.Show();
        }

        public void Dispose()
        {
            server.Kill();
            rfm.Dispose();
            main.Dispose();
            Directory.Delete(store, true);
        }

        private ListBox List { get { return (ListBox)rfm.Controls["list1"]; } }

        private string FreeSpace { get { return rfm.Controls["lblFreeSpace"].Text; } }

        // Answers the next dialog with one of these titles ("A|B"), once it is open.
        private static void Answer(string title, Action<Form> act)
        {
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => title.Split('|').Contains(x.Text) && x.Visible);
                if (f != null)
                {
                    t.Stop();
                    act(f);
                }
            };
            t.Start();
        }

        private static void Press(Form f, string text)
        {
            f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        // Mono's file dialog: types the path into its file name box and presses its button.
        private static void Choose(Form f, string path, string button)
        {
            f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Press(f, button);
        }

        private void Select(string name)
        {
            List.ClearSelected();
            List.SelectedItem = name;
        }

        [Fact]
        public void ListingAndFreeSpace()
        {
            main.AvailableSpace = 25000000;
            rfm.LoadFileList();
            Assert.Equal(new string[] { "a.pstp", "b.stp", "c.txt", "d.bmp", "e.png" }, List.Items.Cast<string>());
            Assert.Equal(0, List.SelectedIndex);
            Assert.True(rfm.Controls["btnDelete"].Enabled);
            Assert.Equal("Free Space: 15,000,000Bytes", FreeSpace);

            main.AvailableSpace = 9999999;
            rfm.LoadFileList();
            Assert.Equal("No space left on device!", FreeSpace);

            main.ReadFreeSpaceEnabled = false;
            foreach (string name in List.Items.Cast<string>())
                File.Delete(Path.Combine(store, name));
            rfm.LoadFileList();
            Assert.Equal("Free Space: Unknown", FreeSpace);
            Assert.Empty(List.Items);
            Assert.False(rfm.Controls["btnDelete"].Enabled);
            Assert.False(rfm.Controls["btnSavePC"].Enabled);
        }

        [Fact]
        public void DeleteAfterConfirmation()
        {
            rfm.LoadFileList();
            Select("b.stp");
            Answer("Warning", f => Press(f, "No"));
            rfm.DeleteFile();
            Assert.True(File.Exists(Path.Combine(store, "b.stp")));

            Answer("Warning", f => Press(f, "Yes"));
            rfm.DeleteFile();
            Assert.False(File.Exists(Path.Combine(store, "b.stp")));
            Assert.DoesNotContain("b.stp", List.Items.Cast<string>());
            uint used = (uint)Directory.GetFiles(store).Sum(f => new FileInfo(f).Length);
            Assert.Equal("Free Space: " + (Instrument.StorageSize - used - 10000000).ToString("###,###,##0") + "Bytes", FreeSpace);
        }

        [Fact]
        public void RenameFile()
        {
            rfm.LoadFileList();
            Select("c.txt");
            Answer("Rename", f =>
            {
                f.Controls["txtName"].Text = "notes.txt";
                Press(f, "OK");
            });
            rfm.RenameFile();
            Assert.False(File.Exists(Path.Combine(store, "c.txt")));
            Assert.Equal("c.txt", File.ReadAllText(Path.Combine(store, "notes.txt")));
            Assert.Contains("notes.txt", List.Items.Cast<string>());
        }

        [Fact]
        public void SaveToPc()
        {
            string local = store + "-d.bmp";
            rfm.LoadFileList();
            Select("d.bmp");
            Answer("Save As", f => Choose(f, local, "Save"));
            rfm.Save2PC();
            Assert.Equal("d.bmp", File.ReadAllText(local));
            File.Delete(local);
        }

        [Fact]
        public void UploadToInstrument()
        {
            string local = store + "-new.stp";
            File.WriteAllText(local, "sweep");
            rfm.LoadFileList();
            Answer("Open", f =>
            {
                Answer("Message|Error", m => Press(m, "OK"));
                Choose(f, local, "Open");
            });
            rfm.Save2SNA();
            File.Delete(local);
            Assert.Equal("sweep", File.ReadAllText(Path.Combine(store, Path.GetFileName(local))));
            Assert.Contains(Path.GetFileName(local), List.Items.Cast<string>());
        }
    }
}
