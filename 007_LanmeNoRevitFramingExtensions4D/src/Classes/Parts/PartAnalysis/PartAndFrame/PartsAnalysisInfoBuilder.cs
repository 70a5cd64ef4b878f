/*
 * Builds PartAnalysisInfo records for a set of parts seen along one normal, then marks edges that
 * parts share. SetAnalysisNormal must run before Build because the normal selects each part's
 * front face. Parts without a front face or profile are skipped silently, so the result can be
 * shorter than the input.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartsAnalysisInfoBuilder : IAnalysePartsByNormal<PartsAnalysisInfoBuilder>
	{
		private FrameVectors _fv;
		private XYZ _normal;

		private PartsAnalysisInfoBuilder(FrameVectors fv)
		{
			_fv = fv;
		}

		public static IAnalysePartsByNormal<PartsAnalysisInfoBuilder> Create(FrameVectors fv)
		{
			return new PartsAnalysisInfoBuilder(fv);
		}

		public PartsAnalysisInfoBuilder SetAnalysisNormal(XYZ normal)
		{
			_normal = normal;
			return this;
		}

		public List<PartAnalysisInfo> Build(IEnumerable<Part> parts, bool connectInlineProfileCurves)
		{
			var pai = ConstructPartProfiles(parts, connectInlineProfileCurves);
			pai = AnalyzeByNeighboringParts(pai);
			return pai;
		}

		private List<PartAnalysisInfo> ConstructPartProfiles(
			IEnumerable<Part> parts, 
			bool connectInlineProfileCurves)
		{
			var partInfos = new List<PartAnalysisInfo>();
			foreach (var item in parts)
			{
				var partFrontFace = PartUtilities.GetPartFrontFace(_normal, item);
				if (partFrontFace == null) continue;
				// The profile is split using the frame vectors taken at the face centre; gaps up
				// to 0.0001 are passed as curvesTolerance.
				var pbvFrontFace = ProfileByVectorsAnalyzer.GetProfileByVectors(partFrontFace, _fv.GetPV(partFrontFace.GetFaceCenter()), connectInlineProfileCurves, curvesTolerance: 0.0001);
				if (pbvFrontFace is null) continue;

				var partInfo = new PartAnalysisInfo(item, pbvFrontFace.Profile, partFrontFace, _fv);
				// Holes in the face become separate profile models whose edges are all tagged as
				// inner loop edges.
				AddInnerLoops(partInfo, pbvFrontFace);
				partInfos.Add(partInfo);
			}
			return partInfos;
		}

		private void AddInnerLoops(PartAnalysisInfo partInfo, ProfileByVectors faceProfileByVectors)
		{
			if (faceProfileByVectors.InnerClosedLoops.IsEmpty())
				return;
			foreach (var c in faceProfileByVectors.InnerClosedLoops)
			{
				var profile = BaseProfileManager.GetProfileCurveModel(
					c.ConvertToArray(),
					_fv.LeftToRight,
					_fv.BottomToTop,
					false);
				if (profile is null) continue;

				var profileModel = new PartProfileModel(profile, PartEdgePosition.InnerLoopEdge, _fv);
				// Edges are retagged individually so each one carries the inner-loop position.
				profileModel.GetAllEdges().ForEach(ie => ie.EdgePositionByProfile = PartEdgePosition.InnerLoopEdge);
				partInfo.AddInnerLoop(profileModel);
			}
		}

		private List<PartAnalysisInfo> AnalyzeByNeighboringParts(List<PartAnalysisInfo> partInfos)
		{
			try
			{
				// Each unordered pair is compared once, for example 4 parts give 6 comparisons; an
				// exception ends the remaining pairs but the list is still returned.
				for (int i = 0; i < partInfos.Count - 1; i++)
				{
					for (int j = i + 1; j < partInfos.Count; j++)
					{
						partInfos[i].ProfileModel.AnalyseWith(partInfos[j].ProfileModel);
					}
				}
			}
			catch { }
			return partInfos;
		}
	}
}
