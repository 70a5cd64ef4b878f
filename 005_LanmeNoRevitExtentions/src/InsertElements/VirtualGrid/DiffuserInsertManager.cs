/*
 * Creates one family instance per virtual-grid point and records each one with its 1-based grid
 * row and column. For ceiling-, floor-, roof- and face-hosted families, candidate hosts near the
 * point are gathered from the active document and from every linked document. The nearest bottom
 * or top face that a vertical line through the point crosses becomes the host. Wall placement
 * projects the point onto the nearest wall face instead, and unhosted placement goes through
 * AddNone and AddNoneSingle. Problems are reported through static SpecialGrid flags, and most
 * creation errors are caught and ignored.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
#region USING COMMON NAMESPACE
using Ac;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Wpf;
using LanmeNo.Wpf.Extensions;

#endregion

#region USING REVIT NAMESPACE
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

#endregion

#region USING WPF NAMESPACE
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
#endregion

public class DiffuserInsertManager : IElementInsertion
{
	#region FIELDS
	private Floor _tmpFloor;
	/// <summary>
	/// Direction pointing into the space. When set, it replaces the wall orientation as the
	/// reference for turning instances, and an instance facing exactly opposite to it gets its
	/// facing flipped.
	/// </summary>
	private XYZ vectorToSpace;
	/// <summary>
	/// WallBased and Host together gate the rotation in AddNone and AddNoneSingle: WallBased must
	/// be true and Host must be a Wall.
	/// </summary>
	private bool _wallBased;
	private Element _host;
	/// <summary>
	/// When not null, AddWallSingle creates nothing for wall-hosted families and only shows a
	/// message.
	/// </summary>
	private ReferencePlane rPlane;

	public Func<List<FamilyInstance>, bool, Tuple<string, double>> GetThrowNameAndValue;
	#endregion

	#region PROPERTIES
	public Floor TmpFloor { get => _tmpFloor; set => _tmpFloor = value; }
	public XYZ VectorToSpace { get => vectorToSpace; set => vectorToSpace = value; }
	public bool WallBased { get => _wallBased; set => _wallBased = value; }
	public Element Host { get => _host; set => _host = value; }
	public ReferencePlane RPlane { get => rPlane; set => rPlane = value; }
	#endregion

	#region METHODS

	/// <summary>
	/// Walks every non-null grid point row by row and calls AddFaceSingle with the same document
	/// for searching and creating. The ref list is replaced by a new one, so the caller receives
	/// only this run's elements. Indices are passed 1-based, so coords[0,2] is recorded as (1,3).
	/// </summary>
	public void AddFace(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, bool ceilingBottomFace, Level l = null)
	{
		insertedElements = new List<InsertedElement>();
		for (int i = 0; i < coords.GetLength(0); i++)
		{
			for (int j = 0; j < coords.GetLength(1); j++)
			{
				if (coords[i, j] != null)
				{
					// The lowered point is the one that hosts are searched around and that face
					// distances are measured from.
					XYZ p = new XYZ(coords[i, j].X, coords[i, j].Y, coords[i, j].Z - 1);

					if (p != null)
						AddFaceSingle(doc,
							fs,
							insertedElements,
							ceilingBottomFace,
							doc,
							coords[i, j],
							p,
							i + 1,
							j + 1,
							l);
				}
			}
		}
	}

	/// <summary>
	/// Places one instance for grid cell (x, y). doc is used for the host search and for resolving
	/// link instances, and document is used for creation. When hosts is null, ceilings, floors and
	/// roofs within 2.0 of p1 are collected; the category-specific callers pass their own filtered
	/// list instead. A Wall hosting behavior matches no case, so nothing is created for it.
	/// </summary>
	public void AddFaceSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, List<Element> hosts = null)
	{
		if (hosts == null)
		{
			hosts = GetHostsAll(doc, p1, 2.0);
		}
		Element host = null;
		XYZ pInsert = null;
		Face fInsert = null;
		if (hosts.Count >= 1)
		{
			GetInsertFaceAndPointBottomOrTop(doc, ceilingBottomFace, p1, hosts, ref host, ref pInsert, ref fInsert);
		}
		// host stays null when no candidate was crossed exactly twice by the vertical line through
		// p1.
		if (host != null)
		{
			FamilyInstance insertedElement = null;
			switch (HostUtils.GetFamilyHostingBehavior(fs))
			{
				case FamilyHostingBehavior.Ceiling:

					if (l == null)
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					}
					else
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document
							, pInsert
							, fs, host
							, l
							, StructuralType.NonStructural);
					}

					break;

				case FamilyHostingBehavior.Face:

					// A host from a linked model belongs to the link's document, so its face
					// reference must be turned into a reference through the link instance before
					// the active document can place on it. Any failure leaves insertedElement
					// null, and the point is skipped.
					if (host.Document.IsLinked)
					{
						try
						{
							Reference referenceOnLinkedFace = fInsert.Reference;
							RevitLinkInstance doc_linkInstance = DocumentInfo.GetDocumentInstance(doc, host.Document) as RevitLinkInstance;
							Reference linkedReference = referenceOnLinkedFace.CreateLinkReference(doc_linkInstance);
							insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
								document,
								linkedReference,
								pInsert,
								XYZ.Zero,
								fs);
						}
						catch
						{
						}
					}
					else
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							fInsert,
							pInsert,
							new XYZ(0, 0, 0),
							fs);
					}

					break;

				case FamilyHostingBehavior.Floor:

					if (l == null)
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					}
					else
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							l,
							StructuralType.NonStructural);
					}

					break;

				case FamilyHostingBehavior.Roof:

					if (l == null)
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					}
					else
					{
						insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							l,
							StructuralType.NonStructural);
					}

					// The flag is only ever set to true, and is set when a roof instance faced
					// opposite VectorToSpace and could not flip its facing.
					if (FlipFamilyInstanceIfNeeded(insertedElement))
					{
						SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL = true;
					}

					break;
			}
			if (insertedElement != null)
			{
				// The recorded position is the face intersection point, not the original grid
				// point.
				insertedElements.Add(new InsertedElement(insertedElement, pInsert, x, y));
			}
		}
		else
		{
			if (HostUtils.GetFamilyHostingBehavior(fs) == FamilyHostingBehavior.Face)
			{
				// Only face-based families report a missing host; the other behaviors skip the
				// point without any signal.
				SpecialGrid.NO_HOST_FOUND_FOR_FACE_BASED = true;
			}
		}
	}

	/// <summary>
	/// Collects ceilings, floors and roofs around p1, first from the active document and then from
	/// each linked document. Linked elements keep their own Document, which is how AddFaceSingle
	/// later recognizes them.
	/// </summary>
	public static List<Element> GetHostsAll(Document doc, XYZ p1, double upDistance)
	{
		FilteredElementCollector floorEC;
		List<Element> coll = new List<Element>();

		ElementMulticategoryFilter mcatFilter = new ElementMulticategoryFilter(new List<BuiltInCategory> { BuiltInCategory.OST_Ceilings, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs });

		floorEC = doc.GetFilteredElementCollectorByPoint(p1, upDistance);
		floorEC = floorEC.WherePasses(mcatFilter).WhereElementIsNotElementType();
		coll.AddRange(floorEC.ToList());
		foreach (Document linkDoc in doc.GetLinkedDocuments())
		{
			FilteredElementCollector lFloorEC;
			lFloorEC = linkDoc.GetFilteredElementCollectorByPoint(p1, upDistance);
			lFloorEC = lFloorEC.WherePasses(mcatFilter).WhereElementIsNotElementType();
			coll.AddRange(lFloorEC.ToList());
		}

		return coll;
	}

	public static List<Element> GetHosts(BuiltInCategory bic, Document doc, XYZ p1, double upDistance)
	{
		FilteredElementCollector floorEC;
		List<Element> coll = new List<Element>();

		floorEC = doc.GetFilteredElementCollectorByPoint(p1, upDistance);
		floorEC = floorEC.OfCategory(bic).WhereElementIsNotElementType();
		coll.AddRange(floorEC.ToList());
		foreach (Document linkDoc in doc.GetLinkedDocuments())
		{
			FilteredElementCollector lFloorEC;
			lFloorEC = linkDoc.GetFilteredElementCollectorByPoint(p1, upDistance);
			lFloorEC = lFloorEC.OfCategory(bic).WhereElementIsNotElementType();
			coll.AddRange(lFloorEC.ToList());
		}

		return coll;
	}

	/// <summary>
	/// Keeps, across all candidates, the face point nearest to p1 on a vertical line through it.
	/// faces[k] belongs to pS[k]. ceilingBottomFace takes the lower of the two points, and
	/// otherwise the higher one is taken. Example with bottom faces: p1.Z = 9, ceiling A spans 10
	/// to 10.5 and ceiling B spans 12 to 12.3. A gives distance 1 and B gives distance 3, so A
	/// wins. On equal distances the earlier candidate stays, because the comparison is strict.
	/// </summary>
	private static void GetInsertFaceAndPointBottomOrTop(Document doc, bool ceilingBottomFace, XYZ p1, List<Element> ceilings, ref Element host, ref XYZ pInsert, ref Face fInsert)
	{
		foreach (Element ceil in ceilings)
		{
			List<Face> faces = null;
			var pS = IntersectionUtils.FindIntersectionsMethod(LineUtils.NewLineUnbound(p1, XYZ.BasisZ), ceil, ref faces, doc.Application);
			// Any other intersection count, including zero, skips the element entirely.
			if (pS.Count == 2)
			{
				if (ceilingBottomFace)
				{
					if (pS[1].Z < pS[0].Z)
					{
						if (pInsert == null)
						{
							host = ceil;
							pInsert = pS[1];
							fInsert = faces[1];
						}
						else
						{
							if (p1.DistanceTo(pS[1]) < p1.DistanceTo(pInsert))
							{
								host = ceil;
								pInsert = pS[1];
								fInsert = faces[1];
							}
						}
					}
					else
					{
						if (pInsert == null)
						{
							host = ceil;
							pInsert = pS[0];
							fInsert = faces[0];
						}
						else
						{
							if (p1.DistanceTo(pS[0]) < p1.DistanceTo(pInsert))
							{
								host = ceil;
								pInsert = pS[0];
								fInsert = faces[0];
							}
						}
					}
				}
				else
				{
					if (pS[1].Z > pS[0].Z)
					{
						if (pInsert == null)
						{
							host = ceil;
							pInsert = pS[1];
							fInsert = faces[1];
						}
						else
						{
							if (p1.DistanceTo(pS[1]) < p1.DistanceTo(pInsert))
							{
								host = ceil;
								pInsert = pS[1];
								fInsert = faces[1];
							}
						}
					}
					else
					{
						if (pInsert == null)
						{
							host = ceil;
							pInsert = pS[0];
							fInsert = faces[0];
						}
						else
						{
							if (p1.DistanceTo(pS[0]) < p1.DistanceTo(pInsert))
							{
								host = ceil;
								pInsert = pS[0];
								fInsert = faces[0];
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Places unhosted instances on a level at each non-null grid point. When l is null, the level
	/// is looked up from the first point's elevation. Because l itself is reassigned, that level is
	/// then reused for every later point. Positions are recorded from the instance's final
	/// location, and the ref list is replaced as in AddFace.
	/// </summary>
	public void AddNone(Document doc, XYZ[,] coords, FamilySymbol fs, ref List<InsertedElement> insertedElements, Level l)
	{
		insertedElements = new List<InsertedElement>();
		for (int i = 0; i < coords.GetLength(0); i++)
		{
			for (int j = 0; j < coords.GetLength(1); j++)
			{
				if (coords[i, j] != null)
				{
					XYZ p = new XYZ(coords[i, j].X, coords[i, j].Y, coords[i, j].Z);

					if (p != null)
					{
						if (l == null)
							l = LevelUtils.GetLevelByElevationOrNearest(p.Z, true, doc);

						if (l != null)
						{
							FamilyInstance ins = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
											doc,
											p,
											fs,
											l,
											StructuralType.NonStructural);

							// Assigning the LocationPoint afterwards leaves the instance's
							// location exactly at p.
							TransformationUtils.MoveElement(ins, XYZ.Zero, true);
							(ins.Location as LocationPoint).Point = p;

							if (WallBased && Host != null && Host is Wall)
							{
								try
								{
									// The angle is measured counterclockwise about Z, from the
									// wall orientation (or from VectorToSpace when set) to the
									// instance's facing. For example, a reference of (1,0,0) and a
									// facing of (0,1,0) give π/2. Any failure leaves the instance
									// unrotated.
									double rAngRF = (Host as Wall).Orientation.AngleOnPlaneTo(ins.FacingOrientation, XYZ.BasisZ);
									if (vectorToSpace != null)
									{
										rAngRF = vectorToSpace.AngleOnPlaneTo(ins.FacingOrientation, XYZ.BasisZ);
									}
									Line rLineVectRF = LineUtils.NewLine(ins.GetLocationPoint().Point, ins.FacingOrientation, false);
									TransformationUtils.RotateElement(doc, ins.Id, rLineVectRF, rAngRF, true);
								}
								catch
								{
								}
							}

							if (ins != null)
							{
								InsertedElement insertedElement = new InsertedElement(ins, ins.GetLocationPointPoint(), i + 1, j + 1);
								insertedElements.Add(insertedElement);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Single-point form of AddNone. It returns null when p or l is null and never looks up a level
	/// itself.
	/// </summary>
	public InsertedElement AddNoneSingle(Document doc, XYZ p, FamilySymbol fs, int x, int y,
	Level l)
	{
		if (p != null)
		{
			XYZ p1 = new XYZ(p.X, p.Y, p.Z);

			if (p1 != null && l != null)
			{

				FamilyInstance ins = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
								doc,
								p1,
								fs,
								l,
								StructuralType.NonStructural);

				TransformationUtils.MoveElement(ins, XYZ.Zero, true);
				(ins.Location as LocationPoint).Point = p1;

				if (WallBased && Host != null && Host is Wall)
				{
					try
					{
						Wall hostWall = Host as Wall;
						// The first rotation uses the counterclockwise angle from facing to hand
						// about Z. For a facing of (0,1,0) and a hand of (1,0,0), that angle is
						// 3π/2.
						double rAngRF = ins.FacingOrientation.AngleOnPlaneTo(ins.HandOrientation, XYZ.BasisZ);
						Line rLineVectRF1 = LineUtils.NewLine(ins.GetLocationPoint().Point, ins.HandOrientation, false);
						TransformationUtils.RotateElement(doc, ins.Id, rLineVectRF1, rAngRF, true);
						// The target normal is the wall orientation, or the reverse of
						// VectorToSpace when that is set. The second rotation uses the angle from
						// facing × normal to the current hand direction.
						XYZ normalWall = hostWall.Orientation;
						if (vectorToSpace != null)
						{
							normalWall = vectorToSpace.Negate();
						}
						XYZ crossProd = ins.FacingOrientation.CrossProduct(normalWall);
						Line rLineVectRF2 = LineUtils.NewLine(ins.GetLocationPoint().Point, ins.FacingOrientation, false);
						double rAngRF2 = crossProd.AngleOnPlaneTo(ins.HandOrientation, XYZ.BasisZ);
						TransformationUtils.RotateElement(doc, ins.Id, rLineVectRF2, rAngRF2, true);
					}
					catch
					{
					}
				}

				if (ins != null)
				{
					return new InsertedElement(ins, ins.GetLocationPointPoint(), x, y);
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Flips the work plane once, and only when the instance allows it. Already flipped instances
	/// are left alone, and any exception is ignored.
	/// </summary>
	private static void FlipWorkPlane(FamilyInstance famInstance)
	{
		try
		{
			if (famInstance != null && famInstance.CanFlipWorkPlane && !famInstance.IsWorkPlaneFlipped)
			{
				try
				{
					famInstance.IsWorkPlaneFlipped = true;
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Restricts the host search to ceilings. With an outline, the reach is the outline's top minus
	/// p1.Z plus 1, so a top of 12 and p1.Z of 8 give 5. Without an outline, the reach is 2.
	/// </summary>
	public void AddCeilingSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
	{
		double upDistance = 2;
		if (outLine != null)
		{
			upDistance = outLine.MaximumPoint.Z - p1.Z;
			upDistance += 1;
		}
		AddFaceSingle(doc, fs, insertedElements, ceilingBottomFace, document, p, p1, x, y, l, GetHosts(BuiltInCategory.OST_Ceilings, doc, p1, upDistance));
	}

	/// <summary>
	/// Floor variant: the reach is the outline's bottom minus p1.Z minus 1. A point above the
	/// bottom therefore gives a negative value, e.g. a bottom of 0 and p1.Z of 8 give -9.
	/// </summary>
	public void AddFloorSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
	{
		double upDistance = 2;
		if (outLine != null)
		{
			upDistance = outLine.MinimumPoint.Z - p1.Z;
			upDistance -= 1;
		}
		AddFaceSingle(doc, fs, insertedElements, ceilingBottomFace, document, p, p1, x, y, l, GetHosts(BuiltInCategory.OST_Floors, document, p1, upDistance));
	}

	public void AddRoofSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Level l = null, Outline outLine = null)
	{
		double upDistance = 2;
		if (outLine != null)
		{
			upDistance = outLine.MaximumPoint.Z - p1.Z;
			upDistance += 1;
		}
		AddFaceSingle(doc, fs, insertedElements, ceilingBottomFace, document, p, p1, x, y, l, GetHosts(BuiltInCategory.OST_Roofs, document, p1, upDistance));
	}

	/// <summary>
	/// Places one instance on hostWall. p is projected onto the nearest wall face, and that
	/// projection becomes the insertion point. Ceiling, floor and roof behaviors are created with
	/// the wall as host. The else branch runs only when hostWall is null; there, face-based
	/// families are placed on a level at p with a flipped work plane.
	/// </summary>
	public void AddWallSingle(Document doc, FamilySymbol fs, List<InsertedElement> insertedElements, bool ceilingBottomFace, Document document, XYZ p, XYZ p1, int x, int y, Wall hostWall, XYZ spatialElementMidPoint, Level l = null, Outline outLine = null)
	{

		Element host = hostWall;

		XYZ pInsert = null;
		Face fInsert = null;

		VGInsertUtilities.GetWallFaceNearestToPoint(p, hostWall, ref pInsert, ref fInsert);

		if (host != null)
		{
			FamilyInstance insertedElement = null;
			FamilyHostingBehavior td = HostUtils.GetFamilyHostingBehavior(fs);
			switch (td)
			{
				case FamilyHostingBehavior.Ceiling:
					insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					break;

				case FamilyHostingBehavior.Face:
					// The point is used only when an unbound line through it, along the wall
					// orientation, intersects the wall. If the check itself throws, addHere stays
					// true and placement goes ahead.
					bool addHere = true;
					try
					{
						if (hostWall != null)
						{
							Line lineToHostWall = LineUtils.NewLineUnbound(pInsert, hostWall.Orientation);
							var intrsct = lineToHostWall.FindIntersectionsMethod(hostWall);
							if (intrsct.Count == 0)
							{
								addHere = false;
							}
						}
					}
					catch
					{
					}
					if (addHere)
					{
						if (host.Document.IsLinked)
						{
							try
							{
								Reference referenceOnLinkedFace = fInsert.Reference;
								RevitLinkInstance doc_linkInstance = DocumentInfo.GetDocumentInstance(doc, host.Document) as RevitLinkInstance;
								Reference linkedReference = referenceOnLinkedFace.CreateLinkReference(doc_linkInstance);
								insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(document,
									linkedReference,
									pInsert,
									XYZ.Zero,
									fs);
							}
							catch
							{
							}
						}
						else
						{
							insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
								document,
								fInsert,
								pInsert,
								new XYZ(0, 0, 0),
								fs);
						}
					}
					break;

				case FamilyHostingBehavior.Floor:
					insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					break;

				case FamilyHostingBehavior.Roof:
					insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
							document,
							pInsert,
							fs,
							host,
							StructuralType.NonStructural);
					break;

				case FamilyHostingBehavior.Wall:

					try
					{
						// Wall-hosted placement runs only while RPlane is null.
						if (RPlane == null)
						{
							addHere = true;
							try
							{
								if (hostWall != null)
								{
									Line lineToHostWall = LineUtils.NewLineUnbound(pInsert, hostWall.Orientation);
									var intrsct = lineToHostWall.FindIntersectionsMethod(hostWall);
									if (intrsct.Count == 0)
									{
										addHere = false;
									}
								}
							}
							catch
							{
							}
							if (addHere)
							{
								if (l != null)
								{
									insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
										document,
										pInsert,
										fs,
										host,
										l,
										StructuralType.NonStructural);

									// After creation and any facing flip, the location is set to
									// p1. The instance therefore ends at p1, while its record
									// still stores pInsert.
									if (insertedElement != null)
									{
										TransformationUtils.MoveElement(insertedElement, XYZ.Zero, true);
										// As in the roof case, this branch only ever sets the
										// flag to true and never clears it.
										if (FlipFamilyInstanceIfNeeded(insertedElement))
										{
											SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL = true;
										}
										(insertedElement.Location as LocationPoint).Point = p1;
									}
								}
								else
								{
									insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
									document,
									pInsert,
									fs,
									host,
									StructuralType.NonStructural);
								}
							}
						}
						else
						{
							MessageBoxUtilities.ShowMessage1("Can't insert elements on linked wall.\nThis is an Autodesk bug in Revit 2013.\nTo insert elements on linked wall please use 2012 version of Revit and this tool, or wait for bugfix from Autodesk."
								, MessageBoxIcon.Information, true);
						}
					}
					catch
					{
					}

					break;
			}
			if (insertedElement != null)
			{
				insertedElements.Add(new InsertedElement(insertedElement, pInsert, x, y));
			}
		}
		else
		{
			FamilyInstance insertedElement = null;
			if (HostUtils.GetFamilyHostingBehavior(fs) == FamilyHostingBehavior.Face)
			{
				// A level is looked up from p's elevation when none was given. Without a level,
				// nothing is placed.
				if (l == null)
					l = LevelUtils.GetLevelByElevationOrNearest(p.Z, true, document);

				if (l != null)
				{
					insertedElement = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(
										document,
										p,
										fs,
										l,
										StructuralType.NonStructural);

					if (insertedElement != null)
					{
						FlipWorkPlane(insertedElement);
						insertedElements.Add(new InsertedElement(insertedElement, p, x, y));
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the instance faces exactly opposite VectorToSpace but cannot flip its
	/// facing. If it can flip, the facing is flipped and false is returned. Example: with
	/// VectorToSpace (1,0,0) and facing (-1,0,0), the condition matches and flipFacing is called. A
	/// null instance, a null VectorToSpace or any exception also yields false.
	/// </summary>
	private bool FlipFamilyInstanceIfNeeded(FamilyInstance famInstance)
	{
		bool needsToFlipWorkPlane = false;
		try
		{
			if (famInstance != null && VectorToSpace != null)
			{
				if (famInstance.FacingOrientation.IsAlmostEqualTo(VectorToSpace.Negate()))
				{
					if (famInstance.CanFlipFacing)
					{
						famInstance.flipFacing();
					}
					else
					{
						needsToFlipWorkPlane = true;
					}
				}
			}
		}
		catch
		{
		}
		return needsToFlipWorkPlane;
	}

	#endregion
}
