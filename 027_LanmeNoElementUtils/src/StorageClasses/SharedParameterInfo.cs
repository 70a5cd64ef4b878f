/*
 * Lists the shared parameters that a Revit document knows about, as definitions paired with an
 * instance or type flag and, on request, the categories they apply to. Family documents are read
 * from the family manager, and project documents from the parameter binding map. The two other
 * methods build on that list: one keys it by parameter name, and the other searches the model for
 * an element that carries each parameter. Failures are swallowed at each level, so callers get
 * null or a partial result instead of an exception.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
	public class SharedParameterInfo
	{
		public Definition ParameterDefinition;

		public bool isInstance;

		/// <summary>
		/// Stays null unless categories were requested and could be read.
		/// </summary>
		public List<Category> Categories;

		/// <summary>
		/// Filled only by GetExistingSharedParametersWithActualParameters, with the first matching
		/// shared parameter found on an element.
		/// </summary>
		public Parameter actualParameter;

		public SharedParameterInfo()
		{
		}

		public SharedParameterInfo(Definition parameterDefinition, bool isInstance)
		{
			ParameterDefinition = parameterDefinition;
			this.isInstance = isInstance;
		}

		public static List<SharedParameterInfo> GetSharedParameterInfoDefinitions(Document document, bool includeCategoryList = false)
		{
			if (document != null)
			{
				// In family documents only parameters flagged as shared are taken, and the
				// category list is just the family's own category.
				if (document.IsFamilyDocument)
				{
					try
					{
						// A family with no parameters skips the list and reaches the final return
						// null, not an empty list.
						if (document.FamilyManager.Parameters.Size > 0)
						{
							List<SharedParameterInfo> list = new List<SharedParameterInfo>();
							foreach (FamilyParameter parameter in document.FamilyManager.Parameters)
							{
								if (parameter.IsShared)
								{
									SharedParameterInfo sharedParameterInfo = new SharedParameterInfo(parameter.Definition, parameter.IsInstance);
									if (includeCategoryList)
									{
										try
										{
											sharedParameterInfo.Categories = new List<Category> { document.OwnerFamily.FamilyCategory };
										}
										catch { }
									}
									list.Add(sharedParameterInfo);
								}
							}
							return list;
						}
					}
					catch
					{
					}
				}
				else
				{
					// In project documents every shared definition in the binding map is taken, and any
					// binding that is not an InstanceBinding is flagged as type. An exception
					// while iterating discards the whole list, and the method returns null.
					BindingMap parameterBindings = document.ParameterBindings;
					try
					{
						List<SharedParameterInfo> list = new List<SharedParameterInfo>();
						DefinitionBindingMapIterator definitionBindingMapIterator = null;
						definitionBindingMapIterator = parameterBindings.ForwardIterator();
						while (definitionBindingMapIterator.MoveNext())
						{
							InternalDefinition internalDefinition = definitionBindingMapIterator.Key as InternalDefinition;
							if (internalDefinition != null && !(document.GetElement(internalDefinition.Id) is SharedParameterElement))
							{
								continue;
							}
							bool isInstance = false;
							InstanceBinding instanceBinding = definitionBindingMapIterator.Current as InstanceBinding;
							TypeBinding typeBinding = null;
							if (instanceBinding != null)
							{
								isInstance = true;
							}
							SharedParameterInfo sharedParameterInfo = new SharedParameterInfo(definitionBindingMapIterator.Key, isInstance);
							if (includeCategoryList)
							{
								try
								{
									// Categories come from whichever binding kind matched; an
									// empty category set, or a failure while reading it, leaves
									// Categories null.
									if (instanceBinding == null)
									{
										typeBinding = definitionBindingMapIterator.Current as TypeBinding;
										if (typeBinding != null && typeBinding.Categories != null && typeBinding.Categories.Size > 0)
										{
											sharedParameterInfo.Categories = GeneralUtils.ConvertToList(typeBinding.Categories);
										}
									}
									else if (instanceBinding != null && instanceBinding.Categories != null && instanceBinding.Categories.Size > 0)
									{
										sharedParameterInfo.Categories = GeneralUtils.ConvertToList(instanceBinding.Categories);
									}
								}
								catch { }
							}
							list.Add(sharedParameterInfo);
						}
						return list;
					}
					catch
					{
					}
				}
			}
			return null;
		}

		public static Dictionary<string, SharedParameterInfo> GetExistingSharedParameters(Document doc, bool includeCategoriesExtract)
		{
			// Stays null when no definitions are found, so callers must check for null rather than
			// for an empty dictionary.
			Dictionary<string, SharedParameterInfo> dictionary = null;
			try
			{
				List<SharedParameterInfo> sharedParameterInfoDefinitions = GetSharedParameterInfoDefinitions(doc, includeCategoriesExtract);
				if (sharedParameterInfoDefinitions != null && sharedParameterInfoDefinitions.Count > 0)
				{
					dictionary = new Dictionary<string, SharedParameterInfo>();
					foreach (SharedParameterInfo item in sharedParameterInfoDefinitions)
					{
						// Keys are definition names, and when two definitions share a name the
						// first one listed wins. An exception part way through returns the entries
						// added so far.
						if (item != null && !string.IsNullOrWhiteSpace(item.ParameterDefinition.Name) && !dictionary.ContainsKey(item.ParameterDefinition.Name))
						{
							dictionary.Add(item.ParameterDefinition.Name, item);
						}
					}
				}
			}
			catch
			{
			}
			return dictionary;
		}

		public static List<SharedParameterInfo> GetExistingSharedParametersWithActualParameters(Document doc)
		{
			try
			{
				// Categories are always requested here, because the search below walks through
				// them.
				List<SharedParameterInfo> sharedParameterInfoDefinitions = GetSharedParameterInfoDefinitions(doc, includeCategoryList: true);
				if (sharedParameterInfoDefinitions != null && sharedParameterInfoDefinitions.Count > 0)
				{
					foreach (SharedParameterInfo item in sharedParameterInfoDefinitions)
					{
						// Entries without categories are returned unchanged, with actualParameter
						// still null.
						if (item != null && !string.IsNullOrWhiteSpace(item.ParameterDefinition.Name) && item.Categories != null && item.Categories.Count > 0)
						{
							foreach (Category category in item.Categories)
							{
								// Categories that cannot take bound parameters are skipped without
								// querying any elements.
								if (!category.AllowsBoundParameters)
								{
									continue;
								}
								try
								{
									// Collects every element of the category, types and instances
									// alike, and scans them until one carries a shared parameter
									// with the definition's name.
									List<Element> list = new FilteredElementCollector(doc).OfCategoryId(category.Id).ToList();
									foreach (Element item2 in list)
									{
										Parameter parameter = ParameterUtilsAc.GetParameter(item2, item.ParameterDefinition.Name);
										if (parameter != null && parameter.IsShared)
										{
											item.actualParameter = parameter;
											break;
										}
									}
									// Once a match is found the remaining categories are not
									// searched; with categories Walls then Doors, a match on a
									// wall stops the search before any door is read.
									if (item.actualParameter != null)
									{
										break;
									}
								}
								catch { }
							}
						}
					}
					// The list from GetSharedParameterInfoDefinitions is returned, with
					// actualParameter set wherever a match was found.
					return sharedParameterInfoDefinitions;
				}
			}
			catch
			{
			}
			return null;
		}
	}
}
