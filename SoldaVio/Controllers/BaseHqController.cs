/*
 * Base class for the app's controllers that adds user-facing notifications, exception logging and
 * the signed-in master's id. Notifications are kept as string lists under a per-type key in
 * TempData or ViewData, where a view or the next request can read them. The exception overload of
 * ErrorNotification first logs through services taken from the engine container, then queues the
 * exception's message.
 */
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Infrastructure;
using BrisaTec.Services.Logging;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace SoldaVio.Controllers
{
    /// <summary>
    /// 基类
    /// </summary>
    public abstract class BaseHqController : Controller
    {
        #region 日志

        /// <summary>
        /// Resolves the work context and logger from the engine container at call time and records
        /// the exception message with the current customer attached.
        /// </summary>
        private void LogException(Exception exc)
        {
            var workContext = EngineContext.Current.Resolve<IWorkContext>();
            var logger = EngineContext.Current.Resolve<ILogger>();

            var customer = workContext.CurrentCustomer;
            logger.Error(exc.Message, exc, customer);
        }

        #endregion

        #region Notifications

        protected virtual void SuccessNotification(string message, bool persistForTheNextRequest = true)
        {
            AddNotification(NotifyType.Success, message, persistForTheNextRequest);
        }
        protected virtual void ErrorNotification(string message, bool persistForTheNextRequest = true)
        {
            AddNotification(NotifyType.Error, message, persistForTheNextRequest);
        }
        protected virtual void ErrorNotification(Exception exception, bool persistForTheNextRequest = true, bool logException = true)
        {
            if (logException)
            {
                LogException(exception);
            }
            AddNotification(NotifyType.Error, exception.Message, persistForTheNextRequest);
        }
        protected virtual void AddNotification(NotifyType type, string message, bool persistForTheNextRequest)
        {
            string dataKey = string.Format("BrisaTec.notifications.{0}", type);
            // TempData keeps the list for the next request, such as after a redirect, while
            // ViewData lasts only for the current one. Repeated calls append to the same list, so
            // one type can hold several messages.
            if (persistForTheNextRequest)
            {
                if (TempData[dataKey] == null)
                    TempData[dataKey] = new List<string>();
                ((List<string>)TempData[dataKey]).Add(message);
            }
            else
            {
                if (ViewData[dataKey] == null)
                    ViewData[dataKey] = new List<string>();
                ((List<string>)ViewData[dataKey]).Add(message);
            }
        }


        #endregion
        protected Guid MasterId
        {
            get
            {
                // Reads cookie u as a Guid; a missing cookie makes the Value access throw on null,
                // and a value that is not a Guid makes Guid.Parse throw FormatException.
                return Guid.Parse(ControllerContext.HttpContext.Request.Cookies.Get("u").Value);
            }
        }

      
    }
}
