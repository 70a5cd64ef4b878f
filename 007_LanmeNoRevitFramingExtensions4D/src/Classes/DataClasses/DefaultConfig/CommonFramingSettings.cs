/*
 * Declares a bottom plate preset with no plates and no uncut plates through openings. Also
 * declares the shared framing type settings, whose flags apply one type to all plates or to all
 * studs.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class DefaultBottomPlatePad : BottomPlateFrameInfoSingle
    {
        public DefaultBottomPlatePad()
        {
            Bottom_Plate_N = 0;
            CountOfUncutPlatesThroughOpening = 0;
        }
    }

    public class CommonFramingSettings : CommonTypeInfoBase
    {
        private bool? _useForAllFramingElementsPlate;
        private bool? _useForAllFramingElementsStud;

        public ConfigurationType ConfigType { get; set; }

        public bool UseForAllFramingElements { get; set; }

        /// <summary>
        /// Until it is set, this takes the value of UseForAllFramingElements on first read and
        /// keeps it; later changes to UseForAllFramingElements no longer affect it. Example: with
        /// UseForAllFramingElements true, the first read gives true, and it stays true even if
        /// UseForAllFramingElements becomes false afterwards.
        /// </summary>
        public bool UseForAllFramingElementsPlate
        {
            get
            {
                if (!_useForAllFramingElementsPlate.HasValue)
                {
                    this._useForAllFramingElementsPlate = this.UseForAllFramingElements;
                }
                return _useForAllFramingElementsPlate.Value;
            }
            set
            {
                _useForAllFramingElementsPlate = value;
            }
        }

        public bool UseForAllFramingElementsStud
        {
            get
            {
                if (!_useForAllFramingElementsStud.HasValue)
                {
                    this._useForAllFramingElementsStud = this.UseForAllFramingElements;
                }
                return _useForAllFramingElementsStud.Value;
            }
            set
            {
                _useForAllFramingElementsStud = value;
            }
        }

        public CommonTypeInfoBase HorizontalPlatesTypeInfo { get; set; } = new CommonTypeInfoBase();
        public bool UseHorizontalFaceForGenericSiding { get; set; } = true;

        public bool FramePanels { get; set; } = true;

        public CommonFramingSettings()
        {
        }

        public static CommonFramingSettings GetConfig()
        {
            return new CommonFramingSettings();
        }

        /// <summary>
        /// Read from global state on every access and excluded from XML, so it is never stored with
        /// the settings.
        /// </summary>
        [XmlIgnore]
        public StructuralMaterialType STR_TYPE { get { return GLOBAL_STATE.GetCurrentStructuralMaterialType(); } }


  

        /// <summary>
        /// Clears all three flags. The plate and stud flags are set explicitly, so they no longer
        /// fall back to UseForAllFramingElements.
        /// </summary>
        public void TurnOffUseCommonType()
        {
            bool val;
            this.UseForAllFramingElementsPlate = this.UseForAllFramingElementsStud = false;
            this.UseForAllFramingElements = val = false;
        }
    }
}
