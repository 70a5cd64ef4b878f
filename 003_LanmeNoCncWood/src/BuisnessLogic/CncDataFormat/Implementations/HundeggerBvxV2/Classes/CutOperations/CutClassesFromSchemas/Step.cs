/*
 * Holds a step operation for the XmlSerializer as XML attributes: a position, three rotations, two
 * shear angles, a depth, an Infinite marker and a description. Each property is a plain get and
 * set over one private field, with no checks or unit conversion, so values must already be in the
 * units the output expects. The decimals have no Specified flags and are always written, 0
 * included, while null strings are left out. Attributes that match no property are caught in
 * AnyAttr and written back.
 */
using System;
using System.Xml.Serialization;


namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// With no namespace and IsNullable false, a Step can be the root element of its own document,
    /// named after the class and without an xsi:nil form.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    public class Step : OperationBaseBvx
    {
        private string descriptionField;

        private decimal xField;

        private decimal yField;

        private decimal zField;

        private decimal rotationXField;

        private decimal rotationYField;

        private decimal rotationZField;

        /// <summary>
        /// Step has two shear angles where Slit has dimensions and alignments. XZ and ZX are
        /// separate attributes, not derived from each other or from the rotations.
        /// </summary>
        private decimal shearAngleXZField;

        private decimal shearAngleZXField;

        /// <summary>
        /// Infinite is a free string here, as in Slit, so any text is accepted.
        /// </summary>
        private string infiniteField;

        /// <summary>
        /// Depth defaults to 0 and is written even if never assigned.
        /// </summary>
        private decimal depthField;

        private System.Xml.XmlAttribute[] anyAttrField;

        [System.Xml.Serialization.XmlAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal RotationX
        {
            get
            {
                return this.rotationXField;
            }
            set
            {
                this.rotationXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal RotationY
        {
            get
            {
                return this.rotationYField;
            }
            set
            {
                this.rotationYField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal RotationZ
        {
            get
            {
                return this.rotationZField;
            }
            set
            {
                this.rotationZField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal ShearAngleXZ
        {
            get
            {
                return this.shearAngleXZField;
            }
            set
            {
                this.shearAngleXZField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal ShearAngleZX
        {
            get
            {
                return this.shearAngleZXField;
            }
            set
            {
                this.shearAngleZXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Infinite
        {
            get
            {
                return this.infiniteField;
            }
            set
            {
                this.infiniteField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal Depth
        {
            get
            {
                return this.depthField;
            }
            set
            {
                this.depthField = value;
            }
        }


        /// <summary>
        /// On reading, the serializer puts every attribute with no matching property here. On
        /// writing, it emits them again, so a read and write keeps them.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr
        {
            get
            {
                return this.anyAttrField;
            }
            set
            {
                this.anyAttrField = value;
            }
        }
    }
}
