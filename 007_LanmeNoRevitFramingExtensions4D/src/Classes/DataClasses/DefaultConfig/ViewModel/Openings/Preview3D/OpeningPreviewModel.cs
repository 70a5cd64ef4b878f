/*
 * Holds fixed sample dimensions for a window or door and derives its plate points and framing
 * lines from them. Every point lies at y = 0, with heights along z and widths along x.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
	public class OpeningPreviewModel
	{
		/// <summary>
		/// The defaults describe a window: 75 high and 100 wide, sitting 50 above the bottom plate
		/// and 50 below the top plate.
		/// </summary>
		public double WindowHeight = 75;
		public double WindowWidth = 100;
		public double BotPlateToWindowHeight = 50;
		public double TopPlateToWindowHeight = 50;
		public double CurrentLayerWidth = 20;
		public FrameVectorBase Fv = FrameVectorBase.Create(Autodesk.Revit.DB.XYZ.BasisY.Negate(), Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisZ);

		public Autodesk.Revit.DB.XYZ TopPlatePoint;
		public Autodesk.Revit.DB.XYZ BottomPlatePoint;
		public Autodesk.Revit.DB.XYZ WindowCenter;
		public Autodesk.Revit.DB.XYZ WindowBottomCenter;
		public Autodesk.Revit.DB.Line SillLine;
		public Autodesk.Revit.DB.Line HeaderLine;
		public Autodesk.Revit.DB.Line TopSupportLine;
		public Autodesk.Revit.DB.Line LeftWindowLine;
		public Autodesk.Revit.DB.Line RightWindowLine;

		/// <summary>
		/// A door raises the height to 125 and drops the opening onto the bottom plate. Either way
		/// the top plate lands at 175 (50+75+50 or 0+125+50). The points below are computed once
		/// here, so changing the dimension fields afterwards does not move them.
		/// </summary>
		public OpeningPreviewModel(bool isDoor)
		{
			if (isDoor)
			{
				WindowHeight = 125;
				BotPlateToWindowHeight = 0;

			}
			TopPlatePoint = new Autodesk.Revit.DB.XYZ(0, 0,BotPlateToWindowHeight+WindowHeight + TopPlateToWindowHeight);
			BottomPlatePoint = new Autodesk.Revit.DB.XYZ(0, 0,0);
			// Gives (50, 0, 87.5) for a window and (50, 0, 62.5) for a door.
			WindowCenter = new Autodesk.Revit.DB.XYZ(WindowWidth / 2, 0, BotPlateToWindowHeight + WindowHeight / 2);
			WindowBottomCenter = new Autodesk.Revit.DB.XYZ(WindowWidth / 2, 0, BotPlateToWindowHeight);
			SillLine = LineUtils.NewLineBound(new Autodesk.Revit.DB.XYZ(0, 0, BotPlateToWindowHeight), new Autodesk.Revit.DB.XYZ(WindowWidth, 0, BotPlateToWindowHeight) );
			HeaderLine = LineUtils.NewLineBound(new Autodesk.Revit.DB.XYZ(0, 0, BotPlateToWindowHeight+WindowHeight), new Autodesk.Revit.DB.XYZ(WindowWidth, 0, BotPlateToWindowHeight+WindowHeight) );
			TopSupportLine = LineUtils.NewLineBound(new Autodesk.Revit.DB.XYZ(0, 0, BotPlateToWindowHeight+ WindowHeight + TopPlateToWindowHeight), new Autodesk.Revit.DB.XYZ(WindowWidth, 0, BotPlateToWindowHeight+WindowHeight + TopPlateToWindowHeight) );
			// The side lines run from sill height to header height at x = 0 and at x =
			// WindowWidth.
			LeftWindowLine = LineUtils.NewLineBound(new Autodesk.Revit.DB.XYZ(0, 0, BotPlateToWindowHeight), new Autodesk.Revit.DB.XYZ(0, 0, BotPlateToWindowHeight+WindowHeight) );
			RightWindowLine = LineUtils.NewLineBound(new Autodesk.Revit.DB.XYZ(WindowWidth, 0, BotPlateToWindowHeight), new Autodesk.Revit.DB.XYZ(WindowWidth, 0, BotPlateToWindowHeight + WindowHeight) );
		}

		/// <summary>
		/// Calls ProjectionUtils.PointProjectionOnPlane with Fv.BottomToTop. It uses the top plate
		/// point for TopStud and the bottom plate point for every other stud type.
		/// </summary>
		public Autodesk.Revit.DB.XYZ GetConnectionWithVirtual(Autodesk.Revit.DB.XYZ point, StudType connectWith)
		{
			if (connectWith == StudType.TopStud)
			{
				return ProjectionUtils.PointProjectionOnPlane(this.Fv.BottomToTop, TopPlatePoint, point);
			}
			else
			{
				return ProjectionUtils.PointProjectionOnPlane(this.Fv.BottomToTop, BottomPlatePoint, point);
			}
		}
	}
}
