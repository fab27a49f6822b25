using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;
namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// RemindService interface  设置提醒
    /// </summary>
    public interface IRemindService
    {
        /// <summary>
        /// Gets all Reminds
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Reminds</returns>
        IPagedList<Remind> GetAllReminds(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Remind
        /// </summary>
        /// <param name="Remind">Remind</param>
        void InsertRemind(Remind remind);
        void InsertRemindChanpin(Remind remind);
        void InsertRemindXiaofei(Remind remind);
        void InsertRemindShijian(Remind remind);
    	
        /// <summary>
        /// Updates the Remind
        /// </summary>
        /// <param name="Remind">Remind</param>
        void UpdateRemind(Remind remind);

        /// <summary>
        /// Deletes an Remind
        /// </summary>
        /// <param name="Remind">Remind</param>
        void DeleteRemind(Remind remind);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Remind
        /// </summary>
        /// <param name="RemindId">Remind identifier</param>
        /// <returns>Remind</returns>
        Remind GetById(Guid id);


        IPagedList<Remind> RemindTypeID(int pageIndex, int pageSize, int remindType);
    }
}
