using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace PostInstallCheck
{
    public class SetFolderPermission
    {
        

        public SetFolderPermission()
        {
        }

        public bool SetPermission(string directory_path)
        {
            bool modified = false;
            try
            {

                SecurityIdentifier everyone = new SecurityIdentifier("S-1-0-0");
                SecurityIdentifier line = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, everyone);

                DirectoryInfo dInfo = new DirectoryInfo(directory_path);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();

                FileSystemAccessRule fsAccessRule2 = new
                    System.Security.AccessControl.FileSystemAccessRule(
                        line,
                        System.Security.AccessControl.FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        System.Security.AccessControl.AccessControlType.Allow);

                dSecurity.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add,
                        fsAccessRule2, out modified);
                dInfo.SetAccessControl(dSecurity);

            }
            catch (Exception exe)
            {
                System.Console.WriteLine("SetPermission " + exe.Message);
            }

            return modified;
        }
    }
}
