using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// WeixinNoticeService interface  微信通知
    /// </summary>
    public interface IWeixinNoticeService
    {
        /// <summary>
        /// Gets all WeixinNotices
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>WeixinNotices</returns>
        IPagedList<WeixinNotice> GetAllWeixinNotices(int page, int rows, int Type);
    	
        /// <summary>
        /// Inserts an WeixinNotice
        /// </summary>
        /// <param name="WeixinNotice">WeixinNotice</param>
        void InsertWeixinNotice(WeixinNotice weixinNotice);
    	
        /// <summary>
        /// Updates the WeixinNotice
        /// </summary>
        /// <param name="WeixinNotice">WeixinNotice</param>
        void UpdateWeixinNotice(WeixinNotice weixinNotice);

        /// <summary>
        /// Deletes an WeixinNotice
        /// </summary>
        /// <param name="WeixinNotice">WeixinNotice</param>
        void DeleteWeixinNotice(WeixinNotice weixinNotice);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an WeixinNotice
        /// </summary>
        /// <param name="WeixinNoticeId">WeixinNotice identifier</param>
        /// <returns>WeixinNotice</returns>
        WeixinNotice GetById(Guid id);
    }
}
