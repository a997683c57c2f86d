/*
 * Keeps one lazily created CstGateway instance and a static capability table whose flags all start
 * as null, plus a Time type that stores a seconds string as whole milliseconds.
 */
using System;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using MvvmCommon;
using Dashboard.UiItem.Ui0066.Model;

namespace Dashboard.UiItem.Ui0065.Model
{
    class CSTGateway
    {
        private static Lazy<CstGateway> _instance = new Lazy<CstGateway>(() => CstGateway.GetInstance());
        public static CstGateway GetInstance()
        {
            return _instance.Value;
        }

        public static System.Collections.Generic.Dictionary<Function, bool?> Capability { get; private set; } = new System.Collections.Generic.Dictionary<Function, bool?>
        {
            { Function.Wal, null },
            { Function.Woa, null },
            { Function.Ibs, null },
            { Function.Laps, null },
            { Function.Camera, null },
            { Function.Sus, null }
        };
    }
    class Time
    {
        // "Seconds" に数値文字列を入れる → 数値に変換して Value に保持する
        public string Seconds
        {
            // Integer division truncates, but Value is only set through Seconds, so it stays a
            // multiple of 1000; "30" is stored as 30000 and reads back as "30".
            get { return String.Format("{0}", Value / 1000); }
            // int.Parse throws on null or non-numeric text, and Value then keeps its old value.
            set { Value = int.Parse(value) * 1000; }
        }

        // 画面表示用
        public string Display { get; set; }
        public int Value { get; private set; }
    }
}
