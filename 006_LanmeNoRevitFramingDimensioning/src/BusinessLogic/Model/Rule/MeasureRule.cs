/*
 * Describes one dimensioning rule that is built with one MeasureDetails entry per view type plus a
 * separate nearest-element entry, and that XmlSerializer saves and loads. Category and GroupId
 * together drive everything the user sees: the translated caption in Name, the preview-image
 * folder, and the group checks near the end that decide which filters show. SetupImagePaths
 * derives every preview URI from Category, GroupId, IsPointBased and MeasureDetails and stores the
 * results on the detail objects, so it must run after those are final. SetupTextNoteSettings and
 * SetupTagTypes move state between the rule-wide GeneralTextNoteSettings and the per-view details,
 * so GeneralTextNoteSettings must be set before either runs.
 */
#region usings

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.Common;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.WorkshopDrawings.TextNote;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using System.Linq;
using System.Runtime.CompilerServices;
using System;
#endregion

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
   /// <summary>
   /// Registers the derived RebarMeasureRule with XmlSerializer, so a rule of that type held where
   /// a MeasureRule is expected still writes and reads back as the derived type.
   /// </summary>
   [XmlInclude(typeof(RebarMeasureRule))]
    public class MeasureRule : IRuleTaggingMeasure
    {
        /// <summary>
        /// Backed by _displayName, which starts as an empty string rather than null.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        /// <summary>
        /// Initialize gives this a fresh Guid on every construction. When XmlSerializer loads a
        /// rule, it runs the parameterless constructor first and then assigns properties, so the
        /// saved value replaces the fresh one.
        /// </summary>
        public Guid ID { get; set; }

        #region Constructors

        /// <summary>
        /// Builds a rule with one MeasureDetails per element position in the view (Horizontal to
        /// NearestElement; the plan, 3D and elevation view types after them get no tab). XmlSerializer also
        /// needs this parameterless constructor, and a saved MeasureDetails array replaces the
        /// generated one on load.
        /// </summary>
        public MeasureRule()
            : this(System.Enum.GetValues(typeof(ElementViewType)).Cast<ElementViewType>().Where(v => v <= ElementViewType.NearestElement)) { }

        private string _displayName = "";
        /// <summary>
        /// Holds -1 as the unset marker, which the FilterParameterCategory getter replaces on first
        /// read.
        /// </summary>
        BuiltInCategory _filterParameterCategory = (BuiltInCategory)(-1);

        /// <summary>
        /// Initialize runs first, then Category and GroupId are both set to -1. Name maps that pair
        /// to the undefined caption, and InitImagePaths returns early for it, so no images are
        /// assigned.
        /// </summary>
        public MeasureRule(IEnumerable<ElementViewType> availableViews)
        {
            Initialize(availableViews);
            Category = -1L;
            GroupId = -1;
        }

        #endregion Constructors

        #region Public Properties

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Chooses a translation key from Category, and only OST_Parts and the -1 category
                // also look at GroupId. Example: OST_Parts with GroupId -99 gives the
                // part-openings caption, and any other GroupId gives the parts caption. With
                // Category -1, only GroupIds 1, 2, 4 and 6 have captions, so GroupId 3 or 11 falls
                // to the undefined caption, as does any category not listed.
                switch (Category)
                {
                    case (long)BuiltInCategory.OST_StructuralFraming:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionStructuralFraming").ToString();
                    case (long)BuiltInCategory.OST_Walls:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionWalls").ToString();
                    case (long)BuiltInCategory.OST_Parts:
                        if (GroupId == -99)
                            return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionPartOpenings").ToString();

                        else
                            return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionParts").ToString();
                    case (long)BuiltInCategory.OST_Windows:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionWindows").ToString();
                    case (long)BuiltInCategory.OST_Doors:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionDoors").ToString();
                    case (long)BuiltInCategory.OST_DuctCurves:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionDucts").ToString();
                    case (long)BuiltInCategory.OST_PipeCurves:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionPipeCurves").ToString();
                    case (long)BuiltInCategory.OST_CableTray:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionCableTrays").ToString();
                    case (long)BuiltInCategory.OST_Conduit:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionConduits").ToString();
                    case (long)BuiltInCategory.OST_DuctFitting:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionDuctFittings").ToString();
                    case (long)BuiltInCategory.OST_PipeFitting:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionPipeFittings").ToString();
                    case (long)BuiltInCategory.OST_ConduitFitting:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionConduitFittings").ToString();
                    case (long)BuiltInCategory.OST_CableTrayFitting:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionCableTrayFittings").ToString();
                    case (long)BuiltInCategory.OST_StructuralFoundation:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionStructuralFoundations").ToString();
                    case (long)BuiltInCategory.OST_Floors:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionFloors").ToString();
                    case (long)BuiltInCategory.OST_Rooms:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionRooms").ToString();
                    case (long)BuiltInCategory.OST_Assemblies:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionAssemblies").ToString();
                    case (long)BuiltInCategory.OST_Stairs:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionStairs").ToString();
                    case (long)BuiltInCategory.OST_Rebar:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionRebar").ToString();
                    case (long)BuiltInCategory.OST_ElectricalFixtures:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionElectricalFixtures").ToString();
                    case (long)BuiltInCategory.OST_MechanicalEquipment:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionMechanicalEquipment").ToString();
                    case (long)BuiltInCategory.OST_SpecialityEquipment:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionSpecialityEquipment").ToString();
                    case (long)BuiltInCategory.OST_Grids:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionGrids").ToString();
                    case (long)BuiltInCategory.OST_Levels:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionLevels").ToString();
                    case -1L:
                        switch (GroupId)
                        {
                            case 1:
                                return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionFaceBasedDetails").ToString();
                            case 2:
                                return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalPointBasedElements").ToString();
                            case 4:
                                return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionColumns").ToString();
                            case 6:
                                return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionLineBasedElements").ToString();
                            default:
                                return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionUndefined").ToString();
                        }
                    default:
                        return FramingDimensioningTranslationProvider.TranslationProvider.Translate("globalCaptionUndefined").ToString();
                }
            }
        }

        /// <summary>
        /// Holds a Revit BuiltInCategory value as a long, or -1 when the rule is keyed by GroupId
        /// instead.
        /// </summary>
        public long Category { get; set; }
        /// <summary>
        /// Read together with Category. Under OST_Parts, -99 marks part openings as IsPartOpenings
        /// tests, and with Category -1 the values 1, 2, 3, 4, 6 and 11 drive the group checks at
        /// the end of the class.
        /// </summary>
        public int GroupId { get; set; }
        public bool IsPointBased { get; set; }
        public MainTextNoteSettings GeneralTextNoteSettings { get; set; }
        public CommonMeasureDetails CommonDetails { get; set; }

        /// <summary>
        /// The getter recomputes the value from DefaultMeasureConfigurationFactory and stores it
        /// whenever it is still -1 or IsMultiCategoryFiltersAvailable is false. A value assigned
        /// through the setter therefore survives only for groups that allow multi-category filters.
        /// </summary>
        public BuiltInCategory FilterParameterCategory
        {
            get
            {
                if ((long)_filterParameterCategory == -1L || !IsMultiCategoryFiltersAvailable())
                {
                    _filterParameterCategory = (BuiltInCategory)DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(this);
                }
                return _filterParameterCategory;
            }
            set
            {
                _filterParameterCategory = value;
            }
        }

        /// <summary>
        /// Holds one entry per view type the rule was built for. Initialize always fills it, and
        /// DetailsCount, the setup methods and HasAnyMeasure read it without a null check.
        /// </summary>
        public MeasureDetails[] MeasureDetails { get; set; }
        /// <summary>
        /// Kept apart from MeasureDetails, and Initialize always gives it
        /// ElementViewType.NearestElement.
        /// </summary>
        public MeasureNearDetailsDetails MeasureNearDetails { get; set; }

        public int DetailsCount
        {
            get
            {
                // GetImagePathName compares this count with 1 to tell single-view rules from
                // multi-view ones.
                return MeasureDetails.Count();
            }
        }

        /// <summary>
        /// Copies one switch into every view: text notes are enabled on all five detail groups when
        /// the rule-wide settings create either text notes or tags. Example: CreateTextNotes false
        /// and CreateTags true gives true everywhere, and both false gives false everywhere. The
        /// cast throws InvalidCastException if TextNoteSettings does not derive from
        /// TextNoteGeneralSettingsBase.
        /// </summary>
        public void SetupTextNoteSettings()
        {
            foreach (var md in MeasureDetails)
            {
                var status = ((TextNoteGeneralSettingsBase)GeneralTextNoteSettings.TextNoteSettings).CreateTextNotes ||
                             ((TextNoteGeneralSettingsBase)GeneralTextNoteSettings.TextNoteSettings).CreateTags;

                // The chained assignment writes the same status value to all five groups of this
                // view.
                md.VerticalDetails.CreateTextNotes =
                    md.TotalDiagonalDetails.CreateTextNotes =
                    md.LengthDetails.CreateTextNotes =
                    md.HorizontalDetails.CreateTextNotes =
                    md.DiagonalAcrossDetails.CreateTextNotes = status;
            }
        }

        /// <summary>
        /// Copies a tag type from the per-view details up to the rule-wide text note settings when
        /// the rule-wide one has the "-1" Id. The rule-wide Id is read again on each pass, so
        /// whether later views are also imported depends on the Id that ImportTagTypeFromOldConfigs
        /// leaves behind.
        /// </summary>
        public void SetupTagTypes()
        {
            for (int i = 0; i < MeasureDetails.Length; i++)
            {
                var item = MeasureDetails[i];

                // A null rule-wide TagType makes this comparison false, so nothing is imported in
                // that case.
                if (GeneralTextNoteSettings.TextNoteSettings.TagType?.Id == "-1")
                {
                    // A view whose TagType is null also passes this check, because null is not
                    // equal to "-1", and its null TagType is then passed to the import.
                    if (item.TagType?.Id != "-1")
                    {
                        GeneralTextNoteSettings.TextNoteSettings.ImportTagTypeFromOldConfigs(item.TagType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any view asks for a horizontal, vertical, length, across-diagonal or
        /// total-diagonal dimension, or the nearest-element entry asks for a horizontal or vertical
        /// one. The first three groups are read directly, while the diagonal groups and the
        /// nearest-element parts go through null checks, so a missing object there counts as not
        /// measured.
        /// </summary>
        public bool HasAnyMeasure()
        {
            return MeasureDetails.Any(m => m.HorizontalDetails.Measure
                       || m.VerticalDetails.Measure
                       || m.LengthDetails.Measure
                       || m.DiagonalAcrossDetails?.Measure == true
                       || m.TotalDiagonalDetails?.Measure == true)
                   || MeasureNearDetails?.HorizontalDetails.Measure == true
                   || MeasureNearDetails?.VerticalDetails?.Measure == true;
        }



        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Setup shared by both constructors: it creates a new ID, default common details, one
        /// MeasureDetails per requested view in the order given, the nearest-element entry and
        /// default text note settings. Duplicate view types in availableViews give duplicate
        /// entries. Diagonal views get both the left and right sides on their length, across and
        /// total-diagonal groups, so diagonal dimensions start on both sides.
        /// </summary>
        private void Initialize(IEnumerable<ElementViewType> availableViews)
        {
            ID = Guid.NewGuid();
            CommonDetails = new CommonMeasureDetails();
            MeasureDetails = availableViews.Select(v => new MeasureDetails { ViewType = v }).ToArray();
            MeasureNearDetails = new MeasureNearDetailsDetails { ViewType = ElementViewType.NearestElement };

            MeasureDetails.Where(m => m.ViewType == ElementViewType.Diagonal).ForEachExt(m =>
            {
                m.LengthDetails.MeasurementsSide = MeasureSide.Left | MeasureSide.Right;
                m.DiagonalAcrossDetails.MeasurementsSide = MeasureSide.Left | MeasureSide.Right;
                m.TotalDiagonalDetails.MeasurementsSide = MeasureSide.Left | MeasureSide.Right;
            });
            GeneralTextNoteSettings = new MainTextNoteSettings();
        }

        /// <summary>
        /// Picks the preview folder name for one view by running the tests in a fixed order, and
        /// the first match wins. A rule that is not point based and has more than one view always
        /// uses the general map, even for OST_Parts, so the parts map and the point-based-details
        /// map apply only to point-based or single-view rules. Example: a point-based rule with
        /// Category -1 and GroupId 2 asked for Section reaches the fourth test and gets "elements
        /// in view". A multi-view walls rule asked for Horizontal gets "horizontal elements".
        /// </summary>
        private string GetImagePathName(MeasureRule rule, ElementViewType viewType)
        {
            if (!rule.IsPointBased && rule.DetailsCount > 1)
            {
                return GetTabPathNamesMap()[viewType];
            }

            if (rule.Category == (long)BuiltInCategory.OST_Parts)
            {
                // Each lookup indexes the dictionary directly, so a view type missing from the
                // chosen map throws KeyNotFoundException. For example, the parts map has no
                // Vertical or Diagonal entry.
                return GetPartTabPathNamesMap()[viewType];
            }

            if (rule.IsFaceOrHostPointBasedDetails())
            {
                return GetPointBasedDetailsTabPathNamesMap()[viewType];
            }
            if (rule.IsPointBased || rule.DetailsCount == 1)
            {
                if (viewType == ElementViewType.Section)
                {
                    return "elements in view";
                }
            }

            return GetTabPathNamesMap()[viewType];
        }

        /// <summary>
        /// For parts, only the front, section and nearest-element views have folders.
        /// </summary>
        private Dictionary<ElementViewType, string> GetPartTabPathNamesMap()
        {
            return new Dictionary<ElementViewType, string>
            {
                {ElementViewType.Horizontal, "front view"},
                {ElementViewType.Section, "section view"},
                {ElementViewType.NearestElement, "to nearest element"},
            };
        }

        /// <summary>
        /// Folder names for face-based and hosted point-based details, one for each kind of side
        /// face a view measures on.
        /// </summary>
        private Dictionary<ElementViewType, string> GetPointBasedDetailsTabPathNamesMap()
        {
            return new Dictionary<ElementViewType, string>
            {
                {ElementViewType.Horizontal, "on vertical side faces"},
                {ElementViewType.Vertical, "on horizontal side faces"},
                {ElementViewType.Diagonal, "on diagonal side faces"},
                {ElementViewType.Section, "on front faces"},
                {ElementViewType.ParallelSection, "parallel in view"},
                {ElementViewType.NearestElement, "to nearest element"},
            };
        }

        /// <summary>
        /// Default folder names, also used for any rule that the earlier tests in GetImagePathName
        /// do not catch.
        /// </summary>
        private Dictionary<ElementViewType, string> GetTabPathNamesMap()
        {
            return new Dictionary<ElementViewType, string>
            {
                {ElementViewType.Horizontal, "horizontal elements"},
                {ElementViewType.Vertical, "vertical elements"},
                {ElementViewType.Section, "element sections"},
                {ElementViewType.Diagonal, "diagonal elements"},
                {ElementViewType.ParallelSection, "parallel in view"},
                {ElementViewType.NearestElement, "to nearest element"},
            };
        }

        /// <summary>
        /// Treats GroupIds 1 and 11 as face based.
        /// </summary>
        public bool IsPointFaceBasedRule()
        {
            return GroupId == 1 || GroupId == 11;
        }

        /// <summary>
        /// Must run after Category, GroupId, IsPointBased and MeasureDetails are settled. Each view
        /// entry gets its own folder name. The nearest-element entry is then resolved the same way
        /// through its NearestElement view type, which every map contains.
        /// </summary>
        public void SetupImagePaths()
        {
            MeasureDetails.ForEachExt(m =>
            {
                var tabName = GetImagePathName(this, m.ViewType);
                InitImagePaths(Category, GroupId, tabName, m);
            });

            var tabName2 = GetImagePathName(this, MeasureNearDetails.ViewType);
            InitImagePaths(Category, GroupId, tabName2, measureNearDetailsDetails: MeasureNearDetails);
        }

        /// <summary>
        /// Builds each preview URI from the base path, the category folder, the tab folder and the
        /// file name. It writes them to whichever detail object is passed: either, both or neither.
        /// </summary>
        private void InitImagePaths(long categoryId, int groupId, string tabName, MeasureDetails measureDetails = null,
            MeasureNearDetailsDetails measureNearDetailsDetails = null)
        {
            // Revit built-in category ids are negative and below -1, so any real category passes.
            // A rule with Category -1 gets images only when GroupId is positive. Example: the
            // constructor defaults of -1 and -1 return here and leave every ImagePath unset.
            if (categoryId >= -1L && groupId <= 0)
            {
                return;
            }

            // A WPF pack URI into another assembly's resources; the category and tab names below
            // become folder names inside it.
            var uriCommon = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Resources/PreviewImages/SmartDimensions/DimensionTypeImages";

            var categoryName = GetImagePathNameByCategory(categoryId, groupId);

            // Example: a walls rule with tab "horizontal elements" gives .../walls/horizontal
            // elements/horizontal dim.png. All five paths share that folder and differ only in the
            // file name.
            var pathH = uriCommon + "/" + categoryName + "/" + tabName + "/horizontal dim.png";
            var pathV = uriCommon + "/" + categoryName + "/" + tabName + "/vertical dim.png";
            var pathL = uriCommon + "/" + categoryName + "/" + tabName + "/along dim.png";
            var pathA = uriCommon + "/" + categoryName + "/" + tabName + "/across dim.png";
            var pathT = uriCommon + "/" + categoryName + "/" + tabName + "/diagonal dim.png";

            if (measureDetails != null)
            {
                measureDetails.HorizontalDetails.ImagePath = pathH;
                measureDetails.VerticalDetails.ImagePath = pathV;
                measureDetails.LengthDetails.ImagePath = pathL;
                measureDetails.DiagonalAcrossDetails.ImagePath = pathA;
                measureDetails.TotalDiagonalDetails.ImagePath = pathT;

                // The rule-wide grouping image gets the same value on every call, while each view
                // also gets its own larger grouping image.
                CommonDetails.GroupingConfig.ImagePath = uriCommon + "/grouping/grouping 120x68.png";
                measureDetails.Grouping.ImagePath = uriCommon + "/grouping/grouping 120x120.png";
            }

            if (measureNearDetailsDetails != null)
            {
                // The nearest-element entry has only horizontal and vertical groups, so the along,
                // across and diagonal paths go unused here.
                measureNearDetailsDetails.HorizontalDetails.ImagePath = pathH;
                measureNearDetailsDetails.VerticalDetails.ImagePath = pathV;
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Maps the rule to its preview category folder. The GroupId parameter hides the property
        /// of the same name, so the value passed in is the one tested. Several categories share a
        /// folder: windows, doors, fittings and foundations use point based elements, and ducts and
        /// cable trays use line based elements. Three equipment categories use their enum names as
        /// folder names, and anything unlisted, including Category -1 with GroupId 3 or 11, gets
        /// "undefined".
        /// </summary>
        private string GetImagePathNameByCategory(long categoryId, int GroupId)
        {
            switch (categoryId)
            {
                case (long)BuiltInCategory.OST_StructuralFraming:
                    return "line based elements";
                case (long)BuiltInCategory.OST_Walls:
                    return "walls";
                case (long)BuiltInCategory.OST_Parts:
                    if (GroupId == -99)
                        return "part openings";

                    else
                        return "parts";
                case (long)BuiltInCategory.OST_Windows:
                    return "point based elements";
                case (long)BuiltInCategory.OST_Doors:
                    return "point based elements";
                case (long)BuiltInCategory.OST_DuctCurves:
                    return "line based elements";
                case (long)BuiltInCategory.OST_PipeCurves:
                    return "pipes conduits";
                case (long)BuiltInCategory.OST_CableTray:
                    return "line based elements";
                case (long)BuiltInCategory.OST_Conduit:
                    return "pipes conduits";
                case (long)BuiltInCategory.OST_DuctFitting:
                    return "point based elements";
                case (long)BuiltInCategory.OST_PipeFitting:
                    return "point based elements";
                case (long)BuiltInCategory.OST_ConduitFitting:
                    return "point based elements";
                case (long)BuiltInCategory.OST_CableTrayFitting:
                    return "point based elements";
                case (long)BuiltInCategory.OST_StructuralFoundation:
                    return "point based elements";
                case (long)BuiltInCategory.OST_Floors:
                    return "floors";
                case (long)BuiltInCategory.OST_Grids:
                    return "grids";
                case (long)BuiltInCategory.OST_Levels:
                    return "levels";
                case (long)BuiltInCategory.OST_Rooms:
                    return "rooms";
                case (long)BuiltInCategory.OST_Assemblies:
                    return "assemblies";
                case (long)BuiltInCategory.OST_Stairs:
                    return "stairs";
                case (long)BuiltInCategory.OST_Rebar:
                    return "rebar";
                case (long)BuiltInCategory.OST_ElectricalFixtures:
                    return "OST_ElectricalFixtures";
                case (long)BuiltInCategory.OST_MechanicalEquipment:
                    return "OST_MechanicalEquipment";
                case (long)BuiltInCategory.OST_SpecialityEquipment:
                    return "OST_SpecialityEquipment";
                case -1L:
                    switch (GroupId)
                    {
                        case 1:
                            return "face based";
                        case 2:
                            return "point based elements";
                        case 4:
                            return "point based elements";
                        case 6:
                            return "line based elements";
                        default:
                            return "undefined";
                    }
                default:
                    return "undefined";
            }
        }

        #region Public Methods

        /// <summary>
        /// GroupId 4 is also the only value that gives the columns caption in Name.
        /// </summary>
        public bool IsColumnCategory()
        {
            return GroupId == 4;
        }

        /// <summary>
        /// Returns true for GroupIds 1, 11 and 3.
        /// </summary>
        public bool IsFaceOrHostPointBasedDetails()
        {
            return IsPointFaceBasedRule() || IsHostedPointBaseDetails();
        }

        public bool IsHostedPointBaseDetails()
        {
            return GroupId == 3;
        }

        /// <summary>
        /// Returns true for GroupIds 1, 11, 3, 2 and 4, and for the structural framing category
        /// whatever its GroupId.
        /// </summary>
        public bool IsStrMaterialFiterVisible()
        {
            return IsFaceOrHostPointBasedDetails()
                   || IsNonHostedPointBased()
                   || GroupId == 4
                   || Category == (long)BuiltInCategory.OST_StructuralFraming;
        }


        /// <summary>
        /// With Category -1, GetImagePathNameByCategory puts this group under the point based
        /// elements folder.
        /// </summary>
        public bool IsNonHostedPointBased()
        {
            return GroupId == 2;
        }

        /// <summary>
        /// returns true if the category selected is Face based or is Host point based
        /// </summary>
        /// <returns></returns>
        public bool IsFrontInViewFilterVisible()
        {
            // Unlike IsFaceOrHostPointBasedDetails, this leaves out GroupId 11.
            return GroupId == 1
                   || GroupId == 3;
        }

        /// <summary>
        /// With Category -1, this group uses the line based elements folder.
        /// </summary>
        public bool IsLineBased()
        {
            return GroupId == 6;
        }

        /// <summary>
        /// Extends IsStrMaterialFiterVisible with the factory's family-instance category list and
        /// with line-based rules (GroupId 6).
        /// </summary>
        public bool IsFamilyInstaceBasedCategory()
        {
            return Category.IsCategoryOneOf(DefaultMeasureConfigurationFactory.SmartDimensionsFamilyInstaceCategories)
                   || IsStrMaterialFiterVisible()
                   || IsLineBased();
        }

        /// <summary>
        /// Uses the same -99 test that Name and GetImagePathNameByCategory apply inside their
        /// OST_Parts case.
        /// </summary>
        public bool IsPartOpenings()
        {
            return Category == (long)BuiltInCategory.OST_Parts && GroupId == -99;
        }


        /// <summary>
        /// Returns true for GroupIds 1, 11, 3, 6 and 2, leaving out columns (4).
        /// FilterParameterCategory resets to the factory default for any rule where this is false.
        /// </summary>
        public bool IsMultiCategoryFiltersAvailable()
        {
            return IsFaceOrHostPointBasedDetails() || IsLineBased() || IsNonHostedPointBased();
        }

        #endregion Public Methods
    }
}
