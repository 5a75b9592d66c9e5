/*
 * Wraps the native quality judge handle in a managed class that creates the handle in its
 * constructor, forwards each judge call through PInvoke and frees the handle in release.
 * JudgeResult receives the native result by value, and C# structs use sequential layout for
 * marshaling, so its fields must keep their declared order and types. Each judge method first
 * checks the handle. It returns a zero-filled result, or does nothing, when the handle is unset or
 * the input fails a check.
 */
using System;

using System.Runtime.InteropServices;                           //导入.net CLI和COM的互操作性所需的结构（比如表示一个句柄和回调函数）和帮助类  

namespace Midevel
{
    /// <summary>
    /// 人脸属性
    /// </summary>
    public struct JudgeResult
    {
        /// <summary>错误码</summary>
        public int code;

        /// <summary>面部区域起始x坐标</summary>
        public int xmin;

        /// <summary>面部区域终止x坐标</summary>
        public int xmax;

        /// <summary>面部区域起始y坐标</summary>
        public int ymin;

        /// <summary>面部区域终止y坐标</summary>
        public int ymax;

        /// <summary>人脸俯仰角，取值目前为[-45, 45]</summary>
        public float pitch;

        /// <summary>人脸偏航角，取值为[-45, 45]</summary>
        public float yaw;

        /// <summary>人脸翻滚角，取值为[-45, 45]</summary>
        public float roll;

        /// <summary>光照分数[0, 1]</summary>
        public float light;

        /// <summary>模糊度[0, 1]</summary>
        public float blur;

        /// <summary>面部遮挡情况[0, 1]</summary> 
        public float yinyang;
    }


    /// <summary>
    /// 人脸属性
    /// </summary>
    public class QualityJudge
    {
        /// <summary>
        /// IntPtr.Zero marks a judge that was never created or has been released, and every method
        /// tests for it before making a native call.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;

        public QualityJudge(int minFaceSize)
        {
            // If the native constructor returns IntPtr.Zero, the object can still be used, but
            // every judge call becomes a no-op.
            handle = PInvoke.new_QualityJudge(minFaceSize);
        }

        public void release()
        {
            // Calling release twice does nothing the second time, because that call sees the
            // zeroed handle and returns.
            if (handle == IntPtr.Zero)
                return;
            PInvoke.delete_QualityJudge(handle);
            // Clearing the handle keeps later calls from passing a freed pointer to native code.
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// 人脸属性计算，常用与计算单个脸图的质量值
        /// </summary>
        /// <param name="imagePath">图片路径</param>       
        /// <returns>人脸属性结果 错误码为候选框外接矩形区域异常，其余为正常</returns>
        public JudgeResult judgeImage(String imagePath)
        {
            // A default struct has code 0 and all coordinates and scores set to 0, and callers get
            // it whenever no native call is made.
            JudgeResult judge_faceResult = new JudgeResult();
            if (handle == IntPtr.Zero)
                return judge_faceResult;

            judge_faceResult = PInvoke.QualityJudge_judgeImagePath(handle, imagePath);
            return judge_faceResult;
        }


        /// <summary>
        /// 人脸属性计算，常用与计算单个脸图的质量值
        /// </summary>
        /// <param name="imageData">图片数据</param>       
        /// <returns>人脸属性结果 错误码为候选框外接矩形区域异常，其余为正常</returns>
        public JudgeResult judgeImage(byte[] imageData)
        {

            JudgeResult judge_faceResult = new JudgeResult();
            if (handle == IntPtr.Zero)
                return judge_faceResult;
            if (imageData == null)
                return judge_faceResult;
            judge_faceResult = PInvoke.QualityJudge_judgeImageData(handle, imageData, imageData.Length);
            return judge_faceResult;
        }

        /// <summary>
        /// 人脸属性计算，常用与计算单个脸图的质量值
        /// </summary>
        /// <param name="imagePixels">图片数据</param>    
        /// <param name="width">图片宽度</param>
        /// <param name="height">图片高度</param>
        /// <returns>人脸属性结果 错误码为候选框外接矩形区域异常，其余为正常</returns>
        public JudgeResult judgeImage(byte[] imagePixels, int width, int height)
        {

            JudgeResult judge_faceResult = new JudgeResult();
            if (handle == IntPtr.Zero)
                return judge_faceResult;

            if (imagePixels == null)
                return judge_faceResult;
            if (width <= 0)
                return judge_faceResult;
            if (height <= 0)
                return judge_faceResult;
            int imgLen = imagePixels.Length;
            // Only packed buffers of 3 bytes per pixel pass this check. For example, 640x480 needs
            // exactly 921600 bytes, and a mismatch returns the default result.
            if (imgLen != width * height * 3)
                return judge_faceResult;

            judge_faceResult = PInvoke.QualityJudge_judgeImagePixels(handle, imagePixels, width, height);
            return judge_faceResult;
        }

        /// <summary>
        /// 遍历文件夹下所有图片，计算人脸属性
        /// </summary> 
        /// <param name="dirPath">文件夹路径</param>
        public void judgeDir(String dirPath)
        {
            if (handle == IntPtr.Zero)
                return;
            // The directory's results are not returned to the caller; this call only runs the
            // native routine.
            PInvoke.QualityJudge_judgeDir(handle, dirPath);
        }
    }
}
