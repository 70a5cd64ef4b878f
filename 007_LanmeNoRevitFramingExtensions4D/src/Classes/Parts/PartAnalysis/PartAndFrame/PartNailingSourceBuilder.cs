/*
 * Staged fluent builder that turns framing members into PartNailingSource objects for one part.
 * The interface each step returns fixes the call order: Create, SetSource, SetDirection,
 * SetExtrusionData, SetFrameVectors, then Build. Build inflates the part's solid once, configures
 * one beam-solid builder and, for each member, creates a source, clips its line to the part solid,
 * retrying with lines shifted to either side, then clips it to the member's solid, keeping only
 * members that yield at least one piece.
 */
using LanmeNo.Common.Infrastructure;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class PartNailingSourceBuilder : ISetNailingSource, ISetSource<IEnumerable<FamilyInstance>, ISetDirectionFromFrameToSheathing>,
		ISetDirectionFromFrameToSheathing, ISetDirection<ISetPartProfileExtrusionData>, ISetPartProfileExtrusionData,
		ISetExtrusionData<ISetAnalyzedFrameVectors>, ISetAnalyzedFrameVectors, ISetFrameVectors<IBuilder<IEnumerable<PartNailingSource>>>,
		IBuilder<IEnumerable<PartNailingSource>>
	{
		private readonly PartAnalysisInfo _partInfo;
		private IEnumerable<FamilyInstance> _source;
		private XYZ _directionFromFrame;
		private XYZ _extrusionDirection;
		private double _extrusionDepth;
		private FrameVectorBase _frameVectors;
		private Solid _inflatedPartSolid;
		private BeamInflatedSolidForNailingBuilder _beamSolidBuilder;

		private PartNailingSourceBuilder(PartAnalysisInfo partInfo)
		{
			_partInfo = partInfo;
		}

		public static ISetSource<IEnumerable<FamilyInstance>, ISetDirectionFromFrameToSheathing> Create(PartAnalysisInfo partInfo)
		{
			return new PartNailingSourceBuilder(partInfo);
		}

		public ISetDirectionFromFrameToSheathing SetSource(IEnumerable<FamilyInstance> source)
		{
			_source = source;
			return this;
		}

		public ISetPartProfileExtrusionData SetDirection(XYZ direction)
		{
			_directionFromFrame = direction;
			return this;
		}

		public ISetAnalyzedFrameVectors SetExtrusionData(XYZ extrusionDirection, double extrusionDepth)
		{
			_extrusionDirection = extrusionDirection;
			_extrusionDepth = extrusionDepth;
			return this;
		}

		public IBuilder<IEnumerable<PartNailingSource>> SetFrameVectors(FrameVectorBase frameVectors)
		{
			_frameVectors = frameVectors;
			return this;
		}

		public IEnumerable<PartNailingSource> Build()
		{
			// The part solid is built once and shared by every source; if it fails, no sources are
			// produced.
			_inflatedPartSolid = _partInfo.GetInflatedSolid(_extrusionDirection, _extrusionDepth);
			if (_inflatedPartSolid is null)
				return Enumerable.Empty<PartNailingSource>();

			// Configured once here and built separately for each member in ClipToPartAndBeamSolid.
			_beamSolidBuilder = BeamInflatedSolidForNailingBuilder
				.Create()
				.SetDirection(_directionFromFrame)
				.SetExtrusionData(_extrusionDirection, _extrusionDepth);

			var nailingSources = new List<PartNailingSource>();
			foreach (var item in _source)
			{
				// Members whose bounding planes, location curve or boundary curves cannot be found
				// return null and are skipped.
				var ns = PartNailingSource.Create(item, _directionFromFrame, _partInfo, false);
				if (ns is not null)
				{
					ns = ClipToPartAndBeamSolid(ns);
					if (ns is not null)
						nailingSources.Add(ns);
				}
			}

			// Members whose line never passes through both the part and their own solid are
			// dropped.
			nailingSources.RemoveAll(x => x.ElementCurvesClipedToPartAndElementSolid.Count == 0);
			return nailingSources;
		}

		private PartNailingSource ClipToPartAndBeamSolid(PartNailingSource nailingSource)
		{
			nailingSource.InflatedBeamSolid = _beamSolidBuilder.Build(nailingSource.Element);
			if (nailingSource.InflatedBeamSolid is null)
				return null;

			nailingSource.InflatedPartSolid = _inflatedPartSolid;
			int lengthenAmount = 3;
			nailingSource.ElementCurvesClipedToPart = _inflatedPartSolid
				.TrimCurveBySolid(LengthenCurve(nailingSource.ElementCurve, lengthenAmount, lengthenAmount), SolidCurveIntersectionMode.CurveSegmentsInside);
			if (nailingSource.ElementCurvesClipedToPart.Count == 0)
			{
				if (nailingSource.ElementLcCurve is not Line)
					return null;
				nailingSource.ElementCurve = (nailingSource.ElementLcCurve as Line).MoveLine(nailingSource.RightSidePlane.Normal * nailingSource.Width / 2);
				nailingSource.ElementCurvesClipedToPart = _inflatedPartSolid
				.TrimCurveBySolid(LengthenCurve(nailingSource.ElementCurve, lengthenAmount, lengthenAmount), SolidCurveIntersectionMode.CurveSegmentsInside);
				if (nailingSource.ElementCurvesClipedToPart.Count == 0)
				{
					nailingSource.ElementCurve = (nailingSource.ElementLcCurve as Line).MoveLine(nailingSource.LeftSidePlane.Normal * nailingSource.Width / 2);
					nailingSource.ElementCurvesClipedToPart = _inflatedPartSolid
				.TrimCurveBySolid(LengthenCurve(nailingSource.ElementCurve, lengthenAmount, lengthenAmount), SolidCurveIntersectionMode.CurveSegmentsInside);
				}
			}

			foreach (var item in nailingSource.ElementCurvesClipedToPart)
			{
				// Each part-clipped piece is intersected with the member solid, filling
				// ElementCurvesClipedToPartAndElementSolid.
				nailingSource.InitIntersectWithBeamSolid(item);
			}
			return nailingSource;
		}

		public static Curve LengthenCurve(Curve c, double lengthenStart, double lengthenEnd)
		{
			try
			{
				// The minimum length is 0.001 plus the size of any negative amount, so shortening
				// never consumes the whole curve. Example: amounts -0.5 and 2 give 0.501, so a
				// 0.4-long curve comes back unchanged; exceptions also return the input.
				double hp = 0.001;
				if (lengthenStart < 0)
				{
					hp += -lengthenStart;
				}
				if (lengthenEnd < 0)
				{
					hp += -lengthenEnd;
				}
				if (c.ApproximateLength > hp)
				{
					return c.LenthenCurve(lengthenStart, lengthenEnd);
				}
			}
			catch { }
			return c;
		}
	}
}
