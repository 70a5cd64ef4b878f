/*
 * Holds the settings of one detail rule: the component type to insert, its flips, join and cut
 * options, end connection, gap and placement kind, plus the filter of host elements the rule
 * applies to. Property setters call OnPropertyChanged, which raises PropertyChanged and then runs
 * PropertyChangedMY on the same instance. When the stored type id is announced, that handler
 * reloads the preview image and the width and height from the type found in the static document.
 * Assigning FamilySymbolId resolves the type through UpdateTypeInfo, which fills names, unique id
 * and placement type. The host filter is edited in a modal dialog built from the rule's
 * configuration category.
 */
using Ac.Mui;
using LanmeNo.Common;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using FiltersViewModel = LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel.FilterSetViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplicationServices = Autodesk.Revit.ApplicationServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	/// <summary>
	/// MemberwiseClone gives a shallow copy, so a clone shares the type lists, Filter, HostFilter
	/// and the command object with the original.
	/// </summary>
	public class DetailSettings : INotifyPropertyChanged, ICloneable
	{
		/// <summary>
		/// Frees a GDI object; used to release the handle that Bitmap.GetHbitmap creates for the
		/// preview image.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		private bool _showLaterVersion = true;

		private bool _reverseBeam;

		private bool _flipByProject;

		private bool _flipFacing;

		private bool _flipHand;

		private bool _flipWorkPlane;

		private string _displayHeaderName;

		private string _displayImage = "";

		private ImageSource _typePreviewImage;

		private string _displayImageSecondary = "";

		private string _familyTypeName = "";

		private string _familyName = "";

		/// <summary>
		/// Unique id of the chosen type; kept next to the numeric id so a rule can still name its
		/// type when the numeric id is -1.
		/// </summary>
		private string _familySymboUID = "";

		/// <summary>
		/// -1 marks a rule with no resolved type; IsInsertDetailsAndHasTypeAssigned and
		/// HasNonFullDetailSymbolInfo test against this value.
		/// </summary>
		private long _familySymbolID = -1L;

		private bool _joinIntoSystem;

		private bool _joinGeometry;

		private bool _cutGeometry;

		private bool _calcByLocationLine;

		/// <summary>
		/// Default for MaxGap when a rule is created.
		/// </summary>
		private double _maxGap = 3.280839;

		private bool _insertDetails;

		private double _width;

		private double _height;

		private SelectCategory _selectCategory;

		private EndConnections _endConnection;

		private List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();

		private List<ElementAndIdAndName> _lineBasedTypes = new List<ElementAndIdAndName>();

		private RecursiveFilterSetModel _hostFilter;

		/// <summary>
		/// Shared by every instance; the FamilySymbolId setter looks types up here, and while it is
		/// null no preview or sizes are loaded.
		/// </summary>
		public static Document doc;

		private GeometryCutJoinType _geometryCutJoinType;

		public DetailPlacementType _placementType;

		private LineBasedElementPlacementType _lineBasedElementPlacementType;

		private ICommand _editInsertDetailFilterCommand;

		public ConnectionFamilyTypeFilter Filter { get; set; } = new ConnectionFamilyTypeFilter();

		public DetailSettings()
		{
			AllStructuralTypes = new List<ElementAndIdAndName>();
			LineBasedTypes = new List<ElementAndIdAndName>();
		}

		public object Clone() => MemberwiseClone();

		public bool ReverseBeam
		{
			get => _reverseBeam;
			set
			{
				_reverseBeam = value;
				OnPropertyChanged("ReverseBeam");
			}
		}

		public bool FlipByProject
		{
			get => _flipByProject;
			set
			{
				_flipByProject = value;
				OnPropertyChanged("FlipByProject");
			}
		}

		public bool FlipFacing
		{
			get => _flipFacing;
			set
			{
				_flipFacing = value;
				OnPropertyChanged("FlipFacing");
			}
		}

		public bool FlipHand
		{
			get => _flipHand;
			set
			{
				_flipHand = value;
				OnPropertyChanged("FlipHand");
			}
		}

		public bool FlipWorkPlane
		{
			get => _flipWorkPlane;
			set
			{
				_flipWorkPlane = value;
				OnPropertyChanged("FlipWorkPlane");
			}
		}

		/// <summary>
		/// Unlike most properties here, FamilyTypeName and FamilyName raise no change notification,
		/// so bound views refresh them only when another notification causes a rebind.
		/// </summary>
		public string FamilyTypeName
		{
			get => _familyTypeName;
			set => _familyTypeName = value;
		}

		public string FamilyName
		{
			get => _familyName;
			set => _familyName = value;
		}

		public string FamilySymboUID
		{
			get => _familySymboUID;
			set
			{
				_familySymboUID = value;
				OnPropertyChanged("FamilySymboUID");
			}
		}

		public long FamilySymbolID
		{
			get => _familySymbolID;
			set
			{
				_familySymbolID = value;
				OnPropertyChanged("FamilySymbolID");
			}
		}

		public EndConnections EndConnection
		{
			get => _endConnection;
			set
			{
				_endConnection = value;
				OnPropertyChanged("EndConnection");
			}
		}

		public SelectCategory SelectCategory
		{
			get
			{
				OnPropertyChanged("FamilySymbolId");
				return _selectCategory;
			}
			set
			{
				_selectCategory = value;
				OnPropertyChanged("SelectCategory");
			}
		}

		public bool JoinIntoSystem
		{
			get => _joinIntoSystem;
			set
			{
				_joinIntoSystem = value;
				OnPropertyChanged("JoinIntoSystem");
			}
		}

		public double MaxGap
		{
			get => _maxGap;
			set
			{
				_maxGap = value;
				OnPropertyChanged("MaxGap");
			}
		}

		public GeometryCutJoinType GeometryCutJoinType
		{
			// When the stored value is None, it is derived from the two flags and cached:
			// JoinGeometry true and CutGeometry true gives JoinAnCut, JoinGeometry alone gives
			// Join, CutGeometry alone gives Cut. Once a value other than None is stored, later
			// flag changes no longer alter it.
			get
			{
				if (_geometryCutJoinType == GeometryCutJoinType.None)
				{
					if (JoinGeometry && CutGeometry)
					{
						_geometryCutJoinType = GeometryCutJoinType.JoinAnCut;
					}
					else if (JoinGeometry)
					{
						_geometryCutJoinType = GeometryCutJoinType.Join;
					}
					else if (CutGeometry)
					{
						_geometryCutJoinType = GeometryCutJoinType.Cut;
					}
					else
					{
						_geometryCutJoinType = GeometryCutJoinType.None;
					}
				}
				return _geometryCutJoinType;
			}
			set => _geometryCutJoinType = value;
		}

		public bool JoinGeometry
		{
			get => _joinGeometry;
			set
			{
				_joinGeometry = value;
				OnPropertyChanged("JoinGeometry");
			}
		}

		public bool CutGeometry
		{
			get => _cutGeometry;
			set
			{
				_cutGeometry = value;
				OnPropertyChanged("CutGeometry");
			}
		}

		public bool CalcByLocationLine
		{
			get => _calcByLocationLine;
			set
			{
				_calcByLocationLine = value;
				OnPropertyChanged("CalcByLocationLine");
			}
		}

		/// <summary>
		/// Display-only and runtime values carry XmlIgnore, so only the type ids, flags and options
		/// are persisted.
		/// </summary>
		[XmlIgnore]
		public string DisplayHeaderName
		{
			get => _displayHeaderName;
			set
			{
				_displayHeaderName = value;
				OnPropertyChanged("DisplayHeaderName");
			}
		}

		[XmlIgnore]
		public string DisplayImage
		{
			get => _displayImage;
			set => _displayImage = value;
		}

		[XmlIgnore]
		public bool ShowLaterVersion
		{
			get => _showLaterVersion;
			set
			{
				_showLaterVersion = value;
				OnPropertyChanged("ShowLaterVersion");
			}
		}

		[XmlIgnore]
		public string DisplayImageSecondary
		{
			get => _displayImageSecondary;
			set => _displayImageSecondary = value;
		}

		[XmlIgnore]
		public ImageSource TypePreviewImage
		{
			get => _typePreviewImage;
			set
			{
				_typePreviewImage = value;
				OnPropertyChanged("TypePreviewImage");
			}
		}

		[XmlIgnore]
		[SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Spelling")]
		public ElementId FamilySymbolId
		{
			// Built from the numeric FamilySymbolID, so an id of -1 yields whatever
			// ElementIdWrapper.Create makes of -1.
			get => ElementIdWrapper.Create(FamilySymbolID);
			set
			{
				// A null id is ignored. Any other id is stored without a change notification, and
				// UpdateTypeInfo then raises the FamilySymbolID notification that reloads the
				// preview.
				if (value != null)
				{
					_familySymbolID = value.IntOrLong();
					UpdateTypeInfo(doc);
				}
			}
		}

		public bool InsertDetails
		{
			get => _insertDetails;
			set
			{
				_insertDetails = value;
				OnPropertyChanged("InsertDetails");
			}
		}

		[XmlIgnore]
		public double Width
		{
			get => _width;
			set
			{
				_width = value;
				OnPropertyChanged("Width");
			}
		}

		[XmlIgnore]
		public double Height
		{
			get => _height;
			set
			{
				_height = value;
				OnPropertyChanged("Height");
			}
		}

		[XmlIgnore]
		public List<ElementAndIdAndName> AllStructuralTypes
		{
			get => _allStructuralTypes;
			set
			{
				_allStructuralTypes = value;
				OnPropertyChanged("AllStructuralTypes");
			}
		}

		[XmlIgnore]
		public List<ElementAndIdAndName> LineBasedTypes
		{
			get => _lineBasedTypes;
			set
			{
				_lineBasedTypes = value;
				OnPropertyChanged("LineBasedTypes");
			}
		}

		/// <summary>
		/// With XmlSerializer, a ShouldSerializeFilter method that returns false keeps Filter out
		/// of saved files, so the legacy filter is only ever read, never written back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFilter() => false;

		public RecursiveFilterSetModel HostFilter
		{
			// On first read, when no host filter was loaded, the model is built once from the
			// legacy Filter and cached.
			get => _hostFilter ??= Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(Filter);
			set => _hostFilter = value;
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Handled by caller")]
		public static List<FamilySymbol> GetNonFilteredElements(Document doc, List<BuiltInCategory> bics)
		{
			List<FamilySymbol> list = new List<FamilySymbol>();
			try
			{
				// A null document, or an exception during collection, yields the symbols gathered
				// so far, which may be an empty list.
				if (doc != null)
				{
					FilteredElementCollector elements = new FilteredElementCollector(doc);
					ElementMulticategoryFilter filter = new ElementMulticategoryFilter(bics);
					foreach (Element element in elements.WherePasses(filter).WhereElementIsElementType())
					{
						if (element is FamilySymbol familySymbol)
						{
							list.Add(familySymbol);
						}
					}
				}
			}
			catch
			{
			}
			if (!CollectionUtils.IsNullOrEmpty(list))
			{
				list = list
					.OrderBy(x => x.Family.Name, new AlphanumComparatorFast<string>(false))
					.ThenBy(x => x.Name, new AlphanumComparatorFast<string>(false))
					.ToList();
			}
			return list;
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Handled by caller")]
		public virtual void PropertyChangedMY(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "FamilySymbolID")
				{
					if (FamilySymbolId != ElementId.InvalidElementId)
					{
						if (doc != null)
						{
							// An id that resolves to something other than an ElementType leaves
							// preview and sizes unchanged, since no branch clears them in that
							// case.
							if (CollectorUtils.GetElement(doc, FamilySymbolId) is ElementType ft)
							{
								using System.Drawing.Bitmap bitmap = ft.GetPreviewImage(new System.Drawing.Size(128, 128));
								if (bitmap != null)
								{
									// GetHbitmap creates a GDI bitmap that the caller must
									// release, so DeleteObject runs in the finally block even when
									// reading the sizes or building the WPF image throws.
									nint hbitmap = bitmap.GetHbitmap();
									try
									{
										Width = BeamUtils.GetB(ft);
										Height = BeamUtils.GetH(ft);
										TypePreviewImage = Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(128, 128));
									}
									finally
									{
										try
										{
											DeleteObject(hbitmap);
										}
										catch
										{
										}
									}
								}
								else
								{
									TypePreviewImage = null;
									Width = 0.0;
									Height = 0.0;
								}
							}
						}
						else
						{
							TypePreviewImage = null;
							Width = 0.0;
							Height = 0.0;
						}
					}
					else
					{
						TypePreviewImage = null;
						Width = 0.0;
						Height = 0.0;
					}
				}
				if (e.PropertyName == "FilteredCatId")
				{
					// Goes through the FamilySymbolId setter, so the invalid id is stored and
					// UpdateTypeInfo clears names and unique id when nothing resolves.
					FamilySymbolId = ElementId.InvalidElementId;
				}
			}
			catch
			{
			}
		}

		public void OnPropertyChanged(string name)
		{
			// External listeners are notified before the instance's own handler runs, so a
			// property set inside PropertyChangedMY raises its own notifications while the outer
			// one is still being handled.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
			PropertyChangedMY(this, new PropertyChangedEventArgs(name));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(UIApplication UiApplication, BuiltInCategory bic)
		{
			// Offers the available filters of one category, gathered through the shared
			// connection-type helper from the current Revit application.
			return ConnTypeSettings.CollectFrameElementAvailableFilters(new DocumentContainer(UiApplication, false, true), new List<BuiltInCategory> { bic });
		}

		public HashSet<BuiltInCategory> GetCategories()
		{
			// Generic models, structural framing and structural connections are always included;
			// mechanical equipment is added only for the hanger tool type.
			HashSet<BuiltInCategory> hashSet = new HashSet<BuiltInCategory>();
			hashSet.Add(BuiltInCategory.OST_GenericModel);
			hashSet.Add(BuiltInCategory.OST_StructuralFraming);
			hashSet.Add(BuiltInCategory.OST_StructConnections);
			if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
			{
				hashSet.Add(BuiltInCategory.OST_MechanicalEquipment);
			}
			return hashSet;
		}

		[XmlIgnore]
		public ICommand EditInsertDetailFilterCommand
		{
			// Created on first access and reused afterwards.
			get => _editInsertDetailFilterCommand ??= new RelayCommandWithRS(EditInsertDetailFilterClicked);
			set => _editInsertDetailFilterCommand = value;
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		private void EditInsertDetailFilterClicked(object param)
		{
			try
			{
				if (param == null || !(param is SmartDetailsConfiguration sd))
				{
					return;
				}
				DetailSettings workShop = this;
				NestedFilterWindow window = new NestedFilterWindow
				{
					Title = Localization.GetString("labelDetailHostFilter"),
					SizeToContent = SizeToContent.WidthAndHeight,
					Topmost = SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails()
				};
				FiltersViewModel ruleInstance = FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(workShop.CollectFrameElementAvailableFilters(MouseMoveChangeImageTabBase.UiApplication, sd.GetBuiltInCategoryOfConfiguration()), HostFilter, null);
				// An empty filter gets one starting rule, so the dialog opens with a row ready to
				// edit.
				if (!HostFilter.HasFilters())
				{
					ruleInstance.ExecuteAddRuleCommand(ruleInstance);
				}
				window.DataContext = new List<FilterSetViewModel<Element, Parameter, object>> { ruleInstance };
				ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "FiltersWindowSettings.xml", false, true);
				// Taken before the dialog opens, so a cancelled edit can restore the filter as it
				// was before editing.
				RecursiveFilterSetModel tmp = ObjectCopier.CloneXML(HostFilter);
				if (window.ShowDialog().GetValueOrDefault())
				{
					// On OK the model is rebuilt from the view model and announced, and only then
					// is its active filter name recomputed from the new model.
					workShop.HostFilter = RecursiveFilterSetModel.BuildModel(ruleInstance);
					workShop.OnPropertyChanged("HostFilter");
					workShop.HostFilter.ActiveFilterName = workShop.HostFilter.GetActiveFilterName();
				}
				else
				{
					HostFilter = tmp;
				}
			}
			catch
			{
			}
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		public void UpdateTypeInfo(Document doc)
		{
			try
			{
				FamilySymbol elementFromDocumentOrLinkedDocuments = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, FamilySymbolId) as FamilySymbol;
				if (elementFromDocumentOrLinkedDocuments == null)
				{
					// A fabrication part type is not a FamilySymbol, so it is looked up again and
					// handled on its own path.
					if (CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, FamilySymbolId) is FabricationPartType fpt)
					{
						SetDetailSymbol(fpt);
						OnPropertyChanged("FamilySymbolID");
						return;
					}
				}
				if (elementFromDocumentOrLinkedDocuments != null)
				{
					SetDetailSymbol(elementFromDocumentOrLinkedDocuments);
				}
				else
				{
					FamilySymboUID = "";
					FamilyName = "";
					FamilyTypeName = "";
				}
				OnPropertyChanged("FamilySymbolID");
			}
			catch
			{
			}
		}

		public DetailPlacementType PlacementType
		{
			get => _placementType;
			set
			{
				_placementType = value;
				OnPropertyChanged("PlacementType");
			}
		}

		public LineBasedElementPlacementType LineElementPlacementType
		{
			get => _lineBasedElementPlacementType;
			set
			{
				_lineBasedElementPlacementType = value;
				OnPropertyChanged("LineElementPlacementType");
			}
		}

		public void SetDetailSymbol(ElementType fs)
		{
			if (fs != null)
			{
				FamilySymboUID = fs.UniqueId;
				FamilyTypeName = fs.Name;
				// The numeric id is assigned only when it differs, because each assignment
				// notifies and reloads the preview. Without this check an unchanged id would
				// trigger one more reload on top of the one that UpdateTypeInfo causes.
				if (FamilySymbolID != fs.Id.IntOrLong())
				{
					FamilySymbolID = fs.Id.IntOrLong();
				}
				if (fs is FamilySymbol fs2)
				{
					FamilyName = fs2.Family.Name;
				}
				if (fs is FabricationPartType fps)
				{
					FamilyName = fps.FamilyName;
				}
			}
			if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
			{
				// Only the smart-details tool derives placement from the type; every other tool
				// type always places by point.
				PlacementType = StaticSmartDetailsCacheConverter.GetDetailPlacementType(fs);
			}
			else
			{
				PlacementType = DetailPlacementType.PointBased;
			}
		}

		public bool HasNonFullDetailSymbolInfo()
		{
			if (InsertDetails)
			{
				string familySymboUID = FamilySymboUID;
				if (!string.IsNullOrWhiteSpace(familySymboUID) && FamilySymbolID == -1)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsInsertDetailsAndHasTypeAssigned()
		{
			if (InsertDetails)
			{
				return FamilySymbolID != -1;
			}
			return false;
		}
	}
	/// <summary>
	/// Both helpers treat JoinAnCut as needing a join and a cut; None needs neither.
	/// </summary>
	public static class GeometryCutJoinTypeExtensions
	{
		public static bool NeedsJoin(this GeometryCutJoinType enu) => enu == GeometryCutJoinType.Join || enu == GeometryCutJoinType.JoinAnCut;

		public static bool NeedsCut(this GeometryCutJoinType enu) => enu == GeometryCutJoinType.Cut || enu == GeometryCutJoinType.JoinAnCut;
	}
}
