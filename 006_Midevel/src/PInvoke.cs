/*
 * Declares the native entry points of a face quality judging library. One call creates an opaque
 * judge handle from a minimum face size, one frees that handle, and the rest evaluate an image
 * path, encoded image bytes, raw pixels or a whole directory against it. Every import uses the
 * cdecl convention, and the judge results come back as a JudgeResult struct returned by value.
 */
using System;

namespace Midevel
{
    /// <summary>定义 PInvoke 供C#调用</summary>
    class PInvoke
    {
        /// <summary>
        /// Every import below is resolved against this library name when it is first called.
        /// </summary>
        const string dllName = "midevel_quality_judge_c.dll";

        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr new_QualityJudge(int min_face_size);

        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void delete_QualityJudge(IntPtr handle);

        /// <summary>
        /// No CharSet is set, so the path string is marshaled as an ANSI C string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern JudgeResult QualityJudge_judgeImagePath(IntPtr handle, String image_path);

        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern JudgeResult QualityJudge_judgeImageData(IntPtr handle, byte[] image_data, int image_len);

        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern JudgeResult QualityJudge_judgeImagePixels(IntPtr handle, byte[] image_pixels, int image_width, int image_height);

        [System.Runtime.InteropServices.DllImport(dllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void QualityJudge_judgeDir(IntPtr handle, String dir_path);
    }




}
