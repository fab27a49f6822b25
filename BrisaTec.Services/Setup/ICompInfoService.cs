using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// CompInfoService interface  单位资料
    /// </summary>
    public interface ICompInfoService
    {
        /// <summary>
        /// Gets all CompInfos
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>CompInfos</returns>
        IPagedList<CompInfo> GetAllCompInfos(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an CompInfo
        /// </summary>
        /// <param name="CompInfo">CompInfo</param>
        void InsertCompInfo(CompInfo compInfo);
    	
        /// <summary>
        /// Updates the CompInfo
        /// </summary>
        /// <param name="CompInfo">CompInfo</param>
        void UpdateCompInfo(CompInfo compInfo);

        /// <summary>
        /// Deletes an CompInfo
        /// </summary>
        /// <param name="CompInfo">CompInfo</param>
        void DeleteCompInfo(CompInfo compInfo);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an CompInfo
        /// </summary>
        /// <param name="CompInfoId">CompInfo identifier</param>
        /// <returns>CompInfo</returns>
        CompInfo GetById(Guid id);
    }
}
