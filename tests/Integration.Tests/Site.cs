using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using MySqlConnector;

namespace Integration.Tests
{
    /// <summary>
    /// Calls the started site as a client does (HTTP POST to an .asmx method) and reads what the
    /// calls left in the database and in the communication-server stand-in's log.
    /// </summary>
    public static class Site
    {
        public const string Operator = "administrator";
        public const string Password = "Park2026";

        private static readonly HttpClient Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };

        /// <summary>TimeStamp and ValidCode signed as ParkWS checks them: MD5(TimeStamp + password).</summary>
        public static string[] Signed()
        {
            string ts = DateTime.Now.ToString("yyyyMMddHHmmss");
            using (MD5 md5 = MD5.Create())
            {
                return new[] { ts, string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(ts + Password)).Select(b => b.ToString("X2"))) };
            }
        }

        /// <summary>
        /// Posts the name/value pairs to the web method and returns the XML document the method
        /// returned as its string.
        /// </summary>
        public static XmlDocument Call(string service, string method, params object[] pairs)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>((string)pairs[i], Convert.ToString(pairs[i + 1])));
            }
            HttpResponseMessage reply = Http.PostAsync("WebService/" + service + ".asmx/" + method, new FormUrlEncodedContent(form)).Result;
            string body = reply.Content.ReadAsStringAsync().Result;
            if (!reply.IsSuccessStatusCode)
            {
                throw new InvalidOperationException(method + ": " + body);
            }
            XmlDocument outer = new XmlDocument();
            outer.LoadXml(body);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(outer.DocumentElement.InnerText);
            return doc;
        }

        /// <summary>Calls a ParkWS method signed as the seeded operator.</summary>
        public static XmlDocument Park(string method, params object[] pairs)
        {
            string[] s = Signed();
            return Call("ParkWS", method, new object[] { "AppKey", Operator, "TimeStamp", s[0], "ValidCode", s[1] }.Concat(pairs).ToArray());
        }

        public static string ErrCode(XmlDocument doc)
        {
            return doc.SelectSingleNode("//Head/ErrCode").InnerText;
        }

        public static string RepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Integration.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>Runs a query with parameters @p0, @p1, … on the site's database.</summary>
        public static DataTable Query(string sql, params object[] values)
        {
            using (MySqlConnection conn = new MySqlConnection(ScratchDatabases.SiteConnectString()))
            {
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                DataTable table = new DataTable();
                new MySqlDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        /// <summary>The lines the communication-server stand-in has logged so far.</summary>
        public static string[] CommLog()
        {
            string path = Path.Combine(RepoRoot(), "run", "commserver.log");
            using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(f).ReadToEnd().Split('\n');
            }
        }
    }
}
