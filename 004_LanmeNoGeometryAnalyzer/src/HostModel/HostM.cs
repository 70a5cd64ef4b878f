/*
 * Models a host element as three lists of planar faces (top, bottom and side) plus the openings
 * found in it. Create is the entry point: it fixes the link transform, the slope arrow and the
 * element first, since every face frame is built from them. It then builds each face's frame and
 * outline, records joined faces and picks the face chosen by the caller.
 * ExtractInsertedOpeningElements is a separate step that gathers the element's openings into
 * Openings.
 */
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.SystemOpeningUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;

using LanmeNo.ElementExtentions;
namespace LanmeNo.GeometryAnalyzer.HostModel
{
	public class HostM
	{
		#region Private fields

		private long _id = -1;
		private string _guid;
		private LayerType _layer = LayerType.Top;
		private DocumentContainer _docH;
		private HostObject _hostElement;
		private HostFaceM _selectedFace;

		#endregion Private fields

		#region Public properties

		public long Id { get => _id; set => _id = value; }
		public string Guid { get => _guid; set => _guid = value; }
		public DocumentContainer DocH { get => _docH; set => _docH = value; }
		/// <summary>
		/// Setting the element also keeps Id and Guid in step with it; a null value leaves both
		/// unchanged.
		/// </summary>
		public HostObject HostElement
		{
			get => _hostElement;
			set
			{
				_hostElement = value;
				try
				{
					if (_hostElement != null)
					{
						Id = _hostElement.Id.IntOrLong();
						Guid = _hostElement.UniqueId;
					}
				}
				catch
				{
				}
			}
		}
		public LayerType Layer { get => _layer; set => _layer = value; }

		/// <summary>
		/// Returns an empty list when no face holds the curve, but null when the search throws.
		/// </summary>
		internal List<HostFaceM> FindFacesByEdgeCurveInFace(Curve c)
		{
			try
			{
				return HostAllFaces.FindAll(x => x.FaceI.ContainsEdgeCurve(c) || x.FaceI.IsOnAnyEdgeCurve(c));

			}
			catch { }

			return null;

		}

		public HostFaceM SelectedFace { get => _selectedFace; set => _selectedFace = value; }

		public List<HostFaceM> TopFaces { get => _topFaces; set => _topFaces = value; }
		public List<HostFaceM> BottomFaces { get => _bottomFaces; set => _bottomFaces = value; }
		public List<HostFaceM> SideFaces { get => _sideFaces; set => _sideFaces = value; }

		/// <summary>
		/// Builds a new list on every call in the order top, bottom, side, so changes to it never
		/// reach the layer lists.
		/// </summary>
		public List<HostFaceM> HostAllFaces
		{
			get
			{
				List<HostFaceM> res = new List<HostFaceM>();

				if (!_topFaces.IsNullOrEmptyIList())
				{
					res.AddRange(_topFaces);
				}

				if (!_bottomFaces.IsNullOrEmptyIList())
				{
					res.AddRange(_bottomFaces);
				}
				if (!_sideFaces.IsNullOrEmptyIList())
				{
					res.AddRange(_sideFaces);
				}
				return res;
			}
		}





		#endregion

		#region Public auto properties

		public Transform TLinked { get; set; }

		public XYZ SlopeArrowCurveDir { get; set; }
		#endregion


		public List<HostOpening> Openings = new List<HostOpening>();



		private List<HostFaceM> _topFaces = new List<HostFaceM>();
		private List<HostFaceM> _bottomFaces = new List<HostFaceM>();
		private List<HostFaceM> _sideFaces = new List<HostFaceM>();


		public HostM()
		{
		}

