

/*
 * Side offset type that reuses the bisecting offset base unchanged.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class SideOffsetBase : BisectingOffsetBase
    {   
        
        public SideOffsetBase()
        {
        }
    }
}
