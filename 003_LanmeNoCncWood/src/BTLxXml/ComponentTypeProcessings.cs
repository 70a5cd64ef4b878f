namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeProcessings : ProcessingsType1 {
        
        private System.Collections.Generic.List<ProcessingGroupType> _processingGroup;
        
        public ComponentTypeProcessings() {
            this._processingGroup = new System.Collections.Generic.List<ProcessingGroupType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProcessingGroup", Order=0)]
        public System.Collections.Generic.List<ProcessingGroupType> ProcessingGroup {
            get {
                return this._processingGroup;
            }
            set {
                this._processingGroup = value;
            }
        }
    }
}
