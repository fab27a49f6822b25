using System;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Logging
{
    public static class LoggingExtensions
    {
        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(this ILogger logger, string message, Exception exception = null, Master master = null)
        {
            // A null exception is sent as an empty string for the full-message text, not as null.
            // The optional master is passed through unchanged.
            logger.InsertLog(LogLevel.Error, message, exception == null ? "" : exception.ToString(), master);
        }
    }
}
