using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// 機能が存在しないのに、その機能の取得/設定を行おうとした際に発生する例外
    /// </summary>
    public class NotSupportFunctionException : ComfortalkGatewaySdkException
    {
        /// <summary>
        /// 機能が存在しない例外
        /// </summary>
        public NotSupportFunctionException()
            : base()
        {
        }

        /// <summary>
        /// 機能が存在しない例外
        /// </summary>
        /// <param name="message"></param>
        public NotSupportFunctionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 機能が存在しない例外
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public NotSupportFunctionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
