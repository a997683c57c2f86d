/*
 * Raised when the gateway server or the EGW returns an error response. Every Task-returning method
 * of ISdkV1_0 and ISdkV1_1 lists it as a possible Task.Exception.
 */
using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// データの取得時などに、
    /// コムトークGWサーバからの（サーバ、もしくは、EGW）のエラー応答が返却された際に発生する例外
    /// </summary>
    public class DeviceErrorException : ComfortalkGatewaySdkException
    {
        public DeviceErrorException()
            : base()
        {
        }

        public DeviceErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes the wrapped cause through to the base exception's InnerException.
        /// </summary>
        public DeviceErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
