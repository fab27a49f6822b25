using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Staff;

namespace BrisaTec.Services.Staffs
{
    /// <summary>
    /// StaffTempService interface  员工提醒
    /// </summary>
    public interface IStaffTempService
    {
        /// <summary>
        /// Gets all StaffTemps
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>StaffTemps</returns>
        IPagedList<StaffTemp> GetAllStaffTemps(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an StaffTemp
        /// </summary>
        /// <param name="StaffTemp">StaffTemp</param>
        void InsertStaffTemp(StaffTemp staffTemp);
    	
        /// <summary>
        /// Updates the StaffTemp
        /// </summary>
        /// <param name="StaffTemp">StaffTemp</param>
        void UpdateStaffTemp(StaffTemp staffTemp);

        /// <summary>
        /// Deletes an StaffTemp
        /// </summary>
        /// <param name="StaffTemp">StaffTemp</param>
        void DeleteStaffTemp(StaffTemp staffTemp);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an StaffTemp
        /// </summary>
        /// <param name="StaffTempId">StaffTemp identifier</param>
        /// <returns>StaffTemp</returns>
        StaffTemp GetById(Guid id);
    }
}
