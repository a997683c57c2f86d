/*
 * Defines an attached boolean property, Value, defaulting to false, that XAML can set on any
 * element to mark it for high-contrast display; WPF finds the static Get and Set accessors by
 * their names.
 */
namespace WpfHighContrast;

using System.Windows;

/// <summary>
/// Represents the Highcontrast class.
/// </summary>
public class HighContrast
{
    /// <summary>
    /// Represents the ValueProperty value.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.RegisterAttached("Value", typeof(bool), typeof(HighContrast), new PropertyMetadata(false));

    /// <summary>
    /// Gets the value using the specified object.
    /// </summary>
    /// <param name="obj"> The object.</param>
    /// <returns>Returns a bool value.</returns>
    public static bool GetValue(DependencyObject obj)
    {
        // The value is stored boxed, so it is unboxed here; an element on which it was never set
        // yields the registered default, false.
        return (bool)obj.GetValue(ValueProperty);
    }

    /// <summary>
    /// Sets the value using the specified object.
    /// </summary>
    /// <param name="obj"> The object.</param>
    /// <param name="value"> The value.</param>
    public static void SetValue(DependencyObject obj, bool value)
    {
        obj.SetValue(ValueProperty, value);
    }
}
