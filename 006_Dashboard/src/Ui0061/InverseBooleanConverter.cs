namespace Ui0061
{
    // Cast true => false and false => true
    public sealed class InverseBooleanConverter : BooleanConverter<bool>
    {
        public InverseBooleanConverter() : base(false, true)
        {
        }
    }
}
