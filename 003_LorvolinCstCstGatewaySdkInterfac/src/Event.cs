namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    /// <summary>
    /// Gateway Serviceから通知されるイベント
    /// </summary>
    public class Event
    {
    }
}
