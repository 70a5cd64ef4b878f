using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Binding = Autodesk.Revit.DB.Binding;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Every field and method here is static. The result strings and lists below are therefore
    /// shared by all callers in the process, and they hold the outcome of the latest run until
    /// another run resets them or appends to them.
    /// </summary>
    public class SharedParameters
    {


        /// <summary>
        /// This is a bare file name, not a path. It is used only when UseCommonFileForTools is set
        /// and fileNameIsFullPath is not, and ApplicationData.GetFileNameInToolsFolder turns it
        /// into a path, always with false as the second argument. The field is public and mutable,
        /// so assigning it changes where every later common-file call goes.
        /// </summary>
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";
        /// <summary>
        /// Describes one shared parameter to bind. The binding code reads Name, ParameterType,
        /// Categories, ParameterGroup and TypeBinded. File creation copies Visible, UserModifiable,
        /// guid and Description into ExternalDefinitionCreationOptions. This nested type shares its
        /// name with Autodesk.Revit.DB.Definition, which is why the Revit type is written fully
        /// qualified throughout this class.
        /// </summary>
        public class Definition
        {
            /// <summary>
            /// Used both as the name to search for in the project and the file, and as the key for
            /// the per-name tables built during a run. Callers should make it equal to the key
            /// under which the entry sits in their dictionary.
            /// </summary>
            public string Name;
            /// <summary>
            /// Passed as the group id to ParameterBindings.Insert when a new binding is created.
            /// The shorter constructors leave it null.
            /// </summary>
            public ForgeTypeId ParameterGroup;
            /// <summary>
            /// Spec id compared against GetDataType() of any definition already found in the
            /// project or the file. A mismatch stops that entry and shows a message instead of
            /// binding it.
            /// </summary>
            public ForgeTypeId ParameterType;
            /// <summary>
            /// Categories the parameter must reach. For an existing binding, each category not yet
            /// covered is either added or reported. For a new binding, the set becomes the
            /// binding's CategorySet unchanged.
            /// </summary>
            public CategorySet Categories;
            /// <summary>
            /// True asks for a TypeBinding and false for an InstanceBinding. The create and check
            /// methods handle all instance entries in one pass and all type entries in a second
            /// pass.
            /// </summary>
            public bool TypeBinded;
            /// <summary>
            /// Copied to creationOptions.Visible only when a definition is newly written to the
            /// file. A definition that is found and reused keeps its own setting.
            /// </summary>
            public bool Visible;

            /// <summary>
            /// Guid.Empty leaves the GUID to Revit. Any other value is put into
            /// creationOptions.GUID when a definition is created.
            /// </summary>
            public Guid guid = Guid.Empty;

            /// <summary>
            /// Defaults to true. Applied only at creation, except in CreateShared, which always
            /// uses true.
            /// </summary>
            public bool UserModifiable = true;
            /// <summary>
            /// Empty or whitespace leaves the creation option unset. The older
            /// CreateSharedParameters never copies it at all.
            /// </summary>
            public string Description = "";

            /// <summary>
            /// Full constructor that every shorter overload chains to. TypeBinded defaults to
            /// false, so a definition built without it is instance-bound.
            /// </summary>
            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories,
                ForgeTypeId ParameterGroup, bool Visible, bool TypeBinded = false)
            {
                this.Name = Name;
                this.ParameterType = ParameterType;
                this.Categories = Categories;
                this.ParameterGroup = ParameterGroup;
                this.Visible = Visible;
                this.TypeBinded = TypeBinded;
            }

            /// <summary>
            /// Visible, instance-bound, and with a null parameter group.
            /// </summary>
            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories) : this(Name, ParameterType, Categories, null, true, false)
            { }

            /// <summary>
            /// Instance-bound with a null parameter group; the caller chooses visibility.
            /// </summary>
            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories, bool Visible) : this(Name, ParameterType, Categories, null, Visible, false)
            { }

            /// <summary>
            /// Visible and instance-bound, with the given parameter group.
            /// </summary>
            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories, ForgeTypeId ParameterGroup) : this(Name, ParameterType, Categories, ParameterGroup, true, false)
            { }

            /// <summary>A group given as an object (null, or the id a file name's "PG_" part names).</summary>
            public Definition(string Name, ForgeTypeId ParameterType, CategorySet Categories, object ParameterGroup, bool Visible) : this(Name, ParameterType, Categories, ParameterGroup as ForgeTypeId, Visible, false)
            { }

        }

        /// <summary>
        /// Collects exception text separated by newlines. CreateSharedParametersNew and
        /// CheckSharedParameters clear it at the start. CreateSharedParameters and
        /// CreateSharedParameter only append, so earlier text survives their runs.
        /// </summary>
        public static string ErrorMessage = "";

        /// <summary>
        /// One " - name" line per entry bound as new in the latest create run. Both create methods
        /// clear it at their start.
        /// </summary>
        public static string CreatedParameters = string.Empty;
        /// <summary>
        /// Filled and cleared only by CreateSharedParametersNew; the older create method leaves it
        /// as it was.
        /// </summary>
        public static List<string> CreatedParametersNameList = new List<string>();
        /// <summary>
        /// Same line format as CreatedParameters, listing entries whose existing binding already
        /// covered, or was extended to cover, every requested category.
        /// </summary>
        public static string ExistingParameters = string.Empty;

        /// <summary>
        /// Имена параметров, которые уже имеются
        /// </summary>
        public static List<string> ExistingParametersNamesList = new List<string>();

        /// <summary>
        /// Assigned a new list on each CheckSharedParameters call and written only there. It is
        /// null before the first check.
        /// </summary>
        public static List<string> ExistingParametersList;
        /// <summary>
        /// Also replaced and filled only by CheckSharedParameters. It holds names with no binding
        /// of the requested kind, or whose binding misses requested categories.
        /// </summary>
        public static List<string> NotCreatedParameters;

        /// <summary>
        /// Доступ или создание файла общих параметров
        /// Файл создается, если его не существует
        /// </summary>
        /// <param name="sharedParameterFileName">Имя файла с общими параметрами</param>
        public static string AccessOrCreateSharedParametersFile(string sharedParameterFileName, bool DeleteIfExist, bool UseCommonFileForTools = false, bool fileNameIsFullPath = false)
        {
            // Stays empty if resolving the path throws before an assignment, so callers get an
            // empty string rather than an exception.
            string sharedParametersFile = "";
            try
            {
                // The sources are tried in a fixed order: an explicit full path wins over the
                // common tools file. Only the last case passes DeleteIfExist on to
                // ApplicationData.
                if (fileNameIsFullPath)
                {
                    sharedParametersFile = sharedParameterFileName;
                }
                else if (UseCommonFileForTools)
                {
                    sharedParametersFile = ApplicationData.GetFileNameInToolsFolder(tools4RevitSharedFile, false);
                }
                else
                {
                    sharedParametersFile = ApplicationData.GetFileName(sharedParameterFileName, DeleteIfExist);
                }
                // The resolved path goes to SharedParameterUtils.CreateNewSharedParametersFile. An
                // exception from that call is swallowed, and the path assigned above is still
                // returned.
                SharedParameterUtils.CreateNewSharedParametersFile(sharedParametersFile);
            }
            catch { }
            return sharedParametersFile;
        }

        /// <summary>
        /// Старый метод создания общих параметров
        /// </summary>
        /// <param name="document"></param>
        /// <param name="FileName"></param>
        /// <param name="GroupName"></param>
        /// <param name="paramDefs"></param>
        /// <param name="DeleteIfExistSharedParametersFile"></param>
        public static void CreateSharedParameters(Document document, string FileName, string GroupName,
            Dictionary<string, Definition> paramDefs, bool DeleteIfExistSharedParametersFile)
        {
            // AccessOrCreateExternalSharedParameterFile overwrites this application-wide setting.
            // The previous value is kept here and written back in the finally block, including on
            // an early return or a failure.
            string queueFileName = document.Application.SharedParametersFilename;

            // Only the two summary strings are cleared here. ErrorMessage and both name lists keep
            // whatever earlier runs left in them.
            CreatedParameters = string.Empty;
            ExistingParameters = string.Empty;

            try
            {
                DefinitionFile informationFile = null;
                // The common-file and full-path flags are passed as false, so FileName always goes
                // through ApplicationData.GetFileName. DeleteIfExistSharedParametersFile is passed
                // along with it.
                informationFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, DeleteIfExistSharedParametersFile, false, false);

                // A null file ends the call with the project untouched. The finally block still
                // restores the saved file name.
                if (informationFile == null)
                {
                    return;
                }
                // получаем доступ к группам параметров в файле
                DefinitionGroups dGroups = informationFile.Groups;

                // пытаемся получить доступ к нашей группе
                DefinitionGroup Group = dGroups.get_Item(GroupName);

                // если группу получить не удалось, то создаем ее
                if (Group == null)
                {
                    // The group is created in the opened file and then fetched again by name. All
                    // later Definitions lookups and creations work on that group.
                    dGroups.Create(GroupName);
                    Group = dGroups.get_Item(GroupName);
                }

                // создаем категории для параметров, которые жили бы и в тексте, и в таблице
                Dictionary<string, CategorySet> instanceCategories = new Dictionary<string, CategorySet>();
                Dictionary<string, CategorySet> typeCategories = new Dictionary<string, CategorySet>();

                // These tables are keyed by requested name. Each inner Dictionary<int, ...> is
                // used as a list: a new entry is stored under the current Count, so keys run 0, 1,
                // 2 in the order the iterator meets bindings. The binding and definition tables of
                // one name stay aligned key by key.
                Dictionary<string, Dictionary<int, InstanceBinding>> instanceBindings = new Dictionary<string, Dictionary<int, InstanceBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> instanceDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                Dictionary<string, Dictionary<int, TypeBinding>> typeBindings = new Dictionary<string, Dictionary<int, TypeBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> typeDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                // Only requested names get tables, and only on the side their TypeBinded flag asks
                // for. This seeding lets the two passes below index the tables by name without
                // ContainsKey checks.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        instanceCategories[definition.Name] = new CategorySet();
                        instanceBindings[definition.Name] = new Dictionary<int, InstanceBinding>();
                        instanceDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                    else
                    {
                        typeCategories[definition.Name] = new CategorySet();
                        typeBindings[definition.Name] = new Dictionary<int, TypeBinding>();
                        typeDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                }

                // итератор связываний параметров и категорий проекта
                DefinitionBindingMapIterator iterator = document.ParameterBindings.ForwardIterator();

                // пробегаем по всему списку
                while (iterator.MoveNext())
                {

                    // получаем "связывание" (категории проекта + группа параметров) - объект, хранящий связку категорий с параметрами проекта
                    Binding binding = iterator.Current as Binding;

                    // получаем определения параметров
                    var def = iterator.Key as Autodesk.Revit.DB.Definition;

                    // получаем имя параметра для текущего параметра
                    string parameterNameFromIterator = def.Name;

                    // Project parameters are matched by dictionary key, while the tables were
                    // seeded by Definition.Name. Matches therefore depend on each key being equal
                    // to its entry's Name.
                    if (paramDefs.ContainsKey(parameterNameFromIterator))
                    {
                        // A binding is recorded only when its kind matches the requested kind. For
                        // example, a name requested as type-bound but bound in the project as an
                        // instance parameter has no instance table. It is skipped here, and the
                        // type pass then treats it as absent and goes to its create branch.
                        if (binding is InstanceBinding && instanceBindings.ContainsKey(parameterNameFromIterator))
                        {
                            InstanceBinding instanceBinding = binding as InstanceBinding;

                            // пробегаем по всем категориям для текущего параметра проекта
                            foreach (Category category in instanceBinding.Categories)
                            {
                                // если в этой категории для текстовых параметров этого еще нет, то добавляем
                                if (!instanceCategories[parameterNameFromIterator].Contains(category))
                                {
                                    // The Contains check keeps each category once, even when
                                    // several bindings of the same name cover it.
                                    instanceCategories[parameterNameFromIterator].Insert(category);
                                }
                            }
                            // Appending under Count keeps keys contiguous from 0. The spec test in
                            // the pass below reads only key 0, the first binding met for the name.
                            instanceBindings[parameterNameFromIterator][instanceBindings[parameterNameFromIterator].Count] = instanceBinding;
                            // The definition goes under the same key as its binding, keeping the
                            // two tables aligned.
                            instanceDefinitions[parameterNameFromIterator][instanceDefinitions[parameterNameFromIterator].Count] = def;
                        }
                        else if (binding is TypeBinding && typeBindings.ContainsKey(parameterNameFromIterator))
                        {
                            // Mirrors the instance branch, filling the type tables for names
                            // requested with TypeBinded true.
                            TypeBinding typeBinding = binding as TypeBinding;
                            foreach (Category category in typeBinding.Categories)
                            {
                                if (!typeCategories[parameterNameFromIterator].Contains(category))
                                {
                                    typeCategories[parameterNameFromIterator].Insert(category);
                                }
                            }
                            typeBindings[parameterNameFromIterator][typeBindings[parameterNameFromIterator].Count] = typeBinding;
                            typeDefinitions[parameterNameFromIterator][typeDefinitions[parameterNameFromIterator].Count] = def;
                        }
                    }
                }

                // Instance pass. Each non-type entry either checks its existing binding or is
                // bound as new; type entries wait for the next loop.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        // A non-zero count means the project already binds this name as an
                        // instance parameter.
                        if (instanceBindings[definition.Name].Count > 0)
                        {
                            // Only the first recorded definition is compared. On a spec mismatch a
                            // warning is shown, and the entry is neither changed nor added to any
                            // report.
                            if (instanceDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                            {
                                // String.Format gets the parameter name as argument 0 and the
                                // requested spec id's ToString as argument 1. These fill the
                                // placeholders in the concatenated localized texts.
                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsWrongType") + Environment.NewLine +
                                    Localization.GetString("messageSharedParameterType") + Environment.NewLine +
                                    Localization.GetString("messageDeleteSharedParameter"), definition.Name, definition.ParameterType.ToString()),
                                    Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                bool cannotInsert = false;
                                string message = "";
                                // This method never extends an existing binding. Every requested
                                // category missing from the merged set is only collected, one name
                                // per line, for the warning.
                                foreach (Category category in definition.Categories)
                                {
                                    if (!instanceCategories[definition.Name].Contains(category))
                                    {
                                        message += category.Name + Environment.NewLine;
                                        cannotInsert = true;
                                    }
                                }
                                // One missing category blocks the whole entry. The trailing {1}
                                // placeholder appends the collected category names to the warning.
                                if (cannotInsert)
                                {
                                    MessageBox.Show(String.Format(Localization.GetString("messageUnableToAddCategories") + Environment.NewLine +
                                        Localization.GetString("messageSharedParameterExists") + Environment.NewLine +
                                        Localization.GetString("messageDeleteSharedParameteeRerun") + Environment.NewLine +
                                        "{1}", definition.Name, message), Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    // Entries whose binding covers every requested category only
                                    // go to the ExistingParameters report.
                                    ExistingParameters += " - " + definition.Name + "\n";
                                }
                            }
                        }
                        else
                        {
                            // The project has no instance binding for this name. A definition of
                            // that name already in the file's group is reused; otherwise one is
                            // created there.
                            Autodesk.Revit.DB.Definition parameter = Group.Definitions.get_Item(definition.Name);
                            if (parameter == null)
                            {
                                // Creation copies the name, spec, UserModifiable, Visible and a
                                // non-empty GUID. Description is not copied in this method.
                                ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(definition.Name, definition.ParameterType);
                                creationOptions.UserModifiable = definition.UserModifiable;
                                creationOptions.Visible = definition.Visible;

                                if (definition.guid != Guid.Empty)
                                {
                                    creationOptions.GUID = definition.guid;
                                }

                                parameter = Group.Definitions.Create(creationOptions);
                            }
                            // A fresh instance binding over the requested categories is inserted
                            // with the requested parameter group.
                            var instanceBinging = document.Application.Create.NewInstanceBinding(definition.Categories);
                            document.ParameterBindings.Insert(parameter, instanceBinging, definition.ParameterGroup);
                            // Runs after the insert, because SetAllowVaryBetweenGroups finds the
                            // definition by walking the document's binding map.
                            SetAllowVaryBetweenGroups(parameter, document);
                            CreatedParameters += " - " + definition.Name + "\n";
                        }
                    }
                }
                // Type pass. It follows the same steps as the instance pass, but reads the type
                // tables and inserts a TypeBinding.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (definition.TypeBinded)
                    {
                        if (typeBindings[definition.Name].Count > 0)
                        {
                            // The same spec comparison against the first recorded type definition.
                            // A mismatch only shows the warning.
                            if (typeDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                            {
                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsWrongType") + Environment.NewLine +
                                    Localization.GetString("messageSharedParameterType") + Environment.NewLine +
                                    Localization.GetString("messageDeleteSharedParameter"), definition.Name, definition.ParameterType.ToString()),
                                    Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                bool cannotInsert = false;
                                string message = "";
                                foreach (Category category in definition.Categories)
                                {
                                    if (!typeCategories[definition.Name].Contains(category))
                                    {
                                        message += category.Name + Environment.NewLine;
                                        cannotInsert = true;
                                    }
                                }
                                if (cannotInsert)
                                {
                                    MessageBox.Show(String.Format(Localization.GetString("messageUnableToAddCategories") + Environment.NewLine +
                                        Localization.GetString("messageSharedParameterExists") + Environment.NewLine +
                                        Localization.GetString("messageDeleteSharedParameteeRerun") + Environment.NewLine +
                                        "{1}", definition.Name, message), Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    ExistingParameters += " - " + definition.Name + "\n";
                                }
                            }
                        }
                        else
                        {
                            // The create branch for type entries mirrors the instance one: get the
                            // definition from the group by name, or create it with the same
                            // options.
                            Autodesk.Revit.DB.Definition parameter = Group.Definitions.get_Item(definition.Name);
                            if (parameter == null)
                            {
                                ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(definition.Name, definition.ParameterType);
                                creationOptions.UserModifiable = definition.UserModifiable;
                                creationOptions.Visible = definition.Visible;

                                if (definition.guid != Guid.Empty)
                                {
                                    creationOptions.GUID = definition.guid;
                                }

                                parameter = Group.Definitions.Create(creationOptions);
                            }
                            // The new type binding receives the requested categories and parameter
                            // group, just like the instance case.
                            TypeBinding typeBinding = document.Application.Create.NewTypeBinding(definition.Categories);
                            document.ParameterBindings.Insert(parameter, typeBinding, definition.ParameterGroup);
                            SetAllowVaryBetweenGroups(parameter, document);
                            CreatedParameters += " - " + definition.Name + "\n";
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // Any exception abandons the rest of both passes. Bindings already inserted stay
                // in the document, and the message is appended to ErrorMessage, after a newline if
                // text is already there.
                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    ErrorMessage += "\n";
                }
                ErrorMessage += er.Message;
                return;
            }
            finally
            {
                // Restores the shared parameter file setting saved at the start, whatever path the
                // method took.
                document.Application.SharedParametersFilename = queueFileName;
            }
        }

        /// <summary>
        /// Метод который пытается сначала поискать в проекте есть ли параметры с таким именем. Если да - нужно использовать
        /// определение параметра из проекта. Если такого параметра нет - то смотрим в файле, указанном пользователем - а есть 
        /// ли такие же имена? Если да - то записываем это определение в проект и используем. Если нет - то создаем это определение 
        /// и в текущем файле с общими параметрами и в проекте
        /// </summary>
        /// <param name="document"></param>
        /// <param name="FileName"></param>
        /// <param name="GroupName"></param>
        /// <param name="paramDefs"></param>
        /// <param name="DeleteIfExistSharedParametersFile"></param>
        /// <param name="UseCommonFileForTools"></param>
        /// <param name="fileNameIsFullPath"></param>
        /// <param name="compareParametersWithAllExistingShared">Сравнивать параметры со всем существующими в проекте общими параметрами</param>
        /// <param name="forceToCreateDefinitionInFile">Создать заново - не смотря на то, что наше определение уже имеется в проекте - перевставить в файл параметров поверх существующего</param>
        public static void CreateSharedParametersNew(Document document, string FileName, string GroupName,
            Dictionary<string, Definition> paramDefs, bool DeleteIfExistSharedParametersFile, bool UseCommonFileForTools = false, 
            bool fileNameIsFullPath = false, bool compareParametersWithAllExistingShared = false,
            bool forceToCreateDefinitionInFile = false, bool beforeDefinitionCreateLookForExisting = false)
        {
            // All five result fields are cleared here, so after the call they describe only this
            // run.
            CreatedParameters = string.Empty;
            ExistingParameters = string.Empty;

            CreatedParametersNameList = new List<string>();
            ExistingParametersNamesList = new List<string>();

            ErrorMessage = string.Empty;

            // Saved for the finally block, because opening the file below repoints the
            // application-wide setting.
            string queueFileName = document.Application.SharedParametersFilename;

            try
            {
                DefinitionFile informationFile = null;
                // All three path flags are passed through. The file can come from a full path, the
                // common tools file, or ApplicationData, and DeleteIfExistSharedParametersFile
                // reaches ApplicationData.GetFileName only in the last case.
                informationFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, DeleteIfExistSharedParametersFile, UseCommonFileForTools, fileNameIsFullPath);

                if (informationFile == null)
                {
                    return;
                }

                // Optional pre-filter. It drops requests whose name already belongs to a shared
                // parameter in the project that has another spec or another binding kind.
                if (compareParametersWithAllExistingShared)
                {
                    // Any exception inside the filter is swallowed, and the run continues with
                    // whatever entries remain in paramDefs.
                    try
                    {
                        // Получаем все существующие параметры:
                        List<SharedParameterInfo> existingInProject = SharedParameterInfo.GetSharedParameterInfoDefinitions(document, false);
                        // A null or empty list from
                        // SharedParameterInfo.GetSharedParameterInfoDefinitions skips the filter
                        // entirely.
                        if (existingInProject != null && existingInProject.Count > 0)
                        {
                            // Keys to drop are collected here and removed after the loop, because
                            // removing from paramDefs while enumerating it would throw.
                            List<string> defsListToRemove = new List<string>();
                            foreach (KeyValuePair<string, Definition> def in paramDefs)
                            {
                                if (def.Value != null)
                                {
                                    // Takes the first project shared parameter with exactly the
                                    // same name. Later ones with that name are not compared.
                                    SharedParameterInfo findBase = existingInProject.Where(shared => shared.ParameterDefinition.Name == def.Value.Name).FirstOrDefault();
                                    if (findBase != null)
                                    {
                                        bool typeNotEqual = false;
                                        bool instanceNotEqual = false;

                                        if (findBase.ParameterDefinition.GetDataType() != def.Value.ParameterType)
                                        {
                                            typeNotEqual = true;
                                        }
                                        // isInstance is compared with the negated TypeBinded flag.
                                        // A project instance parameter (true) and a request with
                                        // TypeBinded false (!false, so true) agree. TypeBinded
                                        // true against a project instance parameter sets
                                        // instanceNotEqual.
                                        if (findBase.isInstance != !def.Value.TypeBinded)
                                        {
                                            instanceNotEqual = true;
                                        }

                                        // The single | and & operators on plain booleans give the
                                        // same results as || and && here; both sides are
                                        // evaluated.
                                        if (instanceNotEqual | typeNotEqual)
                                        {
                                            string parameterType = string.Empty;
                                            string defParameterType = string.Empty;
                                            // LabelUtils.GetLabelForSpec gives a display name for
                                            // the spec. If it throws, the raw TypeId or ToString
                                            // text is shown instead.
                                            try
                                            {
                                                parameterType = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(findBase.ParameterDefinition.GetDataType());
                                            }
                                            catch
                                            {
                                                parameterType = findBase.ParameterDefinition.GetDataType().TypeId;
                                            }
                                            try
                                            {
                                                defParameterType = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(def.Value.ParameterType);
                                            }
                                            catch
                                            {
                                                defParameterType = def.Value.ParameterType.ToString();
                                            }

                                            // Three branches choose the message by which checks
                                            // failed. The binding-kind branches include the
                                            // project's current binding kind, and the spec
                                            // branches include the project's spec label.
                                            if (instanceNotEqual & !typeNotEqual)
                                            {
                                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameInstaceType"), findBase.ParameterDefinition.Name,
                                                    findBase.isInstance ? Localization.GetString("globalCaptionInstanceBinding") : Localization.GetString("globalCaptionTypeBinding")), ConfigAppDomain.GetComponentName(),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else if (typeNotEqual && !instanceNotEqual)
                                            {
                                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameType"), findBase.ParameterDefinition.Name, parameterType), ConfigAppDomain.GetComponentName(),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            else if (typeNotEqual & instanceNotEqual)
                                            {
                                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameTypeAndInstaceType"),
                                                    findBase.isInstance ? Localization.GetString("globalCaptionInstanceBinding") : Localization.GetString("globalCaptionTypeBinding"),
                                                    findBase.ParameterDefinition.Name, parameterType), ConfigAppDomain.GetComponentName(),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            // Every mismatched entry is dropped, whichever message
                                            // was shown.
                                            defsListToRemove.Add(def.Key);
                                        }
                                    }
                                }
                            }

                            if (defsListToRemove != null && defsListToRemove.Count > 0)
                            {
                                foreach (string defNameToRemove in defsListToRemove)
                                {
                                    try
                                    {
                                        // This removes from the caller's own dictionary, so after
                                        // the call the caller's paramDefs no longer holds the
                                        // rejected entries.
                                        paramDefs.Remove(defNameToRemove);
                                    }
                                    catch
                                    {

                                    }
                                }
                                // When every request was rejected, the method returns early. The
                                // finally block still restores the file setting.
                                if (paramDefs == null || (paramDefs != null && paramDefs.Count == 0))
                                {
                                    // Больше нет параметров, которые нужно подключить!
                                    return;
                                }
                            }
                        }

                    }
                    catch
                    {

                    }
                }

                
                // получаем доступ к группам параметров в файле
                DefinitionGroups dGroups = informationFile.Groups;

                // пытаемся получить доступ к нашей группе
                DefinitionGroup Group = dGroups.get_Item(GroupName);

                // если группу получить не удалось, то создаем ее
                if (Group == null)
                {
                    // A missing group is created in the opened file and fetched again. Lookups and
                    // creations below go to that group.
                    dGroups.Create(GroupName);
                    Group = dGroups.get_Item(GroupName);
                }

                // создаем категории для параметров, которые жили бы и в тексте, и в таблице
                Dictionary<string, CategorySet> instanceCategories = new Dictionary<string, CategorySet>();
                Dictionary<string, CategorySet> typeCategories = new Dictionary<string, CategorySet>();

                Dictionary<string, Dictionary<int, InstanceBinding>> instanceBindings = new Dictionary<string, Dictionary<int, InstanceBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> instanceDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                Dictionary<string, Dictionary<int, TypeBinding>> typeBindings = new Dictionary<string, Dictionary<int, TypeBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> typeDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                // Pre-seeds the tables for each requested name on the side its TypeBinded flag
                // asks for. This lets the passes below index them by name.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        instanceCategories[definition.Name] = new CategorySet();
                        instanceBindings[definition.Name] = new Dictionary<int, InstanceBinding>();
                        instanceDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                    else
                    {
                        typeCategories[definition.Name] = new CategorySet();
                        typeBindings[definition.Name] = new Dictionary<int, TypeBinding>();
                        typeDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                }

                // Holds the first binding and definition met for every project parameter,
                // requested or not. The passes below use it to find the binding that receives new
                // categories and is reinserted.
                var parametersInProject = new Dictionary<string, ParameterBindingInformation>();

                // итератор связываний параметров и категорий проекта
                DefinitionBindingMapIterator iterator = document.ParameterBindings.ForwardIterator();

                // пробегаем по всему списку
                while (iterator.MoveNext())
                {
                    // Each map entry is read inside its own try. One failing entry, for example a
                    // null key that makes def.Name throw, is skipped without ending the scan.
                    try
                    {
                        // получаем "связывание" (категории проекта + группа параметров) - объект, хранящий связку категорий с параметрами проекта
                        Binding binding = iterator.Current as Binding;

                        // получаем определения параметров
                        var def = iterator.Key as Autodesk.Revit.DB.Definition;

                        // получаем имя параметра для текущего параметра
                        string parameterNameFromIterator = def.Name;

                        // Записываем в список уже существующих параметров все параметры из проекта:
                        if (!parametersInProject.ContainsKey(parameterNameFromIterator))
                        {
                            // Only the first entry per name is kept. Later bindings with the same
                            // name do not replace it.
                            parametersInProject.Add(parameterNameFromIterator, new ParameterBindingInformation(binding, def));
                        }
                        

                        // Again matched by dictionary key, so each key should equal its entry's
                        // Name.
                        if (paramDefs.ContainsKey(parameterNameFromIterator))
                        {
                            // Unlike the older method, bindings are recorded whatever kind was
                            // requested. Missing tables are created on demand, so a type request
                            // whose name is bound as an instance parameter gains instance tables
                            // here.
                            if (binding is InstanceBinding)
                            {
                                InstanceBinding instanceBinding = binding as InstanceBinding;

                                // пробегаем по всем категориям для текущего параметра проекта
                                foreach (Category category in instanceBinding.Categories)
                                {
                                    // если в этой категории для текстовых параметров этого еще нет, то добавляем
                                    if (instanceCategories.ContainsKey(parameterNameFromIterator) && !instanceCategories[parameterNameFromIterator].Contains(category))
                                    {
                                        instanceCategories[parameterNameFromIterator].Insert(category);
                                    }
                                    else if (!instanceCategories.ContainsKey(parameterNameFromIterator))
                                    {
                                        // Reached only for a name that has no instance set yet.
                                        // That happens when the requested kind was type but the
                                        // project binds the name as an instance parameter.
                                        instanceCategories.Add(parameterNameFromIterator, new CategorySet());
                                        instanceCategories[parameterNameFromIterator].Insert(category);
                                    }
                                }
                                if (instanceBindings.ContainsKey(parameterNameFromIterator))
                                {
                                    // Appends under the current Count, so the first binding gets
                                    // key 0 and the next key 1.
                                    instanceBindings[parameterNameFromIterator][instanceBindings[parameterNameFromIterator].Count] = instanceBinding;
                                }
                                else
                                {
                                    // Creates the list on first use for a name that was not seeded
                                    // on the instance side.
                                    instanceBindings.Add(parameterNameFromIterator, new Dictionary<int, InstanceBinding>());
                                    instanceBindings[parameterNameFromIterator][instanceBindings[parameterNameFromIterator].Count] = instanceBinding;
                                }

                                if (instanceDefinitions.ContainsKey(parameterNameFromIterator))
                                {
                                    instanceDefinitions[parameterNameFromIterator][instanceDefinitions[parameterNameFromIterator].Count] = def;
                                }
                                else
                                {
                                    instanceDefinitions.Add(parameterNameFromIterator, new Dictionary<int, Autodesk.Revit.DB.Definition>());
                                    instanceDefinitions[parameterNameFromIterator][instanceDefinitions[parameterNameFromIterator].Count] = def;
                                }
                            }
                            else if (binding is TypeBinding)
                            {
                                // Mirrors the instance branch for type bindings, creating type
                                // tables on demand in the same way.
                                TypeBinding typeBinding = binding as TypeBinding;
                                foreach (Category category in typeBinding.Categories)
                                {
                                    if (typeCategories.ContainsKey(parameterNameFromIterator) && !typeCategories[parameterNameFromIterator].Contains(category))
                                    {
                                        typeCategories[parameterNameFromIterator].Insert(category);
                                    }
                                    else if (!typeCategories.ContainsKey(parameterNameFromIterator))
                                    {
                                        typeCategories.Add(parameterNameFromIterator, new CategorySet());
                                        typeCategories[parameterNameFromIterator].Insert(category);
                                    }
                                }
                                if (typeBindings.ContainsKey(parameterNameFromIterator))
                                {
                                    typeBindings[parameterNameFromIterator][typeBindings[parameterNameFromIterator].Count] = typeBinding;
                                }
                                else
                                {
                                    typeBindings.Add(parameterNameFromIterator, new Dictionary<int, Autodesk.Revit.DB.TypeBinding>());
                                    typeBindings[parameterNameFromIterator][typeBindings[parameterNameFromIterator].Count] = typeBinding;
                                }
                                if (typeDefinitions.ContainsKey(parameterNameFromIterator))
                                {
                                    typeDefinitions[parameterNameFromIterator][typeDefinitions[parameterNameFromIterator].Count] = def;
                                }
                                else
                                {
                                    typeDefinitions.Add(parameterNameFromIterator, new Dictionary<int, Autodesk.Revit.DB.Definition>());
                                    typeDefinitions[parameterNameFromIterator][typeDefinitions[parameterNameFromIterator].Count] = def;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }

                // Instance pass over the remaining requests. Type entries are handled in the loop
                // after it.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        // Seeding gave every non-type entry a key here, so the lookup cannot miss.
                        // A non-zero count means at least one instance binding of this name exists
                        // in the project.
                        if (instanceBindings[definition.Name].Count > 0)
                        {
                            // Параметр имеется в проекте:
                            try
                            {
                                // Only the first recorded instance definition is compared against
                                // the requested spec.
                                if (instanceDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                                {
                                    string localizedParameterTypeName = string.Empty;
                                    string localizedDefinitionTypeName = string.Empty;
                                    try
                                    {
                                        localizedParameterTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(instanceDefinitions[definition.Name][0].GetDataType());
                                    }
                                    catch
                                    {
                                        localizedParameterTypeName = instanceDefinitions[definition.Name][0].GetDataType().TypeId;
                                    }
                                    try
                                    {
                                        localizedDefinitionTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(definition.ParameterType);
                                    }
                                    catch
                                    {
                                        localizedDefinitionTypeName = definition.ParameterType.ToString();
                                    }

                                    // Shown with the default OK button and the component name as
                                    // caption. The entry is then left unbound and appears in no
                                    // report.
                                    MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameType"), 
                                        definition.Name, localizedParameterTypeName), ConfigAppDomain.GetComponentName());
                                }
                                else
                                {
                                    bool cannotInsert = false;
                                    string message = "";
                                    // Each missing category is handled on its own. Where possible
                                    // it is added to the existing instance binding; otherwise it
                                    // is reported.
                                    foreach (Category category in definition.Categories)
                                    {
                                        if (!instanceCategories[definition.Name].Contains(category))
                                        {
                                            // Категории в этом параметре не завалены:
                                            if (parametersInProject.ContainsKey(definition.Name))
                                            {
                                                //Если в проекте есть такой параметр, то его нужно ЗАМЕНИТЬ в проекте,
                                                //чтобы он продолжал иметь общие определения и добавить в существующий параметр категории.
                                                // но это только в том случае - если это час текстовые данные и определение параметра из пректа таже

                                                Binding bindingFromProjectParameter = null;
                                                // Both start null. They are filled from the instance
                                                // tables only when the first project binding for the
                                                // name is not an instance binding.
                                                Autodesk.Revit.DB.Definition definitionToParameterBinding = null;
                                                // parametersInProject keeps the first binding met.
                                                // If that is a TypeBinding while an instance binding
                                                // of the same name was also recorded, the last
                                                // recorded instance binding and definition are used
                                                // instead. Example: bindings met in the order type,
                                                // then instance, give an instance Count of 1, so key
                                                // 1 - 1 = 0 is picked.
                                                if (!(parametersInProject[definition.Name].BindingType is InstanceBinding) && instanceDefinitions.ContainsKey(definition.Name))
                                                {
                                                    try
                                                    {
                                                        bindingFromProjectParameter = instanceBindings[definition.Name][instanceBindings[definition.Name].Count - 1];
                                                        definitionToParameterBinding = instanceDefinitions[definition.Name][instanceDefinitions[definition.Name].Count - 1];
                                                    }
                                                    catch
                                                    {
                                                        bindingFromProjectParameter = null;
                                                        definitionToParameterBinding = null;
                                                    }
                                                }

                                                // Categories are added only to an instance binding:
                                                // either the first project binding, or the one
                                                // picked above. Anything else goes to the else
                                                // branch and is reported as a different binding
                                                // kind.
                                                if (parametersInProject[definition.Name].BindingType is InstanceBinding || 
                                                    (bindingFromProjectParameter != null && bindingFromProjectParameter is InstanceBinding))
                                                {
                                                    try
                                                    {
                                                        // When the first project binding was already an
                                                        // instance binding, it and its definition come from
                                                        // parametersInProject.
                                                        if (bindingFromProjectParameter == null)
                                                        {
                                                            bindingFromProjectParameter = parametersInProject[definition.Name].BindingType;
                                                        }
                                                        if (definitionToParameterBinding == null)
                                                        {
                                                            definitionToParameterBinding = parametersInProject[definition.Name].DefinitionInfo;
                                                        }
                                                        (bindingFromProjectParameter as InstanceBinding).Categories.Insert(category);
                                                        // The category set is changed on the binding object
                                                        // in place, and ReInsert then writes it back for the
                                                        // same definition. The project parameter keeps its
                                                        // definition and gains the category.
                                                        document.ParameterBindings.ReInsert(definitionToParameterBinding, bindingFromProjectParameter);
                                                        // Called after each added category. It changes the
                                                        // flag only while VariesAcrossGroups is still false.
                                                        SetAllowVaryBetweenGroups(definitionToParameterBinding, document);
                                                    }
                                                    catch (Exception er)
                                                    {
                                                        // A failed insert adds the category to the list and
                                                        // shows the exception text. cannotInsert then
                                                        // triggers the summary warning after the loop.
                                                        message += category.Name + Environment.NewLine;
                                                        MessageBox.Show(er.Message, Localization.GetString("messageBoxCaptionMessage"),
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        cannotInsert = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // A binding-kind conflict is added to the list and
                                                    // shown. cannotInsert is not set here, so unless
                                                    // another category fails, the entry is still
                                                    // reported as existing.
                                                    message += category.Name + Environment.NewLine;
                                                    MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterDifferensBinding"),
                                                        new object[] { definition.Name, Localization.GetString("globalCaptionInstanceBinding"),
                                                            Localization.GetString("globalCaptionTypeBinding"), category.Name }),
                                                            Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }

                                            }
                                            else
                                            {
                                                cannotInsert = true;
                                            }

                                        }
                                    }
                                    // The summary warning lists every category collected in
                                    // message through the appended {1} placeholder.
                                    if (cannotInsert)
                                    {
                                        MessageBox.Show(String.Format(Localization.GetString("messageUnableToAddCategories") + Environment.NewLine +
                                            Localization.GetString("messageSharedParameterExists") + Environment.NewLine +
                                            Localization.GetString("messageDeleteSharedParameteeRerun") + Environment.NewLine +
                                            "{1}", definition.Name, message), Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        // Covered or extended entries go to both existing reports.
                                        // The overload taking SharedParameters.Definition then
                                        // matches project definitions by name and spec.
                                        ExistingParameters += " - " + definition.Name + "\n";
                                        ExistingParametersNamesList.Add(definition.Name);
                                        SetAllowVaryBetweenGroups(definition, document);
                                    }
                                }
                                // Skips the create branch below, so a name the project already
                                // binds as an instance parameter does not get a second insert.
                                continue;
                            }
                            catch(Exception er) 
                            {
                                // An exception here affects only this entry. Its message is
                                // appended and the loop moves to the next request.
                                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                                {
                                    ErrorMessage += "\n";
                                }
                                ErrorMessage += er.Message;
                                continue;
                            }
                        }
                        // Параметра нет в проекте - нужно его создавать:
                        try
                        {
                            // From here the name has no instance binding in the project. A
                            // definition is found in the file, or created there, and then bound.
                            Autodesk.Revit.DB.Definition parameter = Group.Definitions.get_Item(definition.Name);

                            // The definition found by get_Item is kept only when its Name equals
                            // the requested name exactly and forceToCreateDefinitionInFile is off.
                            // The | operator evaluates both sides.
                            if (parameter != null && (!parameter.Name.Equals(definition.Name) | forceToCreateDefinitionInFile))
                            {
                                parameter = null;
                            }


                            if (parameter == null)
                            {
                                // Without the force flag, the group's definitions are scanned by
                                // exact name as a second lookup. With the flag, the scan is
                                // skipped so that a new definition is created.
                                if (!forceToCreateDefinitionInFile)
                                {
                                    foreach (Autodesk.Revit.DB.Definition def in Group.Definitions)
                                    {
                                        if (def != null && def.Name.Equals(definition.Name))
                                        {
                                            parameter = def;
                                            break;
                                        }
                                    }
                                }


                                if (parameter == null)
                                {
                                    // With beforeDefinitionCreateLookForExisting, every group in
                                    // the file is searched. The first definition with the same
                                    // name is reused, even one stored in another group.
                                    if (beforeDefinitionCreateLookForExisting)
                                    {
                                        foreach (var defGroup in dGroups)
                                        {
                                            // Size > 0 skips empty groups. The inner break ends
                                            // the definitions loop, and the check below ends the
                                            // groups loop once a match is found.
                                            if (defGroup != null && defGroup.Definitions != null && defGroup.Definitions.Size > 0)
                                            {
                                                foreach (var def in defGroup.Definitions)
                                                {
                                                    if (def != null && def.Name == (definition.Name))
                                                    {
                                                        parameter = def;
                                                        break;
                                                    }
                                                }
                                                if (parameter != null)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    

                                    // A definition is created when the wide search was not
                                    // requested, or was requested and found nothing. Example: flag
                                    // true and a match in another group means nothing is created.
                                    if (!beforeDefinitionCreateLookForExisting || (beforeDefinitionCreateLookForExisting && parameter == null))
                                    {
                                        ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(definition.Name, definition.ParameterType);
                                        creationOptions.UserModifiable = definition.UserModifiable;
                                        creationOptions.Visible = definition.Visible;

                                        if (definition.guid != Guid.Empty)
                                        {
                                            creationOptions.GUID = definition.guid;
                                        }

                                        if (!string.IsNullOrWhiteSpace(definition.Description))
                                        {
                                            creationOptions.Description = definition.Description;
                                        }

                                        // The new definition is written into the named group of
                                        // the opened file with the options set above.
                                        parameter = Group.Definitions.Create(creationOptions);
                                    }
                                }
                                
                            }

                            // A definition from the file with another spec is not bound. The
                            // message gives its name, the resolved file path and its spec label,
                            // and the entry is skipped.
                            if (parameter.GetDataType() != definition.ParameterType)
                            {
                                string localizedParameterTypeName = string.Empty;
                                try
                                {
                                    localizedParameterTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(parameter.GetDataType());
                                }
                                catch
                                {
                                    localizedParameterTypeName = parameter.GetDataType().ToString();
                                }

                                // GetSharedParametersFilePath repeats the same path choice with
                                // the delete flag off, so the file can be named in the message.
                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameTypeInFile"), parameter.Name,
                                        GetSharedParametersFilePath(FileName, UseCommonFileForTools, fileNameIsFullPath), localizedParameterTypeName),
                                        ConfigAppDomain.GetComponentName(),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                continue;
                            }

                            // Binds the definition to the requested categories under the requested
                            // parameter group. The name is added to both created reports.
                            if (parameter != null)
                            {
                                var instanceBinging = document.Application.Create.NewInstanceBinding(definition.Categories);
                                document.ParameterBindings.Insert(parameter, instanceBinging, definition.ParameterGroup);
                                SetAllowVaryBetweenGroups(parameter, document);
                                CreatedParameters += " - " + definition.Name + "\n";
                                CreatedParametersNameList.Add(definition.Name);
                            }
                        }
                        catch (Exception er)
                        {
                            // Errors from the lookup, creation or insert are appended per entry,
                            // and the loop continues with the next request.
                            if (!string.IsNullOrWhiteSpace(ErrorMessage))
                            {
                                ErrorMessage += "\n";
                            }
                            ErrorMessage += er.Message;
                        }
                    }
                }
                // Type pass. It follows the same flow as the instance pass, using the type tables,
                // TypeBinding and the type entries of parametersInProject.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (definition.TypeBinded)
                    {
                        // Seeding guarantees a key for every type entry, so a non-zero count means
                        // the project already binds the name as a type parameter.
                        if (typeBindings[definition.Name].Count > 0)
                        {
                            try
                            {
                                // Compares only the first recorded type definition with the
                                // requested spec.
                                if (typeDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                                {

                                    string localizedParameterTypeName = string.Empty;
                                    string localizedDefinitionTypeName = string.Empty;
                                    try
                                    {
                                        localizedParameterTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(typeDefinitions[definition.Name][0].GetDataType());
                                    }
                                    catch
                                    {
                                        localizedParameterTypeName = typeDefinitions[definition.Name][0].GetDataType().ToString();
                                    }
                                    try
                                    {
                                        localizedDefinitionTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(definition.ParameterType);
                                    }
                                    catch
                                    {
                                        localizedDefinitionTypeName = definition.ParameterType.ToString();
                                    }

                                    // This warning is shown with text only, no caption or icon.
                                    // The entry is left unbound and unreported.
                                    MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameType"), definition.Name, localizedParameterTypeName));
                                }
                                else
                                {
                                    bool cannotInsert = false;
                                    string message = "";
                                    foreach (Category category in definition.Categories)
                                    {
                                        if (!typeCategories[definition.Name].Contains(category))
                                        {
                                            // Missing categories can be added only when the name
                                            // is in parametersInProject, which holds its first
                                            // project binding.
                                            if (parametersInProject.ContainsKey(definition.Name))
                                            {
                                                //Если в проекте есть такой параметр, то его нужно ЗАМЕНИТЬ в проекте,
                                                //чтобы он продолжал иметь общие определения и добавить в существующий параметр категории.
                                                // но это только в том случае - если это час текстовые данные и определение параметра из пректа таже

                                                if (parametersInProject[definition.Name].BindingType is TypeBinding)
                                                {
                                                    try
                                                    {
                                                        // Used only when the first project binding for the
                                                        // name is a TypeBinding. Unlike the instance pass,
                                                        // later bindings in the type tables are not tried.
                                                        Binding bindingFromProjectParameter = parametersInProject[definition.Name].BindingType;
                                                        Autodesk.Revit.DB.Definition definitionToParameterBinding = parametersInProject[definition.Name].DefinitionInfo;
                                                        (bindingFromProjectParameter as TypeBinding).Categories.Insert(category);
                                                        // As in the instance pass, the binding's category
                                                        // set is extended in place and written back for the
                                                        // same definition with ReInsert.
                                                        document.ParameterBindings.ReInsert(definitionToParameterBinding, bindingFromProjectParameter);
                                                        SetAllowVaryBetweenGroups(definitionToParameterBinding, document);
                                                    }
                                                    catch (Exception er)
                                                    {
                                                        // A failed insert adds the category to the list,
                                                        // shows the exception text and sets cannotInsert for
                                                        // the summary warning.
                                                        message += category.Name + Environment.NewLine;
                                                        MessageBox.Show(er.Message, Localization.GetString("messageBoxCaptionMessage"),
                                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                        cannotInsert = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // A first binding of the other kind is reported per
                                                    // category, without setting cannotInsert.
                                                    message += category.Name + Environment.NewLine;
                                                    MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterDifferensBinding"),
                                                        new object[] { definition.Name, Localization.GetString("globalCaptionInstanceBinding"),
                                                            Localization.GetString("globalCaptionTypeBinding"), category.Name }),
                                                            Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }

                                            }
                                            else
                                            {
                                                cannotInsert = true;
                                            }
                                        }
                                    }
                                    // Any category that could not be added produces one summary
                                    // warning listing them all.
                                    if (cannotInsert)
                                    {
                                        MessageBox.Show(String.Format(Localization.GetString("messageUnableToAddCategories") + Environment.NewLine +
                                            Localization.GetString("messageSharedParameterExists") + Environment.NewLine +
                                            Localization.GetString("messageDeleteSharedParameteeRerun") + Environment.NewLine +
                                            "{1}", definition.Name, message), Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                    else
                                    {
                                        // Reported as existing, and vary-between-groups is then
                                        // set from the request's name and spec.
                                        ExistingParameters += " - " + definition.Name + "\n";
                                        ExistingParametersNamesList.Add(definition.Name);
                                        SetAllowVaryBetweenGroups(definition, document);
                                    }
                                }
                                // Skips the create branch, so the name already bound as a type
                                // parameter is not inserted again.
                                continue;
                            }
                            catch (Exception er)
                            {
                                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                                {
                                    ErrorMessage += "\n";
                                }
                                ErrorMessage += er.Message;
                                continue;
                            }
                        }
                        try
                        {
                            // No type binding in the project: this follows the same lookup and
                            // creation order as the instance branch.
                            Autodesk.Revit.DB.Definition parameter = Group.Definitions.get_Item(definition.Name);

                            // The definition found by get_Item is dropped unless its Name matches
                            // exactly and forceToCreateDefinitionInFile is off.
                            if (parameter != null && (!parameter.Name.Equals(definition.Name) | forceToCreateDefinitionInFile))
                            {
                                parameter = null;
                            }

                            if (parameter == null)
                            {
                                // A second exact-name scan of the group runs only when creation is
                                // not forced.
                                if (!forceToCreateDefinitionInFile)
                                {
                                    foreach (Autodesk.Revit.DB.Definition def in Group.Definitions)
                                    {
                                        if (def != null && def.Name.Equals(definition.Name))
                                        {
                                            parameter = def;
                                            break;
                                        }
                                    }
                                }


                                if (parameter == null)
                                {
                                    // The optional wide search reuses the first same-name
                                    // definition from any group in the file.
                                    if (beforeDefinitionCreateLookForExisting)
                                    {
                                        foreach (var defGroup in dGroups)
                                        {
                                            if (defGroup != null && defGroup.Definitions != null && defGroup.Definitions.Size > 0)
                                            {
                                                foreach (var def in defGroup.Definitions)
                                                {
                                                    if (def != null && def.Name == (definition.Name))
                                                    {
                                                        parameter = def;
                                                        break;
                                                    }
                                                }
                                                if (parameter != null)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                    // A definition is created unless the wide search was requested
                                    // and found a match.
                                    if (!beforeDefinitionCreateLookForExisting || (beforeDefinitionCreateLookForExisting && parameter == null))
                                    {
                                        ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(definition.Name, definition.ParameterType);
                                        creationOptions.UserModifiable = definition.UserModifiable;
                                        creationOptions.Visible = definition.Visible;

                                        if (definition.guid != Guid.Empty)
                                        {
                                            creationOptions.GUID = definition.guid;
                                        }

                                        if (!string.IsNullOrWhiteSpace(definition.Description))
                                        {
                                            creationOptions.Description = definition.Description;
                                        }

                                        parameter = Group.Definitions.Create(creationOptions);
                                    }
                                }
                            }

                            // A file definition with another spec is reported with the file path
                            // and skipped, as in the instance pass.
                            if (parameter.GetDataType() != definition.ParameterType)
                            {
                                string localizedParameterTypeName = string.Empty;
                                try
                                {
                                    localizedParameterTypeName = Autodesk.Revit.DB.LabelUtils.GetLabelForSpec(parameter.GetDataType());
                                }
                                catch
                                {
                                    localizedParameterTypeName = parameter.GetDataType().ToString();
                                }

                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsNotSameTypeInFile"), parameter.Name,
                                        GetSharedParametersFilePath(FileName, UseCommonFileForTools, fileNameIsFullPath),
                                        localizedParameterTypeName), ConfigAppDomain.GetComponentName(),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                continue;
                            }

                            if (parameter != null)
                            {
                                // The type binding covers the requested categories and is inserted
                                // under the requested parameter group.
                                TypeBinding typeBinding = document.Application.Create.NewTypeBinding(definition.Categories);
                                document.ParameterBindings.Insert(parameter, typeBinding, definition.ParameterGroup);
                                SetAllowVaryBetweenGroups(parameter, document);
                                CreatedParameters += " - " + definition.Name + "\n";
                                CreatedParametersNameList.Add(definition.Name);
                            }
                        }
                        catch (Exception er)
                        {
                            // Per-entry errors are appended, and the loop continues.
                            if (!string.IsNullOrWhiteSpace(ErrorMessage))
                            {
                                ErrorMessage += "\n";
                            }
                            ErrorMessage += er.Message;
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // Reached only by errors outside the per-entry try blocks, such as opening the
                // file or reading the group. Earlier inserts stay in the document.
                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    ErrorMessage += "\n";
                }
                ErrorMessage += er.Message;
                return;
            }
            finally
            {
                // Restores the saved application setting on every exit path.
                document.Application.SharedParametersFilename = queueFileName;
            }
        }

        /// <summary>
        /// Добавить параметр и подключить к категориям
        /// </summary>
        /// <param name="document">Документ для добавления параметра</param>
        /// <param name="parameterDefinition">Определение параметра для добавления</param>
        /// <param name="instance">Параметр экземпляра</param>
        /// <param name="categories">Список категорий к которым необходимо подключить параметр</param>
        public static void CreateSharedParameter(Document document, Autodesk.Revit.DB.Definition parameterDefinition, 
            bool instance, List<Category> categories)
        {
            // Works with a definition the caller already holds and opens no file. Every exception
            // is appended to ErrorMessage.
            try
            {
                // Собрать все существующие параметры
                List<ParameterBindingInformation> parameters = SharedParameterUtils.CollectExistingSharedParameterBindigs(document);
                // Name equality decides whether the parameter is already in the project. When no
                // binding of that name is found, the else branch binds the definition as new.
                if (!CollectionUtils.IsNullOrEmpty(parameters) && parameters.Any(x => x.DefinitionInfo.Name == parameterDefinition.Name))
                {
                    // Если из списка можно найти параметр имя которого совпадает с параметром из файла используем его
                    // проверим тип подключения параметра если требуется добавим категории
                    ParameterBindingInformation existingParameter = parameters.Find(x => x.DefinitionInfo.Name == parameterDefinition.Name);
                    if (existingParameter != null)
                    {
                        bool currentIsType = existingParameter.BindingType is TypeBinding;
                        // A binding-kind conflict returns with no change and no message. Example:
                        // instance true against an existing TypeBinding returns here, and so does
                        // instance false against an InstanceBinding.
                        if ((currentIsType && instance) || (existingParameter.BindingType is InstanceBinding && !instance))
                        {
                            // Если параметр подключен не для типов, а мы пытаемся его использовать нельзя.
                            return;
                        }

                        // A spec mismatch between the existing definition and parameterDefinition
                        // also returns silently.
                        if (existingParameter.DefinitionInfo.GetDataType() != parameterDefinition.GetDataType())
                        {
                            return;
                        }

                        // InstanceBinding and TypeBinding both derive from ElementBinding, so this
                        // cast reaches the category set of either kind.
                        ElementBinding eb = existingParameter.BindingType as ElementBinding;
                        foreach (Category category in categories)
                        {
                            // Only categories not yet covered are inserted, so repeated calls with
                            // the same list leave the set unchanged.
                            if (!eb.Categories.Contains(category))
                            {
                                eb.Categories.Insert(category);
                            }
                        }
                        // ReInsert writes the extended set back under the project's existing
                        // definition, not under parameterDefinition. The project keeps its own
                        // definition.
                        document.ParameterBindings.ReInsert(existingParameter.DefinitionInfo, eb);
                    }
                }
                else
                {
                    // Если сохраненных параметпров нет создадим и подключим параметр используя переданные категории
                    CategorySet cSet = GeneralUtils.ConvertToSet(categories);
                    // An empty category set binds nothing. The Insert overloads used here take no
                    // parameter group.
                    if (cSet.Size > 0)
                    {
                        if (instance)
                        {
                            document.ParameterBindings.Insert(parameterDefinition, new InstanceBinding(cSet));
                        }
                        else
                        {
                            document.ParameterBindings.Insert(parameterDefinition, new TypeBinding(cSet));
                        }

                        // Runs only after a new insert; the existing-binding branch above does not
                        // call it.
                        SetAllowVaryBetweenGroups(parameterDefinition, document);
                    }
                }
            }
            catch (Exception er)
            {
                // Appends the message, after a newline if ErrorMessage already holds text.
                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    ErrorMessage += "\n";
                }
                ErrorMessage += er.Message;
            }
        }


        /// <summary>
        /// Создать новое определение общего параметра в файле Revit (перезаписать существующее)
        /// </summary>
        /// <param name="informationFile">Файл параметров Revit</param>
        /// <param name="groupName">Имя группы, к которой должен отходить параметр</param>
        /// <param name="paramDef">Определение параметра</param>
        /// <returns>Созданное определение параметра или null, если создать его не удалось</returns>
        public static Autodesk.Revit.DB.Definition CreateDefinitionInInformationFile(DefinitionFile informationFile, string groupName, Definition paramDef)
        {
            // Stays null for every failure case, so callers only have to test the return value.
            Autodesk.Revit.DB.Definition result = null;
            try
            {
                // A blank group name, or a null file or definition, returns null without touching
                // the file.
                if (!string.IsNullOrWhiteSpace(groupName) && informationFile != null && paramDef != null)
                {
                    // Получим группу параметров
                    DefinitionGroup definitionGroupForProject = SharedParameterUtils.GetOrCreateGroupDefinition(informationFile, groupName);
                    // A null group from SharedParameterUtils.GetOrCreateGroupDefinition also ends
                    // with null.
                    if (definitionGroupForProject != null)
                    {
                        // No lookup for an existing definition of the same name is made before
                        // Create. An exception from Create is swallowed and null is returned.
                        ExternalDefinitionCreationOptions creationOptions = new ExternalDefinitionCreationOptions(paramDef.Name, paramDef.ParameterType);
                        creationOptions.UserModifiable = paramDef.UserModifiable;
                        creationOptions.Visible = paramDef.Visible;

                        // As in the other creation paths, a non-empty GUID and a non-blank
                        // Description are copied only when set.
                        if (paramDef.guid != Guid.Empty)
                        {
                            creationOptions.GUID = paramDef.guid;
                        }

                        if (!string.IsNullOrWhiteSpace(paramDef.Description))
                        {
                            creationOptions.Description = paramDef.Description;
                        }

                        result = definitionGroupForProject.Definitions.Create(creationOptions);
                    }
                }
            }
            catch
            { }
            return result;
        }


        /// <summary>
        /// Получить путь к файлу общих параметров
        /// </summary>
        /// <param name="SharedParameterFileName">Имя созданного пользователем файлы или полное имя файла если fileNameIsFullPath = true</param>
        /// <param name="UseCommonFileForTools"></param>
        /// <returns></returns>
        public static string GetSharedParametersFilePath
            (string SharedParameterFileName, bool UseCommonFileForTools = false, bool fileNameIsFullPath = false)
        {
            // Returned unchanged when path resolution throws before an assignment.
            string sharedParametersFile = string.Empty;
            try
            {
                // Same precedence as AccessOrCreateExternalSharedParameterFile, but the delete
                // flag is always false. No file is created or opened, and the application setting
                // is not changed.
                if (fileNameIsFullPath)
                {
                    sharedParametersFile = SharedParameterFileName;
                }
                else if (UseCommonFileForTools)
                {
                    sharedParametersFile = ApplicationData.GetFileNameInToolsFolder(tools4RevitSharedFile, false);
                }
                else
                {
                    sharedParametersFile = ApplicationData.GetFileName(SharedParameterFileName, false);
                }
            }
            catch { }
            return sharedParametersFile;
        }

        /// <summary>
        /// Доступ или создание файла общих параметров
        /// Файл создается если его не существует
        /// </summary>
        /// <param name="SharedParameterFileName">Имя файла с общими параметрами</param>
        public static DefinitionFile AccessOrCreateExternalSharedParameterFile(Autodesk.Revit.ApplicationServices.Application application,
            string SharedParameterFileName, bool DeleteIfExist, bool UseCommonFileForTools = false, bool fileNameIsFullPath = false)
        {
            // There is no try block here. Exceptions from path resolution, writing or opening
            // reach the caller, and each dictionary-based caller wraps the call in a try whose
            // finally restores SharedParametersFilename.
            string fileName = "";
            if (fileNameIsFullPath)
            {
                fileName = SharedParameterFileName;
            }
            else if (UseCommonFileForTools)
            {
                fileName = ApplicationData.GetFileNameInToolsFolder(tools4RevitSharedFile, false);
            }
            else
            {
                // Only this case passes DeleteIfExist on; the full-path and common-file cases
                // ignore it.
                fileName = ApplicationData.GetFileName(SharedParameterFileName, DeleteIfExist);
            }

            // A missing file is created empty with Encoding.Unicode, which is UTF-16
            // little-endian, before Revit is pointed at it.
            if (!File.Exists(fileName))
            {
                File.WriteAllText(fileName, string.Empty, Encoding.Unicode);
            }
            // Changes the application-wide setting and does not restore it. Callers save the
            // previous value and put it back themselves.
            application.SharedParametersFilename = fileName;
            // Opens the file just set. Callers treat a null result as nothing to do.
            return application.OpenSharedParameterFile();
        }

        /// <summary>
        /// Проверить параметры
        /// </summary>
        /// <param name="document"></param>
        /// <param name="FileName"></param>
        /// <param name="GroupName"></param>
        /// <param name="paramDefs"></param>
        /// <param name="DeleteIfExistSharedParametersFile"></param>
        /// <param name="UseCommonFileForTools"></param>
        public static void CheckSharedParameters(Document document, string FileName, string GroupName,
            Dictionary<string, Definition> paramDefs, bool DeleteIfExistSharedParametersFile, bool UseCommonFileForTools = false)
        {
            // Clears ErrorMessage and replaces both check lists, so they cover this call only.
            // CreatedParameters and ExistingParameters are left as they were.
            ErrorMessage = "";
            ExistingParametersList = new List<string>();
            NotCreatedParameters = new List<string>();

            // Saved for the finally block, because opening the file repoints the application
            // setting.
            string queueFileName = document.Application.SharedParametersFilename;

            try
            {
                DefinitionFile informationFile = null;
                // fileNameIsFullPath keeps its default of false here, so FileName is never taken
                // as a full path.
                informationFile = AccessOrCreateExternalSharedParameterFile(document.Application, FileName, 
                    DeleteIfExistSharedParametersFile, UseCommonFileForTools);

                if (informationFile == null)
                {
                    return;
                }
                // получаем доступ к группам параметров в файле
                DefinitionGroups dGroups = informationFile.Groups;

                // пытаемся получить доступ к нашей группе
                DefinitionGroup Group = dGroups.get_Item(GroupName);

                // если группу получить не удалось, то создаем ее
                if (Group == null)
                {
                    // Even a check creates the group in the file when it is missing. The call
                    // above may also have created the file itself.
                    dGroups.Create(GroupName);
                    Group = dGroups.get_Item(GroupName);
                }

                // создаем категории для параметров, которые жили бы и в тексте, и в таблице
                Dictionary<string, CategorySet> instanceCategories = new Dictionary<string, CategorySet>();
                Dictionary<string, CategorySet> typeCategories = new Dictionary<string, CategorySet>();

                Dictionary<string, Dictionary<int, InstanceBinding>> instanceBindings = new Dictionary<string, Dictionary<int, InstanceBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> instanceDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                Dictionary<string, Dictionary<int, TypeBinding>> typeBindings = new Dictionary<string, Dictionary<int, TypeBinding>>();
                Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>> typeDefinitions = new Dictionary<string, Dictionary<int, Autodesk.Revit.DB.Definition>>();

                // Seeds the tables only on the requested side, which the scan below depends on.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        instanceCategories[definition.Name] = new CategorySet();
                        instanceBindings[definition.Name] = new Dictionary<int, InstanceBinding>();
                        instanceDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                    else
                    {
                        typeCategories[definition.Name] = new CategorySet();
                        typeBindings[definition.Name] = new Dictionary<int, TypeBinding>();
                        typeDefinitions[definition.Name] = new Dictionary<int, Autodesk.Revit.DB.Definition>();
                    }
                }

                // итератор связываний параметров и категорий проекта
                DefinitionBindingMapIterator iterator = document.ParameterBindings.ForwardIterator();

                // пробегаем по всему списку
                while (iterator.MoveNext())
                {

                    // получаем "связывание" (категории проекта + группа параметров) - объект, хранящий связку категорий с параметрами проекта
                    Binding binding = iterator.Current as Binding;

                    // получаем определения параметров
                    var def = iterator.Key as Autodesk.Revit.DB.Definition;

                    // получаем имя параметра для текущего параметра
                    string parameterNameFromIterator = def.Name;
                    // The name is read before this try, so a null key ends the whole check through
                    // the outer catch. Inside, there is no kind guard: a name bound with the other
                    // kind than requested has no table here. Indexing it throws
                    // KeyNotFoundException, and the catch adds a messageWrongParameter line for
                    // that name.
                    try
                    {
                        if (paramDefs.ContainsKey(parameterNameFromIterator))
                        {
                            if (binding is InstanceBinding)
                            {
                                InstanceBinding instanceBinding = binding as InstanceBinding;

                                // пробегаем по всем категориям для текущего параметра проекта
                                foreach (Category category in instanceBinding.Categories)
                                {
                                    // если в этой категории для текстовых параметров этого еще нет, то добавляем
                                    if (!instanceCategories[parameterNameFromIterator].Contains(category))
                                    {
                                        instanceCategories[parameterNameFromIterator].Insert(category);
                                    }
                                }
                                // Appends under Count, so key 0 holds the first binding met for
                                // the name.
                                instanceBindings[parameterNameFromIterator][instanceBindings[parameterNameFromIterator].Count] = instanceBinding;
                                instanceDefinitions[parameterNameFromIterator][instanceDefinitions[parameterNameFromIterator].Count] = def;
                            }
                            else if (binding is TypeBinding)
                            {
                                TypeBinding typeBinding = binding as TypeBinding;
                                foreach (Category category in typeBinding.Categories)
                                {
                                    if (!typeCategories[parameterNameFromIterator].Contains(category))
                                    {
                                        typeCategories[parameterNameFromIterator].Insert(category);
                                    }
                                }
                                typeBindings[parameterNameFromIterator][typeBindings[parameterNameFromIterator].Count] = typeBinding;
                                typeDefinitions[parameterNameFromIterator][typeDefinitions[parameterNameFromIterator].Count] = def;
                            }
                        }
                    } catch
                    {
                        // Unlike the create methods, this adds localized text with the parameter
                        // name, ending in a newline, rather than an exception message.
                        ErrorMessage += Localization.GetString("messageWrongParameter") + " '" + parameterNameFromIterator + "'\n";
                    }
                }

                // Instance pass. It sorts each request into ExistingParametersList or
                // NotCreatedParameters without changing the project.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (!definition.TypeBinded)
                    {
                        if (instanceBindings[definition.Name].Count > 0)
                        {
                            // A spec mismatch shows a warning, and the name goes into neither
                            // list.
                            if (instanceDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                            {
                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsDiferentType") + Environment.NewLine +
                                    Localization.GetString("messageSharedParameterType"), definition.Name, definition.ParameterType.ToString()), 
                                    Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                bool cannotInsert = false;
                                string message = "";
                                foreach (Category category in definition.Categories)
                                {
                                    if (!instanceCategories[definition.Name].Contains(category))
                                    {
                                        message += category.Name + Environment.NewLine;
                                        cannotInsert = true;
                                        // The name is added once, however many categories are
                                        // missing. Unlike the type pass, no message about missing
                                        // categories is shown here.
                                        if (!NotCreatedParameters.Contains(definition.Name))
                                        {
                                            NotCreatedParameters.Add(definition.Name);
                                        }
                                    }
                                }
                                // Only entries whose binding covers every requested category count
                                // as existing.
                                if (!cannotInsert)
                                {
                                    ExistingParametersList.Add(definition.Name);
                                }

                            }
                        } 
                        else
                        {
                            // No instance binding at all marks the name as not created.
                            NotCreatedParameters.Add(definition.Name);
                        }
                    }
                }
                // Type pass, checked the same way against the type tables.
                foreach (Definition definition in paramDefs.Values)
                {
                    if (definition.TypeBinded)
                    {
                        if (typeBindings[definition.Name].Count > 0)
                        {
                            // A spec mismatch here uses the wrong-type warning and leaves both
                            // lists untouched.
                            if (typeDefinitions[definition.Name][0].GetDataType() != definition.ParameterType)
                            {
                                MessageBox.Show(String.Format(Localization.GetString("messageSharedParameterExistsWrongType") + Environment.NewLine +
                                    Localization.GetString("messageSharedParameterType") + Environment.NewLine +
                                    Localization.GetString("messageDeleteSharedParameter"), definition.Name, definition.ParameterType.ToString()),
                                    Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                bool cannotInsert = false;
                                String message = "";
                                foreach (Category category in definition.Categories)
                                {
                                    if (!typeCategories[definition.Name].Contains(category))
                                    {
                                        message += category.Name + Environment.NewLine;
                                        cannotInsert = true;
                                        if (!NotCreatedParameters.Contains(definition.Name))
                                        {
                                            NotCreatedParameters.Add(definition.Name);
                                        }
                                    }
                                }
                                // In the type pass, missing categories also produce a warning that
                                // lists them.
                                if (cannotInsert)
                                {
                                    MessageBox.Show(String.Format(Localization.GetString("messageUnableToAddCategories") + Environment.NewLine +
                                        Localization.GetString("messageSharedParameterExists") + Environment.NewLine +
                                        Localization.GetString("messageDeleteSharedParameteeRerun") + Environment.NewLine +
                                        "{1}", definition.Name, message), Localization.GetString("messageBoxCaptionWarning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    ExistingParametersList.Add(definition.Name);
                                }

                            }
                        } 
                        else
                        {
                            // No type binding at all marks the name as not created.
                            NotCreatedParameters.Add(definition.Name);
                        }
                    }
                }
            }
            catch
            {
                // Any other exception ends the check silently, leaving the lists filled only as
                // far as they got. ErrorMessage receives nothing.
                return;
            }
            finally
            {
                // Restores the saved shared parameter file setting.
                document.Application.SharedParametersFilename = queueFileName;
            }
        }

        /// <summary>
        /// Добавляет общий параметр в документ из файла. Если файл был и он не был создан с ошибкой - восстанавливает его.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="fileName"></param>
        /// <param name="deleteIfExixst"></param>
        /// <param name="groupName"></param>
        /// <param name="parameterName"></param>
        /// <param name="parameterType"></param>
        /// <param name="parameterVisible"></param>
        /// <param name="categories"></param>
        public static void CreateSharedWithFileRestore(UIApplication uiApp, string fileName, bool deleteIfExixst,
            string groupName, string parameterName, ForgeTypeId parameterType, bool parameterVisible, CategorySet categories)
        {
            // Stays empty if reading the setting throws. The restore below then writes back an
            // empty string.
            string queueSharedFile = string.Empty;
            try
            {
                queueSharedFile = uiApp.Application.SharedParametersFilename;
            }
            catch
            { }

            // CreateShared repoints the application's shared parameter file to fileName. The next
            // block puts back the value read above.
            CreateShared(uiApp, fileName, deleteIfExixst, groupName, parameterName, parameterType,
            parameterVisible, categories);

            try
            {
                // A failure to restore is swallowed.
                uiApp.Application.SharedParametersFilename = queueSharedFile;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Добавляет общий параметр в документ из файла.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="fileName"></param>
        /// <param name="deleteIfExixst"></param>
        /// <param name="groupName"></param>
        /// <param name="parameterName"></param>
        /// <param name="parameterType"></param>
        /// <param name="parameterVisible"></param>
        /// <param name="categories"></param>
        public static void CreateShared(UIApplication uiApp, string fileName, bool deleteIfExixst,
            string groupName, string parameterName, ForgeTypeId parameterType, bool parameterVisible, CategorySet categories)
        {
            // Always goes through ApplicationData.GetFileName, with no common-file or full-path
            // option. This and the file creation below sit outside any try, so their exceptions
            // reach the caller.
            string sharedParametersFile = ApplicationData.GetFileName(fileName, deleteIfExixst);

            // A missing file is created empty in UTF-16 before Revit opens it.
            if (!File.Exists(sharedParametersFile))
            {
                File.WriteAllText(sharedParametersFile, string.Empty, Encoding.Unicode);
            }
            // The setting still points at this file when the method ends. Of the methods in this
            // class, only CreateSharedWithFileRestore puts the previous value back.
            uiApp.Application.SharedParametersFilename = sharedParametersFile;

            DefinitionFile definitionFile;
            try
            {
                // A failure to open the file returns with nothing changed in the document.
                definitionFile = uiApp.Application.OpenSharedParameterFile();
            }
            catch
            {
                return;
            }

            try
            {
                // получаем доступ к группам параметров в файле
                DefinitionGroup definitionGroup = definitionFile.Groups.get_Item(groupName);
                // если группу получить не удалось, то создаем ее
                if (definitionGroup == null)
                {
                    // Groups.Create returns the new group directly, so a second lookup is not
                    // needed here.
                    definitionGroup = definitionFile.Groups.Create(groupName);
                }

                // Получаем определение:
                Autodesk.Revit.DB.Definition definition = definitionGroup.Definitions.get_Item(parameterName);

                // Если певохначально получить не удалось- создаём определение
                if (definition == null)
                {
                    // A new definition gets the given name, spec and visibility. UserModifiable is
                    // always true, and no GUID or description is set.
                    ExternalDefinitionCreationOptions creationOptions =
                        new ExternalDefinitionCreationOptions(parameterName, parameterType);
                    creationOptions.UserModifiable = true;
                    creationOptions.Visible = parameterVisible;

                    definition = definitionGroup.Definitions.Create(creationOptions);
                }


                // Always an instance binding over the given categories, inserted into the active
                // document without a parameter group. A missing ActiveUIDocument throws into the
                // catch below and is swallowed with any other error.
                var instanceBinging = uiApp.Application.Create.NewInstanceBinding(categories);
                uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, instanceBinging);
                // Runs after the insert, so the new project definition can be found in the binding
                // map.
                SetAllowVaryBetweenGroups(definition, uiApp.ActiveUIDocument.Document);
            }
            catch
            { }
        }

        /// <summary>
        /// Turns on vary-between-groups for every project binding whose definition has the same
        /// name and spec as def. Matching by name and spec rather than by reference lets a file's
        /// ExternalDefinition, passed after its insert, reach the InternalDefinition the project
        /// holds. Every exception is swallowed.
        /// </summary>
        public static void SetAllowVaryBetweenGroups(Autodesk.Revit.DB.Definition def, Document doc)
        {
            try
            {
                // Walks the whole binding map and changes every match, not just the first.
                DefinitionBindingMapIterator iterator = doc.ParameterBindings.ForwardIterator();
                while (iterator.MoveNext())
                {
                    Autodesk.Revit.DB.Definition iDef = iterator.Key;

                    // A null key is skipped. Both the name and the data type must match, so a
                    // same-name parameter with another spec is left alone.
                    if (iDef != null && iDef.Name == def.Name && iDef.GetDataType() == def.GetDataType())
                    {
                        // Only InternalDefinition exposes VariesAcrossGroups and
                        // SetAllowVaryBetweenGroups; other key types are skipped.
                        InternalDefinition iDefToModify = iDef as InternalDefinition;
                        if (iDefToModify != null)
                        {
                            // Definitions that already vary are left as they are, so repeated
                            // calls after each category change make no further change.
                            if (!iDefToModify.VariesAcrossGroups)
                            {
                                if (doc != null)
                                {
                                    // An exception from this call ends the walk silently, so later
                                    // matches in the map are not reached.
                                    iDefToModify.SetAllowVaryBetweenGroups(doc, true);
                                }
                            }
                        }
                    }
                }

            }
            catch
            { }
        }

        /// <summary>
        /// The same walk, matching a SharedParameters.Definition by Name and ParameterType. It
        /// needs only the request, not a Revit definition object.
        /// </summary>
        public static void SetAllowVaryBetweenGroups(SharedParameters.Definition def, Document doc)
        {
            try
            {
                DefinitionBindingMapIterator iterator = doc.ParameterBindings.ForwardIterator();
                while (iterator.MoveNext())
                {
                    Autodesk.Revit.DB.Definition iDef = iterator.Key;

                    // The requested ParameterType stands in for the definition's data type in the
                    // match.
                    if (iDef != null && iDef.Name == def.Name && iDef.GetDataType() == def.ParameterType)
                    {
                        InternalDefinition iDefToModify = iDef as InternalDefinition;
                        if (iDefToModify != null)
                        {
                            if (!iDefToModify.VariesAcrossGroups)
                            {
                                if (doc != null)
                                {
                                    // As in the other overload, an exception here ends the walk
                                    // and is swallowed.
                                    iDefToModify.SetAllowVaryBetweenGroups(doc, true);
                                }
                            }
                        }
                    }
                }

            }
            catch
            { }
        }
    }
}
