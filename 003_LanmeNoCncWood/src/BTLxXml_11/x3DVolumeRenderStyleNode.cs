namespace BTLxXml_11
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DComposableVolumeRenderStyleNode))]
    public  abstract partial class X3DVolumeRenderStyleNode : X3DNode
    {
        private bool _enabled;

        /// <remarks/>
        public X3DVolumeRenderStyleNode()
        {
            _enabled = true;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class CartoonVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private object _item;
        private string _colorSteps;
        private string _orthogonalColor;
        private string _parallelColor;
        private string _containerField;

        /// <remarks/>
        public CartoonVolumeStyle()
        {
            _colorSteps = "4";
            _orthogonalColor = "1 1 1 1";
            _parallelColor = "0 0 0 1";
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        [System.ComponentModel.DefaultValueAttribute("4")]
        public string colorSteps
        {
            get
            {
                return this._colorSteps;
            }
            set
            {
                this._colorSteps = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1 1")]
        public string orthogonalColor
        {
            get
            {
                return this._orthogonalColor;
            }
            set
            {
                this._orthogonalColor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 1")]
        public string parallelColor
        {
            get
            {
                return this._parallelColor;
            }
            set
            {
                this._parallelColor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    public partial class ComposedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class EdgeEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private object _item;
        private string _edgeColor;
        private float _gradientThreshold;
        private string _containerField;

        /// <remarks/>
        public EdgeEnhancementVolumeStyle()
        {
            _edgeColor = "0 0 0 1";
            _gradientThreshold = 0.4F;
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 1")]
        public string edgeColor
        {
            get
            {
                return this._edgeColor;
            }
            set
            {
                this._edgeColor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.4")]
        public float gradientThreshold
        {
            get
            {
                return this._gradientThreshold;
            }
            set
            {
                this._gradientThreshold = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class OpacityMapVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private object _item;
        private string _containerField;

        /// <remarks/>
        public OpacityMapVolumeStyle()
        {
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture", typeof(ImageTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("MultiTexture", typeof(MultiTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture", typeof(PixelTexture), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class ProjectionVolumeStyle : X3DVolumeRenderStyleNode
    {
        private float _intensityThreshold;
        private projectionVolumeStyleTypeChoices _type;
        private string _containerField;

        /// <remarks/>
        public ProjectionVolumeStyle()
        {
            _intensityThreshold = 0F;
            _type = projectionVolumeStyleTypeChoices.MAX;
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float intensityThreshold
        {
            get
            {
                return this._intensityThreshold;
            }
            set
            {
                this._intensityThreshold = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(projectionVolumeStyleTypeChoices.MAX)]
        public projectionVolumeStyleTypeChoices type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class ShadedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private System.Collections.Generic.List<object> _items;
        private bool _lighting;
        private bool _shadows;
        private string _phaseFunction;
        private string _containerField;

        /// <remarks/>
        public ShadedVolumeStyle()
        {
            _items = new System.Collections.Generic.List<object>();
            _lighting = false;
            _shadows = false;
            _phaseFunction = "Henyey-Greenstein";
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("Material", typeof(Material), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool lighting
        {
            get
            {
                return this._lighting;
            }
            set
            {
                this._lighting = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool shadows
        {
            get
            {
                return this._shadows;
            }
            set
            {
                this._shadows = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("Henyey-Greenstein")]
        public string phaseFunction
        {
            get
            {
                return this._phaseFunction;
            }
            set
            {
                this._phaseFunction = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class SilhouetteEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private object _item;
        private float _silhouetteBoundaryOpacity;
        private float _silhouetteRetainedOpacity;
        private float _silhouetteSharpness;
        private string _containerField;

        /// <remarks/>
        public SilhouetteEnhancementVolumeStyle()
        {
            _silhouetteBoundaryOpacity = 0F;
            _silhouetteRetainedOpacity = 1F;
            _silhouetteSharpness = 0.5F;
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float silhouetteBoundaryOpacity
        {
            get
            {
                return this._silhouetteBoundaryOpacity;
            }
            set
            {
                this._silhouetteBoundaryOpacity = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float silhouetteRetainedOpacity
        {
            get
            {
                return this._silhouetteRetainedOpacity;
            }
            set
            {
                this._silhouetteRetainedOpacity = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0.5")]
        public float silhouetteSharpness
        {
            get
            {
                return this._silhouetteSharpness;
            }
            set
            {
                this._silhouetteSharpness = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public partial class ToneMappedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        private object _item;
        private string _coolColor;
        private string _warmColor;
        private string _containerField;

        /// <remarks/>
        public ToneMappedVolumeStyle()
        {
            _coolColor = "0 0 1 0";
            _warmColor = "1 1 0 0";
            _containerField = "renderStyle";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
        public string coolColor
        {
            get
            {
                return this._coolColor;
            }
            set
            {
                this._coolColor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 0 0")]
        public string warmColor
        {
            get
            {
                return this._warmColor;
            }
            set
            {
                this._warmColor = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }
    }
}
