/*
 * Wraps a Revit assembly instance and its framed walls for CNC export. Init registers the assembly
 * as host and the walls' direct frame hosts as its members, and GetFrameVectors lazily derives and
 * caches the orientation from the stored walls.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame;

public class CncAssemblyFrame : CncFrameBase
{


    private List<WallAndFrames> _wallsAndFrames;
    private CncAssemblyFrame(List<WallAndFrames> wallsAndFrames)
    {
        _wallsAndFrames = wallsAndFrames;
    }
    public static ExportedHostTypeSetter Init(AssemblyInstance assemblyInstance, List<WallAndFrames> framedHosts)
    {
        var frame = new CncAssemblyFrame(framedHosts);
        frame.SetHostElement(assemblyInstance);
        // Walls without a frame host or direct frame host are dropped here, but the unfiltered
        // list still feeds GetFrameVectors.
        frame.SetAssemblyHostElements(framedHosts.Where(x => x.FrameHost?.DirectFrameHost != null).Select(x => (Element)x.FrameHost.DirectFrameHost).ToList());
        return frame;
    }

    public override FrameVectors GetFrameVectors()
    {
        // The walls are scanned only while no vectors are cached, and an empty list leaves the
        // result null.
        if (_frameVectors == null)
        {
            // Any exception while building vectors is swallowed and leaves _frameVectors
            // unchanged, so callers must handle a null return.
            try
            {
                foreach (var item in _wallsAndFrames)
                {
                    _frameVectors = new(item.FrameHost);
                    if (_frameVectors != null)
                        break;
                }
            }
            catch { }

        }

        return _frameVectors;
    }



}
