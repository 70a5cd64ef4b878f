/*
 * Holds the settings of one log-home joint operation for XmlSerializer, with every public property
 * mapped to a same-named XML attribute. It covers widths and depths for the frame side, opposite
 * side and adjacent sides, a shoulder offset, half-log options, four optional corrections and six
 * side-specific strategy keys. The accessors only store and return their fields, so values pass
 * through unchanged. Correction values appear in the XML only when their Specified flag is true.
 * Attributes not modelled here are kept in AnyAttr, so they are not lost between read and write.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{

	/// <summary>
	/// As a serialization root, the element name is LogHome210 with no namespace. IsNullable false
	/// stops a null root from being written as xsi:nil.
	/// </summary>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class LogHome210 : OperationBaseBvx
	{

		/// <summary>
		/// The private fields are touched only by the property accessors. XmlSerializer never sees
		/// them, but SerializableAttribute makes them the state for runtime serialization.
		/// </summary>
		private string descriptionField;

		private decimal xField;

		/// <summary>
		/// The five width and depth values are decimals with no Specified flag. They are always
		/// written, zero included, and an absent attribute reads back as 0.
		/// </summary>
		private decimal widthFrameSideField;

		private decimal depthFrameSideField;

		private decimal depthOppositeSideField;

		private decimal widthAdjacentSidesField;

		private decimal depthAdjacentSidesField;

		/// <summary>
		/// The attribute text must convert to a value of LogHomeShoulderOffset. Text that cannot be
		/// converted makes deserialization throw instead of falling back to a default.
		/// </summary>
		private LogHomeShoulderOffset shoulderOffsetField;

		/// <summary>
		/// FullLog and KeepFrameSideHalf are stored as strings, not bool, so the source text
		/// round-trips exactly. A null value drops the attribute from the output.
		/// </summary>
		private string fullLogField;

		private string keepFrameSideHalfField;

		/// <summary>
		/// HalfLogDepth is written on every serialization whatever KeepFrameSideHalf holds. No code
		/// here ties the two together.
		/// </summary>
		private decimal halfLogDepthField;

		private decimal widthReferenceSidesCorrectionField;

		/// <summary>
		/// This flag controls whether widthReferenceSidesCorrectionField is written. The serializer
		/// sets it to true when it reads that attribute.
		/// </summary>
		private bool widthReferenceSidesCorrectionFieldSpecified;

		private decimal depthReferenceSidesCorrectionField;

		private bool depthReferenceSidesCorrectionFieldSpecified;

		/// <summary>
		/// Property names are the attribute names. The Adjascent spelling in the correction names
		/// and the Adjacent spelling in WidthAdjacentSides are both part of the XML, so changing
		/// either would stop existing files from mapping onto these properties.
		/// </summary>
		private decimal widthAdjascentSidesCorrectionField;

		private bool widthAdjascentSidesCorrectionFieldSpecified;

		private decimal depthAdjascentSidesCorrectionField;

		private bool depthAdjascentSidesCorrectionFieldSpecified;

		private string strategyKeyTopField;

		private string strategyKeyBottomField;

		private string strategyKeySide1Field;

		private string strategyKeySide2Field;

		private string strategyKeyHalfSide1Field;

		private string strategyKeyHalfSide2Field;

		private string producedField;

		private string splinterFreeField;

		private string productionPriorityField;

		private string isInternalOperationField;

		private string doNotSubtractFromPartField;

		private string productionStateField;

		private string strategyKeyField;

		private string allowMachiningCollisionField;

		private string automaticOffcutField;

		private System.Xml.XmlAttribute[] anyAttrField;

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal WidthFrameSide
		{
			get
			{
				return this.widthFrameSideField;
			}
			set
			{
				this.widthFrameSideField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthFrameSide
		{
			get
			{
				return this.depthFrameSideField;
			}
			set
			{
				this.depthFrameSideField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthOppositeSide
		{
			get
			{
				return this.depthOppositeSideField;
			}
			set
			{
				this.depthOppositeSideField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal WidthAdjacentSides
		{
			get
			{
				return this.widthAdjacentSidesField;
			}
			set
			{
				this.widthAdjacentSidesField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthAdjacentSides
		{
			get
			{
				return this.depthAdjacentSidesField;
			}
			set
			{
				this.depthAdjacentSidesField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public LogHomeShoulderOffset ShoulderOffset
		{
			get
			{
				return this.shoulderOffsetField;
			}
			set
			{
				this.shoulderOffsetField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string FullLog
		{
			get
			{
				return this.fullLogField;
			}
			set
			{
				this.fullLogField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string KeepFrameSideHalf
		{
			get
			{
				return this.keepFrameSideHalfField;
			}
			set
			{
				this.keepFrameSideHalfField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal HalfLogDepth
		{
			get
			{
				return this.halfLogDepthField;
			}
			set
			{
				this.halfLogDepthField = value;
			}
		}

		/// <summary>
		/// Each of the four corrections is optional. For example, reading a document that carries
		/// only WidthReferenceSidesCorrection="2" sets that value and its flag. The other three
		/// stay 0 with their flags false and are left out again on write.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal WidthReferenceSidesCorrection
		{
			get
			{
				return this.widthReferenceSidesCorrectionField;
			}
			set
			{
				this.widthReferenceSidesCorrectionField = value;
			}
		}

		/// <summary>
		/// XmlIgnore keeps the flag out of the XML. XmlSerializer pairs it with its value by the
		/// "name plus Specified" convention. Setting the value does not set the flag, so both must
		/// be assigned together.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool WidthReferenceSidesCorrectionSpecified
		{
			get
			{
				return this.widthReferenceSidesCorrectionFieldSpecified;
			}
			set
			{
				this.widthReferenceSidesCorrectionFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthReferenceSidesCorrection
		{
			get
			{
				return this.depthReferenceSidesCorrectionField;
			}
			set
			{
				this.depthReferenceSidesCorrectionField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DepthReferenceSidesCorrectionSpecified
		{
			get
			{
				return this.depthReferenceSidesCorrectionFieldSpecified;
			}
			set
			{
				this.depthReferenceSidesCorrectionFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal WidthAdjascentSidesCorrection
		{
			get
			{
				return this.widthAdjascentSidesCorrectionField;
			}
			set
			{
				this.widthAdjascentSidesCorrectionField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool WidthAdjascentSidesCorrectionSpecified
		{
			get
			{
				return this.widthAdjascentSidesCorrectionFieldSpecified;
			}
			set
			{
				this.widthAdjascentSidesCorrectionFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthAdjascentSidesCorrection
		{
			get
			{
				return this.depthAdjascentSidesCorrectionField;
			}
			set
			{
				this.depthAdjascentSidesCorrectionField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DepthAdjascentSidesCorrectionSpecified
		{
			get
			{
				return this.depthAdjascentSidesCorrectionFieldSpecified;
			}
			set
			{
				this.depthAdjascentSidesCorrectionFieldSpecified = value;
			}
		}

		/// <summary>
		/// The six strategy keys are independent strings. A null key is simply omitted, and no
		/// check here makes any key required.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeyTop
		{
			get
			{
				return this.strategyKeyTopField;
			}
			set
			{
				this.strategyKeyTopField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeyBottom
		{
			get
			{
				return this.strategyKeyBottomField;
			}
			set
			{
				this.strategyKeyBottomField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeySide1
		{
			get
			{
				return this.strategyKeySide1Field;
			}
			set
			{
				this.strategyKeySide1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeySide2
		{
			get
			{
				return this.strategyKeySide2Field;
			}
			set
			{
				this.strategyKeySide2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeyHalfSide1
		{
			get
			{
				return this.strategyKeyHalfSide1Field;
			}
			set
			{
				this.strategyKeyHalfSide1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKeyHalfSide2
		{
			get
			{
				return this.strategyKeyHalfSide2Field;
			}
			set
			{
				this.strategyKeyHalfSide2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SplinterFree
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
		/// Typed as xs:integer for the schema but held as a string. The value is not parsed into an
		/// int, so no numeric range limit applies in this class.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string ProductionPriority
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DoNotSubtractFromPart
		{
			get
			{
				return this.doNotSubtractFromPartField;
			}
			set
			{
				this.doNotSubtractFromPartField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string AutomaticOffcut
		{
			get
			{
				return this.automaticOffcutField;
			}
			set
			{
				this.automaticOffcutField = value;
			}
		}

		/// <summary>
		/// Any attribute on the element without a matching property is captured here on read and
		/// emitted again on write. This keeps unmodelled attributes intact across a round trip.
		/// </summary>
		[System.Xml.Serialization.XmlAnyAttributeAttribute()]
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
