/*
 * Holds process-wide static strings: localized captions for balancing, supply and return, and the
 * names of parameters the walker reads and writes, plus a helper that sets the design point flag.
 * The localized fields are read from Localization once, when the class is first used, and being
 * public and mutable they can be replaced later, as PromptUserToSelectPipe does for the direction
 * captions.
 */
using System;
using System.Text;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public class SystemGlobalParameters
    {
        public static string treeParentNodeName = Ac.Mui.Localization.GetString("globalCaptionBalancing");
        public static string supplyDirection = Ac.Mui.Localization.GetString("globalCaptionSupply");
        public static string returnDirection = Ac.Mui.Localization.GetString("globalCaptionReturn");
        public static string ZALTEZAElementHid_ParameterName = "ZALTEZAElementHid";
        public static string ZALTEZAElementHIDParameters_ParameterName = "ZALTEZAElementHIDParameters";
        public static string Mark_ParameterName = Ac.Mui.Localization.GetString("globalCaptionMark");
        public static string SelectedParametersRadiatorsDataFile = "SM_SP.xml";
        public static string Balanced_ParameterName = Ac.Mui.Localization.GetString("globalCaptionBalanced");
        public static string PressureDropB_ParameterName = Ac.Mui.Localization.GetString("parameterNamePressureDropB");
        public static string PressureDropR_ParameterName = Ac.Mui.Localization.GetString("parameterNamePressureDropR");
        public static string PressureDropV_ParameterName = Ac.Mui.Localization.GetString("parameterNamePressureDropV");
        public static string PressureDrop_ParameterName = Ac.Mui.Localization.GetString("parameterNamePressureDrop");
        public static string CenterRadius_ParameterName = Ac.Mui.Localization.GetString("parameterNameCenterRadius");
        public static string NominalDiameter_ParameterName = Ac.Mui.Localization.GetString("parameterNameNominalDiameter");
        public static string DesignPoint_ParameterName = Ac.Mui.Localization.GetString("DesignPoint_ParameterName");
        /// <summary>
        /// These range parameter names are fixed English text, unlike the localized names above, so
        /// they do not change with the interface language.
        /// </summary>
        public static string ParameterName_RangeConnectionType = "Range Connection Type";
        public static string ParameterName_RangeSprinklersCount = "Range Sprinklers Count";

        public static string ParameterName_NPF = "NPF";

        public static string ParameterName_RangeNumber = "Range Number";
        /// <summary>
        /// Finds the parameter named by DesignPoint_ParameterName on e and sets it only when it is
        /// a writable Yes/No parameter, which stores an integer, normally 1 or 0. Returns true once
        /// Set has been called; returns false when the parameter is missing, of another type or
        /// read-only, or when any call throws, for example a write with no open transaction.
        /// </summary>
        public static bool SetDesignParameterForElement(Element e, int value)
        {
            try
            {
                Parameter parameter = ParameterUtilsAc.GetParameter(e, SystemGlobalParameters.DesignPoint_ParameterName);
                if (parameter != null && parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo && !parameter.IsReadOnly)
                {
                    parameter.Set(value);
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        public SystemGlobalParameters()
        {
        }
    }
}
