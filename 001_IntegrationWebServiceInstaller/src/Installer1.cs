/*
 * Custom installer step: RunInstaller(true) lets install tools find this class. During Install it
 * reads server, user, pwd, targetdir, ip and port from Context.Parameters and shows Form2 as a
 * modal dialog. The install step waits until the user closes that window. Uninstall, Commit and
 * Rollback only pass through to the base Installer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
namespace IntegrationWebServiceInstaller
{
    [RunInstaller(true)]
    public partial class Installer1 : Installer
    {
        public Installer1()
        {
            InitializeComponent();
        }


        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // Collapses each doubled backslash into one, so a server written as HOST\\INSTANCE
                // becomes HOST\INSTANCE. A missing parameter gives null and throws here.
                string server = Context.Parameters["server"].ToString().Replace("\\\\","\\");
                string user = Context.Parameters["user"].ToString();
                string pwd = Context.Parameters["pwd"].ToString();
                string targetdir = Context.Parameters["targetdir"].ToString();
                string ip = Context.Parameters["ip"].ToString();
                string port = Context.Parameters["port"].ToString();
                

                // Form2's constructor also changes the IIS binding before the window appears.
                Form2 wf2 = new Form2(server, user, pwd, ip, port,targetdir);
                
                // Blocks Install until the dialog closes; the dialog result is ignored.
                wf2.ShowDialog();
            }
            catch 
            {
                // Rethrows with the original stack, so a failure reaches the caller of Install.
                throw;
            }          
        }

        #region 创建数据库
        /// <summary>
        /// Same batch runner as in the forms, but over SqlClient. The connection must be open; it
        /// is disposed at the end and the caller's variable is nulled.
        /// </summary>
        public static void CreateDataBase(ref System.Data.SqlClient.SqlConnection db, string sqlfilename)
        {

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


            if (sqlStringArr.Length != 0)
            {
                for (int i = 0; i < sqlStringArr.Length; i++)
                {

                    // Empty pieces from leading, trailing or doubled "\nGO\n" separators are
                    // skipped.
                    if (sqlStringArr[i] != String.Empty)
                    {
                        SqlCommand isql = db.CreateCommand();

                        try
                        {
                            isql.CommandText = sqlStringArr[i];
                            isql.ExecuteNonQuery();

                            Console.WriteLine(isql.CommandText);
                        }
                        catch (Exception e)
                        {
                            // A failing batch is printed, and after Enter the loop continues with
                            // the next batch.
                            Console.WriteLine("数据库脚本执行错误:" + e.ToString() + "\r\n" + isql.CommandText);
                            Console.WriteLine("按Enter键(回车),继续执行");
                            Console.ReadLine();
                        }
                    }
                }
            }

            db.Dispose();
            db = null;

            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("数据库已经成功导入数据！");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.ReadLine();
        } 
        #endregion




        public override void Uninstall(IDictionary stateSaver)
        {
            base.Uninstall(stateSaver);
        }

        public override  void Commit(System.Collections.IDictionary stateSaver)
        {
            base.Commit(stateSaver);
        }

        public override void Rollback(System.Collections.IDictionary stateSaver)
        {
            base.Rollback(stateSaver);
        }
    }
}
