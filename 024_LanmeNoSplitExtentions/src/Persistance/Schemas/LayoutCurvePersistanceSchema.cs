/*
 * The extensible storage schema that keeps a layout curve's record (LayoutCurve) on the model
 * curve or family instance drawn for it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.SplitExtentions.Models;

namespace LanmeNo.SplitExtentions.Persistance.Schemas
{
    public class LayoutCurvePersistanceSchema : GeneralElementSchema<LayoutCurve>
    {
        public LayoutCurvePersistanceSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
            : base(schemaGuid, schemaName, documentation, fieldName)
        {
        }

        /// <summary>The schema of the layout curves of paneling splits.</summary>
        public static LayoutCurvePersistanceSchema CreatePanelingLayoutCurveDataSchema() =>
            new LayoutCurvePersistanceSchema(new Guid("6C0E3E9A-2F4B-4C21-9B57-1D8A3F6E2B14"), "PanelingLayoutCurveData", "Layout curve of a paneling split", "LayoutCurve");

        /// <summary>True when the element holds a layout curve record.</summary>
        public bool HasHostInfo(Element element) => HasInfo(element);
    }
}
