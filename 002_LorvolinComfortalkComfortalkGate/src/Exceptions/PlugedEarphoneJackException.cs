/*
 * Raised when a speaker setting is applied while an earphone is plugged into the EGW. Only
 * SetInternalSpeakerEqualizerAsync and SetDefaultAllAsync list it among their possible failures.
 */
using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions
{
    /// <summary>
    /// スピーカ設定時に、EGW本体にイヤフォンなどが接続されていた際発生する例外
    /// </summary>
    public class PlugedEarphoneJackException : ComfortalkGatewaySdkException
    {
        public PlugedEarphoneJackException()
            : base()
        {
        }

        public PlugedEarphoneJackException(string message)
            : base(message)
        {
        }

        public PlugedEarphoneJackException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
