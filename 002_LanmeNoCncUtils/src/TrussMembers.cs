/*
 * Holds one Revit truss's chords and webs as CNC elements so the shared CNCElementCollection logic
 * can work out their connections. The constructor copies export settings from the exporter and
 * configuration. CollectTrussMembers then reads the truss members, tags each as chord or web, and
 * collects face-based hosted elements of the matching CNC type. It passes chords and webs to the
 * base class, which calls back GetCNCElementType and AddCalculatedMember to fill Chords and Webs.
 * GetAllCncElements then exposes only members that received a sort mark.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using CNCElementType = LanmeNo.ElementUtils.StorageClasses.CNCElementType;

namespace LanmeNo.CncUtils
{
    public class TrussMembers : CNCElementCollection
    {
        public Autodesk.Revit.DB.Structure.Truss truss;
        public List<TrussMember> Chords;
        public List<TrussMember> Webs;

        /// <summary>
        /// Ids of chord members, filled only by CollectTrussMembers; GetCNCElementType reads it, so
        /// collection must run first.
        /// </summary>
        private List<long> chordsIds;

        /// <summary>
        /// A truss's members, set up from the exporter and configuration the way
        /// CncExporter.InitAndCollectCncFrame sets up a wall frame.
        /// </summary>
        public TrussMembers(Autodesk.Revit.DB.Structure.Truss truss, CncExporter cncExporter, CncConfig cncExportConfiguration)
            : base(truss, cncExporter.ElementIdentityFormatter, cncExporter.FileNameFormatter,
                cncExportConfiguration.OverrideHostedDetailCncCommand, cncExporter.AnalyzeCuts)
        {
            // Chords and Webs start empty and are filled only through AddCalculatedMember during
            // collection.
            this.truss = truss;
            Chords = new List<TrussMember>();
            Webs = new List<TrussMember>();
            exportFileFormat = cncExportConfiguration.ExportFileFormat;
            GetCncCommandInfo = cncExportConfiguration.GetCncCommandInfo;
            ScrewCountCoeficient = cncExportConfiguration.NumberOfScrewsCoeficient;
            IncludeEndToEndOnSameLineConnection = cncExportConfiguration.IsEndToEndOnSameLineConnetionEnabled;
            CncExportType = cncExportConfiguration.CNC_Type;
            CncExportDestination = cncExporter.ExportDestination;
            DocHolder = cncExporter.DocHolder;
        }

        /// <summary>
        /// Builds a new list on each read, chords first and then webs. A null or empty list is
        /// skipped, so the result is never null.
        /// </summary>
        public List<TrussMember> AllTrussMembers
        {
            get
            {
                List<TrussMember> allMembers = new List<TrussMember>();
                if (Chords != null && Chords.Count > 0)
                {
                    allMembers.AddRange(Chords);
                }
                if (Webs != null && Webs.Count > 0)
                {
                    allMembers.AddRange(Webs);
                }

                return allMembers;
            }
        }

        #region Methods



        public override List<CNCElement> GetAllCncElements()
        {
            // Members with a null, empty or whitespace FM_SortMark are left out of the export set.
            return AllTrussMembers.Where(x => !string.IsNullOrWhiteSpace(x.FM_SortMark)).Cast<CNCElement>().ToList();
        }

        /// <summary>
        /// Does nothing without a truss. Otherwise it fills chordsIds and, through the base class
        /// callbacks, Chords and Webs.
        /// </summary>
        public void CollectTrussMembers()
        {
            if (truss != null)
            {
                List<Autodesk.Revit.DB.FamilyInstance> memebers = new List<Autodesk.Revit.DB.FamilyInstance>();
                List<Autodesk.Revit.DB.FamilyInstance> bottomChords = new List<Autodesk.Revit.DB.FamilyInstance>();
                List<Autodesk.Revit.DB.FamilyInstance> rightAndLeftChords = new List<Autodesk.Revit.DB.FamilyInstance>();
                chordsIds = new List<long>();
                List<Autodesk.Revit.DB.FamilyInstance> webs = new List<Autodesk.Revit.DB.FamilyInstance>();

                TrussUtils.GetTrussMembers(truss, out memebers, out bottomChords, out rightAndLeftChords, out chordsIds, out webs);
                // The list of all members is built from the bottom chords output; the side chords
                // and webs are extracted separately and used below as id lookups and as inputs to
                // collection.
                var memebersLocationCurvesAll = CncElementUtils.ExtractLocationCurvesForTrussMembers(bottomChords, CNCElementType.chord);
                List<CNCElement> memebersLocationCurvesChords = CncElementUtils.ExtractLocationCurvesForTrussMembers(rightAndLeftChords, CNCElementType.chord);
                List<CNCElement> memebersLocationCurvesWebs = CncElementUtils.ExtractLocationCurvesForTrussMembers(webs, CNCElementType.web);

                Predicate<CNCElement> isChord = x => memebersLocationCurvesChords.Any(y => y.InstanceElement.Id == x.InstanceElement.Id);
                Predicate<CNCElement> isWeb = x => memebersLocationCurvesWebs.Any(y => y.InstanceElement.Id == x.InstanceElement.Id);

                // Each element of the all-members list whose instance id matches a side chord
                // becomes chord, else one matching a web becomes web. Elements matching neither
                // keep the MemberType set by extraction.
                memebersLocationCurvesAll.ForEach(x =>
                {
                    if (isChord(x))
                        x.MemberType = CNCElementType.chord;
                    else if (isWeb(x)) x.MemberType = CNCElementType.web;
                });

                // Hosted elements are found before the connection pass so both chord and web
                // passes see the same filtered list.
                List<FamilyInstance> hostedElements = GetHostetFaceBasedElements(memebersLocationCurvesAll);

                if (memebersLocationCurvesChords != null && memebersLocationCurvesChords.Count > 0)
                {
                    // Chords and webs are each passed to the base collection only when non-empty,
                    // always against the full member list.
                    base.CollectedConnectedMembersForFramingElements(hostedElements, memebersLocationCurvesAll, memebersLocationCurvesChords, CNCElementType.chord);
                }
                if (memebersLocationCurvesWebs != null && memebersLocationCurvesWebs.Count > 0)
                {
                    base.CollectedConnectedMembersForFramingElements(hostedElements, memebersLocationCurvesAll, memebersLocationCurvesWebs, CNCElementType.web);
                }
            }
        }

        /// <summary>
        /// Classifies a member by id alone: 1234 in chordsIds gives chord, any id not in it gives
        /// web.
        /// </summary>
        public override CNCElementType GetCNCElementType(CNCElement intersectingMember)
        {

            CNCElementType trussMemberCncElementType = CNCElementType.web;

            if (chordsIds.Contains(intersectingMember.InstanceElement.Id.IntOrLong()))
            {
                trussMemberCncElementType = CNCElementType.chord;
            }
            return trussMemberCncElementType;
        }

        /// <summary>
        /// Wraps the member in a TrussMember and files it by type. Any type other than chord or web
        /// is dropped.
        /// </summary>
        public override void AddCalculatedMember(CNCElementType trussMemberType, CNCElement member)
        {
            if (trussMemberType == CNCElementType.chord)
            {
                Chords.Add(new TrussMember(member));
            }
            else if (trussMemberType == CNCElementType.web)
            {
                Webs.Add(new TrussMember(member));
            }
        }
        #region Helper Methods
        /// <summary>
        /// Collects the ids of members that are non-null and have a valid element id, then asks
        /// TrussUtils for the face-based elements hosted on the truss.
        /// </summary>
        private List<FamilyInstance> GetHostetFaceBasedElements(List<CNCElement> memebersLocationCurvesAll)
        {
            List<ElementId> memberIds = null;

            try
            {
                memberIds = memebersLocationCurvesAll
                  .Where(m =>
                      m != null &&
                      m.InstanceElement != null &&
                      m.InstanceElement.Id != ElementId.InvalidElementId
                  )
                  .Select(m => m.InstanceElement.Id)
                  .ToList();
            }
            catch
            {
                // If building the id list throws, the lookup still runs, with null ids.
                memberIds = null;
            }

            List<FamilyInstance> hostedForTrusses = TrussUtils.GetFaceBasedHostedElements(DocHolder.CurrentProjectDocument, truss, memberIds);

            // Removes hosted elements whose CNC type differs from this export before they reach
            // connection collection.
            FilterOutElementsWidthDifferentCNCType(hostedForTrusses);
            return hostedForTrusses;
        }


        /// <summary>
        /// Keeps only hosted elements whose symbol "CNC Type" text (the name also held in
        /// CNC_Constanst.Parameter_CNC_Type) equals GetCncExportTypeAsString().
        /// </summary>
        private void FilterOutElementsWidthDifferentCNCType(List<Autodesk.Revit.DB.FamilyInstance> hosted)
        {
            // We should only export the match cncType
            try
            {
                // A null list is left alone. Exceptions are swallowed, so filtering never stops
                // truss collection.
                if (hosted != null)
                {
                    hosted.RemoveAll(x => ParameterUtilsAc.GetParameterValueString(x.Symbol, "CNC Type") != GetCncExportTypeAsString());
                }
            }
            catch
            {
            }
        }
        #endregion
        #endregion

    }

}
