/*
 * Code-behind class for the FrameOverrideTemplates resource dictionary; its parameterless
 * constructor contains no statements.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Логика взаимодействия для FrameOverrideTemplates.xaml
    /// </summary>
    public partial class FrameOverrideTemplates : ResourceDictionary
    {
        public FrameOverrideTemplates()
        {
        }
    }
}
