/*
 * Runs one-time integrity and native-guard checks on the running assembly through a native
 * library, and shows a tamper warning dialog when asked to. Each entry point is guarded by its own
 * static flag, which is set before the work starts, so a repeated call, or one following a failed
 * attempt, does nothing. VerifyModule finds this assembly among the process's loaded modules. It
 * then passes the assembly's path and base address to a native export, tries a second export if
 * the library cannot be loaded, and finally asks the application to exit. Two helpers turn encoded
 * strings back into text.
 */
namespace Integration.Business.Protection
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;

    internal class NativeProtection
    {
        private static bool tamperWarningShown = false;
        private static bool nativeGuardLoaded = false;
        private static bool moduleVerified = false;

        /// <summary>
        /// Both verification imports bind to the same native library under different export names,
        /// and each takes the assembly path plus the module base address as an int.
        /// </summary>
        [DllImport("Integration.Business_nat.dll", EntryPoint = "yi", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool VerifyModuleFallback(string path, int baseAddress);
        [DllImport("Integration.Business_nat.dll", EntryPoint = "yj", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool VerifyModuleNative(string path, int baseAddress);

        [SecuritySafeCritical]
        internal static void ShowTamperWarning()
        {
            if (!tamperWarningShown)
            {
                tamperWarningShown = true;
                // Any exception from the dialog is swallowed, so the caller carries on whether or
                // not the message could be shown.
                try
                {
                    MessageBox.Show("由于文件遭篡改或不是该产品的原始文件\r\n\r\n请勿修改本程序并还原原始文件，否则系统不能正常运行！\r\n\r\n请访问 http://www.vendor.example 下载该产品原始文件!", "Lock System");
                }
                catch
                {
                }
            }
        }

        [DllImport("Integration.Business_nat.dll", EntryPoint = "AC2Q3FsElr", CallingConvention=CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        public static extern void LoadNativeGuard(string path);
        [SecuritySafeCritical]
        internal static void InitializeNativeGuard()
        {
            if (!nativeGuardLoaded)
            {
                nativeGuardLoaded = true;
                // Passes the full path of the executing assembly to the native guard; the flag is
                // already set, so if this call throws, later calls will not try again.
                LoadNativeGuard(Assembly.GetExecutingAssembly().Location);
            }
        }

        internal static void Ignore(bool value)
        {
        }

        [SecuritySafeCritical]
        internal static void VerifyModule()
        {
            if (!moduleVerified)
            {
                moduleVerified = true;
                string location = Assembly.GetExecutingAssembly().Location.ToString();
                int baseAddress = 0;
                Process currentProcess = Process.GetCurrentProcess();
                // Walks the loaded modules of the current process and compares each full file name
                // with this assembly's location using ordinal, case-sensitive string equality, so
                // a path that differs only in case is not matched.
                for (int i = 0; i < currentProcess.Modules.Count; i++)
                {
                    try
                    {
                        if (currentProcess.Modules[i].FileName.ToString() == location.ToString())
                        {
                            baseAddress = currentProcess.Modules[i].BaseAddress.ToInt32();
                            try
                            {
                                // The primary export is tried first, and only a
                                // DllNotFoundException moves on to the fallback. Any other
                                // exception is not caught by these handlers and escapes
                                // VerifyModule.
                                bool verified = VerifyModuleNative(location, baseAddress);
                            }
                            catch (DllNotFoundException)
                            {
                                try
                                {
                                    bool verifiedFallback = VerifyModuleFallback(location, baseAddress);
                                }
                                catch (DllNotFoundException)
                                {
                                    try
                                    {
                                        // When neither export can be loaded, the user is told and
                                        // the application is asked to exit; DoEvents pumps pending
                                        // messages so the exit can be processed, and any failure
                                        // here is ignored.
                                        MessageBox.Show("Can't find native library!  Please install the  native library to your local directory or to your system(32) directory.", "'Integration.Business_nat.dll' not found!");
                                        Application.Exit();
                                        Application.DoEvents();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // Stops after the first matching module, whatever the checks returned.
                            break;
                        }
                    }
                    catch (DllNotFoundException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Maps each character to 0xFF minus its low byte, so only the low 8 bits of each input
        /// character matter; for example 'A' (0x41) becomes 0xBE. An empty input returns an empty
        /// string and a null input throws.
        /// </summary>
        [SecuritySafeCritical]
        internal static string DecodeInverted(string text)
        {
            string str = "";
            for (int i = 0; i < text.Length; i++)
            {
                str = str + ((char) (0xff - (byte) text[i]));
            }
            return str;
        }

        /// <summary>
        /// Turns Base64 text into bytes and reads them as UTF-16 little-endian (Encoding.Unicode);
        /// malformed Base64 throws FormatException.
        /// </summary>
        internal static string DecodeBase64(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }
    }
}
