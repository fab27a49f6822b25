/*
 * Sets up the MVC site once at start: the EF database initializer, then an Autofac-based engine in
 * which each controller type of this assembly is registered as itself with a new instance per
 * resolve, then the engine-backed dependency resolver, areas and routes. After each request it
 * calls the container manager's EndRequest.
 */
using System.Data.Entity;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Data;

namespace SoldaVio
{
    /// <summary>
    /// 应用程序启动：路由、区域、数据库初始化与引擎（依赖注入）
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.ashx/{*pathInfo}");
            routes.IgnoreRoute("{resource}.html");
            // Only controllers in SoldaVio.Controllers match this route; /Home/Index/5 gives
            // controller Home, action Index and id 5, and a bare / falls back to Home/Index.
            routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                new[] { "SoldaVio.Controllers" });
        }

        protected void Application_Start()
        {
            Database.SetInitializer(new BrisaTecDbInitializer());
            EngineContext.Initialize(builder =>
                builder.RegisterAssemblyTypes(typeof(MvcApplication).Assembly)
                    .Where(t => typeof(IController).IsAssignableFrom(t)).AsSelf().InstancePerDependency());
            DependencyResolver.SetResolver(new NopDependencyResolver());
            AreaRegistration.RegisterAllAreas();
            RegisterRoutes(RouteTable.Routes);
        }

        protected void Application_EndRequest()
        {
            EngineContext.Current.ContainerManager.EndRequest();
        }
    }
}
