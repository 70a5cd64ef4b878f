/*
 * Builds a default rule parameter set with four insulation-thickness entries, one for pipes and
 * one each for rectangular, round and oval ducts, and keeps it in the static ParameterSet field.
 * The parameter names are public static fields, so the same strings are used when registering here
 * and wherever else the names are read. ParameterSet stays null until InitDefault runs.
 */
using System.Windows.Forms;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.SerializationUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;

using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;

using Point = Autodesk.Revit.DB.Point;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.Extentions.IFC
{
    // DATOS CONSTANTES 
    public class ConstantsIfc
    {
        /// <summary>
        /// Null until InitDefault is called. Each call replaces it with a newly built set.
        /// </summary>
        public static RuleParameterSet ParameterSet = null;

        public static string PipeInsulationThickness_ParameterName = "PipeInsulationThickness";
        public static string DuctInsulationThicknessRectangular_ParameterName = "DuctInsulationThicknessRectangular";
        public static string DuctInsulationThicknessRound_ParameterName = "DuctInsulationThicknessRound";
        public static string DuctInsulationThicknessOval_ParameterName = "DuctInsulationThicknessOval";

        public static RuleParameterSet InitDefault(Document _document)
        {
            // The caption and value widths are fixed here at 250 and 75 for every entry added
            // below.
            RuleParameterSet oRuleParameterSet = new RuleParameterSet()
            {CaptionWidth = 250, ValueWidth = 75};
            // The pipe entry is typed with SpecTypeId.PipeSize, while the three duct entries use
            // SpecTypeId.DuctSize. All four start at 0.0, are not shared and have no GUID.
            oRuleParameterSet.AddRuleParameter(_document, PipeInsulationThickness_ParameterName, // ParameterName
                "Current Pipe Insulation Thickness", // Caption
                SpecTypeId.PipeSize, // DataType
                0.0, // Value
                true,
                false, // isShared
                null); // GUID

            oRuleParameterSet.AddRuleParameter(_document,
                DuctInsulationThicknessRectangular_ParameterName, // ParameterName
                "Current Rectangular Duct Insulation Thickness", // Caption
                SpecTypeId.DuctSize, // DataType
                0.0, // Value
                true,
                false, // isShared
                null); // GUID

            oRuleParameterSet.AddRuleParameter(_document,
                DuctInsulationThicknessRound_ParameterName, // ParameterName
                "Current Round Duct Insulation Thickness", // Caption
                SpecTypeId.DuctSize, // DataType
                0.0, // Value
                true,
                false, // isShared
                null); // GUID

            oRuleParameterSet.AddRuleParameter(_document,
                DuctInsulationThicknessOval_ParameterName, // ParameterName
                "Current Oval Duct Insulation Thickness", // Caption
                SpecTypeId.DuctSize, // DataType
                0.0, // Value
                true,
                false, // isShared
                null); // GUID

            // The field is set before returning, so the caller and ParameterSet hold the same
            // object.
            ParameterSet = oRuleParameterSet;

            return oRuleParameterSet;
        }
    }
}
