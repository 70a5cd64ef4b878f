namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    public partial class CompositeModuleType : ComponentType {

        private CompositeModuleTypePartRefs _partRefs;

        public CompositeModuleType() {
            this._partRefs = new CompositeModuleTypePartRefs();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CompositeModuleTypePartRefs PartRefs {
            get {
                return this._partRefs;
            }
            set {
                this._partRefs = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class CompositeModuleTypePartRefs {

        private System.Collections.Generic.List<ReferenceType> _partRef;

        public CompositeModuleTypePartRefs() {
            this._partRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("PartRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> PartRef {
            get {
                return this._partRef;
            }
            set {
                this._partRef = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    public partial class CompositeLayerType : CompositeModuleType {

        private CompositeLayerTypeModuleRefs _moduleRefs;

        public CompositeLayerType() {
            this._moduleRefs = new CompositeLayerTypeModuleRefs();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CompositeLayerTypeModuleRefs ModuleRefs {
            get {
                return this._moduleRefs;
            }
            set {
                this._moduleRefs = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class CompositeLayerTypeModuleRefs {

        private System.Collections.Generic.List<ReferenceType> _moduleRef;

        public CompositeLayerTypeModuleRefs() {
            this._moduleRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ModuleRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> ModuleRef {
            get {
                return this._moduleRef;
            }
            set {
                this._moduleRef = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    public partial class CompositeElementType : CompositeLayerType {

        private CompositeElementTypeLayerRefs _layerRefs;

        public CompositeElementType() {
            this._layerRefs = new CompositeElementTypeLayerRefs();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CompositeElementTypeLayerRefs LayerRefs {
            get {
                return this._layerRefs;
            }
            set {
                this._layerRefs = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class CompositeElementTypeLayerRefs {

        private System.Collections.Generic.List<ReferenceType> _layerRef;

        public CompositeElementTypeLayerRefs() {
            this._layerRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("LayerRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> LayerRef {
            get {
                return this._layerRef;
            }
            set {
                this._layerRef = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class CompositeElementChargeType : CompositeElementType {

        private CompositeElementChargeTypeElementRefs _elementRefs;

        public CompositeElementChargeType() {
            this._elementRefs = new CompositeElementChargeTypeElementRefs();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CompositeElementChargeTypeElementRefs ElementRefs {
            get {
                return this._elementRefs;
            }
            set {
                this._elementRefs = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class CompositeElementChargeTypeElementRefs {

        private System.Collections.Generic.List<ReferenceType> _elementRef;

        public CompositeElementChargeTypeElementRefs() {
            this._elementRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ElementRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> ElementRef {
            get {
                return this._elementRef;
            }
            set {
                this._elementRef = value;
            }
        }
    }
}
