/*
 * Holds the trimmer setup for a joined opening: left, center and right blocks plus a center copy
 * turned 90 degrees, each a layered list of serialized trimmer items wrapped in a
 * CustomTrimmerType. The properties create a default value on first read, so callers can read them
 * without first checking for null. The public pass-through methods start at one side block, then
 * go through the center to the far block, stopping where a block or the join settings block the
 * member. They report the distance the member travels, how much to lengthen it, the width of the
 * last element met, and whether the join is T or L. Bottom and top follow the same logic; the top
 * version passes the header stud type through and has an early exit for sloped openings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using TrimmerType = LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening.TrimmerType;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening {
	public class JoinedTrimmer {

		/// <summary>
		/// Excluded from XML serialization, so a deserialized instance always starts with false
		/// here.
		/// </summary>
		[XmlIgnore]
		public bool IsPreassembled { get; set; }

		/// <summary>
		/// Backing fields for the four layered blocks: null until first read or set, then filled by
		/// Init with a single-item list.
		/// </summary>
		private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _left;
		private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _center;
		private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _right;
		private JoinedTrimmerLayeredTypes<SerializedTrimmerItem> _centerRotated;

		/// <summary>
		/// Cached wrappers, each built once from its matching layered block. Setting a layered
		/// block later does not rebuild a wrapper that already exists.
		/// </summary>
		private CustomTrimmerType _leftCustom;
		private CustomTrimmerType _centerCustom;
		private CustomTrimmerType _rightCustom;
		private CustomTrimmerType _centerCustomRotated;
		/// <summary>
		/// Cached main trimmer type, taken from the first item of the left custom definition; see
		/// the getter for the fallback order.
		/// </summary>
		private SerizlizedMainTrimmerType _mainTrimmerType;
		


		/// <summary>
		/// On first read, Init gives this block one placeholder item: empty family, type and id,
		/// zero sizes, and position BottomFrameToHeader.
		/// </summary>
		public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Left {
			get {
				if (_left == null) {
					Init(ref _left);
				}
				return _left;
			}
			set => _left = value;
		}


		public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Center {
			get {
				if (_center == null) {
					Init(ref _center);
				}
				return _center;
			}
			set => _center = value;
		}


		public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> Right {
			get {
				if (_right == null) {
					Init(ref _right);
				}
				return _right;
			}
			set => _right = value;
		}

		/// <summary>
		/// Built from Center's first item with Rotate90 set, so the first read also creates Center
		/// if it is null. A center with an empty Types list makes the copy fail inside Init.
		/// </summary>
		public JoinedTrimmerLayeredTypes<SerializedTrimmerItem> CenterRotated {
			get {
				if (_centerRotated == null) {
					Init(ref _centerRotated, true);
				}
				return _centerRotated;
			}
			set => _centerRotated = value;
		}

		/// <summary>
		/// Reading LeftCustom also creates Left on first use; the wrapper keeps the block instance
		/// it was built from.
		/// </summary>
		public CustomTrimmerType LeftCustom {
			get {
				if (_leftCustom == null) {
					_leftCustom = new CustomTrimmerType(Left);
				}
				return _leftCustom;
			}
			set => _leftCustom = value;
		}

		public CustomTrimmerType CenterCustom {
			get {
				if (_centerCustom == null) {
					_centerCustom = new CustomTrimmerType(Center);
				}
				return _centerCustom;
			}
			set => _centerCustom = value;
		}

		public CustomTrimmerType RightCustom {
			get {
				if (_rightCustom == null) {
					_rightCustom = new CustomTrimmerType(Right);
				}
				return _rightCustom;
			}
			set => _rightCustom = value;
		}

		public CustomTrimmerType CenterCustomRotated {
			get {
				if (_centerCustomRotated == null) {
					_centerCustomRotated = new CustomTrimmerType(CenterRotated);
				}
				return _centerCustomRotated;
			}
			set => _centerCustomRotated = value;
		}

		/// <summary>
		/// Tries the join item's type definition first. If any step throws, for example when
		/// FirstOrDefault on an empty Items list returns null, it falls back to the item's own type
		/// definition. If both throw, the field stays null and the next read tries again.
		/// </summary>
		public SerizlizedMainTrimmerType MainTrimmerType {
			get {
				if (_mainTrimmerType == null) {
					try {
						_mainTrimmerType = new SerizlizedMainTrimmerType(LeftCustom.CustomTypeLeft.Definition.Items.FirstOrDefault().JoinItemDefinition.TypeDefinition);
					} catch {
						try {
							_mainTrimmerType = new SerizlizedMainTrimmerType(LeftCustom.CustomTypeLeft.Definition.Items.FirstOrDefault().TypeDefinition);
						} catch { /* ignore */ }
					}
				}
				return _mainTrimmerType;
			}
			set => _mainTrimmerType = value;
		}

		/// <summary>
		/// Defaults to true for new instances and for XML input that leaves this value out.
		/// </summary>
		public bool IncludeOpeningSideOffsets { get; set; } = true;

		/// <summary>
		/// A public parameterless constructor is needed so XmlSerializer can create instances.
		/// </summary>
		public JoinedTrimmer() { }

		/// <summary>
		/// Assigns through ref so the caller's backing field gets the new block. If an exception is
		/// swallowed after the first line, for example because Center.Types is empty, the new block
		/// stays assigned without the one-item list.
		/// </summary>
		private void Init(ref JoinedTrimmerLayeredTypes<SerializedTrimmerItem> layeredTypes, bool initFromCenter = false) {
			try {
				layeredTypes = new JoinedTrimmerLayeredTypes<SerializedTrimmerItem>();
				var serializedTrimmerItem =
					new SerializedTrimmerItem("", "", "", 0, 0, false, TrimmerType.BottomFrameToHeader, 0, 0, false);
				if (initFromCenter) {
					serializedTrimmerItem = new SerializedTrimmerItem(Center.Types[0].TypeFamilyName,
						Center.Types[0].TypeName, Center.Types[0].TypeUID, Center.Types[0].Width,
						Center.Types[0].Depth, Center.Types[0].Rotate180, Center.Types[0].TrimmerPosition,
						Center.Types[0].StudCount, Center.Types[0].RowCount,
						Center.Types[0].IsDepthDefinedByExternalSources);
					serializedTrimmerItem.InternalSecondRowTrimmerPossition =
						Center.Types[0].InternalSecondRowTrimmerPossition;
					serializedTrimmerItem.Rotate90 = true;
				}
				layeredTypes.Types = new List<SerializedTrimmerItem> {
					serializedTrimmerItem
				};
			} catch { }
		}

		/// <summary>
		/// The loop overwrites width instead of adding to it, so the result covers only the last
		/// item that has trimmers: its StudCount times the symbol's B dimension. For example, items
		/// [2 studs with B 0.15, then one without trimmers] give 0.3. If no item has trimmers, the
		/// result is 0.
		/// </summary>
		public static double GetWidth(JoinedTrimmerLayeredTypes<SerializedTrimmerItem> trimmerBlock, Document doc,
			double coreLayerWidth) {
			double width = 0;
			foreach (SerializedTrimmerItem item in trimmerBlock.Types) {
				if (item.HasTrimmers()) {
					var symbolWidth = FramingBeamUtils.GetB(item.GetSymbol(doc, coreLayerWidth));
					width = item.StudCount * symbolWidth;
				}
			}
			return width;
		}


		/// <summary>
		/// Returns true only if every block examined lets the bottom member pass. distanceToStop
		/// adds up the widths passed, lengthen is a signed extension (often plus or minus half of
		/// lastElementsB), and connection starts as T and becomes L only in the cases noted below.
		/// </summary>
		public bool GetPassThroughDistanceBottom(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween,
			Document doc, ToolSettings toolSettings, double coreLayerWidth, out double distanceToStop,
			out double lengthen, out double lastElementsB, out TwoElementsConnectionType connection, bool left = true, bool reverseFromLineLevel = false) {
			connection = TwoElementsConnectionType.T;
			bool passThroughDistance = false;
			distanceToStop = 0d;
			lengthen = 0d;
			// left picks which side block is walked first; isLeft is the side given to the
			// InBetween permission checks. With a reversable join the walk flips, and isLeft
			// follows only when reverseFromLineLevel is set. Example: left=false, reversable,
			// reverseFromLineLevel=false gives a walk from the left with isLeft=false.
			bool isLeft = left;
			if (inBetween.IsFromRightReversable) {
				left = !left;
				if (reverseFromLineLevel) {
					isLeft = left;
				}
			} else {
				// For a join that is not reversable, a walk from the right with
				// reverseFromLineLevel still checks permissions as the left side.
				if (!left) {
					if (reverseFromLineLevel) {
						isLeft = true;
					}
				}
			}

			if (left) {
				var widthL = 0d;
				// The first side block sets the starting distance and the starting lastElementsB.
				passThroughDistance =
					GetPassThroughDistanceBottom(LeftCustom, doc, coreLayerWidth, out widthL, out lastElementsB, left,
						inBetween.IsFromRightReversable, fv);
				distanceToStop += widthL;
				if (passThroughDistance) {
					// The center is examined only if both the common join rules and the center
					// check for this side allow passing; otherwise the else branch at 241 sets an
					// offset or an L join.
					if (inBetween.InBetween.Common.AllowsToPass() && inBetween.InBetween.AllowsToPassCenterOnBottom(CenterCustom, isLeft)) {
						var widthC = 0d;
						// This call overwrites lastElementsB with the center's last element width.
						var passThroughDistanceC = GetPassThroughDistanceBottom(CenterCustom, doc, coreLayerWidth,
							out widthC, out lastElementsB, left, inBetween.IsFromRightReversable, fv);
						passThroughDistance = passThroughDistanceC;
						if (passThroughDistanceC) {
							// The far (right) block is examined when it has trimmers or when all
							// three blocks are empty; otherwise control goes to the center
							// handling at 236.
							if (RightCustom.HasTrimmers() || (!RightCustom.HasTrimmers() && !CenterCustom.HasTrimmers() && !LeftCustom.HasTrimmers())) {
								var lastElementsBR = 0d;
								var widthR = 0d;
								var passThroughDistanceR =
									GetPassThroughDistanceBottom(RightCustom, doc, coreLayerWidth, out widthR,
										out lastElementsBR, left, inBetween.IsFromRightReversable, fv);
								lastElementsB = lastElementsBR;
								// The center gap is the gap width minus the left and right widths,
								// so the center's own width is not added separately. Example: gap
								// 1.0, left 0.3, right 0.2 gives 0.3 + 0.5 = 0.8, and 1.0 once the
								// right width is added.
								distanceToStop += CalculateCenterGap(inBetween, doc, coreLayerWidth, fv);
								passThroughDistance = passThroughDistanceR;
								if (passThroughDistanceR) {
									// If the right block lets the member pass, its full width is
									// added and nothing is lengthened; otherwise the member is
									// lengthened by half the last element.
									if (inBetween.InBetween.AllowsToPassRighBottom(RightCustom, isLeft)) {
										distanceToStop += widthR;
										lengthen = 0d;
									} else
										lengthen = lastElementsB / 2;
									// The join becomes L only when the right side adds no extra
									// offset for the standard header stud type.
									if (DoubleUtilities
										.IsZero(inBetween.InBetween.Right.GetAdditionalOffset(
											GLOBAL_SETTINGS.StandartHeaderStudType))) {
										connection = TwoElementsConnectionType.L;
									}
								} else {
									lengthen = lastElementsB / 2;
								}
								return passThroughDistance;
							}
						}
						// Reached when the center is blocked or the far block was skipped; with
						// trimmers in the center, the member stops at the center's middle.
						if (CenterCustom.HasTrimmers()) {
							CalculateIfCantPassCenter(fv, inBetween, LeftCustom, doc, coreLayerWidth,
								lastElementsB, passThroughDistanceC, widthC, ref distanceToStop, ref lengthen);
						}
					} else {
						// The center is not allowed: a zero offset turns the join into L,
						// shortened by half an element, but only if the left block had width. A
						// nonzero offset is used as the lengthening.
						double additionalOffset =
							inBetween.InBetween.Right.GetAdditionalOffset(GLOBAL_SETTINGS.StandartHeaderStudType);
						if (additionalOffset.IsDoublesEqual(0)) {
							if (widthL > 0) {
								lengthen = -lastElementsB / 2;
								connection = TwoElementsConnectionType.L;
							}
						} else {
							lengthen = additionalOffset;
						}
					}
				} else {
					// The first block itself blocks the member. Lengthening by half an element
					// applies only if that block actually has trimmers.
					if (LeftCustom.HasTrimmers()) {
						lengthen = lastElementsB / 2;
						// Unless headers join the internal king stud, a nonzero offset makes the
						// member span the whole joined trimmer and lengthens it by that offset.
						if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings, GLOBAL_SETTINGS.StandartHeaderStudType)) {
							double additionalOffset =
								inBetween.InBetween.Right.GetAdditionalOffset(GLOBAL_SETTINGS.StandartHeaderStudType);
							if (!additionalOffset.IsZero()) {
								distanceToStop = CalculateWidthOfThisJoinedTrimmer(doc, coreLayerWidth, fv);
								lengthen = additionalOffset;
							}
						}
					}
				}
			} else {
				// Mirror of the left-first walk, with right and left swapped and the permission
				// and offset checks taken from the left side.
				var lastElementsBR = 0d;
				var widthR = 0d;
				passThroughDistance =
					GetPassThroughDistanceBottom(RightCustom, doc, coreLayerWidth, out widthR,
						out lastElementsBR, left, inBetween.IsFromRightReversable, fv);
				distanceToStop += widthR;
				lastElementsB = lastElementsBR;
				if (passThroughDistance) {
					if (inBetween.InBetween.Common.AllowsToPass() && inBetween.InBetween.AllowsToPassCenterOnBottom(CenterCustom, isLeft)) {
						var widthC = 0d;
						var passThroughDistanceC = GetPassThroughDistanceBottom(CenterCustom, doc, coreLayerWidth,
							out widthC, out lastElementsB, left, inBetween.IsFromRightReversable, fv);
						passThroughDistance = passThroughDistanceC;
						if (passThroughDistanceC) {
							if (LeftCustom.HasTrimmers() || (!RightCustom.HasTrimmers() && !CenterCustom.HasTrimmers() && !LeftCustom.HasTrimmers())) {
								var lastElementsBL = 0d;
								var widthL = 0d;
								var passThroughDistanceL =
									GetPassThroughDistanceBottom(LeftCustom, doc, coreLayerWidth, out widthL,
										out lastElementsBL, left, inBetween.IsFromRightReversable, fv);
								lastElementsB = lastElementsBL;
								distanceToStop += CalculateCenterGap(inBetween, doc, coreLayerWidth, fv);
								passThroughDistance = passThroughDistanceL;
								if (passThroughDistanceL) {
									if (inBetween.InBetween.AllowsToPassLeftBottom(LeftCustom, isLeft)) {
										distanceToStop += widthL;
										lengthen = 0d;
									} else
										lengthen = lastElementsB / 2;
									if (DoubleUtilities
										.IsZero(inBetween.InBetween.Right.GetAdditionalOffset(
											GLOBAL_SETTINGS.StandartHeaderStudType))) {
										connection = TwoElementsConnectionType.L;
									}
								} else {
									lengthen = lastElementsB / 2;
								}
								return passThroughDistance;
							}
						}
						if (CenterCustom.HasTrimmers()) {
							CalculateIfCantPassCenter(fv, inBetween, RightCustom, doc, coreLayerWidth,
								lastElementsB, passThroughDistanceC, widthC, ref distanceToStop, ref lengthen);
						}
					} else {
						double additionalOffset =
							inBetween.InBetween.Left.GetAdditionalOffset(GLOBAL_SETTINGS.StandartHeaderStudType);
						if (additionalOffset.IsDoublesEqual(0)) {
							// distanceToStop here equals the right block's width, so this matches
							// the widthL test in the left-first branch.
							if (distanceToStop > 0) {
								lengthen = -lastElementsB / 2;
								connection = TwoElementsConnectionType.L;
							}
						} else {
							lengthen = additionalOffset;
						}
					}
				} else {
					if (RightCustom.HasTrimmers()) {
						// lengthen is still 0 at this point, so adding to it has the same effect
						// as assigning.
						lengthen += lastElementsB / 2;
						if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings, GLOBAL_SETTINGS.StandartHeaderStudType)) {
							double additionalOffset =
								inBetween.InBetween.Left.GetAdditionalOffset(GLOBAL_SETTINGS.StandartHeaderStudType);
							if (!additionalOffset.IsZero()) {
								distanceToStop = CalculateWidthOfThisJoinedTrimmer(doc, coreLayerWidth, fv);
								lengthen = additionalOffset;
							}
						}
					}
				}
			}
			return passThroughDistance;
		}

		/// <summary>
		/// Free space between the side blocks. Example: gap 1.0 minus left 0.3 minus right 0.2
		/// gives 0.5; it is negative if the side blocks are wider than the gap.
		/// </summary>
		public double CalculateCenterGap(InBetweenVerticalOpeningJoin inBetween, Document doc, double coreLayerWidth, FrameVectorBase fv) {
			return inBetween.InBetween.GapWidth - LeftCustom.GetWidth(doc, coreLayerWidth, fv) -
					RightCustom.GetWidth(doc, coreLayerWidth, fv);
		}

		/// <summary>
		/// The total width of the joined trimmer: the three custom block widths added together.
		/// </summary>
		public double CalculateWidthOfThisJoinedTrimmer(Document doc, double coreLayerWidth, FrameVectorBase fv) {
			return LeftCustom.GetWidth(doc, coreLayerWidth, fv) + CenterCustom.GetWidth(doc, coreLayerWidth, fv) +
					RightCustom.GetWidth(doc, coreLayerWidth, fv);
		}

		/// <summary>
		/// Runs a fresh analyzer on the given block and always asks it for FrameSide.Left, whatever
		/// the side arguments are.
		/// </summary>
		private bool GetPassThroughDistanceBottom(CustomTrimmerType trimmerBlock, Document doc,
			double coreLayerWidth, out double distanceToStop, out double lastElementsB, bool left, bool isFromRightReversable, FrameVectorBase fv) {
			var analyzer = new CustomTypeLeftRightSideAnalyzer(trimmerBlock, coreLayerWidth, doc, fv);
			return analyzer.GetPassThroughDistanceBottom(doc, out distanceToStop, out lastElementsB,
				FrameSide.Left);
		}

				  
		/// <summary>
		/// Top counterpart of the bottom walk: it uses headerStudType for permissions, offsets and
		/// the king-stud setting. Without a reversable join, isLeft simply equals left.
		/// </summary>
		public bool GetPassThroughDistanceTop(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween,
			Document doc, ToolSettings toolSettings, double coreLayerWidth, out double distanceToStop,
			out double lengthen, out double lastElementsB, StudType headerStudType, 
			out TwoElementsConnectionType connection, bool left = true, bool reverseFromLineLevel = false) {
			connection = TwoElementsConnectionType.T;
			bool passThroughDistance = false;
			distanceToStop = 0d;
			lengthen = 0d;
			// When both openings are sloped and have separate headers, the headers meet in the
			// middle: the member stops at half the gap, does not pass, and lastElementsB is zero.
			if (inBetween.InBetween.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter) {
                passThroughDistance = false;
                lengthen = 0d;
                lastElementsB = 0d;
                distanceToStop = inBetween.InBetween.GapWidth / 2;
                return passThroughDistance;
			}

			bool isLeft = left;
			if (inBetween.IsFromRightReversable) {
				left = !left;
				if (reverseFromLineLevel) {
					isLeft = left;
				}
			}

					
			if (left) {
				var widthL = 0d;
				passThroughDistance =
					GetPassThroughDistanceTop(fv, LeftCustom, doc, coreLayerWidth, out widthL, out lastElementsB, left,
						inBetween.IsFromRightReversable, headerStudType);
				distanceToStop += widthL;
				if (passThroughDistance) {
					if (inBetween.InBetween.Common.AllowsToPass() && inBetween.InBetween.AllowsToPassCenterOnTop(CenterCustom, isLeft, headerStudType)) {
						var widthC = 0d;
						// As on the bottom, the center's result replaces lastElementsB before the
						// far block is checked.
						var passThroughDistanceC = GetPassThroughDistanceTop(fv, CenterCustom, doc, coreLayerWidth,
							out widthC, out lastElementsB, left, inBetween.IsFromRightReversable, headerStudType);
						passThroughDistance = passThroughDistanceC;
						if (passThroughDistanceC) {
							if (RightCustom.HasTrimmers() || (!RightCustom.HasTrimmers() && !CenterCustom.HasTrimmers() && !LeftCustom.HasTrimmers())) {
								var lastElementsBR = 0d;
								var widthR = 0d;
								var passThroughDistanceR =
									GetPassThroughDistanceTop(fv, RightCustom, doc, coreLayerWidth, out widthR,
										out lastElementsBR, left, inBetween.IsFromRightReversable, headerStudType);
								lastElementsB = lastElementsBR;
								// The center gap is added here the same way as on the bottom, so
								// passing through everything covers the full gap.
								distanceToStop += CalculateCenterGap(inBetween, doc, coreLayerWidth, fv);
								passThroughDistance = passThroughDistanceR;
								if (passThroughDistanceR) {
									if (inBetween.InBetween.AllowsToPassRighTop(RightCustom, isLeft, headerStudType)) {
										distanceToStop += widthR;
										lengthen = 0d;
									} else
										lengthen = lastElementsB / 2;
									if (DoubleUtilities
										.IsZero(inBetween.InBetween.Right
											.GetAdditionalOffset(headerStudType))) {
										connection = TwoElementsConnectionType.L;
									}
								} else {
									lengthen = lastElementsB / 2;
								}
								return passThroughDistance;
							}
						}
							if (CenterCustom.HasTrimmers()) {
								CalculateIfCantPassCenter(fv, inBetween, LeftCustom, doc, coreLayerWidth,
									lastElementsB, passThroughDistanceC, widthC, ref distanceToStop, ref lengthen);
						}
					} else {
						// The center is blocked on top: the right side's offset for this header
						// stud type decides between an L join and lengthening by the offset.
						double additionalOffset =
							inBetween.InBetween.Right.GetAdditionalOffset(headerStudType);
						if (additionalOffset.IsDoublesEqual(0)) {
							if (widthL > 0) {
								lengthen = -lastElementsB / 2;
								connection = TwoElementsConnectionType.L;
							}
						} else {
							lengthen = additionalOffset;
						}
					}
				} else {
					if (LeftCustom.HasTrimmers()) {
						lengthen = lastElementsB / 2;
						// The king-stud setting is checked for the given header stud type, not the
						// standard one used on the bottom.
						if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings, headerStudType)) {
							double additionalOffset =
								inBetween.InBetween.Right.GetAdditionalOffset(headerStudType);
							if (!additionalOffset.IsZero()) {
								distanceToStop = CalculateWidthOfThisJoinedTrimmer(doc, coreLayerWidth, fv);
								lengthen = additionalOffset;
							}
						}
					}
				}
			} else {
				// Right-first mirror of the top walk; permissions and offsets come from the left
				// side.
				var lastElementsBR = 0d;
				var widthR = 0d;
				passThroughDistance =
					GetPassThroughDistanceTop(fv, RightCustom, doc, coreLayerWidth, out widthR,
						out lastElementsBR, left, inBetween.IsFromRightReversable, headerStudType);
				distanceToStop += widthR;
				lastElementsB = lastElementsBR;
				if (passThroughDistance) {
					if (inBetween.InBetween.Common.AllowsToPass() && inBetween.InBetween.AllowsToPassCenterOnTop(CenterCustom, isLeft, headerStudType)) {
						var widthC = 0d;
						var passThroughDistanceC = GetPassThroughDistanceTop(fv, CenterCustom, doc, coreLayerWidth,
							out widthC, out lastElementsB, left, inBetween.IsFromRightReversable, headerStudType);
						passThroughDistance = passThroughDistanceC;
						if (passThroughDistanceC) {
							if (LeftCustom.HasTrimmers() || (!RightCustom.HasTrimmers() && !CenterCustom.HasTrimmers() && !LeftCustom.HasTrimmers())) {
								var lastElementsBL = 0d;
								var widthL = 0d;
								var passThroughDistanceL =
									GetPassThroughDistanceTop(fv, LeftCustom, doc, coreLayerWidth, out widthL,
										out lastElementsBL, left, inBetween.IsFromRightReversable, headerStudType);
								lastElementsB = lastElementsBL;
								distanceToStop += CalculateCenterGap(inBetween, doc, coreLayerWidth, fv);
								passThroughDistance = passThroughDistanceL;
								if (passThroughDistanceL) {
									if (inBetween.InBetween.AllowsToPassLeftTop(LeftCustom, isLeft, headerStudType)) {
										distanceToStop += widthL;
										lengthen = 0d;
									} else
										lengthen = lastElementsB / 2;
									if (DoubleUtilities
										.IsZero(inBetween.InBetween.Right
											.GetAdditionalOffset(headerStudType))) {
										connection = TwoElementsConnectionType.L;
									}
								} else {
									lengthen = lastElementsB / 2;
								}
								return passThroughDistance;
							}
						}
							if (CenterCustom.HasTrimmers()) {
								CalculateIfCantPassCenter(fv, inBetween, RightCustom, doc, coreLayerWidth,
									lastElementsB, passThroughDistanceC, widthC, ref distanceToStop, ref lengthen);
						}
					} else {
						double additionalOffset =
							inBetween.InBetween.Left.GetAdditionalOffset(headerStudType);
						if (additionalOffset.IsDoublesEqual(0)) {
							if (distanceToStop > 0) {
								lengthen = -lastElementsB / 2;
								connection = TwoElementsConnectionType.L;
							}
						} else {
							lengthen = additionalOffset;
						}
					}
				} else {
					if (RightCustom.HasTrimmers()) {
						lengthen += lastElementsB / 2;
						if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolSettings, headerStudType)) {
							double additionalOffset =
								inBetween.InBetween.Left.GetAdditionalOffset(headerStudType);
							if (!additionalOffset.IsZero()) {
								distanceToStop = CalculateWidthOfThisJoinedTrimmer(doc, coreLayerWidth, fv);
								lengthen = additionalOffset;
							}
						}
					}
				}
			}

			return passThroughDistance;
		}

		/// <summary>
		/// Stops the member at the middle of the center block: distance from the side's outer face
		/// is half the center gap minus half the center width. Example: gap 0.5, center 0.1 gives
		/// 0.25 - 0.05 = 0.2. If the center passes, a further lastElementsB is added and the member
		/// is shortened by half of it; otherwise it is lengthened by half.
		/// </summary>
		private void CalculateIfCantPassCenter(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, CustomTrimmerType side,
			Document doc, double coreLayerWidth, double lastElementsB, bool centerPassThrough,
			double centerPassThroughDistance, ref double distanceToStop, ref double lengthen) {
			var distance = GetDistanceFromSideOuterToOuterMiddle(fv, inBetween, doc, coreLayerWidth);
			distanceToStop += distance;
			if (centerPassThrough) {
				distanceToStop += lastElementsB;
				lengthen = -lastElementsB / 2;
			} else {
				lengthen = lastElementsB / 2;
			}
		}

		/// <summary>
		/// Half the free space between the side blocks minus half the center width: the offset from
		/// a side block's outer face to the center block's near face, when the center sits in the
		/// middle.
		/// </summary>
		public double GetDistanceFromSideOuterToOuterMiddle(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, double coreLayerWidth) {
			return GetMiddleOffsetFromSide(fv, inBetween, doc, coreLayerWidth) - CenterCustom.GetWidth(doc, coreLayerWidth, fv) / 2;
		}

		/// <summary>
		/// The middle of the free space, measured from the inner face of either side block.
		/// </summary>
		public double GetMiddleOffsetFromSide(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc, double coreLayerWidth) {
			return CalculateCenterGap(inBetween, doc, coreLayerWidth, fv) / 2;
		}

		/// <summary>
		/// Same as the bottom helper, but passes the stud type used for top members; the side is
		/// always FrameSide.Left.
		/// </summary>
		private bool GetPassThroughDistanceTop(FrameVectorBase fv, CustomTrimmerType trimmerBlock, Document doc,
			double coreLayerWidth, out double distanceToStop, out double lastElementsB, bool left, bool isFromRightReversable, StudType topStudType) {
			var analyzer = new CustomTypeLeftRightSideAnalyzer(trimmerBlock, coreLayerWidth, doc, fv);
			return analyzer.GetPassThroughDistanceTop(doc, out distanceToStop, out lastElementsB,
				topStudType, FrameSide.Left);
		}

		/// <summary>
		/// Each property read creates its block if needed, so the null checks rarely apply. Reading
		/// CenterCustomRotated can also create CenterRotated and Center. One exception skips the
		/// remaining resets.
		/// </summary>
		public void Nulify() {
			try {
				LeftCustom?.NulifyBeamCount();
				CenterCustom?.NulifyBeamCount();
				CenterCustomRotated?.NulifyBeamCount();
				RightCustom?.NulifyBeamCount();
			} catch {
				// ignored
			}
		}

	}

}
