/*
 * Checks entity writes, QueryModel queries, stored procedure calls and the per-call connection
 * string against a live MariaDB server, through the business layer. ScratchDatabases is a class
 * fixture that xUnit builds once for the test class: it creates two databases on the site's
 * configured server and drops them in Dispose. Each test's constructor points the global
 * connection string at the first database and empties its table.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Integration.Business.IntegrationSystem.BLL;
using Integration.Business.IntegrationSystem.Entity;
using MADTL;
using MADTL.ORM;
using MADTL.UI;
using MySqlConnector;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// Two scratch databases beside the site's one, on the server its Web.config names.
    /// </summary>
    public class ScratchDatabases : IDisposable
    {
        public readonly string First, Second;

        public ScratchDatabases()
        {
            First = Create("integration_test1");
            Second = Create("integration_test2");
            // The table follows the entity's [Field] attributes: the key becomes a BIGINT column
            // and every other mapped property a VARCHAR(50) column.
            Exec(First, "CREATE TABLE InfoBasic_Dictionary (DictID BIGINT PRIMARY KEY, " + string.Join(", ",
                typeof(InfoBasic_Dictionary).GetProperties().Select(p => p.GetCustomAttribute<FieldAttribute>())
                .Where(f => f != null && !f.PK).Select(f => "`" + f.FieldName + "` VARCHAR(50)")) + ")");
            // test_two returns two result sets, Code with a NULL flag and then Num doubled;
            // test_none returns none, as DO yields no rows.
            Exec(First, "CREATE PROCEDURE test_two(IN Code VARCHAR(10), IN Num INT) BEGIN " +
                "SELECT Code AS code, Code IS NULL AS isnull; SELECT Num * 2 AS twice; END");
            Exec(First, "CREATE PROCEDURE test_none(IN Num INT) BEGIN DO Num; END");
            // This database holds one known row, so a read that reaches it can be told apart from
            // one that reaches the first database.
            Exec(Second, "CREATE TABLE InfoBasic_Dictionary (DictID BIGINT PRIMARY KEY, FieldName VARCHAR(50))");
            Exec(Second, "INSERT INTO InfoBasic_Dictionary VALUES (1, 'second')");
        }

        public static string SiteConnectString()
        {
            // Walks up to the directory holding the solution file, then reads the ConnectString
            // appSetting from the web project's Web.config.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Integration.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(dir, "005_IntegrationInterface", "src", "Web.config"));
            return config.SelectSingleNode("//appSettings/add[@key='ConnectString']/@value").Value;
        }

        private static string Create(string name)
        {
            MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder(SiteConnectString());
            cs.Database = "";
            // Dropping first lets each run start empty, even when an earlier run left the database
            // behind.
            Exec(cs.ConnectionString, "DROP DATABASE IF EXISTS " + name + "; CREATE DATABASE " + name);
            cs.Database = name;
            return cs.ConnectionString;
        }

        public static void Exec(string connectString, string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(connectString))
            {
                conn.Open();
                new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            Exec(First, "DROP DATABASE integration_test1; DROP DATABASE integration_test2");
        }
    }

    /// <summary>
    /// The data framework's rules that every job rests on, through the business layer's BLLs.
    /// </summary>
    [Collection("database")]
    public class DataRulesTests : IClassFixture<ScratchDatabases>
    {
        private readonly ScratchDatabases _db;

        public DataRulesTests(ScratchDatabases db)
        {
            _db = db;
            // The connection string is process-wide, so each test sets it again; otherwise the
            // switch to the second database would carry into later tests.
            ComponentConfig.SetConnectString(db.First);
            // xUnit builds a new instance for each test, while the fixture's databases persist
            // between tests.
            ScratchDatabases.Exec(db.First, "DELETE FROM InfoBasic_Dictionary");
        }

        private static InfoBasic_Dictionary Entry(long id, string field, string eng)
        {
            return new InfoBasic_Dictionary { DictID = id, FieldName = field, ENGCaption = eng };
        }

        /// <summary>
        /// Any BLL will do: the rows come from the table that the QueryModel names.
        /// </summary>
        private static DataTable Query(QueryModel q)
        {
            return new Basic_GroupsBLL().GetData(q);
        }

        [Fact]
        public void EntityIsWrittenChangedAndDeletedByItsFlagsAndKey()
        {
            MADTL.EAL.ObjectOperator oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
            Assert.Equal(1, oo.ExecuteSQLine(Entry(1, "CardNo", "Card"), IUDType.Add));
            Assert.Equal(1, oo.ExecuteSQLine(Entry(2, "DeptName", "Department"), IUDType.Add));

            // Update sets the flagged columns of the row with the same key only.
            Assert.Equal(1, oo.ExecuteSQLine(Entry(1, "CardNo", "Card number"), IUDType.Update));
            // The dbo. prefix is dropped, and ordering by key lets the captions be compared in
            // sequence.
            DataTable rows = Query(new QueryModel("dbo.InfoBasic_Dictionary", "*", "DictID", OrderType.Asc));
            Assert.Equal(new object[] { "Card number", "Department" }, rows.Rows.Cast<DataRow>().Select(r => r["ENGCaption"]).ToArray());
            Assert.Equal(DBNull.Value, rows.Rows[0]["CHSCaption"]);

            // Delete matches on the key alone.
            Assert.Equal(1, oo.ExecuteSQLine(Entry(2, null, null), IUDType.Delete));
            Assert.Equal(1, Query(new QueryModel("InfoBasic_Dictionary")).Rows.Count);

            // A duplicate key is a failure of the operator, not a silent no-op.
            Assert.ThrowsAny<MySqlException>(() => oo.ExecuteSQLine(Entry(1, "x", "y"), IUDType.Add));
        }

        [Fact]
        public void QueryModelConditionsAndOrdering()
        {
            MADTL.EAL.ObjectOperator oo = MADTL.EAL.ObjectOperatorFactory.GetObjectOperator();
            oo.ExecuteSQLine(Entry(1, "CardNo", "Card"), IUDType.Add);
            oo.ExecuteSQLine(Entry(2, "DeptName", "Department"), IUDType.Add);
            oo.ExecuteSQLine(Entry(3, "", "Empty"), IUDType.Add);
            oo.ExecuteSQLine(Entry(4, "DeptCode", "Department"), IUDType.Add);

            // The bracketed name maps to the same table, and the two-argument Add compares with
            // equality, matching rows 2 and 4.
            QueryModel q = new QueryModel("[dbo].[InfoBasic_Dictionary]");
            q.Add("ENGCaption", "Department");
            Assert.Equal(2, Query(q).Rows.Count);

            q = new QueryModel("dbo.InfoBasic_Dictionary", "DictID", "DictID", OrderType.Asc);
            q.Add("FieldName", "", QueryType.NotEqual);
            // Only row 3 has an empty FieldName; DictID comes back as Int64 from the BIGINT
            // column, hence the long literals.
            Assert.Equal(new object[] { 1L, 2L, 4L }, Query(q).Rows.Cast<DataRow>().Select(r => r[0]).ToArray());

            // Like matches the value anywhere, without wildcards from the caller.
            q = new QueryModel("InfoBasic_Dictionary");
            // The value is sent as %ept%, so DeptName and DeptCode match and CardNo does not.
            q.Add("FieldName", "ept", QueryType.Like);
            Assert.Equal(2, Query(q).Rows.Count);

            // A range of two conditions, and the direction applies to the whole order list.
            q = new QueryModel("InfoBasic_Dictionary", "concat(DictID, ':', ENGCaption) AS label", null, OrderType.Asc);
            q.Add("DictID", 2, QueryType.GreaterEqual);
            q.Add("DictID", 4, QueryType.Less);
            // Properties set after construction still count; the order becomes ENGCaption
            // DESC,DictID DESC over rows 2 and 3, which puts Empty first.
            q.OrderField = "ENGCaption,DictID";
            q.OrderType = OrderType.Desc;
            Assert.Equal(new object[] { "3:Empty", "2:Department" }, Query(q).Rows.Cast<DataRow>().Select(r => r["label"]).ToArray());
        }

        [Fact]
        public void ProcedureReturnsEveryResultSetAndTakesNull()
        {
            ParamsList p = new ParamsList("[dbo].[test_two]");
            // A null value is sent as NULL, so code comes back NULL.
            p.Add("Code", null, true, QueryType.Equal);
            p.Add("Num", 21);
            TabList tables = new Basic_OperatorsDeptRightBLL().GetMutilTableBySproc(p);
            Assert.Equal(2, tables.Count);
            Assert.Equal(DBNull.Value, tables.TableArray[0].Rows[0]["code"]);
            // 21 doubled is 42; the value is converted so the check does not depend on the integer
            // type the server returns.
            Assert.Equal(42L, Convert.ToInt64(tables.TableArray[1].Rows[0]["twice"]));

            // A parameter the caller leaves out is NULL; one the procedure lacks is ignored.
            p = new ParamsList("dbo.test_two");
            p.Add("Num", 1);
            p.Add("Extra", 5);
            tables = new Basic_OperatorsDeptRightBLL().GetMutilTableBySproc(p);
            // Code was never supplied and Extra is dropped, yet the call succeeds and isnull is 1.
            Assert.Equal(1L, Convert.ToInt64(tables.TableArray[0].Rows[0]["isnull"]));

            ParamsList none = new ParamsList("dbo.test_none");
            none.Add("Num", 1);
            // No result set gives an empty list, not null.
            Assert.Equal(0, new Basic_OperatorsDeptRightBLL().GetMutilTableBySproc(none).Count);

            // A failure comes back as null from the BLL, unlike an empty result.
            Assert.Null(new Basic_OperatorsDeptRightBLL().GetMutilTableBySproc(new ParamsList("dbo.test_missing")));
        }

        [Fact]
        public void ConnectStringIsReadWhenEachCallRuns()
        {
            Basic_GroupsBLL bll = new Basic_GroupsBLL();
            MADTL.EAL.ObjectOperatorFactory.GetObjectOperator().ExecuteSQLine(Entry(7, "first", "First"), IUDType.Add);
            QueryModel q = new QueryModel("InfoBasic_Dictionary", "FieldName", null, OrderType.Asc);
            Assert.Equal("first", bll.GetData(q).Rows[0][0]);
            // The same BLL instance now reads the second database's only row, because each call
            // opens its connection with the current string.
            ComponentConfig.SetConnectString(_db.Second);
            Assert.Equal("second", bll.GetData(q).Rows[0][0]);
        }
    }
}
