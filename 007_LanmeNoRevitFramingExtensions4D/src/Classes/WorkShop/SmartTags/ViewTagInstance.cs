using System;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>A tag placed in a workshop view, kept by its element id.</summary>
    [Serializable]
    public class ViewTagInstance
    {
        public ViewTagInstance()
        {
        }

        public ViewTagInstance(Element tag)
        {
            TagID = tag.Id.IntOrLong();
        }

        public long TagID { get; set; }
    }
}
