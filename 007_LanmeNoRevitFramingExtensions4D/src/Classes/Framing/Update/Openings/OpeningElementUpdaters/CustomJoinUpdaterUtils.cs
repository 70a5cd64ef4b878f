/*
 * Copies custom-join settings onto framing beams. Each public overload takes a different kind of
 * segment, gets its beams from the document and hands them to one private worker. The worker
 * matches beams to join items by list index and writes the build-in-place, wall-link and other
 * item settings onto each matched beam. SetRowParameter separately writes a beam's row number and
 * one-based group number from an analysed join item.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public static class CustomJoinUpdaterUtils
    {
        public static void SetBuildInPlaceParameter(FrameOpeningSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            // A null segment gives a null list, which is passed on unchanged; any exception it
            // causes later is swallowed by the worker.
            var beams = segment?.GetAllBeams(doc);

            SetBuildInPlaceParameter(beams, customConnection);
        }

        public static void SetBuildInPlaceParameter(VerticalFrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            var beams = segment?.GetAllBeams(doc);

            SetBuildInPlaceParameter(beams, customConnection);
        }

        public static void SetBuildInPlaceParameter(HorizontalFrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            var beams = segment?.GetAllBeams(doc);

            SetBuildInPlaceParameter(beams, customConnection);
        }

        public static void SetBuildInPlaceParameter(FrameSegment segment, Document doc,
            CustomConnectionBase customConnection)
        {
            var beams = segment?.GetAllBeams(doc);

            SetBuildInPlaceParameter(beams, customConnection);
        }


        private static void SetBuildInPlaceParameter(List<FamilyInstance> beams, CustomConnectionBase customConnection)
        {
            try
            {
                // The keys are positions in beams, so each key indexes straight back into the same
                // list. Any exception, whether from the binder or a setter, silently ends the
                // loop, and beams already written keep their new values.
                var itemByIndex = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, customConnection);
                foreach (var keyValuePair in itemByIndex)
                {
                    var item = keyValuePair.Value;

                    var ind = keyValuePair.Key;

                    BeamCreator.SetBuildInPlace(beams[ind], item.BuildInPlaceSettings.BuildInPlace);
                    BeamCreator.SetLinkToConnectedWall(beams[ind], item.BuildInPlaceSettings.LinkToConnectedWall);

                    // This runs after the two explicit setters, so any value it writes to the same
                    // parameters wins.
                    item.BuildInPlaceSettings.SetTo(beams[ind]);
                }
            }
            catch { }

        }

        public static void SetRowParameter(Element beam, CustomJoinItemAnalyzed item)
        {
            if (beam == null || item == null)
                return;
            
            BeamCreator.SetRowNumber(beam, item.IndexInGroup);
            // GroupIndex is zero-based but stored one-based, so GroupIndex 0 becomes group 1.
            // IndexInGroup is stored unchanged as the row.
            BeamCreator.SetGroupNumber(beam, item.GroupIndex + 1);
        }
    }
}
