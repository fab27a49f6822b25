/*
 * Entity Framework repository for any BaseEntity type, working through the context's set for T.
 * Each Insert, Update and Delete calls SaveChanges at once, so every write is its own database
 * round trip and a failed save throws out of that call. Reads come from Table (a deferred
 * IQueryable), GetById (Find, which can answer from tracked entities) or FindAll (in-memory
 * filtering). GetDataTable turns a query's results into a DataTable whose columns follow T's
 * public properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;

namespace BrisaTec.Data
{
    /// <summary>
    /// EF 仓储：每次写操作立即保存
    /// </summary>
    public class EfRepository<T> : IRepository<T> where T : BaseEntity
    {
        private readonly BrisaTecObjectContext _context;

        public EfRepository(BrisaTecObjectContext context)
        {
            _context = context;
        }

        private IDbSet<T> Entities
        {
            get { return _context.Set<T>(); }
        }

        public T GetById(Guid id)
        {
            return Entities.Find(id);
        }

        public void Insert(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            Entities.Add(entity);
            _context.SaveChanges();
        }

        public void Update(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            // A detached entity, such as one built by model binding, cannot be attached while
            // another instance with the same Id is tracked, because Entity Framework allows one
            // tracked instance per key. That tracked copy is detached first, and the new object is
            // attached and marked Modified so that all of its columns are written. An entity that
            // is already tracked skips this block, and SaveChanges persists whatever changes were
            // made to it.
            if (_context.Entry(entity).State == EntityState.Detached)
            {
                // 模型绑定得到的新对象：替换已跟踪的同主键对象
                var tracked = Entities.Local.FirstOrDefault(e => e.Id == entity.Id);
                if (tracked != null)
                    _context.Entry(tracked).State = EntityState.Detached;
                Entities.Attach(entity);
                _context.Entry(entity).State = EntityState.Modified;
            }
            _context.SaveChanges();
        }

        public void Delete(T entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            Entities.Remove(entity);
            _context.SaveChanges();
        }

        public IEnumerable<T> FindAll(Func<T, bool> predicate)
        {
            // AsEnumerable makes the Func predicate run in memory, so every row of the set is
            // loaded before filtering.
            return Entities.AsEnumerable().Where(predicate);
        }

        public DataTable GetDataTable(IQueryable<T> query)
        {
            var table = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties();
            foreach (var p in props)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (var item in query.ToList())
                table.Rows.Add(props.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            return table;
        }

        public IQueryable<T> Table
        {
            get { return Entities; }
        }
    }
}
