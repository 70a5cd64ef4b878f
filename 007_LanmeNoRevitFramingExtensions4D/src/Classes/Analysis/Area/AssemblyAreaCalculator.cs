/*
 * Computes an assembly's area by locating one frame in the assembly's stored multi-host info and
 * handing it, with its host, to a calculator built by the injected factory. Calculate returns 0
 * for a null assembly or when no frame is found, and lets calculator exceptions propagate.
 * IsValidElementForCalculation accepts every element.
 */
using System;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FramingHost = LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class AssemblyAreaCalculator : IAssemblyAreaCalculator
    {
        /// <summary>
        /// Factory that picks the concrete area method, e.g. including or excluding openings, for a
        /// given host and frame.
        /// </summary>
        private readonly Func<FramingHost, TotalFrame, ICalculator> _areaCalculatorFactory;

        public AssemblyAreaCalculator(Func<FramingHost, TotalFrame, ICalculator> areaCalculatorFactory)
        {
            _areaCalculatorFactory = areaCalculatorFactory;
        }

        public double Calculate(AssemblyInstance assembly)
        {
            var result = 0.0;
            try
            {
                if (assembly != null)
                {
                    var calculator = GetAreaCalculator(assembly);
                    if (calculator != null)
                        result = calculator.Calculate();
                }
            }
            catch
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// No element is rejected here.
        /// </summary>
        public bool IsValidElementForCalculation(Element element)
        {
            return true;
        }

        private ICalculator GetAreaCalculator(AssemblyInstance assembly)
        {
            GetFrameFomAssembly(assembly, out var frame, out var frameHost);

            if(frame!=null)
                return _areaCalculatorFactory(frameHost, frame);
            return null;
        }

        /// <summary>
        /// Hosts are scanned in order for the first frame whose configuration type is a main frame.
        /// Failing that, the first frame of the first host that has any frames is used. Example:
        /// host A holds only non-main frames and host B holds a main frame, so B's main frame wins;
        /// if neither held a main frame, A's first frame would be used.
        /// </summary>
        private static void GetFrameFomAssembly(AssemblyInstance assembly, out TotalFrame frame, out FramingHost frameHost)
        {
            frame = null;
            frameHost = null;
            var info = MultiHostAssemblyInstanceInfo.GetFromAssembly(assembly, Assembly.FrameAssemblyType.Frame);

            if (info?.FrameHostAndFrames?.Any() == true)
            {
                foreach (var item in info.FrameHostAndFrames)
                {
                    frame = item.Frames.Find(x => x.GetConfigurationType().IsMainFrame());
                    if (frame != null)
                    {
                        frameHost = item.FrameHost;
                        break; //if main frame is found then we dont need to check other frames
                    }
                }
            }

            //no main frame found then just take the first frame and not different host walls
            if (frame == null)
            {
                var framecWall = info?.FrameHostAndFrames?.FirstOrDefault(x => x.Frames.Any());
                if (framecWall != null)
                {
                    frame = framecWall.Frames.FirstOrDefault();
                    frameHost = framecWall.FrameHost;
                }
            }
        }
    }
}
