/*
 * eSIM slot access: preparation state, readiness, and reading or setting the SlotStatus.
 */
namespace Ui0057.Model
{
    internal interface IESim
    {
        bool IsPrepared { get; }

        bool Prepare();
        bool IsReady();
        SlotStatus GetStatus();
        SlotStatus SetStatus(SlotStatus slot);
    }
}
