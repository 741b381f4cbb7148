using System;

namespace PostInstallCheck
{
    public class Program
    {
        public static int Main(string[] args)
        {
            bool modified = new SetFolderPermission().SetPermission(args[0]);
            Console.WriteLine("SetPermission " + args[0] + ": " + modified);
            return modified ? 0 : 1;
        }
    }
}
