/*
 * Builds the element filter for the modify browser from two XML files: the selected-parameters
 * file supplies the columns, all placed in one Common group, and the grouping file supplies the
 * saved grouping selection. Init must run first, because GetFilter and the default writers read
 * both file names. When a file is missing or empty, GetFilter falls back to
 * SetDefaultSelectedParameters and SetDefaultFilterSelected, which write the defaults back to disk
 * so the next load finds them. GetAgregattedGroups turns the loaded grouping into
 * ElementFieldGroups flags, and GetCategorySelectedParameterXmlFile picks the per-category
 * parameters file name.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Utilities.AppDomainUtils;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using Group = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Controller of the modify browser: its columns are the parameters saved in the selected-parameters
    /// file (all in the "Common" group), its grouping the selection saved in the grouping file.
    /// Missing files are filled with defaults (FormDefaultParameters / FormDefaultGrouping when set).
    /// </summary>
    public class ElementInfoControlerModify2 : ElementInfoControler
    {
        /// <summary>
        /// The one group every field created here is placed in; GetFilter adds it to every filter
        /// it builds.
        /// </summary>
        public const string CommonGroupName = "Common";

        /// <summary>
        /// Set by Init; this is also the filter's SerializationName, so an empty value means no
        /// grouping is read or saved.
        /// </summary>
        public string groupingFileName;
        /// <summary>
        /// Set by Init; an empty value makes LoadSelectedParameters return null and stops
        /// DefaultColumnsInitialization from writing anything.
        /// </summary>
        public string selectedParametersFileName;

        /// <summary>Columns written to a missing selected-parameters file; null gives Category, Family, Type.</summary>
        public List<ParameterInfo> FormDefaultParameters;

        /// <summary>Group name to its field names, written to a missing grouping file; null groups by Level.</summary>
        public Dictionary<string, List<string>> FormDefaultGrouping;

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public IDefaultConfigurationControler DefaultConfiguration { get; set; }

        /// <summary>The folder of the library (families, templates) the browser's commands take from.</summary>
        public string LibraryLocation;

        public ElementInfoControlerModify2()
        {
        }

        public ElementInfoControlerModify2(string groupingFileName, string selectedParametersFileName)
        {
            Init(groupingFileName, selectedParametersFileName);
        }

        public ElementInfoControlerModify2(string groupingFileName, string selectedParametersFileName, string libraryLocation)
            : this(groupingFileName, selectedParametersFileName)
        {
            LibraryLocation = libraryLocation;
        }

        public void Init(string groupingFileName, string selectedParametersFileName)
        {
            this.groupingFileName = groupingFileName;
            this.selectedParametersFileName = selectedParametersFileName;
            // The base class's serialization name is the grouping file as well, so both use the
            // same file.
            serializationName = groupingFileName;
        }

        /// <summary>
        /// The field groups the controller's grouping configuration (groupingFilePrefix + the
        /// selected-parameters file, which Init makes the controller's) chooses: its groups by name
        /// ("Costs" is Cost; with getAllGroups every group), or, when it names no group, the groups
        /// of its fields. Always Common besides.
        /// </summary>
        public ElementFieldGroups GetAgregattedGroups(string selectedParametersFile, bool getAllGroups, ElementInfoControlerModify2 controller, string groupingFilePrefix)
        {
            // This re-initializes the controller passed in, not this instance, so that
            // controller's file names change for later calls.
            controller.Init(groupingFilePrefix + selectedParametersFile, selectedParametersFile);
            controller.GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected);
            // Common is always included, even when nothing can be loaded.
            ElementFieldGroups groups = ElementFieldGroups.Common;
            if (filterSelected?.Groups == null)
            {
                return groups;
            }
            // An empty group list with saved fields means grouping by fields alone, so the flags
            // come from those fields.
            if (filterSelected.Groups.Count == 0 && filterSelected.Fields != null && filterSelected.Fields.Count > 0)
            {
                return groups | GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);
            }
            foreach (string group in filterSelected.Groups)
            {
                // With getAllGroups, every listed name adds all five groups; this applies only
                // when at least one group is listed. An unknown name adds None. Example: groups
                // "Costs" and "Host" give Common | Cost | Host.
                groups |= getAllGroups ? ElementFieldGroups.Architectural | ElementFieldGroups.Mechanical | ElementFieldGroups.Host | ElementFieldGroups.Cost | ElementFieldGroups.Assembly
                    : group == "Architectural" ? ElementFieldGroups.Architectural
                    : group == "Mechanical" ? ElementFieldGroups.Mechanical
                    : group == "Host" ? ElementFieldGroups.Host
                    : group == "Costs" ? ElementFieldGroups.Cost
                    : group == "Assembly" ? ElementFieldGroups.Assembly
                    : ElementFieldGroups.None;
            }
            return groups;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields = new List<Field>();
            filter.Groups = new List<Group>();
            filter.SerializationName = groupingFileName;

            Group common = new Group();
            common.Name = CommonGroupName;
            common.mlCode = "globalCaptionCommon";
            filter.Groups.Add(common);

            // Loaded from disk on every call, so edits to the file are picked up.
            List<ParameterInfo> selectedParameters = LoadSelectedParameters();
            if (selectedParameters == null || selectedParameters.Count == 0)
            {
                // Nothing saved yet: write the defaults and use them for the columns.
                SetDefaultSelectedParameters(common, ref filter);
            }
            else
            {
                foreach (ParameterInfo parameterInfo in selectedParameters)
                {
                    filter.Fields.Add(NewField(parameterInfo, common));
                }
            }

            // With no grouping file name, nothing is deserialized and the default grouping is used
            // instead.
            filterSelected = string.IsNullOrEmpty(groupingFileName) ? null : filter.DeserializeSelected();
            // A grouping with no field list counts as missing, even if it names groups.
            if (filterSelected == null || filterSelected.Fields == null)
            {
                SetDefaultFilterSelected(filter, ref filterSelected);
            }
        }

        /// <summary>Writes the default columns to the selected-parameters file and adds them to the filter.</summary>
        public virtual void SetDefaultSelectedParameters(Group groupingSelectedParameters, ref ElementFilter elementFilter)
        {
            // This overwrites the selected-parameters file. The file is then read back, so the
            // columns match what was saved.
            DefaultColumnsInitialization();
            List<ParameterInfo> parameters = LoadSelectedParameters();
            // This happens when the file name is empty or the read fails; the defaults are then
            // used in memory only.
            if (parameters == null || parameters.Count == 0)
            {
                parameters = GetDefaultParameters();
            }
            foreach (ParameterInfo parameterInfo in parameters)
            {
                elementFilter.Fields.Add(NewField(parameterInfo, groupingSelectedParameters));
            }
        }

        /// <summary>Default grouping: the groups and fields of FormDefaultGrouping, else by Level. It is saved.</summary>
        public virtual void SetDefaultFilterSelected(ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            ElementFilterSelected selected = new ElementFilterSelected();
            selected.Fields = new List<string>();
            selected.Groups = new List<string>();
            // Each dictionary key becomes a grouping group, and its fields are merged into one
            // list.
            if (FormDefaultGrouping != null && FormDefaultGrouping.Count > 0)
            {
                foreach (KeyValuePair<string, List<string>> group in FormDefaultGrouping)
                {
                    selected.Groups.Add(group.Key);
                    if (group.Value != null)
                    {
                        // A field already added by an earlier group is skipped. Example: A:[Level,
                        // Mark] then B:[Mark, Phase] gives Level, Mark, Phase.
                        selected.Fields.AddRange(group.Value.Where(f => !selected.Fields.Contains(f)));
                    }
                }
            }
            else
            {
                selected.Fields.Add("Level");
            }
            // The default is saved only when the filter has a grouping file, so the next GetFilter
            // deserializes it.
            if (!string.IsNullOrEmpty(filter.SerializationName))
            {
                filter.SerializeSelected(selected);
            }
            filterSelected = selected;
        }

        /// <summary>
        /// The selected-parameters file for the browsed categories: "sp_" + the category name for one
        /// category, "sp_Default.xml" for several or none. selectedCategoriesName gets the caption suffix.
        /// </summary>
        public virtual string GetCategorySelectedParameterXmlFile(HashSet<ElementId> categories, List<Element> elements, ref string selectedCategoriesName, ref string message
            , UIApplication uiApp = null, HashSet<long> categoryIds = null)
        {
            string categoryName = null;
            // The name comes preferably from a loaded element of that category, which needs no
            // document lookup.
            if (categories != null && categories.Count == 1)
            {
                ElementId categoryId = categories.First();
                Element element = elements?.FirstOrDefault(e => e != null && e.Category != null && e.Category.Id == categoryId);
                if (element != null)
                {
                    categoryName = element.Category.Name;
                }
                else if (uiApp != null)
                {
                    // No element matched, so the category is looked up in the active document.
                    categoryName = Category.GetCategory(uiApp.ActiveUIDocument.Document, categoryId)?.Name;
                }
            }
            else if ((categories == null || categories.Count == 0) && categoryIds != null && categoryIds.Count == 1 && uiApp != null)
            {
                categoryName = Category.GetCategory(uiApp.ActiveUIDocument.Document, new ElementId(categoryIds.First()))?.Name;
            }

            // This covers several categories, an unknown category, or a lookup that failed; all of
            // them share the default file. message is never set.
            if (string.IsNullOrEmpty(categoryName))
            {
                selectedCategoriesName = "";
                return "sp_Default.xml";
            }
            selectedCategoriesName = categoryName;
            // Example: the single category Walls gives "sp_Walls.xml" and the caption suffix
            // "Walls".
            return "sp_" + categoryName + ".xml";
        }

        /// <summary>Writes the default columns (FormDefaultParameters, else Category, Family, Type) to the selected-parameters file.</summary>
        public virtual void DefaultColumnsInitialization()
        {
            if (!string.IsNullOrEmpty(selectedParametersFileName))
            {
                ApplicationData.SerializeXml(GetDefaultParameters(), selectedParametersFileName);
            }
        }

        private List<ParameterInfo> GetDefaultParameters()
        {
            if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                // This returns the caller's list itself, not a copy.
                return FormDefaultParameters;
            }
            // These are the built-in columns: Category, Family and the type parameter.
            return new List<ParameterInfo>
            {
                new ParameterInfo("Category", StorageType.String, "globalCaptionCategory"),
                new ParameterInfo("Family", StorageType.String, "globalCaptionFamily"),
                ParameterInfo.GetTypeParameterInfo()
            };
        }

        public List<ParameterInfo> LoadSelectedParameters()
        {
            if (string.IsNullOrEmpty(selectedParametersFileName))
            {
                return null;
            }
            // Returns null when deserialization does not yield a List<ParameterInfo>; callers
            // treat that as having no saved columns.
            return ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), selectedParametersFileName) as List<ParameterInfo>;
        }

        private static Field NewField(ParameterInfo parameterInfo, Group group)
        {
            Field field = new Field();
            field.Name = parameterInfo.Name;
            field.mlCode = parameterInfo.mlCode;
            // Each field belongs only to the given group, which here is always Common.
            field.GroupCollection = new List<string> { group.Name };
            return field;
        }
    }
}
