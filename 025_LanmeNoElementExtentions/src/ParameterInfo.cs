using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.EnumUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using SharedParameter = LanmeNo.ElementUtils.StorageClasses.SharedParameterInfo;

namespace LanmeNo.ElementExtentions;

public class ParameterInfo : ParameterInfoBase
{
    private bool _virtual;
    private string _group;
    private ForgeTypeId _displayUnitType = new ForgeTypeId();
    private ForgeTypeId _unitType = new ForgeTypeId();
    private bool _isReadOnly;
    private bool _isDeterminedByFormula;
    private string _formula;
    private bool _isShared;
    private bool _hasValue = true;
    private string _value;
    private string _apiValue;
    private double _apiValueDouble;
    private List<KeyValue> _keyValueList;
    private Parameter p;
    private static bool _valuesForCloud;

    /// <summary>
    /// Sometimes Scripts want to clone this object.
    /// </summary>
    [XmlIgnore]
    public ParameterInfo Self => this;

    #region properties

    /// <summary>
    /// Is this a virtual parameter, which is only accessible in the BID Tool Plugin and not directly in the Revit model?
    /// </summary>
    public bool Virtual
    {
        get => _virtual;
        set => _virtual = value;
    }

    /// <summary>
    /// Saves the translated name of the parameter group, so BIM Explorer does not have to translate it.
    /// </summary>
    public string Group
    {
        get => _group;
        set => _group = value;
    }

    /// <summary>
    /// Get the display unit type of this parameter but only in forge id format  
    /// <br />
    /// Length parameters may have UnitType  =autodesk.unit.unit:meters-1.0.1  with DisplayUnitType=autodesk.unit.unit:millimeters-1.0.1
    /// RE:		https://www.revitapidocs.com/2022/1d6bf8a5-2244-c068-950b-0fd50e4a44e4.htm
    /// RE: https://murvtech.com/blog/revit-api-unit-conversions/
    ///
    /// <p>
    /// IF ForgeTypeId.TypeIdString for ParameterType.Length means
    /// that it is never a length but allways a Density, Slope, Thickness etc.
    /// in this case you can check for DisplayUnitType!!!
    /// </p>
    /// </summary>
    public ForgeTypeId DisplayUnitType
    {
        get => _displayUnitType;
        set => _displayUnitType = value;
    }

    /// <summary>
    /// <p>
    /// Get the unit type of this parameter but only in forge id format  
    /// </p>
    /// <br />
    /// Length parameters may have UnitType  =autodesk.unit.unit:meters-1.0.1  with DisplayUnitType=autodesk.unit.unit:millimeters-1.0.1
    /// RE:		https://www.revitapidocs.com/2022/1d6bf8a5-2244-c068-950b-0fd50e4a44e4.htm
    /// RE: https://murvtech.com/blog/revit-api-unit-conversions/
    ///
    /// <p>
    /// IF ForgeTypeId.TypeIdString for ParameterType.Length means
    /// that it is never a length but allways a Density, Slope, Thickness etc.
    /// in this case you can check for DisplayUnitType!!!
    /// </p>
    /// </summary>
    public ForgeTypeId UnitType
    {
        get => _unitType;
        set => _unitType = value;
    }

    /// <summary>
    /// Is this a read only parameter? Can only be read and not changed in BIM Explorer or Revit.
    /// </summary>
    public bool IsReadOnly
    {
        get => _isReadOnly;
        set => _isReadOnly = value;
    }

    /// <summary>
    /// Is this parameter determined by a formula?
    /// </summary>
    public bool IsDeterminedByFormula
    {
        get => _isDeterminedByFormula;
        set => _isDeterminedByFormula = value;
    }

    /// <summary>
    /// If the parameter is determined by a formula, this property saves the formula.
    /// </summary>
    public string Formula
    {
        get => _formula;
        set => _formula = value;
    }

    /// <summary>
    /// Is this parameter a shared parameter from a family?
    /// </summary>
    public bool IsShared
    {
        get => _isShared;
        set => _isShared = value;
    }

    /// <summary>
    /// Does this parameter has an actual value or is Element.
    /// </summary>
    public bool HasValue
    {
        get => _hasValue;
        set => _hasValue = value;
    }

    /// <summary>
    /// Save the value of the Parameter as cleartext in this string.
    /// </summary>
    public string Value
    {
        get => _value;
        set => _value = value;
    }

    /// <summary>
    /// This Value can be used by using methods to assign a value to this parameter. Information about
    /// format and so on is in Remarks.
    /// </summary>
    public string ApiValue
    {
        get => _apiValue;
        set => _apiValue = value;
    }

    /// <summary>
    /// For doubke values, i.e. Area and Volume parameters, the value as double for usage to assign area or
    /// volume to a parameter.
    /// </summary>
    public double ApiValueDouble
    {
        get => _apiValueDouble;
        set => _apiValueDouble = value;
    }

