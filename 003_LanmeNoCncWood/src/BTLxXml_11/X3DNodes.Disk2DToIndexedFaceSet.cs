using System.Xml.Serialization;

namespace BTLxXml_11;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Disk2D : X3DGeometryNode {
    
    private float _innerRadius;
    
    private float _outerRadius;
    
    private bool _solid;
    
    private string _containerField;
    
    public Disk2D() {
        this._innerRadius = 0F;
        this._outerRadius = 1F;
        this._solid = false;
        this._containerField = "geometry";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
    public float innerRadius {
        get {
            return this._innerRadius;
        }
        set {
            this._innerRadius = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
    public float outerRadius {
        get {
            return this._outerRadius;
        }
        set {
            this._outerRadius = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool solid {
        get {
            return this._solid;
        }
        set {
            this._solid = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("geometry")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

public class ElevationGrid : X3DGeometryNode {
    
    private object _item;
    
    private string _height;
    
    private bool _ccw;
    
    private bool _colorPerVertex;
    
    private float _creaseAngle;
    
    private bool _normalPerVertex;
    
    private bool _solid;
    
    private string _xDimension;
    
    private float _xSpacing;
    
    private string _zDimension;
    
    private float _zSpacing;
    
    private string _containerField;
    
    public ElevationGrid() {
        this._height = "0 0 0 0";
        this._ccw = true;
        this._colorPerVertex = true;
        this._creaseAngle = 0F;
        this._normalPerVertex = true;
        this._solid = true;
        this._xDimension = "2";
        this._xSpacing = 1F;
        this._zDimension = "2";
        this._zSpacing = 1F;
        this._containerField = "geometry";
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("FloatVertexAttribute", typeof(FloatVertexAttribute), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("FogCoordinate", typeof(FogCoordinate), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("Matrix3VertexAttribute", typeof(Matrix3VertexAttribute), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("Matrix4VertexAttribute", typeof(Matrix4VertexAttribute), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("MultiTextureCoordinate", typeof(MultiTextureCoordinate), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("Normal", typeof(Normal), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate", typeof(TextureCoordinate), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate3D", typeof(TextureCoordinate3D), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate4D", typeof(TextureCoordinate4D), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinateGenerator", typeof(TextureCoordinateGenerator), Order=0)]
    public object Item {
        get {
            return this._item;
        }
        set {
            this._item = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("0 0 0 0")]
    public string height {
        get {
            return this._height;
        }
        set {
            this._height = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool ccw {
        get {
            return this._ccw;
        }
        set {
            this._ccw = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool colorPerVertex {
        get {
            return this._colorPerVertex;
        }
        set {
            this._colorPerVertex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
    public float creaseAngle {
        get {
            return this._creaseAngle;
        }
        set {
            this._creaseAngle = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool normalPerVertex {
        get {
            return this._normalPerVertex;
        }
        set {
            this._normalPerVertex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool solid {
        get {
            return this._solid;
        }
        set {
            this._solid = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    [System.ComponentModel.DefaultValueAttribute("2")]
    public string xDimension {
        get {
            return this._xDimension;
        }
        set {
            this._xDimension = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
    public float xSpacing {
        get {
            return this._xSpacing;
        }
        set {
            this._xSpacing = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    [System.ComponentModel.DefaultValueAttribute("2")]
    public string zDimension {
        get {
            return this._zDimension;
        }
        set {
            this._zDimension = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
    public float zSpacing {
        get {
            return this._zSpacing;
        }
        set {
            this._zSpacing = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("geometry")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class FloatVertexAttribute : X3DVertexAttributeNode {
    
    private string _value;
    
    private string _numComponents;
    
    private string _containerField;
    
    public FloatVertexAttribute() {
        this._numComponents = "4";
        this._containerField = "attrib";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string value {
        get {
            return this._value;
        }
        set {
            this._value = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    [System.ComponentModel.DefaultValueAttribute("4")]
    public string numComponents {
        get {
            return this._numComponents;
        }
        set {
            this._numComponents = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("attrib")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class FogCoordinate : X3DGeometricPropertyNode {
    
    private string _depth;
    
    private string _containerField;
    
    public FogCoordinate() {
        this._containerField = "fogCoord";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string depth {
        get {
            return this._depth;
        }
        set {
            this._depth = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("fogCoord")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Matrix3VertexAttribute : X3DVertexAttributeNode {
    
    private string _value;
    
    private string _containerField;
    
    public Matrix3VertexAttribute() {
        this._containerField = "attrib";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string value {
        get {
            return this._value;
        }
        set {
            this._value = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("attrib")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Matrix4VertexAttribute : X3DVertexAttributeNode {
    
    private string _value;
    
    private string _containerField;
    
    public Matrix4VertexAttribute() {
        this._containerField = "attrib";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string value {
        get {
            return this._value;
        }
        set {
            this._value = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("attrib")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

public class MultiTextureCoordinate : X3DTextureCoordinateNode {
    
    private System.Collections.Generic.List<object> _items;
    
    private string _containerField;
    
    public MultiTextureCoordinate() {
        this._items = new System.Collections.Generic.List<object>();
        this._containerField = "texCoord";
    }

    [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate", typeof(TextureCoordinate), Order=0)]
    [System.Xml.Serialization.XmlElementAttribute("TextureCoordinateGenerator", typeof(TextureCoordinateGenerator), Order=0)]
    public System.Collections.Generic.List<object> Items {
        get {
            return this._items;
        }
        set {
            this._items = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("texCoord")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

public class ProtoInstance : X3DPrototypeInstance {
    
    private string _dEF;
    
    private string _uSE;
    
    private string _name;
    
    private string _class;
    
    private string _containerField;
    
    public ProtoInstance() {
        this._containerField = "children";
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
    public string DEF {
        get {
            return this._dEF;
        }
        set {
            this._dEF = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
    public string USE {
        get {
            return this._uSE;
        }
        set {
            this._uSE = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    public string name {
        get {
            return this._name;
        }
        set {
            this._name = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKENS")]
    public string @class {
        get {
            return this._class;
        }
        set {
            this._class = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("children")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

public abstract class X3DPrototypeInstance {
    
    public X3DPrototypeInstance() {
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Extrusion : X3DGeometryNode {
    
    private bool _beginCap;
    
    private bool _ccw;
    
    private bool _convex;
    
    private float _creaseAngle;
    
    private string _crossSection;
    
    private bool _endCap;
    
    private string _orientation;
    
    private string _scale;
    
    private bool _solid;
    
    private string _spine;
    
    private string _containerField;
    
    public Extrusion() {
        this._beginCap = true;
        this._ccw = true;
        this._convex = true;
        this._creaseAngle = 0F;
        this._crossSection = "1 1 1 -1 -1 -1 -1 1 1 1";
        this._endCap = true;
        this._orientation = "0 0 1 0";
        this._scale = "1 1";
        this._solid = true;
        this._spine = "0 0 0 0 1 0";
        this._containerField = "geometry";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool beginCap {
        get {
            return this._beginCap;
        }
        set {
            this._beginCap = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool ccw {
        get {
            return this._ccw;
        }
        set {
            this._ccw = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool convex {
        get {
            return this._convex;
        }
        set {
            this._convex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
    public float creaseAngle {
        get {
            return this._creaseAngle;
        }
        set {
            this._creaseAngle = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("1 1 1 -1 -1 -1 -1 1 1 1")]
    public string crossSection {
        get {
            return this._crossSection;
        }
        set {
            this._crossSection = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool endCap {
        get {
            return this._endCap;
        }
        set {
            this._endCap = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("0 0 1 0")]
    public string orientation {
        get {
            return this._orientation;
        }
        set {
            this._orientation = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("1 1")]
    public string scale {
        get {
            return this._scale;
        }
        set {
            this._scale = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool solid {
        get {
            return this._solid;
        }
        set {
            this._solid = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("0 0 0 0 1 0")]
    public string spine {
        get {
            return this._spine;
        }
        set {
            this._spine = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("geometry")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

public class FillProperties : X3DAppearanceChildNode {
    
    private bool _filled;
    
    private bool _hatched;
    
    private string _hatchStyle;
    
    private string _hatchColor;
    
    private string _containerField;
    
    public FillProperties() {
        this._filled = true;
        this._hatched = true;
        this._hatchStyle = "1";
        this._hatchColor = "1 1 1";
        this._containerField = "fillProperties";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool filled {
        get {
            return this._filled;
        }
        set {
            this._filled = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool hatched {
        get {
            return this._hatched;
        }
        set {
            this._hatched = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
    [System.ComponentModel.DefaultValueAttribute("1")]
    public string hatchStyle {
        get {
            return this._hatchStyle;
        }
        set {
            this._hatchStyle = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("1 1 1")]
    public string hatchColor {
        get {
            return this._hatchColor;
        }
        set {
            this._hatchColor = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("fillProperties")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTextureNode))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTexture2DNode))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DEnvironmentTextureNode))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DShaderNode))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DMaterialNode))]
public abstract class X3DAppearanceChildNode : X3DNode {
    
    public X3DAppearanceChildNode() {
    }
}

[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DTexture2DNode))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DEnvironmentTextureNode))]
public abstract class X3DTextureNode : X3DAppearanceChildNode {
    
    public X3DTextureNode() {
    }
}

public abstract class X3DShaderNode : X3DAppearanceChildNode {
    
    public X3DShaderNode() {
    }
}

public abstract class X3DTexture2DNode : X3DTextureNode {
    
    public X3DTexture2DNode() {
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Fog : X3DBindableNode {
    
    private string _color;
    
    private fogTypeChoices _fogType;
    
    private float _visibilityRange;
    
    private string _containerField;
    
    public Fog() {
        this._color = "1 1 1";
        this._fogType = fogTypeChoices.LINEAR;
        this._visibilityRange = 0F;
        this._containerField = "children";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute("1 1 1")]
    public string color {
        get {
            return this._color;
        }
        set {
            this._color = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(fogTypeChoices.LINEAR)]
    public fogTypeChoices fogType {
        get {
            return this._fogType;
        }
        set {
            this._fogType = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
    public float visibilityRange {
        get {
            return this._visibilityRange;
        }
        set {
            this._visibilityRange = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("children")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class FontStyle : X3DFontStyleNode {
    
    private System.Collections.Generic.List<string> _family;
    
    private bool _horizontal;
    
    private justifyChoices _justify;
    
    private string _language;
    
    private bool _leftToRight;
    
    private float _size;
    
    private float _spacing;
    
    private fontStyleChoices _style;
    
    private bool _topToBottom;
    
    private string _containerField;
    
    public FontStyle() {
        this._family = new System.Collections.Generic.List<string>();
        this._family = new System.Collections.Generic.List<string>(new string[] {
                        "\"SERIF\""});
        this._horizontal = true;
        this._justify = justifyChoices.BEGIN;
        this._leftToRight = true;
        this._size = 1F;
        this._spacing = 1F;
        this._style = fontStyleChoices.PLAIN;
        this._topToBottom = true;
        this._containerField = "fontStyle";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public System.Collections.Generic.List<string> family {
        get {
            return this._family;
        }
        set {
            this._family = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool horizontal {
        get {
            return this._horizontal;
        }
        set {
            this._horizontal = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(justifyChoices.BEGIN)]
    public justifyChoices justify {
        get {
            return this._justify;
        }
        set {
            this._justify = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string language {
        get {
            return this._language;
        }
        set {
            this._language = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool leftToRight {
        get {
            return this._leftToRight;
        }
        set {
            this._leftToRight = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
    public float size {
        get {
            return this._size;
        }
        set {
            this._size = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
    public float spacing {
        get {
            return this._spacing;
        }
        set {
            this._spacing = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(fontStyleChoices.PLAIN)]
    public fontStyleChoices style {
        get {
            return this._style;
        }
        set {
            this._style = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool topToBottom {
        get {
            return this._topToBottom;
        }
        set {
            this._topToBottom = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("fontStyle")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
public abstract class X3DFontStyleNode : X3DNode {
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class Group : X3DGroupingNode {
    
    private containerFieldChoicesGroupLODShapeTransform _containerField;
    
    public Group() {
        this._containerField = containerFieldChoicesGroupLODShapeTransform.children;
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesGroupLODShapeTransform.children)]
    public containerFieldChoicesGroupLODShapeTransform containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class ImageTexture : X3DTexture2DNode {
    
    private System.Collections.Generic.List<string> _url;
    
    private containerFieldChoicesX3dUrlObjectTexture _containerField;
    
    public ImageTexture() {
        this._url = new System.Collections.Generic.List<string>();
        this._containerField = containerFieldChoicesX3dUrlObjectTexture.texture;
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public System.Collections.Generic.List<string> url {
        get {
            return this._url;
        }
        set {
            this._url = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3dUrlObjectTexture.texture)]
    public containerFieldChoicesX3dUrlObjectTexture containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
public class IndexedFaceSet : X3DComposedGeometryNode {
    
    private bool _convex;
    
    private float _creaseAngle;
    
    private string _colorIndex;
    
    private string _coordIndex;
    
    private string _normalIndex;
    
    private string _texCoordIndex;
    
    private string _containerField;
    
    public IndexedFaceSet() {
        this._convex = true;
        this._creaseAngle = 0F;
        this._containerField = "geometry";
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool convex {
        get {
            return this._convex;
        }
        set {
            this._convex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
    public float creaseAngle {
        get {
            return this._creaseAngle;
        }
        set {
            this._creaseAngle = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string colorIndex {
        get {
            return this._colorIndex;
        }
        set {
            this._colorIndex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string coordIndex {
        get {
            return this._coordIndex;
        }
        set {
            this._coordIndex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string normalIndex {
        get {
            return this._normalIndex;
        }
        set {
            this._normalIndex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string texCoordIndex {
        get {
            return this._texCoordIndex;
        }
        set {
            this._texCoordIndex = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
    [System.ComponentModel.DefaultValueAttribute("geometry")]
    public string containerField {
        get {
            return this._containerField;
        }
        set {
            this._containerField = value;
        }
    }
}
