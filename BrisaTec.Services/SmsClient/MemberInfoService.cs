using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Data;
using BraneTia.Entity.SmsClient;
using BrisaTec.Services.Events;
using System;

namespace BrisaTec.Services.SmsClient
{
	/// <summary>
	/// MemberInfo service
	/// </summary>
	public class MemberInfoService : IMemberInfoService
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

		private readonly IRepository<MemberInfo> _memberInfoRepository;
		private readonly IEventPublisher _eventPublisher;
		#endregion
		#region Ctor

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="memberInfoRepository">MemberInfo repository</param>
		/// <param name="eventPublisher">Event publisher</param>
		public MemberInfoService(IRepository<MemberInfo> memberInfoRepository,IEventPublisher eventPublisher)
		{
			this._memberInfoRepository = memberInfoRepository;
			this._eventPublisher = eventPublisher;
		}

		#endregion
		/// <summary>
		/// Gets all MemberInfos
		/// </summary>
		/// <returns>MemberInfos</returns>
		public IPagedList<MemberInfo> GetAllMemberInfos(string name, int pageIndex, int pageSize)
		{
			return null;
		}

		/// <summary>
		/// Inserts a MemberInfo
		/// </summary>
		/// <param name="memberInfo">MemberInfo</param>
		public void InsertMemberInfo(MemberInfo memberInfo)
		{
			if (memberInfo == null)
				throw new ArgumentNullException("memberInfo");

			_memberInfoRepository.Insert(memberInfo);

			//event notification
			_eventPublisher.EntityInserted(memberInfo);
		}

		/// <summary>
		/// Updates the MemberInfo
		/// </summary>
		/// <param name="memberInfo">MemberInfo</param>
		public void UpdateMemberInfo(MemberInfo memberInfo)
		{
			if (memberInfo == null)
				throw new ArgumentNullException("memberInfo");

			_memberInfoRepository.Update(memberInfo);

			//event notification
			_eventPublisher.EntityUpdated(memberInfo);
		}

		/// <summary>
		/// Delete a MemberInfo
		/// </summary>
		/// <param name="memberInfo">MemberInfo</param>
		public void DeleteMemberInfo(MemberInfo memberInfo)
		{
			if (memberInfo == null)
				throw new ArgumentNullException("memberInfo");

			_memberInfoRepository.Delete(memberInfo);

			//event notification
			_eventPublisher.EntityDeleted(memberInfo);
		}
		/// <summary>
		/// delete MemberInfo for id
		/// </summary>
		/// <param name="id">id</param>
		public void DeleteById(Guid id)
		{
			this._memberInfoRepository.Delete(this._memberInfoRepository.GetById(id));
		}
		/// <summary>
		/// Gets a MemberInfo by identifier
		/// </summary>
		/// <param name="id">MemberInfo identifier</param>
		/// <returns>MemberInfo</returns>
		public MemberInfo GetById(Guid id)
		{
			return this._memberInfoRepository.GetById(id);
		}
	}
}
