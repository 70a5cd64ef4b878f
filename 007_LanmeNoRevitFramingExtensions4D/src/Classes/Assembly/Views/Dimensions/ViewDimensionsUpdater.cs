/*
 * Tags the section views of an assembly, then creates dimensions on its views, all in one
 * transaction. When the truss-tool setting is on, zero-volume beams and members are dropped first.
 * Smart assemblies outside truss mode tag each section view through TagOnlyCurrentLayerElements.
 * Otherwise a supplied ISmartTags manager tags them, after clearing old tag groups when called
 * from the update command. Dimensioning runs last, over every view in allViews.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.Tags;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ProgressBar;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions
{
    public static class ViewDimensionsUpdater
    {
        private const long PartsCategoryId = -2000269;

        /// <summary>
        /// T also types the dimension manager. When tr is null the global transaction is used, and
        /// when updateSettings is null every view is treated as selected.
        /// </summary>
        public static void CreateViewDimensionsAndTagging<T, Y>(List<Y> allBeams,
            List<Element> assemblyMembers,
            AssemblyInstance assemblyInstance,
            DefaultWorkShopmanager conf,
            ISmartDimensionsAvailableParameterFilters documentParameterProvider, List<T> allViews, Document doc, List<WallAndFrames> hostWithFrames, UIApplication uiApp = null, ISmartTags taggingManager = null, Transaction tr = null, bool calledFromUpdateCommand = false, AssemblyPartialUpdateSettings updateSettings = null) where T : View where Y : Element
        {
            // Any exception is caught below and discarded, so a throw at any step skips every
            // later step, dimensions included, and the method still returns normally.
            try
            {

                if (tr == null)
                {
                    tr = GlobalTransaction.Transaction;
                }

                // The setting is compared as an exact string, so only the value "true" enables the
                // volume filter, and a missing key falls back to "false".
                if (ConfigAppDomain.GetValue("IsTrussTool", "false") == "true")
                {
                    allBeams = allBeams.Where(VolumeUtils.IsNonZeroVolume).ToList();
                    assemblyMembers = assemblyMembers.Where(VolumeUtils.IsNonZeroVolume).ToList();
                }

                AssemblyViewConfig assemblyConfig = conf.AssemblyViewsConfig;

                
                // Only section views are tagged; other view types in allViews are only
                // dimensioned.
                List<T> allSectionViews = allViews.FindAll(x => AssemblyViewTypeUtiltes.IsSectionView(AssemblyViewConfigItem.GetViewType(x)));

                if (GLOBAL_SETTINGS.IsSmartAssemblies && !GLOBAL_PARAMETERS.IsTruss)
                {
                    // The counter advances only while the progress bar is shown, so with three
                    // section views the comment reads 1, 2 and 3 of 3.
                    int ii = 1;
                    foreach (var v in allSectionViews)
                    {
                        if (Progress.IsShown)
                        {
                            Progress.SetComment(
                                string.Format(
                                    Ac.Mui.Localization.GetString("globalMessageCreatingOneOfManyTags"), ii++,
                                    allSectionViews.Count));
                            
                        }

                        new TagOnlyCurrentLayerElements(hostWithFrames, assemblyConfig, v).CreateTagsByViewConfig(v, allBeams,assemblyMembers);
                    }
                }
                else
                {
                    if (taggingManager != null)
                    {
                        // Old tag groups for every selected view are deleted in a separate loop
                        // before any new tag is placed, so no view is cleared after it has been
                        // tagged.
                        if (calledFromUpdateCommand)
                        {
                            foreach (var v in allSectionViews)
                            {

                                View vv = v;

                                // A null updateSettings means every section view is cleared.
                                if (updateSettings?.ShouldTagView(vv) ?? true)
                                {
                                    //Delete the view Elements which are being tagged
                                    ViewTagGroupsPersister vv3 = new ViewTagGroupsPersister(vv, null);
                                    vv3.DeleteAll();
                                }
                            }
                        }

                        foreach (var v in allSectionViews)
                        {
                            View view = v as View;
                            if (view != null)
                            {
                                    // The reverse filter yields the members to leave out in this
                                    // view; what remains, plus the assembly instance, goes to the
                                    // tagging manager.
                                    if (updateSettings?.ShouldTagView(view) ?? true)
                                    {
                                        //Get Elements to Tag
                                        HashSet<ElementId> elementIdsToSkip =
                                            new TagOnlyCurrentLayerElements(hostWithFrames, assemblyConfig, view, true)
                                                .GetFilteredElements(assemblyMembers).Select(x => x.Id).ToHashSet();

                                        //do not tag these member
                                        List<Element> rebarAndFraming = assemblyMembers.Where(x => !elementIdsToSkip.Contains(x.Id)).ToList();

                                        //Need to add AssemblyInstance for section view creation as the host for section box
                                        //Layer filter will only work with Framing Element not AssemblyInstance
                                        if (assemblyInstance != null)
                                        {
                                            rebarAndFraming.Add(assemblyInstance);
                                        }

                                        // Members in the PartsCategoryId category are passed as
                                        // their own list, whether or not the layer filter kept
                                        // them.
                                        List<Element> assemblyFramingBeamsToTag =
                                            assemblyMembers.FindAll(x =>
                                                x.IsElementOfCategory((BuiltInCategory)PartsCategoryId));

                                        // In truss mode the visibility and volume filter runs
                                        // after the assembly instance is appended, so it applies
                                        // to that instance too.
                                        if (GLOBAL_PARAMETERS.IsTruss)
                                        {
                                            rebarAndFraming = TagOnlyCurrentLayerElements
                                                .FilterOutInvisibleAndZeroVolumeElementsInView(view, rebarAndFraming);
                                        }

                                        // One view per call, so each view's tags come from element
                                        // lists filtered for that view alone.
                                        taggingManager.AddSmartTagsFromViewConfig(new List<View>() { view },
                                                assemblyConfig, tr, uiApp, rebarAndFraming,
                                            assemblyFramingBeamsToTag);

                                    }
                            }
                        }
                    }

                }
                // Runs even when taggingManager is null or there is no section view, and covers
                // every view in allViews.
                new FramingAssemblyDimensionManager<T>(new UIDocument(doc), allViews, assemblyMembers, assemblyConfig, documentParameterProvider, updateSettings).CreateDimensions(tr, null);
            }
            catch (Exception e)
            {

            }
        }
    }
}
