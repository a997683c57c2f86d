/*
 * Slider that adds a HideThumb dependency property, false by default, so styles and bindings can
 * set it. The class itself only stores the flag and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dashboard
{
    public class PowerSlider : Slider
    {
        public static readonly DependencyProperty HideThumbProperty;

        static PowerSlider()
        {
            HideThumbProperty = DependencyProperty.Register(@"HideThumb",
                typeof(bool),
                typeof(PowerSlider),
                new UIPropertyMetadata(false));
        }

        public bool HideThumb
        {
            get { return (bool)GetValue(HideThumbProperty); }
            set { SetValue(HideThumbProperty, value); }
        }
    }
}
