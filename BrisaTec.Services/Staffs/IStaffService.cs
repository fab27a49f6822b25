using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Staff;
namespace BrisaTec.Services.Staffs
{
    /// <summary>
    /// StaffService interface  员工管理
    /// </summary>
    public interface IStaffService
    {
        /// <summary>
        /// Gets all Staffs
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Staffs</returns>
        IPagedList<Staff> GetAllStaffs(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Staff
        /// </summary>
        /// <param name="Staff">Staff</param>
        void InsertStaff(Staff staff);
    	
        /// <summary>
        /// Updates the Staff
        /// </summary>
        /// <param name="Staff">Staff</param>
        void UpdateStaff(Staff staff);

        /// <summary>
        /// Deletes an Staff
        /// </summary>
        /// <param name="Staff">Staff</param>
        void DeleteStaff(Staff staff);
        void DeleteById(int id);
        /// <summary>
        /// Gets an Staff
        /// </summary>
        /// <param name="StaffId">Staff identifier</param>
        /// <returns>Staff</returns>
        Staff GetById(int id);
    }
}
