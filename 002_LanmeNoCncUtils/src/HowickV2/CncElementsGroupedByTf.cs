/*
 * Splits CNC elements into groups whose tf type values are equal within a tolerance, and gives
 * each group a text label. The label comes from tf converted to millimetres when the first
 * element's document displays metric units, else from its 'FM Mils' type parameter. Any
 * exception ends grouping and returns the groups built so far.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LanmeNo.CncUtils.HowickV2
{
    /// <summary>
    /// One group: its elements, the shared tf key and the label text.
    /// </summary>
    public class CncElementsGroupedByTf<T> where T:CNCElement
    {
        public List<T> CncElements; 
        public double Tf;
        public string TfTextRepresentation;

        public CncElementsGroupedByTf(List<T> cncElements, double tf, string tfTextRepresentation)
        {
            CncElements = cncElements;
            Tf = tf;
            TfTextRepresentation = tfTextRepresentation;
        }
    }

    public class CncElementsByTfGrouper
    {
        public List<CncElementsGroupedByTf<T>> Group<T>(List<T> cncElements) where T:CNCElement
        {
            var cncElementsGrouped = new List<CncElementsGroupedByTf<T>>();
            try
            {
                // DoubleEqualityComparerWithTolerance merges nearly equal tf values into one
                // group, whose key is the first value seen.
                var cncElementsGroupedByTf = cncElements
                    .GroupBy(
                        x => ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(x.InstanceElement.Symbol, "tf"),
                        x=>x,
                        new DoubleEqualityComparerWithTolerance());
                foreach (var cncElementsGroup in cncElementsGroupedByTf)
                {
                    string tfText;
                    if (cncElementsGroup.First().InstanceElement.Document.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        // Rounded to two decimals and then stripped of trailing zeros and the
                        // point, so 1.50 gives 1.5 and 2.00 gives 2. N2 also inserts thousands
                        // separators, so 1234.5 gives 1,234.5.
                        tfText = Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(cncElementsGroup.Key), 2)
                            .ToString("N2", CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
                    }
                    else
                    {
                        tfText = ParameterUtilsAc.GetParameterValueString(cncElementsGroup.First().InstanceElement.Symbol, "FM Mils");
                    }
                    cncElementsGrouped.Add(new CncElementsGroupedByTf<T>(cncElementsGroup.ToList(), cncElementsGroup.Key, tfText));
                }
            }
            catch
            {
                //ignored
            }
            // Never null; after an exception it holds only the groups already added.
            return cncElementsGrouped;
        }
    }
}
