/*
 * Gives the left and right trimmer editors above or below an opening a common base. It passes
 * CustomJoinVmBase a fixed standard-opening setup with an F wall join. It then sets a caption
 * built from the king-stud tab name plus "TB", followed by a side suffix that depends on isLeft.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;

public class CustomTopBottomTrimmerVmBase : CustomJoinVmBase
{
   /// <summary>
   /// Everything except the connection, the extend-ends flag, the stud type, the instance flag, the
   /// filter, the document, the side and the aggregator is fixed here: the element group comes from
   /// KingSimpleAndCustomVm, plus StandardOpening, WallJoinType.F and false.
   /// </summary>
   public CustomTopBottomTrimmerVmBase(CustomConnectionBase customConnection, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator)
      : base(customConnection, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs(), FrameOpeningType.StandardOpening
           , WallJoinType.F, false)
   {
      GroupName = "TB Trimmer";
      DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionKingTabName", "") + "TB";

      // For example, a true isLeft gives the king caption, "TB" and the localized left-side word,
      // with "Left" as the fallback text.
      if (isLeft)
      {
         DisplayName = $"{DisplayName} {Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left")}";
      }
      else
      {
         DisplayName = $"{DisplayName} {Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right")}";
      }
   }
}
