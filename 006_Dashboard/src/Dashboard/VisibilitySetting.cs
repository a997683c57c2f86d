/*
 * Presentation of an element; Show is 0, so it is the default value.
 */
namespace Dashboard
{
    public enum VisibilitySetting : int
    {
        Show,
        Hide,
        Grayout
    }
}
