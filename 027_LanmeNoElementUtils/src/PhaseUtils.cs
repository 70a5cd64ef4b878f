/*
 * Finds the Phase for an element and looks up phases in a document. The two GetPhase overloads run
 * the same steps. They first try the element's CreatedPhaseId. When that id is invalid, they try a
 * fixed chain of phase parameters. Each resolved id is turned into an element through
 * CollectorUtils.GetElement and kept only if it is a Phase. The document helpers walk doc.Phases.
 * GetCurrentPhase feeds the active view through the Element overload. Every method swallows
 * exceptions and returns null or an empty list instead of throwing.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils
{
    public static class PhaseUtils
    {
        /// <summary>
        /// 根據指定的元素取得對應的 <see cref="Autodesk.Revit.DB.Phase"/> 物件。
        /// </summary>
        /// <param name="element">
        /// 要取得 <see cref="Autodesk.Revit.DB.Phase"/> 物件的 Revit <see cref="Autodesk.Revit.DB.Element"/>。
        /// </param>
        /// <returns>
        /// 若在指定的 <paramref name="element"/> 中能夠取得 <see cref="Autodesk.Revit.DB.Phase"/> 參數，
        /// 則回傳包含該 <see cref="Autodesk.Revit.DB.Phase"/> 的物件；否則回傳 <c>null</c>。
        /// </returns>
        public static Phase GetPhase(this Element element)
        {
            Phase returnValue = null;
            try
            {
                // This is the fast path. A null element skips it through short-circuiting and
                // falls into the parameter chain.
                if (element != null && element.CreatedPhaseId != ElementId.InvalidElementId)
                {
                    // The "as" cast yields null when the id belongs to an element that is not a
                    // Phase.
                    returnValue = CollectorUtils.GetElement(element.Document, element.CreatedPhaseId) as Phase;
                }
                else
                {
                    // The parameters are tried in order: PHASE_CREATED, ROOM_PHASE,
                    // PHASE_OBJECT_IS_FROM, then a parameter named "Phase". Example: PHASE_CREATED
                    // is absent, so parameter is null and ROOM_PHASE is read. If ROOM_PHASE has
                    // ElementId storage and a valid id, the later two steps are skipped and that
                    // id is resolved at the end.
                    ElementId phaseId = ElementId.InvalidElementId;
                    Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.PHASE_CREATED);
                    if (parameter != null && parameter.StorageType == StorageType.ElementId)
                    {
                        phaseId = parameter.AsElementId();
                    }
                    else
                    {
                        // Clearing parameter when the storage is not ElementId makes the next step
                        // run.
                        parameter = null;
                    }

                    // The next step runs whenever no usable parameter was found, or an ElementId
                    // parameter held InvalidElementId.
                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ROOM_PHASE);
                        if (parameter != null && parameter.StorageType == StorageType.ElementId)
                        {
                            phaseId = parameter.AsElementId();
                        }
                        else
                        {
                            parameter = null;
                        }
                    }

                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.PHASE_OBJECT_IS_FROM);
                        if (parameter != null && parameter.StorageType == StorageType.ElementId)
                        {
                            phaseId = parameter.AsElementId();
                        }
                        else
                        {
                            parameter = null;
                        }
                    }

                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(element, "Phase");
                        // At this point phaseId is still invalid, so keeping it when the named
                        // parameter is unusable leads to a null result.
                        phaseId = parameter != null && parameter.StorageType == StorageType.ElementId ? parameter.AsElementId() : phaseId;
                    }

                    // This gate checks the last parameter read, so every earlier failure falls
                    // through to null.
                    if (parameter != null && parameter.StorageType == StorageType.ElementId && phaseId != ElementId.InvalidElementId)
                    {
                        returnValue = CollectorUtils.GetElement(element.Document, phaseId) as Phase;
                    }
                }
            }
            catch
            {
            }
            // A null element that reaches the final lookup throws on element.Document. The bare
            // catch turns that into a null return.
            return returnValue;
        }

        /// <summary>
        /// 根據指定的FamilyInstance取得對應的 <see cref="Autodesk.Revit.DB.Phase"/> 物件。
        /// </summary>
        /// <param name="familyInstance">
        /// 要取得 <see cref="Autodesk.Revit.DB.Phase"/> 物件的 Revit <see cref="Autodesk.Revit.DB.FamilyInstance"/>。
        /// </param>
        /// <returns>
        /// 若在指定的 <paramref name="familyInstance"/> 中能夠取得 <see cref="Autodesk.Revit.DB.Phase"/> 參數，
        /// 則回傳包含該 <see cref="Autodesk.Revit.DB.Phase"/> 的物件；否則回傳 <c>null</c>。
        /// </returns>
        public static Phase GetPhase(FamilyInstance familyInstance)
        {
            // The body matches the Element overload step for step. Overload resolution picks this
            // version whenever the argument's static type is FamilyInstance. Changes to the
            // parameter chain must be kept in sync in both copies.
            Phase returnValue = null;
            try
            {
                if (familyInstance != null && familyInstance.CreatedPhaseId != ElementId.InvalidElementId)
                {
                    returnValue = CollectorUtils.GetElement(familyInstance.Document, familyInstance.CreatedPhaseId) as Phase;
                }
                else
                {
                    ElementId phaseId = ElementId.InvalidElementId;
                    Parameter parameter = ParameterUtilsAc.GetParameter(familyInstance, BuiltInParameter.PHASE_CREATED);
                    if (parameter != null && parameter.StorageType == StorageType.ElementId)
                    {
                        phaseId = parameter.AsElementId();
                    }
                    else
                    {
                        parameter = null;
                    }

                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(familyInstance, BuiltInParameter.ROOM_PHASE);
                        if (parameter != null && parameter.StorageType == StorageType.ElementId)
                        {
                            phaseId = parameter.AsElementId();
                        }
                        else
                        {
                            parameter = null;
                        }
                    }

                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(familyInstance, BuiltInParameter.PHASE_OBJECT_IS_FROM);
                        if (parameter != null && parameter.StorageType == StorageType.ElementId)
                        {
                            phaseId = parameter.AsElementId();
                        }
                        else
                        {
                            parameter = null;
                        }
                    }

                    if (parameter == null || phaseId == ElementId.InvalidElementId)
                    {
                        parameter = ParameterUtilsAc.GetParameter(familyInstance, "Phase");
                        phaseId = parameter != null && parameter.StorageType == StorageType.ElementId ? parameter.AsElementId() : phaseId;
                    }

                    if (parameter != null && parameter.StorageType == StorageType.ElementId && phaseId != ElementId.InvalidElementId)
                    {
                        returnValue = CollectorUtils.GetElement(familyInstance.Document, phaseId) as Phase;
                    }
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// 透過給定的<paramref name="phaseName"/>
        /// 查詢<paramref name="doc"/>中是否有相對應得Phase元素
        /// </summary>
        /// <param name="phaseName">
        /// Phase Name
        /// </param>
        /// <param name="doc">
        /// 檢索對象
        /// </param>
        /// <returns>
        /// <see cref="Phase"/> 或者 "null"
        /// </returns>
        public static Phase GetPhaseByNameFromDoc(string phaseName, Document doc)
        {
            Phase returnValue = null;
            try
            {
                // A null doc throws here, and the catch turns that into a null result.
                if (doc.Phases != null && doc.Phases.Size > 0)
                {
                    foreach (Phase phase in doc.Phases)
                    {
                        // The comparison is exact and case-sensitive, and the first match in
                        // doc.Phases order is returned.
                        if (phase.Name == phaseName)
                        {
                            returnValue = phase;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// 透過給定的<paramref name="phaseUId"/>
        /// 查詢<paramref name="doc"/>中是否有相對應得Phase元素
        /// </summary>
        /// <param name="phaseUId">
        /// Phase UniqueId
        /// </param>
        /// <param name="doc">
        /// 檢索對象
        /// </param>
        /// <returns>
        /// <see cref="Phase"/> 或者 "null"
        /// </returns>
        public static Phase GetPhaseByUIdFromDoc(string phaseUId, Document doc)
        {
            Phase returnValue = null;
            try
            {
                if (doc.Phases != null && doc.Phases.Size > 0)
                {
                    foreach (Phase phase in doc.Phases)
                    {
                        // Matching by UniqueId is exact. A null or unmatched id leaves the result
                        // null.
                        if (phase.UniqueId == phaseUId)
                        {
                            returnValue = phase;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// 取得整個專案文件中所有的 <see cref="Autodesk.Revit.DB.Phase"/> 元素，並以 <see cref="List{T}"/> 的形式回傳。
        /// </summary>
        /// <param name="doc">
        /// 檢索對象，為 Revit <see cref="Autodesk.Revit.DB.Document"/> 實例。
        /// </param>
        /// <returns>
        /// 一個包含文件中所有 <see cref="Autodesk.Revit.DB.Phase"/> 元素的 <see cref="List{T}"/>。<br/>
        /// 如果文件中沒有任何 <see cref="Autodesk.Revit.DB.Phase"/>，則回傳一個空的 <see cref="List{T}"/>。
        /// </returns>
        public static List<Phase> GetPhasesFromDocument(Document doc)
        {
            // The caller always receives a list, never null. If enumeration fails partway, the
            // phases already added are kept.
            List<Phase> returnValue = new List<Phase>();
            try
            {
                if (doc.Phases != null && doc.Phases.Size > 0)
                {
                    foreach (Phase phase in doc.Phases)
                    {
                        returnValue.Add(phase);
                    }
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// 取得指定文件目前視圖(Current View)的預設 <see cref="Phase"/>。
        /// </summary>
        /// <param name="doc">
        /// 要檢索的 <see cref="Autodesk.Revit.DB.Document"/> 物件。
        /// </param>
        /// <returns>
        /// 若能從 <paramref name="doc"/> 的目前視圖取得階段 (<see cref="Phase"/>)，則回傳該 <see cref="Phase"/>；
        /// 否則回傳 <c>null</c>。
        /// </returns>
        public static Phase GetCurrentPhase(Document doc)
        {
            Phase returnValue = null;
            try
            {
                // ActiveView has static type View, so the Element overload is chosen. A null
                // active view ends with a null result.
                returnValue = PhaseUtils.GetPhase(doc.ActiveView);
            }
            catch
            {
            }
            return returnValue;
        }
    }
}
