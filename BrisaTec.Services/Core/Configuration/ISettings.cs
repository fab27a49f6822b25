namespace BrisaTec.Core.Configuration
{
    /// <summary>
    /// 设置类的标记接口
    /// </summary>
    public interface ISettings
    {
    }
}
