/*
 * A bundle of an EasyFrame .ezf job, named by the frame's mark; bundles of the same name are joined
 * when frames go to one file. Written from its callers (EasyFrameFormat, EasyFrameEzx).
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    public class Bundle
    {
        public string BundleName { get; set; }
        public List<BuildingComponent> BuildingComponents { get; set; }
    }
}
