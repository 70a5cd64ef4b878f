/*
 * The further tabs of a group of details: each is a settings set of its own, applied after this
 * one (the main tab). The settings window adds a tab as a copy of the selected one and removes
 * any but the main tab; the updaters go through the main tab and then these.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public partial class VerticalHolesInfo
    {
        public List<VerticalHolesInfo> AdditionalTabs { get; set; } = new List<VerticalHolesInfo>();
    }
}
