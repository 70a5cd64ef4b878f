/*
 * Exposes a DetailOnVerticalConfig as a flat list of RuleParameterExtended entries for an editing
 * panel, and copies the edited values back into that configuration. CreateRuleParameters must run
 * first, because it sets the document, the parameter collection, the two multi-select lists and
 * the type view model that every other method reads. Control then flows two ways: edits raise
 * PropertyChangedMy, which lets the CommonTypeInfoBaseVM react and forwards the change, and
 * UpdateFromRuleParameters later reads every value back by its key into the shared _base object.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;

public class AdditionalDetailsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    /// <summary>
    /// Configuration edited in place: UpdateFromRuleParameters writes straight into this object, so
    /// the caller sees results through it.
    /// </summary>
    private readonly DetailOnVerticalConfig _base;
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    /// <summary>
    /// Set by CreateRuleParameters and reused by PropertyChangedMy, which receives no document of
    /// its own.
    /// </summary>
    private Document _doc;

    /// <summary>
    /// A plain field, not an event: whoever holds this view model assigns it to receive every
    /// rule-parameter change after the type view model has handled it.
    /// </summary>
    [XmlIgnore]
    public PropertyChangedEventHandler PropertyChangedHandler;

    #region TAG

    /// <summary>
    /// The getter always returns the same constant and the setter discards its value, so assignment
    /// or deserialization cannot change the tag.
    /// </summary>
    [XmlIgnore]
    public string TAG { get => "VerHoleElement"; set { } }
    public string DisplayName { get; set; }

    #endregion

    private CommonTypeInfoBaseVM _typeVm;

    /// <summary>
    /// Built in CreateRuleParameters; UpdateFromRuleParameters reads the user's check marks back
    /// from its Items.
    /// </summary>
    private MultiSelectItemsWithColumnCaptions<StudType> studsMultiSelectItems;

    private MultiSelectItemsWithColumnCaptions<StudType> platesMultiSelectItems;
    /// <summary>
    /// The initializer value is always overwritten by the constructor.
    /// </summary>
    [XmlIgnore]
    public StudType StudsType { get; set; } = StudType.VerHoleElement;
    [XmlIgnore]
    public bool IsVisible { get; set; } = true;
    /// <summary>
    /// Fixed group key, passed to both the create and the update call of the type view model so
    /// that both address the same parameters.
    /// </summary>
    public string GroupName { get => "AdditionalDetailsVM"; set { } }


    public AdditionalDetailsVM(DetailOnVerticalConfig vertHolesInfo, string dispalyName)
    {
        DisplayName = dispalyName;
        _base = vertHolesInfo;

        // Replaces the VerHoleElement initializer value, so every instance reports DetailsOnStud.
        StudsType = StudType.DetailsOnStud;
    }

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
        get => _ruleParameters;
        set => _ruleParameters = value;
    }

    public void CreateRuleParameters(
        Document doc, string lengthFormat,
        BeamTypesCahce globalHoles,
        ConfigurationType ct)
    {
        _doc = doc;
        // Each call builds a fresh collection, so parameters from an earlier call are dropped.
        _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        // With weak events, the wrapper gets an action that detaches it from the collection's
        // PropertyChanged event.
        if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        {
            _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h
                ));
        }
        else
        {
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
        }
       
        studsMultiSelectItems = new MultiSelectItemsWithColumnCaptions<StudType>
        {
            Items = [],

            DisplayColumnCaption = FramingLocalizationUtils.GetString("labelElement"),
            SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionInsertDetails")
        };

        RuleParameterExtended rpStuds = new RuleParameterExtended();
        rpStuds.ToolTipDescription = "MultiSelectItemsTemplate";

        // One row per configured stud type, carrying its current IsSelected and its enum display
        // name; ticking a row changes only the model until UpdateFromRuleParameters copies it
        // back.
        studsMultiSelectItems.Items = _base.StudTypes.SelectedStudTypes.Select(st => new MultiSelectItemModel<StudType>(st.IsSelected,
                StudTypeUtilities.GetEnumName(st.Item), st.Item))
            .ToList();

        rpStuds.ValueObject = studsMultiSelectItems;


        //плиты
        platesMultiSelectItems = new MultiSelectItemsWithColumnCaptions<StudType>
        {
            Items = [],

            DisplayColumnCaption = FramingLocalizationUtils.GetString("labelElement"),
            SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionInsertDetails")
        };

        RuleParameterExtended rpPlates = new RuleParameterExtended();
        rpPlates.ToolTipDescription = "MultiSelectItemsTemplate";

        platesMultiSelectItems.Items = _base.PlateTypes.SelectedStudTypes.Select(st => new MultiSelectItemModel<StudType>(st.IsSelected,
                StudTypeUtilities.GetEnumName(st.Item), st.Item))
            .ToList();

        rpPlates.ValueObject = platesMultiSelectItems;

        // A single parameter carries both lists, studs first and plates second; only this group is
        // added to the collection.
        RuleParameterExtended rpGroup = new RuleParameterExtended();
        rpGroup.ToolTipDescription = "MultiSelectItemsTemplate";
        rpGroup.ValueObject =
            new List<MultiSelectItemsWithColumnCaptions<StudType>>
            {
                studsMultiSelectItems, platesMultiSelectItems
            };
        RuleParameters.Add(rpGroup);

        // The type view model wraps _base.TypeInfo, so a missing one is created here and stored in
        // the configuration.
        if (_base.TypeInfo == null)
        {
            _base.TypeInfo = new CommonTypeInfoBase();
        }
      
        _typeVm = new CommonTypeInfoBaseVM(_base.TypeInfo, null, ct);
        // The type view model appends its own parameters to the same collection, placing them
        // after the selection group and before spacing.
        _typeVm.CreateRuleParameters(_ruleParameters, doc, lengthFormat, globalHoles, [],
            false, false, true, GroupName);
        RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
            "DistanceSpacing", Localization.GetString("globalCaptionDistanceSpacing"), _base.DistanceSpacing, _doc));
        RuleParameters.Add(RuleParameterExtended.CreateIntParameter(
            "TotalAmount", Localization.GetString("globalCaptionTotalAmount"), _base.TotalAmount));

        // The origin, stud-side and plate-side helpers must create the keys rpOriginPoint,
        // rpStudSide and rpPlateSide that UpdateFromRuleParameters reads back.
        RuleParameters.Add(DetailOnVerticalConfigVm.CreateOriginRuleParameter(_base.DefaultOriginPointType));
        RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter(
            "BottomStartOffset", Localization.GetString("globalCaptionOffset"), _base.BottomStartOffset, doc));

        RuleParameters.Add(DetailOnVerticalConfigVm.CreateStudSideRuleParameter(_base.DefaultStudSide));
        RuleParameters.Add(DetailOnVerticalConfigVm.CreatePlateSideRuleParameter(_base.DefaultPlateSide));

        RuleParameters.Add(RuleParameterExtended.CreateDoubleAngleParameter("RotateAngle",
            Localization.GetString("globalCaptionRotate"), _base.RotateAngle, doc));

        RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
            "FlipWorkPlane", Localization.GetString("globalCaptionFlipWorkPlane"), _base.FlipWorkPlane));

        RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
            "AddDetailsIfStudsAreNested", Localization.GetString("globalCaptionUseOnlyNestedElementFaces"),
            _base.AddDetailsIfStudsAreNested));
        RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
            "AddDetailsIfPlatesAreNested", Localization.GetString("globalCaptionAddDetailsIfPlatesAreNested"),
            _base.AddDetailsIfPlatesAreNested));
    }

    public void UpdateFromRuleParameters(Autodesk.Revit.DB.Document doc)
    {
        try
        {
            // Each update helper finds the parameter by key and is given the current value; keys
            // here must match the names used in CreateRuleParameters.
            _base.DistanceSpacing = _ruleParameters.UpdateDoubleLength("DistanceSpacing", doc, _base.DistanceSpacing);
            _base.TotalAmount = _ruleParameters.UpdateInt("TotalAmount", _base.TotalAmount);
            _base.DefaultOriginPointType =
                _ruleParameters.UpdateEnum("rpOriginPoint", _base.DefaultOriginPointType);
            _base.BottomStartOffset =
                _ruleParameters.UpdateDoubleLength("BottomStartOffset", doc, _base.BottomStartOffset);
            _base.DefaultStudSide = _ruleParameters.UpdateEnum("rpStudSide", _base.DefaultStudSide);
            _base.DefaultPlateSide = _ruleParameters.UpdateEnum("rpPlateSide", _base.DefaultPlateSide);

            _base.RotateAngle = _ruleParameters.UpdateDoubleAngle("RotateAngle", doc,
                _base.RotateAngle);
            // The type view model writes its own group of parameters back into _base.TypeInfo.
            _typeVm.UpdateFromRuleParameters(_ruleParameters, doc, true, GroupName);

            _base.FlipWorkPlane = _ruleParameters.UpdateBoolean("FlipWorkPlane", _base.FlipWorkPlane);
            _base.AddDetailsIfStudsAreNested = _ruleParameters.UpdateBoolean("AddDetailsIfStudsAreNested",
                _base.AddDetailsIfStudsAreNested);
            _base.AddDetailsIfPlatesAreNested = _ruleParameters.UpdateBoolean("AddDetailsIfPlatesAreNested",
                _base.AddDetailsIfPlatesAreNested);


            // For each row, every configuration entry with the same StudType gets the row's check
            // state, so duplicate entries all follow one row. Entries with no row stay unchanged.
            // For example, with DetailsOnStud ticked and two DetailsOnStud entries, both become
            // selected.
            try
            {
                foreach (MultiSelectItemModel<StudType> multiSelectItemModel in studsMultiSelectItems.Items)
                {
                    _base.StudTypes.SelectedStudTypes
                        .Where(st => st.Item == multiSelectItemModel.Item)
                        .ForEachExt(x => { x.IsSelected = multiSelectItemModel.IsSelected; });
                }
            }
            catch
            {
                // ignored
            }

            // A separate try block, so a failure while copying stud selections does not skip the
            // plates.
            try
            {
                foreach (MultiSelectItemModel<StudType> multiSelectItemModel in platesMultiSelectItems.Items)
                {
                    _base.PlateTypes.SelectedStudTypes
                        .Where(st => st.Item == multiSelectItemModel.Item)
                        .ForEachExt(x => x.IsSelected = multiSelectItemModel.IsSelected);
                }
            }
            catch
            {
                // ignored
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Only changes raised by a RuleParameterExtended are handled; any other sender returns at
    /// once.
    /// </summary>
    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            RuleParameterExtended rp = sender as RuleParameterExtended;
            if (rp == null) return;

            // The type view model handles the change first, then the same sender and arguments are
            // forwarded to PropertyChangedHandler; exceptions from either are swallowed.
            _typeVm?.PropertyChanged(rp, _doc, RuleParameters);

            PropertyChangedHandler?.Invoke(sender, e);
        }
        catch
        {
            // ignored
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
