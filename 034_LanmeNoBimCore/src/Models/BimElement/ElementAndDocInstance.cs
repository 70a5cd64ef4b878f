/*
 * Pairs a Revit element with the document info it came from, so elements from linked models can be
 * told apart from host ones. Instances come only from Create, since both constructors are private.
 * UID joins the link instance's unique id and the element's, and is cached until SetElement takes
 * a non-null element. Equality compares hash codes built from the same two ids in the opposite
 * order.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.BimCore.Models.BimElement
{
    public class ElementAndDocInstance : IBimElement, IEquatable<IBimElement>
    {
        #region Fields

        private Element _element;

        #endregion Fields

        #region Properties

        public string CollectionUid { get; set; }
        public DocumentInfo DocInfo { get; set; }
        /// <summary>
        /// This is null for host-model elements, which makes IsLinkedElement false.
        /// </summary>
        public Instance DocInst => DocInfo?.LinkDocInst;

        public Element E
        {
            get { return _element; }
        }

        public Document Doc
        {
            get { return _element?.Document; }
        }

        public bool IsLinkedElement
        {
            get { return DocInst != null; }
        }

        public string UID
        {
            get
            {
                // The cache starts empty, so the first read builds it. For a host element DocInst
                // is null, so the result starts with a dash, such as "-abc".
                if (string.IsNullOrWhiteSpace(_uID))
                {
                    _uID = DocInst?.UniqueId + "-" + E?.UniqueId;
                }
                return _uID;
            }
        }

        #endregion Properties

        #region Constructors

        private ElementAndDocInstance()
        {
        }

        private ElementAndDocInstance(Element element, DocumentInfo docInfo)
        {
            _element = element;
            DocInfo = docInfo;
        }

        #endregion Constructors

        #region Methods

        private string _uID = "";

        public virtual object this[IParamInfo p]
        {
            get { return p[this, true, true, false]; }
            set { p[this, true, true, false] = value; }
        }

        public void SetElement(Element e)
        {
            if (e != null)
            {
                // This clears the cache so UID is rebuilt on the next read. Passing null keeps the
                // old UID.
                _uID = null;
            }
            _element = e;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IBimElement);
        }

        public bool Equals(IBimElement other)
        {
            var outerHash = GetHashCode();
            // When other is null, innerHash is null and the comparison returns false.
            var innerHash = other?.GetHashCode();
            return outerHash == innerHash;
        }

        public override int GetHashCode()
        {
            return (_element?.UniqueId + "-" + DocInst?.UniqueId).GetHashCode();
        }

        #endregion Methods

        #region Static Methods

        public static IBimElement Create(Element element, DocumentInfo docInfo)
        {
            return new ElementAndDocInstance(element, docInfo);
        }

        #endregion Static Methods
    }
}
