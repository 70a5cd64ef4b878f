/*
 * A building component (one frame) of an EasyFrame .ezf bundle with the parts cut for it. Written
 * from its callers (EasyFrameFormat, EasyFrameEzx).
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    public class BuildingComponent
    {
        public string ComponentName { get; set; }
        public List<Part> Parts { get; set; }
    }
}
