/*
 * Base exception for the SDK. DeviceErrorException, ExecuteServiceException,
 * NotSupportFunctionException, NotSupportModelException and PlugedEarphoneJackException derive
 * from it, so one catch handles them all.
 */
using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// Comfortalk Gateway SDK例外.
    /// </summary>
    public class ComfortalkGatewaySdkException : Exception
    {
        public ComfortalkGatewaySdkException()
            : base()
        {
        }

        public ComfortalkGatewaySdkException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException when wrapping it.
        /// </summary>
        public ComfortalkGatewaySdkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
