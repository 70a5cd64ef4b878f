/*
 * Maps a selected CNC machine type to the export-format object that writes its data, and turns
 * host elements and exported host kinds into label text. CreateMachineCncDataFormat builds one
 * FileNameAndFolderCachedProvider per call and hands it to whichever format it constructs. That
 * format therefore gets its own provider instance. The two label methods don't depend on the
 * factory and read only their argument plus localization strings.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class CncFormatUtils
{
    public static ICncFormat CreateMachineCncDataFormat(CncType sawType, HostType hostExporterType, DocumentContainer docH)
    {
        ICncFormat cncDataFormat;
        // Created before the switch, so it is built even when the type is unsupported and the
        // default branch throws.
        FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider = new(docH, hostExporterType);
        switch (sawType)
        {
            case CncType.HundeggerSC1:
                cncDataFormat =  new HundeggerSc1Format(docH, fileNameAndFolderCachedProvider);
                break;
            // Both Bvx variants produce the same HundeggerBvx2Format, and nothing after this point
            // tells them apart.
            case CncType.HundeggerBvx or CncType.HundeggerBvx2:
                cncDataFormat = new HundeggerBvx2Format(docH, fileNameAndFolderCachedProvider);
                break;
            case CncType.Btlx:
                // The same part helper and cuts manager instances are passed to all four part
                // providers below.
                var partHelper = PartProviderHelper.Create(docH);
                var cutsManager = new BtlxCutsManager(docH, partHelper);
                // The boolean argument is computed from the shared Core.SawType setting rather
                // than the sawType parameter, so it depends on what that setting holds when the
                // factory runs.
                cncDataFormat = new BtlxFormat(docH,
                    new BeamAsPartProvider(docH, cutsManager, partHelper),
                    new SheatingAsPartProvider(docH, cutsManager, partHelper),
                    new BrickAsPartProvider(docH, cutsManager, partHelper),
                    new SheathingRawpartProvider(cutsManager, partHelper), 
                    Core.SawType == CncType.HundeggerBTL2, fileNameAndFolderCachedProvider);
                break;
            case CncType.HundeggerBTL or CncType.HundeggerBTL2:
                cncDataFormat = new BtlFormat(docH, new Implementations.CutTypeNamingCachedFactory(), fileNameAndFolderCachedProvider);
                break;
            case CncType.RandekRCS03:
                cncDataFormat = new RandekRCSFormat(docH, fileNameAndFolderCachedProvider);
                break;
            case CncType.WupSaw:
                cncDataFormat = new WupFormat(docH, fileNameAndFolderCachedProvider);
                break;
            case CncType.Cdt4:
                cncDataFormat = new Cdt4Format(docH, fileNameAndFolderCachedProvider);
                break;
            case CncType.EasyFrame:
                cncDataFormat = new EasyFrameFormat(docH, fileNameAndFolderCachedProvider);
                break;
            case CncType.LormeNixEHXSaw:
                cncDataFormat = new LormeNixEHXSawFrameFormat(docH, fileNameAndFolderCachedProvider);
                break;
            // Reuses EasyFrameFormat but passes the machine type explicitly, while the plain
            // EasyFrame case calls it without that argument.
            case CncType.EasyFrameFullMachineData:
                cncDataFormat = new EasyFrameFormat(docH, fileNameAndFolderCachedProvider, CncType.EasyFrameFullMachineData);
                break;
            case CncType.Spida:
                cncDataFormat = new SpidaFormat(docH, fileNameAndFolderCachedProvider);
                break;
            default:
                // Any CncType not listed above ends here, so callers never receive a null format.
                throw new System.NotImplementedException();
        }

        return cncDataFormat;
    }

    /// <summary>
    /// Returns a label for the start of a file name. Type checks run before the category fallback,
    /// so a Floor yields the localized floor constant rather than its category name. Any other
    /// element with a category returns Category.Name directly, with no localization lookup here. An
    /// element with no category falls through to the wall constant, which is the initial value.
    /// hostElement must be non-null, since the category branch dereferences it.
    /// </summary>
    public static string GetFileNameStartString(Element hostElement)
    {
        string categoryName = "globalConstantWall";
        if (hostElement is Floor)
        {
            categoryName = "globalConstantFloor";
        }
        else if (hostElement is RoofBase)
        {
            categoryName = "globalConstantRoof";
        }
        else if (hostElement is Truss)
        {
            categoryName = "globalConstantTruss";
        }
        else if (hostElement is BeamSystem)
        {
            categoryName = "globalConstantRafter";
        }
        else if (hostElement is View)
        {
            categoryName = "globalConstantScheduleView";
        }
        else if (hostElement.Category != null)
        {
            return hostElement.Category.Name;
        }

        return Localization.GetString(categoryName);
    }

    /// <summary>
    /// Gives a plural label for the exported host kind. Schedule and ScheduleWithGlue share the
    /// schedule-view label. Any HostType not in the switch keeps the walls label assigned before
    /// it, so the explicit Wall case returns the same text as the default.
    /// </summary>
    public static string GetExportedHostTypeString(
        HostType exportedHostType)
    {
        string result = Localization.GetString("globalConstantWalls");
        switch (exportedHostType)
        {
            case HostType.MainFrameTruss:
                result = Localization.GetString("globalConstantTrussesChords");
                break;
            case HostType.Wall:
                result = Localization.GetString("globalConstantWalls");
                break;
            case HostType.Floor:
                result = Localization.GetString("globalConstantFloors");
                break;
            case HostType.Roof:
                result = Localization.GetString("globalConstantRoofs");
                break;
            case HostType.Schedule:
                result = Localization.GetString("globalConstantScheduleView");
                break;
            case HostType.ScheduleWithGlue:
                result = Localization.GetString("globalConstantScheduleView");
                break;
            case HostType.SelectedBeams:
                result = Localization.GetString("globalConstantSelectedBeams");
                break;
            case HostType.SelectedParts:
                result = Localization.GetString("globalConstantSelectedParts");
                break;
        }

        return result;
    }
}
