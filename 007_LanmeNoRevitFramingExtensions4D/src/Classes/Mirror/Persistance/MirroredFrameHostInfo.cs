/*
 * Stores, in an element's extended data, a string naming a mirrored member's original host. The
 * schema provider goes to the base class; SetValue writes the record and ClearPersistedData
 * deletes all entries of that schema.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;

public class MirroredFrameHostInfo
{
    public string OriginalHost;


    public MirroredFrameHostInfo()
    { }

    public MirroredFrameHostInfo(string originalHost)
    {
        OriginalHost = originalHost;
    }
}

public class MirroredFrameHostInfoSchemaProvider : IProvider<GeneralElementSchema<MirroredFrameHostInfo>>
{
    public GeneralElementSchema<MirroredFrameHostInfo> Provide()
    {
        // The GUID and schema name differ from the host schema's, so both records can sit on one
        // element even though they share the MirrorInfo field name.
        return new GeneralElementSchema<MirroredFrameHostInfo>(
            new Guid("608FEDE9-F70B-4B9B-A91B-041099B921A3"),
            "Tools4Revit_Framing_Mirror_Schema",
            "Entity for mirrored frame host tracking",
            "MirrorInfo");
    }
}


public class MirroredFrameHostInfoProvider :
    InfoFromExtendedDataSchemaProvider<MirroredFrameHostInfo>,
    IValueSetter<Element, MirroredFrameHostInfo?>
{
    public MirroredFrameHostInfoProvider() : base(new MirroredFrameHostInfoSchemaProvider())
    { }

    public bool SetValue(Element element, MirroredFrameHostInfo? info)
    {
        // Saves info as given, with no merge. When PersistanceSchemaProvider is null nothing is
        // written, yet true is still returned.
        PersistanceSchemaProvider?.Provide()
            .SaveInfo(element, info);
        return true;
    }

    public bool ClearPersistedData(Element element)
    {
        PersistanceSchemaProvider?.Provide()
            .DeleteAllFrom(element);
        return true;
    }
}
