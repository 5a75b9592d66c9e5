/*
 * Installer window, in English, opened by Installer1.Install with the setup parameters. It moves
 * the first IIS web site to the given port, then lets the user test the SQL Server login and run
 * the bundled script. The constructor stores server, user, password, ip, port and install
 * directory in fields, and the button handlers read them from there. The Execute Sql button
 * creates a database named CreateDB through master, runs osql.exe with Resource\db.sql from the
 * install directory against it, and then drops it. Progress and errors are appended to
 * richTextBox1.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using System.Windows;
using System.Xml;

using System.Configuration.Install;
using System.Xml.Serialization;

namespace IntegrationWebServiceInstaller
{
    /// <summary>
    /// 安装UI界面
    /// </summary>
    public partial class Form2 : Form
    {

        #region 全局变量

        /// <summary>
        /// Raw ServerBindings text of the site, split on colons into IP, port and host header.
        /// </summary>
        string strServerBindings;
        /// <summary>
        /// Metabase entry for web site 1, used and committed only in the constructor.
        /// </summary>
        private DirectoryEntry folder;
        /// <summary>
        /// server, user and pwd come only from the six-argument constructor. They feed every
        /// connection string and the osql arguments.
        /// </summary>
        string server = string.Empty;
        string user = string.Empty;
        string pwd = string.Empty;
        /// <summary>
        /// Replaces an empty IP part of the existing binding.
        /// </summary>
        string ip = string.Empty;
        string port = string.Empty;
        /// <summary>
        /// Used as a plain prefix for "Resource\\db.sql" and "web.config", so it needs a trailing
        /// separator.
        /// </summary>
        string targetdir = string.Empty;
        string NewPort = string.Empty;
        /// <summary>
        /// Set to the binding cut to its trimmed length minus one: ":80:" gives ":80".
        /// </summary>
        string OldPort = string.Empty;

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Form2()
        {
            // Controls only; all settings remain empty strings.
            InitializeComponent();
        }

        /// <summary>
        /// 自定义构造函数
        /// </summary>
        /// <param name="Server"></param>
        /// <param name="User"></param>
        /// <param name="Pwd"></param>
        /// <param name="IP"></param>
        /// <param name="Port"></param>
        /// <param name="TargetDir"></param>
        public Form2(string Server, string User, string Pwd, string IP, string Port, string TargetDir)
        {
            // richTextBox1 must exist before the log lines below.
            InitializeComponent();

            // An unreachable metabase or an empty binding throws inside this block. The empty
            // catch drops the exception, and the dialog still shows what was logged so far.
            try
            {

                richTextBox1.AppendText("Setup the website now,please wait a moment...\r\n");
                server = Server;
                user = User;
                pwd = Pwd;
                ip = IP;
                port = Port;
                targetdir = TargetDir;
                // The password is shown as asterisks; all other values are echoed as given.
                richTextBox1.AppendText("Source:" + server + ",\r\nuser name:" + user + ",\r\npassword:" + "******" + ",\r\nWebsite IP:" + ip + ",\r\nWebsite port:" + port + ",\r\nWebsite installation path:" + targetdir + "\r\n");
                // ADSI path of site ID 1 in the local W3SVC service.
                folder = new DirectoryEntry("IIS://localhost/W3SVC/1");
                strServerBindings = folder.Properties["ServerBindings"].Value.ToString();
                // An empty binding gives a length of -1 here and throws into the catch.
                OldPort = strServerBindings.Substring(0, strServerBindings.ToString().Trim().Length - 1);
                char[] C = new char[] { ':' };
                // "ip:port:host" splits into S[0]=IP, S[1]=port, S[2]=host header; ":80:" yields
                // "", "80", "".
                string[] S = strServerBindings.Split(C);
                // An empty IP part stands for all unassigned addresses and is replaced with the
                // supplied ip.
                if (string.IsNullOrEmpty(S[0]))
                {
                    S[0] = ip;
                }

                // With fewer than three parts the binding is left unchanged, but CommitChanges
                // still runs.
                if (S.Length >= 3)
                {
                    // Keeps the IP and host and swaps the port. For example ":80:" with port 8080
                    // becomes the ip followed by ":8080:".
                    folder.Properties["ServerBindings"].Value = S[0] + ":" + port + ":" + S[2];
                }
               
                
                
                // Without this call the property change stays in the local cache and IIS keeps the
                // old port.
                folder.CommitChanges();

                richTextBox1.AppendText("\r\n");




                richTextBox1.AppendText("Press the 'Test DataBase Link' button on top left,if link the database is success,continue.\r\n");
                richTextBox1.AppendText("Please press the Execute sql script button on top left.\r\n");

            }
            catch
            {

            }
        }
        #endregion

        #region 测试连接按钮事件
        /// <summary>
        /// 测试连接按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Leaves out the database, so the login's default database is used.
            string connectionstring = string.Format("server={0};user id={1};passWord={2}", server, user, pwd);

            try
            {
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionstring);
                // Opening succeeds only if the server is reachable and the login is accepted; any
                // exception shows the failure box.
                conn.Open();
                MessageBox.Show("The link database test is succeed! Please press the Execute Sql button.");
            }
            catch (Exception)
            {
                MessageBox.Show("The link database test is failure! Make sure of your set for link DataBase is correct.");
            }
        }
        #endregion

        #region 执行按钮事件
        /// <summary>
        /// 执行按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            richTextBox1.AppendText("Start execute sql script,please wait a moment......\r\n");

            // Modal notice. createDB then runs synchronously on the UI thread, so the dialog is
            // frozen until osql exits.
            MessageBox.Show("Please wait a while for executing SQL Service.This may take several minutes!\r\n");

            // Catches its own exceptions, so the finish box below is always shown.
            createDB();

            MessageBox.Show("The Operation is finish，please press the Close button。\r\n");
        }
        #endregion

        #region 关闭按钮事件
        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button3_Click(object sender, EventArgs e)
        {
            // When shown from Installer1.Install through ShowDialog, closing returns control to
            // Install.
            this.Close();
        }
        #endregion

        #region 创建数据库
        /// <summary>
        /// Reads a UTF-8 SQL file, splits it into GO batches and runs each non-empty one on an
        /// already open OLE DB connection. Progress and errors are written to the console.
        /// </summary>
        public static void CreateDataBase(ref System.Data.OleDb.OleDbConnection db, string sqlfilename)
        {

            // A missing file only prints a notice and waits for a key; the method then continues.
            if (!File.Exists(sqlfilename))
            {

                Console.WriteLine("Read database sql script failure！Please retry...");

                Console.WriteLine("Press the Enter button，exit procedure...");

                Console.Read();

            }

            StringBuilder sqlString = new System.Text.StringBuilder();
            StreamReader sr = new StreamReader(sqlfilename, Encoding.UTF8);

            //读取文件中的全部文本
            sqlString.Append(sr.ReadToEnd());

            //按照 'GO'分拆字符串
            //如果sql脚本是用企业管理器生成的就一定有GO回车这一行,用这个来进行分割数据库创建语句,这个应该比较可靠
            string[] sqlStringArr = Regex.Split(sqlString.ToString(), "\nGO\n");

            //关闭StreamReader对象
            sr.Close();
            sr.Dispose();


            // A piece is separated only by "\nGO\n". A GO line ending in "\r\n" is left inside a
            // batch, and a file without any separator runs as one batch.
            if (sqlStringArr.Length != 0)
            {
                for (int i = 0; i < sqlStringArr.Length; i++)
                {

                    // A separator at the start or end, or two in a row, yields empty pieces that
                    // are skipped. Whitespace-only pieces are not skipped.
                    if (sqlStringArr[i] != String.Empty)
                    {
                        // One command per batch, all sharing the caller's connection.
                        OleDbCommand isql = db.CreateCommand();

                        try
                        {
                            isql.CommandText = sqlStringArr[i];
                            isql.ExecuteNonQuery();

                            Console.WriteLine(isql.CommandText);
                        }
                        catch (Exception e)
                        {
                            // On failure it prints the exception and the batch, waits for Enter
                            // and moves on to the next batch.
                            Console.WriteLine("Operate DataBase Sql script error:" + e.ToString() + "\r\n" + isql.CommandText);
                            Console.WriteLine("Press Enter button,continue execute!");
                            Console.ReadLine();
                        }
                    }
                }
            }

            // Disposes the connection and clears the caller's reference through ref; the caller
            // must not reuse it.
            db.Dispose();
            db = null;

            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("Import Data to DataBase Successfully！ ");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            // Waits for Enter before returning.
            Console.ReadLine();
        } 
        #endregion



        #region 执行Sql语句
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="connString"></param>
        /// <param name="DatabaseName"></param>
        /// <param name="sql"></param>
        private void ExecuteSql(string connString, string DatabaseName, string sql)
        {
            // Executes one statement in DatabaseName. Connecting and switching databases happen
            // outside the try, so those errors reach the caller. Only a failing statement is
            // logged here.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connString);
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, conn);
            conn.Open();
            cmd.Connection.ChangeDatabase(DatabaseName);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                richTextBox1.AppendText("Link database failure,please make sure link the database.\r\n");
            }
            finally
            {
                // Always closes the connection, including after a logged failure.
                conn.Close();
            }


        }
        #endregion

        #region 创建数据库
        /// <summary>
        /// 创建数据库
        /// </summary>
        private void createDB()
        {
            try
            {
                string connectionstring = "";

                // No database is given; ExecuteSql switches to master itself.
                connectionstring = string.Format("server={0};user id={1};passWord={2}", server, user, pwd);

                // If CreateDB already exists, ExecuteSql logs the error and the script still runs.
                ExecuteSql(connectionstring, "master", "create database CreateDB");

                // osql switches -S, -U, -P, -d and -i give server, login, password, database and
                // input file. User values pass through QuoteArgument so spaces and quotes survive
                // command-line parsing.
                string arg = string.Format(" -S{0} -U{1} -P{2} -d{3} -i{4}",
                    QuoteArgument(server),
                    QuoteArgument(user),
                    QuoteArgument(pwd),
                    "CreateDB",
                    QuoteArgument(this.targetdir + "Resource\\db.sql"));
                // Unquoted copy for the log, with the password masked.
                string argDisplay = string.Format(" -S{0} -U{1} -P{2} -d{3} -i{4}Resource\\db.sql",
                    server,
                    user,
                    "******",
                    "CreateDB",
                    this.targetdir);
                richTextBox1.AppendText("Execute sql script file address:" + argDisplay + "\r\n");
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = "osql.exe";
                p.StartInfo.Arguments = arg;
                // Keeps the osql console window hidden.
                p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                p.Start();
                // Blocks until osql finishes; the exit code is not read before the completion
                // lines.
                p.WaitForExit();
                p.Close();

                // Drops the database the script just ran against.
                ExecuteSql(connectionstring, "master", "drop database CreateDB");




                richTextBox1.AppendText("Execute sql script is finish.\r\n");
                richTextBox1.AppendText("The Operation is finish，please press the Close button。\r\n");

            }
            catch (Exception ex)
            {
                // Receives exceptions from ExecuteSql's connect step and from starting osql.exe.
                richTextBox1.AppendText("Execute sql script exception:" + ex.Message + "\r\n");
                richTextBox1.AppendText("Execute sql script failure! \r\n");
            }
        }

        /// <summary>
        /// 为命令行参数加引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteArgument(string value)
        {
            // Doubles the backslashes that precede each quote and escapes the quote: ab"c becomes
            // ab\"c, x\"y becomes x\\\"y; null counts as empty.
            string text = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they don't escape the closing quote: C:\dir\
            // becomes C:\dir\\.
            text = Regex.Replace(text, @"(\\+)$", "$1$1");
            // Adds the surrounding quotes; an empty value becomes "".
            return "\"" + text + "\"";
        }
        #endregion

        #region 获取配置文件
        /// <summary>
        /// 获取配置文件
        /// </summary>
        private void updateConfig()
        {
            try
            {
                // web.config is expected directly inside the install directory.
                FileInfo wFileInfo = new FileInfo(string.Format("{0}web.config", this.targetdir));
                XmlDocument wDocument = new XmlDocument();
                wDocument.Load(wFileInfo.FullName);
                bool rtSave = false;



                // Connection string for CreateDB with the installer's login.
                string newvalue = string.Format("server={0};database={1};user id={2};password={3}", server, "CreateDB", user, pwd);
                string oldvalue = string.Empty;
                // First add element keyed connString under any appSettings element.
                XmlNode mynode = wDocument.SelectSingleNode("//appSettings/add[@key='connString']");


                if (mynode != null)
                {
                    // A missing value attribute makes GetNamedItem return null, and the exception
                    // goes to the catch.
                    mynode.Attributes.GetNamedItem("value").Value = newvalue;

                    rtSave = true;
                }


                // Saves only after a change, so the file is untouched when the key is absent.
                if (rtSave)
                    wDocument.Save(wFileInfo.FullName);
            }
            catch (Exception ex)
            {
                richTextBox1.AppendText("updateConfig exception:" + ex.Message + "\r\n");
            }
        }

        #endregion

        #region 获取IIS信息
        /// <summary>
        /// Reads MajorVersion under HKLM\SOFTWARE\Microsoft\InetStp. It gives "" when the key is
        /// missing and "-1" when the value is missing.
        /// </summary>
        public static string GetIIS()
        {
            string IISVersion = string.Empty;

            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;

            Microsoft.Win32.RegistryKey searchKey = rk.OpenSubKey(@"software\microsoft\inetstp");

            if (searchKey != null)
            {
                IISVersion = Convert.ToInt32(searchKey.GetValue("majorversion", -1)).ToString();
            }


            return IISVersion;
        }

        #endregion

        private void button11_Click(object sender, EventArgs e)
        {

        }

    }
}
