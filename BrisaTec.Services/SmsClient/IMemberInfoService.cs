using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.SmsClient;
using BraneTia.Entity.SmsClient;

namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// MemberInfoService interface  微信用户
    /// </summary>
    public interface IMemberInfoService
    {
        /// <summary>
        /// Gets all MemberInfos
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>MemberInfos</returns>
        IPagedList<MemberInfo> GetAllMemberInfos(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an MemberInfo
        /// </summary>
        /// <param name="MemberInfo">MemberInfo</param>
        void InsertMemberInfo(MemberInfo memberInfo);
    	
        /// <summary>
        /// Updates the MemberInfo
        /// </summary>
        /// <param name="MemberInfo">MemberInfo</param>
        void UpdateMemberInfo(MemberInfo memberInfo);

        /// <summary>
        /// Deletes an MemberInfo
        /// </summary>
        /// <param name="MemberInfo">MemberInfo</param>
        void DeleteMemberInfo(MemberInfo memberInfo);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an MemberInfo
        /// </summary>
        /// <param name="MemberInfoId">MemberInfo identifier</param>
        /// <returns>MemberInfo</returns>
        MemberInfo GetById(Guid id);
    }
}
