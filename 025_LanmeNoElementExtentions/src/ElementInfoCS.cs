/*
 * Collects descriptive data about one Revit element into the public fields of ElementInfoCS: id,
 * document, phase, category, family and type, room, space, zone, level, host, assembly, group, MEP
 * system and a few named parameters. It also offers static helpers that build these objects for
 * lists, categories or selections and turn them into DataTables. The full constructor runs Init,
 * which fills every group in one pass. The Set* and Initialize* methods fill the same fields piece
 * by piece, and InitalizeFieldsByGroups or InitializeGroups choose groups from ElementFieldGroups
 * flags. All of them share the private _Element, _room, _space, _levelObject and _HostElement, so
 * _Element must be set first. SetHostData is the shared host resolver, and most lookups swallow
 * exceptions and leave fields null.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Ac.Mui;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Global;
using LanmeNo.MepUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;
#endregion

namespace LanmeNo.ElementExtentions
{
	public partial class ElementInfoCS : IEquatable<ElementInfoCS>, ICloneable
	{
		/// <summary>
		/// Filled by InitializeHostChild through SetChildData, one Child per insert of a
		/// HostObject; it stays null until that runs, and each run replaces it with a new list.
		/// </summary>
		public List<Child> childs;
		public object AdditionalData;
		/// <summary>
		/// Backing field of ReadOnly; ConvertElementsToElementInfoCSList sets it to true when the
		/// element sits in a document linked into the current one.
		/// </summary>
		private bool readOnly;
		/// <summary>
		/// Integer form of the element id obtained through IntOrLong; it stays 0 on instances built
		/// without full initialisation, which matters for GetHashCode and Equals.
		/// </summary>
		public long Id;
		/// <summary>
		/// Holds only the file name taken from the document's PathName, while FullId keeps the
		/// whole path.
		/// </summary>
		public string Document;
		
		/// <summary>
		/// Built by SetFullId as the id, a hyphen and the document's full PathName, for example
		/// "12345-" followed by the path; Equals compares it together with Id.
		/// </summary>
		public string FullId;
		/// <summary>
		/// GetFamilyAndTypeInfo writes the raw family and type text here, and a later step prefixes
		/// it with Category and " : ", or replaces it with Category alone when it is empty.
		/// </summary>
		public string FamilyTypeName;
		public string Department;
		public string RoomNumber;
		public string RoomName;
		public string RoomId;
		public double RoomPerimeter;
		public double RoomArea;
		public string Level;
		public string SpaceNumber;
		public string SpaceName;
		public string ZoneName;
		public string Phase;
		public string Category;
		public string Family;
		public string Type;
		public string TypeMark;
		
		
		/// <summary>
		/// Result of GetExternalValue: a WallFunction name such as "Interior" or "Exterior", a
		/// localised label for area or room separation lines, or null when no rule applies.
		/// </summary>
		public string Functionality;
		
		/// <summary>
		/// The host fields below are written by SetHostData and its helpers; mark, type mark,
		/// keynote and comments are usually filled only while still empty, so the first source that
		/// gives a value wins.
		/// </summary>
		public string HostID;
		public string HostMark;
		public string HostTypeMark;
		public string HostComments;
		public string HostTypeKeyNote;
		public string HostType;
		public string HostFamily;
		public string HostCategory;
		
		/// <summary>
		/// Read from the host's type element by SetSomeHostFields, which either overwrites them or
		/// fills only empty ones, depending on its flag.
		/// </summary>
		public string HostTypeDescription;
		public string HostTypeFireRating;
		public string HostTypeAssemblyCode;
		public string HostTypeAssemblyDescription;
		public string HostTypeManufacturer;
		
		/// <summary>
		/// Filled by InitializeAssemblyFields after matching the element's assembly name against
		/// the assembly instances in the same document.
		/// </summary>
		public string AssemblyID;
		public string AssemblyMark;
		public string AssemblyType;
		public string AssemblyFamily;
		public string AssemblyCategory;
		
		/// <summary>
		/// Set only by Init, from the group that GroupUtils reports for the element.
		/// </summary>
		public string  GroupID;
		public string  GroupName;
		
		public string SystemType;
		public string SystemName;
		public string Mark;
		
		/// <summary>
		/// Read from parameters looked up by the literal names "BID_Phase" and "BID_Keynote" and
		/// converted with Convert.ToString; they stay null when the element has no such parameter.
		/// </summary>
		public string BID_Phase;
		public string BID_Keynote;
		
		/// <summary>
		/// Created lazily by AddOrRefreshAdditionalProperty on its first call.
		/// </summary>
		public AdditionalObjects AdditionalProperties;
		/// <summary>
		/// The resolved room, which can come from GetRoom, from the associated space's Room, or
		/// from the Room setter.
		/// </summary>
		private Room _room;
		private Floor _floor;
		/// <summary>
		/// The resolved MEP space; it is written by the space lookups, by SetSpaceByRoom, and
		/// through the ref argument of GetFamilyAndTypeInfo in SetFamily.
		/// </summary>
		private Autodesk.Revit.DB.Mechanical.Space _space;
		private Element _Element;
		/// <summary>
		/// Filled through the ref argument of LevelUtils.GetLevelName in Init and SetLevel;
		/// SetHostData reuses it as the host for model curves and spatial elements.
		/// </summary>
		private Level _levelObject;
		/// <summary>
		/// Used by Equals when neither instance has a FullId; it is set by the constructors and
		/// Init, but not by InitalizeFieldsByGroups.
		/// </summary>
		private Document elementDocument;
		private Element _HostElement;
		public object AdditionalElement;
		
		public ConnectorProfileType connectorProfileType = ConnectorProfileType.Invalid;
		
		/// <summary>
		/// Leaves every field at its default. Before calling any Initialize* or Set* method,
		/// callers must run InitalizeFieldsByGroups so that _Element is set, because those methods
		/// dereference it.
		/// </summary>
		public ElementInfoCS()
		{
		}
		
		/// <summary>
		/// Lightweight constructor that keeps only the element and its document, so Id stays 0 and
		/// FullId stays null; a null element leaves the instance empty.
		/// </summary>
		public ElementInfoCS(Element element)
		{
			if (element != null)
			{
				_Element = element;
				elementDocument = element.Document;
			}
		}
		
		/// <summary>
		/// Full constructor; Init does all the work, and its initFull flag decides whether anything
		/// beyond the element reference is read.
		/// </summary>
		public ElementInfoCS(Element element, List<Document> linkedDocuments, bool initFull, List<DocumentInfo> linkedDocumentsInformation = null, bool skipIfPhaseNull = false)
		{
			Init(element, linkedDocuments, initFull, linkedDocumentsInformation, skipIfPhaseNull);
		}
		
		public ElementInfoCS(Element element, bool initFull) : this(element, null, initFull, null, false)
		{
		}
		
		public ElementInfoCS(Element element, bool initFull, bool skipIfPhaseNull) : this(element, null, initFull, null, skipIfPhaseNull)
		{
		}
		
		/// <summary>
		/// Fills all field groups in one pass, and the order of its steps matters. Category must be
		/// known before FamilyTypeName is prefixed. The space is resolved before the room so that
		/// the space can supply a fallback room. SetHostData runs before the level fallback that
		/// reads HostElement. The room must exist before SetSpaceByRoom can derive a space from it.
		/// A null element does nothing, and initFull false stops right after the element and its
		/// document are stored.
		/// </summary>
		public void Init(Element element, List<Document> linkedDocuments, bool initFull, List<DocumentInfo> linkedDocumentsInformation = null, bool skipIfPhaseNull = false)
		{
			if (element != null)
			{
				_Element = element;
				elementDocument = element.Document;
				if (!initFull)
				{
					return;
				}
				
				Parameter par = null;
				// Id and FullId are set first; Equals and GetHashCode rely on them.
				Id = element.Id.IntOrLong();
				Document = Path.GetFileName(element.Document.PathName);
				SetFullId();
				
				Phase phase = PhaseUtils.GetPhase(element);
				if (phase != null)
				{
					Phase = phase.Name;
				}
				
				if (element.Category != null)
				{
					Category = element.Category.Name;
				}
				
				// When the element is itself a Space it starts as its own space;
				// GetFamilyAndTypeInfo then receives the variable by ref and may replace it.
				Autodesk.Revit.DB.Mechanical.Space space2 = null;
				if (element is Autodesk.Revit.DB.Mechanical.Space)
				{
					space2 = element as Autodesk.Revit.DB.Mechanical.Space;
				}
				
				ElementInfoUtils.GetFamilyAndTypeInfo(element, ref Family, ref Type, ref FamilyTypeName,  ref space2, skipIfPhaseNull);
				TypeMark = ElementInfoUtils.GetTypeMarkInfo(element);
				
				// For an Area placed by a point, the space is looked up at that point, within the
				// element's phase when one is known; this replaces whatever GetFamilyAndTypeInfo
				// returned.
				if (element is Area && element.Location is LocationPoint)
				{
					if (phase != null)
					{
						space2 = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point, phase);
					}
					else
					{
						space2 = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point);
					}
				}
				
				// GetSpace is the last resort for the space, and any exception it throws is
				// swallowed, so the space simply stays null.
				if (space2 == null)
				{
					try
					{
						space2 = GetSpace(element, linkedDocumentsInformation, skipIfPhaseNull);
					}
					catch
					{
					}
				}
				
				// On a Space, ROOM_NAME holds the space's own name, which is why it feeds
				// SpaceName rather than RoomName.
				if (space2 != null)
				{
					SpaceNumber = space2.Number;
					par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.ROOM_NAME);
					if (par != null)
					{
						SpaceName = par.AsString();
					}
					
					par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ZONE_NAME);
					if (par != null)
					{
						ZoneName = par.AsString();
					}
				}
				else if (element is Autodesk.Revit.DB.Mechanical.Zone)
				{
					ZoneName = element.Name;
				}
				
				_room = GetRoom(element, linkedDocuments, skipIfPhaseNull);
				
				// With no room found directly, the space's Room is used. When that is also
				// missing, only the associated room number and name strings are copied from the
				// space, so RoomNumber and RoomName can be filled while Room, and therefore
				// RoomId, stay empty.
				if (Room == null && space2 != null)
				{
					if (space2.Room != null)
					{
						_room = space2.Room;
					}
					else
					{
						par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
						if (par != null)
						{
							RoomNumber = par.AsString();
						}
						
						Parameter par2 = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
						if (par2 != null)
						{
							RoomName = par2.AsString();
						}
					}
				}

				// Values read from the room overwrite any room number or name taken from the
				// space.
				if (Room != null)
				{
					RoomId = Room.Id.IntOrLong().ToString();
					
					par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_DEPARTMENT);
					if (par != null)
					{
						Department = par.AsString();
					}
					
					par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NAME);
					if (par != null)
					{
						RoomName = par.AsString();
					}
					
					par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NUMBER);
					if (par != null)
					{
						RoomNumber = par.AsString();
					}
				}
				
				// Must run before the level fallback below, because that fallback reads
				// HostElement.
				SetHostData();
				// The ref argument also stores the Level element in _levelObject, which
				// SetHostData and GetLevelByElementInfoCS read later.
				Level = LevelUtils.GetLevelName(_Element, ref _levelObject, skipIfPhaseNull);
				
				if (Level == null)
				{
					if (HostElement != null)
					{
						Level = LevelUtils.GetLevelName(HostElement);
					}
				}
				
				// For example, Category "Doors" with "Single : 900" gives "Doors : Single : 900",
				// and an empty family and type name gives just "Doors".
				if (string.IsNullOrEmpty(FamilyTypeName))
				{
					FamilyTypeName = Category;
				}
				else
				{
					FamilyTypeName = Category + " : " + FamilyTypeName;
				}
				
				Functionality = GetExternalValue(element);
				
				object valueBid_Phase = ParameterUtilsAc.GetParameterValue(_Element, "BID_Phase");
				if (valueBid_Phase != null)
				{
					BID_Phase = Convert.ToString(valueBid_Phase);
				}
				
				object valueBid_Keynote = ParameterUtilsAc.GetParameterValue(_Element, "BID_Keynote");
				if (valueBid_Keynote != null)
				{
					BID_Keynote = Convert.ToString(valueBid_Keynote);
				}
				
				object valueMark = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ALL_MODEL_MARK);
				if (valueMark != null)
				{
					Mark = Convert.ToString(valueMark);
				}
				
				// Fills SystemName and SystemType, with the three-step fallback for the system
				// type.
				SetMepSystemNameAndType();
				
				// The host's mark and type values are read again here. SetSomeHostFields is called
				// without its fill-if-empty flag, so type description, fire rating, assembly code
				// and description, and manufacturer are overwritten from the host type.
				if (HostElement != null)
				{
					object valueMark2 = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_MARK);
					if (valueMark2 != null)
					{
						HostMark = Convert.ToString(valueMark2);
					}
					
					Element typeOfHostElement = ElementInfoUtils.GetObjectTypeAsElement(HostElement);
					
					if (typeOfHostElement != null)
					{
						SetSomeHostFields(typeOfHostElement);
						
						object valueHostTypeMark2 = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
						if (valueHostTypeMark2 != null)
						{
							HostTypeMark = Convert.ToString(valueHostTypeMark2);
						}
						
						object valueHostTypeKeyNote2 = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.KEYNOTE_PARAM);
						if (valueHostTypeKeyNote2 != null)
						{
							HostTypeKeyNote = Convert.ToString(valueHostTypeKeyNote2);
						}
						
						try
						{
							object valueHostComments2 = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
							if (valueHostComments2 != null)
							{
								HostComments = Convert.ToString(valueHostComments2);
							}
						}
						catch
						{
						}
					}
				}

				if (space2 != null)
				{
					_space = space2;
				}

				// If no space was found but a room was, a space is searched at the room's location
				// point.
				if (space2 == null & Room != null)
				{
					SetSpaceByRoom();
				}

				// Windows with a room always take their space from the room's point, even when a
				// space was already found, so _space, SpaceName and SpaceNumber may be replaced.
				if (Room != null && element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
				{
					SetSpaceByRoom();
				}

				// For an assembly instance, the naming category is looked up by its built-in
				// value, and members in that category are scanned.
				if (element is AssemblyInstance)
				{
					AssemblyInstance ai = element as AssemblyInstance;
					ICollection<ElementId> aiMembers = new List<ElementId>();
					aiMembers = ai.GetMemberIds();
					ElementId idCat = ai.NamingCategoryId;
					Category cat = element.Document.Settings.Categories.get_Item((BuiltInCategory)idCat.IntOrLong());

					foreach (ElementId aimember in aiMembers)
					{
						Element elem = CollectorUtils.GetElement(element.Document, aimember);
						if (elem != null && elem.Category != null)
						{
							if ((elem.Category.Id.IntOrLong() == cat.Id.IntOrLong()))
							{
								new ElementInfoCS(elem, false);
								// Level ends up as the level of the last member, in GetMemberIds
								// order, whose category equals the naming category; when no member
								// matches, the earlier Level is kept.
								Level = LevelUtils.GetLevelName(elem, false);
							}
						}
					}
				}

				// Assembly fields are filled for every element that has an assembly name
				// parameter, not only for assembly instances.
				InitializeAssemblyFields();

				try
				{
					//Nustatom gruupę
					if (GroupUtils.GetGroupID(element) != ElementId.InvalidElementId)
					{
						Group group = GroupUtils.GetGroup(element);
						if (group != null)
						{
							if (group.Id != ElementId.InvalidElementId)
							{
								// GroupID uses ElementId.ToString, not IntOrLong as HostID does.
								GroupID = group.Id.ToString();
								GroupName = group.Name;
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The system type is taken from ELEM_SYSTEM_TYPE_PARAM, then
		/// ELEM_SYSTEM_CLASSIFICATION_PARAM, then RBS_SYSTEM_CLASSIFICATION_PARAM, stopping at the
		/// first non-null value; only an ElementId value is turned into a name, through the element
		/// it points to.
		/// </summary>
		private void SetMepSystemNameAndType()
		{
			object valueSystemName = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
			
			if (valueSystemName != null)
			{
				SystemName = Convert.ToString(valueSystemName);
			}
			
			object valueSystemType = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ELEM_SYSTEM_TYPE_PARAM);
			
			if (valueSystemType == null)
			{
				valueSystemType = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ELEM_SYSTEM_CLASSIFICATION_PARAM);
				if (valueSystemType == null)
				{
					valueSystemType = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
				}
			}
			
			if (valueSystemType != null && valueSystemType is ElementId)
			{
				ElementId idSys = valueSystemType as ElementId;
				Element systemType = CollectorUtils.GetElement(_Element.Document, idSys);
				if (systemType != null)
				{
					SystemType = systemType.Name;
				}
			}
		}

		/// <summary>
		/// When both FullId values are null, as on lightweight instances, it compares element ids
		/// and document references; otherwise FullId and Id must both match, so one null and one
		/// set FullId compare unequal. The argument must be a non-null instance.
		/// </summary>
		public bool Equals(ElementInfoCS other)
		{
			if (FullId == null && other.FullId == null)
				return object.Equals(_Element?.Id, other._Element?.Id) && object.Equals(elementDocument, other.elementDocument);
			return FullId == other.FullId && Id == other.Id;
		}
		
		/// <summary>
		/// Hashes Id alone. Lightweight instances all keep Id 0, so they share one hash value and
		/// are told apart only by Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		
		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the childs list, AdditionalProperties and the
		/// Revit element references are shared with the original.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
		
		/// <summary>
		/// Five columns: Index, Element typed as Element, and FamilyName, TypeName and
		/// FamilyTypeName, which default to string.
		/// </summary>
		public static DataTable GetElementsDataStructure()
		{
			return new DataTable
			{
				Columns =
				{
					"Index",
					{
						"Element",
						typeof(Element)
					},
					"FamilyName",
					"TypeName",
					"FamilyTypeName"
				}
			};
		}
		
		/// <summary>
		/// Adds one row per element in list order; each row's index text counts from "0". With
		/// useElementNameInstead the three name columns all get the element's Name; otherwise they
		/// come from GetFamilyAndTypeInfo.
		/// </summary>
		public static DataTable GetElementsData(List<Element> elements, bool useElementNameInstead = false)
		{
			DataTable dataTable = GetElementsDataStructure();
			
			// Starts at -1 so the increment at the top of the loop gives the first row index 0.
			int rowIndex = -1;
			foreach (Element el in elements)
			{
				rowIndex++;
				
				if (useElementNameInstead)
				{
					string p1 = el.Name;
					
					dataTable.Rows.Add(new object[]
					{
						rowIndex.ToString(),
						el,
						p1,
						p1,
						p1
					});
				}
				else
				{
					string famName2 = null;
					string typeName2 = null;
					string fullName2 = null;
					Autodesk.Revit.DB.Mechanical.Space? space2 = null;
					ElementInfoUtils.GetFamilyAndTypeInfo(el, ref famName2, ref typeName2, ref fullName2, ref space2);
					
					dataTable.Rows.Add(new object[]
					{
						rowIndex.ToString(),
						el,
						famName2,
						typeName2,
						fullName2
					});
				}
			}
			
			return dataTable;
		}
		
		/// <summary>
		/// The Set* methods below each repeat one step of Init on the stored _Element, so they need
		/// a constructor that has stored the element.
		/// </summary>
		public void SetDocument()
		{
			Document = Path.GetFileName(_Element.Document.PathName);
			SetFullId();
		}

		public void SetPhase()
		{
			Phase phase = PhaseUtils.GetPhase(_Element);
			if (phase != null)
			{
				Phase = phase.Name;
			}
		}

		public void SetCategory()
		{
			if (_Element.Category != null)
			{
				Category = _Element.Category.Name;
			}
		}

		/// <summary>
		/// Repeats Init's space step, plus TypeMark, calling GetSpace with its flag set to true and
		/// no linked documents. The room fallback uses whatever Room already holds, so it works
		/// only after SetRoom or a full Init has run.
		/// </summary>
		public void SetSpace()
		{
			Autodesk.Revit.DB.Mechanical.Space space2 = null;
			if (_Element is Autodesk.Revit.DB.Mechanical.Space)
			{
				space2 = _Element as Autodesk.Revit.DB.Mechanical.Space;
			}
			
			TypeMark = ElementInfoUtils.GetTypeMarkInfo(_Element);
			
			if (_Element is Area && _Element.Location is LocationPoint)
			{
				Phase phase = PhaseUtils.GetPhase(_Element);
				
				if (phase != null)
				{
					space2 = _Element.Document.GetSpaceAtPoint(((LocationPoint)_Element.Location).Point, phase);
				}
				else
				{
					space2 = _Element.Document.GetSpaceAtPoint(((LocationPoint)_Element.Location).Point);
				}
			}
			
			if (space2 == null)
			{
				try
				{
					space2 = GetSpace(_Element, null, true);
				}
				catch
				{
				}
			}
			
			if (space2 != null)
			{
				SpaceNumber = space2.Number;
				
				Parameter par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.ROOM_NAME);
				if (par != null)
				{
					SpaceName = par.AsString();
				}
				
				par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ZONE_NAME);
				if (par != null)
				{
					ZoneName = par.AsString();
				}
			}
			
			if (space2 != null)
			{
				_space = space2;
			}
			
			if (space2 == null & Room != null)
			{
				SetSpaceByRoom();
			}
		}

		/// <summary>
		/// Repeats Init's room step. Its fallback reads _space, so calling SetSpace first lets a
		/// room come from the space; SetSpace in turn uses Room, so whichever runs first sees only
		/// what the other has stored.
		/// </summary>
		public void SetRoom()
		{
			_room = GetRoom(_Element, null, true);
			
			if (Room == null && _space != null)
			{
				if (_space.Room != null)
				{
					_room = _space.Room;
				}
				else
				{
					Parameter par = ParameterUtilsAc.GetParameter(_space, BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
					if (par != null)
					{
						RoomNumber = par.AsString();
					}
					
					Parameter par2 = ParameterUtilsAc.GetParameter(_space, BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
					if (par2 != null)
					{
						RoomName = par2.AsString();
					}
				}
			}
			
			if (Room != null)
			{
				RoomId = Room.Id.IntOrLong().ToString();
				Parameter par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_DEPARTMENT);
				
				if (par != null)
				{
					Department = par.AsString();
				}
				
				par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NAME);
				if (par != null)
				{
					RoomName = par.AsString();
				}
				
				par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NUMBER);
				if (par != null)
				{
					RoomNumber = par.AsString();
				}
			}
		}

		/// <summary>
		/// Falls back to the host's level, and runs SetHostData only when no host has been resolved
		/// yet.
		/// </summary>
		public void SetLevel()
		{
			Level = LevelUtils.GetLevelName(_Element, ref _levelObject, true);
			
			if (Level == null)
			{
				if (HostElement == null)
				{
					SetHostData();
				}
				
				if (HostElement != null)
				{
					Level = LevelUtils.GetLevelName(HostElement);
				}
			}
		}

		/// <summary>
		/// Prepends Category to whatever FamilyTypeName currently holds, so it expects SetCategory
		/// and SetFamily to have run, and each further call adds another prefix.
		/// </summary>
		public void SetFamilyType()
		{
			if (string.IsNullOrEmpty(FamilyTypeName))
			{
				FamilyTypeName = Category;
				return;
			}
			
			FamilyTypeName = Category + " : " + FamilyTypeName;
		}

		public void SetFuncionality()
		{
			Functionality = GetExternalValue(_Element);
		}

		public void SetBid_KeyNote()
		{
			object valueBid_Keynote = ParameterUtilsAc.GetParameterValue(_Element, "BID_Keynote");
			if (valueBid_Keynote != null)
			{
				BID_Keynote = Convert.ToString(valueBid_Keynote);
			}
		}

		public void SetBid_Phase()
		{
			object valueBid_Phase = ParameterUtilsAc.GetParameterValue(_Element, "BID_Phase");
			if (valueBid_Phase != null)
			{
				BID_Phase = Convert.ToString(valueBid_Phase);
			}
		}

		public void SetMark()
		{
			object valueMark = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ALL_MODEL_MARK);
			if (valueMark != null)
			{
				Mark = Convert.ToString(valueMark);
			}
		}

		public void SetSystemName()
		{
			object valueSystemName = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
			
			if (valueSystemName != null)
			{
				SystemName = Convert.ToString(valueSystemName);
			}
		}

		
		/// <summary>
		/// Same host step as in Init: it resolves the host if needed, then overwrites the host type
		/// fields through SetSomeHostFields without the fill-if-empty flag.
		/// </summary>
		public void SetHostInfo()
		{
			if (HostElement == null)
			{
				SetHostData();
			}
			
			if (HostElement != null)
			{
				object valueHostMark = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_MARK);
				if (valueHostMark != null)
				{
					HostMark = Convert.ToString(valueHostMark);
				}
				
				Element typeOfHostElement = ElementInfoUtils.GetObjectTypeAsElement(HostElement);
				
				if (typeOfHostElement != null)
				{
					SetSomeHostFields(typeOfHostElement);
					
					object valueHostTypeMark = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
					if (valueHostTypeMark != null)
					{
						HostTypeMark = Convert.ToString(valueHostTypeMark);
					}
					
					object valueHostTypeKeyNote = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.KEYNOTE_PARAM);
					if (valueHostTypeKeyNote != null)
					{
						HostTypeKeyNote = Convert.ToString(valueHostTypeKeyNote);
					}
					
					try
					{
						object valueHostComments = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
						if (valueHostComments != null)
						{
							HostComments = Convert.ToString(valueHostComments);
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Passes _space by ref, so GetFamilyAndTypeInfo may replace the stored space.
		/// </summary>
		public void SetFamily()
		{
			ElementInfoUtils.GetFamilyAndTypeInfo(_Element, ref Family, ref Type, ref FamilyTypeName, ref _space, true);
		}

		public void SetTypeMark()
		{
			TypeMark = ElementInfoUtils.GetTypeMarkInfo(_Element);
		}

		/// <summary>
		/// Runs the whole mechanical group, so space, zone and system name are refreshed along with
		/// SystemType.
		/// </summary>
		public void SetSystemType()
		{
			InitializeMechanicalFields();
		}

		/// <summary>
		/// Sets _Element and Id but not elementDocument. Groups run in a fixed order whatever flags
		/// are combined: Common, Mechanical, Architectural, BID, Host, Assembly. Because Common's
		/// level fallback may already run SetHostData, the Host group then finds HostElement set
		/// and does nothing more.
		/// </summary>
		public void InitalizeFieldsByGroups(Element element, List<Document> linkedDocuments, bool initFull, ElementFieldGroups agregatedFieldGroup)
		{
			if (element != null)
			{
				_Element = element;
				Id = element.Id.IntOrLong();
				
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Common))
				{
					InitalizeCommonFields();
				}
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Mechanical))
				{
					InitializeMechanicalFields();
				}
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Architectural))
				{
					InitializeArchitecturalFields(linkedDocuments);
				}
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.BID))
				{
					InitializeBIDFields();
				}
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Host))
				{
					InitializeHostFields();
				}
				if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Assembly))
				{
					InitializeAssemblyFields();
				}

				// Same assembly-member level rule as in Init.
				if (element is AssemblyInstance)
				{
					AssemblyInstance ai = element as AssemblyInstance;
					ICollection<ElementId> aiMembers = new List<ElementId>();
					aiMembers = ai.GetMemberIds();
					ElementId idCat = ai.NamingCategoryId;
					Category cat = element.Document.Settings.Categories.get_Item((BuiltInCategory)idCat.IntOrLong());

					foreach (ElementId aimember in aiMembers)
					{
						Element elem = CollectorUtils.GetElement(element.Document, aimember);
						if (elem != null && elem.Category != null)
						{
							if ((elem.Category.Id.IntOrLong() == cat.Id.IntOrLong()))
							{
								new ElementInfoCS(elem, false);
								Level = LevelUtils.GetLevelName(elem, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The four true flags passed to FindInserts add rectangular openings, shadows, embedded
		/// walls and shared embedded inserts to the result.
		/// </summary>
		private void InitializeHostChild()
		{
			if (_Element is HostObject)
			{
				childs = new List<Child>();
				HostObject element = _Element as HostObject;
				IList<ElementId> childIds = new List<ElementId>();
				childIds = element.FindInserts(true, true, true, true);
				
				
				foreach (ElementId curId in childIds)
				{
					Element child = CollectorUtils.GetElement(element.Document, curId);
					if (child != null)
					{
						SetChildData(child);
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a fully initialised ElementInfoCS for each insert, so each one runs the whole
		/// Init, including the room, space and host lookups.
		/// </summary>
		public List<ElementInfoCS> GetInsertsAsElementInfo()
		{
			List<ElementInfoCS> list = new List<ElementInfoCS>();
			
			if (_Element is HostObject)
			{
				HostObject element = _Element as HostObject;
				IList<ElementId> childIds = new List<ElementId>();
				childIds = element.FindInserts(true, true, true, true);
				foreach (ElementId curId in childIds)
				{
					Element child = CollectorUtils.GetElement(element.Document, curId);
					if (child != null)
					{
						ElementInfoCS ein = new ElementInfoCS(child, true);
						list.Add(ein);
					}
				}
			}
			
			return list;
		}
		
		public List<Element> GetInserts()
		{
			List<Element> list = new List<Element>();
			
			if (_Element is HostObject)
			{
				HostObject element = _Element as HostObject;
				IList<ElementId> childIds = new List<ElementId>();
				childIds = element.FindInserts(true, true, true, true);
				foreach (ElementId curId in childIds)
				{
					Element child = CollectorUtils.GetElement(element.Document, curId);
					if (child != null)
					{
						list.Add(child);
					}
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// Appends to childs, so InitializeHostChild must have created the list first; the family
		/// and type go straight into the Child's fields by ref.
		/// </summary>
		private void SetChildData(Element child)
		{
			Child curChild = new Child();
			if (child.Category != null)
			{
				curChild.ChildCategory = child.Category.Name;
			}
			
			curChild.ChildID = child.Id.IntOrLong();
			
			string fullName2 = string.Empty;
			Autodesk.Revit.DB.Mechanical.Space? space2 = null;
			ElementInfoUtils.GetFamilyAndTypeInfo(child, ref curChild.ChildFamily, ref curChild.ChildType, ref fullName2, ref space2);
			
			object valueMark = ParameterUtilsAc.GetParameterValue(child, BuiltInParameter.ALL_MODEL_MARK);
			if (valueMark != null)
			{
				curChild.ChildMark = Convert.ToString(valueMark);
			}
			
			childs.Add(curChild);
		}

		/// <summary>
		/// Same flag dispatch as InitalizeFieldsByGroups, but for an instance whose _Element is
		/// already set.
		/// </summary>
		public void InitializeGroups(List<Document> linkedDocuments, ElementFieldGroups agregatedFieldGroup)
		{
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Common))
			{
				InitalizeCommonFields();
			}
			
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Mechanical))
			{
				InitializeMechanicalFields();
			}
			
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Architectural))
			{
				InitializeArchitecturalFields(linkedDocuments);
			}
			
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.BID))
			{
				InitializeBIDFields();
			}
			
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Host))
			{
				InitializeHostFields();
			}
			
			if (agregatedFieldGroup.HasFlag(ElementFieldGroups.Assembly))
			{
				InitializeAssemblyFields();
			}
		}

		public void InitializeBIDFields()
		{
			object valueBid_Phase = ParameterUtilsAc.GetParameterValue(_Element, "BID_Phase");
			if (valueBid_Phase != null)
			{
				BID_Phase = Convert.ToString(valueBid_Phase);
			}
			
			object valueBid_Keynote = ParameterUtilsAc.GetParameterValue(_Element, "BID_Keynote");
			if (valueBid_Keynote != null)
			{
				BID_Keynote = Convert.ToString(valueBid_Keynote);
			}
		}

		public void InitializeEnergyFields()
		{
			Element element = _Element;
			Functionality = GetExternalValue(element);
		}

		/// <summary>
		/// Looks up the room first with GetRoom, then finds a space: from the element itself, from
		/// FamilyInstance.Space (exceptions ignored), or at an Area's point. It then fills room
		/// fields, using the space as a fallback room, and calls GetSpace only after that. Space
		/// name and number are filled here only through SetSpaceByRoom.
		/// </summary>
		public void InitializeArchitecturalFields(List<Document> linkedDocuments)
		{
			Element element = _Element;
			Parameter par = null;
			_room = GetRoom(element, linkedDocuments, false);
			Autodesk.Revit.DB.Mechanical.Space space2 = null;
			
			if (element is Autodesk.Revit.DB.Mechanical.Space)
			{
				space2 = element as Autodesk.Revit.DB.Mechanical.Space;
			}
			
			if (element is FamilyInstance)
			{
				FamilyInstance fi = (FamilyInstance)element;
				try
				{
					if (fi.Space != null)
					{
						space2 = fi.Space;
					}
				}
				catch (Exception)
				{
				}
			}
			
			if (element is Area && element.Location is LocationPoint)
			{
				Phase phase = PhaseUtils.GetPhase(element);
				if (phase != null)
				{
					space2 = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point, phase);
				}
				else
				{
					space2 = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point);
				}
			}

			if (Room == null && space2 != null)
			{
				if (space2.Room != null)
				{
					_room = space2.Room;
				}
				else
				{
					par = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
					if (par != null)
					{
						RoomNumber = par.AsString();
					}
					
					Parameter par2 = ParameterUtilsAc.GetParameter(space2, BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
					if (par2 != null)
					{
						RoomName = par2.AsString();
					}
				}
			}

			if (Room != null)
			{
				RoomId = Room.Id.IntOrLong().ToString();
				par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_DEPARTMENT);

				if (par != null)
				{
					Department = par.AsString();
				}
				
				
				par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NAME);
				if (par != null)
				{
					RoomName = par.AsString();
				}
				
				par = ParameterUtilsAc.GetParameter(Room, BuiltInParameter.ROOM_NUMBER);
				if (par != null)
				{
					RoomNumber = par.AsString();
				}
			}

			try
			{
				if (space2 == null)
				{
					space2 = GetSpace(element, null, false);
				}
			}
			catch (Exception)
			{
			}

			if (space2 != null)
			{
				_space = space2;
			}

			// Windows take their space from the room's point even when one was found; the next
			// check covers every element left without a space.
			if (Room != null && element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
			{
				SetSpaceByRoom();
			}

			if (space2 == null & Room != null)
			{
				SetSpaceByRoom();
			}
		}

		/// <summary>
		/// Same space search as the architectural group, but it also fills SpaceNumber, SpaceName
		/// and ZoneName. SystemType is read only from ELEM_SYSTEM_TYPE_PARAM here, without the
		/// classification fallbacks used by SetMepSystemNameAndType.
		/// </summary>
		public void InitializeMechanicalFields()
		{
			Element element = _Element;
			Autodesk.Revit.DB.Mechanical.Space space = null;
			Parameter par = null;

			if (element is Autodesk.Revit.DB.Mechanical.Space)
			{
				space = element as Autodesk.Revit.DB.Mechanical.Space;
			}
			
			if (element is FamilyInstance)
			{
				FamilyInstance fi = (FamilyInstance)element;
				try
				{
					if (fi.Space != null)
					{
						space = fi.Space;
					}
				}
				catch (Exception)
				{
				}
			}
			
			if (element is Area && element.Location is LocationPoint)
			{
				Phase phase = PhaseUtils.GetPhase(element);
				if (phase != null)
				{
					space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point, phase);
				}
				else
				{
					space = element.Document.GetSpaceAtPoint(((LocationPoint)element.Location).Point);
				}
			}

			try
			{
				if (space == null)
				{
					space = GetSpace(element, null, false);
				}
			}
			catch
			{
			}

			if (space != null)
			{
				_space = space;
			}

			if (space != null)
			{
				SpaceNumber = space.Number;
				par = ParameterUtilsAc.GetParameter(space, BuiltInParameter.ROOM_NAME);

				if (par != null)
				{
					SpaceName = par.AsString();
				}

				par = ParameterUtilsAc.GetParameter(space, BuiltInParameter.SPACE_ZONE_NAME);
				if (par != null)
				{
					ZoneName = par.AsString();
				}
			}
			else if (element is Autodesk.Revit.DB.Mechanical.Zone)
			{
				ZoneName = element.Name;
			}

			object valueSystemName = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.RBS_SYSTEM_NAME_PARAM);

			if (valueSystemName != null)
			{
				SystemName = Convert.ToString(valueSystemName);
			}

			object valueSystemType = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ELEM_SYSTEM_TYPE_PARAM);

			if (valueSystemType != null && valueSystemType is ElementId)
			{
				ElementId idSys = valueSystemType as ElementId;
				Element systemType = CollectorUtils.GetElement(_Element.Document, idSys);
				
				if (systemType != null)
				{
					SystemType = systemType.Name;
				}
			}

		}

		/// <summary>
		/// Does nothing when HostElement is already set. Otherwise it runs SetHostData and then
		/// fills mark, type mark, keynote and comments; SetSomeHostFields runs last in
		/// fill-if-empty mode.
		/// </summary>
		public void InitializeHostFields()
		{
			if (HostElement == null)
			{
				SetHostData();

				if (HostElement != null)
				{
					object valueHostMark = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_MARK);
					if (valueHostMark != null)
					{
						HostMark = Convert.ToString(valueHostMark);
					}
					
					Element typeOfHostElement = ElementInfoUtils.GetObjectTypeAsElement(HostElement);
					
					if (typeOfHostElement != null)
					{
						object valueHostTypeMark = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
						if (valueHostTypeMark != null)
						{
							HostTypeMark = Convert.ToString(valueHostTypeMark);
						}
						
						object valueHostTypeKeyNote = ParameterUtilsAc.GetParameterValue(typeOfHostElement, BuiltInParameter.KEYNOTE_PARAM);
						if (valueHostTypeKeyNote != null)
						{
							HostTypeKeyNote = Convert.ToString(valueHostTypeKeyNote);
						}
						
						try
						{
							object valueHostComments = ParameterUtilsAc.GetParameterValue(HostElement, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
							if (valueHostComments != null)
							{
								HostComments = Convert.ToString(valueHostComments);
							}
						}
						catch
						{
						}
						
						try
						{
							Element typeOfHost = ElementInfoUtils.GetObjectTypeAsElement(HostElement);
							if (typeOfHost != null)
							{
								SetSomeHostFields(typeOfHost, true);
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the level without the ref overload, so _levelObject is not set here. The space
		/// returned by GetFamilyAndTypeInfo is dropped, and FamilyTypeName gets its Category prefix
		/// as in Init.
		/// </summary>
		public void InitalizeCommonFields()
		{
			Element element = _Element;
			Id = element.Id.IntOrLong();
			
			Document = Path.GetFileName(element.Document.PathName);
			SetFullId();
			Phase phase = PhaseUtils.GetPhase(element);
			if (phase != null)
			{
				Phase = phase.Name;
			}

			if (element.Category != null)
			{
				Category = element.Category.Name;
			}

			Autodesk.Revit.DB.Mechanical.Space space2 = null;
			ElementInfoUtils.GetFamilyAndTypeInfo(element, ref Family, ref Type, ref FamilyTypeName, ref space2);
			TypeMark = ElementInfoUtils.GetTypeMarkInfo(element);
			
			Level = LevelUtils.GetLevelName(_Element);
			
			if (Level == null)
			{
				SetHostData();
				
				if (HostElement != null)
				{
					Level = LevelUtils.GetLevelName(HostElement);
				}
			}
			
			if (string.IsNullOrEmpty(FamilyTypeName))
			{
				FamilyTypeName = Category;
			}
			else
			{
				FamilyTypeName = Category + " : " + FamilyTypeName;
			}

			object valueMark = ParameterUtilsAc.GetParameterValue(_Element, BuiltInParameter.ALL_MODEL_MARK);
			if (valueMark != null)
			{
				Mark = Convert.ToString(valueMark);
			}
		}

		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
			}
		}

		/// <summary>
		/// Plain concatenation with no separator spaces; a null part becomes empty, so a null
		/// Family with Type "T" gives ":T".
		/// </summary>
		public string FamilyAndType
		{
			get
			{
				return Family + ":" + Type;
			}
		}

		public string Family_And_Type
		{
			get
			{
				return Family + " : " + Type;
			}
		}

		/// <summary>
		/// Joins family, type, category and document file name with colons, giving one composite
		/// text key per element.
		/// </summary>
		public string FamilyAndTypeAndCategoryAndDocument
		{
			get
			{
				return Family + ":" + Type + ":" + Category + ":" + Document;
			}
		}

		public Room Room
		{
			get
			{
				return _room;
			}
			set
			{
				_room = value;
			}
		}

		public Floor Floor
		{
			get
			{
				return _floor;
			}
			set
			{
				_floor = value;
			}
		}

		public Autodesk.Revit.DB.Mechanical.Space Space
		{
			get
			{
				return _space;
			}
			set
			{
				_space = value;
			}
		}

		public Element Element
		{
			get
			{
				return _Element;
			}
		}

		public Level LevelObject
		{
			get
			{
				return _levelObject;
			}
		}

		public Document ElementDocument
		{
			get
			{
				return elementDocument;
			}
		}

		public Element HostElement
		{
			get
			{
				return _HostElement;
			}
			set
			{
				_HostElement = value;
			}
		}

		/// <summary>
		/// UniqueId plus "_" plus the document title; a missing element gives "", and a null title
		/// leaves a trailing underscore.
		/// </summary>
		public string UniqueIdAndDocumentName
		{
			get
			{
				try
				{
					if(Element != null)
					{
						return Element.UniqueId+"_"+Element.Document?.Title;
					}
					else
					{
						return "";
					}
				}
				catch
				{
				}
				return "";
			}
		}
		
		/// <summary>
		/// If _Element is null or its document cannot be read, the exception is swallowed and
		/// FullId keeps its previous value.
		/// </summary>
		public void SetFullId()
		{
			try
			{
				FullId = _Element.Id.IntOrLong().ToString() + "-" + _Element.Document.PathName;
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Works only for rooms placed by a LocationPoint. The space is searched at that point in
		/// the element's document without a phase, and SpaceName and SpaceNumber are copied while
		/// ZoneName is left as is.
		/// </summary>
		private void SetSpaceByRoom()
		{
			try
			{
				LocationPoint lp = Room.Location as LocationPoint;
				if (lp != null)
				{
					Autodesk.Revit.DB.Mechanical.Space space = Element.Document.GetSpaceAtPoint(lp.Point);
					if (space != null)
					{
						_space = space;
						Parameter par = ParameterUtilsAc.GetParameter(space, BuiltInParameter.ROOM_NAME);
						
						if (par != null)
						{
							SpaceName = par.AsString();
						}
						
						SpaceNumber = space.Number;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Finds the host in stages and stops as soon as HostFamily or HostType is known. It tries
		/// the HOST_ID_PARAM parameter first, then a rule chosen by the element's kind. After that
		/// it splits the direct host family name parameter, and finally reads a parameter named
		/// "HostID" when HostElement is still null. Fabric sheets and rebar containers are always
		/// handled last. An exception escaping any stage ends the remaining stages through the
		/// outer catch.
		/// </summary>
		private void SetHostData()
		{
			try
			{
				Parameter par = null;
				{
					// When HOST_ID_PARAM exists, its element id is resolved in the same document
					// and copied into every host field.
					par = ParameterUtilsAc.GetParameter(Element, BuiltInParameter.HOST_ID_PARAM);
					if (par != null)
					{
						Element host = CollectorUtils.GetElement(Element.Document, par.AsElementId());
						SetHostFieldsFromHostElement(host);
					}
				}

				// The kind-specific search runs only while both family and type of the host are
				// unknown.
				if (HostFamily == null && HostType == null)
				{
					try
					{
						// For nested family instances, the parent family instance is used as host
						// before FamilyInstance.Host is considered.
						if (Element is FamilyInstance)
						{
							FamilyInstance fi = Element as FamilyInstance;
							
							if (fi.SuperComponent != null)
							{
								Element superE = fi.SuperComponent;
								// A parent that is not a FamilyInstance is ignored, leaving the
								// Host check below to decide.
								if (superE is FamilyInstance)
								{
									HostID = superE.Id.IntOrLong().ToString();
									HostElement = superE;
									HostCategory = superE.Category.Name;
									SetDataFromHost(HostElement);
								}
							}

							if (HostFamily == null && HostType == null)
							{
								if (fi.Host != null)
								{
									HostID = fi.Host.Id.IntOrLong().ToString();
									HostElement = fi.Host;
									HostCategory = fi.Host.Category.Name;
									string fullName2 = string.Empty;
									Autodesk.Revit.DB.Mechanical.Space? space2 = null;
									// Writes HostFamily and HostType directly; the full name and
									// space outputs are thrown away.
									ElementInfoUtils.GetFamilyAndTypeInfo(fi.Host, ref HostFamily, ref HostType, ref fullName2, ref space2);
									
									try
									{
										// Each host value is filled only while still empty, so a
										// value found in an earlier stage is kept.
										if (string.IsNullOrEmpty(HostMark))
										{
											Parameter parHostMark = ParameterUtilsAc.GetParameter(fi.Host, BuiltInParameter.ALL_MODEL_MARK);
											
											if (parHostMark != null)
											{
												HostMark = parHostMark.AsString();
											}
										}
									}
									catch
									{
									}
									
									try
									{
										if (string.IsNullOrEmpty(HostTypeMark))
										{
											Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(fi.Host);
											if (typeElement != null)
											{
												Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
												
												if (parHostTypeMark != null)
												{
													HostTypeMark = parHostTypeMark.AsString();
												}
											}
										}
									}
									catch
									{
									}
									
									try
									{
										if (string.IsNullOrEmpty(HostTypeKeyNote))
										{
											Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(fi.Host);
											if (typeElement != null)
											{
												Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
												
												if (parHostKeyNote != null)
												{
													HostTypeKeyNote = parHostKeyNote.AsString();
												}
											}
										}
									}
									catch
									{
									}
									
									try
									{
										Element host = ElementInfoUtils.GetObjectTypeAsElement(fi.Host);
										if (host != null)
										{
											SetSomeHostFields(host, true);
										}
									}
									catch
									{
									}
									
									try
									{
										if (string.IsNullOrEmpty(HostComments))
										{
											if (fi.Host != null)
											{
												Parameter parHostComments = ParameterUtilsAc.GetParameter(fi.Host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
												if (parHostComments != null)
												{
													HostComments = parHostComments.AsString();
												}
											}
										}
									}
									catch
									{
									}
								}
							}
						}
						else if (Element is Autodesk.Revit.DB.Opening)
						{
							// An Opening uses its Host property with the same fill-if-empty steps.
							Autodesk.Revit.DB.Opening or1 = Element as Autodesk.Revit.DB.Opening;
							
							if (or1.Host != null)
							{
								HostID = or1.Host.Id.IntOrLong().ToString();
								HostElement = or1.Host;
								HostCategory = or1.Host.Category.Name;
								string fullName2 = string.Empty;
								Autodesk.Revit.DB.Mechanical.Space? space2 = null;
								ElementInfoUtils.GetFamilyAndTypeInfo(or1.Host, ref HostFamily, ref HostType, ref fullName2, ref space2);
								
								try
								{
									if (string.IsNullOrEmpty(HostMark))
									{
										Parameter parHostMark = ParameterUtilsAc.GetParameter(or1.Host, BuiltInParameter.ALL_MODEL_MARK);
										if (parHostMark != null)
										{
											HostMark = parHostMark.AsString();
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeMark))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(or1.Host);
										if (typeElement != null)
										{
											Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
											if (parHostTypeMark != null)
											{
												HostTypeMark = parHostTypeMark.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeKeyNote))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(or1.Host);
										if (typeElement != null)
										{
											Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
											if (parHostKeyNote != null)
											{
												HostTypeKeyNote = parHostKeyNote.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									Element host = ElementInfoUtils.GetObjectTypeAsElement(or1.Host);
									if (host != null)
									{
										SetSomeHostFields(host, true);
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostComments))
									{
										if (or1.Host != null)
										{
											Parameter parHostComments = ParameterUtilsAc.GetParameter(or1.Host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
											if (parHostComments != null)
											{
												HostComments = parHostComments.AsString();
											}
										}
									}
								}
								catch
								{
								}
							}
						}
						else if (Element is Autodesk.Revit.DB.DividedSurface)
						{
							// A DividedSurface uses its Host property with the same fill-if-empty
							// steps.
							Autodesk.Revit.DB.DividedSurface ds = Element as Autodesk.Revit.DB.DividedSurface;
							
							if (ds.Host != null)
							{
								HostID = ds.Host.Id.IntOrLong().ToString();
								HostElement = ds.Host;
								HostCategory = ds.Host.Category.Name;
								string fullName2 = string.Empty;
								Autodesk.Revit.DB.Mechanical.Space? space2 = null;
								ElementInfoUtils.GetFamilyAndTypeInfo(ds.Host, ref HostFamily, ref HostType, ref fullName2, ref space2);
								
								try
								{
									if (string.IsNullOrEmpty(HostMark))
									{
										Parameter parHostMark = ParameterUtilsAc.GetParameter(ds.Host, BuiltInParameter.ALL_MODEL_MARK);
										if (parHostMark != null)
										{
											HostMark = parHostMark.AsString();
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeMark))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(ds.Host);
										if (typeElement != null)
										{
											Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
											if (parHostTypeMark != null)
											{
												HostTypeMark = parHostTypeMark.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeKeyNote))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(ds.Host);
										if (typeElement != null)
										{
											Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
											if (parHostKeyNote != null)
											{
												HostTypeKeyNote = parHostKeyNote.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									Element host = ElementInfoUtils.GetObjectTypeAsElement(ds.Host);
									if (host != null)
									{
										SetSomeHostFields(host, true);
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostComments))
									{
										if (ds.Host != null)
										{
											Parameter parHostComments = ParameterUtilsAc.GetParameter(ds.Host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
											if (parHostComments != null)
											{
												HostComments = parHostComments.AsString();
											}
										}
									}
								}
								catch
								{
								}
							}
						}
						else if (Element is Autodesk.Revit.DB.Structure.Rebar)
						{
							// For rebar, the host comes from RebarUtils.GetHost.
							Element host = RebarUtils.GetHost(Element as Autodesk.Revit.DB.Structure.Rebar);
							
							if (host != null)
							{
								HostID = host.Id.IntOrLong().ToString();
								HostElement = host;
								HostCategory = host.Category.Name;
								string fullName2 = string.Empty;
								Autodesk.Revit.DB.Mechanical.Space? space2 = null;
								ElementInfoUtils.GetFamilyAndTypeInfo(host, ref HostFamily, ref HostType, ref fullName2, ref space2);
								try
								{
									if (string.IsNullOrEmpty(HostMark))
									{
										Parameter parHostMark = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_MARK);
										if (parHostMark != null)
										{
											HostMark = parHostMark.AsString();
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeMark))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
										if (typeElement != null)
										{
											Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
											if (parHostTypeMark != null)
											{
												HostTypeMark = parHostTypeMark.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeKeyNote))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
										if (typeElement != null)
										{
											Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
											if (parHostKeyNote != null)
											{
												HostTypeKeyNote = parHostKeyNote.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									Element hostt = ElementInfoUtils.GetObjectTypeAsElement(host);
									if (hostt != null)
									{
										SetSomeHostFields(hostt, true);
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostComments))
									{
										if (host != null)
										{
											Parameter parHostComments = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
											if (parHostComments != null)
											{
												HostComments = parHostComments.AsString();
											}
										}
									}
								}
								catch
								{
								}
							}
						}
						else if (Element is DetailCurve)
						{
							// A detail curve treats its owner view as the host, and both HostMark
							// and HostTypeMark are set to the view name, overwriting earlier
							// values.
							try
							{
								DetailCurve mc = Element as DetailCurve;
								Autodesk.Revit.DB.View view = CollectorUtils.GetElement(Element.Document, mc.OwnerViewId) as Autodesk.Revit.DB.View;
								
								if (view != null)
								{
									HostID = view.Id.IntOrLong().ToString();
									HostElement = view;
									HostCategory = view.Category.Name;
									string fullName2 = string.Empty;
									Autodesk.Revit.DB.Mechanical.Space? space2 = null;
									ElementInfoUtils.GetFamilyAndTypeInfo(view, ref HostFamily, ref HostType, ref fullName2, ref space2);
									HostMark = view.Name;
									HostTypeMark = view.Name;
									
									if (string.IsNullOrEmpty(HostComments))
									{
										try
										{
											HostComments = ParameterUtilsAc.GetParameterValueString(view, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
										}
										catch
										{
										}
									}
									
									try
									{
										Element host = ElementInfoUtils.GetObjectTypeAsElement(view);
										if (host != null)
										{
											SetSomeHostFields(host, true);
										}
									}
									catch
									{
									}
								}
							}
							catch
							{
							}
						}
						else if (Element is ModelCurve)
						{
							// A model curve treats its level as the host, using _levelObject when
							// already known and otherwise LevelUtils.GetLevel; both marks become
							// the level name.
							try
							{
								Level level = LevelObject;
								if (level == null)
								{
									level = LevelUtils.GetLevel(Element);
								}
								
								if (level != null)
								{
									HostID = level.Id.IntOrLong().ToString();
									HostElement = level;
									HostCategory = level.Category.Name;
									string fullName2 = string.Empty;
									Autodesk.Revit.DB.Mechanical.Space? space2 = null;
									ElementInfoUtils.GetFamilyAndTypeInfo(level, ref HostFamily, ref HostType, ref fullName2, ref space2);
									HostMark = level.Name;
									HostTypeMark = level.Name;
									
									if (string.IsNullOrEmpty(HostComments))
									{
										try
										{
											HostComments = ParameterUtilsAc.GetParameterValueString(level, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
										}
										catch
										{
										}
									}
									
									try
									{
										Element host = ElementInfoUtils.GetObjectTypeAsElement(level);
										if (host != null)
										{
											SetSomeHostFields(host, true);
										}
									}
									catch
									{
									}
								}
							}
							catch
							{
							}
						}
						else if (Element is InsulationLiningBase)
						{
							// Insulation or lining takes the MEP curve found by MepCurveUtils as
							// host, while HostID comes from HostElementId.
							try
							{
								InsulationLiningBase or = Element as InsulationLiningBase;
								
								if (or != null)
								{
									if (or.HostElementId != null)
									{
										MEPCurve hostMepCurve = MepCurveUtils.GetMepCurveElement(or);
										if (hostMepCurve != null)
										{
											HostID = or.HostElementId.IntOrLong().ToString();
											HostElement = hostMepCurve;
											HostCategory = hostMepCurve.Category.Name;
											string fullName2 = string.Empty;
											Autodesk.Revit.DB.Mechanical.Space? space2 = null;
											ElementInfoUtils.GetFamilyAndTypeInfo(hostMepCurve, ref HostFamily, ref HostType, ref fullName2, ref space2);
											
											try
											{
												if (string.IsNullOrEmpty(HostMark))
												{
													Parameter parHostMark = ParameterUtilsAc.GetParameter(hostMepCurve, BuiltInParameter.ALL_MODEL_MARK);
													if (parHostMark != null)
													{
														HostMark = parHostMark.AsString();
													}
												}
											}
											catch
											{
											}
											
											try
											{
												if (string.IsNullOrEmpty(HostTypeMark))
												{
													Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(hostMepCurve);
													if (typeElement != null)
													{
														Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
														if (parHostTypeMark != null)
														{
															HostTypeMark = parHostTypeMark.AsString();
														}
													}
												}
											}
											catch
											{
											}
											
											try
											{
												if (string.IsNullOrEmpty(HostTypeKeyNote))
												{
													Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(hostMepCurve);
													if (typeElement != null)
													{
														Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
														if (parHostKeyNote != null)
														{
															HostTypeKeyNote = parHostKeyNote.AsString();
														}
													}
												}
											}
											catch
											{
											}
											
											try
											{
												Element host = ElementInfoUtils.GetObjectTypeAsElement(hostMepCurve);
												if (host != null)
												{
													SetSomeHostFields(host, true);
												}
											}
											catch
											{
											}
											
											try
											{
												if (string.IsNullOrEmpty(HostComments))
												{
													if (hostMepCurve != null)
													{
														Parameter parHostComments = ParameterUtilsAc.GetParameter(hostMepCurve, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
														if (parHostComments != null)
														{
															HostComments = parHostComments.AsString();
														}
													}
												}
											}
											catch
											{
											}
										}
									}
								}
							}
							catch
							{
							}
						}
						else if (Element is SpatialElement)
						{
							// A room, space or area treats its level as the host.
							if (_levelObject == null)
							{
								_levelObject = LevelUtils.GetLevel(Element);
							}

							if (_levelObject != null)
							{
								try
								{
									// Builds a fully initialised ElementInfoCS for the level just
									// to reach its element, so Init also runs on the level.
									ElementInfoCS level = new ElementInfoCS(_levelObject, true);
									
									if (level != null)
									{
										HostID = level._Element.Id.IntOrLong().ToString();
										HostElement = level._Element;
										HostCategory = level._Element.Category.Name;

										string fullName2 = string.Empty;
										Autodesk.Revit.DB.Mechanical.Space? space2 = null;
										ElementInfoUtils.GetFamilyAndTypeInfo(level._Element, ref HostFamily, ref HostType, ref fullName2, ref space2);

										try
										{
											if (string.IsNullOrEmpty(HostMark))
											{
												Parameter parHostMark = ParameterUtilsAc.GetParameter(level._Element, BuiltInParameter.ALL_MODEL_MARK);
												if (parHostMark != null)
												{
													HostMark = parHostMark.AsString();
												}
											}
										}
										catch
										{
										}
										
										try
										{
											if (string.IsNullOrEmpty(HostTypeMark))
											{
												Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(level._Element);
												if (typeElement != null)
												{
													Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
													if (parHostTypeMark != null)
													{
														HostTypeMark = parHostTypeMark.AsString();
													}
												}
											}
										}
										catch
										{
										}
										
										try
										{
											if (string.IsNullOrEmpty(HostTypeKeyNote))
											{
												Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(level._Element);
												if (typeElement != null)
												{
													Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
													if (parHostKeyNote != null)
													{
														HostTypeKeyNote = parHostKeyNote.AsString();
													}
												}
											}
										}
										catch
										{
										}
										
										try
										{
											Element host = ElementInfoUtils.GetObjectTypeAsElement(level._Element);
											if (host != null)
											{
												SetSomeHostFields(host, true);
											}
										}
										catch
										{
										}
										
										try
										{
											if (string.IsNullOrEmpty(HostComments))
											{
												if (level._Element != null)
												{
													Parameter parHostComments = ParameterUtilsAc.GetParameter(level._Element, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
													if (parHostComments != null)
													{
														HostComments = parHostComments.AsString();
													}
												}
											}
										}
										catch
										{
										}
									}
								}
								catch
								{
								}
							}
						}
						else if (Element is Part)
						{
							// A Part's host comes from PartUtilities.GetPartsHost.
							Element host = PartUtilities.GetPartsHost(Element as Part);
							if (host != null)
							{
								HostID = host.Id.IntOrLong().ToString();
								HostElement = host;
								HostCategory = host.Category.Name;
								string fullName2 = string.Empty;
								Autodesk.Revit.DB.Mechanical.Space? space2 = null;
								ElementInfoUtils.GetFamilyAndTypeInfo(host, ref HostFamily, ref HostType, ref fullName2, ref space2);
								
								try
								{
									if (string.IsNullOrEmpty(HostMark))
									{
										Parameter parHostMark = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_MARK);
										if (parHostMark != null)
										{
											HostMark = parHostMark.AsString();
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeMark))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
										if (typeElement != null)
										{
											Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
											if (parHostTypeMark != null)
											{
												HostTypeMark = parHostTypeMark.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostTypeKeyNote))
									{
										Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
										if (typeElement != null)
										{
											Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
											if (parHostKeyNote != null)
											{
												HostTypeKeyNote = parHostKeyNote.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									if (string.IsNullOrEmpty(HostComments))
									{
										if (host != null)
										{
											Parameter parHostComments = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
											if (parHostComments != null)
											{
												HostComments = parHostComments.AsString();
											}
										}
									}
								}
								catch
								{
								}
								
								try
								{
									Element hostt = ElementInfoUtils.GetObjectTypeAsElement(host);
									if (hostt != null)
									{
										SetSomeHostFields(hostt, true);
									}
								}
								catch
								{
								}
							}
						}
						else if (Element is FabricationPart)
						{
							// For a fabrication part, the host is the element named in its hosted
							// info.
							HostElement = Element.Document.GetElement((Element as FabricationPart)?.GetHostedInfo()?.HostId);
							if (HostElement != null)
							{
								SetDataFromHost(HostElement);
							}
						}
					}
					catch (Exception)
					{
					}
				}
				
				// Splits the direct host family name text on ':' and accepts exactly two parts;
				// for example, "Basic Wall : Generic 200" gives HostFamily "Basic Wall" and
				// HostType "Generic 200", and any other count of colons leaves both null.
				if (HostFamily == null && HostType == null)
				{
					try
					{
						par = ParameterUtilsAc.GetParameter(Element, BuiltInParameter.ELEM_DIRECT_HOST_FAMILY_NAME_PARAM);
						if (par != null)
						{
							string[] arr = par.AsString().Split(':');
							if (arr.Length == 2)
							{
								HostFamily = arr[0].Trim();
								HostType = arr[1].Trim();
							}
						}
					}
					catch (Exception)
					{
					}
				}
				
				if (HostElement == null)
				{
					// Reads the integer parameter named "HostID"; a positive value is kept as
					// HostID even when no element with that id exists in the document.
					par = ParameterUtilsAc.GetParameter(Element, "HostID");
					if (par != null)
					{
						int hostId = par.AsInteger();
						if (hostId > 0)
						{
							this.HostID = hostId.ToString();
							Element element = CollectorUtils.GetElement(Element.Document, (long)hostId);
							if (element != null)
							{
								HostElement = element;
							}
						}
					}
				}
				
				// Fabric sheets and rebar containers reach this step even when a host was already
				// found, so HostID, HostElement and HostCategory are reassigned from their own
				// host id.
				if (Element is Autodesk.Revit.DB.Structure.FabricSheet)
				{
					Element host = CollectorUtils.GetElement(Element.Document, (Element as Autodesk.Revit.DB.Structure.FabricSheet).HostId);
					SetHostFieldsFromHostElement(host);
				}
				if (Element is RebarContainer)
				{
					Element host = CollectorUtils.GetElement(Element.Document, (Element as RebarContainer).GetHostId());
					SetHostFieldsFromHostElement(host);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Copies family, type, mark, type mark, keynote, comments and type fields from the given
		/// host, each in its own try so one failure does not stop the rest. HostID, HostElement and
		/// HostCategory are left to the caller.
		/// </summary>
		private void SetDataFromHost(Element host)
		{
			string fullName2 = string.Empty;
			Autodesk.Revit.DB.Mechanical.Space? space2 = null;
			ElementInfoUtils.GetFamilyAndTypeInfo(host, ref HostFamily, ref HostType, ref fullName2, ref space2);
			
			try
			{
				if (string.IsNullOrEmpty(HostMark))
				{
					Parameter parHostMark = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_MARK);
					if (parHostMark != null)
					{
						HostMark = parHostMark.AsString();
					}
				}
			}
			catch
			{
			}
			
			try
			{
				if (string.IsNullOrEmpty(HostTypeMark))
				{
					Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
					if (typeElement != null)
					{
						Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
						if (parHostTypeMark != null)
						{
							HostTypeMark = parHostTypeMark.AsString();
						}
					}
				}
			}
			catch
			{
			}
			
			try
			{
				if (string.IsNullOrEmpty(HostTypeKeyNote))
				{
					Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
					if (typeElement != null)
					{
						Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
						if (parHostKeyNote != null)
						{
							HostTypeKeyNote = parHostKeyNote.AsString();
						}
					}
				}
			}
			catch
			{
			}
			
			try
			{
				if (string.IsNullOrEmpty(HostComments))
				{
					if (host != null)
					{
						Parameter parHostComments = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
						
						if (parHostComments != null)
						{
							HostComments = parHostComments.AsString();
						}
					}
				}
			}
			catch
			{
			}
			
			try
			{
				Element hostt = ElementInfoUtils.GetObjectTypeAsElement(host);
				
				if (hostt != null)
				{
					SetSomeHostFields(hostt, true);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Ignores a null host. Otherwise it sets HostID, HostElement and HostCategory, then the
		/// same fill-if-empty values as SetDataFromHost; if reading the category name throws, only
		/// SetHostData's outer catch stops it, and the later stages are skipped.
		/// </summary>
		private void SetHostFieldsFromHostElement(Element host)
		{
			if (host != null)
			{
				HostID = host.Id.IntOrLong().ToString();
				HostElement = host;
				HostCategory = host.Category.Name;
				string fullName2 = string.Empty;
				Autodesk.Revit.DB.Mechanical.Space? space2 = null;
				ElementInfoUtils.GetFamilyAndTypeInfo(host, ref HostFamily, ref HostType, ref fullName2, ref space2);
				
				try
				{
					if (string.IsNullOrEmpty(HostMark))
					{
						Parameter par2 = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_MARK);
						if (par2 != null)
						{
							HostMark = par2.AsString();
						}
					}
				}
				catch
				{
				}
				
				try
				{
					if (string.IsNullOrEmpty(HostTypeMark))
					{
						Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
						if (typeElement != null)
						{
							Parameter parHostTypeMark = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.ALL_MODEL_TYPE_MARK);
							if (parHostTypeMark != null)
							{
								HostTypeMark = parHostTypeMark.AsString();
							}
						}
					}
				}
				catch
				{
				}
				
				try
				{
					if (string.IsNullOrEmpty(HostTypeKeyNote))
					{
						Element typeElement = ElementInfoUtils.GetObjectTypeAsElement(host);
						if (typeElement != null)
						{
							Parameter parHostKeyNote = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.KEYNOTE_PARAM);
							if (parHostKeyNote != null)
							{
								HostTypeKeyNote = parHostKeyNote.AsString();
							}
						}
					}
				}
				catch
				{
				}
				
				try
				{
					if (string.IsNullOrEmpty(HostComments))
					{
						if (host != null)
						{
							Parameter parHostComments = ParameterUtilsAc.GetParameter(host, BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
							
							if (parHostComments != null)
							{
								HostComments = parHostComments.AsString();
							}
						}
					}
				}
				catch
				{
				}
				
				try
				{
					Element typeOfHost = ElementInfoUtils.GetObjectTypeAsElement(host);
					
					if (typeOfHost != null)
					{
						SetSomeHostFields(typeOfHost, true);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// With setOnlyIfEmpty false, all five type fields are overwritten, possibly with null.
		/// With true, only null or empty fields are read. A single try covers all assignments, so
		/// an exception leaves the remaining fields untouched.
		/// </summary>
		private void SetSomeHostFields(Element host, bool setOnlyIfEmpty = false)
		{
			try
			{
				{
					if (setOnlyIfEmpty == false)
					{
						HostTypeDescription = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.ALL_MODEL_DESCRIPTION);
						HostTypeFireRating = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.DOOR_FIRE_RATING);
						// The parameter identifiers for assembly code and assembly description
						// come from ParameterUtilsAc helpers rather than fixed built-in values.
						HostTypeAssemblyCode = ParameterUtilsAc.GetParameterValueString(host, ParameterUtilsAc.GetAssemblyCode());
						HostTypeAssemblyDescription = ParameterUtilsAc.GetParameterValueString(host, ParameterUtilsAc.GetAssemblyDescription());
						HostTypeManufacturer = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.ALL_MODEL_MANUFACTURER);
					}
					else
					{
						if (string.IsNullOrEmpty(HostTypeDescription))
						{
							HostTypeDescription = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.ALL_MODEL_DESCRIPTION);
						}
						
						if (string.IsNullOrEmpty(HostTypeFireRating))
						{
							HostTypeFireRating = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.DOOR_FIRE_RATING);
						}
						
						if (string.IsNullOrEmpty(HostTypeAssemblyCode))
						{
							HostTypeAssemblyCode = ParameterUtilsAc.GetParameterValueString(host, ParameterUtilsAc.GetAssemblyCode());
						}
						
						if (string.IsNullOrEmpty(HostTypeAssemblyDescription))
						{
							HostTypeAssemblyDescription = ParameterUtilsAc.GetParameterValueString(host, ParameterUtilsAc.GetAssemblyDescription());
						}
						
						if (string.IsNullOrEmpty(HostTypeManufacturer))
						{
							HostTypeManufacturer = ParameterUtilsAc.GetParameterValueString(host, BuiltInParameter.ALL_MODEL_MANUFACTURER);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates the property bag on first use and defers to AddOrRefreshItem for insert or
		/// update; exceptions are swallowed.
		/// </summary>
		public void AddOrRefreshAdditionalProperty(string key, object value)
		{
			try
			{
				if (AdditionalProperties == null)
				{
					AdditionalProperties = new AdditionalObjects();
				}
				
				AdditionalProperties.AddOrRefreshItem(key, value);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reads the element's assembly name and then scans every assembly instance in the document
		/// with that Name; if several match, the last one in collector order sets the fields.
		/// Category, id, type name and mark need a naming category id, while the family comes from
		/// the assembly type's SYMBOL_FAMILY_NAME_PARAM.
		/// </summary>
		private void InitializeAssemblyFields()
		{
			Parameter parAssembly = ParameterUtilsAc.GetParameter(_Element, BuiltInParameter.ELEM_ASSEMBLY_NAME_PARAM);
			
			if (parAssembly != null)
			{
				try
				{
					string aiNameToFind = parAssembly.AsString();
					
					FilteredElementCollector aiC = new FilteredElementCollector(_Element.Document);
					
					// Collects all assembly instances again on each call, so the cost grows with
					// the number of assemblies for every element processed.
					IList<Element> aiIst = aiC.OfCategory(BuiltInCategory.OST_Assemblies).WhereElementIsNotElementType().ToElements();
					
					foreach (Element e in aiIst)
					{
						if (e.Name == aiNameToFind)
						{
							if (e is AssemblyInstance)
							{
								AssemblyInstance ai = e as AssemblyInstance;
								ElementId idCat = ai.NamingCategoryId;
								if (idCat != null)
								{
									Category cat = _Element.Document.Settings.Categories.get_Item((BuiltInCategory)idCat.IntOrLong());
									AssemblyCategory = cat.Name;
									AssemblyID = ai.Id.ToString();
									AssemblyType = ai.AssemblyTypeName;
									
									object valueMark = ParameterUtilsAc.GetParameterValue(ai, BuiltInParameter.ALL_MODEL_MARK);
									if (valueMark != null)
									{
										AssemblyMark = Convert.ToString(valueMark);
									}
								}
								
								Parameter parApiD = ParameterUtilsAc.GetParameter(ai, BuiltInParameter.ELEM_TYPE_PARAM);
								
								if (parApiD != null)
								{
									Parameter parFam = null;

									ElementId id = parApiD.AsElementId();
									Element elem = CollectorUtils.GetElement(ai.Document, id);
									if (elem != null)
									{
										parFam = ParameterUtilsAc.GetParameter(elem, BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
										if (parFam != null)
										{
											AssemblyFamily = parFam.AsString();
										}
									}
								}
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		
		/// <summary>
		/// Reads FUNCTION_PARAM from the element's type, or from the element itself when it has no
		/// type id (InvalidElementId is -1). Doors and windows inherit from their host, and area or
		/// room separation lines are judged by rooms on both sides. It returns null when nothing
		/// applies or an exception occurs.
		/// </summary>
		public string GetExternalValue(Element element)
		{
			Element tego = ElementInfoUtils.GetObjectTypeAsElement(element);
			
			if (tego == null)
			{
				if (element.GetTypeId().IntOrLong() == -1)
				{
					tego = element;
				}
			}
			
			string functionality = null;
			
			try
			{
				Parameter par = null;
				if (tego != null)
				{
					par = ParameterUtilsAc.GetParameter(tego, BuiltInParameter.FUNCTION_PARAM);
				}
				
				if (par != null)
				{
					// The stored integer is cast to WallFunction and named; 0 gives "Interior" and
					// 1 gives "Exterior".
					functionality = ((WallFunction)par.AsInteger()).ToString();
				}
				else
				{
					if (element is FamilyInstance)
					{
						FamilyInstance fi = element as FamilyInstance;
						
						if (fi != null)
						{
							if (fi.Category != null)
							{
								// A door or window first asks for its host's value by recursion.
								// In an exterior host it is Exterior unless both FromRoom and
								// ToRoom exist and both have a positive integer parameter named
								// "Šilta patalpa", in which case it is Interior.
								if (fi.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors || fi.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
								{
									if (fi.Host != null)
									{
										string funcHost = GetExternalValue(fi.Host);
										if (funcHost == WallFunction.Exterior.ToString())
										{
											//no fromRoom ar no toRoom
											if (fi.FromRoom == null || fi.ToRoom == null)
											{
												functionality = WallFunction.Exterior.ToString();
											}
											else
											{
												Parameter parFrom = ParameterUtilsAc.GetParameter(fi.FromRoom,"Šilta patalpa");
												Parameter parTo = ParameterUtilsAc.GetParameter(fi.ToRoom, "Šilta patalpa");
												
												if (parFrom != null && parTo != null)
												{
													if (parFrom.AsInteger() > 0 && parTo.AsInteger() > 0)
													{
														functionality = WallFunction.Interior.ToString();
													}
													else
													{
														functionality = WallFunction.Exterior.ToString();
													}
												}
												else
												{
													functionality = WallFunction.Exterior.ToString();
												}
											}
										}
									}
									
									// When the host rule gave nothing, a door or window in a roof
									// counts as Exterior and anything else as Interior.
									if (functionality == null)
									{
										if (fi.Host != null && fi.Host.Category != null && fi.Host.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs)
										{
											functionality = WallFunction.Exterior.ToString();
										}
										else 
										{
											functionality = WallFunction.Interior.ToString();
										}
									}
								}
							}
						}
					}
				}
				
				if (functionality == null)
				{
					// For a straight area scheme line or room separation line, the direction is
					// crossed with the Z axis to get a horizontal normal, and rooms are probed one
					// unit either side of the midpoint. For a line running along X, the cross
					// product is (0,-1,0), so the probes are the midpoint minus and plus one unit
					// in Y.
					if (element is ModelLine && element.Category != null)
					{
						if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_AreaSchemeLines || element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_RoomSeparationLines)
						{
							ModelLine ml = element as ModelLine;
							
							if (ml.GeometryCurve is Line)
							{
								Line line = ml.GeometryCurve as Line;
								XYZ dir = VectorUtils.GetVectorOfCurve(line);
								XYZ vUp = new XYZ(0, 0, 1);
								XYZ crossVect = dir.CrossProduct(vUp);
								XYZ mid = CurveUtils.GetMiddlePointOfCurve(line);
								XYZ p1 = mid + crossVect*1;
								Room r1 = null;
								r1 = ml.Document.GetRoomAtPoint(p1);
								p1 = mid + crossVect*-1;
								Room r2 = ml.Document.GetRoomAtPoint(p1);
								// If either probe finds no room, the localised exterior label is
								// returned; these labels are localised strings, unlike the
								// WallFunction names above.
								if (r2 == null | r1 == null)
								{
									return Ac.Mui.Localization.GetString("labelExterior");
								}
								else
								{
									return Ac.Mui.Localization.GetString("labelInterior");
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			
			return functionality;
		}

		/// <summary>
		/// Builds one row per ElementInfoCS, with empty or null strings written as DBNull. The Name
		/// column takes FamilyTypeName, and the Element column stores the element reference itself.
		/// </summary>
		public static DataTable ElementInfoList2DataTable(IEnumerable<ElementInfoCS> elements)
		{
			DataTable datatable = new DataTable("Elements");
			
			datatable.Columns.Add("Id", typeof(int));
			datatable.Columns.Add("Name");
			
			datatable.Columns.Add("Department");
			datatable.Columns.Add("RoomNumber");
			datatable.Columns.Add("RoomName");
			datatable.Columns.Add("Level");
			datatable.Columns.Add("SpaceNumber");
			datatable.Columns.Add("SpaceName");
			datatable.Columns.Add("Phase");
			datatable.Columns.Add("Category");
			datatable.Columns.Add("Family");
			datatable.Columns.Add("Type");
			datatable.Columns.Add("ZoneName");
			datatable.Columns.Add("Functionality");
			datatable.Columns.Add("Mark");
			datatable.Columns.Add("SystemType");
			datatable.Columns.Add("SystemName");
			datatable.Columns.Add("HostID");
			datatable.Columns.Add("HostMark");
			datatable.Columns.Add("HostType");
			datatable.Columns.Add("HostFamily");
			datatable.Columns.Add("Document");
			datatable.Columns.Add("BID_Keynote");
			datatable.Columns.Add("BID_Phase");
			datatable.Columns.Add("Element", typeof(Element));
			
			foreach(ElementInfoCS ei in elements)
			{
				DataRow workrow = datatable.NewRow();
				
				if(string.IsNullOrEmpty(ei.Id.ToString()))
				{
					workrow["Id"] = DBNull.Value;
				}
				else
				{
					workrow["Id"] = ei.Id;
				}
				
				if(string.IsNullOrEmpty(ei.Category))
				{
					workrow["Category"] = DBNull.Value;
				}
				else
				{
					workrow["Category"] = ei.Category;
				}
				
				if(string.IsNullOrEmpty(ei.Department))
				{
					workrow["Department"] = DBNull.Value;
				}
				else
				{
					workrow["Department"] = ei.Department;
				}
				
				if(string.IsNullOrEmpty(ei.Family))
				{
					workrow["Family"] = DBNull.Value;
				}
				else
				{
					workrow["Family"] = ei.Family;
				}
				
				if(string.IsNullOrEmpty(ei.Level))
				{
					workrow["Level"] = DBNull.Value;
				}
				else
				{
					workrow["Level"] = ei.Level;
				}
				
				if(string.IsNullOrEmpty(ei.FamilyTypeName))
				{
					workrow["Name"] = DBNull.Value;
				}
				else
				{
					workrow["Name"] = ei.FamilyTypeName;
				}
				
				if(string.IsNullOrEmpty(ei.Phase))
				{
					workrow["Phase"] = DBNull.Value;
				}
				else
				{
					workrow["Phase"] = ei.Phase;
				}
				
				if(string.IsNullOrEmpty(ei.RoomName))
				{
					workrow["RoomName"] = DBNull.Value;
				}
				else
				{
					workrow["RoomName"] = ei.RoomName;
				}
				
				if(string.IsNullOrEmpty(ei.RoomNumber))
				{
					workrow["RoomNumber"] = DBNull.Value;
				}
				else
				{
					workrow["RoomNumber"] = ei.RoomNumber;
				}
				
				if(string.IsNullOrEmpty(ei.SpaceName))
				{
					workrow["SpaceName"] = DBNull.Value;
				}
				else
				{
					workrow["SpaceName"] = ei.SpaceName;
				}
				
				if(string.IsNullOrEmpty(ei.SpaceNumber))
				{
					workrow["SpaceNumber"] = DBNull.Value;
				}
				else
				{
					workrow["SpaceNumber"] = ei.SpaceNumber;
				}
				
				if(string.IsNullOrEmpty(ei.Type))
				{
					workrow["Type"] = DBNull.Value;
				}
				else
				{
					workrow["Type"] = ei.Type;
				}
				
				if(string.IsNullOrEmpty(ei.ZoneName))
				{
					workrow["ZoneName"] = DBNull.Value;
				}
				else
				{
					workrow["ZoneName"] = ei.ZoneName;
				}
				
				if(string.IsNullOrEmpty(ei.Functionality))
				{
					workrow["Functionality"] = DBNull.Value;
				}
				else
				{
					workrow["Functionality"] = ei.Functionality;
				}
				
				if(string.IsNullOrEmpty(ei.Mark))
				{
					workrow["Mark"] = DBNull.Value;
				}
				else
				{
					workrow["Mark"] = ei.Mark;
				}
				
				if(string.IsNullOrEmpty(ei.SystemType))
				{
					workrow["SystemType"] = DBNull.Value;
				}
				else
				{
					workrow["SystemType"] = ei.SystemType;
				}
				
				if(string.IsNullOrEmpty(ei.SystemName))
				{
					workrow["SystemName"] = DBNull.Value;
				}
				else
				{
					workrow["SystemName"] = ei.SystemName;
				}
				
				if(string.IsNullOrEmpty(ei.HostID))
				{
					workrow["HostID"] = DBNull.Value;
				}
				else
				{
					workrow["HostID"] = ei.HostID;
				}
				
				if(string.IsNullOrEmpty(ei.HostMark))
				{
					workrow["HostMark"] = DBNull.Value;
				}
				else
				{
					workrow["HostMark"] = ei.HostMark;
				}
				
				if(string.IsNullOrEmpty(ei.HostType))
				{
					workrow["HostType"] = DBNull.Value;
				}
				else
				{
					workrow["HostType"] = ei.HostType;
				}
				
				if(string.IsNullOrEmpty(ei.HostFamily))
				{
					workrow["HostFamily"] = DBNull.Value;
				}
				else
				{
					workrow["HostFamily"] = ei.HostFamily;
				}
				
				if(string.IsNullOrEmpty(ei.Document))
				{
					workrow["Document"] = DBNull.Value;
				}
				else
				{
					workrow["Document"] = ei.Document;
				}
				
				if(string.IsNullOrEmpty(ei.BID_Keynote))
				{
					workrow["BID_Keynote"] = DBNull.Value;
				}
				else
				{
					workrow["BID_Keynote"] = ei.BID_Keynote;
				}
				
				if(string.IsNullOrEmpty(ei.BID_Phase))
				{
					workrow["BID_Phase"] = DBNull.Value;
				}
				else
				{
					workrow["BID_Phase"] = ei.BID_Phase;
				}
				
				workrow["Element"] = ei.Element;
				
				datatable.Rows.Add(workrow);
			}
			
			return datatable;
		}
		
		/// <summary>
		/// Returns a lightweight instance in which only the host fields are filled, or null if
		/// anything throws.
		/// </summary>
		public static ElementInfoCS GetHostData(Element element)
		{
			try
			{
				ElementInfoCS ei = new ElementInfoCS(element, false);
				ei.SetHostData();
				return ei;
			}
			catch(Exception)
			{
			}
			return null;
		}
		
		/// <summary>
		/// Resolves the host through a temporary instance and SetHostData, returning null when no
		/// host is found or an exception occurs.
		/// </summary>
		public static Element GetHostElement(Element element)
		{
			try
			{
				ElementInfoCS ei = new ElementInfoCS(element, false);
				ei.SetHostData();
				if(ei !=null)
				{
					if(ei.HostElement != null)
						return ei.HostElement;
				}
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Gathers elements hosted by hostElement among those whose bounding boxes intersect it. It
		/// takes rebar hosted by it, family instances hosted by it, and other elements whose
		/// resolved host is it (openings excluded), expanding each to its lowest subcomponents.
		/// Hosted family instances and other elements are searched again recursively. It returns
		/// null when the host has no bounding box outline.
		/// </summary>
		public static List<Element> GetHostedElements(Element hostElement, bool excludeModelLines = false)
		{
			List<Element> rebars = new List<Element>();
			
			try
			{
				// A null view argument to get_BoundingBox gives the model bounding box.
				Outline hostOutline = BoundingBoxUtils.GetOutline(hostElement.get_BoundingBox(null));
				if(hostOutline == null)
				{
					return null;
				}
				
				BoundingBoxIntersectsFilter filt = new BoundingBoxIntersectsFilter(hostOutline);
				FilteredElementCollector fec = new FilteredElementCollector(hostElement.Document).WhereElementIsNotElementType();
				fec.WherePasses(filt);
				
				foreach (Element e in fec)
				{
					if (excludeModelLines)
					{
						if (e is ModelCurve)
						{
							continue;
						}
					}

					if (e is Rebar)
					{
						Rebar rf = (e as Rebar);
						
						// Rebar subcomponents are added directly into the result, and rebar is not
						// searched recursively.
						if (rf.GetHostId() == hostElement.Id)
						{
							SubComponentsUtils.GetAllLowestLevelSubcomonents(rf, ref rebars, true, null);
						}
					}
					else if (e is FamilyInstance)
					{
						FamilyInstance rf = (e as FamilyInstance);
						
						if (rf.Host != null && rf.Host.Id == hostElement.Id)
						{
							List<Element> data = new List<Element>();
							SubComponentsUtils.GetAllLowestLevelSubcomonents(rf, ref data, true, null);
							rebars.AddRange(data);
							data.ForEach(x => 
							             {
							             	// A recursive call that returns null, for a
							             	// subcomponent without a bounding box, is replaced by
							             	// an empty list.
							             	rebars.AddRange(GetHostedElements(x) ?? new List<Element>());
							             });
						}
					}
					else
					{
						if (e != null)
						{
							// Every other element in the box runs through GetHostElement, and so
							// through SetHostData, which makes this branch the most expensive.
							Element elementHost = GetHostElement(e);
							
							if (elementHost != null)
							{
								if (elementHost.Id == hostElement.Id)
								{
									if (!(e is Autodesk.Revit.DB.Opening))
									{
										List<Element> data = new List<Element>();
										SubComponentsUtils.GetAllLowestLevelSubcomonents(e, ref data, true, null);
										rebars.AddRange(data);
										data.ForEach(x => 
										             {
										             	rebars.AddRange(GetHostedElements(x) ?? new List<Element>());
										             });
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			return rebars;
		}
		
		/// <summary>
		/// Returns null instead of an empty list when nothing of the category is selected or an
		/// exception occurs; each selected element is fully initialised.
		/// </summary>
		public static List<ElementInfoCS> GetElementsSelectedAsElementInfoCS(UIDocument uiDocument, BuiltInCategory category)
		{
			try
			{
				List<ElementInfoCS> retElements = new List<ElementInfoCS>();
				List<Element> elements = SelectionUtils.GetElementsSelected(uiDocument, category);
				
				if (elements != null)
				{
					if (elements.Count > 0)
					{
						foreach (Element e in elements)
						{
							ElementInfoCS ei = new ElementInfoCS(e, true);
							retElements.Add(ei);
						}
						
						return retElements;
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// When a document is given, the point is raised by 0.001 internal units and searched there
		/// without a phase, returning early on a hit. Otherwise the element's document is used:
		/// with a phase, it tries the phase first and then no phase at the original point; without
		/// a phase, it uses the raised point. A null element with no hit leaves space unchanged.
		/// </summary>
		public static void SetSpace(ref Autodesk.Revit.DB.Mechanical.Space space, Element element, XYZ point, Document document = null)
		{
			try
			{
				if (document != null)
				{
					point = new XYZ(point.X, point.Y, point.Z + 0.001);
					space = document.GetSpaceAtPoint(point);
					if (space != null)
					{
						return;
					}
				}
				
				if (element == null)
				{
					return;
				}
				
				Phase phase = PhaseUtils.GetPhase(element);
				if (phase != null)
				{
					space = element.Document.GetSpaceAtPoint(point, phase);
					if (space == null)
					{
						space = element.Document.GetSpaceAtPoint(point);
					}
				}
				else
				{
					point = new XYZ(point.X, point.Y, point.Z + 0.001);
					space = element.Document.GetSpaceAtPoint(point);
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Probes two units in front of and behind a family instance along FacingOrientation. If
		/// only one side has a space, that one is taken. If both do, windows take the one behind
		/// and other instances the one in front. With no hit, space keeps its value.
		/// </summary>
		private static void SetSpaceByVector(ref Autodesk.Revit.DB.Mechanical.Space space, Element element1, List<DocumentInfo> linkedDocuments = null)
		{
			double length = 2;
			
			FamilyInstance fi = element1 as FamilyInstance;
			
			if (fi != null)
			{
				XYZ point = LocationUtils.GetLocationPointPoint(element1);
				
				if (point == null)
				{
					return;
				}
				
				Document linkedDocument = null;
				DocumentInfo docInfo = DocumentInfo.GetLinkedDocument(linkedDocuments, fi.Document);
				
				// For an instance in a linked document, the point is mapped through the link
				// instance's transform and searched in that instance's document; element1 is
				// cleared so SetSpace uses only that document.
				if (docInfo != null)
				{
					point = docInfo.LinkDocInst.GetTransform().OfPoint(point);
					linkedDocument = docInfo.LinkDocInst.Document;
					element1 = null;
				}
				
				Autodesk.Revit.DB.Mechanical.Space space1 = null;
				Autodesk.Revit.DB.Mechanical.Space space2 = null;
				
				XYZ direcitonVector = fi.FacingOrientation;
				
				XYZ point1 = point + direcitonVector * length;
				
				SetSpace(ref space1, element1, point1, linkedDocument);
				
				XYZ point2 = point + direcitonVector * -1 * length;
				
				SetSpace(ref space2, element1, point2, linkedDocument);
				
				if (space2 == null)
				{
					if (space1 != null)
					{
						space = space1;
						return;
					}
				}
				else
				{
					if (space1 == null)
					{
						if (space2 != null)
						{
							space = space2;
							return;
						}
					}
				}
				
				if (space1 != null && space2 != null)
				{
					if (fi != null)
						if (fi.Category != null)
							if (fi.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
					{
						space = space2;
						return;
					}
					
					space = space1;
					return;
				}
			}
		}
		
		/// <summary>
		/// Returns the room first when roomFirst is set, otherwise the space first, then the other;
		/// null when neither is known.
		/// </summary>
		public static SpatialElement GetSpatialElement(ElementInfoCS ei, bool roomFirst)
		{
			try
			{
				if (roomFirst)
				{
					if (ei.Room != null)
					{
						return ei.Room;
					}
				}
				
				if (ei.Space != null)
				{
					return ei.Space;
				}
				
				if (ei.Room != null)
				{
					return ei.Room;
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
		
		/// <summary>
		/// Same priority using the given room and space; with neither present, the returned room is
		/// null.
		/// </summary>
		public static SpatialElement GetSpatialElement(ElementInfoCS ei, Room room, Autodesk.Revit.DB.Mechanical.Space space, bool roomFirst)
		{
			try
			{
				if (roomFirst)
				{
					if (room != null)
					{
						return room;
					}
				}
				
				if (space != null)
				{
					return space;
				}
				
				return room;
			}
			catch (Exception)
			{
			}
			return null;
		}
		
		/// <summary>
		/// Builds a lightweight instance, fills Space and Room directly from GetSpace and
		/// SpatialElementUtils.GetRoom, and then applies the priority rule.
		/// </summary>
		public static SpatialElement GetSpatialElement(Element element, bool roomFirst = false)
		{
			ElementInfoCS eic = new ElementInfoCS(element, false);
			eic.Space = GetSpace(element, null, false);
			eic.Room = SpatialElementUtils.GetRoom(element);
			return GetSpatialElement(eic, roomFirst);
		}
		
		/// <summary>
		/// Returns distinct category names in first-seen order, with a null category appearing
		/// once; an exception, such as a null list, gives null.
		/// </summary>
		public static List<string> GetCategories(List<ElementInfoCS> list)
		{
			try
			{
				List<string> retList = new List<string>();
				
				foreach(ElementInfoCS ei in list)
				{
					if(!retList.Contains(ei.Category))
					{
						retList.Add(ei.Category);
					}
				}
				
				return retList;
			}
			catch(Exception)
			{
			}
			return null;
		}
		
		/// <summary>
		/// Maps a display name to a field name and returns that public field's text when such a
		/// field exists. For example, "Room Name" maps to RoomName and "Mark" reads the Mark field.
		/// A field holding null throws inside ToString and ends as "". Otherwise the parameter is
		/// looked up on the element, then on its type. Doubles go through To_Parameter_Dut, and
		/// other values use the parameter's value string.
		/// </summary>
		public static  string GetValueString(ElementInfoCS elementInfo, string parameterName)
		{
			try
			{
				Element elem = elementInfo.Element;
				
				string elementInfoFullPropertyName = GetPropertyName(parameterName);
				
				FieldInfo fieldInfo = typeof(ElementInfoCS).GetField(elementInfoFullPropertyName);
				if (fieldInfo != null)
				{
					return fieldInfo.GetValue(elementInfo).ToString();
				}
				
				Parameter par = ParameterUtilsAc.GetParameter(elem, parameterName);
				if(par == null)
				{
					elem = ElementInfoUtils.GetObjectTypeAsElement(elementInfo.Element);
					if (elem == null)
					{
						return "";
					}
					par = ParameterUtilsAc.GetParameter(elem, parameterName);
					if(par == null)
					{
						return "";
					}
				}
				
				if(par.StorageType == StorageType.Double)
				{
					return par.AsDouble().To_Parameter_Dut(par).ToString();
				}
				
				return ParameterUtilsAc.GetParameterValueString(elem, parameterName);
			}
			catch(Exception )
			{
			}
			return "";
		}
		
		/// <summary>
		/// Unlisted names pass through unchanged, so a name that already matches a field, such as
		/// "Level", still finds that field.
		/// </summary>
		private static string GetPropertyName(string parameterName)
		{
			try
			{
				switch (parameterName)
				{
					case "Type Mark":
						return "TypeMark";
					case "Room Name":
						return "RoomName";
					case "Room Number":
						return "RoomNumber";
					case "Host Category":
						return "HostCategory";
					case "Host Family":
						return "HostFamily";
					case "Host Type":
						return "HostType";
					case "Host Mark":
						return "HostMark";
					case "Host Type Mark":
						return "HostTypeMark";
					case "Host Keynote":
						return "HostTypeKeyNote";
					case "Host Comments":
						return "HostComments";
					case "Host ID":
						return "HostID";
					case "System Name":
						return "SystemName";
					case "System Type":
						return "SystemType";
					case "Space Name":
						return "SpaceName";
					case "Space Number":
						return "SpaceNumber";
					case "Zone Name":
						return "ZoneName";
					case "Assembly Category":
						return "AssemblyCategory";
					case "Assembly ID":
						return "AssemblyID";
					case "Assembly Mark":
						return "AssemblyMark";
					case "Assembly Family":
						return "AssemblyFamily";
					case "Assembly Type":
						return "AssemblyType";
					default:
						return parameterName;
				}
			}
			catch(Exception)
			{
			}
			return null;
		}
		
		public static List<ElementInfoCS> ConvertElementsToElementInfoCSList(List<Element> elements, bool full)
		{
			return ConvertElementsToElementInfoCSList(null, elements, full);
		}
		
		/// <summary>
		/// Builds one ElementInfoCS per non-null element that passes the optional filter, runs the
		/// optional callback on it, and marks it ReadOnly when it is linked relative to currentDoc.
		/// An element that throws is skipped. It returns an empty list rather than null. The
		/// progress bar is updated only when requested and currently shown.
		/// </summary>
		public static List<ElementInfoCS> ConvertElementsToElementInfoCSList(Document currentDoc, List<Element> elements, bool full, Func<Element, bool> filterElementFunction = null, Action<ElementInfoCS> collectAdditionalInfoForElement = null, bool initCounterForProgressIfVisible = false)
		{
			List<ElementInfoCS> retList = new List<ElementInfoCS>();
			
			try
			{
				if (elements != null)
				{
					if (elements.Count > 0)
					{
						if (initCounterForProgressIfVisible)
						{
							if (Progress.IsShown)
							{
								Progress.ProgressInit(elements.Count);
							}
						}
						
						// Counts every element, including nulls and filtered ones, so for three
						// elements the comments read "1/3", "2/3", "3/3".
						int iterator = 1;
						foreach(Element e in elements)
						{
							if(initCounterForProgressIfVisible)
							{
								if (Progress.IsShown)
								{
									Progress.SetComment(string.Format("{0}/{1}", iterator, elements.Count));
									iterator++;
								}
							}
							if(e != null)
							{
								try
								{
									if(filterElementFunction != null)
									{
										if(!filterElementFunction(e))
										{
											continue;
										}
									}
									
									// Any exception from the filter, the constructor or the
									// callback drops only this element.
									ElementInfoCS ei = new ElementInfoCS(e, full);
									
									if(collectAdditionalInfoForElement != null)
									{
										collectAdditionalInfoForElement(ei);
									}
									
									try
									{
										if(currentDoc != null)
										{
											if (DocumentUtils.IsElementLinked(e, currentDoc))
											{
												ei.ReadOnly = true;
											}
										}
									}
									catch
									{
									}
									
									retList.Add(ei);
								}
								catch
								{
								}
							}
							
							if (initCounterForProgressIfVisible)
							{
								if (Progress.IsShown)
								{
									Progress.ProgressNext();
								}
							}
						}
						
						if (initCounterForProgressIfVisible)
						{
							if (Progress.IsShown)
							{
								Progress.SetComment("");
								Progress.ProgressMargue();
							}
						}
					}
				}
			}
			catch
			{
			}
			
			if (initCounterForProgressIfVisible)
			{
				if (Progress.IsShown)
				{
					Progress.ProgressMargue();
				}
			}
			
			return retList;
		}
		
		/// <summary>
		/// Collects each distinct category once, by id in first-seen order, skipping entries with
		/// no element, no category or an invalid category id.
		/// </summary>
		public static List<Category> ExtractAvailableCategoriesFromElements(List<ElementInfoCS> elements)
		{
			List<Category> catList = new List<Category>();
			
			try
			{
				HashSet<long> idsCat = new HashSet<long>();
				foreach(ElementInfoCS elementInfo in elements)
				{
					try
					{
						if(elementInfo != null)
						{
							if(elementInfo.Element != null)
							{
								if(elementInfo.Element.Category != null)
								{
									if(elementInfo.Element.Category.Id != ElementId.InvalidElementId)
									{
										if(!idsCat.Contains(elementInfo.Element.Category.Id.IntOrLong()))
										{
											catList.Add(elementInfo.Element.Category);
											idsCat.Add(elementInfo.Element.Category.Id.IntOrLong());
										}
									}
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			
			return catList;
		}
		
		public static void GetCategoryPartialElementInfoCS(List<Document> documents, Category category,
		                                                   ref List<ElementInfoCS> list, ElementFieldGroups agregatedGroup)
		{
			
			foreach(Document document in documents)
			{
				GetCategoryElementInfoCSPartial(document, category, ref list, agregatedGroup);
			}
		}
		
		/// <summary>
		/// Appends to the caller's list one instance per non-type element of the category. Each
		/// starts lightweight and is then filled only for the flagged groups, with this document as
		/// the only linked document.
		/// </summary>
		public static void GetCategoryElementInfoCSPartial(Document document, Category category,
		                                                   ref List<ElementInfoCS> list, ElementFieldGroups agregatedGroup)
		{
			FilteredElementCollector fec = new FilteredElementCollector(document);
			fec.OfCategoryId(category.Id).WhereElementIsNotElementType();
			
			foreach(Element e in fec)
			{
				try
				{
					ElementInfoCS ei = new ElementInfoCS(e, false);
					ei.InitalizeFieldsByGroups(e, new List<Document>() {document}, false, agregatedGroup);
					list.Add(ei);
				}
				catch(Exception)
				{
				}
			}
		}
		
		public static void GetCategoryElementInfoCS(List<Document> documents, Category category, ref List<ElementInfoCS> list)
		{
			foreach(Document document in documents)
			{
				GetCategoryElementInfoCS(document, category, ref list);
			}
		}
		
		/// <summary>
		/// Appends a fully initialised instance per non-type element of the category; elements that
		/// throw are left out.
		/// </summary>
		public static void GetCategoryElementInfoCS(Document document, Category category, ref List<ElementInfoCS> list)
		{
			FilteredElementCollector fec = new FilteredElementCollector(document);
			fec.OfCategoryId(category.Id).WhereElementIsNotElementType();
			
			foreach(Element e in fec)
			{
				try
				{
					ElementInfoCS ei = new ElementInfoCS(e, true);
					list.Add(ei);
				}
				catch(Exception)
				{
				}
			}
		}
		
		/// <summary>
		/// Fully initialises the element, then uses the stored Level object or, when only a level
		/// name is known, looks the level up by name in the element's document.
		/// </summary>
		public static Level GetLevelByElementInfoCS(Element element)
		{
			Level level = null;
			
			ElementInfoCS ei = new ElementInfoCS(element, true);
			
			level = ei.LevelObject;
			if(level == null)
			{
				if(!string.IsNullOrEmpty(ei.Level))
				{
					level = LevelUtils.GetLevelByName(ei.Element.Document, ei.Level, null);
				}
			}
			return level;
		}
		
		/// <summary>
		/// Returns FacingOrientation or its opposite, depending on which side two units away lies
		/// inside the element's own room or space, compared by UniqueId; returns null when neither
		/// does, or when no room or space is known and the comparison throws.
		/// </summary>
		public static XYZ GetVector2SpaceElement(FamilyInstance fi, bool roomFirst)
		{
			try
			{
				XYZ pnt= LocationUtils.GetLocationPointPoint(fi);
				if(pnt != null)
				{
					SpatialElement spatialEl = ElementInfoCS.GetSpatialElement(new ElementInfoCS(fi, true), roomFirst);
					
					XYZ vector = fi.FacingOrientation;
					XYZ point1 = pnt + vector * 2;
					
					foreach(SpatialElement s in CollectorUtils.GetSpatialElementsAtPoint(fi.Document, point1, 2))
					{
						if(s.UniqueId == spatialEl.UniqueId)
						{
							return vector;
						}
					}
					
					vector = fi.FacingOrientation * -1;
					point1 = pnt + vector * 2;
					
					foreach(SpatialElement s in CollectorUtils.GetSpatialElementsAtPoint(fi.Document, point1, 2))
					{
						if(s.UniqueId == spatialEl.UniqueId)
						{
							return vector;
						}
					}
				}
			}
			catch(Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Clears the selection once here, then passes the set on with clearSelection false so the
		/// list overload does not clear it again.
		/// </summary>
		public static void SelectElements(UIDocument uiDoc, HashSet<ElementInfoCS> elements, bool clearSelection = true)
		{
			try
			{
				if(clearSelection)
				{
					SelectionUtils.ClearSelection(uiDoc);
				}
				
				if(elements != null)
				{
					if (elements.Count > 0)
					{
						SelectElements(uiDoc, elements.ToList(), false);
					}
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Only non-null elements with valid ids from uiDoc's own document are passed to the
		/// selection; linked elements are skipped.
		/// </summary>
		public static void SelectElements(UIDocument uiDoc, IList<ElementInfoCS> elements, bool clearSelection = true)
		{
			try
			{
				List<ElementId> ids = new List<ElementId>();
				
				if (!CollectionUtils.IsNullOrEmpty(elements))
				{
					foreach (ElementInfoCS ee in elements)
					{
						if(ee != null)
						{
							try
							{
								if (ee.Element != null)
								{
									if (ee.Element.Id != ElementId.InvalidElementId)
									{
										if (!DocumentUtils.IsElementLinked(ee.Element, uiDoc.Document))
										{
											ids.Add(ee.Element.Id);
										}
									}
								}
							}
							catch
							{
							}
						}
					}
				}
				
				SelectionUtils.SelectElements(uiDoc, ids, clearSelection);
			}
			catch(Exception)
			{
			}
		}
	}
}
