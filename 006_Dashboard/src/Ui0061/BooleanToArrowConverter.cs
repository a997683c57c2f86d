namespace Ui0061
{
    /// Cast from bool to an arrow glyph; true and false get different glyphs.
    public sealed class BooleanToArrowConverter : BooleanConverter<string>
    {
        public BooleanToArrowConverter() :
            base(char.ConvertFromUtf32(0xE70E),
                 char.ConvertFromUtf32(0xE70D))
        {
        }
    }
}