		/// <summary>
		/// Any exception is swallowed, so the result is null when inputs are missing or failure
		/// comes early, and a partly filled model when it comes after the model is created.
		/// </summary>
		public static HostM Create(DocumentContainer docH, HostObject host, FaceInfo pf, Transform tLinked = null, bool initSelectedFaceVectorsByNearestEdgeIfHorizontal = true)
		{
			HostM res = null;
			try
			{
				if (docH != null && docH.CurrentProjectDocument != null && host != null)
				{
					var topFaceInfos = FaceInfo.GetPlanarFacesInfo(host, LayerType.Top);
					var botFaceInfos = FaceInfo.GetPlanarFacesInfo(host, LayerType.Bottom);
					var sideFaceInfos = FaceInfo.GetPlanarFacesInfo(host, LayerType.Side);

					res = new HostM();
					// TLinked and HostElement are set before any face is built, because face
					// frames read the host type and each FaceInfo's link transform.
					res.TLinked = tLinked;
					res.SlopeArrowCurveDir = (host as RoofBase).GetSlopeArrowDirection();

					res.DocH = docH;
					res.HostElement = host;

					if (!topFaceInfos.IsNullOrEmptyIList())
					{
						res.TopFaces = new List<HostFaceM>();
						topFaceInfos.ForEach(x => x.TLinked = tLinked);
						topFaceInfos.ForEach(x => res.TopFaces.Add(new HostFaceM(res, LayerType.Top, x)));
						res.TopFaces.ForEach(x => x.InitProfileAndFaceVectorsByFaceSlope(res.SlopeArrowCurveDir));
					}

					if (!botFaceInfos.IsNullOrEmptyIList())
					{
						res.BottomFaces = new List<HostFaceM>();
						botFaceInfos.ForEach(x => x.TLinked = tLinked);
						botFaceInfos.ForEach(x => res.BottomFaces.Add(new HostFaceM(res, LayerType.Bottom, x)));
						res.BottomFaces.ForEach(x => x.InitProfileAndFaceVectorsByFaceSlope(res.SlopeArrowCurveDir));
					}
					if (!sideFaceInfos.IsNullOrEmptyIList())
					{
						res.SideFaces = new List<HostFaceM>();
						sideFaceInfos.ForEach(x => x.TLinked = tLinked);
						sideFaceInfos.ForEach(x => res.SideFaces.Add(new HostFaceM(res, LayerType.Side, x)));
						res.SideFaces.ForEach(x => x.InitProfileAndFaceVectorsByFaceSlope(res.SlopeArrowCurveDir));
					}

					JoinedFacesInfo.CollectJoinedFaces(res.HostAllFaces.Select(x => x.FaceI).ToList());

					if (pf != null)
					{
						// Matches by face identity or stable representation; when nothing matches,
						// SelectedFace stays null and the guarded block below fails silently.
						res.SelectedFace = res.HostAllFaces.Find(x => x.FaceI.F.Equals(pf.F) || x.FaceI.StableRepresentationGuid == pf.StableRepresentationGuid);
						try
						{
							// The nearest-edge frame replaces the slope frame only when the flag
							// is true, a picked point exists and the face normal is vertical.
							if (initSelectedFaceVectorsByNearestEdgeIfHorizontal && pf.R != null && pf.R.GlobalPoint != null && res.SelectedFace.FaceVectors.Normal.IsVertical())
							{
								res.SelectedFace.InitFaceVectorsByNearestProfileCurveToPoint(pf.R.GlobalPoint);
							}
						}
						catch
						{

						}
					}
				}
			}
			catch
			{
			}
			return res;
		}

		/// <summary>
		/// Joins the element's hosted openings with its system openings, adding each system opening
		/// only if its UniqueId is new, then converts each and moves it by the link transform.
		/// </summary>
		public void ExtractInsertedOpeningElements(Transform tLinked)
		{

			try
			{
				var openingIds = HostElement.GetHostOpenings();
				var systemOpenings = SystemOpeningUtilities.GetHostedSystemOpenings(HostElement, ElementInfoCS.GetHostElement);

				if (!systemOpenings.IsNullOrEmptyIList())
				{

					if (openingIds == null) openingIds = new List<Element>();


					foreach (var o in systemOpenings)
					{
						if (openingIds.All(x => x.UniqueId != o.UniqueId))
							openingIds.Add(o);
					}
				}

				if (!openingIds.IsNullOrEmptyIList())
				{

					foreach (var oOpeningId in openingIds)
					{
						HostOpening op = HostOpening.CreateOpening(oOpeningId);
						if (op != null)
						{
							if (tLinked != null)
							{
								op.ApplyTransform(tLinked);
							}
							// Appends without clearing, so every call adds its openings again.
							Openings.Add(op);
						}
					}

				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Matches on FaceInfo.GUID and checks bottom before top and side, so a face in several
		/// lists counts as Bottom; no match or a null face gives None.
		/// </summary>
		public LayerType GetLayerTypeOfFace(FaceInfo fI)
		{
			try
			{
				if (fI != null)
				{
					if (!_bottomFaces.IsNullOrEmptyIList() && _bottomFaces.Any(bF => bF.FaceI.GUID == fI.GUID))
					{
						return LayerType.Bottom;
					}
					if (!_topFaces.IsNullOrEmptyIList() && _topFaces.Any(bF => bF.FaceI.GUID == fI.GUID))
					{
						return LayerType.Top;
					}
					if (!_sideFaces.IsNullOrEmptyIList() && _sideFaces.Any(bF => bF.FaceI.GUID == fI.GUID))
					{
						return LayerType.Side;
					}
				}
			}
			catch
			{
			}
			return LayerType.None;
		}

		/// <summary>
		/// Any layer other than Top, including Side, yields the bottom faces.
		/// </summary>
		public IList<HostFaceM> GetFacesByLayer()
		{
			if (Layer == LayerType.Top)
			{
				return TopFaces;
			}
			else
			{
				return BottomFaces;
			}

		}

		public HostFaceM GetFirstTopFaceConnectedToFace(HostFaceM sideFace)
		{


			// With fewer than two top faces no edge test is made, and the single top face, or
			// null, is returned.
			if (TopFaces.Count < 2)
			{
				return TopFaces.FirstOrDefault();
			}

			if (sideFace != null)
			{
				// Returns the first top face that contains the side face's edge or lies on it;
				// returns null when sideFace is null or shares no edge.
				foreach (var edge in sideFace.FaceI.EdgesAll)
				{
					var edgeCurve = edge.AsCurve();
					var topFace = TopFaces.FirstOrDefault(x => x.FaceI.ContainsEdgeCurve(edgeCurve) || x.FaceI.IsOnAnyEdgeCurve(edgeCurve));
					if (topFace != null)
					{
						return topFace;
					}
				}
			}
			return null;
		}

	}
}
