/*
 * The warnings a Pinnacle export checks against the configured FIL limit (CncExporter): a member
 * shorter than the limit (millimetres) is too short for the clean-cut fill the machine makes, so
 * it is listed, one line per member with the frame's and its own sort mark and its length, in the
 * warnings file. No warning: no file is written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncUtils
{
    public class ExportWarnings
    {
        private readonly CNCElementCollection _frame;

        public ExportWarnings(CNCElementCollection frame)
        {
            _frame = frame;
        }

        public List<string> CheckWarnings(List<CNCElement> members, double limit, string filePath)
        {
            var warnings = members
                .Where(x => x != null && MyUnit.ConvertFromInternalUnitsToMillimeters(x.memberLenght) < limit)
                .Select(x => $"{_frame?.FM_SortMark};{x.FM_SortMark};FIL;{MyUnit.ConvertFromInternalUnitsToMillimeters(x.memberLenght):0.0}<{limit:0.0}")
                .ToList();

            if (warnings.Count > 0 && !string.IsNullOrWhiteSpace(filePath))
            {
                File.WriteAllLines(filePath, warnings);
            }

            return warnings;
        }
    }
}
