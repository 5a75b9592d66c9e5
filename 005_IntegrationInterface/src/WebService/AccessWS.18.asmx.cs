/*
 * Builds binary configuration payloads for access-control controllers and sends person and card
 * parameters to them over TCP. SetDoorATGInfo packs time-slot names and periods into a 7560-byte
 * buffer, either into one dot's eighth of a configuration read back from the Access_Dpues table or
 * into all eight slots at once. getSensorID, getLockID and getOpenButtonID map a model number and
 * dot number to device point numbers. MakeQRcodeString assembles a hex record from a timestamp, a
 * card number and a random value, turns it into bytes with hexStringToBytes, XORs it through
 * DecryptBuffer and Base64-encodes it. The two thread helper classes each log in to a socket
 * service and write one command block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using LitJson;
using System.Threading;
using Integration.Business.Facade;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api;
using Integration.Business.DataAccess.Comm;
using Integration.Business;
using Integration.Business.DataAccess.EncryptorDecryptor;
using System.Transactions;
using System.Data.SqlClient;

namespace Integration.Interface.WebService
{
    using System.Drawing;
    using ThoughtWorks.QRCode.Codec;
    using ThoughtWorks.QRCode.Codec.Data;
    using ThoughtWorks.QRCode.Codec.Util;

    using MADTL;
    using MADTL.Client;
    using MADTL.UI;

    public partial class AccessWS : System.Web.Services.WebService
    {
        public AccessWS()
        {
        }

        /// <summary>
        /// 类函数:配置DPUES门禁数据
        /// 输入：DPU基本信息 时段信息 星期信息
        /// 输出：时段数据 日期数据 时段门状态数据
        /// </summary>
        /// <param name="lineid"></param>
        /// <param name="dpuid"></param>
        /// <param name="dotid"></param>
        /// <param name="name"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static byte[] SetDoorATGInfo(int lineid, int dpuid, int dotid, string[] name, string[] content)
        {
            //1、得到时段名称dataBuf
            byte[] barr_dataBuf = new byte[5040 + 2520];
            //得到时段名称的ID
            byte[] dataBufname = new byte[315];
            // Period table for one dot: content entry i is written at offset i*6, so these 630
            // bytes hold 105 six-byte slots, while the 315 name bytes hold 15 records of 21 bytes;
            // barr_dataBuf is 5040 period bytes followed by 2520 name bytes, one eighth of each
            // per dot.
            byte[] dataBuf = new byte[630];

            // Each name becomes a 21-byte record, a length byte followed by the text in the
            // default code page, and record i starts at offset i*21.
            for (int i = 0; i < name.Length; i++)
            {
                string name1 = name[i].ToString();
                byte[] temp = Encoding.Default.GetBytes(name1);
                byte[] data = new byte[21];
                // The length byte is the encoded byte count, not the character count, so a
                // character that encodes to two bytes counts twice.
                data[0] = (byte)temp.Length;
                temp.CopyTo(data, 1);
                data.CopyTo(dataBufname, i * 21);
            }
            //2、得到门卡开闭门时段的dataBuf
            for (int i = 0; i < content.Length; i++)
            {
                //筛选出来时段
                string str_input = content[i].ToString();

                // An empty content string leaves its six-byte slot all zero.
                if (str_input.Length > 0)
                {

                    // Each entry is start, end and an optional space-separated day list joined by
                    // '-', as in 09:30-13:30-Mon Tue Wed H7; only parts 0 and 1 are required.
                    string[] str_inputsplit = str_input.Split('-');//"09:30", "13:30", "Mon Tue Wed H7", ""

                    #region 时段转换
                    Socket.TParklock now;
                    now = new Socket.TParklock();


                    // The start time becomes minutes since midnight: 09:30 gives 9*60+30 = 570.
                    var v_DetaT1 = Convert.ToString((int.Parse(str_inputsplit[0].Split(':')[0])) * 60 + int.Parse(str_inputsplit[0].Split(':')[1]));

                    //10进制转换16进制；
                    v_DetaT1 = StringUnit.DecimalToHEX(int.Parse(v_DetaT1));
                    // Padding to four hex digits makes the value splittable into two bytes: 570
                    // becomes 023A.
                    v_DetaT1 = v_DetaT1.PadLeft(4, '0');
                    v_DetaT1 = v_DetaT1.ToUpper();
                    var v_DetaT2 = Convert.ToString((int.Parse(str_inputsplit[1].Split(':')[0])) * 60 + int.Parse(str_inputsplit[1].Split(':')[1]));
                    v_DetaT2 = StringUnit.DecimalToHEX(int.Parse(v_DetaT2));
                    v_DetaT2 = v_DetaT2.PadLeft(4, '0');
                    v_DetaT2 = v_DetaT2.ToUpper();
                    // Swapping the two-character halves puts the low byte first: 023A becomes
                    // 3A02, which is parsed back into the number 0x3A02, so StartTime and EndTime
                    // hold byte-swapped values.
                    v_DetaT1 = v_DetaT1.Substring(2) + v_DetaT1.Substring(0, 2);
                    v_DetaT2 = v_DetaT2.Substring(2) + v_DetaT2.Substring(0, 2);

                    now.StartTime = Convert.ToUInt16(StringUnit.HexToDecimal(v_DetaT1));
                    now.EndTime = Convert.ToUInt16(StringUnit.HexToDecimal(v_DetaT2));


                    #endregion
                    #region 周，假日转换
                    // Builds a bit string most significant first in the order Sat Fri Thu Wed Tue
                    // Mon Sun H7 H6 H5 H4 H3 H2 H1; without a third part every bit is 0, and
                    // matching is by substring, so any text containing Mon sets the Mon bit.
                    string usertwo = string.Empty;
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Sat"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Fri"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Thu"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Wed"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Tue"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Mon"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("Sun"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H7"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H6"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H5"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H4"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H3"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H2"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }
                    if (str_inputsplit.Length >= 3 && str_inputsplit[2].Contains("H1"))
                    {
                        usertwo += "1";
                    }
                    else
                    {
                        usertwo += "0";
                    }


                    //补足16位
                    usertwo = usertwo.PadRight(16, '0');
                    // After padding to 16 bits, the first byte holds Sat through H7 and the second
                    // holds H6 through H1 plus two zero bits: Mon Tue Wed H7 gives 00011101 and
                    // 00000000.
                    byte[] NewUser = new byte[2];
                    NewUser[0] = (byte)StringUnit.BinaryToDecimal(usertwo.Substring(0, 8));
                    NewUser[1] = (byte)StringUnit.BinaryToDecimal(usertwo.Substring(8, 8));
                    #endregion
                    // The two mask bytes go into Remark, and the serialized struct is copied into
                    // the slot at i*6.
                    now.Remark = NewUser;
                    byte[] sss2 = Socket.StructToBytes(now);

                    //写入dataBuf
                    sss2.CopyTo(dataBuf, i * 6);
                }
            }

            //分成最多8路ATG
            if (lineid >= 0 && dpuid > 0 && dotid > 0)
            {
                //3、分步解决dataBuf中多个dot的问题 多组合包问题；
                QueryModel queryModel = new QueryModel("dbo.Access_Dpues");
                // Looks up the controller row for this line and DPU, excluding DpuType 0; when no
                // row matches, the all-zero barr_dataBuf is returned unchanged.
                queryModel.Add("DpuType", 0, QueryType.NotEqual);
                queryModel.Add("LineID", lineid, QueryType.Equal);
                queryModel.Add("DpuID", dpuid, QueryType.Equal);
                DataTable tb_Dpues = ServiceFactory.CommQueryBLL.GetData(queryModel);
                if (tb_Dpues != null && tb_Dpues.Rows.Count > 0)
                {
                    //依次写入
                    QueryModel queryModeldot = new QueryModel("dbo.Access_Dots");
                    queryModeldot.Add("DotType", 1);
                    queryModeldot.Add("LineID", lineid);
                    queryModeldot.Add("DpuID", dpuid);
                    queryModeldot.Add("DotID", dotid);
                    queryModeldot.OrderField = "lineid,dpuid,dotid";
                    queryModeldot.OrderType = OrderType.Asc;

                    DataTable tb_doots = ServiceFactory.CommQueryBLL.GetData(queryModeldot);

                    // The view is narrowed to the same line and DPU before DecreaseBytes splits
                    // the stored configuration into its Time and Name arrays.
                    tb_Dpues.DefaultView.RowFilter = "lineid=" + lineid + " and dpuid=" + dpuid;
                    Dictionary<string, byte[]> barr_addsets = DecreaseBytes(tb_Dpues.DefaultView);

                    byte[] barr_dot = new byte[2520];
                    byte[] barr_newdata = new byte[5040];
                    // A missing key makes the dictionary indexer throw, and the empty catch keeps
                    // the zero-filled default for whichever array was not assigned, so the dot is
                    // then written into an otherwise empty configuration.
                    try
                    {
                        barr_dot = barr_addsets["Name"];//array3
                        barr_newdata = barr_addsets["Time"];//array2
                    }
                    catch { }
                    // Only this dot's eighth is overwritten: names start at (dotid-1)*315 and
                    // periods at (dotid-1)*630, so dotid 3 writes names from offset 630 and
                    // periods from 1260; dotid must be 1 to 8 for these offsets to stay inside the
                    // arrays.
                    for (int i = 0; i < 315; i++)//名称为315字节  
                    {
                        barr_dot[i + (dotid - 1) * 2520 / 8] = dataBufname[i];
                    }
                    for (int j = 0; j < 630; j++)//timeout为630字节
                    {
                        barr_newdata[j + (dotid - 1) * 5040 / 8] = dataBuf[j];
                    }
                    //将barr_newdata与barr_dot组合起来
                    for (int i = 0; i < 5040; i++)
                    {
                        // Final layout: periods occupy bytes 0 to 5039 and names bytes 5040 to
                        // 7559.
                        barr_dataBuf[i] = barr_newdata[i];
                    }
                    for (int i = 0; i < 2520; i++)
                    {
                        barr_dataBuf[5040 + i] = barr_dot[i];
                    }

                }
            }
            else if (lineid >= 0 && dpuid > 0 && dotid < 0 || (lineid < 0 && dpuid < 0 && dotid < 0))
            {
                //写入全部的ATG
                byte[] barr_dot = new byte[2520];
                // With no specific dot (dotid negative for a given line and DPU, or all three
                // arguments negative), the same names and periods are copied into all eight slots
                // without reading the database; any other combination, such as dotid 0, returns an
                // all-zero buffer.
                byte[] barr_newdata = new byte[5040];
                for (int index = 1; index <= 8; index++)
                {
                    for (int i = 0; i < 315; i++)//名称为315字节  
                    {
                        barr_dot[i + (index - 1) * 2520 / 8] = dataBufname[i];
                    }
                    for (int j = 0; j < 630; j++)//timeout为630字节
                    {
                        barr_newdata[j + (index - 1) * 5040 / 8] = dataBuf[j];
                    }
                }
                for (int i = 0; i < 5040; i++)
                {
                    barr_dataBuf[i] = barr_newdata[i];
                }
                //2520 所有组名
                for (int i = 0; i < 2520; i++)
                {
                    barr_dataBuf[5040 + i] = barr_dot[i];
                }
            }
            return barr_dataBuf;
        }

        /// <summary>
        /// Models 6, 34, 50, 11 and 12 use the dot number itself; the long list of paired models
        /// shares one sensor between two dots, so dots 1 and 2 give 80 and dots 3 and 4 give 81;
        /// any other model gives 80 + dotid - 1, so dot 3 gives 82.
        /// </summary>
        public int getSensorID(int modelid, int dotid)
        {
            int sensorid = 0;
            if (modelid == 6 || modelid == 34)
            //IN08A和OUT08A中推门器
            {
                sensorid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            //IN08A和OUT08A中继电器
            {
                sensorid = dotid;
            }
            else if (modelid == 12)
            //OUT08A_1出门按钮
            {
                sensorid = dotid;
            }
            else if (modelid == 1 || modelid == 3 || modelid == 7 || modelid == 8 || modelid == 35 || modelid == 36 || modelid == 28 || modelid == 38 || modelid == 31 || modelid == 25 || modelid == 70)
            //电磁锁合二为一的设备
            {
                sensorid = 80 + (dotid - 1) / 2;
            }
            else
            {
                sensorid = 80 + (dotid - 1);
            }
            return sensorid;
        }

        /// <summary>
        /// Models 6, 34, 50, 11 and 12 use the dot number. Model 1 pairs dots, so dot 3 gives
        /// (3-1)/2 + 64 = 65. Every other model gives an odd dot dotid + 63 (dot 1 is 64); an even
        /// dot shares the lock of the odd dot before it when doorcfg[3] is 1 (dot 2 gives 64),
        /// otherwise it gets dotid + 63 (dot 2 gives 65). doorcfg is read only on that even-dot
        /// path, and there it needs at least four bytes.
        /// </summary>
        public int getLockID(int modelid, int dotid, byte[] doorcfg)
        {
            int lockid = 0;
            if (modelid == 6 || modelid == 34)
            //IN08A和OUT08A中推门器
            {
                lockid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            //IN08A和OUT08A中继电器
            {
                lockid = dotid;
            }
            else if (modelid == 12)
            //OUT08A_1出门按钮
            {
                lockid = dotid;
            }
            else
            {
                if (modelid == 1)
                {
                    lockid = (dotid - 1) / 2 + 64;
                }
                else
                {
                    if (dotid % 2 == 1)
                        //1,3,5,7 电磁锁
                        lockid = dotid + 63;
                    else
                    {
                        //2,4,6,8 电控锁
                        if (doorcfg[3] == 1)
                            //主门 = 2
                            lockid = dotid + 63 - 1;
                        else
                            //辅门 = 1,3,4
                            lockid = dotid + 63;
                    }
                }
            }

            return lockid;
        }

        /// <summary>
        /// Same shape as getSensorID but based at 96, and the paired list here also includes models
        /// 44, 46 and 48, which getSensorID sends to the unpaired branch; for a paired model dots 1
        /// and 2 give 96, for an unpaired model dot 2 gives 97.
        /// </summary>
        public int getOpenButtonID(int modelid, int dotid)
        {
            int openbuttonid = 0;
            if (modelid == 6 || modelid == 34)
            //IN08A和OUT08A中推门器
            {
                openbuttonid = dotid;
            }
            else if (modelid == 50 || modelid == 11)
            //IN08A和OUT08A中继电器
            {
                openbuttonid = dotid;
            }
            else if (modelid == 12)
            //OUT08A_1出门按钮
            {
                openbuttonid = dotid;
            }
            else if (modelid == 1 || modelid == 3 || modelid == 7 || modelid == 8 || modelid == 35 || modelid == 36 || modelid == 28 || modelid == 44 || modelid == 38 || modelid == 46 || modelid == 31 || modelid == 48 || modelid == 25 || modelid == 70)
            {
                openbuttonid = 96 + (dotid - 1) / 2;
            }
            else
            {
                openbuttonid = 96 + (dotid - 1);
            }
            return openbuttonid;
        }


        /// <summary>
        /// 生成二维码字符
        /// </summary>
        /// <param name="cardno"></param>
        /// <param name="sdate">2015-8-22 10:23:30</param>
        /// <returns></returns>
        public string MakeQRcodeString(string cardno, string sdate)
        {
            // Splitting on '-', ' ' and ':' requires the year-month-day hour:minute:second shape
            // and yields six parts, the year at index 0 and the seconds at index 5.
            string[] strinput = sdate.Split('-', ' ', ':');
            // Fields are emitted in reverse, seconds first, with the weekday (Sunday 00 to
            // Saturday 06) between day and month and only the third and fourth year digits at the
            // end; a time of 10:23:30 makes the fields start with 302310.
            string strOutPut = "0100080000"
                + strinput[5].ToString().PadLeft(2, '0')//秒
                + strinput[4].ToString().PadLeft(2, '0')//分
                + strinput[3].ToString().PadLeft(2, '0')//时
                + strinput[2].ToString().PadLeft(2, '0')//日
                + ((int)DateTime.Parse(sdate).DayOfWeek).ToString().PadLeft(2, '0')//星期
                + strinput[1].ToString().PadLeft(2, '0')//月
                + strinput[0].Substring(2, 2).PadLeft(2, '0');//年后2位
            // The card number becomes eight hex digits and is then written byte-reversed:
            // 305419896 is 12345678 in hex and is emitted as 78563412.
            string strCard = (Convert.ToString((long.Parse(cardno)), 16)).PadLeft(8, '0').ToUpper();
            string strRdNum = StringUnit.GetRandomNum(4);//随机数
            // With the fixed prefixes, 10 + 14 and 8 + 8 + 8 + 4 hex characters give 52
            // characters, the 26 bytes that dest and the DecryptBuffer call expect, provided the
            // random value fits in four hex digits.
            strRdNum = (Convert.ToString((long.Parse(strRdNum)), 16)).PadLeft(4, '0').ToUpper();
            strOutPut += "02000800"
                + strCard.Substring(6, 2)//芯片是高字节在前，地位在后
                + strCard.Substring(4, 2)
                + strCard.Substring(2, 2)
                + strCard.Substring(0, 2)
                + "00000000"
                + strRdNum;
            byte[] src = hexStringToBytes(strOutPut);
            byte[] dest = new byte[26];

            // The 26 bytes are XORed with DecryptBuffer's key stream; the init_key argument of 0
            // is replaced inside that method.
            byte[] outsrc = DecryptBuffer(src, dest, 26, 0);

            // The Base64 text of the transformed bytes follows a fixed scheme prefix.
            string outstr = "kkqc://v01" + Convert.ToBase64String(outsrc);
            return outstr;
        }


        /// <summary>
        /// Converts each pair of hex characters to one byte, high nibble first, so 1A2B gives 0x1A
        /// and 0x2B; null or empty input returns null, a trailing odd character is dropped, and
        /// lower case works because of ToUpper.
        /// </summary>
        public static byte[] hexStringToBytes(String hexString)
        {
            if (hexString == null || hexString.Equals(""))
            {
                return null;
            }
            hexString = hexString.ToUpper();
            int length = hexString.Length / 2;
            char[] hexChars = hexString.ToCharArray();
            byte[] d = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int pos = i * 2;
                d[i] = (byte)(charToByte(hexChars[pos]) << 4 | charToByte(hexChars[pos + 1]));
            }
            return d;
        }
        public static byte charToByte(char c)
        {
            // Returns the digit value 0 to 15; a character outside 0-9 and A-F makes IndexOf
            // return -1, which the cast turns into 255 in an unchecked context.
            return (byte)"0123456789ABCDEF".IndexOf(c);
        }

        /// <summary>
        /// 按移位密钥逐字节异或处理缓冲区
        /// srcbuf 为输入数据
        /// distbuf 为输出内容
        /// len 为处理的长度
        /// init_key 加密初始值(使用内部固定值)
        /// </summary>
        /// <param name="srcbuf"></param>
        /// <param name="distbuf"></param>
        /// <param name="len"></param>
        /// <param name="init_key"></param>
        protected byte[] DecryptBuffer(byte[] srcbuf, byte[] distbuf, uint len, uint init_key)
        {
            // Runs a shift-register key stream: for each byte the feedback bit is the XOR of key
            // bits 1, 2, 4 and 15, the key shifts left one place taking that bit in at bit 0, and
            // the output byte is the source byte XOR the low eight bits of the new key. Because
            // only XOR is applied, running the output through again with the same length restores
            // the input; srcbuf and distbuf need at least len bytes.
            ushort i;
            byte j;
            byte temp;

            uint linekey = 0;
            // The caller's init_key is always replaced, so every call starts from the same key and
            // yields the same stream.
            init_key = 0x5A69;
            uint key;
            key = init_key;
            for (i = 0; i < len; i++)
            {
                temp = 0;
                for (j = 0; j < 4; j++)
                {
                    switch (j)
                    {
                        case 0: linekey = (int)0x0002; break;    //b1
                        case 1: linekey = (int)0x0004; break;   //b2
                        case 2: linekey = (int)0x0010; break;   //b4
                        case 3: linekey = (int)0x8000; break;   //b15
                    }
                    if (Convert.ToBoolean(key & linekey))
                        temp ^= 0x01;
                }
                // key is not masked to 16 bits, so old bits move above bit 15; only bits 0 to 7
                // reach the output and bits 1, 2, 4 and 15 the feedback. From 0x5A69 all four taps
                // are 0, so the first new key is 0xB4D2 and byte 0 is XORed with 0xD2.
                key = uint.Parse(((key << 1) | temp).ToString());
                distbuf[i] = byte.Parse(((srcbuf[i] ^ key) & 0xFF).ToString());
            }
            return distbuf;
        }

        /// <summary>
        /// 返回执行结果
        /// </summary>
        /// <param name="param">请求参数</param>
        /// <returns></returns>
        public string GetHttpRequstResult(string param)
        {
            // Only null or empty input produces output, an XML envelope with errCode -1 and the
            // current time as yyyyMMddHHmmss; any other input returns an empty string.
            string ret = string.Empty;
            if (string.IsNullOrEmpty(param))
            {

                ret = "<Integration>"
                    + "<head>"
                    + "<tradeId></tradeId>"
                    + "<timestamp>" + DateTime.Now.ToString("yyyyMMddHHmmss") + "</timestamp>"
                    + "<errCode>-1</errCode>"
                    + "<errMsg>parameter is empty</errMsg>"
                    + "</head>"
                    + "</Integration>";


            }
            return ret;
        }

        /// <summary>
        ///根据tradeId执行相对应的功能
        /// </summary>
        /// <param name="tradeId">接口功能id</param>
        /// <param name="info">参数</param>
        /// <returns></returns>
        private string getResult(string tradeId, string[] info)
        {
            // Only the GetDepartments id is dispatched, and it needs at least four info entries
            // with the third parsable as an int; any other tradeId returns an empty string.
            string result = "";
            switch (tradeId)
            {
                case "GetDepartments"://获取组织机构数据
                    {
                        result = GetDepartments(info[0].ToString(), info[1].ToString(), int.Parse(info[2].ToString()), info[3].ToString());
                        break;
                    }

            }
            return result;
        }
    }

    /// <summary>
    /// Holds the inputs for one download command; callers set the properties and then call one
    /// method. Both methods open a connection through Socket.GetTcpClient, fetch the login password
    /// for AppKey, log in, write one serialized command block, wait and close, and any exception is
    /// only logged.
    /// </summary>
    internal class myThreadClass
    {
        public string AppKey { get; set; }
        public int PersonnelID { get; set; }
        public int FaceDeviceType { get; set; }
        public int PersonnelType { get; set; }
        public int Type { get; set; }
        public DataTable dtCardInfo { get; set; }

        /// <summary>
        /// 下发人员人脸参数到设备
        /// </summary>
        public void AutoDownLoadPersonDPUParameter2()
        {
            ErrorLog.Write("AutoDownLoadPersonDPUParameter2,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
            try
            {
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                Socket.GetTcpClient(client);
                System.Net.Sockets.NetworkStream stream = client.GetStream();
                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(client, AppKey, loginPwd))
                {
                    try
                    {
                        // Face command: 4u with subcode 16ul, then device type, person id and
                        // person type; the remaining integer and string slots are zero and empty.
                        object[] param = new object[] { 4u, 16ul, FaceDeviceType, PersonnelID, PersonnelType, 0, 0, 0, 0, 0, "", "", "" };
                        Socket.TCommBlock block = Socket.Combination(param);
                        byte[] buffer = Socket.StructToBytes(block);
                        stream.Write(buffer, 0, buffer.Length);
                        // The connection stays open five seconds after the write before it is
                        // closed; nothing is read back.
                        Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write("AutoDownLoadPersonDPUParameter2,exception1：" + ex.Message);
                    }
                    stream.Close();
                    stream.Dispose();
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AutoDownLoadPersonDPUParameter2,exception2：" + ex.Message);
            }
        }

        /// <summary>
        /// 下发人员或卡参数到设备
        /// </summary>
        public void AutoDownLoadPersonDPUParameter()
        {
            ErrorLog.Write("AutoDownLoadPersonDPUParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
            try
            {
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                Socket.GetTcpClient(client);
                System.Net.Sockets.NetworkStream stream = client.GetStream();
                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(client, AppKey, loginPwd))
                {
                    try
                    {
                        object[] param = null;
                        // Type 1 sends the person id under subcode 2ul; Type 2 sends the card from
                        // the first dtCardInfo row under subcode 4ul, so dtCardInfo needs at least
                        // one row.
                        if (Type == 1)
                        {
                            param = new object[] { 4u, 2ul, PersonnelID, 0, 0, 0, 0, 0, 0, 0, "", "", "" };
                        }
                        else if (Type == 2)
                        {
                            string cardNo = dtCardInfo.Rows[0]["CardNo"].ToString();
                            ErrorLog.Write("AutoDownLoadPersonDPUParameter,type=2, input,cardNO：" + cardNo + "，PersonnelID：" + PersonnelID.ToString());
                            // Empty CardNo or CardPINID values fall back to 0; a non-empty value
                            // that does not parse throws into the inner catch, which logs it, and
                            // nothing is written.
                            ulong cardValue = 0ul;
                            if (!string.IsNullOrEmpty(cardNo))
                            {
                                cardValue = ulong.Parse(cardNo);
                            }
                            int cardPinId = 0;
                            if (!string.IsNullOrEmpty(dtCardInfo.Rows[0]["CardPINID"].ToString()))
                            {
                                cardPinId = int.Parse(dtCardInfo.Rows[0]["CardPINID"].ToString());
                            }
                            // The 64-bit card number is split into high and low 32-bit halves,
                            // both still ulong: 4294967297 gives 1 and 1.
                            param = new object[] { 4u, 4ul, (cardValue & 0xFFFFFFFF00000000ul) >> 32, cardValue & 0xFFFFFFFFul, cardPinId, 0, 0, 0, 0, 0, "", "", "" };
                        }
                        Socket.TCommBlock block = Socket.Combination(param);
                        byte[] buffer = Socket.StructToBytes(block);
                        stream.Write(buffer, 0, buffer.Length);
                        Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + ex.Message);
                    }
                    stream.Close();
                    stream.Dispose();
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AutoDownLoadPersonDPUParameter,exception2：" + ex.Message);
            }
        }
    }

    /// <summary>
    /// Same properties and steps as myThreadClass; the difference is that the Type 1 and face
    /// commands put a boxed int 4 first instead of uint 4u, while the Type 2 card command still
    /// uses 4u.
    /// </summary>
    internal class myThreadClass2
    {
        public string AppKey { get; set; }
        public int PersonnelID { get; set; }
        public int FaceDeviceType { get; set; }
        public int PersonnelType { get; set; }
        public int Type { get; set; }
        public DataTable dtCardInfo { get; set; }

        /// <summary>
        /// 下发人员或卡参数到设备
        /// </summary>
        public void AutoDownLoadPersonDPUParameter()
        {
            ErrorLog.Write("AutoDownLoadPersonDPUParameter,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
            try
            {
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                Socket.GetTcpClient(client);
                System.Net.Sockets.NetworkStream stream = client.GetStream();
                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(client, AppKey, loginPwd))
                {
                    try
                    {
                        object[] param = null;
                        if (Type == 1)
                        {
                            param = new object[] { 4, 2ul, PersonnelID, 0, 0, 0, 0, 0, 0, 0, "", "", "" };
                        }
                        else if (Type == 2)
                        {
                            string cardNo = dtCardInfo.Rows[0]["CardNo"].ToString();
                            ErrorLog.Write("AutoDownLoadPersonDPUParameter,type=2, input,cardNO：" + cardNo + "，PersonnelID：" + PersonnelID.ToString());
                            ulong cardValue = 0ul;
                            if (!string.IsNullOrEmpty(cardNo))
                            {
                                cardValue = ulong.Parse(cardNo);
                            }
                            int cardPinId = 0;
                            if (!string.IsNullOrEmpty(dtCardInfo.Rows[0]["CardPINID"].ToString()))
                            {
                                cardPinId = int.Parse(dtCardInfo.Rows[0]["CardPINID"].ToString());
                            }
                            param = new object[] { 4u, 4ul, (cardValue & 0xFFFFFFFF00000000ul) >> 32, cardValue & 0xFFFFFFFFul, cardPinId, 0, 0, 0, 0, 0, "", "", "" };
                        }
                        byte[] buffer = Socket.StructToBytes(Socket.Combination(param));
                        stream.Write(buffer, 0, buffer.Length);
                        Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write("AutoDownLoadDPUParameter,exception1：" + ex.Message);
                    }
                    stream.Close();
                    stream.Dispose();
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AutoDownLoadPersonDPUParameter,exception2：" + ex.Message);
            }
        }

        /// <summary>
        /// 下发人员人脸参数到设备
        /// </summary>
        public void AutoDownLoadPersonDPUParameter2()
        {
            ErrorLog.Write("AutoDownLoadPersonDPUParameter2,input,AppKey：" + AppKey + "，PersonnelID：" + PersonnelID.ToString());
            try
            {
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                Socket.GetTcpClient(client);
                System.Net.Sockets.NetworkStream stream = client.GetStream();
                string loginPwd = ServiceFactory.CommQueryBLL.GetLoginPwd(AppKey);
                if (Socket.LoginSphinx(client, AppKey, loginPwd))
                {
                    try
                    {
                        object[] param = new object[] { 4, 16ul, FaceDeviceType, PersonnelID, PersonnelType, 0, 0, 0, 0, 0, "", "", "" };
                        byte[] buffer = Socket.StructToBytes(Socket.Combination(param));
                        stream.Write(buffer, 0, buffer.Length);
                        Thread.Sleep(5000);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Write("AutoDownLoadPersonDPUParameter2,exception1：" + ex.Message);
                    }
                    stream.Close();
                    stream.Dispose();
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("AutoDownLoadPersonDPUParameter2,exception2：" + ex.Message);
            }
        }
    }
}
