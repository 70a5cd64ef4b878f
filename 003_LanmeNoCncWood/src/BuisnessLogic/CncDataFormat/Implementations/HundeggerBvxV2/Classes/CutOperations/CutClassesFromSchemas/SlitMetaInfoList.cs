/*
 * Groups the template meta-data of a Slit215 into two lists of child elements,
 * TemplateDataMetaInfo items and TemplateFormulaMetaInfo items. Each array is written as repeated
 * elements with no wrapper. A null array writes no element of that kind, and on reading each list
 * gets every matching child.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    public class SlitMetaInfoList
    {
        private SlitMetaInfoListTemplateDataMetaInfo[] templateDataMetaInfoField;

        private SlitMetaInfoListTemplateFormulaMetaInfo[] templateFormulaMetaInfoField;

        [System.Xml.Serialization.XmlElement("TemplateDataMetaInfo")]
        public SlitMetaInfoListTemplateDataMetaInfo[] TemplateDataMetaInfo
        {
            get
            {
                return this.templateDataMetaInfoField;
            }
            set
            {
                this.templateDataMetaInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlElement("TemplateFormulaMetaInfo")]
        public SlitMetaInfoListTemplateFormulaMetaInfo[] TemplateFormulaMetaInfo
        {
            get
            {
                return this.templateFormulaMetaInfoField;
            }
            set
            {
                this.templateFormulaMetaInfoField = value;
            }
        }
    }
}
