/*
 * Registers the Member area's route: Member/{controller}/{action}/{id}, where action defaults to
 * Index and id may be absent, so "Member/Home" reaches Home's Index.
 */
using System;
using System.Web.Mvc;
namespace SoldaVio.Areas.Member
{
    public class MemberAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Member"; }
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
