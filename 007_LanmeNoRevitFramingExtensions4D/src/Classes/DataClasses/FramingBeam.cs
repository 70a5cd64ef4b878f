/*
 * Records one framing member by its Revit UniqueId rather than by a live element, together with a
 * tree of split pieces, a tag and a string-keyed settings dictionary that survives XML
 * serialization. GetBeam resolves the stored id against a Document. The collect and remove methods
 * walk SplittedBeams and add the header beams of any brace group kept in Settings. Complex
 * settings such as brace groups and end split data are stored as XML strings under fixed keys and
 * deserialized on every read, so callers get a fresh object and must call the matching setter to
 * keep changes. Nearly every method swallows exceptions and falls back to null, false, default or
 * a partial list.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FramingBeam : BHElement, IBeamProvider<FamilyInstance>
    {
        /// <summary>
        /// UniqueId of the Revit element; the only link to the model, resolved on demand through
        /// GetBeam.
        /// </summary>
        private string _UID;
        private SerializableCurve _locationCurve;
        /// <summary>
        /// Pieces produced when this member was split; each piece may hold its own splits, forming
        /// a tree that the recursive getters walk.
        /// </summary>
        private List<FramingBeam> _splittedBeams;
        private string _tag = "";
        /// <summary>
        /// Created on demand by HasSetting or the setters; values are either plain values such as
        /// the bool T-split flags or XML strings produced by Serializer.SerializeXml.
        /// </summary>
        private SerializableDictionary<string, object> _settings;

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Join data is XmlIgnore, so it is not part of the stored form and is null after
        /// deserialization until assigned again.
        /// </summary>
        [XmlIgnore]
        public PointAndElement JoinstoOnStart;

        [XmlIgnore]
        public PointAndElement JoinstoOnEnd;

        public SerializableDictionary<string, object> Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        /// <summary>
        /// Leaves UID, LocationCurve, SplittedBeams and Settings null; the getters and HasSetting
        /// tolerate that.
        /// </summary>
        public FramingBeam()
        {
        }

        public FramingBeam(Element beam, string tag = "")
        {
            Initalize(beam, tag);
        }

        /// <summary>
        /// Settings is assigned by reference, so this beam and fbFrom share one dictionary and a
        /// SetSetting on either is seen by both.
        /// </summary>
        public FramingBeam(Element beam, FramingBeam fbFrom, string tag = "")
        {
            Initalize(beam, tag);
            if (fbFrom != null)
            {
                JoinstoOnEnd = fbFrom.JoinstoOnEnd;
                JoinstoOnStart = fbFrom.JoinstoOnStart;
                Settings = fbFrom.Settings;
            }
        }

        /// <summary>
        /// Only the tag and UniqueId are written; LocationCurve, splits and settings keep whatever
        /// they held, so calling this again re-points an existing record at another element.
        /// </summary>
        public void Initalize(Element beam, string tag = "")
        {
            _tag = tag;
            _UID = beam.UniqueId;
        }

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public SerializableCurve LocationCurve
        {
            get { return _locationCurve; }
            set { _locationCurve = value; }
        }

        public List<FramingBeam> SplittedBeams
        {
            get { return _splittedBeams; }
            set { _splittedBeams = value; }
        }

        /// <summary>
        /// Returns null when the UID is blank or the lookup throws, so a deleted element reads the
        /// same as an unset one.
        /// </summary>
        public Element GetBeam(Document doc)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(_UID))
                {
                    return CollectorUtils.GetElement(doc, _UID);
                }
            }
            catch
            {
            }
            return null;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetBeamAndSplittedBeams(doc);
        }

        /// <summary>
        /// Depth-first: this element first, then each split piece with its own pieces, then brace
        /// header beams. The recursive call uses the default true, so header beams of split pieces
        /// are included even when the top call passes false; only this beam's own header beams are
        /// left out. A throw part way returns what was collected so far.
        /// </summary>
        public List<FamilyInstance> GetBeamAndSplittedBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            List<FamilyInstance> beams = new();
            try
            {
                var fi = GetBeam(doc) as FamilyInstance;
                if (fi is not null)
                {
                    beams.Add(fi);
                }
                if (SplittedBeams != null)
                {
                    SplittedBeams.ForEach(x =>
                    {
                        beams.AddRange(x.GetBeamAndSplittedBeams(doc));
                    });
                }
                if (getHeaderBraceBeams)
                {
                    beams.AddRange(GetBraceHeaderBeams(doc));
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Returns an empty list rather than null when no brace group is stored or it cannot be
        /// deserialized.
        /// </summary>
        private List<FamilyInstance> GetBraceHeaderBeams(Document doc)
        {
            var brace = GetBraceGroup();
            if (brace != null)
            {
                return brace.GetAllBeams(doc);
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Same tree walk as GetBeamAndSplittedBeams but over the records, with no Document needed
        /// and no brace headers; this record is always the first item, even when it has no splits.
        /// </summary>
        public List<FramingBeam> GetFramingBeamAndSplittedFramingBeams()
        {
            List<FramingBeam> beams = new();
            try
            {
                beams.Add(this);
                if (SplittedBeams != null)
                {
                    SplittedBeams.ForEach(x =>
                    {
                        beams.AddRange(x.GetFramingBeamAndSplittedFramingBeams());
                    });
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Always returns true whatever the individual removals report.
        /// </summary>
        public bool RemoveAll(Document doc)
        {
            RemoveBeam(doc);
            // RemoveSplittedBeams deletes only the direct pieces' own elements, not pieces split
            // further below them.
            RemoveSplittedBeams(doc);
            // Runs after the splits are removed but still reads the brace group from Settings,
            // which none of these steps clears.
            RemoveBraceHeaderBeams(doc);
            return true;
        }

        public bool RemoveBeam(Document doc)
        {
            try
            {
                var element = GetBeam(doc);
                if (element is not null)
                {
                    //remove hosted
                    var hosted = HostUtils.GetHostedElements(element, c => c.GetHostElement(), false);
                    // Elements whose GetHostElement points at this beam are deleted before the
                    // beam itself.
                    DocumentUtils.DeleteElements<Element>(hosted, doc);

                    // Success is judged only by DeleteElement returning a non-null result; any
                    // exception reports false.
                    var fi = DocumentUtils.DeleteElement(element);//delete
                    if (fi is not null)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        public bool RemoveBraceHeaderBeams(Document doc)
        {
            try
            {
                // Each header beam is handled like RemoveBeam: its hosted elements first, then the
                // beam.
                var beams = GetBraceHeaderBeams(doc);
                foreach (var item in beams)
                {
                    //remove hosted
                    var hosted = HostUtils.GetHostedElements(item, c => c.GetHostElement(), false);
                    DocumentUtils.DeleteElements<Element>(hosted, doc);

                    DocumentUtils.DeleteElement(item);//delete
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Takes the location curve and the delete-stud settings from the other record, then shares
        /// its Settings dictionary by reference; UID, tag and splits stay as they were.
        /// </summary>
        internal void UpdateFrom(FramingBeam framingBeam)
        {
            try
            {
                _locationCurve = framingBeam.LocationCurve;
                // Runs before Settings is replaced, so the transfer sees this beam's own
                // dictionary.
                DeleteStudService.TransferDeleteStudSettings(this, framingBeam);
                Settings = framingBeam.Settings;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true whenever a split list exists, even if it is empty or some deletions failed;
        /// false only when there is no list or the loop throws.
        /// </summary>
        internal object RemoveSplittedBeams(Document doc)
        {
            try
            {
                if (SplittedBeams is not null)
                {
                    foreach (var item in SplittedBeams)
                    {
                        if (item != null) item.RemoveBeam(doc);
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        internal bool HasSplits()
        {
            return SplittedBeams is not null && SplittedBeams.Count > 0;
        }

        /// <summary>
        /// The prefix test is case-sensitive: "Row2" counts as a row beam, "row2" does not.
        /// </summary>
        public bool IsRowBeam()
        {
            return !string.IsNullOrWhiteSpace(Tag) && Tag.StartsWith("Row");
        }

        public T GetSetting<T>(string key)
        {
            T value = default;
            if (HasSetting(key))
            {
                try
                {
                    // The cast unboxes, so the stored type must match T exactly; for example a
                    // stored int read as double throws and default 0.0 is returned.
                    value = (T)Settings[key];
                }
                catch { }
            }

            return value;
        }

        /// <summary>
        /// Returns true only when the key exists and its value casts to T; value is default
        /// otherwise.
        /// </summary>
        public bool GetSetting<T>(string key, out T value)
        {
            value = default;

            if (HasSetting(key))
            {
                try
                {
                    value = (T)Settings[key];
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// A missing key and a stored false both give false.
        /// </summary>
        public bool GetBoolSetting(string key)
        {
            if (GetSetting(key, out bool value))
            {
                return value;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parses the value's text instead of casting, so a stored "2.5" string and a stored 2.5
        /// double both give 2.5; unparsable text or a missing key gives 0.
        /// </summary>
        public double GetDoubleSetting(string key)
        {
            double value = 0;
            if (HasSetting(key))
            {
                try
                {
                    var v = Settings[key].ToString();
                    double.TryParse(v, out value);
                }
                catch
                {
                }
            }
            return value;
        }

        /// <summary>
        /// HasSetting runs first and creates Settings when it is null, which keeps the Add below
        /// from hitting a null dictionary.
        /// </summary>
        public void SetSetting<T>(string key, T value)
        {
            if (HasSetting(key))
            {
                Settings[key] = value;
            }
            else
            {
                Settings.Add(key, value);
            }
        }

        public void RemoveSetting(string key)
        {
            if (HasSetting(key))
            {
                Settings.Remove(key);
            }
        }

        /// <summary>
        /// Besides answering, this creates an empty Settings when none exists, so even a read
        /// leaves the dictionary non-null.
        /// </summary>
        public bool HasSetting(string key)
        {
            if (Settings is not null)
            {
                if (Settings.ContainsKey(key))
                {
                    return true;
                }
            }
            else
            {
                Settings = new();
            }

            return false;
        }

        /// <summary>
        /// The group is stored as an XML string under HeaderBracesInfo; a serialization failure is
        /// swallowed and leaves the previous value in place.
        /// </summary>
        public void SetBraceGroup(BraceGroup braceGroup)
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.HeaderBracesInfo))
                {
                    (Settings)[SettingsConstants.HeaderBracesInfo] = Serializer.SerializeXml(braceGroup);
                }
                else
                {
                    Settings.Add(SettingsConstants.HeaderBracesInfo, Serializer.SerializeXml(braceGroup));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deserializes a new BraceGroup on every call; editing the returned object changes nothing
        /// stored until SetBraceGroup is called with it.
        /// </summary>
        public BraceGroup GetBraceGroup()
        {
            BraceGroup splitSetting = null;
            try
            {
                if (Settings is not null)
                {
                    if (Settings.ContainsKey(SettingsConstants.HeaderBracesInfo))
                    {
                        return Serializer.DeserializeXml((Settings)[SettingsConstants.HeaderBracesInfo].ToString(), typeof(BraceGroup), true) as BraceGroup;
                    }
                }
            }
            catch { }
            return splitSetting;
        }

        /// <summary>
        /// Compares UniqueIds exactly through the whole split tree, so a uid held by any split
        /// piece at any depth counts as present.
        /// </summary>
        public bool IsBeamPresent(string uid)
        {
            try
            {
                if (UID == uid)
                {
                    return true;
                }

                if (SplittedBeams is not null)
                {
                    if (SplittedBeams.Any(y => y.IsBeamPresent(uid)))
                    {
                        return true;
                    }
                }

            }
            catch
            {
            }

            return false;
        }

        public bool HasTJoinSimpleStartSplitInfo()
        {
            return Settings is not null && Settings.ContainsKey(SettingsConstants.SimpleTSplitStartInfo);
        }

        public bool HasTJoinSimpleEndSplitInfo()
        {
            return Settings is not null && Settings.ContainsKey(SettingsConstants.SimpleTSplitEndInfo);
        }

        /// <summary>
        /// Writes the bool flag and then drops any serialized StartSplitInfo, so the simple T-split
        /// marker replaces the detailed start split data.
        /// </summary>
        public void SetTJoinSimpleStartSplitInfo()
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.SimpleTSplitStartInfo))
                {
                    (Settings)[SettingsConstants.SimpleTSplitStartInfo] = true;
                }
                else
                {
                    Settings.Add(SettingsConstants.SimpleTSplitStartInfo, true);
                }
                Settings.Remove(SettingsConstants.StartSplitInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the start variant but for the end: sets the flag and removes EndSplitInfo.
        /// </summary>
        public void SetTJoinSimpleEndSplitInfo()
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.SimpleTSplitEndInfo))
                {
                    (Settings)[SettingsConstants.SimpleTSplitEndInfo] = true;
                }
                else
                {
                    Settings.Add(SettingsConstants.SimpleTSplitEndInfo, true);
                }

                Settings.Remove(SettingsConstants.EndSplitInfo);
            }
            catch
            {
            }
        }

        public bool HasStartSplitInfo()
        {
            return Settings is not null && Settings.ContainsKey(SettingsConstants.StartSplitInfo);
        }

        public bool HasEndSplitInfo()
        {
            return Settings is not null && Settings.ContainsKey(SettingsConstants.EndSplitInfo);
        }

        /// <summary>
        /// Returns null when Settings or the key is absent or the stored text cannot be
        /// deserialized.
        /// </summary>
        public StudsSplitsPlateInfo GetEndSplitInfo()
        {
            StudsSplitsPlateInfo splitSetting = null;
            try
            {
                if (Settings is not null)
                {
                    if (Settings.ContainsKey(SettingsConstants.EndSplitInfo))
                    {
                        return Serializer.DeserializeXml((Settings)[SettingsConstants.EndSplitInfo].ToString(), typeof(StudsSplitsPlateInfo), true) as StudsSplitsPlateInfo;
                    }
                }
            }
            catch { }
            return splitSetting;
        }

        /// <summary>
        /// Overwrites or adds the XML text for the end split; it does not clear
        /// SimpleTSplitEndInfo, so both can be present after this call.
        /// </summary>
        public void SetEndSplitInfo(StudsSplitsPlateInfo splitInfo)
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.EndSplitInfo))
                {
                    (Settings)[SettingsConstants.EndSplitInfo] = Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.EndSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        public void SetStartSplitInfo(StudsSplitsPlateInfo splitInfo)
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.StartSplitInfo))
                {
                    (Settings)[SettingsConstants.StartSplitInfo] = Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.StartSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when Settings or the key is absent or the stored text cannot be
        /// deserialized.
        /// </summary>
        public StudsSplitsPlateInfo GetStartSplitInfo()
        {
            StudsSplitsPlateInfo splitSetting = null;
            try
            {
                if (Settings is not null)
                {
                    if (Settings.ContainsKey(SettingsConstants.StartSplitInfo))
                    {
                        return Serializer.DeserializeXml((Settings)[SettingsConstants.StartSplitInfo].ToString(), typeof(StudsSplitsPlateInfo), true) as StudsSplitsPlateInfo;
                    }
                }
            }
            catch { }
            return splitSetting;
        }

        public TJoinGapSplitInfo GetEndGapInLayerSplitInfo()
        {
            TJoinGapSplitInfo splitSetting = null;
            try
            {
                if (Settings is not null)
                {
                    if (Settings.ContainsKey(SettingsConstants.EndGapInLayerSplitInfo))
                    {
                        return Serializer.DeserializeXml((Settings)[SettingsConstants.EndGapInLayerSplitInfo].ToString(), typeof(TJoinGapSplitInfo), true) as TJoinGapSplitInfo;
                    }
                }
            }
            catch { }
            return splitSetting;
        }

        /// <summary>
        /// Stored as XML text under EndGapInLayerSplitInfo and read back by
        /// GetEndGapInLayerSplitInfo.
        /// </summary>
        public void SetEndGapInLayerSplitInfo(TJoinGapSplitInfo splitInfo)
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.EndGapInLayerSplitInfo))
                {
                    (Settings)[SettingsConstants.EndGapInLayerSplitInfo] = Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.EndGapInLayerSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        public void SetStarGapInLayertSplitInfo(StudsSplitsPlateInfo splitInfo)
        {
            try
            {
                if (Settings is null) Settings = new();

                if (Settings.ContainsKey(SettingsConstants.StartGapInLayerSplitInfo))
                {
                    (Settings)[SettingsConstants.StartGapInLayerSplitInfo] = Serializer.SerializeXml(splitInfo);
                }
                else
                {
                    Settings.Add(SettingsConstants.StartGapInLayerSplitInfo, Serializer.SerializeXml(splitInfo));
                }
            }
            catch
            {
            }
        }

        public TJoinGapSplitInfo GetStartGapInLayerSplitInfo()
        {
            TJoinGapSplitInfo splitSetting = null;
            try
            {
                if (Settings is not null)
                {
                    if (Settings.ContainsKey(SettingsConstants.StartGapInLayerSplitInfo))
                    {
                        return Serializer.DeserializeXml((Settings)[SettingsConstants.StartGapInLayerSplitInfo].ToString(), typeof(TJoinGapSplitInfo), true) as TJoinGapSplitInfo;
                    }
                }
            }
            catch { }
            return splitSetting;
        }
    }
}
