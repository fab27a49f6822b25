using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;
namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// MasterRoleService interface  账户角色
    /// </summary>
    public interface IMasterRoleService
    {
        /// <summary>
        /// Gets all MasterRoles
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>MasterRoles</returns>
        IPagedList<MasterRole> GetAllMasterRoles(string name = null, int pageIndex = 0, int pageSize = int.MaxValue);
    	
        /// <summary>
        /// Inserts an MasterRole
        /// </summary>
        /// <param name="MasterRole">MasterRole</param>
        void InsertMasterRole(MasterRole masterRole);
    	
        /// <summary>
        /// Updates the MasterRole
        /// </summary>
        /// <param name="MasterRole">MasterRole</param>
        void UpdateMasterRole(MasterRole masterRole);

        /// <summary>
        /// Deletes an MasterRole
        /// </summary>
        /// <param name="MasterRole">MasterRole</param>
        void DeleteMasterRole(MasterRole masterRole);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an MasterRole
        /// </summary>
        /// <param name="MasterRoleId">MasterRole identifier</param>
        /// <returns>MasterRole</returns>
        MasterRole GetById(Guid id);
    }
}
