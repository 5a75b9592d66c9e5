/*
 * Runs the web service installer with a full set of install parameters and checks the text its log
 * form shows. Install blocks in a modal dialog, so a WinForms timer polls for the form; its ticks
 * run on the UI thread while the dialog pumps messages. Once the form is open, the timer copies
 * the log, then closes the form so Install can return.
 */
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;
using IntegrationWebServiceInstaller;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// J28: the installer run by the installer host with its six parameters (needs an X display).
    /// </summary>
    public class InstallerTests
    {
        [Fact]
        public void InstallShowsParametersInLogWithPasswordMasked()
        {
            Installer1 installer = new Installer1();
            installer.Context = new InstallContext();
            // This verbatim literal holds two backslashes, while the expected text below is an
            // ordinary literal with one, so the log must show the server with a single backslash.
            installer.Context.Parameters["server"] = @"DBHOST\\SQLEXPRESS";
            installer.Context.Parameters["user"] = "sa";
            installer.Context.Parameters["pwd"] = "Secret123";
            installer.Context.Parameters["targetdir"] = "/opt/Site/";
            installer.Context.Parameters["ip"] = "127.0.0.1";
            installer.Context.Parameters["port"] = "8080";

            // Install blocks in Form2.ShowDialog; the timer reads the log box and closes the form.
            string log = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms["Form2"];
                if (form == null) return;
                timer.Stop();
                log = form.Controls["richTextBox1"].Text;
                form.Close();
            };
            timer.Start();
            installer.Install(new Hashtable());

            Assert.Contains("Source:DBHOST\\SQLEXPRESS,", log);
            Assert.Contains("user name:sa,", log);
            // The password is shown as asterisks, and its real value must appear nowhere in the
            // log.
            Assert.Contains("password:******,", log);
            Assert.Contains("Website IP:127.0.0.1,", log);
            Assert.Contains("Website port:8080,", log);
            Assert.Contains("Website installation path:/opt/Site/", log);
            Assert.DoesNotContain("Secret123", log);
        }
    }
}
