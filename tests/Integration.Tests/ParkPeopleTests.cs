/*
 * Drives the parking web service the way a client would, through Site.Park and Site.Call, and
 * checks the results in the database tables and in the communication log. Each test creates the
 * people, cards, departments and groups it needs. Each row carries Tag, so repeated runs against
 * the same database do not collide on person codes or card numbers. AddPerson and Card build the
 * full form that each web method expects, and the tests vary only the fields they check.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// ParkWS jobs J4 (personnel), J5 (cards) and J6 (security groups and their pushes), called over
    /// HTTP as a client does; each test makes its own people, cards and groups.
    /// </summary>
    [Collection("database")]
    public class ParkPeopleTests
    {
        /// <summary>
        /// Tag is computed once per test run and shared by all three tests. At 14:05:09.123 it is
        /// "h7140509123", so Tag.Substring(2) is "140509123", which the tests turn into all-digit
        /// card numbers such as "1140509123".
        /// </summary>
        private static readonly string Tag = "h7" + DateTime.Now.ToString("HHmmssfff");

        /// <summary>Adds or edits a person through PersonOperations and returns the reply.</summary>
        private static XmlDocument Person(int type, int id, string code, string firstName, string phone, int deptId = 0)
        {
            // Site.Park adds AppKey, TimeStamp and ValidCode in front of these pairs. Photo is
            // sent three times as repeated form keys (1, 2, 3), and Remark stores Tag on the row.
            return Site.Park("PersonOperations", "Type", type, "PersonnalID", id, "DeptID", deptId, "GroupID", 0, "LastName", "T",
                "FirstName", firstName, "PersonnalCode", code, "Gender", "M", "IDCard", "", "Birthday", "1990-02-03", "Marriage", false,
                "NativePlace", "", "Nation", "", "AccessionDate", "2020-01-01", "DimissionDate", "", "Duty", "", "Diploma", "",
                "School", "", "Speciality", "", "Address", "", "Phone", phone, "Email", "", "Remark", Tag,
                "HasPhoto", true, "Photo", 1, "Photo", 2, "Photo", 3);
        }

        private static int AddPerson(string code, int deptId = 0)
        {
            // Type 1 with id 0 adds a new person whose first name is "P" plus the code.
            XmlDocument doc = Person(1, 0, code, "P" + code, "1", deptId);
            Assert.Equal("0", Site.ErrCode(doc));
            // The new id is read from the reply header. If the node is missing or not a number,
            // the test fails here.
            return int.Parse(doc.SelectSingleNode("//Head/PersonnalID").InnerText);
        }

        /// <summary>Issues (type 1) or changes (type 2) a person's card through EditPersonnalCardOperations.</summary>
        private static XmlDocument Card(int type, int id, string no, string car)
        {
            return Site.Park("EditPersonnalCardOperations", "Type", type, "PersonnalID", id, "CardNo", no, "Deactivate", false,
                "DeactivateDays", 0, "LastCardEVTime", "", "Foregift", 10, "Charge", 0, "Cardtype", 1, "ExpiryDate", "2030-12-31",
                "AreaID", 0, "Seat", "S1", "CarTypeID", 0, "CarNum", car, "CarColor", "red", "HasCarPhoto", true, "CarPhoto", 4);
        }

        private static string Text(XmlDocument doc, string path)
        {
            // If the path is absent, SelectSingleNode returns null and the test fails with a
            // NullReferenceException rather than an assertion.
            return doc.SelectSingleNode(path).InnerText;
        }

        [Fact]
        public void PersonnelAreAddedListedChangedAndDeleted()
        {
            string code = Tag + "p";
            int id = AddPerson(code);
            Assert.Equal("P" + code, Site.Query("SELECT PersonnelName FROM Basic_Personnel WHERE PersonnelID = @p0 AND PersonnelCode = @p1", id, code).Rows[0][0]);
            // A second add that reuses an existing personnel code is refused with error code -4.
            Assert.Equal("-4", Site.ErrCode(Person(1, 0, code, "Other", "2")));

            // Type 2 edits the person with the given id, keeping the code and changing the name
            // and phone.
            Assert.Equal("0", Site.ErrCode(Person(2, id, code, "Renamed", "555-77")));
            Assert.Equal("555-77", Site.Query("SELECT Phone FROM Basic_Personnel WHERE PersonnelID = @p0", id).Rows[0][0]);

            XmlDocument list = Site.Park("GetPersonInfos", "PersonnalID", id, "DeptID", 0, "IncludeSubDept", false);
            Assert.Equal("0", Site.ErrCode(list));
            Assert.Equal("TRenamed", Text(list, "//Item/Name"));
            Assert.Equal("1990-02-03", Text(list, "//Item/Birthday"));
            Assert.Equal("AQID", Text(list, "//Item/Photo"));

            Assert.Equal("0", Site.ErrCode(Site.Park("DeletePersonInfo", "PersonnalID", id)));
            Assert.Equal(0, Site.Query("SELECT * FROM Basic_Personnel WHERE PersonnelID = @p0", id).Rows.Count);
        }

        [Fact]
        public void CardsAreIssuedChangedLostAndLookedUp()
        {
            int id = AddPerson(Tag + "c");
            // Both numbers share the Tag digits and differ only in the leading 1 or 2.
            string card = "1" + Tag.Substring(2), card2 = "2" + Tag.Substring(2);

            Assert.Equal("0", Site.ErrCode(Card(1, id, card, "A" + Tag)));
            Assert.Equal(card, Site.Query("SELECT CardNO FROM Basic_Cards WHERE PersonnelID = @p0", id).Rows[0][0]);
            Assert.Equal(id.ToString(), Text(Site.Park("IsUsedCard", "CardNo", card), "//Item/PersonnalID"));
            Assert.Equal(card, Text(Site.Park("GetCardInfos", "PersonnalID", id, "CardNo", ""), "//Item/CardNo"));

            Assert.Equal("0", Site.ErrCode(Card(2, id, card2, "B" + Tag)));
            // The change also rewrites the car number held in Park_CardList.
            Assert.Equal("B" + Tag, Site.Query("SELECT carnum FROM Park_CardList WHERE PersonnelID = @p0", id).Rows[0][0]);
            XmlDocument info = Site.Park("GetPersonCardInfos", "StartPersonnalID", id, "EndPersonnalID", id);
            Assert.Equal(card2, Text(info, "//Item/CardNo"));
            Assert.Equal("B" + Tag, Text(info, "//Item/CarNo"));

            // Type 4 marks the card lost. Afterwards IsLose is true and IsUsedCard reports person
            // 0 for the current card.
            Assert.Equal("0", Site.ErrCode(Site.Park("PersonnalCardOperations", "Type", 4, "PersonnalID", id)));
            Assert.Equal(true, Site.Query("SELECT IsLose FROM Basic_Personnel WHERE PersonnelID = @p0", id).Rows[0][0]);
            Assert.Equal("0", Text(Site.Park("IsUsedCard", "CardNo", card2), "//Item/PersonnalID"));
            // This is cleanup only, so its reply is not checked.
            Site.Park("DeletePersonInfo", "PersonnalID", id);
        }

        [Fact]
        public void SecurityGroupsAreAssignedAndPushedToControllers()
        {
            Assert.Equal("0", Site.ErrCode(Site.Park("DeptOperations", "Type", 1, "DeptID", 0, "DeptName", Tag + "d")));
            // The DeptOperations reply is not read; the new department's id is looked up by its
            // tagged name instead.
            int dept = Convert.ToInt32(Site.Query("SELECT DeptID FROM Basic_Department WHERE DeptName = @p0", Tag + "d").Rows[0][0]);
            int id = AddPerson(Tag + "s", dept);
            Assert.Equal("0", Site.ErrCode(Card(1, id, "3" + Tag.Substring(2), "")));
            // SetSecurityGroup is on ParkLPRWS and goes through Site.Call with a fixed TimeStamp
            // and ValidCode instead of Site.Signed.
            XmlDocument made = Site.Call("ParkLPRWS", "SetSecurityGroup", "AppKey", Site.Operator, "TimeStamp", "1", "ValidCode",
                "4CC5688FA885F161D4", "OperateType", 1, "SecurityGroupID", 0, "SecurityGroupName", Tag + "g");
            int group = int.Parse(Text(made, "//Item/SecurityGroupID"));
            // The parking client defines the lines, controllers and a group's doors; no web method does.
            int line = 70000 + group;
            Site.Query("INSERT INTO Park_Lines (LineID, LineName, LocalName) VALUES (@p0, @p1, @p1); " +
                "INSERT INTO Park_Controllers (LineID, DeviceID, DeviceName) VALUES (@p0, 3, @p1); " +
                "INSERT INTO Park_SecurityGroupDetail (SecurityGroupID, LineID, DeviceID, DotID) VALUES (@p2, @p0, 3, 1)", line, Tag + "h", group);

            Assert.Equal("0", Site.ErrCode(Site.Park("OperatePersonSecurityGroupID", "Type", 1, "PersonnalID", id, "SecurityGroupID", group)));
            Assert.Equal(1, Site.Query("SELECT * FROM Park_PersonnelSecurityGroup WHERE PersonnelID = @p0 AND SecurityGroupID = @p1", id, group).Rows.Count);
            Assert.Equal(group.ToString(), Text(Site.Park("GetPersonAccessSecurityGroups", "PersonnalID", id), "//Item/SecurityGroupID"));
            Assert.Equal("0", Site.ErrCode(Site.Park("OperateDeptSecurityGroupID", "Type", 1, "DeptID", dept, "SecurityGroupID", group)));
            Assert.Equal(Tag + "g", Text(Site.Park("GetDeptAccessSecurityGroups", "DeptID", dept), "//Item/SecurityGroupName"));

            Assert.Equal("0", Site.ErrCode(Site.Park("DownloadDPUByPersonnel", "PersonnalID", id)));
            Assert.Equal("0", Site.ErrCode(Site.Park("DownloadDPUBySecurityGroup", "SecurityGroupID", group)));
            string[] pushes = null;
            // Polls about 3 seconds at most (30 × 100 ms) and stops early once three matching
            // lines are logged.
            for (int wait = 0; wait < 30 && (pushes == null || pushes.Length < 3); wait++, Thread.Sleep(100)) // the stand-in logs as frames arrive
            {
                // The trailing space after the receiver name keeps longer names that start with
                // the same text from matching.
                pushes = Site.CommLog().Where(l => l.Contains(" comm main=0x0000000200000000 ") && l.Contains("receiver=" + Tag + "h ")).ToArray();
            }
            Assert.Contains(pushes, l => l.Contains("sub=0x000000000000000A params=" + line + ",3,0,3" + Tag.Substring(2) + ",")); // on assignment, with the card
            Assert.Contains(pushes, l => l.Contains("sub=0x0000000000000001 params=" + line + ",3,1,0,")); // by person
            Assert.Contains(pushes, l => l.Contains("sub=0x0000000000000001 params=" + line + ",3,0,0,")); // by group

            Assert.Equal("0", Site.ErrCode(Site.Park("OperatePersonSecurityGroupID", "Type", 2, "PersonnalID", id, "SecurityGroupID", group)));
            // The count is not filtered by group, so removal must leave the person with no group
            // at all.
            Assert.Equal(0, Site.Query("SELECT * FROM Park_PersonnelSecurityGroup WHERE PersonnelID = @p0", id).Rows.Count);
            // The department, group and inserted line, controller and door rows are left in place.
            Site.Park("DeletePersonInfo", "PersonnalID", id);
        }
    }
}
