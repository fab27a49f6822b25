using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Staff;
using BrisaTec.Data;
using BrisaTec.Services.Events;
using System;
using System.Linq;

namespace BrisaTec.Services.Staffs
{
	/// <summary>
	/// StaffLog service
	/// </summary>
	public class StaffLogService : IStaffLogService
	{
		#region Constants

		/// <summary>
		/// Key for caching
		/// </summary>
		private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
		/// <summary>
		/// Key for caching
		/// </summary>
		private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
		/// <summary>
		/// Key for caching
		/// </summary>
		private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
		/// <summary>
		/// Key pattern to clear cache
		/// </summary>
		private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
		#endregion

		#region Fields

		private readonly IRepository<StaffLog> _staffLogRepository;
		private readonly IEventPublisher _eventPublisher;
		#endregion
		#region Ctor

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="staffLogRepository">StaffLog repository</param>
		/// <param name="eventPublisher">Event publisher</param>
		public StaffLogService(IRepository<StaffLog> staffLogRepository, IEventPublisher eventPublisher)
		{
			this._staffLogRepository = staffLogRepository;
			this._eventPublisher = eventPublisher;
		}

		#endregion
		/// <summary>
		/// Gets all StaffLogs
		/// </summary>
		/// <returns>StaffLogs</returns>
		public IPagedList<StaffLog> GetAllStaffLogs(string name, int pageIndex, int pageSize)
		{
			var query = _staffLogRepository.Table;
			if (!string.IsNullOrWhiteSpace(name))
				query = query.Where(c => c.StaffName.Contains(name));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<StaffLog>(query, pageIndex, pageSize);
		}

		/// <summary>
		/// Inserts a StaffLog
		/// </summary>
		/// <param name="staffLog">StaffLog</param>
		public void InsertStaffLog(StaffLog staffLog)
		{
			if (staffLog == null)
				throw new ArgumentNullException("staffLog");

			_staffLogRepository.Insert(staffLog);

			//event notification
			_eventPublisher.EntityInserted(staffLog);
		}

		/// <summary>
		/// Updates the StaffLog
		/// </summary>
		/// <param name="staffLog">StaffLog</param>
		public void UpdateStaffLog(StaffLog staffLog)
		{
			if (staffLog == null)
				throw new ArgumentNullException("staffLog");

			_staffLogRepository.Update(staffLog);

			//event notification
			_eventPublisher.EntityUpdated(staffLog);
		}

		/// <summary>
		/// Delete a StaffLog
		/// </summary>
		/// <param name="staffLog">StaffLog</param>
		public void DeleteStaffLog(StaffLog staffLog)
		{
			if (staffLog == null)
				throw new ArgumentNullException("staffLog");

			_staffLogRepository.Delete(staffLog);

			//event notification
			_eventPublisher.EntityDeleted(staffLog);
		}
		/// <summary>
		/// delete StaffLog for id
		/// </summary>
		/// <param name="id">id</param>
		public void DeleteById(Guid id)
		{
			this._staffLogRepository.Delete(this._staffLogRepository.GetById(id));
		}
		/// <summary>
		/// Gets a StaffLog by identifier
		/// </summary>
		/// <param name="id">StaffLog identifier</param>
		/// <returns>StaffLog</returns>
		public StaffLog GetById(Guid id)
		{
			return this._staffLogRepository.GetById(id);
		}
	}
}
