namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// Gives the translated text of a key.
    /// </summary>
    public interface ITranslationProvider
    {
        object Translate(string key);
    }
}
