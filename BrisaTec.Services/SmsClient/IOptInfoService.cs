using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.SmsClient;
using BraneTia.Entity.SmsClient;

namespace BrisaTec.Services.SmsClient
{
    /// <summary>
    /// OptInfoService interface  微信菜单
    /// </summary>
    internal interface IOptInfoService
    {
            /// <summary>
            /// Gets all OptInfos
            /// </summary>
            /// <param name="pageIndex">Page index</param>
            /// <param name="pageSize">Page size</param>
            /// <returns>OptInfos</returns>
            IPagedList<OptInfo> GetAllOptInfos(string name, int pageIndex, int pageSize);
    	
            /// <summary>
            /// Inserts an OptInfo
            /// </summary>
            /// <param name="OptInfo">OptInfo</param>
            void InsertOptInfo(OptInfo optInfo);
    	
            /// <summary>
            /// Updates the OptInfo
            /// </summary>
            /// <param name="OptInfo">OptInfo</param>
            void UpdateOptInfo(OptInfo optInfo);
    
            /// <summary>
            /// Deletes an OptInfo
            /// </summary>
            /// <param name="OptInfo">OptInfo</param>
            void DeleteOptInfo(OptInfo optInfo);
            void DeleteById(Guid id);
            /// <summary>
            /// Gets an OptInfo
            /// </summary>
            /// <param name="OptInfoId">OptInfo identifier</param>
            /// <returns>OptInfo</returns>
            OptInfo GetById(Guid id);
    }
}
