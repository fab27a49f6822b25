/*
 * Typed event contracts: Publish sends a message of type T, GetSubscriptions returns the
 * IConsumer<T> instances registered for that type, and each consumer receives the message through
 * HandleEvent.
 */
using System.Collections.Generic;

namespace BrisaTec.Services.Events
{
    /// <summary>
    /// 事件发布
    /// </summary>
    public interface IEventPublisher
    {
        void Publish<T>(T eventMessage);
    }

    /// <summary>
    /// 事件订阅
    /// </summary>
    public interface ISubscriptionService
    {
        IList<IConsumer<T>> GetSubscriptions<T>();
    }

    /// <summary>
    /// 事件消费者
    /// </summary>
    public interface IConsumer<T>
    {
        void HandleEvent(T eventMessage);
    }
}
