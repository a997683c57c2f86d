/*
 * Shows one image out of ImageList, chosen by the Skin property. Changing Skin runs
 * OnSourceChanged, which uses the skin's integer value as the list index and assigns that entry to
 * Source.
 */
using Dashboard.Properties;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dashboard
{
    public class ImagePerSkin : Image
    {
        public static readonly DependencyProperty ImageListProperty;
        public static readonly DependencyProperty SkinProperty;

        static ImagePerSkin()
        {
            ImageListProperty = DependencyProperty.Register(@"ImageList", typeof(List<ImageSource>),
                typeof(ImagePerSkin),
                new UIPropertyMetadata(null));

            // Only a change of Skin runs the callback, so ImageList should be set before Skin
            // changes. If Skin stays at its default SKIN_BUSINESS, the callback never runs and
            // Source is left as it was.
            SkinProperty = DependencyProperty.Register(@"Skin", typeof(SkinType),
                typeof(ImagePerSkin),
                new UIPropertyMetadata(SkinType.SKIN_BUSINESS, OnSourceChanged));
        }

        public List<ImageSource> ImageList
        {
            get { return (List<ImageSource>)GetValue(ImageListProperty); }
            set { SetValue(ImageListProperty, value); }
        }

        public SkinType Skin
        {
            get { return (SkinType)GetValue(SkinProperty); }
            set { SetValue(SkinProperty, value); }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImagePerSkin imagePerSkin = d as ImagePerSkin;

            SkinType skin = (SkinType)e.NewValue;

            if (imagePerSkin.ImageList != null)
            {
                List<ImageSource> imageList = imagePerSkin.ImageList;

                // ImageList needs an entry at the integer position of every SkinType value in use,
                // or the list indexer throws.
                imagePerSkin.Source = imageList[(int)skin];
            }
        }
    }
}
