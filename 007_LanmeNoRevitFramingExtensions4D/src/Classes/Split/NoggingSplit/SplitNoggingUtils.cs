/*
 * Splits horizontal nogging segments into pieces at split planes, and keeps the split beams stored
 * on each segment's framing beams in step with those pieces. The manager overload of
 * CalculateSplits first drops splits whose referenced stud is gone and rebuilds the planes of the
 * rest from their studs. It then gives each nogging the splits tagged with its list index and
 * nogging number, and runs the list overload. For each segment, GetNeededSplits groups splits by
 * plate number and SplitSegment cuts the profile line at the plane intersections. Calculate then
 * resizes, updates or deletes each beam's SplittedBeams to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.BimCore.Enums;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
	public static class SplitNoggingUtils
	{
		public static void CalculateSplits(Document doc, FramingHost frameHost, NoggingsManager nm, XYZ frameStartToEndDirection)
		{
            try
            {
                //Нужно почистить сплиты начала и конца нашивок, если их "родительских" сплитов уже нет
                if (nm != null)
                {
                    if (nm.Splits != null && nm.Splits.Splits.Count > 0)
                    {
                        // Iterates backwards so RemoveAt does not shift entries that have not been
                        // visited yet.
                        for (int i=nm.Splits.Splits.Count-1;i>=0;i--)
                        {
                            var spl = nm.Splits.Splits[i];
                            if (spl.Settings != null && spl.Settings.ContainsKey(SettingsConstants.SplitingStudUID))
                            {
                                var el = CollectorUtils.GetElement(doc, spl.Settings[SettingsConstants.SplitingStudUID].ToString());
                                if (el == null)
                                {
                                    nm.Splits.Splits.RemoveAt(i);
                                    continue;
                                }

                                // The plane is rebuilt from the frame direction and the start
                                // point of the stud's current location curve, so the split follows
                                // the stud's present position.
                                spl.SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(frameStartToEndDirection, CurveUtils.GetEndPoint(el.GetLocationCurveCurve(), 0)));
                            }

                        }
                    }

                    if (nm.Noggings!=null && nm.Noggings.Count>0)
                    {
                        // An index value of 1 selects splits for Noggings and 2 for Noggings2.
                        // Each nogging gets a fresh SegmentSplits holding only the splits whose
                        // NoggingNumber equals its Number, so a nogging with no match ends up with
                        // an empty list.
                        var applicableSplits = nm.Splits.Splits.FindAll(x=>x!=null && x.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager)==1);
                        nm.Noggings.ForEach(x => x.Splits = new SegmentSplits());
                        nm.Noggings.ForEach(y => y.Splits.Splits = applicableSplits.FindAll(x=>y.Number == x.GetSettingInt(SettingsConstants.NoggingNumber)));

                    }
                    if (nm.Noggings2 != null && nm.Noggings2.Count > 0)
                    {
                        var applicableSplits = nm.Splits.Splits.FindAll(x => x != null && x.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager) == 2);
                        nm.Noggings2.ForEach(x => x.Splits = new SegmentSplits());
                        nm.Noggings2.ForEach(y => y.Splits.Splits = applicableSplits.FindAll(x => y.Number == x.GetSettingInt(SettingsConstants.NoggingNumber)));

                    }



                    // Called even when a list is null or empty, because the list overload ignores
                    // null.
                    CalculateSplits(doc, nm.Noggings);
                    CalculateSplits(doc, nm.Noggings2);


                }
            }
			catch { }
		}

		/// <summary>
		/// The catch sits outside the loop, so an exception in one segment stops the remaining
		/// segments from being processed.
		/// </summary>
		public static void CalculateSplits(Document doc, List<HorizontalFrameSegment> segments)
		{
           
			try 
			{ 
				if (segments!=null)
				{
					foreach (HorizontalFrameSegment seg in segments)
					{
						Calculate(doc, seg);
					}
				}
			}
			catch { }
		}

		private static void Calculate(Document doc, HorizontalFrameSegment seg)
		{
			if (seg!=null)
			{
				bool hasSplitBeams = false;
				if (seg.ProfileCurve?.FramingBeamsMngr?.FramingBeams!=null)
				{
					hasSplitBeams = seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.SplittedBeams!=null && x.SplittedBeams.Count>0);
				}

				// Runs when the segment has splits or any beam already has split pieces. With
				// Splits null, GetNeededSplits returns nothing, so every beam falls to
				// DeleteSplits and stale pieces are cleared.
				if (seg.Splits!=null || hasSplitBeams)
				{
					var needSplitsData = GetNeededSplits(doc, seg);
					// Beam index i is matched against the plate number in Item1 of each
					// needed-split pair.
					for (int i=0;i<seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Count;i++)
					{
						if (needSplitsData.Any(x => x.Item1 == i))
						{
							var key = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
							var val = needSplitsData.Find(x => x.Item1 == i);
							var reqValue = val.Item2.Count;
							if (key.SplittedBeams==null)
							{
								key.SplittedBeams = new List<FramingBeam>();
							}

							// Existing pieces are reused by position. Example: 4 pieces with 2
							// needed removes pieces 2 and 3 from the document and the list; 1
							// piece with 3 needed appends two empty FramingBeams. Every kept piece
							// is then updated from the computed piece at the same index.
							if (key.SplittedBeams.Count > reqValue)
							{
								for (int j=reqValue;j<key.SplittedBeams.Count;j++)
								{
									key.SplittedBeams[j].RemoveAll(doc);
								}

								key.SplittedBeams.RemoveRange(reqValue, key.SplittedBeams.Count-reqValue);
                            }
							else if (key.SplittedBeams.Count < reqValue)
							{
								for (int j=key.SplittedBeams.Count;j<reqValue;j++)
								{
									key.SplittedBeams.Add(new FramingBeam());
								}
                            }

							for (int d=0;d<reqValue;d++)
							{
								key.SplittedBeams[d].UpdateFrom(val.Item2[d]);
							}
                        }
						else
						{
							// A beam whose plate number has no entry in the needed splits loses
							// all of its pieces.
							DeleteSplits(doc, seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i]);
                        }
                    
                    }

				}
			}
		}

			
		/// <summary>
		/// Each piece is removed through RemoveBeam, and then the list is set to null so the beam
		/// no longer counts as split.
		/// </summary>
		public static void DeleteSplits(Document doc, FramingBeam framingBeam)
		{
            try 
			{ 
				if (framingBeam!=null && framingBeam.SplittedBeams!=null)
				{
					framingBeam.SplittedBeams.ForEach(x => x.RemoveBeam(doc));
					framingBeam.SplittedBeams = null;
                }
			}
			catch { }
        
        }

		/// <summary>
		/// Returns pairs of plate index and computed pieces. The result is empty when there are no
		/// splits or when the grouping throws, for example when a split lacks the PlateNumber
		/// setting and the cast fails.
		/// </summary>
		public static List<Tuple<int, List<FramingBeam>>> GetNeededSplits(Document doc, HorizontalFrameSegment segment)
		{
			List<Tuple<int, List<FramingBeam>>> result = new List<Tuple<int, List<FramingBeam>>>();
			try 
			{
				if (segment?.Splits?.Splits!=null && segment.Splits.Splits.Count>0)
				{
					var validSplitsData = segment.Splits.Splits.FindAll(x => x!=null);
					if (validSplitsData.Any())
					{

						var splitsDataData = validSplitsData.GroupBy(x => (int)x.Settings[SettingsConstants.PlateNumber]).Select(x => new cu<int, List<SegmentSplitInfo>>(x.Key, x.ToList())).ToList();

						// Plate number -99 marks splits that apply to every plate. They are
						// appended to each remaining plate group; if there are none, one group per
						// beam index is created holding a copy of them. Example: three beams and
						// only -99 splits gives groups 0, 1 and 2. When other groups exist, plates
						// without their own group get none of the -99 splits.
						var allSplitsSetting = splitsDataData.Find(x => x.PlateNumer == -99);
						if (allSplitsSetting!=null)
						{
							splitsDataData.RemoveAll(x => x.PlateNumer == -99);
							//Все cu с PlateNumber == -99 применим ко всем OtherSplitLocs: WindowOtherPlateNumberSplits :NoggingOtherPlateNumberSplits
							foreach (var x in splitsDataData)
							{
								x.Splits.AddRange(allSplitsSetting.Splits);
							}

							if (splitsDataData.Count == 0)
							{
								for (int i=0;i<segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count;i++)
								{
									splitsDataData.Add(new cu<int, List<SegmentSplitInfo>>(i, allSplitsSetting.Splits.ToList()));
                                }
                            }

						}

						try 
						{
							foreach (var split in splitsDataData)
							{
								try
								{
									// A plate number outside the beam list throws, and the inner
									// catch skips only that plate.
									FramingBeam segmentPlate = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[split.PlateNumer];
									var res = SplitSegment(doc, segment, split.Splits, segmentPlate);
									result.Add(new Tuple<int, List<FramingBeam>>(split.PlateNumer, res));
								}
								catch { }
                            }
                        }
                        catch { }
                    }
                   
				}

            }
			catch { }

			return result;
        
        }

		/// <summary>
		/// Builds one FramingBeam per piece of the segment's profile line. A plane with no
		/// intersection point is ignored.
		/// </summary>
		private static List<FramingBeam> SplitSegment(Document doc, HorizontalFrameSegment segment, List<SegmentSplitInfo> splitData, FramingBeam segmentPlate)
		{
			List<FramingBeam> result = new List<FramingBeam>();
			if (segment!=null && splitData!=null)
			{
				Line line = segment.ProfileCurve.GetLine();
				List<Tuple<XYZ, SegmentSplitInfo>> splitPoint_data = new List<Tuple<XYZ, SegmentSplitInfo>>();

				foreach (var x in splitData)
				{
					if (x.SplitPlane!=null)
					{
						XYZ point = x.SplitPlane.LinePlaneIntersectionRealNotProjection(line);
						if (point!=null)
						{
							splitPoint_data.Add(new Tuple<XYZ, SegmentSplitInfo>(point, x));
						}
					}
				}

				// With no intersection points the result stays empty, so Calculate removes every
				// existing piece of that plate.
				if (splitPoint_data.Count>0)
				{


					TupleXYZComparer comparer = new TupleXYZComparer(line.Direction, doc);
                    // Points equal under XYZEqualityComparer are collapsed to one entry, and the
                    // rest are ordered along the line direction so pieces are produced from start
                    // to end.
                    splitPoint_data = splitPoint_data.DistinctByExt(x => x.Item1, new XYZEqualityComparer()).ToList();
                    splitPoint_data.Sort(comparer);
                    //Далее создаём лучи разбитых нашивок и откладываем содержимое
                    XYZ lastPoint = CurveUtils.GetEndPoint(line, 0);

                    bool first = true;
                    StudsSplitsPlateInfo midStudSpy = null;
					for (int i=0;i<splitPoint_data.Count;i++)
					{
						var pointDatum = splitPoint_data[i];


                        Line lin = null;
                        // A zero SplitOffset ends the piece exactly at the point. Otherwise a gap
                        // of width SplitOffset is centred on the point. Example: offset 0.1 at
                        // distance 5 from the start gives a piece ending at 4.95, with the next
                        // piece starting at 5.05.
                        if (pointDatum.Item2.SplitOffset == 0)
                        {
                            lin = LineUtils.NewLineBound(lastPoint, pointDatum.Item1);
                            lastPoint = pointDatum.Item1;

                        }
                        else
                        {
                            double radius = pointDatum.Item2.SplitOffset / 2;
                            //Первый сегмент:
                            XYZ lastPointNew = pointDatum.Item1 + line.Direction.Negate() * radius;
                            lin = LineUtils.NewLineBound(lastPoint, lastPointNew);

                            lastPoint = pointDatum.Item1 + line.Direction * radius;

                        }

						// A piece that follows a nogging split is tagged as split at its start,
						// and a piece ending at one is tagged at its end, so both sides of every
						// nogging split carry the information.
						if (i > 0 && splitPoint_data[i - 1].Item2.SplitReason == SplitReasons.NoggingSplit)
						{
                            midStudSpy= new StudsSplitsPlateInfo() {  SplitReason = SplitReasons.NoggingSplit, SplitsAtStart=true };

                        }
						else { midStudSpy = null; }

                        FramingBeam fb = new FramingBeam();
                        fb.LocationCurve = new SerializableCurve(lin);
						if (pointDatum.Item2.SplitReason == SplitReasons.NoggingSplit)
						{
							fb.SetEndSplitInfo(new StudsSplitsPlateInfo() { SplitReason=SplitReasons.NoggingSplit, SplitsAtStart=false});
                        }
							
						if (midStudSpy!=null && !first)
						{
							fb.SetStartSplitInfo(midStudSpy);
                        }

                        result.Add(fb);

						first = false;

					}
                    // The final piece runs from the last point to the line end, so n split points
                    // give n+1 pieces; for example, 2 points give 3 pieces.
                    Line lastLine = LineUtils.NewLineBound(lastPoint, CurveUtils.GetEndPoint(line, 1));
					var seg = new FramingBeam();
					seg.LocationCurve = new SerializableCurve(lastLine);

					// The final piece is tagged at its start only when the last split point is a
					// nogging split.
					if (splitPoint_data.Last().Item2.SplitReason == SplitReasons.NoggingSplit)
					{
						seg.SetStartSplitInfo(new StudsSplitsPlateInfo() { SplitReason=SplitReasons.NoggingSplit, SplitsAtStart=true});
                    }

                    result.Add(seg);
                }
            }
            
			return result;
        
        }
	}
}
