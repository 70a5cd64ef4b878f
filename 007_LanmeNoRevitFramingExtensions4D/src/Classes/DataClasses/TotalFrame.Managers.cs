/*
 * Collects the frame's manager and profile objects and answers queries over them: lazily created
 * nogging manager sets, profile models built from the top and bottom plate, cover and pad segment
 * groups, and flat lists of Revit beams, segments, opening headers, sills and king/trimmer studs.
 * Most queries walk the left and right segment groups or the frame openings and gather the family
 * instances that each segment reports for a given document. The query methods catch their own
 * exceptions and return whatever they had gathered so far, which may be an empty list or null,
 * instead of throwing. The default frame info is held in one backing field that is shared by a
 * property and a loader method, so the order in which those two are first used decides which
 * instance is kept.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Peristance.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using System.Diagnostics.CodeAnalysis;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class TotalFrame
{
	public NoggingsManager VerticalNoggingManager { get; set; }

	public NoggingsManager VerticalFreeNoggingManager { get; set; }

	/// <summary>
	/// Built on first read with the flags (false, false) and kept until replaced; assigning null
	/// makes the next read build a new set.
	/// </summary>
	public NoggingManagers NoggingManagers
	{
		get
		{
			if (_noggingManagers == null)
			{
				_noggingManagers = new NoggingManagers(this,false,false);
			}

			return _noggingManagers;
		}
		set => _noggingManagers = value;
	}

	/// <summary>
	/// Built lazily like NoggingManagers but with the flags (true, false); the two sets are
	/// separate instances even though they share this frame as owner.
	/// </summary>
	public NoggingManagers VerticalNoggingManagers
	{
		get
		{
			if (_verticalNoggingManagers == null)
			{
				_verticalNoggingManagers = new NoggingManagers(this, true,false);
			}

			return _verticalNoggingManagers;
		}
		set => _verticalNoggingManagers = value;
	}

	/// <summary>
	/// Built lazily with the flags (false, true), giving a third independent set owned by this
	/// frame.
	/// </summary>
	public NoggingManagers CutOpeningNoggingManagers
	{
		get
		{
			if (_cutOpeningNoggingManagers == null)
			{
				_cutOpeningNoggingManagers = new NoggingManagers(this, false,true);
			}

			return _cutOpeningNoggingManagers;
		}
		set => _cutOpeningNoggingManagers = value;
	}

	/// <summary>
	/// Uses the ShouldSerializeX naming convention recognised by XmlSerializer and
	/// System.ComponentModel. Because it returns false, the VerticalNoggingManager property is
	/// always left out when the frame is serialized or reset through those mechanisms, and the same
	/// holds for each method below with its matching property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeVerticalNoggingManager()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeCutOpeningsManager()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager2()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager3()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager4()
	{
		return false;
	}


	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager5()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager6()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager7()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public bool ShouldSerializeNoggingManager8()
	{
		return false;
	}

	/// <summary>
	/// NoggingManager through NoggingManager8 are plain slots with no logic of their own, and each
	/// one is kept out of serialization by its ShouldSerialize method above.
	/// </summary>
	public NoggingsManager NoggingManager { get; set; }

	public NoggingsManager NoggingManager2 { get; set; }

	public NoggingsManager NoggingManager3 { get; set; }

	public NoggingsManager NoggingManager4 { get; set; }

	public NoggingsManager NoggingManager5 { get; set; }

	public NoggingsManager NoggingManager6 { get; set; }

	public NoggingsManager NoggingManager7 { get; set; }

	public NoggingsManager NoggingManager8 { get; set; }

	public AdditionalElementManager AdditionalElementsManager { get; set; }

	public VerticalHolesManager VerticalHoleManager { get; set; }

	public VerticalHolesManager DetailsOnHorizontalManager { get; set; }

	public VerticalHolesManager DetailsOnStudsJoistsManager { get; set; }

	public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

    public NoggingsManager CutOpeningsManager { get; set; }

    public List<FrameOpening> FrameOpenings { get; set; }

	public List<BottomProfileNode> BottomProfileNodes { get; set; }

	public List<TopProfileNode> TopProfileNodes { get; set; }

	public CommonFrameInfo CommonWallFrameInfo{ get; set; }

	public List<EndFrameSegment> SideSegments { get; set; }

	public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; }

	public MiddleStudBlockManager MiddleStudManager { get; set; }

	public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; }
	public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; }

	public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; }
	public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; }

	public TJoinManager TJoinsManger { get; set; }

	/// <summary>
	/// A read on an empty field stores a bare new DefaultFrameInfo. After that, GetDefaultFrameInfo
	/// keeps this instance and does not load the current configuration.
	/// </summary>
	public DefaultFrameInfo DefaultFrameInfo
	{
		get => _defaultFrameInfo ??= new DefaultFrameInfo();
		set => _defaultFrameInfo = value;
	}

    /// <summary>
    /// The nested initializer without new sets Fv on the MathModel the constructor already created.
    /// CommonWallFrameInfo must be set, and the plate groups and nodes are passed as they are,
    /// possibly null.
    /// </summary>
    public BottomProfileModel GetCurrentBottomPlatesBottomProfileModel()
	{
		return new BottomProfileModel()
		{
			MathModel = { Fv = CommonWallFrameInfo.FrameV },
			LeftSegmentGroup = BottomLeftProfileSegmentGroup,
			RightSegmentGroup = BottomRightProfileSegmentGroup,
			ProfileNodes = BottomProfileNodes
		};
	}

	/// <summary>
	/// Unlike the cover and pad models, this one keeps null groups as null and does not replace
	/// them with empty ones.
	/// </summary>
	public TopProfileModel GetCurrentTopPlatesProfileModel()
	{
		return new TopProfileModel()
		{
			LeftSegmentGroup = TopLeftProfileSegmentGroup,
			RightSegmentGroup = TopRightProfileSegmentGroup,
			ProfileNodes = TopProfileNodes
		};
	}

	/// <summary>
	/// Takes the cover's groups when a cover exists. Any group that is still null, either because
	/// there is no cover or because the cover lacks that side, becomes an empty group, so callers
	/// always get two non-null groups.
	/// </summary>
	public TopProfileModel GetCurrentTopCoverProfileModel()
	{
		TopProfileModel model = new TopProfileModel();
		if(TopCover != null)
		{
			model.LeftSegmentGroup = TopCover.LeftSegmentGroup;
			model.RightSegmentGroup = TopCover.RightSegmentGroup;
		}

		if (model.LeftSegmentGroup == null)
		{
			model.LeftSegmentGroup = new LeftProfileSegmentGroup<TopProfileSegment>();
		}
		
		if (model.RightSegmentGroup == null)
		{
			model.RightSegmentGroup = new RightProfileSegmentGroup<TopProfileSegment>();
		}
		return model;
    }

	/// <summary>
	/// Uses the same fallback as the cover model and also copies FrameV into the math model, so
	/// CommonWallFrameInfo must be non-null even when there is no bottom pad.
	/// </summary>
	public BottomProfileModel GetCurrentBottomPadProfileModel()
	{
		BottomProfileModel model = new BottomProfileModel();
		model.MathModel.Fv = CommonWallFrameInfo.FrameV;
        if (BottomPad != null)
        {
            model.LeftSegmentGroup = BottomPad.LeftSegmentGroup;
            model.RightSegmentGroup = BottomPad.RightSegmentGroup;
        }

        if (model.LeftSegmentGroup == null)
        {
            model.LeftSegmentGroup = new LeftProfileSegmentGroup<BottomProfileSegment>();
        }

        if (model.RightSegmentGroup == null)
        {
            model.RightSegmentGroup = new RightProfileSegmentGroup<BottomProfileSegment>();
        }
        return model;
	}

	/// <summary>
	/// Loads the current configuration only while the field is empty. If that load returns null,
	/// the property getter then stores a bare new instance, so the result is never null.
	/// </summary>
	public DefaultFrameInfo GetDefaultFrameInfo()
	{
		if (_defaultFrameInfo == null)
		{
			_defaultFrameInfo = DefaultConfigurationName.GetCurrentConfig();
		}

		return DefaultFrameInfo;
	}

	/// <summary>
	/// Searches the top plates and the cover together. Any failure is swallowed, leaving both the
	/// beam and the point null.
	/// </summary>
	internal FamilyInstance GetTopProfileMostBiggestZBeam(Document doc,out XYZ topBiggestZPoint, XYZ FrameHostBottomToTopDirection)
	{
		FamilyInstance Beam = null;
		topBiggestZPoint = null;
		try
		{
			List<FamilyInstance> AllBeams = GetAllTopPlateBeams(doc);
			if (AllBeams != null)
			{
				Beam = FindBeamWithBiggestZ(AllBeams,out topBiggestZPoint, FrameHostBottomToTopDirection);
			}
		}
		catch
		{
			//ignored
		}


		return Beam;
	}
	/// <summary>
	/// Ranks each beam end by height along the given direction. An unbound line through the origin
	/// along that direction is used, each end is projected onto it, and the distance from a
	/// reference point 1000 units below the origin is measured. With direction (0,0,1), ends at
	/// z=10 and z=12 give 1010 and 1012, so the z=12 end wins. This ordering holds while the
	/// projected ends stay above that reference point.
	/// </summary>
	FamilyInstance FindBeamWithBiggestZ(List<FamilyInstance> allBeams, out XYZ topBiggestZPoint, XYZ FrameHostBottomToTopDirection)
	{
		FamilyInstance ret = null;
		Double Max = Double.MinValue;
		topBiggestZPoint = null;

		try
		{
			Line NormalLine = LineUtils.NewLineUnbound(XYZ.Zero, FrameHostBottomToTopDirection);
			XYZ RefPoint = XYZ.Zero + FrameHostBottomToTopDirection.Negate() * 1000;
			if (allBeams != null)
			{
				foreach (FamilyInstance beam in allBeams)
				{
					try
					{
						Curve beamCurve = beam.GetLocationCurveCurve();
						if (beamCurve != null)
						{

							XYZ pointOfBeamLineStart = beamCurve.GetEndPoint(0);
							XYZ pointOfBeamLineEnd = beamCurve.GetEndPoint(1);

							// A projection that throws leaves its distance at MinValue, which can
							// never pass the strict comparison below, so that end is skipped.
							Double StartDist = Double.MinValue;
							Double EndDist = Double.MinValue;

							try
							{
								StartDist =
									NormalLine.GetPointProjected(pointOfBeamLineStart).DistanceTo(RefPoint);
							}
							catch
							{
							}
							try
							{
								EndDist =
									NormalLine.GetPointProjected(pointOfBeamLineEnd).DistanceTo(RefPoint);
							}
							catch
							{
							}

							// The comparison is strict, so when two ends tie, the first one found
							// is kept, whether it is a start or an end.
							if (StartDist > Max)
							{
								Max = StartDist;
								topBiggestZPoint = pointOfBeamLineStart;
								ret = beam;
							}

							if (EndDist > Max)
							{
								Max = EndDist;
								topBiggestZPoint = pointOfBeamLineEnd;
								ret = beam;
							}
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

		return ret;
	}

	/// <summary>
	/// Mirrors the search above, but the reference point sits 1000 units up along the direction.
	/// The largest distance therefore belongs to the lowest end: with direction (0,0,1), ends at
	/// z=2 and z=5 give 998 and 995, so z=2 is chosen.
	/// </summary>
	FamilyInstance FindBeamWithLowestZ(List<FamilyInstance> allBeams, out XYZ pont, XYZ frameHostBottomToTopDirection)
	{
		FamilyInstance ret = null;
		Double Max = Double.MinValue;
		pont = null;

		try
		{
			Line NormalLine = LineUtils.NewLineUnbound(XYZ.Zero, frameHostBottomToTopDirection);
			XYZ RefPoint = XYZ.Zero + frameHostBottomToTopDirection * 1000;
			if (allBeams != null)
			{
				foreach (FamilyInstance beam in allBeams)
				{
					try
					{
						Curve beamCurve = beam.GetLocationCurveCurve();
						if (beamCurve != null)
						{

							XYZ pointOfBeamLineStart = beamCurve.GetEndPoint(0);
							XYZ pointOfBeamLineEnd = beamCurve.GetEndPoint(1);

							Double StartDist = Double.MinValue;
							Double EndDist = Double.MinValue;

							try
							{
								StartDist =
									NormalLine.GetPointProjected(pointOfBeamLineStart).DistanceTo(RefPoint);
							}
							catch
							{
							}
							try
							{
								EndDist =
									NormalLine.GetPointProjected(pointOfBeamLineEnd).DistanceTo(RefPoint);
							}
							catch
							{
							}

							if (StartDist > Max)
							{
								Max = StartDist;
								pont = pointOfBeamLineStart;
								ret = beam;
							}

							if (EndDist > Max)
							{
								Max = EndDist;
								pont = pointOfBeamLineEnd;
								ret = beam;
							}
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

		return ret;
	}


	/// <summary>
	/// Beams are listed left group first, then right, then cover when includeCover is true. An
	/// exception partway through returns the beams collected up to that point.
	/// </summary>
	public List<FamilyInstance> GetAllTopPlateBeams(Document doc, Boolean includeCover = true)
	{
		List<FamilyInstance> allTopBeams = new List<FamilyInstance>();


		try
		{
			if (TopLeftProfileSegmentGroup != null)
			{
				TopLeftProfileSegmentGroup.Segments.ForEach(x =>
				{
					allTopBeams.AddRange(x.GetAllBeams(doc));
				});
			}

			if (TopRightProfileSegmentGroup != null)
			{
				TopRightProfileSegmentGroup.Segments.ForEach(x =>
				{
					allTopBeams.AddRange(x.GetAllBeams(doc));
				});
			}

			if (TopCover != null && includeCover)
			{
				allTopBeams.AddRange(GetAllTopCoverBeams(doc));
			}
		}
		catch
		{
			// ignored
		}

		return allTopBeams;
	}
	/// <summary>
	/// The right group is read before the left here, the reverse of the order used for the plates.
	/// A failure in either group drops the rest of the cover's beams.
	/// </summary>
	public List<FamilyInstance> GetAllTopCoverBeams(Document doc)
	{
		List<FamilyInstance> allTopBeams = new List<FamilyInstance>();

		try
		{
			if (TopCover != null)
			{
				try
				{
					if (TopCover.RightSegmentGroup != null)
					{
						TopCover.RightSegmentGroup.Segments.ForEach(x =>
						{
							allTopBeams.AddRange(x.GetAllBeams(doc));
						});
					}
					if (TopCover.LeftSegmentGroup != null)
					{
						TopCover.LeftSegmentGroup.Segments.ForEach(x =>
						{
							allTopBeams.AddRange(x.GetAllBeams(doc));
						});
					}
				}
				catch
				{
					//ignored
				}
			}
		}
		catch
		{
			// ignored
		}

		return allTopBeams;
	}

	/// <summary>
	/// Takes the managers selected by that flag combination and appends Noggings and then Noggings2
	/// from each one that reports having them.
	/// </summary>
	public List<HorizontalFrameSegment> GetAllVerticalNoggingSegments()
	{
		List<HorizontalFrameSegment> Segments = new List<HorizontalFrameSegment>();

		List<NoggingsManager> noggingGroups = GetNoggingManagers(false, false, false, true);

		foreach (NoggingsManager verticalNogging in noggingGroups)
		{
			if (verticalNogging.HasNoggings())
			{
				Segments.AddRange(verticalNogging.Noggings);
			}

			if (verticalNogging.HasNoggings2())
			{
				Segments.AddRange(verticalNogging.Noggings2);
			}
		}

		return Segments;
	}

	/// <summary>
	/// Returns an empty list, never null, when there is no bracing manager or its lookup throws.
	/// </summary>
	public List<FamilyInstance> GetBracingBeams(Document doc)
	{
		try
		{
			if (BracingManager != null)
			{
				return BracingManager.GetAllBeams(doc);
			}
		}
		catch
		{
		}

		return new List<FamilyInstance>();
	}


	public List<FamilyInstance> GetBracingGroupBeams(Document doc)
	{
		try
		{
			if (BracingGroupManager != null)
			{
				return BracingGroupManager.GetAllBeams(doc);
			}
		}
		catch
		{
		}

		return new List<FamilyInstance>();
	}
	/// <summary>
	/// When the uid belongs to the left top group, the answer is the UID of the right group's last
	/// segment, and the reverse applies for the right group. An unknown uid gives null, and so does
	/// an empty opposite group, because Last() throws on an empty list and that exception is caught
	/// here.
	/// </summary>
	internal string SearchNextTopProfileSegment(string uid)
	{
		try
		{
			if (ProfileSegmentUtils.FindLeft(TopLeftProfileSegmentGroup, uid) != null)
			{
				return TopRightProfileSegmentGroup.Segments.Last().UID;
			}

			if (ProfileSegmentUtils.FindRight(TopRightProfileSegmentGroup, uid) != null)
			{
				return TopLeftProfileSegmentGroup.Segments.Last().UID;
			}
		}
		catch
		{
		}

		return null;
	}

	internal string SearchNextBottomProfileSegment(string uid)
	{
		try
		{
			if (ProfileSegmentUtils.FindLeft(BottomLeftProfileSegmentGroup, uid) != null)
			{
				return BottomRightProfileSegmentGroup.Segments.Last().UID;
			}

			if (ProfileSegmentUtils.FindRight(BottomRightProfileSegmentGroup, uid) != null)
			{
				return BottomLeftProfileSegmentGroup.Segments.Last().UID;
			}
		}
		catch
		{
		}

		return null;
	}


	/// <summary>
	/// A joined opening contributes the header of every shared segment in its header pool, while
	/// any other opening contributes its own header as is, without a null check.
	/// </summary>
	internal List<OpeningHeader> GetAllOpeningHeaders()
	{
		List<OpeningHeader> headers = new List<OpeningHeader>();

		try
		{
            if (HasFrameOpenings())
			{
                foreach (FrameOpening openingItem in FrameOpenings)
				{
					if (openingItem.IsJoinedOpening())
					{
						openingItem.JoinedOpening.HeaderPool.SharedSegments.ForEach(x =>
						{
							headers.Add(x.Header);
						});
					}
					else
					{
						headers.Add(openingItem.OpeningHeader);
					}
				}
			}
		}
		catch (Exception)
		{
			//ignored
		}

        return headers;
    }


	/// <summary>
	/// Follows the same joined and single split as GetAllOpeningHeaders, but reads the top support
	/// pool and the top support header.
	/// </summary>
	internal List<OpeningHeader> GetAllOpeningTopSupportHeaders()
    {
        List<OpeningHeader> headers = new List<OpeningHeader>();

        try
        {
            if (HasFrameOpenings())
            {
                foreach (FrameOpening openingItem in FrameOpenings)
                {
                    if (openingItem.IsJoinedOpening())
                    {
                        openingItem.JoinedOpening.TopSupportPool.SharedSegments.ForEach(x =>
                        {
                            headers.Add(x.Header);
                        });
                    }
                    else
                    {
                        headers.Add(openingItem.TopSupportHeader);
                    }
                }
            }
        }
        catch (Exception)
        {
            //ignored
        }

        return headers;
    }

	/// <summary>
	/// Joined openings add the sill of each shared segment in the sill pool, and single openings
	/// add their own sill.
	/// </summary>
	internal List<OpeningSill> GetAllOpeningSils()
    {
		List<OpeningSill> sils = new List<OpeningSill>();

        try
        {
            if (HasFrameOpenings())
            {
                foreach (FrameOpening openingItem in FrameOpenings)
                {
                    if (openingItem.IsJoinedOpening())
                    {
                        openingItem.JoinedOpening.SillPool.SharedSegments.ForEach(x =>
                        {
                            sils.Add(x.Sill);
                        });
                    }
                    else
                    {
                        sils.Add(openingItem.OpeningSill);
                    }
                }
            }
        }
        catch (Exception)
        {
            //ignored
        }

        return sils;
    }

	/// <summary>
	/// Only non-joined openings are read here, and a null sill frame is skipped; joined openings
	/// add nothing.
	/// </summary>
	internal List<OpeningHeaderFrame> GetAllOpeningSillFrames()
	{
        List<OpeningHeaderFrame> sillFrames = new List<OpeningHeaderFrame>();

        try
		{
			if (HasFrameOpenings())
			{
				foreach (FrameOpening openingItem in FrameOpenings)
				{
					if (!openingItem.IsJoinedOpening())
					{
						if (openingItem.SillFrame != null)
						{
							sillFrames.Add(openingItem.SillFrame);
						}
					}
				}
			}
		}
		catch (Exception)
		{
			//ignored
		}

		return sillFrames;
    }

	public IFamilySymbolAndDimensionDataProvider GetIFamilySymbolAndDimensionDataProvider()
	{
		return FamilySymbolAndDimensionProvider;
	}

	/// <summary>
	/// For each opening, its king tuples are added first and its trimmer tuples after them. As a
	/// side effect, every segment returned, king or trimmer, has its TMP_TAG set to the king tag.
	/// </summary>
	public List<Tuple<VerticalFrameSegment,string,string>> GetAllOpeningVerticalSegmentsWithOpeningUid(bool takeJoinedMiddleTrimmer = true)
	{
		List<Tuple<VerticalFrameSegment,string,string>> SideBySideSegments = new List<Tuple<VerticalFrameSegment, string, string>>();

		try
		{
			if (HasFrameOpenings())
			{
				foreach (FrameOpening openingItem in FrameOpenings)
				{
					List<Tuple<VerticalFrameSegment, string, string>> kings = openingItem.GetAllKingSegmentsWithOpeningUid();
					List<Tuple<VerticalFrameSegment, string, string>> AllTrimmers = openingItem.GetAllTrimmerSegmentsWithOpeningUid(takeJoinedMiddleTrimmer);
					kings.ForEach(x =>
					{
						x.Item1.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
					});
					AllTrimmers.ForEach(x =>
					{
						x.Item1.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
					});
					SideBySideSegments.AddRange(kings);
					SideBySideSegments.AddRange(AllTrimmers);
				}
			}
		}
		catch
		{
			// ignored
		}

		return SideBySideSegments;
	}

    /// <summary>
    /// Flattens every opening into the single openings it reports when called with false. With no
    /// openings, the result is an empty list.
    /// </summary>
    public List<FrameOpening> GetSingleFrameOpenings()
    {
        if (!HasFrameOpenings())
        {
            return new List<FrameOpening>();
        }
        return FrameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
    }


	public Boolean HasFrameOpenings()
	{
		return FrameOpenings != null && FrameOpenings.Count > 0;
	}

	/// <summary>
	/// A null element does nothing. Otherwise the main layer is wrapped with the element's
	/// document, and persistence goes to the element's direct frame host.
	/// </summary>
	public void PersistOn(FramingHost element, CompoundStructureLayerInfo mainLayer)
	{
		if (element != null)
		{
			HostObjectLayerForConfig LayerInfo = new HostObjectLayerForConfig(element.Document, mainLayer);

			new FramesToLayersAndPanelsPersistance().PersistOn(this, element.DirectFrameHost, LayerInfo);
		}
	}

	/// <summary>
	/// Precedence is the override, then the main layer's width, then 0. With an override of 0.5 the
	/// result is 0.5 whatever width the layer has.
	/// </summary>
	public Double GetCurrentLayerWidth()
	{
		if (CurrentLayerWidthOverride.HasValue)
		{
			return CurrentLayerWidthOverride.Value;
		}
        if(LayerInfo?.MainLayer?.Layer != null)
        {
            return LayerInfo.MainLayer.Layer.Width;
        }

        return 0;
	}
}
