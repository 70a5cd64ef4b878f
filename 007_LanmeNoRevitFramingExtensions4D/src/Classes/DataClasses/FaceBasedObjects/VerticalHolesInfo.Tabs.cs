/*
 * The additional tabs of a group of details: each tab is a further VerticalHolesInfo of the same
 * kind, added by the form's "add tab" button, and the updaters run the first settings and then
 * every tab. InitAdditionalTabs readies them before a run, giving each the kind of details it is
 * for (StudsType is not stored in the file).
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public partial class VerticalHolesInfo
    {
        public List<VerticalHolesInfo> AdditionalTabs { get; set; } = new List<VerticalHolesInfo>();

        /// <summary>
        /// Sets the kind of details on these settings and each tab as the form's view models do:
        /// isDetailsOnStud wins over isDetail; neither leaves holes (VerHoleElement).
        /// </summary>
        public void InitAdditionalTabs(bool isDetail, bool isDetailsOnStud)
        {
            AdditionalTabs ??= new List<VerticalHolesInfo>();
            StudType studsType = isDetailsOnStud ? StudType.DetailsOnStud : isDetail ? StudType.DetailsOnHorizontal : StudType.VerHoleElement;
            StudsType = studsType;
            AdditionalTabs.ForEach(t => t.StudsType = studsType);
        }
    }
}