    /// <summary>
    /// This list of KeyValue pairs is for enhancing the ParameterInfo with own informatiion for
    /// a specific parameters. Usefull in machine learning to store information about this parameter
    /// in this ParameterInfo and give it to some other component in our tools.
    /// </summary>
    public List<KeyValue> KeyValueList
    {
        get => _keyValueList;
        set => _keyValueList = value;
    }

    /// <summary>
    /// This is the internal storage of the actual Revit.Element.Parameter. This way every client
    /// has access to this Revit parameter without explicitly search again.
    /// </summary>
    [XmlIgnore]
    public Parameter P
    {
        get => p;
        set => p = value;
    }

    /// <summary>
    /// With a number of automations it is needed to map and build rules between Parameters. This
    /// property allows to save a paramter info bevore you condense the ParameterInfo for storage to
    /// json or xml. This way you can identify mapping and rules by searching in this property instead
    /// of using indices and guessing which ParameterInfo has which function.
    /// </summary>
    [XmlIgnore]
    public ParameterInfo MappedToParameterInfo { get; set; }

    /// <summary>
    /// With tool Scripts or any debug /test actions one has to save and restore imediately parameter
    /// values. Scripts do so by grabbing ParameterInfos and set new Values. This property is set automatically
    /// when method <see cref="SaveParameters" /> is called.
    /// Because ParameterInfos and all inherited function will produce a new object reference with all properties
    /// only holding the value, it is not possible to ask for this information later on.
    /// <example>
    /// Why Save and Restore Parameters in code and why is it not enough to undo:
    /// <br />
    /// Sometimes you need to grab an element and change parameters of it in code. For doing so
    /// you have to open a transactionscope, making a change to the model and then after some
    /// calculation to undo. You can st any time within this scope and just ask for a UndoOperation,
    /// but in some cases, like loading a family and changing the parameters, this will produce
    /// an abortion of the process, because the Revit-API ist not prepared for undo operations instead
    /// loadinig families.
    /// </example>
    /// <remarks />
    /// This property is internally used and not supported to the public. Please script your code without
    /// this property or you will come to a compatibility / maintainance problem in the near future.
    /// Thanks!
    /// </summary>
    [XmlIgnore]
    public ParameterInformation ParameterInformationForRestore { get; set; }

    #endregion properties

    /// <summary>A parameter of a type counts as a type parameter, any other as an instance parameter.</summary>
    public ParameterInfo(Parameter parameter) : this(parameter, !(parameter.Element is ElementType))
    {
    }

