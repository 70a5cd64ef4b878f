/*
 * Holds one placement rule for detail components on framing or hanger connections and keeps its
 * tab and group-box header colours in step with whether the referenced detail and connection types
 * exist in the current document. Assigning DetailSettings or ConnTypeSettings resolves their type
 * IDs through SmartDetailsCacheController and subscribes a change handler. Later edits flow
 * through DetailSettingsPropertyChanged and ConnTypeSettings_PropertyChanged, which raise further
 * notifications and reset dependent axis and connection options. OnPropertyChanged both notifies
 * bindings and feeds DetailSettingsPropertyChanged, so the rule also reacts to names it raises
 * itself. The predicates at the end classify a rule either by X-axis location and placement type
 * or by its concrete subclass.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Runtime.CompilerServices;
using Ac.Mui;
using System.Xml.Serialization;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	/// <summary>
	/// XmlSerializer can only write or read a subclass through an SDRule-typed reference if that
	/// subclass is listed here; serialising an unlisted subclass throws.
	/// </summary>
	[XmlInclude(typeof(LineBasedRule))]
	[XmlInclude(typeof(PointBasedRule))]
	[XmlInclude(typeof(LineEndFaces))]
	[XmlInclude(typeof(LineEndFaces2))]
	[XmlInclude(typeof(LineEndFaces3))]
	[XmlInclude(typeof(LineEndFaces4))]
	[XmlInclude(typeof(LineSideFaces))]
	[XmlInclude(typeof(LineSideFaces2))]
	[XmlInclude(typeof(LineSideFaces3))]
	[XmlInclude(typeof(LineSideFaces4))]
	[XmlInclude(typeof(LineTopBottomBased))]
	[XmlInclude(typeof(LineTopBottomBased2))]
	[XmlInclude(typeof(LineTopBottomBased3))]
	[XmlInclude(typeof(LineTopBottomBased4))]
	[XmlInclude(typeof(LineTopBottomBasedCopy))]
	[XmlInclude(typeof(LineTopBottomBasedCopy2))]
    [XmlInclude(typeof(LineTopBottomBasedCopy3))]
    [XmlInclude(typeof(LineTopBottomBasedCopy4))]
    [XmlInclude(typeof(LineVerticalSideFaces))]
	[XmlInclude(typeof(LineVerticalSideFaces2))]
	[XmlInclude(typeof(LineVerticalSideFaces3))]
	[XmlInclude(typeof(LineVerticalSideFaces4))]
	[XmlInclude(typeof(PointBased))]
	[XmlInclude(typeof(PointBased2))]
	[XmlInclude(typeof(PointBased3))]
	[XmlInclude(typeof(PointBased4))]
	[XmlInclude(typeof(PointEndFaces))]
	[XmlInclude(typeof(PointEndFaces2))]
	[XmlInclude(typeof(PointEndFaces3))]
	[XmlInclude(typeof(PointEndFaces4))]
	[XmlInclude(typeof(PointSideFaces))]
	[XmlInclude(typeof(PointSideFaces2))]
	[XmlInclude(typeof(PointSideFaces3))]
	[XmlInclude(typeof(PointSideFaces4))]

	public class SDRule : ICloneable, INotifyPropertyChanged
	{
		DetailSettings _detailSettings;
		XAxisSettings _xAxis;
		ConnTypeSettings _connTypeSettings;
		YAxisSettings _yAxis;

		/// <summary>
		/// Static, so every rule shares one UI state; it is loaded on the first read of UiState and
		/// kept for the rest of the session.
		/// </summary>
		private static SmartDetailsUiState _uiState;
		[XmlIgnore]
		public bool TooltipEnabledMepHangers => SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges();

		[XmlIgnore]
		public bool TooltipEnabledSmartConnections => SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails();

		private string _displayName;

		/// <summary>
		/// Serialised with the rule; in MEP hanger mode a Location change rewrites it through
		/// Identity.Update.
		/// </summary>
		public SDRuleIdentity Identity { get; set; } = new SDRuleIdentity();

		public SDRule(SDRuleIdentity identity) : this()
		{
			Identity = identity;
		}

		/// <summary>
		/// Both header colours are XmlIgnore and start as NONE; they are recomputed from the
		/// settings whenever DetailSettings is assigned or a relevant property changes.
		/// </summary>
		private CustomTabControlHeaderColor _customTabHeaderColor = CustomTabControlHeaderColor.NONE;

		private CustomTabControlHeaderColor _customGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
		[XmlIgnore]
		public string RuleName = "";
		[XmlIgnore]
		public string BaseImage = "";
		/// <summary>
		/// MissingEUid and missingNameOfEl record the unique ID and quoted family and type name of
		/// a detail type that was not found. A later FamilySymbolID change compares against them to
		/// tell whether the type now found is the one that was missing.
		/// </summary>
		[XmlIgnore]
		public string MissingEUid = "";
		[XmlIgnore]
		public string missingNameOfEl = "";
		/// <summary>
		/// Assigns through the property setters, so handlers and colour checks run. Order matters:
		/// XAxis is set after _connTypeSettings, so its setter attaches its handler during
		/// construction.
		/// </summary>
		public SDRule()
		{
			YAxis = new YAxisSettings() { DisplayName = "Y" };
			ConnTypeSettings = new ConnTypeSettings() { DisplayName = "C" };
			XAxis = new XAxisSettings() { DisplayName = "X" };
			DetailSettings = new DetailSettings();
		}

		/// <summary>
		/// Lazy load: the first caller triggers GetPersisted, and every later call returns the same
		/// cached instance.
		/// </summary>
		public static SmartDetailsUiState UiState
		{
			get
			{
				if (_uiState == null)
				{
					_uiState = SmartDetailsUiState.GetPersisted();
				}

				return _uiState;
			}
		}

		string _description;
		public string Description
		{
			get { return _description; }
			set { _description = value; OnPropertyChanged("Description"); }
		}

		public string DisplayName
		{
			get
			{
				// Falls back to Description and caches it, so a later Description change does not
				// update an already filled display name. A null or blank Description leaves the
				// name empty, and the next read tries again.
				if (string.IsNullOrWhiteSpace(_displayName))
				{
					_displayName = Description;
				}

				return _displayName;
			}

			set
			{
				_displayName = value;
				OnPropertyChanged("DisplayName");
			}
		}

		/// <summary>
		/// Colours the headers from the new settings. If details are inserted and the type is
		/// found, the tab is green. If details are inserted and the type is missing, both headers
		/// are red with a not-found message. If details are inserted with ID -1, the tab is red. If
		/// the type is set but insertion is off, the tab is gray when the type exists.
		/// </summary>
		public DetailSettings DetailSettings
		{
			get { return _detailSettings; }
			set
			{
				_detailSettings = value;
				if (_detailSettings != null)
				{
					if (DetailSettings.IsInsertDetailsAndHasTypeAssigned())
					{
						// Looks the detail type up in the current document; null means it is
						// absent or not an ElementType.
						var type = GetDetailFamilySymbol();
						if (type != null)
						{
                            // Stores the resolved type back into the settings so later code works
                            // with the element found in this document.
                            DetailSettings.SetDetailSymbol(type);
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
							CustomTabHeaderColor = CustomTabControlHeaderColor.GREEN;
							DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();
						}
						else
						{
							missingNameOfEl = StringUtils.PutIntoQuotes(DetailSettings.FamilyName, DetailSettings.FamilyTypeName);
							// When the quoted name is exactly this literal, no not-found message
							// is shown and both headers stay uncoloured, although the missing
							// unique ID is still recorded.
							if(missingNameOfEl == "\" : \"")
							{
                                MissingEUid = DetailSettings.FamilySymboUID;
                                DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();
                                CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
                                CustomTabHeaderColor = CustomTabControlHeaderColor.NONE;
                            } else
                            {
                                MissingEUid = DetailSettings.FamilySymboUID;
                                // GetDetailSettingsDisplayHeaderName() returns an empty string, so
                                // the header reads as the detail label, the quoted names and the
                                // not-found label, for example: Detail "Fam : Type" not found.
                                DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName() + Localization.GetString("labelDetail") + " " + missingNameOfEl + " " + 
                                    Localization.GetString("labelNotFound") + ".";
                                CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.RED;
                                CustomTabHeaderColor = CustomTabControlHeaderColor.RED;
                            }

                			
						}
					}
					else if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID == -1)
					{
						// Insertion is switched on but no type is chosen (ID -1), so only the tab
						// is marked red.
						CustomTabHeaderColor = CustomTabControlHeaderColor.RED;
						CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
					}
					else if (!DetailSettings.InsertDetails && DetailSettings.FamilySymbolID != -1)
					{
						// A type is chosen but insertion is off; gray marks an existing but
						// inactive detail, and a missing one gets no colour.
						if (GetDetailFamilySymbol() != null)
						{
							CustomTabHeaderColor = CustomTabControlHeaderColor.GRAY;
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;

						}
						else
						{
							CustomTabHeaderColor = CustomTabControlHeaderColor.NONE;
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
						}
					}
					else
					{
						CustomTabHeaderColor = CustomTabControlHeaderColor.NONE;
						CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
					}
					
					// Subscribes after colouring, so the assignments above do not re-enter the
					// handler. Each assignment adds a handler to the new object.
					_detailSettings.PropertyChanged += DetailSettingsPropertyChanged;
				}
			}
		}

		public ConnTypeSettings ConnTypeSettings
		{
			get { return _connTypeSettings; }
			set
			{
				_connTypeSettings = value;
				if (_connTypeSettings != null)
				{

                    // An ID of -1 means no connection type is chosen. Any other ID is checked
                    // against the document: a found element refreshes both the ID and the unique
                    // ID, and a missing one resets them to empty and -1.
                    if (ConnTypeSettings.FamilySymbolID != -1L)
					{
						var el = SmartDetailsCacheController.CheckElementInDocument(ConnTypeSettings);
						if (el != null)
						{
                            ConnTypeSettings.FamilySymboUID = el.UniqueId;
                            ConnTypeSettings.FamilySymbolID = el.Id.IntOrLong();
                           
						}
						else
						{
                            ConnTypeSettings.FamilySymboUID = "";
                            ConnTypeSettings.FamilySymbolID = -1;
						}
					}
					// Connection type and direction edits are routed to
					// ConnTypeSettings_PropertyChanged.
					_connTypeSettings.PropertyChanged += ConnTypeSettings_PropertyChanged;
				}
			}
		}

		[XmlIgnore]
		public Visibility XAxisVisibility => Visibility.Visible;

		[XmlIgnore]
		public Visibility RotateInMainSetingsVisibility => Visibility.Collapsed;

		public XAxisSettings XAxis
		{
			get { return _xAxis; }
			set
			{
				_xAxis = value;
				// Subscription depends on ConnTypeSettings already being set. XAxis changes such
				// as Location and LayoutDirection then reach DetailSettingsPropertyChanged.
				if (_connTypeSettings != null)
				{

					_xAxis.PropertyChanged += DetailSettingsPropertyChanged;
				}
			}
		}


		public YAxisSettings YAxis
		{
			get { return _yAxis; }
			set
			{
				_yAxis = value;
			}
		}

		public int SelectedTabIndex { get; set; }

		[XmlIgnore]
		public CustomTabControlHeaderColor CustomTabHeaderColor
		{
			get { return _customTabHeaderColor; }
			set
			{
				_customTabHeaderColor = value;
				OnPropertyChanged("CustomTabHeaderColor");
			}
		}

		[XmlIgnore]
		public CustomTabControlHeaderColor CustomGroupBoxHeaderColor
		{
			get { return _customGroupBoxHeaderColor; }
			set
			{
				_customGroupBoxHeaderColor = value;
				OnPropertyChanged("CustomGroupBoxHeaderColor");
			}
		}

		private bool _isSplitRule;

		public bool IsSplitRule
		{
			get
			{
				// In smart-details mode a rule never reports itself as a split rule, whatever
				// value was stored; the setter still keeps that value for the other tool mode.
				if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
					return false;
				return _isSplitRule;
			}
			set { _isSplitRule = value; }
		}


		public object Clone()
		{
			// Shallow copy: the clone shares the same Identity, axis, connection and detail
			// settings objects, and the same PropertyChanged subscribers, with the original.
			return this.MemberwiseClone();
		}

		public void OnPropertyChanged([CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
			// Also routes the rule's own property names into the shared handler. That is how
			// Location leads to ConnectToCategory, then LabelMaximalSearchingDistance and
			// ConnectionDirection, each raised as a notification and handled again.
			DetailSettingsPropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Receives changes from DetailSettings, XAxis and the rule itself, and dispatches on the
		/// property name. The checks after the first if/else chain are independent ifs, so a single
		/// name can only match one of them.
		/// </summary>
		protected void DetailSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InsertDetails" || e.PropertyName == "FamilySymbolID")
			{
				if (DetailSettings.IsInsertDetailsAndHasTypeAssigned())
				{
					CustomTabHeaderColor = CustomTabControlHeaderColor.GREEN;
					CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
					DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();
				}
				else if (DetailSettings.HasNonFullDetailSymbolInfo())
				{

					// The stored symbol information is incomplete. The type is looked up again: if
					// it is the one recorded as missing, the rule returns to green and a plain
					// header. Otherwise the not-found message is kept while missingNameOfEl is
					// set.
					var type = GetDetailFamilySymbol();
					if (type != null)
					{
						if(MissingEUid == type.UniqueId)
						{
                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
                            CustomTabHeaderColor = CustomTabControlHeaderColor.GREEN;
							DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();

                        } else if(missingNameOfEl != "")
                        {
                            DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName() + Localization.GetString("labelDetail") + " " + missingNameOfEl + " " +
                            Localization.GetString("labelNotFound") + ".";

                            CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.RED;

						} else
						{
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
							DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();

                        }
                    }
					else
					{
						missingNameOfEl = StringUtils.PutIntoQuotes(DetailSettings.FamilyName, DetailSettings.FamilyTypeName);
						// Same literal check as in the DetailSettings setter: this quoted name
						// records the ID but shows no message and no red group box.
						if (missingNameOfEl == "\" : \"")
						{
							MissingEUid = DetailSettings.FamilySymboUID;
							DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
							
						}
						else
						{
							MissingEUid = DetailSettings.FamilySymboUID;
							DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName() + Localization.GetString("labelDetail") + " " + missingNameOfEl + " " +
								Localization.GetString("labelNotFound") + ".";
							CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.RED;
						
						}

					}

                    // Runs after every inner case except the green one, so the tab header is red
                    // unless the recorded missing type was found again.
                    if (type == null || MissingEUid != type.UniqueId)
                        CustomTabHeaderColor = CustomTabControlHeaderColor.RED;
                }
				else if (DetailSettings.InsertDetails && DetailSettings.FamilySymbolID == -1)
				{
					CustomTabHeaderColor = CustomTabControlHeaderColor.RED;
				}
				else if (!DetailSettings.InsertDetails && DetailSettings.FamilySymbolID != -1)
				{
					if (GetDetailFamilySymbol() != null)
					{
						CustomTabHeaderColor = CustomTabControlHeaderColor.GRAY;
						CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
						
					}
					else
					{
						CustomTabHeaderColor = CustomTabControlHeaderColor.NONE;
						CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
					}
					DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();
				}
				else
				{
					CustomTabHeaderColor = CustomTabControlHeaderColor.NONE;
					CustomGroupBoxHeaderColor = CustomTabControlHeaderColor.NONE;
					DetailSettings.DisplayHeaderName = GetDetailSettingsDisplayHeaderName();

				}
			}
			else if (e.PropertyName == "Location")
			{
				if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
				{
					// Only MEP hanger rules tie their identity to the X-axis location;
					// smart-details rules keep their identity unchanged.
					Identity.Update(XAxis.Location);
                }
				OnPropertyChanged("ConnectToCategory");
            }

			if (e.PropertyName == "ConnectToCategory")
			{
                OnPropertyChanged("LabelMaximalSearchingDistance");
                OnPropertyChanged("ConnectionDirection");
			}

			if (e.PropertyName == "ConnectionDirection")
			{
				// Face-pair connections allow a maximal gap and disable intersection family and
				// type selection. Other connection types disable the gap and enable intersection
				// selection only when IsValidConnection accepts the type.
				if (ConnTypeSettings.ConnectionType == ConnectionType.TopAndBottomFaces || ConnTypeSettings.ConnectionType == ConnectionType.StartAndEndFaces)
				{
					ConnTypeSettings.IsEnabledMaximalGap = true;
					ConnTypeSettings.EnabledIntersectionFamilyAndType = false;
				}
				else
				{
					ConnTypeSettings.IsEnabledMaximalGap = false;
					if (ConnectionTypeExtensions.IsValidConnection(ConnTypeSettings.ConnectionType))
					{
						ConnTypeSettings.EnabledIntersectionFamilyAndType = true;
					}
					else
					{
						ConnTypeSettings.EnabledIntersectionFamilyAndType = false;
					}
				}

			}

			if (e.PropertyName == "LayoutDirection")
			{
				// Gravity-point placement on X forces Y to the same mode and turns Y offsets off.
				// Any other X mode re-enables Y direction choice and offsets but leaves the
				// current Y direction as it was.
				if (XAxis.LayoutDirection == LayoutDirection.ByGravityPoint)
				{
					YAxis.YLayoutDirection = LayoutDirection.ByGravityPoint;
					YAxis.EnableYOffsets = false;
				}
				else
				{
					YAxis.IsEnabledYLayoutDirection = true;
					YAxis.EnableYOffsets = true;
				}
			}
			if (e.PropertyName == "PlacementType")
			{
				// Line-based rules drop a valid connection type back to none in both the model and
				// UI values, then notify the UI value explicitly.
				if (IsLineBasedRule() && ConnTypeSettings.ConnectionType.IsValidConnection())
				{
					ConnTypeSettings.ConnectionTypeUi = ConnectionType.none;
					ConnTypeSettings.ConnectionType = ConnectionType.none;
					ConnTypeSettings.OnPropertyChanged("ConnectionTypeUi");
				}

				// Start and end rotation are shown only for point-based rules, which is every
				// placement type other than line-based.
				XAxis.IsVisibleStartRotation = XAxis.IsVisibleEndRotation = IsPointBased();
			}

		}


		/// <summary>
		/// Always empty here, so the composed header messages start directly with the localised
		/// detail label.
		/// </summary>
		static string GetDetailSettingsDisplayHeaderName()
		{
			return string.Empty;
		}

		/// <summary>
		/// MEP hanger mode returns the split label for split configurations and the MEP detail
		/// label otherwise; every other mode gets the plain detail label.
		/// </summary>
		public static string GetDetailSettingsDisplayHeaderName(SmartDetailsConfigurationType configType)
		{
			if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
		    {
				if (configType == SmartDetailsConfigurationType.Splits)
				{
					return Localization.GetString("labelSplitMep");
				}

				return Localization.GetString("labelDetailMep");

            }

			return Localization.GetString("labelDetail");
		}

		protected void ConnTypeSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ConnTypeSettings.ConnectionDirection))
			{
				// Enables start rotation as soon as any chosen direction counts as a connection,
				// but never disables it here. It then refreshes the two visibility bindings and
				// returns, so the ConnectionType branch below does not run for this name.
				if (ConnTypeSettings.ConnectionDirections.Directions.Any(d => d.IsConnection()))
				{
					XAxis.IsEnabledStartRotation = true;
				}
				OnPropertyChanged(nameof(XAxisVisibility));
				OnPropertyChanged(nameof(RotateInMainSetingsVisibility));
				return;
			}

			if (e.PropertyName == nameof(ConnTypeSettings.ConnectionType))
			{

				// Layout modes tied to a connection are reset to Center whenever the connection
				// type changes.
				if (XAxis.LayoutDirection == LayoutDirection.ConnectedEnd || XAxis.LayoutDirection == LayoutDirection.ConnectionCenter)
				{
					XAxis.LayoutDirection = LayoutDirection.Center;
				}

				// Keeps Y on RealIntersection only if LayoutDirectionEnumUtils still allows it for
				// this rule with its new connection type.
				if (YAxis.YLayoutDirection == LayoutDirection.RealIntersection && !LayoutDirectionEnumUtils.AllowRealIntersectionAsYLayout(this))
				{
					YAxis.YLayoutDirection = LayoutDirection.Center;
				}

				SmartDetailsConfiguration.SetDefaultConnectionDirectionValue(this, Enum.GetValues(typeof(ConnectionDirection)));

				// LT joins do not keep ReverseBeam; it is cleared when such a type is chosen.
				if (ConnTypeSettings.ConnectionType.IsLtJoins() && DetailSettings.ReverseBeam)
				{
					DetailSettings.ReverseBeam = false;
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// True when either Y is laid out by real intersection or the connection type itself is the
		/// horizontal real intersection.
		/// </summary>
		public bool IsRealIntersection()
		{
			return YAxis.YLayoutDirection == LayoutDirection.RealIntersection
				|| ConnTypeSettings.ConnectionType == ConnectionType.HorizontalRealIntersection;
		}

		public bool IsAnyByGravityPoint()
		{
			return XAxis.LayoutDirection == LayoutDirection.ByGravityPoint
				|| YAxis.YLayoutDirection == LayoutDirection.ByGravityPoint;
		}

		public bool IsHorizontalSideLineRule()
		{
			return IsSideRule() && DetailSettings.LineElementPlacementType == LineBasedElementPlacementType.Horizontal;
		}

		public bool IsVerticalSideLineRule()
		{
			return IsSideRule() && DetailSettings.LineElementPlacementType == LineBasedElementPlacementType.Vertical;
		}

		public bool IsLineBasedRule()
		{
			return DetailSettings.PlacementType == DetailPlacementType.LineBased;
		}

		/// <summary>
		/// Anything that is not line-based counts as point-based, so any new placement type would
		/// fall on this side.
		/// </summary>
		public bool IsPointBased()
		{
			return !IsLineBasedRule();
		}

		public bool IsEndRule()
		{
			return IsEndPointRule() || IsEndLineRule();
		}

		public bool IsEndLineRule()
		{
			return XAxis.Location.IsStartEndFull() && IsLineBasedRule();
		}

		public bool IsEndPointRule()
		{
			return XAxis.Location.IsStartEndFull() && IsPointBased();
		}

		/// <summary>
		/// The UI variants test every entry in XAxis.Sides.PlacementSides rather than the single
		/// Location. One matching side is enough, for example start/end plus left.
		/// </summary>
		public bool IsEndPointRuleUI()
		{
			return XAxis.Sides.PlacementSides.Any(s => s.IsStartEndFull()) && IsPointBased();
		}

		public bool IsHeightRule()
		{
			return XAxis.Location.IsTopBottomFull();
		}

		public bool IsSideRule()
		{
			return XAxis.Location.IsLeftRightFull();
		}

		public bool IsHeightPointRule()
		{
			return IsHeightRule() && IsPointBased();
		}

		public bool IsHeightPointRuleUI()
		{
			// Same test as IsHeightPointRule.
			return IsHeightRule() && IsPointBased();
		}

		public bool IsHeightLineRule()
		{
			return IsHeightRule() && IsLineBasedRule();
		}

		public bool IsSidePointRule()
		{
			return IsSideRule() && IsPointBased();
		}

		public bool IsSidePointRuleUI()
		{
			return XAxis.Sides.PlacementSides.Any(s => s.IsLeftRightFull()) && IsPointBased();
		}

		public string GetRuleName()
		{
			// May fill an empty DisplayName from the tree window view model, using the selected
			// tab, before returning it.
			DetailsConfigurationTreeWindowVM.SetDisplayNameIfEmpty(this, SelectedTabIndex);
			return DisplayName;
		}

		public void RefreshDetailFamilySymbol()
		{
            DetailSettings.SetDetailSymbol(GetDetailFamilySymbol());
		}

		public ElementType GetDetailFamilySymbol(Autodesk.Revit.DB.Document doc = null)
		{
			// A passed document is stored in DetailSettings and stays there for all later lookups
			// through these settings.
			if (doc != null)
				DetailSettings.doc = doc;

			// The "as" cast yields null both for a missing element and for an element that is not
			// an ElementType.
			return SmartDetailsCacheController.CheckElementInDocument(DetailSettings) as ElementType;
		}


		/// <summary>
		/// The Obsolete predicates classify by concrete subclass (the XmlInclude types) rather than
		/// by location and placement settings.
		/// </summary>
		public bool IsPointBasedObsolete()
		{
			return IsEndPointRuleObsolete() || IsSidePointRuleObsolete() || IsHeightPointRuleObsolete();
		}

		public bool IsEndPointRuleObsolete()
		{
			return this is PointEndFaces;
		}

		public bool IsSidePointRuleObsolete()
		{
			return this is PointSideFaces;
		}

		public bool IsHeightPointRuleObsolete()
		{
			return this is PointBased;
		}

		public bool IsEndLineRuleObsolete()
		{
			return this is LineEndFaces;
		}

		public bool IsSideLineRuleObsolete()
		{
			return IsHorizontalSideLineRuleObsolete() || IsVerticalSideLineRuleObsolete();
		}

		public bool IsHorizontalSideLineRuleObsolete()
		{
			return this is LineSideFaces;
		}

		public bool IsVerticalSideLineRuleObsolete()
		{
			return this is LineVerticalSideFaces;
		}

		public bool IsHeightLineRuleObsolete()
		{
			return this is LineTopBottomBased;
		}
		public bool IsHeightLineRuleCopyObsolete()
		{
			// Also covers the Copy2 to Copy4 subclasses, unlike the other subclass checks, which
			// test only the base type of each family.
			return this is LineTopBottomBasedCopy || this is LineTopBottomBasedCopy2 || this is LineTopBottomBasedCopy3 || this is LineTopBottomBasedCopy4;
		}

		public bool IsEndRuleObsolete()
		{
			return IsEndPointRuleObsolete() || IsEndLineRuleObsolete();
		}

		public bool IsSideRuleObsolete()
		{
			return IsSidePointRuleObsolete() || IsSideLineRuleObsolete();
		}

		public bool IsHeightRuleObsolete()
		{
			return IsHeightPointRuleObsolete() || IsHeightLineRuleObsolete() || IsHeightLineRuleCopyObsolete();
		}
	}

}
