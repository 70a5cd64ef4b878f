/*
 * Builds and caches lists of Revit categories as Id/Name tables and dictionaries for pickers.
 * GetModelCategoryTable takes its rows from the GetModelCategories dictionary, which is gathered
 * once from the document's categories and can be narrowed by a CategorySetType exception list.
 * GetCategories4ElementInsert instead uses a fixed list written out in FillCategories. Each table
 * is built on the first call, kept in a static field and handed out as a copy, so later calls
 * ignore the document passed in. An optional leading row with Id -1 means no choice, and each call
 * inserts or removes it in the cached table itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.VB
{
	internal class MyCategories
	{
		/// <summary>
		/// Cached table behind GetCategories4ElementInsert, set by FillCategories; null until the
		/// first call that does not ask for structure only.
		/// </summary>
		private static DataTable CategoriesCache = null;
		/// <summary>
		/// Cached table behind GetModelCategoryTable, shared by every document for the life of the
		/// process.
		/// </summary>
		private static DataTable SystemCategoriesCache = null;
		/// <summary>
		/// Category id to name map, built on the first GetModelCategories call and returned as the
		/// same instance afterwards.
		/// </summary>
		private static Dictionary<int, string> _modelCategoryIds = null;
		/// <summary>
		/// Selects what GetModelCategories drops: nothing, the AnalyseDataCategoryExceptions, or
		/// both exception arrays for legends.
		/// </summary>
		internal enum CategorySetType
		{
			AllCategories,
			Categories4AnalyseData,
			Categories4Legends
		}

		/// <summary>
		/// Ids that GetModelCategories keeps even when the category does not both allow bound
		/// parameters and accept subcategories.
		/// </summary>
		private static readonly int[] additionalCategoryIds = new int[] {-2003200,
							-2005301,
							-2000340,
							-2001370,
							-2000051,
							-2000560,
							-2000160,
							-2003600,
							-2005204,
							-2005210,
							-2005200,
							-2003100,
							-2000267};

		/// <summary>
		/// Dropped from both filtered sets; -2000051 is also in additionalCategoryIds, so it
		/// appears only under AllCategories.
		/// </summary>
		private static readonly int[] AnalyseDataCategoryExceptions = new int[] {-2000090,
							-2002000,
							-2000051,
							-2000560,
							-2001220,
							-2005210,
							-2001340};

		/// <summary>
		/// Dropped only for Categories4Legends; -2003200 is also an additional id, so it stays for
		/// analyse data but not for legends.
		/// </summary>
		private static readonly int[] LegendCategoryExceptions = new int[] {-2003200,
							-2000171,
							-2008000,
							-2008020,
							-2008050,
							-2008107,
							-2008044,
							-2000175,
							-2000180,
							-2000160,
							-2000996,
							-2003600,
							-2000120,
							-2009003,
							-2001327,
							-2005204,
							-2005200,
							-2009009,
							-2009000,
							-2008039};

        /// <summary>
        /// bJustStructure returns just the empty two-column schema and never reads the document.
        /// </summary>
        public static DataTable GetModelCategoryTable(Document document, bool bAddNone = true, bool bJustStructure = false)
		{
			DataTable modelCategoryTable;
			if (bJustStructure)
			{
				modelCategoryTable = new DataTable("Categories") { Columns = { { "Id", typeof(int) }, "Name" } };
			}
			else
			{
				bool isFilledByCache = false;

				DataTable dt;
				if (SystemCategoriesCache != null)
				{
					dt = SystemCategoriesCache;
					isFilledByCache = true;
				}
				else
				{
					dt = new DataTable("Categories");
					dt.Columns.Add("Id", typeof(int));
					dt.Columns.Add("Name");
				}

				if (bAddNone)
				{
					// The count test short-circuits, so Rows[0] is never read on an empty table;
					// the Id is compared late-bound because the cell holds a boxed value.
					if (Conversions.ToBoolean(dt.Rows.Count == 0 || Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(dt.Rows[0]["Id"], -1, false)))))
					{
						DataRow newRow = dt.NewRow();
						newRow["Id"] = -1;
						newRow["Name"] = Ac.Mui.Localization.GetString("gNone");
						// The row is placed at index 0 before any fill, so on the first call it
						// comes ahead of the category rows.
						dt.Rows.InsertAt(newRow, 0);
                    }
				}
				else if (dt.Rows.Count > 0 && Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(dt.Rows[0]["Id"], -1, false)))
				{
					// Rows added here are never accepted, so Delete removes the -1 row at once
					// instead of leaving it marked as deleted.
					dt.Rows[0].Delete();
				}

				if (!isFilledByCache)
				{
                    Categories oCategories = document.Settings.Categories;
                    // AllCategories means no filtering, so every cached category becomes a row, in
                    // dictionary order.
                    Dictionary<int, string> dicCatList = GetModelCategories(ref oCategories, CategorySetType.AllCategories);

					foreach ( KeyValuePair<int, string> it in dicCatList )
						dt.Rows.Add(it.Key, it.Value);

					// The cache keeps the -1 row in whatever state bAddNone left it, and later
					// calls add or remove that row on this same table.
					SystemCategoriesCache = dt;
				}

                // Callers get a copy, so edits to the returned table do not reach the cache.
                modelCategoryTable = dt.Copy();
			}

			return modelCategoryTable;
		}

        /// <summary>
        /// For the filtered sets a new dictionary is built on each call; for AllCategories the
        /// shared cached dictionary itself is returned.
        /// </summary>
        public static Dictionary<int, string> GetModelCategories(ref Categories cats, CategorySetType type)
		{
			return type switch
			{
				CategorySetType.AllCategories => GetModelCategories(ref cats),
				_ => GetModelCategories(ref cats).Where(it =>
				{
					// An analyse-data exception is dropped for both filtered sets; a legend
					// exception is dropped only when type is Categories4Legends.
					if (!AnalyseDataCategoryExceptions.Contains(it.Key))
					{
						if (type == CategorySetType.Categories4AnalyseData ||
							!LegendCategoryExceptions.Contains(it.Key))
							return true;
					}
					return false;
				}).ToDictionary(it => it.Key, it => it.Value)
            };
        }

		/// <summary>Whether the category may be used for the set: the same exceptions GetModelCategories leaves out.</summary>
		public static bool IsCategoryAllowed(int categoryId, CategorySetType type) =>
			type == CategorySetType.AllCategories ||
			!AnalyseDataCategoryExceptions.Contains(categoryId) &&
			(type == CategorySetType.Categories4AnalyseData || !LegendCategoryExceptions.Contains(categoryId));

		/// <summary>
		/// Only the first call reads cats; after that the cached map is returned whatever
		/// collection is passed.
		/// </summary>
		public static Dictionary<int, string> GetModelCategories(ref Categories cats)
		{
			if (_modelCategoryIds == null)
			{
                _modelCategoryIds = new Dictionary<int, string>();
				foreach (Category cat in cats)
				{
					// A category that allows bound parameters but cannot add subcategories is kept
					// only if its id, for example -2001370, is in additionalCategoryIds. The
					// checked cast throws OverflowException for an id outside the int range.
					if(cat.AllowsBoundParameters && cat.CanAddSubcategory || additionalCategoryIds.Contains(checked((int)cat.Id.IntOrLong())))
					{
                        _modelCategoryIds.Add(checked((int)cat.Id.IntOrLong()), cat.Name);
					}
				}
			}

			return _modelCategoryIds;
		}

		/// <summary>
		/// Caching and -1 row handling match GetModelCategoryTable, but the rows come from the
		/// fixed list in FillCategories.
		/// </summary>
		public static DataTable GetCategories4ElementInsert(Document oDocument, bool bAddNone = true, bool bJustStructure = false)
		{
			if (bJustStructure)
			{
				return new DataTable("Categories") { Columns = { { "Id", typeof(int) }, "Name" } };
			}
			else
			{
				bool isFilledByCache = false;

				DataTable dt;
				if (CategoriesCache != null)
				{
					dt = CategoriesCache;
					isFilledByCache = true;
				}
				else
				{
					dt = new DataTable("Categories");
					dt.Columns.Add("Id", typeof(int));
					dt.Columns.Add("Name");
				}

				if (bAddNone)
				{
					if (Conversions.ToBoolean(dt.Rows.Count == 0 || Conversions.ToBoolean(Operators.NotObject(Operators.CompareObjectEqual(dt.Rows[0]["Id"], -1, false)))))
					{
						DataRow newRow = dt.NewRow();
						newRow["Id"] = -1;
						newRow["Name"] = Ac.Mui.Localization.GetString("gNone");
						dt.Rows.InsertAt(newRow, 0);
                    }
				}
				else if (dt.Rows.Count > 0 && Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(dt.Rows[0]["Id"], -1, false)))
				{
					dt.Rows[0].Delete();
				}

				if (!isFilledByCache)
				{
                    FillCategories(oDocument, ref dt);
                }

				return dt.Copy();
			}
		}

		/// <summary>
		/// Adds one row per listed built-in category, in the order written, which is the order
		/// callers see.
		/// </summary>
		private static void FillCategories(Document oDocument, ref DataTable dt)
		{
            Categories oCategories = oDocument.Settings.Categories;

			Category cat;

			// Each lookup goes through the document's Categories indexer, so the row carries that
			// document's category name.
			cat = oCategories[(BuiltInCategory)(-2008013L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2005301L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008126L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001000L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2000100L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008081L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008128L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008083L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2000023L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008016L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008010L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001040L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001060L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001370L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008085L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2000080L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001100L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2000151L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008087L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001120L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2003400L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001140L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008077L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001180L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008055L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008049L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001360L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001160L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008079L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001260L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001350L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008099L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001330L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2009030L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001300L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001320L)];
			dt.Rows.Add(LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(cat.Id), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2001354L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2008075L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			cat = oCategories[(BuiltInCategory)(-2000014L)];
			dt.Rows.Add(cat.Id.IntOrLong(), cat.Name);

			// The table is stored after filling, so the cache also holds the -1 row when bAddNone
			// was true on the first call.
			CategoriesCache = dt;
		}
	}
}
