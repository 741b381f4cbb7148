/*
 * Grants the built-in Users group full control over a directory, inherited by everything beneath
 * it, and returns whether the access rules changed.
 */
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
            // Returned as is if an exception occurs before ModifyAccessRule sets it.
            bool modified = false;
            try
            {

                SecurityIdentifier nullSid = new SecurityIdentifier("S-1-0-0");
                SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, nullSid);

                DirectoryInfo dInfo = new DirectoryInfo(directory_path);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();

                // ContainerInherit with ObjectInherit and no propagation flags applies the rule to
                // this folder, its subfolders and its files.
                FileSystemAccessRule accessRule = new
                    System.Security.AccessControl.FileSystemAccessRule(
                        users,
                        System.Security.AccessControl.FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        System.Security.AccessControl.AccessControlType.Allow);

                dSecurity.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add,
                        accessRule, out modified);
                // The added rule only changes the in-memory copy until it is written back here.
                dInfo.SetAccessControl(dSecurity);

            }
            catch (Exception ex)
            {
                // Errors are printed and swallowed, so callers see only the return value.
                System.Console.WriteLine("SetPermission " + ex.Message);
            }

            return modified;
        }
    }
}
