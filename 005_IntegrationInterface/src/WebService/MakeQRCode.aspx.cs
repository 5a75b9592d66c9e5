/*
 * Renders the data query-string value as a QR code PNG and writes the bytes directly into the
 * response. Without a data value the page renders normally.
 */
using ThoughtWorks.QRCode.Codec;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ThoughtWorks.QRCode.Codec.Data;
using System.Text;
namespace Integration.Interface.WebService
{
    public class MakeQRCode : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["data"]))
            {
                string strData = Request.QueryString["data"];
                QRCodeEncoder qrEncoder = new QRCodeEncoder();
                qrEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                // Level M lets a scanner recover roughly 15% of damaged codewords.
                qrEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                qrEncoder.QRCodeVersion = 0;
                // Each QR module is drawn 4 pixels wide.
                qrEncoder.QRCodeScale = 4;
                // Encoding.Default is the system code page, so non-ASCII text is encoded with that
                // page's bytes.
                Bitmap bmp = qrEncoder.Encode(strData, Encoding.Default);
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Png);
                Response.BinaryWrite(ms.GetBuffer());
                // Ending the response stops page processing, so no page markup follows the image
                // bytes.
                Response.End();
            }
        }
    }
}
