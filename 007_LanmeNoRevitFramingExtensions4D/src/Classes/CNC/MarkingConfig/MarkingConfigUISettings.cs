/*
 * What the marking configuration window shows for the saw the export is made for: which nodes of
 * the tree it has (frame naming, plates, studs, CLT panels, sheathing, details, filters, nailers),
 * the tabs of each node and their captions, the visibility of the settings on each node's tabs, and
 * how a configuration read back is adjusted to the saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class MarkingConfigUISettings
    {
        /// <summary>Adjusts a configuration to the saw before it is shown or saved.</summary>
        public Func<MarkingConfigVM, MarkingConfigVM> ManageConfigBySaw { get; set; }

        public bool AddFrameNamingNode { get; set; }

        public bool AddPlatesMarkingNode { get; set; }

        public bool AddStudsMarkingNode { get; set; }

        public bool AddCltPanelsMarkingNode { get; set; }

        public bool AddSheathingNode { get; set; }

        public bool AddDetailsNode { get; set; }

        public bool AddFiltersNode { get; set; } = true;

        public bool AddNailersNode { get; set; }

        public FrameMarkingTabSettings FrameMarkingTabs { get; set; } = new FrameMarkingTabSettings();

        public Dictionary<MarkingUiCategory, MemberMarkingTabSettings> MemberMarkingTabs { get; set; } = new Dictionary<MarkingUiCategory, MemberMarkingTabSettings>();

        /// <summary>The visibility of the settings on each node's tabs.</summary>
        public Dictionary<MarkingUiCategory, MarkingTabUISettings> TabsUiSettings { get; set; } = new Dictionary<MarkingUiCategory, MarkingTabUISettings>();

        public FilteringTabSettings FilteringTabs { get; set; } = new FilteringTabSettings();

        /// <summary>Whether the members' marks are named by a rule over their parameters (for any kind of member).</summary>
        public bool UseNamingRuleByParameterForMark()
        {
            return MemberMarkingTabs.Values.Any(x => x != null && x.UseNamingRuleByParameterForMark);
        }
    }
}
