/*
 * Holds per-wall framing settings: stud spacing values, offsets, plate sizes and directions.
 * ApplyDefaults fills these from a saved default configuration and keeps the wall's own identity
 * and geometry unchanged. RecalculateDGR1 then normalizes the start and end stud distances (DGL1,
 * DGR1) against the spacing step SPLM, converting that step through the wall arc on curved
 * profiles. GetFrameHost resolves the stored WallUID back to a model element. Members marked
 * XmlIgnore are not persisted.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Color = System.Windows.Media.Color;
using SpacingType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.SpacingType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class CommonFrameInfo
{

      #region Properties

      /// <summary>
      /// GetFrameHost looks up the host element by this value, and ApplyDefaults keeps it
      /// unchanged.
      /// </summary>
      public string WallUID { get; set; } = "";
      public double FrameHostSlope { get; set; }
      [XmlIgnore]
      public bool AllignCripplesWithStuds { get; set; }

      /// <summary>
      /// Real type (free onn connection or not, in extented wall or not)
      /// </summary>
      public FrameHostType FrameHostType { get; set; }
      /// <summary>
      /// Wall type function
      /// </summary>
      [XmlIgnore]
      public WallFunction WallTypeFunction { get; set; }

      public LanmeNo.Revit.Extentions.Serialization.XYZ StartToEndDirection { get; set; }

      /// <summary>
      /// Built anew on each read as the negation of StartToEndDirection. It has no setter and is
      /// null when StartToEndDirection is null.
      /// </summary>
      public LanmeNo.Revit.Extentions.Serialization.XYZ EndToStartDirection
      {
            get
            {
                  if (StartToEndDirection == null) return null;
                  var xyz = StartToEndDirection.GetXYZ();
                  return new LanmeNo.Revit.Extentions.Serialization.XYZ(xyz.Negate());
            }
      }
      [XmlIgnore]
      public FrameVectors FrameV { get; set; }
      public bool StudOnCenterIsRequiredByAllign { get; set; }
      /// <summary>
      /// Core faces  infol eft : activated core end user selected before item creation
      /// </summary>
      [XmlIgnore]
      public CoreConnectionInfo CoreConnectionInfo { get; set; }
      public double DefaultOpenigRightOffset { get; set; }
      public double DefaultOpenigLeftOffset { get; set; }
      public double DefaultOpenigBottomOffset { get; set; }
      public double DefaultOpenigTopOffset { get; set; }

      /// <summary>
      /// SPLM is the spacing step that RecalculateDGR1 works from. DGL1 and DGR1 are the start and
      /// end stud distances it normalizes. All three start at 2.
      /// </summary>
      public double SPLM { get; set; } = 2;
      public double DGL1 { get; set; } = 2;
      public double DGR1 { get; set; } = 2;
      public double TopOffset { get; set; }
      public double BottomOffset { get; set; }
      public bool TopOffsetIsNotOnFramePlane { get; set; }
      public bool BottomOffsetIsNotOnFramePlane { get; set; }
      public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }
      public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }
      public double DOffsetRight { get; set; }
      public double DOffsetLeft { get; set; }

      [XmlIgnore]
      public int CountOfUncutPlatesThroughOpening { get; set; }
      public LanmeNo.Revit.Extentions.Serialization.XYZ TopProfileCenterPoint { get; set; }
      public double TopProfileCenterPointDistanceFromStart { get; set; } = -1;
      public bool SameStartEndOffset { get; set; }

      /// <summary>
      /// The value -1 means unset. On the first read, Spacing copies DGL1 into the field and keeps
      /// it, so later changes to DGL1 no longer affect it. Example: with DGL1 2, Spacing reads 2.
      /// If DGL1 later becomes 3, Spacing still reads 2. Setting -1 turns the fallback back on.
      /// </summary>
      private double _Spacing = -1;
      public double Spacing
      {
            get
            {
                  if (_Spacing == -1)
                  {
                        _Spacing = DGL1;
                  }
                  return _Spacing;
            }
            set => _Spacing = value;
      }
      public SpacingType StudSpacingType { get; set; }
      public FirstStudSpacingType FirstStudSpacingType { get; set; }

      /// <summary>
      /// The plate counts, sizes and rotate flags are XmlIgnore. After XML loading they hold these
      /// initializer values, not the values saved earlier.
      /// </summary>
      [XmlIgnore]
      public int Bottom_Plate_N { get; set; } = 1;
      [XmlIgnore]
      public int BottomPlateRowCount { get; set; } = 1;
      [XmlIgnore]
      public double Bottom_Plate_h { get; set; } = 0.291666666666667;
      [XmlIgnore]
      public double Bottom_Plate_b { get; set; } = 0.125;
      [XmlIgnore]
      public int Top_Plate_N { get; set; } = 1;
      [XmlIgnore]
      public int TopPlateRowCount { get; set; } = 1;
      [XmlIgnore]
      public double Top_Plate_h { get; set; } = 0.291666666666667;
      [XmlIgnore]
      public double Top_Plate_b { get; set; } = 0.125;
      /// <summary>
      /// This has no setter and always returns 0.
      /// </summary>
      [XmlIgnore]
      public double Top_PlateSideWidth
      {
            get => 0;
      }
      [XmlIgnore]
      public bool Top_PlateRotate90 { get; set; } = true;
      [XmlIgnore]
      public bool Bottom_PlateRotate90 { get; set; } = true;
      [XmlIgnore]
      public bool CutBottomPlate { get; set; } = true;
      public string InitialConfigurationName { get; set; } = "";

      /// <summary>
      /// Each instance gets its own filter and tool settings, so instances never share these
      /// objects.
      /// </summary>
      public TypesFilter Filter { get; set; } = new TypesFilter();

      public ToolSettings ToolsSettings { get; set; } = new ToolSettings(true);

      public double TopSlopedOffset { get; set; }
      public double BottomSlopedOffset { get; set; }
      #endregion

      #region Implementation
      /// <summary>
      /// True only when the spacing type allows first-stud spacing and measurement is from the
      /// first element's center.
      /// </summary>
      public bool IsFirstStudSpacingFromSidesCenter()
      {
            return IsFirstStudSpacingEnabled() && FirstStudSpacingType == FirstStudSpacingType.FromFirstElementCenter;
      }
      /// <summary>
      /// True only when first-stud spacing is allowed and measurement is from the frame host edge.
      /// </summary>
      public bool IsFirstStudSpacingFromHostEdge()
      {
            return IsFirstStudSpacingEnabled() && FirstStudSpacingType == FirstStudSpacingType.FromFrameHostEdge;
      }
      private bool IsFirstStudSpacingEnabled()
      {
            return IsFirstStudSpacingEnabled(StudSpacingType);
      }
      /// <summary>
      /// Spacing types are checked with the extension methods on SpacingType; valid from either the
      /// start or the end is enough.
      /// </summary>
      public static bool IsFirstStudSpacingEnabled(SpacingType studSpacingType)
      {
            return studSpacingType.IsSpacingFromStartValidForFirstStudSpacing() || studSpacingType.IsSpacingFromEndValidForFirstStudSpacing();
      }
      /// <summary>
      /// Left writes DGL1 and Right writes DGR1; any other side changes nothing.
      /// </summary>
      public void SetDGLR(LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide frameSide, double DGLR)
      {
            try
            {
                  switch (frameSide)
                  {
                        case LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Left:
                              DGL1 = DGLR;
                              break;
                        case LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide.Right:
                              DGR1 = DGLR;
                              break;
                        default:
                              break;
                  }
            }
            catch 
            {
            }
      }

      /// <summary>
      /// Returns a new FramingHost wrapper on each call. It returns null when no element matches
      /// WallUID or when the lookup throws.
      /// </summary>
      public FramingHost GetFrameHost(Document doc)
      {
            try
            {
                  var host = CollectorUtils.GetElement(doc, WallUID);
                  if (host != null)
                  {
                        return new FramingHost(host);
                  }
            }
            catch
            {
            }

            return null;
      }
      /// <summary>
      /// Apply default configuration to this common frame info
      /// </summary>
      public static CommonFrameInfo ApplyDefaults(CommonFrameInfo commonFrameInfo,DefaultFrameInfo defaultFrameInfo, bool applyOpeningOffsetInfo = true)
      {
            // Changes and returns the same instance it was given. If any step throws, fields
            // already copied stay changed and the rest keep their old values.
            try
            {
                  // Only a FrameConfigurationInfo carries a configuration name, so other default
                  // types leave InitialConfigurationName as it was.
                  if (defaultFrameInfo is FrameConfigurationInfo)
                  {
                        commonFrameInfo.InitialConfigurationName = (defaultFrameInfo as FrameConfigurationInfo).ConfigurationName;
                  }
                  // These three wall-specific values are read before the copy and written back at
                  // the end, so every successful call ends with them as they began.
                  var wallUID = commonFrameInfo.WallUID;
                  var centerDbPoint = commonFrameInfo.TopProfileCenterPoint;
                  var startToEndDirection = commonFrameInfo.StartToEndDirection;

                  commonFrameInfo.DGL1 = defaultFrameInfo.DefaultVerticalStudsInfo.DGL1;
                  commonFrameInfo.DGR1 = defaultFrameInfo.DefaultVerticalStudsInfo.DGR1;
                  commonFrameInfo.SameStartEndOffset = defaultFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset;
                  commonFrameInfo.StudSpacingType = defaultFrameInfo.DefaultVerticalStudsInfo.StudSpacingType;
                  commonFrameInfo.FirstStudSpacingType = defaultFrameInfo.DefaultVerticalStudsInfo.FirstStudSpacingType;
                  // This goes through the Spacing setter, so the lazy fallback to DGL1 stops
                  // unless the default spacing itself is -1.
                  commonFrameInfo.Spacing = defaultFrameInfo.DefaultVerticalStudsInfo.Spacing;
                  commonFrameInfo.SPLM = defaultFrameInfo.DefaultVerticalStudsInfo.SPLM;

                  commonFrameInfo.DOffsetLeft = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.LeftOffset;
                  commonFrameInfo.DOffsetRight = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.RightOffset;
                  commonFrameInfo.BottomOffset = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffset;
                  commonFrameInfo.TopOffset = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffset;


                  commonFrameInfo.TopSlopedOffset = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffset;
                  commonFrameInfo.BottomSlopedOffset = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffset;

                  commonFrameInfo.BottomOffsetIsNotOnFramePlane = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffsetIsNotOnFramePlane;
                  commonFrameInfo.TopOffsetIsNotOnFramePlane = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane;
                  commonFrameInfo.BottomSlopedOffsetIsNotOnFramePlane = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffsetIsNotOnFramePlane;
                  commonFrameInfo.TopSlopedOffsetIsNotOnFramePlane = defaultFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffsetIsNotOnFramePlane;

                  // Callers that pass false keep this instance's own opening offsets.
                  if (applyOpeningOffsetInfo)
                  {
                        commonFrameInfo.DefaultOpenigBottomOffset = defaultFrameInfo.DefaultWallFrame.DefaultOpenigBottomOffset;
                        commonFrameInfo.DefaultOpenigLeftOffset = defaultFrameInfo.DefaultWallFrame.DefaultOpenigLeftOffset;
                        commonFrameInfo.DefaultOpenigRightOffset = defaultFrameInfo.DefaultWallFrame.DefaultOpenigRightOffset;
                        commonFrameInfo.DefaultOpenigTopOffset = defaultFrameInfo.DefaultWallFrame.DefaultOpenigTopOffset;
                  }
                  commonFrameInfo.WallUID = wallUID;
                  commonFrameInfo.TopProfileCenterPoint = centerDbPoint;
                  commonFrameInfo.StartToEndDirection = startToEndDirection;
            }
            catch
            {

            }
            // The instance is returned even when an exception stopped the copy partway.
            return commonFrameInfo;
      }

      /// <summary>
      /// This is a static shared by all instances. A distance may exceed one step up to this many
      /// steps when both the frame and that end allow it.
      /// </summary>
      public static double AllowedSpacingCoef = 2;
      /// <summary>
      /// First core point of specified dglr
      /// </summary>
      public static double RecalculateDglrFromSpacing(double dglr, double spacingStep, bool allowDglrBiggerInThisThisEnd, bool frameAllowsDglrBiggerThenSpacing)
      {
            // Reduces the distance to its remainder within one step. C# % keeps the sign of dglr,
            // so a negative dglr gives a negative remainder. Examples with step 2: dglr 5 gives 1
            // (5 is above 2×2, so no widening). dglr 3 with both flags gives 3, since 3 ≤ 4.
            var val = dglr % spacingStep;
            if (dglr > spacingStep && frameAllowsDglrBiggerThenSpacing && allowDglrBiggerInThisThisEnd &&
                DoubleUtilities.IsLessOrEqual(dglr, AllowedSpacingCoef * spacingStep))
            {
                  val = dglr;
            }
            // A negative remainder is clamped to 0, and the next check turns that 0 into one full
            // step.
            if (val < 0)
            {
                  val = 0;
            }
            // An exact multiple of the step becomes one full step, never 0. Example: dglr 4, step
            // 2 gives 2, or 4 when widening is allowed, since 4 ≤ 2×2. Results fall in (0, step],
            // or in (step, AllowedSpacingCoef×step] when widened.
            if (val.IsDoublesEqual(0))
            {
                  val = spacingStep;
            }
            return val;
      }

      /// <summary>
      /// Recalculate dglr values with common rules
      /// </summary>
      public void RecalculateDGR1(double frameWidth, double leftOffset, double rightOffset, HostObjectProfileInLayer hostProfile, bool frameAllowsDglrBiggerThenSpacing, FirsStudSpacingData firstStudData)
      {
            // A straight wall uses SPLM as the step. When the host profile's plane has a
            // CurrentArc, the step is worked out from SPLM through that arc's distance helpers,
            // using the distance WallFramingManager gives from the current layer's center to the
            // outer arc.
            var spacingStep = SPLM;
            if (hostProfile != null && hostProfile.ProfilePlane != null && hostProfile.ProfilePlane.CurrentArc != null)
            {
                  var distanceFromCenterToCurve = WallFramingManager.GetDistanceFromCurentLayerCenterToExternalArcLastSheating(hostProfile);
                  var distanceOnArc = hostProfile.ProfilePlane.CurrentArc.GetDistanceOnArc(SPLM, distanceFromCenterToCurve);
                  spacingStep = hostProfile.ProfilePlane.CurrentArc.GetLinearDistanceFromArDistance(distanceOnArc);
            }
            // DGL1 is normalized first. The branches below replace it, except FreeBoth, which
            // normalizes it again, and the default case, where only this step applies and DGR1
            // stays as it was.
            DGL1 = RecalculateDglrFromSpacing(DGL1, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
            switch (StudSpacingType)
            {
                  case SpacingType.Start:
                  case SpacingType.ElementInCenter:
                  case SpacingType.SpacingInCenter:
                  case SpacingType.LastCentered:
                        // Start-type spacing: DGL1 comes from Spacing, and DGR1 is whatever width
                        // is left at the far end. firstStudData must not be null here, and this
                        // method has no catch. Example: width 20, offsets 1 and 1, Spacing 2, step
                        // 2, half width 0.5, exterior 0. DGL1 = 2, and DGR1 = 15.5 % 2 = 1.5.
                        DGL1 = RecalculateDglrFromSpacing(Spacing, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
                        // false here means the end value is never widened past one step, even when
                        // the frame allows it.
                        DGR1 = RecalculateDglrFromSpacing(frameWidth - leftOffset - rightOffset - DGL1 - firstStudData.StartFirstStudHalfWidth+firstStudData.StartDistanceToConnectingWallsExterior, spacingStep, false, frameAllowsDglrBiggerThenSpacing);
                        break;
                  case SpacingType.Both:
                        DGL1 = RecalculateDglrFromSpacing(Spacing, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
                        // Both ends get the same normalized Spacing value.
                        DGR1 = DGL1;                                                                
                        break;
                  case SpacingType.End:
                  case SpacingType.FirstCentered:
                        // This mirrors the Start case: Spacing fixes the end distance DGR1, and
                        // the start distance DGL1 takes the leftover, using the end-side
                        // first-stud data.
                        DGR1 = RecalculateDglrFromSpacing(Spacing, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
                        DGL1 = RecalculateDglrFromSpacing(frameWidth - leftOffset - rightOffset - DGR1 - firstStudData.EndFirstStudHalfWidth+firstStudData.EndDistanceToConnectingWallsExterior, spacingStep, false, frameAllowsDglrBiggerThenSpacing);
                        break;
                  case SpacingType.FreeBoth:
                        // FreeBoth keeps each side's own value, so each side is only normalized
                        // against the step, and each may be widened.
                        DGL1 = RecalculateDglrFromSpacing(DGL1, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
                        DGR1 = RecalculateDglrFromSpacing(DGR1, spacingStep, true, frameAllowsDglrBiggerThenSpacing);
                        break;
                  default:
                        break;
            }

      }

      /// <summary>
      /// These extra side offsets are not persisted and start null until assigned.
      /// </summary>
      [XmlIgnore]
      public SideOffsetBase TopOffsetAdditional { get; set; }
      [XmlIgnore]
      public SideOffsetBase BottomOffsetAdditional { get; set; }

      #endregion
}
