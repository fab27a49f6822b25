using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;
namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// WeixinMessageService interface  微信消息
    /// </summary>
    public interface IWeixinMessageService
    {
        /// <summary>
        /// Gets all WeixinMessages
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>WeixinMessages</returns>
        IPagedList<WeixinMessage> GetAllWeixinMessages(int page, int rows, string MicroLetterID);
    	
        /// <summary>
        /// Inserts an WeixinMessage
        /// </summary>
        /// <param name="WeixinMessage">WeixinMessage</param>
        void InsertWeixinMessage(WeixinMessage weixinMessage);
    	
        /// <summary>
        /// Updates the WeixinMessage
        /// </summary>
        /// <param name="WeixinMessage">WeixinMessage</param>
        void UpdateWeixinMessage(WeixinMessage weixinMessage);

        /// <summary>
        /// Deletes an WeixinMessage
        /// </summary>
        /// <param name="WeixinMessage">WeixinMessage</param>
        void DeleteWeixinMessage(WeixinMessage weixinMessage);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an WeixinMessage
        /// </summary>
        /// <param name="WeixinMessageId">WeixinMessage identifier</param>
        /// <returns>WeixinMessage</returns>
        WeixinMessage GetById(Guid id);
    }
}
