/*
 * Builds the Autofac container once and hands out services from it. Initialize registers the
 * object context, the generic repository and the service types by their interfaces. It then lets
 * the caller add registrations and stores the engine in a static field, so Current stays null
 * until Initialize has run. Every Resolve goes through ContainerManager.Scope. Outside a web
 * request that returns the root container; inside one it returns a single lifetime scope cached in
 * HttpContext.Items, so per-scope instances are shared across the request. EndRequest disposes
 * that scope and everything it created, so it belongs at the end of each request.
 */
using System;
using System.Linq;
using System.Web;
using Autofac;
using BrisaTec.Core.Data;
using BrisaTec.Data;

namespace BrisaTec.Core.Infrastructure
{
    /// <summary>
    /// 引擎：Autofac 容器的唯一入口
    /// </summary>
    public class EngineContext
    {
        private static EngineContext _current;

        /// <summary>
        /// 当前引擎（须先调用 Initialize）
        /// </summary>
        public static EngineContext Current
        {
            get { return _current; }
        }

        public ContainerManager ContainerManager { get; private set; }

        /// <summary>
        /// 注册服务层全部服务（按其接口）、仓储、数据上下文与事件，再由调用方补充注册（如控制器）
        /// </summary>
        public static EngineContext Initialize(Action<ContainerBuilder> register = null)
        {
            var builder = new ContainerBuilder();
            var services = typeof(EfRepository<>).Assembly;
            // The lambda runs when the context is resolved, not here, so the connection string is
            // read at that point. InstancePerLifetimeScope means one context per lifetime scope.
            builder.Register(c => new BrisaTecObjectContext(global::BrisaTec.Core.BrisaTec.GetConnStr())).AsSelf().InstancePerLifetimeScope();
            builder.RegisterGeneric(typeof(EfRepository<>)).As(typeof(IRepository<>)).InstancePerLifetimeScope();
            // Scans the assembly that defines EfRepository<> for types whose namespace starts with
            // BrisaTec.Services and that implement at least one interface. Each match is
            // registered under all of its interfaces.
            builder.RegisterAssemblyTypes(services)
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("BrisaTec.Services") && t.GetInterfaces().Any())
                .AsImplementedInterfaces().InstancePerLifetimeScope();
            // Caller registrations are added after the built-in ones. Under Autofac's default, the
            // last registration for a service wins, so these can override the registrations above.
            if (register != null)
                register(builder);
            // A second Initialize call replaces the static engine with a new container; this
            // method does not dispose the earlier container.
            _current = new EngineContext { ContainerManager = new ContainerManager(builder.Build()) };
            return _current;
        }

        public T Resolve<T>()
        {
            // Resolves from the current request's scope. Outside a request it resolves from the
            // root container, where per-scope registrations behave as single shared instances.
            return ContainerManager.Scope().Resolve<T>();
        }

        public object Resolve(Type type)
        {
            return ContainerManager.Scope().Resolve(type);
        }

        public T[] ResolveAll<T>()
        {
            // Autofac resolves IEnumerable<T> to every registration of T, so this yields an empty
            // array when nothing is registered.
            return ContainerManager.Scope().Resolve<System.Collections.Generic.IEnumerable<T>>().ToArray();
        }
    }

    /// <summary>
    /// 容器管理：Web 请求内每个请求一个生命周期范围，请求结束时释放
    /// </summary>
    public class ContainerManager
    {
        /// <summary>
        /// Key under which the request's lifetime scope is cached in HttpContext.Items.
        /// </summary>
        private const string ScopeKey = "BrisaTec.LifetimeScope";

        public ContainerManager(IContainer container)
        {
            Container = container;
        }

        public IContainer Container { get; private set; }

        public ILifetimeScope Scope()
        {
            var context = HttpContext.Current;
            if (context == null)
                return Container;
            // The scope is created lazily on the first resolve in a request and reused for every
            // later resolve in that request.
            var scope = context.Items[ScopeKey] as ILifetimeScope;
            if (scope == null)
                context.Items[ScopeKey] = scope = Container.BeginLifetimeScope();
            return scope;
        }

        public object ResolveOptional(Type serviceType)
        {
            // Returns null instead of throwing when the type has no registration.
            return Scope().ResolveOptional(serviceType);
        }

        /// <summary>
        /// 释放当前请求的生命周期范围
        /// </summary>
        public void EndRequest()
        {
            var context = HttpContext.Current;
            var scope = context == null ? null : context.Items[ScopeKey] as ILifetimeScope;
            if (scope != null)
            {
                // The key is removed before disposal, so a later Scope call in the same request
                // starts a fresh scope instead of returning the disposed one.
                context.Items.Remove(ScopeKey);
                scope.Dispose();
            }
        }
    }
}
