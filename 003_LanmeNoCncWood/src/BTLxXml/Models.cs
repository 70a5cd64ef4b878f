using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace BTLxXml
{
    #region XSD REPRESENTATION
    /// <summary>
    /// Class BTLx.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "https://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "https://www.design2machine.com", IsNullable = false)]
    public partial class BTLx
    {
        /// <summary>
        /// Gets or sets the FileHistory.
        /// </summary>
        /// <value>The FileHistory.</value>
        public BTLxFileHistory FileHistory { get; set; }



        /// <summary>
        /// Gets or sets the Project.
        /// </summary>
        /// <value>The Project.</value>
        public ProjectType Project { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version { get; set; } = "2.0.0";

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Language { get; set; } = "en";

        /// <remarks />
        [System.Xml.Serialization.XmlAttributeAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiSchemaLocation = "https://www.design2machine.com http://www.design2machine.com/btlx/btlx_2_0_0.xsd";
    }


    /// <summary>
    /// Class BTLxFileHistory.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BTLxFileHistory
    {
        /// <summary>
        /// Gets or sets the InitialExportProgram.
        /// </summary>
        /// <value>The InitialExportProgram.</value>
        public ProgramInfoType InitialExportProgram { get; set; }

        /// <summary>
        /// Gets or sets the EditingProgram.
        /// </summary>
        /// <value>The EditingProgram.</value>
        [System.Xml.Serialization.XmlElementAttribute("EditingProgram")]
        public ProgramInfoType[] EditingProgram { get; set; }
    }


    /// <summary>
    /// Class ProgramInfoType.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ProgramInfoType
    {
        /// <summary>
        /// Gets or sets the CompanyName.
        /// </summary>
        /// <value>The CompanyName.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets the ProgramName.
        /// </summary>
        /// <value>The ProgramName.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProgramName { get; set; }

        /// <summary>
        /// Gets or sets the ProgramVersion.
        /// </summary>
        /// <value>The ProgramVersion.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Gets or sets the ComputerName.
        /// </summary>
        /// <value>The ComputerName.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ComputerName { get; set; }

        /// <summary>
        /// Gets or sets the UserName.
        /// </summary>
        /// <value>The UserName.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the FileName.
        /// </summary>
        /// <value>The FileName.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the Date.
        /// </summary>
        /// <value>The Date.</value>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
        public System.DateTime Date { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified { get; set; }

        /// <summary>
        /// Gets or sets the Time.
        /// </summary>
        /// <value>The Time.</value>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "time")]
        public System.DateTime Time { get; set; }

        /// <remarks />
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeSpecified { get; set; }

        /// <summary>
        /// Gets or sets the Comment.
        /// </summary>
        /// <value>The Comment.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment { get; set; }
    }


    /// <summary>
    /// Class AlignmentType.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AlignmentType
    {
        /// <summary>
        /// Gets or sets the Location.
        /// </summary>
        /// <value>The Location.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LocationType Location { get; set; }

        /// <summary>
        /// Gets or sets the Endtype.
        /// </summary>
        /// <value>The Endtype.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EndType Endtype { get; set; }
    }


    /// <summary>
    /// Class CamberType.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CamberType
    {
        /// <summary>
        /// Gets or sets the ReferencePlaneID.
        /// </summary>
        /// <value>The ReferencePlaneID.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ReferencePlaneID { get; set; }

        /// <summary>
        /// Gets or sets the StartingPoint.
        /// </summary>
        /// <value>The StartingPoint.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double StartingPoint { get; set; }

        /// <summary>
        /// Gets or sets the EndPoint.
        /// </summary>
        /// <value>The EndPoint.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EndPoint { get; set; }

        /// <summary>
        /// Gets or sets the CamberPoint.
        /// </summary>
        /// <value>The CamberPoint.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double CamberPoint { get; set; }

        /// <summary>
        /// Gets or sets the Camber.
        /// </summary>
        /// <value>The Camber.</value>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Camber { get; set; }
    }
    #endregion


}
