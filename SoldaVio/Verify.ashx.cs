/*
 * Serves a small GIF that shows a sum of two digits and stores the correct total in the session
 * for a later check. Both operands come from NextIndex, which draws from a cryptographic
 * generator. A plain Random only jitters glyph heights and places the noise lines.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace SoldaVio
{
    /// <summary>
    /// Verify 的摘要说明
    /// </summary>
    public class Verify : IHttpHandler,IRequiresSessionState
    { 
        private string strIdentify = ViewCommon.VerifyKey;
        private static readonly RNGCryptoServiceProvider Rng = new RNGCryptoServiceProvider();

        /// <summary>
        /// Uses rejection sampling: values at or above the largest multiple of maxExclusive are
        /// redrawn, so v % maxExclusive is uniform. maxExclusive must be positive, or the modulo
        /// divides by zero.
        /// </summary>
        private static int NextIndex(int maxExclusive)
        {
            byte[] buf = new byte[4];
            uint limit = uint.MaxValue - uint.MaxValue % (uint)maxExclusive;
            uint v;
            do
            {
                Rng.GetBytes(buf);
                v = BitConverter.ToUInt32(buf, 0);
            } while (v >= limit);
            return (int)(v % (uint)maxExclusive);
        }
        public void ProcessRequest(HttpContext hc)
        {
            hc.Response.ContentType = "image/gif";
            Bitmap b = new Bitmap(80, 30);
            Graphics g = Graphics.FromImage(b);
            g.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, 80, 30);
            Font f = new Font(FontFamily.GenericSerif, 24, FontStyle.Bold, GraphicsUnit.Pixel);
            System.Random r = new Random();
            string strData = "012345";
            StringBuilder sb = new StringBuilder();
            int s = 0;
            // Length - 1 is 5, so each operand is a digit from 0 to 4 and the stored sum ranges
            // from 0 to 8.
            string digit = strData.Substring(NextIndex(strData.Length - 1), 1);
            s += int.Parse(digit);
            g.DrawString(digit, f, new SolidBrush(System.Drawing.Color.Blue), 0, r.Next(0, 8));
            sb.Append(digit);
            g.DrawString("+", f, new SolidBrush(System.Drawing.Color.Blue), 15, r.Next(0, 8));
            sb.Append("+");
            digit = strData.Substring(NextIndex(strData.Length - 1), 1);
            s += int.Parse(digit);
            sb.Append(digit);
            g.DrawString(digit, f, new SolidBrush(System.Drawing.Color.Blue), 30, r.Next(0, 8));
            g.DrawString("=?", f, new SolidBrush(System.Drawing.Color.Blue), 45, r.Next(0, 8));
            sb.Append("=?");
            Pen p = new Pen(new SolidBrush(System.Drawing.Color.Blue), 2);
            for (int i = 0; i < 5; i++)
            {
                // End points may fall outside the 80x30 bitmap, and those parts are clipped.
                g.DrawLine(p, new Point(r.Next(0, 100), r.Next(0, 59)), new Point(r.Next(0, 199), r.Next(0, 59)));
            }
            b.Save(hc.Response.OutputStream, ImageFormat.Gif);
            p.Dispose(); f.Dispose(); g.Dispose(); b.Dispose();
            // The int total is stored under ViewCommon.VerifyKey, and a form post has to be
            // compared against this value.
            hc.Session[strIdentify] = s;
            hc.Response.End();
        }


        /// <summary>
        /// Returning true lets ASP.NET reuse one instance, and ProcessRequest only reads the single
        /// instance field, never writes it.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
