/*
 * Parts that carry a frame of their own: the part itself or the parts it was divided into.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    public static class FramedPartUtilities
    {
        public static bool PartOrItsChildsHasFrame(Part part)
        {
            return GetFramedPartsFromPartOrItsChilds(part).Any();
        }

        /// <summary>The part and the parts divided from it that have frames.</summary>
        public static List<Part> GetFramedPartsFromPartOrItsChilds(Part part)
        {
            var result = new List<Part>();
            if (part == null)
            {
                return result;
            }

            var parts = new List<Part> { part };
            parts.AddRange(part.GetAllParts().Where(x => x.Id != part.Id));
            foreach (var candidate in parts)
            {
                try
                {
                    if (TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(candidate)).Any())
                    {
                        result.Add(candidate);
                    }
                }
                catch
                {
                    // a part whose frames can't be read counts as not framed
                }
            }

            return result;
        }
    }
}
