/*
 * Keeps a frame's list of additional vertical blocks and gathers the beams of all of them into one
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalBlockManager
    {
        public List<AdditionalVerticalBlock> Blocks { get; set; } = new List<AdditionalVerticalBlock>();

        public void Add(AdditionalVerticalBlock block)
        {
            Blocks.Add(block);
        }


        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            // A null or empty block list gives a new empty list, and a block with a null
            // CreatedSegment adds no beams.
            return Blocks?.Any() == true ? Blocks.SelectMany(block => block.CreatedSegment?.GetAllBeams(doc) ?? Enumerable.Empty<FamilyInstance>()).ToList() : new List<FamilyInstance>();
        }

        public void Remove(AdditionalVerticalBlock block)
        {
            try
            {
                // When the block is not in the list, the list stays unchanged.
                Blocks.Remove(block);
            }
            catch
            {
               
            }
        }
    }
}
