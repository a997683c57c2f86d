/*
 * Which list a view sits in; MAIN is 0 and the default.
 */
namespace Dashboard
{
    public enum ListViewType : uint
    {
        MAIN,
        SUB,
    }
}
