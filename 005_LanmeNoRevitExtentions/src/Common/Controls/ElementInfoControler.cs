/*
 * Describes which element properties an element browser can group by and which of them the user
 * picked, and decides whether the elements selected in a grid may be deleted. GetFilter builds a
 * fixed catalogue of five groups and a list of fields, where each field names the groups it
 * belongs to. It then loads the saved selection or stores a default one.
 * CheckFilterSelected4Delete calls the virtual GetFilter, so a derived controller's override
 * supplies the selection it compares against. EnableElementDeleteMenu is static and uses only the
 * grid rows and the Revit application passed to it.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Base controller whose GetFilter returns a hard-coded field catalogue. Derived controllers
    /// can override GetFilter to build fields another way.
    /// </summary>
    public class ElementInfoControler : BidBrowserControler
    {
        /// <summary>
        /// Name given to the filter as its SerializationName. The selected fields are read and
        /// written under this name by DeserializeSelected and SerializeSelected.
        /// </summary>
        public String serializationName = "_ElementInfoData.xml";

        public ElementInfoControler()
        {
        }
        /// <summary>
        /// A null or empty argument keeps the default name, so every instance has a non-empty
        /// serialization name.
        /// </summary>
        public ElementInfoControler(String serializationName)
        {
            if (!String.IsNullOrEmpty(serializationName))
            {
                this.serializationName = serializationName;
            }
        }
        /// <summary>
        /// Builds a new filter on every call instead of caching one. The filter is assigned to the
        /// out parameter only after the whole catalogue is built. If anything throws before that
        /// point, the outer catch swallows it and both outputs stay null. Once filter is set, a
        /// failed or empty read of the saved selection is replaced by a default selection of
        /// "Level". That default is written back, so the next call reads it instead of building it
        /// again.
        /// </summary>
        public override void GetFilter(out LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter filter, out LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected filterSelected)
        {
            // Both out parameters are assigned before the try because the outer catch returns
            // without touching them.
            filter = null;
            filterSelected = null;
            try
            {
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter _filter = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter();
                _filter.Fields = new List<LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field>();
                _filter.Groups = new List<LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group>();
                // Links this filter to the name chosen in the constructor, so DeserializeSelected
                // and SerializeSelected below use that name.
                _filter.SerializationName = serializationName;

                // Each group has a display Name and an mlCode caption key. Fields link to a group
                // by copying its Name string, so the Name is the key that ties a group to its
                // fields.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group groupArchitectural = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group();
                groupArchitectural.Name = "Architectural";
                groupArchitectural.mlCode = "globalCaptionArchitectural";
                _filter.Groups.Add(groupArchitectural);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group groupStructural = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group();
                groupStructural.Name = "Structural";
                groupStructural.mlCode = "globalCaptionStructural";
                _filter.Groups.Add(groupStructural);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group groupMechanical = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group();
                groupMechanical.Name = "Mechanical";
                groupMechanical.mlCode = "globalCaptionMechanical";
                _filter.Groups.Add(groupMechanical);

                // This group has the same Name and mlCode as the "Room Number" field further down,
                // so a bare name alone does not say whether a group or a field is meant.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group groupRoomNumber = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group();
                groupRoomNumber.Name = "Room Number";
                groupRoomNumber.mlCode = "globalCaptionRoomNumber";
                _filter.Groups.Add(groupRoomNumber);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group groupCosts = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Group();
                groupCosts.Name = "Costs";
                groupCosts.mlCode = "globalCaptionCosts";
                _filter.Groups.Add(groupCosts);

                // GroupCollection holds the Names of the groups a field belongs to. A field can
                // belong to several groups; Document, for example, is listed under both
                // Architectural and Structural.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldDocument = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldDocument.Name = "Document";
                fieldDocument.mlCode = "globalCaptionDocument";
                fieldDocument.GroupCollection = new List<String>();
                fieldDocument.GroupCollection.Add(groupArchitectural.Name);
                fieldDocument.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldDocument);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldLevel = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldLevel.Name = "Level";
                fieldLevel.mlCode = "globalCaptionLevel";
                fieldLevel.GroupCollection = new List<String>();
                fieldLevel.GroupCollection.Add(groupArchitectural.Name);
                fieldLevel.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldLevel);

                // Department, Room Name and Room Number belong to Architectural and to the Room
                // Number group, not to Structural.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldDepartment = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldDepartment.Name = "Department";
                fieldDepartment.mlCode = "globalCaptionDepartment";
                fieldDepartment.GroupCollection = new List<String>();
                fieldDepartment.GroupCollection.Add(groupArchitectural.Name);
                fieldDepartment.GroupCollection.Add(groupRoomNumber.Name);
                _filter.Fields.Add(fieldDepartment);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldRoomName = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldRoomName.Name = "Room Name";
                fieldRoomName.mlCode = "globalCaptionRoomName";
                fieldRoomName.GroupCollection = new List<String>();
                fieldRoomName.GroupCollection.Add(groupArchitectural.Name);
                fieldRoomName.GroupCollection.Add(groupRoomNumber.Name);
                _filter.Fields.Add(fieldRoomName);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldRoomNumber = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldRoomNumber.Name = "Room Number";
                fieldRoomNumber.mlCode = "globalCaptionRoomNumber";
                fieldRoomNumber.GroupCollection = new List<String>();
                fieldRoomNumber.GroupCollection.Add(groupArchitectural.Name);
                fieldRoomNumber.GroupCollection.Add(groupRoomNumber.Name);
                _filter.Fields.Add(fieldRoomNumber);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldCategory = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldCategory.Name = "Category";
                fieldCategory.mlCode = "globalCaptionCategory";
                fieldCategory.GroupCollection = new List<String>();
                fieldCategory.GroupCollection.Add(groupArchitectural.Name);
                fieldCategory.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldCategory);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldFamily = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldFamily.Name = "Family";
                fieldFamily.mlCode = "globalCaptionFamily";
                fieldFamily.GroupCollection = new List<String>();
                fieldFamily.GroupCollection.Add(groupArchitectural.Name);
                fieldFamily.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldFamily);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldType = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldType.Name = "Type";
                fieldType.mlCode = "globalCaptionType";
                fieldType.GroupCollection = new List<String>();
                fieldType.GroupCollection.Add(groupArchitectural.Name);
                fieldType.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldType);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldPhase = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldPhase.Name = "Phase";
                fieldPhase.mlCode = "globalCaptionPhase";
                fieldPhase.GroupCollection = new List<String>();
                fieldPhase.GroupCollection.Add(groupArchitectural.Name);
                fieldPhase.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldPhase);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldMark = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldMark.Name = "Mark";
                fieldMark.mlCode = "globalCaptionMark";
                fieldMark.GroupCollection = new List<String>();
                fieldMark.GroupCollection.Add(groupArchitectural.Name);
                fieldMark.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldMark);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldId = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldId.Name = "Id";
                fieldId.mlCode = "globalCaptionId";
                fieldId.GroupCollection = new List<String>();
                fieldId.GroupCollection.Add(groupArchitectural.Name);
                fieldId.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldId);

                // Functionality is the one field listed under Architectural alone.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldFunctionality = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldFunctionality.Name = "Functionality";
                fieldFunctionality.mlCode = "globalCaptionFunctionality";
                fieldFunctionality.GroupCollection = new List<String>();
                fieldFunctionality.GroupCollection.Add(groupArchitectural.Name);
                _filter.Fields.Add(fieldFunctionality);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldHostFamily = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldHostFamily.Name = "Host Family";
                fieldHostFamily.mlCode = "globalCaptionHostFamily";
                fieldHostFamily.GroupCollection = new List<String>();
                fieldHostFamily.GroupCollection.Add(groupArchitectural.Name);
                fieldHostFamily.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldHostFamily);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldHostType = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldHostType.Name = "Host Type";
                fieldHostType.mlCode = "globalCaptionHostType";
                fieldHostType.GroupCollection = new List<String>();
                fieldHostType.GroupCollection.Add(groupArchitectural.Name);
                fieldHostType.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldHostType);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldHostMark = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldHostMark.Name = "Host Mark";
                fieldHostMark.mlCode = "globalCaptionHostMark";
                fieldHostMark.GroupCollection = new List<String>();
                fieldHostMark.GroupCollection.Add(groupArchitectural.Name);
                fieldHostMark.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldHostMark);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldHostId = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldHostId.Name = "Host ID";
                fieldHostId.mlCode = "globalCaptionHostID";
                fieldHostId.GroupCollection = new List<String>();
                fieldHostId.GroupCollection.Add(groupArchitectural.Name);
                fieldHostId.GroupCollection.Add(groupStructural.Name);
                _filter.Fields.Add(fieldHostId);

                // The six fields from Space Name to Section belong only to the Mechanical group.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldSpaceName = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldSpaceName.Name = "Space Name";
                fieldSpaceName.mlCode = "globalCaptionSpaceName";
                fieldSpaceName.GroupCollection = new List<String>();
                fieldSpaceName.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldSpaceName);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldSpaceNumber = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldSpaceNumber.Name = "Space Number";
                fieldSpaceNumber.mlCode = "globalCaptionSpaceNumber";
                fieldSpaceNumber.GroupCollection = new List<String>();
                fieldSpaceNumber.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldSpaceNumber);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldZoneName = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldZoneName.Name = "Zone Name";
                fieldZoneName.mlCode = "globalCaptionZoneName";
                fieldZoneName.GroupCollection = new List<String>();
                fieldZoneName.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldZoneName);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldSystemType = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldSystemType.Name = "System Type";
                fieldSystemType.mlCode = "globalCaptionSystemType";
                fieldSystemType.GroupCollection = new List<String>();
                fieldSystemType.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldSystemType);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldSystemName = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldSystemName.Name = "System Name";
                fieldSystemName.mlCode = "globalCaptionSystemName";
                fieldSystemName.GroupCollection = new List<String>();
                fieldSystemName.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldSystemName);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldSection = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldSection.Name = "Section";
                fieldSection.mlCode = "globalCaptionSection";
                fieldSection.GroupCollection = new List<String>();
                fieldSection.GroupCollection.Add(groupMechanical.Name);
                _filter.Fields.Add(fieldSection);

                // The two BID_ fields are the only members of the Costs group.
                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldBIDSPhase = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldBIDSPhase.Name = "BID_Phase";
                fieldBIDSPhase.mlCode = "globalCaptionBID_Phase";
                fieldBIDSPhase.GroupCollection = new List<String>();
                fieldBIDSPhase.GroupCollection.Add(groupCosts.Name);
                _filter.Fields.Add(fieldBIDSPhase);

                LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field fieldBIDSKeynote = new LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.Field();
                fieldBIDSKeynote.Name = "BID_Keynote";
                fieldBIDSKeynote.mlCode = "globalCaptionBID_Keynote";
                fieldBIDSKeynote.GroupCollection = new List<String>();
                fieldBIDSKeynote.GroupCollection.Add(groupCosts.Name);
                _filter.Fields.Add(fieldBIDSKeynote);

                // From here on the caller receives a non-null filter, even if reading the saved
                // selection fails.
                filter = _filter;

                // An exception while reading the saved selection is treated the same as having no
                // saved selection, so either case falls through to the default below.
                try
                {
                    filterSelected = filter.DeserializeSelected();
                }
                catch
                {
                    filterSelected = null;
                }

                // The default selection groups by Level only and leaves Groups empty. It is stored
                // straight away so that later reads find a saved selection.
                if (filterSelected == null)
                {
                    filterSelected = new ElementFilterSelected();
                    filterSelected.Fields = new List<String>();
                    filterSelected.Groups = new List<String>();
                    filterSelected.Fields.Add("Level");
                    filter.SerializeSelected(filterSelected);
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Returns the saved selected field names that match no parameter Name in
        /// SelectedParameters, i.e. the selections to remove. The comparison is exact and
        /// case-sensitive. Example: saved Fields ["Level", "Mark"] and a single parameter named
        /// "Level" give ["Mark"]. Duplicate saved names come back as duplicates, and an empty
        /// SelectedParameters list returns every saved field.
        /// </summary>
        public List<String> CheckFilterSelected4Delete(List<ParameterInfo> SelectedParameters)
        {
            List<String> ListParametersName4Delete = new List<string>();
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter filter = null;
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected filterSelected = null;
            // GetFilter is virtual, so in a derived controller this reads that controller's own
            // saved selection. The filter output is not used here.
            GetFilter(out filter, out filterSelected);

            foreach (String groupfield in filterSelected.Fields)
            {
                Boolean findGroupfield = false;
                foreach (LanmeNo.ElementExtentions.ParameterInfo sparam in SelectedParameters)
                {
                    if (sparam.Name == groupfield)
                    {
                        findGroupfield = true;
                        break;
                    }
                }
                if (!findGroupfield)
                {
                    ListParametersName4Delete.Add(groupfield);
                }
            }

            return ListParametersName4Delete;
        }
        /// <summary>
        /// Sets the menu item's Enabled flag from the grid selection. The item is enabled only when
        /// at least one row is selected and every selected row holds an element whose document
        /// DocumentUtils.IsActiveUIDocument accepts for uiApp. The first row that fails disables
        /// the item and ends the check.
        /// </summary>
        public static void EnableElementDeleteMenu(ref System.Windows.Forms.ToolStripMenuItem menuItem, DataGridView dataGridView, UIApplication uiApp)
        {
            try
            {
                // The item is disabled first, so an exception thrown later, which the catch below
                // swallows, leaves it disabled rather than in its previous state.
                menuItem.Enabled = false;
                if (dataGridView.SelectedRows.Count == 0)
                {
                    menuItem.Enabled = false;
                    return;
                }
                foreach (DataGridViewRow rowGrid in dataGridView.SelectedRows)
                {
                    // The "ZALTEZAElementHid" cell must hold an ElementInfoCS. Any other value, or
                    // an empty cell, makes the as-cast return null and disables the item.
                    ElementInfoCS elInfo = rowGrid.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    if (elInfo == null || elInfo.Element == null)
                    {
                        menuItem.Enabled = false;
                        return;
                    }

                    // A row whose element's document is not reported as the active UI document
                    // disables deletion for the whole selection.
                    if (!ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, elInfo.Element.Document))
                    {
                        menuItem.Enabled = false;
                        return;
                    }

                }
                // Reached only when the loop has checked every selected row without returning
                // early.
                menuItem.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

    }
}
