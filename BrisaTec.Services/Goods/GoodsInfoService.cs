/*
 * Serves goods records by building filters on the repository's queryable Table and wrapping each
 * list query, newest CreateTime first, in a PagedList with the caller's page index and size.
 * Lookups return the first match or fetch by Guid. Insert, update and delete go to the repository
 * first and then through the event publisher, so a repository call that throws publishes no event.
 * BatchInsert and DeleteById use the repository alone and publish nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrisaTec.Core;
using BrisaTec.Core.Configuration;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;//商品
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;

namespace BrisaTec.Services.Goods
{
    ///<summary>
    /// 商品信息服务
    ///</summary>
    public class GoodsInfoService : IGoodsInfoService
    {
        #region 常量

        /// <summary>
        /// 客户端所有缓存键
        /// </summary>
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        /// <summary>
        ///客户端按Id获取Key  
        /// </summary>
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        /// <summary>
        /// 客户端按系统名称的Key
        /// </summary>
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        /// <summary>
        /// 客户端Key
        /// </summary>
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goodsInfoRepository">商品仓库</param>
        /// <param name="eventPublisher">事件发布类型</param>

        private readonly IRepository<Core.Domain.Goods.GoodsInfo> _goodsInfoRepository;
        private readonly IEventPublisher _eventPublisher;

        /// <summary>
        /// Both dependencies are stored for every later call. The repository supplies queries and
        /// writes, and the publisher announces single-entity changes.
        /// </summary>
        public GoodsInfoService(IRepository<Core.Domain.Goods.GoodsInfo> goodsInfoRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsInfoRepository = goodsInfoRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion

        #region 接口实现
        //所有商品
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetAllGoodsInfos(string name, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            // A null, empty or whitespace name leaves all goods in the query. Any other name keeps
            // rows whose GoodsName contains it as a substring.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.GoodsName.Contains(name));
            }
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }

        //通过规格
        public IPagedList<Core.Domain.Goods.GoodsInfo> PackageByGoods(int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            // Only goods of type 1 or 2 are kept. Every other GoodsType value is dropped whatever
            // else it holds.
            query = query.Where(c => c.GoodsType == 1 || c.GoodsType == 2);
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }

        //天下
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetAllGoodsInfosTX(string name, int pageIndex, int pageSize, int GoodsType)
        {
            var query = _goodsInfoRepository.Table;
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.GoodsName.Contains(name));
            }
            // Any negative GoodsType turns off the type filter. For example, -1 returns every
            // type, while 0 returns only type 0 rows.
            if (GoodsType > -1)
            {
                query = query.Where(c => c.GoodsType == GoodsType);
            }
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize, GoodsType);
        }
        //根据商品条件查询
        public IPagedList<Core.Domain.Goods.GoodsInfo> CustomerByGoods(Core.Domain.Goods.GoodsInfo goods, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            // Each field of the probe narrows the query only when set. Blank strings and
            // Guid.Empty add no filter. The probe's GoodsId is compared with each row's NameCode,
            // and the names must match exactly, not as substrings.
            if (!string.IsNullOrWhiteSpace(goods.GoodsId))
            {
                query = query.Where(c => (c.NameCode.Equals(goods.GoodsId)));
            }
            if (!string.IsNullOrWhiteSpace(goods.GoodsName))
            {
                query = query.Where(c => (c.GoodsName.Equals(goods.GoodsName)));
            }
            if (goods.GoodsClass != Guid.Empty)
            {
                query = query.Where(c => (c.GoodsClass == goods.GoodsClass));
            }
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }

        //通过系统Code得到信息
        public Core.Domain.Goods.GoodsInfo GetGoodsCode(string Code)
        {
            // Returns null when no row's NameCode matches. The comparison is requested as
            // case-insensitive.
            return _goodsInfoRepository.Table.FirstOrDefault(c => (c.NameCode.Equals(Code,  StringComparison.OrdinalIgnoreCase)));
        }

        //添加商品
        public void InsertGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo)
        {
            // The null check throws before the repository or the publisher is touched, so nothing
            // is written or announced.
            if (goodsInfo == null)
                throw new ArgumentNullException("goodsInfo");

            // The entity is written before EntityInserted runs, so subscribers see it after the
            // insert call has returned.
            _goodsInfoRepository.Insert(goodsInfo);

            //事件通知
            _eventPublisher.EntityInserted(goodsInfo);
        }
        //更改商品
        public void UpdateGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo)
        {
            if (goodsInfo == null)
                throw new ArgumentNullException("goodsInfo");

            _goodsInfoRepository.Update(goodsInfo);

            //事件通知
            _eventPublisher.EntityUpdated(goodsInfo);
        }
        //删除商品
        public void DeleteGoodsInfo(Core.Domain.Goods.GoodsInfo goodsInfo)
        {
            if (goodsInfo == null)
                throw new ArgumentNullException("goodsInfo");

            _goodsInfoRepository.Delete(goodsInfo);

            //事件通知
            _eventPublisher.EntityDeleted(goodsInfo);
        }
        //根据是否礼品查询
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetByGift(int isGift, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            // The caller's flag is compared directly. In the queries below, 1 is used for gifts
            // and 0 for non-gifts.
            query = query.Where(c => (c.IsGift == isGift));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }
        //根据是否礼品和ID查询
        public Core.Domain.Goods.GoodsInfo GetByGiftId(string id)
        {
            // Only gift rows (IsGift == 1) qualify. The id matches either the GoodsName, ignoring
            // case, or the GoodsId exactly. Null comes back when nothing matches.
            return _goodsInfoRepository.Table.FirstOrDefault(c => ((c.IsGift == 1) && (c.GoodsName.Equals(id, StringComparison.OrdinalIgnoreCase) || c.GoodsId.Equals(id))));
        }
        //根据是否礼品和商品类型查询
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetByGoodsTypeGift(int goodsType, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            query = query.Where(c => (c.GoodsType == goodsType));
            query = query.OrderByDescending(c => c.CreateTime);
            // The gift filter is added after ordering, so the result holds only gift rows of the
            // given type, still sorted newest first.
            query = query.Where(c => (c.IsGift == 1));
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }

        //通过是否礼品 查询盘点的物品
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetByGoodsType(int goodsType, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            query = query.Where(c => (c.GoodsType == goodsType));
            // This mirrors GetByGoodsTypeGift but keeps only non-gift rows (IsGift == 0).
            query = query.Where(c => (c.IsGift == 0));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }
        //根据商品名称
        public IPagedList<Core.Domain.Goods.GoodsInfo> GetByName(string values, int pageIndex, int pageSize)
        {
            var query = _goodsInfoRepository.Table;
            if (!string.IsNullOrWhiteSpace(values))
            {
                // A blank value skips this filter, so every non-gift row is returned. Otherwise a
                // row matches when its GoodsName or its NameCode equals the value exactly.
                query = query.Where(c => (c.GoodsName.Equals(values) || c.NameCode.Equals(values)));
            }
            query = query.Where(c => (c.IsGift == 0));
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }


        public void DeleteById(Guid id)
        {
            // Looks the entity up by id and passes the result straight to the repository's Delete.
            // No event is published here.
            this._goodsInfoRepository.Delete(_goodsInfoRepository.GetById(id));
        }

        public Core.Domain.Goods.GoodsInfo GetById(Guid id)
        {
            return _goodsInfoRepository.GetById(id);
        }

        public IPagedList<Core.Domain.Goods.GoodsInfo> GetTJGoodsInfo(int pageIndex, int pageSize, string giftname, string cardid, DateTime? start, DateTime? end)
        {
            var query = _goodsInfoRepository.Table;

            //礼品名称
            if (!string.IsNullOrWhiteSpace(giftname))
            {
                query = query.Where(c => c.GoodsName.Equals(giftname));
            }
            //起始时间
            if (start != null)
            {
                query = query.Where(c => c.CreateTime >= start);
            }
            //到时间
            if (end != null)
            {
                // The end bound is moved forward one day before the comparison. When end holds a
                // date at midnight, rows created at any time during that day still pass the <=
                // check. The lambda captures the updated variable.
                end = end.Value.AddDays(1);
                query = query.Where(c => c.CreateTime <= end);
            }
            //福利卡
            if (!string.IsNullOrWhiteSpace(cardid))
            {
                // The card id filter compares against GoodsId exactly.
                query = query.Where(c => c.GoodsId.Equals(cardid));
            }
            query = query.OrderByDescending(c => c.CreateTime);
            return new PagedList<Core.Domain.Goods.GoodsInfo>(query, pageIndex, pageSize);
        }

        public void BatchInsert(List<Core.Domain.Goods.GoodsInfo> entities)
        {
            // Items are inserted one at a time in list order through the repository only, with no
            // null check and no events.
            foreach (var item in entities)
            {
                _goodsInfoRepository.Insert(item);
            }
        }

        public List<string> GetAllGoodsIds()
        {
            // Only the GoodsId column is projected, and ToArray runs the query once.
            var query = from p in _goodsInfoRepository.Table select p.GoodsId; 
            string[] all = query.ToArray();

            // The array is copied through its non-generic enumerator with a cast on each element.
            // Order, duplicates and null ids are kept as returned.
            IEnumerator enumerator = all.GetEnumerator();
            
            List<string> goodsIds = new List<string>();
            while (enumerator.MoveNext())
            {
                goodsIds.Add((string)enumerator.Current);
            }
            return goodsIds;
        }
        #endregion
    }
}
