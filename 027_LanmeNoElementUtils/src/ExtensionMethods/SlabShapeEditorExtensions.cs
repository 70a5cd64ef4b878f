using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class SlabShapeEditorExtensions
    {
        /// <summary>
        /// Enables a slab shape editor if it is not already enabled. 
        /// This method checks the <see cref="SlabShapeEditor.IsEnabled"/> property of the instance,
        /// and if it is false, invokes the <see cref="SlabShapeEditor.Enable"/> method to enable the slab shape editor.
        /// Note that if the SlabShapeEditor is already enabled, this method performs no action.
        /// </summary>
        /// <param name="slabShapeEditor">The SlabShapeEditor instance that you want to enable.</param>
        public static void EnableExt(this SlabShapeEditor slabShapeEditor)
        {
            if (!slabShapeEditor.IsEnabled)
            {
                slabShapeEditor.Enable();
            }
        }
    }
}
