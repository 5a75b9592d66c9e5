/*
 * Holds process-wide settings for the integration layer as public static fields. Most are read
 * once from appSettings and trimmed when the class is first used. IPAddress and Port are the TCP
 * endpoint that Socket connects to and logs in on, and the Park_ pair, APPID, APPKey, ModelID and
 * Sign are further configured values. The fields are writable, so assigning one at runtime changes
 * what every later reader sees.
 */
using System;

namespace Integration.Interface
{
    /// <summary>
    /// 业务配置项
    /// </summary>
    public class BusinessConfigObject
    {
		/// <summary>
		/// Trim runs on the raw lookup, so a missing key throws during static initialization, and
		/// the first access to any member then fails with TypeInitializationException.
		/// </summary>
		public static string IPAddress = System.Configuration.ConfigurationManager.AppSettings["IPAddress"].Trim();
		public static string Port = System.Configuration.ConfigurationManager.AppSettings["Port"].Trim();
		public static string Park_IPAddress = System.Configuration.ConfigurationManager.AppSettings["Park_IPAddress"].Trim();
		public static string Park_Port = System.Configuration.ConfigurationManager.AppSettings["Park_Port"].Trim();		
		public static string IsValidateMD5 = System.Configuration.ConfigurationManager.AppSettings["IsValidateMD5"].Trim();
		public static string SuperUserName = System.Configuration.ConfigurationManager.AppSettings["SuperUserName"].Trim();
		
		public static string DecryptKey = "YOUR_DECRYPT_KEY";
        public static string DESEncryptKey = "CHANGEME";
		
        /// <summary>
        /// 加密Key值
        /// </summary>
        public static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		
		

        public static string APPID = System.Configuration.ConfigurationManager.AppSettings["APPID"].Trim();

        public static string APPKey = System.Configuration.ConfigurationManager.AppSettings["APPKey"].Trim();

        public static string ModelID = System.Configuration.ConfigurationManager.AppSettings["ModelID"].Trim();

        public static string Sign = System.Configuration.ConfigurationManager.AppSettings["Sign"].Trim();

        public static string BLENFC_KeyWord = "DradaRex BLE-NFC App Keyword";
        public static string BLENFC_KeyWord2 = "DradaRex BLE-NFC App Data Keyword";

        /// <summary>
        /// Hands the connection string to MADTL.ComponentConfig and stores nothing here.
        /// </summary>
        public static void SetConnectString(string ConnectStr)
        {
            MADTL.ComponentConfig.SetConnectString(ConnectStr);
        }     
    }
}
