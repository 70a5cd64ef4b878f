/*
 * Sets up a virtual sample opening from an OpeningPreviewModel and an opening configuration, then
 * computes framing placements for the preview without real wall elements. The constructor first
 * builds the header and sill calculation data. It then builds a TotalFrame with a virtual family
 * provider, and finally the trimmer and king stud managers and a FrameOpening. Each Get method
 * asks a virtual line calculator for one member group and returns an
 * AnalyzedCustomJoinItemWithLine list. All Get methods read the state the constructor leaves in
 * _openingData, _frame, _fOpening and the stud managers, so they only work after construction has
 * finished.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
	public class CustomJoin3D
	{
		private readonly OpeningPreviewModel _openingPreviewModel;
		private readonly OpeningTrimmerCalculationData _openingData;
		private readonly DefaultOpeningFrameInfoBase _openingConfig;
		private readonly Autodesk.Revit.DB.Document _doc;
		
		
		/// <summary>
		/// These three are assigned in InitKingTrimmer rather than in the constructor body. Calling
		/// that public method again replaces the managers and _fOpening together.
		/// </summary>
		private MainTrimmerStudManager _trimmerStudsManager;
		private KingStudManager _kingStudsManager;
		private FrameOpening _fOpening;
		
		/// <summary>
		/// Holds only the frame vectors, the layer width override and a virtual provider, and is
		/// passed to every virtual calculator below.
		/// </summary>
		private readonly TotalFrame _frame;
		public CustomJoin3D(Autodesk.Revit.DB.Document doc, DefaultOpeningFrameInfoBase openingConfig, OpeningPreviewModel openingPreviewModel)
		{
			_doc = doc;
			_openingConfig = openingConfig;
			_openingPreviewModel = openingPreviewModel;
			
			// Must run before _frame is built, because _frame reads
			// _openingData.CurrentLayerWidth. InitOpeningModel itself reads _openingPreviewModel,
			// so the assignment above has to come first.
			_openingData = InitOpeningModel(doc, openingConfig);
			_frame = new TotalFrame()
			{
				CommonWallFrameInfo = new CommonFrameInfo()
				{
					FrameV = new FrameVectors(_openingPreviewModel.Fv),
				},
				CurrentLayerWidthOverride = _openingData.CurrentLayerWidth,
				FamilySymbolAndDimensionProvider = new VirtualFamilySymbolAndDimensionProvider(),
			};
			// Runs last because it needs both _frame and _openingData.
			InitKingTrimmer(doc);
			
		}

		public void InitKingTrimmer(Autodesk.Revit.DB.Document doc)
		{
			// The king manager is sized by the beam count of the left king definition only; the
			// right definition is not consulted for the count.
			_kingStudsManager = new KingStudManager(_openingConfig.CustomKingType.CustomKingTypeLeft.Definition.GetTotalBeamCount());
			
			// Each side gets a single segment with index 0 running along that side's opening line.
			_kingStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 0, FrameSide.Left));
			_kingStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 0, FrameSide.Right));
			
			_trimmerStudsManager = new MainTrimmerStudManager(_openingConfig.CustomTrimmerType.CustomTypeLeft.Definition.GetTotalBeamCount());
			
			_trimmerStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 0, FrameSide.Left));
			_trimmerStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 0, FrameSide.Right));
			
					
			// Runs before the FrameOpening is created, so the manager handed to it has already
			// been updated from the custom trimmer type.
			TrimmerVM.UpdateTrimmerManager(_trimmerStudsManager, _openingConfig.CustomTrimmerType, doc, _openingData.Fv, _openingPreviewModel.CurrentLayerWidth, _openingData.Header.FamilySymbolAndDimensionProvider, false, false);
			
			_fOpening = new FrameOpening()
			{
				TrimmerStudsManager = _trimmerStudsManager,
				KingStudsManager = _kingStudsManager,
				OpeningInfo = new FrameOpeningInfo()
				{
					OffsetInfo = new OpeningOffsets(),
					SkylightOpeningInfo = new SkylightOpeningData(),
					LocationPoint = new XYZ(OpeningPreviewModel.WindowBottomCenter),
					Width = OpeningPreviewModel.WindowWidth,
					Height = OpeningPreviewModel.WindowHeight
				},
				OpeningSettings = _openingConfig,
			};
			// Set before InitOpening so the opening info is complete when the opening is
			// initialised.
			_fOpening.OpeningInfo.SetTopPoint(_frame.CommonWallFrameInfo.FrameV.BottomToTop);
			
			
			// The cripple managers configured below are only accessed after this call.
			_fOpening.InitOpening(_frame, _openingConfig, _doc);

			// Both cripple managers get a fixed spacing of 30, with alignment to studs switched
			// off.
			_fOpening.TopCrippleStudsManager.TopCrippleStudSpacing = 30;
			_fOpening.TopCrippleStudsManager.AllignCripplesWithStuds = false;
			
			_fOpening.BottomCrippleStudsManager.BottomCrippleStudSpacing = 30;
			_fOpening.BottomCrippleStudsManager.TopCrippleStudSpacing = 30;
			_fOpening.BottomCrippleStudsManager.AllignCripplesWithStuds = false;
			
			var sharedSegForTopSupport = new SharedSegmentAndHeaderSimple(_openingData.Header, _doc, _frame);
			var topSupportLine = _openingPreviewModel.TopSupportLine;
			
			if (topSupportLine != null)
			{
				// The top support line starts at the top plate height. It is shifted against
				// BottomToTop by the top support header height: a line at 175 with an offset of 10
				// ends at 165. It then becomes the top segment curve of the helper's header. A
				// null TopSupportLine skips this step.
				var offset = sharedSegForTopSupport.GetTopSupportHeaderHeight(false);
				topSupportLine = topSupportLine.MoveLine(_frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * offset);
				sharedSegForTopSupport.Header.TopSegment.ProfileCurve.SetCurve(topSupportLine);
			}
		}

		public OpeningPreviewModel OpeningPreviewModel
		{
			get { return _openingPreviewModel; }
		}

		public FrameOpening FOpening
		{
			get { return _fOpening; }
			set { _fOpening = value; }
		}

		/// <summary>
		/// Builds sill and header wrappers from the preview lines and the config's custom
		/// connection types, and both share the one virtual provider vp. The header wrapper also
		/// carries a top support header on TopSupportLine. The result is flagged with
		/// LinesCalculationMode.OnlyPreview.
		/// </summary>
		private OpeningTrimmerCalculationData InitOpeningModel(Autodesk.Revit.DB.Document doc, DefaultOpeningFrameInfoBase openingConfig)
		{
			VirtualFamilySymbolAndDimensionProvider vp = new VirtualFamilySymbolAndDimensionProvider();
				
				
			var openingSill = new SharedSegmentAndSill()
			{
				CurrentLayerWidth = _openingPreviewModel.CurrentLayerWidth,
				Doc = doc,
				Fv = _openingPreviewModel.Fv,
				Sill = new OpeningSill(_openingPreviewModel.SillLine){SillType = OpeningSillType.CustomSillType},
				SillSettings = new SharedSegmentAndSill.OpeningSillSettings()
				{
					SillType = OpeningSillType.CustomSillType,
					CustomConnection = openingConfig.CustomSillType,
					IsSkylightLike = openingConfig.SillIsSkylightLike,
					RotateBySlope = openingConfig.SillRotateBySlope,
				},
				FamilySymbolAndDimensionProvider = vp,
			};

			var openingHeader = new SharedSegmentAndHeader()
			{
				CurrentLayerWidth = _openingPreviewModel.CurrentLayerWidth,
				Doc = doc,
				Fv = _openingPreviewModel.Fv,
				Header = new OpeningHeader(_openingPreviewModel.HeaderLine){HeaderType = OpeningHeaderType.CustomHeaderType},
				HeaderSettings = new OpeningHeaderSettings()
				{
					HeaderType = OpeningHeaderType.CustomHeaderType,
					CustomConnection = openingConfig.CustommHeaderType,
					IsSkylightLike = openingConfig.HeaderIsSkylightLike,
					RotateBySlope = openingConfig.HeaderRotateBySlope,
				},
				TopSupportHeader = new OpeningHeader(_openingPreviewModel.TopSupportLine),
				TopSupportHeaderSettings = new OpeningHeaderSettings()
				{
					HeaderType = OpeningHeaderType.CustomHeaderType,
					CustomConnection = openingConfig.CustommTopSupportHeaderType,
				},
				
				FamilySymbolAndDimensionProvider = vp,
			
			};
			
			var newParams =  new OpeningTrimmerCalculationData()
			{
				Header = openingHeader,
				Sill = openingSill,
				Offsets = new OffsetInfo(),
				Fv = _openingPreviewModel.Fv,
				CalculationMode = LinesCalculationMode.OnlyPreview,
				CurrentLayerWidth = _openingPreviewModel.CurrentLayerWidth,
				OpeningPreviewModel = _openingPreviewModel,
			};

			return newParams;
		}

		/// <summary>
		/// Every getter builds a new virtual calculator and a segment with index 1 on each call.
		/// The left trimmer uses the negated LeftToRight direction and the right trimmer uses
		/// LeftToRight itself.
		/// </summary>
		public List<AnalyzedCustomJoinItemWithLine> GetLeftTrimmer()
		{
			var itemOnGridCalc = TrimmerLinesCalculator.GetVirtualCalculator(_doc);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 1, FrameSide.Left);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_openingConfig.CustomTrimmerType.CustomTypeLeft, segment, _openingData.Fv.LeftToRight.Negate(), _openingData.Offsets.LeftOffset, this._openingData);

			return generatedPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetRightTrimmer()
		{
			var itemOnGridCalc = TrimmerLinesCalculator.GetVirtualCalculator(_doc);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 1, FrameSide.Left);
			
			// The as cast yields null when GetCustomConnection(false) returns another type.
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_openingConfig.CustomTrimmerType.GetCustomConnection(false) as CustomTrimmerConnection, segment, _openingData.Fv.LeftToRight, _openingData.Offsets.RightOffset, this._openingData);

			return generatedPoints;
		}

		
		/// <summary>
		/// Kings follow the same direction pattern as the trimmers. Their side offset comes from
		/// GetSideOffsetForKing, which includes the trimmer width.
		/// </summary>
		public List<AnalyzedCustomJoinItemWithLine> GetRightKing()
		{
			var itemOnGridCalc = KingLinesCalculator.GetVirtualCalculator(_doc);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 1, FrameSide.Left);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_openingConfig.CustomKingType.GetCustomConnection(false), segment, _openingData.Fv.LeftToRight, GetSideOffsetForKing(FrameSide.Right), this._openingData);

			return generatedPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetLeftKing()
		{	 
			var itemOnGridCalc = KingLinesCalculator.GetVirtualCalculator(_doc);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 1, FrameSide.Right);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_openingConfig.CustomKingType.CustomKingTypeLeft, segment, _openingData.Fv.LeftToRight.Negate(), GetSideOffsetForKing(FrameSide.Left), this._openingData);
		
			return generatedPoints;
		}
		
		/// <summary>
		/// Places the header from the FrameOpening and the header wrapper built in
		/// InitOpeningModel.
		/// </summary>
		public List<AnalyzedCustomJoinItemWithLine> GetHeader()
		{
			var itemOnGridCalc = HeaderLineCalculator.GetVirtualCalculator(_doc, this._frame, StudType.HeaderStud);
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_fOpening, _openingData.Header, _openingData.Offsets, _openingData.Fv);

			return generatedPoints;
		}
		
		public List<AnalyzedCustomJoinItemWithLine> GetTopSupportHeader()
		{
			var itemOnGridCalc = HeaderLineCalculator.GetVirtualCalculator(_doc, this._frame, StudType.TopSupportHeaderStud);
			
			// A new SharedSegmentAndHeaderSimple wraps the header data on every call, in the same
			// way as in InitKingTrimmer.
			var sharedSegForTopSupport = new SharedSegmentAndHeaderSimple(_openingData.Header, _doc, _frame);
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_fOpening, sharedSegForTopSupport, _openingData.Offsets, _openingData.Fv);

			return generatedPoints;
		}
		
		public List<AnalyzedCustomJoinItemWithLine> GetSill()
		{
			var itemOnGridCalc = SillLineCalculator.GetVirtualCalculator(_fOpening, _doc, this._frame);
			var generatedPoints = itemOnGridCalc.CalculatePlacement(_openingData.Offsets);

			return generatedPoints;
				
		}

		/// <summary>
		/// Top and bottom trimmers reverse the trimmer direction pattern: the left side uses
		/// LeftToRight and the right side uses its negation. Only the left-side offset calls pass
		/// true.
		/// </summary>
		public List<AnalyzedCustomJoinItemWithLine> GetLeftTopTrimmer()
		{
			var itemOnGridCalc = TopTrimmerLineCalculator.GetVirtualCalculator(_doc, _frame, _fOpening);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 1, FrameSide.Left);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(segment, _fOpening.OpeningSettings.CustomTopTrimmerType.Left, _openingData.Fv.LeftToRight, _fOpening.GetSideOffsetForTopTrimmerLeft(this._doc, this._frame, true), this._openingData);

			return generatedPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetRightTopTrimmer()
		{
			var itemOnGridCalc = TopTrimmerLineCalculator.GetVirtualCalculator(_doc, _frame, _fOpening);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 1, FrameSide.Right);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(segment, _fOpening.OpeningSettings.CustomTopTrimmerType.GetCustomConnection(false), _openingData.Fv.LeftToRight.Negate(), _fOpening.GetSideOffsetForTopTrimmerRight(this._doc, this._frame), this._openingData);

			return generatedPoints;
		}
		
		public List<AnalyzedCustomJoinItemWithLine> GetLeftBottomTrimmer()
		{
			var itemOnGridCalc = BottomTrimmerLineCalculator.GetVirtualCalculator(_doc, _frame, _fOpening);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.LeftWindowLine, 1, FrameSide.Left);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(segment,  _fOpening.OpeningSettings.CustomBottomTrimmerType.Left, _openingData.Fv.LeftToRight, _fOpening.GetSideOffsetForBottomTrimmerLeft(this._doc, this._frame, true), this._openingData);

			return generatedPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetRightBottomTrimmer()
		{
			var itemOnGridCalc = BottomTrimmerLineCalculator.GetVirtualCalculator(_doc, _frame, _fOpening);
			VerticalFrameSegment segment = new VerticalFrameSegment(_openingPreviewModel.RightWindowLine, 1, FrameSide.Right);
			
			var generatedPoints = itemOnGridCalc.CalculatePlacement(segment, _fOpening.OpeningSettings.CustomBottomTrimmerType.GetCustomConnection(false), _openingData.Fv.LeftToRight.Negate(), _fOpening.GetSideOffsetForBottomTrimmerRight(this._doc, this._frame), this._openingData);

			return generatedPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetTopCripple()
		{

			// Uses the cripple manager whose spacing and alignment were set in InitKingTrimmer.
			var topCrippleStudsCheck = _fOpening.TopCrippleStudsManager;
			var itemOnGridCalc = TopCrippleLineCalculator.GetVirtualCalculator(this._doc, this._frame, this._fOpening, this._openingData, topCrippleStudsCheck, _fOpening.OpeningSettings.TopCrippleBlock.CustomConnection);
			var dataPoints = itemOnGridCalc.CalculatePlacement();

			return dataPoints;
		}

		public List<AnalyzedCustomJoinItemWithLine> GetBottomCripple()
		{
			var topCrippleStudsCheck = _fOpening.BottomCrippleStudsManager;
			var itemOnGridCalc = BottomCrippleLineCalculator.GetVirtualCalculator(this._doc, this._frame, this._fOpening, this._openingData, topCrippleStudsCheck, _fOpening.OpeningSettings.BottomCrippleBlock.CustomConnection);
			var dataPoints = itemOnGridCalc.CalculatePlacement();

			return dataPoints;
		}
		
		/// <summary>
		/// Returns the trimmer manager's offset width plus the king manager's additional offset for
		/// the given side; for example, 4 plus 1 gives 5. If either call throws, the exception is
		/// swallowed and the result stays 0.
		/// </summary>
		private double GetSideOffsetForKing(FrameSide side)
		{
			double res = 0;
			try
			{
				if (side == FrameSide.Left)
				{
					res = _trimmerStudsManager.GetOffsetWidth(side) + _kingStudsManager.GetAdditionalOffset(FrameSide.Left);
				}
				else
				{
					res = _trimmerStudsManager.GetOffsetWidth(FrameSide.Right) + _kingStudsManager.GetAdditionalOffset(FrameSide.Right);
				}
				
			}
			catch
			{
			}


			return res;
		}
	}
}
