/*
 * Lets the user pick one or more Revit categories of the document in a grouped selection dialog
 * and stores the picks in SelectedCategories. Callers set the public fields (MultiSelect,
 * CategoryIds, excludedCategoryIds, PreselectedCategories, WindowCaption and the retrieval flags)
 * before calling a Prompt method. Those fields decide which categories CategoryUtils returns and
 * how the dialog is titled. When CategoryIds has entries, the CheckAndFilter helpers narrow the
 * candidate dictionaries to those ids, record matched ids in _foundCategoriesIds and collect
 * unmatched ids so a message can list them. Each Prompt method resets SelectedCategories, hides
 * any progress window while the modal dialog is open, and returns true only when at least one
 * category was picked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.BimTreeCore.Models.Categories;
using LanmeNo.BimTreeCore.UI.Categories;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Utilities.Extensions;
using Category = Autodesk.Revit.DB.Category;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.BID
{
	public class ModifyElementsCategories
	{
		/// <summary>
		/// Filled by the Prompt methods with the categories chosen in the dialog; replaced by a new
		/// list on each call, so earlier results are not kept.
		/// </summary>
		public List<Category> SelectedCategories;
		/// <summary>
		/// When false the dialog is limited to one category through OnlyOneCategory and gets the
		/// single-selection title.
		/// </summary>
		public bool MultiSelect = false;
		/// <summary>
		/// Ids of these categories become the dialog's initial selection; may be null.
		/// </summary>
		public List<Category> PreselectedCategories;
		/// <summary>
		/// Optional whitelist of category ids, compared with Id.IntOrLong(); when null or empty no
		/// filtering happens.
		/// </summary>
		public HashSet<long> CategoryIds = null;
		/// <summary>
		/// Holds whitelisted ids matched in some candidate dictionary; this class never clears it,
		/// so matches from an earlier call on the same instance still count.
		/// </summary>
		protected HashSet<long> _foundCategoriesIds = null;
		/// <summary>
		/// Handed to CategoryUtils so these categories are left out of the candidate lists.
		/// </summary>
		public List<long> excludedCategoryIds = null;
		public string WindowCaption = null;
		
		public ComboBox SavedConfiguration;
		//  este valor por defecto es false 
		public bool retrieveCategoriesWichOnlyAllowParameterBinding = false;
		/// <summary>
		/// Only forwarded to GetGroupedAvailableCategories.
		/// </summary>
		public bool DoNotCheckForElementsInModel = false;

		public ModifyElementsCategories(DocumentContainer docH)
		{
			_docH = docH;
		}

		/// <summary>
		/// Supplies the whitelist and the preselection in one step; either may be null.
		/// </summary>
		public ModifyElementsCategories(DocumentContainer docH, HashSet<long> catsIds, List<Category> selectedCategories)
		{
			_docH = docH;
			CategoryIds = catsIds;
			PreselectedCategories = selectedCategories;
		}

		public static string CategoryElement_FieldName = "CategoryElement";

		public static string Selection_FieldName = "Selection";

		public static string Category_FieldName = "Category";
		/// <summary>
		/// raga comprobando elementos en el modelo salvo que indicque lo contrario
		/// </summary>
		public bool PromptSelectCategoryWithCategoryGroupingTabs()
		{
			// Records whether this method opened the progress window, so the early exits close
			// only a window it opened.
			bool viewhidded = false;
			if (!ProgressUtilities.IsShown())
			{
				ProgressUtilities.ShowProgress(Localization.GetString("messageReadingProject"), true, false);
				viewhidded = true;
			}
			SelectedCategories = new List<Category>();
			Dictionary<string, Category> categories = new Dictionary<string, Category>();
			Dictionary<string, Category> categories2 = new Dictionary<string, Category>();
			Dictionary<string, Category> categories3 = new Dictionary<string, Category>();

			// Fills the three dictionaries by ref; they are later merged into one dialog.
			CategoryUtils.GetGroupedAvailableCategories(_docH.Doc,excludedCategoryIds,ref categories,ref categories2,ref categories3, retrieveCategoriesWichOnlyAllowParameterBinding, DoNotCheckForElementsInModel);

			// Nothing available in any group, so no dialog is shown.
			if (((categories == null || categories.Count == 0) && (categories2 == null || categories2.Count == 0)) && (categories3 == null || categories3.Count == 0))
			{
				if (viewhidded) ProgressUtilities.Hide();
				return false;
			}

			// Example with CategoryIds {A,B}: the first group matches nothing, so the list becomes
			// {A,B}; the second group contains A, so A is found and removed; the third matches
			// nothing and B is already listed, so the result is {B}.
			List<long> missingCategoriesIds = new List<long>();
			if (categories != null && CategoryIds != null && CategoryIds.Count > 0)
			{
				categories = CheckAndFilterCategoriesWithGivenCategoryList(categories,ref missingCategoriesIds);
			}
			if (categories2 != null && CategoryIds != null && CategoryIds.Count > 0)
			{
				categories2 = CheckAndFilterCategoriesWithGivenCategoryList(categories2,ref missingCategoriesIds);
			}
			if (categories3 != null && CategoryIds != null && CategoryIds.Count > 0)
			{
				categories3 = CheckAndFilterCategoriesWithGivenCategoryList(categories3,ref missingCategoriesIds);
			}
			// The missing-categories message appears only when no whitelisted id was found in any
			// group; if some were found the dialog opens with those.
			if (CategoryIds != null && CategoryIds.Count > 0 && 
				(_foundCategoriesIds == null || (_foundCategoriesIds != null && _foundCategoriesIds.Count == 0)))
			{
				if(missingCategoriesIds != null && missingCategoriesIds.Count > 0)
				{
					string missingCategories = string.Empty;
					//  pueden ser categorias build descannected
					foreach (long catId in missingCategoriesIds)
					{
						// Each id is cast to BuiltInCategory to get a display label, one line per
						// id.
						BuiltInCategory bic = (BuiltInCategory)catId;
						string labelcat = Utilities.Utilities.GetLabelFor(_docH.Doc, bic);
						missingCategories += " - " + labelcat + "\n";
					}
					if (!string.IsNullOrWhiteSpace(missingCategories))
					{
						// The progress window is closed before the modal message box is shown.
						ProgressUtilities.Hide();

						System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageMissingCategories"), missingCategories), Localization.GetString("messageBoxCaptionMessage"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
						return false;
					}
				}
			}
			// Checked again because the filters empty any dictionary that has no whitelisted
			// match.
			if (((categories == null || categories.Count == 0) && (categories2 == null || categories2.Count == 0)) && (categories3 == null || categories3.Count == 0))
			{
				if (viewhidded) ProgressUtilities.Hide();
				return false;
			}

			// Turns each group into models and joins them in group order into one flat list for
			// the dialog.
			CategoriesModel categoriesModel = GetCategoriesModel(categories);
			CategoriesModel categoriesModel2 = GetCategoriesModel(categories2);
			CategoriesModel categoriesModel3 = GetCategoriesModel(categories3);

			List<CategoryModel> categories4 = categoriesModel.Categories;
			categories4.AddRange(categoriesModel2.Categories);
			categories4.AddRange(categoriesModel3.Categories);
			 
			CategoriesSelectionWithGroupingViewModel csvm = CategoriesSelectionWithGroupingViewModel.InitByExisting(_docH, PreselectedCategories?.Select(cat => cat.Id.IntOrLong()).ToList(),
				categories4.Select(x => new CategoryVM { Cat = x.Category }).ToList());
			csvm.OnlyOneCategory = !MultiSelect;
			csvm.ShowElementsCountVisible = false;
			CategoriesWithGroupingSelectMainView categoriesWithGroupingSelectMainView = new CategoriesWithGroupingSelectMainView(csvm);
			string text = Localization.GetString("SelectCategoryFormSingle");
			if (WindowCaption != null)
			{
				text = WindowCaption;
			}
			else if (MultiSelect)
			{
				text = Localization.GetString("SelectCategoryForm");
			}
			categoriesWithGroupingSelectMainView.Title = text;
		 
			// The progress window is hidden while the modal dialog is open and shown again
			// afterwards if it was visible before.
			bool hasOpenForm = ProgressUtilities.IsShown();
			ProgressUtilities.Hide();
			bool? dialogResult = categoriesWithGroupingSelectMainView.ShowDialog();

			if (hasOpenForm) ProgressUtilities.ShowProgress(false);

			// Only a confirmed dialog copies the selection; cancelling or closing leaves
			// SelectedCategories empty.
			if (dialogResult.HasValue && dialogResult.Value)
			{
				var catvmlsit = (categoriesWithGroupingSelectMainView?.DataContext as CategoriesSelectionWithGroupingViewModel).SelectedCategories;
				foreach (var catvm in catvmlsit)
				{
					SelectedCategories.Add(catvm);
				}
			}
			ProgressUtilities.Hide();
			//  dice que se han seleccionado las mismas categorías 
			if (PreselectedCategories.IsNotEmpty() && SelectedCategories.IsNotEmpty() && SelectedCategories.Count == PreselectedCategories.Count)
			{
				if (PreselectedCategories.All(pc => SelectedCategories.Any(sc => sc.Id.IntOrLong() == pc.Id.IntOrLong())))
				{
					return true;
				}
			}

			if (SelectedCategories.IsNotEmpty())
			{
				return true;
			}

			if (viewhidded) ProgressUtilities.Hide();
			return false;
		}

		/// <summary>
		/// Gets candidates from CategoryUtils.ChooseCategory and narrows them to CategoryIds,
		/// showing the missing-categories message when none match. It then hands them to the
		/// dictionary overload.
		/// </summary>
		public bool PromptSelectCategory()
		{
			Dictionary<string, Autodesk.Revit.DB.Category> dictionary = CategoryUtils.ChooseCategory(_docH.Doc, excludedCategoryIds, CategoryIds, null);
			if (dictionary != null && CategoryIds != null && CategoryIds.Count > 0)
			{
				string missingCategories = string.Empty;
				dictionary = CheckAndFilterCategoriesWithGivenCategoryList(dictionary, ref missingCategories, true);
			}
			return PromptSelectCategory(dictionary);
		}

		/// <summary>
		/// Same dialog as the grouped version, fed from one flat dictionary; null or empty input
		/// returns false without showing anything.
		/// </summary>
		public bool PromptSelectCategory(Dictionary<string, Autodesk.Revit.DB.Category> categories)
		{
			SelectedCategories = new List<Autodesk.Revit.DB.Category>();
			if (categories == null || categories.Count == 0)
			{
				return false;
			}


			CategoriesSelectionWithGroupingViewModel csvm = CategoriesSelectionWithGroupingViewModel.InitByExisting(_docH, PreselectedCategories?.Select(cat => cat.Id.IntOrLong()).ToList(), categories.Select(x => new CategoryVM { Cat = x.Value }).ToList());
			csvm.OnlyOneCategory = !MultiSelect;
			csvm.ShowElementsCountVisible = false;
			CategoriesWithGroupingSelectMainView categoriesWithGroupingSelectMainView = new CategoriesWithGroupingSelectMainView(csvm);
			string text = Localization.GetString("SelectCategoryFormSingle");
			if (WindowCaption != null)
			{
				text = WindowCaption;
			}
			else if (MultiSelect)
			{
				text = Localization.GetString("SelectCategoryForm");
			}
			categoriesWithGroupingSelectMainView.Title = text;
			bool hasOpenForm = ProgressUtilities.IsShown();
			ProgressUtilities.Hide();
			bool? dialogResult = categoriesWithGroupingSelectMainView.ShowDialog();

			if (hasOpenForm) ProgressUtilities.ShowProgress(false);

			if (dialogResult.HasValue && dialogResult.Value)
			{
				var catvmlsit = (categoriesWithGroupingSelectMainView?.DataContext as CategoriesSelectionWithGroupingViewModel).SelectedCategories;
				foreach (var catvm in catvmlsit)
				{
					SelectedCategories.Add(catvm);
				}
			}
			return SelectedCategories.Count > 0; ;
		}

		#region Categories Selection Helpers
		/// <summary>
		/// checks allowed categories if they are filtered
		/// </summary>
		protected Dictionary<string, Category> CheckAndFilterCategoriesWithGivenCategoryList(Dictionary<string, Category> categories, ref string missingCategories, bool showMessage = true)
		{
			// Filters only when both the dictionary and CategoryIds have entries; otherwise the
			// input comes back unchanged.
			if (categories != null && categories.Count > 0 && CategoryIds != null && CategoryIds.Count > 0)
			{
				Dictionary<string, Category> dict = new Dictionary<string, Category>();
				foreach (KeyValuePair<string, Category> pair in categories)
				{
					if (pair.Value != null && pair.Value.Id != null && CategoryIds.Contains(pair.Value.Id.IntOrLong()))
					{
						dict.Add(pair.Key, pair.Value);
					}
				}
				if (dict != null && dict.Count > 0)
				{
					// The caller's own dictionary is emptied here, so the caller must use the
					// returned dictionary.
					categories.Clear();
					categories = dict;
				}
				else
				{
					// When nothing matches, every whitelisted id is listed, the message is shown
					// if requested, and the dictionary is returned empty.
					missingCategories = string.Empty;
					foreach (long catId in CategoryIds)
					{
						BuiltInCategory bic = (BuiltInCategory)catId;
						string labelcat = Utilities.Utilities.GetLabelFor(_docH.Doc, bic);
						missingCategories += " - " + labelcat + "\n";
					}
					if (showMessage)
					{
						System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageMissingCategories"), missingCategories), Localization.GetString("messageBoxCaptionMessage"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					}
					categories.Clear();
				}
			}
			return categories;
		}

		/// <summary>
		/// checks allowed categories if they are filtered
		/// </summary>
		protected Dictionary<string, Category> CheckAndFilterCategoriesWithGivenCategoryList(Dictionary<string, Category> categories, ref List<long> missingCategoriesIds)
		{
			// Variant for the grouped dialog that shows no message. It shares state across calls
			// through _foundCategoriesIds and the missingCategoriesIds list, so it can be called
			// once per group.
			if (categories != null && categories.Count > 0 && CategoryIds != null && CategoryIds.Count > 0)
			{
				Dictionary<string, Category> dict = new Dictionary<string, Category>();
				foreach (KeyValuePair<string, Category> pair in categories)
				{
					if (pair.Value != null && pair.Value.Id != null && CategoryIds.Contains(pair.Value.Id.IntOrLong()))
					{
						dict.Add(pair.Key, pair.Value);
						// Each match is marked as found and taken off the missing list, so a later
						// group can clear an id that an earlier group reported.
						if (_foundCategoriesIds == null) _foundCategoriesIds = new HashSet<long>();
						if (!_foundCategoriesIds.Contains(pair.Value.Id.IntOrLong()))
						{
							_foundCategoriesIds.Add(pair.Value.Id.IntOrLong());
						}
						if(missingCategoriesIds != null && missingCategoriesIds.Contains(pair.Value.Id.IntOrLong()))
						{
							missingCategoriesIds.Remove(pair.Value.Id.IntOrLong());
						}
					}
				}
				if (dict != null && dict.Count > 0)
				{
					categories.Clear();
					categories = dict;
				}
				else
				{
					// When a group has no match, it adds only ids that no earlier call found and
					// that are not listed yet.
					if (missingCategoriesIds == null) missingCategoriesIds = new List<long>();
					foreach (long catId in CategoryIds)
					{
						if(_foundCategoriesIds == null || !_foundCategoriesIds.Contains(catId))
						{
							if(!missingCategoriesIds.Contains(catId))
							{
								missingCategoriesIds.Add(catId);
							}
						}
					}
					
					categories.Clear();
				}
			}
			return categories;
		}

		/// <summary>
		/// Wraps each category in a CategoryModel in dictionary enumeration order; null or empty
		/// input gives a model with nothing added.
		/// </summary>
		private CategoriesModel GetCategoriesModel(Dictionary<string, Category> categories)
		{
			CategoriesModel categoriesModel = new CategoriesModel();
			if (categories != null && categories.Count > 0)
			{
				categories.ForEachExt(x =>
				{
					categoriesModel.Categories.Add(new CategoryModel() { Category = x.Value });
				});
			}
			return categoriesModel;
		}
		#endregion

		/// <summary>
		/// Document wrapper used for CategoryUtils calls, label lookups and the dialog view model.
		/// </summary>
		protected DocumentContainer _docH;

		private List<DataGridViewRow> _selectedRows;
	}
}
