/*
 * Talks to an access-control server over TCP by packing each command into a fixed binary block: a
 * 64-bit main command and sub-command, eight 32-bit parameters, and length-prefixed sender,
 * receiver and message fields. The login and logout methods fill an object array from the flag
 * constants and credentials, turn it into a TCommBlock with Combination, marshal it with
 * StructToBytes and write the bytes to the client's stream. A session runs as GetTcpClient to
 * connect, LoginSphinx or LoginSphinx_SSL to send the login block, then StopLinkSphinx to send the
 * exit block and close the client. Connected and SendMessage use a separate per-instance socket,
 * and PostData is an independent JSON-over-HTTP helper.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Integration.Business.Facade.BLL;

namespace Integration.Interface
{
    public class Socket
    {
        #region Sphinx通讯协议

        //负责连接门禁
        public IPAddress serverIP = IPAddress.Parse(BusinessConfigObject.IPAddress);
        /// <summary>
        /// Rebuilt from serverIP and the configured port on every Connected call.
        /// </summary>
        public IPEndPoint serverFullAddr;
        /// <summary>
        /// Set by Connected and used by SendMessage; until Connected has run it is null, and
        /// SendMessage then returns false from its catch.
        /// </summary>
        public System.Net.Sockets.Socket sock;

        //核心命令 		
        public const uint NetCmd_Longin = 0x00000001;//16进制为：0x00000001
        /// <summary>
        /// Sub-command paired with main command 1: both login methods send it, while StopLinkSphinx
        /// sends NetCmd_Longin_Exit with the same main command.
        /// </summary>
        public const ulong NetCmd_Longin_ThirdParty = 0x40000000;//16进制为：0x40000000
        public const ulong NetCmd_Longin_Exit = 0x80000000;//16进制为：0x80000000
        public const uint NetCmd_DPUComm = 0x00000008;
        /// <summary>
        /// These DPU flags sit in bits 37 to 43, above the door configuration flags further down,
        /// so they can share one 64-bit field with them without overlap.
        /// </summary>
        public const ulong NetCmd_DPUComm_DotState = 0x0000002000000000;
        public const ulong ConDpu_OutputSTG1 = 0x0000004000000000;
        public const ulong ConDpu_OutputSTG2 = 0x0000008000000000;
        public const ulong ConDpu_OutputSTG3 = 0x0000010000000000;
        public const ulong ConDpu_OutputSTG4 = 0x0000020000000000;
        public const ulong ConDpu_OutputSTG5 = 0x0000040000000000;
        public const ulong ConDpu_OutputSTG6 = 0x0000080000000000;

        //通讯命令
        public const uint NetCmd_Operate = 0x00000004;
        /// <summary>
        /// NetCmd_Op_* values are single bits, but some reuse the same bit under different main
        /// commands, so a value is only meaningful together with its main command.
        /// </summary>
        public const ulong NetCmd_Op_DownloadDPU = 0x0000000004000000;
        public const ulong NetCmd_Op_DownLoadAllDPU = 0x0000000040000000;		
        public const ulong NetCmd_Op_AddOneUserCard = 0x0000000000000001;
        public const ulong NetCmd_Op_DownloadOneUser = 0x0000000000000002;
        public const ulong NetCmd_Op_DeleteOneUserCard = 0x0000000000000004;
        public const ulong NetCmd_Op_DownloadOneFaceUser = 0x0000000000000008;
		public const ulong NetCmd_Op_DeleteOneFaceUser = 0x0000000000000010;

        //命令
        public const ulong NetCmd_FaceHQOperate = 0x0000000800000000;
        /// <summary>
        /// Has the same value, 0x10000000, as NetCmd_Op_OpenDoorFaceHQNDevice below, so the
        /// sub-command value alone does not tell the two apart.
        /// </summary>
        public const ulong NetCmd_Op_OpenDoorFaceHQDevice = 0x0000000010000000;
        public const ulong NetCmd_Op_DownloadFaceHQDevice = 0x0000000000000001;
        public const ulong NetCmd_Op_DownloadAllFaceHQDevice = 0x0000000000000002;
        public const ulong NetCmd_Op_DeletedFaceHQDevice = 0x0000000000000004;
        public const ulong NetCmd_Op_RebootFaceHQDevice = 0x0000000000000008;
        public const ulong NetCmd_Op_DownloadFaceHQCardLog = 0x0000000000000020;
        public const ulong NetCmd_Op_DownloadFaceHQNDevice = 0x0000000001000000;
        public const ulong NetCmd_Op_DownloadAllFaceHQNDevice = 0x0000000002000000;
        public const ulong NetCmd_Op_DeletedFaceHQNDevice = 0x0000000004000000;
        public const ulong NetCmd_Op_RebootFaceHQNDevice = 0x0000000008000000;
        public const ulong NetCmd_Op_OpenDoorFaceHQNDevice = 0x0000000010000000;
        public const ulong NetCmd_Op_SetCallBackFaceHQNDevice = 0x0000000020000000;
        public const ulong NetCmd_Op_GetEventFaceHQNDevice = 0x0000000040000000;
        public const ulong NetCmd_Op_DownloadFaceHQNCardLog = 0x0000000080000000;

        public const ulong NetCmd_FaceUFOperate = 0x0000004000000000;
        /// <summary>
        /// The UF, CY and UNV open-door sub-commands are all 0x10; only the main command sent with
        /// them differs.
        /// </summary>
        public const ulong NetCmd_Op_OpenDoorFaceUFDevice = 0x0000000000000010;
        public const ulong NetCmd_FaceCYOperate = 0x0000020000000000;
        public const ulong NetCmd_Op_OpenDoorFaceCYDevice = 0x0000000000000010;

        public const ulong NetCmd_FaceUNVOperate = 0x0000800000000000;
        public const ulong NetCmd_Op_OpenDoorFaceUNVDevice = 0x0000000000000010;


        //刷新命令
        public const uint NetCmd_Refresh = 0x00000002;
        /// <summary>
        /// 0x0000000010000000 is also the value of ConDpu_DoorATG7 and
        /// NetCmd_Op_OpenDoorFaceHQDevice.
        /// </summary>
        public const ulong NetCmd_Refresh_EateryRecord = 0x0000000010000000; //此命令DB不提供支持		

        //上下dpu参数格式
        public const ulong ConDpu_SpecialDate = 0x0000000000000008;
        public const ulong ConDpu_TempDate = 0x0000000000000010;
        public const ulong ConDpu_SetTime = 0x0000000000000020;
        public const ulong ConDpu_DoorCFG1 = 0x0000000000000040;
        public const ulong ConDpu_DoorCFG2 = 0x0000000000000080;
        public const ulong ConDpu_DoorCFG3 = 0x0000000000000100;
        public const ulong ConDpu_DoorCFG4 = 0x0000000000000200;
        public const ulong ConDpu_DoorCFG5 = 0x0000000000000400;
        public const ulong ConDpu_DoorCFG6 = 0x0000000000000800;
        public const ulong ConDpu_DoorCFG7 = 0x0000000000001000;
        public const ulong ConDpu_DoorCFG8 = 0x0000000000002000;
        public const ulong ConDpu_DoorSTG1 = 0x0000000000004000;
        public const ulong ConDpu_DoorSTG2 = 0x0000000000008000;
        public const ulong ConDpu_DoorSTG3 = 0x0000000000010000;
        public const ulong ConDpu_DoorSTG4 = 0x0000000000020000;
        public const ulong ConDpu_DoorSTG5 = 0x0000000000040000;
        public const ulong ConDpu_DoorSTG6 = 0x0000000000080000;
        public const ulong ConDpu_DoorSTG7 = 0x0000000000100000;
        public const ulong ConDpu_DoorSTG8 = 0x0000000000200000;
        public const ulong ConDpu_DoorATG1 = 0x0000000000400000;
        public const ulong ConDpu_DoorATG2 = 0x0000000000800000;
        public const ulong ConDpu_DoorATG3 = 0x0000000001000000;
        public const ulong ConDpu_DoorATG4 = 0x0000000002000000;
        public const ulong ConDpu_DoorATG5 = 0x0000000004000000;
        public const ulong ConDpu_DoorATG6 = 0x0000000008000000;
        public const ulong ConDpu_DoorATG7 = 0x0000000010000000;
        public const ulong ConDpu_DoorATG8 = 0x0000000020000000;
        public const ulong ConDpu_Dotlink = 0x0000000400000000;
        public const ulong ConDpu_EventDriver = 0x0000000800000000;
        public const ulong ConDpu_SummerWinter = 0x0000001000000000;
        public const ulong ConDpu_WiegandFormat = 0x0000800000000000;
        public const ulong ConDpu_SaveEventsFlag = 0x0001000000000000;
        public const ulong ConDpu_EventDriverEx = 0x0040000000000000;

        //parking car（putong）
        public const ulong NetCmd_ParkComm = 0x0000000800000000;
        public const ulong NetCmd_Park_OpenGate = 0x0020000000000000;       // 打开停车场道闸
        public const ulong NetCmd_Park_CloseGate = 0x0040000000000000;      // 关闭停车场道闸
        public const ulong NetCmd_Park_OpenAwaylsOpen = 0x0080000000000000;      // 打开停车场道闸
        public const ulong NetCmd_Park_CloseAwaylsOpen = 0x0100000000000000;      // 关闭停车场道闸		

        //停车场
        public const uint NetCmd_Longin_ParkManager = 0x00000400;
        /// <summary>
        /// Declared ulong while its NETCMD_ParkRefresh_* companions are uint; Combination parses
        /// every value from its text, so the declared C# type does not change the bytes produced.
        /// </summary>
        public const ulong NETCMD_ParkingRefresh = 0x0000000100000000; //刷新停车场进出车辆（停车场）
        public const uint NETCMD_ParkRefresh_CarInOrOut = 0x00000001;
        public const uint NETCMD_ParkRefresh_TransCard = 0x00000002;
        public const uint NETCMD_ParkRefresh_TransEvent = 0x00000004;
        public const uint NETCMD_ParkRefresh_TransArea = 0x00000008;
        public const uint NETCMD_ParkRefresh_ReaderCard = 0x00000010;
        public const uint NetCmd_ParkRefresh_Personnel = 0x00000020;
        public const uint NetCmd_ParkRefresh_EventHint = 0x00000040;
        //停车场操作

        public const ulong NetCmd_ParkingOperate = 0x0000000200000000;
        public const uint NetCmd_Park_AddOneCarPlate = 0x00000040;
        public const uint NetCmd_Park_DownloadConfig = 0x00000001;
        public const uint NetCmd_Park_DownloadAllConfig = 0x00000002;
        public const uint NetCmd_Park_DownloadCard = 0x00000004;
        public const uint NETCMD_Park_DownLoadAllCard = 0x00000008;
        /// <summary>
        /// Unlike the single-bit neighbours these are decimal: 10 is 0x0A, the bits of
        /// NetCmd_Park_DownloadAllConfig and NETCMD_Park_DownLoadAllCard together, and 20 is 0x14,
        /// NetCmd_Park_DownloadCard plus bit 0x10.
        /// </summary>
        public const uint NetCmd_Park_AddOneUserCard = 10;
        public const uint NetCmd_Park_DeletedOneCtrl = 20;

        #region 硬件相关配置信息


        /// <summary>
        /// Device type codes are not contiguous: nothing is defined for 13 to 17 or for 51 to 69.
        /// </summary>
        public const int ID_TC312 = 1;       // 门禁机
        public const int ID_TC322 = 2;       // 梯控机
        public const int ID_TC344 = 3;       // 梯控机
        public const int ID_TC348 = 4;       // 梯控机
        public const int ID_TC388 = 5;       // 梯控机
        public const int ID_LPU8100 = 6;     // 门禁扩展I型（联动型）
        public const int ID_TA7001 = 7;      // 门禁扩展II型（I/O型)
        public const int ID_TA7002 = 8;      // 门禁扩展II型（输出型）
        public const int ID_DPU301 = 9;      // 门禁末端机
        public const int ID_TA301 = 10;      // 可视门口机
        public const int ID_DIO3168 = 11;    // I/O扩展机
        public const int ID_TC419 = 12;      // 分控一体机
        public const int ID_CS9902D = 18;    // 门禁通讯DB程序服务端
        public const int ID_CS9902P = 19;    // 梯控通讯DB程序服务端
        public const int ID_CS9902H = 20;    // 考勤通讯DB程序服务端
        public const int ID_CS9902V = 21;    // 可视门禁通讯DB程序服务器端
        public const int ID_FPC2001 = 22;    // Windows指纹仪采集程序
        public const int ID_FPC2000 = 23;    // Linux指纹仪采集程序
        public const int ID_TA7003 = 24;     // 门禁扩展II型（巡更型）
        public const int ID_AC112 = 25;      // 门禁机.
        public const int ID_AC122 = 26;      // 梯控机
        public const int ID_AC144 = 27;      // 门禁末端机
        public const int ID_DPU3012 = 28;    // 门禁机
        public const int ID_DPU3022 = 29;    // 门禁机
        public const int ID_DPU3044 = 30;    // 门禁机
        public const int ID_DPU3048 = 31;    // 门禁机
        public const int ID_DPU3088 = 32;    // 门禁机
        public const int ID_TA7004 = 33;     // 门禁电源控制器
        public const int ID_LPU8110 = 34;    // 扩展器
        public const int ID_DPU1012 = 35;    // ATM门禁机
        public const int ID_DPU1024 = 36;    // ATM门禁机
        public const int ID_DPU1044 = 37;    // ATM门禁机
        public const int ID_DPU3024 = 38;    // 第四代门禁机
        public const int ID_TATP7003 = 39;   // 梯控拓展板
        public const int ID_FPC1001 = 40;    // Windows指纹考勤通讯程序
        public const int ID_FPC1000 = 41;    // Linux指纹考勤通讯程序
        public const int ID_FPC2002 = 42;    // C30指纹考勤通讯程序
        public const int ID_DPU1088 = 43;    // ATM门禁机
        public const int ID_DPU3012POE = 44; // 门禁机
        public const int ID_DPU3022POE = 45; // 门禁机
        public const int ID_DPU3024POE = 46; // 第四代门禁机
        public const int ID_DPU3044POE = 47; // 门禁机
        public const int ID_DPU3048POE = 48; // 门禁机
        public const int ID_DPU3088POE = 49; // 门禁机
        public const int ID_DIO3168POE = 50; // I/O扩展机
        public const int ID_BPU8018POE = 70; // TCP门禁电源控制器
        public const int ID_TA7002POE = 71;  // 门禁扩展II型（输出型）
        public const int ID_DPU1022 = 72;    // ATM门禁机
        public const int ID_DPU3000W8 = 73;  // 第四代无线WIFI门禁机控制器

        #endregion


        // 指纹机
        public const ulong NetCmd_KKFPCFingerCom = 0x0000000008000000;
        /// <summary>
        /// These fingerprint sub-commands use bits 39 and 40, far above the low bits used by most
        /// other sub-commands.
        /// </summary>
        public const ulong NetCmd_KKFPCFinger_AddOneUser = 0x0000008000000000;
        public const ulong NetCmd_KKFPCFinger_DeleteOneUser = 0x0000010000000000;

        // face UF App命令
        public const ulong NetCmd_FaceUFCOM = 0x0000002000000000;
        /// <summary>
        /// The UF and CY families use identical values for add, delete, check, download-all and
        /// delete-all; CY alone adds EditOneUser at 0x40000.
        /// </summary>
        public const ulong NetCmd_FaceUF_AddOneUser = 0x0000000000010000;
        public const ulong NetCmd_FaceUF_DeleteOneUser = 0x0000000000020000;
        public const ulong NetCmd_FaceUF_CheckOneUserCard = 0x0000000000080000;
        public const ulong NetCmd_FaceUF_DownloadAllUser = 0x0000000000100000;
        public const ulong NetCmd_FaceUF_DeleteAllUser = 0x0000000000200000;

        // face CY App命令
        public const ulong NetCmd_FaceCYCOM = 0x0000010000000000;
        public const ulong NetCmd_FaceCY_AddOneUser = 0x0000000000010000;
        public const ulong NetCmd_FaceCY_DeleteOneUser = 0x0000000000020000;
        public const ulong NetCmd_FaceCY_EditOneUser = 0x0000000000040000;
        public const ulong NetCmd_FaceCY_CheckOneUserCard = 0x0000000000080000;
        public const ulong NetCmd_FaceCY_DownloadAllUser = 0x0000000000100000;
        public const ulong NetCmd_FaceCY_DeleteAllUser = 0x0000000000200000;

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress()
        {
            string IPStr;
            string LocalIP = "";
            // 获得本机局域网IP地址 
            string name = System.Net.Dns.GetHostName();
            //获取本地的IP地址
            System.Net.IPAddress[] AddressList = System.Net.Dns.GetHostAddresses(name);
            foreach (System.Net.IPAddress Addres in AddressList)
            {
                //格式化IP地址
                IPStr = Addres.ToString();
                for (int i = 0; i < IPStr.Length; i++)
                {
                    // One matching character is enough; the whole string is not required to be
                    // digits and dots.
                    if ((IPStr[i] >= '0' && IPStr[i] <= '9') || IPStr[i] == '.')
                        LocalIP = IPStr;
                }
            }
            return LocalIP;
        }

        /// <summary>
        /// 判断是否已经连接门禁系统
        /// </summary>
        /// <returns>是否已经连接</returns>
        public bool Connected()
        {
            bool bRetn = false;
            try
            {
                // A port that is not numeric makes int.Parse throw, which lands in the catch and
                // yields false, as does a refused or unreachable connection.
                serverFullAddr = new IPEndPoint(serverIP, int.Parse(BusinessConfigObject.Port));   //新建IP远程地址
                // A new socket is created on every call and replaces whatever sock held.
                sock = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sock.Connect(serverFullAddr);                                                    //请求连接远程IP服务器
                bRetn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("Socket,连接异常" + ex.Message);
                bRetn = false;
            }
            return bRetn;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="Message">消息</param>
        /// <returns>是否发送成功</returns>
        public bool SendMessage(string Message)
        {
            bool bRetn = false;
            // Encoding happens before the try, so a null Message throws to the caller instead of
            // returning false.
            byte[] data = Encoding.UTF8.GetBytes(Message.ToCharArray());  //消息加到字节流里
            try
            {
                // Sends raw UTF-8 with no length prefix or block framing, unlike the struct-based
                // login, over the socket from the last Connected call.
                sock.Send(data);                                              //发送数据
                bRetn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("Socket，发送消息异常：" + ex.Message);
            }
            return bRetn;
        }

        /// <summary>
        /// 结构转为字节
        /// </summary>
        /// <param name="obj">结构值</param>
        /// <returns>字节</returns>
        public static byte[] StructToBytes(object obj)
        {
            // SizeOf follows the marshaling layout, so a TCommBlock comes to 352 bytes: 48 for the
            // two commands and eight parameters, then 1+100, 1+100 and 1+101 for the three
            // length-prefixed fields.
            int rawsize = Marshal.SizeOf(obj);
            byte[] rawdata = new byte[rawsize];
            IntPtr handle = Marshal.AllocHGlobal(rawsize);
            // false is passed because the buffer was just allocated and holds no earlier structure
            // whose contents would need releasing.
            Marshal.StructureToPtr(obj, handle, false);
            Marshal.Copy(handle, rawdata, 0, rawsize);
            // The unmanaged buffer is freed before returning; the caller only ever holds the
            // managed copy in rawdata.
            Marshal.FreeHGlobal(handle);
            return rawdata;
        }

        /// <summary>
        /// 结构转为字节
        /// </summary>
        /// <param name="obj">结构值</param>
        /// <returns>字节</returns>
        public byte[] Struct2Bytes(object obj)
        {
            // Same steps as StructToBytes, reachable through an instance.
            int rawsize = Marshal.SizeOf(obj);
            byte[] rawdata = new byte[rawsize];
            IntPtr handle = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(obj, handle, false);
            Marshal.Copy(handle, rawdata, 0, rawsize);
            Marshal.FreeHGlobal(handle);
            return rawdata;
        }

        /// <summary>
        /// 字节转为结构
        /// </summary>
        /// <param name="bytes">字节值</param>
        /// <param name="type">类型</param>
        /// <returns>结构</returns>
        public static object BytesToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            // A too-short array yields null, e.g. 300 bytes for a 352-byte TCommBlock; a longer
            // array is accepted and only its first size bytes are read.
            if (size > bytes.Length)
            {
                return null;
            }
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, structPtr, size);
            object obj = Marshal.PtrToStructure(structPtr, type);
            Marshal.FreeHGlobal(structPtr);
            return obj;
        }
        
        /// <summary>
        /// 获取TcpClient
        /// </summary>
        /// <param name="_tcpClient"></param>
        public static void GetTcpClient(TcpClient _tcpClient)
        {
            if (_tcpClient == null)
                _tcpClient = new TcpClient();
            // Connects only when the client is not already connected, so repeated calls on a live
            // client do nothing.
            if (!_tcpClient.Connected)
            {
                try
                {
                    ErrorLog.Write("GetTcpClient,tcpClient link ip：" + BusinessConfigObject.IPAddress+ ",port:" + BusinessConfigObject.Port );
                    // Port parsing and connect failures are logged and swallowed; the method
                    // returns normally, and the failure shows up only when the client is used
                    // next, e.g. when GetStream throws on an unconnected client.
                    _tcpClient.Connect(BusinessConfigObject.IPAddress, int.Parse(BusinessConfigObject.Port));             //请求连接远程IP服务器
                    ErrorLog.Write("GetTcpClient,tcpClient link success.");
                }
                catch (Exception ex)
                {
                    ErrorLog.Write("GetTcpClient,tcpClient link failure：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Field order and the ByValArray sizes fix the marshaled layout; changing either changes
        /// the bytes StructToBytes emits for every command.
        /// </summary>
        public struct TCommBlock  //与门禁通讯协议
        {
            public ulong MainCommand;
            public ulong SubCommand;
            public uint Parameter1;
            public uint Parameter2;
            public uint Parameter3;
            public uint Parameter4;
            public uint Parameter5;
            public uint Parameter6;
            public uint Parameter7;
            public uint Parameter8;

            /// <summary>
            /// Each length byte holds the character count of the text before padding, and the array
            /// after it is that text NUL-padded to the fixed size.
            /// </summary>
            public byte Senderlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] Sender;
            public byte Receiverlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public     byte[] Receiver;
            public byte Messageslength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
            public byte[] Messages;
        };

        /// <summary>
        /// Same layout as TCommBlock, filled by CombinationFace.
        /// </summary>
        public struct TFaceCommBlock  //与门禁通讯协议
        {
            public ulong MainCommand;
            public ulong SubCommand;
            public uint Parameter1;
            public uint Parameter2;
            public uint Parameter3;
            public uint Parameter4;
            public uint Parameter5;
            public uint Parameter6;
            public uint Parameter7;
            public uint Parameter8;

            public byte Senderlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] Sender;
            public byte Receiverlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] Receiver;
            public byte Messageslength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
            public byte[] Messages;
        };

        /// <summary>
        /// Same layout as TCommBlock.
        /// </summary>
        public struct TParkCommBlock  //与门禁通讯协议
        {
            public ulong MainCommand;
            public ulong SubCommand;
            public uint Parameter1;
            public uint Parameter2;
            public uint Parameter3;
            public uint Parameter4;
            public uint Parameter5;
            public uint Parameter6;
            public uint Parameter7;
            public uint Parameter8;

            public byte Senderlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] Sender;
            public byte Receiverlength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] Receiver;
            public byte Messageslength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
            public byte[] Messages;
        };

        /// <summary>
        /// Marshals to 6 bytes: two 16-bit times followed by a 2-byte remark.
        /// </summary>
        public struct TParklock  //与门禁通讯协议
        {
            public ushort StartTime;
            public ushort EndTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] Remark;
        };


        /// <summary>
        /// 组装数据
        /// </summary>
        /// <param name="Parameters">参数</param>
        /// <returns>组装后的参数</returns>
        public static TCommBlock Combination(object[] Parameters)
        {
            // Parameters must hold 13 items in order: main command, sub-command, Parameter1 to
            // Parameter8, sender, receiver, message. Each is read through ToString, so integers of
            // any type or numeric strings work.
            TCommBlock tCommBlock = new TCommBlock();
            try
            {
                // Main and sub-command go through long.Parse and a cast, so text above
                // long.MaxValue fails, while "-1" becomes 0xFFFFFFFFFFFFFFFF.
                tCommBlock.MainCommand = (ulong)long.Parse(Parameters[0].ToString());
                tCommBlock.SubCommand = (ulong)long.Parse(Parameters[1].ToString());
                // uint.Parse rejects negative numbers and anything above 4294967295.
                tCommBlock.Parameter1 = uint.Parse(Parameters[2].ToString());
                tCommBlock.Parameter2 = uint.Parse(Parameters[3].ToString());
                tCommBlock.Parameter3 = uint.Parse(Parameters[4].ToString());
                tCommBlock.Parameter4 = uint.Parse(Parameters[5].ToString());
                tCommBlock.Parameter5 = uint.Parse(Parameters[6].ToString());
                tCommBlock.Parameter6 = uint.Parse(Parameters[7].ToString());
                tCommBlock.Parameter7 = uint.Parse(Parameters[8].ToString());
                tCommBlock.Parameter8 = uint.Parse(Parameters[9].ToString());

                // The length is the character count before padding, e.g. sender "HOST1" gives 5
                // and a 100-byte array; Convert.ToByte throws for texts longer than 255
                // characters, and ASCII encoding turns non-ASCII characters into '?'.
                tCommBlock.Senderlength = Convert.ToByte(Parameters[10].ToString().Length);
                tCommBlock.Sender = Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));  //报头字节长度为100
                tCommBlock.Receiverlength = Convert.ToByte(Parameters[11].ToString().Length);
                tCommBlock.Receiver = Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0')); //报头字节长度为100
                tCommBlock.Messageslength = Convert.ToByte(Parameters[12].ToString().Length);
                tCommBlock.Messages = Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0')); //报头字节长度为101
            }
            catch (Exception ex)
            {
                // Any failure, including fewer than 13 items, is logged and the partly filled
                // block is still returned; fields after the failing one keep their defaults, so
                // the result alone does not show that filling stopped.
                ErrorLog.Write("Combination the struct of the access system,exception，" + ex.Message);
            }
            return tCommBlock;
        }

        public static TFaceCommBlock CombinationFace(object[] Parameters)
        {
            TFaceCommBlock tCommBlock = new TFaceCommBlock();
            try
            {
                // Differs from Combination only here: ulong.Parse accepts main commands up to
                // 0xFFFFFFFFFFFFFFFF in text but rejects negative ones.
                tCommBlock.MainCommand = ulong.Parse(Parameters[0].ToString());
                tCommBlock.SubCommand = (ulong)long.Parse(Parameters[1].ToString());
                tCommBlock.Parameter1 = uint.Parse(Parameters[2].ToString());
                tCommBlock.Parameter2 = uint.Parse(Parameters[3].ToString());
                tCommBlock.Parameter3 = uint.Parse(Parameters[4].ToString());
                tCommBlock.Parameter4 = uint.Parse(Parameters[5].ToString());
                tCommBlock.Parameter5 = uint.Parse(Parameters[6].ToString());
                tCommBlock.Parameter6 = uint.Parse(Parameters[7].ToString());
                tCommBlock.Parameter7 = uint.Parse(Parameters[8].ToString());
                tCommBlock.Parameter8 = uint.Parse(Parameters[9].ToString());

                tCommBlock.Senderlength = Convert.ToByte(Parameters[10].ToString().Length);
                tCommBlock.Sender = Encoding.ASCII.GetBytes(Parameters[10].ToString().PadRight(100, '\0'));  //报头字节长度为100
                tCommBlock.Receiverlength = Convert.ToByte(Parameters[11].ToString().Length);
                tCommBlock.Receiver = Encoding.ASCII.GetBytes(Parameters[11].ToString().PadRight(100, '\0')); //报头字节长度为100
                tCommBlock.Messageslength = Convert.ToByte(Parameters[12].ToString().Length);
                tCommBlock.Messages = Encoding.ASCII.GetBytes(Parameters[12].ToString().PadRight(101, '\0')); //报头字节长度为101
            }
            catch (Exception ex)
            {
                ErrorLog.Write("Combination the struct of the access system,exception，" + ex.Message);
            }
            return tCommBlock;
        }
        public static bool LoginSphinx(TcpClient _tcpClient, string LoginUserName, string Password)
        {
            bool bRetn = false;
            try
            {
                // Connects if needed; a failed connect surfaces as an exception from GetStream on
                // the next line, handled by the catch below.
                GetTcpClient(_tcpClient);
                NetworkStream stream = _tcpClient.GetStream();
                // 18 characters of fixed text plus a 17-digit timestamp give 35 characters, padded
                // to 40 in the next line.
                string Message = "Access Web Service" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                // User name padded to 20, message to 40 and password to 20 make an 80-character
                // Messages field; PadRight never truncates, so a longer part shifts the ones after
                // it, and a total above 255 characters makes Combination fail.
                string UserSchemaIP = LoginUserName.PadRight(20, '\0') + Message.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // Sender is this host's name and receiver is left empty, i.e. length 0 and 100 NUL
                // bytes.
                object[] buff = { NetCmd_Longin, NetCmd_Longin_ThirdParty, 0, 0, 0, 0, 0, 0, 0, 0, System.Net.Dns.GetHostName(), "", UserSchemaIP };
                TCommBlock tCommBlock = Combination(buff);
                byte[] data = StructToBytes(tCommBlock);
                // Only writes; no reply is read, so true means the 352-byte block was written, not
                // that the login was accepted.
                stream.Write(data, 0, data.Length);
                bRetn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("LoginSphinx,login access system exception：" + ex.Message);
            }
            return bRetn;
        }

        //增加SSl进行加密通讯部分
        public static bool LoginSphinx_SSL(TcpClient _tcpClient, string LoginUserName, string Password)
        {
            bool bRetn = false;
            try
            {
                GetTcpClient(_tcpClient);
                // true keeps the underlying network stream open when the SslStream is disposed.
                SslStream ssl = new SslStream(_tcpClient.GetStream(), true);
                // The configured IP address is the target host name the server certificate is
                // checked against; a failed handshake throws into the catch and the method returns
                // false.
                ssl.AuthenticateAsClient(BusinessConfigObject.IPAddress);

                // The two-digit year gives a 15-digit timestamp, so this message is 33 characters
                // before padding to 40.
                string Message = "Access Web Service" + DateTime.Now.ToString("yyMMddHHmmssfff");
                string UserSchemaIP = LoginUserName.PadRight(20, '\0') + Message.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // The literal 1 equals NetCmd_Longin.
                object[] buff = { 0x00000001, NetCmd_Longin_ThirdParty, 0, 0, 0, 0, 0, 0, 0, 0, System.Net.Dns.GetHostName(), "", UserSchemaIP };
                byte[] data = StructToBytes(Combination(buff));
                // Written through the SslStream so the block travels encrypted; as with
                // LoginSphinx no reply is read.
                ssl.Write(data, 0, data.Length);
                bRetn = true;
            }
            catch (Exception ex)
            {
                ErrorLog.Write("LoginSphinx,login access system exception：" + ex.Message);
            }
            return bRetn;
        }


        /// <summary>
        /// 发送web请求
        /// </summary>
        /// <param name="targetUri">请求地址</param>
        /// <param name="content">请求数据</param>
        /// <returns></returns>
        public static string PostData(string targetUri, string content)
        {
            // The body is sent as UTF-8, and its byte count, not its character count, becomes
            // ContentLength.
            byte[] buffer = System.Text.Encoding.GetEncoding("utf-8").GetBytes(content);
            string cookieHeader = string.Empty;

            System.Net.CookieContainer cookie = new System.Net.CookieContainer();
            System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(targetUri);
            req.CookieContainer = cookie;
            req.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
            req.ContentType = " application/json;charset=UTF-8";
            req.Method = "POST";
            // The connection is closed after the response instead of being kept for reuse.
            req.KeepAlive = false;

            if (cookieHeader.Equals(string.Empty))
            {
                cookieHeader = req.CookieContainer.GetCookieHeader(new Uri(targetUri));
            }
            else
            {
                req.CookieContainer.SetCookies(new Uri(targetUri), cookieHeader);
            }

            string returnValue = string.Empty;

            try
            {
                // ContentLength must be set before GetRequestStream and must equal the bytes then
                // written.
                req.ContentLength = buffer.Length;
                System.IO.Stream mystream = req.GetRequestStream();
                mystream.Write(buffer, 0, buffer.Length);
                mystream.Close();

                // GetResponse throws WebException for error HTTP statuses as well as network
                // failures; the empty catch below turns every such case into an empty return
                // value.
                System.IO.Stream resstream = req.GetResponse().GetResponseStream();
                using (System.IO.StreamReader reader = new System.IO.StreamReader(resstream,System.Text.Encoding.UTF8))
                {
                    returnValue = reader.ReadToEnd();
                }
                resstream.Close();
            }
            catch (Exception) { }

            return returnValue;
        }

        // The following method is invoked by the LocalCertificateSelectionCallback.
        public static X509Certificate SelectLocalCertificate(
              object sender,
              string targetHost,
              X509CertificateCollection localCertificates,
              X509Certificate remoteCertificate,
              string[] acceptableIssuers)
        {
            System.Console.WriteLine("Client is selecting a local certificate.");
            // Preference order: the first local certificate whose Issuer exactly matches an
            // acceptable issuer, else the first local certificate, else null. With issuers
            // ["CN=A"] and certificates issued by "CN=B" then "CN=A", the second is returned; with
            // no acceptable issuers the first is returned.
            if (acceptableIssuers != null &&
                acceptableIssuers.Length > 0 &&
                localCertificates != null &&
                localCertificates.Count > 0)
            {
                // Use the first certificate that is from an acceptable issuer.
                foreach (X509Certificate certificate in localCertificates)
                {
                    string issuer = certificate.Issuer;
                    if (Array.IndexOf(acceptableIssuers, issuer) != -1)
                        return certificate;
                }
            }
            if (localCertificates != null &&
                localCertificates.Count > 0)
                return localCertificates[0];
            else  return null;
        }

        //The following method is invoked by the RemoteCertificateValidationDelegate.
        public static bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            // Only a certificate with no policy errors at all is accepted; a name mismatch or
            // chain error alone is enough to reject it.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            System.Console.WriteLine("Certificate error: {0}", sslPolicyErrors);

            // Do not allow this client to communicate with unauthenticated servers.
            return false;
        }

        /// <summary>
        /// 停止Sphinx连接
        /// </summary>
        public static void StopLinkSphinx(TcpClient _tcpClient,string LoginUserName, string Password)
        {
            try
            {
                ErrorLog.Write("StopLinkSphinx,1");
                // Connects if needed so the exit block can still be sent on a client that is not
                // yet connected.
                GetTcpClient(_tcpClient);
                ErrorLog.Write("StopLinkSphinx,2");
                NetworkStream stream = _tcpClient.GetStream();
                ErrorLog.Write("StopLinkSphinx,3");
                string Message = "Access Web Service" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                string UserSchemaIP = LoginUserName.PadRight(20, '\0') + Message.PadRight(40, '\0') + Password.PadRight(20, '\0');
                // Same credential layout as the login, but with sub-command NetCmd_Longin_Exit.
                object[] buff = { 0x00000001, NetCmd_Longin_Exit, 0, 0, 0, 0, 0, 0, 0, 0, System.Net.Dns.GetHostName(), "", UserSchemaIP };
                ErrorLog.Write("StopLinkSphinx,4");
                TCommBlock tCommBlock = Combination(buff);
                ErrorLog.Write("StopLinkSphinx,5");
                byte[] data =StructToBytes(tCommBlock);

                // Fetches the stream of the same client again; the write below goes to the same
                // connection.
                stream = _tcpClient.GetStream();
                ErrorLog.Write("StopLinkSphinx,6");
                stream.Write(data, 0, data.Length);
                ErrorLog.Write("StopLinkSphinx,7");
                ErrorLog.Write("StopLinkSphinx,8");
            }
            catch (Exception ex)
            {
                ErrorLog.Write("StopLinkSphinx,disconnect access system exception：" + ex.Message);
            }
            finally
            {
                // The exit block is written before this, and Close runs whether or not sending
                // succeeded, so the client cannot be used afterwards.
                _tcpClient.Close();
            }
        }
        #endregion
    }
}
