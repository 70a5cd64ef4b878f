/*
 * Describes one Revit parameter by name, built-in id, group, data type, storage type, shared GUID
 * and instance or type scope, so it can be listed, compared, shown and later found again on
 * elements. The static CreateParameterInfoBase factories read these fields from a live Parameter.
 * GetAllParametersFromElement uses them to build lists of the visible parameters of an element
 * and, optionally, of its type. GetParameter goes the other way and resolves a description back to
 * a Parameter on an element, while CreateSharedParameterDefinition finds or adds a matching
 * definition in a shared parameter file. A WPF converter at the end turns a selected description
 * into its display label.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.LoggingUtility;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.EnumUtils;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using Data = System.Windows.Data;
using Xml = System.Xml.Serialization;

namespace LanmeNo.ElementExtentions
{
    public class ParameterInfoBase
    {
        /// <summary>
        /// Stored element id of the parameter; -1 means not set, in which case the ParameterId
        /// getter falls back to the built-in value.
        /// </summary>
        protected long _parameterId = -1;

        private string _name;
        private string _mlCode;

        private string _sharedGUID = "";
        private string _sharedGroupOwner = "";

        /// <summary>
        /// -1 marks "no built-in parameter"; IsBuiltinParameter, GetParameter and the ParameterId
        /// getter all compare against this value.
        /// </summary>
        private BuiltInParameter _builtinParam = (BuiltInParameter)(-1L);

        /// <summary>
        /// Both start as empty ForgeTypeIds rather than null, so a description made by the default
        /// constructor holds a value here unless a caller assigns null.
        /// </summary>
        private ForgeTypeId _parameterGroup = new ForgeTypeId();
        private ForgeTypeId _parameterType = new ForgeTypeId();
        private StorageType _storageType;

        private bool _instance = false;
        private bool _familyParam = false;

        /// <summary>
        /// Path to the shared parameter file that CreateSharedParameterDefinition switches the
        /// application to while it works.
        /// </summary>
        private string _sharedParametersFilePath;


        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// Localization key for display text; GetNoneParameterInfoBase sets it, and AreEqual does
        /// not compare it.
        /// </summary>
        public string mlCode { get => _mlCode; set => _mlCode = value; }

        public long ParameterId
        {
            get
            {
                // Falls back to the built-in enum value when no id was stored. Example:
                // BuiltinParam set through its setter to WALL_USER_HEIGHT_PARAM with ParameterId
                // never set returns the numeric value of WALL_USER_HEIGHT_PARAM, the same number
                // the BuiltInParameter constructors store.
                if (_parameterId == -1L
                    && IsBuiltinParameter)
                {
                    return (long)BuiltinParam;
                }

                return _parameterId;
            }
            set => _parameterId = value;
        }

        /// <summary>
        /// shared GUID value
        /// </summary>
        public string SharedGUID { get => _sharedGUID; set => _sharedGUID = value; }

        public string SharedGroupOwner { get => _sharedGroupOwner; set => _sharedGroupOwner = value; }

        /// <summary>
        /// Is not shared and doesn't have proper guid
        /// </summary>
        [Xml.XmlIgnore]
        public bool IsBuiltinParameter
        {
            get
            {
                // True whenever BuiltinParam differs from -1; being derived, it is left out of XML
                // serialization and comes back through BuiltinParam.
                return (long)this._builtinParam != -1L;
            }
        }
        public BuiltInParameter BuiltinParam { get => _builtinParam; set => _builtinParam = value; }
        public ForgeTypeId ParameterGroup { get => _parameterGroup; set => _parameterGroup = value; }
        public ForgeTypeId ParameterType { get => _parameterType; set => _parameterType = value; }
        public StorageType StorageType { get => _storageType; set => _storageType = value; }

        public bool Instance { get => _instance; set => _instance = value; }
        /// <summary>
        /// No method in this class reads FamilyParam, and AreEqual does not compare it.
        /// </summary>
        public bool FamilyParam { get => _familyParam; set => _familyParam = value; }

        public string SharedParametersFilePath { get => _sharedParametersFilePath; set => _sharedParametersFilePath = value; }

        public override string ToString()
        {
            // Returns Name as stored, which is null for a description made by the default
            // constructor; GetName gives the built-in label instead.
            return Name;
        }

        public ParameterInfoBase()
        {

        }

        public ParameterInfoBase(string name)
        {
            this._name = name;
        }

        /// <summary>
        /// Copies what it can from a live parameter into a new description. Each field is read in
        /// its own try block, so a definition that throws on one call, such as
        /// GetParameterGroupForgeId, keeps that field at its default while the rest are still
        /// filled. Null is returned only when the outer block fails, for example on a null
        /// parameter or definition when Name is read.
        /// </summary>
        public static ParameterInfoBase CreateParameterInfoBase(Parameter parameter)
        {
            try
            {

                ParameterInfoBase parameterInfoBase = new ParameterInfoBase();
                parameterInfoBase.Name = parameter.Definition.Name;
                try
                {
                    if (parameter.Definition is InternalDefinition)
                    {
                        // Only values defined in the BuiltInParameter enum are kept; for other
                        // definitions BuiltinParam stays -1, so IsBuiltinParameter remains false.
                        if (EnumerationExtensions.IsEnumDefined(typeof(BuiltInParameter), ((InternalDefinition)parameter.Definition as InternalDefinition).BuiltInParameter))
                        {
                            parameterInfoBase.BuiltinParam = ((InternalDefinition)parameter.Definition as InternalDefinition).BuiltInParameter;
                        }
                    }
                }
                catch
                {

                }
                try
                {
                    parameterInfoBase.ParameterGroup = parameter.Definition.GetParameterGroupForgeId();
                }
                catch
                {
                }

                try
                {
                    parameterInfoBase.ParameterType = parameter.Definition.GetDataType();
                }
                catch
                {
                }

                try
                {
                    // Same guard for StorageType: an undefined value leaves the field at its
                    // default.
                    if (EnumerationExtensions.IsEnumDefined(typeof(StorageType), parameter.StorageType))
                    {
                        parameterInfoBase.StorageType = parameter.StorageType;
                    }
                }
                catch
                {

                }

                // Non-shared parameters keep SharedGUID as an empty string, and a failed GUID read
                // also sets it to empty; CreateSharedParameterDefinition treats a blank value as
                // no fixed GUID.
                if (parameter.IsShared)
                {
                    try
                    {
                        parameterInfoBase.SharedGUID = parameter.GUID.ToString();
                    }
                    catch
                    {
                        parameterInfoBase.SharedGUID = "";
                    }
                }

                try
                {
                    parameterInfoBase.ParameterId = parameter.Id.IntOrLong();
                }
                catch
                {

                }
                return parameterInfoBase;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Scope cannot be read from the Parameter itself, so the caller passes it; a null result
        /// from the base factory is passed through unchanged.
        /// </summary>
        public static ParameterInfoBase CreateParameterInfoBase(Parameter parameter, bool instance)
        {
            ParameterInfoBase result = CreateParameterInfoBase(parameter);

            if (result != null)
            {
                result.Instance = instance;
            }
            return result;
        }

        /// <summary>
        /// Stores the enum value both as BuiltinParam and as the id, so ParameterId and GetName
        /// work without a live parameter.
        /// </summary>
        public ParameterInfoBase(string name, BuiltInParameter builtInParameter)
        {
            _name = name;
            _builtinParam = builtInParameter;
            _parameterId = (long)builtInParameter;
        }

        public ParameterInfoBase(string name, BuiltInParameter builtInParameter, bool isInstance)
        {
            _name = name;
            _builtinParam = builtInParameter;
            _parameterId = (long)builtInParameter;
            this._instance = isInstance;
        }

        /// <summary>
        /// Returns the Revit label for built-in parameters and Name otherwise. The test uses the
        /// stored _parameterId, not BuiltinParam: -1, or an id that is not a defined
        /// BuiltInParameter value, keeps Name, and an exception from LabelUtils also leaves Name.
        /// </summary>
        public string GetName()
        {
            string result = Name;

            try
            {
                if (_parameterId != -1 && Enum.IsDefined(typeof(BuiltInParameter), (BuiltInParameter)_parameterId))
                {
                    result = LabelUtils.GetLabelFor((BuiltInParameter)_parameterId);
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Resolves a description to a parameter on an element. The built-in id is tried first and
        /// the name only when that finds nothing, so a built-in match wins over a same-named
        /// parameter. Instance descriptions search the element; type descriptions search its type
        /// element, or the element itself when no type element is found. Returns null for a null
        /// description, no match or any exception.
        /// </summary>
        public static Parameter GetParameter(Autodesk.Revit.DB.Element element, ParameterInfoBase parameterInfo)
        {
            Parameter result = null;
            try
            {
                if (parameterInfo != null)
                {
                    if (parameterInfo.Instance)
                    {
                        if ((long)parameterInfo.BuiltinParam != -1)
                        {
                            result = element.GetParameter((BuiltInParameter)(parameterInfo.BuiltinParam));
                        }

                        if (result == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                        {
                            result = element.GetParameter(parameterInfo.Name);
                        }
                    }
                    else
                    {
                        Element et = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                        if (et != null)
                        {
                            if ((long)parameterInfo.BuiltinParam != -1)
                            {
                                result = et.GetParameter((BuiltInParameter)(parameterInfo.BuiltinParam));
                            }

                            if (result == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                            {
                                result = et.GetParameter(parameterInfo.Name);
                            }
                        }
                        else
                        {
                            // No type element was found, so the element itself is searched in the
                            // same built-in-then-name order.
                            if ((long)parameterInfo.BuiltinParam != -1)
                            {
                                result = element.GetParameter((BuiltInParameter)(parameterInfo.BuiltinParam));
                            }

                            if (result == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                            {
                                result = element.GetParameter(parameterInfo.Name);
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Finds or creates an external definition for this description in the file at
        /// SharedParametersFilePath. The application's shared parameter file setting is switched to
        /// that path, and an existing definition with the same name and data type is reused.
        /// Otherwise one is created in the group named by SharedGroupOwner, user-modifiable, with
        /// the given visibility and, when SharedGUID is not blank, that GUID. Returns null if the
        /// file cannot be opened or any step throws.
        /// </summary>
        public Definition CreateSharedParameterDefinition(UIApplication uiApp, bool visible)
        {
            Definition result = null;

            string oldPath = uiApp.ActiveUIDocument.Document.Application.SharedParametersFilename;
            try
            {
                uiApp.ActiveUIDocument.Document.Application.SharedParametersFilename = this.SharedParametersFilePath;
                DefinitionFile sharedParamFile = uiApp.ActiveUIDocument.Document.Application.OpenSharedParameterFile();
                if (sharedParamFile != null)
                {
                    result = SharedParameterUtils.LookUpForDefinitionInInformationFile(sharedParamFile, Name, this.ParameterType);

                    if (result == null)
                    {
                        DefinitionGroup dg = SharedParameterUtils.GetOrCreateGroupDefinition(sharedParamFile, this.SharedGroupOwner);
                        if (dg != null)
                        {
                            ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(Name, this.ParameterType);
                            options.UserModifiable = true;
                            options.Visible = visible;

                            if (!string.IsNullOrWhiteSpace(_sharedGUID))
                            {
                                // A SharedGUID that is not a valid GUID string makes the Guid
                                // constructor throw, and the catch below then leaves the result
                                // null.
                                options.GUID = new Guid(this._sharedGUID);
                            }

                            result = dg.Definitions.Create(options);
                        }

                    }
                }
            }
            catch
            {

            }
            // Runs after the try/catch, so the application's original shared parameter file path
            // is put back whether or not the lookup or creation succeeded.
            uiApp.ActiveUIDocument.Document.Application.SharedParametersFilename = oldPath;

            return result;
        }

        /// <summary>
        /// Lists the visible parameters of an element, optionally followed by those of its type.
        /// Parameters read from an ElementType are marked as type parameters and those of other
        /// elements as instance; parameters from the type element are marked as type. The two lists
        /// are appended without removing duplicates.
        /// </summary>
        public static List<ParameterInfoBase> GetAllParametersFromElement(Element e, bool checkForObjectType = false, ForgeTypeId parameterType = null)
        {
            // A null filter becomes an empty ForgeTypeId, which the overload below checks with
            // MyUnit.IsValidForgeId before filtering.
            if (parameterType == null) { parameterType = new ForgeTypeId(); }
            List<ParameterInfoBase> parameterInfoBases = new List<ParameterInfoBase>();

            ParameterSet parameterSet = e.ParametersSet();
            if (parameterSet != null && parameterSet.Size > 0)
            {
                List<ParameterInfoBase> tmp = ParameterInfoBase.GetAllParametersFromElement(parameterSet, parameterType, !(e is ElementType));
                if (!tmp.IsNullOrEmptyIList())
                {
                    parameterInfoBases.AddRange(tmp);
                }
            }

            if (checkForObjectType)
            {
                // A failure while reading the type element only drops the type parameters; the
                // element's own parameters already collected are still returned.
                try
                {
                    Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(e, null);

                    if (typeElement != null)
                    {
                        ParameterSet typeParameters = typeElement.ParametersSet();
                        if (typeParameters != null && typeParameters.Size > 0)
                        {
                            List<ParameterInfoBase> tmp = ParameterInfoBase.GetAllParametersFromElement(typeParameters, parameterType, false);

                            if (!tmp.IsNullOrEmptyIList())
                            {
                                parameterInfoBases.AddRange(tmp);
                            }
                        }
                    }
                }
                catch
                {

                }
            }


            return parameterInfoBases;
        }

        /// <summary>
        /// Turns a ParameterSet into descriptions with the given scope, keeping only parameters
        /// whose internal or external definition is visible. When parameterType passes
        /// MyUnit.IsValidForgeId, parameters of any other data type are skipped. Each parameter is
        /// handled in its own try block, so one that fails is dropped without ending the loop.
        /// </summary>
        public static List<ParameterInfoBase> GetAllParametersFromElement(ParameterSet parameters, ForgeTypeId parameterType, bool instance)
        {
            List<ParameterInfoBase> parameterInfoBases = new List<ParameterInfoBase>();
            try
            {
                foreach (Parameter item in parameters)
                {
                    try
                    {
                        if (MyUnit.IsValidForgeId(parameterType)
                            && item.Definition.GetDataType() != parameterType)
                        {
                            continue;
                        }

                        if (item.Definition is InternalDefinition)
                        {
                            if (((InternalDefinition)item.Definition).Visible)
                            {
                                ParameterInfoBase tmp = CreateParameterInfoBase(item, instance);
                                if (tmp != null)
                                {
                                    parameterInfoBases.Add(tmp);
                                }
                            }
                        }
                        else if (item.Definition is ExternalDefinition)
                        {
                            if (((ExternalDefinition)item.Definition).Visible)
                            {
                                ParameterInfoBase tmp = CreateParameterInfoBase(item, instance);
                                if (tmp != null)
                                {
                                    parameterInfoBases.Add(tmp);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            catch
            {
            }

            return parameterInfoBases;
        }

        /// <summary>
        /// Field-by-field equality that treats two nulls as equal and one null as unequal. Name,
        /// Instance, BuiltinParam, ParameterGroup, ParameterType, StorageType, SharedGUID and
        /// ParameterId are compared; mlCode, SharedGroupOwner, FamilyParam and
        /// SharedParametersFilePath are not. ParameterId is read through its getter, so an unset id
        /// compares as the built-in value.
        /// </summary>
        public static bool AreEqual(ParameterInfoBase p1, ParameterInfoBase p2)
        {
            try
            {
                if (p1 == null && p2 == null)
                {
                    return true;
                }
                else if (p1 == null && p2 != null || (p1 != null && p2 == null))
                {
                    return false;
                }


                if (p1.Name == p2.Name
                    && p1.Instance == p2.Instance
                    && p1.BuiltinParam == p2.BuiltinParam
                    && p1.ParameterGroup == p2.ParameterGroup
                    && p1.ParameterType == p2.ParameterType
                    && p1.StorageType == p2.StorageType
                    && p1.SharedGUID == p2.SharedGUID
                    && p1.ParameterId == p2.ParameterId)
                {
                    return true;

                }
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Placeholder for a "none" choice: BuiltinParam and the id stay -1, so GetName returns
        /// "None" and GetParameter only matches it by that name.
        /// </summary>
        public static ParameterInfoBase GetNoneParameterInfoBase()
        {
            return new ParameterInfoBase()
            {
                Name = "None",
                mlCode = "labelNone",
            };
        }
    }

    /// <summary>
    /// One-way WPF converter that shows the label of a selected ParameterInfoBase; being its own
    /// MarkupExtension, it can be used inline in XAML bindings without declaring a resource.
    /// </summary>
    public class ParameterInfoBaseToSelectedParameter : MarkupExtension, Data.IValueConverter
    {
        public ParameterInfoBaseToSelectedParameter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parameterInfoInstance = value as ParameterInfoBase;
            if (parameterInfoInstance != null)
            {
                return parameterInfoInstance.GetName();
            }
            // Any other value, null included, shows the localized "not set" caption, with "<not
            // set>" passed as the second argument to Localization.GetString.
            return Localization.GetString("globalCaptionNoteSet", "<not set>");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back to a description is not supported, so bindings with this converter
            // must be one-way.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning this instance lets XAML use the converter directly as a markup extension.
            return this;
        }
    }
}
