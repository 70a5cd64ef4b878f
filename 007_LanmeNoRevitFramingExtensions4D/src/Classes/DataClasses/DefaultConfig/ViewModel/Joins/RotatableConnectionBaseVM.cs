/*
 * Builds the editable rule parameters for one end connection of a framed host and copies the
 * user's edits back into the connection configuration held in dro. Init must run first: it records
 * the configuration type, end join type, material and instance flag, calls the base Init, then
 * sets dro, which every Create and Update method reads. Create methods add entries either straight
 * to RuleParameters or to four owned sub-collections, each attached as the ValueObject of a named
 * group parameter. Update methods find those entries again by the same name strings and write
 * their values into dro. PropertyChangedMy reacts to join-type edits by showing or hiding the
 * custom-join, common-type and link-to-wall options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Extends ComboBox-style type selection from ComponentWithTypeVM with end-connection settings.
    /// Most parameter names are GroupName plus a fixed suffix, and the lookups rebuild the same
    /// strings, so a renamed suffix must change in the Create, visibility, Update and
    /// PropertyChangedMy code together.
    /// </summary>
    public class RotatableConnectionBaseVM : ComponentWithTypeVM

    {
        /// <summary>
        /// Connection configuration being edited. It is null until Init assigns it, and every
        /// Create and Update method dereferences it, so those methods must run after Init.
        /// </summary>
        protected RotatableConnectionBase dro;
        StructuralMaterialType _mt;
        /// <summary>
        /// When true, CreateCustomJoinRuleParameters always inserts the "-- Select --" placeholder
        /// configuration; when false it does so only if the custom definition already holds items.
        /// </summary>
        bool _isInstanceConfiguration;
        /// <summary>
        /// End join type from Init; it feeds the custom join identity, the split parameters and the
        /// visibility of the core-thickness option.
        /// </summary>
        WallJoinType _endJoinType;
        ConfigurationType _ct;
        /// <summary>
        /// Fixed at construction and used only as part of the CustomJoinTypeIdentity built for the
        /// custom connection.
        /// </summary>
        readonly bool _extendEndsEnabled;
        /// <summary>
        /// Recorded by CreateSplitParameters so that UpdateSplitParameters writes the lengthen
        /// distance back only when that parameter was shown, which is only for T joins.
        /// </summary>
        bool _isTJoin;
        protected IEventAggregator _eventAggregator;

        /// <summary>
        /// Children of the splitParametersGroup parameter; holds the top and bottom plate lengthen
        /// distance.
        /// </summary>
        readonly ObservableCollectionEx<RuleParameterExtended> _splitParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Children of the frameEndNoggingSettingsParametersGroup parameter: the external end stud
        /// nogging flag and the intersection resolve type. PropertyChangedMy is attached to this
        /// collection.
        /// </summary>
        readonly ObservableCollectionEx<RuleParameterExtended> _bridgingParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Children of the frameEndOffsetParametersGroup parameter: frame host end offsets and
        /// their recalculation flags.
        /// </summary>
        readonly ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Children of sideStudOffsetParametersGroup; holds both the side stud offsets and the
        /// link-to-wall, build-in-place and element-count options.
        /// </summary>
        readonly ObservableCollectionEx<RuleParameterExtended> _sideStudOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Only stores the extend-ends flag and the event aggregator; the type filter and optional
        /// ownership predicate go to the base class. No parameters exist until Init and the Create
        /// methods run.
        /// </summary>
        public RotatableConnectionBaseVM(TypesFilter typesFilter,bool extendEndsEnabled, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate = null) : base(typesFilter, elementBelongsPredicate)
        {
            _extendEndsEnabled = extendEndsEnabled;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Fields are set before the base Init so that anything it triggers already sees them, and
        /// dro is assigned after it. The symbolic preview of the rule parameter tree is switched
        /// off for this view model.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase connectionConfig,StructuralMaterialType mt, WallJoinType endJoinType,bool isInstanceConfiguration = false)
        {
            _ct = ct;
            _endJoinType = endJoinType;
            _isInstanceConfiguration = isInstanceConfiguration;
            _mt = mt;
            Init(doc,beamCache,ct);
            dro = connectionConfig;
            RuleParameters.IsSymbolicPreviewVisible = false;
        }

        /// <summary>
        /// Builds, in order, the link-to-wall options, the split groups, the nogging group, the
        /// bridge-end resolve type and the custom join parameter. The whole body sits in one try
        /// with an empty catch, so an exception partway leaves the earlier parameters in place and
        /// the later ones missing.
        /// </summary>
        public void CreateLinkToWallRuleParameters(DefaultFrameInfo defaultFrameInfo = null, bool isVJoin = false, bool isTJoin = false)
        {
            try
            {
                // The shared group is created if absent, so this method and
                // CreateSideStudOffsetRuleParameters can run in either order and still add one
                // group.
                CreateSideStudOffsetAndBuildInPlaceGroup();

                var groupName = GroupName + "linkToWall";
                // Computed once; the three options below appear only for V joins and when this is
                // true, and link-to-wall also needs a wall host.
                var linkToWallVisible = IsLinkToWallVisible();

                // These three names must match SetLinkToWallVisibility,
                // UpdateLinkToWallRuleParameters and the mutual exclusion in PropertyChangedMy.
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateBooleanParameter(groupName + "ruleLinkToWall", Localization.GetString("globalCaptionLinkToWall"), dro.LinkToWall, linkToWallVisible && GLOBAL_STATE.IsWall() && isVJoin, groupName));
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateBooleanParameter(groupName + "ruleBuildInPlace", Localization.GetString("labelBuildInPlace"), dro.BuildInPlace, linkToWallVisible && isVJoin, groupName));
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateIntParameter(groupName + "ruleNumberOfElementsLinkOrBuild", Localization.GetString("globalCaptionTop_Plate_N"), dro.NumberOfElementsInLinkOrBuild, linkToWallVisible && isVJoin));

                // Split groups are added to RuleParameters before the nogging group; the
                // bridge-end step below needs the nogging call to have run first because it adds
                // to the collection that group holds.
                CreateSplitParameters(ct, isVJoin, isTJoin, defaultFrameInfo, _endJoinType);
                CreateFrameEndNoggingSettingsParameters(isTJoin);


                //BRIDGE END
                {
                    // The current resolve type is stored as its enum name, and each option's key
                    // is also the enum name, so UpdateFrameEndNoggingSettingsParameters can parse
                    // the selection back with UpdateEnum.
                    var element = new RuleParameterExtended
                    {
                        Name = "IntersectionResolveType",
                        Caption = FramingLocalizationUtils.GetString("globalMessageElIntersectsBoxResolveType"),
                        ValueString = Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), dro.MiscFrameEndSettings.IntersectionResolveType),
                        ToolTipDescription = "EnumDataTemplateHalfWidth"
                    };
                    element.SetDataType(typeof(string));

                    // Only values that ElementIntersectsBoundingBoxResolveTypeUtils reports as
                    // supported for a frame end of this join kind become options, each captioned
                    // by the same utility for T or non-T joins.
                    foreach (ElementIntersectsBoundingBoxResolveType val in Enum.GetValues(typeof(ElementIntersectsBoundingBoxResolveType)))
                    {
                        if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedForFrameEnd(val, isTJoin))
                            element.AddKeyValue(Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), val), ElementIntersectsBoundingBoxResolveTypeUtils.GetCaption(val, isTJoin));
                    }
                    _bridgingParameters.Add(element);
                }


                //Custom join settings
                CreateCustomJoinRuleParameters();
            }
            catch
            { }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, OPEN_ALL_TREE alone makes this true. Otherwise
        /// it needs a wall host, a configuration type other than None and WoodLog, and no custom
        /// join chosen in the first join-type parameter found. Example: wall host, WoodLog,
        /// OPEN_ALL_TREE off gives false.
        /// </summary>
        bool IsLinkToWallVisible()
        {
            return (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame) &&
                (ct != ConfigurationType.NONE) && (ct != ConfigurationType.WoodLog) && (IsCustomJoin(_ruleParameters) == false)
                || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Re-applies link-to-wall visibility after a join-type edit. It uses only the custom-join
        /// flag, the V-join flag and, for link-to-wall itself, the wall host check; a missing
        /// parameter is swallowed by the catch.
        /// </summary>
        void SetLinkToWallVisibility(bool isCustomJoin, bool isVJoin = false)
        {
            try
            {
                var groupName = GroupName + "linkToWall";

                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleLinkToWall", isCustomJoin == false && GLOBAL_STATE.IsWall() && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleBuildInPlace", isCustomJoin == false && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleNumberOfElementsLinkOrBuild", isCustomJoin == false && isVJoin);
            }
            catch
            { }
        }

        /// <summary>
        /// Stores the T-join flag, then adds the plate split or shorten parameter from
        /// TopAndBottomPlateSplitShortenVm, shown only for non-T joins, and the split-at-stud
        /// group, shown only for T joins, holding the lengthen distance.
        /// </summary>
        void CreateSplitParameters(ConfigurationType ct, bool isVJoin, bool isTJoin, DefaultFrameInfo defaultFrameInfo, WallJoinType connectionType)
        {
            _isTJoin = isTJoin;

            // Prefix for the lengthen distance name; UpdateSplitParameters rebuilds the same
            // string.
            var groupName = GroupName + "Split";
            var splitAtStudGroup = new RuleParameterExtended
            {
                IsVisible = isTJoin,
                ToolTipDescription = "Black",
                Name = "splitParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters"),
                ValueObject = _splitParameters,
            };

            if (defaultFrameInfo != null)
            {
                CustomConnectionBaseUiData contyp = null;
                // "?.Any() == false" is true only when the type list exists and is empty; a null
                // UiData or null list gives null, which is not equal to false, so contyp stays
                // null and the split view model receives null.
                if (defaultFrameInfo.TopPlateSettings.Block.UiData?.AllAvailableTypes?.Any() == false)
                {
                    contyp = new CustomConnectionBaseUiData();
                    contyp.Identity.FrameType = ct;

                    var par = new RuleParameterExtended();

                    // par is only a holder here: FillBeamTypes fills its KeyValues, which become
                    // the available types for the new UI data.
                    DefaultSettingsUtilities.FillBeamTypes(dpi, _typesFilter, GLOBAL_SETTINGS.GlobalBeamsCache, _mt, par, GLOBAL_STATE.GetFamilyFilter(dpi, ct, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), false, false);
                    contyp.AllAvailableTypes = par.KeyValues;
                }

                var splitParam = new TopAndBottomPlateSplitShortenVm(dro, defaultFrameInfo, _eventAggregator).CreateSplitParameters(isVJoin, isTJoin, contyp,connectionType);
                splitParam.IsVisible = !isTJoin;
                RuleParameters.Add(splitParam);
            }

            // Added whether or not defaultFrameInfo was given; its own visibility follows isTJoin.
            RuleParameters.Add(splitAtStudGroup);

            try
            {
                // The distance comes from the first PlateSplitData entry of the top plate; if that
                // list is empty FirstOrDefault returns null, the property access throws, the catch
                // swallows it and no lengthen parameter is added.
                var toTopAndBottomPlateLength = RuleParameterExtended.CreateLength(dpi, groupName + "rpLengthenTopBottomPlate", FramingLocalizationUtils.GetString("globalCaptionLengthenTopBottomPlate"), dro.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance, groupName: GroupName);
                toTopAndBottomPlateLength.IsVisible = isTJoin;
                toTopAndBottomPlateLength.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _splitParameters.Add(toTopAndBottomPlateLength);
            }
            catch
            { }
        }

        /// <summary>
        /// Adds the general group holding _bridgingParameters, attaches PropertyChangedMy to that
        /// collection, then adds the nogging flag, hidden for T joins.
        /// </summary>
        void CreateFrameEndNoggingSettingsParameters(bool isTJoin)
        {
            var frameEndNoggingSettingsGroup = new RuleParameterExtended
            {
                ToolTipDescription = "Black",
                Name = "frameEndNoggingSettingsParametersGroup",
                Caption = FramingLocalizationUtils.GetString("labelGeneral"),
                ValueObject = _bridgingParameters,
            };
            RuleParameters.Add(frameEndNoggingSettingsGroup);



            // A global switch chooses between a weak-event wrapper around PropertyChangedMy and a
            // direct subscription.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _bridgingParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, (h) => _bridgingParameters.PropertyChanged -= h));
            }
            else
            {
                _bridgingParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // This name has no GroupName prefix; UpdateFrameEndNoggingSettingsParameters looks it
            // up by the same literal.
            _bridgingParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleConnectNoggingToExternalFrameEndStud", Localization.GetString("globalCaptionConnectNogingToExternalWallEndStud"), dro.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud, !isTJoin));
        }

        /// <summary>
        /// Writes the edited lengthen distance back only for T joins. The read and the write both
        /// go through the first top plate PlateSplitData entry; an empty list or missing parameter
        /// throws and leaves the stored value unchanged.
        /// </summary>
        public void UpdateSplitParameters()
        {
            try
            {
                if (_isTJoin)
                {
                    var groupName = GroupName + "Split";

                    try
                    {
                        dro.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance = _splitParameters.UpdateDoubleLength(groupName + "rpLengthenTopBottomPlate", dpi, dro.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance);
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Both values share one try, so if the nogging flag lookup throws, the resolve type is not
        /// written either.
        /// </summary>
        public void UpdateFrameEndNoggingSettingsParameters()
        {
            try
            {
                dro.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud = _bridgingParameters.UpdateBoolean("ruleConnectNoggingToExternalFrameEndStud", dro.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud);
                dro.MiscFrameEndSettings.IntersectionResolveType = _bridgingParameters.UpdateEnum<ElementIntersectsBoundingBoxResolveType>("IntersectionResolveType", dro.MiscFrameEndSettings.IntersectionResolveType);
            }
            catch
            { }
        }

        /// <summary>
        /// Looks up ruleSplitType in _splitParameters; a missing entry makes Find return null and
        /// throw, and a value that is not a SplitMode name makes Enum.Parse throw.
        /// </summary>
        Split.SplitMode GetCurrentSplitType()
        {
            return (Split.SplitMode)Enum.Parse(typeof(Split.SplitMode), _splitParameters.ToList().Find(x => x.Name == "ruleSplitType").GetValueString());
        }

        /// <summary>
        /// Link-to-wall values and the split update share a try, so a missing link parameter also
        /// skips UpdateSplitParameters. The nogging and custom join updates run outside it and
        /// always execute.
        /// </summary>
        public void UpdateLinkToWallRuleParameters()
        {
            try
            {
                string linkToWalllGroupname = GroupName + "linkToWall";

                dro.LinkToWall = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall").GetValueBoolean();
                dro.BuildInPlace = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace").GetValueBoolean();
                // The current count is passed in as the argument to GetValueInteger.
                dro.NumberOfElementsInLinkOrBuild = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleNumberOfElementsLinkOrBuild").GetValueInteger(dro.NumberOfElementsInLinkOrBuild);

                UpdateSplitParameters();
            }
            catch
            { }

            UpdateFrameEndNoggingSettingsParameters();

            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Picks the two captions from the frame end type, then builds the side stud offset
        /// parameters with them.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(JoinTypeInfo jti, FrameEndType endType)
        {
            string sideToSideStudOffsetSecondCaption;
            var sideStudOffsetCaption = GetSideStudOffsetCaption(endType, out sideToSideStudOffsetSecondCaption);

            CreateSideStudOffsetRuleParameters(sideStudOffsetCaption, jti, sideToSideStudOffsetSecondCaption);
        }

        /// <summary>
        /// Checks run in order and later ones overwrite earlier captions. An end type that is both
        /// side-to-side and first virtual beam ends up with the end-extension captions.
        /// _2YSDDD0XSpecial replaces only the first caption; the second keeps whatever the earlier
        /// checks set.
        /// </summary>
        static string GetSideStudOffsetCaption(FrameEndType endType, out string sideToSideStudOffsetSecondCaption)
        {
            sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            var res = Localization.GetString("globalCaptionSideStudOffset");

            if (FrameEndTypeUtils.IsSideToSideStudOffset(endType))
            {
                res = Localization.GetString("globalCaptionSideToSideStudOffset");
            }

            if (FrameEndTypeUtils.IsFirstVirtualBeam(endType))
            {
                res = Localization.GetString("globalCaptionEndExtension");
                sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionEndExtensionSecond");
            }

            if (endType == FrameEndType._2YSDDD0XSpecial)
            {
                res = Localization.GetString("globalCaptionEndExtensionSecond");
            }

            return res;
        }

        /// <summary>
        /// Adds eight parameters to _sideStudOffsetParameters in first and second sets: offset,
        /// recalc by connection angle, bisecting offset, recalc by bisecting angle. Each has its
        /// own try, so one failure skips only that parameter. A blank second caption falls back to
        /// the default localized caption.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(string sideStudOffsetCaption, JoinTypeInfo jti, string sideToSideStudOffsetSecondCaption = "")
        {
            if (string.IsNullOrWhiteSpace(sideToSideStudOffsetSecondCaption))
            {
                sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            }


            // Ensures the group exists whichever of the two creating methods ran first.
            CreateSideStudOffsetAndBuildInPlaceGroup();

            //SideStudOffset
            try
            {
                // The offset is shown in document units and validated by
                // ValidateDoubleValuePossitive.
                var sideStudOffset = RuleParameterExtended.CreateLength(dpi, GroupName + "ruleSideStudOffset", sideStudOffsetCaption, dro.SideStudOffset, groupName: GroupName);
                sideStudOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);

                _sideStudOffsetParameters.Add(sideStudOffset);
            }
            catch
            { }

            try
            {
                // Boolean parameters built by hand store "True" or "False" from Convert.ToString;
                // SetDataType(bool) below marks how the value is interpreted.
                RuleParameterExtended ruleRecalculateSideStudOffsetByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(dro.RecalculateSideStudOffsetByConnectionAngle)
                };
                ruleRecalculateSideStudOffsetByConnectionAngle.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(ruleRecalculateSideStudOffsetByConnectionAngle);
            }
            catch
            { }


            try
            {
                // The bisecting offset reuses the first caption and is validated by ValidateDouble
                // instead of the positive-value validator used for the other offsets.
                var sideStudOffsetBisecting = RuleParameterExtended.CreateLength(dpi, GroupName + "rpSideStudOffsetBisecting", sideStudOffsetCaption, dro.SideStudOffsetBisecting, groupName: GroupName);
                sideStudOffsetBisecting.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                _sideStudOffsetParameters.Add(sideStudOffsetBisecting);
            }
            catch
            { }

            try
            {
                // The name says ByBisectingAngle while the value comes from
                // dro.RecalculateeSideStudEndOffsetByBisectionAngle;
                // UpdateSideStudOffsetRuleParameters maps it back to the same property.
                RuleParameterExtended ruleRecalculateSideStudOffsetByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(dro.RecalculateeSideStudEndOffsetByBisectionAngle)
                };
                ruleRecalculateSideStudOffsetByConnectionAngle.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(ruleRecalculateSideStudOffsetByConnectionAngle);
            }
            catch
            { }


            //SideStudOffsetSecond
            try
            {
                // The second offset set uses the second caption throughout.
                var sideStudOffsetSecond = RuleParameterExtended.CreateLength(dpi, GroupName + "ruleSideStudOffsetSecond", sideToSideStudOffsetSecondCaption, dro.SideStudOffsetSecond, groupName: GroupName);
                sideStudOffsetSecond.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                _sideStudOffsetParameters.Add(sideStudOffsetSecond);
            }
            catch
            { }

            try
            {
                RuleParameterExtended ruleRecalculateSideStudOffsetSecondByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(dro.RecalculateSideStudOffsetSecondByConnectionAngle)
                };
                ruleRecalculateSideStudOffsetSecondByConnectionAngle.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(ruleRecalculateSideStudOffsetSecondByConnectionAngle);
            }
            catch
            { }

            try
            {
                var sideStudOffsetSecondBisecting = RuleParameterExtended.CreateLength(dpi, GroupName + "ruleSideStudOffsetSecondBisecting", sideToSideStudOffsetSecondCaption, dro.SideStudOffsetSecondBisecting, groupName: GroupName);
                sideStudOffsetSecondBisecting.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                _sideStudOffsetParameters.Add(sideStudOffsetSecondBisecting);

            }
            catch
            { }


            try
            {
                // This name puts "Second" at the end, unlike its siblings; the visibility and
                // update lookups use this exact spelling.
                RuleParameterExtended ruleRecalculateSideStudOffsetSecondByConnectionAngle = new RuleParameterExtended
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(dro.RecalculateeSideStudEndOffsetSecondByBisectionAngle)
                };
                ruleRecalculateSideStudOffsetSecondByConnectionAngle.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(ruleRecalculateSideStudOffsetSecondByConnectionAngle);
            }
            catch
            { }

            // Visibility is applied right away; the default end type leaves the captions as
            // created.
            SetSideStudOffsetRuleParametersVisibility(jti);
        }

        /// <summary>
        /// Idempotent: the group is added only if no parameter with this name exists, and it holds
        /// a reference to the collection, so children added later still appear inside it.
        /// </summary>
        void CreateSideStudOffsetAndBuildInPlaceGroup()
        {
            if (RuleParameters.Any(x => x.Name == "sideStudOffsetParametersGroup") == false)
            {
                var horizontalOffsetGroup = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "sideStudOffsetParametersGroup",
                    Caption = Localization.GetString("globalCaptionEndConnectionParameters"),
                    ValueObject = _sideStudOffsetParameters,
                };
                RuleParameters.Add(horizontalOffsetGroup);
            }
        }

        /// <summary>
        /// Each lookup has its own try, so missing parameters are skipped. &amp;&amp; binds tighter
        /// than ||. Example: IsDistance true, IsVJoin false, OPEN_ALL_TREE off shows the main
        /// offset and hides its bisecting offset and both recalculation flags.
        /// </summary>
        public void SetSideStudOffsetRuleParametersVisibility(JoinTypeInfo jti, FrameEndType currentFrameEndType = FrameEndType._0Y0X0Z)
        {
            var openAll = GLOBAL_SETTINGS.OPEN_ALL_TREE;

            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").IsVisible = jti.IsDistance || openAll; } catch { }
            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").IsVisible = jti.IsDistance && jti.IsVJoin || openAll; } catch { }

            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").IsVisible = jti.IsDistance && jti.IsVJoin || openAll; } catch { }
            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").IsVisible = jti.IsDistance && jti.IsVJoin || openAll; } catch { }


            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").IsVisible = jti.IsDistanceSecond || openAll; } catch { }
            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").IsVisible = jti.IsDistanceSecond && jti.IsVJoin || openAll; } catch { }

            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").IsVisible = jti.IsDistanceSecond && jti.IsVJoin || openAll; } catch { }
            try { _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").IsVisible = jti.IsDistanceSecond && jti.IsVJoin || openAll; } catch { }

            // _0Y0X0Z is the default and means captions are left alone; any other end type
            // recomputes them. The four caption updates share one try, so a missing parameter
            // stops the rest.
            if (currentFrameEndType != FrameEndType._0Y0X0Z)
            {
                try
                {
                    string sideToSideStudOffsetSecondCaption;
                    var sideStudOffsetCaption = GetSideStudOffsetCaption(currentFrameEndType, out sideToSideStudOffsetSecondCaption);

                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").Caption = sideStudOffsetCaption;
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").Caption = sideStudOffsetCaption;

                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").Caption = sideToSideStudOffsetSecondCaption;
                    _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").Caption = sideToSideStudOffsetSecondCaption;
                }
                catch
                { }
            }

            // The group is shown only when at least one child, including the link-to-wall options,
            // is visible.
            try
            {
                var anyIsVisible = _sideStudOffsetParameters.Any(x => x.IsVisible == true);
                _ruleParameters.SetVisibilityForParameter("sideStudOffsetParametersGroup", anyIsVisible);
            }
            catch
            { }
        }

        /// <summary>
        /// Reads every side stud offset and flag back into dro; each has its own try, so a missing
        /// parameter leaves its property unchanged. Lengths are read with the current dro value
        /// passed as the argument.
        /// </summary>
        public void UpdateSideStudOffsetRuleParameters()
        {
            //SideStudOffset
            try { dro.SideStudOffset = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.SideStudOffset); } catch { }
            try { dro.SideStudOffsetBisecting = _sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.SideStudOffsetBisecting); } catch { }

            try { dro.RecalculateSideStudOffsetByConnectionAngle = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").GetValueBoolean(); } catch { }
            try { dro.RecalculateeSideStudEndOffsetByBisectionAngle = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").GetValueBoolean(); } catch { }


            //SideStudOffsetSecond
            try { dro.SideStudOffsetSecond = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.SideStudOffsetSecond); } catch { }
            try { dro.RecalculateSideStudOffsetSecondByConnectionAngle = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").GetValueBoolean(); } catch { }

            try { dro.SideStudOffsetSecondBisecting = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.SideStudOffsetSecondBisecting); } catch { }
            try { dro.RecalculateeSideStudEndOffsetSecondByBisectionAngle = _sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").GetValueBoolean(); } catch { }
        }


        /// <summary>
        /// Blocking parameters go straight into RuleParameters, not into a group. For an L join
        /// whose blocking offset is hidden, the offset flag is set to True, and
        /// UpdateBlockRuleParameters reads it regardless of visibility, so it is saved as true.
        /// </summary>
        public void CreateBlockRuleParameters(JoinTypeInfo jti, bool isLJoin = false)
        {
            try
            {
                var blockLength = RuleParameterExtended.CreateLength(dpi, GroupName + "ruleBlockLength", Localization.GetString("globalCaptionBlockLength"), dro.BlockLength, groupName: GroupName);
                blockLength.IsVisible = jti.IsBlockingLength;
                blockLength.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                RuleParameters.Add(blockLength);
            }
            catch
            { }

            try
            {
                var blockMaxSpacing = RuleParameterExtended.CreateLength(dpi, GroupName + "ruleSideBlockSpacing", Localization.GetString("globalCaptionBlockSpacing"), dro.BlockMaxSpacing, groupName: GroupName);
                blockMaxSpacing.IsVisible = jti.IsBlocking;
                blockMaxSpacing.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                RuleParameters.Add(blockMaxSpacing);
            }
            catch
            { }

            try
            {
                var blockOffset = new RuleParameterExtended
                {
                    IsVisible = jti.IsBlockingOffset,
                    Group = GroupName,
                    Name = GroupName + "ruleBlockBottomOffset",
                    Caption = Localization.GetString("globalCaptionBlockBottomOffset"),
                    ValueString = Convert.ToString(dro.BlockBottomOffset)
                };
                if (isLJoin && jti.IsBlockingOffset == false)
                {
                    blockOffset.ValueString = Convert.ToString(true);
                }
                blockOffset.SetDataType(typeof(bool));

                _ruleParameters.Add(blockOffset);
            }
            catch
            { }
        }

        /// <summary>
        /// Re-applies blocking visibility for a new join type; each lookup has its own try.
        /// </summary>
        public void SetBlockingRuleParametersVisibility(JoinTypeInfo jti)
        {
            try { RuleParameters.First(x => x.Name == GroupName + "ruleBlockLength").IsVisible = jti.IsBlockingLength; } catch { }
            try { RuleParameters.First(x => x.Name == GroupName + "ruleSideBlockSpacing").IsVisible = jti.IsBlocking; } catch { }
            try { RuleParameters.First(x => x.Name == GroupName + "ruleBlockBottomOffset").IsVisible = jti.IsBlockingOffset; } catch { }
        }

        /// <summary>
        /// Copies blocking length, spacing and bottom-offset flag back into dro, each
        /// independently.
        /// </summary>
        public void UpdateBlockRuleParameters()
        {
            try { dro.BlockLength = RuleParameters.First(x => x.Name == GroupName + "ruleBlockLength").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.BlockLength); } catch { }
            try { dro.BlockMaxSpacing = RuleParameters.First(x => x.Name == GroupName + "ruleSideBlockSpacing").GetLenghtValueDoubleFromDoubleOfFractional(dpi, dro.BlockMaxSpacing); } catch { }
            try { dro.BlockBottomOffset = RuleParameters.First(x => x.Name == GroupName + "ruleBlockBottomOffset").GetValueBoolean(); } catch { }
        }



        /// <summary>
        /// Builds the frame extension group. Offsets are shown negated and
        /// UpdateFrameEndOffsetRuleParameters negates them back: a stored FrameHostEndOffset of -50
        /// shows as 50, and entering 30 stores -30. All steps share one try, so a failure drops the
        /// remaining parameters.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                var frameOffsetGroup = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "frameEndOffsetParametersGroup",
                    Caption = Localization.GetString("globalCaptionFrameExtensionParameters"),
                    ValueObject = _frameEndOffsetParameters,
                };
                RuleParameters.Add(frameOffsetGroup);

                var addCoreThicknessToFrameHostOffset = RuleParameterExtended.CreateBooleanParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset", Localization.GetString("globalCaptionAddCoreThicknessToFrameHostOffset"), dro.AddCoreThicknessToFrameHostEndOffset);
                // The core-thickness option is shown only for a butt L join on a configuration
                // that is not a main frame, and only while OPEN_ALL_TREE is set.
                addCoreThicknessToFrameHostOffset.IsVisible = WallJoinTypeUtils.IsButtLJoin(_endJoinType) && ConfigurationTypeUtils.IsMainFrame(_ct) == false && GLOBAL_SETTINGS.OPEN_ALL_TREE;
                _frameEndOffsetParameters.Add(addCoreThicknessToFrameHostOffset);

                var frameEndOffset = RuleParameterExtended.CreateLength(dpi, GroupName + "rpFrameHostEndOffset", Localization.GetString("globalCaptionFrameHostEndOffset"), -dro.FrameHostEndOffset, groupName: GroupName);
                frameEndOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(frameEndOffset);

                RuleParameterExtended ruleRecalculateFrameHostEndOffsetByConnectionAngle = new RuleParameterExtended
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(dro.RecalculateEndOffsetByConnectionAngle)
                };
                ruleRecalculateFrameHostEndOffsetByConnectionAngle.SetDataType(typeof(bool));

                _frameEndOffsetParameters.Add(ruleRecalculateFrameHostEndOffsetByConnectionAngle);

                // The secondary offset and both recalculation flags follow the caller's flag, or
                // OPEN_ALL_TREE.
                var frameEndOffsetSecond = RuleParameterExtended.CreateLength(dpi, GroupName + "rpFrameHostEndOffsetSecond", Localization.GetString("globalCaptionFrameHostEndOffsetSecondary"), -dro.FrameHostEndOffsetSecond, groupName: GroupName);
                frameEndOffsetSecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                frameEndOffsetSecond.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(frameEndOffsetSecond);

                RuleParameterExtended ruleRecalculateFrameHostEndOffsetByBisectingAngle = new RuleParameterExtended
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle"),
                    ValueString = Convert.ToString(dro.RecalculateEndOffsetByBisectionAngle)
                };
                ruleRecalculateFrameHostEndOffsetByBisectingAngle.SetDataType(typeof(bool));

                _frameEndOffsetParameters.Add(ruleRecalculateFrameHostEndOffsetByBisectingAngle);

                // The main-frame-stud recalculation flag is shown when frame end splits are
                // enabled for the configuration type, that type is not None and the host is a
                // wall, or when OPEN_ALL_TREE is set.
                RuleParameterExtended ruleRecalculateFrameHostEndOffsetByMainFrame = new RuleParameterExtended
                {
                    IsVisible = ((GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(ct, dpi) && ct != ConfigurationType.NONE && GLOBAL_STATE.IsWall())) || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud"),
                    ValueString = Convert.ToString(dro.RecalculateFrameEndOffsetByMainFrame)
                };
                ruleRecalculateFrameHostEndOffsetByMainFrame.SetDataType(typeof(bool));

                _frameEndOffsetParameters.Add(ruleRecalculateFrameHostEndOffsetByMainFrame);
            }
            catch
            { }
        }

        /// <summary>
        /// Reads frame extension values back into dro, each in its own try. The negated current
        /// value is passed to the reader and the result negated again, so the stored sign
        /// convention is kept.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                dro.AddCoreThicknessToFrameHostEndOffset = _frameEndOffsetParameters.FindParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset").GetValueBoolean();
            }
            catch
            { }

            try { dro.FrameHostEndOffset = -_frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffset").GetLenghtValueDoubleFromDoubleOfFractional(dpi, -dro.FrameHostEndOffset); } catch { }
            try { dro.FrameHostEndOffsetSecond = -_frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond").GetLenghtValueDoubleFromDoubleOfFractional(dpi, -dro.FrameHostEndOffsetSecond); } catch { }

            try { dro.RecalculateFrameEndOffsetByMainFrame = _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud").GetValueBoolean(); } catch { }
            try { dro.RecalculateEndOffsetByConnectionAngle = _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean(); } catch { }
            try { dro.RecalculateEndOffsetByBisectionAngle = _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean(); } catch { }
        }

        /// <summary>
        /// Handles edits in three independent steps: link-to-wall and build-in-place exclude each
        /// other, join-type changes switch the custom join and common type options, and the side
        /// stud offset group's visibility is recomputed from its children.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var linkToWalllGroupname = GroupName + "linkToWall";


                var param = sender as RuleParameterExtended;
                if (param != null)
                {

                    // Turning link-to-wall on turns build-in-place off if it was on; the next
                    // block does the reverse, so at most one stays true after an edit.
                    if (param.Name.StartsWith(linkToWalllGroupname + "ruleLinkToWall"))
                    {
                        if (param.GetValueBoolean() == true)
                        {
                            var pair = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace");
                            if (pair.GetValueBoolean() == true)
                            {
                                pair.ValueString = false.ToString();
                            }
                        }
                    }


                    if (param.Name.StartsWith(linkToWalllGroupname + "ruleBuildInPlace"))
                    {
                        if (param.GetValueBoolean() == true)
                        {
                            var pair = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall");
                            if (pair.GetValueBoolean() == true)
                            {
                                pair.ValueString = false.ToString();
                            }
                        }
                    }



                    try
                    {
                        // These four names are the join-type selectors; the same list drives
                        // IsCustomJoin for a whole collection.
                        if (param.Name == "FreeEndType" || param.Name == "ruleLeftWallEndType" || param.Name == "ruleTJoinType" || param.Name == "ruleVJoinType")
                        {

                            var isCustomJoinNewVal = IsCustomJoin(param);
                            _ruleParameters.SetVisibilityForParameter("customJoinRuleParameter", isCustomJoinNewVal);

                            // With a custom join selected, its parameter is shown and the
                            // LNonRotatableType and CommonTypeInfoBase parameters are hidden;
                            // choosing a standard join reverses this. Material parameters are
                            // hidden in both cases.
                            _ruleParameters.SetVisibilityForParametersStartingWith("LNonRotatableType", isCustomJoinNewVal == false);
                            _ruleParameters.SetVisibilityForParametersStartingWith("CommonTypeInfoBase", isCustomJoinNewVal == false);

                            _ruleParameters.SetVisibilityForParametersContaining("ruleMaterial", false);

                            // The V-join flag is true only when the edited parameter is
                            // ruleVJoinType, so editing any other join-type parameter hides the
                            // V-join-only link options.
                            SetLinkToWallVisibility(isCustomJoinNewVal, param.Name == "ruleVJoinType");
                        }
                    }
                    catch
                    { }



                    try
                    {
                        // Skipped when the edited parameter is the group itself. Visibility here
                        // also turns on with OPEN_ALL_TREE.
                        if (param.Name != "sideStudOffsetParametersGroup")
                        {
                            var sideStudOffsetGroup = _ruleParameters.FindParameter("sideStudOffsetParametersGroup");
                            if (sideStudOffsetGroup != null)
                            {
                                var anyIsVisible = _sideStudOffsetParameters.Any(x => x.IsVisible == true) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                                sideStudOffsetGroup.IsVisible = anyIsVisible;
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A value starting with F has every F replaced by an underscore before parsing, not only
        /// the first, so FAF becomes _A_. ruleTJoinType parses as TJoinType, all other names as
        /// FrameEndType; a parse failure returns false.
        /// </summary>
        static bool IsCustomJoin(RuleParameterExtended rp)
        {
            try
            {
                var value = rp.GetValueString();
                if (value.StartsWith("F"))
                {
                    value = value.Replace("F", "_");
                }

                if (rp.Name == "ruleTJoinType")
                {
                    return TJoinTypeUtils.IsCustomJoin((TJoinType)Enum.Parse(typeof(TJoinType), value));
                }

                return FrameEndTypeUtils.IsCustomJoin((FrameEndType)Enum.Parse(typeof(FrameEndType), value));
            }
            catch
            { }

            return false;
        }


        /// <summary>
        /// Checks the join-type names in this fixed order and lets the first one present decide;
        /// later ones are ignored. None present, or an exception, gives false.
        /// </summary>
        static bool IsCustomJoin(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                List<string> names = new List<string> { "FreeEndType", "ruleLeftWallEndType", "ruleTJoinType", "ruleVJoinType" };

                foreach (var param in names)
                {
                    var rp = ruleParameters.FindParameter(param);
                    if (rp != null)
                    {
                        return IsCustomJoin(rp);
                    }
                }
            }
            catch
            { }

            return false;
        }


        /// <summary>
        /// Shorten gives the shorten-at-stud label; every other split mode gives the split-at-stud
        /// label.
        /// </summary>
        string GetSplitAtStudCaption(Split.SplitMode splitType)
        {
            if (splitType == Split.SplitMode.Shorten)
            {
                return FramingLocalizationUtils.GetString("labelShortenAtStud");
            }
            return FramingLocalizationUtils.GetString("labelSplitAtStud");
        }

        /// <summary>
        /// Enabled maps to ReadOnly inverted; a null parameter is ignored.
        /// </summary>
        void SetEnabled(RuleParameterExtended rp, bool isEnabled)
        {
            if (rp != null)
                rp.ReadOnly = !isEnabled;
        }

        /// <summary>
        /// Prepares dro.CustomConnection for editing and wraps it in the customJoinRuleParameter
        /// whose visibility PropertyChangedMy toggles. It has no try of its own, so exceptions
        /// reach the caller's catch.
        /// </summary>
        public void CreateCustomJoinRuleParameters()
        {
            var customJoinVM = new RuleParameterExtended();

            // UI data and definition receive equal identities built from the end join type,
            // extend-ends flag and configuration type; the default lookup below uses the same
            // identity.
            dro.CustomConnection.UiData.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);
            dro.CustomConnection.Definition.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);

            customJoinVM.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
            // Family symbols are filled into a new ComboBoxRevitVM, which is then shared with the
            // custom connection and used as the item source for each join item's own combo box
            // below.
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(dpi, _typesFilter, GlobalBeams, _mt, customJoinVM, GLOBAL_STATE.GetFamilyFilter(dpi, ct, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), false, false);

            dro.CustomConnection.ComboBoxRevitVMDataContext = customJoinVM.ComboBoxRevitVMDataContext;

            // A definition with no configuration name is replaced by the default for this
            // identity, or an empty one, converted with the existing definition passed in.
            if (string.IsNullOrWhiteSpace(dro.CustomConnection.Definition.ConfigurationName))
            {
                dro.CustomConnection.Definition = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(CustomJoinVmRepository.GetDefaultConfigThenEmpty(new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct)), dro.CustomConnection.Definition);
            }


            CustomConnectionBaseBase newConfig = null;
            // The condition reduces to _isInstanceConfiguration or a non-empty definition. The
            // placeholder is a converted copy of the current definition, named "-- Select --" with
            // GUID "-1", and sits at index 0 of the configuration list.
            if (_isInstanceConfiguration || (_isInstanceConfiguration == false && dro.CustomConnection.Definition.Items.Count > 0))
            {
                newConfig = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(dro.CustomConnection.Definition, dro.CustomConnection.Definition, dro.CustomConnection);
                newConfig.ConfigurationName = Localization.GetString("listItemSelect", "-- Select --");
                newConfig.GUID = "-1";
                newConfig.IsConfigurationTypesValid = true;
                dro.CustomConnection.UiData.AllAvailableConfigurations.Insert(0, newConfig);
            }

            // Every item and, when present, its join item's type definition get the document
            // reference, so the later UpdateTypeInfo calls have a document to work with.
            dro.CustomConnection.Definition.Items.ForEachExt(x => x.TypeDefinition._doc = dpi);
            dro.CustomConnection.Definition.Items.Where(x => x.JoinItemDefinition?.TypeDefinition != null).ForEachExt(x => x.JoinItemDefinition.TypeDefinition._doc = dpi);
            // Each item gets its own ComboBoxRevitVM built from the shared item list and the
            // item's TypeUID.
            dro.CustomConnection.Definition.Items.ForEachExt(x => x.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(dro.CustomConnection.ComboBoxRevitVMDataContext.Items, x.TypeDefinition.TypeUID));

            // The preview lists the join item definitions in the same order as the definition
            // items.
            dro.CustomConnection.UiData.PreviewData = new CustomJoinVm()
            {
                Items = new ObservableCollectionEx<ItemInJoinVm>(dro.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition))
            };

            // The callback raises a property change for AllAvailableConfigurations on the UI data,
            // held through a WeakAction.
            dro.CustomConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction(() => { dro.CustomConnection.UiData.OnPropertyChanged("AllAvailableConfigurations"); });

            dro.CustomConnection.Definition._eventAggregator = _eventAggregator;

            var customJoin = new RuleParameterExtended();
            customJoin.Name = "customJoinRuleParameter";
            customJoin.ValueObject = dro.CustomConnection;

            RuleParameters.Add(customJoin);
        }

        /// <summary>
        /// Refreshes type information for each custom join item and its join item's type
        /// definition, and copies DepthByLayer into IsDepthDefinedByExternalSources. One try covers
        /// the loop, so an exception on one item leaves the rest unrefreshed.
        /// </summary>
        void UpdateCustomJoinParameters()
        {
            try
            {
                foreach (var it in dro.CustomConnection.Definition.Items)
                {
                    it.TypeDefinition.UpdateTypeInfo(dpi, false, false);
                    it.TypeDefinition.IsDepthDefinedByExternalSources = it.JoinItemDefinition.DepthByLayer;

                    if (it.JoinItemDefinition?.TypeDefinition != null)
                    {
                        it.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(dpi, false, false);
                        it.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = it.JoinItemDefinition.DepthByLayer;
                    }
                }
            }
            catch { }
        }
    }
}
