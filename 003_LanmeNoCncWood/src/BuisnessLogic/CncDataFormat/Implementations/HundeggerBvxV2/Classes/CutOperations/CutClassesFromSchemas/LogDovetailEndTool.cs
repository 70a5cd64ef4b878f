/*
 * Holds the settings of one dovetail-end cut operation as XmlSerializer reads and writes them.
 * Each public property maps to an XML attribute with the same name, and the private fields only
 * back those properties. No getter or setter holds logic, so whatever is read from XML is written
 * back unchanged. Sizes and angles are decimals, and yes/no style values are kept as raw strings.
 * Three correction values are written only when their Specified flags are set, and AnyAttr
 * collects any attribute that no property claims.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{

	/// <summary>
	/// When this type is the root being serialized, the element takes the class name with no
	/// namespace. IsNullable false means a null root is never written as an xsi:nil element.
	/// </summary>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class LogDovetailEndTool : OperationBaseBvx
	{

		/// <summary>
		/// XmlSerializer goes through the public properties, not these fields, while
		/// SerializableAttribute lets runtime serialization copy the fields directly.
		/// </summary>
		private string descriptionField;

		private decimal xField;

		/// <summary>
		/// XmlSerializer converts the Position and NotchOrientation attribute text into values of
		/// their types, and text it cannot convert makes deserialization throw.
		/// </summary>
		private LogDovetailEndToolPosition positionField;

		private LogDovetailEndToolNotchOrientation notchOrientationField;

		private decimal notchLengthField;

		private decimal depthFrameSideField;

		private decimal depthOppositeFrameSideField;

		private decimal seatCutDepthField;

		private decimal flankAngleField;

		/// <summary>
		/// FullLog, KeepFrameSide and the other flag-like values are plain strings rather than
		/// bool, so any text in the source is kept as written. A null string leaves the attribute
		/// out of the output.
		/// </summary>
		private string fullLogField;

		private string keepFrameSideField;

		private decimal depthFrameSideCorrectionField;

		/// <summary>
		/// Pairs with depthFrameSideCorrectionField. The serializer writes that value only while
		/// this flag is true, and sets the flag to true when it reads the attribute.
		/// </summary>
		private bool depthFrameSideCorrectionFieldSpecified;

		private decimal depthOppositeFrameSideCorrectionField;

		private bool depthOppositeFrameSideCorrectionFieldSpecified;

		private decimal seatCutDepthCorrectionField;

		private bool seatCutDepthCorrectionFieldSpecified;

		private string strategyKey_GroupedFeature_Cuboid1Field;

		private string strategyKey_GroupedFeature_Cuboid2Field;

		private string strategyKey_GroupedFeature_Cuboid3Field;

		private string strategyKey_GroupedFeature_SeatCutField;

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

		/// <summary>
		/// X has no Specified partner and decimal is a value type, so it is always written, even as
		/// 0. An absent attribute also reads back as 0, so "missing" and "zero" cannot be told
		/// apart; the same holds for every decimal here without a flag.
		/// </summary>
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
		public LogDovetailEndToolPosition Position
		{
			get
			{
				return this.positionField;
			}
			set
			{
				this.positionField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public LogDovetailEndToolNotchOrientation NotchOrientation
		{
			get
			{
				return this.notchOrientationField;
			}
			set
			{
				this.notchOrientationField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal NotchLength
		{
			get
			{
				return this.notchLengthField;
			}
			set
			{
				this.notchLengthField = value;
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
		public decimal DepthOppositeFrameSide
		{
			get
			{
				return this.depthOppositeFrameSideField;
			}
			set
			{
				this.depthOppositeFrameSideField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal SeatCutDepth
		{
			get
			{
				return this.seatCutDepthField;
			}
			set
			{
				this.seatCutDepthField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal FlankAngle
		{
			get
			{
				return this.flankAngleField;
			}
			set
			{
				this.flankAngleField = value;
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
		public string KeepFrameSide
		{
			get
			{
				return this.keepFrameSideField;
			}
			set
			{
				this.keepFrameSideField = value;
			}
		}

		/// <summary>
		/// The setter only stores the value and never touches DepthFrameSideCorrectionSpecified.
		/// For example, assigning 1.5 alone still keeps the attribute out of the XML until the flag
		/// is also set to true.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthFrameSideCorrection
		{
			get
			{
				return this.depthFrameSideCorrectionField;
			}
			set
			{
				this.depthFrameSideCorrectionField = value;
			}
		}

		/// <summary>
		/// XmlIgnore keeps the flag from becoming an attribute itself. XmlSerializer links it to
		/// its value purely by the name pattern "property name plus Specified", so renaming either
		/// side breaks the link.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DepthFrameSideCorrectionSpecified
		{
			get
			{
				return this.depthFrameSideCorrectionFieldSpecified;
			}
			set
			{
				this.depthFrameSideCorrectionFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal DepthOppositeFrameSideCorrection
		{
			get
			{
				return this.depthOppositeFrameSideCorrectionField;
			}
			set
			{
				this.depthOppositeFrameSideCorrectionField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DepthOppositeFrameSideCorrectionSpecified
		{
			get
			{
				return this.depthOppositeFrameSideCorrectionFieldSpecified;
			}
			set
			{
				this.depthOppositeFrameSideCorrectionFieldSpecified = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal SeatCutDepthCorrection
		{
			get
			{
				return this.seatCutDepthCorrectionField;
			}
			set
			{
				this.seatCutDepthCorrectionField = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SeatCutDepthCorrectionSpecified
		{
			get
			{
				return this.seatCutDepthCorrectionFieldSpecified;
			}
			set
			{
				this.seatCutDepthCorrectionFieldSpecified = value;
			}
		}

		/// <summary>
		/// These attribute names contain underscores exactly as the properties are spelled.
		/// Renaming a property changes the XML name it reads and writes.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKey_GroupedFeature_Cuboid1
		{
			get
			{
				return this.strategyKey_GroupedFeature_Cuboid1Field;
			}
			set
			{
				this.strategyKey_GroupedFeature_Cuboid1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKey_GroupedFeature_Cuboid2
		{
			get
			{
				return this.strategyKey_GroupedFeature_Cuboid2Field;
			}
			set
			{
				this.strategyKey_GroupedFeature_Cuboid2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKey_GroupedFeature_Cuboid3
		{
			get
			{
				return this.strategyKey_GroupedFeature_Cuboid3Field;
			}
			set
			{
				this.strategyKey_GroupedFeature_Cuboid3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StrategyKey_GroupedFeature_SeatCut
		{
			get
			{
				return this.strategyKey_GroupedFeature_SeatCutField;
			}
			set
			{
				this.strategyKey_GroupedFeature_SeatCutField = value;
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
		/// DataType integer types the attribute as xs:integer in the schema, but the value stays a
		/// string. It is never converted to a fixed-size CLR integer here.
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
		/// XmlAnyAttribute gathers every attribute on the element that matches no property when
		/// reading, and emits them again when writing. This lets unknown attributes pass through a
		/// round trip.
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
