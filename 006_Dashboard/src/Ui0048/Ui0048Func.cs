/*
 * Gives the bit value of each digitizer button mode (right click and eraser) and a matching
 * support mask for each. A bitwise AND of a reported value with a mask tests whether that one mode
 * is supported.
 */
using System.Windows.Controls;
using Dashboard;
using System.Security.Cryptography;
using System.Windows;
using Lorvolin.Misc;

namespace Ui0048
{
    // 描画無効機能 共通制御ファイル
    #region 送信データ格納構造体

    /// <summary>
    /// Statusに渡される可能性のある描画無効機能のボタンモードの数値は以下の通りです
    /// </summary>
    public static class DigitizerButtonModes
    {
        /** 右クリック */
        public static uint RightClick = 0x00000001;

        /** 消しゴムボタン */
        public static uint Eraser = 0x00000002;
    }

    /// <summary>
    /// Statusに渡される可能性のある描画無効機能のサポートビットの数値は以下の通りです
    /// </summary>
    public static class DigitizerButtonModeSupportBit
    {
        /** サポートビットを得るには、DigitizerButtonModesと格納されている値をビットANDしてください */
        public static uint RightClick = 0x00000001;
        public static uint Eraser = 0x00000002;
    }

    #endregion
}
