/*
 * An uploaded file counts as present only when it is non-null and has a positive content length.
 */
using System.Web;

namespace SoldaVio.Areas.Sys.Controllers
{
    public static class HasFiles
    {
        public static bool HasFile(this HttpPostedFileBase file)
        {
            if ((file == null) || (file.ContentLength <= 0))
            {
                return false;
            }

            return true;
        }
    }
}
