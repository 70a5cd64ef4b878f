/*
 * Sorts a list of Revit views into groups by the assembly view type that
 * AssemblyViewConfigItem.GetViewType reports for each one. The constructor takes the views and
 * fills the groups at once, and each group is a separate list of ViewSection.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly {
	public class AssemblyInstanceViews {
		public List<View> AllViews = new List<View>();

		public List<ViewSection> ViewSectionA = new List<ViewSection>();

		public List<ViewSection> ViewSectionB = new List<ViewSection>();

		public List<ViewSection> ViewSectionLeft = new List<ViewSection>();

		public List<ViewSection> ViewSectionRight = new List<ViewSection>();

		public List<ViewSection> ElevationFront = new List<ViewSection>();

		public List<ViewSection> ElevationBack = new List<ViewSection>();

		public List<ViewSection> ElevationTop = new List<ViewSection>();

		public List<ViewSection> ElevationBottom = new List<ViewSection>();

		public List<ViewSection> ElevationPlan = new List<ViewSection>();

		/// <summary>
		/// The list is kept by reference, not copied, and then grouped straight away. A null list
		/// makes FindAll throw, which Init catches, so every group stays empty.
		/// </summary>
		public AssemblyInstanceViews(List<View> allViews) {
			AllViews = allViews;
			Init();
		}

		/// <summary>
		/// Can be called again after AllViews changes. Each group is replaced with a new list, not
		/// added to.
		/// </summary>
		public void Init() {
			try {
				// Cast throws if a matched view is not a ViewSection. The empty catch then stops
				// the run, so groups filled earlier in the run keep their new lists and later ones
				// keep their old ones.
				ViewSectionA = AllViews.FindAll(x => AssemblyViewTypeUtiltes.IsDetailSectionA(AssemblyViewConfigItem.GetViewType(x))).Cast<ViewSection>().ToList();
				ViewSectionB = AllViews.FindAll(x => AssemblyViewTypeUtiltes.IsDetailSectionB(AssemblyViewConfigItem.GetViewType(x))).Cast<ViewSection>().ToList();
				// The left and right elevation types go into the lists named ViewSectionLeft and
				// ViewSectionRight.
				ViewSectionLeft = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationLeft).Cast<ViewSection>().ToList();
				ViewSectionRight = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationRight).Cast<ViewSection>().ToList();
				ElevationFront = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationFront).Cast<ViewSection>().ToList();
				ElevationBack = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationBack).Cast<ViewSection>().ToList();
				ElevationTop = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationTop).Cast<ViewSection>().ToList();
				ElevationBottom = AllViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ElevationBottom).Cast<ViewSection>().ToList();
				ElevationPlan = AllViews.FindAll(x => AssemblyViewTypeUtiltes.IsPlanDetail(AssemblyViewConfigItem.GetViewType(x))).Cast<ViewSection>().ToList();
			}
			catch {
			}
		}
	}
}
