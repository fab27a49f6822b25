/*
 * Values rise by ten per level, and Info and 值班 sit numerically between Information and Warning.
 */
namespace BrisaTec.Core.Domain.Logging
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogLevel
    {
        Debug = 10,
        Information = 20,
        Info = 21,
        值班 = 22,
        Warning = 30,
        Error = 40,
        Fatal = 50
    }
}
