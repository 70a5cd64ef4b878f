/*
 * Merges secondary assemblies or loose frames into a main assembly. For each secondary it collects
 * member ids, taken from the secondary's assembly when present or else from the frame elements of
 * its hosts, and then disassembles that secondary assembly. When any ids were collected, they are
 * added to the main assembly, and the unique ids of the main host and of every secondary host are
 * saved on it as extended data.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Members;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly;
public class MultiHostAssemblyCreator
{
    private readonly Document _doc;
    private readonly IValueSetter<Element, MultiHostAssemblyInfo> _multiHostInfoPersister;

    public MultiHostAssemblyCreator(Document doc)
    {
        _doc = doc;
        _multiHostInfoPersister = new MultiHostAssemblyInfoProvider();
    }

    public bool Create(
        AssemblyAndFramesInAssembly mainAssembly,
        List<MultiHostAssemblyInstanceInfo> secondaryAssembliesOrFrames
        )
    {
        // A null main assembly skips all work and the method returns false.
        var assembly = mainAssembly?.Assembly;
        if (mainAssembly != null)
        {
            List<ElementId> elementIdsToAdd = new();
            foreach (var secondary in secondaryAssembliesOrFrames)
            {
                // AddRange copies the ids at once, so they are read while the secondary assembly
                // still exists; it is disassembled only afterwards.
                elementIdsToAdd.AddRange(GetElementsToInclude(secondary));
                if (secondary.Assembly != null)
                {
                    AssemblyDissassembler.DisassembleAssemblies(new List<AssemblyInstance> { secondary.Assembly }, _doc);
                }
            }

            // If nothing was collected, for example when every secondary has neither an assembly
            // nor frames, nothing is changed or saved and false is returned.
            if (elementIdsToAdd.Any())
            {
                assembly.AddValidMembers(elementIdsToAdd);
                // The main uid comes from the main assembly's first host entry, or null if it has
                // none; the list holds every host uid of every secondary in order, so a secondary
                // with two hosts contributes two ids.
                _multiHostInfoPersister.SetValue(mainAssembly.Assembly, new MultiHostAssemblyInfo
                (
                    mainAssembly.FrameHostAndFrames.FirstOrDefault()?.FrameHost.DirectFrameHost.UniqueId,
                    secondaryAssembliesOrFrames.SelectMany(x => x.FrameHostAndFrames.Select(y => y.FrameHost.DirectFrameHost.UniqueId)).ToList()
                ));
                return true;
            }
        }
        return false;
    }

    private IEnumerable<ElementId> GetElementsToInclude(AssemblyAndFramesInAssembly secondary)
    {
        // An assembly takes precedence: its own member ids are used even when frame entries are
        // also present.
        if (secondary?.Assembly != null)
        {
            return secondary.Assembly.GetMemberIds();
        }

        if (secondary?.FrameHostAndFrames?.Any() == true)
        {
            // The frame elements of each host are flattened into a single sequence of ids.
            return secondary.FrameHostAndFrames.
                SelectMany(hostAndFrames => hostAndFrames.GetAllFrameElementsAsInFramingAssembly(true)).
                Select(el => el.Id);
        }

        // Neither assembly nor frames: the secondary contributes nothing.
        return [];
    }
}
