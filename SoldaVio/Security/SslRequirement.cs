namespace Nop.Web.Framework.Security
{
    /// <summary>
    /// SSL 要求
    /// </summary>
    public enum SslRequirement
    {
        Yes,
        No,
        NoMatter
    }
}
