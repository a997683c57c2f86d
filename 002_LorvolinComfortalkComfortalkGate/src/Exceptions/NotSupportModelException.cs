using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// SDKが対応していない機種を使用している場合に発生する例外
    /// </summary>
    public class NotSupportModelException : ComfortalkGatewaySdkException
    {
        /// <summary>
        /// サポートしていないモデルの例外
        /// </summary>
        public NotSupportModelException()
            : base()
        {
        }

        /// <summary>
        /// サポートしていないモデルの例外
        /// </summary>
        /// <param name="message"></param>
        public NotSupportModelException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// サポートしていないモデルの例外
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public NotSupportModelException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
