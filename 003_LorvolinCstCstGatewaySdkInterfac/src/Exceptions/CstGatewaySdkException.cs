/*
 * Exception that carries only a message; per ISdkV1_0, SDK failures surface as this inside
 * Task.Exception.
 */
using System;

namespace Lorvolin.Cst.CstGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// Cst Gateway SDK例外.
    /// </summary>
    public class CstGatewaySdkException : Exception
    {
        public CstGatewaySdkException(string message)
            : base(message)
        {
        }
    }
}
