/*
 * Installer window: it takes database credentials, a site IP, a port and an install directory, and
 * moves the first IIS web site to the given port. It then lets the user test the SQL Server login
 * and run the bundled SQL script. The constructor stores the six values in fields, and every
 * button handler reads them from there. Running the script creates a database named CreateDB
 * through master, runs osql.exe with Resource\db.sql from the install directory against it, and
 * then drops it. Progress and errors go to richTextBox1, and message boxes come before and after
 * the long step.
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
    public partial class Form1 : Form
    {

        #region 全局变量

        /// <summary>
        /// Raw ServerBindings text of the site, read once in the constructor and split on colons
        /// into IP, port and host header.
        /// </summary>
        string strServerBindings;
        /// <summary>
        /// Metabase entry for the site with ID 1, bound in the constructor and committed there.
        /// </summary>
        private DirectoryEntry folder;
        /// <summary>
        /// server, user and pwd are set only by the six-argument constructor. They are combined
        /// into SqlClient connection strings and osql arguments. With the default constructor they
        /// stay empty.
        /// </summary>
        string server = string.Empty;
        string user = string.Empty;
        string pwd = string.Empty;
        /// <summary>
        /// Used only when the existing binding has an empty IP part.
        /// </summary>
        string ip = string.Empty;
        string port = string.Empty;
        /// <summary>
        /// Concatenated directly with "Resource\\db.sql" and "web.config", so it must end with a
        /// path separator.
        /// </summary>
        string targetdir = string.Empty;
        string NewPort=string.Empty;
        /// <summary>
        /// Set to the binding text cut to its trimmed length minus one: ":80:" gives ":80".
        /// </summary>
        string OldPort = string.Empty;
        
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Form1()
        {
            // Only builds the controls, so all fields keep their empty defaults.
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
        public Form1(string Server,string User,string Pwd,string IP,string Port,string TargetDir)
        {
            // Must run first, because the steps below write to richTextBox1.
            InitializeComponent();

            // Any failure here, such as no reachable IIS metabase or a binding with fewer than
            // three parts, is dropped by the empty catch. The form still opens with whatever text
            // was already appended.
            try 
            {
                richTextBox1.AppendText("正在安装网站,请稍等。\r\n");
                server = Server;
                user = User;
                pwd = Pwd;
                ip = IP;
                port = Port;
                targetdir = TargetDir;
                // The password is masked in the log, but the other values are shown as given.
                richTextBox1.AppendText("数据库服务器:" + server + ",\r\n用户名称:" + user + ",\r\n密码:" + "******" + ",\r\n网站IP:" + ip + ",\r\n网站端口:" + port + ",\r\n网站安装路径:" + targetdir + "\r\n");
                // ADSI path to web site 1 under the local W3SVC service.
                folder = new DirectoryEntry("IIS://localhost/W3SVC/1");
                strServerBindings = folder.Properties["ServerBindings"].Value.ToString();
                // Throws when the binding is empty, because the length becomes -1; the catch below
                // takes it.
                OldPort = strServerBindings.Substring(0, strServerBindings.ToString().Trim().Length - 1);
                char[] C = new char[] { ':' };
                // Splitting "ip:port:host" on ':' gives S[0]=IP, S[1]=port, S[2]=host header;
                // ":80:" gives "", "80", "".
                string[] S = strServerBindings.Split(C);
                // An empty IP part means all unassigned addresses, so it is replaced with the
                // supplied ip.
                if (string.IsNullOrEmpty(S[0]))
                {
                    S[0] = ip;
                }
                // Keeps the IP and host header and swaps in the new port. For example ":80:" with
                // port 8080 becomes the ip followed by ":8080:". Reading S[2] needs at least three
                // parts.
                folder.Properties["ServerBindings"].Value = S[0] + ":" + port + ":" + S[2];
                // Writes the cached property change back to the metabase; without it the new port
                // is never stored.
                folder.CommitChanges();
                richTextBox1.AppendText("\r\n");
                richTextBox1.AppendText("接下来请点击左上方的执行脚本按钮。\r\n");
                
            }
            catch {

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
            richTextBox1.AppendText("开始执行脚本，请稍等......\r\n");

            // This box is modal, and createDB then runs on the UI thread. The window stays
            // unresponsive until osql exits.
            MessageBox.Show("请稍等,执行数据库脚本需要几分钟!\r\n");
            #region 通过OSQL执行数据库脚本

            // createDB catches its own exceptions, so control always reaches the final message
            // box.
            createDB();  //通过 OSQL 创建数据表语句

            #endregion

            MessageBox.Show("操作完成,请点击关闭按钮。\r\n");
        }
        #endregion

        #region 创建数据库
        /// <summary>
        /// Reads a SQL file as UTF-8, splits it into batches on GO lines and runs each non-empty
        /// batch through the given OLE DB connection. Progress goes to the console. The connection
        /// must already be open for ExecuteNonQuery.
        /// </summary>
        public static void CreateDataBase(ref System.Data.OleDb.OleDbConnection db, string sqlfilename)
        {

            // When the file is missing, it prints a notice and waits for a key before going on.
            if (!File.Exists(sqlfilename))
            {

                Console.WriteLine("读取建库文件错误！请重试...");

                Console.WriteLine("按Enter键(回车)，退出程序...");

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


            // Only "\nGO\n" is a separator, so a GO line followed by "\r\n" does not split. A file
            // without separators runs as one batch.
            if (sqlStringArr.Length != 0)
            {
                for (int i = 0; i < sqlStringArr.Length; i++)
                {

                    // Empty pieces come from a separator at the very start or end, or from two
                    // separators in a row. Whitespace-only pieces are still executed.
                    if (sqlStringArr[i] != String.Empty)
                    {
                        // A fresh command for each batch, all on the same caller-supplied
                        // connection.
                        OleDbCommand isql = db.CreateCommand();

                        try
                        {
                            isql.CommandText = sqlStringArr[i];
                            isql.ExecuteNonQuery();

                            Console.WriteLine(isql.CommandText);
                        }
                        catch (Exception e)
                        {
                            // A failing batch prints the error and its text and waits for Enter.
                            // Then the loop continues with the next batch, so one failure does not
                            // stop the rest.
                            Console.WriteLine("数据库脚本执行错误:" + e.ToString() + "\r\n" + isql.CommandText);
                            Console.WriteLine("按Enter键(回车),继续执行");
                            Console.ReadLine();
                        }
                    }
                }
            }

            // Disposes the caller's connection and, through ref, nulls the caller's variable; the
            // caller must not reuse it.
            db.Dispose();
            db = null;

            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("数据库已经成功导入数据！ ");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            // Blocks until Enter is pressed, even after the success text.
            Console.ReadLine();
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
            // When the form was started by Application.Run, closing it ends the message loop and
            // the program.
            this.Close();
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
            // Runs one statement after switching to DatabaseName. Open and ChangeDatabase sit
            // outside the try, so a bad server or login throws to the caller. Only a failing
            // statement is logged here, and then execution continues.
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
                richTextBox1.AppendText("数据库连接失败,请确认数据库连接是否设置正确。\r\n");
            }
            finally
            {
                // Runs whether or not the statement failed, so the connection is closed either
                // way.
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
                string connectionstring="";
               
                    // No database is named, so the login's default database is used until
                    // ExecuteSql switches to master.
                    connectionstring = string.Format("server={0};user id={1};passWord={2}", server, user, pwd);
                
                // If CreateDB already exists, ExecuteSql logs the error and createDB goes on to
                // run the script anyway.
                ExecuteSql(connectionstring, "master", "create database CreateDB");

                // osql switches: -S server, -U login, -P password, -d database, -i input file.
                // Each user value is quoted through QuoteArgument so spaces and quotes reach osql
                // intact.
                string arg = string.Format(" -S{0} -U{1} -P{2} -d{3} -i{4}",
                    QuoteArgument(server),
                    QuoteArgument(user),
                    QuoteArgument(pwd),
                    "CreateDB",
                    QuoteArgument(this.targetdir + "Resource\\db.sql"));
                // Copy of the arguments for the log only: unquoted, with the password replaced by
                // asterisks.
                string argDisplay = string.Format(" -S{0} -U{1} -P{2} -d{3} -i{4}Resource\\db.sql",
                    server,
                    user,
                    "******",
                    "CreateDB",
                    this.targetdir);
                richTextBox1.AppendText("执行脚本文件地址:" + argDisplay + "\r\n");
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = "osql.exe";
                p.StartInfo.Arguments = arg;
                // Runs osql without a visible console window.
                p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                p.Start();
                // Blocks until osql ends. Its exit code is not read, so the completion messages
                // below appear whatever the script did.
                p.WaitForExit();
                p.Close();

                // Removes the database the script was just run against.
                ExecuteSql(connectionstring, "master", "drop database CreateDB");




                richTextBox1.AppendText("执行脚本完成。\r\n");
                richTextBox1.AppendText("安装完成，请点击关闭按钮。\r\n");

            }
            catch (Exception ex)
            {
                // Gets exceptions from connecting in ExecuteSql and from starting osql.exe.
                richTextBox1.AppendText("执行脚本异常:" + ex.Message + "\r\n");
                richTextBox1.AppendText("执行脚本失败。\r\n");
            }
        }

        /// <summary>
        /// 为命令行参数加引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteArgument(string value)
        {
            // Doubles any backslashes that sit before a quote and escapes the quote. So ab"c
            // becomes ab\"c, and x\"y becomes x\\\"y. A null value is treated as empty.
            string text = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Doubles trailing backslashes so they do not escape the closing quote: C:\dir\
            // becomes C:\dir\\.
            text = Regex.Replace(text, @"(\\+)$", "$1$1");
            // Wraps the result in quotes, so the empty string gives "".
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
                // Looks for web.config directly in the install directory.
                FileInfo wFileInfo = new FileInfo(string.Format("{0}web.config",this.targetdir));
                XmlDocument wDocument = new XmlDocument();
                wDocument.Load(wFileInfo.FullName);
                bool rtSave = false;
 


                // Connection string pointing at CreateDB with the same login as the installer.
                string newvalue = string.Format("server={0};database={1};user id={2};password={3}", server, "CreateDB", user, pwd);
                string oldvalue=string.Empty;
                // Matches the first add element with key connString under any appSettings element.
                XmlNode mynode = wDocument.SelectSingleNode("//appSettings/add[@key='connString']");


                if (mynode != null)
                {
                    // If that element has no value attribute, GetNamedItem returns null and the
                    // exception goes to the catch below.
                    mynode.Attributes.GetNamedItem("value").Value = newvalue;

                    rtSave = true;
                }


                // The file is saved only when the key was found, so otherwise it stays untouched.
                if (rtSave)
                    wDocument.Save(wFileInfo.FullName);
            }
            catch (Exception ex)
            {
                richTextBox1.AppendText("updateConfig异常:" + ex.Message + "\r\n");
            }
        }

        #endregion

        #region 获取IIS信息
        /// <summary>
        /// Returns the IIS major version from HKLM\SOFTWARE\Microsoft\InetStp. It returns "" when
        /// the key is absent and "-1" when the MajorVersion value is missing.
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

        private void button2_Click(object sender, EventArgs e)
        {
            
            string connectionstring = "";

            // Uses the same credentials as createDB, with no database named.
            connectionstring = string.Format("server={0};user id={1};passWord={2}", server, user, pwd);

            try
            {
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionstring);
                // A successful Open proves the server is reachable and the login is accepted; any
                // failure goes to the catch.
                conn.Open();
                MessageBox.Show("测试连接成功! 请点击执行脚本按钮安装数据库脚本。");
            }
            catch (Exception)
            {
                MessageBox.Show("测试连接失败! 连接数据库失败,请点击关闭按钮,结束安装。");
            }
            finally
            {

            }

        }
    }
}
