/*
 * Counts the sprinklers and plumbing fixtures below each node of an MEP system tree and uses those
 * counts to mark design points on pipe fittings and invisible points, writing the value to a
 * shared parameter in the Revit model. The tree root given to the constructor is shared state. The
 * Collect methods run the fixture walk, which stores a PipeFixtureInformation on each node, and
 * both design-point walks then compare those SK counts against limits. CreateSharedParameters
 * binds the parameters to the pipe fitting category and reports which ones it created. There are
 * two design-point strategies: a threshold walk against FireRatingMaxValue, and a route walk for
 * trees with invisible points that checks distribution fittings against the DesignPointRulesSetDT
 * rule table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public class AdditionalDataManager
    {
        // maximalen Sprinklerwert pro Leitung für FM
        public static int FireRatingMaxValue = 18;
        public static int FireRatingMaxValueOneSided = 16;
        public static int SideSprinklerSK = 2;

        /// <summary>
        /// Root of the system tree; the Collect methods pass it by ref to SystemManager, so it can
        /// be replaced during collection.
        /// </summary>
        private SystemTreeElement _root;
        private Autodesk.Revit.UI.UIApplication _uiApp;


        /// <summary>
        /// Rule table read by GetRuleRowForCountedJunctions; each row needs a JunctionType column
        /// castable to RangeConnectionType, plus int SprinklerCount and MaxSprinklerCount columns.
        /// </summary>
        public DataTable DesignPointRulesSetDT { get; set; }

        public SystemTreeElement GetSystemRoot
        {
            get { return _root; }
        }
        /// <summary>
        /// Elements that the threshold walk marked as design points, in the order they were marked;
        /// the public SetDesignPoints replaces the list on every call.
        /// </summary>
        public List<Element> setElements = new List<Element>();
        /// <summary>
        /// Ids of the elements already added to setElements, so an element reached by several
        /// recursive paths is written and listed only once.
        /// </summary>
        private List<ElementId> setPointElements = new List<ElementId>();

        /// <summary>
        /// Upper SK limit for the invisible-point walk, kept apart from the static
        /// FireRatingMaxValue that the threshold walk uses.
        /// </summary>
        public int MaxSprinklerCount = 18;

        public AdditionalDataManager(SystemTreeElement root, Autodesk.Revit.UI.UIApplication uiApp)
        {
            _root = root;
            _uiApp = uiApp;
        }

        /// <summary>
        /// Creates the shared parameters on pipe fittings and tells the user in one message box
        /// what existed and what was new; with onlyDesignPoint only the design-point flag is
        /// created, and doNotCreateDesignPoint leaves the flag out of the full set.
        /// </summary>
        public void CreateSharedParameters(bool onlyDesignPoint = false, bool doNotCreateDesignPoint = false)
        {
            // Without a UI application there is no active document to bind parameters to, so
            // nothing is done.
            if (_uiApp == null)
            {
                return;
            }
            try
            {
                // Set up the parameter bindings
                Autodesk.Revit.DB.Categories categories = _uiApp.ActiveUIDocument.Document.Settings.Categories;
                // Keyed by parameter name, so assigning the same name again replaces the earlier
                // definition rather than adding a duplicate.
                Dictionary<string, Revit.Extentions.Utilities.SharedParameters.Definition> definitions =
                    new Dictionary<string, Revit.Extentions.Utilities.SharedParameters.Definition>();
                var categorySet = new CategorySet();
                // Every definition below shares this set, so all parameters are bound to the pipe
                // fitting category only.
                categorySet.Insert(categories.get_Item(BuiltInCategory.OST_PipeFitting));

                if (!onlyDesignPoint)
                {
                    definitions[SystemGlobalParameters.ParameterName_NPF] =
                        new Revit.Extentions.Utilities.SharedParameters.Definition(
                            SystemGlobalParameters.ParameterName_NPF,
                            SpecTypeId.Int.Integer,
                            categorySet,
                            GroupTypeId.Mechanical,
                            true,
                            false);
                    definitions[SystemGlobalParameters.ParameterName_RangeConnectionType] =
                        new Revit.Extentions.Utilities.SharedParameters.Definition(
                            SystemGlobalParameters.ParameterName_RangeConnectionType,
                            SpecTypeId.String.Text,
                            categorySet,
                            GroupTypeId.Mechanical,
                            true,
                            false);

                    definitions[SystemGlobalParameters.ParameterName_RangeNumber] =
                        new Revit.Extentions.Utilities.SharedParameters.Definition(
                            SystemGlobalParameters.ParameterName_RangeNumber,
                            SpecTypeId.Int.Integer,
                            categorySet,
                            GroupTypeId.Mechanical,
                            true,
                            false);

                    definitions[SystemGlobalParameters.ParameterName_RangeSprinklersCount] =
                        new Revit.Extentions.Utilities.SharedParameters.Definition(
                            SystemGlobalParameters.ParameterName_RangeSprinklersCount,
                            SpecTypeId.Int.Integer,
                            categorySet,
                            GroupTypeId.Mechanical,
                            true,
                            false);
                    // The design-point flag is added to the full set unless the caller opted out;
                    // in the full set it goes into the mechanical group.
                    if (!doNotCreateDesignPoint)
                    {
                        definitions[SystemGlobalParameters.DesignPoint_ParameterName] = new Revit.Extentions.Utilities.SharedParameters
                            .Definition(
                            SystemGlobalParameters.DesignPoint_ParameterName,
                            SpecTypeId.Boolean.YesNo,
                            categorySet,
                            GroupTypeId.Mechanical,
                            true,
                            false);
                    }

                }
                else
                {
                    // In design-point-only mode the flag is placed in the model-properties group
                    // instead of the mechanical group used by the full set.
                    definitions[SystemGlobalParameters.DesignPoint_ParameterName] = new Revit.Extentions.Utilities.SharedParameters
                        .Definition(
                        SystemGlobalParameters.DesignPoint_ParameterName,
                        SpecTypeId.Boolean.YesNo,
                        categorySet,
                        GroupTypeId.AdskModelProperties,
                        true,
                        false);
                }

                // The helper reports its result through the static CreatedParameters and
                // ExistingParameters strings, so they are read only after this call.
                Revit.Extentions.Utilities.SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document, "DesignPointSharedParameters.txt", ConfigAppDomain.GetComponentDisplayName(), definitions, false, true);
                string parameters = Revit.Extentions.Utilities.SharedParameters.CreatedParameters;

                string existingParameters = Revit.Extentions.Utilities.SharedParameters.ExistingParameters;
                string message = string.Empty;
                // An empty list is replaced by " - " so the formatted message still shows a line
                // for it.
                if (string.IsNullOrEmpty(existingParameters))
                {
                    existingParameters += " - \n";
                }
                // The list of existing parameters is reported only for the full set.
                if (!onlyDesignPoint)
                {
                    message += String.Format(Ac.Mui.Localization.GetString("messageSharedParametersExist"), existingParameters);
                    message += "\n";
                }

                // No placeholder is added in design-point-only mode, so an empty result there
                // reaches the branch that suppresses the message.
                if (string.IsNullOrEmpty(parameters) && !onlyDesignPoint)
                {
                    parameters += " - \n";
                }

                if (!onlyDesignPoint)
                {
                    message += String.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), parameters);
                }
                else
                {
                    // In design-point-only mode the user is told only when a parameter was
                    // actually created; otherwise the message stays empty and no box is shown.
                    if (!string.IsNullOrWhiteSpace(parameters))
                    {
                        message += String.Format(Ac.Mui.Localization.GetString("messageSharedParametersCreatedNew"), parameters);
                    }
                    else
                    {
                        message = string.Empty;
                    }
                }

                if (!string.IsNullOrEmpty(message))
                {
                    bool wasHidden = false;
                    // The progress window is hidden while the modal box is open and shown again
                    // only if it was hidden here, so a window that was already closed stays
                    // closed.
                    if (ProgressBar.Progress.IsShown)
                    {
                        wasHidden = true;
                        ProgressBar.Progress.Hide();
                    }
                    MessageBox.Show(message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (wasHidden)
                    {
                        ProgressBar.Progress.Show(false, false);
                    }
                }
                // Both Revit API objects are disposed here on the success path; any exception in
                // the method is swallowed and nothing is reported.
                if (categorySet != null)
                {
                    categorySet.Dispose();

                }
                if (categories != null)
                {
                    categories.Dispose();

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the fixture walk first because SystemManager reads the per-node counts from the
        /// dictionary it returns, then collects the extra information and numbers the ranges from
        /// the root.
        /// </summary>
        public void CollectAdditionalData()
        {
            Dictionary<string, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation3 = CalculateFixturesForSystemTreeElement();
            SystemTreeSpecificElements additionalStructureItems = new SystemTreeSpecificElements();
            // The structure collector is created fresh on each call and is not kept afterwards.
            SystemManager.CollectAdditionalInformation(ref _root, dictionaryOfElementsAndPipeFixtureInformation3, ref additionalStructureItems);
            SystemManager.CountRangeNumber(ref _root, true, dictionaryOfElementsAndPipeFixtureInformation3);
        }

        public void CollectAdditionalDataForSystemWithInvisiblePoints()
        {
            Dictionary<string, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation2 = CalculateFixturesForSystemTreeElement();
            SystemTreeSpecificElements additionalStructureItems = new SystemTreeSpecificElements();
            SystemManager.CollectAdditionalInformationForSystemWithInvisiblePoints(ref _root, dictionaryOfElementsAndPipeFixtureInformation2, ref additionalStructureItems);
            // Ranges are numbered only when the root is a pipe that is not itself a range pipe.
            if (_root.Element != null && _root.Element is MEPCurve && !SystemManager.IsRangePipe(_root.Element))
            {
                SystemManager.CountRangeNumber(ref _root, true, dictionaryOfElementsAndPipeFixtureInformation2);
            }
        }

        /// <summary>
        /// Runs the fixture walk for its side effects on the tree, then collects the extra
        /// information without a fixture dictionary.
        /// </summary>
        public void CollectAdditionalDataForSystemOnlyForPipeTypes()
        {
            Dictionary<string, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation = CalculateFixturesForSystemTreeElement();
            SystemTreeSpecificElements additionalStructureItems = new SystemTreeSpecificElements();
            SystemManager.CollectAdditionalInformationForSystemWithInvisiblePoints(ref _root, null, ref additionalStructureItems);
        }

        /// <summary>
        /// Stores a PipeFixtureInformation on every node and returns the same objects in a
        /// dictionary keyed by element id, or by invisible-point Guid, as a string; any exception
        /// makes it return null.
        /// </summary>
        private Dictionary<string, PipeFixtureInformation> CalculateFixturesForSystemTreeElement()
        {
            try
            {
                PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                // The root's own count covers every fixture and sprinkler below it, not the root
                // itself.
                pipeFixtureInformation = CalculateTreeFixtures(_root, pipeFixtureInformation);
                _root.PipeFixtureInformation = pipeFixtureInformation;
                Dictionary<string, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation = new Dictionary<string, PipeFixtureInformation>();
                // An invisible point has no element, so its Guid is the key; a root with neither
                // an element nor the invisible flag is left out of the dictionary.
                if (_root.InvisiblePoint)
                {
                    dictionaryOfElementsAndPipeFixtureInformation.Add(_root.invisiblePointId.ToString(), pipeFixtureInformation);
                }
                else if (_root.Element != null)
                {
                    dictionaryOfElementsAndPipeFixtureInformation.Add(_root.Id.IntOrLong().ToString(), pipeFixtureInformation);
                }
                // Fills in the counts for every node below the root; this walk reads the root's
                // count stored just above when it handles invisible children.
                CalculateFixtureElements(_root, ref dictionaryOfElementsAndPipeFixtureInformation);
                return dictionaryOfElementsAndPipeFixtureInformation;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Starts a threshold walk from the root with empty result lists; the missing-parameter
        /// warning flag is passed by reference, so at most one warning is shown per call.
        /// </summary>
        public void SetDesignPoints(bool showDesignPointParameterMissing = true, bool assignDesignPointParameter = true)
        {
            setElements = new List<Element>();
            setPointElements = new List<ElementId>();
            SetDesignPoints(_root, ref setElements, ref showDesignPointParameterMissing, assignDesignPointParameter);
        }

        /// <summary>
        /// Recursive walk that resets each pipe fitting's design parameter to 0, gives each node
        /// its subtree fixture count, and records that count in the dictionary; the parent's count
        /// must already be set before its children are visited.
        /// </summary>
        private void CalculateFixtureElements(SystemTreeElement e, ref Dictionary<string, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation)
        {
            try
            {
                if (e.Element != null)
                {
                    if (e.Element.Category != null && e.Element.Category.Id != null && e.Element.Category.Id != ElementId.InvalidElementId && (e.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                    {
                        // Writing 0 first clears design points from an earlier run, because the
                        // design-point walk only ever writes 1.
                        SystemGlobalParameters.SetDesignParameterForElement(e.Element, 0);
                    }
                }
            }
            catch
            {

            }
            // A childless sprinkler or plumbing fixture counts itself as 1, since
            // CalculateTreeFixtures counts only descendants and would give it 0.
            if (e.Childs == null || (e.Childs != null && e.Childs.Count == 0))
            {
                if (e.Element != null)
                {
                    if (e.Element.Category != null)
                    {
                        if ((e.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PlumbingFixtures || (e.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_Sprinklers)
                        {
                            PipeFixtureInformation pipeFixtureInformation2 = new PipeFixtureInformation();
                            pipeFixtureInformation2.SK = 1;
                            e.PipeFixtureInformation = pipeFixtureInformation2;
                        }
                    }
                }
            }
            // Each child's count is computed again from its own subtree, so the walk is quadratic
            // in tree depth.
            foreach (var child in e.Childs)
            {
                PipeFixtureInformation pipeFixtureInformation = new PipeFixtureInformation();
                pipeFixtureInformation = CalculateTreeFixtures(child, pipeFixtureInformation);
                if (child.InvisiblePoint && child.Parent != null)
                {
                    // Invisible siblings share the parent's fixtures, so a later invisible point
                    // gets what is left after the earlier ones are subtracted by orderNumber.
                    int sprinklersForInvisiblePoints = 0;
                    foreach (var c in e.Childs)
                    {
                        if (c != null && c.InvisiblePoint && c.orderNumber < child.orderNumber)
                        {
                            PipeFixtureInformation tmpPipeFixtureInformation = new PipeFixtureInformation();
                            tmpPipeFixtureInformation = CalculateTreeFixtures(c, tmpPipeFixtureInformation);
                            sprinklersForInvisiblePoints += tmpPipeFixtureInformation.SK;
                        }
                    }
                    // Example: the parent counts 10, the earlier invisible siblings count 3 and 4,
                    // so this invisible point gets 10 - 7 = 3.
                    pipeFixtureInformation.SK = e.PipeFixtureInformation.SK - sprinklersForInvisiblePoints;
                }
                child.PipeFixtureInformation = pipeFixtureInformation;
                // The first entry for an id wins; an element id already in the dictionary is not
                // overwritten.
                if (child.Element != null && !dictionaryOfElementsAndPipeFixtureInformation.ContainsKey(child.Id.IntOrLong().ToString()))
                {
                    dictionaryOfElementsAndPipeFixtureInformation.Add(child.Id.IntOrLong().ToString(), pipeFixtureInformation);
                }
                else if (child.InvisiblePoint)
                {
                    // An invisible point with an empty Guid is not put into the dictionary, though
                    // the node still keeps its count.
                    if (child.invisiblePointId != Guid.Empty)
                    {
                        if (!dictionaryOfElementsAndPipeFixtureInformation.ContainsKey(child.invisiblePointId.ToString()))
                        {
                            dictionaryOfElementsAndPipeFixtureInformation.Add(child.invisiblePointId.ToString(), pipeFixtureInformation);
                        }
                    }
                }
                if (child.Element != null)
                {
                    if (child.Element.Category != null && child.Element.Category.Id != null && child.Element.Category.Id != ElementId.InvalidElementId && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                    {
                        SystemGlobalParameters.SetDesignParameterForElement(child.Element, 0);
                    }
                }
                // Descends only after the child's count is stored, because the child's own
                // invisible children subtract from it.
                CalculateFixtureElements(child, ref dictionaryOfElementsAndPipeFixtureInformation);
            }
        }

        /// <summary>
        /// Adds 1 to SK for each sprinkler or plumbing fixture found anywhere below e and returns
        /// the same object that was passed in.
        /// </summary>
        private PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement e, PipeFixtureInformation pipeFixtureInformation)
        {
            foreach (var child in e.Childs)
            {
                if (child.Element != null)
                {
                    if (child.Element.Category != null)
                    {
                        if ((child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PlumbingFixtures || (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_Sprinklers)
                        {
                            // SK rises for every node reached, while FixturIdList holds each
                            // element id once, so an element reached twice counts twice in SK but
                            // appears once in the list.
                            pipeFixtureInformation.SK++;
                            if (!pipeFixtureInformation.FixturIdList.Contains((child.Element.Id).IntOrLong()))
                            {
                                pipeFixtureInformation.FixturIdList.Add((child.Element.Id).IntOrLong());
                            }
                        }
                    }
                }
                // The accumulator is passed down and returned, so the counts of all branches add
                // into a single object.
                pipeFixtureInformation = CalculateTreeFixtures(child, pipeFixtureInformation);
            }
            return pipeFixtureInformation;
        }

        /// <summary>
        /// Visits every node; at each pipe fitting or invisible point whose count exceeds
        /// FireRatingMaxValue it starts CheckLeaves to find where the design point goes below it.
        /// </summary>
        private void SetDesignPoints(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing, bool assignDesignPointParameter)
        {
            if (setElements == null)
            {
                setElements = new List<Element>();
            }

            foreach (var child in e.Childs)
            {
               if ((child.Element != null && child.Element.Category != null && child.Element.Category.Id != null && child.Element.Category.Id != ElementId.InvalidElementId && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting) || child.InvisiblePoint)
                {
                    // With a limit of 18, a node counting 19 or more triggers the search and one
                    // counting exactly 18 does not.
                    if (child.PipeFixtureInformation.SK > FireRatingMaxValue)
                    {
                        CheckLeaves(child, ref setElements, ref showDesignPointParameterMissing, assignDesignPointParameter);
                    }
                }
                // Recursion goes on even after CheckLeaves ran, so the same subtree can be
                // searched again from deeper nodes; setPointElements keeps the element list free
                // of duplicates.
                SetDesignPoints(child, ref setElements, ref showDesignPointParameterMissing, assignDesignPointParameter);
            }
        }

        /// <summary>
        /// Searches below e for the deepest pipe fitting or invisible point that still carries at
        /// least FireRatingMaxValue fixtures, marks it as a design point and writes 1 to its
        /// parameter.
        /// </summary>
        private void CheckLeaves(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing, bool assignDesignPointParameter)
        {
            foreach (var child in e.Childs)
            {
                // Children below the limit are not followed, so the search only follows branches
                // that carry at least the limit.
                if (child.PipeFixtureInformation.SK >= FireRatingMaxValue)
                {
                    if ((child.Element != null && child.Element.Category != null && child.Element.Category.Id != null && child.Element.Category.Id != ElementId.InvalidElementId && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting) || child.InvisiblePoint)
                    {
                        // jetzt checken ob ein Element, dass diese Länge unterschreitet existiert.
                        bool check = true;
                        // check stays true only when none of this node's children carries the
                        // limit, which makes it the last node on this branch at or above the
                        // limit.
                        foreach (var c in child.Childs)
                        {
                            if (c.PipeFixtureInformation.SK >= FireRatingMaxValue)
                            {
                                check = false;
                            }
                        }

                        // Example with limit 18: a node with 18 is marked at once; a node with 25
                        // whose children count 20 and 5 is not, and the search moves on to the 20
                        // node.
                        if (child.PipeFixtureInformation.SK <= FireRatingMaxValue || check)
                        {
                            child.DesignPoint = true;
                            if (child.Element != null && assignDesignPointParameter)
                            {
                                if (showDesignPointParameterMissing)
                                {
                                    try
                                    {
                                        // The warning about a missing design-point parameter is
                                        // shown for the first element only; the flag is turned off
                                        // whether the parameter is found or not.
                                        if (child.Element.GetParameter(SystemGlobalParameters.DesignPoint_ParameterName) == null)
                                        {
                                            if (ProgressBar.Progress.IsShown)
                                            {
                                                ProgressBar.Progress.Hide();
                                            }
                                            try
                                            {
                                                MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"), SystemGlobalParameters.DesignPoint_ParameterName, _uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeFitting).Name), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            catch
                                            {
                                                // If the category name cannot be read from the
                                                // document, the message falls back to a fixed
                                                // English name.
                                                MessageBox.Show(String.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"), SystemGlobalParameters.DesignPoint_ParameterName, "Pipe Fittings"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }

                                            showDesignPointParameterMissing = false;
                                            if (!ProgressBar.Progress.IsShown)
                                            {
                                                ProgressBar.Progress.Show(false, false);
                                            }
                                        }
                                        else
                                        {
                                            showDesignPointParameterMissing = false;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                // The flag is written to the element only when the caller asked
                                // for it; the node's DesignPoint property is set either way.
                                SystemGlobalParameters.SetDesignParameterForElement(child.Element, 1);
                                if (!setPointElements.Contains(child.Element.Id))
                                {
                                    setPointElements.Add(child.Element.Id);
                                    setElements.Add(child.Element);
                                }

                            }
                            // After a mark, the remaining siblings of this node are not searched
                            // and the marked node is not descended into.
                            break;
                        }
                    }
                    // Reached when the node was not marked or is not a fitting or invisible point,
                    // so the search goes one level deeper.
                    CheckLeaves(child, ref setElements, ref showDesignPointParameterMissing, assignDesignPointParameter);
                }
            }
        }

        /// <summary>
        /// Route-based walk for trees with invisible points: marks the first pipe fitting or
        /// invisible point on each branch whose count lies between 1 and MaxSprinklerCount. It does
        /// not mark a node when a range fitting further down the same route should take the mark,
        /// and it stops at branches assigned to ranges or sprinklers.
        /// </summary>
        public void SetDesignPointsForTreeWithInvisiblePoints(SystemTreeElement systemTreeElement, ref List<string> visitedElements)
        {
            if (systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
            {
                foreach (var child in systemTreeElement.Childs)
                {
                    // A node whose only child is a range or sprinkler pipe already leads into a
                    // range, so this branch ends here.
                    if (systemTreeElement.Childs.Count == 1 && child.SystemTreeElementAdditionalInfo != null && (child.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Range || child.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Sprinkler))
                    {
                        break;
                    }
                    // Among several children, the range and sprinkler ones are skipped and the
                    // walk goes on with their siblings.
                    if (!((child.SystemTreeElementAdditionalInfo?.PipeAssignedType == PipeAssignedType.Range) || (child.SystemTreeElementAdditionalInfo?.PipeAssignedType == PipeAssignedType.Sprinkler)))
                    {
                        // jetzt checken ob ein Element, den Kriterien entspricht.
                        bool wasSet = false;

                        if (child.InvisiblePoint || (child.Element != null && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting))
                        {
                            // Example with MaxSprinklerCount 18: counts 1 to 18 qualify; 0 (no
                            // fixtures) and 19 or more make the walk go deeper.
                            if (child.PipeFixtureInformation.SK != 0 && child.PipeFixtureInformation.SK <= MaxSprinklerCount)
                            {
                                // Prüfen ob der Sprinkler schon einen Fitting "DesignPoint" folgt - siehe #8335
                                bool moveToNext = false;
                                if (child.Element != null && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                                {
                                    // A fitting directly below an invisible point is passed over,
                                    // and the walk descends further.
                                    if (child.Parent.InvisiblePoint)
                                    {
                                        moveToNext = true;
                                    }
                                }
                                if (!moveToNext)
                                {
                                    // For a non-range fitting, look ahead along a chain without
                                    // branches; if it reaches a range fitting within the limit,
                                    // the mark is left to that fitting.
                                    if (child.SystemTreeElementAdditionalInfo.FittingType != FittingType.Range)
                                    {
                                        ChechIfFittingWillReachDistribution(ref moveToNext, child, true, MaxSprinklerCount);
                                    }

                                    if (!moveToNext)
                                    {

                                        // For a range fitting, the rule table may choose a
                                        // different fitting on the route; if no rule applies, this
                                        // fitting itself is marked.
                                        if (child.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                                        {
                                            CheckChildrenForSidedAndCenterDistributionFittings(child, ref wasSet);
                                        }
                                        if (!wasSet)
                                        {
                                            child.DesignPoint = true;
                                            wasSet = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (!wasSet)
                        {
                            // Descends only when nothing was marked on this branch, so each branch
                            // gets at most one mark from this level.
                            SetDesignPointsForTreeWithInvisiblePoints(child, ref visitedElements);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the single-child chain below child and sets moveToNext once a node's only child
        /// is a range fitting while that node's count is within maxSprinklerCount; a branch at the
        /// first node keeps moveToNext false and a branch further down just ends the search.
        /// </summary>
        private void ChechIfFittingWillReachDistribution(ref bool moveToNext, SystemTreeElement child, bool firstElement, int maxSprinklerCount)
        {
            if (!moveToNext)
            {
                if (child.Childs != null && child.Childs.Count == 1)
                {
                    // Example: fitting (6) -> pipe (6) -> range fitting. The fitting's only child
                    // is not a range fitting, so the pipe is checked next; its only child is, and
                    // 6 <= 18, so the fitting is passed over.
                    if (child.Childs[0].SystemTreeElementAdditionalInfo.FittingType == FittingType.Range && child.PipeFixtureInformation.SK <= maxSprinklerCount)
                    {
                        moveToNext = true;
                        return;
                    }
                    else
                    {
                        // Only the first call passes firstElement as true; deeper calls stop
                        // silently at a branch or a leaf.
                        ChechIfFittingWillReachDistribution(ref moveToNext, child.Childs[0], false, maxSprinklerCount);
                    }
                }
                else
                {
                    if (firstElement && child.Childs.Count > 1)
                    {
                        moveToNext = false;
                        return;
                    }
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Applies the rule table to the range fittings on the route that starts at child and marks
        /// the fitting nearest the start of the route whose count is within the limit of the
        /// matched rule; wasSet reports whether a mark was made.
        /// </summary>
        private void CheckChildrenForSidedAndCenterDistributionFittings(SystemTreeElement child, ref bool wasSet)
        {
            var distributionFittingsOnRoute = new List<SystemTreeElement>();
            if (child.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
            {
                distributionFittingsOnRoute.Add(child);
            }
            if (child.Childs != null && child.Childs.Count > 0)
            {
                // Collects the range fittings further along the route in the order they are
                // reached from child.
                CollectAllDistributionFittingsOnRoute(child, ref distributionFittingsOnRoute);
            }
            if (distributionFittingsOnRoute != null && distributionFittingsOnRoute.Count > 0)
            {
                // After reversing, the first entry is the fitting reached last, and its connection
                // type and sprinkler count define the group that is counted.
                distributionFittingsOnRoute.Reverse();
                RangeConnectionType junctionType = distributionFittingsOnRoute[0].SystemTreeElementAdditionalInfo.RangeConnectionType;
                if (junctionType != RangeConnectionType.Unknown)
                {
                    int sprinklerCount = distributionFittingsOnRoute[0].SystemTreeElementAdditionalInfo.RangeSprinklerCount;
                    int distributionFittingCount = 0;
                    // Counts how many fittings in a row, starting from that last one, share its
                    // sprinkler count and connection type; the first mismatch ends the count.
                    foreach (var distributionFitting in distributionFittingsOnRoute)
                    {
                        if (distributionFitting.SystemTreeElementAdditionalInfo.RangeSprinklerCount != sprinklerCount || distributionFitting.SystemTreeElementAdditionalInfo.RangeConnectionType != junctionType)
                        {
                            break;
                        }
                        else
                        {
                            distributionFittingCount++;
                        }
                    }
                    // A centered connection splits its sprinklers over two sides, so the rule is
                    // looked up per side: 6 becomes 3, while an odd count becomes -1, the wildcard
                    // value used in the rule table.
                    if (junctionType == RangeConnectionType.Centerd)
                    {
                        if (sprinklerCount % 2 != 0)
                        {
                            sprinklerCount = -1;
                        }
                        else
                        {
                            sprinklerCount = sprinklerCount / 2;
                        }
                    }
                    // Example: sided, 3 sprinklers per fitting and 4 matching fittings in a row
                    // give a product of 12, compared against the rows for 3 sprinklers.
                    DataRow rule = GetRuleRowForCountedJunctions(junctionType, sprinklerCount, distributionFittingCount);
                    if (rule != null)
                    {
                        int maxSprinklerCount = (int)rule["MaxSprinklerCount"];
                        SystemTreeElement wasFoundElementInLimit = null;
                        // The loop covers all collected fittings, not just the counted group; the
                        // last match wins, which is the match nearest child since the list runs
                        // from the far end of the route back to child.
                        foreach (var distributionFitting in distributionFittingsOnRoute)
                        {
                            if (junctionType == RangeConnectionType.Sided && distributionFitting.PipeFixtureInformation.SK <= maxSprinklerCount)
                            {
                                wasFoundElementInLimit = distributionFitting;
                            }
                            else if (junctionType == RangeConnectionType.Centerd && distributionFitting.PipeFixtureInformation.SK <= maxSprinklerCount * 2)
                            {
                                wasFoundElementInLimit = distributionFitting;
                            }
                        }
                        if (wasFoundElementInLimit != null)
                        {
                            wasFoundElementInLimit.DesignPoint = true;
                            wasSet = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a row in the rule table with the given junction type where sprinklerCount times
        /// distributionFittingsCount is at least the row's MaxSprinklerCount; rows for the exact
        /// sprinkler count are tried first and rows with SprinklerCount -1 only if none fits.
        /// </summary>
        private DataRow GetRuleRowForCountedJunctions(RangeConnectionType junctionType, int sprinklerCount, int distributionFittingsCount)
        {
            DataRow ruleHighest = null;
            try
            {
                bool wasApplied = false;
                // Among the matching rows, the last one in table order is returned, not the one
                // with the largest limit.
                foreach (DataRow rule in DesignPointRulesSetDT.Rows)
                {
                    if ((RangeConnectionType)rule["JunctionType"] == junctionType)
                    {
                        if (sprinklerCount == (int)rule["SprinklerCount"])
                        {
                            // Example: 3 sprinklers and 4 fittings give 12, so a row with
                            // MaxSprinklerCount 12 matches and one with 15 does not.
                            if (sprinklerCount * distributionFittingsCount >= (int)rule["MaxSprinklerCount"])
                            {
                                wasApplied = true;
                                ruleHighest = rule;
                            }
                        }
                    }
                }
                // Fallback to the wildcard rows of the same junction type, checked with the same
                // product condition.
                if (!wasApplied)
                {
                    foreach (DataRow rule in DesignPointRulesSetDT.Rows)
                    {
                        if ((RangeConnectionType)rule["JunctionType"] == junctionType)
                        {
                            if (-1 == (int)rule["SprinklerCount"])
                            {
                                if (sprinklerCount * distributionFittingsCount >= (int)rule["MaxSprinklerCount"])
                                {
                                    wasApplied = true;
                                    ruleHighest = rule;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // A missing table or a column value of the wrong type ends the lookup with no
                // rule, so no design point is set from the rules.
                ruleHighest = null;
            }
            return ruleHighest;
        }

        /// <summary>
        /// Walks down from child and adds every range fitting it reaches to the list, in the order
        /// reached. Non-range pipes are always walked through; past any other node the walk
        /// continues only where there is no branch.
        /// </summary>
        private void CollectAllDistributionFittingsOnRoute(SystemTreeElement child, ref List<SystemTreeElement> distributionFittingsOnRoute)
        {
            foreach (var c in child.Childs)
            {
                // Plain pipes are only passed through, so the fittings on both ends of a pipe
                // count as one route.
                if (c.Element != null && c.Element is MEPCurve && !SystemManager.IsRangePipe(c.Element))
                {
                    CollectAllDistributionFittingsOnRoute(c, ref distributionFittingsOnRoute);
                }
                else
                {
                    // Below a node assigned to sprinklers the collection stops: a fitting ends the
                    // scan of its children, and any other node skips children that are not pipes.
                    if (child.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Sprinkler)
                    {
                        if (child.Element != null && (child.Element.Category.Id).IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    if (c.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                    {
                        distributionFittingsOnRoute.Add(c);
                    }
                    // A node that is not a pipe is followed further only when its parent has
                    // exactly one child, so branches off the route are not searched.
                    if (child.Childs.Count == 1)
                    {
                        CollectAllDistributionFittingsOnRoute(c, ref distributionFittingsOnRoute);
                    }
                }
            }
        }
    }
}
