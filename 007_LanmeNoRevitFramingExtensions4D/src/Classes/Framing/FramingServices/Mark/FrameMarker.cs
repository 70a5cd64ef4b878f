/*
 * Writes the marks of a frame host's members: for a stud type, the entry of the mark configuration
 * (MarkConfig) is written to the element's "Framing Member", "Framing Member Description", "Framing Member
 * Type", "Framing", "Framing Layer" and "CNC Configuration" parameters, its member mark to the element's Mark,
 * and the host's mark to "FM HostMemberSortMark". Written from its callers (UpdateAssembly, FramingUpdater,
 * the part assembly creators, FrameCopier and the additional element updaters).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public partial class FrameMarker
    {
        private readonly FramingHost _frameHost;
        private readonly string _hostMark;
        private readonly MarkConfig _markConfig;

        public FrameMarker(ConfigurationType configurationType, FramingHost frameHost, string hostMark)
            : this(frameHost, hostMark, MarkConfig.GetConfig(configurationType, null, frameHost?.Document))
        {
        }

        public FrameMarker(FramingHost frameHost, string hostMark, MarkConfig markConfig)
        {
            _frameHost = frameHost;
            _hostMark = hostMark;
            _markConfig = markConfig;
        }

        /// <summary>
        /// The marker of a frame: the marks of the frame's configuration type, the host's mark.
        /// </summary>
        public static FrameMarker GetFrameMarker(TotalFrame frame, FramingHost frameHost)
        {
            return new FrameMarker(frame.GetConfigurationType(), frameHost, ParameterUtilsAc.GetMark(frameHost.DirectFrameHost));
        }

        /// <summary>
        /// Every member of the frame, each with the marks of the stud type its segment in the frame has.
        /// </summary>
        public void SetFramingMark(TotalFrame frame)
        {
            if (frame == null || _frameHost == null) return;
            foreach (var beam in frame.GetAllFrameBeams(_frameHost.Document))
            {
                SetFramingMark(beam, frame.GetStudTypeOfElement(beam));
            }
        }

        public void SetFramingMark(Element element, StudType studType)
        {
            var markParameters = _markConfig?.GetMarkParameters(studType);
            if (element == null || markParameters == null) return;
            SetFramingMark(element, markParameters, _hostMark);
        }

        public void SetFramingMark<T>(IEnumerable<T> elements, StudType studType) where T : Element
        {
            if (elements == null) return;
            foreach (var element in elements)
            {
                SetFramingMark(element, studType);
            }
        }

        /// <summary>The beams the provider holds, each with the marks of the stud type.</summary>
        public void SetFramingMark<T>(IBeamProvider<T> beamProvider, StudType studType) where T : Element
        {
            if (beamProvider == null || _frameHost == null) return;
            SetFramingMark(beamProvider.GetAllBeams(_frameHost.Document), studType);
        }

        public void SetFramingMark(Element element, StudMarkParameters markParameters, string hostMark)
        {
            if (element == null || markParameters == null) return;
            element.SetParameterValue(GlobalConstants.ParameterName_Framing_Member, markParameters.FramingMember);
            element.SetParameterValue(GlobalConstants.ParameterName_Framing_Member_Description, markParameters.FramingMemberDescription);
            element.SetParameterValue(GlobalConstants.ParameterName_Framing_Member_Type, markParameters.FramingMemberType);
            element.SetParameterValue("Framing", markParameters.Framing);
            element.SetParameterValue("Framing Layer", markParameters.FramingLayer);
            element.SetParameterValue("CNC Configuration", markParameters.CncConfiguration);
            element.SetParameterValue(BuiltInParameter.ALL_MODEL_MARK, markParameters.FramingMemberMark);
            element.SetParameterValue(GlobalConstants.ParameterName_FM_HostMemberSortMark, hostMark);
        }

        /// <summary>
        /// Every detail of the frame (details on horizontal members, on studs and joists, holes, and the
        /// additional details on vertical faces), each with the marks of its group's stud type.
        /// </summary>
        public void WriteFramingMarkForDetails(TotalFrame frame)
        {
            if (frame == null || _frameHost == null) return;
            var doc = _frameHost.Document;
            foreach (var holesManager in new[] { frame.DetailsOnHorizontalManager, frame.DetailsOnStudsJoistsManager, frame.VerticalHoleManager })
            {
                if (holesManager?.VertHoleSettings != null)
                    SetFramingMark(holesManager.GetAllBeams(doc), holesManager.VertHoleSettings.StudsType);
            }

            if (frame.AdditionalDetailsManager != null)
                SetFramingMark(frame.AdditionalDetailsManager.GetAllBeams(doc), StudType.DetailsOnVerticalFace);
        }

        /// <summary>
        /// Where equal frames are not to share one assembly, writes the mark to the element's "FM HostSortMark",
        /// so that members of otherwise equal frames differ.
        /// </summary>
        public static void SetFmHostSortMarkIfCreateSameAssemblies(Element element, string mark)
        {
            if (element == null || GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES) return;
            element.SetParameterValue(GlobalConstants.ParameterName_FM_HostMemberSortMarkFallback, mark);
        }
    }
}
