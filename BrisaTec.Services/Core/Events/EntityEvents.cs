/*
 * Three generic event wrappers, one each for an inserted, updated or deleted entity. Each takes
 * the entity in its constructor and exposes it read-only, and T must derive from BaseEntity.
 */
namespace BrisaTec.Core.Events
{
    /// <summary>
    /// 实体已插入
    /// </summary>
    public class EntityInserted<T> where T : BaseEntity
    {
        public EntityInserted(T entity) { Entity = entity; }
        /// <summary>
        /// The private setter fixes the entity once the event object has been built.
        /// </summary>
        public T Entity { get; private set; }
    }

    /// <summary>
    /// 实体已更新
    /// </summary>
    public class EntityUpdated<T> where T : BaseEntity
    {
        public EntityUpdated(T entity) { Entity = entity; }
        public T Entity { get; private set; }
    }

    /// <summary>
    /// 实体已删除
    /// </summary>
    public class EntityDeleted<T> where T : BaseEntity
    {
        public EntityDeleted(T entity) { Entity = entity; }
        public T Entity { get; private set; }
    }
}
