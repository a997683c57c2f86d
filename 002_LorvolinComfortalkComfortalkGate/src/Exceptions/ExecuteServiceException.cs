/*
 * Raised when a setting change through Execute Service fails, for example with a communication or
 * busy error. Only the Set methods and SetDefaultAllAsync list it; the getters do not.
 */
using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// Execute Serviceの設定時に通信エラー、ビジーエラー等が発生した際に返却される例外
    /// </summary>
    public class ExecuteServiceException : ComfortalkGatewaySdkException
    {
        public ExecuteServiceException()
            : base()
        {
        }

        public ExecuteServiceException(string message)
            : base(message)
        {
        }

        public ExecuteServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
