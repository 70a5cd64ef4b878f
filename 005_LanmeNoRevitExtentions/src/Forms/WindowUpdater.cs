/*
 * Keeps the "assembly" type linked to each window or door type in step with that window's or
 * door's width and height, as a Revit dynamic model updater. RegisterUpdater registers the class
 * with UpdaterRegistry and adds geometry-change triggers for the window and door categories. Revit
 * then calls Execute, which passes the modified ids to elementsModifiedEvent. For each instance or
 * type with a linked assembly whose size differs, that method either uses the assembly's
 * dimension, points the window at an existing assembly type of matching size, or duplicates a new
 * one named from the dimensions. Edits run inside SubTransactions, which need the transaction
 * Revit has open around the updater.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Implements Revit's IUpdater, so one instance is handed to UpdaterRegistry and Revit calls
    /// Execute on it whenever a registered trigger fires.
    /// </summary>
    public class WindowUpdater : IUpdater
    {
        public static bool m_updateActive = false;
        private AddInId addinID;
        /// <summary>
        /// Built once in the constructor and returned by GetUpdaterId, so Revit always identifies
        /// this updater by the same id.
        /// </summary>
        private UpdaterId updaterID;
        private UIDocument _uidoc = null;

        public WindowUpdater(AddInId id)
        {
            this.addinID = id;
            // The id combines the add-in id with a fixed GUID, so any instance built with the same
            // AddInId gets an equal UpdaterId; UnregisterUpdater depends on this to find the
            // registered updater from a fresh instance.
            updaterID = new UpdaterId(this.addinID, new Guid("be342840-5c98-46e6-ab21-03a1f40e340e"));
        }
        /// <summary>
        /// Returns true only when the first prefix.Length characters of name equal prefix, compared
        /// ordinally; a name shorter than the prefix gives false. Example: ("W_1200", "W_") gives
        /// true, ("W", "W_") gives false, and an empty prefix always gives true.
        /// </summary>
        public bool isPrefixInStartOfFamilyName(string name, string prefix)
        {
            if (name.Length >= prefix.Length)
            {
                var subString = name.Substring(0, prefix.Length);
                if (name.Substring(0, prefix.Length) == prefix)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Entry point Revit calls for each batch of triggered changes. Only modified ids lead to
        /// any model work; elementsAddedEvent is not called from here. The method ends with a
        /// document regeneration, and it collects elapsed-time text in debugInfo along the way.
        /// </summary>
        public void Execute(Autodesk.Revit.DB.UpdaterData data)
        {
            DateTime d1l = DateTime.Now;
            string debugInfo = "";

            //#Upgrade: Get the element ids of the just changed elements
            ICollection<ElementId> addedElementIds = data.GetAddedElementIds();
            ICollection<ElementId> modifiedElementIds = data.GetModifiedElementIds();

            int addCount = addedElementIds.Count;

            // With no modified ids the method skips straight to the timing text and the
            // regeneration.
            if (modifiedElementIds.Count > 0)
            {

                debugInfo = elementsModifiedEvent(data);


            }
            TimeSpan elapsedSpan = DateTime.Now - d1l;

            // TimeSpan.Seconds and Milliseconds are components, not totals: an elapsed 1.25 s
            // prints as "1s. 250ms.", and 61.25 s would also print "1s. 250ms.".
            debugInfo = debugInfo + "Total in modifiedevent: " + elapsedSpan.Seconds + "s. " + elapsedSpan.Milliseconds + "ms.\n";


            d1l = DateTime.Now;
            // Regenerates the document so that parameter and type changes made above are applied
            // to the model before Revit finishes the updater call.
            data.GetDocument().Regenerate();

            elapsedSpan = DateTime.Now - d1l;
            debugInfo = debugInfo + "Regenerate: " + elapsedSpan.Seconds + "s. " + elapsedSpan.Milliseconds + "ms.\n";
        }

        /// <summary>
        /// Visits every modified id and handles two cases: a FamilyInstance, whose assembly id
        /// comes from CategoryBrowserController.GetAssemblyId, and a FamilySymbol, whose assembly
        /// id for windows and doors is read from the type's assembly parameter. Other element kinds
        /// are ignored. One try block wraps the whole loop, so the first exception stops all
        /// remaining ids and is shown in a dialog. The collected timing text is passed to
        /// BimDebugger.dialog and returned.
        /// </summary>
        private string elementsModifiedEvent(UpdaterData data)
        {

            string returnedDebugInfo = "";
            try
            {
                CategoryBrowserController cbc = new CategoryBrowserController();
                Document doc = data.GetDocument();
                foreach (ElementId updatedId in data.GetModifiedElementIds())
                {
                    bool isGeoChanged = data.IsChangeTriggered(updatedId, Element.GetChangeTypeGeometry());
                    bool isAdded = data.IsChangeTriggered(updatedId, Element.GetChangeTypeElementAddition());
                    bool isAny = data.IsChangeTriggered(updatedId, Element.GetChangeTypeAny()); //All triggers are Any as well
                    Element updated = CollectorUtils.GetElement(doc, updatedId);
                    // The type test picks the branch. Elements that are neither instances nor
                    // types fall through without changes.
                    if (updated is FamilyInstance)
                    {
                        FamilyInstance updatedFi = (FamilyInstance)updated;
                        FamilySymbol updatedFs = updatedFi.Symbol;

                        ElementId updatedsAssemblyId = null;
                        updatedsAssemblyId = CategoryBrowserController.GetAssemblyId(updated);


                        // A null assembly id means the instance has no linked assembly, and it is
                        // left alone.
                        if (updatedsAssemblyId != null)
                        {

                            Element assemblyElement = CollectorUtils.GetElement(doc, updatedsAssemblyId);
                            // The cast throws if the assembly element is not a FamilySymbol. The
                            // outer catch then ends processing of every remaining modified id.
                            FamilySymbol assemblyFs = (FamilySymbol)assemblyElement;
                            DateTime d1 = DateTime.Now;
                            TimeSpan elapsedSpan = DateTime.Now - d1;
                            returnedDebugInfo += "IsWindowEqualTwoTimes: " + elapsedSpan.Seconds + "s. " + elapsedSpan.Milliseconds + "ms.\n";
                            // Work is done only when the sizes differ. IsWindowAndAssemblyEqual
                            // also reports equality when the assembly's own size is near zero.
                            if (!CategoryBrowserController.IsWindowAndAssemblyEqual(updatedId, updatedsAssemblyId, doc))
                            {
                                // When IsWidthAndHeightReadOnlyNoMessageBox returns true for the
                                // assembly, the window goes to
                                // replaceWindowByAssemblyDimensionOneNoTransaction with its id as
                                // an integer, and no other assembly type is searched for or
                                // created.
                                if (CategoryBrowserController.IsWidthAndHeightReadOnlyNoMessageBox(updatedsAssemblyId, doc))
                                {
                                    CategoryBrowserController.replaceWindowByAssemblyDimensionOneNoTransaction
                                        (updatedsAssemblyId, updatedId.IntOrLong(), doc);

                                }
                                else
                                {


                                    double windowLengh = 0;
                                    double windowHeight = 0;
                                    d1 = DateTime.Now;
                                    // Width and height are written back through ref, so the zero
                                    // initial values are replaced by the instance's size.
                                    CategoryBrowserController.GetDimensions(updated, ref windowLengh, ref windowHeight, doc);
                                    // The search is limited to the family of the currently linked
                                    // assembly type, matched on the window's width and height.
                                    FamilySymbol belongingFs = CategoryBrowserController.FindFamilySymbolInFamily(assemblyFs.Family, windowLengh, windowHeight, doc, false);
                                    elapsedSpan = DateTime.Now - d1;
                                    returnedDebugInfo += "GetDimensionsAndFindInFamily: " + elapsedSpan.Seconds + "s. " + elapsedSpan.Milliseconds + "ms.\n"; ;



                                    // When no type of that size exists in the family, a new
                                    // assembly type is created from the instance. Otherwise the
                                    // existing type is linked, so repeated edits to the same size
                                    // reuse one type and do not add duplicates.
                                    if (belongingFs == null)
                                    {

                                        d1 = DateTime.Now;
                                        CategoryBrowserController.CreateNewAssembly(updated, assemblyElement, doc);

                                        elapsedSpan = DateTime.Now - d1;
                                        returnedDebugInfo += "CreateNewAssembly: " + elapsedSpan.Seconds + "s. " + elapsedSpan.Milliseconds + "ms.\n"; ;

                                    }
                                    else
                                    {
                                        CategoryBrowserController.CreateFromExistingAssembly(updatedFi, belongingFs, doc);

                                    }

                                }
                            }
                        }


                    }
                    else if (updated is FamilySymbol)
                    {
                        FamilySymbol updatedFs = (FamilySymbol)updated;
                        ElementId updatedsAssemblyId = null;
                        // For the window and door categories this value is replaced by the type's
                        // assembly parameter below. For any other category the value from
                        // GetAssemblyId is kept.
                        updatedsAssemblyId = CategoryBrowserController.GetAssemblyId(updated);

                        if (updatedFs.Category.Id.IntOrLong() == -2000014)//windows
                        {
                            updatedsAssemblyId = (ElementId)updatedFs.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
                        }
                        else if (updatedFs.Category.Id.IntOrLong() == -2000023)//doors
                        {
                            updatedsAssemblyId = (ElementId)updatedFs.GetParameterValue(DoorAssemblyName.AssemblyParameterName);
                        }

                        if (updatedsAssemblyId != null)
                        {
                            Element assemblyElement = CollectorUtils.GetElement(doc, updatedsAssemblyId);
                            FamilySymbol assemblyFs = (FamilySymbol)assemblyElement;
                            // This is the same decision sequence as the instance branch, but the
                            // element checked is the type itself, so the type's dimensions drive
                            // the choice.
                            if (!CategoryBrowserController.IsWindowAndAssemblyEqual(updatedId, updatedsAssemblyId, doc))
                            {
                                if (CategoryBrowserController.IsWidthAndHeightReadOnlyNoMessageBox(updatedsAssemblyId, doc))
                                {
                                    CategoryBrowserController.replaceWindowByAssemblyDimensionOneNoTransaction(updatedsAssemblyId,
                                        updatedId.IntOrLong(), doc);
                                }
                                else
                                {
                                    double windowLengh = 0;
                                    double windowHeight = 0;
                                    // Dimensions are read from the type. For a FamilySymbol,
                                    // GetDimensions reads both the "instance" and "symbol" values
                                    // from the same element.
                                    CategoryBrowserController.GetDimensions(updatedFs, ref windowLengh, ref windowHeight, doc);
                                    string belongingName = "";
                                    string belongingAssemblyName = "";
                                    ElementNamingUtils.GetNameDimensions(updatedFs, ref belongingName, ref belongingAssemblyName);
                                    FamilySymbol belongingFs = CategoryBrowserController.FindFamilySymbolInFamily(assemblyFs.Family, windowLengh, windowHeight, doc, false);
                                    if (belongingFs == null)
                                    {
                                        CategoryBrowserController.CreateNewAssembly(updatedFs, assemblyElement, doc);
                                    }
                                    else
                                    {
                                        CategoryBrowserController.CreateFromExistingAssembly(updatedFs, belongingFs, doc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message includes the stack trace. Ids after the failing one in this batch
                // are not processed.
                BimDebugger.dialog("Window updater exception 1: " + e.Message + e.StackTrace);

            }
            List<string> dump = new List<string>();
            // Only non-empty timing text is added, so the dialog gets an empty list when nothing
            // was recorded.
            if (returnedDebugInfo != "")
            {
                dump.Add(returnedDebugInfo);
            }
            BimDebugger.dialog(dump);
            return returnedDebugInfo;
        }
        /// <summary>
        /// Points the window or door type's assembly parameter at an existing assembly type inside
        /// its own SubTransaction. For a category other than those two, the SubTransaction is still
        /// started and committed, but nothing is changed.
        /// </summary>
        private void CreateFromExistingAssembly(FamilySymbol windowElement, FamilySymbol newAssemblyType, Document doc)
        {
            SubTransaction t = new SubTransaction(doc);
            t.Start();
            if (windowElement.Category.Id.IntOrLong() == -2000014)//windows
            {
                windowElement.SetParameterValue(WindowsAssemblyName.AssemblyParameterName, newAssemblyType.Id);
            }
            else if (windowElement.Category.Id.IntOrLong() == -2000023)//doors
            {
                windowElement.SetParameterValue(DoorAssemblyName.AssemblyParameterName, newAssemblyType.Id);
            }

            t.Commit();
        }
        //windows added
        /// <summary>
        /// Changes window assembly type to match the window if needed. Do not use elementsaddedevent, use elements modifiedevent.
        /// </summary>
        public void elementsAddedEvent(UpdaterData data)
        {

            // For each added window or door instance, reads the type's assembly parameter. If the
            // size of the linked assembly type differs, it finds or duplicates an assembly type of
            // the instance's size and re-points the parameter to it; if the sizes match, it writes
            // the same assembly id back. Any exception ends the whole loop.
            try
            {
                Document doc = data.GetDocument();
                foreach (ElementId addedId in data.GetAddedElementIds())
                {
                    Element added = CollectorUtils.GetElement(doc, addedId);
                    if (added is FamilyInstance)
                    {
                        FamilySymbol addedFs = ((FamilyInstance)added).Symbol;

                        ElementId addedsAssemblyId = null;
                        // The window or door category decides which assembly parameter name is
                        // read. For other categories the id stays null and the instance is
                        // skipped.
                        if (addedFs.Category.Id.IntOrLong() == -2000014)//windows
                        {
                            addedsAssemblyId = (ElementId)addedFs.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
                        }
                        else if (addedFs.Category.Id.IntOrLong() == -2000023)//doors
                        {
                            addedsAssemblyId = (ElementId)addedFs.GetParameterValue(DoorAssemblyName.AssemblyParameterName);
                        }

                        if (addedsAssemblyId != null)
                        {
                            FamilySymbol minorFs = (FamilySymbol)CollectorUtils.GetElement(doc, addedsAssemblyId);
                            if (!IsWindowAndAssemblyEqual(addedId, addedsAssemblyId, doc))
                            {

                                // Both instance and type values are read because either one can
                                // hold the size. The instance value wins unless both of its
                                // dimensions are exactly 0.
                                double addedWidth = (double)added.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
                                double addedHeight = (double)added.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);
                                double addedSymbolWidth = (double)addedFs.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
                                double addedSymbolHeight = (double)addedFs.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);

                                Family elementFamily = minorFs.Family;
                                double newWidth;
                                double newHeight;
                                // Example: the instance reports 0 and 0 and the type reports 1.2
                                // and 2.1, so newWidth and newHeight become 1.2 and 2.1. An
                                // instance reporting 0 and 2.1 keeps its own values.
                                if (addedWidth == 0 && addedHeight == 0)
                                {
                                    newWidth = addedSymbolWidth;
                                    newHeight = addedSymbolHeight;
                                }
                                else
                                {
                                    newWidth = addedWidth;
                                    newHeight = addedHeight;
                                }
                                var instStrWidth = added.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
                                var instStrHeight = added.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();
                                var strWidth = addedFs.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
                                var strHeight = addedFs.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();
                                string strWidthFin, strHeightFin;
                                // The display strings follow the same fallback, checked for both
                                // decimal separators. Only the width string is tested, and the
                                // result selects both strings: an instance width shown as "0,0"
                                // makes both width and height come from the type strings.
                                if (instStrWidth == "0.0" || instStrWidth == "0,0")
                                {
                                    strWidthFin = strWidth;
                                    strHeightFin = strHeight;
                                }
                                else
                                {
                                    strWidthFin = instStrWidth;
                                    strHeightFin = instStrHeight;
                                }
                                // find old symbol with the right size and parameters i.e. previous length and Heigth parameters
                                FamilySymbol newFs = null;
                                // The first type in the family's Symbols() order that is within
                                // 0.0001 of both target dimensions is reused. Later matches are
                                // never considered.
                                foreach (FamilySymbol fs in elementFamily.Symbols())
                                {
                                    var curSumbolWidth = (double)fs.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
                                    var curSymbolHeight = (double)fs.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);
                                    if (Math.Abs(newWidth - curSumbolWidth) <= 0.0001 &&
                                        Math.Abs(newHeight - curSymbolHeight) <= 0.0001)
                                    {
                                        newFs = fs;
                                        break;
                                    }

                                }


                                if (newFs == null)
                                {
                                    //create new symbol with wanted size and parameters
                                    string unitName = string.Empty, unitAddin = string.Empty, xSigneratorSymbol = string.Empty;


                                    // Fills unitAddin, unitName and the separator symbol from the
                                    // linked assembly type's name; the name pattern for the new
                                    // type is taken from there.
                                    CategoryBrowserController.FindUnitNameAddin(minorFs.Name, ref unitAddin, ref unitName, ref xSigneratorSymbol);

                                    // An empty separator falls back to "x", so a name such as
                                    // "1200x2100" is still formed.
                                    if (xSigneratorSymbol == "") xSigneratorSymbol = "x";

                                    // Default cut positions are the full string lengths, so
                                    // strings with no separator are used whole.
                                    int lengthLastDot = strWidthFin.Length;
                                    int heigthLastDot = strHeightFin.Length;
                                    try
                                    {
                                        int lengthLastPoint = strWidthFin.LastIndexOf('.');
                                        int heightLastPoint = strHeightFin.LastIndexOf('.');
                                        int lengthLasComma = strWidthFin.LastIndexOf(',');
                                        int heightLastComma = strHeightFin.LastIndexOf(',');
                                        // The separator is chosen from the width string: its last
                                        // '.' if it has one, otherwise its last ','. The height is
                                        // cut at the same kind of separator. Example: "1200.0" and
                                        // "2100.0" cut at index 4, giving "1200" and "2100".
                                        if (lengthLastPoint == -1)
                                        {
                                            if (lengthLasComma != -1)
                                            {
                                                lengthLastDot = lengthLasComma;
                                                heigthLastDot = heightLastComma;
                                            }
                                        }
                                        else
                                        {
                                            lengthLastDot = lengthLastPoint;
                                            heigthLastDot = heightLastPoint;
                                        }
                                    }
                                    catch
                                    {
                                    }


                                    string split1 = string.Empty;
                                    //Format family name
                                    if (unitAddin.Length > 0)
                                    {
                                        // Spaces are stripped from a non-empty unitAddin. If
                                        // nothing else is left, it becomes a single space, which
                                        // selects the spaced layout below. Example: "  " becomes "
                                        // ", while " _ " becomes "_".
                                        unitAddin = unitAddin.Replace(" ", "");
                                        if (unitAddin == "")

                                            unitAddin = " ";
                                    }
                                    if (unitAddin == " ")
                                    {
                                        // Spaced layout: with unitAddin " ", separator "x" and an
                                        // empty unitName, widths "1200" and "2100" give "1200 x
                                        // 2100".
                                        split1 = strWidthFin.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + unitAddin + strHeightFin.Substring(0, heigthLastDot) + unitName;

                                    }
                                    else
                                    {
                                        // Unspaced layout: unitAddin is placed only before the
                                        // separator. With an empty unitAddin and unitName the
                                        // result is "1200x2100".
                                        split1 = strWidthFin.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + strHeightFin.Substring(0, heigthLastDot) + unitName;
                                    }


                                    // The new type is a duplicate of the linked assembly type, so
                                    // it inherits that type's other parameters and then gets the
                                    // new size.
                                    bool isValid = FamilySymbolUtilities.IsFamilyTypeNameValid(split1, minorFs.Family);
                                    if (isValid)
                                    {
                                        newFs = (FamilySymbol)minorFs.Duplicate(split1);
                                    }
                                    else
                                    {
                                        // When the name is not valid in the family, a numeric
                                        // suffix is added and increased until it is accepted.
                                        // Example: "1200x2100" is rejected, then "1200x2100 1" is
                                        // tried, then "1200x2100 2", and so on. The loop ends only
                                        // when a valid name is found.
                                        int startsWith = 1;
                                        string newName1 = split1;
                                        newName1 += ' ' + startsWith.ToString();

                                        while (!FamilySymbolUtilities.IsFamilyTypeNameValid(newName1, minorFs.Family))
                                        {
                                            newName1 = split1;
                                            startsWith++;
                                            newName1 += ' ' + startsWith.ToString();

                                        }
                                        newFs = (FamilySymbol)minorFs.Duplicate(newName1);

                                    }

                                }

                                //Format family data
                                newFs.SetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM, newWidth);
                                // The size is written to the found or new type before the
                                // SubTransaction below starts. A found type already matches within
                                // 0.0001, so for it this rewrites almost the same values.
                                newFs.SetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM, newHeight);

                                //Family update window parameter

                                SubTransaction t = new SubTransaction(doc);
                                // The window or door type's assembly parameter is re-pointed to
                                // the type of the right size, inside its own SubTransaction.
                                t.Start();
                                if (addedFs.Category.Id.IntOrLong() == -2000014)//windows
                                {
                                    addedFs.SetParameterValue(WindowsAssemblyName.AssemblyParameterName, newFs.Id);
                                }
                                else if (addedFs.Category.Id.IntOrLong() == -2000023)//doors
                                {
                                    addedFs.SetParameterValue(DoorAssemblyName.AssemblyParameterName, newFs.Id);
                                }
                                t.Commit();
                            }
                            else
                            {
                                // The sizes already match, so the current assembly id is written
                                // back unchanged, again by category.
                                SubTransaction t = new SubTransaction(doc);
                                t.Start();
                                if (addedFs.Category.Id.IntOrLong() == -2000014)//windows
                                {
                                    addedFs.SetParameterValue(WindowsAssemblyName.AssemblyParameterName, minorFs.Id);
                                }
                                else if (addedFs.Category.Id.IntOrLong() == -2000023)//doors
                                {
                                    addedFs.SetParameterValue(DoorAssemblyName.AssemblyParameterName, minorFs.Id);
                                }
                                t.Commit();
                            }
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // The number in the message tells this failure apart from the one in
                // elementsModifiedEvent. The remaining added ids are skipped.
                BimDebugger.dialog("Window updater exception 2: " + e.Message + e.StackTrace);
            }
        }

        #region Unit test friendly methods

        /// <summary>
        /// Follows SuperComponent links recursively and returns the outermost nesting parent, or
        /// the instance itself if it is not nested. Example: A nested in B, nested in C, returns C.
        /// Each parent is cast to FamilyInstance.
        /// </summary>
        Element GetSuperSuperComponent(FamilyInstance windowFi)
        {
            Element lastSuperComponent = windowFi;

            if (windowFi.SuperComponent != null)
            {
                FamilyInstance suCoFi = (FamilyInstance)windowFi.SuperComponent;
                lastSuperComponent = GetSuperSuperComponent(suCoFi);
            }

            return lastSuperComponent;
        }



        /// <summary>
        /// Builds a type name from width and height text, using the unit parts parsed from the
        /// assembly type's name. It follows the same separator and unitAddin rules as the inline
        /// naming in elementsAddedEvent, plus a guard on the cut positions.
        /// </summary>
        string FormatName(FamilySymbol assemblyFS, string nameLength, string nameHeigth)
        {
            string unitName = string.Empty, unitAddin = string.Empty, xSigneratorSymbol = string.Empty;


            CategoryBrowserController.FindUnitNameAddin(assemblyFS.Name, ref unitAddin, ref unitName, ref xSigneratorSymbol);

            if (xSigneratorSymbol == "") xSigneratorSymbol = "x";
            int lengthLastDot = nameLength.Length;
            int heigthLastDot = nameHeigth.Length;
            try
            {
                int lengthLastPoint = nameLength.LastIndexOf('.');
                int heightLastPoint = nameHeigth.LastIndexOf('.');
                int lengthLasComma = nameLength.LastIndexOf(',');
                int heightLastComma = nameHeigth.LastIndexOf(',');
                // The width string decides whether '.' or ',' is used. A height string without
                // that separator gives a position of -1, which the guard below catches.
                if (lengthLastPoint == -1)
                {
                    if (lengthLasComma != -1)
                    {
                        lengthLastDot = lengthLasComma;
                        heigthLastDot = heightLastComma;
                    }
                }
                else
                {
                    lengthLastDot = lengthLastPoint;
                    heigthLastDot = heightLastPoint;
                }
            }
            catch
            {
            }

            string split1 = string.Empty;
            //Format family name
            if (unitAddin.Length > 0)
            {
                unitAddin = unitAddin.Replace(" ", "");
                if (unitAddin == "")

                    unitAddin = " ";
            }
            // Cutting happens only when both positions are above zero. A position of 0 (a leading
            // separator) or -1 (separator missing in the height) sends the method to the uncut
            // branch.
            if (unitAddin == " " && lengthLastDot > 0 && heigthLastDot > 0)
            {
                split1 = nameLength.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + unitAddin + nameHeigth.Substring(0, heigthLastDot) + unitName;
            }
            else if (lengthLastDot > 0 && heigthLastDot > 0)
            {
                split1 = nameLength.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + nameHeigth.Substring(0, heigthLastDot) + unitName;
            }
            else
            {
                // Fallback example: nameLength ".5" gives position 0, so the full strings are
                // used, such as ".5x2100.0" when unitAddin is empty.
                split1 = nameLength + unitAddin + xSigneratorSymbol + nameHeigth + unitName;
            }


            return split1;
        }
        /// <summary>
        /// Gathers the window's id, formatted name, type width and height, host, location point and
        /// a second point along the host wall's facing direction into an ElementInsertionInfo. Both
        /// size and name come from the instance's type, not from the instance.
        /// </summary>
        ElementInsertionInfo GetWindowInsertInfo(ElementId windowId, Document doc)
        {
            FamilyInstance windowFi = (FamilyInstance)CollectorUtils.GetElement(doc, windowId);
            Element windowElement = (Element)windowFi.Symbol;



            var instStrWidth = windowElement.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
            var instStrHeight = windowElement.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();
            double addedWidth = (double)windowElement.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
            double addedHeight = (double)windowElement.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);

            int lengthLastDot = 0;
            int heigthLastDot = 0;

            int lengthLastPoint = instStrWidth.LastIndexOf('.');
            int heightLastPoint = instStrHeight.LastIndexOf('.');
            int lengthLasComma = instStrWidth.LastIndexOf(',');
            int heightLastComma = instStrHeight.LastIndexOf(',');
            // The cut position is the last '.' of the width text, or its last ',' if there is
            // none. The height uses the same kind of separator.
            if (lengthLastPoint == -1)
            {
                lengthLastDot = lengthLasComma;
                heigthLastDot = heightLastComma;

            }
            else
            {
                lengthLastDot = lengthLastPoint;
                heigthLastDot = heightLastPoint;

            }

            string oldWindowName = instStrWidth.Substring(0, lengthLastDot) + " x " + instStrHeight.Substring(0, heigthLastDot);


            //Format name
            string unitName = string.Empty, unitAddin = string.Empty, xSigneratorSymbol = string.Empty;


            CategoryBrowserController.FindUnitNameAddin(windowElement.Name, ref unitAddin, ref unitName, ref xSigneratorSymbol);

            if (xSigneratorSymbol == "") xSigneratorSymbol = "x";

            //Format family name
            if (unitAddin.Length > 0)
            {
                unitAddin = unitAddin.Replace(" ", "");
                if (unitAddin == "")

                    unitAddin = " ";
            }
            // The name follows the same unitAddin rules as FormatName and replaces the plain " x "
            // form built just above.
            if (unitAddin == " ")
            {
                oldWindowName = instStrWidth.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + unitAddin + instStrHeight.Substring(0, heigthLastDot) + unitName;

            }
            else
            {
                oldWindowName = instStrWidth.Substring(0, lengthLastDot) + unitAddin + xSigneratorSymbol + instStrHeight.Substring(0, heigthLastDot) + unitName;
            }

            // The instance must have a point location. The same point is used for both
            // InsertionPoint and TempLinePoint1.
            var insertionPoint = ((windowFi.Location as LocationPoint).Point);
            ElementInsertionInfo eii = new ElementInsertionInfo
            {
                Id = windowFi.Id,
                Name = oldWindowName,
                Length = addedWidth,
                Heigth = addedHeight,
                Host = windowFi.Host,
                InsertionPoint = insertionPoint,
                TempLinePoint1 = insertionPoint
            };
            /* Identify insertion point normal based on the windows/doors
             * If the window is added in wall: Normal of the wall
            */
            XYZ insertionNormal = new XYZ(0, 0, 0);
            // For a hosted window, the second point is the insertion point moved 10 internal units
            // (feet) along the host wall's Orientation. Example: point (5,0,0) with orientation
            // (0,1,0) gives (5,10,0). An unhosted window keeps the origin. The host is cast to
            // Wall.
            if (windowFi.Host != null)
            {
                XYZ windowNormal = ((Wall)windowFi.Host).Orientation;
                insertionNormal = new XYZ(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);
                insertionNormal += windowNormal * 10;
            }

            eii.TempLinePoint2 = insertionNormal;
            return eii;
        }
        /// <summary>
        /// Compares window and assembly and returns
        /// true in case they are equal
        /// false otherwise
        /// </summary>
        public bool IsWindowAndAssemblyEqual(ElementId windowId, ElementId assemblyId, Document doc)
        {
            // Treats the two as equal when either assembly dimension is at most 0.1, so an
            // assembly without a usable size never causes a change. Otherwise both dimensions must
            // agree within 0.0001. Example: window 1.2 and assembly 1.20005 are equal; window 1.2
            // and assembly 1.3 are not.
            Element window = CollectorUtils.GetElement(doc, windowId);
            Element assembly = CollectorUtils.GetElement(doc, assemblyId);

            double winWidth = 0;
            double winHeight = 0;

            double assWidth = 0;
            double assHeight = 0;
            GetDimensions(window, ref winWidth, ref winHeight);
            GetDimensions(assembly, ref assWidth, ref assHeight);

            if ((assWidth <= 0.1) || (assHeight <= 0.1))
            {
                return true;
            }
            if (Math.Abs(winWidth - assWidth) <= 0.0001 && Math.Abs(winHeight - assHeight) <= 0.0001)
            {
                return true;
            }
            return false;


        }

        /// <summary>
        /// Compares window and assembty and returns
        /// true in case they are equal
        /// false in case the window is not belonging to the found assembly
        /// Reads the width and heigth of window and assembly 
        /// as parameters or symbol parametters
        /// </summary>
        /// <param name="window">FamilySymbol of window to find assembly</param>
        /// <param name="assemblyId">ElementId of assembly to find window</param>
        /// <param name="doc">Current document</param>
        public bool IsWindowAndAssemblyEqual(FamilySymbol window, ElementId assemblyId, Document doc)
        {
            // Same rule as the id-based overload, but the window is passed as a type, so only the
            // assembly needs to be fetched from the document.
            Element assembly = CollectorUtils.GetElement(doc, assemblyId);

            double winWidth = 0;
            double winHeight = 0;
            double assWidth = 0;
            double assHeight = 0;
            GetDimensions(window, ref winWidth, ref winHeight);
            GetDimensions(assembly, ref assWidth, ref assHeight);
            if ((assWidth <= 0.1) || (assHeight <= 0.1))
            {
                return true;
            }
            if (Math.Abs(winWidth - assWidth) <= 0.0001 && Math.Abs(winHeight - assHeight) <= 0.0001)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the width and height of window oä assembly,
        ///  no matter if the window or assembly is FamilyInstance or FamilySymbol 
        /// </summary>
        public void GetDimensions(Element windowElement, ref double windowWidth, ref double windowHeight)
        {
            // The element must be a FamilySymbol or a FamilyInstance; otherwise windowFS stays
            // null. For a type, both the "instance" and "symbol" reads use the same element.
            FamilySymbol windowFS = null;

            if (windowElement is FamilySymbol)
            {
                windowFS = (FamilySymbol)windowElement;
            }
            if (windowElement is FamilyInstance)
            {
                windowFS = ((FamilyInstance)windowElement).Symbol;
            }

            double instanceWidth = (double)windowElement.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
            double instanceHeight = (double)windowElement.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);
            double symbolWidth = (double)windowFS.GetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM);
            double symbolHeight = (double)windowFS.GetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM);

            // Example: the instance gives 0 and 0 and its type gives 0.9 and 2.0, so the outputs
            // are 0.9 and 2.0. A nonzero value in either instance dimension keeps the instance
            // values.
            if (instanceWidth == 0 && instanceHeight == 0)
            {
                windowWidth = symbolWidth;
                windowHeight = symbolHeight;
            }
            else
            {
                windowWidth = instanceWidth;
                windowHeight = instanceHeight;
            }
        }

        /// <summary>
        /// Duplicates the assembly type under a name built from the window's name dimensions, with
        /// a numeric suffix if needed. It then sets the new type's width and height to the window's
        /// size and points both the window's type and the window instance at it. windowElement must
        /// be a FamilyInstance, because it is cast before the parameters are set.
        /// </summary>
        public void CreateNewAssembly(Element windowElement, Element assemblyElement, Document doc)
        {
            //Get Element FamilySymbol and Family
            FamilySymbol assemblyFS = (FamilySymbol)assemblyElement;
            Family elementFamily = assemblyFS.Family;


            double windowTypeWidth = 0;
            double windowTypeHeight = 0;
            // "0.0" is the starting text, used if ElementNamingUtils.GetNameDimensions leaves the
            // ref strings unchanged.
            string nameDimensionLength = "0.0";
            string nameDimensionHeigth = "0.0";

            GetDimensions(windowElement, ref windowTypeWidth, ref windowTypeHeight);
            ElementNamingUtils.GetNameDimensions(windowElement, ref nameDimensionLength, ref nameDimensionHeigth);


            string newNameOfType = FormatName(assemblyFS, nameDimensionLength, nameDimensionHeigth);

            FamilySymbol newFs = null;

            if (FamilySymbolUtilities.IsFamilyTypeNameValid(newNameOfType, elementFamily))
            {
                newFs = (FamilySymbol)assemblyFS.Duplicate(newNameOfType);
            }
            else
            {
                // Same suffix search as in elementsAddedEvent: " 1", " 2", and so on, until
                // IsFamilyTypeNameValid accepts the name in the assembly's family.
                int startsWith = 1;
                string newName1 = newNameOfType;
                newName1 += ' ' + startsWith.ToString();
                while (!FamilySymbolUtilities.IsFamilyTypeNameValid(newName1, elementFamily))
                {
                    newName1 = newNameOfType;
                    startsWith++;
                    newName1 += ' ' + startsWith.ToString();

                }
                newFs = (FamilySymbol)assemblyFS.Duplicate(newName1);

            }

            //Format family data
            //New transaction in order to avoid one window both adding window and changing its assembly at the same time
            SubTransaction t = new SubTransaction(doc);
            t.Start();
            newFs.SetParameterValue(BuiltInParameter.FAMILY_WIDTH_PARAM, windowTypeWidth);
            newFs.SetParameterValue(BuiltInParameter.FAMILY_HEIGHT_PARAM, windowTypeHeight);


            //Family update window parameter
            FamilyInstance windowFi = (FamilyInstance)windowElement;
            // The assembly parameter is set on the type and also on the instance, so both point at
            // the new assembly type.
            if (windowFi.Symbol.Category.Id.IntOrLong() == -2000014)//windows
            {
                windowFi.Symbol.SetParameterValue(WindowsAssemblyName.AssemblyParameterName, newFs.Id);
                windowFi.SetParameterValue(WindowsAssemblyName.AssemblyParameterName, newFs.Id);
            }
            else if (windowFi.Symbol.Category.Id.IntOrLong() == -2000023)//doors
            {
                windowFi.Symbol.SetParameterValue(DoorAssemblyName.AssemblyParameterName, newFs.Id);
                windowFi.SetParameterValue(DoorAssemblyName.AssemblyParameterName, newFs.Id);
            }
            t.Commit();
        }

        /// <summary>
        /// Builds a type name from the type's own width and height display strings, with the
        /// decimals cut off when both strings use the same separator. Example: "1200.0" and
        /// "2100.0" with an empty unitAddin and unitName give "1200x2100".
        /// </summary>
        string FormatDefaultName(FamilySymbol elementFs)
        {
            string unitName = string.Empty, unitAddin = string.Empty, xSigneratorSymbol = string.Empty;
            // The numeric values are passed to getWithoutEmptyDecimals together with the display
            // strings. Only the strings are changed there.
            double windowTypeWidth = elementFs.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble();
            double windowTypeHeight = elementFs.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble();
            string widthAsString = elementFs.GetParameter(BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
            string heigthAsString = elementFs.GetParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();



            getWithoutEmptyDecimals(windowTypeWidth, windowTypeHeight, ref widthAsString, ref heigthAsString);


            CategoryBrowserController.FindUnitNameAddin(elementFs.Name, ref unitAddin, ref unitName, ref xSigneratorSymbol);

            if (xSigneratorSymbol == "") xSigneratorSymbol = "x";
            //Format family name
            string split1 = string.Empty;
            if (unitAddin.Length > 0)
            {
                unitAddin = unitAddin.Replace(" ", "");
                if (unitAddin == "")

                    unitAddin = " ";
            }
            if (unitAddin == " ")
            {
                split1 = widthAsString + unitAddin + xSigneratorSymbol + unitAddin + heigthAsString + unitName;

            }
            else
            {
                split1 = widthAsString + unitAddin + xSigneratorSymbol + heigthAsString + unitName;
            }

            return split1;
        }






        /// <summary>
        /// This method cuts off the decimals of both value strings,
        /// if both strings contain a decimal separator.
        /// I.e. if the strings are 1100.0 and 2100.0, the function gives 1100 and 2100.
        /// </summary>
        public void getWithoutEmptyDecimals(double number1, double number2, ref string stringNumber1, ref string stringNumber2)
        {



            var strN1 = number1.ToString();
            var strN2 = number2.ToString();

            int lengthLastDot = strN1.Length;
            int heigthLastDot = strN2.Length;
            int lengthLastPoint = strN1.Length;
            int heigthLastPoint = strN2.Length;
            // Commas are checked first, then points. Each string is cut at its last separator,
            // whatever digits follow, so "1200.5" also becomes "1200". Mixed separators, such as
            // "1200,0" and "2100.0", or a separator in only one string leave both strings
            // unchanged.
            lengthLastDot = stringNumber1.LastIndexOf(",");
            heigthLastDot = stringNumber2.LastIndexOf(",");
            lengthLastPoint = stringNumber1.LastIndexOf(".");
            heigthLastPoint = stringNumber2.LastIndexOf(".");

            // Both strings must contain the same decimal separator
            if (lengthLastDot != -1 && heigthLastDot != -1)
            {
                stringNumber1 = stringNumber1.Substring(0, lengthLastDot);
                stringNumber2 = stringNumber2.Substring(0, heigthLastDot);
            }
            else if (lengthLastPoint != -1 && heigthLastPoint != -1)
            {
                stringNumber1 = stringNumber1.Substring(0, lengthLastPoint);
                stringNumber2 = stringNumber2.Substring(0, heigthLastPoint);
            }
        }
        #endregion

        #region updater

        public string GetAdditionalInformation()
        {
            // Text Revit shows alongside the updater name, for example when a document needs this
            // updater.
            return "Automatically call assembly replacing";
        }

        public ChangePriority GetChangePriority()
        {
            // The priority tells Revit where this updater runs relative to other updaters in the
            // same transaction.
            return ChangePriority.DoorsOpeningsWindows;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }
        public string GetUpdaterName()
        {
            return "Window's and door's assembly updater";
        }


        /// <summary>
        /// Builds an instance and registers it only when its id is not yet registered, so repeated
        /// calls do not add duplicate triggers. The second argument to RegisterUpdater marks the
        /// updater optional, so documents can open without warnings when the add-in is not loaded.
        /// Triggers fire only on geometry changes of window or door elements; wallFilter holds the
        /// window filter.
        /// </summary>
        public static void RegisterUpdater(AddInId addInId)
        {
            IUpdater updater = new WindowUpdater(addInId);

            // Registering the updater is required.
            // However, note that enabling it for new projects is NOT required here.

            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);

                // Windows
                ElementFilter wallFilter = new ElementCategoryFilter(BuiltInCategory.OST_Windows);

                // Doors
                ElementFilter doorFilter = new ElementCategoryFilter(BuiltInCategory.OST_Doors);

                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), wallFilter, Element.GetChangeTypeGeometry());

                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), doorFilter, Element.GetChangeTypeGeometry());
            }
        }

        public static void UnregisterUpdater(
                  AddInId addInId)
        {
            // A new instance has the same UpdaterId as the registered one, so it can be used to
            // look up and remove that registration. Nothing happens if the updater is not
            // registered.
            IUpdater updater = new WindowUpdater(addInId);
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
        }


        #endregion

    }
}
