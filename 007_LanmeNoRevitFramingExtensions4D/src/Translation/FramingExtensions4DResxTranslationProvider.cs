/*
 * The translator the dimensioning captions are read through when they are shown inside this add-in:
 * a key is looked up in this assembly's resources (FramingLocalizationUtils), for the current UI language.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Translation
{
    public class FramingExtensions4DResxTranslationProvider : ITranslationProvider
    {
        public object Translate(string key)
        {
            return FramingLocalizationUtils.GetString(key);
        }
    }
}
