/*
 * Resets Revit parts of a framing host to their original state while dealing with parts that
 * already carry framing. Each public entry point picks a set of parts: sheathing layers that allow
 * splitting, layers not marked to be framed, or every part. It then resets each distinct
 * most-parent part, regenerates the document and applies each layer's hide setting. Before a
 * framed part is reset, the user is asked once to cancel, skip framed parts or delete their
 * frames. The answer is kept in _framedPartResolution and reused for every later part handled by
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
	public class PartResetManager
	{
		/// <summary>
		/// Written only while it is NotSet, by the first framed part met. Once it holds Cancel,
		/// Skip or DeleteFrameAndContinue it never changes, so later framed parts reuse that choice
		/// without asking again.
		/// </summary>
		private ResetPartWithFrameConflictResolution _framedPartResolution;

		public PartResetManager()
		{
		}

		/// <summary>
		/// The reset result is ignored, so all parts are returned even after a cancel. Under Skip,
		/// framed parts are left out of the returned list.
		/// </summary>
		public List<Part> GetAllPartsWithSheathingPartsResetedToOriginal(FramingHost frameHost)
		{
			var resetAllResult = ResetSheathingParts(frameHost);

			var parts = PartUtilities.GetAllParts(frameHost.ParentHost);
			if (IsSkip())
			{
				var framedPartSelectionFilter = new FramedPartSelectionFilter();
				parts = parts.Where((part) => !framedPartSelectionFilter.AllowElement(part)).ToList();
			}

			return parts;
		}

		/// <summary>
		/// The first loop only triggers the prompt, or deletes frames under Delete. It returns
		/// Cancelled as soon as the user cancels.
		/// </summary>
		public Result ResetAllParts(HostObject frameParentHost)
		{
			var allParts = PartUtilities.GetAllParts(frameParentHost);

			foreach (var part in allParts)
			{
				if (SkipOrDeleteFrameWhenPartIsFramed(part))
				{
					if (IsCanceled())
					{
						return Result.Cancelled;
					}
				}
			}

			if (IsSkip())
			{
				var framedPartSelectionFilter = new FramedPartSelectionFilter();
				var unFramedParts = allParts.Where((part) => !framedPartSelectionFilter.AllowElement(part)).ToList();
				var framedParts = allParts.Where((part) => framedPartSelectionFilter.AllowElement(part)).ToList();

				//Remove all framed parts from unframed parts
				var parts = unFramedParts.Select(PartUtilities.GetPartsMostParentPart).DistinctByExt((x) => x.Id).ToList();
				var parentFramedParts = framedParts.Select(PartUtilities.GetPartsMostParentPart).DistinctByExt((x) => x.Id).ToList();
				// A parent is dropped if any framed part shares it. Example: unframed A1 and
				// framed A2 both have parent A, so A is removed and A1 is not reset.
				parts.RemoveAll((x) => parentFramedParts.Any((y) => x.Id == y.Id));
				parts.ForEach((x) =>
				{
					ResetSinglePart(x);
				});
			}
			else
			{
				//Reseting all parts
				PartUtilities.ResetPartsToOriginal(frameParentHost);
			}

			return Result.Succeeded;
		}

		/// <summary>
		/// The reset result is discarded, so parts are returned whether or not the user cancelled.
		/// </summary>
		public List<Part> GetAllResetPartsNotPredefinedToBeFramedToOriginal(FramingHost frameHost)
		{
			var resetResult = ResetPartsNotPredefinedToBeFramed(frameHost);

			return PartUtilities.GetAllParts(frameHost.ParentHost);
		}

		/// <summary>
		/// Only layers whose link info exists and has FramePart false are reset; layers without
		/// link info are skipped. Any exception is swallowed and Succeeded is returned. A cancel
		/// returns before regeneration and hiding.
		/// </summary>
		Result ResetPartsNotPredefinedToBeFramed(FramingHost frameHost)
		{
			try
			{
				if (frameHost != null)
				{
					foreach (var assemblyParts in AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(frameHost))
					{
						
						if (assemblyParts.LayerWithLinkInfo?.LayerWithLinkInfo != null)
						{
							if (assemblyParts.LayerWithLinkInfo.LayerWithLinkInfo.FramePart == false)
							{
								foreach (var part in assemblyParts.Parts.Select((x) => x.GetPartsMostParentPart()).DistinctByExt((x) => x.Id).ToList())
								{
									ResetSinglePart(part);

									if (IsCanceled())
									{
										return Result.Cancelled;
									}
								}
							}
						}
					}

					// Regeneration runs before HideParts, so hiding works on the document after
					// the resets.
					DocumentRefreshUtils.RegenerateDocument(frameHost.Document);
					HideParts(frameHost);
				}
			}
			catch { }
			return Result.Succeeded;
		}

		private Result ResetSheathingParts(FramingHost frameHost)
		{
			try
			{
				if (frameHost != null)
				{
					foreach (var assemblyParts in AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(frameHost))
					{
						// A null AllowToSplitParts skips the layer, the same as false.
						if (assemblyParts.LayerWithLinkInfo?.LayerWithLinkInfo?.AllowToSplitParts is not null)
						{
							if (assemblyParts.LayerWithLinkInfo.LayerWithLinkInfo.AllowToSplitParts.Value)
							{
								foreach (var part in assemblyParts.Parts.Select((x) => x.GetPartsMostParentPart()).DistinctByExt((x) => x.Id).ToList())
								{
									ResetSinglePart(part);

									if (IsCanceled())
									{
										return Result.Cancelled;
									}
								}
							}
						}
					}

					DocumentRefreshUtils.RegenerateDocument(frameHost.Document);
					HideParts(frameHost);
				}
			}
			catch { }
			return Result.Succeeded;
		}

		/// <summary>
		/// Shows or hides each layer's parts according to HidePartsOfThisLayer and leaves layers
		/// with a null setting untouched. An exception stops the loop, so the remaining layers are
		/// not processed.
		/// </summary>
		public static void HideParts(FramingHost frameHost)
		{
			try
			{
				//Hide Parts
				var allPartsWithConfig = AssemblyPartsByConfigUtilities
					.GetLayersWithLayerConfigAndParts(frameHost, false);
				foreach (var layerWithConfigAndParts in allPartsWithConfig)
				{
					if (layerWithConfigAndParts.LayerWithLinkInfo?.LayerWithLinkInfo?.HidePartsOfThisLayer is not null)
					{
						layerWithConfigAndParts.Parts.ForEach((x) =>
						{
							x.HidePart(layerWithConfigAndParts.LayerWithLinkInfo.LayerWithLinkInfo.HidePartsOfThisLayer.Value);
						});
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Returns the part unchanged when it is framed and the choice is Skip or Cancel. Under
		/// Delete, its frames are removed first and the reset goes ahead. The callback clears the
		/// stored split data on the topmost part.
		/// </summary>
		public Part ResetSinglePart(Part part)
		{
			if (SkipOrDeleteFrameWhenPartIsFramed(part))
				return part;

			return PartUtilities.ResetSinglePart(part, (mostTopPart) =>
			{
				new PartSplitInfoProvider().ClearPersistedData(mostTopPart);
			});
		}

		/// <summary>
		/// Returns true only when the part or one of its children has a frame and the choice is
		/// Cancel or Skip.
		/// </summary>
		private bool SkipOrDeleteFrameWhenPartIsFramed(Part part)
		{

			if (FramedPartUtilities.PartOrItsChildsHasFrame(part))
			{
				if (_framedPartResolution == ResetPartWithFrameConflictResolution.NotSet)
				{
					// The progress bar is hidden during the dialog and shown again afterwards only
					// if it was visible before.
					var isProgressShown = ProgressBar.Progress.IsShown;
					if (isProgressShown)
					{
						ProgressBar.Progress.Hide();
					}
					//Ask User About Reset part contains frame - delete. skip or cancel
					MessageBoxExUtils.ShowWithSkipOption(Localization.GetString("messagePartResetPartHasFrames"),
										 ConfigAppDomain.GetComponentDisplayName(),
										 Localization.GetString("buttonCancel"),
										 Localization.GetString("buttonSkipFramedPartReset"),
										 Localization.GetString("buttonDeleteFrameAndContinue"),
										 delegate { _framedPartResolution = ResetPartWithFrameConflictResolution.Skip; },
										 delegate { _framedPartResolution = ResetPartWithFrameConflictResolution.Cancel; },
										 delegate { _framedPartResolution = ResetPartWithFrameConflictResolution.DeleteFrameAndContinue; });

					// Closing the dialog without picking a button is treated as Cancel.
					if (_framedPartResolution == ResetPartWithFrameConflictResolution.NotSet)
					{
						_framedPartResolution = ResetPartWithFrameConflictResolution.Cancel;
					}

					if (isProgressShown)
					{
						ProgressBar.Progress.Show();
					}
				}

				if (IsCanceled())
				{
					return true;
				}

				if (IsSkip())
				{
					return true;
				}

				if (IsDelete())
				{
					// Each framed part is wrapped in a FramingHost, its frames are looked up and
					// then deleted in the part's document.
					FramedPartUtilities.GetFramedPartsFromPartOrItsChilds(part)
						.Select((framedPart) => new FramingHost(framedPart))
						.Select(WallAndFrames.Get)
						.ToList()
						.ForEach((partFrame) => MultiHostFrameDeleter.DeleteFrames(partFrame, part.Document));
				}
			}

			return false;
		}

		public bool IsCanceled()
		{
			return _framedPartResolution == ResetPartWithFrameConflictResolution.Cancel;
		}
		public bool IsSkip()
		{
			return _framedPartResolution == ResetPartWithFrameConflictResolution.Skip;
		}
		public bool IsDelete()
		{
			return _framedPartResolution == ResetPartWithFrameConflictResolution.DeleteFrameAndContinue;
		}
	}
}
