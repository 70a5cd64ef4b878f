/*
 * View model for the dialog that starts inserting smart details. It builds a
 * group-and-configuration filter model from a configuration repository for one configuration type
 * and document, and re-raises that model's property changes as its own. After the edit dialog runs
 * or a refresh, it builds that model again and carries over the current group and the selected
 * name. When the tool type reports IsMepHanges, every change of the selected configuration name
 * looks up the matching configuration and turns the preview bitmap of its first assigned detail
 * type into a WPF image.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    public class StartInsertingVm : INotifyPropertyChanged
    {
        private readonly Document _doc;
        private ICommand _editType;

        private int _validCount;
        private bool _showWarnings;
        private SmartDetailsFilterConfigurationsByGroupVm _groupsAndConfigurations;

        /// <summary>
        /// EditTypes calls this with the selected configuration name and true and ignores the
        /// returned result; when it is null, EditTypes does nothing.
        /// </summary>
        public Func<string, bool, SMResult>? ShowConfigs;
        private SmartDetailsConfigurationType _configType;
        private ImageSource _typePreviewImage;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public ICommand EditType
        {
            get
            {
                // Created once on first read, with a can-execute check that is always true;
                // assigning the setter replaces it.
                if (_editType == null)
                {
                    _editType = new RelayCommandWithRS(
                        param => { EditTypes(); },
                        param => true
                    );
                }
                return _editType;
            }
            set
            {
                _editType = value;
            }
        }

        public int ValidCount
        {
            get { return _validCount; }
            set
            {
                _validCount = value;
                OnPropertyChanged("ValidCount");
            }
        }

        public string PluralElementValidCount
        {
            get
            {
                // Only a count of exactly one takes the singular caption, so zero uses the plural
                // one.
                if (ValidCount == 1)
                    return Ac.Mui.Localization.GetString("globalCaptionElement", "element");
                else
                    return Ac.Mui.Localization.GetString("globalCaptionElements", "elements");
            }
        }

        public void EditTypes()
        {
            if (this.ShowConfigs != null)
            {
                // The dialog runs first; the repository is then loaded again from the
                // configuration path of the type instead of the path given to the constructor, so
                // the rebuilt list reflects what is stored after the dialog closes, keeping the
                // previous group and selected name.
                ShowConfigs(this.GroupsAndConfigurations.SelectedConfigurationName, true);
                this.GroupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(_configType,SmartDetailsConfigurationRepositoryFactory.Get(DetailsConfigurationManagerBase.GetConfigurationPath(this._configType), this._doc, this._configType) , ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),null,
                    this.GroupsAndConfigurations.CurrentGroup, this.GroupsAndConfigurations.SelectedConfigurationName);
            }
        }

        public bool ShowWarnings
        {
            get { return _showWarnings; }
            set
            {
                _showWarnings = value;
                OnPropertyChanged("ShowWarnings");
            }
        }

        public bool ShowNotes { get; set; }

        public StartInsertingVm(SmartDetailsConfigurationType configType, Document doc, string path, string defaultFilePath = "", ConfigurationGroupItem? currentGroup =null,string? activeGroupName =null)
        {
            _configType = configType;
            this._doc = doc;
            // Without a group, activeGroupName chooses the group and no selected name is passed;
            // with a group, the repository's default configuration name is preselected.
            if (currentGroup == null)
            {
                _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(configType, SmartDetailsConfigurationRepositoryFactory.Get(path, doc, configType), ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),activeGroupName);
            }
            else
            {
                var repos = SmartDetailsConfigurationRepositoryFactory.Get(path, doc, configType);
                _groupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(configType, repos ,
                    ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType), null,
                    currentGroup,
                    repos.DefaultConfigInfo.ConfigurationName);
            }
            // Forwarding lets bindings on this object see the inner model's changes, and also
            // routes its selection changes through the preview check in OnPropertyChanged; null
            // args give a null name.
            _groupsAndConfigurations.PropertyChanged += OnGroupsAndConfigurationsPropertyChanged;
            // Raised once after the handler is wired, so in hanger mode the preview for the
            // initial selection is loaded at construction.
            OnPropertyChanged(nameof(SelectedConfigurationName));
        }

        public string LabelSmartDetailsPossibleCategories
        {
            get
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    var text = Ac.Mui.Localization.GetString("globalCaptionDetailsAvailableCategories");
                    // The supported-category list must not be empty, since Aggregate without a
                    // seed throws on an empty sequence; labels "A" and "B" become "A, B", which
                    // fills the placeholder in the localized text.
                    var cats = SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories(false)
                        .Select(x => _doc.GetLabelForBuiltinCategory(x))
                        .Aggregate((a, b) => $"{a}, {b}");
                    return string.Format(text, cats);
                }

                return Ac.Mui.Localization.GetString("labelSmartDetailsPossibleCategories");
            }
            
        }

        public void Refresh()
        {

            // Captured before the replacement so the new model keeps the current group and
            // selected name.
            var currentData = this._groupsAndConfigurations;

           this.GroupsAndConfigurations = new SmartDetailsFilterConfigurationsByGroupVm(_configType, SmartDetailsConfigurationRepositoryFactory.Get(DetailsConfigurationManagerBase.GetConfigurationPath(this._configType), this._doc, this._configType) ,
                ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),null,
                currentData.CurrentGroup, currentData.SelectedConfigurationName);

            

            // The label is computed on each read from the global tool type, so raising its name
            // makes bindings read it again.
            OnPropertyChanged(nameof(LabelSmartDetailsPossibleCategories));
        }
        private DimensioningConfigItem _dimesnioningConfig = new DimensioningConfigItem();

        public DimensioningConfigItem DimesnioningConfig
        {
            get => _dimesnioningConfig;
            set => _dimesnioningConfig = value;
        }

        public string SelectedConfigurationName => _groupsAndConfigurations?.SelectedConfigurationName;

        public SmartDetailsFilterConfigurationsByGroupVm GroupsAndConfigurations
        {
            get => _groupsAndConfigurations;
            set
            {
                if (_groupsAndConfigurations != null)
                    _groupsAndConfigurations.PropertyChanged -= OnGroupsAndConfigurationsPropertyChanged;
                _groupsAndConfigurations = value;
                if (_groupsAndConfigurations != null)
                    _groupsAndConfigurations.PropertyChanged += OnGroupsAndConfigurationsPropertyChanged;
                OnPropertyChanged(nameof(GroupsAndConfigurations));
                OnPropertyChanged(nameof(SelectedConfigurationName));
            }
        }

        private void OnGroupsAndConfigurationsPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            OnPropertyChanged(args?.PropertyName);
        }

        public SelectedElementsForInserting SelectedInfo { get; set; } = new SelectedElementsForInserting();

        public string InfoLabel { get; set; } = "";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Read from the global tool type on every access; it also decides whether
        /// OnPropertyChanged loads a preview.
        /// </summary>
        public Visibility TypePreviewVisibility
        {
            get
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }

            // Subscribers are notified before the preview check. Selection is matched by
            // ConfigurationName, and no match passes null, which clears the image. The
            // TypePreviewImage setter raises a different name, so this branch does not recurse.
            if (name == nameof(SelectedConfigurationName) && TypePreviewVisibility == Visibility.Visible)
            {
                SetTypePreviewImage(_groupsAndConfigurations.AvailableConfigurations.FirstOrDefault(x =>
                    x.ConfigurationName == _groupsAndConfigurations.SelectedConfigurationName));
            }
        }

        private void SetTypePreviewImage(SmartDetailsConfiguration? config)
        {
            // The preview is requested as 96 by 96 pixels, and the BitmapSource is scaled to the
            // same size.
            const int size = 96;


            // A null configuration or rule list yields no rule and clears the image; only rules
            // whose detail settings insert details with a type assigned qualify, and the first in
            // rule order wins.
            SDRule? firstInsertRule = config?.Rules?.FirstOrDefault(r => r.DetailSettings.IsInsertDetailsAndHasTypeAssigned());
            if (firstInsertRule != null && _doc != null)
            {
                // The element found by FamilySymbolId becomes null through the as cast when it is
                // not an ElementType, which also clears the image.
                var sym = CollectorUtils.GetElement(_doc, firstInsertRule.DetailSettings.FamilySymbolId) as ElementType;
               
                if (sym != null)
                {
                    // GetPreviewImage returns a System.Drawing bitmap; the using block disposes it
                    // after conversion.
                    using (var preview = sym.GetPreviewImage(new System.Drawing.Size(size, size)))
                    {
                        if (preview != null)
                        {
                            // GetHbitmap creates a GDI handle that the caller owns.
                            // CreateBitmapSourceFromHBitmap copies the pixels, so the handle is
                            // deleted in finally even if the conversion throws.
                            IntPtr hBitmap = preview.GetHbitmap();
                            try
                            {
                                TypePreviewImage = Imaging.CreateBitmapSourceFromHBitmap(
                                    hBitmap, IntPtr.Zero,
                                    Int32Rect.Empty,
                                    BitmapSizeOptions.FromWidthAndHeight(size, size)
                                );
                            }
                            finally
                            {
                                // Any exception from the delete is swallowed so that cleanup
                                // cannot replace the conversion's result or exception.
                                try
                                {
                                    DeleteObject(hBitmap);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else
                        {
                            TypePreviewImage = null;
                        }
                    }
                }
                else
                {
                    TypePreviewImage = null;
                }
            }
            else
            {
                TypePreviewImage = null;
            }
        }

        public ImageSource TypePreviewImage
        {
            get => _typePreviewImage;
            set
            {
                _typePreviewImage = value;
                // Raising its own name lets the bound image refresh; the name differs from the
                // selection name, so no new preview lookup starts.
                OnPropertyChanged(nameof(TypePreviewImage));
            }
        }

        /// <summary>
        /// Platform call to GDI DeleteObject, which frees the handle made by GetHbitmap and returns
        /// true on success.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject([In] IntPtr hObject);
    }
}
