/*
 * Registers the Test area's single route, Test/{controller}/{action}/{id}. The controller segment
 * is required, since only action and id have defaults.
 */
using System;
using System.Web.Mvc;
namespace SoldaVio.Areas.Test
{
    public class TestAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Test"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(AreaName + "_default",
                 AreaName + "/{controller}/{action}/{id}",
                 new { action = "Index", id = UrlParameter.Optional }
                );
        }
    }
}
