/*
 * Adds export state to a BTLx job that the XML writer skips: its path, parsed frame, sizes, layers
 * and parts, configuration and grouping key. A job merged from others lists them in
 * GeneratingJobs, and its layers and parts, name and frames then come from those jobs. A job that
 * is not merged stands in for itself. AddUid numbers new parts after the UIDs its layers' parts
 * already carry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;

// The custom members of BTLx, kept apart from the schema part in Models.cs: they name 003's Service (IParsedHost, LayerAndParts)
namespace BTLxXml
{
    #region CUSTOM CODE
    /// <summary>
    /// Class BTLx.
    /// </summary>
    public partial class BTLx
    {
        #region Public Properties

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Path { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedFrame { get; set; }
        
        /// <summary>
        /// Stays empty for a job that is not merged; the getter then returns a fresh list holding
        /// only this job, so adding to that list stores nothing.
        /// </summary>
        private List<BTLx> _generatingJobs = new List<BTLx>();
        /// <summary>
        /// btlx-Jobs from which this document has been created, Default = this
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<BTLx> GeneratingJobs
        {
            get => _generatingJobs.IsEmpty() ? new List<BTLx> { this } : _generatingJobs;
            set => _generatingJobs = value;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double Lenght { get; set; }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double Width { get; set; }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double Height { get; set; }

        private List<LanmeNo.CncWood.Service.CncDataFormat.LayerAndParts> _layersAndParts;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<LanmeNo.CncWood.Service.CncDataFormat.LayerAndParts> LayersAndParts 
        {
            // Once source jobs are set, their layers and parts are joined into a new list in job
            // order, and a value set here is ignored. Until then the stored list is returned.
            get => _generatingJobs.IsNotEmpty()
                ? _generatingJobs.SelectMany(x => x.LayersAndParts)?.ToList()
                : _layersAndParts;
            set => _layersAndParts = value;
        }

        private List<long> _uid = new List<long>();

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double JoinXTranslation { get; set; }

        #endregion

        /// <summary>
        /// Erzeugt eine neue UID, indem 1 zur zuletzt vergebenen UID addiert wird.
        /// </summary>
        /// <returns></returns>
        public long AddUid()
        {
            // Seeds once, from every part's UID across all layers in list order, so parts added
            // later are not seen. Seeding needs at least one part, because Last below reads the
            // final UID.
            if (_uid.IsEmpty() && LayersAndParts.IsNotEmpty())
            {
                _uid = LayersAndParts?.SelectMany(lp => lp.Parts.Select(part => part.UID)).ToList();
            }

            // The next UID is the last seeded or issued one plus 1. For example, parts with UIDs
            // 1, 2, 5 give 6, then 7.
            _uid.Add(_uid.Last() + 1);
            return _uid.Last();
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration ConfigApplied { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string GroupedByKey { get; set; }

        /// <summary>
        /// Joins the host sort mark of each generating job's frame with underscores, in job order.
        /// Marks A and B give A_B, and a single job gives its own mark.
        /// </summary>
        public string CombinedName()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < GeneratingJobs.Count; i++)
            {
                sb.Append(GeneratingJobs[i].ParsedFrame.Frame.GetHostElement().GetFM_SortMark(true));
                if (i != GeneratingJobs.Count - 1)
                {
                    sb.Append("_");
                }
            }
            return sb.ToString();
        }

        public List<LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost> GetGeneratingFrames()
        {
            return GeneratingJobs.Select(job => job.ParsedFrame).ToList();
        }

        /// <summary>
        /// True when no generating frame is a CncElementFrame; a job that is not merged checks only
        /// its own frame.
        /// </summary>
        public bool IsActualFrame()
        {
            return GetGeneratingFrames().All(x => x.Frame is not LanmeNo.CncWood.Service.Frame.LayeredFrame.CncElementFrame);
        }
    }
    #endregion
}
