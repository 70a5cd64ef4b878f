/*
 * Holds shared parameter names and captions, and provides a helper that writes the design-point
 * Yes/No parameter on an element. Most of the strings come from localization once, when the static
 * fields are initialised, so they follow the interface language that is active at that time. The
 * hidden-element parameter names and the data file name are fixed literals.
 */
using System;
using Ac.Mui;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace LanmeNo.Revit.Extentions.MEP.SystemElementsWalker
{
    public class SystemGlobalParameters
    {
        /// <summary>
        /// The value is written only if the parameter exists, is of Yes/No type and is not
        /// read-only, so it is expected to be 0 or 1. Any exception, such as writing outside an
        /// open Revit transaction, is caught and yields false.
        /// </summary>
        public static bool SetDesignParameterForElement(Element e, int value)
        {
            try
            {
                var parameterDesignPoint =
                            ParameterUtilsAc.GetParameter(e, DesignPoint_ParameterName);
                if (parameterDesignPoint != null &&
                            parameterDesignPoint.Definition.GetDataType() ==
                            SpecTypeId.Boolean.YesNo &&
                            !parameterDesignPoint.IsReadOnly)
                {
                    parameterDesignPoint.Set(value);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// These are localized captions for the balancing tree's root node and for the supply and
        /// return directions.
        /// </summary>
        public static string treeParentNodeName = Localization.GetString("globalCaptionBalancing");
        public static string supplyDirection = Localization.GetString("globalCaptionSupply");
        public static string returnDirection = Localization.GetString("globalCaptionReturn");

        /// <summary>
        /// Параметры используемые в программе для фильтров выбора в пользовательских интерфейсах и т.п.
        /// </summary>
        public static string ZALTEZAElementHid_ParameterName = "ZALTEZAElementHid";
        /// <summary>
        /// These names are not localized, so they must match the parameter names in the model
        /// exactly.
        /// </summary>
        public static string ZALTEZAElementHIDParameters_ParameterName = "ZALTEZAElementHIDParameters";

        /// <summary>
        /// Используется для фильтра нажатия стандартных радиаторов.
        /// </summary>
        public static string Mark_ParameterName = Localization.GetString("globalCaptionMark");

        /// <summary>
        /// This is a file name only, with no directory part.
        /// </summary>
        public static string SelectedParametersRadiatorsDataFile = "SM_SP.xml";

        /// <summary>
        /// Параметры трубопроводов.
        /// </summary>
        public static string Balanced_ParameterName = Localization.GetString("globalCaptionBalanced");

        /// <summary>
        /// These are localized pressure-drop parameter names for several variants, read by name
        /// from elements.
        /// </summary>
        public static string PressureDropB_ParameterName = Localization.GetString("parameterNamePressureDropB");
        public static string PressureDropR_ParameterName = Localization.GetString("parameterNamePressureDropR");
        public static string PressureDropV_ParameterName = Localization.GetString("parameterNamePressureDropV");
        public static string PressureDrop_ParameterName = Localization.GetString("parameterNamePressureDrop");
        public static string CenterRadius_ParameterName = Localization.GetString("parameterNameCenterRadius");
        public static string NominalDiameter_ParameterName = Localization.GetString("parameterNameNominalDiameter");

        /// <summary>
        /// The helper above looks up the design-point parameter by this localized name, so a
        /// mismatched translation makes it return false.
        /// </summary>
        public static string DesignPoint_ParameterName = Localization.GetString("DesignPoint_ParameterName");
    }
}
