namespace BTLxXml_11 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class SignalPdu : X3DNetworkSensorNode {
        
        private string _bboxCenter;
        
        private string _bboxSize;
        
        private string _whichGeometry;
        
        private double _readInterval;
        
        private double _writeInterval;
        
        private networkModeChoices _networkMode;
        
        private string _siteID;
        
        private string _applicationID;
        
        private string _entityID;
        
        private string _address;
        
        private string _port;
        
        private string _multicastRelayHost;
        
        private string _multicastRelayPort;
        
        private bool _rtpHeaderExpected;
        
        private string _radioID;
        
        private string _encodingScheme;
        
        private string _tdlType;
        
        private string _sampleRate;
        
        private string _samples;
        
        private string _dataLength;
        
        private string _data;
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _geoCoords;
        
        private string _containerField;

        public SignalPdu() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._whichGeometry = "1";
            this._readInterval = 0.1D;
            this._writeInterval = 1D;
            this._networkMode = networkModeChoices.standAlone;
            this._siteID = "0";
            this._applicationID = "0";
            this._entityID = "0";
            this._address = "localhost";
            this._port = "0";
            this._multicastRelayPort = "0";
            this._rtpHeaderExpected = false;
            this._radioID = "0";
            this._encodingScheme = "0";
            this._tdlType = "0";
            this._sampleRate = "0";
            this._samples = "0";
            this._dataLength = "0";
            this._geoSystem = new System.Collections.Generic.List<string>(new string[] {
                        "\"GD\"",
                        "\"WE\""});
            this._geoCoords = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string whichGeometry {
            get {
                return this._whichGeometry;
            }
            set {
                this._whichGeometry = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.1D)]
        public double readInterval {
            get {
                return this._readInterval;
            }
            set {
                this._readInterval = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double writeInterval {
            get {
                return this._writeInterval;
            }
            set {
                this._writeInterval = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(networkModeChoices.standAlone)]
        public networkModeChoices networkMode {
            get {
                return this._networkMode;
            }
            set {
                this._networkMode = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string siteID {
            get {
                return this._siteID;
            }
            set {
                this._siteID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string applicationID {
            get {
                return this._applicationID;
            }
            set {
                this._applicationID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string entityID {
            get {
                return this._entityID;
            }
            set {
                this._entityID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("localhost")]
        public string address {
            get {
                return this._address;
            }
            set {
                this._address = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string port {
            get {
                return this._port;
            }
            set {
                this._port = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string multicastRelayHost {
            get {
                return this._multicastRelayHost;
            }
            set {
                this._multicastRelayHost = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string multicastRelayPort {
            get {
                return this._multicastRelayPort;
            }
            set {
                this._multicastRelayPort = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool rtpHeaderExpected {
            get {
                return this._rtpHeaderExpected;
            }
            set {
                this._rtpHeaderExpected = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioID {
            get {
                return this._radioID;
            }
            set {
                this._radioID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string encodingScheme {
            get {
                return this._encodingScheme;
            }
            set {
                this._encodingScheme = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string tdlType {
            get {
                return this._tdlType;
            }
            set {
                this._tdlType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string sampleRate {
            get {
                return this._sampleRate;
            }
            set {
                this._sampleRate = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string samples {
            get {
                return this._samples;
            }
            set {
                this._samples = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string dataLength {
            get {
                return this._dataLength;
            }
            set {
                this._dataLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string data {
            get {
                return this._data;
            }
            set {
                this._data = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCoords {
            get {
                return this._geoCoords;
            }
            set {
                this._geoCoords = value;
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
    public class TransmitterPdu : X3DNetworkSensorNode {
        
        private string _bboxCenter;
        
        private string _bboxSize;
        
        private string _whichGeometry;
        
        private double _readInterval;
        
        private double _writeInterval;
        
        private networkModeChoices _networkMode;
        
        private string _siteID;
        
        private string _applicationID;
        
        private string _entityID;
        
        private string _address;
        
        private string _port;
        
        private string _multicastRelayHost;
        
        private string _multicastRelayPort;
        
        private bool _rtpHeaderExpected;
        
        private string _radioID;
        
        private string _antennaLocation;
        
        private string _antennaPatternLength;
        
        private string _antennaPatternType;
        
        private string _cryptoKeyID;
        
        private string _cryptoSystem;
        
        private string _frequency;
        
        private string _inputSource;
        
        private string _lengthOfModulationParameters;
        
        private string _modulationTypeDetail;
        
        private string _modulationTypeMajor;
        
        private string _modulationTypeSpreadSpectrum;
        
        private string _modulationTypeSystem;
        
        private float _power;
        
        private string _radioEntityTypeCategory;
        
        private string _radioEntityTypeCountry;
        
        private string _radioEntityTypeDomain;
        
        private string _radioEntityTypeKind;
        
        private string _radioEntityTypeNomenclature;
        
        private string _radioEntityTypeNomenclatureVersion;
        
        private string _relativeAntennaLocation;
        
        private float _transmitFrequencyBandwidth;
        
        private string _transmitState;
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _geoCoords;
        
        private string _containerField;

        public TransmitterPdu() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._whichGeometry = "1";
            this._readInterval = 0.1D;
            this._writeInterval = 1D;
            this._networkMode = networkModeChoices.standAlone;
            this._siteID = "0";
            this._applicationID = "0";
            this._entityID = "0";
            this._address = "localhost";
            this._port = "0";
            this._multicastRelayPort = "0";
            this._rtpHeaderExpected = false;
            this._radioID = "0";
            this._antennaLocation = "0 0 0";
            this._antennaPatternLength = "0";
            this._antennaPatternType = "0";
            this._cryptoKeyID = "0";
            this._cryptoSystem = "0";
            this._frequency = "0";
            this._inputSource = "0";
            this._lengthOfModulationParameters = "0";
            this._modulationTypeDetail = "0";
            this._modulationTypeMajor = "0";
            this._modulationTypeSpreadSpectrum = "0";
            this._modulationTypeSystem = "0";
            this._power = 0F;
            this._radioEntityTypeCategory = "0";
            this._radioEntityTypeCountry = "0";
            this._radioEntityTypeDomain = "0";
            this._radioEntityTypeKind = "0";
            this._radioEntityTypeNomenclature = "0";
            this._radioEntityTypeNomenclatureVersion = "0";
            this._relativeAntennaLocation = "0 0 0";
            this._transmitFrequencyBandwidth = 0F;
            this._transmitState = "0";
            this._geoSystem = new System.Collections.Generic.List<string>(new string[] {
                        "\"GD\"",
                        "\"WE\""});
            this._geoCoords = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string whichGeometry {
            get {
                return this._whichGeometry;
            }
            set {
                this._whichGeometry = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0.1D)]
        public double readInterval {
            get {
                return this._readInterval;
            }
            set {
                this._readInterval = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double writeInterval {
            get {
                return this._writeInterval;
            }
            set {
                this._writeInterval = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(networkModeChoices.standAlone)]
        public networkModeChoices networkMode {
            get {
                return this._networkMode;
            }
            set {
                this._networkMode = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string siteID {
            get {
                return this._siteID;
            }
            set {
                this._siteID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string applicationID {
            get {
                return this._applicationID;
            }
            set {
                this._applicationID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string entityID {
            get {
                return this._entityID;
            }
            set {
                this._entityID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("localhost")]
        public string address {
            get {
                return this._address;
            }
            set {
                this._address = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string port {
            get {
                return this._port;
            }
            set {
                this._port = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string multicastRelayHost {
            get {
                return this._multicastRelayHost;
            }
            set {
                this._multicastRelayHost = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string multicastRelayPort {
            get {
                return this._multicastRelayPort;
            }
            set {
                this._multicastRelayPort = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool rtpHeaderExpected {
            get {
                return this._rtpHeaderExpected;
            }
            set {
                this._rtpHeaderExpected = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioID {
            get {
                return this._radioID;
            }
            set {
                this._radioID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string antennaLocation {
            get {
                return this._antennaLocation;
            }
            set {
                this._antennaLocation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string antennaPatternLength {
            get {
                return this._antennaPatternLength;
            }
            set {
                this._antennaPatternLength = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string antennaPatternType {
            get {
                return this._antennaPatternType;
            }
            set {
                this._antennaPatternType = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string cryptoKeyID {
            get {
                return this._cryptoKeyID;
            }
            set {
                this._cryptoKeyID = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string cryptoSystem {
            get {
                return this._cryptoSystem;
            }
            set {
                this._cryptoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string frequency {
            get {
                return this._frequency;
            }
            set {
                this._frequency = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string inputSource {
            get {
                return this._inputSource;
            }
            set {
                this._inputSource = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string lengthOfModulationParameters {
            get {
                return this._lengthOfModulationParameters;
            }
            set {
                this._lengthOfModulationParameters = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string modulationTypeDetail {
            get {
                return this._modulationTypeDetail;
            }
            set {
                this._modulationTypeDetail = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string modulationTypeMajor {
            get {
                return this._modulationTypeMajor;
            }
            set {
                this._modulationTypeMajor = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string modulationTypeSpreadSpectrum {
            get {
                return this._modulationTypeSpreadSpectrum;
            }
            set {
                this._modulationTypeSpreadSpectrum = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string modulationTypeSystem {
            get {
                return this._modulationTypeSystem;
            }
            set {
                this._modulationTypeSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float power {
            get {
                return this._power;
            }
            set {
                this._power = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeCategory {
            get {
                return this._radioEntityTypeCategory;
            }
            set {
                this._radioEntityTypeCategory = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeCountry {
            get {
                return this._radioEntityTypeCountry;
            }
            set {
                this._radioEntityTypeCountry = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeDomain {
            get {
                return this._radioEntityTypeDomain;
            }
            set {
                this._radioEntityTypeDomain = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeKind {
            get {
                return this._radioEntityTypeKind;
            }
            set {
                this._radioEntityTypeKind = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeNomenclature {
            get {
                return this._radioEntityTypeNomenclature;
            }
            set {
                this._radioEntityTypeNomenclature = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string radioEntityTypeNomenclatureVersion {
            get {
                return this._radioEntityTypeNomenclatureVersion;
            }
            set {
                this._radioEntityTypeNomenclatureVersion = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string relativeAntennaLocation {
            get {
                return this._relativeAntennaLocation;
            }
            set {
                this._relativeAntennaLocation = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float transmitFrequencyBandwidth {
            get {
                return this._transmitFrequencyBandwidth;
            }
            set {
                this._transmitFrequencyBandwidth = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string transmitState {
            get {
                return this._transmitState;
            }
            set {
                this._transmitState = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCoords {
            get {
                return this._geoCoords;
            }
            set {
                this._geoCoords = value;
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
    public class GeoElevationGrid : X3DGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _geoGridOrigin;
        
        private string _height;
        
        private bool _ccw;
        
        private bool _colorPerVertex;
        
        private double _creaseAngle;
        
        private bool _normalPerVertex;
        
        private bool _solid;
        
        private string _xDimension;
        
        private double _xSpacing;
        
        private float _yScale;
        
        private string _zDimension;
        
        private double _zSpacing;
        
        private string _containerField;

        public GeoElevationGrid() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._items = new System.Collections.Generic.List<object>();
            this._geoSystem = new System.Collections.Generic.List<string>(new string[] {
                        "\"GD\"",
                        "\"WE\""});
            this._geoGridOrigin = "0 0 0";
            this._height = "0 0 0 0";
            this._ccw = true;
            this._colorPerVertex = true;
            this._creaseAngle = 0D;
            this._normalPerVertex = true;
            this._solid = true;
            this._xDimension = "2";
            this._xSpacing = 1D;
            this._yScale = 1F;
            this._zDimension = "2";
            this._zSpacing = 1D;
            this._containerField = "geometry";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Color", typeof(Color), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ColorRGBA", typeof(ColorRGBA), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("FogCoordinate", typeof(FogCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("GeoOrigin", typeof(GeoOrigin), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("MultiTextureCoordinate", typeof(MultiTextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Normal", typeof(Normal), Order=0)]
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoGridOrigin {
            get {
                return this._geoGridOrigin;
            }
            set {
                this._geoGridOrigin = value;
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
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double creaseAngle {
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
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double xSpacing {
            get {
                return this._xSpacing;
            }
            set {
                this._xSpacing = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float yScale {
            get {
                return this._yScale;
            }
            set {
                this._yScale = value;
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
        [System.ComponentModel.DefaultValueAttribute(1D)]
        public double zSpacing {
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
    public class GeoLocation : X3DGroupingNode {
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _geoCoords;
        
        private string _containerField;

        public GeoLocation() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoSystem = new System.Collections.Generic.List<string>(new string[] {
                        "\"GD\"",
                        "\"WE\""});
            this._geoCoords = "0 0 0";
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string geoCoords {
            get {
                return this._geoCoords;
            }
            set {
                this._geoCoords = value;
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
    
    public class GeoMetadata : X3DInfoNode {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class GeoPositionInterpolator : X3DInterpolatorNode {
        
        private GeoOrigin _geoOrigin;
        
        private System.Collections.Generic.List<string> _geoSystem;
        
        private string _keyValue;
        
        private string _containerField;

        public GeoPositionInterpolator() {
            this._geoSystem = new System.Collections.Generic.List<string>();
            this._geoOrigin = new GeoOrigin();
            this._geoSystem = new System.Collections.Generic.List<string>(new string[] {
                        "\"GD\"",
                        "\"WE\""});
            this._containerField = "children";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GeoOrigin GeoOrigin {
            get {
                return this._geoOrigin;
            }
            set {
                this._geoOrigin = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> geoSystem {
            get {
                return this._geoSystem;
            }
            set {
                this._geoSystem = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string keyValue {
            get {
                return this._keyValue;
            }
            set {
                this._keyValue = value;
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
}
