/*
 * The trimmers standing between two openings of a joined opening: those of the left opening's
 * right side, those of the right opening's left side, a middle group shared by both and a group
 * rotated about the centre. Uid is the in-between join's uid.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class InBetweenTrimmers
    {
        public string Uid { get; set; }

        public SingleTrimmerStudManager Left { get; set; }
        public SingleTrimmerStudManager Middle { get; set; }
        public SingleTrimmerStudManager Right { get; set; }
        public SingleTrimmerStudManager RotatedCenter { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            foreach (SingleTrimmerStudManager manager in new[] { Left, Middle, Right, RotatedCenter })
            {
                if (manager != null)
                {
                    beams.AddRange(manager.GetAllBeams(doc));
                }
            }

            return beams;
        }
    }
}
