/*
 * Passes EC H8 commands through to the shared CMiscDLL. The one exception is the Ui0072Model
 * command and Dat1 pair, which it answers with MISC_UNSUPPORTED for every Dat2 other than the
 * run-status value. ChangeSuppressionRun and ChangeSuppressionVisible do nothing here; only
 * CExecuteEcDummy uses them.
 */
using Lorvolin.Misc;

namespace Dashboard.UiItem.Ui0072.Model
{
    /// <inheritdoc />
    /// <summary>
    /// EC コマンドを実行するクラス
    /// </summary>
    class CExecuteEc : IExecuteEc
    {
        private readonly CMiscDLL _misc;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CExecuteEc(CMiscDLL misc)
        {
            _misc = misc;
        }

        public MiscError ExecuteEcH8(ref byte bErrorRet, byte bEXCmd, byte bEXDat1, byte bEXDat2, byte bEXDat3, ref byte bEXCmdRet,
            ref byte bEXDat1Ret, ref byte bEXDat2Ret, ref byte bEXDat3Ret)
        {
            // モデルに実装されていない
            if (global::Ui0072.Ui0072Model.ExecuteEcH8Cmd == bEXCmd
                && global::Ui0072.Ui0072Model.ExecuteEcH8Dat1 == bEXDat1
                && global::Ui0072.Ui0072Model.ExecuteEcH8Dat2_Run != bEXDat2)
            {
                // Returned before the DLL is called, so bErrorRet and the other ref outputs keep
                // whatever the caller passed in.
                return MiscError.MISC_UNSUPPORTED;
            }

            return _misc.ExecuteEcH8(ref bErrorRet, bEXCmd, bEXDat1, bEXDat2, bEXDat3,
                ref bEXCmdRet, ref bEXDat1Ret, ref bEXDat2Ret, ref bEXDat3Ret);
        }

        public void ChangeSuppressionRun(bool run)
        {
           
        }

        public void ChangeSuppressionVisible(bool visible)
        {

        }
    }
}
