/*
 * Tells a caller of the FamilyLoaderUtilities loaders how loading a family file ended. Unknown
 * comes first, so a result not yet set (or made with new LoadFamilyResult()) reads Unknown.
 */
namespace LanmeNo.ElementExtentions
{
    public enum LoadFamilyResult
    {
        Unknown,
        Loaded,
        LoadedByNewer,
        AlreadyExists,
        AlreadyExistsOrRevitFailed,
        FileNotFound,
        ErrorInvalidOperationException
    }
}
