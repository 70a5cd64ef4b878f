/*
 * Keeps a chosen framing member type (family and type name, unique id, width, depth, rotation
 * flags) in an XML-serializable form that raises change notifications, and keeps it in step with
 * the open Revit document. When _doc is set, assigning TypeUID resolves the symbol again and
 * copies its names back. UpdateFromRuleParameters reads values from a settings-screen parameter
 * list keyed by group name and index, and each subclass calls the base version first before
 * reading its own extra entries (depth by core, stud counts, copy-to-all).
 * SerializedTypeByDepth.GetSymbol gets or creates a family type at the stored size and stores the
 * resulting id. The LayeredTypes subclasses only add option flags for sills and trimmers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.ElementUtils;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
  public class SerializedType : BindableBase
  {
    /// <summary>
    /// While this is non-null, every TypeUID assignment calls UpdateTypeInfo against this document,
    /// which can overwrite the family and type names.
    /// </summary>
    [XmlIgnore]
    public Document _doc;
    [XmlIgnore]
    public bool FoundInCurrentProject;
    /// <summary>
    /// Once this is non-null, each successful resolve records FirstAutoSet the first time, and
    /// FixedByUserSelection on later resolves that differ from FirstAutoSet.
    /// </summary>
    [XmlIgnore]
    public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject
    {
      get { return _originallyNotFoundInProject; }
      set { SetProperty(ref _originallyNotFoundInProject, value, "OriginallyNotFoundInProject"); }
    }

    [XmlIgnore]
    public OriginalTypeInfoNotFoundInCurrentProject FixedByUserSelection
    {
      get { return _fixedByUserSelection; }
      set { SetProperty(ref _fixedByUserSelection, value, "FixedByUserSelection"); }
    }

    [XmlIgnore]
    public OriginalTypeInfoNotFoundInCurrentProject FirstAutoSet
    {
      get { return _firstAutoSet; }
      set { SetProperty(ref _firstAutoSet, value, "FirstAutoSet"); }
    }

    private OriginalTypeInfoNotFoundInCurrentProject _originallyNotFoundInProject;
    private OriginalTypeInfoNotFoundInCurrentProject _fixedByUserSelection;
    private OriginalTypeInfoNotFoundInCurrentProject _firstAutoSet;

    private string typeFamilyName = "";
    private string typeName = "";
    private string typeUID = "";
    private double width;
    private double depth;
    private bool rotate180;
    private bool rotate90;

    public SerializedType()
    {
    }

    /// <summary>
    /// Fields are assigned directly, so no change notification is raised and TypeUID is not
    /// resolved here.
    /// </summary>
    public SerializedType(string typeFamilyName, string typeName, string typeUID, double width, double depth,
      bool rotate180)
    {
      this.typeFamilyName = typeFamilyName;
      this.typeName = typeName;
      this.typeUID = typeUID;
      this.width = width;
      this.depth = depth;
      this.rotate180 = rotate180;
    }

    public SerializedType(SerializedType serializedType): this(serializedType.TypeFamilyName, serializedType.TypeName, serializedType.TypeUID, serializedType.Width, serializedType.Depth, serializedType.Rotate180)
    {
      rotate90 = serializedType.Rotate90;
    }

    /// <summary>
    /// A null symbol leaves the names empty and both dimensions at zero.
    /// </summary>
    public SerializedType(FamilySymbol symbol)
    {
      if (symbol != null)
      {
        TypeFamilyName = symbol.FamilyName;
        TypeName = symbol.Name;
        TypeUID = symbol.UniqueId;
        InitUpdateDimensions(symbol);
      }
    }

    protected void InitUpdateDimensions(FamilySymbol symbol)
    {
      Depth = FramingBeamUtils.GetH(symbol);
      Width = FramingBeamUtils.GetB(symbol);
    }

    public string TypeFamilyName
    {
      get { return typeFamilyName; }
      set { SetProperty(ref typeFamilyName, value, "TypeFamilyName"); }
    }

    public string TypeName
    {
      get { return typeName; }
      set { SetProperty(ref typeName, value, "TypeName"); }
    }

    public string TypeUID
    {
      get { return typeUID; }
      set
      {
        // The notification is raised before resolving. The resolve writes the typeUID field
        // directly, so it does not re-enter this setter.
        SetProperty(ref typeUID, value, "TypeUID");
        if (_doc != null)
          UpdateTypeInfo(_doc, false, false);
      }
    }

    public double Width
    {
      get { return width; }
      set
      {
        SetProperty(ref width, value, "Width");
      }
    }

    public double Depth
    {
      get { return depth; }
      set
      {
        SetProperty(ref depth, value, "Depth");
      }
    }

    public bool Rotate180
    {
      get { return rotate180; }
      set { SetProperty(ref rotate180, value, "Rotate180"); }
    }

    public bool Rotate90
    {
      get { return rotate90; }
      set { SetProperty(ref rotate90, value, "Rotate90"); }
    }

    [XmlIgnore]
    public string FamilyAndTypeName
    {
      // Returns the localized none caption alone when TypeName equals it. Otherwise it returns
      // "Family: Type", for example family "Stud" with type "2x4" gives "Stud: 2x4".
      get
      {
        if (TypeName == Ac.Mui.Localization.GetString("globalListItemNone", "-- None --"))
          return Ac.Mui.Localization.GetString("globalListItemNone", "-- None --");
        return TypeFamilyName + ": " + TypeName; }
      set { SetProperty(ref typeName, value, "FamilyAndTypeName"); }
    }

    /// <summary>
    /// Looks up the element by TypeUID and returns it as a FamilySymbol. If it is not one, the
    /// names stay as they were. With nullifyIfIdInvalid, the names are cleared only when TypeUID is
    /// the literal "-1". Any exception gives null.
    /// </summary>
    public FamilySymbol UpdateTypeInfo(Document doc, bool nullifyIfIdInvalid = false, bool updateDimensions = false)
    {
      try
      {
        var element = CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol;
        UpdateTypeInfo(element, updateDimensions);
        if (nullifyIfIdInvalid && !string.IsNullOrWhiteSpace(TypeUID) && TypeUID == "-1")
        {
          TypeFamilyName = string.Empty;
          TypeName = string.Empty;
        }

        return element;
      }
      catch{}

      return null;
    }

    private void UpdateTypeInfo(FamilySymbol fsReal, bool updateDimensions = false)
    {
      if (fsReal != null)
      {
        TypeFamilyName = fsReal.Family.Name;
        TypeName = fsReal.Name;
        // Sets the field rather than the property, because the property setter would call
        // UpdateTypeInfo(_doc) again.
        typeUID = fsReal.UniqueId;
        TypeFamilyName = fsReal.Family.Name;
        TypeName = fsReal.Name;
        // Tracking applies only to types first flagged as not found in the project.
        if (OriginallyNotFoundInProject != null)
        {
          if (FirstAutoSet == null)
            FirstAutoSet = new OriginalTypeInfoNotFoundInCurrentProject(this);
          else if (!FirstAutoSet.IsEqaulTo(this))
            FixedByUserSelection = new OriginalTypeInfoNotFoundInCurrentProject(this);
        }

        if (updateDimensions) InitUpdateDimensions(fsReal);
      }
    }

    /// <summary>
    /// Parameter names are built from group and index. For group "Sill" and index 2 it reads
    /// "SillruleBeamType2", "SillruleWidth2" and "SillruleDepth2", plus
    /// "ruleRotate180SerializedItem2", which has no group prefix. A missing entry throws, and the
    /// outer catch then stops the sequence, keeping whatever was already assigned.
    /// </summary>
    public virtual void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
    {
      try
      {
        var indexStr = index.ToString();
        var ruleTypesList = ruleParameters.ToList().Find(x => x.Name == groupName + "ruleBeamType" + indexStr && x.Group == groupName);
        // TypeUID is set and resolved first, so the width and depth reads below get the current
        // values as their fallback.
        TypeUID = ruleTypesList.ValueString;
        UpdateTypeInfo(doc);

        Width = ruleParameters.First(x => x.Name == groupName + "ruleWidth" + indexStr)
          .GetLenghtValueDoubleFromDoubleOfFractional(doc, Width);
        Depth = ruleParameters.First(x => x.Name == groupName + "ruleDepth" + indexStr)
          .GetLenghtValueDoubleFromDoubleOfFractional(doc, Depth);
        Rotate180 = ruleParameters.First(x => x.Name == "ruleRotate180SerializedItem" + indexStr)
          .GetValueBoolean();
        // ruleRotate90 is optional; when it is absent, Rotate90 keeps its value.
        try
        {
          Rotate90 = ruleParameters.First(x => x.Name == "ruleRotate90" + indexStr)
            .GetValueBoolean();
        }
        catch
        { 
        }
      }
      catch {}
    }

    /// <summary>
    /// Copies identity and size only; the rotation flags are not copied. TypeUID is assigned first,
    /// so a resolve against _doc runs before the source's names are copied over.
    /// </summary>
    public void  CopyTypeFields(SerializedType typeDefinition)
    {
      if (typeDefinition != null)
      {
        TypeUID = typeDefinition.TypeUID;
        TypeName = typeDefinition.TypeName;
        TypeFamilyName = typeDefinition.TypeFamilyName;
        Width = typeDefinition.Width;
        Depth = typeDefinition.Depth;
      }
    }
  }

  /// <summary>
  /// IsDepthDefinedByExternalSources decides whether GetSymbol sizes the depth from the supplied
  /// core layer width or from the stored Depth.
  /// </summary>
  public class SerializedTypeByDepth : SerializedType
  {
    public bool IsDepthDefinedByExternalSources { get; set; }

    public SerializedTypeByDepth()
    {
    }

    public SerializedTypeByDepth(string typeFamilyName, string typeName, string typeUID, double width, double depth, bool rotate180,
      bool depthByCore) : base(typeFamilyName, typeName, typeUID, width, depth, rotate180)
    {
      IsDepthDefinedByExternalSources = depthByCore;
    }

    public SerializedTypeByDepth(SerializedTypeByDepth serializedType): base(serializedType)
    {
      IsDepthDefinedByExternalSources = serializedType.IsDepthDefinedByExternalSources;
    }

    public SerializedTypeByDepth(CommonTypeInfoBase st):this(st.TypeFamilyName, st.TypeName, st.TypeUID, st.Width, st.Depth, st.Rotate180, st.UseCoreData)
    {
      Rotate90 = st.Rotate90;
    }
    /// <summary>
    /// Width and depth start at zero here, whereas the base FamilySymbol constructor measures them
    /// from the symbol.
    /// </summary>
    public SerializedTypeByDepth(FamilySymbol fs):this(fs.FamilyName, fs.Name, fs.UniqueId, 0,0, false, false)
    {
    }

    public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
    {
      try
      {
        base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
        // Always attempted, because the base method swallows its own failures. The name is
        // "<group>ruleDepthByCore<index>".
        IsDepthDefinedByExternalSources = ruleParameters.First(x => x.Name == groupName + "ruleDepthByCore" + index.ToString())
          .GetValueBoolean();
      }
      catch {}
    }

    /// <summary>
    /// Resolves the stored symbol, then asks FramingSymbolUtils for a type of Width by either
    /// coreLayerWidth or Depth. On success the new type's id replaces TypeUID, which also triggers
    /// a resolve if _doc is set. It returns null when no type comes back or on any exception.
    /// </summary>
    public FamilySymbol GetSymbol(Document doc, double coreLayerWidth)
    {
      FamilySymbol symbol = null;
      try
      {
        symbol = CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol;
        if (IsDepthDefinedByExternalSources)
        {
          var fs = FramingSymbolUtils.GetOrCreateFamilyType(doc, symbol, Width, coreLayerWidth,false,true,false);
          if (fs != null)
          {
            TypeUID = fs.UniqueId;
            return fs;
          }
        }
        else
        {
          var fs = FramingSymbolUtils.GetOrCreateFamilyType(doc, symbol, Width, Depth, false, false, false);
          if (fs != null)
          {
            TypeUID = fs.UniqueId;
            return fs;
          }
        }
      }
      catch
      {
      }

      return null;
    }


    public CommonTypeInfoBase ToCommonTypeInfoBase()
    {
      return new CommonTypeInfoBase()
               {TypeFamilyName = TypeFamilyName, TypeName = TypeName, TypeUID = TypeUID, Width = Width, Depth = Depth, Rotate180 = Rotate180, Rotate90= Rotate90, UseCoreData = IsDepthDefinedByExternalSources};
    }
  }

  public class SerializedTypeByDepthAndCount : SerializedTypeByDepth
  {
    public int StudCount { get; set; }


    /// <summary>
    /// -1 marks "not set". The first read adopts StudCount and keeps it. For example, with
    /// StudCount 2 and the right count never set, a read gives 2; setting StudCount to 3 afterwards
    /// leaves the right count at 2.
    /// </summary>
    public int StudCountRight
    {
      get { 
        if (_studCountRight == -1)
          _studCountRight = StudCount;
        return _studCountRight; }
      set { _studCountRight = value; }
    }

    private int _studCountRight = -1;

    public SerializedTypeByDepthAndCount()
    {
    }

    public SerializedTypeByDepthAndCount(string typeFamilyName, string typeName, string typeUID, double width, double depth,
      bool rotate180, bool depthByCore, int studCount) : base(typeFamilyName, typeName, typeUID, width, depth, rotate180, depthByCore)
    {
      StudCount = studCount;
      StudCountRight = studCount;
    }

    public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
    {
      try
      {
        base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
        // Reads "<group>TrimmerStudCount<index>". The right count is read only when
        // "<group>TrimmerStudCountRight<index>" exists, and otherwise stays as it is.
        StudCount = ruleParameters.FindParameter(groupName + "TrimmerStudCount" + index.ToString())
          .GetValueInteger(StudCount);
        var param = ruleParameters.FindParameter(groupName + "TrimmerStudCountRight" + index.ToString());
        if(param!=null)
        StudCountRight = param
          .GetValueInteger(StudCountRight);
      }
      catch {}
    }
  }

    public class SerizlizedMainTrimmerType : SerializedTypeByDepth
  {
    
    public bool CopyThisTypeToAllTrimmers { get; set; }

    public SerizlizedMainTrimmerType()
    {
    }

    public SerizlizedMainTrimmerType(SerializedTypeByDepth serializedType): base(serializedType)
    {

    }

    public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
    {
      try
      {
        base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
        // "rpCopyThisTypeToAllTrimmers" has no group or index in its name, so every index reads
        // the same entry.
        CopyThisTypeToAllTrimmers = ruleParameters.UpdateBoolean("rpCopyThisTypeToAllTrimmers",
          CopyThisTypeToAllTrimmers);
      }
      catch
      {
      }
    }
  }

  /// <summary>
  /// ExtendSillHeaderIfAvailable defaults to true.
  /// </summary>
  public class SillLayeredTypes<T> : LayeredTypes<T>
    where T : SerializedType
  {
    public bool ExtendSillHeaderIfAvailable = true;

    public SillLayeredTypes()
    {
    }
  }
  public class TopBottomTrimmerLayeredTypes<T> : LayeredTypes<T>
    where T : SerializedType
  {
    public TopBottomTrimmerLayeredTypes()
    {
    }
  }

  /// <summary>
  /// Option flags are public fields. All default to false except ExtendSillHeaderIfAvailable, which
  /// defaults to true.
  /// </summary>
  public class TrimmerLayeredTypes<T> : LayeredTypes<T>
    where T : SerializedType
  {
    public bool EnableUnsymetricLeftRightTrimmers;

    public bool ExtendSillAndHeaderIfAvailable;

    public bool InsertAdditionalStudIfExtended;

    public bool InsertSupportStudIfExtended;

    public bool ExtendSillHeaderIfAvailable = true;


    public TrimmerLayeredTypes()
    {
    }
  }
}
