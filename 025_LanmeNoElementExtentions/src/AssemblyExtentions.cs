/*
 * Builds Revit assemblies around the super components of one picked element, then names them and
 * creates their views. CreateAssemblyFromElement gathers each super component's lowest-level
 * subcomponents and hosted elements. It creates one AssemblyInstance per group inside a
 * transaction that AssemblyFailuresPreprocessor screens, and commits it. It then passes the
 * created instances to AfterCreatedAssemblyInstance, which restarts the same Transaction object
 * for a naming pass and again for a regeneration and view pass. The progress bar shown during
 * creation is hidden by that follow-up step or by the error handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions
{


    public class AssemblyExtentions
    {
        
		/// <summary>
		/// Lowest-level subcomponents of all inputs come first, then each input's hosted elements
		/// in input order; a null hosted list adds nothing, and duplicates are kept.
		/// </summary>
		public static List<Autodesk.Revit.DB.Element> GetAllElementsForAssemblyFromElements( List<Autodesk.Revit.DB.Element> superComponents)
		{
			List<Autodesk.Revit.DB.Element> list = SubComponentsUtils.GetAllLowestLevelSubcomonents(superComponents, null);
			foreach (Autodesk.Revit.DB.Element superComponent in superComponents)
			{
				list.AddRange(ElementInfoCS.GetHostedElements(superComponent, false) ?? new List<Autodesk.Revit.DB.Element>());
			}
			return list;
		}

		/// <summary>
		/// Returns without work on a null document or element. When there are no super components
		/// it returns from inside the try, so the finally block still commits the empty
		/// transaction.
		/// </summary>
		public static void CreateAssemblyFromElement(Autodesk.Revit.DB.Element fi, Document doc, string assemblyName, string transactionName = "Create Assembly")
		{
			if (doc == null || fi == null)
			{
				return;
			}
			Dictionary<AssemblyInstance, string> assemblyNames = new Dictionary<AssemblyInstance, string>();
			Transaction transaction = new Transaction(doc, transactionName);
			FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
			failureHandlingOptions.SetFailuresPreprocessor(new AssemblyFailuresPreprocessor());
			failureHandlingOptions.SetClearAfterRollback(clearAfterRollback: true);
			transaction.SetFailureHandlingOptions(failureHandlingOptions);
			transaction.Start();
			List<ElementId> createdAssemblies = new List<ElementId>();
			bool commitAssambly = false;
			try
			{
				List<Autodesk.Revit.DB.Element> superComponents = SubComponentsUtils.GetSuperComponents(new List<Autodesk.Revit.DB.Element> { fi });
				if (superComponents.Count <= 0)
				{
					return;
				}
				LanmeNo.ProgressBar.Progress.Show("Creating Assemblies..", true, false);
				List<NameElementList> elementLists = new List<NameElementList>();
				// Each super component becomes its own group, so an element with two super
				// components can yield two assemblies, all requested under the same name.
				foreach (Autodesk.Revit.DB.Element item in superComponents)
				{
					List<Autodesk.Revit.DB.Element> allElementsForAssemblyFromElements = GetAllElementsForAssemblyFromElements(new List<Autodesk.Revit.DB.Element> { item });
					elementLists.Add(new NameElementList(assemblyName, allElementsForAssemblyFromElements));
				}
				AssemblyInstance assemblyInstance = null;
				// The naming category starts as the picked element's category; if it is invalid
				// for a group, the first element's category is tried, and a group with neither
				// valid is skipped. A replaced category carries over to later groups.
				ElementId category = fi.Category.Id;
				foreach (NameElementList elementList in elementLists)
				{
					List<ElementId> elementIds = new List<ElementId>();
					foreach (Autodesk.Revit.DB.Element element in elementList.Elements)
					{
						elementIds.Add(element.Id);
					}
					if (!AssemblyInstance.IsValidNamingCategory(doc, category, elementIds))
					{
						try
						{
							category = elementList.Elements[0].Category.Id;
						}
						catch
						{
						}
					}
					if (!AssemblyInstance.IsValidNamingCategory(doc, category, elementIds))
					{
						continue;
					}
					try
					{
						assemblyInstance = AssemblyInstance.Create(doc, elementIds, category);
						// Orients the assembly transform to the picked element's facing direction.
						AssemblyUtils.SetAssemblyTransform(assemblyInstance, VectorUtils.CalculateFacingOrientation(fi), fi, false, false);
						if (assemblyInstance != null)
						{
							createdAssemblies.Add(assemblyInstance.Id);
							assemblyNames.Add(assemblyInstance, elementList.Name);
						}
					}
					catch (Exception)
					{
					}
				}
				// Set only when the loop finishes; exceptions from single Create calls are
				// swallowed and do not clear it.
				commitAssambly = true;
			}
			catch
			{
				LanmeNo.ProgressBar.Progress.Hide();
			}
			finally
			{
				// This commit has to come first, because AfterCreatedAssemblyInstance starts the
				// same transaction again.
				transaction.Commit();
				if (commitAssambly)
				{
					createdAssemblies = AfterCreatedAssemblyInstance(doc, assemblyNames, transaction, createdAssemblies);
				}
			}
		}

		/// <summary>
		/// Sets each assembly's type name. When the assignment throws, the base name is valid and
		/// the category can be read, it retries with a numeric suffix: base "Panel" is tried as
		/// "Panel", then "Panel1", "Panel2" and so on until one is accepted.
		/// </summary>
		private static List<ElementId> AfterCreatedAssemblyInstance(Document doc, Dictionary<AssemblyInstance, string> forNaming, Transaction tr, List<ElementId> createdAssemblies)
		{
			try
			{
				tr.Start();
				// Never raised inside the loop, so every assembly's suffixes start at 1.
				int firstSuffix = 1;
				foreach (KeyValuePair<AssemblyInstance, string> item in forNaming)
				{
					string typeName = item.Value;
					int suffix = 1;
					if (firstSuffix > 1)
					{
						suffix = firstSuffix;
					}
					while (true)
					{
						try
						{
							if (!string.IsNullOrWhiteSpace(typeName))
							{
								item.Key.AssemblyTypeName = typeName;
							}
							break;
						}
						catch (Exception)
						{
							// An invalid base name ends the retries for this assembly, leaving its
							// default type name.
							if (!NamingUtils.IsValidName(typeName))
							{
								break;
							}
							try
							{
								Category category = item.Key.Category;
							}
							catch
							{
								break;
							}
							typeName = item.Value + suffix;
							suffix++;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Naming is committed even if it threw. The transaction then restarts so that
				// regeneration happens before GetUniqeAssemblies filters the ids and views are
				// created; errors are swallowed and the final commit is still attempted.
				LanmeNo.ProgressBar.Progress.Hide();
				tr.Commit();
				try
				{
					tr.Start();
					doc.Regenerate();
					createdAssemblies = AssemblyUtils.GetUniqeAssemblies(doc, createdAssemblies);
					AssemblyUtils.CreateAllAssemblyViews(doc, createdAssemblies);
				}
				catch
				{
				}
				finally
				{
					try
					{
						tr.Commit();
					}
					catch
					{
					}
				}
			}
			return createdAssemblies;
		}
		
		
    }


	/// <summary>
	/// Failure screening for assembly creation. Four listed failure GUIDs and the
	/// structural-group-detach failure have their warnings deleted, but only errors of the third
	/// GUID are resolved. The dimension-override-lost warning is also deleted.
	/// </summary>
	public class AssemblyFailuresPreprocessor : IFailuresPreprocessor
	{
		public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
		{
			IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
			int resolvedCount = 0;
			foreach (FailureMessageAccessor item in failureMessages)
			{
				try
				{
					// Any message already tried three or more times rolls back the whole
					// transaction, which stops endless resolution cycles.
					if (failuresAccessor.GetAttemptedResolutionTypes(item).Count >= 3)
					{
						return FailureProcessingResult.ProceedWithRollBack;
					}
					FailureDefinitionId failureDefinitionId = item.GetFailureDefinitionId();
					Guid guid = new Guid("1f82236b-e271-49eb-8ed4-8288df919ef8");
					Guid guid2 = new Guid("16f356e5-5432-452c-acce-4592ee79a910");
					Guid guid3 = new Guid("30abdfad-ddb8-4c23-8ee0-7f6a3469cf5d");
					Guid guid4 = new Guid("e69208f0-ef97-4d85-a6e0-6d656613930c");
					if (failureDefinitionId.Guid == guid || failureDefinitionId.Guid == guid2 || failureDefinitionId.Guid == guid3 || failureDefinitionId.Guid == guid4 || BuiltInFailures.JoinElementsFailures.StructGroupMemberWillDetachFromGrid == item.GetFailureDefinitionId())
					{
						if (item.GetSeverity() == FailureSeverity.Warning)
						{
							failuresAccessor.DeleteWarning(item);
						}
						else if (item.GetSeverity() == FailureSeverity.Error && failureDefinitionId.Guid == guid3)
						{
							failuresAccessor.ResolveFailure(item);
							resolvedCount++;
						}
					}
					if (item.GetFailureDefinitionId() == BuiltInFailures.DimensionFailures.DimensionOverrideNearByIsLost && item.GetSeverity() == FailureSeverity.Warning)
					{
						failuresAccessor.DeleteWarning(item);
					}
				}
				catch
				{
				}
			}
			// ProceedWithCommit is returned after a resolution so that Revit continues the commit;
			// otherwise the remaining failures get normal handling.
			if (resolvedCount > 0)
			{
				return FailureProcessingResult.ProceedWithCommit;
			}
			return FailureProcessingResult.Continue;
		}
	}

	/// <summary>
	/// For disassembly, deletes every warning and resolves every error with its default resolution,
	/// rolling back if any message has been attempted three or more times.
	/// </summary>
	public class AssemblyDisassembleFailuresPreprocessor : IFailuresPreprocessor
	{
		public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
		{
			IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
			int resolvedCount = 0;
			foreach (FailureMessageAccessor item in failureMessages)
			{
				if (failuresAccessor.GetAttemptedResolutionTypes(item).Count >= 3)
				{
					return FailureProcessingResult.ProceedWithRollBack;
				}
				if (item.GetSeverity() == FailureSeverity.Warning)
				{
					failuresAccessor.DeleteWarning(item);
				}
				else if (item.GetSeverity() == FailureSeverity.Error)
				{
					failuresAccessor.ResolveFailure(item);
					resolvedCount++;
				}
			}
			if (resolvedCount > 0)
			{
				return FailureProcessingResult.ProceedWithCommit;
			}
			return FailureProcessingResult.Continue;
		}
	}
}
