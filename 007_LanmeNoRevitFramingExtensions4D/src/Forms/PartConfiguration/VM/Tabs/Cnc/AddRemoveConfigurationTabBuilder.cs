/*
 * Fluent builder for tabs that carry add and remove callbacks. Each setter stores one value and
 * returns the same builder, so calls can be chained. Build then creates a new
 * TreeViewTabProviderWithAddRemove from whatever is currently stored. Values persist between
 * builds, so one builder can be reused, and only the setters called again change the next tab.
 */
#region Namespaces

using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class AddRemoveConfigurationTabBuilder
    {
        #region Constructors

        public static AddRemoveConfigurationTabBuilder InitNew()
        {
            return new AddRemoveConfigurationTabBuilder();
        }

        #endregion

        #region Public Methods

        public AddRemoveConfigurationTabBuilder SetTagName(string tagName)
        {
            _tagName = tagName;

            return this;
        }

        public AddRemoveConfigurationTabBuilder SetDisplayName(string displayName)
        {
            _displayName = displayName;

            return this;
        }

        public AddRemoveConfigurationTabBuilder SetTabInnerImage(string tabInnerImage)
        {
            _tabInnerImage = tabInnerImage;

            return this;
        }

        public AddRemoveConfigurationTabBuilder SetAddTabAction(WeakAction<TreeViewTabProviderWithAddRemove> action)
        {
            _addTabAction = action;

            return this;
        }

        public AddRemoveConfigurationTabBuilder SetRemoveTabAction(WeakAction<TreeViewTabProviderWithAddRemove> action)
        {
            _removeTabAction = action;

            return this;
        }

        public AddRemoveConfigurationTabBuilder SetDataContext(object dataContext)
        {
            _dataContext = dataContext;

            return this;
        }

        /// <summary>
        /// Every call returns a new tab built from the current field values. The callbacks go to
        /// the constructor, and the rest are set as properties. A value never set stays null,
        /// except for the inner image and the outer-image flag, which have defaults.
        /// </summary>
        public TreeViewTabProviderWithAddRemove Build()
        {
            return new TreeViewTabProviderWithAddRemove(_addTabAction, _removeTabAction)
            {
                TAG = _tagName,
                DisplayName = _displayName,
                TabInnerImage = _tabInnerImage,
                TabOutterImageVisible = _tabOutterImageVisible,
                GroupBoxDisplayName = _groupBoxDisplayName,
                Data = _dataContext
            };
        }

        #endregion

        #region Fields

        private string _tagName;
        private string _displayName;
        /// <summary>
        /// Default inner image, a CNC siding nailing picture, used when SetTabInnerImage is not
        /// called.
        /// </summary>
        private string _tabInnerImage =
            @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\" +
            @"SidingNailing_Tab_2D.png";

        /// <summary>
        /// No setter assigns this field or the group box name, so every built tab gets false and
        /// null for them.
        /// </summary>
        private bool _tabOutterImageVisible = false;
        private string _groupBoxDisplayName;
        private WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        private WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;
        private object _dataContext;

        #endregion
    }
}
