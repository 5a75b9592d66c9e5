/*
 * Exercises operator sessions, departments and groups through Site.Park over HTTP, checking each
 * reply's ErrCode and the rows it leaves. Names carry the per-run Unique suffix because nothing is
 * deleted afterwards. Direct SQL through Site.Query both seeds rows and verifies them.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// J1–J3 through ParkWS over HTTP: operator login, departments, groups.
    /// </summary>
    [Collection("database")]
    public class ParkOrganisationTests
    {
        /// <summary>
        /// The low-order tick digits keep this run's names from colliding with rows from earlier
        /// runs.
        /// </summary>
        private static readonly string Unique = DateTime.Now.Ticks.ToString().Substring(8);

        [Fact]
        public void OperatorLogsInAndOutOnAWorkstation()
        {
            string host = "ws" + Unique;
            // Login opens a shift row for this operator and host, and its offtime stays NULL until
            // logout.
            Assert.Equal("0", Site.ErrCode(Site.Park("UserLogin", "HostName", host)));
            DataTable shift = Site.Query("SELECT ontime, offtime FROM Basic_OperatorWorkList WHERE OPName = @p0 AND HostName = @p1", Site.Operator, host);
            Assert.Equal(1, shift.Rows.Count);
            Assert.Equal(DBNull.Value, shift.Rows[0]["offtime"]);

            Assert.Equal("0", Site.ErrCode(Site.Park("UserLogout", "HostName", host)));
            // Logout closes that same row by setting offtime.
            Assert.NotEqual(DBNull.Value, Site.Query("SELECT offtime FROM Basic_OperatorWorkList WHERE HostName = @p0", host).Rows[0][0]);

            // A ValidCode that is not MD5(TimeStamp + password) is refused and records nothing.
            XmlDocument refused = Site.Call("ParkWS", "UserLogin", "AppKey", Site.Operator, "TimeStamp", Site.Signed()[0],
                "HostName", host + "x", "ValidCode", Site.Signed()[1].Substring(1) + "0");
            // The code keeps its length but loses its first character and gains a trailing 0; the
            // call is refused with -1 and no shift row is made for the host.
            Assert.Equal("-1", Site.ErrCode(refused));
            Assert.Equal(0, Site.Query("SELECT * FROM Basic_OperatorWorkList WHERE HostName = @p0", host + "x").Rows.Count);
        }

        [Fact]
        public void DepartmentsAreAddedListedRenamedAndDeleted()
        {
            string name = "Dept" + Unique;
            // Type 1 adds a department with DeptID 0; the new id is then read back by name.
            Assert.Equal("0", Site.ErrCode(Site.Park("DeptOperations", "Type", 1, "DeptID", 0, "DeptName", name)));
            long id = Convert.ToInt64(Site.Query("SELECT DeptID FROM Basic_Department WHERE DeptName = @p0", name).Rows[0][0]);

            XmlDocument list = Site.Park("GetDepartments", "DeptID", id);
            Assert.Equal("0", Site.ErrCode(list));
            Assert.Equal(name, list.SelectSingleNode("//Item/DeptName").InnerText);

            // A name that is taken is refused; renaming to a free one works.
            Assert.Equal("-9", Site.ErrCode(Site.Park("DeptOperations", "Type", 1, "DeptID", 0, "DeptName", name)));
            Assert.Equal("0", Site.ErrCode(Site.Park("DeptOperations", "Type", 2, "DeptID", id, "DeptName", name + "b")));
            Assert.Equal(name + "b", Site.Query("SELECT DeptName FROM Basic_Department WHERE DeptID = @p0", id).Rows[0][0]);

            // Type 3 deletes it; a second delete of the same id returns -5, and renaming DeptID 0
            // returns -9.
            Assert.Equal("0", Site.ErrCode(Site.Park("DeptOperations", "Type", 3, "DeptID", id, "DeptName", "")));
            Assert.Equal("-5", Site.ErrCode(Site.Park("DeptOperations", "Type", 3, "DeptID", id, "DeptName", "")));
            Assert.Equal("-9", Site.ErrCode(Site.Park("DeptOperations", "Type", 2, "DeptID", 0, "DeptName", "x")));
        }

        [Fact]
        public void GroupsAreListedAllOrOne()
        {
            Site.Query("INSERT INTO Basic_Groups (GroupName) VALUES (@p0), (@p1)", "GroupA" + Unique, "GroupB" + Unique);
            long id = Convert.ToInt64(Site.Query("SELECT GroupID FROM Basic_Groups WHERE GroupName = @p0", "GroupA" + Unique).Rows[0][0]);

            // GroupID 0 lists every group, including rows from earlier runs, so only membership is
            // checked; a real id lists just that group.
            XmlNodeList all = Site.Park("GetGroups", "GroupID", 0).SelectNodes("//Item/GroupName");
            Assert.Contains("GroupB" + Unique, all.Cast<XmlNode>().Select(n => n.InnerText));
            XmlNodeList one = Site.Park("GetGroups", "GroupID", id).SelectNodes("//Item/GroupName");
            Assert.Equal(new[] { "GroupA" + Unique }, one.Cast<XmlNode>().Select(n => n.InnerText));
        }
    }
}
