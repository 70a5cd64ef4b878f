using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class FrameHostSameProfileFinder
    {
        /// <summary>
        /// Prompts for a host and selects all hosts with the same profile.
        /// </summary>
        public static Autodesk.Revit.UI.Result FindWithSameProfile(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            // first prompts the user to select a framed host for the test.
            var selectedHost = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);

            if (selectedHost != null)
            {

                // finds all hosts with the same profile as the selected one
                var identicalHostsFound = GetSimmilarHosts(uiDoc, new FramingHost(selectedHost),
                    options: FrameHostComaringOptions.GetFindIdenticalOptions());

                SelectionUtils.SelectElements(uiDoc, identicalHostsFound);
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public static List<Autodesk.Revit.DB.Element> SViewsFindWithSameProfile(Autodesk.Revit.UI.UIDocument uiDoc,
            ElementId elIdForSimilars, List<Autodesk.Revit.DB.Element> mySameCategoryElements,
            Dictionary<ElementId, List<double>> hostsGeometry)
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Invalid;
            List<Autodesk.Revit.DB.Element> result = new List<Autodesk.Revit.DB.Element>();
            ICollection<ElementId> elIds = new List<ElementId>();
            if (elIdForSimilars != null)
                elIds.Add(elIdForSimilars);
            if (hostsGeometry.ContainsKey(elIdForSimilars))
            {
                var elementIdForSimilarsLines = hostsGeometry[elIdForSimilars];
                foreach (var keyValuePair in hostsGeometry)
                {
                    if (elIdForSimilars != keyValuePair.Key)
                    {
                        if (CheckIfElementsAreEqual(elementIdForSimilarsLines, keyValuePair.Value))
                        {
                            result.Add(uiDoc.Document.GetElement(keyValuePair.Key));
                        }
                    }
                    else
                    {
                        result.Add(uiDoc.Document.GetElement(keyValuePair.Key));
                    }
                }
            }

            return result;
        }

        static bool CheckIfElementsAreEqual(List<double> eLines, List<double> e2ndLines)
        {
            if (eLines.Count != e2ndLines.Count)
                return false;

            for (int i = 0; i < e2ndLines.Count; i++)
            {
                if (!DoubleUtilities.IsDoublesEqual(eLines[i], e2ndLines[i]))

                    return false;
            }

            return true;
        }
        /// <summary>
        /// Returns a list of elements that have the same profile as the given host.
        /// </summary>
        /// <param name="uiDoc">The active UIDocument</param>
        /// <param name="host">The host you want to find all hosts with the same profile</param>
        /// <param name="options">What properties to consider in the comparison</param>
        public static List<Autodesk.Revit.DB.Element> GetSimmilarHosts(UIDocument uiDoc, FramingHost host, FrameHostComaringOptions options, List<Autodesk.Revit.DB.Element> mySameCategoryElements = null)
        {

            return GetIdenticalHosts(uiDoc, host, options, mySameCategoryElements).Select(x => x.Host.GetParentHostOrMainElement()).Cast<Autodesk.Revit.DB.Element>().ToList();
        }


        /// <summary>
        /// Returns a list of elements that have the same profile as the given host.
        /// </summary>
        /// <param name="uiDoc">The active UIDocument</param>
        /// <param name="host">The host you want to find all hosts with the same profile</param>
        /// <param name="options">What properties to consider in the comparison</param>
        public static List<ProfileComparerData> GetIdenticalHosts(UIDocument uiDoc, FramingHost host, FrameHostComaringOptions options, List<Autodesk.Revit.DB.Element> mySameCategoryElements = null)
        {
            List<ProfileComparerData> allIdenticalCopiesFound = new List<ProfileComparerData>();

            try
            {
                // Create a comparer object for the selected host
                ProfileComparerData selectedHostComparerData
                    = new ProfileComparerData(host);

                // Show progress bar with the comparison status
                LanmeNo.ProgressBar.Progress.Show("Comparing..", true);
                try
                {
                    int counter = 1;
                    // Gets all elements in the document that have the same category as the chosen host.
                    var mySameCategElements = mySameCategoryElements ?? GetSameCategoryElements(uiDoc, selectedHostComparerData);
                    // Iterate through all other hosts in the model
                    foreach (Autodesk.Revit.DB.Element compareHost in mySameCategElements)
                    {
                        LanmeNo.ProgressBar.Progress.SetStatus($"{counter++} / {mySameCategElements.Count}");

                        ProfileComparerData comparedHostComparerData
                            = new ProfileComparerData(new FramingHost(compareHost));

                        // Copmares the two hosts using their ProfileComparerData. True means profiles are identical
                        var identicalHost
                            = ProfileComparer.IsProfilesEqual(selectedHostComparerData, comparedHostComparerData, options);

                        // Add it to the found copies
                        if (identicalHost)
                            allIdenticalCopiesFound.Add(comparedHostComparerData);
                    }

                    var minIdHost = allIdenticalCopiesFound.OrderBy(x => LanmeNo.Geometry.LocationUtils.GelLocationMiddlePoint(x.Host.GetParentHostOrMainElement())?.Z ?? 0d).ThenBy(x => x.Host.GetParentHostOrMainElement().Id.IntOrLong()).FirstOrDefault();


                    var minIdElementMark
                        = LanmeNo.ElementUtils.ParameterUtilsAc.GetMark(minIdHost.Host.DirectFrameHost);

                    allIdenticalCopiesFound.ForEach(x =>
                    {
                        try
                        {
                            FramingParameterUtils.SetParameterValue(x.Host.DirectFrameHost, "FMid SortMark", minIdElementMark);
                        }
                        catch { }
                    });
                }
                catch
                {
                    allIdenticalCopiesFound = new List<ProfileComparerData>();
                }
                finally
                {
                    // When finished hide the progress bar
                    if (ProgressBar.Progress.IsShown)
                        ProgressBar.Progress.Hide(true);
                }
            }
            catch { }

            return allIdenticalCopiesFound;
        }

        public static List<Autodesk.Revit.DB.Element> GetSameCategoryElements(Autodesk.Revit.UI.UIDocument uiDoc, ProfileComparerData inputHostData)
        {
            List<Autodesk.Revit.DB.Element> sameCategoryElements = new List<Autodesk.Revit.DB.Element>();
            try
            {
                sameCategoryElements = GetSameCategoryElementss(uiDoc, inputHostData);

                ElementId hostTypeId = (inputHostData.Host.ParentHost ?? inputHostData.Host.DirectFrameHost).GetTypeId();
                // Keep only elements of the same type as the host
                sameCategoryElements.RemoveAll(x => x.GetTypeId() != hostTypeId);

            }
            catch
            {

            }
            return sameCategoryElements;
        }

        private static List<Element> GetSameCategoryElementss(Autodesk.Revit.UI.UIDocument uiDoc, ProfileComparerData inputHostData)
        {
            List<Autodesk.Revit.DB.Element> sameCategoryElements = new List<Autodesk.Revit.DB.Element>() { inputHostData.Host.ParentHost ?? inputHostData.Host.DirectFrameHost };

            try
            {

                if (inputHostData.IsInGroup() && (GLOBAL_SETTINGS.AllHostAreUniqueInGroup || GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity || GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity))
                {
                    if (GLOBAL_SETTINGS.AllHostAreUniqueInGroup)
                    {
                        return sameCategoryElements;
                    }
                    else if (GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity)
                    {
                        sameCategoryElements = (CollectorUtils.GetElement(inputHostData.Host.Document, inputHostData.Host.ParentHost.GroupId) as Group)
                            .GetGroupElements().Where(x => x.Category != null && x.Category.Id == inputHostData.Host.ParentHost.Category.Id).ToList();
                        return sameCategoryElements;
                    }
                    else if (GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                    {
                        sameCategoryElements = ((CollectorUtils.GetElement(inputHostData.Host.Document, inputHostData.Host.ParentHost.GroupId) as Group)
                            .GroupType.Groups.GetGroupsElements()).Where(x => x.Category != null && x.Category.Id == inputHostData.Host.ParentHost.Category.Id).ToList();
                        return sameCategoryElements;
                    }

                }

                sameCategoryElements = uiDoc.Document.GetElementsOfCategory((inputHostData.Host.ParentHost ?? inputHostData.Host.DirectFrameHost).Category);

                if (GLOBAL_SETTINGS.AllHostAreUniqueInGroup || GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity || GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                {
                    // Keep only elements that are not in any group
                    sameCategoryElements.RemoveAll(x => x.GroupId != ElementId.InvalidElementId);
                }
            }
            catch
            {

            }
            return sameCategoryElements;
        }
    }
}
