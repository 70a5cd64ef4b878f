/*
 * Holds what a partial workshop-drawing update redoes: which assembly view types are dimensioned
 * and tagged again, and which kinds of sheet content are moved back to the template sheet's
 * positions. Both lists start with every RevitAssemblyViewType value and every flag starts true,
 * so an untouched instance redoes everything. The Should methods are the per-view and per-sheet
 * questions update code asks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// What a partial update of an assembly's workshop drawing redoes: the view types dimensioned and
    /// tagged again, and whether the annotations copied onto sheets are moved back to the template
    /// sheet's positions. By default everything is redone.
    /// </summary>
    public class AssemblyPartialUpdateSettings
    {
        /// <summary>
        /// Filled by Enum.GetValues, so the default holds every enum member, Invalid included.
        /// </summary>
        public List<RevitAssemblyViewType> ViewTypesToDimension { get; set; } =
            Enum.GetValues(typeof(RevitAssemblyViewType)).Cast<RevitAssemblyViewType>().ToList();

        public List<RevitAssemblyViewType> ViewTypesToTag { get; set; } =
            Enum.GetValues(typeof(RevitAssemblyViewType)).Cast<RevitAssemblyViewType>().ToList();

        public bool ChangeTextNotesPositionsOnSheet { get; set; } = true;

        public bool ChangeDetailLinesPositionsOnSheet { get; set; } = true;

        public bool ChangeGenericAnnotationsPositionsOnSheet { get; set; } = true;

        public bool ChangeTitleBlocksPositionsOnSheet { get; set; } = true;

        public bool ChangeViewsPositionsOnSheet { get; set; } = true;

        public bool ChangeLegendsPositionsOnSheet { get; set; } = true;

        public bool ChangeSchedulesPositionsOnSheet { get; set; } = true;

        public bool ShouldDimensionView(View view)
        {
            // GetViewType reads the "Assembly View Type" parameter, then the persisted
            // AssemblyViewInfo, and otherwise gives Invalid; because the default list contains
            // Invalid, an unmarked view is still dimensioned until Invalid is removed.
            return ViewTypesToDimension.Contains(AssemblyViewConfigItem.GetViewType(view));
        }

        public bool ShouldTagView(View view)
        {
            return ViewTypesToTag.Contains(AssemblyViewConfigItem.GetViewType(view));
        }

        /// <summary>
        /// The sheet argument is not consulted; each of these returns its flag for every sheet
        /// alike.
        /// </summary>
        public bool ShouldChangeTextNotesPositionsOnSheet(ViewSheet sheet) => ChangeTextNotesPositionsOnSheet;

        public bool ShouldChangeDetailLinesPositionsOnSheet(ViewSheet sheet) => ChangeDetailLinesPositionsOnSheet;

        public bool ShouldChangeGenericAnnotationsPositionsOnSheet(ViewSheet sheet) => ChangeGenericAnnotationsPositionsOnSheet;

        public bool ShouldChangeTitleBlocksPositionsOnSheet(ViewSheet sheet) => ChangeTitleBlocksPositionsOnSheet;

        public bool ShouldChangeViewsPositionsOnSheet(ViewSheet sheet) => ChangeViewsPositionsOnSheet;

        public bool ShouldChangeLegendsPositionsOnSheet(ViewSheet sheet) => ChangeLegendsPositionsOnSheet;

        public bool ShouldChangeSchedulesPositionsOnSheet(ViewSheet sheet) => ChangeSchedulesPositionsOnSheet;
    }
}
