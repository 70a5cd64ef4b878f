/*
 * Holds the settings of a rotatable framing connection on top of the inherited type information:
 * join rotation, external studs, blocking, end offsets, split and shorten data, and a custom join
 * definition. Several members build a default on first read and cache it. NonRotatableType and
 * PlatesSplitInfo are built from this instance, SideStudOffsetSecond from SideStudOffset, and
 * CustomConnection from NonRotatableType. CopySettings copies fields by reflection, then gives the
 * copy its own nested objects.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
  public class RotatableConnectionBase : CommonTypeInfoBase,  IJoinBlockInformation
  {
    //rotation
    public FrameEndType ConnectionJoinType { get; set; } = FrameEndType._0Y0X0Z;

    //external studs
    public bool LinkToWall { get; set; }
    public bool BuildInPlace { get; set; }
    public int NumberOfElementsInLinkOrBuild { get; set; } = 0;
    public double SideStudOffset { get; set; } = 0.02083;

    //blocking
    public double BlockLength { get; set; } = 0.416667;
    public double BlockMaxSpacing { get; set; } = 2.952755905509;

    //end offsets --- FrameHostEndOffset
    public bool RecalculateFrameEndOffsetByMainFrame { get; set; } = false;
    public bool AddCoreThicknessToFrameHostEndOffset { get; set; } = false;
    public double FrameHostEndOffset { get; set; } = 0;

    //nonrot
    private CommonTypeInfoBase _nonRotatableType;

    /// <summary>
    /// Not written to XML. After loading, the first read rebuilds it from this instance's own type
    /// data.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public CommonTypeInfoBase NonRotatableType
    {
      get
      {
        // Built by passing this instance to the CommonTypeInfoBase constructor, so it starts from
        // whatever type data this object holds at first read.
        if (_nonRotatableType == null)
          _nonRotatableType = new CommonTypeInfoBase(this);

        return _nonRotatableType;
      }
      set
      {
        _nonRotatableType = value;
      }
    }

    /// <summary>
    /// NaN marks the value as unset, and the first read copies SideStudOffset and keeps it. For
    /// example, with SideStudOffset at 0.1, one read gives 0.1; setting SideStudOffset to 0.2
    /// afterwards still leaves this at 0.1. Assigning NaN makes the next read copy again.
    /// </summary>
    private double _sideStudOffsetSecond = double.NaN;
    public double SideStudOffsetSecond
    {
      get
      {
        if (double.IsNaN(_sideStudOffsetSecond))
          _sideStudOffsetSecond = SideStudOffset;

        return _sideStudOffsetSecond;
      }
      set
      {
        _sideStudOffsetSecond = value;
      }
    }

    public bool BlockBottomOffset { get; set; }

    private FrameJoinSplitData _jointSplitInfo = new FrameJoinSplitData();

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool ShouldSerializeFrameJoinSpitInfo()
    {
      return false;
    }

    public FrameJoinSplitData FrameJoinSpitInfo
    {
      get
      {
        return _jointSplitInfo;
      }
      set
      {
        _jointSplitInfo = value;
      }
    }

        private TopAndBottomPlateSplitShortenSettings _platesSplitInfo;

        public TopAndBottomPlateSplitShortenSettings PlatesSplitInfo
        {
            get
            {
                // Created on first read with this instance passed in, then cached.
                if (_platesSplitInfo == null)
                    _platesSplitInfo = new TopAndBottomPlateSplitShortenSettings(this);
                return _platesSplitInfo;
            }
            set
            {
                _platesSplitInfo = value;
            }
        }

        
        public bool RecalculateEndOffsetByConnectionAngle { get; set; }
    public bool RecalculateEndOffsetByBisectionAngle { get; set; }

    public bool RecalculateSideStudOffsetByConnectionAngle { get; set; }
    public bool RecalculateeSideStudEndOffsetByBisectionAngle { get; set; }
    public double SideStudOffsetBisecting { get; set; }

    public bool RecalculateSideStudOffsetSecondByConnectionAngle { get; set; }
    public bool RecalculateeSideStudEndOffsetSecondByBisectionAngle { get; set; }
    public double SideStudOffsetSecondBisecting { get; set; }

    /// <summary>
    /// Unlike SideStudOffsetSecond, this has no fallback and stays 0 until set.
    /// </summary>
    public double FrameHostEndOffsetSecond { get; set; }

    private CustomConnectionBase _customConnection;

    public CustomConnectionBase CustomConnection
    {
        get
        {
            // A new default connection is seeded with a single item describing NonRotatableType:
            // count 1, standard position, depth taken by layer.
            if (_customConnection == null)
            {
                _customConnection = new CustomConnectionBase();

                // Any exception while seeding is swallowed and the empty connection stays cached,
                // so later reads do not try again.
                try
                {
                    _customConnection.Definition.Items.Add(new CustomJoinItemWithType()
                    {
                        TypeDefinition = new SerializedTypeByDepth(NonRotatableType.TypeFamilyName, NonRotatableType.TypeName,
                                    NonRotatableType.TypeUID, NonRotatableType.Width, NonRotatableType.Depth, NonRotatableType.Rotate180,
                                    NonRotatableType.UseCoreData),
                        JoinItemDefinition = new ItemInJoinVm()
                        {
                            Count = 1,
                            Position = JoinItemPossition.Standart,
                            DepthByLayer = true
                        }
                    });
                }
                catch
                {

                }

            }

            return _customConnection;
        }
      set
      {
        _customConnection = value;
      }
    }

        public MiscFrameEndSettings MiscFrameEndSettings { get; set; } = new MiscFrameEndSettings();

        public RotatableConnectionBase()
    {
    }

    public RotatableConnectionBase(RotatableConnectionBase ni)
    {
      CopySettings(ni);
    }

    public void CopySettings(RotatableConnectionBase ni)
    {
      // An exception anywhere leaves this object partly copied, with nothing reported.
      try
      {
        // GetFields on this type misses private fields declared in the base class, so the base
        // type gets its own pass below. Together the two passes also copy auto-property backing
        // fields.
        var myFields = typeof(RotatableConnectionBase).GetFields(System.Reflection.BindingFlags.NonPublic |
                                                                 System.Reflection.BindingFlags.Instance |
                                                                 System.Reflection.BindingFlags.Public);

        foreach (var f in myFields)
        {
          // The copy is shallow, so reference fields still point at the source's objects until the
          // lines after the loops replace them.
          f.SetValue(this, f.GetValue(ni));
        }

        var myTypePropFields = typeof(CommonTypeInfoBase).GetFields(System.Reflection.BindingFlags.NonPublic |
                                                           System.Reflection.BindingFlags.Instance |
                                                           System.Reflection.BindingFlags.Public);

        foreach (var f in myTypePropFields)
        {
          f.SetValue(this, f.GetValue(ni));
        }

        // Reading ni.NonRotatableType creates and caches one on the source if it had none.
        NonRotatableType = new CommonTypeInfoBase(ni.NonRotatableType);
        FrameJoinSpitInfo = ni.FrameJoinSpitInfo?.CloneXML();
        // These assign the fields directly, so a null in the source stays null here. The getter
        // then builds a fresh default on the next read.
        _platesSplitInfo = ni._platesSplitInfo?.CloneXML();
        _customConnection = ni._customConnection?.CloneXML();
        MiscFrameEndSettings = ni.MiscFrameEndSettings?.CloneXML();
      }
      catch
      {

      }
    }
  }

  public class MiscFrameEndSettings
  {
     public bool ConnectNoggingToExternalFrameEndStud {  get; set; } = false;
     /// <summary>
     /// A public field rather than a property; it starts as Invalid until set.
     /// </summary>
     public ElementIntersectsBoundingBoxResolveType IntersectionResolveType = ElementIntersectsBoundingBoxResolveType.Invalid;

  }
}
