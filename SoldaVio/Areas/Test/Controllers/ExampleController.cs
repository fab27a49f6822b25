/*
 * A POST action that takes an image as a base64 data-URI string, decodes it, and saves it as a PNG
 * under uploads/memimg. It returns the site-relative URL of the saved file.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace SoldaVio.Areas.Test.Controllers
{
    public class ExampleController : Controller
    {

        [HttpPost]
        public JsonResult Index(string data)
        {



            // Physical folder for the saved file; the returned URL points to the same folder.
            string path = Server.MapPath("~/uploads/memimg");


            string url = CreateBase64StrToImage(data, path);

            return Json(url, JsonRequestBehavior.DenyGet);

        }

        static string CreateBase64StrToImage(string imagestr, string path)
        {
            // The file name is the current tick count, so two requests in the same tick would
            // produce the same name.
            string name = "/" + DateTime.Now.Ticks + ".png";
            // Whitespace is removed first so that the fixed 22-character cut lines up. Twenty-two
            // is the length of "data:image/png;base64,", so the input is assumed to carry exactly
            // that prefix.
            imagestr = FixBase64ForImage(imagestr).Substring(22);
            byte[] arr = Convert.FromBase64String(imagestr);
            System.IO.MemoryStream ms = new System.IO.MemoryStream(arr);
            // Bitmap accepts any format GDI+ can decode; the image is re-encoded as PNG on save.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);
            bmp.Save(path + name, System.Drawing.Imaging.ImageFormat.Png);
            ms.Dispose();
            // Drops the leading slash of name so the folder and file join with a single separator.
            return "/uploads/memimg/" + name.Substring(1);
        }

        /// <summary>
        /// Removes CR/LF pairs and spaces so the prefix cut in CreateBase64StrToImage counts only
        /// data characters.
        /// </summary>
        static string FixBase64ForImage(string image)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(image, image.Length);
            sb.Replace("\r\n", string.Empty);
            sb.Replace(" ", string.Empty);
            return sb.ToString();
        }
    }
}
