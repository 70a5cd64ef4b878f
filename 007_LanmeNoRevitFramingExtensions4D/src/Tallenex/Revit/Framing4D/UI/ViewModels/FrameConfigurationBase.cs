/*
 * Describes a framing configuration by name, optional display name, identifier string,
 * configuration type and structural material. A fixed none entry stands for an empty choice. Ct,
 * Name, Guid and the public material field are open to XML serialization, while DisplayName is
 * excluded.
 */
using LanmeNo.BimCore.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using System;
using System.Windows.Interop;
using System.Windows;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Common.Model;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    public class FrameConfigurationBase
    {
        #region PROPERTIES AND FIELDS
        private string _name;
        private string _displayName;
        private string _guid;
        private ConfigurationType _ct;

        public ConfigurationType Ct
        {
            get { return _ct; }
            set { _ct = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        /// <summary>
        /// A blank or whitespace display name falls back to Name: with Name "W1" and display name "
        /// ", the result is "W1". Because it is excluded from XML, a display name set in code is
        /// not stored, so after reading back it equals Name.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_displayName))
                {
                    return Name;
                }
                else
                {
                    return _displayName;
                }
            }
            set { _displayName = value; }
        }

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// A public field that defaults to wood. The parameterless constructor used for
        /// deserialization keeps this default unless the XML supplies a value.
        /// </summary>
        public Autodesk.Revit.DB.Structure.StructuralMaterialType StrMaterialType = Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood;        
        #endregion

        #region CONSTRUCTORS
        public FrameConfigurationBase() { }

        public FrameConfigurationBase(string name, string guid, ConfigurationType configurationType, int structuralMaterialType, string displayName = null)
        {
            _name = name;
            _guid = guid;
            Ct = configurationType;
            try
            {
                // The integer is cast straight to the Revit enum, so callers pass the enum's
                // numeric value.
                StrMaterialType = (Autodesk.Revit.DB.Structure.StructuralMaterialType)structuralMaterialType;
            }
            catch
            {

            }
            _displayName = displayName;

        }

        /// <summary>
        /// Sentinel for no selection, with identifier "-1", type NONE and material value 0. Its
        /// Name is the NONE description, so code can recognize it by comparing Name with
        /// GetNoneString.
        /// </summary>
        public static FrameConfigurationBase GetNone()
        {
            return new FrameConfigurationBase(GetNoneString(), "-1", ConfigurationType.NONE, 0);
        }

        public static string GetNoneString()
        {
            return ConfigurationType.NONE.GetDescription();
        }
        #endregion

    }

   

    
}
