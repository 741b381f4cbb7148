// Replacement for the outside ftpClient.FTPclientClass helper, which no registry serves.
// Only the members that RemoteFileManager calls, doing real FTP through FtpWebRequest;
// the host may carry a port ("127.0.0.1:2121"). Failures give false (an empty list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace ftpClient
{
    public class FTPclientClass
    {
        private string host;
        private string user;
        private string password;

        public FTPclientClass(string host, string user, string password)
        {
            this.host = host;
            this.user = user;
            this.password = password;
        }

        private FtpWebRequest Request(string path, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + path.TrimStart('/'));
            request.Method = method;
            request.Credentials = new NetworkCredential(user, password);
            return request;
        }

        private bool Send(FtpWebRequest request)
        {
            try
            {
                request.GetResponse().Close();
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public List<string> ListDirectory(string directory)
        {
            List<string> names = new List<string>();
            try
            {
                using (WebResponse response = Request(directory, WebRequestMethods.Ftp.ListDirectory).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line != "")
                        {
                            names.Add(Path.GetFileName(line));
                        }
                    }
                }
            }
            catch (WebException)
            {
            }
            return names;
        }

        public bool Download(string remoteName, string localPath, bool permitOverwrite)
        {
            if (permitOverwrite == false && File.Exists(localPath))
            {
                return false;
            }
            try
            {
                using (WebResponse response = Request(remoteName, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(localPath))
                {
                    input.CopyTo(output);
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public bool Upload(string localPath, string remoteName, ref string outMsg)
        {
            try
            {
                FtpWebRequest request = Request(remoteName, WebRequestMethods.Ftp.UploadFile);
                using (Stream output = request.GetRequestStream())
                using (FileStream input = File.OpenRead(localPath))
                {
                    input.CopyTo(output);
                }
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    outMsg = response.StatusDescription;
                }
                return true;
            }
            catch (WebException ex)
            {
                outMsg = ex.Message;
                return false;
            }
        }

        public bool FtpDelete(string name)
        {
            return Send(Request(name, WebRequestMethods.Ftp.DeleteFile));
        }

        public bool RenameFile(string oldName, string newName)
        {
            FtpWebRequest request = Request(oldName, WebRequestMethods.Ftp.Rename);
            request.RenameTo = newName;
            return Send(request);
        }
    }
}
