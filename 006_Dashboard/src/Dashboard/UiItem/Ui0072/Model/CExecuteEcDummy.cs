/*
 * Simulates the suppression-related EC H8 commands in memory and forwards every other command to
 * the shared CMiscDLL. When the command and Dat1 match the Ui0072Model values, Dat2 picks the
 * action: a run query, a read of the setting or a write of the setting. The three flags below hold
 * the simulated state and all start true. ChangeSuppressionRun and ChangeSuppressionVisible let
 * the host change that state between calls.
 */
using Lorvolin.Misc;

namespace Dashboard.UiItem.Ui0072.Model
{
    /// <summary>
    /// EC コマンドの実行を模擬するクラス
    /// </summary>
    class CExecuteEcDummy : IExecuteEc
    {
        private readonly CMiscDLL _misc;

        /// <summary>
        /// サプレッション起動中かどうか
        /// </summary>
        private bool _suppressionRun = true;

        /// <summary>
        /// 機能サービス設定に対応しているかどうかのフラグ
        /// </summary>
        private bool _suppressionVisible = true;

        /// <summary>
        /// 機能サービス設定値
        /// </summary>
        private bool _suppressionEnable = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CExecuteEcDummy(CMiscDLL misc)
        {
            _misc = misc;
        }        

        public MiscError ExecuteEcH8(ref byte bErrorRet, byte bEXCmd, byte bEXDat1, byte bEXDat2, byte bEXDat3, ref byte bEXCmdRet, 
            ref byte bEXDat1Ret, ref byte bEXDat2Ret, ref byte bEXDat3Ret)
        {
            // サプレッションボタンの起動状況を取得
            if (global::Ui0072.Ui0072Model.ExecuteEcH8Cmd == bEXCmd 
                && global::Ui0072.Ui0072Model.ExecuteEcH8Dat1 == bEXDat1)
            {
                // 機能サービス起動有無
                if (global::Ui0072.Ui0072Model.ExecuteEcH8Dat2_Run == bEXDat2)
                {
                    bErrorRet   = 0x00;
                    bEXCmdRet   = 0x00;
                    // The run state goes out in Dat1Ret as 0x01 or 0x00, and every other output is
                    // zeroed.
                    bEXDat1Ret  = _suppressionRun ? (byte)0x01 : (byte)0x00;
                    bEXDat2Ret  = 0x00;
                    bEXDat3Ret  = 0x00;
                    return MiscError.MISC_SUCCESS;
                }
                // 設定有無の読み込み
                else if (global::Ui0072.Ui0072Model.ExecuteEcH8Dat2_Read == bEXDat2)
                {
                    // When the setting is reported as not visible, reads and writes both fail
                    // without setting any ref output.
                    if (_suppressionVisible)
                    {
                        bErrorRet   = 0x00;
                        bEXCmdRet   = 0x00;
                        bEXDat1Ret  = _suppressionEnable ? (byte)0x01 : (byte)0x00;
                        bEXDat2Ret  = 0x00;
                        bEXDat3Ret  = 0x00;
                        return MiscError.MISC_SUCCESS;
                    }
                    else
                    {
                        return MiscError.MISC_UNSUPPORTED;
                    }
                }
                // 設定有無の書き込み
                else if (global::Ui0072.Ui0072Model.ExecuteEcH8Dat2_Write == bEXDat2)
                {
                    if (_suppressionVisible)
                    {
                        bErrorRet   = 0x00;
                        bEXCmdRet   = 0x00;
                        bEXDat1Ret  = 0x00;
                        bEXDat2Ret  = 0x00;
                        bEXDat3Ret  = 0x00;

                        // Only 0x01 stores true; for example, Dat3 = 0x02 stores false, and a
                        // later read then returns Dat1Ret = 0x00.
                        _suppressionEnable = (0x01 == bEXDat3);
                        return MiscError.MISC_SUCCESS;
                    }
                    else
                    {
                        return MiscError.MISC_UNSUPPORTED;
                    }
                }
            }

            // Also reached when the command and Dat1 match but Dat2 is none of the three values,
            // so such requests go to the DLL.
            return _misc.ExecuteEcH8(ref bErrorRet, bEXCmd, bEXDat1, bEXDat2, bEXDat3,
                ref bEXCmdRet, ref bEXDat1Ret, ref bEXDat2Ret, ref bEXDat3Ret);
        }

        public void ChangeSuppressionRun(bool run)
        {
            _suppressionRun = run;
        }

        public void ChangeSuppressionVisible(bool visible)
        {
            // Hiding does not reset _suppressionEnable, so once the setting is visible again, a
            // read returns the value written earlier.
            _suppressionVisible = visible;
        }
    }
}
