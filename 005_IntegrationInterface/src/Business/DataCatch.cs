/*
 * Holds the login checks and the password ciphers behind them. Each Compare method fetches a
 * credential table through ServiceFactory.CommQueryBLL and asks it again once if the first result
 * is null or empty. It then finds the user's row with a DataTable.Select filter built through
 * EscapeFilterValue and decodes the stored password with DecryptPwd or DecryptDES. Most of them
 * then check the caller's code against an MD5 hash of the timestamp joined to that password. The
 * results are 1 for a match and -1 for anything else, and failures are written to ErrorLog rather
 * than thrown.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace Integration.Interface.Business
{
    /// <summary>
    /// 进行 数据的非常规操作
    /// </summary>
    public class DataCatch
    {
        /// <summary>
        /// Doubles each single quote so the value stays one quoted literal inside a Select filter;
        /// for example O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns 1 only when validCode equals, ignoring case, the MD5 hex of TimeStamp followed
        /// by the decrypted stored password. Otherwise it returns -1. GroupName comes from the
        /// first row matching LoginName, or is empty when no row matches.
        /// </summary>
        public static int CompareClientPassword(string LoginName, string TimeStamp, string validCode, out string GroupName)
        {
            DataRow[] drROP = null;
            string dbPwd = null;
            string encrypPwd = null;
            DataTable dt = ServiceFactory.CommQueryBLL.GetValidationData();
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                // When several rows share the name, only the first one returned is used below.
                drROP = dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
            }
            else
            {
                // One more fetch is tried. If it is still empty, drROP stays null and control
                // reaches the not-found branch below, which logs again.
                dt = ServiceFactory.CommQueryBLL.GetValidationData();
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    drROP = dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
                }
                else
                {
                    ErrorLog.Write("请确认数据库连接成功!");
                }
            }
            if ((drROP != null) && (drROP.Length > 0))
            {
                dbPwd = drROP[0]["Password"].ToString();
                GroupName = drROP[0]["GroupName"].ToString();
                try
                {
                    // If decryption throws, dbPwd keeps the stored text and that text is what gets
                    // hashed.
                    dbPwd = DataCatch.DecryptPwd(dbPwd, BusinessConfigObject.DecryptKey);
                }
                catch (Exception exce)
                {
                    ErrorLog.Write("验证客户端异常:" + exce.Message);
                }
                // HashPasswordForStoringInConfigFile gives hex digits, and both sides are
                // lowercased next, so the case the client uses does not matter.
                encrypPwd = FormsAuthentication.HashPasswordForStoringInConfigFile(TimeStamp + dbPwd, "MD5");
                if (encrypPwd.ToLower() == validCode.ToLower())
                {
                    return 1; //成功验证
                }
                else
                {
                    return -1; //验证失败
                }
            }
            else
            {
                ErrorLog.Write("请确认数据库连接成功!");
                GroupName = string.Empty;
                return -1;
            }
        }

        /// <summary>
        /// Same lookup as CompareClientPassword, but with no timestamp, hashing or decryption. The
        /// stored Password value is compared directly with validCode, ignoring case.
        /// </summary>
        public static int CompareClientPasswordForPark(string LoginName, string validCode, out string GroupName)
        {
            DataRow[] drROP = null;
            string dbPwd = null;
            DataTable dt = ServiceFactory.CommQueryBLL.GetValidationData();
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                drROP = dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
            }
            else
            {
                dt = ServiceFactory.CommQueryBLL.GetValidationData();
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    drROP = dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
                }
                else
                {
                    ErrorLog.Write("请确认数据库连接成功!");
                }
            }
            if ((drROP != null) && (drROP.Length > 0))
            {
                dbPwd = drROP[0]["Password"].ToString();
                GroupName = drROP[0]["GroupName"].ToString();
                if (dbPwd.ToLower() == validCode.ToLower())
                {
                    return 1; //成功验证
                }
                else
                {
                    return -1; //验证失败
                }
            }
            else
            {
                ErrorLog.Write("请确认数据库连接成功!");
                GroupName = string.Empty;
                return -1;
            }
        }

        /// <summary>
        /// Same flow and results as CompareClientPassword, with English log messages.
        /// </summary>
        public static int CompareClientPasswordForEnglish(string LoginName, string TimeStamp, string validCode, out string GroupName)
        {
            DataRow[] drROP = null;
            string dbPwd = null;
            string encrypPwd = null;
            DataTable of_dt = ServiceFactory.CommQueryBLL.GetValidationData();
            if ((of_dt != null) && (of_dt.Rows.Count > 0))
            {
                drROP = of_dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
            }
            else
            {
                of_dt = ServiceFactory.CommQueryBLL.GetValidationData();
                if ((of_dt != null) && (of_dt.Rows.Count > 0))
                {
                    drROP = of_dt.Select(string.Format("OPName='{0}'", EscapeFilterValue(LoginName)));
                }
                else
                {
                    ErrorLog.Write("Please verify that the database connection!");
                }
            }
            if ((drROP != null) && (drROP.Length > 0))
            {
                dbPwd = drROP[0]["Password"].ToString();
                GroupName = drROP[0]["GroupName"].ToString();
                try
                {
                    dbPwd = DataCatch.DecryptPwd(dbPwd, BusinessConfigObject.DecryptKey);
                }
                catch (Exception exce)
                {
                    ErrorLog.Write("verify the client exception:" + exce.Message);
                }
                encrypPwd = FormsAuthentication.HashPasswordForStoringInConfigFile(TimeStamp + dbPwd, "MD5");
                if (encrypPwd.ToLower() == validCode.ToLower())
                {
                    return 1; //成功验证
                }
                else
                {
                    return -1; //验证失败
                }
            }
            else
            {
                ErrorLog.Write("Please confirm that the database connection is successful!");
                GroupName = string.Empty;
                return -1;
            }
        }

        #region 定义加密解密的通讯密钥 


        /// <summary>
        /// 解密方法 [Modify_at_201803261020]
        /// </summary>
        public static string DecryptPwd(string Src, string Key)
        {
            int KeyLen, Key_int, Src_int;
            int KeyPos;
            int offset;
            string ResultStr = string.Empty;
            string pwd = string.Empty;

            try
            {
                KeyLen = Key.Length;
                if (KeyLen == 0)
                {
                    // Only Key is replaced. KeyLen keeps the length measured above, so the wrap
                    // test below works from that value.
                    Key = "Think Space";
                }
                if (Src == "")
                {
                    pwd = "";
                }
                else
                {
                    KeyPos = 0;
                    // Example: Src "101A" with key "K" (75). The offset is 0x10 = 16, the pair 1A
                    // is 26, and 26 ^ 75 = 81. Since 81 > 16, the result is 81 - 16 = 65, which is
                    // 'A'.
                    offset = Convert.ToInt32(Src.Substring(0, 2), 16);
                    int SrcPos = 2;
                    byte[] byKeyStr = System.Text.Encoding.ASCII.GetBytes(Key);
                    // Reads whole hex pairs only, so an odd trailing character is ignored.
                    while (SrcPos < Src.Length - 1)
                    {
                        try
                        {
                            Src_int = Convert.ToInt32(Src.Substring(SrcPos, 2), 16);
                        }
                        catch (Exception exp)
                        {
                            // A pair that is not hex is logged and decoded as 0, and decoding goes
                            // on.
                            Src_int = 0;
                            ErrorLog.Write(exp.Message);
                        }
                        Key_int = Src_int ^ byKeyStr[KeyPos];
                        KeyPos++;
                        if (KeyPos > KeyLen - 1)
                        {
                            KeyPos = 0;
                        }
                        if (Key_int > offset)
                        {
                            Key_int = Key_int - offset;
                        }
                        else
                        {
                            // Undoes the mod-255 wrap in EncrypKey. With offset 200, 'A' was
                            // encrypted to (65 + 200) % 255 = 10, and here 255 + 10 - 200 = 65.
                            Key_int = 255 + Key_int - offset;
                        }
                        ResultStr = ResultStr + ((char)(Key_int)).ToString();
                        // Chains on the cipher value, not the decoded one, to match how EncrypKey
                        // updates its offset.
                        offset = Src_int;
                        SrcPos = SrcPos + 2;
                    }
                    pwd = ResultStr;
                }
            }
            catch (Exception e1)
            {
                ErrorLog.Write(string.Format("DecryptPwd exception：{0}", e1.Message));
            }
            return pwd;
        }

        /// <summary>
        /// 进行加密 [Modify_at_201803261020]
        /// </summary>
        public static string EncrypKey(string Src, string Key)
        {
            int KeyLen = 0, SrcPos, TmpSrcAsc = 0, Range = 0;
            int KeyPos = 0;
            int offset;
            string ResultStr = string.Empty;

            try
            {
                KeyLen = Key.Length;
                if (KeyLen == 0)
                {
                    Key = "Think Space";
                }

                Range = 256;
                byte[] rdmBytes = new byte[1];
                using (RNGCryptoServiceProvider rdm = new RNGCryptoServiceProvider())
                {
                    rdm.GetBytes(rdmBytes);
                }
                // The modulus 256 leaves the random byte unchanged, so the offset is 0 to 255 and
                // differs on each call. Encrypting the same text twice gives different output.
                offset = rdmBytes[0] % Range;
                ResultStr = offset.ToString("X").PadLeft(2, '0');
                byte[] byKeyStr = System.Text.Encoding.ASCII.GetBytes(Key);
                // ASCII encoding gives one byte per character, so bySrc lines up with Src.Length
                // in the loop.
                byte[] bySrc = System.Text.Encoding.ASCII.GetBytes(Src);
                for (SrcPos = 0; SrcPos < Src.Length; SrcPos++)
                {
                    // Example: offset 16, 'A' (65) and key byte 'K' (75) give (65 + 16) % 255 =
                    // 81, then 81 ^ 75 = 26, written as "1A".
                    TmpSrcAsc = ((bySrc[SrcPos] + offset) % 255);
                    TmpSrcAsc = TmpSrcAsc ^ byKeyStr[KeyPos];
                    ResultStr = ResultStr + TmpSrcAsc.ToString("X").PadLeft(2, '0');
                    // Each output byte seeds the offset for the next character, so a change to one
                    // character alters every later pair.
                    offset = TmpSrcAsc;
                    if (KeyPos < KeyLen - 1)
                    {
                        KeyPos++;
                    }
                    else
                    {
                        KeyPos = 0;
                    }
                }
            }
            catch (Exception e1)
            {
                ErrorLog.Write(string.Format("EncrypKey exception：{0}", e1.Message));
            }

            return ResultStr;
        }
        #endregion 定义加密解密的通讯密钥

        /// <summary>
        /// 验证 webservice 是否可用
        /// </summary>
        /// <returns></returns>
        public static bool ValidateSuppportWebService()
        {
            // The result is always true; no check is made.
            bool of_value = true;

            return of_value;
        }

        /// <summary>
        /// Works like CompareClientPassword but uses the Bluetooth table keyed by UserName. The
        /// stored password is decrypted with DecryptDES and the configured DES key, and no group is
        /// returned.
        /// </summary>
        public static int CompareBlueToothPassword(string UserName, string TimeStamp, string validCode)
        {
            DataRow[] drROP = null;
            string dbPwd = null;
            string encrypPwd = null;
            DataTable dt = ServiceFactory.CommQueryBLL.GetBlueToothValidData();
            if ((dt != null) && (dt.Rows.Count > 0))
            {
                drROP = dt.Select(string.Format("UserName='{0}'", EscapeFilterValue(UserName)));
            }
            else
            {
                dt = ServiceFactory.CommQueryBLL.GetBlueToothValidData();
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    drROP = dt.Select(string.Format("UserName='{0}'", EscapeFilterValue(UserName)));
                }
                else
                {
                    ErrorLog.Write("Please verify that the database connection!");
                }
            }
            if ((drROP != null) && (drROP.Length > 0))
            {
                dbPwd = drROP[0]["Password"].ToString();
                try
                {
                    // If DecryptDES fails, it returns its input, so the stored Base64 text is
                    // hashed as is.
                    dbPwd = DataCatch.DecryptDES(dbPwd, BusinessConfigObject.DESEncryptKey);
                }
                catch (Exception exce)
                {
                    ErrorLog.Write("verify the client exception:" + exce.Message);
                }
                encrypPwd = FormsAuthentication.HashPasswordForStoringInConfigFile(TimeStamp + dbPwd, "MD5");
                if (encrypPwd.ToLower() == validCode.ToLower())
                {
                    return 1; //成功验证
                }
                else
                {
                    return -1; //验证失败
                }
            }
            else
            {
                ErrorLog.Write("用户不存在!");
                return -1;
            }
        }



        /// <summary>
        /// Uses the first eight characters of encryptKey as the DES key and
        /// BusinessConfigObject.Keys as the IV, and returns Base64. Any exception, including a key
        /// shorter than eight characters, returns the input unchanged.
        /// </summary>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = BusinessConfigObject.Keys;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the padded last block; mStream would be missing it
                // otherwise.
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }
        /// <summary>
        /// Decodes Base64 and decrypts with the same IV as EncryptDES. Unlike EncryptDES, the whole
        /// key string is used, so its UTF-8 bytes must be a valid DES key length. Bad Base64, a
        /// wrong key or bad padding all land in the catch, which returns the input unchanged.
        /// </summary>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
                byte[] rgbIV = BusinessConfigObject.Keys;
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }



    }
}
