/*
 * Holds the data shown when elements are chosen for inserting details. It pairs category names
 * with element counts, and keeps totals and counts of elements that have an empty mark. A bound
 * view reads the derived caption and the visibility flag from these counts. It also holds the
 * code-behind for a WPF user control, which loads its XAML after the Wpf preloader.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// Holds one row of the per-category count list that
    /// SelectedElementsForInserting.SelectedCategories holds.
    /// </summary>
    public class CatageoryNameAndElementCount
    {
        public string CategoryName { get; set; }
        public int ElementCount { get; set; }

        public CatageoryNameAndElementCount(string categoryName, int elementCount)
        {
            CategoryName = categoryName;
            ElementCount = elementCount;
        }
    }
    /// <summary>
    /// Interaction logic for DetailsConfigurationControl.xaml
    /// </summary>
    public partial class DetailsConfigurationControl : UserControl
    {
        public DetailsConfigurationControl()
        {
            Wpf.Preload.Preloader.Load();
            InitializeComponent();
        }
    }
    public class SelectedElementsForInserting
    {

        public string PluralElementEmptyMarkCount
        {
            // Uses the singular caption only when the count is exactly 1. Zero and every count
            // above 1 get the plural caption, so 0 shows as "Elements".
            get => EmptyMarkCount == 1 ? Localization.GetString("globalCaptionElement", "Element") : Localization.GetString("globalCaptionElements", "Elements");
        }

        /// <summary>
        /// This is computed from EmptyMarkCount and raises no change notification of its own.
        /// </summary>
        public bool ShowEmptyMarkItems => EmptyMarkCount > 0;


        public int TotalCount { get; set; }

        public int EmptyMarkCount { get; set; }
        public List<CatageoryNameAndElementCount> SelectedCategories { get; set; }

        public bool ShowSelectedCounts { get; set; } = true;

        /// <summary>
        /// Starts as an empty string rather than null, so bindings never receive null.
        /// </summary>
        public string CurrentCategory { get; set; } = "";

        public SelectedElementsForInserting()
        {
            
        }
        
    }
}
