namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The translator the dimensioning captions are read through; the application that shows them
    /// installs it.
    /// </summary>
    public static class FramingDimensioningTranslationProvider
    {
        public static ITranslationProvider TranslationProvider { get; set; }
    }
}
