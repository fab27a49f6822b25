/*
 * Stores system Log entries, announces changes made through the entity-taking methods, and lists
 * entries page by page. Insert, update and delete check for null, call the repository, then
 * publish, in that order. The listing builds one query from whichever date and message filters are
 * supplied. It sorts that query newest first and hands it to PagedList together with the page
 * index and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Logging
{
    public class LogService : ILogger
    {
        #region Constants

        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : current customer ID
        /// </remarks>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role ID
        /// </remarks>
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        /// <summary>
        /// Key for caching
        /// </summary>
        /// <remarks>
        /// {0} : customer role system name
        /// </remarks>
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        /// <summary>
        /// Key pattern to clear cache
        /// </summary>
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields

        /// <summary>
        /// Source of every Log entry read or written here, including the query behind the paged
        /// listing.
        /// </summary>
        private readonly IRepository<Log> _logRepository;
        /// <summary>
        /// Notified after each successful insert, update or delete made through the entity-taking
        /// methods.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        public LogService(IRepository<Log> logRepository, IEventPublisher eventPublisher)
        {
            _logRepository = logRepository;
            _eventPublisher = eventPublisher;
        }

        #endregion

        #region Methods

        public IPagedList<Log> GetAllLogs(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertLog(Log log)
        {
            if (log == null)
                throw new ArgumentNullException("log");

            _logRepository.Insert(log);

            // Published after Insert, so a storage exception suppresses the event.
            _eventPublisher.EntityInserted(log);
        }

        public void UpdateLog(Log log)
        {
            if (log == null)
                throw new ArgumentNullException("log");

            _logRepository.Update(log);

            _eventPublisher.EntityUpdated(log);
        }

        public void DeleteLog(Log log)
        {
            if (log == null)
                throw new ArgumentNullException("log");
            _logRepository.Delete(log);

            _eventPublisher.EntityDeleted(log);
        }

        /// <summary>
        /// Fetches the entry by id because the repository deletes by entity; no event is raised
        /// here.
        /// </summary>
        public void DeleteById(Guid id)
        {
            var obj = _logRepository.GetById(id);
            _logRepository.Delete(obj);
        }

        public Log GetById(Guid id)
        {
            return _logRepository.GetById(id);
        }

        /// <summary>
        /// Adds each filter only when its argument is set, so all-null dates, a null or empty
        /// message and a null level return every entry, newest first.
        /// </summary>
        public IPagedList<Log> GetAllLogs(DateTime? fromUtc, DateTime? toUtc, string message, LogLevel? logLevel,
                                          int pageIndex, int pageSize)
        {
            var query = _logRepository.Table;
            // Both date bounds are strict: with fromUtc 10:00 and toUtc 12:00, entries created at
            // exactly 10:00 or 12:00 are left out and one at 11:00 is kept.
            if (fromUtc.HasValue)
                query = query.Where(c => c.CreatedOnUtc > fromUtc);
            if (toUtc.HasValue)
                query = query.Where(c => c.CreatedOnUtc < toUtc);
            // Null and empty both skip the text filter; otherwise only entries whose ShortMessage
            // contains the text remain.
            if (!string.IsNullOrEmpty(message))
                query = query.Where(c => c.ShortMessage.Contains(message));
            if (logLevel.HasValue)
                query = query.Where(c => c.LogLevel == logLevel);
            // Sorting before paging puts the newest matching entries on the first page.
            query = query.OrderByDescending(c => c.CreatedOnUtc);

            return new PagedList<Log>(query, pageIndex, pageSize);
        }

        public bool IsEnabled(LogLevel level)
        {
            return true;
        }

        public void ClearLog()
        {
            foreach (var log in _logRepository.Table.ToList())
                _logRepository.Delete(log);
        }

        public Log GetLogById(Guid logId)
        {
            return GetById(logId);
        }

        public IList<Log> GetLogByIds(Guid[] logIds)
        {
            if (logIds == null || logIds.Length == 0)
                return new List<Log>();
            return _logRepository.Table.Where(l => logIds.Contains(l.Id)).ToList();
        }

        public Log InsertLog(LogLevel logLevel, string shortMessage, string fullMessage = "", Master master = null)
        {
            var log = new Log
            {
                Id = Guid.NewGuid(),
                LogLevel = logLevel,
                ShortMessage = shortMessage,
                FullMessage = fullMessage,
                MasterId = master == null ? (Guid?)null : master.Id,
                MasterName = master == null ? null : master.MasterName,
                CreatedOnUtc = DateTime.UtcNow
            };
            InsertLog(log);
            return log;
        }

        public Log InsertLog(Guid masterId, LogLevel logLevel, string shortMessage, string fullMessage = "")
        {
            var log = new Log
            {
                Id = Guid.NewGuid(),
                LogLevel = logLevel,
                ShortMessage = shortMessage,
                FullMessage = fullMessage,
                MasterId = masterId,
                CreatedOnUtc = DateTime.UtcNow
            };
            InsertLog(log);
            return log;
        }
        #endregion
    }
}
