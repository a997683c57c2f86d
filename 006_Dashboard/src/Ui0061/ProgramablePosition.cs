/*
 * Positions of single programmable keys, grouped by place type. Type1 and Type2 have four slots
 * each; Types 3 to 6 have three each. Every value after Non comes from implicit increment, so
 * inserting or removing a member renumbers all later ones.
 */
#region using句

using System.Windows;

#endregion
namespace Ui0061
{
    /// <summary>
    /// 単一キーを格納する位置の定義
    /// </summary>
    /// <remarks>
    /// CP+のI/F仕様書上、１～２０になっているが、
    /// 途中に欠番がありIsubに含まれる。
    /// Configration.xmlはその位置に-1を設定する。
    /// これは普通にDictionaryに含めると処理順の都合で処理が正しく実行されないので、
    /// ここでは欠番を除く。（var p = (int)ProgramablePosition.位置- goneList.Count(p => p < position);で取得可能）
    /// 変更しても問題が無いように、ここでenumにしておく。
    /// </remarks>
    public enum ProgramablePosition
    {
        /// <summary>
        /// Non is 0 and the default value. Type1_1 to Type1_4 are 1 to 4, Type2 is 5 to 8, Type3 is
        /// 9 to 11, Type4 is 12 to 14, Type5 is 15 to 17, and Type6 is 18 to 20.
        /// </summary>
        Non = 0,
        /// <summary>
        /// Type1
        /// </summary>
        Type1_1,
        /// <summary>
        /// Type1
        /// </summary>
        Type1_2,
        /// <summary>
        /// Type1
        /// </summary>
        Type1_3,
        /// <summary>
        /// Type1
        /// </summary>
        Type1_4,
        /// <summary>
        /// Type2
        /// </summary>
        Type2_1,
        /// <summary>
        /// Type2
        /// </summary>
        Type2_2,
        /// <summary>
        /// Type2
        /// </summary>
        Type2_3,
        /// <summary>
        /// Type2
        /// </summary>
        Type2_4,
        /// <summary>
        /// Type3
        /// </summary>
        Type3_1,
        /// <summary>
        /// Type3
        /// </summary>
        Type3_2,
        /// <summary>
        /// Type3
        /// </summary>
        Type3_3,
        /// <summary>
        /// Type4
        /// </summary>
        Type4_1,
        /// <summary>
        /// Type4
        /// </summary>
        Type4_2,
        /// <summary>
        /// Type4
        /// </summary>
        Type4_3,
        /// <summary>
        /// Type5
        /// </summary>
        Type5_1,
        /// <summary>
        /// Type5
        /// </summary>
        Type5_2,
        /// <summary>
        /// Type5
        /// </summary>
        Type5_3,
        /// <summary>
        /// Type6
        /// </summary>
        Type6_1,
        /// <summary>
        /// Type6
        /// </summary>
        Type6_2,
        /// <summary>
        /// Type6
        /// </summary>
        Type6_3,
    }
}
