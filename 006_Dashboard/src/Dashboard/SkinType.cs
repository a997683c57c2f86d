/*
 * Skin choices as uint, numbered 0 to 2 in declaration order.
 */
namespace Dashboard
{
    public enum SkinType : uint
    {
        SKIN_BUSINESS,
        SKIN_FIELD,
        SKIN_CONTRAST,
    }
}
