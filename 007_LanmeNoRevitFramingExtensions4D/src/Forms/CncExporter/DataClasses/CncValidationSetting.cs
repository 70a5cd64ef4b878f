/*
 * One export warning limit: the command it watches and the limit a frame is checked against.
 * Written from its caller in 002 LanmeNo.CncUtils (the Pinnacle FIL warning).
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    public class CncValidationSetting
    {
        public CncCommand Command { get; set; }

        public double Limit { get; set; }
    }
}
