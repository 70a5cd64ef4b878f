using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Represents a dimension group to add in the view based on the details from a settings file.
    /// </summary>
    public class DimensionGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionGroup"/> class and generates new unique
        /// identifier for it.
        /// </summary>
        public DimensionGroup()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionGroup"/> class with specified unique identifier.
        /// </summary>
        /// <param name="id">Unique identifier of the group.</param>
        public DimensionGroup(Guid id)
        {
            this.ID = id;
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the unique identifier of the dimension group.
        /// </summary>
        /// <value>
        /// The unique identifier of the dimension group.
        /// </value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the configuration from which the dimension group
        /// was loaded, un case the dimension group was generated from a configuration.
        /// </summary>
        /// <value>
        /// The configuration unique identifier.
        /// </value>
        public Guid ConfigID { get; set; }

        /// <summary>
        /// Gets or sets the name of the configuration file. Used to track from which configuration
        /// the settings and consequently the dimensions were created.
        /// </summary>
        /// <value>
        /// The name of the configuration file.
        /// </value>
        public string ConfigName { get; set; }

        /// <summary>
        /// Gets or sets the full path of the configuration file. Used to track from which configuration
        /// the settings and consequently the dimensions were created.
        /// </summary>
        /// <value>
        /// The full path of the configuration file.
        /// </value>
        public string ConfigFullPath { get; set; }

        /// <summary>
        /// Gets or sets the dimensions created.
        /// </summary>
        /// <value>
        /// The dimensions created.
        /// </value>
        public List<long> Dimensions { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeElements()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the elements that the dimensions belong to.
        /// </summary>
        /// <value>
        /// The identifiers of the elements that the dimensions belong to.
        /// </value>
        public List<int> Elements { get; set; }

        private List<ElementInDocument> _elementsInDocument;
        /// <summary>
        /// Gets or sets the elements that the dimensions belong to combined with a uniqueId
        /// of the document which they belong to.
        /// </summary>
        /// <value>
        /// The pairs of element identifier and unique id of the document the element belongs to.
        /// </value>
        public List<ElementInDocument> ElementsInDocument
        {
            get
            {
                if ((_elementsInDocument == null || _elementsInDocument.Count == 0) && Elements != null && Elements.Count > 0)
                {
                    _elementsInDocument = Elements.Select(x => new ElementInDocument(x, null)).ToList();
                }

                return _elementsInDocument;
            }
            set { _elementsInDocument = value; }
        }

        /// <summary>
        /// Initializes that instance by setting default values for all its properties.
        /// </summary>
        private void Initialize()
        {
            this.ConfigName = string.Empty;
            this.Dimensions = new List<long>();
            this.Elements = new List<int>();
            this.ElementsInDocument = new List<ElementInDocument>();
        }
    }
}
