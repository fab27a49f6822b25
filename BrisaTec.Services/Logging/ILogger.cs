using System;
using System.Collections.Generic;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Logging
{
    /// <summary>
    /// Logger
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Determines whether a log level is enabled
        /// </summary>
        /// <param name="level">Log level</param>
        /// <returns>Result</returns>
        bool IsEnabled(LogLevel level);

        /// <summary>
        /// Deletes a log item
        /// </summary>
        /// <param name="log">Log item</param>
        void DeleteLog(Log log);

        /// <summary>
        /// Clears a log
        /// </summary>
        void ClearLog();

        /// <summary>
        /// Gets all log items
        /// </summary>
        /// <param name="fromUtc">Log item creation from; null to load all records</param>
        /// <param name="toUtc">Log item creation to; null to load all records</param>
        /// <param name="message">Message</param>
        /// <param name="logLevel">Log level; null to load all records</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Log item items</returns>
        IPagedList<Log> GetAllLogs(DateTime? fromUtc, DateTime? toUtc,
            string message,LogLevel? logLevel, int pageIndex, int pageSize);

        /// <summary>
        /// Gets a log item
        /// </summary>
        /// <param name="logId">Log item identifier</param>
        /// <returns>Log item</returns>
        Log GetLogById(Guid logId);

        /// <summary>
        /// Get log items by identifiers
        /// </summary>
        /// <param name="logIds">Log item identifiers</param>
        /// <returns>Log items</returns>
        IList<Log> GetLogByIds(Guid[] logIds);

        /// <summary>
        /// Inserts a log item
        /// </summary>
        /// <param name="shortMessage">The log short message</param>
        /// <param name="fullMessage">The log full message</param>
        /// <param name="logLevel">The log level</param>
        /// <param name="master">The master who inserts</param>
        /// <returns>A log item item</returns>
        Log InsertLog(LogLevel logLevel, string shortMessage, string fullMessage = "",
            Master master = null);


        /// <summary>
        /// Inserts a log item
        /// </summary>
        /// <param name="shortMessage">The log short message</param>
        /// <param name="fullMessage">The log full message</param>
        /// <param name="logLevel">The log level</param>
        /// <param name="masterId">The master identifier</param>
        /// <returns>A log item item</returns>
        Log InsertLog(Guid masterId, LogLevel logLevel, string shortMessage, string fullMessage = "");
    }
}
