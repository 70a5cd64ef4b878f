/*
 * Pairs a parsed element with its outline in a layer. The outline is held either as a profile,
 * which has an outer contour and inner closed loops, or as a bare list of curves, depending on
 * which factory built it. Callers read the outer outline and the inner loops the same way
 * whichever form was given.
 */
using System.Collections.Generic;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.Infrastructure;
using LanmeNo.CollectionExtensions;
using LanmeNo.CollectionExtensions.OptionalObjects;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class MemberPositionOutline
    {
        private IParsedElement _parsedElement;
        public IParsedElement ParsedElement => _parsedElement;
        private ProfileByVectors _outline;
        private List<Curve> _outlineCurves;

        /// <summary>
        /// The constructor is private, so instances come only from the two factories, and each
        /// factory assigns just one of the two outline fields.
        /// </summary>
        private MemberPositionOutline() { }
        
        public static MemberPositionOutline CreateByProfile(IParsedElement parsedElement, ProfileByVectors outline)
        {
            return new MemberPositionOutline() { _parsedElement = parsedElement, _outline = outline };
        }
        
        public static MemberPositionOutline CreateByCurves(IParsedElement parsedElement, List<Curve> outlineCurves)
        {
            return new MemberPositionOutline() { _parsedElement = parsedElement, _outlineCurves = outlineCurves };
        }

        public List<Curve> GetOutline()
        {
            // The profile's contour is used when a profile is held; otherwise the curve list is
            // returned. If a profile-built instance has a null contour, this returns null.
            return _outline?.ContourLoop ?? _outlineCurves;
        }
        
        public List<List<Curve>> GetInnerOutlines()
        {
            // Curve-built outlines have no inner loops, so they get an empty list rather than
            // null.
            return _outline?.InnerClosedLoops ?? new List<List<Curve>>();
        }
    }
}
