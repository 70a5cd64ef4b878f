/*
 * Keeps a list of copied frame members, each wrapped as a framing beam and tagged with a stud
 * type, and hands their Revit instances back on request. Add skips an element whose unique ID
 * already matches a stored beam or one of its split pieces, so repeated adds do not duplicate
 * entries. The GetAllBeams overloads resolve the stored beams through the document, split pieces
 * included, and can narrow the result to one or several stud types. Delete, marking and removal
 * all work from that same list.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Curve = Autodesk.Revit.DB.Curve;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public class CopiedFrameElementsRepository : IBeamProvider<FamilyInstance>
    {
        public List<CopiedFramingBeam> CopiedFrameElements { get; set; } = new List<CopiedFramingBeam>();

        internal void Add(Element copiedFrameElement, StudType studType)
        {
            // The check covers split pieces too, so adding a piece of a member that is already
            // stored does nothing.
            if (!CopiedFrameElements.Any(x => x.FrameElement.GetFramingBeamAndSplittedFramingBeams().Any(y => y.UID == copiedFrameElement.UniqueId)))
            {
                CopiedFrameElements.Add(new CopiedFramingBeam()
                {
                    FrameElement = new FramingBeam(copiedFrameElement, ""),
                    StudsType = studType
                });
            }
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CopiedFrameElements.SelectMany(x => x.FrameElement.GetBeamAndSplittedBeams(doc, true)).ToList();
        }

        public List<FamilyInstance> GetAllBeams (Document doc, List<StudType> studTypes)
        {
            // Each stud type is queried on its own and the results are joined, so a stud type
            // listed twice returns its beams twice, and an empty list gives an empty result.
            return studTypes.SelectMany(st => GetAllBeams(doc, st)).ToList();
        }

        public List<FamilyInstance> GetAllBeams(Document doc, StudType studType)
        {
            return CopiedFrameElements.Where(x => x.StudsType == studType).SelectMany(x => x.FrameElement.GetBeamAndSplittedBeams(doc, true)).ToList();            
        }

        public void SetFramingMark(FrameMarker frameMarker)
        {
            CopiedFrameElements.ForEach(x => frameMarker.SetFramingMark<FamilyInstance>(x.FrameElement, x.StudsType));            
        }

        /// <summary>Deletes the copied members (and their split pieces) from the document; the entries stay.</summary>
        public void Delete(Document doc)
        {
            // Nulls from the lookup are filtered out, and the delete call is skipped when no IDs
            // remain.
            var ids = GetAllBeams(doc).Where(x => x != null).Select(x => x.Id).ToList();
            if (ids.Any())
                doc.Delete(ids);
        }

        public void Remove(Element singleSelected)
        {
            // Drops every entry whose beam or split pieces include the selected element, then
            // passes the element to StudInfo.Remove.
            CopiedFrameElements.RemoveAll(x => x.FrameElement.IsBeamPresent(singleSelected.UniqueId));
            StudInfo.Remove(singleSelected);
        }

        public bool ContainsElement(Element element)
        {
            try
            {
                // Compares only each stored beam's own UID, not its split pieces as Add and Remove
                // do; an exception during the lookup gives false.
                return CopiedFrameElements.Any(x => x.FrameElement?.UID == element?.UniqueId);
            }
            catch
            {
                
            }

            return false;
        }
    }
}
