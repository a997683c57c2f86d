/*
 * Contract for sending one command byte with three data bytes. A command byte, three data bytes
 * and an error byte come back by ref, alongside a MiscError status. Two suppression toggles
 * complete the contract.
 */
namespace Dashboard.UiItem.Ui0072.Model
{
    using Lorvolin.Misc;

    internal interface IExecuteEc
    {
        MiscError ExecuteEcH8(
                ref byte bErrorRet,
                byte bEXCmd,
                byte bEXDat1,
                byte bEXDat2,
                byte bEXDat3,
                ref byte bEXCmdRet,
                ref byte bEXDat1Ret,
                ref byte bEXDat2Ret,
                ref byte bEXDat3Ret);

        void ChangeSuppressionRun(bool run);
        void ChangeSuppressionVisible(bool visible);
    }
}
