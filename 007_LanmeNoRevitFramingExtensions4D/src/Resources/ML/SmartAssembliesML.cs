using System.Runtime.CompilerServices;

namespace LanmeNo.Revit.FramingExtensions4D.Resources.ML
{
    /// <summary>The Smart Assemblies texts, looked up by their ml code in this assembly's resources.</summary>
    public static class SmartAssembliesML
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return Ac.Mui.Localization.GetString(typeof(SmartAssembliesML).Assembly, key, key);
        }
    }
}
