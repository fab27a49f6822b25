/*
 * Exception type that carries only a caller-supplied message.
 */
using System;

namespace BrisaTec.Core
{
    /// <summary>
    /// 程序异常
    /// </summary>
    public class NopException : Exception
    {
        public NopException(string message) : base(message)
        {
        }
    }
}
