using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Staff;

namespace BrisaTec.Services.Staffs
{
    /// <summary>
    /// StaffLogService interface
    /// </summary>
    internal interface IStaffLogService
    {
        /// <summary>
        /// Gets all StaffLogs
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>StaffLogs</returns>
        IPagedList<StaffLog> GetAllStaffLogs(string name, int pageIndex, int pageSize);

        /// <summary>
        /// Inserts an StaffLog
        /// </summary>
        /// <param name="staffLog">StaffLog</param>
        void InsertStaffLog(StaffLog staffLog);

        /// <summary>
        /// Updates the StaffLog
        /// </summary>
        /// <param name="staffLog">StaffLog</param>
        void UpdateStaffLog(StaffLog staffLog);

        /// <summary>
        /// Deletes an StaffLog
        /// </summary>
        /// <param name="staffLog">StaffLog</param>
        void DeleteStaffLog(StaffLog staffLog);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an StaffLog
        /// </summary>
        /// <param name="id">StaffLog identifier</param>
        /// <returns>StaffLog</returns>
        StaffLog GetById(Guid id);
    }
}
