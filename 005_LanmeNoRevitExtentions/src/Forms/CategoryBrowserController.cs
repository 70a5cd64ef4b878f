/*
 * Replaces the type of selected windows, doors, skylights or curtain walls in the active Revit
 * document with a type chosen in a WinForms dialog, and keeps each window's linked assembly type
 * sized to match it. Event handlers store the picked element, the assembly and the option flags in
 * fields, and an Initialize overload must run before any of them. Each replace path first gathers
 * insertion data for every target, then handles each element in its own Transaction: it finds or
 * duplicates a FamilySymbol of matching project-unit size, retypes or places the instance, and
 * links or creates the assembly type. New names come either from a stored NewTypeNaming setting or
 * from a width-by-height pattern taken from an existing type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Ac.Mui;

using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.ExplodeWall;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using ApplicationData = LanmeNo.Utilities.AppDomainUtils.ApplicationData;
using CheckBox = System.Windows.Forms.CheckBox;
using Form = System.Windows.Forms.Form;
using ListView = System.Windows.Forms.ListView;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;

namespace LanmeNo.Revit.Extentions.Forms
{
    #region +++BIDController+++
    /// <summary>
    /// Holds the dialog's selection between event handler calls. All state lives in instance
    /// fields, so one controller serves one dialog, and its methods act on whatever the handlers
    /// stored last.
    /// </summary>
    public class CategoryBrowserController
    {
        /// <summary>
        /// Every method reads the document through _uiApp.ActiveUIDocument at call time, so the
        /// changes go to the document that is active when a handler fires, not to the one that was
        /// active at Initialize.
        /// </summary>
        UIApplication _uiApp = null;
        #region +++Selected VARS+++

        /// <summary>
        /// Filled by itemSelected from the Tag of a single selected list item. The replace handlers
        /// pass it on as the target, and the replace methods cast that element to FamilySymbol, so
        /// the list must carry type ids. It stays null until an item is chosen.
        /// </summary>
        ElementId _selectedElementId = null;
        /// <summary>
        /// Filled by assemblySelected or SelectedAssemblyChanged from a list item's Tag. While it
        /// is null, the assembly replace paths skip replacement and only run
        /// FixSelectedWindowsAssemblys over the current selection.
        /// </summary>
        ElementId _selectedAssemblyId = null;
        /// <summary>
        /// Ids of the elements to replace or resize, kept as long values and turned back into
        /// elements through CollectorUtils.GetElement or ElementIdWrapper.Create. The four-argument
        /// Initialize sets it, and each Resize method and the list overload of
        /// FixSelectedWindowsAssemblys replace it with their own argument.
        /// </summary>
        List<long> _selectedElementsIds = null;
        /// <summary>
        /// The replace methods close this form when they finish, so the four-argument Initialize
        /// must have set it before any replace handler runs.
        /// </summary>
        Form _BIDForm = null;
        public int selectedWindowElementIntId;
        /// <summary>
        /// Each replace method declares a local NewTypeNaming variable with this same name and
        /// reads that local, not this field.
        /// </summary>
        public NewTypeNaming ntn = null;
        /// <summary>
        /// When false, the curtain-wall replace methods delete each curtain wall before placing its
        /// window. When true, the wall stays and the window is placed in addition to it. It is set
        /// through SetAddWindow.
        /// </summary>
        private bool addWindow = false;
        /// <summary>
        /// Chooses between the paired methods a replace handler can call. True keeps each element's
        /// current width and height; false keeps the size of the chosen type. It starts as true and
        /// follows the checkbox through cbKeepOldDimensionsCheckedChanged.
        /// </summary>
        public bool keepOldDimensions = true;
        #endregion

        #region +++ initialize and item selected +++
        /// <summary>
        /// Construction does nothing; the controller can only be used after one of the Initialize
        /// overloads has stored the UIApplication.
        /// </summary>
        public CategoryBrowserController()
        {

        }

        /// <summary>
        /// Stores the application, the dialog and the selection for the replace paths. The list is
        /// kept by reference, so later edits the caller makes to it are seen here. The Resize
        /// methods reassign the field and leave the caller's list untouched.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<long> selectedElementsIds, Form parentForm)
        {
            _uiApp = uiApp;
            _BIDForm = parentForm;
            _selectedElementsIds = selectedElementsIds;
        }
        /// <summary>
        /// Sets only the application. That is enough for the Resize methods and for
        /// FixSelectedWindowsAssemblys(List), because they receive their ids as an argument and
        /// store them before use. The replace handlers still need the four-argument overload.
        /// </summary>
        public void Initialize(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Records the list item as the target type only when exactly one item is selected. When
        /// the selection becomes empty or holds several items, the earlier id is kept rather than
        /// cleared.
        /// </summary>
        public void itemSelected(object sender, EventArgs e)
        {
            // This is a direct cast, so wiring the handler to anything other than a ListView
            // throws InvalidCastException.
            var lb = (ListView)sender;
            if (lb.SelectedItems.Count == 1)
            {
                _selectedElementId = (ElementId)lb.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Copies the checkbox state into keepOldDimensions, which decides the method each replace
        /// handler calls.
        /// </summary>
        public void cbKeepOldDimensionsCheckedChanged(object sender, EventArgs e)
        {
            keepOldDimensions = ((CheckBox)sender).Checked;
        }
        #endregion

        #region +++ EDIT FAMILY  +++
        public void editFamilyCall(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stores the choice for replaceCurtainWallWithWindowCall, which passes it to both
        /// curtain-wall replace methods.
        /// </summary>
        public void SetAddWindow(bool value)
        {
            addWindow = value;
        }
        #endregion
        #region +++REPLACE WINDOW BY WINDOW +++
        /// <summary>
        /// Routes to the method that keeps each window's current size when keepOldDimensions is
        /// true, and to the one that takes the chosen type's size otherwise. Both act on every id
        /// in _selectedElementsIds.
        /// </summary>
        public void replaceWithWindowCall(object sender, EventArgs e)
        {
            if (keepOldDimensions)
            {
                replaceWithWindowOldDimension(_selectedElementId);
                return;
            }
            replaceWithWindowNewDimension(_selectedElementId);

        }

        /// <summary>
        /// Switches each selected instance to the chosen type and keeps that type's own dimensions.
        /// The location, rotation, host and orientation of every instance are read before anything
        /// changes. Each instance then gets its own Transaction: it is retyped in place when the
        /// old and new families host the same way, or a new free-standing instance is placed when
        /// only the chosen family has no host. Last, a linked assembly whose size no longer matches
        /// is replaced by a newly created assembly type.
        /// </summary>
        public void replaceWithWindowNewDimension(ElementId selectedElementId)
        {
            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            // Collected before the transaction loop, so the placement data comes from the
            // instances as they were before any of them changed.
            List<SelectedElementsInfo> listSEI = new List<SelectedElementsInfo>();
            foreach (long id in _selectedElementsIds)
            {

                Element el = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, id);
                // The direct casts expect every selected id to name a point-based FamilyInstance.
                FamilyInstance fi = (FamilyInstance)el;

                LocationPoint lp = fi.Location as LocationPoint;
                double rotation = lp.Rotation;
                Autodesk.Revit.DB.XYZ facingOrientation = fi.FacingOrientation;

                listSEI.Add(new SelectedElementsInfo(el.Id, lp.Point, fi.Host, facingOrientation, rotation, fi.HandOrientation));
            }
            // The target may be given as a type or as an instance; this block only takes its
            // family.
            Element oldWindowElement = CollectorUtils.GetElement(doc, selectedElementId);
            Family oldWindowFamily;
            if (oldWindowElement is FamilySymbol)
            {
                FamilySymbol oldWindowFamilysymbolF = (FamilySymbol)oldWindowElement;
                oldWindowFamily = oldWindowFamilysymbolF.Family;
            }
            else
            {
                if (oldWindowElement is FamilyInstance)
                {
                    FamilyInstance oldWindowFamilysymbolF = (FamilyInstance)oldWindowElement;
                    oldWindowFamily = oldWindowFamilysymbolF.Symbol.Family;
                }
            }
            // From here on the target is handled as a FamilySymbol. Its family's hosting behaviour
            // is read once and compared with each instance's family inside the loop.
            FamilySymbol oldWindowFamilysymbol = (FamilySymbol)oldWindowElement;
            Family oldFam = oldWindowFamilysymbol.Family;
            FamilyHostingBehavior hostBeh2 = (FamilyHostingBehavior)ParameterUtilsAc.GetParameterValue(oldFam, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            List<long> selectedWindowsIdsTemp = new List<long>();

            foreach (SelectedElementsInfo info in listSEI)
            {
                // One Transaction per instance, named after its id, so each replacement is its own
                // undo step and a rollback affects only that instance.
                Transaction tran = new Transaction(doc, info.Id.ToString());

                FailureHandlingOptions failureOptions = tran.GetFailureHandlingOptions();
                // Failures raised while this transaction commits go through
                // CantReplaceWarningSwallower. SetClearAfterRollback(true) drops the posted
                // failure messages if the transaction is rolled back.
                failureOptions.SetFailuresPreprocessor(new CantReplaceWarningSwallower());
                failureOptions.SetClearAfterRollback(true);
                tran.SetFailureHandlingOptions(failureOptions);
                try
                {
                    // Start sits in a try block, so an exception there does not end the loop for
                    // the remaining instances.
                    tran.Start();
                }
                catch { }


                Element windowElement = CollectorUtils.GetElement(doc, info.Id);
                FamilyInstance fi = (FamilyInstance)windowElement;
                // Hosting behaviour of the instance's current family, compared below with the
                // value read for the target family before the loop.
                FamilyHostingBehavior hostBeh = (FamilyHostingBehavior)ParameterUtilsAc.GetParameterValue(fi.Symbol.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);

                // ChangeTypeId is used only when both families host the same way. A mismatch takes
                // the branch that places a separate instance instead.
                if (hostBeh != hostBeh2)
                {
                    if (hostBeh2 == FamilyHostingBehavior.None)
                    {
                        // The new free-standing instance is placed at the captured insertion
                        // point, on the level LevelUtils.Level reports for the target element, and
                        // keeps the target type's own dimensions.
                        FamilyInstance fii = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, oldWindowFamilysymbol, LevelUtils.Level(oldWindowElement), StructuralType.NonStructural);

                        // Facing is flipped once if it differs from the captured facing. Hand is
                        // flipped only if the family allows it and it also differs; a hand that
                        // cannot be flipped stays as placed.
                        if (!fii.FacingOrientation.IsAlmostEqualTo(info.FacingOrientation))
                        {
                            fii.flipFacing();
                        }
                        if (fii.CanFlipHand && !fii.HandOrientation.IsAlmostEqualTo(info.HandOrientation))
                        {
                            fii.flipHand();
                        }
                        var p1 = info.InsertionPoint;
                        // The rotation axis is a vertical line from the insertion point one
                        // internal unit upward, so rotating by the captured rotation turns the new
                        // instance about its own insertion point.
                        var p2 = p1 + XYZ.BasisZ;
                        Line axisCut = LineUtils.NewLineBound(p1, p2);
                        TransformationUtils.RotateElement(doc, fii.Id, axisCut, info.Rotation, true);

                        selectedWindowsIdsTemp.Add(fii.Id.IntOrLong());
                    }
                    // An old instance without a host and a hosted target family can neither be
                    // retyped nor paired with a new instance. The rest of the loop body, including
                    // the assembly check, is skipped for it.
                    if (hostBeh == FamilyHostingBehavior.None)
                    {
                        continue;
                    }
                }
                else
                {
                    // Same hosting behaviour: the instance keeps its id and only its type changes,
                    // so windowElement below already refers to the retyped instance.
                    ElementId fst = windowElement.ChangeTypeId(oldWindowFamilysymbol.Id);
                }
                // GetAssemblyId returns an id only when the instance and its type agree on the
                // assembly, or when only one of them has it set. Otherwise the assembly step is
                // skipped.
                ElementId realAssId = GetAssemblyId(windowElement);
                if (realAssId != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, realAssId);


                    // IsWindowAndAssemblyEqual also returns true when the assembly's width or
                    // height is at most 0.1, so such assemblies are never replaced here.
                    if (!IsWindowAndAssemblyEqual(windowElement.Id, realAssId, doc))
                    {
                        // A SubTransaction inside the element's Transaction groups the new
                        // assembly type and its link. CreateNewAssembly opens further
                        // SubTransactions of its own for the size and link steps.
                        var sut = new SubTransaction(doc);
                        sut.Start();
                        CreateNewAssembly(windowElement, assemblyElement, doc);
                        sut.Commit();
                    }

                }

                try
                {
                    tran.Commit();
                }
                catch { }

            }
            // The dialog closes once every instance has been processed, whatever happened to each
            // one.
            _BIDForm.Close();
        }
        #endregion

        #region +++REPLACE WINDOW BY WINDOW OLD DIMENSION +++
        /// <summary>
        /// Moves each selected instance to the chosen type's family while keeping the instance's
        /// current width and height. For every instance it first picks a type name. Then, in the
        /// instance's own Transaction, it finds a type of the same size in that family or
        /// duplicates the chosen type under that name and sizes it, retypes or re-places the
        /// instance, and brings the linked assembly in line. The naming setting is written back to
        /// its XML file at the end.
        /// </summary>
        public void replaceWithWindowOldDimension(ElementId windowId)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;

            Element oldWindowElement = CollectorUtils.GetElement(doc, windowId);

            NewTypeNaming ntn = null;
            // The category of the target type chooses between the window and door naming files.
            // Any other category leaves ntn null, so dimension-based names are used.
            if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
            {
                ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
            }
            else if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
            {
                ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
            }
            // A setting whose Name equals TypeNamingXML.DefaultString is the stored marker for no
            // custom naming, so it is handled the same as a missing file.
            if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
            {
                ntn = null;
            }

            FamilySymbol oldWindowFamilysymbol = (FamilySymbol)oldWindowElement;

            List<ElementInsertionInfo> infos = new List<ElementInsertionInfo>();

            // The running symbol starts from the stored Suffix, or from "a" when the suffix is
            // empty. Without a setting the symbol is never used.
            string symbol = "";
            if (ntn != null)
            {
                symbol = ntn.Suffix;
                if (symbol == "")
                {
                    symbol = "a";
                }
            }
            foreach (long selectedWindowId in _selectedElementsIds)
            {
                Element window2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                FamilyInstance inst = (FamilyInstance)window2;

                FamilySymbol windowFamilysymbolF = inst.Symbol;

                string name2 = "";
                if (ntn == null)
                {
                    // Without a naming setting, the name is built from the instance's own size and
                    // the pattern of its current type name, and made unique within the target
                    // family.
                    name2 = FormatDefaultName(windowFamilysymbolF, window2, oldWindowFamilysymbol.Family, doc);

                }
                else
                {
                    // The symbol is advanced until isValidSymbol accepts it for the target family.
                    // After the name is built, the symbol is advanced once more, so the next
                    // instance in this run starts past it even though that type does not exist
                    // yet. Example: Name "W", Separator "-" and an accepted symbol "a" give "W-a",
                    // and the next instance starts from the symbol after "a".
                    while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, oldWindowFamilysymbol.Family))
                    {
                        symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                    }
                    name2 = ntn.Name + ntn.Separator + symbol;
                    symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                }

                // The insertion info holds the instance's size in project units, its location,
                // host, facing and hand orientation, and the two end points of the temporary model
                // line drawn later.
                ElementInsertionInfo window2Info = getElementInsertionInfo(inst, name2);
                // Keeps the instance's type from before the replacement; it is used later to test
                // whether that old type already matched the assembly.
                window2Info.FamilyFS = windowFamilysymbolF;

                infos.Add(window2Info);
            }
            // The target type and its assembly are read once, so every instance in this run is
            // matched against the same assembly.
            Element windowElement = CollectorUtils.GetElement(doc, windowId);
            FamilySymbol windowFamilysymbol = (FamilySymbol)windowElement;
            Family windowFamily = windowFamilysymbol.Family;
            ElementId realAssemblyId = GetAssemblyId(windowElement);
            List<int> selectedWindowsIdsTemp2 = new List<int>();
            foreach (ElementInsertionInfo info in infos)
            {
                // The transaction name combines the chosen type name and the instance id, so each
                // undo entry shows which instance and name it concerns.
                Transaction tran = new Transaction(doc, info.Name + " - " + info.Id.ToString());
                FailureHandlingOptions failureOptions = tran.GetFailureHandlingOptions();

                try
                {
                    failureOptions.SetFailuresPreprocessor(new CantReplaceWarningSwallower());
                    failureOptions.SetClearAfterRollback(true);
                    tran.SetFailureHandlingOptions(failureOptions);
                    try
                    {
                        tran.Start();
                    }
                    catch
                    { }
                }
                catch
                {

                }

                FamilySymbol newWindowSymbol = null;

                if (realAssemblyId == null)
                {
                    // Without an assembly, types are matched by width and height in project units.
                    // If none matches, the family's first type is taken only when its width and
                    // height are both zero.
                    newWindowSymbol = FindFamilySymbolInFamily(windowFamily, info, doc);

                }
                else
                {
                    // With an assembly, a type of the right size is accepted only when its own
                    // assembly type belongs to the same family as the target's assembly and has
                    // either the same size or a size of zero.
                    newWindowSymbol = FindFamilySymbolInFamilyHavingAssemblyNew(windowFamily, realAssemblyId, info.Length, info.Heigth);

                }


                // No reusable type was found, so the chosen type is duplicated inside a
                // SubTransaction. A free name is used as it is; otherwise " 1", " 2" and so on are
                // appended to the base name until the family accepts it. Example: "W-a" and "W-a
                // 1" both taken gives "W-a 2".
                if (newWindowSymbol == null)
                {

                    SubTransaction st = new SubTransaction(_uiApp.ActiveUIDocument.Document);
                    st.Start();
                    if (FamilySymbolUtilities.IsFamilyTypeNameValid(info.Name, windowFamilysymbol.Family))
                    {
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(info.Name);
                    }
                    else
                    {
                        int i = 1;
                        string modifiedNameAC = info.Name;
                        modifiedNameAC = modifiedNameAC + " " + i;
                        while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, windowFamilysymbol.Family))
                        {
                            modifiedNameAC = info.Name;
                            i++;
                            modifiedNameAC = modifiedNameAC + " " + i;
                        }
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(modifiedNameAC);
                    }
                    try
                    {
                        st.Commit();
                    }

                    catch
                    {

                    }

                    // info holds project units, so both values are converted back to the
                    // document's internal units before they are written to the new type.
                    double windowWidth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                    double windowHeigth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                    ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, windowHeigth);
                    ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, windowWidth);


                    // The assembly is reconciled only when the new type itself refers to an
                    // assembly.
                    if (GetAssemblyId(newWindowSymbol) != null)
                    {
                        FamilySymbol assembyFS = (FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, realAssemblyId);
                        bool sameDim = true;

                        // When the instance's previous type did not match the assembly and the
                        // assembly's width or height is read-only, the new type is linked to that
                        // same assembly unchanged, because its size cannot change. sameDim then
                        // keeps the resize branch below from running.
                        if (!IsWindowAndAssemblyEqual(info.FamilyFS.Id, realAssemblyId, doc))
                        {

                            if (IsWidthAndHeightReadOnlyNoMessageBox(realAssemblyId, doc))
                            {
                                CreateFromExistingAssembly(newWindowSymbol, assembyFS, doc);
                                sameDim = false;
                            }
                        }

                        // Otherwise an assembly type of the required size is looked up in the
                        // assembly's family, with placed instances as a fallback because
                        // returnAnyIfInstance is false. If none is found, a new assembly type is
                        // created and sized from the new window type.
                        if (sameDim)
                        {
                            Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, realAssemblyId);
                            FamilySymbol assembyFS2 = FindFamilySymbolInFamily(((FamilySymbol)assemblyElement).Family, info.Length, info.Heigth, doc, false);
                            SubTransaction st2 = new SubTransaction(_uiApp.ActiveUIDocument.Document);
                            st2.Start();

                            if (assembyFS2 == null)
                            {
                                CreateNewAssembly(newWindowSymbol, assemblyElement, doc);


                            }
                            else
                            {
                                CreateFromExistingAssembly(newWindowSymbol, assembyFS2, doc);

                            }
                            try
                            {
                                st2.Commit();
                            }
                            catch
                            {

                            }
                        }
                    }

                }
                else
                {
                    // A found type is relinked only when both the target and the found type carry
                    // an assembly; a found type without an assembly keeps none.
                    if (realAssemblyId != null && GetAssemblyId(newWindowSymbol) != null)
                    {
                        Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, realAssemblyId);
                        FamilySymbol assembyFS2 = FindFamilySymbolInFamily(((FamilySymbol)assemblyElement).Family, info.Length, info.Heigth, doc, false);
                        SubTransaction st2 = new SubTransaction(_uiApp.ActiveUIDocument.Document);
                        st2.Start();

                        if (assembyFS2 == null)
                        {
                            CreateNewAssembly(newWindowSymbol, assemblyElement, doc);


                        }
                        else
                        {
                            CreateFromExistingAssembly(newWindowSymbol, assembyFS2, doc);

                        }
                        try
                        {
                            st2.Commit();
                        }
                        catch
                        {

                        }
                    }
                }

                // A model line between the two points stored in info exists while the type change
                // runs. The branches below delete it once the instance has been handled.
                ModelLine tempLine = DrawUtils.DrawLine(doc, info.TempLinePoint1, info.TempLinePoint2);
                Element windowElementNew = CollectorUtils.GetElement(doc, info.Id);

                // Hosting behaviour of the instance's current family against that of the type
                // chosen above; it decides between retyping in place and placing a new instance.
                FamilyHostingBehavior hostBeh = (FamilyHostingBehavior)ParameterUtilsAc.GetParameterValue(((FamilyInstance)windowElementNew).Symbol.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
                FamilyHostingBehavior hostBeh2 = (FamilyHostingBehavior)ParameterUtilsAc.GetParameterValue(newWindowSymbol.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);

                if (hostBeh2 != hostBeh)
                {
                    // The new type has no host. The temporary line and the old instance are
                    // deleted first. A free instance is then placed at the saved point, on the
                    // level reported for the target element, and given the saved width and height.
                    if (hostBeh2 == FamilyHostingBehavior.None)
                    {
                        DocumentUtils.DeleteElement(doc, tempLine);
                        DocumentUtils.DeleteElement(doc, info.Id);
                        FamilyInstance fiNew = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, newWindowSymbol, LevelUtils.Level(windowElement), StructuralType.NonStructural);
                        {

                            double windowWidth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                            double windowHeigth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                            ParameterUtilsAc.SetParameterValue(fiNew, BuiltInParameter.FAMILY_HEIGHT_PARAM, windowHeigth);
                            ParameterUtilsAc.SetParameterValue(fiNew, BuiltInParameter.FAMILY_WIDTH_PARAM, windowWidth);

                        }


                        // Orientation is restored from info. Facing is flipped if it differs from
                        // the saved facing, hand is flipped only if allowed and different, and
                        // then the saved rotation is applied about a vertical axis through the
                        // insertion point.
                        if (!fiNew.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            fiNew.flipFacing();
                        }
                        if (fiNew.CanFlipHand && !fiNew.HandOrientation.IsAlmostEqualTo(info.HandOrientation))
                        {
                            fiNew.flipHand();
                        }
                        var p1 = info.InsertionPoint;
                        var p2 = p1 + XYZ.BasisZ;
                        Line axisCut = LineUtils.NewLineBound(p1, p2);
                        TransformationUtils.RotateElement(doc, fiNew.Id, axisCut, info.Rotation, true);
                    }
                    // The old instance has no host but the new type needs one, so the instance is
                    // left unchanged and only the temporary line is removed.
                    if (hostBeh == FamilyHostingBehavior.None)
                    {
                        DocumentUtils.DeleteElement(doc, tempLine);
                        continue;
                    }
                }
                else
                {


                    // Same hosting behaviour: the type is changed in place, and the saved width
                    // and height are also written on the instance, so families that keep their
                    // size on the instance also keep the old dimensions.
                    ElementId fts = windowElementNew.ChangeTypeId(newWindowSymbol.Id);

                    double width4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                    double height4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                    ParameterUtilsAc.SetParameterValue(windowElementNew, BuiltInParameter.FAMILY_HEIGHT_PARAM, height4);
                    ParameterUtilsAc.SetParameterValue(windowElementNew, BuiltInParameter.FAMILY_WIDTH_PARAM, width4);
                    DocumentUtils.DeleteElement(doc, tempLine);
                }

                try
                {
                    tran.Commit();
                }
                catch { }

            }
            // The setting is saved back to the file chosen by the target's category. Without a
            // setting, a record with DefaultString in all three fields is written, which the next
            // run reads as no custom naming.
            if (ntn != null)
            {
                if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ApplicationData.SerializeXml(ntn, TypeNamingXML.DoorsTypeNamingFile);
                }

            }
            else
            {
                ntn = new NewTypeNaming(TypeNamingXML.DefaultString, TypeNamingXML.DefaultString, TypeNamingXML.DefaultString);
                if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (oldWindowElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ApplicationData.SerializeXml(ntn, TypeNamingXML.DoorsTypeNamingFile);
                }

            }
            _BIDForm.Close();
        }

        /// <summary>
        /// Finds the assembly type linked to a window through the parameter named by
        /// WindowsAssemblyName.AssemblyParameterName. For an instance it reads the value on the
        /// instance and on its type; for a type, both reads hit the same element. It returns the
        /// one value that is set, or the shared value when both are set and equal. It returns null
        /// when neither is set, when the two differ, or for any element that is neither an instance
        /// nor a type.
        /// </summary>
        public static ElementId GetAssemblyId(Element window)
        {
            ElementId windowInst = null;
            ElementId windowSymbol = null;
            if (window is FamilyInstance)
            {
                FamilyInstance fi = window as FamilyInstance;

                // The parameter value is cast straight to ElementId, so the parameter must hold an
                // element id. A missing value arrives as null.
                windowSymbol = (ElementId)ParameterUtilsAc.GetParameterValue(fi, WindowsAssemblyName.AssemblyParameterName);
                windowInst = (ElementId)ParameterUtilsAc.GetParameterValue(fi.Symbol, WindowsAssemblyName.AssemblyParameterName);


            }
            else
            {
                if (window is FamilySymbol)
                {
                    windowSymbol = (ElementId)ParameterUtilsAc.GetParameterValue(window, WindowsAssemblyName.AssemblyParameterName);
                    windowInst = (ElementId)ParameterUtilsAc.GetParameterValue((FamilySymbol)window, WindowsAssemblyName.AssemblyParameterName);
                }
            }


            if (windowInst != null && windowSymbol == null)
            {
                return windowInst;
            }
            else if (windowInst == null && windowSymbol != null)
            {
                return windowSymbol;
            }
            else if (windowInst != null && windowSymbol != null)
            {
                // ElementId equality compares id values, so two reads that name the same assembly
                // count as equal. Example: instance and type both naming 1234 return it; instance
                // 1234 with type 5678 returns null.
                if (windowInst == windowSymbol)
                {
                    return windowSymbol;
                }

            }
            return null;

        }

        #endregion

        #region +++SMART DETAILS SUPPORT+++
        /// <summary>
        /// Doors go through the same two window methods, chosen by keepOldDimensions.
        /// </summary>
        public void replaceWithDoorCall(object sender, EventArgs e)
        {
            if (keepOldDimensions)
            {
                replaceWithWindowOldDimension(_selectedElementId);
                return;
            }
            replaceWithWindowNewDimension(_selectedElementId);
        }

        public void btOkSmartDetails_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Skylights also reuse the window replace methods.
        /// </summary>
        public void replaceWithSkylightCall(object sender, EventArgs e)
        {
            if (keepOldDimensions)
            {
                replaceWithWindowOldDimension(_selectedElementId);
                return;
            }
            replaceWithWindowNewDimension(_selectedElementId);
        }
        /// <summary>
        /// Dispatches to the curtain-wall methods and passes along the stored addWindow choice.
        /// </summary>
        public void replaceCurtainWallWithWindowCall(object sender, EventArgs e)
        {

            if (keepOldDimensions)
            {
                replaceCurtainWallWithWindowsOldDimension(_selectedElementId, addWindow);
                return;
            }
            replaceCurtainWallWithWindowsNewDimension(_selectedElementId, addWindow);
        }
        /// <summary>
        /// Replaces each selected curtain wall with a window from the chosen family, sized to the
        /// wall's length and unconnected height. A first pass measures each wall, looks for a host
        /// among nearby parallel walls that are not curtain walls, works out an insertion point at
        /// the wall's midpoint and base offset, and builds a type name. Walls without a candidate
        /// host are reported and left out. A second pass handles each wall in its own Transaction:
        /// choose or duplicate a type, delete the curtain wall unless addWindow is set, place and
        /// orient the window, and bring its assembly in line.
        /// </summary>
        public void replaceCurtainWallWithWindowsOldDimension(ElementId windowId, bool addWindow)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;
            Autodesk.Revit.ApplicationServices.Application app = doc.Application;
            UIDocument uiDoc = new UIDocument(doc);

            List<ElementInsertionInfo> infos = new List<ElementInsertionInfo>();

            // Curtain walls always use the window naming file. A DefaultString name again means no
            // custom naming.
            NewTypeNaming ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
            if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
            {
                ntn = null;
            }

            Element windowElement = CollectorUtils.GetElement(doc, windowId);
            FamilySymbol windowFamilysymbolF = (FamilySymbol)windowElement;

            string symbol = "";

            if (ntn != null)
            {
                // GetLastSymbol gives only a starting symbol of the same kind as the stored suffix
                // ("1", "A" or "a"). The loop below moves past symbols that are already in use.
                symbol = GetLastSymbol(ntn, windowFamilysymbolF);
            }

            DecomposeWallsConfiguration dwc = DecomposeWallsConfiguration.GetConfiguration();

            foreach (long selectedWindowId in _selectedElementsIds)
            {
                Wall curtWall = (Wall)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);

                // Formatted text of the wall's length and height. GetWithoutEmptyDecimals replaces
                // both further down with the text of the project-unit numbers.
                string width2 = ParameterUtilsAc.GetParameter(curtWall, BuiltInParameter.CURVE_ELEM_LENGTH).AsValueString();
                string height2 = ParameterUtilsAc.GetParameter(curtWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsValueString();

                // Raw internal values are read first, then converted to project units rounded to
                // two decimals by the overload that takes the values directly. From here on,
                // width4 and height4 are in project units.
                double width4 = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.CURVE_ELEM_LENGTH);
                double height4 = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);

                GetWidthAndHeightAsProjectUnits(curtWall, out width4, out height4, width4, height4, doc);

                // The base offset stays in internal units and is added directly to the Z of the
                // wall's midpoint below.
                double baseOffset = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.WALL_BASE_OFFSET);



                string nameAC = "";
                if (ntn == null)
                {
                    // width2 and height2 become the text of width4 and height4 in the current
                    // culture's format, with a decimal part of only zeros removed.
                    GetWithoutEmptyDecimals(width4, height4, ref width2, ref height2);



                    string PRE = string.Empty;
                    string POST = string.Empty;
                    string SEPARATOR = string.Empty;

                    // Parses the wall's Name around a number, an x or X separator and a second
                    // number. Example: "100 x 200" gives first " ", separator "x" and second "".
                    // PRE then becomes a single space, and the name for a 120 by 240 wall is "120
                    // x 240".
                    FindUnitNameAddin(curtWall.Name, ref PRE, ref POST, ref SEPARATOR);

                    // When the name does not match, the separator defaults to "x" and PRE and POST
                    // stay empty, giving for example "120x240".
                    if (SEPARATOR == "")
                    {
                        SEPARATOR = "x";
                    }
                    // Spaces are removed from the text before the separator. Text that was only
                    // spaces becomes a single space, which is then placed on both sides of the
                    // separator.
                    if (PRE.Length > 0)
                    {
                        PRE = PRE.Replace(" ", "");
                        if (PRE == "")
                        {
                            PRE = " ";
                        }
                    }

                    if (PRE == " ")
                    {
                        nameAC = width2 + PRE + SEPARATOR + PRE + height2 + POST;
                    }
                    else
                    {
                        // Any other PRE text, such as a unit, appears once before the separator,
                        // and POST follows the height.
                        nameAC = width2 + PRE + SEPARATOR + height2 + POST;
                    }
                }
                else
                {
                    // Same symbol stepping as in replaceWithWindowOldDimension, checked against
                    // the chosen window family.
                    while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbolF.Family))
                    {
                        symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                    }
                    nameAC = ntn.Name + ntn.Separator + symbol;
                    symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                }


                //******* finde the middle point

                Line lineInCurtWall = (Line)((curtWall.Location as LocationCurve).Curve as Line);
                // The wall's location curve is used as a straight Line. Its midpoint, lifted by
                // the base offset, is the reference point for choosing the host and the insertion
                // point.
                XYZ pointCWMidlle = CurveUtils.GetMiddlePointOfCurve(lineInCurtWall);

                XYZ pointCWMidllePlusOffset = new XYZ(pointCWMidlle.X, pointCWMidlle.Y, pointCWMidlle.Z + baseOffset);
                //********* identify the closest wall to curtain wall


                BoundingBoxXYZ bb = curtWall.get_BoundingBox(doc.ActiveView);
                // Only walls whose bounding boxes intersect the curtain wall's bounding box in the
                // active view are considered as hosts.
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max));
                IList<Element> wallsInBb = new FilteredElementCollector(doc)
                    .WherePasses(bbFilter)
                    .OfCategory(BuiltInCategory.OST_Walls)
                    .ToElements();

                XYZ point2 = null;
                XYZ point2TempLine = new XYZ(pointCWMidllePlusOffset.X, pointCWMidllePlusOffset.Y, pointCWMidllePlusOffset.Z);
                ElementInsertionInfo info = new ElementInsertionInfo();

                List<Wall> possibleHostForCWall = new List<Wall>();

                // curtWallOrient is the wall's orientation, reversed unless the wall is flipped.
                // It gives the side used to rank candidate hosts and to shift the temporary line's
                // end point.
                XYZ dirCW = curtWall.Orientation;
                XYZ curtWallOrient = dirCW;

                if (!curtWall.Flipped)
                {
                    curtWallOrient = curtWallOrient.Negate();

                }

                bool foundHostWall = false;

                // A value of 0 in the chosen type's external_layer parameter sets toExternal,
                // which makes the closest-wall search pick the farthest parallel wall instead of
                // the nearest. A missing parameter leaves it false.
                Parameter parExLay = ParameterUtilsAc.GetParameter(windowFamilysymbolF, "external_layer");

                bool toExternal = false;
                if ((parExLay != null) && (parExLay.AsInteger() == 0))
                {
                    toExternal = true;
                }
                foreach (Element wall in wallsInBb)
                {
                    // Curtain walls, including the one being replaced, are never considered as
                    // hosts.
                    if (wall is Wall && ((Wall)wall).WallType.Kind != WallKind.Curtain)
                    {

                        Line lineInWall = (Line)((wall as Wall).Location as LocationCurve).Curve as Line;

                        XYZ dirToProc = (CurveUtils.GetEndPoint(lineInCurtWall, 0) - CurveUtils.GetEndPoint(lineInCurtWall, 1)).Normalize();


                        XYZ orientWall = ((Wall)wall).Orientation;

                        Wall actWall = (Wall)wall;
                        double widthWall = GetWallThickness(actWall);

                        // The line from the midpoint across the wall's thickness is only built as
                        // a test. When NewLineBound throws, the wall is dropped as a host
                        // candidate.
                        point2TempLine += dirCW * widthWall;

                        Line axisCut;
                        try
                        {

                            axisCut = LineUtils.NewLineBound(pointCWMidllePlusOffset, point2TempLine);
                        }
                        catch (Exception)
                        {

                            continue;
                        }

                        List<Face> pointsList = new List<Face>();

                        IntersectionUtils.FindIntersectionsMethod(lineInCurtWall, wall, ref pointsList, _uiApp);


                        // Only walls whose location lines are parallel to the curtain wall's line
                        // become candidate hosts.
                        if (LineUtils.IsLinesParallel(lineInWall, lineInCurtWall))
                        {
                            possibleHostForCWall.Add(actWall);

                        }
                        // The temporary end point is reset, so the next wall's test starts again
                        // from the midpoint.
                        point2TempLine = pointCWMidllePlusOffset;

                    }

                }

                // FindWallToPaceTo puts the chosen host in info.Host and may shift point2TempLine.
                // foundHostWall is then set true for any non-empty candidate list, whatever the
                // search returned.
                if (possibleHostForCWall.Count != 0)
                {

                    if (possibleHostForCWall.Count >= 1)
                    {
                        FindWallToPaceTo(dwc, pointCWMidllePlusOffset, ref point2TempLine, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);

                        foundHostWall = true;

                        info.FacingFliped = curtWall.Flipped;
                        info.Direction = dirCW;
                        point2 = pointCWMidllePlusOffset;
                        // With a host that has a location curve, the insertion point is the
                        // reference point projected onto that curve, kept at the reference height.
                        // Without one, the reference point itself is used.
                        if (info.Host != null && info.Host.Location is LocationCurve)
                        {

                            point2 = (info.Host.Location as LocationCurve).Curve.Project(pointCWMidllePlusOffset).XYZPoint;
                            point2 = new XYZ(point2.X, point2.Y, pointCWMidllePlusOffset.Z);
                        }
                    }

                }
                else
                {



                    foundHostWall = false;

                }


                // No candidate: a warning naming the wall id is shown. The box offers only OK, so
                // the wall is always left out of the second pass.
                if (!foundHostWall)
                {

                    string messageText = string.Format(Localization.GetString("messageCurrtainWallDoesNotHaveHost"), curtWall.Id.ToString());
                    string messageBoxCaption = Localization.GetString("messageBoxCaptionCurrtainWallDoesNotHaveHostError");
                    if (System.Windows.Forms.MessageBox.Show(messageText,
                       messageBoxCaption,
                        MessageBoxButtons.OK,
                         MessageBoxIcon.Warning,
                         MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {

                        continue;
                    }

                }

                // The id stored here is the curtain wall that the second pass deletes when
                // addWindow is false.
                info.Id = curtWall.Id;
                info.Name = nameAC;
                // Length and height are stored in project units, as the type lookups and the later
                // conversion to internal units expect.
                info.Length = width4;
                info.Heigth = height4;
                info.BaseOffset = baseOffset;
                info.InsertionPoint = point2;
                info.TempLinePoint1 = pointCWMidllePlusOffset;
                info.TempLinePoint2 = point2TempLine;
                try
                {
                    // Rotation is taken only when the chosen type element has a point location;
                    // otherwise it keeps its default value.
                    LocationPoint lp = windowElement.Location as LocationPoint;
                    if (lp != null)
                    {
                        info.Rotation = lp.Rotation;
                    }
                }
                catch (Exception)
                {

                }


                infos.Add(info);
            }
            // The chosen type is read again for the second pass. Its family is where matching
            // types are searched for or duplicated.
            Element windowElement2 = CollectorUtils.GetElement(doc, windowId);
            FamilySymbol windowFamilysymbol = (FamilySymbol)windowElement2;
            Family windowFamily = windowFamilysymbol.Family;
            List<long> selectedWindowsIdsTemp2 = new List<long>();

            foreach (ElementInsertionInfo info in infos)
            {
                // One Transaction per wall, named from the type name and the wall id, with the
                // same failure handling as the window paths.
                Transaction tran = new Transaction(doc, info.Name + " - " + info.Id.ToString());
                FailureHandlingOptions failureOptions = tran.GetFailureHandlingOptions();
                failureOptions.SetFailuresPreprocessor(new CantReplaceWarningSwallower());
                failureOptions.SetClearAfterRollback(true);
                tran.SetFailureHandlingOptions(failureOptions);
                try
                {
                    tran.Start();
                }
                catch
                { }

                FamilySymbol newWindowSymbol = null;
                // The chosen type's assembly decides how a matching type is searched for.
                ElementId realAssembyId = GetAssemblyId(windowElement2);
                if (realAssembyId != null)
                {
                    // If the assembly's size is read-only, only a type of matching size whose
                    // assembly is in the same family is accepted. If it is writable, that assembly
                    // type must also match the size or have a size of zero.
                    if (IsWidthAndHeightReadOnlyNoMessageBox(realAssembyId, doc))
                    {

                        newWindowSymbol = FindFamilySymbolInFamilyHavingWxHAndAssemblyFamily(windowFamily, realAssembyId, info.Length, info.Heigth);
                    }
                    else
                    {

                        newWindowSymbol = FindFamilySymbolInFamilyHavingAssemblyNew(windowFamily, realAssembyId, info.Length, info.Heigth);
                    }




                }
                else
                {

                    // No assembly: types are matched by size, falling back to a first type whose
                    // width and height are both zero.
                    newWindowSymbol = FindFamilySymbolInFamily(windowFamily, info, doc);

                    try
                    {
                        // For window families with keepOldDimensions set, any found type other
                        // than the chosen one, or no type at all, is replaced by the chosen type
                        // itself. Windows here therefore use the chosen type, and the size is
                        // written on the placed instance below.
                        if (windowFamily.FamilyCategory.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows && keepOldDimensions == true)
                        {
                            if (newWindowSymbol == null || ((windowId != ElementId.InvalidElementId) && newWindowSymbol.Id != windowId))
                            {
                                newWindowSymbol = (FamilySymbol)windowElement2;
                            }
                        }
                    }
                    catch
                    {

                    }
                }


                // The type is duplicated under info.Name, or with " 1", " 2" and so on appended
                // until the name is free. Regenerate makes the new type and its size visible to
                // later reads in this transaction.
                if (newWindowSymbol == null)
                {
                    SubTransaction st = new SubTransaction(doc);
                    st.Start();
                    if (FamilySymbolUtilities.IsFamilyTypeNameValid(info.Name, windowFamilysymbol.Family))
                    {
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(info.Name);
                    }
                    else
                    {
                        int i = 1;
                        string modifiedNameAC = info.Name;
                        modifiedNameAC = modifiedNameAC + " " + i;
                        while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, windowFamilysymbol.Family))
                        {
                            modifiedNameAC = info.Name;
                            i++;
                            modifiedNameAC = modifiedNameAC + " " + i;
                        }
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(modifiedNameAC);
                    }
                    st.Commit();
                    doc.Regenerate();
                    double windowWidth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                    double windowHeigth = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                    ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, windowHeigth);
                    ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, windowWidth);
                    doc.Regenerate();
                }

                // The temporary line is drawn when possible; if drawing fails it stays null.
                ModelLine tempLine = null;
                try
                {
                    tempLine = DrawUtils.DrawLine(doc, info.TempLinePoint1, info.TempLinePoint2);
                }
                catch { }

                // Without addWindow the curtain wall is deleted, and the transaction is committed
                // and started again, so the deletion is committed before the window is placed.
                if (!addWindow)
                {
                    DocumentUtils.DeleteElement(doc, info.Id);
                    try
                    {
                        tran.Commit();
                        tran.Start();
                    }
                    catch
                    {

                    }
                }

                // The chosen family's hosting behaviour as an int. None selects free placement;
                // any other value places the window in info.Host.
                int hostBeh = (int)ParameterUtilsAc.GetParameterValue(windowFamily, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);




                List<long> idList = new List<long>();
                ElementId windowId2 = null;
                // The free instance gets the saved width and height written directly on the
                // instance.
                if (hostBeh == (int)FamilyHostingBehavior.None)
                {
                    FamilyInstance newWindow = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, newWindowSymbol, LevelUtils.Level(windowElement2), StructuralType.NonStructural);
                    double width5 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                    double height5 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                    ParameterUtilsAc.SetParameterValue(newWindow, BuiltInParameter.FAMILY_HEIGHT_PARAM, height5);
                    ParameterUtilsAc.SetParameterValue(newWindow, BuiltInParameter.FAMILY_WIDTH_PARAM, width5);

                    // For an unflipped curtain wall, facing and hand are flipped together when
                    // facing equals the wall's Orientation. For a flipped wall, they are flipped
                    // when facing differs from it.
                    if (info.FacingFliped == false)
                    {
                        if (newWindow.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow.flipFacing();
                            newWindow.flipHand();
                        }
                    }
                    else
                    {
                        if (!newWindow.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow.flipFacing();
                            newWindow.flipHand();
                        }
                    }
                    // Hand orientation is then matched to info.HandOrientation, but only when one
                    // is stored and the family allows a flip.
                    FixFamilyInstanceHandOrientation(newWindow, info);
                    // AngleTo returns the unsigned angle between the two vectors, from 0 to pi,
                    // and the window is rotated by that amount about a vertical axis through its
                    // insertion point. When facing already equals Direction, the angle is 0 and
                    // nothing turns.
                    double angle = newWindow.FacingOrientation.AngleTo(info.Direction);
                    var p1 = info.InsertionPoint;
                    var p2 = p1 + XYZ.BasisZ;
                    Line axisCut = LineUtils.NewLineBound(p1, p2);
                    TransformationUtils.RotateElement(doc, newWindow.Id, axisCut, angle, true);
                    selectedWindowsIdsTemp2.Add(newWindow.Id.IntOrLong());
                    idList.Add(newWindow.Id.IntOrLong());
                    windowId2 = newWindow.Id;
                }
                else
                {
                    // The hosted window is created in info.Host at the host's level and sized, and
                    // then its location point is set again to the saved insertion point. If that
                    // fails, a warning is shown and the window stays where it was created.
                    FamilyInstance newWindow2 = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, newWindowSymbol, info.Host, LevelUtils.Level(info.Host), StructuralType.NonStructural);
                    double width6 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Length, _uiApp.ActiveUIDocument.Document);
                    double height6 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(info.Heigth, _uiApp.ActiveUIDocument.Document);
                    ParameterUtilsAc.SetParameterValue(newWindow2, BuiltInParameter.FAMILY_HEIGHT_PARAM, height6);
                    ParameterUtilsAc.SetParameterValue(newWindow2, BuiltInParameter.FAMILY_WIDTH_PARAM, width6);
                    TransformationUtils.MoveElement(newWindow2, XYZ.Zero, true);
                    LocationPoint lp = newWindow2.Location as LocationPoint;
                    if (lp != null && !lp.IsReadOnly)
                    {
                        try
                        {
                            lp.Point = info.InsertionPoint;
                        }
                        catch (Exception)
                        {
                            string message = Localization.GetString("messageCantSetLocationPoint");
                            string messageBoxCaption = Localization.GetString("messageBoxCaptionMessage");

                            System.Windows.Forms.MessageBox.Show(message,
                               messageBoxCaption,
                                MessageBoxButtons.OK,
                                  MessageBoxIcon.Warning,
                                  MessageBoxDefaultButton.Button1);
                        }
                    }

                    // Same facing rules as for the free instance.
                    if (info.FacingFliped == false)
                    {
                        if (newWindow2.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow2.flipFacing();
                            newWindow2.flipHand();
                        }
                    }
                    else
                    {
                        if (!newWindow2.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow2.flipFacing();
                            newWindow2.flipHand();
                        }
                    }



                    FixFamilyInstanceHandOrientation(newWindow2, info);
                    selectedWindowsIdsTemp2.Add(newWindow2.Id.IntOrLong());
                    idList.Add(newWindow2.Id.IntOrLong());
                    windowId2 = newWindow2.Id;

                }

                // The temporary line is removed once the window exists.
                DocumentUtils.DeleteElement(doc, tempLine);

                // Assembly upkeep happens only for writable assemblies. When the placed window's
                // size differs from its assembly, an assembly type of the window's size is reused
                // from the assembly family or created.
                if (realAssembyId != null && IsWidthAndHeightReadOnlyNoMessageBox(realAssembyId, doc) == false)
                {
                    Element windowElement3 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, windowId2);
                    FamilyInstance windowInstF = (FamilyInstance)windowElement3;


                    FamilySymbol windowFSF = windowInstF.Symbol;
                    ElementId realAssemblyId = GetAssemblyId(windowInstF);
                    Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, realAssemblyId);
                    FamilySymbol assembyFSF = (FamilySymbol)assemblyElement;
                    if (!IsWindowAndAssemblyEqual(windowId2, assembyFSF.Id, doc))
                    {
                        double width = 0;
                        double height = 0;
                        GetDimensions(windowElement3, ref width, ref height, doc);

                        FamilySymbol assembyFS = FindFamilySymbolInFamily(assembyFSF.Family, width, height, doc, false);
                        SubTransaction st2 = new SubTransaction(doc);
                        st2.Start();

                        if (assembyFS == null)
                        {
                            CreateNewAssembly(windowElement3, assemblyElement, doc);
                        }
                        else
                        {
                            CreateFromExistingAssembly(windowInstF, assembyFS, doc);

                        }
                        st2.Commit();
                    }
                }
                // ResizeAssemblyByWindowOne opens no Transaction, so it runs inside the one open
                // here. It stores this one-id list in _selectedElementsIds, so after the loop the
                // field no longer holds the user's selection of curtain walls.
                List<long> idList2 = new List<long>();
                idList2.Add(windowId2.IntOrLong());
                ResizeAssemblyByWindowOne(idList2);
                try
                {
                    tran.Commit();
                }

                catch
                {

                }

            }
            // Saves the window naming setting back, or a DefaultString record when no setting was
            // used.
            if (ntn != null)
            {
                ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);
            }
            else
            {
                ntn = new NewTypeNaming(TypeNamingXML.DefaultString, TypeNamingXML.DefaultString, TypeNamingXML.DefaultString);
                ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);

            }

            _BIDForm.Close();
        }

        /// <summary>
        /// Picks the host from the candidates according to the wall decomposition configuration.
        /// PutOpeningsToExternalLayer uses the outermost-wall search and
        /// PutOpeningsToStructuralWall the single-structural-layer search; each falls back to the
        /// closest-wall search when it sets no host. Any other configuration goes straight to the
        /// closest-wall search. Exceptions are swallowed, so info.Host can stay null.
        /// </summary>
        private void FindWallToPaceTo(DecomposeWallsConfiguration dwc, XYZ pointCWMidllePlusOffset, ref XYZ point2, ElementInsertionInfo info, List<Wall> possibleHostForCWall, XYZ curtWallOrient, ref bool foundHostWall, bool toExternal)
        {
            try
            {
                // The outermost-wall search ranks walls by side and distance. When it sets no
                // host, the closest-wall search runs next and also shifts point2.
                if (dwc.ConfigurationType == DecomposeWallConfigurationType.PutOpeningsToExternalLayer)
                {
                    FindMostExternalWall(dwc, pointCWMidllePlusOffset, ref point2, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);


                    //if no hosting wall found
                    if (info.Host == null)
                    {
                        // Of the three searches, only the closest-wall search moves point2. The
                        // other two leave it as it was passed in.
                        FindMostClosestWall(dwc, pointCWMidllePlusOffset, ref point2, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);
                    }
                }
                else
                {
                    if (dwc.ConfigurationType == DecomposeWallConfigurationType.PutOpeningsToStructuralWall)
                    {
                        //search for wall is "structural wall with one layer"
                        FindStructuralWall(dwc, pointCWMidllePlusOffset, ref point2, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);

                        //if no hosting wall found
                        if (info.Host == null)
                        {
                            FindMostClosestWall(dwc, pointCWMidllePlusOffset, ref point2, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);
                        }


                    }
                    else
                    {
                        //search for most closest wall 
                        FindMostClosestWall(dwc, pointCWMidllePlusOffset, ref point2, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Ranks candidates by the distance from the reference point to its projection on each
        /// wall's location line, taken at the reference height. Normally the nearest wall wins;
        /// with toExternal the farthest wins. Each time a better wall is found, point2 moves along
        /// curtWallOrient by that wall's thickness, and these moves add up. Example: candidates at
        /// distances 0.5 then 0.2, with thicknesses 0.3 and 0.2, both count as better and move
        /// point2 by 0.5 in total.
        /// </summary>
        private void FindMostClosestWall(DecomposeWallsConfiguration dwc, XYZ pointCWMidllePlusOffset, ref XYZ  point2, ElementInsertionInfo info, List<Wall> possibleHostForCWall, XYZ  curtWallOrient, ref bool foundHostWall, bool toExternal)
        {
            double dist = double.MaxValue;
            double distMax = double.MinValue;
            List<double>dists= new List<double>();
            for (int i = 0; i < possibleHostForCWall.Count; i++)
            {
                Line lineInWall = (Line)((possibleHostForCWall[i]).Location as LocationCurve).Curve as Line;

                XYZ point = PointUtils.GetXYZWithZ(lineInWall.Project(pointCWMidllePlusOffset).XYZPoint, pointCWMidllePlusOffset.Z);


                double dist1 = point.DistanceTo(pointCWMidllePlusOffset);
                if (!toExternal)
                {
                    if (dist1 < dist)
                    {
                        dist = dist1;
                        info.Host = possibleHostForCWall[i];

                        Wall actWall = (Wall)possibleHostForCWall[i];
                        double widthWall = GetWallThickness(actWall);

                        point2 = point2 + curtWallOrient * widthWall;
                        foundHostWall = true;
                    }
                }
                else
                {
                    // With toExternal the comparison starts from double.MinValue, so the first
                    // candidate always becomes the host, and later ones replace it only when they
                    // are farther away.
                    if (dist1 > distMax)
                    {
                        distMax = dist1;
                        info.Host = possibleHostForCWall[i];

                        Wall actWall = (Wall)possibleHostForCWall[i];
                        double widthWall = GetWallThickness(actWall);

                        point2 = point2 + curtWallOrient * widthWall;
                        foundHostWall = true;
                    }
                }
            }
        }
        /// <summary>
        /// Gives each candidate a signed distance: positive when the vector VectorUtils.GetVector
        /// gives from the reference point to the projected point almost equals curtWallOrient,
        /// negative otherwise. The host is the largest non-negative entry, the farthest wall on
        /// that side. If there is none, it is the most negative entry, the farthest wall on the
        /// other side. Example: 0.4, 1.2, -0.3 and -0.9 pick 1.2; only -0.3 and -0.9 pick -0.9.
        /// </summary>
        private void FindMostExternalWall(DecomposeWallsConfiguration dwc, XYZ pointCWMidllePlusOffset, ref XYZ  point2, ElementInsertionInfo info, List<Wall> possibleHostForCWall, XYZ  curtWallOrient, ref bool foundHostWall, bool toExternal)
        {
            List<Tuple<double, Wall>> allDist = new List<Tuple<double, Wall>>();
            for (int i = 0; i < possibleHostForCWall.Count; i++)
            {
                Line lineInWall = (Line)((possibleHostForCWall[i]).Location as LocationCurve).Curve as Line;

                XYZ point = PointUtils.GetXYZWithZ(lineInWall.Project(pointCWMidllePlusOffset).XYZPoint, pointCWMidllePlusOffset.Z);



                double dist = point.DistanceTo(pointCWMidllePlusOffset);
                XYZ proj = VectorUtils.GetVector(pointCWMidllePlusOffset, point);

                if (proj.IsAlmostEqualTo(curtWallOrient))
                {
                    allDist.Add(new Tuple<double, Wall>(dist, possibleHostForCWall[i]));
                }
                else
                {
                    allDist.Add(new Tuple<double, Wall>(-dist, possibleHostForCWall[i]));
                }
            }
            try
            {
                // Walls on the curtWallOrient side, farthest first.
                Tuple<double, Wall> tuple = allDist
                   .FindAll(x => x.Item1 >= 0.0)
                   .OrderByDescending(x => x.Item1).FirstOrDefault();
                if (tuple != null)
                {
                    info.Host = tuple.Item2;
                }
            }
            catch { }
            if (info.Host == null)
            {
                try
                {
                    // Walls on the other side: ascending order puts the most negative entry, the
                    // farthest wall, first.
                    Tuple<double, Wall> tuple = allDist
                   .FindAll(x => x.Item1 < 0.0)
                   .OrderBy(x => x.Item1).FirstOrDefault();
                    if (tuple != null)
                    {
                        info.Host = tuple.Item2;
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Considers only candidates whose wall type has exactly one compound layer with the
        /// Structure function, signed the same way as in FindMostExternalWall. It picks the
        /// smallest non-negative distance, the nearest wall on the curtWallOrient side. If there is
        /// none, it picks the negative value closest to zero, the nearest wall on the other side.
        /// First throws on an empty list; the exception is caught and info.Host stays null.
        /// Example: 0.4 and 1.2 pick 0.4; only -0.3 and -0.9 pick -0.3.
        /// </summary>
        private void FindStructuralWall(DecomposeWallsConfiguration dwc, XYZ pointCWMidllePlusOffset, ref XYZ  point2, ElementInsertionInfo info, List<Wall> possibleHostForCWall, XYZ  curtWallOrient, ref bool foundHostWall, bool toExternal)
        {
            List<Tuple<double, Wall>> allDist = new List<Tuple<double, Wall>>();
            for (int i = 0; i < possibleHostForCWall.Count; i++)
            {
                List<CompoundStructureLayer> compStructLayers = CompoundStructureLayerUtils.GetCompoundStructureLayers(possibleHostForCWall[i].WallType);
                // Wall types for which the utility returns no layer list are skipped.
                if (compStructLayers != null)
                {
                    if (compStructLayers.Count == 1)
                    {
                        if (compStructLayers[0].Function == MaterialFunctionAssignment.Structure)
                        {
                            Line lineInWall = (Line)((possibleHostForCWall[i]).Location as LocationCurve).Curve as Line;

                            XYZ point = PointUtils.GetXYZWithZ(lineInWall.Project(pointCWMidllePlusOffset).XYZPoint, pointCWMidllePlusOffset.Z);



                            double dist = point.DistanceTo(pointCWMidllePlusOffset);
                            XYZ proj = VectorUtils.GetVector(pointCWMidllePlusOffset, point);

                            if (proj.IsAlmostEqualTo(curtWallOrient))
                            {
                                allDist.Add(new Tuple<double, Wall>(dist, possibleHostForCWall[i]));
                            }
                            else
                            {
                                allDist.Add(new Tuple<double, Wall>(-dist, possibleHostForCWall[i]));
                            }
                        }
                    }
                }
            }

            try
            {
                // Nearest wall on the curtWallOrient side, taken from the non-negative distances
                // in ascending order.
                info.Host = allDist
                   .FindAll(x => x.Item1 >= 0.0)
                   .OrderBy(x => x.Item1).First().Item2;


            }
            catch { }
            if (info.Host == null)
            {
                try
                {
                    // Nearest wall on the other side: descending order puts the negative value
                    // closest to zero first.
                    info.Host = allDist
                   .FindAll(x => x.Item1 < 0.0)
                   .OrderByDescending(x => x.Item1).First().Item2;
                }
                catch { }
            }
        }

        /// <summary>
        /// Replaces each selected curtain wall with an instance of the chosen type itself and keeps
        /// that type's size. No type is searched for or duplicated, and no width or height is
        /// written. The host search follows the old-dimension version. The insertion point is the
        /// projection onto the host's location curve, at that curve's height lowered by a fixed
        /// small amount. No type name is built, so info.Name stays unset.
        /// </summary>
        public void replaceCurtainWallWithWindowsNewDimension(ElementId windowId, bool addWindow)
        {
            Document doc = _uiApp.ActiveUIDocument.Document;
            Autodesk.Revit.ApplicationServices.Application app = doc.Application;
            UIDocument uiDoc = new UIDocument(doc);

            List<ElementInsertionInfo> infos = new List<ElementInsertionInfo>();

            Element windowElement = CollectorUtils.GetElement(doc, windowId);
            FamilySymbol windowFamilysymbolF = (FamilySymbol)windowElement;


            DecomposeWallsConfiguration dwc = DecomposeWallsConfiguration.GetConfiguration();

            foreach (long selectedWindowId in _selectedElementsIds)
            {
                Wall curtWall = (Wall)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);


                double width4 = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.CURVE_ELEM_LENGTH);
                double height4 = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);

                double baseOffset = (double)ParameterUtilsAc.GetParameterValue(curtWall, BuiltInParameter.WALL_BASE_OFFSET);

                LocationCurve lc = (curtWall.Location as LocationCurve);
                ElementArray ea = lc.get_ElementsAtJoin(0);
                ElementArray ea2 = lc.get_ElementsAtJoin(1);


                //******* finde the middle point

                Line lineInCurtWall = lc.Curve as Line;
                XYZ pointCWMidlle = CurveUtils.GetMiddlePointOfCurve(lineInCurtWall);

                XYZ pointCWMidllePlusOffset = new XYZ(pointCWMidlle.X, pointCWMidlle.Y, pointCWMidlle.Z + baseOffset);
                //********* identify the closest wall to curtain wall


                BoundingBoxXYZ bb = curtWall.get_BoundingBox(doc.ActiveView);
                BoundingBoxIntersectsFilter bbFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max));
                IList<Element> wallsInBb = new FilteredElementCollector(doc)
                    .WherePasses(bbFilter)
                    .OfCategory(BuiltInCategory.OST_Walls)
                    .ToElements();

                XYZ point2 = null;
                XYZ point2TempLine = new XYZ(pointCWMidllePlusOffset.X, pointCWMidllePlusOffset.Y, pointCWMidllePlusOffset.Z);
                ElementInsertionInfo info = new ElementInsertionInfo();

                List<Wall> possibleHostForCWall = new List<Wall>();

                XYZ dirCW = curtWall.Orientation;
                XYZ curtWallOrient = dirCW;

                if (!curtWall.Flipped)
                {
                    curtWallOrient = curtWallOrient.Negate();

                }

                bool foundHostWall = false;

                // Same toExternal rule as in the old-dimension method, read from the parameter
                // with this name.
                Parameter parExLay = ParameterUtilsAc.GetParameter(windowFamilysymbolF, "External_Layer");

                bool toExternal = false;
                if ((parExLay != null) && (parExLay.AsInteger() == 0))
                {
                    toExternal = true;
                }
                foreach (Element wall in wallsInBb)
                {
                    if (wall is Wall && ((Wall)wall).WallType.Kind != WallKind.Curtain)
                    {

                        Line lineInWall = (Line)((wall as Wall).Location as LocationCurve).Curve as Line;

                        XYZ dirToProc = (CurveUtils.GetEndPoint(lineInCurtWall, 0) - CurveUtils.GetEndPoint(lineInCurtWall, 1)).Normalize();


                        XYZ orientWall = ((Wall)wall).Orientation;

                        Wall actWall = (Wall)wall;
                        double widthWall = GetWallThickness(actWall);

                        point2TempLine += dirCW * widthWall;

                        Line axisCut;
                        try
                        {
                            axisCut = LineUtils.NewLineBound(pointCWMidllePlusOffset, point2TempLine);
                        }
                        catch (Exception)
                        {

                            continue;
                        }

                        List<Face> pointsList = new List<Face>();

                        IntersectionUtils.FindIntersectionsMethod(lineInCurtWall, wall, ref pointsList, _uiApp);


                        if (LineUtils.IsLinesParallel(lineInWall, lineInCurtWall))
                        {
                            possibleHostForCWall.Add(actWall);

                        }
                        point2TempLine = pointCWMidllePlusOffset;

                    }

                }

                if (possibleHostForCWall.Count != 0)
                {


                    if (possibleHostForCWall.Count >= 1)
                    {
                        FindWallToPaceTo(dwc, pointCWMidllePlusOffset, ref point2TempLine, info, possibleHostForCWall, curtWallOrient, ref foundHostWall, toExternal);

                        foundHostWall = true;

                        info.FacingFliped = curtWall.Flipped;
                        info.Direction = dirCW;
                        point2 = pointCWMidllePlusOffset;
                        if (info.Host != null && info.Host.Location is LocationCurve)
                        {

                            point2 = (info.Host.Location as LocationCurve).Curve.Project(pointCWMidllePlusOffset).XYZPoint;
                            // The Z of the projected point comes from the host curve and is then
                            // lowered by a fixed small amount. Here the base offset only affects
                            // how candidate hosts are ranked.
                            point2 = new XYZ(point2.X, point2.Y, point2.Z - 0.0032808398950131233);
                        }
                    }

                }
                else
                {



                    foundHostWall = false;

                }


                if (!foundHostWall)
                {

                    string messageText = string.Format(Localization.GetString("messageCurrtainWallDoesNotHaveHost"), curtWall.Id.ToString());
                    string messageBoxCaption = Localization.GetString("messageBoxCaptionCurrtainWallDoesNotHaveHostError");
                    if (System.Windows.Forms.MessageBox.Show(messageText,
                       messageBoxCaption,
                        MessageBoxButtons.OK,
                         MessageBoxIcon.Warning,
                         MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {

                        continue;
                    }

                }

                info.Id = curtWall.Id;
                info.Length = width4;
                info.Heigth = height4;
                info.BaseOffset = baseOffset;
                info.InsertionPoint = point2;
                info.TempLinePoint1 = pointCWMidllePlusOffset;
                info.TempLinePoint2 = point2TempLine;
                try
                {
                    // A target without a point location throws on this cast. The exception is
                    // caught and the rotation keeps its default.
                    LocationPoint lp = (LocationPoint)windowElement.Location;
                    info.Rotation = lp.Rotation;
                }
                catch (Exception)
                {

                }

                infos.Add(info);
            }
            Element windowElement2 = CollectorUtils.GetElement(doc, windowId);
            FamilySymbol windowFamilysymbol = (FamilySymbol)windowElement2;
            Family windowFamily = windowFamilysymbol.Family;
            List<long> selectedWindowsIdsTemp2 = new List<long>();

            foreach (ElementInsertionInfo info in infos)
            {
                Transaction tran = new Transaction(doc, info.Name + " - " + info.Id.ToString());
                FailureHandlingOptions failureOptions = tran.GetFailureHandlingOptions();
                failureOptions.SetFailuresPreprocessor(new CantReplaceWarningSwallower());
                failureOptions.SetClearAfterRollback(true);
                tran.SetFailureHandlingOptions(failureOptions);
                try
                {
                    tran.Start();
                }
                catch
                { }

                ModelLine tempLine = null;



                // Without addWindow the curtain wall is deleted in the same transaction that
                // places the window. Unlike the old-dimension method, there is no commit in
                // between.
                if (!addWindow)
                {
                    DocumentUtils.DeleteElement(doc, info.Id);

                }
                DocumentUtils.DeleteElement(doc, tempLine);


                // Hosting behaviour decides between free placement on the target's level and
                // placement in the stored host.
                int hostBeh = (int)ParameterUtilsAc.GetParameterValue(windowFamily, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);

                List<long> idList = new List<long>();
                ElementId windowId2 = null;
                if (hostBeh == (int)FamilyHostingBehavior.None)
                {
                    // The chosen type is placed unchanged. Facing, hand and rotation follow the
                    // same rules as in the old-dimension method.
                    FamilyInstance newWindow = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, windowFamilysymbol, LevelUtils.Level(windowElement2), StructuralType.NonStructural);
                    {


                        if (info.FacingFliped == false)
                        {
                            if (newWindow.FacingOrientation.IsAlmostEqualTo(info.Direction))
                            {
                                newWindow.flipFacing();
                                newWindow.flipHand();
                            }
                        }
                        else
                        {
                            if (!newWindow.FacingOrientation.IsAlmostEqualTo(info.Direction))
                            {
                                newWindow.flipFacing();
                                newWindow.flipHand();
                            }
                        }
                        FixFamilyInstanceHandOrientation(newWindow, info);
                        double angle = newWindow.FacingOrientation.AngleTo(info.Direction);
                        var p1 = info.InsertionPoint;
                        var p2 = p1 + XYZ.BasisZ;
                        Line axisCut = LineUtils.NewLineBound(p1, p2);
                        TransformationUtils.RotateElement(doc, newWindow.Id, axisCut, angle, true);
                        selectedWindowsIdsTemp2.Add(newWindow.Id.IntOrLong());
                        idList.Add(newWindow.Id.IntOrLong());
                        windowId2 = newWindow.Id;
                    }
                }
                else
                {
                    // The window is placed in the stored host at the host's level, and then its
                    // location point is set to the saved insertion point. If that fails, a warning
                    // is shown and the window stays where it was created.
                    FamilyInstance newWindow2 = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, info.InsertionPoint, windowFamilysymbol, info.Host, LevelUtils.Level(info.Host), StructuralType.NonStructural);



                    LocationPoint lp = newWindow2.Location as LocationPoint;
                    if (lp != null && !lp.IsReadOnly)
                    {
                        try
                        {
                            lp.Point = info.InsertionPoint;
                        }
                        catch (Exception)
                        {
                            string message = Localization.GetString("messageCantSetLocationPoint");
                            string messageBoxCaption = Localization.GetString("messageBoxCaptionMessage");

                            System.Windows.Forms.MessageBox.Show(message,
                               messageBoxCaption,
                                MessageBoxButtons.OK,
                                  MessageBoxIcon.Warning,
                                  MessageBoxDefaultButton.Button1);
                        }
                    }

                    if (info.FacingFliped == false)
                    {
                        if (newWindow2.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow2.flipFacing();
                            newWindow2.flipHand();
                        }
                    }
                    else
                    {
                        if (!newWindow2.FacingOrientation.IsAlmostEqualTo(info.Direction))
                        {
                            newWindow2.flipFacing();
                            newWindow2.flipHand();
                        }
                    }



                    FixFamilyInstanceHandOrientation(newWindow2, info);
                    selectedWindowsIdsTemp2.Add(newWindow2.Id.IntOrLong());
                    idList.Add(newWindow2.Id.IntOrLong());
                    windowId2 = newWindow2.Id;

                }



                // As in the other curtain-wall path, this replaces _selectedElementsIds with a
                // one-id list while it sizes the assembly to the new window.
                List<long> idList2 = new List<long>();
                idList2.Add(windowId2.IntOrLong());
                ResizeAssemblyByWindowOne(idList2);
                try
                {
                    tran.Commit();
                }

                catch
                {

                }

            }

            _BIDForm.Close();
        }


        /// <summary>
        /// Looks at the names of the family's types and finds the suffix after the separator that
        /// ranks highest. Whole numbers rank by value; lower-case or upper-case letters rank
        /// through StringUtils' letter-to-number mapping. It returns an empty string when the
        /// separator is empty or no type name has such a suffix. Example: suffixes "2", "10" and
        /// "3" return "10". When no code is above zero, the first collected suffix is returned.
        /// </summary>
        private string getLattestSymbol(string separator, Autodesk.Revit.DB.Family _family)
        {
            List<string> symbols = new List<string>();
            int maxCode = 0;

            if (separator != "")
            {
                string symbolOnly = "";

                foreach (FamilySymbol currSymbol in ElementInfoUtils.Symbols(_family))
                {
                    symbolOnly = StringUtils.getSymbolsAfterSeparator(currSymbol.Name, separator);
                    if (symbolOnly != string.Empty)
                    {
                        symbols.Add(symbolOnly);
                    }
                    symbolOnly = string.Empty;
                }


                int max = 0;
                int currCode = 0;
                foreach (string symb in symbols)
                {


                    bool result = false;
                    int currCode2 = 0;
                    try
                    {
                        // A numeric suffix that is not larger than the current maximum falls
                        // through, and the same suffix is then also tried as a letter code below.
                        currCode2 = Convert.ToInt32(symb);
                        result = true;
                    }
                    catch (FormatException)
                    {


                    }
                    if (result == true)
                    {
                        currCode = currCode2;

                        if (currCode > max)
						{
							// IndexOf returns the first position of a suffix, so repeated copies
							// of the same suffix resolve to the earliest one.
							maxCode = symbols.IndexOf(symb);
							max = currCode;
							continue;
						}
                    }

                    if (StringUtils.IsLower(symb))
                    {
                        currCode = StringUtils.LetterToNumberLower(symb);

                        if (currCode > max)
						{
							maxCode = symbols.IndexOf(symb);
							max = currCode;
						}
                    }
                    else if (StringUtils.IsUpper(symb))
                    {
                        currCode = StringUtils.LetterToNumber(symb);

                        if (currCode > max)
						{
							maxCode = symbols.IndexOf(symb);
							max = currCode;
						}
                    }


                }

                if (symbols.Count == 0)
                {
                    return "";

                }
            }
            else
            {
                return "";
            }

            return symbols[maxCode];
        }
        /// <summary>
        /// Returns false when the setting's Suffix already appears after the separator in a type
        /// name of the family, and true otherwise.
        /// </summary>
        private bool isValidSymbol(NewTypeNaming ntn, FamilySymbol famFs)
        {
            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            List<string> symbols = ElementNamingUtils.findFamilyTypesHavingSeparator(ntn.Separator, famFs.Family);

            if (symbols.Contains(ntn.Suffix))
            {
                return false;

            }
            return true;
        }
        /// <summary>
        /// Parses a type name of the form number, text, x or X, number, text. The outputs come from
        /// the last match and are left as passed in when nothing matches. Because the groups are
        /// greedy, a name with several x separators is split at the last one that is followed by
        /// digits. Example: "100 x 200" gives first " ", separator "x" and second "".
        /// </summary>
        public static void FindUnitNameAddin(string input, ref string first, ref string second, ref string separatorX)
        {
            Regex rgxPRE = new Regex(@"(\d+)(?<first>(.*)(\s*))((?<separator>[xX]))(\s*)(\d+)(?<second>(.*)(\s*)(\w*))");
            foreach (Match match in rgxPRE.Matches(input))
            {
                first = match.Groups["first"].Value;
                second = match.Groups["second"].Value;
                separatorX = match.Groups["separator"].Value;
            }
        }
        /// <summary>
        /// Places a new instance of newType from insertInfo and returns its id as a long. With
        /// hostingBehaviour 0 it stands free on the level LevelUtils.Level gives for element and is
        /// rotated by insertInfo.Rotation. Otherwise it is placed in insertInfo.Host at the host's
        /// level, and its location point is set to the saved point. In both cases facing is flipped
        /// to match insertInfo.Direction, and hand is matched to insertInfo.HandOrientation where
        /// allowed.
        /// </summary>
        private long NewFamilyInstance(Autodesk.Revit.DB.Document doc, int hostingBehaviour, FamilySymbol newType, Element element, ElementInsertionInfo insertInfo)
        {
            // a door or window must be hosted either by wall or a element.

            if (hostingBehaviour == 0)
            {
                FamilyInstance newWindow = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertInfo.InsertionPoint, newType, LevelUtils.Level(element), StructuralType.NonStructural);
                if (!newWindow.FacingOrientation.IsAlmostEqualTo(insertInfo.Direction))
                {
                    newWindow.flipFacing();
                }
                FixFamilyInstanceHandOrientation(newWindow, insertInfo);
                var p1 = insertInfo.InsertionPoint;
                var p2 = p1 + XYZ.BasisZ;
                Line axisCut = LineUtils.NewLineBound(p1, p2);
                TransformationUtils.RotateElement(doc, newWindow.Id, axisCut, insertInfo.Rotation, true);
                return newWindow.Id.IntOrLong();
            }
            else
            {
                FamilyInstance newWindow2 = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertInfo.InsertionPoint, newType, insertInfo.Host, LevelUtils.Level(insertInfo.Host), StructuralType.NonStructural);
                LocationPoint lp = newWindow2.Location as LocationPoint;
                if (lp != null)
                {
                    lp.Point = insertInfo.InsertionPoint;
                }
                if (!newWindow2.FacingOrientation.IsAlmostEqualTo(insertInfo.Direction))
                {
                    newWindow2.flipFacing();
                }
                FixFamilyInstanceHandOrientation(newWindow2, insertInfo);
                return newWindow2.Id.IntOrLong();
            }


        }


        /// <summary>
        /// Same placement as the overload without an assembly, then links the new instance and its
        /// type to realAssId through SetAssemblyParameter.
        /// </summary>
        private long NewFamilyInstance(Autodesk.Revit.DB.Document doc, int hostingBehaviour, FamilySymbol newType, Element element, ElementInsertionInfo insertInfo, ElementId realAssId)
        {
            // a door or window must be hosted either by wall or a element.

            if (hostingBehaviour == 0)
            {
                FamilyInstance newWindow = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertInfo.InsertionPoint, newType, LevelUtils.Level(element), StructuralType.NonStructural);

                if (!newWindow.FacingOrientation.IsAlmostEqualTo(insertInfo.Direction))
                {
                    newWindow.flipFacing();
                }
                FixFamilyInstanceHandOrientation(newWindow, insertInfo);
                var p1 = insertInfo.InsertionPoint;
                var p2 = p1 + XYZ.BasisZ;
                Line axisCut = LineUtils.NewLineBound(p1, p2);
                TransformationUtils.RotateElement(doc, newWindow.Id, axisCut, insertInfo.Rotation, true);
                SetAssemblyParameter(newWindow, realAssId);
                return newWindow.Id.IntOrLong();
            }
            else
            {
                FamilyInstance newWindow2 = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, insertInfo.InsertionPoint, newType, insertInfo.Host, LevelUtils.Level(insertInfo.Host), StructuralType.NonStructural);
                LocationPoint lp = newWindow2.Location as LocationPoint;
                if (lp != null)
                {
                    lp.Point = insertInfo.InsertionPoint;
                }
                if (!newWindow2.FacingOrientation.IsAlmostEqualTo(insertInfo.Direction))
                {
                    newWindow2.flipFacing();
                }
                FixFamilyInstanceHandOrientation(newWindow2, insertInfo);
                SetAssemblyParameter(newWindow2, realAssId);
                return newWindow2.Id.IntOrLong();
            }


        }
        #endregion

        #region +++FixFamilyInstanceHandOrientation+++
        /// <summary>
        /// Flips the hand only when the family allows it, an orientation was saved, and the current
        /// hand differs from it. Without a saved orientation the instance is left as it is.
        /// </summary>
        private void FixFamilyInstanceHandOrientation(FamilyInstance fi, ElementInsertionInfo insertInfo)
        {
            if (fi.CanFlipHand && insertInfo.HandOrientation != null)
            {

                if (!(fi.HandOrientation.IsAlmostEqualTo(insertInfo.HandOrientation)))
                {
                    fi.flipHand();
                }
            }
        }
        #endregion

        #region +++GetElementInsertionInfo+++
        /// <summary>
        /// Gathers what is needed to re-create a point-based instance: its size in project units,
        /// location point and rotation, host, and facing and hand state. The temporary line's
        /// second end is 10 internal units along the host wall's orientation for a wall host, one
        /// unit along Y for a roof host, and the origin for any other host or none.
        /// </summary>
        private ElementInsertionInfo getElementInsertionInfo(FamilyInstance curtainWall, string name)
        {
            ElementInsertionInfo cw11Info = new ElementInsertionInfo();
            double width4 = 0;
            double height4 = 0;
            // BeamUtils fills width and height in internal units, and the next call converts them
            // to project units rounded to two decimals.
            BeamUtils.GetWidthAndHeight(curtainWall, ref width4, ref height4);

            GetWidthAndHeightAsProjectUnits(curtainWall, out width4, out height4, width4, height4, _uiApp.ActiveUIDocument.Document);
            LocationPoint lp = curtainWall.Location as LocationPoint;
            XYZ insertionPoint = lp.Point;
            cw11Info.Id = curtainWall.Id;
            cw11Info.Name = name;
            cw11Info.Length = width4;
            cw11Info.Heigth = height4;
            cw11Info.Host = curtainWall.Host;
            cw11Info.InsertionPoint = insertionPoint;
            cw11Info.TempLinePoint1 = insertionPoint;
            // Default end point of the temporary line for hosts that are neither a wall nor a
            // roof, or for no host at all.
            XYZ insertionPoint2 = new XYZ(0.0, 0, 0);
            if (curtainWall.Host != null)
            {
                if (curtainWall.Host is Wall)
                {
                    XYZ hostWallDirection = ((Wall)curtainWall.Host).Orientation;
                    insertionPoint2 = new XYZ(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);
                    insertionPoint2 += hostWallDirection * 10;

                }
                else
                {
                    if (curtainWall.Host is RoofBase)
                    {
                        insertionPoint2 = new XYZ(insertionPoint.X, insertionPoint.Y + 1, insertionPoint.Z);
                    }
                }
            }
            cw11Info.TempLinePoint2 = insertionPoint2;
            if (curtainWall.Host is Wall)
            {
                Wall actWall = (Wall)curtainWall.Host;
                cw11Info.Direction = actWall.Orientation;
            }
            else
            {
                cw11Info.Direction = curtainWall.FacingOrientation;
            }
            cw11Info.Rotation = lp.Rotation;
            // Direction is set again here, so callers receive the instance's FacingOrientation
            // whatever the host branch above chose.
            cw11Info.Direction = curtainWall.FacingOrientation;
            cw11Info.FacingFliped = curtainWall.FacingFlipped;
            cw11Info.HandFliped = curtainWall.HandFlipped;
            cw11Info.HandOrientation = curtainWall.HandOrientation;

            return cw11Info;
        }
        #endregion



        #region +++FindFamilySymbolInFamily+++
        /// <summary>
        /// Passes returnAnyIfInstance as true, so when no type matches the size, the family's first
        /// type is returned only if its width and height are both zero.
        /// </summary>
        private FamilySymbol FindFamilySymbolInFamily(Family family, ElementInsertionInfo info, Autodesk.Revit.DB.Document doc)
        {
            bool returnAnyIfInstance = true;
            return FindFamilySymbolInFamily(family, info.Length, info.Heigth, doc, returnAnyIfInstance);
        }

        /// <summary>
        /// Second-stage lookup for FindFamilySymbolInFamily. With returnAnyIfInstance false, it
        /// walks every placed instance of each type and returns the first type that has an instance
        /// whose project-unit size matches within 0.0001; this finds types whose size is kept on
        /// the instances. With true, it looks only at the first type and returns it when its width
        /// and height are both zero, and null otherwise.
        /// </summary>
        private static FamilySymbol FindFamilySymbolInFamilyUsingInstanceDimensions(Family assemblyFamily, double requiredWidth, double requiredHeight, Autodesk.Revit.DB.Document doc, bool returnAnyIfInstance = false)
        {
            if (returnAnyIfInstance == false)
            {
                FilteredElementCollector collector2 = new FilteredElementCollector(doc);
                double widthFI = 0;
                double heigthFI = 0;

                foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(assemblyFamily))
                {

                    FamilyInstanceFilter fif = new FamilyInstanceFilter(doc, symbol.Id);
                    IList<Element> fiElements = new FilteredElementCollector(doc)
                        .WherePasses(fif)
                        .ToElements();

                    foreach (Element el in fiElements)
                    {
                        GetDimensions(el, ref widthFI, ref heigthFI, doc);

                        if (Math.Abs(requiredWidth - widthFI) <= 0.0001 && Math.Abs(requiredHeight - heigthFI) <= 0.0001)
                        {
                            return symbol;
                        }
                    }
                }
            }
            else
            {
                try
                {
                    foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(assemblyFamily))
                    {

                        double widthFIt = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                        double heightFIt = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);


                        if (heightFIt == 0 && widthFIt == 0)
                        {
                            return symbol;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Returns the first type in the family whose width and height, converted to project units
        /// and rounded to two decimals, match the required values within 0.0001. Since both values
        /// are rounded, this amounts to equal rounded values. Example: a type measuring 120.004 by
        /// 240 rounds to 120 by 240 and matches a request for 120 by 240. If no type matches, the
        /// instance-based lookup decides, as set by returnAnyIfInstance.
        /// </summary>
        public static FamilySymbol FindFamilySymbolInFamily(Family assemblyFamily, double requiredWidth, double requiredHeight, Autodesk.Revit.DB.Document doc, bool returnAnyIfInstance = false)
        {
            FamilySymbol returnFS = null;
            foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(assemblyFamily))
            {
                double widthFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                double heightFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                GetWidthAndHeightAsProjectUnits(symbol, out widthFS, out heightFS, doc);

                FilteredElementCollector collector2 = new FilteredElementCollector(doc);
                if (Math.Abs(requiredWidth - widthFS) <= 0.0001 && Math.Abs(requiredHeight - heightFS) <= 0.0001)
                {
                    returnFS = symbol;
                    break;
                }
            }
            if (returnFS != null)
            {
                return returnFS;
            }
            return FindFamilySymbolInFamilyUsingInstanceDimensions(assemblyFamily, requiredWidth, requiredHeight, doc, returnAnyIfInstance);
        }

        /// <summary>
        /// Returns the first type of matching size whose assembly is the given one or is not set. A
        /// type of the right size linked to a different assembly is passed over.
        /// </summary>
        private static FamilySymbol FindFamilySymbolInFamilyHavingAssembly(Family windowFamily, ElementId assemblyId, double requiredWidth, double requiredHeight, Autodesk.Revit.DB.Document doc)
        {
            foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(windowFamily))
            {
                double widthFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                double heightFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                GetWidthAndHeightAsProjectUnits(symbol, out widthFS, out heightFS, doc);

                if (Math.Abs(requiredWidth - widthFS) <= 0.0001 && Math.Abs(requiredHeight - heightFS) <= 0.0001)
                {
                    ElementId assId = GetAssemblyId(symbol);
                    if (assId == assemblyId)
                    {
                        return symbol;
                    }
                    else
                    {
                        if (assId == null)
                        {
                            return symbol;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for a window type of the required size whose assembly type is in the same family
        /// as the given assembly and has either the same size or a width and height of at most
        /// 0.0001. A type of matching size whose assembly is in another family, or whose assembly
        /// is not found, is passed over.
        /// </summary>
        private FamilySymbol FindFamilySymbolInFamilyHavingAssemblyNew(Family windowFamily, ElementId assemblyId, double requiredWidth, double requiredHeight)
        {
            Family assFamily = ((FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId)).Family;

            foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(windowFamily))
            {
                double widthFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                double heightFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                GetWidthAndHeightAsProjectUnits(symbol, out widthFS, out heightFS, _uiApp.ActiveUIDocument.Document);

                if (Math.Abs(requiredWidth - widthFS) <= 0.0001 && Math.Abs(requiredHeight - heightFS) <= 0.0001)
                {
                    ElementId assId = GetAssemblyId(symbol);
                    FamilySymbol famSym = (FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);

                    if (famSym != null && famSym.Family.Id == assFamily.Id)
                    {
                        double widthFS2 = (double)ParameterUtilsAc.GetParameterValue(famSym, BuiltInParameter.FAMILY_WIDTH_PARAM);
                        double heightFS2 = (double)ParameterUtilsAc.GetParameterValue(famSym, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                        GetWidthAndHeightAsProjectUnits(famSym, out widthFS2, out heightFS2, _uiApp.ActiveUIDocument.Document);

                        if (Math.Abs(requiredWidth - widthFS2) <= 0.0001 && Math.Abs(requiredHeight - heightFS2) <= 0.0001)
                        {
                            return symbol;
                        }
                        else
						{
							if (Math.Abs(widthFS2) <= 0.0001 && Math.Abs(heightFS2) <= 0.0001)
							{
								return symbol;
							}
						}
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Like FindFamilySymbolInFamilyHavingAssemblyNew, except the linked assembly type only has
        /// to be in the same family and its size is not checked. Callers use it when the assembly's
        /// size is read-only.
        /// </summary>
        private FamilySymbol FindFamilySymbolInFamilyHavingWxHAndAssemblyFamily(Family windowFamily, ElementId assemblyId, double requiredWidth, double requiredHeight)
        {
            Family assFamily = ((FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId)).Family;
            foreach (FamilySymbol symbol in ElementInfoUtils.Symbols(windowFamily))
            {
                double widthFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                double heightFS = (double)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                GetWidthAndHeightAsProjectUnits(symbol, out widthFS, out heightFS, _uiApp.ActiveUIDocument.Document);

                if (Math.Abs(requiredWidth - widthFS) <= 0.0001 && Math.Abs(requiredHeight - heightFS) <= 0.0001)
                {
                    ElementId assId = GetAssemblyId(symbol);
                    FamilySymbol famSym = (FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);

                    if (famSym != null && famSym.Family.Id == assFamily.Id)
                    {
                        return symbol;

                    }

                }
            }
            return null;
        }

        #endregion

        #region +++STRING PROC+++
        /// <summary>
        /// Picks the first symbol to try from the kind of the stored suffix: "1" when it parses as
        /// a whole number, "A" when StringUtils.IsUpper accepts it, and "a" otherwise. A null
        /// suffix converts to 0 and so also starts at "1". Callers then step forward until the
        /// symbol is free.
        /// </summary>
        private static string GetLastSymbol(NewTypeNaming ntn, FamilySymbol windowFamilysymbolF)
        {
            string symbol = ElementNamingUtils.getEarliestSymbol(ntn.Separator, windowFamilysymbolF.Family);

            string suffix = ntn.Suffix;


            bool result = false;

            try
            {
                int currCode = Convert.ToInt32(suffix);
                result = true;
            }
            catch (Exception)
            {


            }
            if (result == true)
            {
                symbol = "1";
            }
            else
            {



                if (StringUtils.IsUpper(suffix))
                {
                    symbol = "A";
                }
                else
                {
                    symbol = "a";
                }
            }

            return symbol;
        }

        /// <summary>
        /// Builds a custom type name and writes the chosen symbol into ntn.Suffix, which changes
        /// the setting passed in. It starts from ElementNamingUtils.getEarliestSymbol; when that
        /// returns nothing, it seeds from the suffix kind as GetLastSymbol does. It then steps
        /// forward until the symbol is free in the family.
        /// </summary>
        private string FormatCustomName(NewTypeNaming ntn, FamilySymbol windowFamilysymbolF)
        {

            string symbol = ElementNamingUtils.getEarliestSymbol(ntn.Separator, windowFamilysymbolF.Family);

            if (symbol == "")
            {
                string suffix = ntn.Suffix;


                bool result = false;

                try
                {
                    int currCode = Convert.ToInt32(suffix);
                    result = true;
                }
                catch (Exception)
                {


                }
                if (result == true)
                {
                    symbol = "1";
                }
                else
                {

                    if (StringUtils.IsUpper(suffix))
                    {
                        symbol = "A";
                    }
                    else
                    {
                        symbol = "a";
                    }
                }


            }

            while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbolF.Family))
            {
                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
            }
            ntn.Suffix = symbol;
            return ntn.Name + ntn.Separator + symbol;
        }

        #endregion

        #region +++GetWidthAndHeightAsProjectUnits+++
        /// <summary>
        /// Reads a type's width and height, converts them to project units, rounds them to two
        /// decimals and passes them through FloorValueIfMillimeters. All size matching in this
        /// class uses values made this way, so sizes are compared at two decimals. Example: 120.004
        /// becomes 120.00 before the final step.
        /// </summary>
        private static void GetWidthAndHeightAsProjectUnits(FamilySymbol fs, out double width, out double height, Autodesk.Revit.DB.Document doc)
        {
            width = 0;
            height = 0;

            double internalWidth = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(fs, BuiltInParameter.FAMILY_WIDTH_PARAM);
            double internalHeight = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(fs, BuiltInParameter.FAMILY_HEIGHT_PARAM);

            width = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalWidth, doc, -1);
            height = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalHeight, doc, -1);
            // round to 2 decimals, then floor if the document uses millimeters
            double workWidth = Math.Round(width, 2);
            double workHeight = Math.Round(height, 2);
            width = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workWidth);
            height = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workHeight);
        }

        /// <summary>
        /// Same conversion for any element, reading that element's own width and height parameters
        /// instead of a type's.
        /// </summary>
        private static void GetWidthAndHeightAsProjectUnits(Element el, out double width, out double height, Autodesk.Revit.DB.Document doc)
        {
            double internalWidth = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, BuiltInParameter.FAMILY_WIDTH_PARAM);
            double internalHeight = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, BuiltInParameter.FAMILY_HEIGHT_PARAM);

            width = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalWidth, doc, -1);
            height = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalHeight, doc, -1);
            // round to 2 decimals, then floor if the document uses millimeters
            double workWidth = Math.Round(width, 2);
            double workHeight = Math.Round(height, 2);
            width = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workWidth);
            height = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workHeight);
        }

        /// <summary>
        /// Same rounding for internal values supplied by the caller instead of read from
        /// parameters. It is used for curtain walls and for instances whose size comes from other
        /// parameters.
        /// </summary>
        private static void GetWidthAndHeightAsProjectUnits(Element el, out double width, out double height, double width0, double height0, Autodesk.Revit.DB.Document doc)
        {
            width = 0;
            height = 0;

            double internalWidth = width0;
            double internalHeight = height0;

            width = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalWidth, doc, -1);
            height = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(internalHeight, doc, -1);
            // round to 2 decimals, then floor if the document uses millimeters
            double workWidth = Math.Round(width, 2);
            double workHeight = Math.Round(height, 2);
            width = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workWidth);
            height = UnitUtilities.MyUnit.FloorValueIfMillimeters(doc, workHeight);
        }
        #endregion

        #region +++GetWithoutEmptyDecimals+++
        /// <summary>
        /// Replaces both strings with the numbers' ToString text in the current culture, then cuts
        /// off a decimal part that HasOnlyZeroDigitsAfter reports as all zeros. Commas are handled
        /// only when both texts contain one; otherwise each text is checked for a period on its
        /// own. Example in a culture that uses a comma: 120,5 and 240,5 stay "120,5" and "240,5".
        /// </summary>
        public static void GetWithoutEmptyDecimals(double number1, double number2, ref string stringNumber1, ref string stringNumber2)
        {
            string parola1 = number1.ToString();
            string parola2 = number2.ToString();
            int indexVirgola1 = parola1.Length;
            int indexVirgola2 = parola2.Length;
            int indexPunto1 = parola1.Length;
            int indexPunto2 = parola2.Length;
            indexVirgola1 = parola1.LastIndexOf(",");
            indexVirgola2 = parola2.LastIndexOf(",");
            indexPunto1 = parola1.LastIndexOf(".");
            indexPunto2 = parola2.LastIndexOf(".");
            stringNumber1 = parola1;
            stringNumber2 = parola2;
            if (indexVirgola1 != -1 && indexVirgola2 != -1)
            {
                if (parola1.HasOnlyZeroDigitsAfter(indexVirgola1))
                {
                    stringNumber1 = stringNumber1.Substring(0, indexVirgola1);
                }
                if (parola2.HasOnlyZeroDigitsAfter(indexVirgola2))
                {
                    stringNumber2 = stringNumber2.Substring(0, indexVirgola2);
                }
                return;
            }

            if (indexPunto1 != -1 && parola1.HasOnlyZeroDigitsAfter(indexPunto1))
            {
                stringNumber1 = stringNumber1.Substring(0, indexPunto1);
            }
            if (indexPunto2 != -1 && parola2.HasOnlyZeroDigitsAfter(indexPunto2))
            {
                stringNumber2 = stringNumber2.Substring(0, indexPunto2);
            }



        }
        #endregion

        #region +++CreateNewAssembly+++
        /// <summary>
        /// Creates a new type in the assembly's family, sized to the window, and links the window
        /// to it. The name follows the pattern of the assembly type's name, filled with the
        /// window's name dimensions, and is made unique with " 1", " 2" and so on. Duplicate runs
        /// outside the SubTransactions below, so the caller must already have a Transaction open.
        /// </summary>
        public static void CreateNewAssembly(Element windowElement, Element assemblyElement, Autodesk.Revit.DB.Document doc)
        {
            FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
            Family assemblyFamily = assemblySym.Family;

            double width = 0;
            double height = 0;

            // Defaults that stay in place when ElementNamingUtils.GetNameDimensions does not set
            // the texts.
            string nameLength = "0.0";
            string nameHeigth = "0.0";

            // Width and height in project units; they are converted back to internal units before
            // being written to the new assembly type.
            GetDimensions(windowElement, ref width, ref height, doc);

            ElementNamingUtils.GetNameDimensions(windowElement, ref nameLength, ref nameHeigth);


            string nameAC = FormatName(assemblySym, nameLength, nameHeigth);


            FamilySymbol newAssembly = null;
            // The name built from the assembly pattern is used as it is when it is free in the
            // assembly family. Otherwise the first free " n" suffix, starting from 1, is appended.
            if (FamilySymbolUtilities.IsFamilyTypeNameValid(nameAC, assemblyFamily))
            {
                newAssembly = (FamilySymbol)assemblySym.Duplicate(nameAC);
            }
            else
            {
                int i = 1;
                string modifiedNameAC = nameAC;
                modifiedNameAC = modifiedNameAC + " " + i;
                while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, assemblyFamily))
                {
                    modifiedNameAC = nameAC;
                    i++;
                    modifiedNameAC = modifiedNameAC + " " + i;
                }
                newAssembly = (FamilySymbol)assemblySym.Duplicate(modifiedNameAC);

            }

            // The same SubTransaction object is started twice, once for the size and once for the
            // link, and each run is committed before the next starts.
            SubTransaction st = new SubTransaction(doc);
            st.Start();

            double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(width, doc);
            double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(height, doc);
            ParameterUtilsAc.SetParameterValue(newAssembly, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);
            ParameterUtilsAc.SetParameterValue(newAssembly, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
            st.Commit();

            FamilyInstance windowInstF = null;
            FamilySymbol windowFSF = null;
            if (windowElement is FamilySymbol)
            {
                windowFSF = (FamilySymbol)windowElement;
            }
            else
            {
                if (windowElement is FamilyInstance)
                {
                    windowInstF = (FamilyInstance)windowElement;
                    windowFSF = windowInstF.Symbol;
                }
            }


            st.Start();
            SetAssemblyParameter(windowElement, newAssembly.Id);
            st.Commit();




        }

        /// <summary>
        /// Writes the assembly id on an instance and on its type, or on a type alone; any other
        /// element is left unchanged. A value written on the type is shared by every instance of
        /// that type.
        /// </summary>
        private static void SetAssemblyParameter(Element windowElement, ElementId assemblyId)
        {
            if (windowElement is FamilyInstance)
            {
                FamilyInstance windowInstF = (FamilyInstance)windowElement;

                ParameterUtilsAc.SetParameterValue(windowInstF, WindowsAssemblyName.AssemblyParameterName, assemblyId);
                ParameterUtilsAc.SetParameterValue(windowInstF.Symbol, WindowsAssemblyName.AssemblyParameterName, assemblyId);
            }
            else
            {
                if (windowElement is FamilySymbol)
                {
                    ParameterUtilsAc.SetParameterValue(((FamilySymbol)windowElement), WindowsAssemblyName.AssemblyParameterName, assemblyId);

                }
            }
        }
        /// <summary>
        /// Builds an assembly type name from two dimension texts and the pattern of assemblyFS's
        /// name. Both texts are cut at the last '.' if the width text has one, or else at the last
        /// ',' if it has one, so the whole decimal part is dropped. Example: "120.5" and "240.0"
        /// with the pattern "100 x 200" give "120 x 240". When the height text lacks the mark found
        /// in the width text, both texts are used whole.
        /// </summary>
        private static string FormatName(FamilySymbol assemblyFS, string nameLength, string nameHeigth)
        {
            string PRE = string.Empty;
            string POST = string.Empty;
            string SEPARATOR = string.Empty;

            FindUnitNameAddin(assemblyFS.Name, ref PRE, ref POST, ref SEPARATOR);

            if (SEPARATOR == "")
            {
                SEPARATOR = "x";
            }
            int result1 = nameLength.Length;
            int result2 = nameHeigth.Length;

            try
            {
                int result1a = nameLength.LastIndexOf('.');
                int result2a = nameHeigth.LastIndexOf('.');
                int result1b = nameLength.LastIndexOf(',');
                int result2b = nameHeigth.LastIndexOf(',');

                if (result1a == -1)
                {
                    if (result1b != -1)
                    {
                        result1 = result1b;
                        result2 = result2b;
                    }
                }
                else
                {
                    result1 = result1a;
                    result2 = result2a;
                }

            }
            catch
            {

            }




            string nameAC = string.Empty;
            if (PRE.Length > 0)
            {
                PRE = PRE.Replace(" ", "");
                if (PRE == "")
                {
                    PRE = " ";
                }
            }



            // The cut positions default to the text lengths, so texts without a decimal mark pass
            // through Substring whole.
            if (PRE == " " && result1 > 0 && result2 > 0)
            {
                nameAC = nameLength.Substring(0, result1) + PRE + SEPARATOR + PRE + nameHeigth.Substring(0, result2) + POST;
            }
            else if (result1 > 0 && result2 > 0)
            {
                nameAC = nameLength.Substring(0, result1) + PRE + SEPARATOR + nameHeigth.Substring(0, result2) + POST;

            }
            else
            {
                nameAC = nameLength + PRE + SEPARATOR + nameHeigth + POST;

            }
            return nameAC;
        }
        #endregion


        /// <summary>
        /// Links the instance and its type to an existing assembly type inside a SubTransaction.
        /// Like CreateNewAssembly, it needs a Transaction opened by the caller.
        /// </summary>
        public static void CreateFromExistingAssembly(FamilyInstance windowElement, FamilySymbol newAssemblyType, Autodesk.Revit.DB.Document doc)
        {
            SubTransaction st = new SubTransaction(doc);
            st.Start();

            SetAssemblyParameter(windowElement, newAssemblyType.Id);
            st.Commit();

        }
        /// <summary>
        /// Same as above for a type on its own.
        /// </summary>
        public static void CreateFromExistingAssembly(FamilySymbol windowElement, FamilySymbol newAssemblyType, Autodesk.Revit.DB.Document doc)
        {
            SubTransaction st = new SubTransaction(doc);
            st.Start();

            SetAssemblyParameter(windowElement, newAssemblyType.Id);
            st.Commit();

        }


        #region +++ REPLACE WINDOW BY ASSEMBLY  +++
        /// <summary>
        /// True keeps each window's size and resizes or reassigns its assembly; false resizes each
        /// window to the selected assembly.
        /// </summary>
        public void replaceAssemblyCall(object sender, EventArgs e)
        {
            if (keepOldDimensions)
            {
                replaceWindowAssemblyCall();
                return;
            }
            replaceWindowAssemblyNewDimensionCall();

        }

        /// <summary>
        /// Resizes each selected window to the size of the selected assembly. Windows that already
        /// match, or whose assembly has a width or height of at most 0.1, are only linked. The
        /// others get a type from their own family with the assembly's size and link, found through
        /// FindFamilySymbolInFamilyHavingAssembly or duplicated under a new name. They are switched
        /// to it with ChangeTypeId, each window in its own Transaction. With no assembly selected,
        /// only FixSelectedWindowsAssemblys runs.
        /// </summary>
        private void replaceWindowAssemblyNewDimensionCall()
        {
            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                Family assemblyFamily = assemblySym.Family;

                Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;

                NewTypeNaming ntn = null;
                // The naming file is chosen by the assembly's category, and DefaultString again
                // means no custom naming.
                if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                }
                if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
                {
                    ntn = null;
                }



                double widthFs = 0;
                double heigthFs = 0;
                // The assembly's size in project units, which every selected window is brought to.
                GetFamilySymbolsWidthAndHeight(assemblySym, ref widthFs, ref heigthFs, doc);

                List<int> selectedWindowsIdsTemp = new List<int>();
                foreach (long selectedWindowId in _selectedElementsIds)
                {

                    // The instance itself is compared with the assembly, so a size kept on the
                    // instance counts.
                    if (IsWindowAndAssemblyEqual(ElementIdWrapper.Create(selectedWindowId), _selectedAssemblyId, doc))
                    {
                        FamilyInstance window = (FamilyInstance)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                        // Each of these Transactions is named "name", so the undo list shows one
                        // entry of that name per window.
                        Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                        try
                        {
                            tran.Start();
                        }
                        catch { }
                        SetAssemblyParameter(window, assemblySym.Id);
                        try
                        {
                            tran.Commit();
                        }
                        catch { }
                    }
                    else
                    {

                        Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                        FamilySymbol windowFamilysymbol = null;
                        if (windowElement2 is FamilySymbol)
                        {
                            windowFamilysymbol = (FamilySymbol)windowElement2;

                        }
                        else
                        {
                            if (windowElement2 is FamilyInstance)
                            {
                                FamilyInstance windowInstF = (FamilyInstance)windowElement2;

                                windowFamilysymbol = windowInstF.Symbol;
                            }
                        }
                        string symbol = "";

                        if (ntn != null)
                        {
                            symbol = GetLastSymbol(ntn, windowFamilysymbol);
                        }

                        // A type of the assembly's size that is already linked to this assembly,
                        // or to no assembly, is reused.
                        FamilySymbol newWindowSymbol = FindFamilySymbolInFamilyHavingAssembly(windowFamilysymbol.Family, _selectedAssemblyId, widthFs, heigthFs, doc);
                        if (newWindowSymbol == null)
                        {
                            string name2 = "";
                            if (ntn == null)
                            {
                                // Without a custom setting, the name is built from the assembly's
                                // size and its name pattern and made unique within the window's
                                // family.
                                name2 = FormatDefaultName(assemblySym, assemblyElement, windowFamilysymbol.Family, doc);
                            }
                            else
                            {
                                while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbol.Family))
                                {
                                    symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                                }
                                name2 = ntn.Name + ntn.Separator + symbol;
                                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                            }

                            Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran.Start();
                            }
                            catch { }
                            // The new type gets the assembly's size and link before the instance
                            // is switched to it.
                            newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(name2);
                            double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(widthFs, _uiApp.ActiveUIDocument.Document);
                            double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(heigthFs, _uiApp.ActiveUIDocument.Document);
                            ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                            ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);
                            ParameterUtilsAc.SetParameterValue(newWindowSymbol, WindowsAssemblyName.AssemblyParameterName, _selectedAssemblyId);
                            try
                            {
                                windowElement2.ChangeTypeId(newWindowSymbol.Id);
                                SetAssemblyParameter(windowElement2, _selectedAssemblyId);
                                // After the switch, a nonzero instance width or height that
                                // differs from the target is overwritten, so families that keep
                                // their size on the instance also take the assembly's size. A
                                // reading of zero is left alone.
                                double resultWidth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(windowElement2, BuiltInParameter.FAMILY_WIDTH_PARAM);
                                double resultHeigth = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(windowElement2, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                                if (DoubleUtilities.IsDoublesEqual(resultWidth, 0) == false)
                                {
                                    if (DoubleUtilities.IsDoublesEqual(updateWidth4, resultWidth) == false)
                                    {
                                        ParameterUtilsAc.SetParameterValue(windowElement2, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);
                                    }
                                }
                                if (DoubleUtilities.IsDoublesEqual(resultHeigth, 0) == false)
                                {
                                    if (DoubleUtilities.IsDoublesEqual(updateHeigth4, resultHeigth) == false)
                                    {
                                        ParameterUtilsAc.SetParameterValue(windowElement2, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                                    }
                                }


                            }
                            catch (Exception)
                            {
                                // Any exception during the switch rolls back the whole transaction
                                // for this window, including the new type.
                                tran.RollBack();
                            }

                            try
                            {
                                tran.Commit();
                            }
                            catch { }
                        }
                        else
                        {
                            Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran.Start();
                            }
                            catch { }
                            try
                            {
                                // The found type gets the assembly link; the instance is only
                                // switched to that type.
                                windowElement2.ChangeTypeId(newWindowSymbol.Id);
                                SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                            }
                            catch (Exception)
                            {

                            }
                            try
                            {
                                tran.Commit();
                            }
                            catch { }

                        }

                    }
                }
            }
            else
            {
                FixSelectedWindowsAssemblys();
            }

        }

        /// <summary>
        /// Variant of replaceWindowAssemblyNewDimensionCall that re-creates each mismatched window
        /// through ReplaceWindows, deleting the old instance and placing a new one of the chosen
        /// type, instead of changing its type. It ends by running FixSelectedWindowsAssemblys on
        /// the ids of the new instances.
        /// </summary>
        private void replaceWindowByAssemblyDimension(ElementId _selectedAssemblyId)
        {
            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                Family assemblyFamily = assemblySym.Family;

                Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;

                NewTypeNaming ntn = null;
                if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                }
                if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
                {
                    ntn = null;
                }



                double widthFs = 0;
                double heigthFs = 0;
                GetFamilySymbolsWidthAndHeight(assemblySym, ref widthFs, ref heigthFs, doc);

                List<long> selectedWindowsIdsTemp = new List<long>();
                foreach (long selectedWindowId in _selectedElementsIds)
                {

                    if (IsWindowAndAssemblyEqual(ElementIdWrapper.Create(selectedWindowId), _selectedAssemblyId, doc))
                    {
                        FamilyInstance window = (FamilyInstance)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                        Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                        try
                        {
                            tran.Start();
                        }
                        catch { }
                        SetAssemblyParameter(window, assemblySym.Id);
                        try
                        {
                            tran.Commit();
                        }
                        catch { }
                    }
                    else
                    {

                        Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                        FamilySymbol windowFamilysymbol = null;
                        if (windowElement2 is FamilySymbol)
                        {
                            windowFamilysymbol = (FamilySymbol)windowElement2;

                        }
                        else
                        {
                            if (windowElement2 is FamilyInstance)
                            {
                                FamilyInstance windowInstF = (FamilyInstance)windowElement2;

                                windowFamilysymbol = windowInstF.Symbol;
                            }
                        }
                        string symbol = "";

                        if (ntn != null)
                        {
                            symbol = GetLastSymbol(ntn, windowFamilysymbol);
                        }

                        FamilySymbol newWindowSymbol = FindFamilySymbolInFamilyHavingAssembly(windowFamilysymbol.Family, _selectedAssemblyId, widthFs, heigthFs, doc);
                        if (newWindowSymbol == null)
                        {
                            string name2 = "";
                            if (ntn == null)
                            {
                                name2 = FormatDefaultName(assemblySym, assemblyElement, windowFamilysymbol.Family, doc);
                            }
                            else
                            {
                                while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbol.Family))
                                {
                                    symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                                }
                                name2 = ntn.Name + ntn.Separator + symbol;
                                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                            }

                            Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran.Start();
                            }
                            catch { }
                            newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(name2);
                            double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(widthFs, _uiApp.ActiveUIDocument.Document);
                            double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(heigthFs, _uiApp.ActiveUIDocument.Document);
                            ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                            ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                            ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                            ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                            SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                            SetAssemblyParameter(windowElement2, _selectedAssemblyId);

                            // ReplaceWindows deletes the old instance, so its id is no longer
                            // valid after this call. The new id is kept for the final assembly
                            // pass.
                            selectedWindowsIdsTemp.Add(ReplaceWindows(ElementIdWrapper.Create(selectedWindowId), newWindowSymbol, _selectedAssemblyId));

                            try
                            {
                                tran.Commit();
                            }
                            catch { }
                        }
                        else
                        {
                            Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran.Start();
                            }
                            catch { }
                            SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);

                            selectedWindowsIdsTemp.Add(ReplaceWindows(ElementIdWrapper.Create(selectedWindowId), newWindowSymbol, _selectedAssemblyId));
                            try
                            {
                                tran.Commit();
                            }
                            catch { }

                        }
                    }
                }

                FixSelectedWindowsAssemblys(selectedWindowsIdsTemp);
            }

        }

        /// <summary>
        /// Static, single-window form of the assembly-sized replacement, for callers without a
        /// controller such as ResizeWindowByAssembly. It opens its own Transactions, so it must be
        /// called while no Transaction is open on the document.
        /// </summary>
        public static void replaceWindowByAssemblyDimensionOne(ElementId _selectedAssemblyId, long selectedWindowId, Autodesk.Revit.DB.Document doc)
        {
            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(doc, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                Family assemblyFamily = assemblySym.Family;



                NewTypeNaming ntn = null;
                if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                }
                if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
                {
                    ntn = null;
                }



                double widthFs = 0;
                double heigthFs = 0;
                GetFamilySymbolsWidthAndHeight(assemblySym, ref widthFs, ref heigthFs, doc);

                List<int> selectedWindowsIdsTemp = new List<int>();


                if (IsWindowAndAssemblyEqual(ElementIdWrapper.Create(selectedWindowId), _selectedAssemblyId, doc))
                {
                    FamilyInstance window = (FamilyInstance)CollectorUtils.GetElement(doc, selectedWindowId);
                    Transaction tran = new Transaction(doc, "name");
                    try
                    {
                        tran.Start();
                    }
                    catch { }
                    SetAssemblyParameter(window, assemblySym.Id);
                    try
                    {
                        tran.Commit();
                    }
                    catch { }
                }
                else
                {

                    Element windowElement2 = CollectorUtils.GetElement(doc, selectedWindowId);
                    FamilySymbol windowFamilysymbol = null;
                    if (windowElement2 is FamilySymbol)
                    {
                        windowFamilysymbol = (FamilySymbol)windowElement2;

                    }
                    else
                    {
                        if (windowElement2 is FamilyInstance)
                        {
                            FamilyInstance windowInstF = (FamilyInstance)windowElement2;

                            windowFamilysymbol = windowInstF.Symbol;
                        }
                    }
                    string symbol = "";

                    if (ntn != null)
                    {
                        symbol = GetLastSymbol(ntn, windowFamilysymbol);
                    }
                    FamilySymbol newWindowSymbol = FindFamilySymbolInFamilyHavingAssembly(windowFamilysymbol.Family, _selectedAssemblyId, widthFs, heigthFs, doc);
                    if (newWindowSymbol == null)
                    {
                        string name2 = "";
                        if (ntn == null)
                        {
                            name2 = FormatDefaultName(assemblySym, assemblyElement, windowFamilysymbol.Family, doc);
                        }
                        else
                        {
                            while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbol.Family))
                            {
                                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                            }
                            name2 = ntn.Name + ntn.Separator + symbol;
                            symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                        }

                        Transaction tran = new Transaction(doc, "name");
                        try
                        {
                            tran.Start();
                        }
                        catch { }
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(name2);
                        double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(widthFs, doc);
                        double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(heigthFs, doc);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                        SetAssemblyParameter(windowElement2, _selectedAssemblyId);

                        try
                        {
                            windowElement2.ChangeTypeId(newWindowSymbol.Id);

                            SetAssemblyParameter(windowElement2, _selectedAssemblyId);
                        }
                        catch (Exception)
                        {


                        }

                        try
                        {
                            tran.Commit();
                        }
                        catch { }
                    }
                    else
                    {
                        Transaction tran = new Transaction(doc, "name");
                        try
                        {
                            tran.Start();
                        }
                        catch { }

                        try
                        {
                            windowElement2.ChangeTypeId(newWindowSymbol.Id);

                            SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                        }
                        catch (Exception)
                        {


                        }


                        try
                        {
                            tran.Commit();
                        }
                        catch { }

                    }
                }


            }

        }

        /// <summary>
        /// Same as replaceWindowByAssemblyDimensionOne, but its changes are wrapped in
        /// SubTransactions, so the caller must already have a Transaction open.
        /// </summary>
        public static void replaceWindowByAssemblyDimensionOneNoTransaction(ElementId _selectedAssemblyId, long selectedWindowId, Autodesk.Revit.DB.Document doc)
        {
            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(doc, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                Family assemblyFamily = assemblySym.Family;



                NewTypeNaming ntn = null;
                if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                }
                if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
                {
                    ntn = null;
                }



                double widthFs = 0;
                double heigthFs = 0;
                GetFamilySymbolsWidthAndHeight(assemblySym, ref widthFs, ref heigthFs, doc);

                List<int> selectedWindowsIdsTemp = new List<int>();


                if (IsWindowAndAssemblyEqual(ElementIdWrapper.Create(selectedWindowId), _selectedAssemblyId, doc))
                {
                    FamilyInstance window = (FamilyInstance)CollectorUtils.GetElement(doc, selectedWindowId);
                    SubTransaction st = new SubTransaction(doc);
                    st.Start();
                    SetAssemblyParameter(window, assemblySym.Id);

                    st.Commit();
                }
                else
                {

                    Element windowElement2 = CollectorUtils.GetElement(doc, selectedWindowId);
                    FamilySymbol windowFamilysymbol = null;
                    if (windowElement2 is FamilySymbol)
                    {
                        windowFamilysymbol = (FamilySymbol)windowElement2;

                    }
                    else
                    {
                        if (windowElement2 is FamilyInstance)
                        {
                            FamilyInstance windowInstF = (FamilyInstance)windowElement2;

                            windowFamilysymbol = windowInstF.Symbol;
                        }
                    }
                    string symbol = "";

                    if (ntn != null)
                    {
                        symbol = GetLastSymbol(ntn, windowFamilysymbol);
                    }
                    FamilySymbol newWindowSymbol = FindFamilySymbolInFamilyHavingAssembly(windowFamilysymbol.Family, _selectedAssemblyId, widthFs, heigthFs, doc);
                    if (newWindowSymbol == null)
                    {
                        string name2 = "";
                        if (ntn == null)
                        {
                            name2 = FormatDefaultName(assemblySym, assemblyElement, windowFamilysymbol.Family, doc);
                        }
                        else
                        {
                            while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbol.Family))
                            {
                                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                            }
                            name2 = ntn.Name + ntn.Separator + symbol;
                            symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                        }


                        SubTransaction st = new SubTransaction(doc);
                        st.Start();
                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(name2);
                        double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(widthFs, doc);
                        double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(heigthFs, doc);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                        SetAssemblyParameter(windowElement2, _selectedAssemblyId);

                        try
                        {
                            windowElement2.ChangeTypeId(newWindowSymbol.Id);
                            SetAssemblyParameter(windowElement2, _selectedAssemblyId);
                        }
                        catch (Exception)
                        {


                        }
                        st.Commit();


                    }
                    else
                    {
                        SubTransaction st = new SubTransaction(doc);
                        st.Start();

                        try
                        {
                            windowElement2.ChangeTypeId(newWindowSymbol.Id);
                            SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                        }
                        catch (Exception)
                        {


                        }
                        st.Commit();

                    }
                }


            }

        }

        /// <summary>
        /// Instance form that opens no Transaction of its own. It re-creates the window through
        /// ReplaceWindows, whose SubTransaction needs a Transaction opened by the caller, and ends
        /// by running FixSelectedWindowsAssemblys on the new instance id.
        /// </summary>
        private void replaceWindowByAssemblyDimensionOneNoTrans(ElementId _selectedAssemblyId, long selectedWindowId)
        {
            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                Family assemblyFamily = assemblySym.Family;

                Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;

                NewTypeNaming ntn = null;
                if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                }
                else if (assemblyElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                {
                    ntn = (NewTypeNaming)ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                }
                if (ntn != null && ntn.Name == TypeNamingXML.DefaultString)
                {
                    ntn = null;
                }



                double widthFs = 0;
                double heigthFs = 0;
                GetFamilySymbolsWidthAndHeight(assemblySym, ref widthFs, ref heigthFs, doc);

                List<long> selectedWindowsIdsTemp = new List<long>();


                if (IsWindowAndAssemblyEqual(ElementIdWrapper.Create(selectedWindowId), _selectedAssemblyId, doc))
                {
                    FamilyInstance window = (FamilyInstance)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);

                    SetAssemblyParameter(window, assemblySym.Id);

                }
                else
                {

                    Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId);
                    FamilySymbol windowFamilysymbol = null;
                    if (windowElement2 is FamilySymbol)
                    {
                        windowFamilysymbol = (FamilySymbol)windowElement2;

                    }
                    else
                    {
                        if (windowElement2 is FamilyInstance)
                        {
                            FamilyInstance windowInstF = (FamilyInstance)windowElement2;

                            windowFamilysymbol = windowInstF.Symbol;
                        }
                    }
                    string symbol = "";

                    if (ntn != null)
                    {
                        symbol = GetLastSymbol(ntn, windowFamilysymbol);
                    }
                    FamilySymbol newWindowSymbol = FindFamilySymbolInFamilyHavingAssembly(windowFamilysymbol.Family, _selectedAssemblyId, widthFs, heigthFs, doc);
                    if (newWindowSymbol == null)
                    {
                        string name2 = "";
                        if (ntn == null)
                        {
                            name2 = FormatDefaultName(assemblySym, assemblyElement, windowFamilysymbol.Family, doc);
                        }
                        else
                        {
                            while (!ElementNamingUtils.isValidSymbol(ntn.Separator, symbol, windowFamilysymbol.Family))
                            {
                                symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                            }
                            name2 = ntn.Name + ntn.Separator + symbol;
                            symbol = StringUtils.getNextSymbolFromSymbol(symbol);
                        }


                        newWindowSymbol = (FamilySymbol)windowFamilysymbol.Duplicate(name2);
                        double updateWidth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(widthFs, _uiApp.ActiveUIDocument.Document);
                        double updateHeigth4 = UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(heigthFs, _uiApp.ActiveUIDocument.Document);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue(newWindowSymbol, BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_HEIGHT_PARAM, updateHeigth4);
                        ParameterUtilsAc.SetParameterValue((windowElement2), BuiltInParameter.FAMILY_WIDTH_PARAM, updateWidth4);

                        SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);
                        SetAssemblyParameter(windowElement2, _selectedAssemblyId);

                        selectedWindowsIdsTemp.Add(ReplaceWindows(ElementIdWrapper.Create(selectedWindowId), newWindowSymbol, _selectedAssemblyId));

                    }
                    else
                    {

                        SetAssemblyParameter(newWindowSymbol, _selectedAssemblyId);

                        selectedWindowsIdsTemp.Add(ReplaceWindows(ElementIdWrapper.Create(selectedWindowId), newWindowSymbol, _selectedAssemblyId));

                    }
                }

                FixSelectedWindowsAssemblys(selectedWindowsIdsTemp);
            }

        }

        /// <summary>
        /// Re-creates a window instance as newWindowType at the same spot and returns the new id.
        /// The old instance's location, host and orientation are captured first. A temporary model
        /// line is drawn and removed within a single SubTransaction, so a Transaction must be open.
        /// Hosted types are placed only after the old instance is deleted.
        /// </summary>
        private long ReplaceWindows(ElementId elementId, FamilySymbol newWindowType)
        {
            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            Element windowElement2 = CollectorUtils.GetElement(doc, elementId);
            FamilyInstance windowInstF = null;
            if (windowElement2 is FamilySymbol)
            {
                FamilySymbol windowSym = (FamilySymbol)windowElement2;

            }
            else
            {
                if (windowElement2 is FamilyInstance)
                {
                    windowInstF = (FamilyInstance)windowElement2;
                    FamilySymbol windowSym = windowInstF.Symbol;
                }
            }

            ElementInsertionInfo wall11Info = getElementInsertionInfo(windowInstF, "test");


            SubTransaction st = new SubTransaction(doc);
            st.Start();
            ModelLine tempLine = DrawUtils.DrawLine(doc, wall11Info.TempLinePoint1, wall11Info.TempLinePoint2);
            int hostBeh = (int)ParameterUtilsAc.GetParameterValue(newWindowType.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            // A type without host takes its level from the old window, so it is placed before that window is deleted.
            long newWindowId = hostBeh == 0 ? NewFamilyInstance(doc, hostBeh, newWindowType, windowElement2, wall11Info) : 0;
            // The old instance and the temporary line are removed inside the same SubTransaction,
            // before a hosted replacement is placed.
            DocumentUtils.DeleteElement(doc, wall11Info.Id);
            DocumentUtils.DeleteElement(doc, tempLine);

            // A hosted type is placed in the captured host, with the position and orientation
            // captured from the old instance.
            if (hostBeh != 0)
                newWindowId = NewFamilyInstance(doc, hostBeh, newWindowType, windowElement2, wall11Info);
            st.Commit();

            return newWindowId;
        }
        /// <summary>
        /// Same as the two-argument overload, but the new instance and its type are also linked to
        /// realAssId.
        /// </summary>
        private long ReplaceWindows(ElementId elementId, FamilySymbol newWindowType, ElementId realAssId)
        {
            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            Element windowElement2 = CollectorUtils.GetElement(doc, elementId);
            Element realAssElement = CollectorUtils.GetElement(doc, realAssId);

            FamilyInstance windowInstF = null;
            if (windowElement2 is FamilySymbol)
            {
                FamilySymbol windowSym = (FamilySymbol)windowElement2;

            }
            else
            {
                if (windowElement2 is FamilyInstance)
                {
                    windowInstF = (FamilyInstance)windowElement2;
                    FamilySymbol windowSym = windowInstF.Symbol;
                }
            }

            ElementInsertionInfo wall11Info = getElementInsertionInfo(windowInstF, "test");
            wall11Info.Direction = windowInstF.FacingOrientation;
            SubTransaction st = new SubTransaction(doc);
            st.Start();
            ModelLine tempLine = DrawUtils.DrawLine(doc, wall11Info.TempLinePoint1, wall11Info.TempLinePoint2);
            int hostBeh = (int)ParameterUtilsAc.GetParameterValue(newWindowType.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);

            // A type without host takes its level from the old window, so it is placed before that window is deleted.
            long newWindowId = hostBeh == 0 ? NewFamilyInstance(doc, hostBeh, newWindowType, windowElement2, wall11Info, realAssId) : 0;
            DocumentUtils.DeleteElement(doc, wall11Info.Id);
            DocumentUtils.DeleteElement(doc, tempLine);
            if (hostBeh != 0)
                newWindowId = NewFamilyInstance(doc, hostBeh, newWindowType, windowElement2, wall11Info, realAssId);
            st.Commit();

            return newWindowId;
        }
        #endregion

        #region +++assemblySelected+++
        /// <summary>
        /// Same as SelectedAssemblyChanged: records the assembly from a single selected list item.
        /// </summary>
        public void assemblySelected(object sender, EventArgs e)
        {
            var lb = (ListView)sender;
            if (lb.SelectedItems.Count == 1)
            {
                _selectedAssemblyId = (ElementId)lb.SelectedItems[0].Tag;

            }
        }

        /// <summary>
        /// Keeps each selected window's size and brings its assembly in line. If the window's type
        /// matches the chosen assembly, or the assembly has a width or height of at most 0.1, the
        /// window is linked to it. If they differ and the assembly's size is read-only, the window
        /// is linked to it anyway. Otherwise an assembly type of the window's size is reused from
        /// the chosen assembly's family or created. Each window gets its own Transaction.
        /// </summary>
        private void replaceWindowAssemblyCall()
        {

            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            if (_selectedAssemblyId != null)
            {
                Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, _selectedAssemblyId);
                FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                foreach (long selectedWindowId in _selectedElementsIds)
                {

                    // Every selected id must name a FamilyInstance; the direct cast below throws
                    // otherwise.
                    ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                    Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);
                    FamilyInstance windowFamilyInst = (FamilyInstance)windowElement2;


                    // This compares the window's type, not the instance, so a size kept on the
                    // instance is not part of this test.
                    if (!IsWindowAndAssemblyEqual(windowFamilyInst.Symbol.Id, _selectedAssemblyId, doc))
                    {

                        // A read-only assembly size cannot follow the window, so the window is
                        // linked to the chosen assembly without any resizing.
                        if (IsWidthAndHeightReadOnlyNoMessageBox(_selectedAssemblyId, doc))
                        {
                            Transaction tran2 = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran2.Start();
                            }
                            catch { }
                            CreateFromExistingAssembly(windowFamilyInst, assemblySym, doc);
                            try
                            {
                                tran2.Commit();
                            }
                            catch { }




                        }
                        else
                        {

                            double widthEl = 0;
                            double heigthEl = 0;


                            GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);

                            // The default returnAnyIfInstance of false lets placed assembly
                            // instances of the right size also identify a usable type.
                            FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);
                            Transaction tran2 = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran2.Start();
                            }
                            catch { }
                            if (assembyFS == null)
                            {

                                // The family has no assembly type of the window's size, so one is
                                // duplicated from the chosen assembly and sized to the window.
                                CreateNewAssembly(windowElement2, assemblyElement, doc);


                            }
                            else
                            {


                                CreateFromExistingAssembly(windowFamilyInst, assembyFS, doc);

                            }
                            try
                            {
                                tran2.Commit();
                            }
                            catch { }


                        }
                    }
                    else
                    {
                        Transaction tran = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                        try
                        {
                            tran.Start();
                        }
                        catch { }
                        CreateFromExistingAssembly(windowFamilyInst, assemblySym, doc);
                        try
                        {
                            tran.Commit();
                        }
                        catch { }
                    }

                }

            }
            else
            {
                FixSelectedWindowsAssemblys();
            }
        }

        /// <summary>
        /// Reports whether the assembly type's width or height is read-only, and shows a warning
        /// first when it is. The box offers only OK, so the result is true whenever either value is
        /// read-only.
        /// </summary>
        private bool IsWidthAndHeightReadOnly(ElementId assemblyId)
        {
            Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);

            FamilySymbol windowAssemblySymbol = null;

            if (element is FamilyInstance)
            {
                windowAssemblySymbol = ((FamilyInstance)element).Symbol;
            }
            else
            {
                windowAssemblySymbol = (FamilySymbol)element;
            }
            Parameter widthPar = ParameterUtilsAc.GetParameter(windowAssemblySymbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
            Parameter heigthPar = ParameterUtilsAc.GetParameter(windowAssemblySymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
            if (widthPar.IsReadOnly || heigthPar.IsReadOnly)
            {


                string messageString = Localization.GetString("messageAssemblyLockedWidthHeight");
                string messageString2 = Localization.GetString("messageBoxCaptionAssemblyLockedWidthHeight");
                if (System.Windows.Forms.MessageBox.Show(messageString,
                                   messageString2,
                                   MessageBoxButtons.OK,
                                          MessageBoxIcon.Warning,
                                          MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {

                    return true;

                }

            }
            else
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Silent form of IsWidthAndHeightReadOnly: true when either the width or the height
        /// parameter of the assembly's type is read-only. An instance id is resolved to its type
        /// first.
        /// </summary>
        public static bool IsWidthAndHeightReadOnlyNoMessageBox(ElementId assemblyId, Autodesk.Revit.DB.Document doc)
        {
            Element element = CollectorUtils.GetElement(doc, assemblyId);

            FamilySymbol windowAssemblySymbol = null;

            if (element is FamilyInstance)
            {
                windowAssemblySymbol = ((FamilyInstance)element).Symbol;
            }
            else
            {
                windowAssemblySymbol = (FamilySymbol)element;
            }
            Parameter widthPar = ParameterUtilsAc.GetParameter(windowAssemblySymbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
            Parameter heigthPar = ParameterUtilsAc.GetParameter(windowAssemblySymbol, BuiltInParameter.FAMILY_HEIGHT_PARAM);
            if (widthPar.IsReadOnly || heigthPar.IsReadOnly)
            {


                return true;
            }
            return false;

        }

        /// <summary>
        /// For each instance id whose linked assembly differs in size from the window, finds an
        /// assembly type of the window's size in the assembly family or creates one, then links the
        /// window to it, with one Transaction per window. Unlike FixSelectedWindowsAssemblys, it
        /// does not check whether the assembly's size is read-only.
        /// </summary>
        private void FixSelectedWindowAssembly(List<int> id)
        {

            var uiDoc = _uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;

            foreach (int selectedWindowId in id)
            {

                // Ids arrive as int and are widened to long before they are wrapped.
                ElementId selectedWindowId2 = ElementIdWrapper.Create((long)selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyIdC);
                    FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        double widthEl = 0;
                        double heigthEl = 0;


                        GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);
                        FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);

                        Transaction tran2 = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                        try
                        {
                            tran2.Start();
                        }
                        catch { }
                        if (assembyFS == null)
                        {

                            CreateNewAssembly(windowElement2, assemblyElement, doc);
                        }
                        else
                        {
                            CreateFromExistingAssembly(curtainWallInst, assembyFS, doc);

                        }
                        try
                        {
                            tran2.Commit();
                        }
                        catch { }

                    }

                }
            }

        }
        /// <summary>
        /// Runs over _selectedElementsIds. For each window whose writable assembly differs in size,
        /// it reuses or creates an assembly type of the window's size and links it. Windows whose
        /// assembly size is read-only are left unchanged.
        /// </summary>
        private void FixSelectedWindowsAssemblys()
        {
            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in _selectedElementsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyIdC);
                    FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                    if (IsWidthAndHeightReadOnlyNoMessageBox(assemblyIdC, doc) == false)
                    {
                        if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                        {
                            double widthEl = 0;
                            double heigthEl = 0;


                            GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);
                            FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);

                            Transaction tran2 = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
                            try
                            {
                                tran2.Start();
                            }
                            catch { }
                            if (assembyFS == null)
                            {

                                CreateNewAssembly(windowElement2, assemblyElement, doc);
                            }
                            else
                            {
                                CreateFromExistingAssembly(curtainWallInst, assembyFS, doc);

                            }
                            try
                            {
                                tran2.Commit();
                            }
                            catch { }

                        }
                    }

                }
            }

        }

        #endregion

        #region +++resizeWindowByAssembly+++
        /// <summary>
        /// Brings each window to the size of its linked assembly where the two differ, through
        /// replaceWindowByAssemblyDimensionOne. The list also replaces _selectedElementsIds.
        /// </summary>
        public void ResizeWindowByAssembly(List<long> selectedWindowsIds)
        {
            _selectedElementsIds = selectedWindowsIds;

            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in selectedWindowsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    FamilySymbol assemblySym = (FamilySymbol)CollectorUtils.GetElement(doc, assemblyIdC);
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        // This call opens its own Transactions, so ResizeWindowByAssembly must run
                        // while none is open.
                        replaceWindowByAssemblyDimensionOne(assemblySym.Id, selectedWindowId, doc);


                    }

                }
            }

        }
        /// <summary>
        /// Same as ResizeWindowByAssembly, but through the variant without transactions, for use
        /// inside a Transaction the caller has opened.
        /// </summary>
        public void ResizeWindowByAssemblyOne(List<long> selectedWindowsIds)
        {
            _selectedElementsIds = selectedWindowsIds;

            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in selectedWindowsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    FamilySymbol assemblySym = (FamilySymbol)CollectorUtils.GetElement(doc, assemblyIdC);
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        // This variant opens no Transaction, so ResizeWindowByAssemblyOne must run
                        // inside one.
                        replaceWindowByAssemblyDimensionOneNoTrans(assemblySym.Id, selectedWindowId);


                    }

                }
            }

        }
        /// <summary>
        /// Brings each linked assembly to the size of its window where the two differ, reusing or
        /// creating assembly types, each in its own Transaction. Assemblies whose size is read-only
        /// are skipped.
        /// </summary>
        public void ResizeAssemblyByWindow(List<long> selectedWindowsIds)
        {
            _selectedElementsIds = selectedWindowsIds;

            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in selectedWindowsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(doc, assemblyIdC);
                    FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        if (IsWidthAndHeightReadOnlyNoMessageBox(assemblySym.Id, doc) == false)
                        {
                            double widthEl = 0;
                            double heigthEl = 0;


                            GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);
                            FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);

                            Transaction tran2 = new Transaction(doc, "name");
                            try
                            {
                                tran2.Start();
                            }
                            catch { }
                            if (assembyFS == null)
                            {

                                CreateNewAssembly(windowElement2, assemblyElement, doc);
                            }
                            else
                            {
                                CreateFromExistingAssembly(curtainWallInst, assembyFS, doc);

                            }
                            try
                            {
                                tran2.Commit();
                            }
                            catch { }
                        }
                    }

                }
            }

        }
        /// <summary>
        /// Form of ResizeAssemblyByWindow without transactions, for use inside an open Transaction.
        /// It returns at the first window that has an assembly and is not resized: true when the
        /// two already match, false when they differ but the assembly's size is read-only. Ids with
        /// no assembly are passed over. Example: for ids A and B where A already matches, it
        /// returns true without looking at B. If every window is resized, it returns true at the
        /// end.
        /// </summary>
        public bool ResizeAssemblyByWindowOne(List<long> selectedWindowsIds)
        {
            _selectedElementsIds = selectedWindowsIds;

            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in selectedWindowsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(doc, assemblyIdC);
                    FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        if (IsWidthAndHeightReadOnlyNoMessageBox(assemblySym.Id, doc) == false)
                        {
                            double widthEl = 0;
                            double heigthEl = 0;


                            GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);
                            FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);
                            if (assembyFS == null)
                            {

                                CreateNewAssembly(windowElement2, assemblyElement, doc);
                            }
                            else
                            {
                                CreateFromExistingAssembly(curtainWallInst, assembyFS, doc);

                            }
                        }
                        else
                        {
                            // Read-only and different: the method stops here with false and leaves
                            // later ids unprocessed.
                            return false;
                        }
                    }
                    else
                    {
                        // Already matching: the method stops here with true and leaves later ids
                        // unprocessed.
                        return true;


                    }

                }
            }
            return true;


        }

        /// <summary>
        /// Reconciles each window with its linked assembly in whichever direction is possible. A
        /// writable assembly is resized to the window; a read-only one makes the window take the
        /// assembly's size through replaceWindowByAssemblyDimensionOne. Windows that already match,
        /// or have no assembly, are skipped.
        /// </summary>
        public void FixSelectedWindowsAssemblys(List<long> selectedWindowsIds)
        {
            _selectedElementsIds = selectedWindowsIds;

            Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document;
            foreach (long selectedWindowId in selectedWindowsIds)
            {

                ElementId selectedWindowId2 = ElementIdWrapper.Create(selectedWindowId);
                Element windowElement2 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedWindowId2);

                FamilyInstance curtainWallInst = (FamilyInstance)windowElement2;
                FamilySymbol curtainWallFs = curtainWallInst.Symbol;
                ElementId assemblyIdC = GetAssemblyId(curtainWallInst);
                if (assemblyIdC != null)
                {
                    Element assemblyElement = CollectorUtils.GetElement(doc, assemblyIdC);
                    FamilySymbol assemblySym = (FamilySymbol)assemblyElement;
                    if (!IsWindowAndAssemblyEqual(selectedWindowId2, assemblySym.Id, doc))
                    {
                        if (IsWidthAndHeightReadOnlyNoMessageBox(assemblySym.Id, doc) == false)
                        {
                            double widthEl = 0;
                            double heigthEl = 0;


                            GetDimensions(windowElement2, ref widthEl, ref heigthEl, doc);
                            FamilySymbol assembyFS = FindFamilySymbolInFamily(assemblySym.Family, widthEl, heigthEl, doc);

                            Transaction tran2 = new Transaction(doc, "name");
                            try
                            {
                                tran2.Start();
                            }
                            catch { }
                            if (assembyFS == null)
                            {

                                CreateNewAssembly(windowElement2, assemblyElement, doc);
                            }
                            else
                            {
                                CreateFromExistingAssembly(curtainWallInst, assembyFS, doc);

                            }
                            try
                            {
                                tran2.Commit();
                            }
                            catch { }
                        }
                        else
                        {
                            // The assembly's size cannot change, so the window is resized to it
                            // instead, in Transactions of its own.
                            replaceWindowByAssemblyDimensionOne(assemblySym.Id, selectedWindowId, doc);
                        }

                    }

                }
            }

        }
        #endregion


        #region +++SelectedAssemblyChanged+++
        /// <summary>
        /// Records the assembly type from a single selected list item; the replace paths read it as
        /// _selectedAssemblyId.
        /// </summary>
        public void SelectedAssemblyChanged(object sender, EventArgs e)
        {
            var lb = (ListView)sender;
            if (lb.SelectedItems.Count == 1)
            {
                _selectedAssemblyId = (ElementId)lb.SelectedItems[0].Tag;

            }
        }
        #endregion

        #region +++GetDimensions+++
        /// <summary>
        /// Compares window and assembly sizes in project units. An assembly whose width or height
        /// is at most 0.1 matches any window; otherwise both values must agree within 0.0001.
        /// Example: an assembly of 0 by 240 matches every window, while 120 by 240 against a window
        /// of 120.01 by 240 does not. GetDimensions gives zero sizes for elements that are neither
        /// instances nor types, so such an assembly id also matches.
        /// </summary>
        public static bool IsWindowAndAssemblyEqual(ElementId windowId, ElementId assemblyId, Autodesk.Revit.DB.Document doc)
        {
            Element windowEl = CollectorUtils.GetElement(doc, windowId);
            Element assemblyEl = CollectorUtils.GetElement(doc, assemblyId);
            double widthW = 0;
            double heigthW = 0;
            double widthA = 0;
            double heigthA = 0;
            GetDimensions(windowEl, ref widthW, ref heigthW, doc);
            GetDimensions(assemblyEl, ref widthA, ref heigthA, doc);
            double tolThisOne = 0.1;
            // The 0.1 threshold is in project units, so its physical size depends on the
            // document's length unit.
            if (widthA <= tolThisOne || heigthA <= tolThisOne)
            {
                return true;
            }
            else
            {
                if (Math.Abs(widthW - widthA) <= 0.0001 && Math.Abs(heigthW - heigthA) <= 0.0001)
                {
                    return true;
                }
                else
                {
                    return false;
                }


            }
        }
        #endregion

        #region +++FormatDefaultName+++
        /// <summary>
        /// Builds a default type name from the element's size and the pattern of elementFs's name,
        /// made unique within elementFs's own family by appending " 1", " 2" and so on. The size
        /// comes first from the type's raw parameters, then from GetDimensions for instances and
        /// types. The texts start from the type's formatted values, then from
        /// ElementNamingUtils.GetNameDimensions, and are finally replaced by
        /// GetWithoutEmptyDecimals with the numbers' own text.
        /// </summary>
        private string FormatDefaultName(FamilySymbol elementFs, Element el, Autodesk.Revit.DB.Document doc)
        {
            string PRE = string.Empty;
            string POST = string.Empty;
            string SEPARATOR = string.Empty;

            double widthEl = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble();
            double heigthEl = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble();
            GetDimensions(el, ref widthEl, ref heigthEl, doc);

            string nameLength = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
            string nameHeigth = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();


            ElementNamingUtils.GetNameDimensions(el, ref nameLength, ref nameHeigth);

            GetWithoutEmptyDecimals(widthEl, heigthEl, ref nameLength, ref nameHeigth);

            FindUnitNameAddin(elementFs.Name, ref PRE, ref POST, ref SEPARATOR);


            string nameAC = string.Empty;
            if (SEPARATOR == "")
            {
                SEPARATOR = "x";
            }
            if (PRE.Length > 0)
            {
                PRE = PRE.Replace(" ", "");
                if (PRE == "")
                {
                    PRE = " ";
                }
            }





            if (PRE == " ")
            {
                nameAC = nameLength + PRE + SEPARATOR + PRE + nameHeigth + POST;
            }
            else
            {
                nameAC = nameLength + PRE + SEPARATOR + nameHeigth + POST;
            }

            bool valid = FamilySymbolUtilities.IsFamilyTypeNameValid(nameAC, elementFs.Family);
            if (!valid)
            {
                int i = 1;
                string modifiedNameAC = nameAC;
                modifiedNameAC = modifiedNameAC + " " + i;
                while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, elementFs.Family))
                {
                    modifiedNameAC = nameAC;
                    i++;
                    modifiedNameAC = modifiedNameAC + " " + i;
                }
                nameAC = modifiedNameAC;
            }

            return nameAC;
        }


        /// <summary>
        /// Same naming as the private overload, but uniqueness is checked against windowFamily.
        /// Nonzero internal values w and h, when given, replace the measured width or height after
        /// conversion to project units, without the two-decimal rounding.
        /// </summary>
        public static string FormatDefaultName(FamilySymbol elementFs, Element el, Family windowFamily, Autodesk.Revit.DB.Document doc, double w = 0, double h = 0)
        {

            string PRE = string.Empty;
            string POST = string.Empty;
            string SEPARATOR = string.Empty;

            double widthEl = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble();
            double heigthEl = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble();
            GetDimensions(el, ref widthEl, ref heigthEl, doc);
            // IsDoublesEqual decides what counts as zero here, so only a w or h it does not treat
            // as zero overrides the measured value.
            if (DoubleUtilities.IsDoublesEqual(0, w) == false)
            {
                widthEl = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(w, doc, -1);
            }
            if (DoubleUtilities.IsDoublesEqual(0, h) == false)
            {
                heigthEl = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(h, doc, -1);
            }
            string nameLength = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_WIDTH_PARAM).AsValueString();
            string nameHeigth = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_HEIGHT_PARAM).AsValueString();


            ElementNamingUtils.GetNameDimensions(el, ref nameLength, ref nameHeigth);

            GetWithoutEmptyDecimals(widthEl, heigthEl, ref nameLength, ref nameHeigth);

            FindUnitNameAddin(elementFs.Name, ref PRE, ref POST, ref SEPARATOR);


            string nameAC = string.Empty;
            if (SEPARATOR == "")
            {
                SEPARATOR = "x";
            }
            if (PRE.Length > 0)
            {
                PRE = PRE.Replace(" ", "");
                if (PRE == "")
                {
                    PRE = " ";
                }
            }





            if (PRE == " ")
            {
                nameAC = nameLength + PRE + SEPARATOR + PRE + nameHeigth + POST;
            }
            else
            {
                nameAC = nameLength + PRE + SEPARATOR + nameHeigth + POST;
            }

            bool valid = FamilySymbolUtilities.IsFamilyTypeNameValid(nameAC, windowFamily);
            if (!valid)
            {
                int i = 1;
                string modifiedNameAC = nameAC;
                modifiedNameAC = modifiedNameAC + " " + i;
                while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, windowFamily))
                {
                    modifiedNameAC = nameAC;
                    i++;
                    modifiedNameAC = modifiedNameAC + " " + i;
                }
                nameAC = modifiedNameAC;
            }

            return nameAC;
        }

        /// <summary>
        /// Builds the default name only from the internal values w and h, converted to project
        /// units without rounding, and from the pattern of elementFs's name; no element is
        /// measured.
        /// </summary>
        public static string FormatDefaultName(FamilySymbol elementFs, Family windowFamily, Autodesk.Revit.DB.Document doc, double w, double h)
        {

            string PRE = string.Empty;
            string POST = string.Empty;
            string SEPARATOR = string.Empty;

            double widthEl = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(w, doc, -1);
            double heigthEl = UnitUtilities.UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(h, doc, -1);

            string nameLength = "";
            string nameHeigth = "";


            GetWithoutEmptyDecimals(widthEl, heigthEl, ref nameLength, ref nameHeigth);

            FindUnitNameAddin(elementFs.Name, ref PRE, ref POST, ref SEPARATOR);


            string nameAC = string.Empty;
            if (SEPARATOR == "")
            {
                SEPARATOR = "x";
            }
            if (PRE.Length > 0)
            {
                PRE = PRE.Replace(" ", "");
                if (PRE == "")
                {
                    PRE = " ";
                }
            }





            if (PRE == " ")
            {
                nameAC = nameLength + PRE + SEPARATOR + PRE + nameHeigth + POST;
            }
            else
            {
                nameAC = nameLength + PRE + SEPARATOR + nameHeigth + POST;
            }

            bool valid = FamilySymbolUtilities.IsFamilyTypeNameValid(nameAC, windowFamily);
            if (!valid)
            {
                int i = 1;
                string modifiedNameAC = nameAC;
                modifiedNameAC = modifiedNameAC + " " + i;
                while (!FamilySymbolUtilities.IsFamilyTypeNameValid(modifiedNameAC, windowFamily))
                {
                    modifiedNameAC = nameAC;
                    i++;
                    modifiedNameAC = modifiedNameAC + " " + i;
                }
                nameAC = modifiedNameAC;
            }

            return nameAC;
        }

        /// <summary>
        /// Returns the type's width and height in project units rounded to two decimals. The raw
        /// values read first are replaced by the conversion.
        /// </summary>
        public static void GetFamilySymbolsWidthAndHeight(FamilySymbol elementFs, ref double returnWidth, ref double returnHeight, Autodesk.Revit.DB.Document doc)
        {
            returnWidth = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_WIDTH_PARAM).AsDouble();
            returnHeight = (double)ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble();
            GetWidthAndHeightAsProjectUnits(elementFs, out returnWidth, out returnHeight, doc);
        }


        /// <summary>
        /// Measures instances and types in project units. For an instance, its own width and height
        /// are used unless both are zero, in which case the type's are used; an exception while
        /// reading gives zero for both. For a type, its own parameters are used. Any other element
        /// leaves Width and Height as the caller passed them.
        /// </summary>
        public static void GetDimensions(Element el, ref double Width, ref double Height, Autodesk.Revit.DB.Document doc)
        {

            if (el is FamilyInstance)
            {
                FamilySymbol family = ((FamilyInstance)el).Symbol;

                try
                {

                    double widthEl = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, BuiltInParameter.FAMILY_WIDTH_PARAM);
                    double heigthEl = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(el, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                    GetWidthAndHeightAsProjectUnits(el, out widthEl, out heigthEl, doc);
                    double widthEl2 = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(family, BuiltInParameter.FAMILY_WIDTH_PARAM);
                    double heigthEl2 = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(family, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                    GetWidthAndHeightAsProjectUnits(family, out widthEl2, out heigthEl2, doc);


                    // When both instance values are zero, the type's values are used instead.
                    if (widthEl == 0 && heigthEl == 0)
                    {
                        Width = widthEl2;
                        Height = heigthEl2;

                    }
                    else
                    {
                        Width = widthEl;
                        Height = heigthEl;

                    }
                }
                catch (Exception)
                {
                    Width = 0;
                    Height = 0;
                }


            }
            else
            {
                if (el is FamilySymbol)
                {
                    FamilySymbol family = (FamilySymbol)el;
                    Width = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(family, BuiltInParameter.FAMILY_WIDTH_PARAM);
                    Height = (double)ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(family, BuiltInParameter.FAMILY_HEIGHT_PARAM);
                    GetWidthAndHeightAsProjectUnits(family, out Width, out Height, doc);

                }
            }



        }

        /// <summary>
        /// Thickness in internal units, which is how it is used to offset points along wall
        /// orientations.
        /// </summary>
        private double GetWallThickness(Wall wall)
        {
            return ParameterUtilsAc.GetParameter(wall.WallType, BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsDouble();
        }

        /// <summary>
        /// Splits a type name into the text before and after its width-by-height part. MAIN is the
        /// last match of number, x or X, number, and PRE and POST are the text around it. Example:
        /// "Window 120x240 left" gives MAIN "120x240", PRE "Window " and POST " left".
        /// </summary>
        public static void GetPreAndPost(string input, out string PRE, out string POST)
        {
            PRE = input;
            POST = "";
            string MAIN = "";

            Regex rgxMAIN = new Regex("(?<MAIN>(?<first>(\\d+)*(\\.)*(\\d+)*)((?<separator>(\\s*)[xX])(\\s*))(?<second>(\\d+)*(\\.)*(\\d+)*))");
            foreach (Match match in rgxMAIN.Matches(input))
            {

                MAIN = match.Groups["MAIN"].Value;
            }

            Regex rgxPRE = new Regex("(?<PRE>(.*))" + MAIN + "(?<POST>(.*))");
            foreach (Match match in rgxPRE.Matches(input))
            {
                PRE = match.Groups["PRE"].Value;
                POST = match.Groups["POST"].Value;
            }
        }
        #endregion
    }
    #endregion
}
