using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Setup;

namespace BrisaTec.Services.Setup
{
    /// <summary>
    /// NoticeEntityService interface  系统通知
    /// </summary>
    public interface INoticeEntityService
    {
        /// <summary>
        /// Gets all NoticeEntitys
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>NoticeEntitys</returns>
        IPagedList<NoticeEntity> GetAllNoticeEntitys(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an NoticeEntity
        /// </summary>
        /// <param name="NoticeEntity">NoticeEntity</param>
        void InsertNoticeEntity(NoticeEntity noticeEntity);
    	
        /// <summary>
        /// Updates the NoticeEntity
        /// </summary>
        /// <param name="NoticeEntity">NoticeEntity</param>
        void UpdateNoticeEntity(NoticeEntity noticeEntity);

        /// <summary>
        /// Deletes an NoticeEntity
        /// </summary>
        /// <param name="NoticeEntity">NoticeEntity</param>
        void DeleteNoticeEntity(NoticeEntity noticeEntity);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an NoticeEntity
        /// </summary>
        /// <param name="NoticeEntityId">NoticeEntity identifier</param>
        /// <returns>NoticeEntity</returns>
        NoticeEntity GetById(Guid id);
    }
}
