/*
 * Manages GoodsAttr records linked to goods through a repository, with single-record writes that
 * also raise entity events. A paged listing can be narrowed to one goods id. BatchUpdate replaces
 * the attribute set of every goods id found in the given list by deleting that goods' stored rows
 * and then inserting the new ones. DeleteById and BatchUpdate work on the repository alone and
 * publish no events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BrisaTec.Core;
using BrisaTec.Services.Events;
using System.Data;
using System.Web.Security;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Goods;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// 货品属性
    /// </summary>
    public class GoodsAttributeService : IGoodsAttributeService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion

        #region Fields
        private readonly IRepository<GoodsAttr> _goodsAttributeRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion
        #region Ctor

        public GoodsAttributeService(IRepository<GoodsAttr> goodsAttributeRepository,
            IEventPublisher eventPublisher)
        {
            this._goodsAttributeRepository = goodsAttributeRepository;
            this._eventPublisher = eventPublisher;
        }

        #endregion

        public IPagedList<GoodsAttr> GetAllGoodsAttribute(int pageIndex, int pageSize, int goodsId)
        {
            var query = _goodsAttributeRepository.Table;

            // A zero or negative goodsId returns attributes of all goods.
            if (goodsId > 0)
            {
                query = query.Where(c => c.GoodsId == goodsId);
            }
            // Ordering by Id descending gives the pages a fixed order before PagedList slices
            // them.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<GoodsAttr>(query, pageIndex, pageSize);
           
        }

        public void InsertGoodsAttribute(GoodsAttr goodsAttribute)
        {
            if (goodsAttribute == null)
            {
                throw new ArgumentNullException("goodsAttribute");
            }

            // The row is persisted first and subscribers are told second, so a failed insert
            // raises no event.
            _goodsAttributeRepository.Insert(goodsAttribute);

            //event notification
            _eventPublisher.EntityInserted(goodsAttribute);
        }


        

        public void UpdateGoodsAttribute(GoodsAttr goodsAttribute)
        {
            if (goodsAttribute == null)
            {
                throw new ArgumentNullException("goodsAttribute");
            }

            _goodsAttributeRepository.Update(goodsAttribute);

            //event notification
            _eventPublisher.EntityUpdated(goodsAttribute);
        }

        public void DeleteGoodsAttribute(GoodsAttr goodsAttribute)
        {
            if (goodsAttribute == null)
            {
                throw new ArgumentNullException("goodsAttribute");
            }
            _goodsAttributeRepository.Delete(goodsAttribute);

            //event notification
            _eventPublisher.EntityDeleted(goodsAttribute);
        }
        /// <summary>
        /// 根据ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            _goodsAttributeRepository.Delete(_goodsAttributeRepository.GetById(id));
        }
        /// <summary>
        /// 根据ID获取商品属性
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GoodsAttr GetById(Guid id)
        {
            return _goodsAttributeRepository.GetById(id);
        }


        public  void BatchUpdate(List<GoodsAttr> list)
        {
            // Collects every goods id present in the incoming list, duplicates included; a null
            // list throws here, before anything is deleted.
            var goodsIds = list.Select(p => p.GoodsId).ToList();
            // ToList loads the matches before deleting, so the loop does not delete while the
            // query is still being read. Only goods ids in the list are touched: for a list with
            // attributes of goods 3 and 5, every stored row for 3 and 5 is removed and rows of
            // goods 7 remain.
            foreach (var item in _goodsAttributeRepository.Table.Where(c => goodsIds.Contains(c.GoodsId)).ToList())
            {
                _goodsAttributeRepository.Delete(item);
            }
            // Inserts start after all deletes, so the list becomes the full attribute set of its
            // goods; an empty list deletes and inserts nothing.
            foreach (var i in list)
            {
                _goodsAttributeRepository.Insert(i);
            }

        }
    }
}
