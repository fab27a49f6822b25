/*
 * Lets ASP.NET MVC ask the engine's container for services: a single lookup returns null when
 * nothing is registered, and a multiple lookup resolves the closed IEnumerable type of the
 * requested service.
 */
using BrisaTec.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Compilation;
using System.Web.Mvc;

namespace SoldaVio
{
    /// <summary>
    /// Provides a simple way of hooking up a DependencyResolver to an Autofac lifetime scope
    /// </summary>
    public class NopDependencyResolver : IDependencyResolver
    {
        public object GetService(Type serviceType)
        {
            return EngineContext.Current.ContainerManager.ResolveOptional(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            // Builds the closed collection type, e.g. typeof(IController) becomes
            // IEnumerable<IController>, so the container hands back every registration as one
            // sequence.
            var type = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return (IEnumerable<object>)EngineContext.Current.Resolve(type);
        }

    }
}
