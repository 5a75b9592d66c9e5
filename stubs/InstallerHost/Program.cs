// Stands in for the Windows installer host (InstallUtil run by the setup's custom action): it
// creates Installer1, gives it an InstallContext holding the parameters from this command line
// (server=... user=... pwd=... targetdir=... ip=... port=...) and calls Install. The pairs are
// split here because Mono's InstallContext(null, args) keeps a leading '/' in each key and
// lowercases the values.
using System;
using System.Collections;
using System.Configuration.Install;
using IntegrationWebServiceInstaller;

namespace InstallerHost
{
    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Installer1 installer = new Installer1();
            installer.Context = new InstallContext();
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                installer.Context.Parameters[arg.Substring(0, i)] = arg.Substring(i + 1);
            }
            installer.Install(new Hashtable());
        }
    }
}
