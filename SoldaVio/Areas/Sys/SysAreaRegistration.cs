/*
 * Registers the Sys area with one route, Sys/{controller}/{action}/{id}. Action defaults to Index
 * and id is optional, so /Sys/SysTemp reaches SysTempController.Index. There is no default
 * controller.
 */
using System.Web.Mvc;

namespace SoldaVio.Areas.Sys
{
    public class SysAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Sys";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Sys_default",
                "Sys/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
