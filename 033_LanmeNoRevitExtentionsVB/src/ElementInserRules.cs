/*
 * Places family instances or model groups next to related elements and records each new element
 * against its source. The related elements come from the rows of _relatedElements1, where the
 * ElementObject column holds the element. The batch methods walk those rows, skip elements whose
 * document is not the active one, and call a per-element placer: a group at the location point, or
 * an instance on the ceiling face of the element's room or space. Each new item is paired with its
 * source in an InsertedElementData set. The helpers probe for rooms on either side of a point,
 * copy rows, place on faces inside a sub-transaction, turn instances in quarter steps and add or
 * drop a line's start and end points according to the "SEExtensionOption" rule parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Set only by the two-argument constructor, so it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private InsertElementsControler _controler = default(InsertElementsControler);
        /// <summary>
        /// CorrectEndPoints_121206 reads the "SEExtensionOption" parameter from this set, so it
        /// must be assigned before that call; if it is null, the lookup throws, the error is
        /// swallowed and the points stay unchanged.
        /// </summary>
        public RuleParameterSet _ruleParameterSet = default(RuleParameterSet);
        public List<Rule> Rules;
        
        public static Func<Element, FamilySymbol, FamilyInstance> CreateFunctionForDebug = null; // Para debugg
       
        public static bool canTakeControl = false;
        /// <summary>
        /// Adds or removes the computed start and end points in the list in place, according to the
        /// integer value of the SEExtensionOption rule parameter. AdjustStartPoint_01 and
        /// AdjustBoth_Start_End_05 append the start point if it is missing. RemoveBoth_Start_End_03
        /// and AdjustEndPoint_02 delete every copy of the start point. The end point follows the
        /// same rule with the start and end options swapped, so AdjustStartPoint_01 also strips the
        /// end point.
        /// </summary>
        private void CorrectEndPoints_121206(ref List<XYZ> points, XYZ startCalculatedPoint, XYZ endCalculatedPoint)
        {
            try
            {
                // When the set has no SEExtensionOption entry, the list is returned untouched.
                RuleParameter ruleParameter = _ruleParameterSet.GetRuleParameter("SEExtensionOption");
                if (ruleParameter != null)
                {
                    // The parameter stores the option as a number string. A value that does not
                    // convert throws, and the catch below swallows it, leaving the list unchanged.
                    LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption sEExtensionOption = (Extentions.InsertElements.InsertElements.SEExtensionOption)Conversions.ToInteger(ruleParameter.ValueString);
                    // Each pass removes at most one match, then loops to search again. Example
                    // with RemoveBoth_Start_End_03 and points [A, S, B, S2], where S2 is within
                    // App.tolerance of S: the first pass removes S, the second removes S2, and the
                    // third finds none and exits.
                    while (true)
                    {
                        // The query is lazy, so every Count() and foreach below rescans the
                        // current list, including items added or removed just before.
                        IEnumerable<XYZ> enumerable2 = from item in points
                                                       where item.IsAlmostEqualTo(startCalculatedPoint, App.tolerance)
                                                       select item;
                        if (sEExtensionOption == Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustStartPoint_01 || sEExtensionOption == Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustBoth_Start_End_05)
                        {
                            if (enumerable2.Count() == 0)
                            {
                                points.Add(startCalculatedPoint);
                            }
                        }

                        // Only the two removing options continue past this point. Every other
                        // option, or an empty match, ends the loop after at most one append.
                        if ((sEExtensionOption != Extentions.InsertElements.InsertElements.SEExtensionOption.RemoveBoth_Start_End_03 && sEExtensionOption != Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustEndPoint_02) || enumerable2.Count() <= 0)
                        {
                            break;
                        }

                        // Only the first match is removed, and the loop is left at once. Removing
                        // while the enumeration is still running would make List throw on the next
                        // step.
                        foreach (XYZ item in enumerable2)
                        {
                            points.Remove(item);
                            break;
                        }
                    }

                    // Mirrors the start-point loop for the end point: the end-adjusting options
                    // append it, and RemoveBoth_Start_End_03 or AdjustStartPoint_01 delete every
                    // near-equal copy.
                    while (true)
                    {
                        IEnumerable<XYZ> enumerable3 = from item in points
                                                       where item.IsAlmostEqualTo(endCalculatedPoint, App.tolerance)
                                                       select item;
                        if (sEExtensionOption == Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustEndPoint_02 || sEExtensionOption == Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustBoth_Start_End_05)
                        {
                            if (enumerable3.Count() == 0)
                            {
                                points.Add(endCalculatedPoint);
                            }
                        }

                        if ((sEExtensionOption != Extentions.InsertElements.InsertElements.SEExtensionOption.RemoveBoth_Start_End_03 && sEExtensionOption != Extentions.InsertElements.InsertElements.SEExtensionOption.AdjustStartPoint_01) || enumerable3.Count() <= 0)
                        {
                            break;
                        }

                        foreach (XYZ item2 in enumerable3)
                        {
                            points.Remove(item2);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null _ruleParameterSet, is recorded and cleared, so the
                // caller sees no error and the list keeps whatever changes were made before the
                // throw.
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        
        public ElementInserRules()
        {
        }
        
        /// <summary>
        /// Stores the application and the controller that the row-walking methods rely on. _uiApp
        /// is later used to test whether each element belongs to the active UI document.
        /// </summary>
        public ElementInserRules(UIApplication uiApp, InsertElementsControler controler)
        {
            _uiApp = uiApp;
            _controler = controler;
        }
        /// <summary>
        /// Static factory with the same effect as the two-argument constructor.
        /// </summary>
        public static ElementInserRules init(UIApplication uiApp, InsertElementsControler controler)
        {
            return  new ElementInserRules(uiApp, controler);
        }
        
        /// <summary>
        /// Places one instance per related row on the ceiling face above the row's element, then
        /// copies parameters from the source element to the new instance. A row that throws is
        /// skipped without stopping the others.
        /// </summary>
        public void InsetElementsCeiling(UIApplication uiApp, FamilySymbol oFamilySymbol,
            LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet,
            LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem oRulesConfigurationItem)
        {
            // The same changer is reused for every row; it is built from the whole
            // related-elements table.
            ParameterChanger parameterChanger = new ParameterChanger(_relatedElements1, true);
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                // Rows are read as untyped objects, and each one must carry an Element in the
                // ElementObject column, or the cast throws and that row is skipped.
                enumerator = _relatedElements1.Rows.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataRow dataRow = (DataRow)enumerator.Current;
                    try
                    {
                        Element element = (Element)dataRow["ElementObject"];
                        // Elements from other documents, such as linked models, are ignored,
                        // because creation only targets the active document. This check uses the
                        // _uiApp field, while placement uses the uiApp argument.
                        if (!LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, element.Document))
                        {
                            continue;
                        }
                        FamilyInstance newFamilyInstance = null;
                        // The per-element overload returns the created instance through the ref
                        // argument, or leaves it null when no room, space or ceiling was found.
                        InsetElementsCeiling(uiApp, element, oFamilySymbol, oElementSet, oRulesConfigurationItem, ref newFamilyInstance);
                        // Parameters are copied only when an instance was really created, and the
                        // flag is raised so the rest of the class knows that parameter values
                        // changed.
                        if (parameterChanger is not null && newFamilyInstance is not null)
                        {
                            parameterChanger.Change(element, (Element)newFamilyInstance, new bool?(true));
                            _relatedElementsParametersChanged = true;
                        }
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        Exception ex2 = ex3;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            finally
            {
                // The finally block disposes the enumerator even when the loop ends early.
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }
        /// <summary>
        /// Same row walk as the ceiling batch, but places a model group at each element's location
        /// point and copies no parameters.
        /// </summary>
        public void InsetElementsLocationPoint(UIApplication uiApp, GroupType oGroupType,
            LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet)
        {
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = _relatedElements1.Rows.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataRow dataRow = (DataRow)enumerator.Current;
                    try
                    {
                        Element element = (Element)dataRow["ElementObject"];
                        if (!LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, element.Document))
                        {
                            continue;
                        }
                        InsetElementLocationPoint(uiApp, element, oGroupType, oElementSet);
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        Exception ex2 = ex3;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }
        /// <summary>
        /// Places one group of the given type at the element's location point in the active
        /// document and records the source and group as a pair. When no location point is returned,
        /// nothing is placed or recorded.
        /// </summary>
        public void InsetElementLocationPoint(UIApplication uiApp, Element relatedElement, GroupType oGroupType,
            LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet)
        {
            XYZ locationPointPoint = LocationUtils.GetLocationPointPoint(relatedElement);
            if (locationPointPoint is not null)
            {
                Group group = uiApp.ActiveUIDocument.Document.Create.PlaceGroup(locationPointPoint, oGroupType);
                oElementSet.AddItem(relatedElement, (Element)group);
            }
        }

        #region " Elemen Inser Ceeling Rules"

        /// <summary>
        /// Finds the room of the element, or else its space, looks up the ceiling above the
        /// element's point inside it and places the symbol on that ceiling. The new instance is
        /// returned through oFamilyInstance and recorded in oElementSet. No error is caught here
        /// except during regeneration, so a failed lookup or creation reaches the caller.
        /// </summary>
        public void InsetElementsCeiling(UIApplication uiApp, Element element, FamilySymbol oFamilySymbol, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, [Optional()][DefaultParameterValue(null)] LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem oRulesConfigurationItem, [Optional()][DefaultParameterValue(null)] ref FamilyInstance oFamilyInstance)
        {
            XYZ locationPointPoint = LanmeNo.Geometry.LocationUtils.GetLocationPointPoint(element);
            if (locationPointPoint is not null)
            {
                // The search point is lifted by 0.01 in Revit internal units (feet) above the
                // element's location point, and the same lifted point is later projected onto the
                // ceiling face.
                XYZ xYZ = new XYZ(locationPointPoint.X, locationPointPoint.Y, locationPointPoint.Z + 0.01);
                Element parentOfWallAtPoint = null;
                XYZ xYZ2 = null;
                Face face = null;
                LanmeNo.ElementExtentions.ElementInfoCS elementInfoCS = new LanmeNo.ElementExtentions.ElementInfoCS(element, true);
                // A room takes priority; the space is used only when the element has no room.
                Element roomOrSpace = elementInfoCS.Room;
                if (roomOrSpace is null)
                {
                    roomOrSpace = elementInfoCS.Space;
                }

                if (roomOrSpace is not null) {
                    // Fills the host element, a point and the ceiling face through its ref
                    // arguments. The host being non-null is the sign that a ceiling was found.
                    LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetCeilingAtPoint(uiApp, (SpatialElement)roomOrSpace, xYZ, ref parentOfWallAtPoint, ref xYZ2, ref face);
                    if (parentOfWallAtPoint is not null) {
                        // The point from the lookup is replaced by the projection of the lifted
                        // point onto the face, so the instance sits straight above or below the
                        // element in the face's own geometry.
                        xYZ2 = face.Project(xYZ).XYZPoint;
                        // Revit requires the symbol to be active before an instance of it can be
                        // created.
                        LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.ActivateSymbolIfNeeded(oFamilySymbol);
                        // A ByFace rule places the instance on the face itself with a zero
                        // reference direction. Any other rule, or no rule item, hosts it on the
                        // ceiling element at the projected point as non-structural.
                        if (oRulesConfigurationItem is not null && oRulesConfigurationItem.InsertFamilyType == LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ByFace) {
                            oFamilyInstance = uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(face, xYZ2, new XYZ(0d, 0d, 0d), oFamilySymbol);
                        }
                        else
                        {
                            oFamilyInstance = uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(xYZ2, oFamilySymbol, parentOfWallAtPoint, StructuralType.NonStructural);
                        }

                        // Regeneration errors are swallowed so that an instance that was created
                        // is still recorded.
                        try {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex3) {
                            ProjectData.SetProjectError(ex3);
                            Exception ex2 = ex3;
                            ProjectData.ClearProjectError();
                        }
                        if (oFamilyInstance is not null)
                        {
                            oElementSet.AddItem(element, (Element)oFamilyInstance);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the id and name list of the available insertion rules: 1 under windows (the only
        /// localized name), 2 Room Location Point, 3 Plintus, 4 Ceiling. A new table is built on
        /// each call.
        /// </summary>
        public System.Data.DataTable GetElementInserRulesTypes()
        {
            DataTable dataTable = new DataTable("ElementInserRulesTypes");
            dataTable.Columns.Add("Id", typeof(int));
            dataTable.Columns.Add("Name");
            dataTable.Rows.Add(new object[]
            {
                1,
                Localization.GetString("labelUnderWindows")
            });
            dataTable.Rows.Add(new object[]
            {
                2,
                "Room Location Point"
            });
            dataTable.Rows.Add(new object[]
            {
                3,
                "Plintus"
            });
            dataTable.Rows.Add(new object[]
            {
                4,
                "Ceiling"
            });
            return dataTable;
        }
        /// <summary>
        /// Converts the Rule column of every selected row to an integer. If the message text is
        /// still empty afterwards, it returns true; otherwise it shows the text and returns false.
        /// </summary>
        internal bool CheckRelatedElements(System.Data.DataTable selectedComponets, ref DataGridView relatedElements, UIApplication uiApp)
        {
            try
            {
                string message = string.Empty;
                IEnumerator enumerator = default(IEnumerator);
                try
                {
                    enumerator = selectedComponets.Rows.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // A row whose Rule value is missing or not numeric throws here, which
                        // jumps to the outer catch and makes the method return false.
                        int rule = Conversions.ToInteger(((DataRow)enumerator.Current)["Rule"]);
                    }
                }
                finally
                {
                    if (enumerator is IDisposable)
                    {
                        (enumerator as IDisposable).Dispose();
                    }
                }
                if (Operators.CompareString(message, string.Empty, false) == 0)
                {
                    return true;
                }

                MessageBox.Show(message);
                return false;
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }

            return false;
        }
        /// <summary>
        /// Tells whether a face-based instance should be flipped. It returns false when a room or
        /// space lies a distance delta along vector from the instance point, true when one lies
        /// only on the opposite side, and false when neither side has one or when the instance has
        /// no point location.
        /// </summary>
        private static bool NeedFlip4SpatialElement(FamilyInstance FamilyInstance, XYZ vector, double delta)
        {
            try
            {
                XYZ point = ((LocationPoint)FamilyInstance.Location).Point;
                Document document = FamilyInstance.Document;
                // Example: point (10, 5, 0), vector (1, 0, 0) and delta 0.5 probe (10.5, 5, 0)
                // first, then (9.5, 5, 0).
                XYZ xYZ = point + vector * delta;
                Phase phase = LanmeNo.ElementUtils.PhaseUtils.GetPhase(FamilyInstance);
                if (LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true) is not null)
                {
                    return false;
                }

                xYZ = point + vector * delta * -1.0;
                if (LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true) is not null)
                {
                    return true;
                }
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
            }

            return false;
        }
        /// <summary>
        /// Probes both sides of the element's location point. It returns true only when the forward
        /// probe finds no spatial element and the backward probe does. roomsFound ends up with
        /// zero, one or two hits, and spatialElement holds the result of the backward probe, which
        /// may be null.
        /// </summary>
        private bool HaveSingleSpatialElementOnLocationPoint(Element element, XYZ vector, double delta, [Optional()][DefaultParameterValue(null)] ref SpatialElement spatialElement, [Optional()][DefaultParameterValue(null)] ref List<SpatialElement> roomsFound)
        {
            try
            {
                // The list is replaced on every call, so entries from earlier calls never carry
                // over.
                roomsFound = new List<SpatialElement>();
                bool foundForward = false;
                XYZ point = ((LocationPoint)element.Location).Point;
                Document document = element.Document;
                XYZ xYZ = point + vector * delta;
                Phase phase = LanmeNo.ElementUtils.PhaseUtils.GetPhase(element);
                spatialElement = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true);
                if (spatialElement is not null)
                {
                    foundForward = true;
                    SpatialElement spatialElementAtPoint = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true);
                    roomsFound.Add(spatialElementAtPoint);
                }
                // The backward probe overwrites spatialElement, so a forward hit is kept only in
                // roomsFound.
                xYZ = point + vector * delta * -1.0;
                spatialElement = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true);
                if (spatialElement is not null)
                {
                    SpatialElement spatialElementAtPoint = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, true);
                    roomsFound.Add(spatialElementAtPoint);
                    if (!foundForward)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
            }

            return false;
        }
        /// <summary>
        /// Returns true when either side of the element's location point, delta along vector and
        /// then delta against it, lies in a spatial element with the same Number as the element's
        /// own room or space. Example: an element in room "101" whose forward probe hits "102" and
        /// whose backward probe hits "101" returns true. Linked documents are resolved through
        /// documentsInfo.
        /// </summary>
        private bool HaveSpatialElementOnLocationPoint(Element element, XYZ vector, double delta, DataRow row, ref SpatialElement spatialElement, List<LanmeNo.ElementExtentions.DocumentInfo> documentsInfo)
        {
            try
            {
                string roomNumber = "";
                LanmeNo.ElementExtentions.ElementInfoCS elementInfoCS = new LanmeNo.ElementExtentions.ElementInfoCS(element, (List<Document>)null, true, documentsInfo, false);
                if (elementInfoCS is null)
                {
                    return false;
                }

                SpatialElement spatialElement2 = LanmeNo.ElementExtentions.ElementInfoCS.GetSpatialElement(elementInfoCS, false);
                if (spatialElement2 is null)
                {
                    return false;
                }

                // The Number is the matching key, so two spatial elements with the same number
                // count as the same room.
                roomNumber = spatialElement2.Number;
                XYZ locationPointPoint = LanmeNo.ElementExtentions.DocumentInfo.GetLocationPointPoint(element, documentsInfo);
                Document document = ((Element)spatialElement2).Document;
                XYZ xYZ = locationPointPoint + vector * delta;
                Phase phase = LanmeNo.ElementUtils.PhaseUtils.GetPhase(element);
                // Probes run in the spatial element's document, which may differ from the
                // element's document when the room comes from a link.
                spatialElement = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, false);
                // The comparison is binary, so the match is exact and case-sensitive.
                if (spatialElement is not null && Operators.CompareString(spatialElement.Number, roomNumber, false) == 0)
                {
                    return true;
                }

                xYZ = locationPointPoint + vector * delta * -1.0;
                spatialElement = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(document, phase, xYZ, false);
                if (spatialElement is not null && Operators.CompareString(spatialElement.Number, roomNumber, false) == 0)
                {
                    return true;
                }
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
            }

            return false;
        }
        /// <summary>
        /// Reads the element from a row. DBNull, non-Element values and any error give null. Unless
        /// includeLinked is set, elements outside the active UI document also give null.
        /// </summary>
        private Element GetElement(UIApplication uiApp, DataRow row, bool includeLinked = false)
        {
            try
            {
                object value = RuntimeHelpers.GetObjectValue(row["ElementObject"]);
                if (value is DBNull)
                {
                    return null;
                }

                if (value is Element)
                {
                    Element element = (Element)value;
                    if (includeLinked)
                    {
                        return element;
                    }

                    if (LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, element.Document))
                    {
                        return element;
                    }

                    return null;
                }
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
                return null;
            }

            return null;
        }
        /// <summary>
        /// Copies the row references of _relatedElements1 into a new list, so later changes to the
        /// table's row collection do not disturb iteration over the copy. An empty table gives an
        /// empty list, because the upper bound becomes -1.
        /// </summary>
        private List<DataRow> GetRows()
        {
            List<DataRow> rows = new List<DataRow>();
            int lastRow = checked(_relatedElements1.Rows.Count - 1);
            for (int i = 0; i <= lastRow; i = checked(i + 1))
            {
                rows.Add(_relatedElements1.Rows[i]);
            }

            return rows;
        }

        /// <summary>
        /// Places the symbol at the element's location point, lowered or raised to the bottom of
        /// the element's bounding box, on the element's level. It turns the new instance to match a
        /// family-instance source, records the pair and writes the elevation argument into a
        /// built-in parameter. Any failure returns null, and elements without a point location
        /// return null at once.
        /// </summary>
        public FamilyInstance InsetElementsRoomLocationPoint(UIApplication uiApp, Autodesk.Revit.DB.Element oElement, FamilySymbol oFamilySymbol, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, string oHostType, double elevation)
        {
            try
            {
                LocationPoint locationPoint = oElement.Location as LocationPoint;
                XYZ xYZ2;
                if (locationPoint is not null)
                {
                    xYZ2 = locationPoint.Point;
                }
                else
                {
                    return null;
                }

                FamilyInstance newFamilyInstance = null;
                // Only the height is taken from this calculation. Example: a point at (12.5, 4.0,
                // 10.0) whose bounding-box bottom is at 9.2 gives an insertion point of (12.5,
                // 4.0, 9.2).
                double bottomElevation = new LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates(uiApp, false).CalculateProjectElevation(oElement, null, LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.ElevationPositionType.BottomOfBoundingBox);
                XYZ xYZ = new XYZ(xYZ2.X, xYZ2.Y, bottomElevation);
                Level level = LanmeNo.ElementUtils.LevelUtils.Level(oElement);
                // The host type arrives as text and is matched, case-sensitively, against the enum
                // name ByFace. In that case the source element is passed as the host, and two
                // built-in parameters are then set to true.
                if (Operators.CompareString(LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ByFace.ToString(), oHostType, false) == 0)
                {
                    newFamilyInstance = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, xYZ, oFamilySymbol, oElement, level, StructuralType.NonStructural);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        Exception ex2 = ex3;
                        ProjectData.ClearProjectError();
                    }

                    LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(newFamilyInstance, (BuiltInParameter)(-1001371), true);
                    LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(newFamilyInstance, (BuiltInParameter)(-1001370), true);
                }
                else
                {
                    // Every other host type creates an unhosted instance placed only by point and
                    // level.
                    newFamilyInstance = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, xYZ, oFamilySymbol, level, StructuralType.NonStructural);
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex5)
                {
                    ProjectData.SetProjectError(ex5);
                    Exception ex4 = ex5;
                    ProjectData.ClearProjectError();
                }

                if (newFamilyInstance is not null)
                {
                    // The source element is passed to Rotate with its new instance, an angle of
                    // 0.0 and false, but only when the source is itself a family instance.
                    if (oElement is FamilyInstance)
                    {
                        Rotate(uiApp, oElement, newFamilyInstance, 0.0, false);
                    }

                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex7)
                    {
                        ProjectData.SetProjectError(ex7);
                        Exception ex6 = ex7;
                        ProjectData.ClearProjectError();
                    }

                    oElementSet.AddItem(oElement, (Element)newFamilyInstance);
                    // This parameter receives the caller's elevation value, not the bounding-box
                    // height used for the insertion point.
                    LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue(newFamilyInstance, (BuiltInParameter)(-1001364), elevation);
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex9)
                {
                    ProjectData.SetProjectError(ex9);
                    Exception ex8 = ex9;
                    ProjectData.ClearProjectError();
                }

                return newFamilyInstance;
            }
            catch (Exception ex11)
            {
                ProjectData.SetProjectError(ex11);
                Exception ex10 = ex11;
                ProjectData.ClearProjectError();
                return null;
            }
        }
        /// <summary>
        /// Creates a face-based instance inside a sub-transaction, which needs an open transaction
        /// on the active document. On failure, the sub-transaction is rolled back so that no
        /// partial creation stays, and null is returned. Errors during regeneration are swallowed
        /// and do not cause a rollback.
        /// </summary>
        private FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, XYZ referenceDirection, Face face, FamilySymbol familySymbol)
        {
            SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                subTransaction.Start();
                FamilyInstance newFamilyInstance = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, face, point, referenceDirection, familySymbol);
                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    Exception ex2 = ex3;
                    ProjectData.ClearProjectError();
                }

                // The status is checked before committing or rolling back, so a sub-transaction
                // that is no longer in the Started state is left alone.
                if (subTransaction.GetStatus() == TransactionStatus.Started)
                {
                    subTransaction.Commit();
                }

                return newFamilyInstance;
            }
            catch (Exception ex5)
            {
                ProjectData.SetProjectError(ex5);
                Exception ex4 = ex5;
                if (subTransaction.GetStatus() == TransactionStatus.Started)
                {
                    subTransaction.RollBack();
                }

                FamilyInstance result = null;
                ProjectData.ClearProjectError();
                return result;
            }
            finally
            {
                subTransaction.Dispose();
            }
        }
        /// <summary>
        /// Same face placement with a zero reference direction, but without a sub-transaction or a
        /// catch around creation, so creation errors reach the caller.
        /// </summary>
        private FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, Face face, FamilySymbol familySymbol)
        {
            XYZ xYZ = new XYZ(0.0, 0.0, 0.0);
            FamilyInstance newFamilyInstance = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, face, point, xYZ, familySymbol);
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
            }

            return newFamilyInstance;
        }
        /// <summary>
        /// Turns the instance a quarter turn at a time about an unbound axis through point, along
        /// the face normal, until Check4RotateZ1 accepts it.
        /// </summary>
        private void RotateZ1(UIApplication uiApp, ref FamilyInstance oFamilyInstance, Line oLine, XYZ point, PlanarFace oPlanarFace, Element relatedElement)
        {
            try
            {
                // turn counts the turns: they are made at turn 1 to 4, and the check runs once more
                // after the fourth. An instance that is never accepted therefore makes four
                // quarter turns, which is a full circle, and ends in its starting orientation.
                int turn = 1;
                while (true)
                {
                    if (Check4RotateZ1(oFamilyInstance, relatedElement))
                    {
                        break;
                    }
              
                    if (turn > 4)
                    {
                        break;
                    }
                  
                    XYZ xYZ = oPlanarFace.FaceNormal.Normalize();
                    Line line = LanmeNo.Geometry.LineUtils.NewLineUnbound(point, xYZ);
                    // 1.5707963267948966 is pi/2 radians, which is 90 degrees.
                    Rotate(uiApp, oFamilyInstance, point, 1.5707963267948966, line);
                    turn = checked(turn + 1);
                }
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex2 = ex3;
                ProjectData.ClearProjectError();
            }
        }
        #endregion
    }
}
