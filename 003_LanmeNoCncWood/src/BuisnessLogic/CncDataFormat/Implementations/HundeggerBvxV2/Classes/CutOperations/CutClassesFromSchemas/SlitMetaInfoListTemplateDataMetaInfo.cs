/*
 * Describes one template entry inside a SlitMetaInfoList as a set of XML attributes, mostly
 * free-form strings. Every property is a plain get and set over its own field, with no checks. The
 * strings are left out when null, while Version is a byte and so is always written, 0 included.
 */
using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    public class SlitMetaInfoListTemplateDataMetaInfo
    {
        private string displayNameField;

        private string hintField;

        private string imageFileField;

        private string templateNameField;

        /// <summary>
        /// Default is a string, so whatever the template holds as its default is passed through as
        /// text.
        /// </summary>
        private string defaultField;

        /// <summary>
        /// This Version is the entry's own byte attribute, separate from the string Version that
        /// SawCut210 and SawCut211 set on operations; values above 255 cannot be read.
        /// </summary>
        private byte versionField;

        /// <summary>
        /// Modified is kept as a plain string, so no parsing or format check happens when it is
        /// read or written.
        /// </summary>
        private string modifiedField;

        private string usageField;

        [System.Xml.Serialization.XmlAttribute()]
        public string DisplayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Hint
        {
            get
            {
                return this.hintField;
            }
            set
            {
                this.hintField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string ImageFile
        {
            get
            {
                return this.imageFileField;
            }
            set
            {
                this.imageFileField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string TemplateName
        {
            get
            {
                return this.templateNameField;
            }
            set
            {
                this.templateNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Default
        {
            get
            {
                return this.defaultField;
            }
            set
            {
                this.defaultField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public byte Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string Usage
        {
            get
            {
                return this.usageField;
            }
            set
            {
                this.usageField = value;
            }
        }
    }
}
