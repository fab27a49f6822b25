namespace BrisaTec.Core.Plugins
{
    /// <summary>
    /// 插件
    /// </summary>
    public interface IPlugin
    {
    }
}
