using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters;
using Autodesk.Revit.UI.Selection;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils
{
	public static class DetailsSelectionUtils
	{
		public static List<Element> GetSelectedHostElementsOrPrompt(UIDocument uiDoc, bool isFabrication = true,
			ISelectionFilter filter = null, SmartDetailsConfigurationType configType = SmartDetailsConfigurationType.Details)
		{
			string message = GetSelectionMessage(uiDoc.Document, isFabrication);
			return GetSelectedHostElementsOrPrompt(uiDoc, message, filter, configType);
		}

		public static List<Element> GetSelectedHostElementsForGravityPointOrPrompt(UIDocument uiDoc, bool prompt = true)
		{
			string selectionMessage = GetSelectionMessage(uiDoc.Document);
			if(prompt)
			{
				return SelectionUtils.GetSelectedElementsOrPrompt(uiDoc,
					new SmartDetailsCreateGravityPointFilter(uiDoc?.Document), selectionMessage);
			}
			return SelectionUtils.GetElementsFromSelection(uiDoc, new SmartDetailsCreateGravityPointFilter(uiDoc?.Document));
		}

		public static Element PropmtToSelectSingleHostElementForGravityPoint(UIDocument uiDoc)
		{
			SelectionUtils.ClearSelection(uiDoc);
			return GetSelectedHostElementsForGravityPointOrPrompt(uiDoc, true).FirstOrDefault();
		}

		public static List<Element> GetSelectedHostElementsOrDetailsOrPrompt(UIDocument uiDoc, bool isFabrication = true)
		{
			string message = GetSelectionMessage(uiDoc.Document, isFabrication);
			return GetSelectedHostElementsOrPrompt(uiDoc, message, new IsSupportedHostOrDetailSelectionFilter(uiDoc?.Document), SmartDetailsConfigurationType.Details);
		}

		public static List<SmartDetailHost> GetSelectedHostElementsHavingSmartDetails(UIDocument uiDoc)
		{
			string selectionMessage = GetSelectionMessage(uiDoc.Document);
			IsElementHostForSmartDetailsSelectionFilter selectionFilter = new(uiDoc.Document);
			List<Element> selKeep = GetSelectedHostElementsOrPrompt(uiDoc, selectionMessage,
				selectionFilter, SmartDetailsConfigurationType.Details);
			List<SmartDetailHost> result = new();
			foreach(var elem in selKeep)
			{
				SmartDetailHost smartDetailHost = selectionFilter.GetSmartDetailsHost(elem);
				if(smartDetailHost != null)
				{
					result.Add(smartDetailHost);
				}
			}
			return result;
		}


		public static List<InsertedDetailAndHost> GetSelectedInsertedDetails(DocumentContainer documentContainer, string selectionMessage)
		{
			IsInsertedDetailSelectionFilter selectionFilter = new(documentContainer);
			List<Element> selKeep = SelectionUtils.GetSelectedElementsOrPrompt(documentContainer.ActiveUiDocument, selectionFilter, selectionMessage);
			List<InsertedDetailAndHost> result = new();
			foreach(var elem in selKeep)
			{
				InsertedDetailAndHost details = selectionFilter.GetSmartDetailsHost(elem);
				if(details != null)
				{
					result.Add(details);
				}
			}
			return result;
		}

		public static List<Element> GetSelectedHostElementsOrPrompt(UIDocument uiDoc, string selectionMessage,
			ISelectionFilter filter = null, SmartDetailsConfigurationType configType = SmartDetailsConfigurationType.Details)
		{
			// This happens when smartdetails window is opend outside getting details loop
			filter ??= new SmartDetailsSelectionFilter(uiDoc?.Document);

			if(SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported()
				&& configType != SmartDetailsConfigurationType.Splits)
			{
				List<Element> result = new List<Element>();
				try
				{
					result = SelectionUtils.GetElementsFromSelection(uiDoc, filter);
					if(!result.Any())
					{
						IList<Reference> selKeepLinked = uiDoc.Selection.PickObjects(
						SmartDetailsLinkedElementManager.SelectionObjectType, filter, selectionMessage);
						foreach(var linkedElemRef in selKeepLinked)
						{
							if(linkedElemRef != null)
							{
								Element elem = uiDoc.Document.GetElement(linkedElemRef);
								if(linkedElemRef.LinkedElementId != ElementId.InvalidElementId)
								{
									if(elem is RevitLinkInstance linkedInst)
									{
										elem = linkedInst.GetLinkDocument().GetElement(linkedElemRef.LinkedElementId);
										result.Add(elem);
									}
								}
							}
						}
					}
				}
				catch { }
				return result;
			}
			// if didn't get selection through ribbon, prompt for selection message
			// also prompt if selContext = splits, because split connections element selection
			// will never work through ribbon
			return SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, selectionMessage);
		}

		public static List<Element> GetHostElementsFromSelection(UIDocument uiDoc)
		{
			return SelectionUtils.GetElementsFromSelection(uiDoc, new SmartDetailsSelectionFilter(uiDoc?.Document));
		}

		private static string GetSelectionMessage(Document doc, bool isFabrication = true)
		{
			string message = Localization.GetString("messageSelectElementByCategory");
			if(SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported())
			{
				isFabrication = false;
				message = Localization.GetString("messageSelectElementByCategoryLinked");
			}
			string select4D = SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories(true)
				.Select(x => CategoryUtils.GetLabelForBuiltinCategory(doc, x)).Aggregate(
				(a, b) => a + ", " + b);
			int index = select4D.LastIndexOf(',');
			if(!isFabrication)
			{
				if(index != -1)
				{
					select4D = select4D.Remove(index, 1).Insert(index, " or");
				}
			}
			else
			{
				select4D += " " + Localization.GetString("messageSelectElementForMepFabricationParts");
			}
			message = string.Format(message, select4D);
			return message;
		}

		public static List<Element> GetSelectedInsertedElement(UIDocument uiDoc)
		{
			List<Element> selKeep = SelectionUtils.GetElementsFromSelection(uiDoc, SmartDetailSupportedCategories.DetailCategoryToNameMap.Select(x => (long)x.Key).ToList());
			if(selKeep.Count == 0)
			{
				Element elem = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
					new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(
						SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.ToArray(), false),
					"Select Structural Connection Element");
				if(elem != null && elem is FamilyInstance)
				{
					selKeep.Add(elem);
				}
			}
			return selKeep;
		}

		/// <summary>
		/// Gets selected elements or asks for one
		/// </summary>
		/// <param name="uiDoc">UI Document</param>
		/// <param name="message">Message to display when selecting an element</param>
		/// <returns>Selected elements</returns>
		public static List<Element> GetSelectedElementsOrPrompt(UIDocument uiDoc, string message)
		{
			List<Element> selKeep = SelectionUtils.GetElementsFromSelection(uiDoc);
			if(selKeep.Count == 0)
			{
				Element element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, message);
				if(element != null)
				{
					SelectionUtils.SelectElement(uiDoc, element);
					selKeep.Add(element);
				}
			}
			return selKeep;
		}

		public static bool IsFabricationPartValidForDetailInsert(FabricationPart fabPart)
		{
			return LocationUtils.GetLocationCurveLine(fabPart) != null;
		}

		/// <summary>
		/// Returns a list of non-user corrected hosts
		/// </summary>
		/// <param name="uiApp"></param>
		/// <returns></returns>
		public static List<SmartDetailHost> GetValidElementsForInserting(UIApplication uiApp)
		{
			AvailableHostsFilter selectionFilter = new AvailableHostsFilter();
			List<Element> selectedElements = SelectionUtils.GetElementsFromSelection(uiApp.ActiveUIDocument, selectionFilter);

			List<SmartDetailHost> result = new();

			selectedElements.RemoveAll(x =>
				x is FabricationPart &&
				!IsFabricationPartValidForDetailInsert(x as FabricationPart));

			foreach(var elem in selectedElements)
			{
				if(HostUtils.FindElementsHostetByElement(elem, uiApp.ActiveUIDocument.Document).Count > 0)
				{
					//
					// Case 1, directly targetd host
					//
					if(SmartDetailSupportedCategories.IsCategorySupported(elem)) // Directly targeted host (ELEMENT is not a sub element)
					{
						result.Add(elem.GetPersisteDetailHost());
					}
				}
				else
				{
					List<Element> superElements = SubComponentsUtils.GetSuperComponents<Element>(new List<Element> { elem }); // ELEMENT is a sub element
					if(superElements.Count == 0)
					{
						/*
						% Case 2
						% here make sure if current category is from supported category
						% e.g. Get the composite deck of M_Corrugated Deck - 2 1/2" SS
						*/
						result.Add(elem.GetPersisteDetailHost());
					}
					else if(superElements.Count == 1)
					{
						//
						// Case 3
						// Check if selection category is supported than host is not required
						//
						if(superElements[0] is FamilyInstance)
						{
							FamilyInstance fam = superElements[0] as FamilyInstance;
							if(fam.Host == null) // HOST is loaded hdr/coldri or part/beam of StructuralConnection fam
							{
								if(fam.Symbol.Family.FamilyPlacementType != FamilyPlacementType.WorkPlaneBased)
								{
									result.Add(elem.GetPersisteDetailHost());
								}
							}
							else if(fam.Host is Level)
							{
								result.Add(elem.GetPersisteDetailHost());
							}
							else if(SmartDetailSupportedCategories.IsCategorySupported(elem))  // instance of a loaded family HOSTed to another object and object of a category that is supported for details
							{
								/*
								% Case 3.1
								% this is added to avoid selecting conetnt of any FamilyInstance object that are hosted other objects
								% for instance, when we select a rebar added with hand we get FamilyInstance HOSTed to WallCF adn hosted by element using smart details (handAdded Rebar as floor)
								% so we add this to avoid that senario
								% E.g. No  restrict selection: selection of a side plate fam hported on an already used host
								*/
								result.Add(elem.GetPersisteDetailHost());
							}
							else if(IHInfo.GetPersisted(fam.Host) == null) // single or sub,compound element hadnled using smart details
							{
								result.Add(elem.GetPersisteDetailHost());
							}
						}
						else if(superElements[0].Id == elem.Id)
						{
							//
							// Case 4
							// Handle Elements of Category Parts
							// Element of category supported for inserting details are bearing plate and bolts
							//
							if(CategoryUtils.IsElementOfCategory(elem, BuiltInCategory.OST_Parts))
							{
								if(SmartDetailSupportedCategories.IsPartSupportedForDetails(elem)) // e.g Parts
								{
									result.Add(elem.GetPersisteDetailHost());
								}
							}
							//
							// Case 5
							// Handle Walls, we need this because CastInPlace wall was not part of supported category list
							//
							else if(elem.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Walls)
							{
								if(SmartDetailSupportedCategories.IsWallSupportedForDetails(elem as Wall))
								{
									result.Add(elem.GetPersisteDetailHost()); // e.g. Cast in place wall
								}
							}
							//
							// Case 6
							// Handle Roofs
							//
							else if(elem is RoofBase)
							{
								if(SmartDetailSupportedCategories.IsRoofSupportedForDetailsHost(elem as RoofBase, true))
								{
									result.Add(elem.GetPersisteDetailHost());
								}
							}
							else if(SmartDetailSupportedCategories.IsCategorySupported(elem)) // e.g. slopedglassroof
							{
								result.Add(elem.GetPersisteDetailHost());
							}
						}
					}
				}
			}
			return result;
		}

		public static List<SmartDetailHost> FilterOutElementsWithNoInsertInformation(List<SmartDetailHost> elements)
		{
			elements?.RemoveAll(x => x.HostInfo == null);
			return elements;
		}

		/// <summary>
		/// Checks if the element is not a host, if the information about
		/// element is copied.
		/// </summary>
		/// <param name="elements">Elements to check</param>
		/// <returns>Elements</returns>
		public static List<SmartDetailHost> FilterOutCopiedElementsAndRemoveInsertedEntity(List<SmartDetailHost> elements)
		{
			if(elements != null)
			{
				List<SmartDetailHost> copiedElements = elements.Where(x => x.HostInfo != null && x.HostInfo.HostInfo.UId != x.Host.Instance.UniqueId).ToList();
				copiedElements.ForEachExt(x => RemoveIHInfoEntity(x));


				elements.RemoveAll(x => copiedElements.Contains(x));
			}
			return elements;
		}

		public static void RemoveIHInfoEntity(SmartDetailHost element)
		{
			if(element != null)
			{
				IHInfo.DeleteEntity(element);
				element.HostInfo = null;
			}
		}

		public static List<SmartDetailHost> ExtractInvalidElementsWithConfigsDeleteAllHostedDetails(UIApplication uiApp,
		    List<SmartDetailHost> selectedElements, bool deleteSchema = true)
		{
			List<SmartDetailHost> invalidElems = new();
			if(selectedElements != null)
			{
				foreach(var elem in selectedElements)
				{
					if(elem?.HostInfo?.HostInfo.UId != elem.Host.Instance.UniqueId)
					{
						invalidElems.Add(elem);
						DeleteHelperClass.DeleteAllHostedDetails(uiApp, deleteSchema,
							new List<SmartDetailHost> { elem }, false);
					}
				}
			}
			return invalidElems;
		}

		public static List<SmartDetailHost> GetInsertedSmartDetailHostsFromElements(List<Element> elements)
		{
			List<SmartDetailHost> smartDetailHosts = new();
			if(elements != null)
			{
				foreach(Element element in elements)
				{
					if(element != null)
					{
						SmartDetailHost smartDetailHost = element.GetPersisteDetailHost();
						if(smartDetailHost.HostInfo != null)
						{
							smartDetailHosts.Add(smartDetailHost);
						}
					}
				}
			}

			return smartDetailHosts;
		}

		public static List<SmartDetailHost> GetInsertedOrNewSmartDetailHostsFromElements(List<Element> elements, Document currentProjectDocument)
		{
			List<SmartDetailHost> smartDetailHosts = new();
			if(elements != null)
			{
				foreach(Element element in elements)
				{
					if(element != null)
					{
						SmartDetailHost smartDetailHost = element.GetPersisteDetailHost();
						if(smartDetailHost.HostInfo != null)
						{
							smartDetailHosts.Add(smartDetailHost);
						}
						else
						{
							smartDetailHosts.Add(new SmartDetailHost(
								new ElementOrLinkedElement(
									element,
									currentProjectDocument),
								null, currentProjectDocument));
						}
					}
				}
			}
			return smartDetailHosts;
		}

		public static InsertedDetailAndHost GetInsertedDetailInfo(Element detail, DocumentContainer documentContainer)
		{
			if(detail != null)
			{
				IEInfo ie = IEInfo.GetPersisted(detail);
				Element host;
				if(ie != null)
				{
					host = documentContainer.GetElement(ie.HostGuid, out Transform transform);
				}
				else
				{
					host = HostUtils.GetHost(detail);
				}
				// host is null for differed Event insert
				return InsertedDetailAndHost(detail, host, ie);
			}
			return null;
		}

		public static InsertedDetailAndHost InsertedDetailAndHost(Element detail, Element host, IEInfo ie)
		{
			if(host != null)
			{
				SmartDetailHost smartDetailHost = host.GetPersisteDetailHost();
				if(smartDetailHost.HostInfo != null)
				{
					SmartDetailHost insertedDetail = detail.GetPersisteDetailHost();
					InsertedSmartDetailsByConfig configSpecificInfo = ie != null ? smartDetailHost.HostInfo.GetInsertedSmartDetailsByConfig(ie.DetailsConfigurationId)
					: smartDetailHost.HostInfo.GetInsertedSmartDetailsByConfig(detail);
					return new InsertedDetailAndHost(ie, smartDetailHost, configSpecificInfo, detail, insertedDetail);
				}
			}
			return null;
		}
	}
}
