/*
 * Registers the Product MVC area with one route, Product/{controller}/{action}/{id}, where action
 * defaults to Index and id is optional.
 */
using System.Web.Mvc;

namespace SoldaVio.Areas.Product
{
    public class ProductAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Product"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // For example, the URL Product/Goods resolves to the Goods controller's Index action
            // with no id. A URL without a controller segment does not match, because controller
            // has no default.
            context.MapRoute(AreaName + "_default",
                 AreaName + "/{controller}/{action}/{id}",
                 new { action = "Index", id = UrlParameter.Optional }
                );
        }
    }
}
