/*
 * Gravity point of elements and assemblies. This part holds what the error reports read: what an
 * element lacked for the mass calculation, and the table row that describes it.
 */
using System;
using System.Data;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.GravityPoint
{
    public partial class GravityPointManager
    {
        /// <summary>What an element lacked, so that its mass could not be counted.</summary>
        public enum GravityPointMissinCommponent
        {
            Material,
            UnitWeight,
            Solid
        }

        /// <summary>Names the report shows beside the element: the material concerned, when there is one.</summary>
        public class GravityPointErroLogItemTextData
        {
            public string MaterialName { get; set; } = string.Empty;
        }

        /// <summary>
        /// One row describing the error: the element (family and type), its id, the parent element
        /// it was counted for, and under messageCaption the text saying what was missing.
        /// </summary>
        public static DataTable CreateDataTableGravityPoints(Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData> error,
            string messageCaption, Element parentElement)
        {
            var table = new DataTable();
            table.Columns.Add("Element");
            table.Columns.Add("Id");
            table.Columns.Add("Parent");
            table.Columns.Add(messageCaption);

            string material = error.Item4?.MaterialName ?? string.Empty;
            string message = error.Item3 switch
            {
                GravityPointMissinCommponent.Material => "has no material.",
                GravityPointMissinCommponent.UnitWeight => ("material " + material + " has no unit weight.").Replace("  ", " "),
                _ => "has no solid geometry."
            };
            table.Rows.Add(error.Item2 == null ? string.Empty : ElementInfoUtils.GetFamilyAndTypeName(error.Item2),
                error.Item1?.Value.ToString() ?? string.Empty,
                parentElement == null ? string.Empty : ElementInfoUtils.GetFamilyAndTypeName(parentElement),
                message);
            return table;
        }
    }
}
