namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ComponentTypeUserReferencePlanes {
        
        private System.Collections.Generic.List<UserReferencePlaneType> _userReferencePlane;
        
        public ComponentTypeUserReferencePlanes() {
            this._userReferencePlane = new System.Collections.Generic.List<UserReferencePlaneType>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("UserReferencePlane", Order=0)]
        public System.Collections.Generic.List<UserReferencePlaneType> UserReferencePlane {
            get {
                return this._userReferencePlane;
            }
            set {
                this._userReferencePlane = value;
            }
        }
    }
}
