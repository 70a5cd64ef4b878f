/*
 * The extensible storage schema that keeps, on an element created for a side panel, the side
 * panel's record (SidePanel).
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.SplitExtentions.Models;

namespace LanmeNo.SplitExtentions.Persistance.Schemas
{
    public static class CreatedPanelPersistanceSchema
    {
        private static readonly GeneralElementSchema<SidePanel> Schema =
            new GeneralElementSchema<SidePanel>(new Guid("0B7D5C2E-8A1F-4E63-A9D4-5F2C7B1E3A86"), "CreatedPanelData", "Side panel an element was created for", "SidePanel");

        /// <summary>True when the element holds a created panel record.</summary>
        public static bool HasHostInfo(Element element) => Schema.HasInfo(element);

        public static void SaveInfo(Element element, SidePanel sidePanel) => Schema.SaveInfo(element, sidePanel);
    }
}
