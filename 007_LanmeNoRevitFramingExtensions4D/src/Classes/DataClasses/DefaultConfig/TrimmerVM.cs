/*
 * Static helpers for trimmer studs. They configure a SingleTrimmerStudManager with a custom
 * trimmer type and initialise its analyzer for a frame, and they fill the trimmer-position options
 * of a rule row. The type must be assigned before InitCustomTypeAnalyzer runs, because the
 * analyzer is set up from the manager's current CustomTrimmerType.
 */
using LanmeNo.ElementExtentions.StorageClasses;

using LanmeNo.GeometryAnalyzer.ValueObjects;

using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class TrimmerVM 
    {
        public readonly static string GroupNameConst = "Trimmer Studs";

        /// <summary>
        /// Overload that takes the frame vector, the current layer width and the dimension provider
        /// from a TotalFrame.
        /// </summary>
        public static void UpdateTrimmerManager(SingleTrimmerStudManager trimmerManager, CustomTrimmerType customTrimmerType, Document doc, TotalFrame frame, bool isPreassembled = false, bool isMainRight = false)
        {
            UpdateTrimmerManager(trimmerManager, customTrimmerType, doc, frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth(), frame.GetIFamilySymbolAndDimensionDataProvider(), isPreassembled, isMainRight);
        }

        public static void UpdateTrimmerManager(SingleTrimmerStudManager trimmerManager, CustomTrimmerType customTrimmerType, Document doc, FrameVectorBase fv, double currentLayerWidth, IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null, bool isPreassembled = false, bool isMainRight = false)
        {
            SetCustomTrimmerManager(trimmerManager, customTrimmerType, isPreassembled);

            // With the right side as main, the left custom type is replaced by the right one, so
            // both sides use the right side's settings.
            if (isMainRight)
            {
                trimmerManager.CustomTrimmerType.CustomTypeLeft = trimmerManager.CustomTrimmerType.CustomTypeRight;
            }

            // The dimension provider may be null, as it is by default, and is passed through
            // unchanged.
            trimmerManager.InitCustomTypeAnalyzer(currentLayerWidth, doc, fv, familySymbolAndDimensionProvider);
        }

        
        public static void SetCustomTrimmerManager(SingleTrimmerStudManager trimmerManager, CustomTrimmerType customTrimmerType,  bool isPreassembled = false)
        {
            trimmerManager.CustomTrimmerType = customTrimmerType;
            trimmerManager.IsPreassembled = isPreassembled;
        }

        /// <summary>
        /// Offers up to three positions in a fixed order: BottomFrameToTopFrame and
        /// BottomFrameToHeader unless excluded, and BottomFrameToSill always.
        /// </summary>
        public static void FillSecondRowTrimmePossitionValidOptions(RuleParameterExtended openingTrimmerType, TrimmerType selectedrimmerPossition,
                                                                     bool excludeBottomFrameToTopFrame = false, bool excludeBottomFrameToHeader = false)
        {
            var list = new List<KeyValue>();
            if (!excludeBottomFrameToTopFrame)
                list.Add(new KeyValue(TrimmerType.BottomFrameToTopFrame.ToString(), OpeningHeaderTypeUtils.GetDescription(TrimmerType.BottomFrameToTopFrame)));
            if (!excludeBottomFrameToHeader)
                list.Add(new KeyValue(TrimmerType.BottomFrameToHeader.ToString(), OpeningHeaderTypeUtils.GetDescription(TrimmerType.BottomFrameToHeader)));
            list.Add(new KeyValue(TrimmerType.BottomFrameToSill.ToString(), OpeningHeaderTypeUtils.GetDescription(TrimmerType.BottomFrameToSill)));
            openingTrimmerType.KeyValues = null;
            openingTrimmerType.KeyValues = list;
            // The selected position is assigned as given and is not checked against the list just
            // built.
            openingTrimmerType.ValueString = selectedrimmerPossition.ToString();
        }
    }
}
