/*
 * Keeps the CNC export's user-attribute mappings for panels, structural framing and sheathing as
 * three serialized lists of source-parameter and attribute-name pairs, each paired with an editor
 * view model that XML serialization skips. Each view model is built from its list on first read
 * and then cached, so later list edits do not reach it unless the setter replaces it. Before
 * saving, ConvertViewModelsBack copies the edited rows of all three view models back into the
 * lists.
 */
using Ac.Mui;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class UserAttributesByText
    {
        public List<UserAttributeByText> PanelAttributes { get; set; } = new List<UserAttributeByText>();

        /// <summary>
        /// Stays null until PanelAttributesVm is first read or set; once filled, the getter never
        /// rebuilds it from PanelAttributes.
        /// </summary>
        private TextBoxMappingViewModel _panelAttributesVm;

        [XmlIgnore]
        public TextBoxMappingViewModel PanelAttributesVm
        {
            get
            {
                if (_panelAttributesVm == null)
                {
                    _panelAttributesVm = ConvertToMappingViewModel(PanelAttributes);
                }
                return _panelAttributesVm;
            }
            set
            {
                _panelAttributesVm = value;
            }
        }



        public List<UserAttributeByText> StructuralFramingAttributes { get; set; } = new List<UserAttributeByText>();

        private TextBoxMappingViewModel _structuralFramingAttributesVm;

        [XmlIgnore]
        public TextBoxMappingViewModel StructuralFramingAttributesVm
        {
            get
            {
                if (_structuralFramingAttributesVm == null)
                {
                    _structuralFramingAttributesVm = ConvertToMappingViewModel(StructuralFramingAttributes);
                }
                return _structuralFramingAttributesVm;
            }
            set
            {
                _structuralFramingAttributesVm = value;
            }
        }



        public List<UserAttributeByText> SheathingAttributes { get; set; } = new List<UserAttributeByText>();

        private TextBoxMappingViewModel _sheathingAttributesVm;

        [XmlIgnore]
        public TextBoxMappingViewModel SheathingAttributesVm
        {
            get
            {
                if (_sheathingAttributesVm == null)
                {
                    _sheathingAttributesVm = ConvertToMappingViewModel(SheathingAttributes);
                }
                return _sheathingAttributesVm;
            }
            set
            {
                _sheathingAttributesVm = value;
            }
        }



        /// <summary>
        /// Each call creates a fresh event aggregator that is shared by the builder, the rows and
        /// the view model. One row is built per stored attribute, keeping its Uid. An empty list
        /// instead gets a single blank row, so the editor opens with a row to fill in. After the
        /// rows are built, entries with a blank source or attribute name are removed from the
        /// passed list, which is the same instance the property holds.
        /// </summary>
        private static TextBoxMappingViewModel ConvertToMappingViewModel(List<UserAttributeByText> userAttributes)
        {

            var eventAggregator = new EventAggregator();
            var itemBuilder = new TextBoxMappingEntryViewModelBuilder(eventAggregator, Localization.GetString("globalCaptionEnterParameterNameToCopyFrom", "Copy from Parameter"), Localization.GetString("globalCaptionEnterAttributeNameToCopyTo", "Attribute name"));
            var items = new List<TextBoxMappingEntryViewModel>();
            try
            {
                if (userAttributes.IsNotEmpty())
                {
                    userAttributes.ForEach(x =>
                    {
                        items.Add(itemBuilder.Build(x.Uid, x.SourceParameterName, x.UserAttributeName));
                    });
                    userAttributes.RemoveAll(x => string.IsNullOrWhiteSpace(x.SourceParameterName) || string.IsNullOrWhiteSpace(x.UserAttributeName));
                }
                else
                {
                    items.Add(TextBoxMappingEntryViewModel.Empty(eventAggregator));
                }
            }
            catch { }
            TextBoxMappingViewModel textBoxMappingViewModel = TextBoxMappingViewModel.Create(eventAggregator, itemBuilder, items);
            textBoxMappingViewModel.LabelSource = Localization.GetString("globalCaptionRevitParameter", "Revit Parameter");
            textBoxMappingViewModel.LabelTarget = Localization.GetString("globalCaptionCncAttribute", "CNC Attribute");
            return textBoxMappingViewModel;
        }

        /// <summary>
        /// Reads through the getters, so a view model never opened is first built from its list and
        /// then converted back. Each list is replaced by a new instance.
        /// </summary>
        public void ConvertViewModelsBack()
        {
            PanelAttributes = ConvertFromMappingViewModel(PanelAttributesVm);
            StructuralFramingAttributes = ConvertFromMappingViewModel(StructuralFramingAttributesVm);
            SheathingAttributes = ConvertFromMappingViewModel(SheathingAttributesVm);
        }

        /// <summary>
        /// Copies each row into a new attribute, keeping Uid, Source and Target. If an exception
        /// occurs, for example when vm is null, the rows copied so far are returned, possibly an
        /// empty list.
        /// </summary>
        public static List<UserAttributeByText> ConvertFromMappingViewModel(TextBoxMappingViewModel vm)
        {
            List<UserAttributeByText> userAttributeByTexts = new List<UserAttributeByText>();
            try
            {
                var targets = vm.Items?.ToList();
                if (targets.IsNotEmpty())
                {
                    targets.ForEach(x => userAttributeByTexts.Add(UserAttributeByText.Create(x.Uid, x.Source, x.Target)));
                    targets.RemoveAll(x => string.IsNullOrWhiteSpace(x.Source) || string.IsNullOrWhiteSpace((x.Target)));
                }
            }
            catch { }
            return userAttributeByTexts;
        }
    }
}
