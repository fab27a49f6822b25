/*
 * Stores ActivityLog entries through a repository and tells an event publisher about each insert,
 * update and delete made through the entity-taking methods. Each of those methods first rejects a
 * null argument, then changes storage, then publishes. Subscribers therefore hear only of changes
 * whose repository call returned without throwing. The id-based methods go straight to the
 * repository and publish nothing.
 */
using System;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Logging;
using BrisaTec.Services.Events;
using BrisaTec.Core;
using BrisaTec.Services.Helpers;

namespace BrisaTec.Services.Logging
{
    public class ActivityLogService : IActivityLogService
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
        /// The only store for activity log entries; every method reads or writes through it.
        /// </summary>
        private readonly IRepository<ActivityLog> _activityLogRepository;
        /// <summary>
        /// Called with EntityInserted, EntityUpdated or EntityDeleted only after the matching
        /// repository call has returned.
        /// </summary>
        private readonly IEventPublisher _eventPublisher;

        #endregion

        #region Ctor

        /// <summary>
        /// Keeps both dependencies exactly as given without checking them, so a null one fails only
        /// when a method first uses it.
        /// </summary>
        public ActivityLogService(IRepository<ActivityLog> activityLogRepository, IEventPublisher eventPublisher)
        {
            _activityLogRepository = activityLogRepository;
            _eventPublisher = eventPublisher;
        }

        #endregion

        #region Methods

        public IPagedList<ActivityLog> GetAllActivityLogs(string name, int pageIndex, int pageSize)
        {
            return null;
        }

        public void InsertActivityLog(ActivityLog activityLog)
        {
            if (activityLog == null)
                throw new ArgumentNullException("activityLog");

            _activityLogRepository.Insert(activityLog);

            // Published after Insert, so an exception from storage means no event is sent.
            _eventPublisher.EntityInserted(activityLog);
        }

        public void UpdateActivityLog(ActivityLog activityLog)
        {
            if (activityLog == null)
                throw new ArgumentNullException("activityLog");

            _activityLogRepository.Update(activityLog);

            _eventPublisher.EntityUpdated(activityLog);
        }

        public void DeleteActivityLog(ActivityLog activityLog)
        {
            if (activityLog == null)
                throw new ArgumentNullException("activityLog");
            _activityLogRepository.Delete(activityLog);

            _eventPublisher.EntityDeleted(activityLog);
        }

        /// <summary>
        /// Looks the entry up first because the repository deletes by entity rather than by id; no
        /// event follows this delete.
        /// </summary>
        public void DeleteById(Guid id)
        {
            var obj = _activityLogRepository.GetById(id);
            _activityLogRepository.Delete(obj);
        }

        public ActivityLog GetById(Guid id)
        {
            return _activityLogRepository.GetById(id);
        }

        #endregion
    }
}
