/*
 * Sizes heating radiators in a Revit model and writes their hydraulic parameters. Type and
 * instance parameters are copied into a name-keyed value table, and temperature factors, flow and
 * pressure drops are derived from that table. GetData and GetData4Update group elements by room
 * number, subtract the output of radiators that keep their type, and split the remaining design
 * heating load by window width. For each share they pick the first family type whose corrected
 * power covers it. UpdateRadiators then retypes radiators and writes Flow, Factor TC and pressure
 * drops, regenerating the document after each change.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods;
using static LanmeNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods;


namespace LanmeNo.Revit.Extentions.Calculate.Heating
{
    public class RadiatorParameters
    {
        #region Names
        /// <summary>
        /// Schema name, field name, documentation text and GUID of the first extensible-storage
        /// schema. GetSchema passes all four to SchemaUtils.GetOrCreateSchema when it creates the
        /// schema.
        /// </summary>
        public static string InsertedRadiatorData1_SchemaName = "InsertedRadiatorDataSchema1";
        public static string InsertedRadiatorData1_FieldName = "InsertedRadiatorDataField1";
        public static string InsertedRadiatorData1_Documentation = "InsertedRadiatorDataField Schema";
        public static string InsertedRadiatorData1_GUID = "30a7cf80-38a9-4c8b-87e2-ba5ae6f87d8b";

        /// <summary>
        /// A second schema description with the same documentation text and its own GUID; GetSchema
        /// in this class builds only from the first set.
        /// </summary>
        public static string InsertedRadiatorData2_SchemaName = "InsertedRadiatorDataSchema2";
        public static string InsertedRadiatorData2_FieldName = "InsertedRadiatorDataField2";
        public static string InsertedRadiatorData2_Documentation = "InsertedRadiatorDataField Schema";
        public static string InsertedRadiatorData2_GUID = "3c66962d-c833-4e6d-9c01-be6bfd1fd4f7";

        #region Parameters names

        /// <summary>
        /// Instance field, unlike its neighbours: UpdateRadiators2 overwrites it for each room with
        /// the name returned by the persistence object. The new name then stays for every later
        /// call on the same instance, including FindRecalculatedPower, IsRadiator and GetFactorTC.
        /// </summary>
        public string Power_ParameterName = "Power";
        /// <summary>
        /// Initial value of Power_ParameterName, kept so callers can restore the name after
        /// UpdateRadiators2 has replaced it.
        /// </summary>
        public static string Power_ParameterName_Default = "Power";

        /// <summary>
        /// Name of the nested subcomponent that marks a window's centre. AddWindow, GetWindowReal
        /// and CorrectWidth75WindowsInRoom all match subcomponents against it.
        /// </summary>
        public static string WindowCenter_FamilyName = "Window Center";

        /// <summary>
        /// Factor is read from the type when the room temperature equals the catalogue room
        /// temperature. Factor TC is the instance parameter that receives the factor actually
        /// applied.
        /// </summary>
        public static string Factor_ParameterName = "Factor";
        public static string FactorTC_ParameterName = "Factor TC";

        public static string Flow_ParameterName = "Flow";
        /// <summary>
        /// Size Lock is a boolean instance parameter; a radiator with it set is kept and counted as
        /// IncludeInPowerCalculation instead of being retyped.
        /// </summary>
        public static string SizeLock_ParameterName = "Size Lock";

        /// <summary>
        /// Instance parameters written by UpdateRHeatingParameters and UpdateParameters. IsRadiator
        /// rejects instances that lack either of them unless JustPower is set.
        /// </summary>
        public static string PressureDropV_ParameterName = "Pressure Drop V";
        public static string PressureDropR_ParameterName = "Pressure Drop R";
        public static string PowerCalculated_ParameterName = "Power Calculated";

        /// <summary>
        /// Semicolon-separated type parameter: GetTs, GetTr and GetTroom read its first, second and
        /// third fields. For "75;65;20" they return 75, 65 and 20.
        /// </summary>
        public static string Temperature_Values_ParameterName = "Temperature-Values";

        /// <summary>
        /// Design Heating Load is read from rooms and θit from rooms or spaces; both lookups check
        /// the parameter's data type before trusting the value.
        /// </summary>
        public static string DesignHeatingLoad_ParameterName = "Design Heating Load";
        public static string Teta_it_ParameterName = "θit";

        /// <summary>
        /// GetData_LoadAndTemperature subtracts the reduction only from loads strictly above the
        /// threshold, both in internal units. Example: 1000 W becomes 940 W, while exactly 700 W
        /// stays 700 W.
        /// </summary>
        public double DesignHeatingLoad_MinimumReductionThreshold = UnitsToApiConversionExtensionMethods.DUT_WATTS_ToApi(700d);
        public double DesignHeatingLoad_ReductionPerRoom = UnitsToApiConversionExtensionMethods.DUT_WATTS_ToApi(60d);

        #endregion

        #region Layout
        /// <summary>
        /// Static layout selector read by UpdateRadiators. "2" and "5" turn on the minimum-length
        /// filter with 0.75 and 0.65. "3" and "4" also add the maximum-length filter with the same
        /// percentages. Any other value, including this default, turns both filters off.
        /// </summary>
        public static string LayoutValue = "1";
        /// <summary>
        /// When width filtering is on, a type qualifies only if its length is at least the window
        /// width times this value. Example: a window width of 1.2 and 0.75 gives a minimum of 0.9.
        /// </summary>
        public double MinimalRadiatorWidthPercent = 0.75;
        /// <summary>
        /// Upper-bound offset for the maximum-length filter: lengths must not exceed the window
        /// width minus this value. With zero, the bound is the window width itself.
        /// </summary>
        public double MinimalRadiatorWidthPercent_Delta = 0.0;
        #endregion

        public string Caption = "";
        #endregion

        #region Fields
        /// <summary>
        /// When true, FindRecalculatedPower uses the raw Power value without temperature
        /// correction, and IsRadiator only requires a Power parameter. A zero room temperature no
        /// longer skips a window, and UpdateRadiators skips writing hydraulic parameters.
        /// GetData4Update reassigns this field for each radiator.
        /// </summary>
        public bool JustPower;
        /// <summary>
        /// Value that GetData4Update gives JustPower for radiators that fail the full parameter
        /// check of a fresh RadiatorParameters instance.
        /// </summary>
        public bool UpdateJustPower;
        /// <summary>
        /// Linked documents consulted when resolving an element's spatial element and when
        /// FoundRadiatorsData searches linked models for windows; it must be assigned before
        /// GetData or GetData4Update.
        /// </summary>
        public List<DocumentInfo> LinkedDocumentInformationData;
        /// <summary>
        /// Stores radiator-to-window pairings. FoundRadiatorsData reads and adds pairings through
        /// it, and UpdateRadiators calls its position correction first, so it must be set before
        /// those calls.
        /// </summary>
        public InsertedRadiatorDataPersistence InsertedRadiatorDataPersistenceData;
        /// <summary>
        /// Set by UpdateParameters() to the number of mechanical-equipment instances that passed
        /// IsRadiator.
        /// </summary>
        public int RadiatorsCount;

        /// <summary>
        /// Cached parameters used by UpdateFlow to convert between each parameter's own units and
        /// watts or litres per second. Filled only by the constructor that receives an element with
        /// initInstance.
        /// </summary>
        private Parameter powerCalculatedP;
        private Parameter flowP;
        private Element radiatorElement;
        /// <summary>
        /// Document that queries and writes target: given directly, or taken from the element when
        /// initInstance is true; the parameterless constructor leaves it null.
        /// </summary>
        private Document _document;
        private FamilyInstance radiatorInstance;
        /// <summary>
        /// Parameter values keyed by definition name, paired with a flag per name that stays true
        /// while every value fed through SetValueFromList agreed. The Get methods return 0 for a
        /// name whose flag is false.
        /// </summary>
        private Dictionary<string, object> values;
        private Dictionary<string, bool> isValueTheSame;
        /// <summary>
        /// Divisor in UpdatePowerCalculated: power = FSL × Length / 1000 × Factor. Example: FSL
        /// 2000, Length 600 and Factor 0.5 give 2000 × 600 / 1000 × 0.5 = 600.
        /// </summary>
        private double helpLength = 1000d;
        /// <summary>
        /// Category id held as long so it can be compared with IntOrLong() of element category ids
        /// in UpdateRadiators and IsRadiator1.
        /// </summary>
        private static long iMechanicalEquipmentBuiltInCategory = -2001140L;
        #endregion

        #region Constructors
        /// <summary>
        /// Every constructor chains here, so both dictionaries exist before any value is set.
        /// </summary>
        public RadiatorParameters()
        {
            values = new Dictionary<string, object>();
            isValueTheSame = new Dictionary<string, bool>();
        }

        public RadiatorParameters(Document document) : this()
        {
            _document = document;
        }

        /// <summary>
        /// Loads only the element's own parameters and keeps no reference to the element, so
        /// UpdateFlow takes its unit-free path.
        /// </summary>
        public RadiatorParameters(Element element) : this(element, false)
        {
        }

        /// <summary>
        /// With initInstance the type's parameters are loaded after the instance's, so a type value
        /// replaces an instance value of the same name. Parameters whose value cannot be read are
        /// skipped silently.
        /// </summary>
        public RadiatorParameters(Element element, bool initInstance) : this()
        {
            foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
            {
                SetValue(parameter.Definition.Name, ParameterUtilsAc.GetParameterValue(parameter));
            }
            if (initInstance)
            {
                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element.GetObjectTypeAsElement()))
                {
                    try
                    {
                        SetValue(parameter.Definition.Name, ParameterUtilsAc.GetParameterValue(parameter));
                    }
                    catch
                    {
                    }
                }
                // Keeps the element, its document and the cached parameters so UpdateFlow,
                // GetFactorTC(symbol, ref power) and GetRoomSpaceZoneTemperature can work from the
                // element later.
                radiatorElement = element;
                radiatorInstance = element as FamilyInstance;
                _document = element.Document;
                RetrieveParameters();
            }
        }

        /// <summary>
        /// Looks for each parameter on the instance first and falls back to its type; either field
        /// stays null when neither has the parameter.
        /// </summary>
        private void RetrieveParameters()
        {
            if (radiatorElement != null)
            {
                powerCalculatedP = radiatorElement.GetParameter(PowerCalculated_ParameterName);
                if (powerCalculatedP == null && radiatorInstance != null && radiatorInstance.Symbol != null)
                {
                    powerCalculatedP = radiatorInstance.Symbol.GetParameter(PowerCalculated_ParameterName);
                }
                flowP = radiatorElement.GetParameter(Flow_ParameterName);
                if (flowP == null && radiatorInstance != null && radiatorInstance.Symbol != null)
                {
                    flowP = radiatorInstance.Symbol.GetParameter(Flow_ParameterName);
                }
            }
        }
        #endregion

        #region Values
        /// <summary>
        /// Uses the dictionary indexer, so a name that was never set throws KeyNotFoundException
        /// instead of returning false.
        /// </summary>
        public bool IsValueTheSame(string parameter)
        {
            return isValueTheSame[parameter];
        }

        public object GetValue(string parameter)
        {
            return values[parameter];
        }

        /// <summary>
        /// Aggregates values from several elements: the first value for a name is stored and
        /// flagged as shared, and any later value that differs clears the flag but keeps the first
        /// value. Example: 10 then 10 keeps true; 10 then 12 stores 10 with false.
        /// </summary>
        public void SetValueFromList(string parameter, object value)
        {
            if (!values.ContainsKey(parameter))
            {
                values.Add(parameter, value);
                isValueTheSame.Add(parameter, true);
            }
            if (!values[parameter].Equals(value))
            {
                isValueTheSame[parameter] = false;
            }
        }

        /// <summary>
        /// Always replaces the value and resets the flag to true, undoing any mismatch recorded by
        /// SetValueFromList.
        /// </summary>
        public void SetValue(string parameter, object value)
        {
            if (!values.ContainsKey(parameter))
            {
                values.Add(parameter, value);
                isValueTheSame.Add(parameter, true);
            }
            values[parameter] = value;
            isValueTheSame[parameter] = true;
        }

        /// <summary>
        /// Returns 0 when the temperature string differed between aggregated elements; parse errors
        /// and missing fields propagate to the caller.
        /// </summary>
        public double GetTs()
        {
            if (IsValueTheSame("Temperature-Values"))
            {
                return double.Parse(GetValue("Temperature-Values").ToString().Split(';')[0]);
            }
            return 0;
        }

        public double GetTr()
        {
            if (IsValueTheSame("Temperature-Values"))
            {
                return double.Parse(GetValue("Temperature-Values").ToString().Split(';')[1]);
            }
            return 0;
        }

        public double GetTroom()
        {
            if (IsValueTheSame("Temperature-Values"))
            {
                return double.Parse(GetValue("Temperature-Values").ToString().Split(';')[2]);
            }
            return 0;
        }

        /// <summary>
        /// Static variant for a raw string: any parse failure or missing third field returns 0
        /// instead of throwing.
        /// </summary>
        public static double GetTroom(string temperatureValues)
        {
            try
            {
                return double.Parse(temperatureValues.Split(';')[2]);
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// The cast unboxes, so the stored value must be a boxed double; an int or string stored
        /// under "FSL" throws.
        /// </summary>
        public double GetFSL()
        {
            if (IsValueTheSame("FSL"))
            {
                return (double)GetValue("FSL");
            }
            return 0;
        }

        public double GetLength()
        {
            if (IsValueTheSame("Length"))
            {
                return (double)GetValue("Length");
            }
            return 0;
        }

        public double GetPowerCalculated()
        {
            if (IsValueTheSame("Power Calculated"))
            {
                return (double)GetValue("Power Calculated");
            }
            return 0;
        }

        /// <summary>
        /// Checks for the key first, so an element without "Pressure Drop B" contributes 0 to
        /// UpdatePressureDrop instead of throwing.
        /// </summary>
        public double GetPressureDropB()
        {
            if (values.ContainsKey("Pressure Drop B") && IsValueTheSame("Pressure Drop B"))
            {
                return (double)GetValue("Pressure Drop B");
            }
            return 0;
        }

        /// <summary>
        /// Computes ((Ts − Tr) / ln((Ts − Troom) / (Tr − Troom)) / Factor FSL) ^ n. Example:
        /// 75;65;24, Factor FSL 49.83 and n 1.3 give 10 / ln(51/41) ≈ 45.81, then 45.81 / 49.83 ≈
        /// 0.919, and 0.919^1.3 ≈ 0.896. The agreement flag of "Factor FSL" is not checked.
        /// </summary>
        public double GetFactorTC()
        {
            if (IsValueTheSame("Temperature-Values") && IsValueTheSame("n"))
            {
                return System.Math.Pow((GetTs() - GetTr()) / System.Math.Log((GetTs() - GetTroom()) / (GetTr() - GetTroom())) / (double)GetValue("Factor FSL"), (double)GetValue("n"));
            }
            return 0;
        }

        /// <summary>
        /// Same formula with the room temperature replaced by zoneTemp, converted from internal
        /// units to Celsius first.
        /// </summary>
        public double GetFactorTC(double zoneTemp)
        {
            if (IsValueTheSame("Temperature-Values") && IsValueTheSame("n"))
            {
                double troom = zoneTemp.DUT_CELSIUS_FromApi();
                return System.Math.Pow((GetTs() - GetTr()) / System.Math.Log((GetTs() - troom) / (GetTr() - troom)) / (double)GetValue("Factor FSL"), (double)GetValue("n"));
            }
            return 0;
        }

        /// <summary>
        /// Converts the power to watts, divides by 1.163 × (Ts − Tr) and by 3600, then converts
        /// from litres per second to internal units. Example: 1163 W with Ts − Tr = 10 gives 100,
        /// then 0.0278 litres per second.
        /// </summary>
        public double GetFlow(double powerFinal)
        {
            if (IsValueTheSame("Temperature-Values") && IsValueTheSame("n"))
            {
                return (powerFinal.DUT_WATTS_FromApi() / (1.163 * (GetTs() - GetTr())) / 3600.0).DUT_LITERS_PER_SECOND_ToApi();
            }
            return 0;
        }

        /// <summary>
        /// Stores the factor computed from the catalogue room temperature under "Factor"; nothing
        /// changes when the temperatures or n differ between aggregated elements.
        /// </summary>
        public void UpdateFactor()
        {
            if (IsValueTheSame("Temperature-Values") && IsValueTheSame("n"))
            {
                double factor = System.Math.Pow((GetTs() - GetTr()) / System.Math.Log((GetTs() - GetTroom()) / (GetTr() - GetTroom())) / (double)GetValue("Factor FSL"), (double)GetValue("n"));
                SetValue("Factor", factor);
            }
        }

        /// <summary>
        /// Needs agreed Factor, Length and FSL; UpdateFactor must run first for "Factor" to reflect
        /// the current temperatures.
        /// </summary>
        public void UpdatePowerCalculated()
        {
            if (IsValueTheSame("Factor") && IsValueTheSame("Length") && IsValueTheSame("FSL"))
            {
                double factor = (double)GetValue("Factor");
                double power = GetFSL() * GetLength() / helpLength;
                SetValue("Power Calculated", power * factor);
            }
        }

        /// <summary>
        /// Derives the return-side pressure drop from the agreed flow and hydraulic coefficients
        /// and stores it as "Pressure Drop R".
        /// </summary>
        public void UpdatePressureDropR()
        {
            if (IsValueTheSame("Flow") && IsValueTheSame("Factor a") && IsValueTheSame("Factor b") && IsValueTheSame("kv") && IsValueTheSame("K Coefficient") && IsValueTheSame("Nominal Diameter"))
            {
                double pressureDrop;
                double kCoefficient = (double)GetValue("K Coefficient");
                double kv = (double)GetValue("kv");
                double flow = (double)GetValue("Flow");
                double nominalDiameter = (double)GetValue("Nominal Diameter");
                // The K Coefficient formula is used only when kv is effectively zero and K is not;
                // in every other case the power law below applies.
                if (System.Math.Abs(kv) < 1e-05 && System.Math.Abs(kCoefficient) > 1e-05)
                {
                    pressureDrop = System.Math.Pow(flow / 1000.0, 2) * kCoefficient / 2 * 0.98 / System.Math.Pow(3.14 * System.Math.Pow(nominalDiameter * 0.001, 2) / 4, 2) * 1000.0 / 9.8;
                }
                else
                {
                    // The power law 10^(a · log10(q) + b) equals q^a · 10^b with q the hourly
                    // flow. Example: flow 0.02 gives q = 72; with a = 2 and b = 0 the drop is
                    // 5184. A zero flow makes log10 return negative infinity.
                    double flowPerHour = (double)GetValue("Flow") * 3600.0;
                    pressureDrop = System.Math.Pow(10, (double)GetValue("Factor a") * System.Math.Log10(flowPerHour) + (double)GetValue("Factor b"));
                }
                SetValue("Pressure Drop R", pressureDrop);
            }
        }

        /// <summary>
        /// Computes (flow × 3600 / kv / 1000)² × 100000. Example: flow 0.02 and kv 0.5 give 72 /
        /// 0.5 / 1000 = 0.144, squared 0.020736, so 2073.6. A kv within 1e-5 of zero stores 0
        /// instead of dividing.
        /// </summary>
        public void UpdatePressureDropV()
        {
            if (IsValueTheSame("Flow") && IsValueTheSame("kv"))
            {
                double kv = (double)GetValue("kv");
                if (System.Math.Abs(kv) > 1e-05)
                {
                    double pressureDrop = System.Math.Pow((double)GetValue("Flow") * 3600.0 / kv / 1000.0, 2) * 100000.0;
                    SetValue("Pressure Drop V", pressureDrop);
                    return;
                }
                SetValue("Pressure Drop V", 0d);
            }
        }

        /// <summary>
        /// Sums the two computed drops with the optional "Pressure Drop B"; it runs only after both
        /// drops exist with agreed flags.
        /// </summary>
        public void UpdatePressureDrop()
        {
            if (IsValueTheSame("Pressure Drop R") && IsValueTheSame("Pressure Drop V"))
            {
                double pressureDrop = GetPressureDropB() + (double)GetValue("Pressure Drop R") + (double)GetValue("Pressure Drop V");
                SetValue("Pressure Drop", pressureDrop);
            }
        }

        /// <summary>
        /// Rounds stored results to display precision: Factor to 6 decimals, Flow to 3, power and
        /// pressure drops to 2. Each value is rounded only when its flag is set.
        /// </summary>
        public void Round()
        {
            if (IsValueTheSame("Factor"))
            {
                SetValue("Factor", System.Math.Round((double)GetValue("Factor"), 6));
            }
            if (IsValueTheSame("Power Calculated"))
            {
                SetValue("Power Calculated", System.Math.Round(GetPowerCalculated(), 2));
            }
            if (IsValueTheSame("Flow"))
            {
                SetValue("Flow", System.Math.Round((double)GetValue("Flow"), 3));
            }
            if (IsValueTheSame("Pressure Drop R"))
            {
                SetValue("Pressure Drop R", System.Math.Round((double)GetValue("Pressure Drop R"), 2));
            }
            if (IsValueTheSame("Pressure Drop V"))
            {
                SetValue("Pressure Drop V", System.Math.Round((double)GetValue("Pressure Drop V"), 2));
            }
            if (IsValueTheSame("Pressure Drop"))
            {
                SetValue("Pressure Drop", System.Math.Round((double)GetValue("Pressure Drop"), 2));
            }
        }

        /// <summary>
        /// The order matters because each step reads what the previous one stored: Factor, then
        /// Power Calculated, then Flow, then the two pressure drops and their sum. Rounding runs
        /// last so the calculations use unrounded values.
        /// </summary>
        public void Recalculate()
        {
            UpdateFactor();
            UpdatePowerCalculated();
            UpdateFlow();
            UpdatePressureDropR();
            UpdatePressureDropV();
            UpdatePressureDrop();
            Round();
        }
        #endregion

        #region GetData

        /// <summary>
        /// A new FoundRadiator starts as Undefined, the enum default. ChangeType marks a radiator
        /// to be retyped; IncludeInPowerCalculation keeps it, and its power is subtracted from the
        /// room load.
        /// </summary>
        public enum RadiatorAction
        {
            Undefined,
            ChangeType,
            IncludeInPowerCalculation
        }

        #region WidthDtata
        /// <summary>
        /// Width of one window and its share of the room's total window width. The share is used to
        /// split the room load.
        /// </summary>
        class WidthDtata
        {
            public int Index;
            public double Width;
            public double WidthFactor;
            internal WidthDtata(int index, double width)
            {
                Index = index;
                Width = width;
            }
        }
        #endregion

        #region InsertedRadiatorData
        /// <summary>
        /// Pairing record passed to Serializer.SerializeXml: the window's UniqueId and, when the
        /// window lives in a linked model, the UniqueId of that link instance.
        /// </summary>
        public class InsertedRadiatorData
        {
            public string WindowUID;
            public string LinkedInstanceUID;
        }
        #endregion

        #region InserRadiatorData
        /// <summary>
        /// Result of sizing one window or radiator. UpdateRadiators uses RoomWithWindows to decide
        /// whether to retype RelatedElement itself (false) or the radiator named by
        /// FoundRadiatorUid.
        /// </summary>
        public class InserRadiatorData
        {
            public Element RelatedElement;
            public Element FamilySymbol;
            public double FactorTC;
            public double RecalculatedPower;
            public string FoundRadiatorUid;
            public bool RoomWithWindows;
            public bool JustPower;

            public InserRadiatorData()
            {
            }

            /// <summary>
            /// FoundRadiatorUid is taken from the ChangeType radiator paired with RelatedElement's
            /// window. The whole list is scanned, so the last match wins; without a match the field
            /// stays null.
            /// </summary>
            public InserRadiatorData(Element RelatedElement, Element FamilySymbol, double FactorTC, double RecalculatedPower, FoundRadiatorsData addtitionalRadiators, bool roomWithWindows)
            {
                RoomWithWindows = roomWithWindows;
                this.RelatedElement = RelatedElement;
                this.FamilySymbol = FamilySymbol;
                this.FactorTC = FactorTC;
                this.RecalculatedPower = RecalculatedPower;
                if (addtitionalRadiators != null)
                {
                    var radiators = addtitionalRadiators.GetChangeTypeCalculation();
                    if (radiators != null)
                    {
                        foreach (var radiator in radiators)
                        {
                            if (this.RelatedElement.UniqueId == radiator.WindowsUid)
                            {
                                FoundRadiatorUid = radiator.RadiatorUid;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region FoundRadiator
        /// <summary>
        /// One radiator found in a room, with the action chosen for it and, once paired, the
        /// window, link instance and radiator UniqueIds.
        /// </summary>
        public class FoundRadiator
        {
            public ElementInfoCS Radiator;
            public RadiatorAction Action;
            public string WindowsUid;

            public string LinkedInstanceUID;
            public string RadiatorUid;

            public bool JustPower;


            public FoundRadiator(ElementInfoCS Radiator)
            {
                this.Radiator = Radiator;
            }
        }
        #endregion

        #region FoundRadiatorsData
        /// <summary>
        /// Decides for each radiator in one room whether it is retyped or counted, by pairing it
        /// with a nearby window. Constructed with initNew, it builds its own window list from the
        /// windows it pairs; SetWindowsInRoom hands that list back.
        /// </summary>
        public class FoundRadiatorsData
        {
            public List<FoundRadiator> Radiators;

            private List<ElementInfoCS> _windowsInRoom;
            private bool _initWindowsInRoom;

            private List<DocumentInfo> _linkedDocumentInformationData;

            private List<ElementInfoCS> windowsInRoom;
            private List<DocumentInfo> list;
            private bool initNew;
            private RadiatorParameters _radiatorParameters;

            public FoundRadiatorsData() 
            {
                Radiators = new List<FoundRadiator>();
            }

            /// <summary>
            /// With initNew the caller's list is ignored and an empty one is started. Otherwise the
            /// caller's list object is used as the set of known room windows.
            /// </summary>
            public FoundRadiatorsData(List<ElementInfoCS> windowsInRoom, List<DocumentInfo> _linkedDocumentInformationData, RadiatorParameters radiatorParameters, bool initNew = false) : this()
            {
                _initWindowsInRoom = initNew;
                this._linkedDocumentInformationData = _linkedDocumentInformationData;
                _radiatorParameters = radiatorParameters;
                if (_initWindowsInRoom)
                {
                    _windowsInRoom = new List<ElementInfoCS>();
                }
                else
                {
                    _windowsInRoom = windowsInRoom;
                }
            }

            /// <summary>
            /// The action is decided before the radiator is added to Radiators.
            /// </summary>
            public void AddRadiator(ElementInfoCS Radiator, SpatialElement spatialElement)
            {
                var item = new FoundRadiator(Radiator);
                SetAction(ref item, spatialElement);
                Radiators.Add(item);
            }

            /// <summary>
            /// Pairs a radiator with a window: a pairing stored by the persistence object wins;
            /// otherwise windows are searched near the radiator, first in its own document and then
            /// in each linked document. Any exception leaves the action set so far.
            /// </summary>
            private void SetAction(ref FoundRadiator foundRadiator, SpatialElement spatialElement)
            {
                try
                {
                    // Default action: without a paired window, the radiator is kept and its power
                    // is counted instead of being retyped.
                    foundRadiator.Action = RadiatorAction.IncludeInPowerCalculation;
                    var Radiator = foundRadiator.Radiator;
                    var radiator = Radiator.Element as FamilyInstance;
                    // Read up front because every pairing below uses it to choose between keeping
                    // and retyping.
                    bool fix = radiator.GetParameterValueAsBooleanNotNullable(SizeLock_ParameterName);
                    if (radiator != null && _windowsInRoom != null)
                    {
                        // For a wall-hosted radiator the distance becomes twice the wall width.
                        // Example: a wall width of 0.8 gives 1.6.
                        double dist = 2; // удвоенный радиус поиска окна
                        try
                        {
                            if (Radiator.HostElement != null)
                            {
                                Wall wall = Radiator.HostElement as Wall;
                                if (wall != null)
                                {
                                    dist = wall.Width * 2;
                                }
                            }
                        }
                        catch
                        {
                        }

                        string uid = null;
                        Instance linkInstance = null;
                        Element Window_element = null;
                        // Looks up a stored pairing for this radiator; when it yields a window,
                        // the geometric search below is skipped.
                        _radiatorParameters.InsertedRadiatorDataPersistenceData.GetData(radiator, out linkInstance, out Window_element);

                        if (linkInstance != null)
                        {
                            uid = linkInstance.UniqueId;
                        }

                        if (Window_element != null) 
                        {
                            // When this object builds its own window list, the stored window, or
                            // its Window Center subcomponent, joins the list so the load split
                            // includes it.
                            if(_initWindowsInRoom)
                            {
                                AddWindow(ref _windowsInRoom, Window_element);
                            }
                            SetAction(ref foundRadiator, fix, Window_element, radiator, uid);
                            return;
                        }

                        XYZ location = LocationUtils.GetLocationPointPoint(radiator);
                        XYZ orientation = radiator.FacingOrientation.Normalize();

                        // Two points at the search distance in front of and behind the radiator
                        // along its facing direction; the collector searches the outline between
                        // them, widened by the same distance.
                        XYZ p1 = location + orientation * dist;
                        XYZ p2 = location + orientation * dist * -1;

                        Document doc = radiator.Document;
                        bool found = false;
                        int docIndex = -1;
                        // Each pass searches one document. When no known window was matched, the
                        // next entry of the linked-document list is used, with the points mapped
                        // into that link's coordinates through the inverse transform and uid set
                        // to the link instance. The loop ends on a match, at the end of the list,
                        // or at a null entry or link instance.
                        while (true)
                        {
                            var elementCollector = doc.GetFilteredElementCollectorByOutlinePoints(p1, p2, dist);

                            if (elementCollector != null)
                            {
                                elementCollector.OfCategory(BuiltInCategory.OST_Windows);
                                foreach (var item in elementCollector)
                                {
                                    bool setted = false;
                                    // A window already in the room list is paired immediately and
                                    // ends the scan of this collector.
                                    foreach (ElementInfoCS infoCS in _windowsInRoom)
                                    {
                                        if (infoCS.Element.UniqueId == item.UniqueId)
                                        {
                                            SetAction(ref foundRadiator, fix, item, radiator, uid);
                                            setted = true;
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (setted) { break; }
                                    // Other windows are reduced to their Window Center
                                    // subcomponent and handed to SetAction1, which pairs them only
                                    // when building a new list and when window and radiator share
                                    // a spatial element. Only the branch above sets found, so
                                    // pairings made here do not end the search over linked
                                    // documents.
                                    var item_1 = GetWindow(item);
                                    SetAction1(ref foundRadiator, fix, item_1, radiator, uid);

                                    System.Data.DataRow row = null;
                                    List<string> messages = new List<string>();
                                    // Records the pairing through the persistence object; when it
                                    // returns a row, radiator positions are corrected for that row
                                    // at once.
                                    _radiatorParameters.InsertedRadiatorDataPersistenceData.AddInsertedRadiatorData(ref row, radiator, item_1, true, null);
                                    if (row != null)
                                    {
                                        _radiatorParameters.InsertedRadiatorDataPersistenceData.CorrectRadiatorsPositions(row, ref messages);
                                    }
                                }
                            }
                            if (found || _linkedDocumentInformationData == null) { break; }
                            docIndex++;
                            if (docIndex >= _linkedDocumentInformationData.Count) { break; }
                            DocumentInfo di = _linkedDocumentInformationData[docIndex];
                            if (di == null) { break; }
                            if (di.LinkDocInst == null) { break; }
                            uid = di.LinkDocInst.UniqueId;
                            var transform = di.LinkDocInst.GetTransform().Inverse;
                            p1 = transform.GetPointTransformed(location + orientation * dist);
                            p2 = transform.GetPointTransformed(location + orientation * dist * -1);
                            doc = di.Doc;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            /// <summary>
            /// Accepts a window only while this object builds its own list, and only when the
            /// window and the radiator resolve to the same spatial element. The window is then
            /// added to the list and the radiator is paired with it.
            /// </summary>
            private void SetAction1(ref FoundRadiator foundRadiator, bool fix, Element window, FamilyInstance radiator, string linkedInstanceUID = null)
            {
                if (_initWindowsInRoom)
                {
                    var windowInfo = new ElementInfoCS(window, null, true, _linkedDocumentInformationData, false);
                    var spatialElement1 = ElementInfoCS.GetSpatialElement(windowInfo, false);
                    var spatialElement2 = ElementInfoCS.GetSpatialElement(foundRadiator.Radiator, false);
                    if (spatialElement1.UniqueId == spatialElement2.UniqueId)
                    {
                        AddWindow(ref _windowsInRoom, windowInfo.Element);
                        SetAction(ref foundRadiator, fix, window, radiator, linkedInstanceUID);
                    }
                }
            }

            /// <summary>
            /// Size Lock keeps the radiator as counted power, otherwise it is marked for retyping.
            /// Both branches record the window, radiator and link instance UniqueIds.
            /// </summary>
            private void SetAction(ref FoundRadiator foundRadiator, bool fix, Element el, FamilyInstance radiator, string linkedInstanceUID = null)
            {
                if (fix)
                    foundRadiator.Action = RadiatorAction.IncludeInPowerCalculation;
                else
                    foundRadiator.Action = RadiatorAction.ChangeType;
                foundRadiator.WindowsUid = el.UniqueId;
                foundRadiator.RadiatorUid = radiator.UniqueId;
                foundRadiator.LinkedInstanceUID = linkedInstanceUID;
            }

            /// <summary>
            /// Returns null instead of an empty list when no radiator carries the action, so
            /// callers test for null.
            /// </summary>
            public List<FoundRadiator> GetIncludeInPowerCalculation()
            {
                try
                {
                    var anwer = Radiators.Where(item => item.Action == RadiatorAction.IncludeInPowerCalculation).ToList();
                    if (anwer.Count == 0) { return null; }
                    return anwer;
                }
                catch (Exception exc)
                {
                }
                return null;
            }

            public List<FoundRadiator> GetChangeTypeCalculation()
            {
                try
                {
                    var anwer = Radiators.Where(item => item.Action == RadiatorAction.ChangeType).ToList();
                    if (anwer.Count == 0) { return null; }
                    return anwer;
                }
                catch (Exception exc)
                {
                }
                return null;
            }

            /// <summary>
            /// Replaces the caller's list only when this object built its own. Otherwise the caller
            /// already shares the list given to the constructor.
            /// </summary>
            public void SetWindowsInRoom(ref List<ElementInfoCS> windowsInRoom)
            {
                if(_initWindowsInRoom) { windowsInRoom = _windowsInRoom; }
            }
            /// <summary>
            /// Radiators whose family hosting behavior differs from the given family's are switched
            /// to counted power, so they are not retyped to that family's types.
            /// </summary>
            public void CheckBehavior(Family family)
            {
                foreach (var foundRadiator in Radiators)
                {
                    if (foundRadiator.Radiator.Element is FamilyInstance radiatorInstance)
                    {
                        int radiatorHostingBehavior = (int)radiatorInstance.Symbol.Family.GetParameterValue(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
                        int hostingBehavior = (int)family.GetParameterValue(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
                        if (radiatorHostingBehavior != hostingBehavior)
                        {
                            foundRadiator.Action = RadiatorAction.IncludeInPowerCalculation;
                        }
                    }
                }
            }
        }
        #endregion

        #region WindowsInRoom
        /// <summary>
        /// Replaces a window by its Window Center subcomponents when it has any, adding every one
        /// found. A window without them is added itself, so each call adds at least one element.
        /// </summary>
        public static void AddWindow(ref List<Element> relatedElements, FamilyInstance familyInstance)
        {
            List<Element> family = SubComponentsUtils.GetSubComponents(familyInstance);
            if (family != null && family.Count > 0)
            {
                bool found = false;
                foreach (FamilyInstance fi in family)
                {
                    if (fi.Name == WindowCenter_FamilyName)
                    {
                        relatedElements.Add(fi);
                        found = true;
                    }
                }
                if (found)
                {
                    return;
                }
            }
            relatedElements.Add(familyInstance);
        }
        /// <summary>
        /// Adds to the room list only when exactly one element resulted; a window with two Window
        /// Center subcomponents adds nothing.
        /// </summary>
        public static void AddWindow(ref List<ElementInfoCS> _windowsInRoom, Element element)
        {
            List<Element> windowsInRoom = new List<Element>();
            AddWindow(ref windowsInRoom, element as FamilyInstance);
            if (windowsInRoom != null && windowsInRoom.Count == 1)
            {
                _windowsInRoom.Add(new ElementInfoCS(windowsInRoom[0], true));
            }
        }
        /// <summary>
        /// Same rule as above: one Window Center subcomponent or the plain window is returned, and
        /// several subcomponents give null.
        /// </summary>
        public static Element GetWindow(Element element)
        {
            List<Element> windowsInRoom = new List<Element>();
            AddWindow(ref windowsInRoom, element as FamilyInstance);
            if (windowsInRoom != null && windowsInRoom.Count == 1)
                return windowsInRoom[0];
            return null;
        }
        /// <summary>
        /// Inverse of GetWindow: a window instance is returned unchanged, and a Window Center
        /// subcomponent returns its parent when that parent is a window. Anything else gives null.
        /// </summary>
        public static Element GetWindowReal(Element element)
        {
            var fi = element as FamilyInstance;
            if (fi == null) { return null; }
            if (fi.Category == null) { return null; }
            if (fi.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
            {
                return fi;
            }
            else
            if (fi.Name == WindowCenter_FamilyName)
            {
                if (fi.SuperComponent == null) { return null; }
                if (fi.SuperComponent.Category == null) { return null; }
                if (fi.SuperComponent.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                {
                    return fi.SuperComponent;
                }
            }
            return null;
        }
        #endregion
        #region GetData
        /// <summary>
        /// Sizes radiators for placement at the given related elements, usually windows. Candidate
        /// types come from the given symbol's family. Elements are grouped by room number, the
        /// output of kept radiators is subtracted, and the remaining load is split by window width.
        /// </summary>
        public List<InserRadiatorData> GetData(FamilySymbol familySymbol, List<Element> relatedElements, bool filterByWidth75 = false, bool filterByWidth100 = false)
        {
            List<InserRadiatorData> list = new List<InserRadiatorData>();
            try
            {
                // Always true here, so the load is split by window width and not evenly by count.
                bool includeOtherElements = true;
                Family family = null;
                if (familySymbol.Family != null)
                {
                    family = familySymbol.Family;
                }
                if (family == null) { return list; }

                List<FamilySymbol> symbols = new List<FamilySymbol>();
                foreach (FamilySymbol fs in ElementInfoUtils.Symbols(family))
                {
                    symbols.Add(fs);
                }

                // Candidate types of the family in ascending Power order, each with a length
                // derived from its name; FindRecalculatedPower walks this order and stops at the
                // first type that is strong enough.
                var filteredSymbols = symbols.Select(symbol => new { symbol, Power = symbol.GetParameterValueAsDoubleNotNullable(Power_ParameterName) })
                   .Select(a => new { a, Length = a.symbol.GetLengthByName() })
                   .Select(a => new { a, rsi = new RadiatorSymbolInfo(a.a.symbol, a.a.Power, a.Length) })
                   .OrderBy(a => a.a.a.Power)
                   .Select(a => a.rsi)
                   .ToList();

                // Distinct room numbers of the related elements; elements that resolve to no
                // spatial element drop out here.
                var elementNumbers = relatedElements.Select(element => new { element, elementInfo = new ElementInfoCS(element, null, true, LinkedDocumentInformationData, false) })
                    .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                    .Select(a => new { a, elementNumber = a.se?.Number })
                    .Where(a => a.elementNumber != null)
                    .Select(a => a.elementNumber)
                    .Distinct();

                // The collector is narrowed to spatial element instances; the loop below keeps
                // only MEP spaces, which GetRoomSpaceZoneTemperature searches for the space tied
                // to a room.
                var fic = new FilteredElementCollector(familySymbol.Document);
                var spacingsInInitialDocument = fic.OfClass(typeof(SpatialElement)).WhereElementIsNotElementType().ToList();
                var spaces = new List<Autodesk.Revit.DB.Mechanical.Space>();
                foreach (var item in fic)
                {
                    if (item is Autodesk.Revit.DB.Mechanical.Space spc)
                    {
                        spaces.Add(spc);
                    }
                }

                // Each room number is matched again against all related elements, so elements from
                // rooms with the same number are handled together.
                foreach (string roomNumber in elementNumbers)
                {
                    var items = relatedElements.Select(element => new { element, elementInfo = new ElementInfoCS(element, null, true, LinkedDocumentInformationData, false) })
                   .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                   .Select(a => new { a, roomNumber = a.se?.Number })
                   .Where(a => a.roomNumber == roomNumber)
                   .Select(a => new { roomNumber = a.roomNumber, element = a.a.a.element, elementInfo = a.a.a.elementInfo }).ToList();

                    int count = items.Count();
                    if (count != 0)
                    {
                        // The room is resolved from the first element of the group and is the area
                        // where other radiators are searched.
                        var room = ElementInfoCS.GetSpatialElement(items[0].elementInfo, true);
                        if (room != null)
                        {
                            List<ElementInfoCS> widnowsInRoom = new List<ElementInfoCS>();
                            foreach (var item in items)
                            {
                                widnowsInRoom.Add(item.elementInfo);
                            }

                            double factorTC_Summary = 0;
                            // Finds the radiators already in the room and pairs them with the
                            // room's windows; CheckBehavior then keeps radiators of other hosting
                            // families out of retyping.
                            FoundRadiatorsData addtitionalRadiators = GetAdditionalHeatingElements(room, ref widnowsInRoom);
                            addtitionalRadiators?.CheckBehavior(family);
                            if (addtitionalRadiators != null)
                            {
                                var radiators = addtitionalRadiators.GetIncludeInPowerCalculation();
                                if (radiators != null)
                                {
                                    foreach (var radiator in radiators)
                                    {
                                        var ei = radiator.Radiator;
                                        var radiatorInstance = ei.Element as FamilyInstance;
                                        FamilySymbol radiatorSymbol = null;
                                        double radiatorPower = 0;
                                        double? fTC_S = 0;
                                        // Power of the kept radiator's current type, used as the
                                        // required power so that FindRecalculatedPower returns
                                        // this type's corrected power.
                                        double? power = ei.Element.GetObjectTypeAsElement().GetParameterValueAsDoubleNotNullable(Power_ParameterName);
                                        double? designHeatingLoad = null;
                                        double spaceTemperature = 0;
                                        GetData_LoadAndTemperature(spaces, items[0].elementInfo, ref designHeatingLoad, ref spaceTemperature);
                                        // The fifth argument receives the corrected power and the
                                        // sixth the factor. fTC_S therefore holds power, and
                                        // factorTC_Summary sums kept radiator power. Example: kept
                                        // radiators of 500 and 300 subtract 800 from the room
                                        // load.
                                        FindRecalculatedPower(radiatorInstance.Symbol, ref radiatorSymbol, spaceTemperature, power, ref fTC_S, ref radiatorPower);
                                        if (fTC_S.HasValue)
                                        {
                                            factorTC_Summary += (double)fTC_S;
                                        }
                                    }
                                }
                                // Windows already served by a kept radiator take no share of the
                                // load. Indices are removed in descending order so each removal
                                // leaves the remaining indices valid.
                                List<int> toRemove = new List<int>();
                                foreach (var rad in addtitionalRadiators.Radiators)
                                {
                                    for (int i = 0; i < items.Count(); i++)
                                    {
                                        if ((items[i].elementInfo.Element.UniqueId == rad.WindowsUid) && (rad.Action == RadiatorAction.IncludeInPowerCalculation))
                                        {
                                            toRemove.Add(i);
                                        }
                                    }
                                    count = items.Count();
                                }
                                foreach (var item in toRemove.Distinct().OrderByDescending(item => item))
                                {
                                    items.RemoveAt(item);
                                }
                            }

                            double sum = 0;
                            int windowCount = -1;

                            // Each window's share is its width divided by the total. Example:
                            // widths 1.2 and 0.6 give shares 2/3 and 1/3. A total of zero would
                            // make every share NaN.
                            List<WidthDtata> widthDtatas = new List<WidthDtata>();
                            if (includeOtherElements)
                            {
                                foreach (var item in items)
                                {
                                    windowCount++;
                                    double w = 0;
                                    double h = 0;
                                    (item.element as FamilyInstance).GetWidthAndHeight(ref w, ref h);
                                    sum += w;
                                    widthDtatas.Add(new WidthDtata(windowCount, w));
                                }
                                foreach (var item in widthDtatas)
                                {
                                    item.WidthFactor = item.Width / sum;
                                }
                            }
                            windowCount = -1;

                            foreach (var item in items)
                            {
                                try
                                {
                                    double spaceTemperature = 0;
                                    windowCount++;
                                    double? power = null;
                                    double? recalculatedPowerNew = null;
                                    double? designHeatingLoad = null;
                                    GetData_LoadAndTemperature(spaces, item.elementInfo, ref designHeatingLoad, ref spaceTemperature);
                                    if (designHeatingLoad.HasValue)
                                    {
                                        double load = (double)designHeatingLoad;
                                        if (System.Math.Abs(load) > 0.001)
                                        {
                                            recalculatedPowerNew = load;
                                        }
                                    }

                                    // A room temperature below 1 in internal units counts as
                                    // unknown, and the window is skipped unless JustPower is set.
                                    if (!JustPower && spaceTemperature < 1)
                                    { continue; }
                                    if (!recalculatedPowerNew.HasValue) { continue; }
                                    // Loads below 101 W after the per-room reduction are treated
                                    // as no demand.
                                    if (recalculatedPowerNew.Value < UnitsToApiConversionExtensionMethods.DUT_WATTS_ToApi(101)) { continue; }
                                    // Example: a load of 1500 W reduced to 1440 W, minus 800 of
                                    // kept radiators, leaves 640; a window with share 2/3 then
                                    // needs about 426.7.
                                    recalculatedPowerNew -= factorTC_Summary;
                                    if (!includeOtherElements) { power = recalculatedPowerNew / count; }
                                    else { power = (double)recalculatedPowerNew * widthDtatas[windowCount].WidthFactor; }

                                    if (!power.HasValue) { continue; }

                                    #region variables

                                    double? recalculatedPower = null;
                                    FamilySymbol foundFamilySymbol = null;
                                    double factorTC = -1;
                                    #endregion

                                    // Width filtering: types shorter than the window width times
                                    // MinimalRadiatorWidthPercent are dropped, and the rest are
                                    // sorted by rounded length, then rounded power, so the
                                    // shortest adequate type is tried first.
                                    if (filterByWidth75)
                                    {
                                        double w = 0;
                                        double h = 0;
                                        (item.elementInfo.Element as FamilyInstance).GetWidthAndHeight(ref w, ref h);
                                        double ww = w;
                                        double minValue = ww * MinimalRadiatorWidthPercent;

                                        var filteredSymbolsByLength = filteredSymbols.Select(item => new { item, Power = System.Math.Round(item.Power, 0) })
                                      .Select(a => new { a, Length = System.Math.Round(a.item.Length, 3) })
                                      .OrderBy(a => a.Length)
                                      .ThenBy(a => a.a.Power)
                                      .Where(a => a.a.item.Length >= minValue)
                                      .Select(a => a.a.item)
                                      .ToList();

                                        var additionalFilteredSymbolsByLength = filteredSymbolsByLength;
                                        // Also drops types longer than the window width minus the
                                        // delta, and re-sorts the rest by power, so the weakest
                                        // adequate type within both bounds wins.
                                        if (filterByWidth100)
                                        {
                                            additionalFilteredSymbolsByLength = filteredSymbolsByLength.Where(item => item.Length <= ww - MinimalRadiatorWidthPercent_Delta)
                                                .OrderBy(item => item.Power)
                                                .ToList();
                                        }
                                        // FindRecalculatedPower overwrites the chosen symbol on
                                        // every call, so when no type reaches the required power,
                                        // the last type tried is kept.
                                        foreach (var r in additionalFilteredSymbolsByLength)
                                        {
                                            if (FindRecalculatedPower(r.symbol, ref foundFamilySymbol, spaceTemperature, power, ref recalculatedPower, ref factorTC))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var r in filteredSymbols)
                                        {
                                            if (FindRecalculatedPower(r.symbol, ref foundFamilySymbol, spaceTemperature, power, ref recalculatedPower, ref factorTC))
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // Only happens when the candidate list was empty, so no type
                                    // was tried.
                                    if (!recalculatedPower.HasValue) { continue; }
                                    if (foundFamilySymbol == null) { continue; }
                                    // includeOtherElements is passed as RoomWithWindows, so
                                    // UpdateRadiators retypes the radiator paired with this
                                    // window, not the window.
                                    var insr = new InserRadiatorData(item.element, foundFamilySymbol, factorTC, (double)recalculatedPower, addtitionalRadiators, includeOtherElements);
                                    list.Add(insr);
                                }
                                catch (Exception exc)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception outside the per-window handler discards every result gathered so
                // far.
                return new List<InserRadiatorData>();
            }
            return list;
        }


        /// <summary>
        /// Resizes radiators already in the model. Each room's radiators are paired with windows
        /// found around them; radiators that stay are counted, and the others are retyped within
        /// their own family to cover their share of the room load.
        /// </summary>
        public List<InserRadiatorData> GetData4Update(List<FamilyInstance> allRadiators, bool filterByWidth75_4All = false, bool filterByWidth100_4All = false)
        {
            List<InserRadiatorData> list = new List<InserRadiatorData>();
            try
            {
                bool includeOtherElements = true;
                var elementNumbers = allRadiators.Select(element => new { element, elementInfo = new ElementInfoCS(element, null, true, LinkedDocumentInformationData, false) })
                    .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                    .Select(a => new { a, elementNumber = a.se?.Number })
                    .Where(a => a.elementNumber != null)
                    .Select(a => a.elementNumber)
                    .Distinct();


                var fic = new FilteredElementCollector(_document);
                var spacingsInInitialDocument = fic.OfClass(typeof(SpatialElement)).WhereElementIsNotElementType().ToList();
                List<Autodesk.Revit.DB.Mechanical.Space> spaces = new List<Autodesk.Revit.DB.Mechanical.Space>();
                foreach (var item in fic)
                {
                    if (item is Autodesk.Revit.DB.Mechanical.Space spc)
                    {
                        spaces.Add(spc);
                    }
                }

                foreach (string roomNumber in elementNumbers)
                {
                    // Per-room copies of the flags, because a room without windows turns them off
                    // without affecting the other rooms.
                    bool useWidth75 = filterByWidth75_4All;
                    bool useWidth100 = filterByWidth100_4All;
                    // True means the load is split by the width of each radiator's paired window;
                    // it becomes false when the room has no windows.
                    bool fix = true;
                    var items = allRadiators.Select(element => new { element, elementInfo = new ElementInfoCS(element, null, true, LinkedDocumentInformationData, false) })
                   .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                   .Select(a => new { a, roomNumber = a.se?.Number })
                   .Where(a => a.roomNumber == roomNumber)
                   .Select(a => new { roomNumber = a.roomNumber, element = a.a.a.element, elementInfo = a.a.a.elementInfo }).ToList();

                    int count = items.Count();
                    if (count != 0)
                    {
                        var room = ElementInfoCS.GetSpatialElement(items[0].elementInfo, false);
                        if (room != null)
                        {
                            // Starts as null because the search below is asked to build a new list
                            // from the windows it pairs and hands it back.
                            List<ElementInfoCS> widnowsInRoom = null;
                            double factorTC_Summary = 0;
                            FoundRadiatorsData addtitionalRadiators = GetAdditionalHeatingElements(room, ref widnowsInRoom, true);
                            if (addtitionalRadiators == null) { continue; }

                            // The window search can record pairings and move radiators, so the
                            // model is regenerated before their geometry and parameters are read
                            // again.
                            DocumentRefreshUtils.RegenerateDocument(_document);

                            // With no window in the room, every radiator without Size Lock is
                            // marked to be retyped in place. The width filters are turned off, and
                            // the load is shared equally among those radiators.
                            if (widnowsInRoom.Count == 0)
                            {
                                useWidth75 = false;
                                useWidth100 = false;
                                fix = false;
                                foreach (var foundRadiator in addtitionalRadiators.Radiators)
                                {
                                    if (!foundRadiator.Radiator.Element.GetParameterValueAsBooleanNotNullable(SizeLock_ParameterName))
                                    {
                                        foundRadiator.Action = RadiatorAction.ChangeType;
                                        foundRadiator.RadiatorUid = foundRadiator.Radiator.Element.UniqueId;
                                    }
                                }
                            }

                            // Rooms without any radiator marked for retyping are skipped entirely.
                            var radiator = addtitionalRadiators.GetChangeTypeCalculation();
                            if (radiator != null)
                            {
                                // Swaps a paired window for the Window Center subcomponent that
                                // lines up with its radiator, so the width checks use that part.
                                if (useWidth75)
                                {
                                    CorrectWidth75WindowsInRoom(ref widnowsInRoom, ref radiator);
                                }
                                if (addtitionalRadiators != null)
                                {
                                    var radiators = addtitionalRadiators.GetIncludeInPowerCalculation();
                                    if (radiators != null)
                                    {
                                        // Kept radiators get fresh hydraulic parameters, and their
                                        // corrected power is summed into factorTC_Summary, as in
                                        // GetData.
                                        foreach (var foundRadiator in radiators)
                                        {
                                            UpdateParameters(foundRadiator.Radiator.Element as FamilyInstance);
                                            DocumentRefreshUtils.RegenerateDocument(_document);
                                            var ei = foundRadiator.Radiator;
                                            var radiatorInstance = ei.Element as FamilyInstance;
                                            FamilySymbol radiatorSymbol = null;
                                            double radiatorPower = 0;
                                            double? fTC_S = 0;
                                            double? power = ei.Element.GetObjectTypeAsElement().GetParameterValueAsDoubleNotNullable(Power_ParameterName);
                                            double? designHeatingLoad = null;
                                            double spaceTemperature = 0;
                                            GetData_LoadAndTemperature(spaces, items[0].elementInfo, ref designHeatingLoad, ref spaceTemperature);
                                            FindRecalculatedPower(radiatorInstance.Symbol, ref radiatorSymbol, spaceTemperature, power, ref fTC_S, ref radiatorPower);
                                            if (fTC_S.HasValue)
                                            {
                                                factorTC_Summary += (double)fTC_S;
                                            }
                                        }
                                    }

                                    // Windows served by kept radiators leave the list, so they
                                    // take no share of the load when it is split by width.
                                    List<int> toRemove = new List<int>();

                                    foreach (var foundRadiator in addtitionalRadiators.Radiators)
                                    {
                                        for (int i = 0; i < widnowsInRoom.Count(); i++)
                                        {
                                            if ((widnowsInRoom[i].Element.UniqueId == foundRadiator.WindowsUid) && (foundRadiator.Action == RadiatorAction.IncludeInPowerCalculation))
                                            {
                                                toRemove.Add(i);
                                            }
                                        }
                                    }

                                    foreach (var itemToRemove in toRemove.Distinct().OrderByDescending(item => item))
                                    {
                                        widnowsInRoom.RemoveAt(itemToRemove);
                                    }
                                }

                                count = widnowsInRoom.Count();

                                double sum = 0;
                                int windowCount = -1;

                                List<WidthDtata> widthDtatas = new List<WidthDtata>();
                                // With paired windows each share follows window width. Without
                                // them every radiator weighs 1, so three radiators get 1/3 each.
                                if (includeOtherElements)
                                {
                                    if (fix)
                                        foreach (var roomWindow in widnowsInRoom)
                                        {
                                            windowCount++;
                                            double w = 0;
                                            double h = 0;
                                            (roomWindow.Element as FamilyInstance).GetWidthAndHeight(ref w, ref h);
                                            sum += w;
                                            widthDtatas.Add(new WidthDtata(windowCount, w));
                                        }
                                    else
                                        foreach (var foundRadiator in radiator)
                                        {
                                            windowCount++;
                                            double w = 1;
                                            sum += w;
                                            widthDtatas.Add(new WidthDtata(windowCount, w));
                                        }
                                    foreach (var widthData in widthDtatas)
                                    {
                                        widthData.WidthFactor = widthData.Width / sum;
                                    }
                                }
                                windowCount = -1;
                                // Each radiator marked for retyping is sized from its own room's
                                // load, using its share of the room's width or count.
                                foreach (FoundRadiator foundRadiator in radiator)
                                {
                                    try
                                    {
                                        // A fresh instance always runs the full parameter check
                                        // with JustPower false. Radiators that pass are sized with
                                        // temperature correction, and the rest take
                                        // UpdateJustPower.
                                        RadiatorParameters radiatorParameters = new RadiatorParameters(_document);
                                        if (radiatorParameters.IsRadiator(foundRadiator.Radiator.Element as FamilyInstance))
                                        {
                                            JustPower = false;
                                        }
                                        else
                                        {
                                            JustPower = UpdateJustPower;
                                        }
                                        foundRadiator.JustPower = JustPower;
                                        double spaceTemperature = 0;
                                        windowCount++;
                                        double? power = null;
                                        double? recalculatedPowerNew = null;
                                        double? designHeatingLoad = null;

                                        ElementInfoCS ei = null;
                                        // Re-reads the radiator by UniqueId from the main document
                                        // so its room and load are resolved after the
                                        // regenerations above.
                                        ei = new ElementInfoCS(CollectorUtils.GetElement(_document, foundRadiator.RadiatorUid), true);

                                        GetData_LoadAndTemperature(spaces, ei, ref designHeatingLoad, ref spaceTemperature);
                                        if (designHeatingLoad.HasValue)
                                        {
                                            double load = (double)designHeatingLoad;
                                            if (System.Math.Abs(load) > 0.001)
                                            {
                                                recalculatedPowerNew = load;
                                            }
                                        }

                                        if (!JustPower && spaceTemperature < 1)
                                        { continue; }
                                        if (!recalculatedPowerNew.HasValue) { continue; }
                                        if (recalculatedPowerNew.Value < UnitsToApiConversionExtensionMethods.DUT_WATTS_ToApi(101))
                                        { continue; }
                                        recalculatedPowerNew -= factorTC_Summary;
                                        if (!includeOtherElements) { power = recalculatedPowerNew / count; }
                                        else
                                        {
                                            // With windows, the share belongs to the radiator's
                                            // paired window; without them, the position in the
                                            // list is used. A radiator whose window is not in the
                                            // list is skipped.
                                            int widthIndex = fix ? widnowsInRoom.FindIndex(windowInRoom => windowInRoom.Element.UniqueId == foundRadiator.WindowsUid) : windowCount;
                                            if (widthIndex < 0 || widthIndex >= widthDtatas.Count) { continue; }
                                            power = (double)recalculatedPowerNew * widthDtatas[widthIndex].WidthFactor;
                                        }

                                        if (!power.HasValue)
                                        { continue; }

                                        #region variables
                                        double? recalculatedPower = null;
                                        FamilySymbol foundFamilySymbol = null;
                                        double factorTC = -1;
                                        #endregion

                                        var familyInstanceF2 = foundRadiator.Radiator.Element as FamilyInstance;

                                        // Candidate types come from the radiator's own family, so
                                        // a retyped radiator stays in its family.
                                        List<FamilySymbol> symbols = new List<FamilySymbol>();
                                        foreach (FamilySymbol fs in ElementInfoUtils.Symbols(familyInstanceF2.Symbol.Family))
                                        {
                                            symbols.Add(fs);
                                        }

                                        var filteredSymbols = symbols.Select(symbol => new { symbol, Power = symbol.GetParameterValueAsDoubleNotNullable(Power_ParameterName) })
                                           .Select(a => new { a, Length = a.symbol.GetLengthByName() })
                                           .Select(a => new { a, rsi = new RadiatorSymbolInfo(a.a.symbol, a.a.Power, a.Length) })
                                           .OrderBy(a => a.a.a.Power)
                                           .Select(a => a.rsi)
                                           .ToList();

                                        if (useWidth75)
                                        {
                                            Document doc = _document;
                                            // A window stored with a link instance UniqueId is
                                            // looked up in that linked document; otherwise it is
                                            // looked up in the main document.
                                            if (!string.IsNullOrEmpty(foundRadiator.LinkedInstanceUID))
                                            {
                                                DocumentInfo di = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, foundRadiator.LinkedInstanceUID);
                                                if (di != null)
                                                {
                                                    if (di.Doc != null)
                                                    {
                                                        doc = di.Doc;
                                                    }
                                                }
                                            }
                                            // When the paired window cannot be resolved, no type
                                            // is tried and the radiator is skipped at the null
                                            // check below.
                                            var win = GetWindow(CollectorUtils.GetElement(doc, foundRadiator.WindowsUid));
                                            if (win != null)
                                            {
                                                double w = 0;
                                                double h = 0;
                                                (win as FamilyInstance).GetWidthAndHeight(ref w, ref h);
                                                double ww = w;
                                                double minValue = ww * MinimalRadiatorWidthPercent;

                                                var filteredSymbolsByLength = filteredSymbols.Select(item => new { item, Power = System.Math.Round(item.Power, 0) })
                                              .Select(a => new { a, Length = System.Math.Round(a.item.Length, 3) })
                                              .OrderBy(a => a.Length)
                                              .ThenBy(a => a.a.Power)
                                              .Where(a => a.a.item.Length >= minValue)
                                              .Select(a => a.a.item)
                                              .ToList();

                                                var additionalFilteredSymbolsByLength = filteredSymbolsByLength;
                                                if (useWidth100)
                                                {
                                                    additionalFilteredSymbolsByLength = filteredSymbolsByLength.Where(item => item.Length <= ww - MinimalRadiatorWidthPercent_Delta)
                                                        .OrderBy(item => item.Power)
                                                        .ToList();
                                                }

                                                foreach (var r in additionalFilteredSymbolsByLength)
                                                {
                                                    if (FindRecalculatedPower(r.symbol, ref foundFamilySymbol, spaceTemperature, power, ref recalculatedPower, ref factorTC))
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var r in filteredSymbols)
                                            {
                                                if (FindRecalculatedPower(r.symbol, ref foundFamilySymbol, spaceTemperature, power, ref recalculatedPower, ref factorTC))
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (!recalculatedPower.HasValue) { continue; }
                                        if (foundFamilySymbol == null) { continue; }

                                        // fix is passed as RoomWithWindows, so a radiator in a
                                        // room without windows is retyped through RelatedElement
                                        // itself.
                                        var radiatorData = new InserRadiatorData(ei.Element, foundFamilySymbol, factorTC, (double)recalculatedPower, addtitionalRadiators, fix);
                                        radiatorData.JustPower = JustPower;
                                        list.Add(radiatorData);
                                    }
                                    catch (Exception exc)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return new List<InserRadiatorData>();
            }
            return list;
        }

        /// <summary>
        /// Applies sizing results: each target instance is retyped and added to changedElements,
        /// and the document is regenerated. Its hydraulic parameters are then rewritten from the
        /// new type unless JustPower is set. A failure on one item leaves the others unaffected.
        /// </summary>
        private void UpdateRadiators(List<InserRadiatorData> list, ref ElementSet changedElements)
        {
            if (changedElements == null)
            {
                changedElements = new ElementSet();
            }

            Progress.SetStatus(Localization.GetString("messgeUpdatingProject"));
            Progress.ProgressInit(list.Count());
            foreach (var item in list)
            {
                try
                {
                    FamilyInstance familyInstance = null;
                    // The RelatedElement is itself the target when the item comes from a room
                    // without windows, or when its category matches the stored category id.
                    // Otherwise the paired radiator named by FoundRadiatorUid is retyped.
                    if (!item.RoomWithWindows || (item.RelatedElement != null && item.RelatedElement.Category != null && item.RelatedElement.Category.Id.IntOrLong() == iMechanicalEquipmentBuiltInCategory))
                    {
                        item.FoundRadiatorUid = item.RelatedElement.UniqueId;
                    }
                    if (!string.IsNullOrEmpty(item.FoundRadiatorUid))
                    {
                        familyInstance = CollectorUtils.GetElement(_document, item.FoundRadiatorUid) as FamilyInstance;
                        if (familyInstance != null)
                        {
                            Element el = familyInstance;
                            ElementInfoUtils.ChangeTypeId(ref el, item.FamilySymbol.Id);
                            changedElements.Insert(familyInstance);
                        }
                        // Regenerates so the new type's parameters are visible before they are
                        // read back below.
                        DocumentRefreshUtils.RegenerateDocument(_document);
                    }
                    try
                    {
                        if (!item.JustPower)
                        {
                            UpdateRHeatingParameters(item, ref familyInstance);
                        }
                        DocumentRefreshUtils.RegenerateDocument(_document);
                    }
                    catch (Exception x)
                    {
                    }
                }
                catch (Exception exc)
                {
                }

                Progress.ProgressNext();
            }

            Progress.ProgressMargue();
        }

        /// <summary>
        /// Reads the new type's values through a RadiatorParameters built from the instance. It
        /// writes Factor TC, Flow derived from the recalculated power, and the two pressure drops;
        /// each write fails independently.
        /// </summary>
        private void UpdateRHeatingParameters(InserRadiatorData item, ref FamilyInstance familyInstance)
        {
            try
            {
                RadiatorParameters radiatorParameters = new RadiatorParameters(familyInstance, true);
                // Flow is derived from the required power, not from the type's catalogue power.
                double flow = radiatorParameters.GetFlow(item.RecalculatedPower);

                try
                {
                    familyInstance.SetParameterValue(FactorTC_ParameterName, item.FactorTC);
                }
                catch (Exception x) { }
                try
                {
                    familyInstance.SetParameterValue(Flow_ParameterName, flow);
                    // Regenerates after Flow so that values depending on it are current before the
                    // pressure drops are written.
                    DocumentRefreshUtils.RegenerateDocument(_document);
                }
                catch (Exception x) { }

                try
                {
                    double pdr = radiatorParameters.GetPressureDropR(flow);
                    familyInstance.SetParameterValue(PressureDropR_ParameterName, pdr);
                }
                catch (Exception x) { }

                try
                {
                    double pdr = radiatorParameters.GetPressureDropV(flow);
                    familyInstance.SetParameterValue(PressureDropV_ParameterName, pdr);
                }
                catch (Exception x) { }
            }
            catch (Exception exc)
            {
            }
        }
        #endregion

        #region Corrections
        /// <summary>
        /// Rebuilds the window list. A window with Window Center subcomponents is replaced by each
        /// subcomponent that lines up with a radiator paired to that window, and the radiator's
        /// WindowsUid is moved to the subcomponent. A window without a lining-up subcomponent stays
        /// in the list.
        /// </summary>
        private void CorrectWidth75WindowsInRoom(ref List<ElementInfoCS> windowsInRoom, ref List<FoundRadiator> radiators)
        {
            List<ElementInfoCS>  wR = windowsInRoom;
            windowsInRoom = new List<ElementInfoCS>();
            foreach (var ci in wR)
            {
                FamilyInstance fi = ci.Element as FamilyInstance;
                var subElements = SubComponentsUtils.GetSubComponents(fi);
                if (subElements != null && subElements.Count > 0)
                {
                    bool found = false;
                    foreach (FamilyInstance fit in subElements)
                    {
                        if (fit.Name == WindowCenter_FamilyName)
                        {
                            XYZ pointWindow = LocationUtils.GetLocationPointPoint(fit);
                            foreach(var rf in radiators.Select(item => new { item, windowsUid = item.WindowsUid }).Where(a => a.windowsUid == fi.UniqueId).Select(a => a.item))
                            {
                                FamilyInstance fr = rf.Radiator.Element as FamilyInstance;
                                XYZ pointRadiator = LocationUtils.GetLocationPointPoint(fr);
                                // Projects the subcomponent's location onto the line through the
                                // radiator along its hand direction. A projection within 0.001 of
                                // the radiator's location means the two are centred on each other
                                // along that direction.
                                XYZ p2Proj = ProjectionUtils.GetPointProjected(LineUtils.NewLineBound(pointRadiator, fr.HandOrientation), pointWindow);
                                if (pointRadiator.DistanceTo(p2Proj) < 0.001)
                                {
                                    var ce = new ElementInfoCS(fit, true);
                                    windowsInRoom.Add(ce);
                                    rf.WindowsUid = fit.UniqueId;
                                    found = true;
                                }
                            }
                        }
                    }
                    if (found) { continue; }
                }
                windowsInRoom.Add(ci);
            }
        }

        /// <summary>
        /// Returns the corrected power of one type through prevPower and the type through
        /// prevSymbol on every call. It returns true once that power meets the requirement ph.
        /// Example: 640 required, Power 700 and factor 0.896 give 627.2, so the result is false and
        /// the search continues.
        /// </summary>
        private bool FindRecalculatedPower(FamilySymbol symbol, ref FamilySymbol prevSymbol, double spaceTemperature, double? ph, ref double? prevPower, ref double factorTC)
        {
            bool find = false;
            factorTC = -1;
            double? power = symbol.GetParameterValueAsDoubleNotNullable(Power_ParameterName);
            double? power_ = power;
            // Under JustPower the raw Power is compared, and factorTC stays −1.
            if (!JustPower)
            {
                RadiatorParameters radiatorParameters = new RadiatorParameters(symbol);
                double tempeature = radiatorParameters.GetTroom().DUT_CELSIUS_ToApi();
                power = 0;
                // When the room temperature matches the type's catalogue room temperature within
                // 0.001, the stored Factor is used; otherwise the factor is computed for the
                // actual temperature.
                if (System.Math.Abs(tempeature - spaceTemperature) < 0.001)
                {
                    factorTC = (double)symbol.GetParameterValueAsDoubleNotNullable(Factor_ParameterName);
                    power = power_ * factorTC;
                }
                else
                {
                    factorTC = radiatorParameters.GetFactorTC(spaceTemperature);
                    power = power_ * factorTC;
                }
            }
            // Lifted comparison: a null ph or a null power makes the comparison false, so the type
            // is accepted.
            if (ph > power)
            {
                prevPower = power;
                prevSymbol = symbol;
                find = false;
            }
            else
            {
                prevPower = power;
                prevSymbol = symbol;
                find = true;
            }
            return find;
        }
        #endregion
        /// <summary>
        /// Collects mechanical equipment inside the spatial element's bounding box and keeps
        /// instances that resolve to this spatial element and pass IsRadiator. Each one is paired
        /// with a window as it is added. A missing collector or any exception returns null.
        /// </summary>
        private FoundRadiatorsData GetAdditionalHeatingElements(SpatialElement spatialElement, ref List<ElementInfoCS> windowsInRoom, bool initNew = false)
        {
            
            try
            {
                FoundRadiatorsData addtitionalRadiators = new FoundRadiatorsData(windowsInRoom, LinkedDocumentInformationData, this, initNew);
                FilteredElementCollector fec = spatialElement.GetFilteredElementCollectorByBoundingBoxXYZ(false);
                if (fec == null) { return null; }
                // The bounding box can reach neighbouring rooms, which is why each candidate's own
                // spatial element is checked below.
                fec.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();

                Document document = spatialElement.Document;
                foreach (var item in fec)
                {
                    ElementInfoCS ei = new ElementInfoCS(item, true);

                    var spe = ElementInfoCS.GetSpatialElement(ei, false);
                    if (spe != null && spe.UniqueId == spatialElement.UniqueId && (IsRadiator(item as FamilyInstance)))
                    {
                        addtitionalRadiators.AddRadiator(ei, spatialElement);
                    }
                }

                addtitionalRadiators.SetWindowsInRoom(ref windowsInRoom);

                return addtitionalRadiators;
            }
            catch (Exception exc)
            {
            }
            return null;
        }

        /// <summary>
        /// Room temperature lookup, stopping at the first usable value: the room's θit, then θit of
        /// the space whose Room is this room, then the temperature of that space's zone. Values
        /// below 1 in internal units count as unset, and any exception returns null.
        /// </summary>
        private static double? GetRoomSpaceZoneTemperature(SpatialElement se, List<Autodesk.Revit.DB.Mechanical.Space> allSpaces)
        {
            double? ans = null;
            try
            {
                var room = se as Room;
                var space = se as Autodesk.Revit.DB.Mechanical.Space;
                if (room != null)
                {
                    var p = room.GetParameter(Teta_it_ParameterName);
                    if (p != null)
                    {
                        // The value is taken only when the parameter holds an HVAC temperature;
                        // otherwise it stays null and the lookup continues.
                        if (p.HasValue && p.Definition.GetDataType() == SpecTypeId.HvacTemperature)
                        {
                            ans = p.GetParameterValueAsDoubleNullable();
                        }
                    }
                    else
                    { ans = 20d.DUT_CELSIUS_ToApi(); }
                    // A room without a θit parameter has already received 20 °C, so the space
                    // search runs only when the parameter exists but gave no usable value.
                    if (!ans.HasValue || (ans.HasValue && ans < 1))
                    {
                        string uid = room.UniqueId;
                        // Without a prepared space list, the spaces are gathered from the room's
                        // bounding box.
                        if (allSpaces == null && room != null)
                        {
                            var fic = room.GetFilteredElementCollectorByBoundingBoxXYZ(false);
                            fic.OfClass(typeof(SpatialElement)).WhereElementIsNotElementType();
                            allSpaces = new List<Autodesk.Revit.DB.Mechanical.Space>();
                            foreach (var item in fic)
                            {
                                if (item is Autodesk.Revit.DB.Mechanical.Space spc)
                                {
                                    allSpaces.Add(spc);
                                }
                            }
                        }
                        // Picks the first space whose Room has this room's UniqueId; spaces
                        // without a room map to the empty string and never match.
                        space = (from item in allSpaces
                                 select new { item, spac = item }
                                      into a
                                 select new { a, RoomUniqueId = a.spac == null ? "" : ((a.spac.Room == null) ? "" : a.spac.Room.UniqueId) }
                                     into a
                                 where a.a.spac != null && a.RoomUniqueId == uid
                                 select a.a.spac).FirstOrDefault();
                    }
                }

                // A spatial element that is itself a space is read directly when no matching space
                // was found.
                if (!ans.HasValue || (ans.HasValue && ans < 1))
                {
                    if (space == null)
                    {
                        space = se as Autodesk.Revit.DB.Mechanical.Space;
                    }
                    if (space != null)
                    {
                        var p = space.GetParameter(Teta_it_ParameterName);
                        if (p != null)
                        {
                            if (p.HasValue && p.Definition.GetDataType() == SpecTypeId.HvacTemperature)
                            {
                                ans = p.GetParameterValueAsDoubleNullable();
                            }
                        }
                    }
                }
                if (!ans.HasValue || (ans.HasValue && ans < 1))
                {
                    if (space.Zone != null)
                    {
                        ans = space.Zone.GetParameterValueAsDoubleNullable(BuiltInParameter.ROOM_TEMPERATURE_PARAM);
                    }
                }
                return ans;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Without a stored element the flow is computed from the raw stored values. With an
        /// element, Power Calculated is converted from its parameter's units to watts, and the flow
        /// from litres per second to the Flow parameter's units. If either parameter is missing,
        /// the stored flow is 0.
        /// </summary>
        public void UpdateFlow()
        {
            if (IsValueTheSame("Temperature-Values") && IsValueTheSame("Power Calculated"))
            {
                double flow;
                if(radiatorElement == null)
                {
                    flow = GetPowerCalculated() / (1.163 * (GetTs() - GetTr())) / 3600.0 /*(ts - tr)-Delta T*/;
                    SetValue("Flow", flow);
                    return;
                }
                else
                {
                    double fl = 0;
                    if (powerCalculatedP != null && flowP != null)
                    {
                        fl = GetPowerCalculated().Parameter_Dut_To_DUT_WATTS(powerCalculatedP) / (1.163 * (GetTs() - GetTr())) / 3600.0 /*(ts - tr)-Delta T*/;
                        fl = fl.DUT_LITERS_PER_SECOND_To_Parameter_Dut(flowP);
                    }
                    SetValue("Flow", fl);
                }
            }
        }

        /// <summary>
        /// Same formula as UpdatePressureDropV, but the flow arrives in internal units and the
        /// result is converted from pascals to internal units. A kv within 0.001 of zero, or a
        /// missing "kv" value, returns 0.
        /// </summary>
        public double GetPressureDropV(double Flow)
        {
            try
            {
                var flow = Flow.DUT_LITERS_PER_SECOND_FromApi();
                double kv = (double)GetValue("kv");
                if (System.Math.Abs(kv) > 0.001)
                {
                    return (System.Math.Pow((flow * 3600) / kv / 1000, 2) * 100000.0).DUT_PASCALS_ToApi();
                }
            }
            catch (Exception exc)
            {
            }
            return 0;
        }

        /// <summary>
        /// Pressure drop for a given flow in internal units, returned in internal units. Any
        /// missing key among the values read below, including the three help values, throws and
        /// returns 0.
        /// </summary>
        public double GetPressureDropR(double Flow)
        {
            try
            {
                double kv = (double)GetValue("kv");
                double kkk = (double)GetValue("K Coefficient");
                double fa = (double)GetValue("Factor a");
                double fb = (double)GetValue("Factor b");
                double npd = (double)GetValue("Nominal Diameter");

                double helpFlow1 = (double)GetValue("helpFlow");
                double helpLength1 = (double)GetValue("helpLength");
                double helpPressure1 = (double)GetValue("helpPressure");

                var flow = Flow.DUT_LITERS_PER_SECOND_FromApi();
                // The nominal diameter is converted from internal units to metres before entering
                // the area term.
                double npd_d = npd.DUT_METERS_FromApi();
                double powerPascals = 0;

                // The K Coefficient formula applies only when K is positive and kv is not.
                // Example: flow 0.1 litres per second, K 2 and diameter 0.02 m give 1e-8 × 2 / 2 ×
                // 0.98 / (3.14e-4)² × 1000 ≈ 99.4.
                if (kkk > 0 && !(kv > 0))
                {
                    powerPascals = System.Math.Pow(flow / 1000.0, 2) * kkk / 2 * 0.98 / System.Math.Pow((3.14 * System.Math.Pow(npd_d, 2)) / 4, 2) * 1000.0;
                }
                else
                {
                    // Power law q^a · 10^b with q the hourly flow, the same as in
                    // UpdatePressureDropR.
                    powerPascals = (System.Math.Pow(10, fa * System.Math.Log10(flow * 3600) + fb));
                }

                return powerPascals.DUT_PASCALS_ToApi();
            }
            catch (Exception exc)
            {
            }
            return 0;
        }

        /// <summary>
        /// Lighter test than IsRadiator: the category must match the stored id, and the type's
        /// classification description must be "Radiators" or absent altogether.
        /// </summary>
        public static bool IsRadiator1(Element el)
        {
            if (el is FamilyInstance fi)
            {
                if (fi.Category != null && fi.Category.Id.IntOrLong() == RadiatorParameters.iMechanicalEquipmentBuiltInCategory)
                {
                    var pq = fi.Symbol.GetParameter(ParameterUtilsAc.GetClassificationDescription());
                    if (pq == null || pq.AsString() == "Radiators")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites hydraulic parameters for every instance that passes IsRadiator1; RadiatorsCount
        /// is left unchanged.
        /// </summary>
        public void UpdateParameters1()
        {
            var fic = new FilteredElementCollector(_document);
            fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
            foreach (var item in fic)
            {
                if (IsRadiator1(item))
                {
                    UpdateParameters(item as FamilyInstance);
                }
            }
        }
        /// <summary>
        /// Recomputes Factor TC, Flow and both pressure drops for one radiator from its room's
        /// current temperature. It regenerates after the factor and after the flow so that each
        /// later read sees the new values. Every failure is swallowed.
        /// </summary>
        private void UpdateParameters(FamilyInstance familyInstance)
        {
            try
            {
                var radiatorParameters = new RadiatorParameters(familyInstance, true);
                double power = 0;
                // Returns the applied factor and writes the corrected power into power; both stay
                // 0 when the room temperature is unknown.
                double factor = (double)radiatorParameters.GetFactorTC(familyInstance.Symbol, ref power);
                try
                {
                    familyInstance.SetParameterValue(FactorTC_ParameterName, factor);
                    try
                    {
                        _document.Regenerate();
                    }
                    catch (Exception x) { }
                }
                catch (Exception x) { }
                // Flow follows from the corrected power of the current type.
                double flow = radiatorParameters.GetFlow(power);
                try
                {
                    familyInstance.SetParameterValue(Flow_ParameterName, flow);
                    try
                    {
                        _document.Regenerate();
                    }
                    catch (Exception x) { }
                }
                catch (Exception x) { }
                try
                {
                    double pdr = radiatorParameters.GetPressureDropR(flow);
                    familyInstance.SetParameterValue(PressureDropR_ParameterName, pdr);
                }
                catch (Exception x) { }
                try
                {
                    double pdv = radiatorParameters.GetPressureDropV(flow);
                    familyInstance.SetParameterValue(PressureDropV_ParameterName, pdv);
                }
                catch (Exception x) { }
                try
                {
                    _document.Regenerate();
                }
                catch (Exception x) { }
            }

            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Reads the zone temperature of the radiator's space, not a load despite the variable's
        /// name; it returns 0 when the space has no zone.
        /// </summary>
        public double GetZoneTemperature1()
        {
            double designHeatingLoad = 0;
            var se = new ElementInfoCS(radiatorElement, true);
            var space = se.Space;
            if (space.Zone != null)
            {
                designHeatingLoad = space.Zone.GetParameterValueAsDoubleNotNullable(BuiltInParameter.ROOM_TEMPERATURE_PARAM);
            }
            return designHeatingLoad;
        }

        /// <summary>
        /// Factor for the radiator's current room temperature, with the corrected power written
        /// into power. A room temperature below 1 returns 0 and leaves power unchanged. The Power
        /// value must be in the table, so the instance must have been built from an element with
        /// initInstance.
        /// </summary>
        public double GetFactorTC(FamilySymbol symbol, ref double power)
        {
            double factor = 0;
            double temp = GetRoomSpaceZoneTemperature();
            if (temp < 1) { return 0; }
            double power_ = (double)GetValue(Power_ParameterName);
            // Same rule as FindRecalculatedPower: a catalogue room temperature matching within
            // 0.001 uses the type's stored Factor.
            if (System.Math.Abs(GetTroom().DUT_CELSIUS_ToApi() - temp) < 0.001)
            {
                factor = symbol.GetParameterValueAsDoubleNotNullable(Factor_ParameterName);
                power = power_ * factor;
            }
            else
            {
                factor = GetFactorTC(temp);
                power = power_ * factor;
            }
            return factor;
        }

        /// <summary>
        /// Resolves the radiator's spatial element and returns its temperature; 0 stands for
        /// unknown, including any failure.
        /// </summary>
        double GetRoomSpaceZoneTemperature()
        {
            try
            {
                ElementInfoCS current = new ElementInfoCS(radiatorElement, true);
                SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(current, false);
                var temp = GetRoomSpaceZoneTemperature(spatialElement, null);
                if (temp.HasValue)
                {
                    return temp.Value;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Finds the design heating load and temperature for an element's room. The load comes from
        /// the room's Design Heating Load, else from the space's design heating load, each only
        /// when above 1. The per-room reduction is then applied. Example: 1000 W becomes 940 W.
        /// </summary>
        private void GetData_LoadAndTemperature(List<Autodesk.Revit.DB.Mechanical.Space> allSpaces, ElementInfoCS elementInfo, ref double? designHeatingLoad, ref double spaceTemperature)
        {
            spaceTemperature = 0;
            designHeatingLoad = null;
            double dhl = 0;
            // Resolved once and used for both the room load and the temperature lookup below.
            var spaceRoom = ElementInfoCS.GetSpatialElement(elementInfo, false);
            var room = spaceRoom as Room;
            if (room != null)
            {
                Parameter p = room.GetParameter(DesignHeatingLoad_ParameterName);
                if (p != null)
                {
                    if (p.HasValue && p.Definition.GetDataType() == SpecTypeId.HeatingLoad)
                    {
                        dhl = room.GetParameterValueAsDoubleNotNullable(DesignHeatingLoad_ParameterName);
                    }
                }
            }
            // Values of 1 or less count as no load, so the space is tried next.
            if (dhl > 1)
            {
                designHeatingLoad = dhl;
            }

            if (!designHeatingLoad.HasValue)
            {
                var space = elementInfo.Space;
                dhl = space.GetParameterValueAsDoubleNotNullable(BuiltInParameter.ROOM_DESIGN_HEATING_LOAD_PARAM);
                if (dhl > 1)
                {
                    designHeatingLoad = dhl;
                }
                if (designHeatingLoad.HasValue && System.Math.Abs((double)designHeatingLoad) < 0.001)
                {
                    designHeatingLoad = space.GetParameterValueAsDoubleNullable(BuiltInParameter.ROOM_DESIGN_COOLING_LOAD_PARAM);
                }
            }

            // Temperature stays 0 when no spatial element is found or no usable value exists, and
            // callers treat 0 as unknown.
            if (spaceRoom != null)
            {
                var roomSpaceZoneTemperature = GetRoomSpaceZoneTemperature(spaceRoom, allSpaces);
                if (roomSpaceZoneTemperature.HasValue)
                {
                    spaceTemperature = roomSpaceZoneTemperature.Value;
                }
            }

            if (designHeatingLoad.HasValue && (designHeatingLoad > DesignHeatingLoad_MinimumReductionThreshold))
            {
                designHeatingLoad -= DesignHeatingLoad_ReductionPerRoom;
            }
        }
        #region is radiator
        /// <summary>
        /// Tests a type by placing a temporary instance, running the instance check on it, then
        /// deleting it and regenerating. Because it places and deletes an element, it must run
        /// inside an open transaction. Any failure returns false.
        /// </summary>
        public bool IsRadiator(FamilySymbol fs, FamilyInstance relatedElemnt)
        {
            try
            {
                FamilyHostingBehavior fhb = HostUtils.GetFamilyHostingBehavior(fs);
                FamilyInstance fi = null;
                // Unhosted types are placed at the origin. Wall-hosted types are placed 0.1 below
                // the related element, on its host wall or on its parent's host wall when it is a
                // nested part.
                switch (fhb)
                {
                    case FamilyHostingBehavior.None:
                        fi = CreateFamilyInstanceUtils.NewFamilyInstance(fs.Document, new XYZ(0, 0, 0), fs, StructuralType.NonStructural);
                        DocumentRefreshUtils.RegenerateDocument(fs.Document);
                        break;
                    case FamilyHostingBehavior.Wall:
                        XYZ xyz = LocationUtils.GetLocationPointPoint(relatedElemnt);
                        Wall wall = null;
                        if (relatedElemnt.Host == null)
                        {
                            wall = (relatedElemnt.SuperComponent as FamilyInstance).Host as Wall;
                        }
                        else
                        {
                            wall = relatedElemnt.Host as Wall;
                        }
                        fi = CreateFamilyInstanceUtils.NewFamilyInstance(fs.Document, new XYZ(xyz.X, xyz.Y, xyz.Z - 0.1), fs, wall, StructuralType.NonStructural);
                        DocumentRefreshUtils.RegenerateDocument(fs.Document);
                        break;
                }

                bool ans = IsRadiator(fi);
                DocumentUtils.DeleteElement(fi);
                DocumentRefreshUtils.RegenerateDocument(fs.Document);
                return ans;
            }
            catch (Exception exc)
            {
            }
            return false;
        }

        /// <summary>
        /// A radiator needs a Power parameter on its type. Unless JustPower is set, the type also
        /// needs Factor and Temperature-Values, and the instance needs Factor TC, Size Lock, Flow
        /// and both pressure drops. Power Calculated may sit on either the instance or its type.
        /// </summary>
        public bool IsRadiator(FamilyInstance radiator)
        {
            try
            {
                if (radiator == null) { return false; }
                if (radiator.GetObjectTypeAsElementType().GetParameter(Power_ParameterName) == null) { return false; }
                if (!JustPower)
                {
                    if (radiator.GetObjectTypeAsElementType().GetParameter(Factor_ParameterName) == null) { return false; }
                    if (radiator.GetObjectTypeAsElementType().GetParameter(Temperature_Values_ParameterName) == null) { return false; }

                    if (radiator.GetParameter(FactorTC_ParameterName) == null) { return false; }
                    if (radiator.GetParameter(SizeLock_ParameterName) == null) { return false; }
                    if (radiator.GetParameter(Flow_ParameterName) == null) { return false; }
                    if (radiator.GetParameter(PowerCalculated_ParameterName) == null && radiator.GetObjectTypeAsElement().GetParameter(PowerCalculated_ParameterName) == null) { return false; }
                    if (radiator.GetParameter(PressureDropR_ParameterName) == null) { return false; }
                    if (radiator.GetParameter(PressureDropV_ParameterName) == null) { return false; }
                }
                return true;
            }
            catch (Exception exc)
            {
            }
            return false;
        }
        #endregion
        #region db new
        /// <summary>
        /// Processes every radiator in the document and shows progress.
        /// </summary>
        public void UpdateRadiators(ref ElementSet changedElements)
        {
            UpdateRadiators(ref changedElements, null, true);
        }
        /// <summary>
        /// Resizes radiators in the whole document or only in the rooms of the given elements. The
        /// layout rules come from LayoutValue, and stored positions are corrected before the
        /// radiators are collected. Exceptions are rethrown to the caller.
        /// </summary>
        public void UpdateRadiators(ref ElementSet changedElements, List<Element> roomsElements, bool showProgress)
        {
            try
            {
                bool filterByWidth75_4All = false;
                bool filterByWidth100_4All = false;
                // Sets MinimalRadiatorWidthPercent on this instance, so the new value stays for
                // later calls.
                if (LayoutValue == "2")
                {
                    MinimalRadiatorWidthPercent = 0.75;
                    filterByWidth75_4All = true;
                }
                else
                if (LayoutValue == "3")
                {
                    MinimalRadiatorWidthPercent = 0.75;
                    filterByWidth75_4All = true;
                    filterByWidth100_4All = true;
                }
                else
                if (LayoutValue == "4")
                {
                    MinimalRadiatorWidthPercent = 0.65;
                    filterByWidth75_4All = true;
                    filterByWidth100_4All = true;
                }
                else
                if (LayoutValue == "5")
                {
                    MinimalRadiatorWidthPercent = 0.65;
                    filterByWidth75_4All = true;
                }

                if (showProgress)
                {
                    ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                    Progress.ProgressMargue();
                }

                // Stored radiator positions are corrected before radiators are collected, so the
                // search below sees the corrected geometry.
                InsertedRadiatorDataPersistenceData.CorrectRadiatorsPositions();

                var fic = new FilteredElementCollector(_document);
                List<FamilyInstance> radiatorGroupInstances = null;
                // Without room elements, every mechanical-equipment instance that passes
                // IsRadiator is processed.
                if (roomsElements == null)
                {
                    fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
                    radiatorGroupInstances = fic.Select(item => new { item, instance = item as FamilyInstance }).Where(item => IsRadiator(item.instance)).Select(item => item.instance).ToList();
                }
                else
                {
                    radiatorGroupInstances = new List<FamilyInstance>();
                    foreach (var item in roomsElements)
                    {
                        try
                        {
                            // Each given element is resolved to its spatial element, and all
                            // radiators with that room number are added. An element without a room
                            // is skipped through the exception handler.
                            var se = ElementInfoCS.GetSpatialElement(new ElementInfoCS(item, true), false);
                            string roomNumber = se.Number;

                            fic = new FilteredElementCollector(_document);
                            fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
                            foreach (var roomRadiator in fic.Select(item => new { item, elementInfo = new ElementInfoCS(item, true) })
                            .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                            .Select(a => new { a, elementNumber = a.se?.Number })
                            .Where(a => a.elementNumber == roomNumber && IsRadiator(a.a.a.item as FamilyInstance))
                            .Select(a => a.a.a.item as FamilyInstance)
                            .ToList())
                            {
                                radiatorGroupInstances.Add(roomRadiator);
                            }
                        }
                        catch (Exception exc)
                        {
                        }
                    }
                }

                // Garbage collection runs before and after the heavy collection passes.
                GC.Collect();
                List<InserRadiatorData> list = GetData4Update(radiatorGroupInstances, filterByWidth75_4All, filterByWidth100_4All);
                UpdateRadiators(list, ref changedElements);
                GC.Collect();
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Processes room by room with settings per room from the persistence object, which must be
        /// an InsertedRadiatorDataPersistence2. Without room elements, the rooms are taken from the
        /// spatial elements of mechanical-equipment instances. A failing room is skipped.
        /// </summary>
        public void UpdateRadiators2(ref ElementSet changedElements, List<Element> roomsElements, bool showProgress)
        {
            try
            {
                InsertedRadiatorDataPersistence2 insertedRadiatorData = InsertedRadiatorDataPersistenceData as InsertedRadiatorDataPersistence2;
                if (showProgress)
                {
                    ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                    Progress.ProgressMargue();
                }
                
                insertedRadiatorData.CorrectRadiatorsPositions();

                var fic = new FilteredElementCollector(_document);
                List<FamilyInstance> radiatorGroupInstances = null;
                if (roomsElements == null)
                {
                    // The method builds its own room list here, so the null check below can only
                    // stop a caller-supplied null that was replaced here.
                    roomsElements = new List<Element>();
                    fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
                    var radiatorsWithRooms = fic.Select(item => new { item, familyInstance = item as FamilyInstance })
                        .Select(a => new { a, elementInfo = new ElementInfoCS(a.familyInstance, true) })
                        .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                        .Select(a => new { a, number = a.se == null ? "" : a.se.Number })
                        .Where(a => a.a.se != null)
                        .Select(a => new { familyInstance = a.a.a.a.familyInstance, se = a.a.se, number = a.number })
                        .ToList();
                    foreach (string nam in radiatorsWithRooms.Select(item => item.number).Distinct())
                    {
                        // The spatial element of the first instance found stands for every room
                        // with that number.
                        Element roomElement = radiatorsWithRooms.Where(item => item.number == nam).FirstOrDefault().se;
                        roomsElements.Add(roomElement);
                    }
                }

                if (roomsElements == null)
                {
                    return;
                }

                foreach (var item in roomsElements)
                {
                    try
                    {
                        radiatorGroupInstances = new List<FamilyInstance>();
                        var spatialElement = ElementInfoCS.GetSpatialElement(new ElementInfoCS(item, true), false);
                        string roomNumber = spatialElement.Number;
                        double relativeMinimalPercent = 0;
                        double relativeMaximalPercent = 1;
                        // Sets the power parameter name and the two percentages for this room; a
                        // room with no power parameter name is skipped.
                        Power_ParameterName = insertedRadiatorData.GetPower_ParameterName(roomNumber, ref relativeMinimalPercent, ref relativeMaximalPercent);
                        if (String.IsNullOrEmpty(Power_ParameterName))
                        { continue; }
                        bool filterByWidth75 = true;
                        // A negative maximal percentage turns width filtering off for the room and
                        // restores the defaults.
                        if (relativeMaximalPercent < 0)
                        {
                            MinimalRadiatorWidthPercent = 0.75;
                            MinimalRadiatorWidthPercent_Delta = 0;
                            filterByWidth75 = false;
                        }
                        else
                        {
                            // The maximal percentage becomes the minimum-length fraction and the
                            // minimal percentage becomes the delta. Example: 0.8 and 0.05 on a
                            // window of 1.0 allow lengths from 0.8 to 0.95.
                            MinimalRadiatorWidthPercent = relativeMaximalPercent;
                            MinimalRadiatorWidthPercent_Delta = relativeMinimalPercent;
                        }
                        fic = new FilteredElementCollector(_document);
                        fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
                        foreach (var roomRadiator in fic.Select(item => new { item, elementInfo = new ElementInfoCS(item, true) })
                        .Select(a => new { a, se = ElementInfoCS.GetSpatialElement(a.elementInfo, false) })
                        .Select(a => new { a, elementNumber = a.se?.Number })
                        .Where(a => a.elementNumber == roomNumber && IsRadiator(a.a.a.item as FamilyInstance))
                        .Select(a => a.a.a.item as FamilyInstance).ToList())
                        {
                            radiatorGroupInstances.Add(roomRadiator);
                        }

                        GC.Collect();
                        // The same flag is passed for both filters, so both length bounds are on
                        // or off together.
                        List<InserRadiatorData> list = GetData4Update(radiatorGroupInstances, filterByWidth75, filterByWidth75);
                        UpdateRadiators(list, ref changedElements);
                        GC.Collect();
                    }
                    catch(Exception ccc)
                    { }
                }

            }
            catch (Exception e)
            {
                throw;
            }
        }
        #endregion
        /// <summary>
        /// Rewrites hydraulic parameters for every instance that passes IsRadiator and counts them
        /// in RadiatorsCount.
        /// </summary>
        public void UpdateParameters()
        {
            var fic = new FilteredElementCollector(_document);
            fic.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
            RadiatorsCount = 0;
            foreach (var item in fic)
            {
                if (IsRadiator(item as FamilyInstance))
                {
                    RadiatorsCount++;
                    UpdateParameters(item as FamilyInstance);
                }
            }
        }
        #region Placed elements
        #region Serialize, Get and other
        /// <summary>
        /// Only acts when the schema can be obtained or created. It serializes the window's
        /// UniqueId together with the UniqueId of the link instance holding it, or null for a
        /// window in the main document.
        /// </summary>
        public void _old_SerializeInsertedRadiatorData(Element relatedElement, List<DocumentInfo> documentsInfo)
        {
            if (GetSchema(true) != null)
            {
                string linkedInstanceUID = null;
                DocumentInfo di = DocumentInfo.GetLinkedDocument(documentsInfo, relatedElement);
                if (di != null && di.LinkDocInst != null)
                {
                    linkedInstanceUID = di.LinkDocInst.UniqueId;
                }
                Serializer.SerializeXml(new InsertedRadiatorData() { WindowUID = relatedElement.UniqueId, LinkedInstanceUID = linkedInstanceUID });
                DocumentRefreshUtils.RegenerateDocument(_document);
            }
        }

        /// <summary>
        /// Delegates to the persistence object with false as the flag; the window search in
        /// FoundRadiatorsData passes true.
        /// </summary>
        public void AddInsertedRadiatorData(Element radiator, Element relatedElement, string ruleParametersSet_Serialized = null)
        {
            InsertedRadiatorDataPersistenceData.AddInsertedRadiatorData(radiator, relatedElement, false, ruleParametersSet_Serialized);
        }

        /// <summary>
        /// Same record as the method above, built from the window's UniqueId and the UniqueId of
        /// its link instance.
        /// </summary>
        public void SerializeInsertedRadiatorData(Element radiator, Element window, List<DocumentInfo> documentsInfo)
        {
            if (GetSchema(true) != null)
            {
                string linkedInstanceUID = null;
                DocumentInfo di = DocumentInfo.GetLinkedDocument(documentsInfo, window);
                if (di != null && di.LinkDocInst != null)
                {
                    linkedInstanceUID = di.LinkDocInst.UniqueId;
                }
                Serializer.SerializeXml(new InsertedRadiatorData() { WindowUID = window.UniqueId, LinkedInstanceUID  = linkedInstanceUID  });
                DocumentRefreshUtils.RegenerateDocument(_document);
            }
        }

        #endregion

        #region ElementSchema

        /// <summary>
        /// Cached after the first creation; later calls return this object whatever flag they pass.
        /// </summary>
        private Schema _schema;

        /// <summary>
        /// With createIfNotExist false and nothing cached, returns null; the first call with true
        /// gets or creates the schema from the first name set.
        /// </summary>
        public Schema GetSchema(bool createIfNotExist)
        {
            if (_schema != null)
            {
                return _schema;
            }
            if (createIfNotExist)
            {
                _schema = SchemaUtils.GetOrCreateSchema(InsertedRadiatorData1_SchemaName, new Guid(InsertedRadiatorData1_GUID), InsertedRadiatorData1_FieldName, InsertedRadiatorData1_Documentation);
            }
            return _schema;
        }
        #endregion

        #region CorrectRadiatorsPositions
        /// <summary>
        /// Moves each radiator to its check point when the two differ by more than 0.001. After any
        /// move, the room's radiators and windows are collected again from the new positions with a
        /// new window list.
        /// </summary>
        private void CorrectRadiatorsPositions1(ref FoundRadiatorsData addtitionalRadiators, ref List<ElementInfoCS> windowsInRoom, SpatialElement spatialElement)
        {
            bool corrected = false;
            foreach (var item in addtitionalRadiators.Radiators)
            {
                XYZ checkP = null;
                XYZ lpRadiator = null;
                GetInsertedRadiatorData(spatialElement, item.Radiator.Element, ref checkP, ref lpRadiator);

                // A radiator is moved only when the lookup returned its location point.
                if (lpRadiator != null)
                {
                    if (checkP.DistanceTo(lpRadiator) > 0.001)
                    {
                        XYZ move = checkP - lpRadiator;
                        TransformationUtils.MoveElement(item.Radiator.Element, move, true);
                        corrected = true;
                    }
                }
            }
            if (corrected)
            {
                windowsInRoom = null;
                addtitionalRadiators = GetAdditionalHeatingElements(spatialElement, ref windowsInRoom, true);
            }
        }
        #endregion

        #region GetInsertedRadiatorData
        /// <summary>
        /// Convenience overload that discards the window and link instance outputs.
        /// </summary>
        public void GetInsertedRadiatorData(SpatialElement spatialElement, Element radiator, ref XYZ checkPoint, ref XYZ lpRadiator)
        {
            FamilyInstance wind = null;
            string linkedInstanceUID = null;
            GetInsertedRadiatorData(spatialElement, radiator, ref checkPoint, ref lpRadiator, ref wind, ref linkedInstanceUID);
        }
        /// <summary>
        /// Convenience overload that returns only the window output.
        /// </summary>
        public FamilyInstance GetInsertedRadiatorDataWindow(SpatialElement spatialElement, Element radiator)
        {
            XYZ checkPoint = null;
            XYZ lpRadiator = null;
            FamilyInstance wind = null;
            string linkedInstanceUID = null;
            GetInsertedRadiatorData(spatialElement, radiator, ref checkPoint, ref lpRadiator, ref wind, ref linkedInstanceUID);
            return wind;
        }

        /// <summary>
        /// Acts only when the schema has already been created; it requests the room's boundary
        /// curves measured at finish faces.
        /// </summary>
        public void GetInsertedRadiatorData(SpatialElement spatialElement, Element radiator, ref XYZ checkPoint, ref XYZ lpRadiator, ref FamilyInstance wind, ref string linkedInstanceUID)
        {
            if (GetSchema(false) != null)
            {
                SpatialElementBoundaryOptions spatialElementBoundaryOptions = new SpatialElementBoundaryOptions();
                spatialElementBoundaryOptions.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish;
                SpatialElementUtils.GetBoundaryCurveList(spatialElement, spatialElementBoundaryOptions);
            }
        }

        /// <summary>
        /// Check point for a radiator under a window: the nearest point on the window's room
        /// boundary at finish faces, raised to the radiator's elevation. Example: boundary point
        /// (10, 5, 0) and radiator Z 0.3 give (10, 5, 0.3).
        /// </summary>
        public void GetInsertedRadiatorData(Element window, Element radiator, ref XYZ checkPoint, ref XYZ lpRadiator)
        {
            SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(new ElementInfoCS(window, null, true, LinkedDocumentInformationData, false), false);
            SpatialElementBoundaryOptions spatialElementBoundaryOptions = new SpatialElementBoundaryOptions();
            spatialElementBoundaryOptions.SpatialElementBoundaryLocation = SpatialElementBoundaryLocation.Finish;
            List<Curve> loops0Lp = SpatialElementUtils.GetBoundaryCurveList(spatialElement, spatialElementBoundaryOptions);
            XYZ windowPoint = null;
            lpRadiator = LocationUtils.GetLocationPointPoint(radiator);
            // A window in a linked model has its location mapped through the link instance's
            // transform into main-document coordinates before the nearest boundary is searched.
            DocumentInfo docInfo = DocumentInfo.GetLinkedDocument(LinkedDocumentInformationData, window);
            if (docInfo != null)
            {
                XYZ point = LocationUtils.GetLocationPointPoint(window);
                windowPoint = docInfo.LinkDocInst.GetTransform().OfPoint(point);
            }
            if (windowPoint == null)
            {
                windowPoint = LocationUtils.GetLocationPointPoint(window);
            }
            XYZ closestPoint = null;
            // Writes the nearest boundary point into closestPoint; only its X and Y are used, and
            // Z comes from the radiator.
            CurveArrayUtils.GetNearestCurve(loops0Lp, windowPoint, ref closestPoint);
            checkPoint = new XYZ(closestPoint.X, closestPoint.Y, lpRadiator.Z);
        }
        #endregion
        #endregion
        #endregion
    }
}
