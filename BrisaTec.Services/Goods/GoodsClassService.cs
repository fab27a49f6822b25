/*
 * Maintains GoodsClass records through a repository. It offers a paged list searchable by
 * ClassName, single-record writes that publish entity events, lookup and delete by id, and
 * BatchUpdate, which replaces the whole stored set with a given list. Single-record insert, update
 * and delete check for null before touching the repository and notify the event publisher
 * afterwards. DeleteById and BatchUpdate work on the repository alone.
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
using BrisaTec.Services.Gift;

namespace BrisaTec.Services.Goods
{
    /// <summary>
    /// 商品分类
    /// </summary>
    public class GoodsClassService : IGoodsClassService
    {
        #region Constants

        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";

        #endregion
        #region Fields
        private readonly IRepository<GoodsClass> _goodsClassRepository;
        private readonly IEventPublisher _eventPublisher;

        #endregion
        #region Ctor

        public GoodsClassService(IRepository<GoodsClass> goodsClassRepository, IEventPublisher eventPublisher)
        {
            this._goodsClassRepository = goodsClassRepository;
            this._eventPublisher = eventPublisher;
        }
        #endregion

        public IPagedList<GoodsClass> GetAllGoodsClass(string name, int pageIndex, int pageSize)
        {
            var query = _goodsClassRepository.Table;

            // A null, empty or whitespace name lists every class; otherwise ClassName must contain
            // the text.
            if (!string.IsNullOrWhiteSpace(name))
            {
                query = query.Where(c => c.ClassName.Contains(name));
            }
            // Descending Id gives the pages a fixed order before PagedList slices them.
            query = query.OrderByDescending(c => c.Id);
            return new PagedList<GoodsClass>(query, pageIndex, pageSize);
           
        }

        public void InsertGoodsClass(GoodsClass goodsClass)
        {
            if (goodsClass == null)
            {
                throw new ArgumentNullException("goodsClass");
            }

            // Notification follows the insert, so a failed insert publishes nothing.
            _goodsClassRepository.Insert(goodsClass);

            //event notification
            _eventPublisher.EntityInserted(goodsClass);
        }


        

        public void UpdateGoodsClass(GoodsClass goodsClass)
        {
            if (goodsClass == null)
            {
                throw new ArgumentNullException("goodsClass");
            }

            _goodsClassRepository.Update(goodsClass);

            //event notification
            _eventPublisher.EntityUpdated(goodsClass);
        }

        public void DeleteGoodsClass(GoodsClass goodsClass)
        {
            if (goodsClass == null)
            {
                throw new ArgumentNullException("goodsClass");
            }
            _goodsClassRepository.Delete(goodsClass);

            //event notification
            _eventPublisher.EntityDeleted(goodsClass);
        }
        /// <summary>
        /// 根据ID删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteById(Guid id)
        {
            // Fetches and deletes through the repository alone; no null check or EntityDeleted
            // event is applied, unlike DeleteGoodsClass.
            _goodsClassRepository.Delete(_goodsClassRepository.GetById(id));
        }
        /// <summary>
        /// 根据ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GoodsClass GetById(Guid id)
        {
            return _goodsClassRepository.GetById(id);
        }

        public void BatchUpdate(List<GoodsClass> list)
        {
            // Removes every stored class regardless of what the list holds, so the method swaps
            // out the full set: with three classes stored and a list of two, two remain
            // afterwards. An empty list leaves no classes.
            foreach (var item in _goodsClassRepository.Table)
            {
                _goodsClassRepository.Delete(item);
            }
            // Items are inserted in list order after all deletes, and no events are published for
            // them.
            foreach (var i in list)
            {
                _goodsClassRepository.Insert(i);
            }

        }
    }
}
