/*
 * Extends the radiator-to-window store with a serialized rule parameter set per row and an
 * in-memory table built from it. Init loads its own stored table. An older layout gets the missing
 * columns, a table that has rule sets but no window column is discarded, and a complete table has
 * its stale rows pruned and is then expanded. InitExtendetData copies the stored rows and adds the
 * parsed rules, power parameter name, room, boundary extension and minimal width. Position
 * correction fills in the room for each row and applies the rule's offset, and
 * GetPower_ParameterName then answers per-room queries from those filled rows.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Persistence;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;

namespace LanmeNo.Revit.Extentions.Calculate.Heating
{
    public class InsertedRadiatorDataPersistence2 : InsertedRadiatorDataPersistence
    {
        /// <summary>
        /// Working copy of the main table with extra computed columns. It is not serialized here,
        /// and InitExtendetData rebuilds it.
        /// </summary>
        private DataTable _extendetData;

        protected static string _rss_FieldName = "RuleParameterSet";
        protected static string _rss_Object_FieldName = "RuleParameterSet_Object";
        protected static string PowerParameter_FieldName = "PowerParameter";
        protected static string SpatialElementNumber_FieldName = "SpatialElementNumber";
        protected static string SpatialElement_FieldName = "SpatialElement";
        protected static string SEExtension_FieldName = "SEExtension";
        protected static string MinimalWidth_FieldName = "MinimalWidth";

        /// <summary>
        /// Unlike the base, this assigns the link list before InitData, so ClearData can resolve
        /// windows that live in links.
        /// </summary>
        public static new InsertedRadiatorDataPersistence2 Init(Autodesk.Revit.DB.Document document,
            List<DocumentInfo> linkedDocumentInformationData, bool initNewOnFailure)
        {
            try
            {
                var result = new InsertedRadiatorDataPersistence2();
                result.LinkedDocumentInformationData = linkedDocumentInformationData;
                result.InitData(document, RadiatorParameters.InsertedRadiatorData2_SchemaName,
                    new Guid(RadiatorParameters.InsertedRadiatorData2_GUID),
                    RadiatorParameters.InsertedRadiatorData2_FieldName,
                    RadiatorParameters.InsertedRadiatorData2_Documentation);
                // A table with no window column is new or has an older layout, and the rule-set
                // column is added along with the window column. A table that has a rule-set column
                // but no window column is inconsistent, so its data is dropped and saved as empty.
                if (!result._dataTable.Columns.Contains(_linkedElement_FieldName))
                {
                    result._dataTable.Columns.Add(_linkedElement_FieldName);
                    if (!result._dataTable.Columns.Contains(_rss_FieldName))
                        result._dataTable.Columns.Add(_rss_FieldName);
                    else
                    {
                        result._dataTable = null;
                        result.Serialize(true);
                        return initNewOnFailure ? new InsertedRadiatorDataPersistence2() : null;
                    }
                }
                else
                {
                    // Only a complete table is pruned and expanded here. The other branch leaves
                    // the extended table unset until CorrectRadiatorsPositions builds it.
                    ClearData(result);
                    result.InitExtendetData();
                }

                return result;
            }
            catch (Exception ex)
            { }

            if (initNewOnFailure)
                return new InsertedRadiatorDataPersistence2();

            return null;
        }
        /// <summary>
        /// Returns false if copying the table or adding columns throws. A row whose rule set cannot
        /// be read keeps DBNull in the new columns but stays in the table.
        /// </summary>
        private bool InitExtendetData()
        {
            try
            {
                _extendetData = _dataSet.Tables[Main_TableName].Copy();
                _extendetData.Columns.Add(_rss_Object_FieldName, typeof(RuleParameterSet));
                _extendetData.Columns.Add(PowerParameter_FieldName);
                _extendetData.Columns.Add(SpatialElementNumber_FieldName);
                _extendetData.Columns.Add(SpatialElement_FieldName, typeof(SpatialElement));
                _extendetData.Columns.Add(SEExtension_FieldName, typeof(double));
                _extendetData.Columns.Add(MinimalWidth_FieldName, typeof(double));

                foreach (DataRow dr in _extendetData.Rows)
                {
                    try
                    {
                        var rps = dr[_rss_FieldName].ToString().DeserializeXml(typeof(RuleParameterSet), true) as RuleParameterSet;
                        dr[_rss_Object_FieldName] = rps;
                        dr[PowerParameter_FieldName] = rps.GetValueString(PowerParameter_FieldName);

                        var ext = rps.GetValueDouble(SEExtension_FieldName, 0);
                        // The extension is read in document display units, converted to internal
                        // length, doubled and negated. For example, a value that converts to 0.25
                        // is stored as -0.5.
                        dr[SEExtension_FieldName] = ext.Document_Length_DUT_ToApi(_document) * 2 * -1;
                        // Minimal width defaults to 1.5 and is stored without unit conversion.
                        var minW = rps.GetValueDouble(MinimalWidth_FieldName, 1.5);
                        dr[MinimalWidth_FieldName] = minW;
                    }
                    catch { }
                }

                return true;
            }
            catch (Exception ex)
            { }
            return false;
        }
        /// <summary>
        /// Calls the base without serializing, so the rule set is written into the new row first
        /// and saved in the same Serialize call. A radiator that is already recorded yields no row
        /// and keeps its earlier rule set.
        /// </summary>
        public override void AddInsertedRadiatorData(ref DataRow dataRow, Element radiator, Element window,
            bool serialize = false, string ruleParametersSet_Serialized = null)
        {
            base.AddInsertedRadiatorData(ref dataRow, radiator, window, false, ruleParametersSet_Serialized);
            if(ruleParametersSet_Serialized != null && dataRow != null)
                dataRow[_rss_FieldName] = ruleParametersSet_Serialized;
            if (serialize)
            {
                try
                {
                    Serialize();
                }
                catch (Exception ex)
                { }
            }
        }
        public override void CorrectRadiatorsPositions()
        {
            try
            {
                List<string> deletedUids = new List<string>();
                // Rebuilds the extended table on each run so it includes rows added since Init.
                // The room columns filled during the loop are what GetPower_ParameterName filters
                // on.
                InitExtendetData();
                foreach (DataRow dr in _extendetData.Rows)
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
        /// <summary>
        /// Works like the base correction, and also writes the room and its number into the
        /// extended row and shifts the target by the rule's Offset.
        /// </summary>
        public override void CorrectRadiatorsPositions(DataRow dr, ref List<string> deletedUids)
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
                SpatialElement spatialElement;
                XYZ wallOrientation;
                GetInsertedRadiatorData(window, radiator, ref checkPoint, ref radPlace, out spatialElement, out wallOrientation);

                dr[SpatialElement_FieldName] = spatialElement;
                dr[SpatialElementNumber_FieldName] = spatialElement.Number;

                var rss = dr[_rss_Object_FieldName] as RuleParameterSet;
                var offsetDut = rss != null ? rss.GetValueDouble("Offset", 0) : 0;
                // Offsets of 0.001 document units or less are ignored. A larger offset is
                // converted to internal length, and the check point moves that distance along the
                // vector GetVector2SpaceElement returns for the check point and wall orientation.
                if (Math.Abs(offsetDut) > 0.001)
                {
                    var offset = offsetDut.Document_Length_DUT_ToApi(_document);
                    var wallOrtogonal = spatialElement.GetVector2SpaceElement(checkPoint, wallOrientation);
                    checkPoint = checkPoint + (wallOrtogonal * offset);
                }

                if (radPlace != null)
                {
                    if (ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(radiator, RadiatorParameters.SizeLock_ParameterName))
                        return;

                    if (checkPoint.DistanceTo(radPlace) > 0.001)
                    {
                        XYZ newLocation = checkPoint - radPlace;
                        radiator.MoveElement(newLocation, true);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Returns a room's power parameter name only when all of its rows agree on one name; no
        /// rows or several distinct names give null. Example: two radiators in room 101 that both
        /// name PowerA give one distinct row and return PowerA, while PowerA and PowerB give two
        /// rows and null. This needs room numbers filled in by CorrectRadiatorsPositions. The ref
        /// values come from the first matching row and stay as they were when that row holds
        /// DBNull.
        /// </summary>
        public string GetPower_ParameterName(string roomNumber, ref double seExtention, ref double minimalWidth)
        {
            try
            {
                // The room number goes through SqlEncode before it is quoted in the row-filter
                // expression.
                DataView dataView = new DataView(_extendetData, SpatialElementNumber_FieldName + "='" + roomNumber.SqlEncode() + "'", "", DataViewRowState.CurrentRows);
                DataTable distinctValues = dataView.ToTable(true, SpatialElementNumber_FieldName, PowerParameter_FieldName);
                if (distinctValues.Rows.Count == 1)
                {
                    try
                    {
                        seExtention = (double)dataView[0][SEExtension_FieldName];
                    }
                    catch { }

                    try
                    {
                        minimalWidth = (double)dataView[0][MinimalWidth_FieldName];
                    }
                    catch { }

                    return distinctValues.Rows[0][PowerParameter_FieldName].ToString();
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }
    }
}
