using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Core
{
    /// <summary>
    /// 工作上下文
    /// </summary>
    public interface IWorkContext
    {
        /// <summary>
        /// 当前操作员
        /// </summary>
        Master CurrentCustomer { get; }
    }
}
