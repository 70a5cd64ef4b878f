/*
 * Keeps a checked flag for a ribbon button found by id and mirrors it onto that button's IsActive.
 * The button is looked up lazily on each InitUiState call until found, so a button not yet on the
 * ribbon at construction time can still be picked up later.
 */
using System.Drawing;
using Autodesk.Windows;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.MenuBuilder.MenuExtensions
{
    public class RevitRibbonToggleButton
    {
        #region Constructor

        public RevitRibbonToggleButton(string id, bool initialState)
        {
            _id = id;
            IsChecked = initialState;

            InitUiState();
        }

        #endregion Constructor

        #region Methods

        public void InitUiState()
        {
            // Any exception during lookup or update is swallowed, leaving IsChecked unchanged and
            // the UI possibly out of sync.
            try
            {
                if (RibbonItem == null)
                {
                    // The as-cast gives null for items that are not RibbonButtons, so those stay
                    // unattached.
                    RibbonItem = RevitRibbonExtensions.GetRibbonItem(_id) as RibbonButton;
                }

                if (RibbonItem != null)
                {
                    RibbonItem.IsActive = IsChecked;
                }
            }
            catch
            { }
        }

        public virtual bool OnToggleChanged()
        {
            IsChecked = !IsChecked;

            InitUiState();

            return IsChecked;
        }

        public void SetImage(Bitmap image)
        {
            var ri = RibbonItem;

            if (ri != null)
            {
                ri.Image = ImageUtils.BitmapToImageSource(image);
            }
        }

        #endregion Methods

        #region Fields

        private readonly string _id;
        private Autodesk.Windows.RibbonButton _ribbonItem;
        private bool _isChecked;

        #endregion Fields

        #region Properties

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        public RibbonButton RibbonItem
        {
            get { return _ribbonItem; }
            set { _ribbonItem = value; }
        }

        #endregion Properties
    }
}
