/*
 * Base for records that pair a framing curve C with a segment, a tag and an EndLengthen plane, and
 * that carry the settings inherited from AdditionalSettingsBase.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class CurveAndSegmentBase :AdditionalSettingsBase
{
      #region Constructor
      public CurveAndSegmentBase()
      {
      }
      /// <summary>
      /// Only the base settings are copied from other. C, Tag and CurvePlane start unset, and
      /// derived constructors fill them.
      /// </summary>
      public CurveAndSegmentBase(CurveAndSegmentBase other):base(other)
      {
            
      }
      #endregion
      #region Properties
      public EndLengthen CurvePlane;
      public Curve C { get; set; }
      public string Tag { get; set; }
      #endregion
}
