/*
 * Registers the Report MVC area with one route. URLs shaped Report/{controller}/{action}/{id}
 * reach this area's controllers, with action defaulting to Index and id optional.
 */
using System.Web.Mvc;

namespace SoldaVio.Areas.Report
{
    public class ReportAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Report";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Report_default",
                "Report/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
