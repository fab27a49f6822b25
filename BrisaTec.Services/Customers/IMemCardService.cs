/*
 * Declares the member card contract that other classes depend on, as Weixin does through its
 * constructor. It covers lookups of one MemCard by Guid, card number, mobile, login pair or level.
 * It also covers paged listings that take a page index and size and return IPagedList, and
 * inserts, updates, deletes and a batch insert. Reporting calls return grouped figures as lists of
 * string arrays, or a DataTable for export by ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Domain.Customers;
using System.Data;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// 客户接口
    /// </summary>
    public partial interface IMemCardService
    {
        /// <summary>
        /// Gets all customers
        /// </summary>
        /// <param name="cardId">card Id</param>
        /// <param name="cardName">card name</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Customer collection</returns>
        IPagedList<MemCard> GetAllCustomers(string cardId, string cardName,
            int pageIndex, int pageSize);

        /// <summary>
        /// 带查询条件的会员卡列表
        /// </summary>
        /// <param name="memCard"></param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Customer collection</returns>
        IPagedList<MemCard> GetMemCardCustomers(MemCard memCard, int pageIndex, int pageSize);
        /// <summary>
        /// 获取会员管理数据
        /// </summary>
        /// <param name="CardId">卡号</param>
        /// <param name="PassWord">密码</param>
        /// <returns>Customer</returns>
        MemCard GetByMemLogin(string CardId, string PassWord);
        /// <summary>
        /// Gets all customers with phones
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Customer collection</returns>
        IPagedList<MemCard> GetMobileCustomers(int pageIndex, int pageSize);

        /// <summary>
        /// Gets all online customers
        /// </summary>
        /// <param name="lastActivityFromUtc">Customer last activity date (from)</param>
        /// <param name="customerRoleIds">A list of customer role identifiers to filter by (at least one match); pass null or empty list in order to load all customers; </param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Customer collection</returns>
        IPagedList<MemCard> GetOnlineCustomers(DateTime lastActivityFromUtc,
            int[] customerRoleIds, int pageIndex, int pageSize);

        /// <summary>
        /// 查询会员操作记录
        /// </summary>
        /// <param name="name">rank name</param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns>rank collection</returns>
        IPagedList<MemCard> GetAllMemCardLogs(string name, int pageIndex, int pageSize);

        /// <summary>
        /// 查询会员操作记录
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="LastBuy">最后购物时间</param>
        /// <returns>rank collection</returns>
        IPagedList<MemCard> GetAllLastBuy(int pageIndex, int pageSize, DateTime? LastBuy);

        /// <summary>
        /// Gets all customers by specified customer role identifier
        /// </summary>
        /// <param name="customerRoleId">Customer role identifier</param>
        /// <param name="showHidden">A value indicating whether to load hidden records</param>
        /// <returns>Customer collection</returns>
        IList<MemCard> GetCustomersByCustomerRoleId(int customerRoleId,
            bool showHidden = false);

        /// <summary>
        /// Delete a customer
        /// </summary>
        /// <param name="customer">Customer</param>
        void DeleteCustomer(MemCard customer);

        /// <summary>
        /// Loads a customer by identifier
        /// </summary>
        /// <param name="customerId">Customer identifier</param>
        /// <returns>Customer</returns>
        MemCard GetCustomerById(Guid customerId);

        /// <summary>
        /// Gets customers by identifiers
        /// </summary>
        /// <param name="customerIds">Customer identifiers</param>
        /// <returns>Customers</returns>
        IList<MemCard> GetCustomersByIds(Guid[] customerIds);

        /// <summary>
        /// Gets all PassDate
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns></returns>
        List<MemCard> GetAllPassDate(DateTime date);

        /// <summary>
        /// Gets a customer by GUID
        /// </summary>
        /// <param name="customerGuid">Customer GUID</param>
        /// <returns>Customer</returns>
        MemCard GetCustomerByGuid(Guid customerGuid);

        /// <summary>
        /// Get customer by email
        /// </summary>
        /// <param name="email">Email</param>
        /// <returns>Customer</returns>
        MemCard GetCustomerByEmail(string email);

        /// <summary>
        /// Get customer by system role
        /// </summary>
        /// <param name="systemName">System name</param>
        /// <returns>Customer</returns>
        MemCard GetCustomerBySystemName(string systemName);

        /// <summary>
        /// Get customer by username
        /// </summary>
        /// <param name="username">Username</param>
        /// <returns>Customer</returns>
        MemCard GetCustomerByUsername(string username);

        /// <summary>
        /// Gets customers by language identifier
        /// </summary>
        /// <param name="languageId">Language identifier</param>
        /// <returns>Customers</returns>
        IList<MemCard> GetCustomersByLanguageId(int languageId);
        /// <summary>
        /// Has the same shape as GetCustomersByLanguageId but is keyed by an integer currency id.
        /// It returns an IList, so a caller receives every match at once with no paging.
        /// </summary>
        IList<MemCard> GetCustomersByCurrencyId(int currencyId);
        /// <summary>
        /// Insert a guest customer
        /// </summary>
        /// <returns>Customer</returns>
        MemCard InsertGuestCustomer();

        /// <summary>
        /// Insert a customer
        /// </summary>
        /// <param name="customer">Customer</param>
        void InsertCustomer(MemCard customer);

        /// <summary>
        /// Updates the customer
        /// </summary>
        /// <param name="customer">Customer</param>
        void UpdateCustomer(MemCard customer);

        /// <summary>
        /// Reset data required for checkout
        /// </summary>
        /// <param name="customer">Customer</param>
        /// <param name="clearCouponCodes">A value indicating whether to clear coupon code</param>
        /// <param name="clearCheckoutAttributes">A value indicating whether to clear selected checkout attributes</param>
        /// <param name="clearRewardPoints">A value indicating whether to clear "Use reward points" flag</param>
        /// <param name="clearShippingMethod">A value indicating whether to clear selected shipping method</param>
        /// <param name="clearPaymentMethod">A value indicating whether to clear selected payment method</param>
        void ResetCheckoutData(MemCard customer,
            bool clearCouponCodes = false, bool clearCheckoutAttributes = false,
            bool clearRewardPoints = true, bool clearShippingMethod = true,
            bool clearPaymentMethod = true);

        /// <summary>
        /// Delete guest customer records
        /// </summary>
        /// <param name="registrationFrom">Customer registration from; null to load all customers</param>
        /// <param name="registrationTo">Customer registration to; null to load all customers</param>
        /// <param name="onlyWithoutShoppingCart">A value indicating whether to delete customers only without shopping cart</param>
        /// <returns>Number of deleted customers</returns>
        int DeleteGuestCustomers(DateTime? registrationFrom,
            DateTime? registrationTo, bool onlyWithoutShoppingCart);
        /// <summary>
        /// 插入会员
        /// </summary>
        /// <param name="memCard"></param>
        void InsertMemCard(MemCard memCard);

        /// <summary>
        /// Takes a Guid parameter named id and returns one MemCard. GetCustomerById and
        /// GetCustomerByGuid have the same signature, and the contract does not tell the three
        /// apart.
        /// </summary>
        MemCard GetById(Guid id);

        /// <summary>
        /// 卡面-微信销售
        /// </summary>
        /// <param name="weChatId">会员编号</param>
        /// <returns></returns>
        MemCard GetModelByMemWeChat(string weChatId);

        /// <summary>
        /// 根据卡号查询记录
        /// </summary>
        /// <param name="cid">卡号</param>
        /// <returns></returns>
        MemCard GetByCardId(string cid);

        /// <summary>
        /// Looks up by a mobile string and returns a single MemCard rather than a list, so a caller
        /// gets at most one card per number from this call.
        /// </summary>
        MemCard GetByMobile(string Mobile);

        /// <summary>
        /// 修改会员卡
        /// </summary>
        /// <param name="memCard"></param>
        void UpdateMemCard(MemCard memCard);

        /// <summary>
        /// Gets a customer by Levelid
        /// </summary>
        /// <param name="Levelid">Customer Levelid</param>
        /// <returns>Customer</returns>
        MemCard GetByLevelid(Guid Levelid);

        /// <summary>
        /// Answers yes or no for a card number string. The signature does not say which answer
        /// means the number is free, so callers must agree with the implementing class on that.
        /// </summary>
        bool CheckUnique(string cardid);

        /// <summary>
        /// Both date bounds are nullable, so a caller can leave either end open. Each row comes
        /// back as a string array rather than a typed record, so callers read its fields by
        /// position.
        /// </summary>
        List<string[]> GetCountByGroup(DateTime? start, DateTime? end);

        /// <summary>
        /// 总计
        /// </summary>
        /// <returns></returns>
        List<string[]> GetSumByGroup();

        /// <summary>
        /// 推荐会员排行榜
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        MemCard RefererCardId(string cid);

        /// <summary>
        /// 推荐会员统计导出
        /// </summary>
        /// <returns></returns>
        List<string[]> GetAllHuyuanTX();

        /// <summary>
        /// 推荐会员统计导出
        /// </summary>
        /// <param name="cid">推荐人卡号</param>
        /// <returns></returns>
        Treez RefererCard(string cid);

        /// <summary>
        /// 根据ID导出
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        DataTable GetAllByIds(Guid[] ids);

        /// <summary>
        /// Takes a whole List&lt;MemCard&gt; in one call, in contrast to InsertCustomer and
        /// InsertMemCard, which each take one MemCard.
        /// </summary>
        void BatchInsert(List<MemCard> entities);
        /// <summary>
        /// 综合统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        List<MemCard> ComprehensiveLog(DateTime? start, DateTime? end);
        /// <summary>
        /// Takes no arguments, so it offers no filter or paging. Its List&lt;string&gt; result is
        /// returned whole, unlike the IPagedList listings above.
        /// </summary>
        List<string> GetAllCardIds();
    }
}
