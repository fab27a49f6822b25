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
	/// StaffClass service
	/// </summary>
	public class StaffClassService : IStaffClassService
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

		private readonly IRepository<StaffClass> _staffClassRepository;
		private readonly IEventPublisher _eventPublisher;
		#endregion
		#region Ctor

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="staffClassRepository">StaffClass repository</param>
		/// <param name="eventPublisher">Event publisher</param>
		public StaffClassService(IRepository<StaffClass> staffClassRepository, IEventPublisher eventPublisher)
		{
			this._staffClassRepository = staffClassRepository;
			this._eventPublisher = eventPublisher;
		}

		#endregion
		/// <summary>
		/// Gets all StaffClasss
		/// </summary>
		/// <returns>StaffClasss</returns>
		public IPagedList<StaffClass> GetAllStaffClass(string name, int pageIndex, int pageSize)
		{
			var query = _staffClassRepository.Table;
			if (!string.IsNullOrWhiteSpace(name))
				query = query.Where(c => c.ClassName.Contains(name));
			query = query.OrderByDescending(c => c.Id);
			return new PagedList<StaffClass>(query, pageIndex, pageSize);
		}

		/// <summary>
		/// Inserts a StaffClass
		/// </summary>
		/// <param name="staffClass">StaffClass</param>
		public void InsertStaffClass(StaffClass staffClass)
		{
			if (staffClass == null)
				throw new ArgumentNullException("staffClass");

			_staffClassRepository.Insert(staffClass);

			//event notification
			_eventPublisher.EntityInserted(staffClass);
		}

		/// <summary>
		/// Updates the StaffClass
		/// </summary>
		/// <param name="staffClass">StaffClass</param>
		public void UpdateStaffClass(StaffClass staffClass)
		{
			if (staffClass == null)
				throw new ArgumentNullException("staffClass");

			_staffClassRepository.Update(staffClass);

			//event notification
			_eventPublisher.EntityUpdated(staffClass);
		}

		/// <summary>
		/// Delete a StaffClass
		/// </summary>
		/// <param name="staffClass">StaffClass</param>
		public void DeleteStaffClass(StaffClass staffClass)
		{
			if (staffClass == null)
				throw new ArgumentNullException("staffClass");

			_staffClassRepository.Delete(staffClass);

			//event notification
			_eventPublisher.EntityDeleted(staffClass);
		}
		/// <summary>
		/// delete StaffClass for id
		/// </summary>
		/// <param name="id">id</param>
		public void DeleteById(Guid id)
		{
			this._staffClassRepository.Delete(this._staffClassRepository.GetById(id));
		}
		/// <summary>
		/// Gets a StaffClass by identifier
		/// </summary>
		/// <param name="id">StaffClass identifier</param>
		/// <returns>StaffClass</returns>
		public StaffClass GetById(Guid id)
		{
			return this._staffClassRepository.GetById(id);
		}
	}
}
