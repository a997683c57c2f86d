using System;
using System.Windows;
using System.Windows.Data;

namespace Dashboard
{
    /// <summary>
    /// Thumb margin: the sides grow by 1.5 times the value and the top and bottom by 1.3 times, so
    /// 10 gives (-15, -13, -15, -13).
    /// </summary>
    public class TouchEasyThumbMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            // Negating makes a positive input give negative margins that enlarge the element; a
            // negative input would instead pull it inward.
            dValue *= -1;

            return new Thickness(dValue * 1.5, dValue * 1.3, dValue * 1.5, dValue * 1.3);  // mar의 Left와 Right를 늘린다.

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Control margin that grows the right side most: 10 gives left -8, top and bottom -3, and
    /// right -20.
    /// </summary>
    public class TouchEasyControlMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            dValue *= -1;

            return new Thickness(dValue * 0.8, dValue * 0.3, dValue * 2, dValue * 0.3);  // mar의 Left를 줄이고 Right를 늘린다.

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Combo box margin with a smaller vertical share: 10 gives (-8, -2, -8, -2).
    /// </summary>
    public class TouchEasyComboBoxMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            dValue *= -1;

            return new Thickness(dValue * 0.8, dValue * 0.2, dValue * 0.8, dValue * 0.2);  // mar의 Left와 Right를 줄인다.

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Button margin that pulls all four sides out by 0.3 of the value, so 10 gives -3 on each
    /// side.
    /// </summary>
    public class TouchEasyButtonMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            dValue *= -1;

            return new Thickness(dValue * 0.3, dValue*0.3, dValue * 0.3, dValue * 0.3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Restore button margin: 10 gives (-4, -5, -4, -5), so the button grows more vertically than
    /// sideways.
    /// </summary>
    public class TouchEasyRestoreButtonMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            dValue *= -1;

            return new Thickness(dValue * 0.4, dValue*0.5, dValue * 0.4, dValue * 0.5);  // mar의 모든 마진을 줄인다. 폰트 사이즈에 비해 버튼이 작기 때문..
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The smallest uniform expansion among these converters: 10 gives -2 on every side.
    /// </summary>
    public class TouchEasySpecialButtonMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            dValue *= -1;

            return new Thickness(dValue * 0.2, dValue*0.2, dValue * 0.2, dValue * 0.2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    
    /// <summary>
    /// Thumb size shrinks slightly, by 14/15 in landscape and 11/12 in portrait: 30 becomes 28 in
    /// landscape, and 24 becomes 22 in portrait.
    /// </summary>
    public class ThumbCoverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            // Landscape here means the primary screen is wider than it is tall; a square screen
            // takes the portrait branch.
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                return dValue * ((double)14 / 15);
            }
            else
            {
                return dValue * ((double)11 / 12);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Extends the element to the left by half the value and up and down by a third, with the right
    /// edge fixed: 12 gives (-6, -4, 0, -4).
    /// </summary>
    public class LengthenMarginLeftConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness((-1) * dValue/2, (-1) * dValue/3, 0, (-1) * dValue/3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Mirror of the left version, extending to the right: 12 gives (0, -4, -6, -4).
    /// </summary>
    public class LengthenMarginRightConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness(0, (-1)*dValue/3, (-1) * dValue / 2, (-1) * dValue/3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Extends upward by half the value and sideways by a third, with the bottom edge fixed: 12
    /// gives (-4, -6, -4, 0).
    /// </summary>
    public class LengthenMarginTopConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness((-1) * dValue/3, (-1)*dValue/2, (-1) * dValue / 3, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Extends downward by half the value, with the top edge fixed: 12 gives (-4, 0, -4, -6).
    /// </summary>
    public class LengthenMarginBottomConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness((-1)*dValue/3, 0, (-1) * dValue/3, (-1) * dValue / 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Unlike the margin converters above, this one keeps the value positive and adds horizontal
    /// space only: 14 gives (10, 0, 10, 0).
    /// </summary>
    public class ButtonMarginConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness(dValue*((double)5/7),0, dValue*((double)5/7),0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }

    /// <summary>
    /// Font size as a fraction of the value, 51/90 in landscape and 38/72 in portrait: 90 gives 51
    /// in landscape, and 72 gives 38 in portrait.
    /// </summary>
    public class ControlFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                return dValue*((double)51/90);
            }
            else
            {
                return dValue * ((double)38 / 72);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Positive horizontal margin that is wider on the right, with no vertical margin: 7 gives left
    /// 3 and right 9.1.
    /// </summary>
    public class ComboBoxMarginConverter : IValueConverter
    {

        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness(dValue*0.42857142857142855, 0, dValue*1.3, 0);

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    
    /// <summary>
    /// Combo box font size is 0.9 of a base fraction chosen by orientation: in landscape 44 gives
    /// 19 × 0.9 = 17.1, and in portrait 50 gives 22 × 0.9 = 19.8.
    /// </summary>
    public class ComboBoxFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                return dValue*0.4318181818181818*4.5/5;
            }
            else
            { 
                return dValue*0.44*4.5/5;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Drop-down item font uses the same base fractions times 1.5, so it is larger than the combo
    /// box text: landscape 44 gives 28.5, and portrait 50 gives 33.
    /// </summary>
    public class ComboBoxItemFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                return dValue*0.4318181818181818*1.5;
            }
            else
            { 
                return dValue*0.44*1.5;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Check box content margin of a fifth of the value on the left and right only: 10 gives (2, 0,
    /// 2, 0).
    /// </summary>
    public class ChbBoxContentMarginConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness(dValue*0.2, 0, dValue*0.2, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Uniform border of 5 percent of the value: 40 gives a thickness of 2 on every side.
    /// </summary>
    public class ControlSubItemBorderSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Scaling is applied before the Thickness is built, so all four sides share the one
            // computed number.
            double dValue = System.Convert.ToDouble(value)*0.05;
            return new Thickness(dValue,dValue,dValue,dValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A quarter of the value on the left and right only: 8 gives (2, 0, 2, 0).
    /// </summary>
    public class FontContentMarginConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            return new Thickness(dValue*0.25, 0, dValue*0.25, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Main item image size by orientation: 90 gives 47 in landscape, and 60 gives 35 in portrait.
    /// </summary>
    public class ControlMainItemImageSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            if (SystemParameters.PrimaryScreenWidth > SystemParameters.PrimaryScreenHeight)
            {
                return dValue*0.5222222222222223;
            }
            else
            { 
                return dValue*0.5833333333333334;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Main item font size uses a smaller fraction in portrait: 90 gives 33 in landscape, and 96
    /// gives 25 in portrait.
    /// </summary>
    public class ControlMainItemFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = System.Convert.ToDouble(value);
            if(SystemParameters.PrimaryScreenWidth>SystemParameters.PrimaryScreenHeight)
            {
                return dValue*0.36666666666666664;
            }
            else
            {
                return dValue*0.2604166666666667;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    
}
