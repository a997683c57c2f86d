/*
 * Holds what a dashboard button binds to: its title, its image paths, and the main and sub button
 * styles taken from a shared context. The constructor copies the context's current skin and
 * styles, then listens for a Skin change. On that change it pulls the new skin and both styles and
 * raises notifications, so bound buttons refresh their images and styles. Image paths are added
 * afterwards through the two add methods, and at least one must be added before either image
 * property is read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

namespace Dashboard
{



    public class ItemButtonDataCotext : INotifyPropertyChanged
    {
        private SkinType _Skin;
        private ListViewType _ListViewType;
        private List<ButtonInfoPerSkin> _ItemImages = new List<ButtonInfoPerSkin>();
        private Style _StyleMainItemButton;
        private Style _StyleSubItemButton;
        private string _ItemTitle;
        private DashboardDateContext _commonStyle;

        public event PropertyChangedEventHandler PropertyChanged;

        public ItemButtonDataCotext(string aItemTitle, ref DashboardDateContext aDashboardDataContext, ListViewType aListViewType)
        {
            _commonStyle = aDashboardDataContext;
            _Skin = _commonStyle.Skin;
            _StyleMainItemButton = _commonStyle.StyleMainItemButton;
            _StyleSubItemButton = _commonStyle.StyleSubItemButton;
            _ListViewType = aListViewType;
            _ItemTitle = aItemTitle;

            _commonStyle.PropertyChanged += new PropertyChangedEventHandler(CommonStyle_PropertyChanged);



        }

        /// <summary>
        /// Entries accumulate in call order, and only the first one is ever read.
        /// </summary>
        public void AddDataContextPerSkin(String aItemImagePath)
        {

            _ItemImages.Add(new ButtonInfoPerSkin(aItemImagePath));

        }
        public void AddDataContextPerSkin(String aItemImagePath, String aItemImage2Path)
        {

            _ItemImages.Add(new ButtonInfoPerSkin(aItemImagePath, aItemImage2Path));

        }
        /// <summary>
        /// Other property names from the shared context are ignored.
        /// </summary>
        private void CommonStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Skin")
            {
                this.Skin = _commonStyle.Skin;
                this.StyleMainItemButton = _commonStyle.StyleMainItemButton;
                this.StyleSubItemButton = _commonStyle.StyleSubItemButton;
            }


        }

        public SkinType Skin
        {
            get { return _Skin; }
            set
            {
                // Notifies ItemImage and ItemImage2 so that bindings re-read them. Those getters
                // read entry 0 whatever the skin value is.
                _Skin = value;

                OnPropertyChanged("ItemImage");
                OnPropertyChanged("ItemImage2");

            }
        }

        public Style StyleMainItemButton
        {
            get { return _StyleMainItemButton; }
            set
            {
                _StyleMainItemButton = value;
                OnPropertyChanged("StyleMainItemButton");

            }
        }

        public Style StyleSubItemButton
        {
            get { return _StyleSubItemButton; }
            set
            {
                _StyleSubItemButton = value;
                OnPropertyChanged("StyleSubItemButton");

            }
        }

        public string ItemTitle
        {
            get { return _ItemTitle; }
            set
            {
                _ItemTitle = value;
                OnPropertyChanged("ItemTitle");
            }
        }



        public string ItemImage
        {
            get
            {
                // Throws ArgumentOutOfRangeException when no image path has been added.
                return _ItemImages[0].ItemImagePath;
            }

        }
        public string ItemImage2
        {
            get
            {
                return _ItemImages[0].ItemImage2Path;
            }

        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }



}
