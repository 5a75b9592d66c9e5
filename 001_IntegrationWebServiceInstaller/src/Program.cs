using System;
using System.Configuration.Install;


namespace IntegrationWebServiceInstaller
{
    public class Program
    {

        /// <summary>
        /// Entry point with no body; the work is done by Installer1 when run by the installer.
        /// </summary>
        [STAThread]
        static void Main()
        {
            
        }
    }
}
