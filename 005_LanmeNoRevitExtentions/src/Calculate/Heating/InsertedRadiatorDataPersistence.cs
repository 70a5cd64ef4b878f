/*
 * Keeps a table that links each radiator to a window in a project-level data store, and uses it to
 * move each radiator onto the room boundary in front of its window. Init loads the stored table
 * and makes sure it has a LinkedElement column. AddInsertedRadiatorData appends a row holding the
 * radiator id, the link instance id and the window id. GetData turns a row back into elements, and
 * looks the window up in a linked document when the row names a link instance.
 * CorrectRadiatorsPositions goes through the rows, gets each target point from
 * GetInsertedRadiatorData and moves radiators, then refreshes the stored data for removed entries
 * and regenerates the document.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Persistence;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;

namespace LanmeNo.Revit.Extentions.Calculate.Heating;
public class InsertedRadiatorDataPersistence : ProjectInfoPersistence
{
    /// <summary>
    /// Describes the linked documents; a window may live in a link, so GetData and
    /// GetInsertedRadiatorData look up its document here. Init sets it only after the table has
    /// loaded.
    /// </summary>
    public List<DocumentInfo> LinkedDocumentInformationData;

    /// <summary>
    /// Extra column that holds the window's UniqueId; Init adds it to stored tables that lack it.
    /// </summary>
    protected static string _linkedElement_FieldName = "LinkedElement";
    /// <summary>
    /// Returns the loaded instance. If loading throws, it returns an empty instance when
    /// initNewOnFailure is true and null otherwise. The empty instance is built without InitData
    /// and without the link list.
    /// </summary>
    public static InsertedRadiatorDataPersistence Init(Autodesk.Revit.DB.Document document,
        List<DocumentInfo> linkedDocumentInformationData, bool initNewOnFailure)
    {
        try
        {
            var result = new InsertedRadiatorDataPersistence();
            result.InitData(document, RadiatorParameters.InsertedRadiatorData1_SchemaName,
                new Guid(RadiatorParameters.InsertedRadiatorData1_GUID),
                RadiatorParameters.InsertedRadiatorData1_FieldName,
                RadiatorParameters.InsertedRadiatorData1_Documentation);
            // Adding the column keeps the three-value row layout that AddInsertedRadiatorData
            // writes and GetData reads.
            if (!result._dataTable.Columns.Contains(_linkedElement_FieldName))
                result._dataTable.Columns.Add(_linkedElement_FieldName);

            result.LinkedDocumentInformationData = linkedDocumentInformationData;
            return result;
        }
        catch (Exception ex)
        { }

        if (initNewOnFailure)
            return new InsertedRadiatorDataPersistence();

        return null;
    }
    /// <summary>
    /// Overload that throws away the added row.
    /// </summary>
    public void AddInsertedRadiatorData(Element radiator, Element window,
        bool serialize = false, string ruleParametersSet_Serialized = null)
    {
        DataRow dr = null;
        AddInsertedRadiatorData(ref dr, radiator, window, serialize, ruleParametersSet_Serialized);
    }

    /// <summary>
    /// Adds a row only when the radiator has none yet. The new row comes back through dataRow,
    /// which is left untouched when the radiator is already recorded, so a non-null row marks a new
    /// entry. The link instance id stays null when the window is in the host document.
    /// </summary>
    public virtual void AddInsertedRadiatorData(ref DataRow dataRow, Element radiator, Element window,
        bool serialize = false, string ruleParametersSet_Serialized = null)
    {
        try
        {
            if (_dataTable == null)
                return;
            string uid_linkInst = null;
            var linked = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, window);
            if (linked != null && linked.LinkDocInst != null)
                uid_linkInst = linked.LinkDocInst.UniqueId;
            var dv = GetDataView(radiator.UniqueId);
            if (dv == null)
                return;
            if (dv.Count == 0)
                dataRow = _dataTable.Rows.Add(radiator.UniqueId, uid_linkInst, window.UniqueId);

            if (serialize)
                Serialize();
        }
        catch (Exception ex)
        { }
    }

    /// <summary>
    /// Resolves the radiator and the link instance in the host document. The window is then
    /// resolved in the linked document that matches the instance, or in the host when there is no
    /// match. An id that cannot be resolved gives a null output, which ClearData and
    /// CorrectRadiatorsPositions treat as a stale row.
    /// </summary>
    public void GetData(DataRow dr, out Element radiator, out Instance instance, out Element window)
    {
        radiator = CollectorUtils.GetElement(_document, dr[ProjectInfoPersistence.Code_FieldName].ToString());
        instance = CollectorUtils.GetElement(_document, dr[ProjectInfoPersistence.Value_FieldName].ToString()) as Instance;

        Document doc = _document;
        string linkedInstanceUniqueId = null;
        if (instance != null)
            linkedInstanceUniqueId = instance.UniqueId;
        var linked = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, linkedInstanceUniqueId);
        if (linked != null)
            doc = linked.Doc;

        window = CollectorUtils.GetElement(doc, dr[_linkedElement_FieldName].ToString());
    }

    /// <summary>
    /// Same lookup keyed by the radiator. The outputs stay null unless exactly one row matches its
    /// UniqueId. Reassigning radiator here changes only the local parameter, not the caller's
    /// variable.
    /// </summary>
    public void GetData(Element radiator, out Instance instance, out Element window)
    {
        instance = null;
        window = null;
        var dv = GetDataView(radiator.UniqueId);
        if (dv.Count == 1)
        {
            var dr = dv[0].Row;
            radiator = CollectorUtils.GetElement(_document, dr[ProjectInfoPersistence.Code_FieldName].ToString());
            instance = CollectorUtils.GetElement(_document, dr[ProjectInfoPersistence.Value_FieldName].ToString()) as Instance;

            Document doc = _document;
            string linkedInstanceUniqueId = null;
            if (instance != null)
                linkedInstanceUniqueId = instance.UniqueId;
            var linked = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, linkedInstanceUniqueId);
            if (linked != null)
                doc = linked.Doc;

            window = CollectorUtils.GetElement(doc, dr[_linkedElement_FieldName].ToString());
        }
    }

    /// <summary>
    /// Removes every row whose radiator or window no longer resolves. Removing a row inside a
    /// foreach invalidates the enumerator, so the loop breaks and starts over until a full pass
    /// removes nothing; n stale rows take n+1 passes.
    /// </summary>
    protected static void ClearData(InsertedRadiatorDataPersistence2 result)
    {
        try
        {
            bool removed;
            do
            {
                removed = false;
                foreach (DataRow dr in result._dataTable.Rows)
                {
                    try
                    {
                        Element radiator;
                        Instance instance;
                        Element window;
                        result.GetData(dr, out radiator, out instance, out window);
                        if (radiator == null || window == null)
                        {
                            result._dataTable.Rows.Remove(dr);
                            removed = true;
                            break;
                        }
                    }
                    catch { }
                }
            } while (removed);
        }
        catch { }
    }

    /// <summary>
    /// If the radiator is gone, its stored id is added to the list. If only the window is gone, the
    /// radiator is passed to DeleteElement with the list. Otherwise the radiator moves onto the
    /// check point, unless its size-lock parameter is true.
    /// </summary>
    public virtual void CorrectRadiatorsPositions(DataRow dr, ref List<string> deletedUids)
    {
        try
        {
            Element radiator;
            Instance instance;
            Element window;
            GetData(dr, out radiator, out instance, out window);
            if (window == null || radiator == null)
            {
                if (radiator == null)
                {
                    deletedUids.Add(dr[Code_FieldName].ToString());
                    return;
                }

                DeleteElement(radiator, ref deletedUids);
                return;
            }

            XYZ radPlace = null;
            XYZ checkPoint = null;
            GetInsertedRadiatorData(window, radiator, ref checkPoint, ref radPlace);
            if (radPlace != null)
            {
                if (ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(radiator, RadiatorParameters.SizeLock_ParameterName))
                    return;

                // Skips moves of 0.001 internal units or less. Example: a check point at (10, 5,
                // 1) and a radiator at (9.5, 5, 1) are 0.5 apart, so the radiator moves by (0.5,
                // 0, 0).
                if (checkPoint.DistanceTo(radPlace) > 0.001)
                {
                    XYZ newLocation = checkPoint - radPlace;
                    radiator.MoveElement(newLocation, true);
                }
            }
        }
        catch (Exception ex) { }
    }

    public void GetInsertedRadiatorData(Element window, Element radiator, ref XYZ checkPoint, ref XYZ lpRadiator)
    {
        SpatialElement spatialElement;
        XYZ wallOrientation;
        GetInsertedRadiatorData(window, radiator, ref checkPoint, ref lpRadiator, out spatialElement, out wallOrientation);
    }

    /// <summary>
    /// Computes the radiator's target in checkPoint: the point on the room boundary nearest the
    /// window's location, raised or lowered to the radiator's own height. lpRadiator gets the
    /// radiator's location point. Also returns the room and the host wall's orientation. An
    /// exception leaves whatever values were assigned before it.
    /// </summary>
    public void GetInsertedRadiatorData(Element window, Element radiator, ref XYZ checkPoint, ref XYZ lpRadiator, out SpatialElement spatialElement,  out XYZ wallOrientation)
    {
        spatialElement = null;
        wallOrientation = null;
        try
        {
            ElementInfoCS ifo = new ElementInfoCS(window, null, true, LinkedDocumentInformationData);
            Wall wall = ifo.HostElement as Wall;
            if (wall == null)
            {
                var fi = ifo.Element as FamilyInstance;
                // A window nested in another family has no wall host of its own, so the wall comes
                // from the host of its parent instance.
                if (fi != null)
                    wall = (fi.SuperComponent as FamilyInstance)?.Host as Wall;
            }

            spatialElement = ElementInfoCS.GetSpatialElement(ifo, false);
            var opt = new Autodesk.Revit.DB.SpatialElementBoundaryOptions();
            // Boundaries are taken at finish faces, so the target lies on the room's inner
            // surface.
            opt.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish;
            var scA = SpatialElementUtils.GetBoundaryCurveList(spatialElement, opt);

            XYZ widLp = null;

            lpRadiator = LocationUtils.GetLocationPointPoint(radiator);

            var link = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, window);
            // A window in a linked document has that link's coordinates. The link instance
            // transform converts its point and the wall orientation into host coordinates.
            if (link != null)
            {
                var widLpLink = LocationUtils.GetLocationPointPoint(window);
                widLp = link.LinkDocInst.GetTransform().OfPoint(widLpLink);

                if (wall != null)
                    wallOrientation = link.LinkDocInst.GetTransform().OfVector(wall.Orientation);
            }

            if (widLp == null)
                widLp = LocationUtils.GetLocationPointPoint(window);

            if (wallOrientation == null)
            {
                try
                {
                    wallOrientation = wall.Orientation;
                }
                catch { }
            }

            XYZ point = null;
            scA.GetNearestCurve(widLp, ref point);
            // Keeping the radiator's Z makes the move computed from this point horizontal.
            checkPoint = new XYZ(point.X, point.Y, lpRadiator.Z);
        }
        catch (Exception ex) { }
    }

    /// <summary>
    /// Runs the correction on every stored row. It then refreshes the stored data for every
    /// recorded id and regenerates the document so that moved radiators update.
    /// </summary>
    public virtual void CorrectRadiatorsPositions()
    {
        try
        {
            List<string> deletedUids = new List<string>();
            foreach (DataRow dr in GetDataTableMain().Rows)
            {
                CorrectRadiatorsPositions(dr, ref deletedUids);
            }

            if (deletedUids.Count > 0)
            {
                RefreshSerialization(deletedUids);
            }

            _document.RegenerateDocument();
        }
        catch (Exception ex)
        {
        }
    }
}
