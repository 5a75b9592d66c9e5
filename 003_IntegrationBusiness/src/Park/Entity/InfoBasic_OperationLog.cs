using System;
using MADTL.ORM;
namespace Integration.Business.Park.Entity
{
    /// <summary>
    /// Operation log entry for the Basic_OperationLog table. LogType and DotID are plain ints, and
    /// no check here limits them to the codes listed in their comments.
    /// </summary>
    [Serializable]
    [BaseAttribute("Basic_OperationLog")]
    public class InfoBasic_OperationLog
    {
        /// <summary>
        /// 自动编号
        /// </summary>	
          int __AutoID;
        /// <summary>
        /// 操作员
        /// </summary>	
        string __Opname;
        /// <summary>
        /// 日志类型 0=操作日志 1=错误  2报警
        /// </summary>	
        int __LogType;
        /// <summary>
        /// 日志时间
        /// </summary>	
        DateTime __LogTime;
        /// <summary>
        /// 日志说明
        /// </summary>	
        string __LogEvent;
        /// <summary>
        /// 线路编号
        /// </summary>	
        int __LineID;
        /// <summary>
        /// 设备编号
        /// </summary>	
        int __DeviceID;
        /// <summary>
        /// 门编号 1 = 进门  0 = 出门
        /// </summary>	
        int __DotID;
        /// <summary>
        /// 安装在什么计算机，WINDOWS下表示计算机类型，WINCE下表示机器编号
        /// </summary>	
        string __Hostname;
        /// <summary>
        /// 应用程序ID
        /// </summary>	
        int __APPID;

        /// <summary>
        /// 自动编号
        /// </summary>	
        public int AutoID
        {
            set { this.__AutoID = value; }
            get { return this.__AutoID; }
        }
        /// <summary>
        /// 操作员
        /// </summary>	
        public string Opname
        {
            set { this.__Opname = value; }
            get { return this.__Opname; }
        }
        /// <summary>
        /// 日志类型 0=操作日志 1=错误  2报警
        /// </summary>	
        public int LogType
        {
            set { this.__LogType = value; }
            get { return this.__LogType; }
        }
        /// <summary>
        /// 日志时间
        /// </summary>	
        public DateTime LogTime
        {
            // Unlike the card records, LogTime has no default, so an unset value is
            // DateTime.MinValue and must be filled in before saving.
            set { this.__LogTime = value; }
            get { return this.__LogTime; }
        }
        /// <summary>
        /// 日志说明
        /// </summary>	
        public string LogEvent
        {
            set { this.__LogEvent = value; }
            get { return this.__LogEvent; }
        }
        /// <summary>
        /// 线路编号
        /// </summary>	
        public int LineID
        {
            set { this.__LineID = value; }
            get { return this.__LineID; }
        }
        /// <summary>
        /// 设备编号
        /// </summary>	
        public int DeviceID
        {
            set { this.__DeviceID = value; }
            get { return this.__DeviceID; }
        }
        /// <summary>
        /// 门编号 1 = 进门  0 = 出门
        /// </summary>	
        public int DotID
        {
            // DotID uses 1 for entry and 0 for exit; because 0 is also the unset value, an entry
            // log must set it explicitly.
            set { this.__DotID = value; }
            get { return this.__DotID; }
        }
        /// <summary>
        /// 安装在什么计算机，WINDOWS下表示计算机类型，WINCE下表示机器编号
        /// </summary>	
        public string Hostname
        {
            // The meaning of Hostname depends on the platform that wrote the row, so values from
            // different platforms cannot be compared directly.
            set { this.__Hostname = value; }
            get { return this.__Hostname; }
        }
        /// <summary>
        /// 应用程序ID
        /// </summary>	
        public int APPID
        {
            set { this.__APPID = value; }
            get { return this.__APPID; }
        }
    }

}
