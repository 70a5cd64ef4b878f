/*
 * Stores an XML-serialized InsertedElementInfo record on a model element, inside an
 * extensible-storage entity whose one string-to-string map field holds the record under a key
 * equal to the field name. Writes create the schema on first use. Reads only look it up, so a
 * document that never received data just yields null. The record holds what the hanger was
 * attached to, the rule that placed it, and a snapshot of its host's length, width and profile
 * shape. Update re-attaches a hanger to its current host, and IsReinsertNeeded compares the
 * snapshot with the host as it is now. Almost every operation swallows exceptions, so failures
 * show up as null, false or an unchanged element.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.MEP.Common.Peristance
{
    /// <summary>
    /// One attachment target: the target's unique id, its category, the connection type string, and
    /// whether the target lives in a linked document; filled by NewAttachment and serialized as
    /// part of InsertedElementInfo.
    /// </summary>
    public class AttachedToInfo
    {
        /// <summary>
        /// Stays INVALID when NewAttachment is given no target element.
        /// </summary>
        private BuiltInCategory _bic = BuiltInCategory.INVALID;

        public AttachedToInfo()
        {

        }
        public Autodesk.Revit.DB.BuiltInCategory Bic
        {
            get { return _bic; }
            set { _bic = value; }
        }

        public string ConnectionType { get; set; }

        public string UID { get; set; }

        public bool InLinkedDocuments { get; set; }
    }

    /// <summary>
    /// Single source of the schema identity, so the writer (PersistOn) and the reader
    /// (GetPersisted) always address the same schema and field.
    /// </summary>
    public static class InsertedElementDataPersistance
    {
        static Guid _schemaGuid = new Guid("D43525CF-670E-4F88-87F5-EC4AC506DAA6");
        static string _schemaName = "tools4Revit_InsertedElementInfo";
        static string _documentation = "Schema for SmartHangers/InsertElements Information.";
        static string _fieldName = "InsertedElementData";

        /// <summary>
        /// Used both as the name of the schema field and as the only key written into the map
        /// stored in that field.
        /// </summary>
        public static string FieldName => _fieldName;        
        
        /// <summary>
        /// Builds a schema with public read and write access and one map field of string keys to
        /// string values; only called after Lookup has returned null.
        /// </summary>
        private static Schema CreateSchema()
        {
            SchemaBuilder sb = new SchemaBuilder(_schemaGuid);
            sb.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            sb.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            sb.SetVendorId("NORSATIA");
            sb.SetSchemaName(_schemaName);
            if (_documentation != null)
            {
                sb.SetDocumentation(_documentation);
            }
            sb.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);
            

            return sb.Finish();
        }

        /// <summary>
        /// Lookup only, never creates; returns null when the schema does not exist yet or the
        /// lookup throws, which lets reads stay side-effect free.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid);
            }
            catch (Exception) { }
            return null;
        }


        /// <summary>
        /// Used by writers: returns the existing schema, or creates and returns it the first time;
        /// any exception turns into null, and PersistOn then stores nothing.
        /// </summary>
        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();

                }
                return schema;
            }
            catch (Exception) { }
            return null;
        }

    }

    /// <summary>
    /// The record kept on each inserted hanger: vertical and horizontal attachment, the placing
    /// rule and its instance id, and a snapshot of the host used to detect host changes.
    /// </summary>
    public class InsertedElementInfo
    {
        public InsertedElementInfo()
        {
            
        }

        public AttachedToInfo AttachedTo { get; set; }

        public AttachedToInfo AttachedToHorizontally { get; set; }

        public LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem Rule { get; set; }

        /// <summary>
        /// Hangers that share a host and this value are collected into one group by
        /// InsertedElementInfoHostUpdateHellper.
        /// </summary>
        public string RuleInsatnceGUID { get; set; }

        /// <summary>
        /// May be null; then IsReinsertNeeded(host, out shapeChanged) reports false.
        /// </summary>
        public InsertedElementHostInfo HostInfo { get; set; }







        /// <summary>
        /// Serializes this whole object and stores it on the element. SetEntity modifies the
        /// document, so the caller needs an open transaction; without one the exception is
        /// swallowed and nothing is stored.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {                

                if (element != null)
                {
                    var schema = InsertedElementDataPersistance.GetOrCreateSchema();
                    if (schema != null)
                    {
                        // A fresh entity is only kept when the element has no data for this schema
                        // yet; otherwise the existing entity and its map are reused, so other keys
                        // in the map survive.
                        Entity newEntity = new Entity(schema);
                        Entity existingEntity = element.GetEntity(schema);
                        IDictionary<string, string> peristedValue = new Dictionary<string, string>();

                        
                        var field = schema.GetField(InsertedElementDataPersistance.FieldName);                       

                        if (existingEntity.IsValid())
                        {
                                newEntity = existingEntity;
                                peristedValue = newEntity.Get<IDictionary<string, string>>(field);                                                          
                        }

                        // Replacing or adding keeps exactly one serialized record under the
                        // FieldName key.
                        if (peristedValue.ContainsKey(InsertedElementDataPersistance.FieldName))
                        {
                            peristedValue[InsertedElementDataPersistance.FieldName] = Utilities.Serializer.SerializeXml(this);
                        }
                        else
                        {
                            peristedValue.Add(InsertedElementDataPersistance.FieldName, Utilities.Serializer.SerializeXml(this));
                        }
                        // Setting the field changes only the entity object; SetEntity is what
                        // writes it back to the element.
                        newEntity.Set(field, peristedValue) ;
                        element.SetEntity(newEntity);                        
                    }
                }
            }
            catch  {}

        }

        /// <summary>
        /// Returns null when the element is null, the schema was never created, the element carries
        /// no entity, the key is missing, or the XML cannot be deserialized.
        /// </summary>
        public static InsertedElementInfo GetPersisted(Element element)
        {
            InsertedElementInfo iei = null;
            try
            {               

                if (element != null)
                {
                    var schema = InsertedElementDataPersistance.GetSchema();
                    if (schema != null)
                    {                       
                        
                        Entity existingEntity = element.GetEntity(schema);
                        
                        if (existingEntity != null && existingEntity.IsValid())
                        {
                            // The map indexer throws when the key is absent; the inner catch turns
                            // that into a null result.
                            IDictionary<string, string> peristedValues = existingEntity.Get<IDictionary<string, string>>(InsertedElementDataPersistance.FieldName);
                            try
                            {
                                iei = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(peristedValues[InsertedElementDataPersistance.FieldName], typeof(InsertedElementInfo), true) as InsertedElementInfo;
                            }
                            catch  {}
                        }
                    }

                }
            }
            catch {}
            return iei;
        }

        /// <summary>
        /// The given GUID is used only for a brand-new record; a record already stored on the
        /// element keeps its own RuleInsatnceGUID.
        /// </summary>
        public static InsertedElementInfo GetPersistedOrNew(Element element, string ruleInstanceGUID)
        {
            InsertedElementInfo iei = GetPersisted(element);
            if (iei == null)
            {
                iei = new InsertedElementInfo();
                iei.RuleInsatnceGUID = ruleInstanceGUID;
            }
            return iei;
        }

        /// <summary>
        /// Needs both a host and a recalculated host location curve. It copies parameters from the
        /// host onto the hanger, then re-attaches the vertical and then the horizontal attachment
        /// against that curve. A failure midway leaves the hanger partly updated and raises no
        /// error.
        /// </summary>
        public void Update(FamilyInstance hanger, HangersManager hangerManager)
        {
            try
            {
                if (hanger != null)
                {
                    var host = LanmeNo.ElementUtils.HostUtils.GetHost(hanger);

                    if (host != null)
                    {
                        var curve = LanmeNo.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(host);

                        if (curve != null)
                        {
                            LanmeNo.ElementUtils.ParameterCopier.CopyParametersFromConnectsToInsertedElement(host, hanger, GroupTypeId.AdskModelProperties, true, true);
                            UpdateAttachment(this.AttachedTo, hanger, hangerManager, host, curve);
                            UpdateAttachment(this.AttachedToHorizontally, hanger, hangerManager, host, curve);
                        }
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Attachments without a UID are skipped. When the rule's connection-type parameter value
        /// equals the stored connection type, intersections come from the rule; otherwise they come
        /// from the stored attachment. If Rule is null or lacks that parameter, the exception
        /// leaves the flag false and the stored attachment is used.
        /// </summary>
        private void UpdateAttachment(AttachedToInfo attachment, FamilyInstance hanger, HangersManager hangerManager, Element host, Curve oCurve)
        {
            if (attachment != null && !string.IsNullOrWhiteSpace(attachment.UID))
            {
                Element connectedToCome;
                bool isRuleChanged = false;
                try
                {
                    if (this.Rule.RuleParameters.GetRuleParameter(HangersManager.ConnectionType_RuleParameterName).ValueString == attachment.ConnectionType)
                    {
                        isRuleChanged = true;
                    }
                }
                catch { }
                if (isRuleChanged == false)
                {
                    var pointsAndElems = hangerManager.GetIntersection(hanger, attachment, oCurve, out connectedToCome);


                    hangerManager.AttachHanger(hanger, host, attachment.ConnectionType, pointsAndElems, true);
                }
                else
                {
                    var pointsAndElems = hangerManager.GetIntersectionsByRule(hanger, this.Rule);

                    hangerManager.AttachHanger(hanger, host, attachment.ConnectionType, pointsAndElems, true);
                }


            }
        }

        /// <summary>
        /// "V" fills AttachedTo and any other value, null included, fills AttachedToHorizontally;
        /// either replaces the previous info. With a null connectTo, UID stays empty, so
        /// UpdateAttachment and GetAttachedElement later ignore it. If connectTo has no category,
        /// the cast throws after UID is set, and the new info is left without a ConnectionType.
        /// </summary>
        internal void NewAttachment(Element hanger, Element connectTo, string connectionType)
        {
            try
            {                
                if (connectionType == "V")
                {
                    this.AttachedTo = new AttachedToInfo();
                    if (connectTo != null)
                    {
                        this.AttachedTo.UID = connectTo.UniqueId;
                        this.AttachedTo.InLinkedDocuments = LanmeNo.ElementUtils.DocumentUtils.IsElementLinked(connectTo, hanger.Document);
                        this.AttachedTo.Bic = (BuiltInCategory)connectTo.Category.Id.IntOrLong();
                    }
                    this.AttachedTo.ConnectionType = connectionType;

                }
                else
                {
                    this.AttachedToHorizontally = new AttachedToInfo();
                    if (connectTo != null)
                    {
                        this.AttachedToHorizontally.UID = connectTo.UniqueId;
                        this.AttachedToHorizontally.InLinkedDocuments = LanmeNo.ElementUtils.DocumentUtils.IsElementLinked(connectTo, hanger.Document);
                        this.AttachedToHorizontally.Bic = (BuiltInCategory)connectTo.Category.Id.IntOrLong();
                    }
                    this.AttachedToHorizontally.ConnectionType = connectionType;
                }

            }
            catch { }
        }

        internal bool IsReinsertNeeded(Element host)
        {
            bool shapeChanged = false;

            return this.IsReinsertNeeded(host, out shapeChanged);
        }
        /// <summary>
        /// Returns true only when HostInfo exists and reports a change. shapeChanged is passed
        /// through, so a changed shape comes back as false with shapeChanged set to true.
        /// </summary>
        internal bool IsReinsertNeeded(Element host, out bool shapeChanged)
        {
            shapeChanged = false;
            if (this.HostInfo != null && this.HostInfo.IsReinsertNeeded(host, out shapeChanged))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The vertical attachment wins; the horizontal one is consulted only when the vertical one
        /// has no UID. The result pairs the element with the document that owns it, which is the
        /// link's document for a linked element. Returns null when nothing is found.
        /// </summary>
        public LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement GetAttachedElement(Document doc)
        {
            LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement elOrLEl = null;
            Element hostElement = null;
            if (this.AttachedTo != null && !string.IsNullOrWhiteSpace(this.AttachedTo.UID))
            {
                hostElement = LanmeNo.ElementUtils.CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, this.AttachedTo.UID);
            }
            else if (this.AttachedToHorizontally != null && !string.IsNullOrWhiteSpace(this.AttachedToHorizontally.UID))
            {
                hostElement = LanmeNo.ElementUtils.CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, this.AttachedToHorizontally.UID);
            }
            
            if (hostElement != null)
            {
                elOrLEl = new LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement(hostElement , hostElement.Document);
            }
            return elOrLEl;
        }
    }

    /// <summary>
    /// Snapshot of the host taken at insertion. A Length of -1 means it was never measured
    /// (parameterless constructor or a failed measurement), and IsReinsertNeeded then always
    /// returns false.
    /// </summary>
    public class InsertedElementHostInfo
    {
        double _length = -1d;
        double _width;
        ConnectorProfileType _shape = ConnectorProfileType.Invalid;

        public InsertedElementHostInfo()
        {
        }

        /// <summary>
        /// Values are set in order, so a failing curve lookup leaves Length at -1 and Shape and
        /// Width unset, which disables later comparisons; a failing GetShape leaves Shape at
        /// Invalid but keeps the measured Length.
        /// </summary>
        public InsertedElementHostInfo(Element host)
        {
            try
            {
                this.Length = LanmeNo.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(host).Length;
                this.Shape = HangersManager.GetShape(host, false);
                this.Width = GetWidth(host);
            }
            catch
            {
            }
        }

        /// <summary>
        /// First tries the parameter named by the label of the curve-width built-in parameter, then
        /// a parameter literally named "Width", parsing the value's text; returns 0 when neither
        /// gives a number (for example a returned "0.5" yields 0.5).
        /// </summary>
        private double GetWidth(Element host)
        {
            double width = 0;
            try
            {
                var widthOb = host.GetParameterValueInstaceOrType(LabelUtils.GetLabelFor(BuiltInParameter.RBS_CURVE_WIDTH_PARAM));

                if (widthOb != null && double.TryParse(widthOb.ToString(), out width))
                {

                }
                else
                {
                    widthOb = host.GetParameterValueInstaceOrType("Width");
                    if (widthOb != null)
                    {
                        double.TryParse(widthOb.ToString(), out width);
                    }
                }
                    
            }
            catch 
            {
            }
            return width;
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public ConnectorProfileType Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        internal bool IsReinsertNeeded(Element host)
        {
            bool shapeChanged = false;
            return this.IsReinsertNeeded(host, out shapeChanged);
        }
        /// <summary>
        /// Shape is checked first, and only an unchanged shape leads to comparing length and then
        /// width. A changed shape returns false with shapeChanged set, so the caller handles that
        /// case apart from a plain resize. Exceptions yield false.
        /// </summary>
        internal bool IsReinsertNeeded(Element host, out bool shapeChanged)
        {
            shapeChanged = false;
            try
            {
                if (host != null && this.Length != -1d)
                {
                    if (IsShapeUnChanged(host))
                    {
                        var actualLen = LanmeNo.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(host).Length;
                        if (this.Length.IsDoublesEqual(actualLen) == false)
                        {
                            return true;
                        }
                        var width = this.GetWidth(host);
                        if (this.Width.IsDoublesEqual(width) == false)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        shapeChanged = true;
                    }
                }
            }
            catch { }
            return false;

        }       

        /// <summary>
        /// A stored shape whose integer value is -1 matches any current shape.
        /// </summary>
        private bool IsShapeUnChanged(Element host)
        {
            return (this.Shape == HangersManager.GetShape(host, false) || (int)this.Shape == -1);
        }
    }
}
