/*
 * Builds the element-level export record for a whole frame, which the layer records are placed
 * against. Provide copies identity from the host element: its id, storey type, sort mark and a
 * coarse designation. It takes length, width and thickness from the parsed frame, in millimetres.
 * It fixes the element's axes from the frame's right and back normals and derives the reference
 * side from the Y axis. DefineReferenceSideByVector is shared with the layer provider, so layer
 * outlines and the element use the same side numbering.
 */
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using System.Collections.Generic;
using System.Linq;
using RevitDB = Autodesk.Revit.DB;
using Ge = LanmeNo.Geometry.Extensions;
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.LayeredComposition
{
    public class FrameCompositionProvider
    {
        ElementExtentions.DocumentContainer _docH;
        readonly PartProviderHelper _partProcessingHelper;

		public FrameCompositionProvider(ElementExtentions.DocumentContainer docH, PartProviderHelper partProcessingHelper)
		{
			_docH = docH;
			_partProcessingHelper = partProcessingHelper;
		}

		/// <summary>
		/// Returns null when the job has no parsed frame, or when any step throws.
		/// </summary>
		public BTLxXml.CompositeElementType  Provide(BTLxXml.BTLx job)
        {
			BTLxXml.CompositeElementType result = null;
            try
			{
                if (job?.ParsedFrame != null)
                {
					result = new BTLxXml.CompositeElementType();
					result.BP = job.ParsedFrame.BP;
					result.ParsedHost = job.ParsedFrame;
					// UID is the host element id itself, unlike layers, which draw UIDs from the
					// job counter.
					result.UID = job.ParsedFrame.Frame.GetHostElement().Id.IntOrLong();
					result.ElementNumber = job.ParsedFrame.Frame.GetHostElement().Id.IntOrLong().ToString();
					result.Layer = 0;
					result.LayerSpecified = true;
					result.AssemblyNumber = "";
					result.Storey = "";
					result.Group = "";
					result.StoreyType = BtlxFormat.DefineElementStoreyType(job.ParsedFrame.Frame.GetHostElement());
					result.ModuleNumber = "";
					result.Package = "";
					result.Material = "";
					result.TimberGrade = "";
					result.QualityGrade = "";
					result.SingleMemberNumber = (uint)job.ParsedFrame.Frame.GetHostElement().Id.IntOrLong();
					result.Designation = job.ParsedFrame.Frame.GetHostElement().GetFM_SortMark(true);
					result.Annotation = DefineElementDesignation(job.ParsedFrame.Frame.GetHostElement());
					// Rounding precision is taken from the first generating frame for every
					// dimension and coordinate here.
					result.Length = HelperUtils.ConvertToMillimetersWithRounding(job.ParsedFrame.BoundingL, job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision());
					result.Width = HelperUtils.ConvertToMillimetersWithRounding(job.ParsedFrame.BoundingH, job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision());
					//import only outer layers thickness(not counting core)
					result.Height = HelperUtils.ConvertToMillimetersWithRounding(job.ParsedFrame.GetAllLayersThickness(false), job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision());
					result.ReferenceSide = new BTLxXml.ComponentTypeReferenceSide();
					result.ReferenceSide.Align = BTLxXml.BooleanType.no;
					result.Transformations = new BTLxXml.ComponentTypeTransformations();
					result.Transformations.Transformation = new List<BTLxXml.ReferenceType>() { new BTLxXml.ReferenceType() };
					result.Transformations.Transformation[0].GUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
					result.Transformations.Transformation[0].Position = new BTLxXml.CoordinateSystemType();
					result.Transformations.Transformation[0].Position.ReferencePoint = new BTLxXml.CoordinateType();
					// The origin is zero on every axis except X, which also gets the job's
					// JoinXTranslation, added after the millimetre conversion.
					result.Transformations.Transformation[0].Position.ReferencePoint.X = 0.0d.ConvertToMillimetersWithRounding(job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision()) + job.JoinXTranslation;
					result.Transformations.Transformation[0].Position.ReferencePoint.Y = 0.0d.ConvertToMillimetersWithRounding(job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision());
					result.Transformations.Transformation[0].Position.ReferencePoint.Z = 0.0d.ConvertToMillimetersWithRounding(job.GetGeneratingFrames().FirstOrDefault().Frame.GetRoundingPrecision());
					var vX = job.ParsedFrame.RotationToXYZTransform.OfVector(job.ParsedFrame.BP.Right.Normal).Normalize();
					var vY = job.ParsedFrame.RotationToXYZTransform.OfVector(job.ParsedFrame.BP.Back.Normal).Normalize();
					// View-hosted frames use the global X and Y axes, the same rule the layer
					// provider applies, so layers stay aligned with their element.
					if (job.ParsedFrame.Frame.GetHostElement() is RevitDB.View)//07.03.2024  011.005.004 - BTLx-Export_V0.10 (50679)
					{
						vX = RevitDB.XYZ.BasisX;
						vY = RevitDB.XYZ.BasisY;
					}
					// The reference side follows the final Y axis. For example, a Y axis of
					// (0,-1,0) gives side 3.
					result.ReferenceSide.Side = (int)DefineReferenceSideByVector(vY);
					result.Transformations.Transformation[0].Position.XVector = new BTLxXml.CoordinateType();
					result.Transformations.Transformation[0].Position.XVector.X = PartProviderHelper.CorrectZero(vX.X);
					result.Transformations.Transformation[0].Position.XVector.Y = PartProviderHelper.CorrectZero(vX.Y);
					result.Transformations.Transformation[0].Position.XVector.Z = PartProviderHelper.CorrectZero(vX.Z);
					result.Transformations.Transformation[0].Position.YVector = new BTLxXml.CoordinateType();
					result.Transformations.Transformation[0].Position.YVector.X = PartProviderHelper.CorrectZero(vY.X);
					result.Transformations.Transformation[0].Position.YVector.Y = PartProviderHelper.CorrectZero(vY.Y);
					result.Transformations.Transformation[0].Position.YVector.Z = PartProviderHelper.CorrectZero(vY.Z);
					// User attributes are flagged as present only when the helper returned an
					// object.
					result.UserAttributes = _partProcessingHelper.CreateUserAttributes(job.ParsedFrame.Frame.GetHostElement(), job.ParsedFrame.Frame.FrameAnalyzerConfig?.AdvancedConfig?.UserAttributesByText?.PanelAttributes);
					result.UserAttributesSpecified = result.UserAttributes != null;
                }
                
            }catch(System.Exception ex)
			{
				result = null;
			}
            return result;
        }

		/// <summary>
		/// Returns "Ceiling" for floors and ceilings, "Roof" for roofs and "Truss" for trusses.
		/// Walls give "Interior wall" when their type's function is Interior and "Exterior wall"
		/// otherwise. Any other element also falls through to "Exterior wall".
		/// </summary>
		static internal string DefineElementDesignation(RevitDB.Element frameHost)
		{
			string msg = "Exterior wall";

            if (frameHost is RevitDB.Wall wall && wall.WallType.Function == RevitDB.WallFunction.Interior)
            {
				msg = "Interior wall";
			}
			if(frameHost is RevitDB.Floor)
			{
				return "Ceiling";
			}
			if (frameHost is RevitDB.Ceiling)
			{
				return "Ceiling";
			}
			if (frameHost is RevitDB.RoofBase)
			{
				return "Roof";
			}
			if (frameHost is RevitDB.Structure.Truss)
			{
				return "Truss";
			}
			return msg;
		}

		/// <summary>
		/// Maps an axis-aligned direction to a side number: +Y 1, -Z 2, -Y 3, +Z 4, -X 5, +X 6.
		/// </summary>
		public static uint DefineReferenceSideByVector(RevitDB.XYZ normal)
        {
			if (normal.AreEqual(RevitDB.XYZ.BasisX))
				return 6;
			else if (normal.AreEqual(RevitDB.XYZ.BasisX.Negate()))
				return 5;
			else if (normal.AreEqual(RevitDB.XYZ.BasisY))
				return 1;
			else if(normal.AreEqual(RevitDB.XYZ.BasisY.Negate()))
				return 3;
			else if (normal.AreEqual(RevitDB.XYZ.BasisZ))
				return 4;
			else if (normal.AreEqual(RevitDB.XYZ.BasisZ.Negate()))
				return 2;
			// Any direction not equal to one of the six axes is reported as side 1, the same as
			// +Y.
			return 1;
        }
    }
}
