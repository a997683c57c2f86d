/*
 * Two-way choice; HKCU is 0 and therefore the default, HKLM is 1.
 */
namespace Dashboard.UiItem.Ui0061.Data
{
    public enum HKLMMode
    {
        HKCU,
        HKLM,
    }
}
