/*
 * Tracks a MirrorHostInfo record in a host element's extended data under its own schema. SetValue
 * folds new info into any stored record before saving, and ClearPersistedData removes all entries
 * of the schema.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;

public class MirrorHostInfoSchemaProvider : IProvider<GeneralElementSchema<MirrorHostInfo>>
{
    public GeneralElementSchema<MirrorHostInfo> Provide()
    {
        return new GeneralElementSchema<MirrorHostInfo>(
            new Guid("CBA75DE8-3E05-442D-BF5F-7A9F361FA6F1"),
            "Tools4Revit_Framing_Mirror_Host_Schema",
            "Entity for mirrored frame host tracking",
            "MirrorInfo");
    }
}


public class MirrorHostInfoProvider :
    InfoFromExtendedDataSchemaProvider<MirrorHostInfo>,
    IValueSetter<Element, MirrorHostInfo?>
{
    public MirrorHostInfoProvider() : base(new MirrorHostInfoSchemaProvider())
    { }

    public bool SetValue(Element element, MirrorHostInfo? info)
    {
        // Reads the existing record. If there is one, the new info is passed to its Add and that
        // combined record is saved, so earlier data is kept. With none stored, info is saved as
        // given.
        var oldInfo=base.Provide(element);

        if (oldInfo != null)
        {
            oldInfo.Add(info);
            info = oldInfo;
        }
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
