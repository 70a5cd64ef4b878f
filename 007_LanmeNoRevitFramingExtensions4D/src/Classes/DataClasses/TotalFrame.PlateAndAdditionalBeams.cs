/*
 * Gathers the frame's plate and pad segments and the Revit beams built from them, together with
 * ridge, side, T-join, stud and additional vertical elements, into flat lists that callers use for
 * cutting and lookup. Bottom and top plate segments are returned with the left group in stored
 * order followed by a reversed copy of the right group, while pad and cover segments keep both
 * groups in stored order. Uncut segments appear only when their parent segment has one and is
 * marked to place it. Every method swallows exceptions and returns what it had collected, and
 * several take a frame parameter and read from it rather than from this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
	public partial class TotalFrame
	{
		#region methods
		
		/// <summary>
		/// Order of the result is right group beams, left group beams, the pad's beams when
		/// includeBottomPad is true, and finally the plate's uncut beams, which are added whatever
		/// the flag is.
		/// </summary>
		public List<FamilyInstance> GetAllBottomPlateBeams(Document doc,bool includeBottomPad=true)
		{
			List<FamilyInstance> allBeams = new List<FamilyInstance>();
			try
			{
				if (this.BottomRightProfileSegmentGroup != null)
				{
					this.BottomRightProfileSegmentGroup.Segments.ForEach(x => allBeams.AddRange(x.GetAllBeams(doc)));
				}
				if (this.BottomLeftProfileSegmentGroup != null)
				{
					this.BottomLeftProfileSegmentGroup.Segments.ForEach(x => allBeams.AddRange(x.GetAllBeams(doc)));
				}
				if (includeBottomPad)
				{
					allBeams.AddRange(GetAllBottomPadBeams(doc));
				}

				allBeams.AddRange(GetAllBottomPlateUnCutBeams(doc));
			
			}
			catch { }
			return allBeams;
		}

		/// <summary>
		/// Pad beams are followed by the pad's uncut beams. With no bottom pad the list is empty.
		/// </summary>
		public List<FamilyInstance> GetAllBottomPadBeams(Document doc)
		{
			List<FamilyInstance> allBeams = new List<FamilyInstance>();
			try
			{
				if(this.BottomPad != null)
				{
					try
					{
                        if (this.BottomPad.RightSegmentGroup != null)
                        {
                            this.BottomPad.RightSegmentGroup.Segments.ForEach(x => allBeams.AddRange(x.GetAllBeams(doc)));
                        }
                        if (this.BottomPad.LeftSegmentGroup != null)
                        {
                            this.BottomPad.LeftSegmentGroup.Segments.ForEach(x => allBeams.AddRange(x.GetAllBeams(doc)));
                        }

                        allBeams.AddRange(GetAllBottomPadUnCutBeams(doc));
                    }catch { }
                }
            }
            catch { }	
			return allBeams;
		}

		/// <summary>
		/// Top plates come first, then bottom plates with their uncut segments, then the top cover,
		/// then the bottom pad with its uncut segments. Each source list is built when this method
		/// is called, and only the joining is deferred.
		/// </summary>
		public IEnumerable<ProfileSegment> GetAllPlateSegments()
		{
			return GetTopPlateSegments().Concat(this.GetBottomPlateSegments(true)).Concat(GetTopCoverPlateSegments()).Concat(GetBottomPadSegments());
		}

		/// <summary>
		/// The right group is copied before it is reversed, so the stored order of the group is
		/// left unchanged. For example, left [L1, L2] and right [R1, R2] give L1, L2, R2, R1,
		/// followed by the uncut segments when getUncutAlso is true.
		/// </summary>
		public List<ProfileSegment> GetBottomPlateSegments(bool getUncutAlso = true)
		{
			List<ProfileSegment> bottomPlateSegments = new List<ProfileSegment>();
			try
			{
				if (this.BottomLeftProfileSegmentGroup?.Segments != null)
				{
					bottomPlateSegments.AddRange(this.BottomLeftProfileSegmentGroup.Segments);
				}
				if(this.BottomRightProfileSegmentGroup?.Segments != null)
				{
					List<BottomProfileSegment> reversed = new List<BottomProfileSegment>(this.BottomRightProfileSegmentGroup.Segments);
					reversed.Reverse();
                    bottomPlateSegments.AddRange(reversed);
				}
				if (getUncutAlso)
				{
					bottomPlateSegments.AddRange(GetBottomPlateUnCutSegments());
				}
			}
			catch { }
			return bottomPlateSegments;
		}

		/// <summary>
		/// Unlike the plate segments, the right pad group is not reversed. The pad's uncut segments
		/// are added only when a pad exists.
		/// </summary>
		public List<ProfileSegment> GetBottomPadSegments()
		{
			List<ProfileSegment> bottomPadSegments = new List<ProfileSegment>();
			try
			{
				if (this.BottomPad != null)
				{
					if(this.BottomPad.LeftSegmentGroup != null && this.BottomPad.LeftSegmentGroup.Segments != null)
					{
                        bottomPadSegments.AddRange(this.BottomPad.LeftSegmentGroup.Segments);
                    }
					if(this.BottomPad.RightSegmentGroup != null && this.BottomPad.RightSegmentGroup.Segments != null)
					{
						bottomPadSegments.AddRange(this.BottomPad.RightSegmentGroup.Segments);
					}
					var uncut = GetBottomPadUnCutSegments();
					bottomPadSegments.AddRange(uncut);
				}
			}
			catch { }
			return bottomPadSegments;
		}

		/// <summary>
		/// Uses the same left-then-reversed-right order as the bottom plate segments, but this
		/// method has no uncut option.
		/// </summary>
		public List<ProfileSegment> GetTopPlateSegments()
		{
			List<ProfileSegment> topPlateSegments = new List<ProfileSegment>();
			try
			{
				if(TopLeftProfileSegmentGroup != null && TopLeftProfileSegmentGroup.Segments != null)
				{
					topPlateSegments.AddRange(TopLeftProfileSegmentGroup.Segments);
				}
				if(TopRightProfileSegmentGroup != null && TopRightProfileSegmentGroup.Segments != null)
				{
					List<TopProfileSegment> reversed = new(TopRightProfileSegmentGroup.Segments);
					reversed.Reverse();
                    topPlateSegments.AddRange(reversed);
				}
			}
			catch { }
			return topPlateSegments;
		}

		/// <summary>
		/// Left then right, both in stored order, and empty when there is no cover.
		/// </summary>
		public List<ProfileSegment> GetTopCoverPlateSegments()
		{
			List<ProfileSegment> topCoverSegments = new List<ProfileSegment>();
			try
			{
				if(TopCover != null)
				{
                    if (TopCover.LeftSegmentGroup != null && TopCover.LeftSegmentGroup.Segments != null)
                    {
                        topCoverSegments.AddRange(TopCover.LeftSegmentGroup.Segments);
                    }
                    if (TopCover.RightSegmentGroup != null && TopCover.RightSegmentGroup.Segments != null)
                    {
                        topCoverSegments.AddRange(TopCover.RightSegmentGroup.Segments);
                    }
                }
			}
			catch { }
			return topCoverSegments;
		}

        /// <summary>
        /// Null entries are skipped, so one missing uncut segment does not stop the others from
        /// contributing beams.
        /// </summary>
        List<FamilyInstance> GetAllBottomPlateUnCutBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                var uncutSegments = this.GetBottomPlateUnCutSegments();
            
                foreach(var seg in uncutSegments)
                {
                    if (seg == null)  continue;
                    beams.AddRange(seg.GetAllBeams(doc));
                }
            
            }
            catch { }

            return beams;
        }

        List<FamilyInstance> GetAllBottomPadUnCutBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                var uncutSegments = this.GetBottomPadUnCutSegments();
                
                foreach(var seg in uncutSegments)
                {
					if (seg == null) continue;
                    beams.AddRange(seg.GetAllBeams(doc));
                }

            }
            catch { }

            return beams;
        }

        /// <summary>
        /// A segment counts only when its UnCutSegment is set and PlaceUncutSegment is true. Each
        /// group has its own try, so a failure in the left group still lets the right group be
        /// read.
        /// </summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            List<ProfileSegment> unCutSegments = new List<ProfileSegment>();

            if(this.BottomLeftProfileSegmentGroup != null)
            {
                try
                {
                    this.BottomLeftProfileSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
                }
                catch { }
            }

            if (this.BottomRightProfileSegmentGroup != null)
            {
                try
                {
                    this.BottomRightProfileSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
                }
                catch { }
            }
            

            return unCutSegments;
        }

        /// <summary>
        /// Uses the same selection rule as the plate version and applies it to the pad's groups,
        /// with an empty result when there is no pad.
        /// </summary>
        public List<ProfileSegment> GetBottomPadUnCutSegments()
        {
            List<ProfileSegment> unCutSegments = new List<ProfileSegment>();

            try
            {
                if (this.BottomPad != null)
                {
                    if (this.BottomPad.LeftSegmentGroup != null)
                    {
                        try
                        {
                            this.BottomPad.LeftSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
                        }
                        catch { }
                    }

                    if (this.BottomPad.RightSegmentGroup != null)
                    {
                        try
                        {
                            this.BottomPad.RightSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
                        }
                        catch { }
                    }

                }
            }
            catch { }
            
            return unCutSegments;
        }

        /// <summary>
        /// Top ridge beams come first, then bottom ones. Both are read from the frame argument, not
        /// from this instance.
        /// </summary>
        public List<FamilyInstance> GetAllRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            List<FamilyInstance> output = GetTopRidgeBeams(doc, frame, ridgeType);
            output.AddRange(GetBottomRidgeBeams(doc, frame, ridgeType));
            return output;
        }

        /// <summary>
        /// A node contributes only if it has a ridge with a profile curve and that ridge's type
        /// passes the requested filter, which defaults to Any.
        /// </summary>
        public List<FamilyInstance> GetBottomRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            List<FamilyInstance> output = new List<FamilyInstance>();
            try
            {
                if (frame.BottomProfileNodes != null)
                {
                    foreach(var node in frame.BottomProfileNodes)
                    {
                        if (node?.Ridge?.ProfileCurve != null && node.Ridge.RidgeType.AllowRidge(ridgeType))
                        {
                            output.AddRange(node.Ridge.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return output;
        }

        public List<FamilyInstance> GetTopRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            List<FamilyInstance> output = new List<FamilyInstance>();
            try
            {
                if(frame.TopProfileNodes != null)
                {
                    foreach(var node in frame.TopProfileNodes)
                    {
                        if(node?.Ridge?.ProfileCurve != null && node.Ridge.RidgeType.AllowRidge(ridgeType))
                        {
                            output.AddRange(node.Ridge.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return output;
        }

        /// <summary>
        /// Stud beams are always included. Side segment beams are added unless all three conditions
        /// hold: both mitre settings are on and the wood tool is active. T-join beams and
        /// additional vertical beams, including blocks, follow.
        /// </summary>
        public List<FamilyInstance> GetAllVerticalBeamsForCutting(Document doc, TotalFrame frame)
        {
            List<FamilyInstance> beams = new();
            try
            {
                beams.AddRange(frame.GetStudBeams(doc));
                if (!frame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value ||
                    !frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value ||
                    !GLOBAL_STATE.IsWoodTool())
                {
                    beams.AddRange(frame.GetAllSideSegmentsBeams(doc));
                }
                
                if(frame.TJoinsManger != null)
                {
                    beams.AddRange(frame.TJoinsManger.GetAllBeams(doc));
                }
                beams.AddRange(GetAdditionalVerticalBeams(doc, frame,true));
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Combines additional verticals with their blocks, support studs and horizontal additional
        /// beams, all read from this frame.
        /// </summary>
        public List<FamilyInstance> GetAllAditionalElementsVerticalAndHorizontal(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                beams.AddRange(GetAdditionalVerticalBeams(doc,this, true));
                beams.AddRange(GetAdditionalVerticalSupportBeams(doc, this));
                beams.AddRange(GetAdditionalHorizontalBeams(doc, this));
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Elements without a created segment curve are skipped. The block beams are fetched at
        /// call time, and when includeVerticalBlocks is true they are appended lazily after the
        /// vertical beams.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAdditionalVerticalBeams(Document doc, TotalFrame frame, bool includeVerticalBlocks = true)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if(frame.AdditionalElementsManager?.Vertical != null)
                {
                    foreach(var vert in frame.AdditionalElementsManager.Vertical)
                    {
                        if (vert.CreatedSegment?.ProfileCurve != null)
                        {
                            beams.AddRange(vert.CreatedSegment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return includeVerticalBlocks ? beams.Concat(GetAdditionalVerticalBlockBeams(doc, frame)) : beams;
        }

        /// <summary>
        /// When the elements manager is null, the ?? keeps the empty list. When the manager exists
        /// but its blocks manager is null, the exception that follows is caught and the empty list
        /// is returned.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAdditionalVerticalBlockBeams(Document doc, TotalFrame frame)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                beams = frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager.GetAllBeams(doc) ?? beams;
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Groups the vertical elements by GroupUid and picks the member with the smallest
        /// NumberInGroup as representative, choosing the first on ties; for example, numbers 3, 1,
        /// 1 give the first member numbered 1. If that choice fails, the group is still added with
        /// a null representative.
        /// </summary>
        public List<AdditionlStudGroup> GetAditionalStudGroups()
        {
            List<AdditionlStudGroup> studGroups = new ();
            try
            {
                if(AdditionalElementsManager?.Vertical != null)
                {
                    foreach(var group in AdditionalElementsManager.Vertical.GroupBy(x => x.GroupUid))
                    {
                        AdditionalVerticalCreateData? additionalVerticalCreateData = null;
                        try
                        {
                            int minNumber = group.Min(x => x.NumberInGroup);
                            additionalVerticalCreateData = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
                        }
                        catch { }
                        studGroups.Add(new AdditionlStudGroup(additionalVerticalCreateData, group));
                    }
                }
            }
            catch { }
            return studGroups;
        }

        /// <summary>
        /// Uses the same grouping and minimum-number representative as GetAditionalStudGroups, but
        /// applies them to the vertical support studs.
        /// </summary>
        public List<SupportStudGroup> GetAditionalSupportStudGroups()
        {
            List<SupportStudGroup> studGroups = new();
            try
            {
                if (AdditionalElementsManager?.VerticalSupportStuds != null)
                {
                    foreach (var group in AdditionalElementsManager.VerticalSupportStuds.GroupBy(x => x.GroupUid))
                    {
                        AdditionalVerticalAdditionalStudCreateData? additionalVerticalSupportStudCreateData = null;
                        try
                        {
                            int minNumber = group.Min(x => x.NumberInGroup);
                            additionalVerticalSupportStudCreateData = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
                        }
                        catch { }
                        studGroups.Add(new SupportStudGroup(additionalVerticalSupportStudCreateData, group));
                    }
                }
            }
            catch { }
            return studGroups;
        }

        /// <summary>
        /// Only support studs whose created segment has a profile curve contribute beams, and they
        /// are read from the passed frame.
        /// </summary>
        public List<FamilyInstance> GetAdditionalVerticalSupportBeams(Document doc, TotalFrame totalWallFrame)
		{
			List<FamilyInstance> beams = new List<FamilyInstance>();
			try
			{
				if (totalWallFrame.AdditionalElementsManager != null && totalWallFrame.AdditionalElementsManager.VerticalSupportStuds != null)
				{
					foreach (AdditionalVerticalAdditionalStudCreateData additionalVerticalSupportStudCreateData in totalWallFrame.AdditionalElementsManager.VerticalSupportStuds)
					{
						if (additionalVerticalSupportStudCreateData.CreatedSegment?.ProfileCurve != null)
						{
							beams.AddRange(additionalVerticalSupportStudCreateData.CreatedSegment.GetAllBeams(doc));
						}
					}
				}
			}
			catch { }
			return beams;

		}

		/// <summary>
		/// Collects the beams of every side segment in list order, and returns an empty list when
		/// there are no side segments.
		/// </summary>
		public List<FamilyInstance> GetAllSideSegmentsBeams(Document doc)
		{
			List<FamilyInstance> allBeams = new List<FamilyInstance>();
			try
			{
				if(this.SideSegments != null)
				{
					foreach(var segment in this.SideSegments)
					{
						allBeams.AddRange(segment.GetAllBeams(doc));
                    }
				}
			}
			catch { }
			return allBeams;
		}

        #endregion

    }
}
