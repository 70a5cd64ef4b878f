/*
 * Builds the export record for one construction layer of a prefabricated element. Provide takes
 * the parsed layer, the parsed frame and the element record already built for the frame. It picks
 * the layer face that will serve as reference and positions the layer against the frame's bounding
 * planes. It sets dimensions and axes, then attaches, in order, sheathing nailing lines on their
 * own user reference plane, glue lines and the layer outline. The nailing and helper objects are
 * built once in the constructor and reused for every layer.
 */
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;
using Ge = LanmeNo.Geometry.Extensions;
using Plane = Autodesk.Revit.DB.Plane;
using RevitDB = Autodesk.Revit.DB;
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.LayeredComposition
{
    public class CompositionLayerProvider
    {
        ElementExtentions.DocumentContainer _docH;

		BtlxCutsManager _btlxCutsManager;
		/// <summary>
		/// Turns a frame corner point into the exported reference position; Provide uses it to
		/// place the layer, and GetUserReferencePlane uses it to place the nailing plane.
		/// </summary>
		IPointByFrameBoundigPlanesProvider _pointByFrameBoundigPlanesProvider;
		readonly PartProviderHelper _partProcessingHelper;
		/// <summary>
		/// When false, nailing lines are never exported, even if the paneling layer carries nailing
		/// data.
		/// </summary>
		readonly bool _addSheathingNailing;



		public CompositionLayerProvider(ElementExtentions.DocumentContainer docH, PartProviderHelper partProcessingHelper, bool addSheathingNailing)
		{
			_docH = docH;
			_partProcessingHelper = partProcessingHelper;
			_pointByFrameBoundigPlanesProvider = new PointByFrameBoundigPlanesProviderBTLx(docH);
			_btlxCutsManager = new BtlxCutsManager(docH, _partProcessingHelper);
			_addSheathingNailing = addSheathingNailing;
		}


        /// <summary>
        /// Returns null when the layer has no corner points on its reference plane, or when any
        /// step throws, because the catch below swallows the exception.
        /// </summary>
        public BTLxXml.CompositeLayerType Provide(CompositionLayerProviderArgs item)
        {
			BTLxXml.CompositeLayerType layer = null;

            try
			{
                var layerProcessing = item.ParsedLayer;
                var frameProcessing = item.Job.ParsedFrame;
                var frameComposition = item.FrameComposition;
                // The corner points are taken on the layer face nearest the host front, so every
                // layer is measured from the same side of the element.
                Plane referencePlane = GetReferencePlane(layerProcessing, frameProcessing);
                var cornerPoints = layerProcessing.BP.GetCornerPointsOfPlanesIntersectingPlane(referencePlane);
                if (!cornerPoints.IsNullOrEmptyIList())
                {
                    // Only corner point [0] feeds the position lookup; it becomes the layer's
                    // PositionForReference.
                    var plingPoint = cornerPoints[0];
                    var point1 = cornerPoints[1];
                    var point2 = cornerPoints[2];
                    var point3 = cornerPoints[3];
                    var refBPPoint = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(frameProcessing, frameComposition.BP, plingPoint));
					 layer = new BTLxXml.CompositeLayerType();
					layer.Count = 1;
					// Front and back of the layer's bounding planes are rebuilt: the reference
					// face is given the frame normal, and the opposite face is given the negated
					// normal, so both face outward whatever the layer's own plane normals were.
					var v = referencePlane.Origin.NewPlane(frameProcessing.FrameVectors.Normal);
					var reversVPlane = referencePlane.ArePlanesEqual(layerProcessing.BP.Front) ? layerProcessing.BP.Back : layerProcessing.BP.Front; reversVPlane = reversVPlane.Origin.NewPlane(frameProcessing.FrameVectors.Normal.Negate());
					layer.BP = new BoundingPlanes(layerProcessing.BP.Left, layerProcessing.BP.Right, layerProcessing.BP.Top, layerProcessing.BP.Bottom, v, reversVPlane);
					layer.ParsedHost = frameProcessing;
					// The UID is drawn from the job counter, while ElementNumber and
					// SingleMemberNumber repeat the host element id, so every layer of one element
					// shares those two values.
					layer.UID = item.Job.AddUid();
					layer.ElementNumber = frameProcessing.Frame.GetHostElement().Id.IntOrLong().ToString();
					layer.LayerSpecified = true;
					layer.Layer = layerProcessing.LayerIndex;
					layer.AssemblyNumber = "";
					layer.Storey = "";
					layer.Group = "";
					layer.StoreyType = BtlxFormat.DefineElementStoreyType(frameProcessing.Frame.GetHostElement());
					layer.ModuleNumber = "";
					layer.Package = "";
					layer.Material = "";
					layer.TimberGrade = "";
					layer.QualityGrade = "";
					layer.SingleMemberNumber = (uint)frameProcessing.Frame.GetHostElement().Id.IntOrLong();
					layer.Designation = layerProcessing.GetLayerName(true);
					layer.Annotation = layerProcessing.FirstLayer().ToString() + " " + layerProcessing.LayerIndex.ToString();

					// With Plane, length and width come from the whole frame's bounding box; with
					// Elements, they come from the layer's own box, but only when composite layers
					// are exported. In any other case Length and Width keep their defaults.
					if (frameProcessing.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.CalculateLayerDimensionsBy == CalculateDimensionsBy.Host)//27.06.2024  fix 
					{
						layer.Length = HelperUtils.ConvertToMillimetersWithRounding(frameProcessing.BoundingL, frameProcessing.GetRoundingPrecision());
						layer.Width = HelperUtils.ConvertToMillimetersWithRounding(frameProcessing.BoundingH, frameProcessing.GetRoundingPrecision());
					} 
					else if (frameProcessing.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.CalculateLayerDimensionsBy == CalculateDimensionsBy.Elements && frameProcessing.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers)//02.09.2024    fix  //27.06.2024//27.06.2024  fix 
					{
						layer.Length = HelperUtils.ConvertToMillimetersWithRounding(layerProcessing.BoundingL, frameProcessing.GetRoundingPrecision());
						layer.Width = HelperUtils.ConvertToMillimetersWithRounding(layerProcessing.BoundingH, frameProcessing.GetRoundingPrecision());
					}
					
					// Height is the layer thickness converted to millimetres with the frame's
					// rounding precision.
					var thickOrOffset = layerProcessing.GetThickness();
					layer.Height = HelperUtils.ConvertToMillimetersWithRounding(thickOrOffset, frameProcessing.GetRoundingPrecision());
					layer.Transformations = new BTLxXml.ComponentTypeTransformations();
					layer.Transformations.Transformation = new List<BTLxXml.ReferenceType>() { new BTLxXml.ReferenceType() };
					// A fresh GUID is generated on every call, so exporting twice gives different
					// transformation GUIDs.
					layer.Transformations.Transformation[0].GUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
					layer.Transformations.Transformation[0].Position = new BTLxXml.CoordinateSystemType();
					layer.Transformations.Transformation[0].Position.ReferencePoint = new BTLxXml.CoordinateType();
					layer.Transformations.Transformation[0].Position.ReferencePoint.X = 0.0d;
					layer.Transformations.Transformation[0].Position.ReferencePoint.Y = 0.0d;
					layer.Transformations.Transformation[0].Position.ReferencePoint.Z = 0.0d;
					layer.PositionForReference = new BTLxXml.CoordinateType();
					// The layer position is absolute, in millimetres. GetUserReferencePlane later
					// subtracts it to make the nailing plane relative to the layer, so it must be
					// set before the additions below run.
					layer.PositionForReference.X = refBPPoint.X.ConvertToMillimetersWithRounding(frameProcessing.GetRoundingPrecision());
					layer.PositionForReference.Y = refBPPoint.Y.ConvertToMillimetersWithRounding(frameProcessing.GetRoundingPrecision());
					layer.PositionForReference.Z = refBPPoint.Z.ConvertToMillimetersWithRounding(frameProcessing.GetRoundingPrecision());
					// The axes come from the frame composition's right and back normals, rotated
					// into the export coordinate system. The layer therefore uses the same X and Y
					// vectors as its element record.
					var vX = frameProcessing.RotationToXYZTransform.OfVector(frameComposition.BP.Right.Normal).Normalize();
					var vY = frameProcessing.RotationToXYZTransform.OfVector(frameComposition.BP.Back.Normal).Normalize();
					// For view-hosted frames, the rotated normals are replaced by the global X and
					// Y axes.
					if (frameProcessing.Frame.GetHostElement() is RevitDB.View)//07.03.2024  011.005.004 - BTLx-Export_V0.10 (50679)
					{
						vX = RevitDB.XYZ.BasisX;
						vY = RevitDB.XYZ.BasisY;
					}
					layer.Transformations.Transformation[0].Position.XVector = new BTLxXml.CoordinateType();
					layer.Transformations.Transformation[0].Position.XVector.X = PartProviderHelper.CorrectZero(vX.X);
					layer.Transformations.Transformation[0].Position.XVector.Y = PartProviderHelper.CorrectZero(vX.Y);
					layer.Transformations.Transformation[0].Position.XVector.Z = PartProviderHelper.CorrectZero(vX.Z);
					layer.Transformations.Transformation[0].Position.YVector = new BTLxXml.CoordinateType();
					layer.Transformations.Transformation[0].Position.YVector.X = PartProviderHelper.CorrectZero(vY.X);
					layer.Transformations.Transformation[0].Position.YVector.Y = PartProviderHelper.CorrectZero(vY.Y);
					layer.Transformations.Transformation[0].Position.YVector.Z = PartProviderHelper.CorrectZero(vY.Z);

					{
						//additional checks
						var parsedPaneling = layerProcessing as IParsedPanelingLayer;
						// Order matters: nailing replaces Processings outright, and glue lines are
						// then appended to it. Running glue first would have its lines
						// overwritten.
						if (parsedPaneling != null)
						{
							if (_addSheathingNailing && parsedPaneling.SheathingNailing != null)
							{
								layer = AddSheathingNailingLinesOnSeparateUserReferencePlane(item.Job, layer, frameProcessing, parsedPaneling);
							}
							if (!parsedPaneling.GlueLines.IsNullOrEmptyIList())
							{
								layer = AddGlueLines(layer, frameProcessing, parsedPaneling);
							}
						}

						// The outline runs last because it reads the Y vector set above to choose
						// its reference side.
						if (frameProcessing.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers && frameProcessing.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOutlinesForLayers)
						{
							layer = AddLayerOutline(layer, frameProcessing, layerProcessing);
						}
					}
				}
			}
            catch (System.Exception ex)
			{ layer = null; }
            return layer;
        }

		/// <summary>
		/// Builds the layer outline from the layer's profile contour and its rebuilt bounding
		/// planes. Every outline is tagged with the side derived from the layer's Y vector. On
		/// failure, the layer is returned without outlines.
		/// </summary>
		BTLxXml.CompositeLayerType AddLayerOutline(BTLxXml.CompositeLayerType layerComposition, IParsedHost parsedHost, IParsedLayer parsedLayer)
		{
            try 
			{
				layerComposition.Outlines = _partProcessingHelper.CreatePartProfileOutline(parsedHost, parsedLayer.ProfileContour, layerComposition.BP, BTLxXml.BooleanType.no, true);
				if (layerComposition.Outlines?.Outline?.IsNotEmpty() == true)
				{
					foreach (var item in layerComposition.Outlines.Outline)
					{
						// For example, a Y vector of (0,0,1) maps to reference side 4.
						item.ReferencePlaneID = FrameCompositionProvider.DefineReferenceSideByVector(layerComposition.Transformations.Transformation[0].Position.YVector.GetXYZ());
					}
				}
			}
			catch (System.Exception ex)
			{}
			return layerComposition;
		}

		/// <summary>
		/// Returns whichever layer face lies nearer the host front plane. If the layer front is 50
		/// mm away and the back 30 mm, Back is chosen; on a tie, Front is chosen.
		/// </summary>
		Plane GetReferencePlane(IParsedLayer parsedLayer, IParsedHost parsedHost)
		{
			var distanceToF = parsedLayer.BP.Front.DistanceTo(parsedHost.BP.Front);
			var distanceToB = parsedLayer.BP.Back.DistanceTo(parsedHost.BP.Front);//we should take side we won't be there
			var plane = distanceToF > distanceToB ? parsedLayer.BP.Back : parsedLayer.BP.Front;
			return plane;
		}
	


		/// <summary>
		/// Places the nailing contours on a new user reference plane. The plane sits on the layer
		/// front when the sheathing is exterior to the core, and on the back otherwise.
		/// </summary>
		BTLxXml.CompositeLayerType AddSheathingNailingLinesOnSeparateUserReferencePlane(BTLxXml.BTLx job, BTLxXml.CompositeLayerType layer, IParsedHost parsedHost, IParsedPanelingLayer sheathing)
		{
			try
			{
				var referencePlane = GetUserReferencePlane(layer, parsedHost, sheathing.IsExteriorFromCore() ? layer.BP.Front : layer.BP.Back);
				var nailingContourses = _btlxCutsManager.CreateNailingContourLinesXYZ(sheathing.SheathingNailing, sheathing.SheathingNailing.NailCurves, layer.BP, referencePlane.ID, parsedHost.GetRoundingPrecision());
				if (nailingContourses.IsNotEmpty())
				{
					// Each contour is stamped with the plane ID, so its coordinates are read
					// relative to that plane.
					nailingContourses.ForEach(op => (op as BTLxXml.NailContourType).ReferencePlaneID = referencePlane.ID);
					layer.UserReferencePlanes = new BTLxXml.ComponentTypeUserReferencePlanes();
					// Only one user reference plane is written. Processings is replaced rather
					// than merged, which is why this runs before AddGlueLines.
					layer.UserReferencePlanes.UserReferencePlane = new List<BTLxXml.UserReferencePlaneType>() { referencePlane };
					layer.Processings = new BTLxXml.ComponentTypeProcessings();
					layer.Processings.Items = nailingContourses;
				}
			}
			catch (System.Exception ex)
			{}
			return layer;
		}

		
		/// <summary>
		/// Appends glue lines to any processings already present, creating the container and list
		/// when they are missing. The layer is unchanged when no glue lines result or the helper
		/// throws.
		/// </summary>
		BTLxXml.CompositeLayerType AddGlueLines(BTLxXml.CompositeLayerType layer, IParsedHost parsedHost, IParsedPanelingLayer sheathing)
		{
			try
			{
				var glueLines = _btlxCutsManager.CreateGlueLinesXYZ(sheathing.GlueLines, layer.BP, parsedHost.GetRoundingPrecision(), sheathing.IsExteriorFromCore(), parsedHost.FrameVectors);
				if (glueLines.IsNotEmpty())
				{
					if (layer.Processings == null)
					{
						layer.Processings = new BTLxXml.ComponentTypeProcessings();
					}
					if(layer.Processings.Items.IsNullOrEmptyIList())
					{
						layer.Processings.Items = new List<BTLxXml.ProcessingBaseType>();
					}

					layer.Processings.Items.AddRange(glueLines);
				}
			}
			catch (System.Exception ex)	{}
			return layer;
		}

		/// <summary>
		/// Builds a user reference plane that shares the layer's axes. Its origin is the frame
		/// corner on the given face, converted to millimetres, with a new ID from the layer's own
		/// counter.
		/// </summary>
		BTLxXml.UserReferencePlaneType GetUserReferencePlane(BTLxXml.CompositeLayerType layer, IParsedHost parsedHost, Plane cornerPointsPlane)
		{
			var res = new BTLxXml.UserReferencePlaneType();
			res.ID = layer.AddUserReferenceUid();
			res.Position = new BTLxXml.CoordinateSystemType();
			res.Position.XVector = layer.Transformations.Transformation[0].Position.XVector;
			res.Position.YVector = layer.Transformations.Transformation[0].Position.YVector;
			var cornerPoints = parsedHost.BP.GetCornerPointsOfPlanesIntersectingPlane(cornerPointsPlane);
			var refBPPoint = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(parsedHost, parsedHost.BP, cornerPoints[0]));

			res.Position.ReferencePoint = new BTLxXml.CoordinateType();
			res.Position.ReferencePoint.X = refBPPoint.X.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
			res.Position.ReferencePoint.Y = refBPPoint.Y.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
			res.Position.ReferencePoint.Z = refBPPoint.Z.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

			// The origin becomes relative to the layer. For example, a host corner at X=1200 with
			// the layer at X=1000 gives X=200.
			res.Position.ReferencePoint.X = res.Position.ReferencePoint.X - layer.PositionForReference.X;
			res.Position.ReferencePoint.Y = res.Position.ReferencePoint.Y - layer.PositionForReference.Y;
			res.Position.ReferencePoint.Z = res.Position.ReferencePoint.Z - layer.PositionForReference.Z;
			return res;
		}
      
	}
	/// <summary>
	/// Bundles the inputs for one Provide call; all values are fixed at construction.
	/// </summary>
	public class CompositionLayerProviderArgs
    {
        public IParsedLayer ParsedLayer { get; private set; }
        public BTLxXml.CompositeElementType FrameComposition { get; private set; }
        public BTLxXml.BTLx Job { get; private set; }

        public CompositionLayerProviderArgs(BTLxXml.BTLx job,
            BTLxXml.CompositeElementType frameComposition,
            IParsedLayer parsedLayer)
        {
            Job = job;
            FrameComposition = frameComposition;
            ParsedLayer = parsedLayer;
        }
    }
  
}
