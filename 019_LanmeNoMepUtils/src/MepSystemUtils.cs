/*
 * Static helpers around MEP systems. IsMepInstance tests whether an element is an MEP curve or a
 * connected family instance. The three MoveElement2MEPSystem variants move an element into a
 * target system. They first remove it from every system reached through its connectors, then
 * remove it from the target if it is already there, and finally add all its connectors to the
 * target. The remaining methods read system data: the system a curve or instance belongs to, its
 * id, and its pipe or duct system type from the first connector. They also read the system type,
 * name, service type, classification and material through built-in parameters. Most of them catch
 * every exception and return a default value instead: false, null, an empty string or
 * InvalidElementId.
 */
using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.MepUtils
{
    public class MepSystemUtils
    {
        /// <summary>
        /// Returns true for any MEPCurve, and for a family instance whose MEPModel has at least one
        /// connector. Any other element, or any exception on the way, gives false.
        /// </summary>
        public static bool IsMepInstance(Autodesk.Revit.DB.Element element)
        {
            try
            {
                if (element is Autodesk.Revit.DB.MEPCurve)
                {
                    return true;
                }
                else
                {
                    if (element is Autodesk.Revit.DB.FamilyInstance fi)
                    {
                        if (fi.MEPModel != null)
                        {
                            if (fi.MEPModel.ConnectorManager != null)
                            {
                                if (fi.MEPModel.ConnectorManager.Connectors != null)
                                {
                                    if (fi.MEPModel.ConnectorManager.Connectors.Size > 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Only family instances are moved; any other element returns at once. The element is taken
        /// out of its current systems before mainElement is checked, so with a null mainElement or
        /// a curve without a system it ends up in no system. All exceptions are swallowed.
        /// </summary>
        public static void MoveElement2MEPSystem(Autodesk.Revit.DB.MEPCurve mainElement, Autodesk.Revit.DB.Element element2Move)
        {
            try
            {
                if (element2Move == null) { return; }
                if (!(element2Move is Autodesk.Revit.DB.FamilyInstance)) { return; }
                var fi = element2Move as Autodesk.Revit.DB.FamilyInstance;
                if (fi.MEPModel.ConnectorManager == null) { return; }
                if (fi.MEPModel.ConnectorManager.Connectors == null) { return; }
                // Despite its name, this list holds the MEPSystem of each connector, in connector
                // order. A system can appear more than once and entries can be null.
                var connectors = new System.Collections.Generic.List<Autodesk.Revit.DB.MEPSystem>();

                foreach (Autodesk.Revit.DB.Connector item in fi.MEPModel.ConnectorManager.Connectors)
                {
                    connectors.Add(item.MEPSystem);
                }
                // Example: two connectors in the same system put that system in the list twice.
                // The second pass calls Remove only if the element is still listed among that
                // system's elements.
                foreach (var item in connectors)
                {
                    if (item != null)
                    {
                        var fiSet = new Autodesk.Revit.DB.ElementSet();
                        foreach (Autodesk.Revit.DB.Element el in item.Elements)
                        {
                            if (el != null)
                            {
                                if (el.UniqueId == element2Move.UniqueId)
                                {
                                    fiSet.Insert(el);
                                    // UniqueId identifies one element, so the scan stops at the
                                    // first match.
                                    break;
                                }
                            }
                        }
                        if (fiSet.Size > 0)
                        {
                            item.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiSet));
                        }
                    }
                }
                if (mainElement == null) { return; }
                if (mainElement.MEPSystem == null) { return; }

                // Even when the element is already in the target system it is removed here and
                // then added again below with its full connector set.
                var fiElnSet = new Autodesk.Revit.DB.ElementSet();
                foreach (Autodesk.Revit.DB.Element fi2 in mainElement.MEPSystem.Elements)
                {
                    if (fi2 != null)
                    {
                        if (fi2.UniqueId == element2Move.UniqueId)
                        {
                            fiElnSet.Insert(fi2);
                            break;
                        }
                    }
                }
                if (fiElnSet.Size > 0)
                {
                    mainElement.MEPSystem.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiElnSet));
                }

                // Adds every connector of the instance, not only the ones that were in a system
                // before.
                mainElement.MEPSystem.Add(fi.MEPModel.ConnectorManager.Connectors);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as the MEPCurve overload, but the target system is given directly. The
        /// document is regenerated before the current systems are read and again after the
        /// connectors are added.
        /// </summary>
        public static void MoveElement2MEPSystem(Autodesk.Revit.DB.MEPSystem mepSystem, Autodesk.Revit.DB.Element element2Move)
        {
            try
            {
                if (element2Move == null) { return; }
                if (!(element2Move is Autodesk.Revit.DB.FamilyInstance)) { return; }
                var fi = element2Move as Autodesk.Revit.DB.FamilyInstance;
                if (fi.MEPModel.ConnectorManager == null) { return; }
                if (fi.MEPModel.ConnectorManager.Connectors == null) { return; }
                LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(mepSystem.Document);

                var connectors = new System.Collections.Generic.List<Autodesk.Revit.DB.MEPSystem>();

                foreach (Autodesk.Revit.DB.Connector item in fi.MEPModel.ConnectorManager.Connectors)
                {
                    connectors.Add(item.MEPSystem);
                }
                foreach (var item in connectors)
                {
                    if (item != null)
                    {
                        var fiSet = new Autodesk.Revit.DB.ElementSet();
                        foreach (Autodesk.Revit.DB.Element el in item.Elements)
                        {
                            if (el != null)
                            {
                                if (el.UniqueId == element2Move.UniqueId)
                                {
                                    fiSet.Insert(el);
                                    break;
                                }
                            }
                        }
                        if (fiSet.Size > 0)
                        {
                            item.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiSet));
                        }
                    }
                }
                // This check comes after mepSystem.Document was already used for the first
                // regeneration.
                if (mepSystem == null) { return; }

                var fiElnSet = new Autodesk.Revit.DB.ElementSet();
                foreach (Autodesk.Revit.DB.Element fi2 in mepSystem.Elements)
                {
                    if (fi2 != null)
                    {
                        if (fi2.UniqueId == element2Move.UniqueId)
                        {
                            fiElnSet.Insert(fi2);
                            break;
                        }
                    }
                }
                if (fiElnSet.Size > 0)
                {
                    mepSystem.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiElnSet));
                }

                mepSystem.Add(fi.MEPModel.ConnectorManager.Connectors);
                LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(mepSystem.Document);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Variant for an MEP curve. It reads connectors from the curve's own ConnectorManager and
        /// makes no regeneration calls. The element is still removed from its old systems even when
        /// mepSystem is null.
        /// </summary>
        public static void MoveElement2MEPSystemMEPCurve(Autodesk.Revit.DB.MEPSystem mepSystem, Autodesk.Revit.DB.MEPCurve element2Move)
        {
            try
            {
                if (element2Move == null) { return; }

                var connectors = new System.Collections.Generic.List<Autodesk.Revit.DB.MEPSystem>();

                foreach (Autodesk.Revit.DB.Connector item in element2Move.ConnectorManager.Connectors)
                {
                    connectors.Add(item.MEPSystem);
                }
                foreach (var item in connectors)
                {
                    if (item != null)
                    {
                        var fiSet = new Autodesk.Revit.DB.ElementSet();
                        foreach (Autodesk.Revit.DB.Element el in item.Elements)
                        {
                            if (el != null)
                            {
                                if (el.UniqueId == element2Move.UniqueId)
                                {
                                    fiSet.Insert(el);
                                    break;
                                }
                            }
                        }
                        if (fiSet.Size > 0)
                        {
                            item.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiSet));
                        }
                    }
                }
                if (mepSystem == null) { return; }

                var fiElnSet = new Autodesk.Revit.DB.ElementSet();
                foreach (Autodesk.Revit.DB.Element fi2 in mepSystem.Elements)
                {
                    if (fi2 != null)
                    {
                        if (fi2.UniqueId == element2Move.UniqueId)
                        {
                            fiElnSet.Insert(fi2);
                            break;
                        }
                    }
                }
                if (fiElnSet.Size > 0)
                {
                    mepSystem.Remove(LanmeNo.ElementUtils.GeneralUtils.GetElementIds(fiElnSet));
                }

                mepSystem.Add(element2Move.ConnectorManager.Connectors);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads PipeSystemType from the first connector ConnectorUtils.GetConnectors returns. It
        /// gives the enum's default value when there are no connectors or a call throws, so a
        /// default result does not show which of these happened.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.PipeSystemType GetPipeSystemType(Autodesk.Revit.DB.Element element)
        {
            var type = default(Autodesk.Revit.DB.Plumbing.PipeSystemType);
            try
            {
                var connectors = ConnectorUtils.GetConnectors(element);
                if (connectors != null)
                {
                    if (connectors.Count > 0)
                    {
                        type = connectors[0].PipeSystemType;
                    }
                }
            }
            catch { }
            return type;
        }
        /// <summary>
        /// Same as GetPipeSystemType, but reads DuctSystemType from the first connector.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.DuctSystemType GetDuctSystemType(Autodesk.Revit.DB.Element element)
        {
            var type = default(Autodesk.Revit.DB.Mechanical.DuctSystemType);
            try
            {
                var connectors = ConnectorUtils.GetConnectors(element);
                if (connectors != null)
                {
                    if (connectors.Count > 0)
                    {
                        type = connectors[0].DuctSystemType;
                    }
                }
            }
            catch { }
            return type;
        }
        /// <summary>
        /// Returns the curve's MEPSystem, or null if reading it throws.
        /// </summary>
        public static Autodesk.Revit.DB.MEPSystem GetSystemType(Autodesk.Revit.DB.MEPCurve mepCurve)
        {
            try
            {
                return mepCurve.MEPSystem;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the connectors in order and returns the first non-null MEPSystem, or null if there
        /// is none. Unlike the other getters it has no catch, so exceptions reach the caller.
        /// </summary>
        public static Autodesk.Revit.DB.MEPSystem GetSystemType(Autodesk.Revit.DB.FamilyInstance fi)
        {
            Autodesk.Revit.DB.MEPSystem type = null;
            var connectors = ConnectorUtils.GetConnectors(fi);
            if (connectors != null)
            {
                if (connectors.Count > 0)
                {
                    foreach (var connector in connectors)
                    {
                        if (connector != null)
                        {
                            if (connector.MEPSystem != null)
                            {
                                type = connector.MEPSystem;
                                break;
                            }
                        }
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Gives InvalidElementId when the curve has no system. Otherwise it gives the Id of the
        /// MEPSystem element itself.
        /// </summary>
        public static Autodesk.Revit.DB.ElementId GetSystemTypeId(Autodesk.Revit.DB.MEPCurve mepCurve)
        {
            var typeId = Autodesk.Revit.DB.ElementId.InvalidElementId;
            var mepSystem = MepSystemUtils.GetSystemType(mepCurve);
            if (mepSystem != null)
            {
                typeId = mepSystem.Id;
            }
            return typeId;
        }

        /// <summary>
        /// Same as the curve overload, using the first system found on the instance's connectors.
        /// </summary>
        public static Autodesk.Revit.DB.ElementId GetSystemTypeId(Autodesk.Revit.DB.FamilyInstance fi)
        {
            var typeId = Autodesk.Revit.DB.ElementId.InvalidElementId;
            var mepSystem = MepSystemUtils.GetSystemType(fi);
            if (mepSystem != null)
            {
                typeId = mepSystem.Id;
            }
            return typeId;
        }

        // MANY ELEMENTS WITH DIFFERENT SYSTEM TYPES
        public static Autodesk.Revit.DB.Plumbing.PipingSystemType GetPipingSystemType(List<Autodesk.Revit.DB.Element> elements)
        {
            // Picks the piping system type that occurs most often in the elements'
            // RBS_PIPING_SYSTEM_TYPE_PARAM values. Null elements and elements without that value
            // are skipped. Example: A, A, B gives A. In a tie the type seen first wins, because
            // GroupBy keeps first-seen order and OrderByDescending is stable. An empty or null
            // list gives the default, null.
            var type = default(Autodesk.Revit.DB.Plumbing.PipingSystemType);
            try
            {
                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(elements))
                {
                    var list = new System.Collections.Generic.List<Autodesk.Revit.DB.Plumbing.PipingSystemType>();
                    foreach (var item in elements)
                    {
                        if (item != null)
                        {
                            var systemType = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsElement(item, Autodesk.Revit.DB.BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM) as Autodesk.Revit.DB.Plumbing.PipingSystemType;
                            if (systemType != null)
                            {
                                list.Add(systemType);
                            }
                        }
                    }
                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(list))
                    {
                        type = list
                            .GroupBy(x => x)
                            .OrderByDescending(x => x.Count()).First().Key;

                    }
                }
            }
            catch { }
            return type;
        }

        /// <summary>
        /// Returns the RBS_SYSTEM_NAME_PARAM string, or an empty string if reading it throws.
        /// </summary>
        public static string GetSystemName(Element e)
        {
            try
            {
                return LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(e, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Returns the RBS_CTC_SERVICE_TYPE string, or an empty string if reading it throws.
        /// </summary>
        public static string GetServiceType(Element e)
        {
            try
            {
                return LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(e, BuiltInParameter.RBS_CTC_SERVICE_TYPE);
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Tries the duct, piping and cable tray system type parameters in that order and returns
        /// the first non-null element. It returns null when none is set or a read throws.
        /// </summary>
        public static Element GetSystemType(Element e)
        {
            try
            {
                Element result;
                //Duct
                result = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsElement(e, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
                if (result == null)
                {
                    //Pipe
                    result = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsElement(e, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
                    if (result == null)
                    {
                        //Cable Tray
                        result = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsElement(e, BuiltInParameter.RBS_CABLETRAY_SYSTEM_TYPE_PARAM);
                    }
                }
                return result;
            }
            catch { }
            return null;
        }

        // RETURN MATERIAL OF THE MEPCurve MATERIAL
        public static Material GetMEPCurveMaterial(MEPCurve mepElement)
        {
            Material material = null;
            if (mepElement != null)
            {
                // Goes from the curve's MEPSystem to that system's element type as an
                // MEPSystemType, then to its MaterialId, then to the Material. Any missing link
                // leaves the result null.
                var system = LanmeNo.MepUtils.MepSystemUtils.GetSystemType(mepElement); if (system != null)
                {
                    var systemType = LanmeNo.ElementUtils.ElementInfoUtils.GetElementType(system) as MEPSystemType;
                    if (systemType != null)
                    {
                        material = mepElement.Document.GetElement(systemType.MaterialId) as Material;
                    }
                }
            }
            return material;
        }

        public static string GetSystemTypeName(Element e)
        {
            try
            {
                // e is typed as Element, so this call binds to the parameter-based Element
                // overload even when e is an MEPCurve or FamilyInstance.
                var type = GetSystemType(e);
                if (type != null)
                {
                    return type.Name;
                }
            }
            catch { }
            return null;
        }
        public static string GetSystemClassification(Element e)
        {
            try
            {
                // Returns null on an exception, while GetSystemName and GetServiceType return an
                // empty string.
                return LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(e, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            }
            catch { }
            return null;
        }
    }
}
