/*
 * Generic fluent builder for image tabs of type T. Setters store values and return the builder.
 * Build creates a T, copies every stored value onto it, reloads its default images and attaches
 * the data context. Values persist across builds, so one builder can produce several tabs.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class TreeConfigTabBuilder<T> where T : MouseMoveChangeImageTabBase
    {
        #region Public Methods

        public TreeConfigTabBuilder<T> SetTagName(string tagName)
        {
            _tagName = tagName;

            return this;
        }

        public TreeConfigTabBuilder<T> SetDisplayName(string displayName)
        {
            _displayName = displayName;

            return this;
        }

        public TreeConfigTabBuilder<T> SetBaseImagePath(string baseImagePath)
        {
            _baseImagePath = baseImagePath;

            return this;
        }

        public TreeConfigTabBuilder<T> SetBaseImageName(string baseImageName)
        {
            _baseImageName = baseImageName;

            return this;
        }

        public TreeConfigTabBuilder<T> SetTabOutterImageVisible(bool tabOutterImageVisible)
        {
            _tabOutterImageVisible = tabOutterImageVisible;

            return this;
        }

        public TreeConfigTabBuilder<T> SetGroupBoxDisplayName(string groupBoxDisplayName)
        {
            _groupBoxDisplayName = groupBoxDisplayName;

            return this;
        }

        public TreeConfigTabBuilder<T> SetDataContext(object dataContext)
        {
            _dataContext = dataContext;

            return this;
        }

        public T Build()
        {
            // T must have a public parameterless constructor; tabs that take caption codes, such
            // as ExteriorSheatingNailingTab, make this throw. T's own constructor runs first, so
            // its tag, caption and images are then overwritten.
            T obj = Activator.CreateInstance<T>();
            obj.TAG = _tagName;
            obj.DisplayName = _displayName;
            obj.BaseImagePath = _baseImagePath;
            obj.BaseImageName = _baseImageName;
            obj.TabOutterImageVisible = _tabOutterImageVisible;
            obj.GroupBoxDisplayName = _groupBoxDisplayName;

            // Called again after the image fields are replaced, so the defaults follow the
            // builder's path and name rather than T's.
            obj.SetDefaultImages();

            // Only a non-null context replaces Data; otherwise whatever T's constructor set is
            // kept.
            if (_dataContext != null)
            {
                obj.Data = _dataContext;
            }
            
            return obj;
        }

        #endregion

        #region Fields

        private string _tagName;
        private string _displayName;

        /// <summary>
        /// The builder defaults to the CNC folder and the mark image when the image setters are not
        /// called.
        /// </summary>
        private string _baseImagePath =
            @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";

        private string _baseImageName = @"CNC_Mark_Tab";

        private bool _tabOutterImageVisible = false;
        private string _groupBoxDisplayName;
        private object _dataContext;

        #endregion
    }
}
