/*
 * Public static, non-readonly long fields that hold category id values by name, so any caller can
 * read or reassign them.
 */
namespace LanmeNo.ElementUtils
{
    public class GlobalConstantsCategories
    {
        #region Constructors
        public GlobalConstantsCategories()
        {
        }
        #endregion

        public static long GenericModel = -2000151L;
        public static long Lines = -2000051L;
        public static long PipeCurves = -2008044L;
        public static long PipeFitting = -2008049L;
        public static long Sprinklers = -2008099L;
        public static long StructuralFraming = -2001320L;
        public static long StructuralConnections = -2009030L;
    }
}
