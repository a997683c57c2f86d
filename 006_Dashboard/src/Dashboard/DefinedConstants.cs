/*
 * Two build switches, both false. Being const, their values are fixed when the code is built.
 */
namespace Dashboard
{
    internal static class DefinedConstants
    {
        public const bool IsDebug = false;
        public const bool IsUnpackaged = false;
    }
}
