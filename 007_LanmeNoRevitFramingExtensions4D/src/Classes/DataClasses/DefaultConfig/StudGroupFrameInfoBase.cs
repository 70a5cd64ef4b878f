/*
 * Reads a stud group's beam type, material, core-depth option, width, depth and rotation from a
 * shared collection of rule parameters, finding each one by GroupName followed by a fixed suffix
 * such as ruleWidth. UpdateFromRuleParametersBASE reads all of the values in one pass, and each
 * value has its own try block, so one missing or malformed parameter does not stop the rest.
 * PropertyChangedMy reacts to one edited parameter. A new beam type writes the family symbol's
 * width and depth back into the collection and rebuilds the parameter-group preview, and the
 * core-depth option switches whether depth is editable.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class StudGroupFrameInfoBase : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        private BeamTypesCahce _materialClassTypes;

        /// <summary>
        /// This cache is excluded from XML, so after loading it stays null until
        /// InitOnCreateRuleParameters assigns it, whereas MaterialName is serialized.
        /// </summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes
        {
            get { return _materialClassTypes; }
            set { _materialClassTypes = value; }
        }

        private string materialName;
        public string MaterialName
        {
            get { return materialName; }
            set { materialName = value; }
        }

        /// <summary>
        /// The value is read from GroupName and not stored on its own.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get
            {
                return GroupName;
            }
            set
            {
                
            }
        }

        [XmlIgnore]
        public string DisplayName { get;  set; }


        /// <summary>
        /// The stud type stays INVALID until a caller assigns one.
        /// </summary>
        private LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType _studsType = LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID;


        [XmlIgnore]
        public LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        
        }

        /// <summary>
        /// Only the TotalFrame constructor sets this field, so the parameterless constructor that
        /// XmlSerializer needs leaves it null.
        /// </summary>
        [XmlIgnore]
        public TotalFrame _frame;

        public StudGroupFrameInfoBase() : base()
        {
            

        }



        public StudGroupFrameInfoBase(TotalFrame frame) : base()
        {
            _frame = frame;


        }

        /// <summary>
        /// Stores the document and the beam cache in the base properties and initializes nothing
        /// else.
        /// </summary>
        protected void InitOnCreateRuleParameters(Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache)
        {
            Doc = doc;
            MaterialClassTypes = beamCache;
        }

        /// <summary>
        /// Lookups use GroupName plus a suffix, so for GroupName "Top" the width parameter is
        /// "TopruleWidth". When a value cannot be found or converted, its try block catches the
        /// exception and the property keeps its previous value.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Autodesk.Revit.DB.Document doc, bool updateParams = false)
        {
            
            try
            {
                // Most lookups also require Group to equal GroupName, but the width and depth
                // lookups below match on the name alone.
                var useCoreParameter = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleDepthByCore" && x.Group == GroupName);
                UseCoreData = Convert.ToBoolean(useCoreParameter.ValueString);
            }
            catch { };

            try
            {
                var useMaterialByCore = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleMaterial" && x.Group == GroupName);
                // ValueString must be a member name of StructuralMaterialType, for example
                // "Concrete", and that member is stored in MaterialClass as its integer value. For
                // any other text, Enum.Parse throws and MaterialClass is left unchanged.
                MaterialClass = (int)(Autodesk.Revit.DB.Structure.StructuralMaterialType)Enum.Parse(typeof (Autodesk.Revit.DB.Structure.StructuralMaterialType), useMaterialByCore.ValueString);
            }
            catch { };

            

            try
            {
                var useBeamType = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleBeamType" && x.Group == GroupName);
                // The beam type is read before the width and depth block, so the ruleWidth and
                // ruleDepth values are applied last.
                if(useBeamType!=null)
                {
                    var oId = useBeamType.ValueString;

                    TypeUID = oId;

                    UpdateTypeInfo(doc);
                }
            }
            catch { };

            try
            {
                // First throws when nothing matches, and because width and depth share this try
                // block, a missing width also means depth is not read.
                var useWidth = ruleParametersEX.First(x => x.Name == GroupName + "ruleWidth");
                Width = useWidth.GetLenghtValueDoubleFromDoubleOfFractional(doc, Width);

                var useDepth = ruleParametersEX.First(x => x.Name == GroupName + "ruleDepth");
                Depth = useDepth.GetLenghtValueDoubleFromDoubleOfFractional(doc, Depth);
            }
            catch { };

            try
            {

                var useRotate180 = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleRotate180" && x.Group == GroupName);
                Rotate180 = useRotate180.GetValueBoolean();
            }
            catch { };

            // This call sits outside every try block, so an exception from the view model reaches
            // the caller.
            ViewModel.CommonTypeInfoBaseVM.UpdateParameterGroup(ruleParametersEX);
        }

        /// <summary>
        /// This overload is empty so that derived classes can override it, and the three-argument
        /// overload below does the actual work.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }
        
        /// <summary>
        /// Handles one edited parameter, rp, and any name other than ruleBeamType or
        /// ruleDepthByCore has no effect. The outer catch swallows every exception raised inside.
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rp, Autodesk.Revit.DB.Document _doc, ObservableCollectionEx<RuleParameterExtended> RuleParameters)
        {
            try
            {
                if (rp != null){
                    if (rp.Name == GroupName + "ruleBeamType")
                    {
                        TypeUID = rp.ValueString;
                        UpdateTypeInfo(_doc);

                        // The symbol is resolved from the new TypeUID so that width and depth come
                        // straight from the family type. If the element is not a FamilySymbol,
                        // nothing further changes.
                        var fSymbol = LanmeNo.ElementUtils.CollectorUtils.GetElement(_doc, TypeUID) as Autodesk.Revit.DB.FamilySymbol;

                        if (fSymbol != null)
                        {                            
                            double widthByApi = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils.GetB(fSymbol);

                            var widthRP = RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleWidth");

                            if (widthRP != null)
                            {
                                // Converts the width from Revit internal units into a display
                                // string, using the unit type of the symbol's width parameter, so
                                // the editor shows the type's own size.
                                widthRP.ValueString = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertFromApiToVisibleStringValue(widthByApi
                                           , _doc, LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils.GetBParameterUnitType(fSymbol));
                            }

                            double depthByApi = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils.GetH(fSymbol);

                            var depthRP = RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth");

                            if (depthRP != null)
                            {
                                depthRP.ValueString = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertFromApiToVisibleStringValue(depthByApi
                                           , _doc, LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils.GetHParameterUnitType(fSymbol));
                            }

                            try
                            {
                                var RuleParameterEXvalueParametergroup = RuleParameters.FindParameter("ruleParG");

                                // The lookup uses the bare name ruleParG without a GroupName
                                // prefix, and the value is replaced only when it already holds a
                                // ParameterGroupVM.
                                if (RuleParameterEXvalueParametergroup != null && RuleParameterEXvalueParametergroup.ValueObject is 
                                    LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ParameterGroupVM)
                                {                                   

                                    var valuenew = new LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ParameterGroupVM(fSymbol);

                                    if (valuenew != null)
                                    {
                                        RuleParameterEXvalueParametergroup.ValueObject = null;
                                        RuleParameterEXvalueParametergroup.ValueObject = valuenew;
                                    }
                                }
                            }
                            catch { };

                            try
                            {
                                if (PropertyChanged != null)
                                {
                                    // The sender is the whole rule-parameter collection and the
                                    // event args are null, so handlers must not read
                                    // e.PropertyName.
                                    PropertyChanged(RuleParameters, null);
                                }
                            }
                            catch { };
                        }
                    }
                    else if (rp.Name == GroupName + "ruleDepthByCore")
                    {
                        // When the global setting forces depth to be read-only, the core-depth
                        // option is ignored and depth stays locked. Otherwise, setting the option
                        // locks depth and clearing it unlocks depth.
                        if (!LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                        {

                            if (rp.GetValueBoolean())
                            {
                                // If this group has no ruleDepth parameter, Find returns null, and
                                // the exception that follows is caught by the outer catch.
                                RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = true;
                            }
                            else
                            {


                                    RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = false;
                                




                            }
                        }
                        else
                        {
                            RuleParameters.First(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = true;

                        }
                    }

                }
            }
            catch { };

            

            

        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Within this class, the event is raised only from the beam-type branch of
        /// PropertyChangedMy.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
