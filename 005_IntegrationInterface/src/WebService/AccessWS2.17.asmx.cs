/*
 * Packs and unpacks a door controller's time-period and name tables as one 7560-byte image,
 * derives sensor, lock and exit-button numbers from a model id and dot id, builds a scrambled
 * Base64 QR string from a card number and a time, and answers simple text requests. SetDoorATGInfo
 * writes the time records into the first 5040 bytes and the name records into the next 2520, eight
 * dot slices each, and ReleaseBytes reads that same layout back into strings. MakeQRcodeString
 * builds hex text, turns it into bytes with hexStringToBytes and charToByte, then XORs them
 * through DecryptBuffer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Collections.Generic;
using System.Web.Services;
using System.Xml.Serialization;
using MADTL;
using MADTL.UI;
using System.Text;
using Integration.Business.Access;
using Integration.Business.Facade.ExtendFunction;
using System.Windows.Forms;
using Integration.Business.Facade.BasicSet;
using ThoughtWorks.QRCode.Codec;
using ALI.HEAP.SDK.Business;
using Aop.Api.Response;
using Aop.Api.Request;
using Aop.Api.DataAccess.Request;
using Aop.Api.DataAccess.Response;
using Integration.Interface.WebService.Security.CallContext;
using Integration.Interface.WebService.Security;
using ALI.HEAP.SDK.Utils;
using LitJson;
using System.Drawing.Imaging;

namespace Integration.Interface.WebService
{
    public partial class AccessWS2 : System.Web.Services.WebService
    {
        /// <summary>
        /// Splits mm into two arrays. The first 5040 bytes become 840 six-byte records under
        /// "Time", each formatted as "HH:MM-HH:MM-" plus 16 binary digits. The following bytes
        /// become 120 name records of 21 bytes under "Name". mm must hold at least 5040 bytes, and
        /// at most 2520 more, or the copies run past an array.
        /// </summary>
        private static Dictionary<string, string[]> ReleaseBytes(byte[] mm)
        {
            Dictionary<string, string[]> dic = new Dictionary<string, string[]>();

            StringBuilder strb = new StringBuilder("");
            byte[] weekbytes = new byte[5040];            
            string[] TimeIDs = new string[840];
            for (int i = 0; i < 5040; i++)
            {
                weekbytes[i] = mm[i];
            }

            byte[] item = new byte[6];
            object obj = null;            
            int n = 0;
            // Bytes collect into item until i % 6 == 5, which closes a record. For example, i = 11
            // closes the second record, which is stored at TimeIDs[1].
            for (int i = 0; i < weekbytes.Length; i++)
            {
                item[i % 6] = weekbytes[i];
                if (i != 0 && (i) % 6 == 5)
                {
                    //计算类型
                    obj = Socket.BytesToStruct(item, typeof(Socket.TParklock));                    
                    //开始时间
                    int i_time = ((Socket.TParklock)obj).StartTime;
                    //结束时间
                    int o_time = ((Socket.TParklock)obj).EndTime;
                    //假期
                    byte[] rmk = ((Socket.TParklock)obj).Remark;
                    //计算开始结束日期
                    String tmpOpenTime = Convert.ToString(i_time, 16).PadLeft(4, '0').ToUpper();
                    // Swaps the two byte pairs of the four-digit hex text. For example, a raw
                    // value of 0xFE01 gives "FE01", which becomes "01FE", or 510. This undoes the
                    // swap SetDoorATGInfo applies before storing.
                    tmpOpenTime = tmpOpenTime.Substring(2) + tmpOpenTime.Substring(0, 2);
                    i_time = Convert.ToInt32(tmpOpenTime, 16);
                    int min_1 = 0, sec_1 = 0;
                    if (i_time > 0)
                    {
                        // min_1 is the quotient by 60 and sec_1 the remainder, so 510 prints as
                        // "08:30". A zero value stays "00:00".
                        min_1 = i_time / 60;
                        sec_1 = i_time % 60;
                    }
                    strb.Append(Convert.ToString(min_1).PadLeft(2, '0') + ":" + Convert.ToString(sec_1).PadLeft(2, '0') + "-");//开始时间
                    //计算开始结束的时间
                    String tmpCloseTime = Convert.ToString(o_time, 16).PadLeft(4, '0').ToUpper();
                    tmpCloseTime = tmpCloseTime.Substring(2) + tmpCloseTime.Substring(0, 2);
                    o_time = Convert.ToInt32(tmpCloseTime, 16);
                    int min_2 = 0, sec_2 = 0;
                    if (o_time > 0)
                    {
                        min_2 = o_time / 60;
                        sec_2 = o_time % 60;
                    }
                    strb.Append(Convert.ToString(min_2).PadLeft(2, '0') + ":" + Convert.ToString(sec_2).PadLeft(2, '0') + "-");//结束时间
                    //计算节假日                                                                                                          
                    string objhex = string.Empty;
                    // Each Remark byte becomes eight binary digits, so 0x84 gives "10000100". The
                    // PadLeft below only matters if Remark holds fewer than two bytes.
                    for (int j = 0; j < rmk.Length; j++)
                    {
                        objhex += Convert.ToString(Int32.Parse(rmk[j].ToString()), 2).PadLeft(8, '0');
                    }
                    strb.Append(objhex.PadLeft(16, '0'));                    
                    // The finished string goes to slot n, and the builder is replaced so the next
                    // record starts empty.
                    TimeIDs[n] = strb.ToString();
                    n++;
                    strb = new StringBuilder("");
                }
                else
                {
                    continue;
                }
            }
            //时间数组
            dic.Add("Time", TimeIDs);

            //开始计算
            strb = new StringBuilder("");
            // 2520 bytes at 21 per record give the 120 names, 15 for each of the eight dot slices.
            string[] NameIDs = new string[120];
            byte[] onebytes = new byte[2520];

            for (int i = 0; i < mm.Length - 5040; i++)
            {
                onebytes[i] = mm[i + 5040];
            }

            byte[] item2 = new byte[21];
            object obj2 = null;

            n = 0;
            for (int i = 0; i < onebytes.Length; i++)
            {
                item2[i % 21] = onebytes[i];

                if (i != 0 && (i) % 21 == 20)
                {
                    //计算名称
                    obj2 = System.Text.Encoding.Default.GetString(item2, 1, 20);
                    strb.Append(obj2.ToString().Replace("\0", ""));
                    NameIDs[n] = strb.ToString();
                    n++;
                    strb = new StringBuilder("");
                }
                else
                {
                    continue;
                }
            }
            //名称数组
            dic.Add("Name", NameIDs);

            return dic;
        }
        /// <summary>
        /// 对门进行基本设置
        /// </summary>
        /// <returns></returns>
        public static byte[] SetDoorATGInfo(int lineid, int dpuid, int dotid, string[] name, string[] content)
        {
            

            // Time records fill bytes 0-5039 and names fill 5040-7559, the layout ReleaseBytes
            // reads. The array stays all zeros when neither branch below runs, or when no
            // controller row is found.
            byte[] return_data = new byte[7560];

            // A single dot slice: 15 names of 21 bytes (315) and 105 time records of 6 bytes
            // (630).
            byte[] namebytes = new byte[315];
            byte[] timebytes = new byte[630];

            // Each name becomes a 21-byte record: a byte count followed by the encoded text. At
            // most 15 names fit, each at most 20 bytes long.
            for (int i = 0; i < name.Length; i++)
            {
                String cTime = name[i].ToString();
                byte[] item = System.Text.Encoding.Default.GetBytes(cTime);
                byte[] NameBytes = new byte[21];
                NameBytes[0] = (byte)item.Length;
                item.CopyTo(NameBytes, 1);
                NameBytes.CopyTo(namebytes, i * 21);
            }

            for (int i = 0; i < content.Length; i++)
            {
                String cTime = content[i].ToString();
                
                // Expected form is "HH:MM-HH:MM" with an optional third part naming days and
                // holidays. An empty entry leaves its six bytes zero.
                if (cTime.Length > 0)
                {
                    string[] tmpTime = cTime.Split('-');

                    Socket.TParklock objTimePeriod = new Socket.TParklock();

                    // Start and end are turned into minutes of the day, so "08:30" gives 8*60+30 =
                    // 510. That is padded to four hex digits and, below, has its byte pairs
                    // swapped (for example "01FE" becomes "FE01").
                    String tmpOpenTime = Convert.ToString(int.Parse(tmpTime[0].Split(':')[0]) * 60 + int.Parse(tmpTime[0].Split(':')[1]));
                    tmpOpenTime = StringUnit.DecimalToHEX(int.Parse(tmpOpenTime)).PadLeft(4, '0').ToUpper();

                    String tmpCloseTime = Convert.ToString(int.Parse(tmpTime[1].Split(':')[0]) * 60 + int.Parse(tmpTime[1].Split(':')[1]));
                    tmpCloseTime = StringUnit.DecimalToHEX(int.Parse(tmpCloseTime)).PadLeft(4, '0').ToUpper();
                    tmpOpenTime = tmpOpenTime.Substring(2) + tmpOpenTime.Substring(0, 2);
                    tmpCloseTime = tmpCloseTime.Substring(2) + tmpCloseTime.Substring(0, 2);

                    objTimePeriod.StartTime = Convert.ToUInt16(StringUnit.HexToDecimal(tmpOpenTime));
                    objTimePeriod.EndTime = Convert.ToUInt16(StringUnit.HexToDecimal(tmpCloseTime));
                    // The flag string is built in the order Sat, Fri, Thu, Wed, Tue, Mon, Sun, H7
                    // … H1, one character each, for 14 characters. Any marker not present in the
                    // third part gives "0".
                    string hexHolidays = string.Empty;
                    //星期六
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Sat"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期五
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Fri"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期四
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Thu"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期三
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Wed"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期二
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Tue"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期一
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Mon"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //星期日
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("Sun"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期7
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H7"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期6
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H6"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期5
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H5"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期4
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H4"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期3
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H3"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期2
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H2"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    //假期1
                    if (tmpTime.Length >= 3 && tmpTime[2].Contains("H1"))
                    {
                        hexHolidays += "1";
                    }
                    else
                    {
                        hexHolidays += "0";
                    }
                    // Pads the 14 flags to 16. With "Mon,Sat" the string is "1000010000000000":
                    // the first eight characters feed byte 0 (10000100) and the last eight feed
                    // byte 1.
                    hexHolidays = hexHolidays.PadRight(16, '0');
                    byte[] _hex = new byte[2];
                    _hex[0] = Convert.ToByte(StringUnit.BinaryToDecimal(hexHolidays.Substring(0, 8)));
                    _hex[1] = Convert.ToByte(StringUnit.BinaryToDecimal(hexHolidays.Substring(8, 8)));
                    objTimePeriod.Remark = _hex;

                    // Record i lands at offset i*6, so content entry i is time record i of the dot
                    // slice. At most 105 entries fit.
                    byte[] item2 = Socket.StructToBytes(objTimePeriod);
                    item2.CopyTo(timebytes, i * 6);
                }
            }

            // Single-dot case. The controller's stored image is loaded, then only the slice for
            // dotid is replaced.
            if (lineid >= 0 && dpuid > 0 && dotid > 0)
            {
                QueryModel model = new QueryModel("dbo.Access_Dpues");
                model.Add("DpuType", 0, QueryType.NotEqual);
                model.Add("LineID", lineid, QueryType.Equal);
                model.Add("DpuID", dpuid, QueryType.Equal);
                DataTable dt_Dpues = ServiceFactory.CommQueryBLL.GetData(model);

                if (dt_Dpues != null && dt_Dpues.Rows.Count > 0)
                {

                    QueryModel model2 = new QueryModel("dbo.Access_Dots");
                    model2.Add("DotType", 1);
                    model2.Add("LineID", lineid);
                    model2.Add("DpuID", dpuid);
                    model2.Add("DotID", dotid);
                    model2.OrderField = "lineid,dpuid,dotid";
                    model2.OrderType = OrderType.asc;
                    DataTable dt_Dots = ServiceFactory.CommQueryBLL.GetData(model2);

                    // Limits the view to the requested line and dpu before DecreaseBytes builds
                    // the stored Name and Time arrays.
                    dt_Dpues.DefaultView.RowFilter = "lineid=" + lineid.ToString() + " and dpuid=" + dpuid.ToString();

                    Dictionary<string, byte[]> dic = DecreaseBytes(dt_Dpues.DefaultView);
                    byte[] nameData = new byte[2520];
                    byte[] time = new byte[5040];
                    try
                    {
                        // If a key is missing, the exception is swallowed and the zero-filled
                        // array for that part is kept.
                        nameData = dic["Name"];
                        time = dic["Time"];
                    }
                    catch
                    {

                    }

                    // Slice offset is (dotid-1)*315. For example, dotid 3 writes names at 630-944
                    // and time records at 1260-1889. dotid must be 1-8 to stay inside the arrays.
                    for (int i = 0; i < 315; i++)
                    {
                        nameData[i + (dotid - 1) * 2520 / 8] = namebytes[i];
                    }

                    for (int i = 0; i < 630; i++)
                    {
                        time[i + (dotid - 1) * 5040 / 8] = timebytes[i];
                    }

                    // Copies time first, then names, so return_data matches the layout
                    // ReleaseBytes expects.
                    for (int i = 0; i < 5040; i++)
                    {
                        return_data[i] = time[i];
                    }
                    for (int i = 0; i < 2520; i++)
                    {
                        return_data[5040 + i] = nameData[i];
                    }
                }
            }
            else if ((lineid >= 0 && dpuid > 0 && dotid < 0) || (lineid < 0 && dpuid < 0 && dotid < 0))
            {
                // Broadcast case, taken when dotid is negative with a valid line and dpu, or when
                // all three ids are negative. The same slice is copied into all eight dot
                // positions, and nothing is read from the database.
                byte[] nameData = new byte[2520];
                byte[] time = new byte[5040];

                for (int z = 1; z <= 8; z++)
                {
                    for (int i = 0; i < 315; i++)
                    {
                        nameData[i + (z - 1) * 2520 / 8] = namebytes[i];
                    }
                }
                for (int z = 1; z <= 8; z++)
                {
                    for (int i = 0; i < 630; i++)
                    {
                        time[i + (z - 1) * 5040 / 8] = timebytes[i];
                    }
                }

                for (int i = 0; i < 5040; i++)
                {
                    return_data[i] = time[i];
                }
                for (int i = 0; i < 2520; i++)
                {
                    return_data[5040 + i] = nameData[i];
                }
            }
            // Returned whether filled or not. Callers get 7560 zero bytes when the ids match
            // neither branch.
            return return_data;
        }
        /// <summary>
        /// Models 6, 34, 50, 11 and 12 use the dot number directly. Other models count from 80.
        /// </summary>
        public int getSensorID(int modelid, int dotid)
        {
            int _sensorid = 0;
            if (modelid == 6 || modelid == 34) //六门主机
            {
                _sensorid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            {
                _sensorid = dotid;
            }
            else if (modelid == 12)
            {
                _sensorid = dotid;
            }
            else if (modelid == 1 || modelid == 3 || modelid == 7 ||
                modelid == 8 || modelid == 35 || modelid == 36 ||
                modelid == 28 || modelid == 38 || modelid == 31 ||
                modelid == 25 || modelid == 70)
            {
                // Two dots share one sensor here: dotid 3 and dotid 4 both give 80 + 1 = 81.
                _sensorid = 80 + ((dotid - 1) / 2);
            }
            else
            {
                // One sensor per dot: dotid 3 gives 82.
                _sensorid = 80 + (dotid - 1);
            }
            return _sensorid;
        }
        /// <summary>
        /// Models 6, 34, 50, 11 and 12 use the dot number directly, while other models count from
        /// 64. doorcfg is read only for even dots of models outside these cases and 1, where it
        /// needs at least four bytes.
        /// </summary>
        public int getLockID(int modelid, int dotid, byte[] doorcfg)
        {
            int _lockid = 0;
            if (modelid == 6 || modelid == 34) //六门主机
            {
                _lockid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            {
                _lockid = dotid;
            }
            else if (modelid == 12)
            {
                _lockid = dotid;
            }
            else if (modelid == 1)
            {
                // Pairs dots onto one lock: dotid 1 and 2 give 64, dotid 3 gives 65.
                _lockid = (dotid - 1) / 2 + 64;
            }
            else
            {
                // Odd dots get dotid+63, so dotid 3 gives 66. Even dots depend on doorcfg[3].
                if (dotid % 2 == 1)
                {
                    _lockid = dotid + 63;
                }
                else
                {
                    // When doorcfg[3] is 1, an even dot shares the lock of the odd dot before it,
                    // so dotid 2 gives 64. Otherwise it gets its own lock, 65.
                    if (doorcfg[3] == 1)//ATT_SameAB==true
                    {
                        _lockid = dotid + 63 - 1;
                    }
                    else
                    {
                        _lockid = dotid + 63;
                    }
                }
            }
            return _lockid;
        }
        /// <summary>
        /// Buttons count from 96. The paired-model list here also holds 44, 46 and 48, which
        /// getSensorID does not list.
        /// </summary>
        public int getOpenButtonID(int modelid, int dotid)
        {
            int _outbtnid = 0;
            if (modelid == 6 || modelid == 34) //六门主机
            {
                _outbtnid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            {
                _outbtnid = dotid;
            }
            else if (modelid == 12)
            {
                _outbtnid = dotid;
            }
            else if (modelid == 1 || modelid == 3 || modelid == 7 ||
                modelid == 8 || modelid == 35 || modelid == 36 ||
                modelid == 28 || modelid == 44 || modelid == 38 ||
                modelid == 46 || modelid == 31 || modelid == 48
                || modelid == 25 || modelid == 70)
            {
                // Two dots per button: dotid 3 and 4 both give 97.
                _outbtnid = 96 + (dotid - 1) / 2;
            }
            else
            {
                _outbtnid = 96 + (dotid - 1);
            }
            return _outbtnid;
        }
        /// <summary>
        /// 获取二维码授权数据第一段
        /// </summary>
        /// <returns></returns>
        //获取二维码
        protected string MakeQRcodeString(string cardno, string sdate)
        {
            // sdate is split on '-', ' ' and ':', so it must have six parts in year, month, day,
            // hour, minute, second order and also be readable by DateTime.Parse.
            string[] sd = sdate.Split((new char[] { '-', ' ', ':' }));
            // Builds a fixed prefix, then seconds, minutes, hours and day, then the day of week
            // (Sunday = 00), the month, and the last two digits of the year. That makes 24 hex
            // characters, or 12 bytes.
            string dt = "0100080000" + sd[5].ToString().PadLeft(2, '0')
                + sd[4].ToString().PadLeft(2, '0')
                + sd[3].ToString().PadLeft(2, '0')
            + sd[2].ToString().PadLeft(2, '0') + Convert.ToInt32(System.DateTime.Parse(sdate).DayOfWeek).ToString().PadLeft(2, '0')
            + sd[1].ToString().PadLeft(2, '0') + sd[0].Substring(2, 2).PadLeft(2, '0');

            // The card number becomes eight hex digits written in reverse byte order: 305419896
            // gives "12345678", emitted as "78563412".
            string _id = Convert.ToString(long.Parse(cardno), 16).PadLeft(8, '0').ToUpper();
            // A fresh value from GetRandomNum(4) on each call is appended as four hex digits, so
            // the same card and time give different codes.
            string key = StringUnit.GetRandomNum(4);
            string _val = Convert.ToString(long.Parse(key), 16).PadLeft(4, '0').ToUpper();

            // Total length is 24+8+8+8+4 = 52 hex characters, or 26 bytes, which matches the
            // 26-byte buffer passed to DecryptBuffer.
            dt = dt + "02000800" + _id.Substring(6, 2) + _id.Substring(4, 2) + _id.Substring(2, 2) + _id.Substring(0, 2) + "00000000" + _val;

            byte[] by = hexStringToBytes(dt);
            byte[] by2 = new byte[26];
            // The 0 passed as init_key has no effect, because DecryptBuffer overwrites it.
            byte[] by3 = DecryptBuffer(by, by2, 26, 0);
            // Output is the fixed scheme prefix followed by the Base64 of the 26 scrambled bytes.
            string qrcode = "kkqc://v01" + Convert.ToBase64String(by3);
            return qrcode;
        }

        /// <summary>
        /// 将十六进制字符转成串转成byte数组
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] hexStringToBytes(string hexString)
        {
            // A null or empty input returns null rather than an empty array.
            if (hexString == null || hexString.Equals(""))
            {
                return null;
            }
            hexString = hexString.ToUpper();
            // Two characters make one byte, so a trailing odd character is ignored.
            int length = hexString.Length / 2;
            char[] hexChars = hexString.ToCharArray();
            byte[] d = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int pos = i * 2;
                // The high nibble comes from the first character: "1F" gives 1<<4 | 15 = 31.
                d[i] = (byte)(charToByte(hexChars[pos]) << 4 | charToByte(hexChars[pos + 1]));
            }
            return d;
        }
        /// <summary>
        /// char转byte
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static byte charToByte(char c)
        {
            // Maps 0-9 and A-F to 0-15. IndexOf returns -1 for any other character, which the byte
            // cast turns into 255.
            return (byte)"0123456789ABCDEF".IndexOf(c);
        }
        ///加密数据
        protected byte[] DecryptBuffer(byte[] srcbuf, byte[] distbuf, uint len, uint init_key)
        {
            ushort i;
            byte j, parity;
            uint bit_array = 0;

            // Whatever init_key is passed in is replaced, so every call starts from the same
            // state. The same routine therefore both scrambles and restores a buffer.
            init_key = 0x5A69;

            uint state = init_key;

            for (i = 0; i < len; i++)
            {
                // Parity is the XOR of state bits 1, 2, 4 and 15.
                for (j = 0, parity = 0; j < 4; j++)
                {
                    switch (j)
                    {
                        case 0:
                            bit_array = 0x0002;
                            break;
                        case 1:
                            bit_array = 0x0004;
                            break;
                        case 2:
                            bit_array = 0x0010;
                            break;
                        case 3:
                            bit_array = 0x8000;
                            break;
                    }
                    if (Convert.ToBoolean((state & bit_array)))
                        parity = (byte)(parity ^ 0x01);
                }
                // Shifts the state left and feeds the parity into bit 0. From 0x5A69 the tapped
                // bits are all 0, so the new state is 0xB4D2. Bits shifted past the top of the
                // uint are lost.
                state = uint.Parse(((state << 1) | parity).ToString());
                // Each output byte is the input XORed with the low byte of the new state; the
                // first key byte is 0xD2. Both buffers must hold at least len bytes, and distbuf
                // is filled in place and returned.
                distbuf[i] = byte.Parse((srcbuf[i] ^ (state & 0xff)).ToString());
            }
            return distbuf;
        }
        /// <summary>
        /// 接收访问控制模块的http请求
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetHttpRequstResult(string param)
        {
            // Only a null or empty param produces a result: an XML error with code -1 and the
            // current time. Any other input returns an empty string.
            string result = "";

            if (string.IsNullOrEmpty(param))
            {
                result = "<Integration><head><tradeId></tradeId><timestamp>" + DateTime.Now.ToString("yyyyMMddHHmmss") + "</timestamp><errCode>-1</errCode><errMsg>parameter is empty</errMsg></head></Integration>";
            }

            return result;
        }
        /// <summary>
        /// 解析请求参数,返回操作结果
        /// </summary>
        /// <param name="tradeId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private string getResult(string tradeId, string[] info)
        {
            string result = "";
            // Only "GetDepartments" is dispatched, and any other tradeId returns an empty string.
            // info needs at least four elements, and info[2] must parse as an int.
            switch (tradeId)
            {
                case "GetDepartments":
                    result = GetDepartments(info[0].ToString(), info[1].ToString(), int.Parse(info[2].ToString()), info[3].ToString());
                    break;                 
            }
            return result;
        }
    }
}
