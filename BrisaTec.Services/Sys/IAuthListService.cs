using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// AuthListService interface  操作权限
    /// </summary>
    public interface IAuthListService
    {
        /// <summary>
        /// Gets all AuthLists
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>AuthLists</returns>
        IPagedList<AuthList> GetAllAuthLists(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an AuthList
        /// </summary>
        /// <param name="AuthList">AuthList</param>
        void InsertAuthList(AuthList authList);
    	
        /// <summary>
        /// Updates the AuthList
        /// </summary>
        /// <param name="AuthList">AuthList</param>
        void UpdateAuthList(AuthList authList);

        /// <summary>
        /// Deletes an AuthList
        /// </summary>
        /// <param name="AuthList">AuthList</param>
        void DeleteAuthList(AuthList authList);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an AuthList
        /// </summary>
        /// <param name="AuthListId">AuthList identifier</param>
        /// <returns>AuthList</returns>
        AuthList GetById(Guid id);
    }
}