    public ParameterInfo(Parameter parameter, bool instance)
    {
        p = parameter;
        Name = parameter.Definition.Name;

        try
        { if (EnumerationExtensions.IsEnumDefined(typeof(BuiltInParameter), ((InternalDefinition)parameter.Definition).BuiltInParameter))
                BuiltinParam = ((InternalDefinition)parameter.Definition).BuiltInParameter; }
        catch { }

        try
        {
            ParameterGroup = parameter.Definition.GetParameterGroupForgeId();
        }
        catch { }

        try
        {
            _group = LabelUtils.GetLabelForGroup(parameter.Definition.GetParameterGroupForgeId());
        }
        catch { }

        try
        {
            ParameterType = parameter.Definition.GetDataType();
        }
        catch { }

        try
        {
            if (EnumerationExtensions.IsEnumDefined(typeof(StorageType), parameter.StorageType))
                StorageType = parameter.StorageType;
        }
        catch { }

        try
        {
            if (parameter.HasDisplayUnitType())
                _displayUnitType = parameter.GetDisplayUnitTypeId();
        }
        catch { }

        try
        {
            _unitType = parameter.Definition.GetDataType();
        }
        catch { }

        Instance = instance;

        _isShared = parameter.IsShared;

        if (_isShared)
            try
            {
                SharedGUID = parameter.GUID.ToString();
            }
            catch
            {
                SharedGUID = "";
                _isShared = false;
            }

        try
        {
            _isReadOnly = parameter.IsReadOnly;
        }
        catch { }

        try
        {
            _parameterId = parameter.Id.IntOrLong();
        }
        catch { }

        try
        {
            _hasValue = parameter.HasValue;
        }
        catch { }

        try
        {
            if (_valuesForCloud)
            {
                if (_unitType == SpecTypeId.Area)
                {
                    _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToSQUAREMILLIMETERS);
                    _displayUnitType = parameter.GetDisplayUnitTypeId();
                }
                else if (_unitType == SpecTypeId.Volume)
                {
                    _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToCUBICMILLIMETERS);
                    _displayUnitType = parameter.GetDisplayUnitTypeId();
                }
                else if (_unitType == SpecTypeId.Length)
                {
                    _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToMillimeters);
                    _displayUnitType = parameter.GetDisplayUnitTypeId();
                }
                else
                {
                    _value = ParameterUtilsAc.GetParameterValueString(parameter, false);
                }
            }
            else
            {
                _value = ParameterUtilsAc.GetParameterValueString(parameter, false);
            }
        }
        catch (Exception)
        {

        }

        try
        {
            _apiValue = ParameterUtilsAc.GetParameterValueString(parameter, true);
        }
        catch { }
    }

    public ParameterInfo(Parameter parameter, bool instance, bool initDisplayUnitType) : this(parameter, instance)
    {
        try
        {
            if (initDisplayUnitType && parameter.HasDisplayUnitType())
                _displayUnitType = parameter.GetDisplayUnitTypeId();
        }
        catch { }
    }

    public ParameterInfo(string name, StorageType storageType)
    {
        Name = name;
        Instance = true;
        _group = "BID Grouping";
        StorageType = storageType;
    }

    public ParameterInfo(string name, StorageType storageType, string group, bool instance, int id)
    {
        Name = name;
        Instance = instance;
        _group = group;
        StorageType = storageType;
        ParameterId = id;
    }

    public ParameterInfo(string name, BuiltInParameter built_in, int id, string group, bool instance, bool read_only)
    {
        BuiltinParam = built_in;
        Name = name;
        Instance = instance;
        Group = group;
        IsReadOnly = read_only;
        ParameterId = id;
    }

    public ParameterInfo(string name, StorageType storageType, string mlCode) : this(name, storageType)
        => this.mlCode = mlCode;

    public ParameterInfo(string name, bool instance, string group)
    {
        Name = name;
        Instance = instance;
        _group = group;
    }

    public ParameterInfo(string name, bool instance, string group, string mlCode)
    {
        Name = name;
        Instance = instance;
        _group = group;
        this.mlCode = mlCode;
    }

    public ParameterInfo(ParameterInfoBase parameterInfoBase)
    {
        Name = parameterInfoBase.Name;
        BuiltinParam = parameterInfoBase.BuiltinParam;
        Instance = parameterInfoBase.Instance;
        mlCode = parameterInfoBase.mlCode;
        ParameterGroup = parameterInfoBase.ParameterGroup;
        ParameterId = parameterInfoBase.ParameterId;
        ParameterType = parameterInfoBase.ParameterType;
        SharedGroupOwner = parameterInfoBase.SharedGroupOwner;
        SharedGUID = parameterInfoBase.SharedGUID;
        SharedParametersFilePath = parameterInfoBase.SharedParametersFilePath;
    }

    public ParameterInfo()
    { }

    //Constructor for family parameters
    public ParameterInfo(FamilyParameter familyParameter)
    {
        if (null != familyParameter)
        {
            Name = familyParameter.Definition.Name;
            StorageType = familyParameter.StorageType;
            Instance = familyParameter.IsInstance;

            try
            {
                if (familyParameter.IsShared)
                {
                    IsShared = familyParameter.IsShared;
                    SharedGUID = familyParameter.GUID.ToString();
                    try
                    {
                        if (familyParameter.Definition is ExternalDefinition)
                        {
                            SharedGroupOwner = (familyParameter.Definition as ExternalDefinition).OwnerGroup.Name;
                        }
                    }
                    catch { }
                }
            }
            catch { }

            ParameterGroup = familyParameter.Definition.GetParameterGroupForgeId();
            ParameterType = familyParameter.Definition.GetDataType();

            UnitType = familyParameter.Definition.GetDataType();

            try
            {
                if (familyParameter.Definition.GetDataType().HasDisplayUnitType())
                    DisplayUnitType = familyParameter.GetUnitTypeId();
            }
            catch { }

            try
            {
                if (Enum.IsDefined(typeof(BuiltInParameter), ((InternalDefinition)familyParameter.Definition).BuiltInParameter))
                    BuiltinParam = ((InternalDefinition)familyParameter.Definition).BuiltInParameter;
            }
            catch { }

            try
            {
                if (familyParameter.IsDeterminedByFormula)
                {
                    IsDeterminedByFormula = familyParameter.IsDeterminedByFormula;
                    Formula = familyParameter.Formula;
                }
            }
            catch { }
        }
    }

    public override string ToString() => Name;

    public static ParameterInfo GetFromList(List<ParameterInfo> list, string name)
    {
        try
        {
            foreach (ParameterInfo parameterInfo in list)
            {
                if (parameterInfo.Name == name)
                    return parameterInfo;
            }
        }
        catch { }
        return null;
    }

    /// <summary>
    /// This method will search the list for a ParameterInfo which has the builtInParameter in the ParameterId property.
    /// ONLY USE IF IT IS REALLY NEEDED! IT IS BETTER TO SEARCH A LIST WITH ANY PARAMETER ONLY BY USING THE ParameterId anyway!
    /// </summary>
    /// <param name="list"></param>
    /// <param name="parameter"></param>
    /// <returns>null if not found</returns>
    public static ParameterInfo GetFromList(List<ParameterInfo> list, BuiltInParameter parameter)
    {
        try
        {
            long paraId = (long)parameter;

            foreach (ParameterInfo parameterInfo in list)
            {
                if (parameterInfo.ParameterId == paraId)
                    return parameterInfo;
            }
        }
        catch { }
        return null;
    }

    /// <summary>
    /// Searches for similar ParameterInfos:
    /// we need to do that because of the fact that a BuiltInParameter is parameter id positiv, non BuiltInParameters
    /// are parameter id negative, so we cannnot do a lookup inside this list for name lookup without knowing which of these
    /// parameters would be found.
    /// </summary>
    /// <param name="list"></param>
    /// <param name="pi"></param>
    /// <returns></returns>
    public static ParameterInfo GetFromList(List<ParameterInfo> list, ParameterInfo pi)
    {
        try
        {
            foreach (ParameterInfo parameterInfo in list)
            {
                try
                {
                    if (pi.IsBuiltinParameter && pi.BuiltinParam != BuiltInParameter.INVALID && parameterInfo.BuiltinParam == pi.BuiltinParam)
                        return parameterInfo;

                    if (parameterInfo.StorageType == pi.StorageType &&
                        parameterInfo.ParameterType == pi.ParameterType &&
                        parameterInfo.Name == pi.Name)
                        return parameterInfo;
                }
                catch { }
            }
        }
        catch { }
        return null;
    }

    /// <summary>
    /// This method will give back a cloned instance of all setable properties of this instance.
    /// </summary>
    /// <param name="piClone"></param>
    public void ClonePi(ParameterInfo piClone)
    {
        if (piClone != null)
        {
            if (EnumerationExtensions.IsEnumDefined(typeof(BuiltInParameter), BuiltinParam))
                piClone.BuiltinParam = BuiltinParam;

            piClone._displayUnitType = DisplayUnitType;
            piClone.Group = Group;
            piClone.HasValue = HasValue;
            piClone.Instance = Instance;
            piClone.IsReadOnly = IsReadOnly;
            piClone.IsShared = IsShared;
            piClone.KeyValueList = KeyValueList;
            piClone.Name = Name;
            piClone.ParameterGroup = ParameterGroup;
            piClone.ParameterId = ParameterId;
            piClone.ParameterType = ParameterType;
            piClone.SharedGUID = SharedGUID;

            if (EnumerationExtensions.IsEnumDefined(typeof(StorageType), StorageType))
                piClone.StorageType = StorageType;

            piClone.Value = Value;
            piClone.mlCode = mlCode;
        }
    }

    public bool IsEqualByNameStorageAndType(ParameterInfo other)
    {
        try
        {
            return Name == other.Name && ParameterType == other.ParameterType && StorageType == other.StorageType;
        }
        catch
        {
            return false;
        }
    }

    public bool IsEqual(ParameterInfo parameterInfo)
    {
        bool isEqual = true;
        try
        {

            if (this.Instance != parameterInfo.Instance)
                isEqual = false;

            if (isEqual)
            {
                if (this.StorageType != parameterInfo.StorageType)
                    isEqual = false;

                if (isEqual)
                {
                    if (this.BuiltinParam != BuiltInParameter.INVALID &&
                        parameterInfo.BuiltinParam != BuiltInParameter.INVALID &&
                        this.BuiltinParam == parameterInfo.BuiltinParam)
                        return true;

                    if (this.ParameterGroup != parameterInfo.ParameterGroup)
                        isEqual = false;

                    if (isEqual)
                    {
                        if (this.IsBuiltinParameter != parameterInfo.IsBuiltinParameter)
                            isEqual = false;

                        if (isEqual)
                        {
                            if (this.BuiltinParam == BuiltInParameter.INVALID && parameterInfo.BuiltinParam == BuiltInParameter.INVALID &&
                                this.Name != parameterInfo.Name)
                                isEqual = false;

                            if (isEqual && this.BuiltinParam != BuiltInParameter.INVALID &&
                                parameterInfo.BuiltinParam != BuiltInParameter.INVALID &&
                                this.BuiltinParam != parameterInfo.BuiltinParam)
                                isEqual = false;
                        }
                    }
                }
            }
        }
        catch
        {
            isEqual = false;
        }
        return isEqual;
    }

    public static Parameter GetParameter(Element element, ParameterInfo parameterInfo)
    {
        Parameter parameter = null;
        try
        {
            if (parameterInfo.Instance)
            {
                if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                    parameter = element.GetParameter(parameterInfo.BuiltinParam);

                if (parameter == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                    parameter = element.GetParameter(parameterInfo.Name);
            }
            else
            {
                Element objectTypeAsElement = element.GetObjectTypeAsElement();
                if (objectTypeAsElement != null)
                {
                    if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                        parameter = objectTypeAsElement.GetParameter(parameterInfo.BuiltinParam);

                    if (parameter == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                        parameter = objectTypeAsElement.GetParameter(parameterInfo.Name);
                }
            }
        }
        catch
        {
        }
        return parameter;
    }

    public static Parameter GetParameterInstanceOrType(Element element, ParameterInfo parameterInfo, ref bool instance)
    {
        Parameter parameter4InstanceOrType = null;
        try
        {
            if (parameterInfo.Instance)
            {
                if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                    parameter4InstanceOrType = element.GetParameter(parameterInfo.BuiltinParam);

                if (parameter4InstanceOrType == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                    parameter4InstanceOrType = element.GetParameter(parameterInfo.Name);

                if (parameter4InstanceOrType == null)
                {
                    Element objectTypeAsElement = element.GetObjectTypeAsElement();
                    if (objectTypeAsElement != null)
                    {
                        if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                            parameter4InstanceOrType = objectTypeAsElement.GetParameter(parameterInfo.BuiltinParam);

                        if (parameter4InstanceOrType == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                            parameter4InstanceOrType = objectTypeAsElement.GetParameter(parameterInfo.Name);

                        if (parameter4InstanceOrType != null)
                            instance = false;
                    }
                }
            }
            else
            {
                Element objectTypeAsElement = element.GetObjectTypeAsElement();
                if (objectTypeAsElement != null)
                {
                    if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                        parameter4InstanceOrType = objectTypeAsElement.GetParameter(parameterInfo.BuiltinParam);

                    if (parameter4InstanceOrType == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                        parameter4InstanceOrType = objectTypeAsElement.GetParameter(parameterInfo.Name);
                }

                if (parameter4InstanceOrType == null)
                {
                    if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                        parameter4InstanceOrType = element.GetParameter(parameterInfo.BuiltinParam);

                    if (parameter4InstanceOrType == null && !string.IsNullOrWhiteSpace(parameterInfo.Name))
                        parameter4InstanceOrType = element.GetParameter(parameterInfo.Name);

                    if (parameter4InstanceOrType != null)
                        instance = true;
                }
            }

            if (element != null && element is ElementType && parameter4InstanceOrType != null && (parameterInfo.Instance || instance))
            {
                parameterInfo.Instance = false;
                instance = false;
            }
        }
        catch { }
        return parameter4InstanceOrType;
    }

    public static DataTable GetElementsDataStructure4ParameterInfo() =>
        new DataTable
        {
            Columns =
            {
                "Index",
                { "Element", typeof(ParameterInfo) },
                "FamilyName",
                "TypeName",
                "FamilyTypeName"
            }
        };

    /// <summary>
    /// Gives back the name of the parameter info as, if it is a BuiltIn parameter, the localized name.
    /// </summary>
    /// <param name="pi"></param>
    public static string GetParameterInfoName(ParameterInfo pi)
    {
        string parameterName = "";
        try
        {
            if (pi != null)
            {
                parameterName = pi.Name;
                if (pi.BuiltinParam != BuiltInParameter.INVALID)
                    parameterName = LabelUtils.GetLabelFor((BuiltInParameter)pi.ParameterId);
                else
                {
                    if (Enum.IsDefined(typeof(BuiltInParameter), pi.ParameterId) && pi.ParameterId != -1L)
                        parameterName = LabelUtils.GetLabelFor((BuiltInParameter)pi.ParameterId);
                }
            }
        }
        catch
        {
        }
        return parameterName;
    }

    /// <summary>
    /// RevitDES6
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="categoryId"></param>
    /// <param name="parameterType"></param>
    /// <param name="instance"></param>
    /// <returns></returns>
    public static List<ParameterInfo> GetSharedParametersAsParameterInfo(Document doc, long categoryId, ForgeTypeId parameterType, bool instance)
    {
        var paras = new List<ParameterInfo>();
        List<SharedParameter> sharedParameters = SharedParameter.GetSharedParameterInfoDefinitions(doc, true);
        if (sharedParameters != null && sharedParameters.Count > 0)
        {
            foreach (SharedParameter sharedParameter in sharedParameters)
            {
                try
                {
                    if (sharedParameter != null)
                    {
                        if (instance && !sharedParameter.isInstance)
                            continue;

                        if (sharedParameter.ParameterDefinition.GetParameterGroupForgeId() != parameterType)
                            continue;

                        if (sharedParameter.Categories != null)
                        {
                            if (sharedParameter.Categories.Any(x => x.Id.IntOrLong() == categoryId))
                            {
                                var parameterinfo = new ParameterInfo();

                                parameterinfo.Instance = sharedParameter.isInstance;
                                parameterinfo.Name = sharedParameter.ParameterDefinition.Name;
                                parameterinfo.ParameterGroup = sharedParameter.ParameterDefinition.GetParameterGroupForgeId();
                                parameterinfo.ParameterType = sharedParameter.ParameterDefinition.GetDataType();
                                paras.Add(parameterinfo);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        return paras;
    }

    public static StorageType GetStorageType(List<ElementInfoCS> elements, ParameterInfo pI)
    {
        var storageType = new StorageType();

        try
        {
            foreach (ElementInfoCS elementInfo in elements)
            {
                if (elementInfo != null && elementInfo.Element != null)
                {
                    Parameter parameter = ParameterInfo.GetParameter(elementInfo.Element, pI);

                    if (null != parameter)
                    {
                        storageType = parameter.StorageType;
                        break;
                    }
                }
            }
        }
        catch
        { }

        return storageType;
    }

    /// <summary>
    /// RevitDES6
    /// <p>
    /// Gets the fiels ids for a ViewSchedule by giving List of fields as string, List of parameterInfo which are
    /// actually marked as grouping, and a list of all parameters, if want to delete a field, this is your best friend! 
    /// </p>
    /// </summary>
    /// <param name="groupFields"></param>
    /// <param name="groupingParameters"></param>
    /// <param name="selectedParameters"></param>
    /// <param name="allParametersDic"></param>
    /// <returns></returns>
    public static List<ElementId> GetFieldsParametrIds(List<string> groupFields, Dictionary<string, ParameterInfo> groupingParameters,
        List<ParameterInfo> selectedParameters, Dictionary<string, ParameterInfo> allParametersDic)
    {
        List<ParameterInfo> allParameters = null;

        try
        {
            if (allParametersDic != null)
                allParameters = allParametersDic.Values.ToList();
        }
        catch { }

        var elementIds = new List<ElementId>();

        try
        {
            foreach (string fieldName in groupFields)
            {
                try
                {
                    var found = false;
                    foreach (var keyValuePair in groupingParameters)
                    {
                        if (keyValuePair.Value.Name == fieldName)
                        {
                            elementIds.Add(ElementIdWrapper.Create(keyValuePair.Value.ParameterId));
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        foreach (var parInfo in selectedParameters)
                        {
                            if (GetParameterInfoName(parInfo) == fieldName)
                            {
                                ElementId elementId = ElementIdWrapper.Create(parInfo.ParameterId);

                                if (allParameters != null)
                                {
                                    try
                                    {
                                        var parameterInfo = allParameters.Find(delegate (ParameterInfo x)
                                        {
                                            return GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared && x.SharedGUID == parInfo.SharedGUID;
                                        });

                                        if (parameterInfo != null && parameterInfo.ParameterId != -1L)
                                            elementId = ElementIdWrapper.Create(parameterInfo.ParameterId);
                                    }
                                    catch
                                    { }
                                }

                                elementIds.Add(elementId);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        { }

        try
        {
            foreach (var parInfo in selectedParameters)
            {
                ElementId elementId = ElementIdWrapper.Create(parInfo.ParameterId);
                if (allParameters != null)
                {
                    try
                    {
                        var parameterInfo = allParameters.Find(delegate (ParameterInfo x)
                        {
                            return GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared;
                        });
                        if (parameterInfo != null && parameterInfo.ParameterId != -1L)
                            elementId = ElementIdWrapper.Create(parameterInfo.ParameterId);
                    }
                    catch { }
                }

                if (!elementIds.Contains(elementId))
                    elementIds.Add(elementId);
            }
        }
        catch
        { }

        return elementIds;
    }

    /// <summary>
    /// RevitDES6
    /// <p>
    /// Gets the fiels ids for a ViewSchedule by giving List of fields as string, List of parameterInfo which are
    /// actually marked as grouping, and a list of all parameters, if want to delete a field, this is your best friend! 
    /// </p>
    /// </summary>
    /// <param name="groupFields"></param>
    /// <param name="groupingParameters"></param>
    /// <param name="selectedParameters"></param>
    /// <param name="allParameters"></param>
    /// <returns></returns>
    public static List<ElementId> GetFieldsParametrIds(List<string> groupFields, List<ParameterInfo> groupingParameters,
            List<ParameterInfo> selectedParameters, List<ParameterInfo> allParameters)
    {
        var elementIds = new List<ElementId>();

        try
        {
            foreach (string fieldName in groupFields)
            {
                try
                {
                    var found = false;
                    foreach (var keyValuePair in groupingParameters)
                    {
                        if (keyValuePair.ParameterId != ElementId.InvalidElementId.IntOrLong() && keyValuePair.Name == fieldName)
                        {
                            elementIds.Add(ElementIdWrapper.Create(keyValuePair.ParameterId));
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        foreach (var parInfo in selectedParameters)
                        {
                            if (parInfo.ParameterId != ElementId.InvalidElementId.IntOrLong() && GetParameterInfoName(parInfo) == fieldName)
                            {
                                ElementId elementId = ElementIdWrapper.Create(parInfo.ParameterId);

                                if (allParameters != null)
                                {
                                    try
                                    {
                                        var parameterInfo = allParameters.Find(delegate (ParameterInfo x)
                                        {
                                            return GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared && x.SharedGUID == parInfo.SharedGUID;
                                        });

                                        if (parameterInfo != null && parameterInfo.ParameterId != ElementId.InvalidElementId.IntOrLong())
                                            elementId = ElementIdWrapper.Create(parameterInfo.ParameterId);
                                    }
                                    catch
                                    { }
                                }

                                elementIds.Add(elementId);
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        { }

        try
        {
            foreach (var parInfo in selectedParameters)
            {
                ElementId elementId = ElementIdWrapper.Create(parInfo.ParameterId);
                if (allParameters != null)
                {
                    try
                    {
                        var parameterInfo = allParameters.Find(delegate (ParameterInfo x)
                        {
                            return GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared;
                        });

                        if (parameterInfo != null && parameterInfo.ParameterId != ElementId.InvalidElementId.IntOrLong())
                            elementId = ElementIdWrapper.Create(parameterInfo.ParameterId);
                    }
                    catch { }
                }

                if (!elementIds.Contains(elementId))
                    elementIds.Add(elementId);
            }
        }
        catch
        { }

        return elementIds;
    }

    public static ParameterInfo GetNameParameterInfo() => new ParameterInfo("Name", StorageType.String, "globalCaptionName")
                {
                    Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData),
                    BuiltinParam = (BuiltInParameter)(-1006900)
                };

    public static ParameterInfo GetMarkParameterInfo() => new ParameterInfo("Mark", StorageType.String, "globalCaptionMark")
            {
                ParameterGroup = GroupTypeId.IdentityData,
                Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData),
                BuiltinParam = (BuiltInParameter)(-1001203)
            };

    public static ParameterInfo GetQuantityParameterInfo() => new ParameterInfo("res_Quantity", StorageType.Integer, "globalCaptionQuantity")
                {
                    ParameterId = -181818L
                };

    public static ParameterInfo GetTypeParameterInfo() => new ParameterInfo("Type", StorageType.String, "globalCaptionType")
        {
            BuiltinParam = (BuiltInParameter)(-1002050),
            Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData),
            Instance = false
        };

    public static ParameterInfo GetSymbolParameterInfo()
    {
        var symbolParameterInfo = new ParameterInfo("Symbol", StorageType.ElementId, "");

        try
        {
            string labelFor = LabelUtils.GetLabelFor((BuiltInParameter)(-1006700));
            if (!string.IsNullOrWhiteSpace(labelFor))
                symbolParameterInfo.Name = labelFor;
        }
        catch
        { }

        symbolParameterInfo.BuiltinParam = (BuiltInParameter)(-1006700);
        symbolParameterInfo.Group = LabelUtils.GetLabelForGroup(GroupTypeId.Graphics);
        symbolParameterInfo.Instance = false;
        return symbolParameterInfo;
    }

    /// <summary>
    /// RevitDES6
    /// </summary>
    /// <returns></returns>
    public static ParameterInfo GetZoneNameParameterInfo() => new("Zone Name", StorageType.String, "globalCaptionZoneName")
        {
            BuiltinParam = (BuiltInParameter)(-1114384),
            IsReadOnly = true,
            Instance = true
        };

    public static List<ParameterInfo> ExtractParametersFromElements(List<Element> elements, bool includeTypeParameters, bool forCloud)
    {
        _valuesForCloud = forCloud;
        var parameterInfos = new List<ParameterInfo>();

        if (!CollectionUtils.IsNullOrEmptyIList(elements))
        {
            var strings = new List<string>();
            foreach (Element element in elements)
            {
                try
                {
                    if (element == null)
                        continue;

                    try
                    {
                        string fullId = ElementInfoUtils.GetElementUniqueSpecificId(element);

                        if (!strings.Any(x => x == fullId))
                        {
                            strings.Add(fullId);
                            ParameterInfo.ExtractParameters(element, parameterInfos);

                            if (includeTypeParameters)
                            {
                                ElementId typeId = element.GetTypeId();
                                if (typeId != ElementId.InvalidElementId)
                                {
                                    Element element1 = CollectorUtils.GetElement(element.Document, typeId);

                                    if (element1 != null)
                                        ParameterInfo.ExtractParameters(element1, parameterInfos);
                                }
                            }
                        }
                    }
                    catch { }
                }
                catch (Exception)
                {
                }
            }
        }

        _valuesForCloud = false;
        return parameterInfos;
    }

    public static List<ParameterInfo> ExtractCommonParametersFromElements(List<Element> elements, bool includeTypeParameters, bool forcloud)
    {
        _valuesForCloud = forcloud;
        var parameterInfos = new List<ParameterInfo>();
        List<ParameterInfo> parameterInfoList = ParameterInfo.ExtractParametersFromElements(elements, includeTypeParameters, forcloud);
        if (!CollectionUtils.IsNullOrEmptyIList(parameterInfoList))
        {
            try
            {
                foreach (ParameterInfo parameterInfo in parameterInfoList)
                {
                    if (parameterInfo != null)
                    {
                        try
                        {
                            if (elements.All(x => ParameterInfo.GetParameter(x, parameterInfo) != null) &&
                                !parameterInfos.Any(x => x.IsEqualByNameStorageAndType(parameterInfo)))
                                parameterInfos.Add(parameterInfo);
                        }
                        catch { }
                    }
                }
            }
            catch
            { }
        }
        return parameterInfos;
    }

    public static void ExtractParameters(Element e, List<ParameterInfo> allParameters)
    {
        try
        {
            if (e != null && e.Id != ElementId.InvalidElementId)
            {
                ParameterSet parameterSet = e.ParametersSet();

                foreach (Parameter p in parameterSet)
                {
                    if (!allParameters.Any(x => x.Name == p.Definition.Name) && !LanmeNo.ElementUtils.ParameterUtilsAc.IsParameterHidden(p.Definition))
                        allParameters.Add(new ParameterInfo(p, e as ElementType == null));
                }
            }
        }
        catch
        { }
    }

    /// <summary>
    /// RevitDES6
    /// </summary>
    /// <param name="document"></param>
    /// <param name="selectedTypeForReplace"></param>
    /// <param name="incluteTypeParameters"></param>
    /// <param name="includeInstanceParameters"></param>
    /// <returns></returns>
    public static List<ParameterInfo> ExtractParametersFromSymbol(Document document, FamilySymbol selectedTypeForReplace, bool incluteTypeParameters, bool includeInstanceParameters)
    {
        var parameterInfos = new List<ParameterInfo>();
        try
        {
            if (incluteTypeParameters)
                ParameterInfo.ExtractParameters(selectedTypeForReplace, parameterInfos);

            if (includeInstanceParameters && document != null)
            {
                List<Element> allModelElementsByElementType = selectedTypeForReplace.GetAllModelElementsByElementType(document);

                if (!CollectionUtils.IsNullOrEmptyIList(allModelElementsByElementType))
                {
                    foreach (Element element in allModelElementsByElementType)
                    {
                        try
                        {
                            if (element != null && element.Id != ElementId.InvalidElementId)
                                ParameterInfo.ExtractParameters(element, parameterInfos);
                        }
                        catch
                        { }
                    }
                }
                else
                {
                    Document doc = document.EditFamily(selectedTypeForReplace.Family);

                    if (doc != null && doc.IsFamilyDocument && doc.FamilyManager != null && doc.FamilyManager.Parameters != null)
                    {
                        foreach (FamilyParameter parameter in doc.FamilyManager.Parameters)
                        {
                            if (parameter != null)
                            {
                                if (incluteTypeParameters && !parameter.IsInstance)
                                {
                                    if (!parameterInfos.Any(x => x.Name == parameter.Definition.Name))
                                        parameterInfos.Add(new ParameterInfo(parameter));
                                }
                                else if (includeInstanceParameters && parameter.IsInstance)
                                    parameterInfos.Add(new ParameterInfo(parameter));
                            }
                        }
                        doc.Close(false);
                    }
                }
            }
        }
        catch
        {
        }
        return parameterInfos;
    }

    public static List<ParameterInfo> SaveParameters(Element fi, List<ParameterInfo> neededParameters)
    {
        var paraInfoToChange = new List<ParameterInfo>();

        try
        {
            if (fi != null && fi.Id != ElementId.InvalidElementId && !CollectionUtils.IsNullOrEmptyIList(neededParameters))
            {
                foreach (ParameterInfo neededParameter in neededParameters)
                {
                    Parameter parameter = ParameterInfo.GetParameter(fi, neededParameter);

                    if (parameter != null && !parameter.IsReadOnly)
                    {
                        var parameterInformation = new ParameterInformation(parameter);
                        neededParameter.ParameterInformationForRestore = parameterInformation;
                        paraInfoToChange.Add(neededParameter);
                    }
                    else
                    {
                        neededParameter.ParameterInformationForRestore = null;
                    }
                }
            }
        }
        catch
        {
        }
        return paraInfoToChange;
    }
    public static void RestoreParameters(Element elem, List<ParameterInfo> parametersForRestore)
    {
        try
        {
            if (elem != null && elem.Id != ElementId.InvalidElementId && !CollectionUtils.IsNullOrEmptyIList(parametersForRestore))
            {
                foreach (ParameterInfo currentParameter in parametersForRestore)
                {
                    try
                    {
                        if (currentParameter != null && currentParameter.ParameterInformationForRestore != null)
                        {
                            Parameter parameter = null;

                            if (currentParameter.MappedToParameterInfo != null)
                            {
                                parameter = ParameterInfo.GetParameter(elem, currentParameter.MappedToParameterInfo);
                            }
                            else
                            {
                                parameter = ParameterInfo.GetParameter(elem, currentParameter);
                            }
                            if (null != parameter)
                            {
                                currentParameter.ParameterInformationForRestore.RestoreParameter(elem, parameter);
                            }
                        }
                    }
                    catch
                    {
                        // we ignore errors here, thats the main purpose of this method: RESTORE WITHOUT ERROR!
                    }
                }
            }
        }
        catch
        {
        }
    }

    private string ParameterValueForCloudinMm(Parameter parameter, Func<double, double> converter)
    {
        try
        {
            if (null == parameter)
                return string.Empty;
            else
            {
                double value = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter);
                double v1 = converter(value);
                return (v1).ToString(new System.Globalization.CultureInfo("en-GB"));
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
