using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Sys;
using BrisaTec.Core.Domain.SmsClient;
using BrisaTec.Data;
using BrisaTec.Services.Events;
using System;
using System.Linq;

namespace BrisaTec.Services.SmsClient
{
	/// <summary>
	/// SysTemp service
	/// </summary>
	public class SysTempService : ISysTempService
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

		private readonly IRepository<SysTemp> _sysTempRepository;
        private readonly IRepository<Message> _messageRepository;
        private readonly IEventPublisher _eventPublisher;
		#endregion
		#region Ctor

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="sysTempRepository">SysTemp repository</param>
		/// <param name="messageRepository">Message repository</param>
		/// <param name="eventPublisher">Event publisher</param>
		public SysTempService(IRepository<SysTemp> sysTempRepository,
            IRepository<Message> messageRepository,
            IEventPublisher eventPublisher)
		{
			this._sysTempRepository = sysTempRepository;
            this._messageRepository = messageRepository;
            this._eventPublisher = eventPublisher;
		}

		#endregion
		/// <summary>
		/// Gets all SysTemps
		/// </summary>
		/// <returns>SysTemps</returns>
		public IPagedList<SysTemp> GetAllSysTemps(string name, int pageIndex, int pageSize)
		{
			var query = _sysTempRepository.Table;
			int code;
			if (!string.IsNullOrWhiteSpace(name))
				query = int.TryParse(name, out code) ? query.Where(c => c.TempCode == code) : query.Where(c => false);
			query = query.OrderByDescending(c => c.Id);
			return new PagedList<SysTemp>(query, pageIndex, pageSize);
		}
		/// <summary>
		/// Gets enabled SysTemps
		/// </summary>
		/// <returns>SysTemps</returns>
		public IPagedList<SysTemp> GetIsAbleSysTemps(int pageIndex, int pageSize)
		{
			var query = _sysTempRepository.Table;
			query = query.Where(c => c.IsAble==1);
            query = query.OrderByDescending(c => c.Id);
			return new PagedList<SysTemp>(query, pageIndex, pageSize);
		}
		/// <summary>
		/// Gets messages
		/// </summary>
		/// <returns>Messages</returns>
		public IPagedList<Message> GetMessage(int pageIndex, int pageSize,string user)
		{
            var query = _messageRepository.Table;
            if (!string.IsNullOrEmpty(user))
                query = query.Where(c => c.User == user);
			query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Message>(query, pageIndex, pageSize);
        }

		/// <summary>
		/// Inserts a SysTemp
		/// </summary>
		/// <param name="sysTemp">SysTemp</param>
		public void InsertSysTemp(SysTemp sysTemp)
		{
			if (sysTemp == null)
				throw new ArgumentNullException("sysTemp");

			_sysTempRepository.Insert(sysTemp);

			//event notification
			_eventPublisher.EntityInserted(sysTemp);
		}

		/// <summary>
		/// Updates the SysTemp
		/// </summary>
		/// <param name="sysTemp">SysTemp</param>
		public void UpdateSysTemp(SysTemp sysTemp)
		{
			if (sysTemp == null)
				throw new ArgumentNullException("sysTemp");

			_sysTempRepository.Update(sysTemp);

			//event notification
			_eventPublisher.EntityUpdated(sysTemp);
		}

		/// <summary>
		/// Delete a SysTemp
		/// </summary>
		/// <param name="sysTemp">SysTemp</param>
		public void DeleteSysTemp(SysTemp sysTemp)
		{
			if (sysTemp == null)
				throw new ArgumentNullException("sysTemp");

			_sysTempRepository.Delete(sysTemp);

			//event notification
			_eventPublisher.EntityDeleted(sysTemp);
		}
		/// <summary>
		/// delete SysTemp for id
		/// </summary>
		/// <param name="id">id</param>
		public void DeleteById(Guid id)
		{
			this._sysTempRepository.Delete(this._sysTempRepository.GetById(id));
		}
		/// <summary>
		/// Gets a SysTemp by identifier
		/// </summary>
		/// <param name="id">SysTemp identifier</param>
		/// <returns>SysTemp</returns>
		public SysTemp GetById(Guid id)
		{
			return this._sysTempRepository.GetById(id);
		}
	}
}
