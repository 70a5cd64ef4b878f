/*
 * Turns framing studs that the user picked into a Revit selection of related framing beams or
 * framed hosts. Most entry points resolve each stud to its frame host and TotalFrame, then work
 * out the stud's StudType and, for project-wide selection, its FrameLayerType. They then gather
 * matching beams either from those frames or from every framed host in the project, and pass the
 * list to SelectionUtils. Each public method catches every exception and returns quietly.
 * SelectSameFramesByLevel also shows a cancellable progress window and hides it in its finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.ElementUtils;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.ProgressBar;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
	public static class SelectInProject
	{
	    /// <summary>
	    /// Selects beams only from the frames the studs belong to. The stud types are pooled across
	    /// all studs, so a type found in one frame also picks beams of that type in every other
	    /// frame in the list.
	    /// </summary>
	    public static void Select(UIDocument uiDoc, List<FamilyInstance> studs)
	    {
	        try
	        {
				List<TotalFrame> totalFrames = GetFramesFromStuds(uiDoc.Document, studs);
				List<StudType> studTypes = GetStudTypes(uiDoc.Document, studs, totalFrames);
				List<FamilyInstance> frameBeams = new List<FamilyInstance>();

				List<FamilyInstance> beamsToAdd = new List<FamilyInstance>();
				foreach (var frame in totalFrames)
				{
					if (frame != null)
					{
						frameBeams = frame.GetBeams(uiDoc.Document, studTypes);
						beamsToAdd.AddRange(frameBeams);
					}
				}

				SelectionUtils.SelectElementsInDocument(uiDoc, beamsToAdd);
			}
	        catch
	        {
				//ignore
	        }
		}

	    /// <summary>
	    /// Takes only the first frame resolved for the stud. From it, selects every beam whose
	    /// family symbol Id equals the stud's, which is the stud itself plus its same-type siblings
	    /// in that frame.
	    /// </summary>
	    public static void SelectSameElementTypeElements(UIDocument uiDoc, FamilyInstance stud)
	    {
	        try
	        {
				var totalFrames = GetFramesFromStuds(uiDoc.Document, new List<FamilyInstance> {stud}).FirstOrDefault();
				if (totalFrames != null)
				{
					SelectionUtils.SelectElementsInDocument(uiDoc,
						totalFrames.GetAllFrameBeams(uiDoc.Document, true).Where(
							x => x.Symbol.Id == stud.Symbol.Id).ToList());
				}
			}
	        catch
	        {
				//ignore
	        }
	    }

		/// <summary>
		/// Works project-wide. Every frame bound to a layer type that a picked stud belongs to
		/// contributes its beams of the stud types recorded for that layer type. For example, studs
		/// of types A and B found in layer type L give {L: [A, B]}, so each L frame in the project
		/// yields its A and B beams.
		/// </summary>
		public static void Select2(UIDocument uiDoc, List<FamilyInstance> studs, bool byLevels = false)
		{
			try
			{
				List<Level> levels = new List<Level>();
				if (byLevels)
				{
					// Levels are collected before any beams, so the filter at the end compares
					// against the studs' own levels.
					levels = GetLevels(studs);
				}
				List<FrameLayerType> frameLayerTypesProcessed = new List<FrameLayerType>();
				var dictFltStudTypes = GetFramesFromStuds(uiDoc.Document, studs, out frameLayerTypesProcessed);
				List<FamilyInstance> frameBeams = new List<FamilyInstance>();

				var wa = GetAllProjectFramesWa(uiDoc.Document, ValidFrameHostTypes.GetValidFrameHostTypes());

				List<FamilyInstance> beamsToAdd = new List<FamilyInstance>();

				foreach (var w in wa)
				{
					var layerTypes = w.GetLayerTypeToFramesBinding(true);
					if (layerTypes != null)
					{
						foreach(var fltFrame in layerTypes)
						{
							// Layer types that no picked stud maps to are skipped, as are empty
							// frame lists.
							if (dictFltStudTypes.ContainsKey(fltFrame.Key) && fltFrame.Value != null && fltFrame.Value.Count > 0)
							{
								foreach (var frame in fltFrame.Value)
								{
									frameBeams = frame.GetBeams(uiDoc.Document, dictFltStudTypes[fltFrame.Key]);
									if (frameBeams != null && frameBeams.Count > 0)
									{
										beamsToAdd.AddRange(frameBeams);
									}
								}
							}
						}
					}
				}

				if (byLevels)
				{
					// A beam without a level is dropped. If no stud has a level, the level list is
					// empty and nothing is selected.
					beamsToAdd = beamsToAdd.FindAll(x => levels.Any(y => x.GetLevel() != null && y.Id == x.GetLevel().Id)).ToList();
				}

				SelectionUtils.SelectElementsInDocument(uiDoc, beamsToAdd);
			}
			catch
			{
				//ignore
			}
		}

		public static void SelectFrameHostInSameLevelAsStuds(UIDocument uiDoc, FamilyInstance stud)
		{
			try
			{
				Level lvl = stud.GetLevel();
				if (lvl != null)
				{
					// Only hosts on the stud's own level are gathered; other levels are not
					// searched.
					var frameHosts = GetFramedHostsInLevel(uiDoc, lvl);
					SelectionUtils.SelectElementsInDocument(uiDoc, frameHosts, false);
				}
			}
			catch
			{
				//ignore
			}
		}

		/// <summary>
		/// Collects non-type elements in the categories derived from the valid frame host types
		/// that sit on the given level. It then keeps those accepted by
		/// FramedHostObjectSelectionFilter with CheckParts switched on.
		/// </summary>
		private static List<HostObject> GetFramedHostsInLevel(UIDocument uiDoc, Level level)
		{
			List<HostObject> res = new List<HostObject>();
			FramedHostObjectSelectionFilter sminHosts = new FramedHostObjectSelectionFilter(false);
			sminHosts.CheckParts = true;
			var elementMultiCategoryFilter = new ElementMulticategoryFilter(HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(ValidFrameHostTypes.GetValidFrameHostTypes()));
			var stud1 = new ElementLevelFilter(level.Id);
			var collector = new FilteredElementCollector(uiDoc.Document);
			foreach (var l in collector
				.WherePasses(elementMultiCategoryFilter)
				.WhereElementIsNotElementType()
				.WherePasses(stud1))
			{
				if (sminHosts.AllowElement(l))
				{
					res.Add(l as HostObject);
				}
			}
			return res;
		}


		public static void SelectSameFramesByLevel(UIDocument uiDoc, FamilyInstance stud, WallAndFrames frame)
		{
			try
			{
				// With no level, the method does nothing, and the progress window is never shown.
				Level lvl = stud.GetLevel();
				if (lvl != null)
				{
					Progress.Show(Localization.GetString("messageCollectingData"), true);
					Progress.ShowCancelButton();
					// The reference configuration comes from the first frame. An empty Frames list
					// throws here, and the exception is swallowed, so nothing is selected.
					var frameType = frame.Frames[0].GetConfigurationType();
					var frameHosts = GetFramedHostsInLevel(uiDoc, lvl);

					List<Element> res = new List<Element>();
					foreach (var fh in frameHosts)
					{
						var totFrames = fh.GetAllTotalFramesFromElement();
						// Cancellation is checked once per host, after its frames are read.
						// Cancelling returns before anything is selected, and the finally block
						// still hides the window.
						if (Progress.IsShown && Progress.WasTerminatedByUser)
						{
							return;
						}
						var filteredTotFrames = totFrames.Where(y => y.GetConfigurationType() == frameType);
						foreach (var ffr in filteredTotFrames)
						{
							// Adds only the first beam of each matching frame, one element per
							// frame, rather than all of its beams.
							FamilyInstance fi = ffr.GetAllFrameBeams(uiDoc.Document, true).FirstOrDefault();
							if (fi != null)
								res.Add(fi);
						}
					}
					SelectionUtils.SelectElementsInDocument(uiDoc, res, false);
				}
			}
			catch
			{
				//ignore
			}
			finally
			{
				if (Progress.IsShown)
				{
					Progress.Hide(true);
				}
			}
		}

		/// <summary>
		/// A null or empty list does nothing. Otherwise it clears the current selection first, so
		/// every beam of every frame bound to a layer type replaces the selection rather than
		/// adding to it.
		/// </summary>
		public static void Select3(UIDocument uiDoc, List<WallAndFrames> frames)
		{
			try
			{
				if (frames != null && frames.Count > 0)
				{
					List<FamilyInstance> beamsToAdd = new List<FamilyInstance>();
					foreach (var w in frames)
					{
						var layerTypes = w.GetLayerTypeToFramesBinding(true);
						if (layerTypes != null)
						{
							foreach(var flt in layerTypes.Keys)
							{
								foreach (var frame in layerTypes[flt])
								{
									if (frame != null)
									{
										var fi = frame.GetAllFrameBeams(uiDoc.Document, true);
										if (fi != null && fi.Count > 0)
										{ 
											beamsToAdd.AddRange(fi);
										}
									}
								}
							}
						}
					}
					SelectionUtils.ClearSelection(uiDoc);
					SelectionUtils.SelectElementsInDocument(uiDoc, beamsToAdd);
				}
			}
			catch
			{
				//ignore
			}
		}
		
		/// <summary>
		/// Returns distinct levels, compared by Id, and skips null studs and studs without a level.
		/// If an exception occurs, the levels found up to that point are still returned.
		/// </summary>
		private static List<Level> GetLevels(List<FamilyInstance> studs)
		{
			List<Level> levels = new List<Level>();
			try
			{
				foreach (var fi in studs)
				{
					if (fi != null)
					{
						var lvl = fi.GetLevel();
						if (lvl != null && !levels.Any(x => x.Id == lvl.Id))
						{
							levels.Add(lvl);
						}
					}
				}
			}
			catch
			{
				//ignore
			}
			return levels;
		}

		/// <summary>
		/// Builds one WallAndFrames for each host instance in the given categories that yields at
		/// least one total frame. The inner try means a host that throws is skipped without losing
		/// the others.
		/// </summary>
		private static List<WallAndFrames> GetAllProjectFramesWa(Document doc, List<Type> frameHostTypes)
		{
			List<WallAndFrames> res = new List<WallAndFrames>();
			try
			{
				// select frame hosts
				var elementMultiCategoryFilter = new ElementMulticategoryFilter(HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(frameHostTypes));
				var collector = new FilteredElementCollector(doc);
				var elements = collector
					.WherePasses(elementMultiCategoryFilter)
					.WhereElementIsNotElementType().ToList();

				foreach (var elem in elements)
				{
					try
					{
						if (elem is HostObject)
						{
							var frames = (elem as HostObject).GetTotalFramesFromElement();

							if (frames != null && frames.Count > 0)
							{
								WallAndFrames wa = new WallAndFrames(elem as HostObject);
								wa.Frames = frames;
								res.Add(wa);
							}
						}
					}
					catch
					{
						//ignore
					}
				}
			}
			catch
			{
				//ignore
			}
			return res;
		}

		/// <summary>
		/// Maps each frame layer type to the distinct stud types of the picked studs. A stud counts
		/// only if its host and frame both resolve and its UniqueId matches a segment that gives a
		/// valid type. In addition, a one-frame WallAndFrames binding must give exactly one layer
		/// type, and that type must not be Unidentified. A stud that throws is skipped on its own.
		/// </summary>
		private static Dictionary<FrameLayerType, List<StudType> >GetFramesFromStuds(Document doc, List<FamilyInstance> studs, out List<FrameLayerType> flts)
		{
			Dictionary<FrameLayerType, List<StudType>> fltToStudTypes = new Dictionary<FrameLayerType, List<StudType>>();
			flts = new List<FrameLayerType>();

			try
			{
				bool processingWall = false;

				// Preprocess to aggregate of walls
				List<WallAndFrames> all = new List<WallAndFrames>();

				foreach (var stud in studs)
				{
					try
					{
						StudInfo si = StudInfo.GetStudInfoFromElement(stud);
						if (si != null)
						{
							var frameHost = si.GetFrameHost(doc);

							TotalFrame totFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);
							if (frameHost != null && totFrame != null)
							{
								var type = StudType.INVALID;
								totFrame.FindAnySegmentByBeamUid(stud.UniqueId, out type);
								if (type != StudType.INVALID)
								{
									var wa = new WallAndFrames(frameHost);
									wa.Frames.Add(totFrame);

									var layerTypes = wa.GetLayerTypeToFramesBinding(false);
									// The Values count equals the number of keys, so a stud whose
									// frame binds to several layer types, or to none, is left out.
									if (layerTypes != null && layerTypes.Values.Count == 1)
									{
										var flt = layerTypes.Keys.First();
										if (flt != FrameLayerType.Unidentified)
										{
											if (!fltToStudTypes.ContainsKey(flt))
											{
												fltToStudTypes.Add(flt, new List<StudType>() { type });
											}
											else
											{
												if (!fltToStudTypes[flt].Any(x => x == type))
												{
													fltToStudTypes[flt].Add(type);
												}
											}
										}
									}
								}

								if (!all.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
								{
									all.Add(new WallAndFrames(frameHost));
								}

								if (!processingWall)
								{
									all.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).AddFrame(totFrame);
								}
								else
								{
									all.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).Frames = frameHost.GetTotalFramesFromElement();
								}
							}
						}
					}
					catch
					{
						//ignore
					}
				}
			}
			catch
			{
			}
			return fltToStudTypes;
		}

		/// <summary>
		/// For each stud, the first frame containing a segment with the stud's UniqueId supplies
		/// its type. Studs not found in any frame add nothing, and the result holds each valid type
		/// once.
		/// </summary>
		private static List<StudType> GetStudTypes(Document doc, List<FamilyInstance> studs, List<TotalFrame> frames)
		{
			List<StudType> res = new List<StudType>();
			try
			{
				foreach (var stud in studs)
				{
					var type = StudType.INVALID;

					foreach (var frame in frames)
					{
						frame.FindAnySegmentByBeamUid(stud.UniqueId, out type);
						if (type != StudType.INVALID)
						{
							break;
						}
					}

					if (type != StudType.INVALID && !res.Any(x => x == type))
					{
						res.Add(type);
					}
				}
			}
			catch
			{
				//ignore
			}
			return res;
		}

		/// <summary>
		/// Groups the studs' frames by the Id of their direct frame host. It returns the frames of
		/// each host in the order that host was first met, skipping hosts that end up with no
		/// frames.
		/// </summary>
		private static List<TotalFrame> GetFramesFromStuds(Document doc, List<FamilyInstance> studs)
		{
			List<TotalFrame> res = new List<TotalFrame>();
			try
			{
				var frameHostTypes = ValidFrameHostTypes.GetValidFrameHostTypes();

				bool processingWall = false;

				// Preprocess to aggregate of walls
				List<WallAndFrames> all = new List<WallAndFrames>();

				foreach (var stud in studs)
				{
					StudInfo si = StudInfo.GetStudInfoFromElement(stud);
					if (si != null)
					{
						var frameHost = si.GetFrameHost(doc);


						TotalFrame totFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);
						// The host's runtime type must equal one of the valid types exactly. A
						// subclass of a valid type does not match, and its stud is skipped.
						if (frameHost != null && totFrame != null && frameHostTypes.Any(x => frameHost.DirectFrameHost.GetType() == x))
						{
							// Studs in the same direct host share a single WallAndFrames entry, so
							// their frames are collected under one host.
							if (!all.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
							{
								all.Add(new WallAndFrames(frameHost));
							}

							if (!processingWall)
							{
								all.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).AddFrame(totFrame);
							}
							else
							{
								all.First(x => x.FrameHost.ParentHost.Id == frameHost.DirectFrameHost.Id).Frames = frameHost.GetTotalFramesFromElement();
							}
						}
					}
				}
				// Unlike the per-stud loop above, this loop has no try of its own. An exception
				// anywhere in the method returns whatever frames were collected before it.
				foreach (var walls in all)
				{
					if (walls != null && walls.Frames != null && walls.Frames.Count > 0)
					{
						res.AddRange(walls.Frames);
					}
				}
			}
			catch
			{
				//ignore
			}
			return res;
		}
	}
}
