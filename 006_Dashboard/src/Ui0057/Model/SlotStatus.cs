/*
 * Unknown is 0, so a default SlotStatus reads as Unknown; First and Second are 1 and 2.
 */
namespace Ui0057.Model
{
    /// <summary>
    /// e-dSIMの格納位置
    /// </summary>
    internal enum SlotStatus
    {
        Unknown = 0,

        /// <summary>
        /// e-SIMの空　small slot
        /// </summary>
        First = 1,

        /// <summary>
        /// e-SIMの空　large slot
        /// </summary>
        Second = 2,
    }
}
