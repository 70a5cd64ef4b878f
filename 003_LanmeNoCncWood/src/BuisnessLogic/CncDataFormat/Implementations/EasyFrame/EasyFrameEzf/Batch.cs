/*
 * The root of an EasyFrame .ezf file: the jobs EasyFrameFormat writes into one file with the XML
 * serializer, written from its callers (EasyFrameFormat, EasyFrameEzx).
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    public class Batch
    {
        public List<Job> Jobs { get; set; }
    }
}
