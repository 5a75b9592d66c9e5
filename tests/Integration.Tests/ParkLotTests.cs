/*
 * Exercises the parking web services over HTTP against the site's database: areas, car types,
 * entry records and free spaces, then fees and charges, then gate commands and reservations. Each
 * test inserts the device-side rows it needs with direct SQL through Site.Query. It then calls
 * ParkLPRWS through Lpr or the other service through Site.Park, and checks both the XML reply and
 * the rows left behind. Nothing is deleted afterwards, so names and numbers carry the per-run
 * Unique suffix.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Xunit;

namespace Integration.Tests
{
    /// <summary>
    /// J22–J24 through ParkLPRWS and ParkWS over HTTP: areas, car types, records and free spaces;
    /// fees and charges; gate commands and reservations. Areas, types, gates and car stays are
    /// written by the parking devices, so the tests insert those rows themselves.
    /// </summary>
    [Collection("database")]
    public class ParkLotTests
    {
        /// <summary>
        /// These are the low-order digits of the clock's ticks when the class loads; they keep this
        /// run's names apart from rows that earlier runs left behind.
        /// </summary>
        private static readonly string Unique = DateTime.Now.Ticks.ToString().Substring(8);

        /// <summary>Calls a ParkLPRWS method; it compares ValidCode with the stored password value.</summary>
        private static XmlDocument Lpr(string method, params object[] pairs)
        {
            // Every ParkLPRWS call signs in as Site.Operator with an empty TimeStamp and a fixed
            // ValidCode, followed by the method's own pairs.
            return Site.Call("ParkLPRWS", method, new object[] { "AppKey", Site.Operator, "TimeStamp", "", "ValidCode", "4C94688B0E196D9FB9" }.Concat(pairs).ToArray());
        }

        /// <summary>Inserts a row and returns its new AUTO_INCREMENT id.</summary>
        private static int Insert(string sql, params object[] values)
        {
            // The id is read in the same command as the insert, so LAST_INSERT_ID refers to this
            // insert.
            return Convert.ToInt32(Site.Query(sql + "; SELECT LAST_INSERT_ID()", values).Rows[0][0]);
        }

        [Fact]
        public void AreasCarTypesRecordsAndFreeSpacesAreReadBack()
        {
            int area = Insert("INSERT INTO Park_Area (SeatNum, AreaCHSName, AreaENGName) VALUES (5, @p0, @p0)", "Area" + Unique);
            int type = Insert("INSERT INTO Park_CarTypes (cartypecode, CarTypeCHSName, CarTypeENGName) VALUES (@p0, @p0, @p0)", "T" + Unique);
            // The gate enters the new area, and the car's stay below points at this area, type and
            // gate, so each reply can be traced back to these rows.
            int gate = Insert("INSERT INTO Park_Gates (GateName, LocalName, EnterArea) VALUES (@p0, @p0, @p1)", "Gate" + Unique, area);
            string car = "A" + Unique;
            Site.Query("INSERT INTO Park_CarNumbers (carnum, cartypeid, areaid, ingateid, intime) VALUES (@p0, @p1, @p2, @p3, NOW())", car, type, area, gate);

            XmlDocument areas = Lpr("GetParkAreas", "AreaID", area);
            Assert.Equal("0", Site.ErrCode(areas));
            Assert.Equal("Area" + Unique, areas.SelectSingleNode("//Item/NameCHS").InnerText);
            Assert.Equal("5", areas.SelectSingleNode("//Item/ParkingSpace").InnerText);
            Assert.Equal("T" + Unique, Site.Park("GetCarTypes", "CarTypeID", type).SelectSingleNode("//Item/CarTypeCode").InnerText);

            // The window runs from a day before now to a day after, which brackets the stay
            // inserted with NOW(); exactly one record is expected for this car and gate.
            XmlDocument ins = Lpr("GetTransitInHisRecord", "StartTime", DateTime.Now.AddDays(-1).ToString("s"), "EndTime", DateTime.Now.AddDays(1).ToString("s"),
                "PersonnelID", 0, "CarNum", car, "CardType", -1, "GateID", gate, "PageIdx", 1, "NumPerPage", 10);
            Assert.Equal("0", Site.ErrCode(ins));
            Assert.Equal("1", ins.SelectSingleNode("//Head/TotalRecord").InnerText);
            Assert.Equal("Gate" + Unique, ins.SelectSingleNode("//Item/GateName").InnerText);

            // One item per area, in AreaID order: this area has 5 spaces and one car in it.
            int index = Convert.ToInt32(Site.Query("SELECT COUNT(*) FROM Park_Area WHERE AreaID < @p0", area).Rows[0][0]);
            // Items follow AreaID order, so the count of areas with smaller ids is this area's
            // index; with three older areas, for example, its item is the fourth.
            XmlNode seats = Lpr("GetSeatNum").SelectNodes("//Item")[index];
            Assert.Equal("5", seats["SeatNum"].InnerText);
            // Five seats less the one car parked in the area leaves four.
            Assert.Equal("4", seats["RemainSeatNum"].InnerText);
        }

        [Fact]
        public void FeesAreComputedAndChargesRecorded()
        {
            // Prices for one started hour, two started hours and a day are 3, 5 and 20.
            int type = Insert("INSERT INTO Park_CarTypes (cartypecode, pricehour1, pricehour2, pricehour24) VALUES (@p0, 3, 5, 20)", "F" + Unique);
            string car = "F" + Unique, bar = "B" + Unique, card = "9" + Unique;
            // A whole hour of today has no fractional seconds, so the parsed reply can equal it
            // exactly.
            DateTime inTime = DateTime.Today.AddHours(8);
            Site.Query("INSERT INTO Park_CarNumbers (carnum, cartypeid, intime) VALUES (@p0, @p1, NOW() - INTERVAL 90 MINUTE)", car, type);
            Site.Query("INSERT INTO Park_BarCodes (CardNO, carnum, cartypeid, intime) VALUES (@p0, @p1, @p2, @p3)", bar, car, type, inTime);

            // A stay of 90 minutes is two started hours.
            Assert.Equal("5.00", Lpr("GetFee", "CarNum", car).SelectSingleNode("//Item/Fee").InnerText);
            // ParkWS is asked by CarNo with the car type given, and must agree with ParkLPRWS.
            Assert.Equal("5.00", Site.Park("GetFee", "CarNo", car, "CarType", type).SelectSingleNode("//Item/Fee").InnerText);
            Assert.Equal(inTime, DateTime.Parse(Lpr("GetInTime", "ChargeType", 1, "No", bar).SelectSingleNode("//Item/InTime").InnerText));
            Assert.Equal("", Lpr("GetInTime", "ChargeType", 1, "No", "x" + bar).SelectSingleNode("//Item/InTime").InnerText); // unknown: no time

            // A bar-code payment must match the fee of its stay (one day and one hour: 23).
            object[] charge = { "ChargeType", 1, "CardNo", "", "BarcodeNo", bar, "CarNum", car, "InTime", inTime.ToString("s"),
                "LateOutTime", inTime.AddHours(25).ToString("s"), "CarType", type, "FreeType", 0, "FreeMoney", 0, "FreeMinute", 0, "Remark", "r" + Unique };
            // Fee is appended last; 20, the day price alone, is refused with -7, and 23 is
            // accepted.
            Assert.Equal("-7", Site.ErrCode(Lpr("TempCardCharge", charge.Concat(new object[] { "Fee", 20 }).ToArray())));
            Assert.Equal("0", Site.ErrCode(Lpr("TempCardCharge", charge.Concat(new object[] { "Fee", 23 }).ToArray())));
            // The remark is stored in evttext, which identifies the one transit row this charge
            // created.
            DataTable transit = Site.Query("SELECT inorout, cash, staytime FROM Park_Transit WHERE evttext = @p0", "r" + Unique);
            Assert.Equal(1, transit.Rows.Count);
            Assert.Equal(23m, transit.Rows[0]["cash"]);
            // Stay time is in minutes: 25 hours from in-time to late out-time gives 1500.
            Assert.Equal(1500, transit.Rows[0]["staytime"]);
            Assert.Equal(23m, Site.Query("SELECT cash FROM Park_BarCodes WHERE CardNO = @p0", bar).Rows[0][0]);

            // A month card charge through Site.Park is recorded in Park_Mcash with the fee and the
            // calling operator's name.
            Assert.Equal("0", Site.ErrCode(Site.Park("MonthCardCharge", "ChargeType", 0, "CardNo", card, "PersonnalName", "", "CarNum", car,
                "CarTypeID", type, "EffectiveTime", "2027-01-01", "ExpireTime", "2027-02-01", "BuyDays", 31, "Fee", 300, "Remark", "m" + Unique)));
            DataTable mcash = Site.Query("SELECT cash, opname FROM Park_Mcash WHERE CardNO = @p0", card);
            Assert.Equal(300m, mcash.Rows[0]["cash"]);
            Assert.Equal(Site.Operator, mcash.Rows[0]["opname"]);
        }

        [Fact]
        public void GateCommandsReachTheParkingServerAndReservationsAreKept()
        {
            int gate = Insert("INSERT INTO Park_Gates (GateName, LocalName) VALUES (@p0, @p0)", "Lane" + Unique);
            Assert.Equal("0", Site.ErrCode(Lpr("OpenGateManual", "Type", 4, "GateID", gate)));
            // The logged park command must carry this gate's id as its first parameter and the
            // gate's name as receiver; the main and sub codes are matched exactly as written.
            Assert.Contains(Site.CommLog(), l => l.Contains(" park main=0x0000000800000000 sub=0x0040000000000000 params=" + gate + ",")
                && l.Contains("receiver=Lane" + Unique + " "));

            string car = "P" + Unique;
            object[] preset = { "PersonnelID", 0, "CarNum", car, "BeginTime", "2027-03-01 08:00", "EndTime", "2027-03-01 18:00", "OperateType", 1 };
            // A second, identical reservation is refused with -1.
            Assert.Equal("0", Site.ErrCode(Lpr("PresetParking", preset)));
            Assert.Equal("-1", Site.ErrCode(Lpr("PresetParking", preset)));
            // Index 7 is the EndTime value, moved a day later, and index 9 is OperateType, now 2;
            // the stored row keeps its begin time and takes the new end.
            preset[7] = "2027-03-02 18:00";
            preset[9] = 2;
            Assert.Equal("0", Site.ErrCode(Lpr("PresetParking", preset)));
            DataTable row = Site.Query("SELECT BeginTime, EndTime FROM Park_PresetPark WHERE CarNo = @p0", car);
            Assert.Equal(new DateTime(2027, 3, 1, 8, 0, 0), row.Rows[0]["BeginTime"]);
            Assert.Equal(new DateTime(2027, 3, 2, 18, 0, 0), row.Rows[0]["EndTime"]);

            // ParkLPRWS compares ValidCode with the stored value itself: anything else is refused.
            XmlDocument refused = Site.Call("ParkLPRWS", "PresetParking", "AppKey", Site.Operator, "TimeStamp", "", "ValidCode", Site.Signed()[1],
                "PersonnelID", 0, "CarNum", car + "x", "BeginTime", "2027-03-01", "EndTime", "2027-03-02", "OperateType", 1);
            // The code from Site.Signed() is not the stored value, so the call is refused with -2
            // and the car gets no reservation.
            Assert.Equal("-2", Site.ErrCode(refused));
            Assert.Equal(0, Site.Query("SELECT * FROM Park_PresetPark WHERE CarNo = @p0", car + "x").Rows.Count);
        }
    }
}
