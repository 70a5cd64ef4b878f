/*
 * Reads and writes MultiHostAssemblyInfo as extended data on an element through the schema defined
 * below; reading comes from the base class, writing from SetValue.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
public class MultiHostAssemblyInfoProvider : InfoFromExtendedDataSchemaProvider<MultiHostAssemblyInfo>, IValueSetter<Element, MultiHostAssemblyInfo>
{
    public MultiHostAssemblyInfoProvider() : base(new MultiHostAssemblyInfoSchemaProvider())
    {
    }

    public bool SetValue(Element element, MultiHostAssemblyInfo info)
    {
        // A new schema object is built on every call; the null-conditional skips the save when no
        // schema provider is set, and the method returns true either way.
        PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
        return true;
    }
}

public class MultiHostAssemblyInfoSchemaProvider : IProvider<GeneralElementSchema<MultiHostAssemblyInfo>>
{
    public GeneralElementSchema<MultiHostAssemblyInfo> Provide()
    {
        // The fixed GUID identifies the schema, so data written earlier is found again only while
        // this GUID stays the same.
        return new GeneralElementSchema<MultiHostAssemblyInfo>(
            new Guid("8A8290EC-242F-4E01-A21A-44CCB57C53CD"),
            "Tools4Revit_Framing_MultiHostAssembly_Schema",
            "Entity for persisting multi host assemblies information",
            "AsseblyInfo"
        );
    }
}
