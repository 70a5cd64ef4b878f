/*
 * Captures the current values of Revit parameters into snapshots and writes them back later, to
 * the same element or to another one. A snapshot keeps the storage type and the one value matching
 * it, plus the definition and name used to find the target parameter again. SaveParameters builds
 * lists of snapshots from the writable parameters of a family instance, and the restore methods
 * find parameters by definition or by name and call Parameter.Set, which Revit only allows inside
 * an open transaction. Each restore variant has its own filters: read-only targets,
 * GlobalSettings.DontCopySuchParameters, the value state, and some wall and structural usage
 * parameters.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;

namespace LanmeNo.ElementExtentions
{
    public class ParameterInformation
    {
        /// <summary>
        /// Parameter id skipped by several restore methods; it is compared both with an
        /// InternalDefinition's BuiltInParameter and with a parameter's id.
        /// </summary>
        private const long StructuralUsageTextParameterId = -1001203L;

        private StorageType _storageType;

        /// <summary>
        /// Only the field matching _storageType is filled; the others keep their defaults and are
        /// never written back.
        /// </summary>
        private double _doubleVal;
        private ElementId _elementIdVal;
        private int _intVal;
        private string _stringVal;

        /// <summary>
        /// Whether the source parameter had a value when the snapshot was taken;
        /// RestoreParameterSplitWall tests this, while the other definition-based restores test the
        /// target parameter instead.
        /// </summary>
        public bool HasValue { get; private set; }

        /// <summary>
        /// Definition of the source parameter, used by the definition-based restores to find the
        /// matching parameter on the target element.
        /// </summary>
        public Definition definition;
        private string _parameterName;

        public ParameterInformation(Parameter p)
        {
            _storageType = p.StorageType;
            definition = p.Definition;
            _parameterName = p.Definition.Name;
            HasValue = p.HasValue;

            // A parameter whose storage type is None stores no value, and every restore later
            // skips it in its default branch.
            switch (p.StorageType)
            {
                case StorageType.Double:
                    _doubleVal = p.AsDouble();
                    break;
                case StorageType.ElementId:
                    _elementIdVal = p.AsElementId();
                    break;
                case StorageType.Integer:
                    _intVal = p.AsInteger();
                    break;
                case StorageType.String:
                    _stringVal = p.AsString();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restore the parameter
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="p"></param>
        public void RestoreParameter(Element fi, Parameter p)
        {
            try
            {
                if (p != null && !GlobalSettings.DontCopySuchParameters.Contains(p.Id.IntOrLong()))
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Restore the parameter
        /// </summary>
        /// <param name="fi"></param>
        public void RestoreParameterByName(Element fi)
        {
            try
            {
                Parameter p = fi.GetParameter(this._parameterName);
                if (p != null && !GlobalSettings.DontCopySuchParameters.Contains(p.Id.IntOrLong()))
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Restores by definition on a family instance. The structural usage parameter is never
        /// written, and the value is set only when the target is writable and currently has a
        /// value, so an empty target stays empty even if the snapshot held a value. Exceptions are
        /// absorbed.
        /// </summary>
        public void RestoreParameter(FamilyInstance fi)
        {
            try
            {
                Parameter p = fi.GetParameter(definition);

                InternalDefinition idefin = definition as InternalDefinition;
                if (idefin != null && (long)idefin.BuiltInParameter == StructuralUsageTextParameterId)
                {
                    return;
                }

                if (!p.IsReadOnly && p.HasValue)
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Same rules as the FamilyInstance overload for any element; overload resolution picks the
        /// FamilyInstance or Wall version when the argument's static type is one of those.
        /// </summary>
        public void RestoreParameter(Element fi)
        {
            try
            {
                Parameter p = fi.GetParameter(definition);

                InternalDefinition idefin = definition as InternalDefinition;
                if (idefin != null && (long)idefin.BuiltInParameter == StructuralUsageTextParameterId)
                {
                    return;
                }

                if (!p.IsReadOnly && p.HasValue)
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// For walls the target is null-checked, and the structural usage parameter is not excluded
        /// here as it is in the split-wall restore.
        /// </summary>
        public void RestoreParameter(Wall fi)
        {
            try
            {
                Parameter p = fi.GetParameter(definition);

                if (p != null && !p.IsReadOnly && p.HasValue)
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks the snapshot's HasValue rather than the target's, so a value is written even into
        /// a target that is currently empty, and DoesWallParameterMeetRequirements can veto height
        /// and offset parameters.
        /// </summary>
        public void RestoreParameterSplitWall(Wall fi, bool isWallRectangle = false)
        {
            try
            {
                Parameter p = fi.GetParameter(definition);

                if (p != null && !p.IsReadOnly && this.HasValue && DoesWallParameterMeetRequirements(p, isWallRectangle))
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Always rejects the structural usage parameter, and rejects unconnected height, base
        /// offset and top offset only when isWallRectangle is false. Example: WALL_BASE_OFFSET
        /// passes for a rectangular wall but is rejected for a non-rectangular one.
        /// </summary>
        private bool DoesWallParameterMeetRequirements(Parameter p, bool isWallRectangle)
        {
            if (!isWallRectangle)
            {
                if (p.Id.IntOrLong() == (long)BuiltInParameter.WALL_USER_HEIGHT_PARAM
                    || p.Id.IntOrLong() == (long)BuiltInParameter.WALL_BASE_OFFSET
                    || p.Id.IntOrLong() == (long)BuiltInParameter.WALL_TOP_OFFSET)
                {
                    return false;
                }
            }
            if (p.Id.IntOrLong() == StructuralUsageTextParameterId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks as the Wall overload, applied to a wall type's parameters.
        /// </summary>
        public void RestoreParameterType(WallType fi)
        {
            try
            {
                Parameter p = fi.GetParameter(definition);

                if (p != null && !p.IsReadOnly && p.HasValue)
                {
                    switch (_storageType)
                    {
                        case StorageType.Double:
                            p.Set(_doubleVal);
                            break;
                        case StorageType.ElementId:
                            p.Set(_elementIdVal);
                            break;
                        case StorageType.Integer:
                            p.Set(_intVal);
                            break;
                        case StorageType.String:
                            p.Set(_stringVal);
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Snapshots the named parameters of a family instance in list order, skipping names not
        /// found and read-only parameters; a name listed twice produces two snapshots.
        /// </summary>
        public static List<ParameterInformation> SaveParameters(FamilyInstance fi, List<String> neededParameters)
        {
            List<ParameterInformation> parameterInformations = new List<ParameterInformation>();

            Parameter parameter = null;
            ParameterInformation item = null;
            foreach (string neededParameter in neededParameters)
            {
                parameter = fi.GetParameter(neededParameter);
                if (parameter != null && !parameter.IsReadOnly)
                {
                    item = new ParameterInformation(parameter);
                    parameterInformations.Add(item);
                }
            }

            return parameterInformations;
        }

        /// <summary>
        /// Snapshots every writable parameter of the instance, matching the read-only check made on
        /// restore.
        /// </summary>
        public static List<ParameterInformation> SaveParameters(FamilyInstance fi)
        {
            List<ParameterInformation> parameterInformations = new List<ParameterInformation>();

            ParameterSet paramSet = fi.ParametersSet();

            foreach (Parameter item in paramSet)
            {
                if (!item.IsReadOnly)
                {

                    ParameterInformation tmp = new ParameterInformation(item);
                    parameterInformations.Add(tmp);
                }
            }

            return parameterInformations;
        }

        /// <summary>
        /// Restores by definition in list order through the FamilyInstance overload; each call
        /// absorbs its own errors, so one failing parameter does not stop the rest.
        /// </summary>
        public static void RestoreParameters(FamilyInstance fi, List<ParameterInformation> parameters)
        {
            try
            {
                foreach (ParameterInformation p in parameters)
                {
                    p.RestoreParameter(fi);
                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// Name-based counterpart of RestoreParameters, with a try block per snapshot.
        /// </summary>
        public static void RestoreParameterByName(FamilyInstance fi, List<ParameterInformation> parameters)
        {

            foreach (ParameterInformation p in parameters)
            {
                try
                {
                    p.RestoreParameterByName(fi);
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// True only for a non-null, writable parameter whose id is not in
        /// GlobalSettings.DontCopySuchParameters; any exception during the check yields false.
        /// </summary>
        public static bool IsValidParameterForCopying(Parameter p)
        {
            try
            {
                if (p != null && !p.IsReadOnly
                    & !GlobalSettings.DontCopySuchParameters.Contains(p.Id.IntOrLong()))
                {
                    return true;
                }

            }
            catch
            {

            }
            return false;
        }
    }
}
