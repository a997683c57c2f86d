/*
 * Rotation choices; RotateToRight90 is 0, so a default value means a right rotation, not none.
 */
namespace Ui0061
{
    public enum DisplayOrientation
    {
        RotateToRight90,
        RotateToLeft90,
        Flipped180,
    }
}
