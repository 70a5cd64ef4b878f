using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>A tag placed by a tagging rule (an element tag, a room tag or the like).</summary>
    public interface ITagElement
    {
        Element GetElement();
    }
}
