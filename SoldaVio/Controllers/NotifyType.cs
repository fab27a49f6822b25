namespace SoldaVio.Controllers
{
    /// <summary>
    /// 提示类型
    /// </summary>
    public enum NotifyType
    {
        Success,
        Error
    }
}
