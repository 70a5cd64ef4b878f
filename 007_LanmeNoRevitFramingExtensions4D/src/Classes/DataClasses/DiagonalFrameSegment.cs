/*
 * Describes a diagonal brace in a wall frame: the wall side it is added to, how it was drawn, its
 * picked end points and its bracing settings. Settings come from the frame's bracing manager when
 * none are stored, and SetBraceSettings pushes them back to the manager.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class DiagonalFrameSegment : HorizontalFrameSegment
    {
        private BracingPickedPointInfo _startInfo;
        private BracingPickedPointInfo _endInfo;
        private BraceAddPossiton _bracingPossition;

		/// <summary>
		/// Default is resolved on the first read from BracingToExternalSide, which starts true, and
		/// the result is cached, so changing that flag afterwards no longer moves the brace.
		/// </summary>
		public BraceAddPossiton BracingPossition {
			get 
            {
				if(_bracingPossition == BraceAddPossiton.NONE)
				{
                    if(BracingToExternalSide)
                    {
						_bracingPossition = BraceAddPossiton.ToExternalSide;
					}
                    else
                    {
						_bracingPossition = BraceAddPossiton.ToInternalSide;
					}
				}
				return _bracingPossition;
			}
			set 
            {
				_bracingPossition = value;
			}
		}

        public bool BraceDrawDirectionIsFromTopToBottom { get; set; }
        public BracingPickedPointInfo StartInfo
        {
	        get => _startInfo;
	        set => _startInfo = value;
        }

        public BracingPickedPointInfo EndInfo
        {
	        get => _endInfo;
	        set => _endInfo = value;
        }

        public bool BuildInPlace { get; set; }
        public BracingInfo BracingSettings { get; set; }
        public bool BracingToExternalSide { get; set; } = true;

		public DiagonalFrameSegment() : base()
        {
        }

        /// <summary>
        /// Passing Default as the position leaves the choice to the BracingPossition getter.
        /// </summary>
        public DiagonalFrameSegment(Curve curve, int number, FrameSide side, Classes.Framing.Bracing.Brace.BraceAddPossiton bracingPossition,  bool buildInPlace, BracingInfo braceSettings) 
            : base(curve, number, side)
        {
            _bracingPossition = bracingPossition;
            BuildInPlace = buildInPlace;
            BracingSettings = braceSettings;
        }
        /// <summary>
        /// With no stored settings, takes the frame's current bracing settings and sets their side
        /// to this segment's position; after that the stored object is returned on every call.
        /// </summary>
        public BracingInfo GetBraceSettings(TotalFrame frame)
        {
            if(BracingSettings == null)
            {
				BracingSettings = frame.BracingManager.BracingSettings;
				BracingSettings.AddToSide = BracingPossition;
			}
            return BracingSettings;
		}

        /// <summary>
        /// Corner braces update the manager's corner slot and all others its regular slot;
        /// GetBraceSettings runs first so a segment without settings inherits them before they are
        /// written back.
        /// </summary>
        public void SetBraceSettings(TotalFrame frame)
        {
            BracingInfo bracingSettings = GetBraceSettings(frame);
            if (bracingSettings.IsCornerBrace)
            { 
                frame.BracingManager.CornerBracingSettings = bracingSettings; 
            }
            else
            { 
				frame.BracingManager.BracingSettings = bracingSettings; 
            }
		}
    }
}
