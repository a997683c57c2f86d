/*
 * Holds the process-wide ComfortalkGateway and a shared table of which gateway functions are
 * available. GetInstance creates the gateway on first use through Lazy, whose default mode runs
 * the factory once even when callers arrive concurrently; the cast throws InvalidCastException if
 * the SDK returns another type. Capability starts with five functions mapped to null and is one
 * static, mutable dictionary shared by every user.
 */
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using System;
using System.Collections.Generic;

namespace Dashboard.UiItem.Ui0066.Model
{
    class ComfortalkGatewayWrapper
    {
        /// <summary>
        /// ゲートウェイを App domain singleton で参照する
        /// </summary>
        private static Lazy<ComfortalkGateway> _instance = new Lazy<ComfortalkGateway>(() => (ComfortalkGateway)ComfortalkGateway.GetInstance());

        /// <summary>
        /// ゲートウェイを取得する
        /// </summary>
        public static ComfortalkGateway GetInstance()
        {
            return _instance.Value;
        }

        /// <summary>
        /// 各機能に対してデバイス数を取得し（取得不可/未対応/対応）の設定を行う
        /// </summary>
        public static Dictionary<Function, bool?> Capability { get; private set; } = new Dictionary<Function, bool?>()
        {
            { Function.InternalSpeakerEqualizer   , null },
            { Function.InternalSpeakerNoiseCancel , null },
            { Function.InternalMicEffect          , null },
            { Function.InternalMicNoiseCancelUni  , null },
            { Function.InternalMicNoiseCancelOmni , null },
        };
    }
}
