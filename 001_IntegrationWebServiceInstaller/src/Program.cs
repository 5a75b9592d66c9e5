using System;
using System.Configuration.Install;
using System.Windows.Forms;


namespace IntegrationWebServiceInstaller
{
    public class Program
    {

        /// <summary>
        /// Opens Form1 with server, user, pwd, ip, port and targetdir from the command line; the
        /// installer itself runs Installer1, which opens Form2.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new Form1(args[0], args[1], args[2], args[3], args[4], args[5]));
        }
    }
}
