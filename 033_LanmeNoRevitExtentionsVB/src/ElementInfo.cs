/*
 * Builds a flat, mostly string-valued record for one Revit element by reading its parameters and
 * following links to related elements: its type, the space and room it sits in, its level and its
 * host. The full constructor fills the record in a fixed order because later steps fall back on
 * earlier results. Room falls back on the space found first, level falls back on the host found by
 * GetHostData, and the family-type label gets its category prefix only once both are known. Size,
 * Perimeter and the corrected getters are recomputed on every read from the live element and the
 * stored Area. Parameter tables are gathered lazily, and a list of records can be flattened into a
 * DataTable with one row per element.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using static LanmeNo.ElementExtentions.ElementInfoCS;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB;

/// <summary>
///     The element info.
/// </summary>
public class ElementInfo : IEquatable<ElementInfo>, ICloneable
{
    #region Fields

    /// <summary>
    ///     The app elem param area.
    /// </summary>
    internal const string CorrectedAreaParamName = "A";

    /// <summary>
    ///     The app elem param lenght.
    /// </summary>
    internal const string CorrectedLengthParamName = "l";

    /// <summary>
    ///     The app elem param height.
    /// </summary>
    internal const string CorrectedHeightParamName = "h";

    /// <summary>
    ///     The app elem param perimeter.
    /// </summary>
    internal const string CorrectedPerimeterParamName = "P";

    #region Fields

    /// <summary>
    ///     The _room.
    /// </summary>
    protected Room _room;

    /// <summary>
    ///     The _space.
    /// </summary>
    protected Space _space;

    /// <summary>
    ///     The id.
    /// </summary>
    public int Id;

    /// <summary>
    ///     The document.
    /// </summary>
    public string Document;

    /// <summary>
    ///     The full id.
    /// </summary>
    public string FullId;

    /// <summary>
    ///     Revit model element.
    /// </summary>
    protected Element _Element;

    /// <summary>
    ///     The area.
    /// </summary>
    private double _Area;

    /// <summary>
    ///     The category id.
    /// </summary>
    private int _CategoryID;

    /// <summary>
    ///     The level section walls.
    /// </summary>
    private double _levelSectionWallArea;
    /// <summary>
    /// Element parameters keyed by definition name. CollecParameters fills this table once and
    /// Parameters returns it; when two parameters share a name, the first one enumerated is kept.
    /// </summary>
    private Hashtable _parameters;
    /// <summary>
    /// Parameters of the element's type, keyed by definition name. CollecParameters fills this
    /// table the same way as the element parameter table.
    /// </summary>
    private Hashtable _typeParameters;

    /// <summary>
    ///     The system name.
    /// </summary>
    public string SystemName;
    /// <summary>
    /// Set during construction by GetLevelName, first from the element and then from its host.
    /// SetLevelObjectByName can set it later. It stays null when none of these finds a level.
    /// </summary>
    private Level _levelObject;
    public Level LevelObject => _levelObject;

    private List<Level> _LevelSectionsElements;
    /// <summary>
    /// Set only when the host comes from HOST_ID_PARAM or from a super component that has a
    /// category. For every other host source it keeps its default of 0.
    /// </summary>
    private int _hostCategoryId;

    public int HostCategoryId
    {
        get => _hostCategoryId;
        set => _hostCategoryId = value;
    }

    /// <summary>
    /// Null only for records made through EmptyElementinfo. Every computed member below reads this
    /// element, so it must be present for those members to work.
    /// </summary>
    public Element Element => _Element;

    /// <summary>
    /// After full construction this holds the category alone, or "Category : family-and-type label"
    /// when GetFamilyAndTypeInfo produced a label.
    /// </summary>
    public string FamilyTypeName;

    /// <summary>
    ///     The department.
    /// </summary>
    public string Department;

    /// <summary>
    /// Filled from the room's ROOM_NUMBER when a room is found. Otherwise it comes from the space's
    /// associated-room number parameter, without any Room object.
    /// </summary>
    public string RoomNumber;

    public string RoomName;

    /// <summary>
    /// The level name comes from the element itself. When the element gives none, it comes from
    /// HostElement, which is why GetHostData runs before the level is resolved.
    /// </summary>
    public string Level;

    public string SpaceNumber;

    public string SpaceName;

    /// <summary>
    /// Filled from a parameter of the surrounding space. When there is no space and the element is
    /// itself a Zone, it takes the element's own name.
    /// </summary>
    public string ZoneName;
    /// <summary>
    ///     The phase name.
    /// </summary>
    public string Phase;

    public string Family;

    public string Category;

    public string Type;

    public string Functionality;

    /// <summary>
    /// Found by GetHostData, trying the sources in a fixed order: HOST_ID_PARAM, then the super
    /// component, the Host property, the rebar host, and finally an integer parameter named
    /// "HostID".
    /// </summary>
    public Element HostElement;

    public string SystemType;

    public string LevelSection;

    /// <summary>
    /// Stored as text. Every host source writes it, including the "HostID" integer parameter, even
    /// when no element with that id is found.
    /// </summary>
    public string HostID;

    public string HostMark;

    public string HostType;

    public string HostFamily;

    public string Mark;
    #endregion

    #endregion


    #region Properties

    /// <summary>
    ///     Gets the height.
    /// </summary>
    public double Height => Size().Height;

    /// <summary>
    ///     Gets or sets the corrected height.
    /// </summary>
    public double CorrectedHeight
    {
        // Returns the stored "h" value when it is usable and otherwise the computed Height. A raw
        // value below 0.001 counts as unset. For example, a stored 0 falls back to Size().Height,
        // while a stored value of 3 is passed through DUT_METERS_FromApi.
        get
        {
            var result = Height;
            // The parameter is looked up by name on the instance. When it is missing, the computed
            // height is returned unchanged.
            var correctedHeightPar = this.Element.GetParameter(CorrectedHeightParamName);
            if (correctedHeightPar is not null)
            {
                var correctedHeight = correctedHeightPar.AsDouble();
                result = correctedHeight < 0.001 ? Height : correctedHeight.DUT_METERS_FromApi();
            }

            return result;
        }

        set
        {
            // The setter does nothing when the element has no "h" parameter. It writes the value
            // only after converting it with DUT_METERS_ToApi, the inverse of what the getter
            // applies.
            var correctedHeightPar = this.Element.GetParameter(CorrectedHeightParamName);
            if (correctedHeightPar is not null)
            {
                correctedHeightPar.Set(value.DUT_METERS_ToApi());
            }
        }
    }

    /// <summary>
    ///     Gets the perimeter.
    /// </summary>
    public double Perimeter
    {
        // Uses the first source that exists: the host's computed perimeter, then the room
        // perimeter, then a rectangle built from Size. For example, a width of 4 and a height of 3
        // give 4*2 + 3*2 = 14.
        get
        {
            var result = default(double);
            var par = Element.get_Parameter(BuiltInParameter.HOST_PERIMETER_COMPUTED);
            if (par is not null)
            {
                result = par.AsDouble().DUT_METERS_FromApi();
            }
            else
            {
                par = Element.get_Parameter(BuiltInParameter.ROOM_PERIMETER);
                if (par is not null)
                {
                    result = par.AsDouble().DUT_METERS_FromApi();
                }
                else
                {
                    // Size() is evaluated twice here. Both calls read the same live parameters and
                    // the stored Area, so they return the same size.
                    result = Size().Width * 2 + Size().Height * 2;
                }
            }
            return result;
        }
    }

    /// <summary>
    ///     Gets or sets the corrected perimeter.
    /// </summary>
    public double CorrectedPerimeter
    {
        get
        {
            // Same rule as CorrectedHeight, applied to the "P" parameter. A raw value below 0.001
            // falls back to Perimeter, which is recomputed on every read.
            var result = Perimeter;
            var correctedPerimeterPar = this.Element.GetParameter(CorrectedPerimeterParamName);
            if (correctedPerimeterPar is not null)
            {
                var correctedPerimeter = correctedPerimeterPar.AsDouble();
                result = correctedPerimeter < 0.001 ? Perimeter : correctedPerimeter.DUT_METERS_FromApi();
            }

            return result;
        }

        set
        {
            // Writes nothing when the element has no "P" parameter.
            var correctedPerimeterPar = this.Element.GetParameter(CorrectedPerimeterParamName);
            if (correctedPerimeterPar is not null)
            {
                correctedPerimeterPar.Set(value.DUT_METERS_ToApi());
            }
        }
    }

    /// <summary>
    ///     Gets Area of element.
    /// </summary>
    public double Area
    {
        // A stored value rather than a computed one. The full constructor sets it from
        // CalculateArea. Size divides by it to derive a missing width or height, and CorrectedArea
        // falls back to it.
        get => _Area;
        set => _Area = value;
    }

    /// <summary>
    /// Set once in the constructor from CalculateLevelSectionWallArea. It is not recomputed when
    /// the element changes.
    /// </summary>
    public double levelSectionWallArea
    {
        get => _levelSectionWallArea;
        set => _levelSectionWallArea = value;
    }
    /// <summary>
    ///     Gets the corrected area.
    /// </summary>
    public double CorrectedArea
    {
        // Reads the "A" parameter and converts it with the square-metre conversion rather than the
        // length conversion. A raw value below 0.001 returns the stored Area.
        get
        {
            var result = Area;
            var correctedAreaPar = this.Element.GetParameter(CorrectedAreaParamName);
            if (correctedAreaPar is not null)
            {
                var correctedArea = correctedAreaPar.AsDouble();
                result = correctedArea < 0.001 ? Area : correctedArea.DUT_SQUARE_METERS_FromApi();
            }

            return result;
        }

        set
        {
            // Like the other corrected setters, this is a no-op when the named parameter is
            // absent.
            var correctedAreaPar = this.Element.GetParameter(CorrectedAreaParamName);
            if (correctedAreaPar is not null)
            {
                correctedAreaPar.Set(value.DUT_SQUARE_METERS_ToApi());
            }
        }
    }

    /// <summary>
    ///     Gets the category id.
    /// </summary>
    public int CategoryID => _CategoryID;

    /// <summary>
    ///     Gets the type parameters.
    /// </summary>
    public Hashtable TypeParameters
    {
        // Collects on first read. CollecParameters refills both tables, but only those that are
        // still empty. When an element has no type, or its type has no parameters, every read
        // triggers a new collection attempt and returns an empty table.
        get
        {
            if (_typeParameters is null || _typeParameters.Count == 0)
            {
                CollecParameters();
            }

            return _typeParameters;
        }
    }

    /// <summary>
    /// Holds the room the constructor found from GetRoom or from the space's own Room. A room that
    /// is known only by number and name through the space parameters leaves this null.
    /// </summary>
    public Room Room => _room;
    public Space Space => _space;

    /// <summary>
    ///     Gets the parameters.
    /// </summary>
    public Hashtable Parameters
    {
        get
        {
            // Lazy in the same way as TypeParameters. An element with no readable parameters is
            // recollected on every access.
            if (_parameters is null || _parameters.Count == 0)
            {
                CollecParameters();
            }

            return _parameters;
        }
    }

    /// <summary>
    ///     Gets the empty elementinfo.
    /// </summary>
    public static ElementInfo EmptyElementinfo
    {
        // Each call builds a new record through the private constructor. Element is null, Id is 0
        // and all strings are null, so only the plain fields hold meaningful values.
        get
        {
            return new ElementInfo();
        }
    }

    #endregion

    #region Interface methods

    /// <summary>The equals.</summary>
    /// <param name="other">The other.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    public bool Equals(ElementInfo other)
    {
        if (this.FullId is null || other.FullId is null)
            return this.FullId is null && other.FullId is null && object.Equals(this._Element?.Id, other._Element?.Id) && object.Equals(this._Element?.Document, other._Element?.Document);
        return Operators.CompareString(this.FullId, other.FullId, false) == 0;
    }

    /// <summary>The get hash code.</summary>
    /// <returns>The <see cref="int"/>.</returns>
    public override int GetHashCode()
    {
        // Hashes only the numeric Id. Records from different documents that share an id land in
        // the same bucket, and Equals then tells them apart by FullId, or by element and
        // document where FullId is null.
        return Id.GetHashCode();
    }

    #endregion

    #region Ctors

    /// <summary>Initializes a new instance of the <see cref="ElementInfo"/> class.</summary>
    private ElementInfo()
    {
        // Used only by EmptyElementinfo. The tables are created empty so that CollecParameters can
        // add to them.
        _parameters = new Hashtable();
        _typeParameters = new Hashtable();
        _levelObject = default;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ElementInfo" /> class.
    /// </summary>
    /// <param name="element">
    ///     The element.
    /// </param>
    /// <param name="initFull">
    ///     The init full.
    /// </param>
    /// <param name="linkedDocuments">
    /// </param>
    /// <param name="documentsInfo">The documents info.</param>
    public ElementInfo(Element element, bool initFull = true, List<Document>? linkedDocuments = null, List<DocumentInfo>? documentsInfo = null)
    {
        // The tables are created before anything else so the lazy Parameters and TypeParameters
        // getters can fill them, even when initFull is false.
        _parameters = new Hashtable();
        _typeParameters = new Hashtable();
        _levelObject = default;
        _Element = element;
        // With initFull false, only the element is stored. Id, FullId and every descriptive field
        // keep their defaults, while the computed members still work from the element.
        if (initFull)
        {
            // Get basic element informations.
            var par = (Autodesk.Revit.DB.Parameter)null;
            // The checked cast throws OverflowException when the element id does not fit in an
            // int, which aborts construction.
            Id = checked((int)element.Id.IntOrLong());
            // Only the file name of the document path is kept. FullId, set next, keeps the whole
            // path.
            Document = Path.GetFileName(element.Document.PathName);
            // Generate full ID
            SetFullId();
            // Phases
            var correctedPhase = element.GetPhase();
            // The phase is kept in a local as well as stored, because the space lookup for Area
            // elements uses it further down.
            if (correctedPhase is not null)
                Phase = correctedPhase.Name;

            // When an element has no category, CategoryID stays 0 and Category stays null.
            // FamilyTypeName then ends up built from a null category.
            if (element.Category is not null)
            {
                _CategoryID = checked((int)element.Category.Id.IntOrLong());
                Category = element.Category.Name;
            }

            // A Space element is its own space, so it seeds the lookup before the other sources
            // are tried.
            Space space = null;
            if (element is Space)
            {
                space = (Space)element;
            }

            // Fills Family, Type and FamilyTypeName. For a family instance it may also replace
            // space with the instance's own Space.
            GetFamilyAndTypeInfo(element, ref Family, ref Type, ref FamilyTypeName, ref space);
            // Particularly Area
            if (element is Autodesk.Revit.DB.Area && element.Location is LocationPoint)
                if (correctedPhase is not null)
                    space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point, correctedPhase);
                else
                    space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point);
            // This is the last source for the space. Any exception from GetSpace is ignored and
            // leaves space null.
            if (space is null)
                try
                {
                    space = GetSpace(element, documentsInfo, false);
                }
                catch (Exception ex)
                {
                }

            if (space is not null)
            {
                SpaceNumber = space.Number;
                par = space.get_Parameter(BuiltInParameter.ROOM_NAME);
                if (par is not null)
                    SpaceName = par.AsString();
                // This parameter is read by its raw numeric id, and its text is stored as the zone
                // name.
                par = space.get_Parameter((BuiltInParameter)(-1114384));
                if (par is not null)
                    ZoneName = par.AsString();
            }
            else
            {
                if (element is Zone)
                    ZoneName = element.Name;
            }
            // Room
            _room = GetRoom(element, linkedDocuments, false);
            // When GetRoom found nothing, the space's own Room is used. Failing that, only the
            // associated room number and name are copied from the space, and Room stays null.
            if (Room is null && space is not null)
                if (space.Room is not null)
                {
                    _room = space.Room;
                }
                else
                {
                    par = space.get_Parameter(BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
                    if (par is not null)
                        RoomNumber = par.AsString();
                    par = space.get_Parameter(BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
                    if (par is not null)
                        RoomName = par.AsString();
                }

            // A resolved room overrides any number or name copied from the space, and also
            // supplies Department.
            if (Room is not null)
            {
                par = Room.get_Parameter(BuiltInParameter.ROOM_DEPARTMENT);
                if (par is not null)
                    Department = par.AsString();
                par = Room.get_Parameter(BuiltInParameter.ROOM_NAME);
                if (par is not null)
                    RoomName = par.AsString();
                par = Room.get_Parameter(BuiltInParameter.ROOM_NUMBER);
                if (par is not null)
                    RoomNumber = par.AsString();
            }
            // Host
            GetHostData();
            // Level
            Level = element.GetLevelName(ref _levelObject, false, false);
            // Falls back to the host's level. This only works because GetHostData has already set
            // HostElement.
            if (Level is null)
            {
                if (HostElement is not null)
                {
                    Level = HostElement.GetLevelName(ref _levelObject, false, false);
                }
            }
            // FamilyTypeName
            if (string.IsNullOrEmpty(FamilyTypeName))
                FamilyTypeName = Category;
            else
                FamilyTypeName = $"{Category} : {FamilyTypeName}";
            // Area must be set here, before anything calls Size. Size divides by Area to derive a
            // missing width or height.
            Area = CalculateArea(element);
            levelSectionWallArea = CalculateLevelSectionWallArea(element);
            // Mark and SystemName stay null when GetParameterValue returns null. Otherwise the
            // value is converted to text.
            var markValue = element.GetParameterValue(BuiltInParameter.ALL_MODEL_MARK);
            if (markValue is not null)
                Mark = Conversions.ToString(markValue);
            var systemNameValue = element.GetParameterValue(BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
            if (systemNameValue is not null)
                SystemName = Conversions.ToString(systemNameValue);
            // Called after SystemName is set. It fills SystemType from the classification element.
            SetSystemType();
            // Host values
            if (HostElement is not null)
            {
                // Only the mark is read from the host. Host family and type were already filled by
                // GetHostData.
                var hostMarkValue = HostElement.GetParameterValue(BuiltInParameter.ALL_MODEL_MARK);
                if (hostMarkValue is not null)
                    HostMark = Conversions.ToString(hostMarkValue);
            }
            // Space
            if (space is not null)
                _space = space;
            // When a room was found but no space was, the space at the room's location point is
            // tried instead.
            if (space is null && Room is not null)
                SetSpaceByRoom();
            // Windows get a second attempt by room when the first one still left _space null.
            if (Room is not null && _space is null && element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                SetSpaceByRoom();
            GetLevelSectionData();
        }
    }
    #endregion

    #region Methods

    /// <summary>The set level object by name.</summary>
    internal void SetLevelObjectByName()
    {
        // Searches all levels in the element's document for one whose name equals Level. It
        // assigns _levelObject only when exactly one matches, so no match or duplicate names leave
        // it unchanged.
        if (Level is not null)
        {
            var levels = CollectorUtils.GetElementsOfClass(Element.Document, typeof(Level));
            var selectItems = levels.Select(zaltezaElem => new
            {
                zaltezaElem = zaltezaElem,
                lev = (Level)zaltezaElem
            });
            var selectedLevels = selectItems.Where(c => (c.lev.Name ?? "") == (Level ?? ""))
                                            .Select(c => c.lev);
            if (selectedLevels.Count() == 1)
            {
                _levelObject = selectedLevels.First();
            }
        }
    }

    /// <summary>The set full id.</summary>
    internal void SetFullId()
    {
        try
        {
            // Builds the text, for example "12345-<path>". Any exception leaves FullId unchanged,
            // which matters because Equals relies on it.
            this.FullId = _Element.Id.IntOrLong() + "-" + _Element.Document.PathName;
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    ///     Finds Space based on Room location (when data is linked and there is possible Room data
    ///     to assign to Element, then we try to link also Space information, where the Element is located, too).
    /// </summary>
    private void SetSpaceByRoom()
    {
        // Requires a room whose location is a LocationPoint. Any other location type throws on the
        // cast, and the whole step is skipped without setting anything.
        try
        {
            var locationPoint = (LocationPoint)Room.Location;
            // Unlike the Area path in the constructor, this lookup passes no phase.
            Space space = Element.Document.GetSpaceAtPoint(locationPoint.Point);
            if (space is null)
            {
                try
                {
                    // GetSpace is called with no document list. Its exceptions are ignored, so
                    // space stays null.
                    space = GetSpace(Element, null, false);
                }
                catch (Exception ex)
                {
                }
            }

            // On success the method replaces _space and overwrites SpaceName and SpaceNumber.
            if (space is not null)
            {
                _space = space;
                var par = space.get_Parameter(BuiltInParameter.ROOM_NAME);
                if (par is not null)
                    SpaceName = par.AsString();
                SpaceNumber = space.Number;
            }
        }
        catch (Exception ex)
        {
        }
    }

    internal void GetLevelSectionData()
    {
    }

    /// <summary>
    ///     The get host data.
    /// </summary>
    internal void GetHostData()
    {
        // One outer try wraps every source, so an exception in an early step skips all later
        // fallbacks. Each fallback runs only while both HostFamily and HostType are still null,
        // or, for the last one, while HostElement is still null.
        try
        {
            var par = (Autodesk.Revit.DB.Parameter)null;
            // The first source is the built-in host id parameter. It is the only source that also
            // sets HostCategoryId besides the super component.
            par = Element.get_Parameter(BuiltInParameter.HOST_ID_PARAM);
            if (par is not null)
            {
                var hostId = par.AsElementId();
                var hostElem = Element.Document.GetElement(hostId);
                if (hostElem is not null)
                {
                    HostID = Conversions.ToString(hostElem.Id.IntOrLong());
                    HostElement = hostElem;
                    var hostType = string.Empty;
                    Space tempSpace = default;
                    // GetFamilyAndTypeInfo writes into HostFamily and HostType. The combined label
                    // and the space it also produces go into throwaway locals.
                    GetFamilyAndTypeInfo(hostElem, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                    if (hostElem.Category is not null)
                    {
                        HostCategoryId = checked((int)hostElem.Category.Id.IntOrLong());
                    }
                }
            }

            if (HostFamily is null && HostType is null)
            {
                try
                {
                    if (Element is FamilyInstance)
                    {
                        FamilyInstance hostInstance = (FamilyInstance)Element;
                        // A family instance nested inside another family instance counts as hosted
                        // by that outer instance.
                        if (hostInstance.SuperComponent is not null)
                        {
                            Element superComponent = hostInstance.SuperComponent;
                            if (superComponent is FamilyInstance)
                            {
                                HostID = Conversions.ToString(superComponent.Id.IntOrLong());
                                HostElement = superComponent;
                                string hostType = string.Empty;
                                Space tempSpace = default;
                                GetFamilyAndTypeInfo(superComponent, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                                if (superComponent.Category is not null)
                                    HostCategoryId = checked((int)superComponent.Category.Id.IntOrLong());
                            }
                        }

                        // A family instance's Host is used only when the super component gave
                        // neither family nor type.
                        if (HostFamily is null && HostType is null)
                        {
                            if (hostInstance.Host is not null)
                            {
                                HostID = Conversions.ToString(hostInstance.Host.Id.IntOrLong());
                                HostElement = hostInstance.Host;
                                string hostType = string.Empty;
                                Space tempSpace = default;
                                GetFamilyAndTypeInfo(hostInstance.Host, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                            }
                        }
                    }
                    else if (Element is Opening)
                    {
                        // Openings and divided surfaces expose Host directly and are handled the
                        // same way as family instances.
                        Opening hostInstance = (Opening)Element;
                        if (hostInstance.Host is not null)
                        {
                            HostID = Conversions.ToString(hostInstance.Host.Id.IntOrLong());
                            HostElement = hostInstance.Host;
                            string hostType = string.Empty;
                            Space tempSpace = default;
                            GetFamilyAndTypeInfo(hostInstance.Host, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                        }
                    }
                    else if (Element is DividedSurface)
                    {
                        DividedSurface hostInstance = (DividedSurface)Element;
                        if (hostInstance.Host is not null)
                        {
                            HostID = Conversions.ToString(hostInstance.Host.Id.IntOrLong());
                            HostElement = hostInstance.Host;
                            string hostType = string.Empty;
                            Space tempSpace = default;
                            GetFamilyAndTypeInfo(hostInstance.Host, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                        }
                    }
                    else if (Element is Rebar)
                    {
                        // The rebar host is resolved through RebarUtils.GetHost.
                        var hostElem = RebarUtils.GetHost((Rebar)Element);
                        if (hostElem is not null)
                        {
                            HostID = Conversions.ToString(hostElem.Id.IntOrLong());
                            HostElement = hostElem;
                            string hostType = string.Empty;
                            Space tempSpace = default;
                            GetFamilyAndTypeInfo(hostElem, ref HostFamily, ref HostType, ref hostType, ref tempSpace);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            // As a last resort for the labels, the schedule level parameter's text is split on
            // ":". For example, "A : B" gives HostFamily "A" and HostType "B". Text with no colon
            // or more than one colon is ignored.
            if (HostFamily is null && HostType is null)
            {
                try
                {
                    par = Element.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM);
                    if (par is not null)
                    {
                        var vals = par.AsString().Split(":");
                        if (vals.Length == 2)
                        {
                            HostFamily = vals[0].Trim();
                            HostType = vals[1].Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            // If no host element was found, an integer parameter named "HostID" is read. Only
            // values above 0 are looked up, and HostID is set even when no element with that id
            // exists.
            if (HostElement is null)
            {
                par = Element.GetParameter("HostID");
                if (par is not null)
                {
                    var hostId = par.AsInteger();
                    if (hostId > 0)
                    {
                        HostID = Conversions.ToString(hostId);
                        var hostElem = Element.Document.GetElement(new ElementId((long)hostId));
                        if (hostElem is not null)
                            HostElement = hostElem;
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>The size.</summary>
    /// <returns>The <see cref="SizeF"/>.</returns>
    public SizeF Size()
    {
        // The returned size is in the units produced by DUT_METERS_FromApi. A dimension that is
        // neither read nor derived stays 0.
        var w = 0.0;
        var h = 0.0;
        var elem = Element;
        var typeElem = elem.GetObjectTypeAsElement();
        var par1 = (Parameter)null;
        var par2 = (Parameter)null;
        // Walls supply only a height. Doors and windows supply both width and height. Other
        // categories read nothing from the instance.
        switch (elem.Category.Id.IntOrLong())
        {
            case (int)BuiltInCategory.OST_Walls:
                {
                    par2 = elem.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    break;
                }

            case (int)BuiltInCategory.OST_Doors:
            case (int)BuiltInCategory.OST_Windows:
                {
                    par1 = elem.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                    par2 = elem.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                    break;
                }
        }

        // When a value is missing or zero on the instance, doors and windows retry on their type.
        // Walls also enter this branch because width is never read for them, but the switch leaves
        // their values untouched.
        if (par1 is null || par1.AsDouble() == 0 || par2 is null || par2.AsDouble() == 0)
        {
            if (typeElem is not null)
                switch (Element.Category.Id.IntOrLong())
                {
                    case (int)BuiltInCategory.OST_Doors:
                    case (int)BuiltInCategory.OST_Windows:
                        {
                            par1 = typeElem.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                            par2 = typeElem.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                            break;
                        }
                }
        }

        if (par1 is not null && par2 is not null)
        {
            w = par1.AsDouble().DUT_METERS_FromApi();
            h = par2.AsDouble().DUT_METERS_FromApi();
        }
        else if (par2 is not null)
        {
            h = par2.AsDouble().DUT_METERS_FromApi();
            // The missing width is derived from the stored Area. For example, Area 12 and height 3
            // give a width of 4.
            w = Area / h;
        }
        else if (par1 is not null)
        {
            w = par1.AsDouble().DUT_METERS_FromApi();
            // The missing height is derived from Area in the same way, dividing by the width.
            h = Area / w;
        }

        return new SizeF((float)w, (float)h);
    }

    /// <summary>The get family and type info.</summary>
    /// <param name="element">The element.</param>
    /// <param name="familyName">The family name.</param>
    /// <param name="typeName">The type name.</param>
    /// <param name="familyTypeName">The family type name.</param>
    /// <param name="space">The space.</param>
    private static void GetFamilyAndTypeInfo(Element element, ref string familyName, ref string typeName, ref string familyTypeName, ref Space space)
    {
        // Each ref output is overwritten only when a value is found, so anything the caller passed
        // in is kept otherwise. For a family instance, the three names come from the instance's
        // symbol and type.
        if (element is FamilyInstance)
        {
            var familyInstance = (FamilyInstance)element;
            var typeElem = familyInstance.GetObjectTypeAsElement();
            familyName = familyInstance.Symbol.Family.Name;
            typeName = typeElem.Name;
            var familyPar = typeElem.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM);
            if (familyPar is not null)
                familyTypeName = familyPar.AsString();
            try
            {
                // Reading Space can throw on some instances. The exception is ignored and the
                // caller's space is left as it was.
                if (familyInstance.Space is not null)
                    space = familyInstance.Space;
            }
            catch (Exception ex)
            {
            }
        }
        else
        {
            // For elements that are not family instances, the type element is found through
            // ELEM_TYPE_PARAM and its family and type name parameters are read.
            var par = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            if (par is not null)
            {
                var catId = par.AsElementId();
                var catElem = element.Document.GetElement(catId);
                if (catElem is not null)
                {
                    var catFamilyPar = catElem.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    if (catFamilyPar is not null)
                    {
                        familyName = catFamilyPar.AsString();
                    }

                    catFamilyPar = catElem.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME);
                    if (catFamilyPar is not null)
                    {
                        typeName = catFamilyPar.AsString();
                    }

                    // The label becomes "family : type", for example "Basic Wall : Generic 200",
                    // only when both parts are non-empty. Otherwise familyTypeName is left
                    // unchanged.
                    if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(familyName))
                    {
                        familyTypeName = $"{familyName} : {typeName}";
                    }
                }
            }
        }
    }

    /// <summary>The calculate area.</summary>
    /// <param name="element">The element.</param>
    /// <returns>The <see cref="double"/>.</returns>
    public static double CalculateArea(Element element)
    {
        // Returns the first area source that exists, converted to square metres, and returns 0
        // when none applies.
        var typeElem = element.GetObjectTypeAsElement();
        var area = 0.0;
        var par = (Autodesk.Revit.DB.Parameter)null;
        // Door and window family instances use the width and height from
        // RoomWalls.GetWidthAndHeight. All other elements go through the parameter chain below.
        if (element is FamilyInstance && element.Category is not null && element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors | element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
        {
            var familyInstance = (FamilyInstance)element;
            double width = 0;
            double height = 0;
            LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(familyInstance, ref width, ref height);
            // The raw product is converted with the square conversion. Converting each side with
            // the length conversion would give the same result.
            area = (width * height).DUT_SQUARE_METERS_FromApi();
        }
        else
        {
            par = element.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED);
            // A computed host area of 0 is skipped here, so the room area and the later sources
            // still get a chance.
            if (par is not null && par.AsDouble().DUT_SQUARE_METERS_FromApi() > 0)
            {
                area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
            }
            else
            {
                par = element.get_Parameter(BuiltInParameter.ROOM_AREA);
                if (par is not null)
                {
                    area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
                }
                else
                {
                    // This parameter is read by its raw numeric id and treated as an area.
                    par = element.get_Parameter((BuiltInParameter)(-1114332));
                    if (par is not null)
                    {
                        area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
                    }
                    else
                    {
                        // Instance width times height, each side converted to metres. For example,
                        // 0.9 and 2.1 give 1.89.
                        par = element.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                        var par2 = element.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                        if (par is not null && par2 is not null)
                        {
                            area = par.AsDouble().DUT_METERS_FromApi() * par2.AsDouble().DUT_METERS_FromApi();
                        }
                        else
                        {
                            // A second raw-id area parameter is tried before falling back to the
                            // type's width and height.
                            par = element.get_Parameter((BuiltInParameter)(-1114120));
                            if (par is not null)
                            {
                                area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
                            }
                            else if (typeElem is not null)
                            {
                                par = typeElem.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                                par2 = typeElem.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                                if (par is not null && par2 is not null)
                                {
                                    area = par.AsDouble().DUT_METERS_FromApi() * par2.AsDouble().DUT_METERS_FromApi();
                                }
                            }
                        }
                    }
                }
            }
        }

        return area;
    }

    /// <summary>The level section wall area.</summary>
    /// <param name="element">The element.</param>
    /// <returns>The <see cref="double"/>.</returns>
    public static double CalculateLevelSectionWallArea(Element element)
    {
        // Follows almost the same chain as CalculateArea with two differences. It has no door or
        // window special case, and it accepts a computed host area even when it is 0. An element
        // with no matching parameter yields 0.
        var typeElem = element.GetObjectTypeAsElement();
        var area = 0.0;
        var par = element.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED);
        if (par is not null)
        {
            area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
        }
        else
        {
            par = element.get_Parameter(BuiltInParameter.ROOM_AREA);
            if (par is not null)
            {
                area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
            }
            else
            {
                par = element.get_Parameter((BuiltInParameter)(-1114332));
                if (par is not null)
                {
                    area = par.AsDouble().DUT_SQUARE_METERS_FromApi();
                }
                else
                {
                    par = element.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                    var par2 = element.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                    if (par is not null && par2 is not null)
                    {
                        area = par.AsDouble().DUT_METERS_FromApi() * par2.AsDouble().DUT_METERS_FromApi();
                    }
                    else if (typeElem is not null)
                    {
                        par = typeElem.get_Parameter(BuiltInParameter.DOOR_WIDTH);
                        par2 = typeElem.get_Parameter(BuiltInParameter.DOOR_HEIGHT);
                        if (par is not null && par2 is not null)
                        {
                            area = par.AsDouble().DUT_METERS_FromApi() * par2.AsDouble().DUT_METERS_FromApi();
                        }
                    }
                }
            }
        }

        return area;
    }

    /// <summary>Collects the element and type parameters.</summary>
    public void CollecParameters()
    {
        // Does nothing without an element. Each table is filled only while it is empty, so a
        // filled table is never refreshed.
        if (Element is not null)
        {
            if (_parameters is null || _parameters.Count == 0)
            {
                foreach (Parameter par in Element.ParametersSet())
                {
                    try
                    {
                        // Only the first parameter with a given definition name is stored. Any
                        // parameter whose definition throws is skipped.
                        if (!_parameters.Contains(par.Definition.Name))
                            _parameters[par.Definition.Name] = par;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            if (_typeParameters is null || _typeParameters.Count == 0)
            {
                var typeElem = Element.GetObjectTypeAsElement();
                if (typeElem is not null)
                {
                    foreach (Parameter par in typeElem.ParametersSet())
                    {
                        try
                        {
                            // Add throws on a duplicate name. The exception is caught, so for type
                            // parameters the first entry also wins.
                            _typeParameters.Add(par.Definition.Name, par);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>The element info list 2 data table.</summary>
    /// <param name="elements">The elements.</param>
    /// <returns>The <see cref="DataTable"/>.</returns>
    public static DataTable ElementInfoList2DataTable(IEnumerable<ElementInfo> elements)
    {
        // The column order and names make up the table layout that consumers read. Id is typed as
        // int and Element holds the live Revit object.
        var result = new DataTable("Elements");
        result.Columns.Add("Id", typeof(int));
        result.Columns.Add("Name");
        result.Columns.Add("Department");
        result.Columns.Add("RoomNumber");
        result.Columns.Add("RoomName");
        result.Columns.Add("Level");
        result.Columns.Add("SpaceNumber");
        result.Columns.Add("SpaceName");
        result.Columns.Add("Phase");
        result.Columns.Add("Category");
        result.Columns.Add("Family");
        result.Columns.Add("Type");
        result.Columns.Add("ZoneName");
        result.Columns.Add("Functionality");
        result.Columns.Add("Mark");
        result.Columns.Add("SystemType");
        result.Columns.Add("SystemName");
        result.Columns.Add("LevelSection");
        result.Columns.Add("HostID");
        result.Columns.Add("HostMark");
        result.Columns.Add("HostType");
        result.Columns.Add("HostFamily");
        result.Columns.Add("Document");
        result.Columns.Add("BID_Keynote");
        result.Columns.Add("BID_Phase");
        result.Columns.Add("Element", typeof(Element));
        foreach (var elem in elements)
        {
            var row = result.NewRow();
            // Null or empty strings become DBNull.Value, so empty text and missing text look the
            // same in the table.
            row["Category"] = Interaction.IIf(string.IsNullOrEmpty(elem.Category), DBNull.Value, elem.Category);
            row["Department"] = Interaction.IIf(string.IsNullOrEmpty(elem.Department), DBNull.Value, elem.Department);
            row["Family"] = Interaction.IIf(string.IsNullOrEmpty(elem.Family), DBNull.Value, elem.Family);
            // The Id converted to text is never empty, so Id is always stored, including 0 for
            // records that were not fully initialised.
            row["Id"] = Interaction.IIf(string.IsNullOrEmpty(Conversions.ToString(elem.Id)), DBNull.Value, elem.Id);
            row["Level"] = Interaction.IIf(string.IsNullOrEmpty(elem.Level), DBNull.Value, elem.Level);
            row["Name"] = Interaction.IIf(string.IsNullOrEmpty(elem.FamilyTypeName), DBNull.Value, elem.FamilyTypeName);
            row["Phase"] = Interaction.IIf(string.IsNullOrEmpty(elem.Phase), DBNull.Value, elem.Phase);
            row["RoomName"] = Interaction.IIf(string.IsNullOrEmpty(elem.RoomName), DBNull.Value, elem.RoomName);
            row["RoomNumber"] = Interaction.IIf(string.IsNullOrEmpty(elem.RoomNumber), DBNull.Value, elem.RoomNumber);
            row["SpaceName"] = Interaction.IIf(string.IsNullOrEmpty(elem.SpaceName), DBNull.Value, elem.SpaceName);
            row["SpaceNumber"] = Interaction.IIf(string.IsNullOrEmpty(elem.SpaceNumber), DBNull.Value, elem.SpaceNumber);
            row["Type"] = Interaction.IIf(string.IsNullOrEmpty(elem.Type), DBNull.Value, elem.Type);
            row["ZoneName"] = Interaction.IIf(string.IsNullOrEmpty(elem.ZoneName), DBNull.Value, elem.ZoneName);
            row["Functionality"] = Interaction.IIf(string.IsNullOrEmpty(elem.Functionality), DBNull.Value, elem.Functionality);
            row["Mark"] = Interaction.IIf(string.IsNullOrEmpty(elem.Mark), DBNull.Value, elem.Mark);
            row["SystemType"] = Interaction.IIf(string.IsNullOrEmpty(elem.SystemType), DBNull.Value, elem.SystemType);
            row["SystemName"] = Interaction.IIf(string.IsNullOrEmpty(elem.SystemName), DBNull.Value, elem.SystemName);
            row["LevelSection"] = Interaction.IIf(string.IsNullOrEmpty(elem.LevelSection), DBNull.Value, elem.LevelSection);
            row["HostID"] = Interaction.IIf(string.IsNullOrEmpty(elem.HostID), DBNull.Value, elem.HostID);
            row["HostMark"] = Interaction.IIf(string.IsNullOrEmpty(elem.HostMark), DBNull.Value, elem.HostMark);
            row["HostType"] = Interaction.IIf(string.IsNullOrEmpty(elem.HostType), DBNull.Value, elem.HostType);
            row["HostFamily"] = Interaction.IIf(string.IsNullOrEmpty(elem.HostFamily), DBNull.Value, elem.HostFamily);
            row["Document"] = Interaction.IIf(string.IsNullOrEmpty(elem.Document), DBNull.Value, elem.Document);
            // The element is stored as an object reference, not as a copy of its values.
            row["Element"] = elem.Element;
            result.Rows.Add(row);
        }

        return result;
    }

    /// <summary>The clone.</summary>
    /// <returns>The <see cref="object"/>.</returns>
    public object Clone()
    {
        // MemberwiseClone makes a shallow copy. The clone shares the parameter tables and all
        // Revit objects with the original, so filling one record's tables also fills the other's.
        return this.MemberwiseClone();
    }

    /// <summary>
    ///     Set System Type of service system
    /// </summary>
    private void SetSystemType()
    {
        // Reads the system classification parameter. SystemType stays null when the value is
        // missing, when it is not an ElementId, or when the referenced element does not exist.
        // Exceptions are ignored.
        try
        {
            var pval = Element.GetParameterValue(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            if (pval is not null)
            {
                // Only an ElementId value is resolved, and the name of the element it refers to
                // becomes SystemType.
                if (pval is ElementId tId)
                {
                    var classElem = _Element.Document.GetElement(tId);
                    if (classElem is not null)
                    {
                        SystemType = classElem.Name;
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }
    }
    #endregion
}
