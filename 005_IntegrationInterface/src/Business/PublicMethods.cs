/*
 * Prepares a registration face photo. SaveUFPicture loads an image file, re-encodes it as JPEG in
 * memory and hands that stream to MakeThumbnail. MakeThumbnail scales or crops the image and
 * writes the result under the application's Upload folder. The written file is then scored by
 * Midevel.QualityJudge. The result is the saved path, a face-check message or an empty string when
 * anything throws. Which of width and height are non-zero picks the sizing mode.
 */
using System;
using System.Web;
using System.IO;
using System.Drawing;
using Integration.Business;

namespace Integration.Interface.Business
{
    public class PublicMethods
    {

        /// <summary>
        /// 处理并保存Uface登记头像
        /// </summary>
        /// <param name="file"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="ImageName"></param>
        /// <returns></returns>
        public static string SaveUFPicture(string file, int width, int height, string ImageName)
        {
            Random random = new Random();
            string fileName = "";
            string returnStr = "";
            string PicExtension = ".jpg";
            fileName = ImageName+"_"+DateTime.Now.ToString("yyyyMMddHHmmss") +random.Next(1000)+ PicExtension;
            ErrorLog.Write("Image save path:" + file);

            // The name has only minute precision (MMddHHmm), so two saves for the same ImageName
            // within one minute write the same file.
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "Upload\\" + ImageName + "_" + DateTime.Now.ToString("MMddHHmm")  + ".jpg";
            ErrorLog.Write("Image save path 2:" + path);

            try
            {
                //载入图片
                Bitmap bitmap = new Bitmap(file);

                //读入MemoryStream对象
                MemoryStream memoryStream = new MemoryStream();
                // Re-encoding to JPEG and copying the bytes into a new MemoryStream gives
                // MakeThumbnail a stream that does not depend on the file loaded from disk.
                bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] byteImage = new Byte[memoryStream.Length];
                memoryStream.Position = 0;
                //将图片写入字符数组
                memoryStream.Read(byteImage, 0, (int)memoryStream.Length);
                //关闭当前流，并释放所有与之关联的资源
                memoryStream.Close();
                Stream PictureStream = new MemoryStream(byteImage);

                //载入图片资源
                if (width == 0 && height != 0)
                {
                    // Only height given: mode H derives the width from the original aspect ratio.
                    PublicMethods.MakeThumbnail(PictureStream, @path, width, height, "H", PicExtension);
                }
                else if (width != 0 && height == 0)
                {
                    // Only width given: mode W derives the height.
                    PublicMethods.MakeThumbnail(PictureStream, @path, width, height, "W", PicExtension);
                }
                else if (width != 0 && height != 0)
                {
                    // Both given: mode Cut crops to the target ratio. With both at 0 none of the
                    // three branches runs, so nothing is written to path before the check.
                    PublicMethods.MakeThumbnail(PictureStream, @path, width, height, "Cut", PicExtension);
                }
                




                // The path is set as the result before the check, so a check code that no case
                // below handles returns the path as if accepted.
                returnStr = path;
                ErrorLog.Write("returnStr:" + returnStr);
            


                // The check reads the resized file at path, not the original file.
                Midevel.JudgeResult JR = new Midevel.QualityJudge(100).judgeImage(path);
                
                ErrorLog.Write("WeChat_Mini,SaveUFPicture,filepath:" + returnStr);
                ErrorLog.Write("WeChat_Mini,SaveUFPicture,SaveUFPicture:" + JR.code.ToString());

                FileInfo fileInfo = new FileInfo(file);
                // Codes -1 to -6 replace the result with a message and 0 keeps the path, so
                // callers tell success from failure by whether they got a path back.
                switch (JR.code.ToString())
                {
                    case "-1":
                        returnStr = "Unable to detect face";
                        break;
                    case "-2":
                        returnStr = "Multiple faces detected";
                        break;
                    case "-3":
                        returnStr = "The face is too small";
                        break;
                    case "-4":
                        returnStr = "Facial cross-border";
                        break;
                    case "-5":
                        returnStr = "The facial angle does not meet the requirements";
                        break;
                    case "-6":
                        returnStr = "The lighting of the face does not meet the requirements";
                        break;
                    case "0":
                        returnStr = path;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading, resizing, saving or the check yields an empty
                // string.
                returnStr = "";
                ErrorLog.Write("异常:" + ex.Message);
            }

            return returnStr;
        }


        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="PicStream">图片流</param>
        /// <param name="thumbnailPath">生成缩略图路径</param>
        /// <param name="width">生成图片宽度</param>
        /// <param name="height">生成图片高度</param>
        /// <param name="mode">生成缩略图的方式</param>
        /// <param name="PicExtension">图片格式, jpg/gif/png/bmp</param>
        private static void MakeThumbnail(Stream PicStream, string thumbnailPath, int width, int height, string mode, string PicExtension)
        {
            Image originalImage = Image.FromStream(PicStream);
            int towidth = width;
            int toheight = height;
            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;

            // HW stretches to exactly width by height; W and H keep the given side and scale the
            // other; any other mode keeps width and height as given. Example for W: 800x600 at
            // width 200 gives 600*200/800 = 150 high. Integer division rounds the derived sizes
            // down.
            switch (mode)
            {
                case "HW":
                    towidth = width;
                    toheight = height;
                    break;
                case "W":
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case "H":
                    towidth = originalImage.Width * height / oh;
                    break;
                case "Cut":
                    // Example: 800x600 into 200x200. Since 1.33 > 1.0 the source is too wide, so
                    // oh = 600, ow = 600*200/200 = 600 and x = (800-600)/2 = 100, and the middle
                    // 600x600 is scaled down.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                    {
                        oh = originalImage.Height;
                        ow = originalImage.Height * towidth / toheight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        // Otherwise the source is too tall: full width is kept and equal strips
                        // are cut from top and bottom.
                        ow = originalImage.Width;
                        oh = originalImage.Width * height / towidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                    break;
            }

            //新建一个图板
            Image newImage = new Bitmap(towidth, toheight);
            //画板区画画
            Graphics newImgGraphics = Graphics.FromImage(newImage);
            newImgGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            //抗锯齿
            newImgGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            //清空画布
            newImgGraphics.Clear(Color.Transparent);
            // Draws the source rectangle (x, y, ow, oh) scaled into the whole towidth by toheight
            // canvas.
            newImgGraphics.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);

            try
            {
                // SaveUFPicture passes ".jpg" with its dot, which matches no case and reaches the
                // default, so JPEG is written either way.
                switch (PicExtension.ToLower())
                {
                    case "jpg":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                    case "jpeg":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                    case "pjpeg":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                    case "gif":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Gif);
                        break;
                    case "bmp":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    case "png":
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Png);
                        break;
                    default:
                        newImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Both images and the Graphics are disposed whether or not saving succeeded; a
                // save exception still reaches SaveUFPicture's catch.
                originalImage.Dispose();
                newImage.Dispose();
                newImgGraphics.Dispose();
            }
        }
        
    }

}
