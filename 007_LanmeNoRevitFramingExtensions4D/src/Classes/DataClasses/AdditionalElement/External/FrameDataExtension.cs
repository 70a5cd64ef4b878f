/*
 * Holds two repositories of extra frame elements, one for copied elements and one for externally
 * added ones, and combines the beams of both into a single list.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public class FrameDataExtension
    {
        public CopiedFrameElementsRepository CopiedFrameElements { get; set; } =
            new CopiedFrameElementsRepository();


        public CopiedFrameElementsRepository AddedExternalFrameElements { get; set; } =
            new CopiedFrameElementsRepository();


        /// <summary>
        /// Beams from the copied elements come first, then beams from the added ones. A null
        /// repository is skipped, and beams appearing in both are not deduplicated.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            if (CopiedFrameElements != null)
                result.AddRange(CopiedFrameElements.GetAllBeams(doc));
            if (AddedExternalFrameElements != null)
                result.AddRange(AddedExternalFrameElements.GetAllBeams(doc));
            return result;
        }


        /// <summary>
        /// Works like the overload above, but passes the stud type list to each repository so that
        /// each filters its own beams.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, List<StudType> studTypes)
        {
            var result = new List<FamilyInstance>();
            if (CopiedFrameElements != null)
                result.AddRange(CopiedFrameElements.GetAllBeams(doc, studTypes));
            if (AddedExternalFrameElements != null)
                result.AddRange(AddedExternalFrameElements.GetAllBeams(doc, studTypes));
            return result;
        }
    }
}
