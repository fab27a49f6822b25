using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Staff;

namespace BrisaTec.Services.Staffs
{
    /// <summary>
    /// StaffClassService interface  员工类别
    /// </summary>
    public interface IStaffClassService
    {
        /// <summary>
        /// Gets all StaffClasss
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>StaffClasss</returns>
        IPagedList<StaffClass> GetAllStaffClass(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an StaffClass
        /// </summary>
        /// <param name="StaffClass">StaffClass</param>
        void InsertStaffClass(StaffClass staffClass);
    	
        /// <summary>
        /// Updates the StaffClass
        /// </summary>
        /// <param name="StaffClass">StaffClass</param>
        void UpdateStaffClass(StaffClass staffClass);

        /// <summary>
        /// Deletes an StaffClass
        /// </summary>
        /// <param name="StaffClass">StaffClass</param>
        void DeleteStaffClass(StaffClass staffClass);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an StaffClass
        /// </summary>
        /// <param name="StaffClassId">StaffClass identifier</param>
        /// <returns>StaffClass</returns>
        StaffClass GetById(Guid id);
    }
}
