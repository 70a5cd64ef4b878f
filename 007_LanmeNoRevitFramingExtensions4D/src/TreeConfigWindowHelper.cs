/*
 * Merges the XAML resource dictionaries holding the settings window's combo-box, header and tab
 * templates into a given TreeConfigMainWindow, so the window's tree and tab content can find those
 * templates by key. One method adds the general set of feature template files and the other adds
 * only the truss member mark templates, so a window that must show both needs both calls. Each
 * dictionary is loaded from this add-in's assembly through a pack URI.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration;
using System;
using System.Windows;

public static class TreeConfigWindowHelper
{
    public static void SetTemplateDictionaries(TreeConfigMainWindow window)
    {
        // Setting Source loads and parses the XAML at once, so a renamed or moved file fails here
        // while the window is being prepared, not later at template lookup.
        var comboBox = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\Dictionaries\\ComboBox.xaml", UriKind.RelativeOrAbsolute) };
        var htemplates = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\Dictionaries\\HeaderTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var ssassembly = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartAssemblies\\Templates.xaml", UriKind.RelativeOrAbsolute) };
        var ssassemblyConfig = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartAssemblies\\ConfigTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var partConfig = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\View\\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var customJoin = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Classes\\Joins\\CustomFramingJoins\\ViewModel\\CustomJoinVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var hipValley = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Classes\\Roof\\HipValley\\HipValleyConfigVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var framingDimensioning = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\FramingDimensioning\\UI\\Resources\\TemplateResources\\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var markingConfig = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Classes\\CNC\\MarkingConfig\\Templates.xaml", UriKind.RelativeOrAbsolute) };
        var numberingSetup = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Classes\\Mark\\NumberingSetup\\View\\NumberingSetupTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var trussNumberingSetup = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\TrussRT\\TrussMemberMark\\View\\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        // Order matters because WPF searches merged dictionaries from the last added backwards.
        // For a key defined in two files the later one here wins, so a template in numberingSetup
        // would hide one with the same key in comboBox. Each call adds new copies, so calling this
        // twice on one window duplicates the entries.
        window.Resources.MergedDictionaries.Add(comboBox);
        window.Resources.MergedDictionaries.Add(htemplates);
        window.Resources.MergedDictionaries.Add(ssassembly);
        window.Resources.MergedDictionaries.Add(ssassemblyConfig);
        window.Resources.MergedDictionaries.Add(partConfig);
        window.Resources.MergedDictionaries.Add(customJoin);
        window.Resources.MergedDictionaries.Add(hipValley);
        window.Resources.MergedDictionaries.Add(framingDimensioning);
        window.Resources.MergedDictionaries.Add(markingConfig);
        window.Resources.MergedDictionaries.Add(numberingSetup);
    }

    public static void SetTrussNumberingTemplateDictionaries(TreeConfigMainWindow window)
    {
        // Added after anything already merged, so its keys take precedence over same-named keys
        // from SetTemplateDictionaries if that method ran first.
        var configBoxes = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\TrussRT\\TrussMemberMark\\View\\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        window.Resources.MergedDictionaries.Add(configBoxes);
    }
}
