/*
 * Flattens a batch's Jobs, Bundles, BuildingComponents and Parts hierarchy into a single list of
 * parts. Each part carries the names of its job, bundle and component, and the list keeps the
 * order of the nested loops. After the loops, the result is stamped with the current package's
 * display name and version as the source application. The nested classes define the shape of that
 * result.
 */
using Ac.ExtensionsApp;
using EasyFrameEzf;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrameEzx
{
    public class EasyFrameEzx
    {
        /// <summary>
        /// An empty batch still returns an object with an empty part list and the source
        /// application set. Point lists are copied into new objects, so changing the result leaves
        /// the batch's parts untouched.
        /// </summary>
        public static EasyFrameData CreateEzxFromEzfBatch(EasyFrameEzf.EasyFrameEzf.Batch ezfBatch)
        {
            EasyFrameData data = new EasyFrameData();

            foreach (EasyFrameEzf.EasyFrameEzf.Job job in ezfBatch.Jobs)
            {
                foreach (EasyFrameEzf.EasyFrameEzf.Bundle bundle in job.Bundles)
                {
                    foreach (EasyFrameEzf.EasyFrameEzf.BuildingComponent buildingComponent in bundle.BuildingComponents)
                    {
                        foreach (EasyFrameEzf.EasyFrameEzf.Part part in buildingComponent.Parts)
                        {
                            EzxPart ezxPart = new EzxPart();

                            ezxPart.JobName = job.JobName;
                            ezxPart.PackageName = bundle.BundleName;
                            ezxPart.StructureName = buildingComponent.ComponentName;
                            ezxPart.MaterialName = part.Material;
                            ezxPart.PartTypeName = part.PartTypeName;
                            ezxPart.ElevationPoints = part.ElevationPoints.Select(pp => new EzxPoint2d() { X = pp.X, Y = pp.Y }).ToList();
                            ezxPart.PlanviewPoints = part.PlanviewPoints.Select(pp => new EzxPoint2d() { X = pp.X, Y = pp.Y }).ToList();

                            // SubAssemblyName and IsSheet keep their defaults, and Instructions
                            // and FixedLabels stay as empty lists.
                            ezxPart.Optionals = new Optional()
                            {
                                PartId = part.PartId,
                                FamilyTypeId = part.FamilyTypeId,
                                PackageLayer = part.BundleLayer,
                                DoNotCut = !part.CutMe
                            };

                            data.ArrayOfEzxPart.Add(ezxPart);
                        }
                    }
                }
            }

            data.EzxParameters.SourceApplication = $"{CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion}";

            return data;
        }


        /// <summary>
        /// Both members are initialized, so a fresh object can take parts and parameters without
        /// null checks.
        /// </summary>
        public class EasyFrameData
        {
            public EzxParameterSet EzxParameters { get; set; } = new EzxParameterSet();
            public List<EzxPart> ArrayOfEzxPart { get; set; } = new List<EzxPart>();
        }

        public class EzxParameterSet
        {
            public string SourceApplication { get; set; }
        }

        public class EzxPart
        {
            public string JobName { get; set; }
            public string PackageName { get; set; }
            public string StructureName { get; set; }
            public string MaterialName { get; set; }
            public string PartTypeName { get; set; }
            public Optional Optionals { get; set; }

            public List<EzxPoint2d> ElevationPoints { get; set; } = new List<EzxPoint2d>();
            public List<EzxPoint2d> PlanviewPoints { get; set; } = new List<EzxPoint2d>();
            public List<string> FixedLabels { get; set; } = new List<string>();
        }
        public class Optional
        {
            public string PartId { get; set; }
            public string SubAssemblyName { get; set; }
            public int FamilyTypeId { get; set; }
            public int PackageLayer { get; set; }
            public bool DoNotCut { get; set; }
            public bool IsSheet { get; set; }
            public List<string> Instructions { get; set; } = new List<string>();
        }
        public class EzxPoint2d
        {
            public double X { get; set; }
            public double Y { get; set; }
        }
        public class EyxParameters
        {
        }
    }
}
