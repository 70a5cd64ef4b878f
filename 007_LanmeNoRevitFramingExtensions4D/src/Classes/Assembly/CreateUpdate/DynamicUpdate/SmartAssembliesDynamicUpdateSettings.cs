/*
 * The smart assemblies' dynamic update settings as the assembly view window keeps them: read from
 * and written to the application data folder. Written from its caller (MainWindow saving a smart
 * assemblies configuration).
 */
using LanmeNo.Utilities;
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

public class SmartAssembliesDynamicUpdateSettings
{
    private const string FileName = "SmartAssembliesDynamicUpdateSettings.xml";

    public static SmartAssembliesDynamicUpdateSettings Get()
    {
        try
        {
            return AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartAssembliesDynamicUpdateSettings), FileName)
                as SmartAssembliesDynamicUpdateSettings ?? new SmartAssembliesDynamicUpdateSettings();
        }
        catch
        {
        }

        return new SmartAssembliesDynamicUpdateSettings();
    }

    public void Pesisit()
    {
        try
        {
            AppDomainUtils.ApplicationData.SerializeXml(this, FileName);
        }
        catch
        {
        }
    }
}
