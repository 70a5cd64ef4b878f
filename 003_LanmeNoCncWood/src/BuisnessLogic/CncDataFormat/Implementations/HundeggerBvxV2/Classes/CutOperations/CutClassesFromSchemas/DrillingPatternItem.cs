/*
 * Holds one hole of a drilling pattern as X, Y and Diameter attributes, each written on every
 * save, as 0 when unset. It has no XmlRoot, and in the code here it appears as an entry element
 * inside DrillingPattern.DrillingPatternItemList.
 */
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[System.SerializableAttribute()]
public class DrillingPatternItem
{
    private decimal xField;

    private decimal yField;

    private decimal diameterField;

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

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal Diameter
    {
        get
        {
            return this.diameterField;
        }
        set
        {
            this.diameterField = value;
        }
    }
}
