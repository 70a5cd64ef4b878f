/*
 * One job of an EasyFrame .ezf batch: a frame (or the frames joined into one file) by name, with
 * its bundles. Written from its callers (EasyFrameFormat, EasyFrameEzx).
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    public class Job
    {
        public string JobName { get; set; }
        public List<Bundle> Bundles { get; set; }
    }
}
