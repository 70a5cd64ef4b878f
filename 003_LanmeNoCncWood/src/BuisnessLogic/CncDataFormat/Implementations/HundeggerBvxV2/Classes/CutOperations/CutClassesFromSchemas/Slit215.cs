/*
 * Holds a slit operation for the XmlSerializer in a richer form than Slit. Infinite, the two
 * alignments, SplinterFree and PlungeType are enums, and MetaInfoList adds child elements.
 * Production details such as StrategyKey, Produced and ProductionState are strings. Each property
 * is a plain get and set over one private field. SplinterFree, ProductionPriority and PlungeType
 * each have an XmlIgnore'd Specified flag that decides whether they are written; the other
 * decimals and enums are always written. There is no XmlAnyAttribute property, so attributes not
 * mapped here are dropped when a document is read and written again.
 */
using System;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    public class Slit215 : OperationBaseBvx
    {
        private SlitMetaInfoList[] metaInfoListField;

        private decimal xField;

        private decimal yField;

        private decimal zField;

        private decimal rotationXField;

        private decimal rotationYField;

        private decimal rotationZField;

        /// <summary>
        /// Typed as SlitInfinite rather than a string as in Slit, so only the enum's values can be
        /// read; any other text makes deserialization throw.
        /// </summary>
        private SlitInfinite infiniteField;

        private decimal dimensionXField;

        private decimal dimensionYField;

        /// <summary>
        /// Each axis has its own alignment enum, instead of the single AlignmentType that Slit uses
        /// for both.
        /// </summary>
        private SlitAlignDimensionX alignDimensionXField;

        private SlitAlignDimensionY alignDimensionYField;

        private decimal depthField;

        private string descriptionField;

        /// <summary>
        /// The strategy, collision, produced, internal-operation and production-state attributes
        /// are plain strings. Their spellings are not checked here, and each is left out when null.
        /// </summary>
        private string strategyKeyField;

        private string allowMachiningCollisionField;

        private string producedField;

        private SlitSplinterFree splinterFreeField;

        /// <summary>
        /// Paired with SplinterFree through the serializer's NameSpecified convention. While false,
        /// which is the default, the SplinterFree attribute is left out even when it holds a value.
        /// Reading a document sets this to true when the attribute is present.
        /// </summary>
        private bool splinterFreeFieldSpecified;

        /// <summary>
        /// A byte, so only 0 to 255 can be assigned or read; a larger number in the XML makes
        /// deserialization throw.
        /// </summary>
        private byte productionPriorityField;

        private bool productionPriorityFieldSpecified;

        private string isInternalOperationField;

        private SlitPlungeType plungeTypeField;

        private bool plungeTypeFieldSpecified;

        private string productionStateField;

        /// <summary>
        /// XmlElement on an array writes each item as its own MetaInfoList child directly under the
        /// slit, with no wrapping element. A null or empty array writes none, and on reading the
        /// serializer collects every such child into the array.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MetaInfoList")]
        public SlitMetaInfoList[] MetaInfoList
        {
            get
            {
                return this.metaInfoListField;
            }
            set
            {
                this.metaInfoListField = value;
            }
        }

        /// <summary>
        /// X, Y, Z and the rotations below have no Specified flags, so they are written even when
        /// left at 0.
        /// </summary>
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

        /// <summary>
        /// Being an enum, this starts at the enum's zero value and is written even when never
        /// assigned.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public SlitInfinite Infinite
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
        public decimal DimensionX
        {
            get
            {
                return this.dimensionXField;
            }
            set
            {
                this.dimensionXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public decimal DimensionY
        {
            get
            {
                return this.dimensionYField;
            }
            set
            {
                this.dimensionYField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public SlitAlignDimensionX AlignDimensionX
        {
            get
            {
                return this.alignDimensionXField;
            }
            set
            {
                this.alignDimensionXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public SlitAlignDimensionY AlignDimensionY
        {
            get
            {
                return this.alignDimensionYField;
            }
            set
            {
                this.alignDimensionYField = value;
            }
        }

        /// <summary>
        /// Depth defaults to 0 and, having no Specified flag, is always written.
        /// </summary>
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
        public string StrategyKey
        {
            get
            {
                return this.strategyKeyField;
            }
            set
            {
                this.strategyKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string AllowMachiningCollision
        {
            get
            {
                return this.allowMachiningCollisionField;
            }
            set
            {
                this.allowMachiningCollisionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Produced
        {
            get
            {
                return this.producedField;
            }
            set
            {
                this.producedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public SlitSplinterFree SplinterFree
        {
            get
            {
                return this.splinterFreeField;
            }
            set
            {
                this.splinterFreeField = value;
            }
        }

        /// <summary>
        /// Must be set to true before serialization, or SplinterFree is not written at all.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SplinterFreeSpecified
        {
            get
            {
                return this.splinterFreeFieldSpecified;
            }
            set
            {
                this.splinterFreeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public byte ProductionPriority
        {
            get
            {
                return this.productionPriorityField;
            }
            set
            {
                this.productionPriorityField = value;
            }
        }

        /// <summary>
        /// While this is false, ProductionPriority is not written. Set it to true to write the
        /// value, 0 included.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductionPrioritySpecified
        {
            get
            {
                return this.productionPriorityFieldSpecified;
            }
            set
            {
                this.productionPriorityFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string IsInternalOperation
        {
            get
            {
                return this.isInternalOperationField;
            }
            set
            {
                this.isInternalOperationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public SlitPlungeType PlungeType
        {
            get
            {
                return this.plungeTypeField;
            }
            set
            {
                this.plungeTypeField = value;
            }
        }

        /// <summary>
        /// The same rule holds for PlungeType: a plunge type assigned without setting this flag
        /// never reaches the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlungeTypeSpecified
        {
            get
            {
                return this.plungeTypeFieldSpecified;
            }
            set
            {
                this.plungeTypeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string ProductionState
        {
            get
            {
                return this.productionStateField;
            }
            set
            {
                this.productionStateField = value;
            }
        }
    }
}
