using System;
using System.Collections.Generic;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// 客户等级接口
    /// </summary>
    public partial interface IMemLevelService
    {
        /// <summary>
        /// 会员等级查询
        /// </summary>
        /// <param name="name">level name</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns>level collection</returns>
        IPagedList<MemLevel> GetAllMemLevels(string name, int pageIndex, int pageSize);

        /// <summary>
        /// 取出某等级信息
        /// </summary>
        /// <returns>会员等级</returns>
        List<MemLevel> GetAllMemLevels();

        /// <summary>
        /// 插入会员等级
        /// </summary>
        /// <param name="memLevel"></param>
        void InsertMemLevel(MemLevel memLevel);

        /// <summary>
        /// 更新会员等级
        /// </summary>
        /// <param name="memLevel"></param>
        void UpdateMemLevel(MemLevel memLevel);

        /// <summary>
        /// 删除会员等级
        /// </summary>
        /// <param name="memLevel"></param>
        void DeleteMemLevel(MemLevel memLevel);
        /// <summary>
        /// 删除会员等级通过id
        /// </summary>
        /// <param name="id"></param>
        void DeleteById(Guid id);

        /// <summary>
        /// 根据id查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns>通过id查询一条记录</returns>
        MemLevel GetById(Guid id);
    }
}
