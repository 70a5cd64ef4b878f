/*
 * Computes a vertical position for each given element and, unless asked only to calculate, writes
 * it into a named length parameter on that element. A short code string picks the measurement:
 * shared or project elevation, or the offset from a level or the level above, each taken at the
 * bottom, center or top of the element. All elements share one CalculateCoordinates instance, and
 * the optional Progress calls bracket the loop as init, one step per element, then finish. A
 * second method reports whether every element belongs to the active UI document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class CalculateElevations
    {
        /// <summary>
        /// Returns only the value computed for the last element in the list; with an empty list it
        /// returns 0 and writes nothing.
        /// </summary>
        public static double CalculateElevationss
            (string code, List<Element> elements, string parameterName, UIApplication uiApp,
            bool initProgress = true, Level levelForReference = null, bool useProjectElevationPropertyOnLevel = false,
            bool justCalculate = false, BoundingBoxXYZ precalculatedBBox = null)
        {
            // Declared outside the loop, so an unrecognised code leaves the previous element's
            // value in place, or 0 for the first element, and that value is still written.
            double elevation = 0;
            // When the caller passes false, Progress is not touched at all, so several calls can
            // run inside one outer progress run.
            if (initProgress) Progress.ProgressInit(elements.Count);

            CalculateCoordinates coordinatesCalculator = new CalculateCoordinates(uiApp, false);
            foreach (Element element in  elements)
            {
                if (initProgress) Progress.ProgressNext();
                // Codes with an S prefix and bare B, C or T all give the shared elevation, so "SB"
                // and "B" produce the same result. P gives project elevation, L measures against
                // levelForReference and LA against the level above it.
                switch (code)
                {
                    case "SB":
                    case "B":
                        elevation = coordinatesCalculator.CalculateSharedElevation(element, precalculatedBBox, ElevationPositionType.Bottom);
                        break;
                    case "SC":
                    case "C":
                        elevation = coordinatesCalculator.CalculateSharedElevation(element, precalculatedBBox, ElevationPositionType.Center);
                        break;
                    case "ST":
                    case "T":
                        elevation = coordinatesCalculator.CalculateSharedElevation(element, precalculatedBBox, ElevationPositionType.Top);
                        break;
                    case "PB":
                        elevation = coordinatesCalculator.CalculateProjectElevation(element, precalculatedBBox, ElevationPositionType.Bottom);
                        break;
                    case "PC":
                        elevation = coordinatesCalculator.CalculateProjectElevation(element, precalculatedBBox, ElevationPositionType.Center);
                        break;
                    case "PT":
                        elevation = coordinatesCalculator.CalculateProjectElevation(element, precalculatedBBox, ElevationPositionType.Top);
                        break;
                    case "LT":
                        elevation = coordinatesCalculator.CalculateLevelElevationTopBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                    case "LC":
                        elevation = coordinatesCalculator.CalculateLevelElevationCenterBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                    case "LB":
                        elevation = coordinatesCalculator.CalculateLevelElevationBottomBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                    case "LAT":
                        elevation = coordinatesCalculator.CalculateLevelAboveElevationTopBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                    case "LAC":   
                        elevation = coordinatesCalculator.CalculateLevelAboveElevationCenterBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                    case "LAB":
                        elevation = coordinatesCalculator.CalculateLevelAboveElevationBottomBoundingBox(element, levelForReference, useProjectElevationPropertyOnLevel, precalculatedBBox);
                        break;
                }

                // When justCalculate is true, no parameter is changed and only the return value
                // matters.
                if (!justCalculate)
                {
                    Parameter par = ParameterUtilsAc.GetParameter(element, parameterName);
                    // The value is written only to an existing, writable parameter whose data type
                    // is Length; any other parameter is skipped without error.
                    if (par != null && !par.IsReadOnly && par.Definition.GetDataType() == SpecTypeId.Length)
                    {
                        par.Set(elevation);
                    }
                }


            }
            if (initProgress) Progress.ProgressMargue();
            return elevation;
        }


        /// <summary>
        /// Returns false at the first element whose document is not the active UI document, and
        /// true for an empty list.
        /// </summary>
        public static bool SetCalculateElevationsMenu(List<Element> elements, UIApplication uiApp)
        {
            //Comprobar que todos están en la ventana activa
            foreach (Element element in elements)
            {
                if (!LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, element.Document))
                    return false;
            }
            return true;
        }
    }
}
