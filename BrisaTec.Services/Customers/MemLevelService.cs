/*
 * Provides data access for MemLevel entities through an injected repository: a filtered paged
 * listing, an unpaged listing, and insert, update, delete and lookup by id. InsertMemLevel,
 * UpdateMemLevel and DeleteMemLevel write through the repository first and then raise the matching
 * entity event, so the event follows a repository call that returned without throwing. DeleteById
 * and GetById go straight to the repository and publish nothing. Treez is a plain tree node whose
 * children list nests further nodes.
 */
using System;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;
using System.Collections.Generic;

namespace BrisaTec.Services.Customers
{
    /// <summary>
    /// Tree node with an id, a name, a parent held as a string and a children list, which stays
    /// null until assigned.
    /// </summary>
    public class Treez
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public string parent { get; set; }
        public List<Treez> children { get; set; }
    }
    /// <summary>
    /// Member level service
    /// </summary>
    public class MemLevelService : IMemLevelService
    {
        #region Constants
        private const string CUSTOMERROLES_ALL_KEY = "BrisaTec.customerrole.all-{0}";
        private const string CUSTOMERROLES_BY_ID_KEY = "BrisaTec.customerrole.id-{0}";
        private const string CUSTOMERROLES_BY_SYSTEMNAME_KEY = "BrisaTec.customerrole.systemname-{0}";
        private const string CUSTOMERROLES_PATTERN_KEY = "BrisaTec.customerrole.";
        #endregion

        #region Fields
        private readonly IRepository<MemLevel> _memLevelRepository;
        private readonly IEventPublisher _eventPublisher;
        #endregion

        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        public MemLevelService(IRepository<MemLevel> memLevelRepository,
            IEventPublisher eventPublisher)
        {
            _memLevelRepository = memLevelRepository;
            _eventPublisher = eventPublisher;

        }

        #endregion


        #region Methods

        /// <summary>
        /// Gets all MemLevels
        /// </summary>
        /// <returns>MemLevels</returns>
        public IPagedList<MemLevel> GetAllMemLevels(string name="",int pageIndex = 0, int pageSize = int.MaxValue)
        {
            // Each filter below is composed onto this query, and nothing runs until PagedList
            // reads it.
            var query = _memLevelRepository.Table;
            // A null, empty or whitespace name skips the substring filter, so every level passes
            // this step.
            if (!string.IsNullOrWhiteSpace(name))
                query = query.Where(c => c.LevelName.Contains(name));
            // Levels whose IsValueCard equals 2 are left out whatever the name.
            query = query.Where(c => c.IsValueCard != 2);

            // Sorts by Id descending before paging. The default pageSize of int.MaxValue returns
            // all matches on one page.
            query = query.OrderByDescending(c => c.Id);
            var list = new PagedList<MemLevel>(query, pageIndex, pageSize);
            return list;
        }

        public List<MemLevel> GetAllMemLevels()
        {
            var query = _memLevelRepository.Table;

            // The unpaged overload drops only the level whose LevelName equals this literal.
            // Unlike the paged overload, it does not filter on IsValueCard.
            query = query.Where(c => c.LevelName != "散客");

            return query.ToList();
        }
        /// <summary>
        /// Inserts a memLevels
        /// </summary>
        /// <param name="memLevel">memLevels</param>
        public void InsertMemLevel(MemLevel memLevel)
        {
            // The null check runs before the repository is touched, so a null argument throws
            // ArgumentNullException and no event is raised.
            if (memLevel == null)
                throw new ArgumentNullException("memLevel");

            _memLevelRepository.Insert(memLevel);


            //event notification
            _eventPublisher.EntityInserted(memLevel);
        }

        /// <summary>
        /// Updates the memLevels
        /// </summary>
        /// <param name="memLevel">memLevels</param>
        public void UpdateMemLevel(MemLevel memLevel)
        {
            if (memLevel == null)
                throw new ArgumentNullException("memLevel");

            _memLevelRepository.Update(memLevel);


            //event notification
            _eventPublisher.EntityUpdated(memLevel);
        }



        /// <summary>
        /// Delete a memLevels
        /// </summary>
        /// <param name="memLevel">memLevels</param>
        public void DeleteMemLevel(MemLevel memLevel)
        {
            if (memLevel == null)
                throw new ArgumentNullException("memLevel");

            _memLevelRepository.Delete(memLevel);

            //event notification
            _eventPublisher.EntityDeleted(memLevel);
        }

        /// <summary>
        /// Looks the entity up by id and deletes it. Unlike DeleteMemLevel, it raises no
        /// EntityDeleted event.
        /// </summary>
        public void DeleteById(Guid id)
        {
            _memLevelRepository.Delete(_memLevelRepository.GetById(id));
        }

        public MemLevel GetById(Guid id)
        {
            return _memLevelRepository.GetById(id);
        }
        #endregion

    }
}
