/*
 * Holds one formula of a SlitMetaInfoList as its single Formula attribute. The text is stored and
 * written unchanged, and a null formula leaves the attribute out.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    public class SlitMetaInfoListTemplateFormulaMetaInfo
    {
        private string formulaField;

        [System.Xml.Serialization.XmlAttribute()]
        public string Formula
        {
            get
            {
                return this.formulaField;
            }
            set
            {
                this.formulaField = value;
            }
        }
    }
}
