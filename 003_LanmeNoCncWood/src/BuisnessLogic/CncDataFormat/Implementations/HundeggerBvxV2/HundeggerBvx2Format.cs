/*
 * Turns parsed wall and floor frames into BVX `Job` objects, kept as (file name, job) pairs, and
 * writes each pair to an XML file. `FormatDataForPersistance` runs the pipeline. First, each frame
 * becomes one job of framing and sheathing parts with their operations. Then jobs may be merged
 * into shared jobs, identical parts in every job are collapsed into one part with a quantity, and
 * wooden details may be moved into extra jobs. Every step reads and rewrites the shared
 * `JobsForPersistance` list, so the steps must run in this order before `PersistData` saves the
 * list. The part builder is reconfigured for each frame and each layer before parts are created
 * from it.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Utilities;
using LanmeNo.Utilities.FileUtils;
using LanmeNo.Utilities.SerializationUtils;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using Autodesk.Revit.DB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ConstrainedExecution;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2
{
    /// <summary>
    /// Реализует и содержит данные формата Hundegger BVX 2-го формата
    /// </summary>
    public class HundeggerBvx2Format : ICncFormat
    {
        /// <summary>
        /// Подготовленные для записи в файл объекты
        /// </summary>
        public List<Tuple<string, Job>> JobsForPersistance { get; set; } = new List<Tuple<string, Job>>();

        /// <summary>
        /// Resolves, per frame configuration, the file name generator used in `AnalyzeFrame` and
        /// `JoinFrames` and the folder creator used in `PersistData`.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        
        /// <summary>
        /// Gives access to the Revit application, whose version name, version number and user name
        /// are stamped on every job.
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Not readonly: `ForParsedHost` and `InLayer` return the builder that replaces this field,
        /// so `Create` works with whichever frame and layer were set last.
        /// </summary>
        private FramingMemberAsPartBuilder _partBuilder;

        /// <summary>
        /// Turns cuts into operations, adds markings and position layouts, and wraps the final
        /// operation list through `Create`.
        /// </summary>
        private readonly OperationsBuilder _operationsBuilder;

        /// <summary>
        /// Конструктор
        /// </summary>
        public HundeggerBvx2Format(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            _docH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            // Both builders are initialised from the same document container before any frame is
            // analysed.
            _partBuilder = FramingMemberAsPartBuilder.Init(_docH);
            _operationsBuilder = OperationsBuilder.Init(_docH);
        }

        /// <summary>
        /// Представляет данные в соответствии с требованиями формата для их записи в файл
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                // Each frame appends at most one job, and a frame that yields no parts adds none.
                foreach (var frame in parsedFrames)
                {
                    AnalyzeFrame(frame);
                }

                //Операция объединения необходима для формирования итогового JobsForPersistance
                if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && parsedFrames.Count > 1)
                {
                    // Merging runs when at least one frame asks for it, not all of them, and only
                    // with more than one frame.
                    JoinFrames();
                }

                // Runs after joining, so identical parts coming from different frames of one
                // combined job are counted together and renumbered.
                AggregateParts();

                if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodDetailsToSeparateFile))
                {
                    // Runs last, so detail jobs are split from the already merged and aggregated
                    // jobs and take their file names.
                    SeparateWoodenDetailsFromFrames();
                }
            }
            catch
            {
                throw;
            }
            // True when at least one job was prepared.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Collects the parts of all non-virtual layers, numbers them, and wraps them in one job
        /// named by the frame's file name provider.
        /// </summary>
        private void AnalyzeFrame(IParsedHost frame)
        {
            //Конфигуратор деталей
            _partBuilder = _partBuilder.ForParsedHost(frame);

            var parts = new List<PartBaseBvx>();

            //Детали ориентированные по оси
            foreach (var layer in frame.ParsedLayers)
            {
                // A layer marked virtual by either flag contributes no parts.
                if (layer.IsVirtualByCompoundLayerStructureInfo || layer.IsVirtual)
                    continue;

                parts.AddRange(AnalyzeLayerForParts(frame, layer));
            }

            //Если задание на резку пустое - заканчиваем
            if (parts.IsEmpty())
                return;

            //Индексация деталей
            int pardId = 0;
            // Ids run 1..n in layer order, for example three parts get 1, 2, 3; joining and
            // aggregation number them again later.
            parts.ForEach(part => part.PartId = ++pardId);

            Job job = new Job();

            job.ParsedFrame = frame;
            job.CADVendor = _docH.UiApp.Application.VersionName;
            job.CADVersion = _docH.UiApp.Application.VersionNumber;
            job.Operator = _docH.UiApp.Application.Username;
            job.Parts.Items = new List<object>(parts);

            // This name is the key later used for grouping output, extension handling in
            // `JoinFrames`, and the detail file suffix.
            var jobFileName = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(frame);

            jobFileName.Replace(_fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention(), "");

            JobsForPersistance.Add(Tuple.Create(jobFileName, job));
        }

        /// <summary>
        /// Sets the builder to this layer and picks the analysis by layer type; a combined layer
        /// gives its sheathing parts first, then its framing parts; any other layer type yields no
        /// parts.
        /// </summary>
        private List<PartBaseBvx> AnalyzeLayerForParts(IParsedHost frame, IParsedLayer parsedLayer)
        {
            //Конфигуратор деталей
            _partBuilder = _partBuilder.InLayer(parsedLayer);

            var parts = new List<PartBaseBvx>();

            //Sheathing
            switch (parsedLayer)
            {
                case ParsedLayerPaneling layerPaneling:
                    parts.AddRange(AnalyzeSheathing(frame, parsedLayer, layerPaneling.Sheets));
                    break;

                case ParsedLayerCLT layerCLT:
                    parts.AddRange(AnalyzeSheathing(frame, parsedLayer, layerCLT.Sheets));
                    break;

                case ParsedFaramingLayer layerFraming:
                    parts.AddRange(AnalyzeFraming(frame, parsedLayer, layerFraming.ParsedBeams));
                    break;

                case ParsedLayerCombined layerCombined:
                    // The `?.` passes null when the combined layer has no panel or framing
                    // sub-layer.
                    parts.AddRange(AnalyzeSheathing(frame, parsedLayer, layerCombined.Panels?.Sheets));
                    parts.AddRange(AnalyzeFraming(frame, parsedLayer, layerCombined.Framings?.ParsedBeams));
                    break;
            }

            return parts;
        }

        /// <summary>
        /// Builds one part per beam whose builder result is a `PartBaseBvx`, with operations from
        /// its cuts plus optional marking and position layout marks.
        /// </summary>
        private List<PartBaseBvx> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeams)
        {
            var parts = new List<PartBaseBvx>();

            if (parsedBeams.IsEmpty())
                return parts;

            //Формирование деталей
            foreach (var obj in parsedBeams)
            {
                //Формирование детали BVX
                var part = _partBuilder.Create(obj) as PartBaseBvx;
                // The final component type is computed for every beam but used only by the
                // position layout below.
                var type = obj.ParsedBeam.DefineFinalComponentType(
                    layer.GetBeamComponentTypesByFrameConfig(obj.ParsedBeam.E), layer.GetFramesConfigType(),
                    frame.Frame.GetFrameVectors(), frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                        .ExportRotated90Clocwise);

                // Beams for which the builder returns null or another type are dropped from the
                // job.
                if (part != null)
                {
                    //Формирование резов детали BVX
                    var operations = _operationsBuilder.Build(frame.Frame.FrameAnalyzerConfig, obj.ParsedBeam, obj.Cuts);

                    // Marking is added only when the marking configuration enables it for this
                    // element's CNC type.
                    if (frame.Frame.FrameAnalyzerConfig.MarkingConfig.MarkFramingMember(obj.ParsedBeam.E.DefineCncElementType()))
                    {
                        operations.AddRange(_operationsBuilder.BuildMarking(frame.Frame.FrameAnalyzerConfig, obj.ParsedBeam));
                    }

                    if (frame.Frame.FrameAnalyzerConfig.MarkingConfig.MarkPositionMembers(obj.ParsedBeam.E.DefineCncElementType()))
                    {
                        operations.AddRange(_operationsBuilder.AddPositionLayoutAndMark(frame, obj.ParsedBeam, type));
                    }

                    // Operations keep their order: cuts first, then marking, then position marks.
                    part.Operations = _operationsBuilder.Create(operations);

                    parts.Add(part);
                }
            }
            return parts;
        }

        /// <summary>
        /// Like `AnalyzeFraming`, but for sheets, using the configuration that applies to each
        /// sheet's element.
        /// </summary>
        private List<PartBaseBvx> AnalyzeSheathing(IParsedHost frame, IParsedLayer layer,
            List<IParsedSheat> sheats)
        {
            var parts = new List<PartBaseBvx>();

            if (sheats.IsEmpty())
                return parts;

            //Формирование деталей
            foreach (var sheat in sheats)
            {
                // Must run before `Create`: it removes small drills and turns some large holes
                // into inner contour loops, which the part builder then sees, and the removed cuts
                // never become operations.
                ConvertCutsToContourProfile(frame, layer, sheat);
                var part = _partBuilder.Create(sheat) as PolygonalPart;

                if (part != null)
                {
                    // Per-part configuration, used for both the operations and the marking
                    // decision.
                    var localConfig = frame.Frame.FrameAnalyzerConfig.GetConfigForPart(sheat.E);

                    //Формирование резов детали BVX
                    var operations = _operationsBuilder.Build(localConfig, sheat, sheat.Cuts);

                    if (localConfig.MarkingConfig.MarkFramingMember(sheat.E.DefineCncElementType()))
                    {
                        operations.AddRange(_operationsBuilder.BuildMarking(localConfig, sheat));
                    }

                    part.Operations = _operationsBuilder.Create(operations);

                    parts.Add(part);
                }
            }
            return parts;
        }
        
        /// <summary>
        /// Changes the sheet in place: drops drills below the minimal diameter and moves
        /// convertible through-holes from Cuts into the profile contour's inner loops.
        /// </summary>
        private void ConvertCutsToContourProfile(IParsedHost frame, IParsedLayer layer, IParsedSheat parsedSheat)
        {
            try
            {
                //Получим настройку конфигурации для текущей детали
                var localConfig = frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E);
                //Минимального диаметра выдувного сверления
                var minimalDrillCncDiameter = localConfig.ExportConfig.FrameElementsConfig.MinimalDrillOperationDiameter;
                if (!parsedSheat.Cuts.IsNullOrEmptyIList())
                {
                    // Index loop because items are removed while iterating; the `i--` after each
                    // `RemoveAt` keeps the next cut from being skipped.
                    for (int i = 0; i < parsedSheat.Cuts.Count; i++)
                    {
                        ICut cut = parsedSheat.Cuts[i];
                        switch (cut.Type)
                        {
                            case CutType.RoundHole:
                            case CutType.RoundOpening:
                            case CutType.DrillByDetail:
                                {
                                    try
                                    {
                                        // The comparison is strict: with a minimum of 10, a drill
                                        // of 8 is removed and a drill of 10 is kept. A cut of
                                        // these types that is not a `DrillCut` makes this line
                                        // throw, which is caught, and it goes on to the conversion
                                        // check.
                                        if ((cut as DrillCut).Diameter.IsLessAndNotEqual(minimalDrillCncDiameter))
                                        {
                                            parsedSheat.Cuts.RemoveAt(i);//убираем лишнее отверстие
                                            i--;
                                            continue;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // For a cut that is not a `DrillCut` this receives null and
                                    // returns an empty list, so the cut stays.
                                    List<Curve> crvs = ConvertDrillAsContourIfNeeded(frame, layer, parsedSheat, cut as DrillCut);
                                    if (!crvs.IsNullOrEmptyIList())
                                    {
                                        // The two half arcs form one closed inner loop, and the
                                        // drill is removed so it is not exported twice.
                                        parsedSheat.ProfileContour.AdditionalInnerClosedLoops.Add(crvs);
                                        parsedSheat.Cuts.RemoveAt(i);//удаляем скругления
                                        i--;
                                    }
                                    break;
                                }

                            default:
                                {
                                    // Inside the for loop, `continue` goes to the next cut, the
                                    // same effect as `break` here.
                                    continue;
                                }
                        }
                    }
                }



            }
            catch
            {

            }
        }

        //Сверления на большом диаметре которых можно превратить в замкнутый контур или разметить как для выдувки
        private List<Curve> ConvertDrillAsContourIfNeeded(IParsedHost frame, IParsedLayer layer, IParsedSheat parsedSheat, DrillCut ci)
        {
            // An empty result tells the caller to keep the cut as a drilling.
            List<Curve> crvs = new List<Curve>();
            try
            {
                // Drills on the front or back face are never converted; only drills on other
                // bounding planes are checked.
                if (ci != null && ci.Position != CutPosition.FrontFace
                    && ci.Position != CutPosition.BackFace)
                {
                    //получим нормаль и плоскости  
                    var Plane = parsedSheat.BP.GetBoundingPlaneByPosition(ci.Position);//плоскость сверления

                    // The opposite plane is found through the negated normal of the drilling
                    // plane, and their distance is the material thickness along the drill.
                    var AnotherPlane = parsedSheat.BP.FindPlaneByNormal(Plane.Normal.Negate(), false);//противолежащая плоскость

                    //получим расстояние до противолежащей плоскости
                    var distanceToAnotherPlane = Plane.DistanceTo(AnotherPlane);

                    // Half of the configured command diameter, so it is compared against the
                    // drill's radius.
                    var minDiameterForContour = frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltCommandDiameter / 2;//минимальный радиус для конвертации

                    // Only drills whose depth reaches the opposite plane qualify, and a depth of
                    // zero is treated the same way.
                    if (ci.Depth.IsMoreOrEqual(distanceToAnotherPlane)
                        || ci.Depth.IsDoublesEqual(0)
                        )
                    {
                        //определяем резерв большой дриль или нет
                         
                        var diameterForContour = ci.Diameter / 2 > minDiameterForContour
                            ? frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltLargerCommand
                            : frame.Frame.FrameAnalyzerConfig.GetConfigForPart(parsedSheat.E).ExportConfig.FrameElementsConfig.DrillOperationBvxCltSmallerCommand;

                        // Only when the chosen command is None is the hole turned into a contour;
                        // any other command leaves it as a drilling.
                        if (diameterForContour == DrillingOperationTypeBvxClt.Contour)
                        {
                            // Two half circles, 0 to π and π to 2π, centred on the insertion point
                            // in the contour's Right/Top plane with radius diameter/2, together
                            // make the full hole outline.
                            var arc1 = CurveUtils.NewArc(ci.InsertionPoint, ci.Diameter / 2, 0, Math.PI, parsedSheat.ProfileContour.PV.Right, parsedSheat.ProfileContour.PV.Top);
                            var arc2 = CurveUtils.NewArc(ci.InsertionPoint, ci.Diameter / 2, Math.PI, 2 * Math.PI, parsedSheat.ProfileContour.PV.Right, parsedSheat.ProfileContour.PV.Top);
                            crvs.Add(arc1);
                            crvs.Add(arc2);
                        }
                    }
                }
            }
            catch
            {

            }
            return crvs;
        }

        /// <summary>
        /// Replaces all jobs with combined jobs, one per group, each holding the parts of its
        /// source jobs.
        /// </summary>
        private void JoinFrames()
        {
            try
            {
                if (JobsForPersistance.Any() && JobsForPersistance.Count > 1)
                {
                    if (JobsForPersistance.Any(x => x.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile))
                    {
                        // If any job enables separation, grouping by name is used for all jobs.
                        var separateFramesByValues = JobsForPersistance.Any(x => x.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig
                            .SeparateFramesByFileNameParameter);
                        // Takes the first job whose joined-file-name parameter is set and whose
                        // `mlCode` is not `labelDefaultCombinedFrameMarks`; null when no job has
                        // one.
                        var joinedFileNameParameter = JobsForPersistance.Find(x =>
                            x.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter != null &&
                            x.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter.mlCode != "labelDefaultCombinedFrameMarks")?.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter;

                        //Поиск однотипных заданий чтобы объединить их в общие задания
                        var grCouples = JobsForPersistance.Select(x => x.Item2).ToList().GroupBy(x => separateFramesByValues? //Группируем задания по одинаковому названию файла
                            (joinedFileNameParameter != null? ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(x.ParsedFrame.Frame.GetHostElement(), joinedFileNameParameter), false) : CNCElementCollection.Get_FMSortMark(x.ParsedFrame.Frame.GetHostElement())) : "");
                        // The groups are built from a list copied before this line, so clearing
                        // the list does not empty them. When separating, the key is the parameter
                        // value on each host element, or the host's sort mark; otherwise every job
                        // shares the empty key and all jobs merge. Hosts with values A, A, B give
                        // two combined jobs.
                        JobsForPersistance.Clear();

                        foreach (var item in grCouples)
                        {
                            var combinedJobsSortedByAttributes = item.ToList();
                            var framesToCombine = combinedJobsSortedByAttributes.Select(x => x.ParsedFrame).ToList();
                            Job newCombineJob = new Job();
                            // The first frame stands for the whole group; its configuration later
                            // decides naming, output folder and detail settings.
                            newCombineJob.ParsedFrame = framesToCombine.First();
                            // The source jobs are kept on the combined job.
                            newCombineJob.CombinedJobs = combinedJobsSortedByAttributes;
                            newCombineJob.CADVendor = _docH.UiApp.Application.VersionName;
                            newCombineJob.CADVersion = _docH.UiApp.Application.VersionNumber;
                            newCombineJob.Operator = _docH.UiApp.Application.Username;

                            List<object> allParts = new List<object>();

                            //Объединим все детали заданий в один список
                            foreach (var job in combinedJobsSortedByAttributes)
                            {
                                if (job.Parts?.Items.IsNotEmpty() == true)
                                {
                                    allParts.AddRange(job.Parts.Items);
                                }
                            }

                            //Проиндексируем все детали в списке
                            int pardId = 0;
                            // Numbering runs across the merged jobs: two jobs with 3 and 2 parts
                            // give ids 1..5.
                            allParts.ForEach(part => (part as PartBaseBvx).PartId = ++pardId);

                            //Запишем детали в маленьмкий дополнительный объект "Parts"(система формата BVX)
                            newCombineJob.Parts.Items = new List<object>(allParts);

                            //Формируем название файла
                            var jobFileName = _fileNameAndFolderCachedProvider.Provide(framesToCombine.FirstOrDefault().Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(framesToCombine);

                            // Kept so the extension can be added back when the name is replaced by
                            // a parameter value.
                            string ext = System.IO.Path.GetExtension(jobFileName);

                            //Если параметр joinedFileNameParameter не пуст, то мы должны попробовать его найти и использовать его значение как имя файла
                            if (joinedFileNameParameter != null)
                            {
                                // The first frame in the group with a non-blank parameter value
                                // provides the file name; without one, the generated name stays.
                                var joinedFrame = framesToCombine.Find(x => !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(x.Frame.GetHostElement(), joinedFileNameParameter), false)));
                                if (joinedFrame != null)
                                {
                                    jobFileName = ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(joinedFrame.Frame.GetHostElement(), joinedFileNameParameter), false);
                                    jobFileName += ext;
                                }
                            }

                            //Проверяем существует ли уже другой файл для сохранения, если да то добавляем индекс
                            var measureCount = JobsForPersistance.FindAll(x => x.Item1 == jobFileName).Count;
                            // Counts entries with this name already added in this pass; with one
                            // earlier entry named Wall.bvx, this one becomes Wall(1).bvx, or the next free index.
                            if (measureCount > 0)
                            {
                                var baseFileName = System.IO.Path.GetFileNameWithoutExtension(jobFileName);
                                var index = measureCount;
                                do
                                {
                                    jobFileName = $"{baseFileName}({index++})";
                                    jobFileName = jobFileName + ext;
                                } while (JobsForPersistance.Any(x => x.Item1 == jobFileName));
                            }

                            JobsForPersistance.Add(Tuple.Create(jobFileName, newCombineJob));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Collapses duplicate parts separately within each job; parts are never counted across
        /// jobs.
        /// </summary>
        private void AggregateParts()
        {
            try
            {
                foreach (var job2 in JobsForPersistance)
                {
                    var job = job2.Item2;
                    {
                        job.Parts.Items = AgrregateParts(job.Parts.Items);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Keeps the first of each set of equal parts and sets its required quantity to the set's
        /// size; for example A, B, A' with A' equal to A gives [A (2), B (1)] with ids 1 and 2.
        /// Cost grows with the square of the part count.
        /// </summary>
        private List<object> AgrregateParts(List<object> parts)
        {
            try
            {
                var parsedList = new List<object>();

                var usedIndexes = new List<int>();
                for (int i = 0; i < parts.Count; i++)
                {
                    // Parts already counted in an earlier set are skipped.
                    if (usedIndexes.Any(index => index == i))
                    {
                        continue;
                    }
                    usedIndexes.Add(i);
                    var equals = new List<object>();
                    for (int j = 0; j < parts.Count; j++)
                    {
                        if (j == i)
                        {
                            equals.Add(parts[i]);
                            continue;
                        }
                        if (PartsAreSame(parts[i], parts[j]))
                        {
                            usedIndexes.Add(j);
                            equals.Add(parts[j]);
                        }
                    }
                    (parts[i] as PartBaseBvx).ReqQuantity = equals.Count;
                    parsedList.Add(parts[i]);
                }

                //Проиндексируем все детали в списке
                int pardId = 0;
                // Ids are renumbered so the shortened list runs 1..n again.
                parsedList.ForEach(part => (part as PartBaseBvx).PartId = ++pardId);

                return parsedList;
            }
            catch (Exception ex)
            {
            }
            // After an exception the list comes back unaggregated.
            return parts;
        }

        /// <summary>
        /// A beam part never matches a sheathing part. Otherwise all properties except the excluded
        /// ones are compared, and then the operations are compared through `Equals`.
        /// </summary>
        private bool PartsAreSame(object p1, object p2)
        {
            try
            {
                var part1 = p1 as PartBaseBvx;
                var part2 = p2 as PartBaseBvx;
                if (part1.ParsedBeam != null && part2.ParsedSheathing != null)
                {
                    return false;
                }
                else if (part1.ParsedSheathing != null && part2.ParsedBeam != null)
                {
                    return false;
                }

                // These properties are left out of the property comparison; Operations is compared
                // separately below.
                var propToIgnore = new List<string>() { "Key", "PartId", "E", "ParsedBeam", "ParsedSheathing", "Operations" };
                var objectsEqual = p1.CompareObjectsByProperties(p2, true, true, propToIgnore.ToArray());
                if (!objectsEqual)
                {
                    return false;
                }
                // Two parts without operations count as equal once their properties match.
                if (part1.Operations == null && part2.Operations == null)
                    return true;
                if (part1.Operations == null || part2.Operations == null)
                {
                    return false;
                }
                bool opsEqual = part1.Operations.Equals(part2.Operations);
                return opsEqual;
            }
            catch (Exception ex)
            {
            }
            // Any exception counts as "different", so the part stays on its own.
            return false;
        }

        /// <summary>
        /// Moves parts of wooden detail elements out of every job into a sibling job whose file
        /// name carries the configured suffix.
        /// </summary>
        private void SeparateWoodenDetailsFromFrames()
        {
            var jobsToCreate = new List<Tuple<string, Job>>();
            //Находим задание, в котором разрешено извлекать детали
            var detailExportSettings = JobsForPersistance.Find(x => x.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup.ExportWoodDetailsToSeparateFile)?.Item2.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup;
            
            if (detailExportSettings != null)
            {
                //Суффикс к имени файла. Если задан, то детали извлекаются в отдельный файл
                var suffix = detailExportSettings.DetailsFileNameSuffix;
                // Without a suffix nothing is separated, even when the export is enabled.
                if (string.IsNullOrEmpty(suffix))
                {
                    return;
                }

                foreach (var job in JobsForPersistance)
                {
                    //Находим детали деревянных элементов
                    var details = job.Item2.Parts.Items.FindAll(part =>
                    {
                        // A detail is a BVX part whose element is recognised by `IsDetail`.
                        return part is PartBaseBvx bvxPart && bvxPart.E != null && TotalFrameHelperUtils.IsDetail(bvxPart.E);
                    });

                    //Если деталей в задании нет, то идём дальше
                    if (details.IsEmpty())
                        continue;

                    //Удаляем детали из задания
                    job.Item2.Parts.Items.RemoveAll(part =>
                    {
                        // The same test removes those parts, so each detail ends up in exactly one
                        // of the two jobs.
                        return part is PartBaseBvx bvxPart && bvxPart.E != null && TotalFrameHelperUtils.IsDetail(bvxPart.E);
                    });


                    //Создадим новое задание и запишем туда детали
                    var newJob = job.Item2.CloneObjectByXmlSerialization();
                    // Set explicitly on the clone so `PersistData` can resolve the output folder
                    // from this frame's configuration.
                    newJob.ParsedFrame = job.Item2.ParsedFrame;
                    // Detail parts keep the ids and quantities they had in the source job.
                    newJob.Parts.Items = details;

                    string ext = System.IO.Path.GetExtension(job.Item1);
                    // For example, Wall.bvx with the suffix det becomes Wall_det.bvx.
                    var fileName = System.IO.Path.GetFileNameWithoutExtension(job.Item1) + "_" + suffix+ext;

                    // Collected in a separate list because adding to `JobsForPersistance` while
                    // looping over it would throw.
                    jobsToCreate.Add(Tuple.Create(fileName, newJob));
                }
                if (jobsToCreate.IsNotEmpty())
                {
                    JobsForPersistance.AddRange(jobsToCreate);
                }
            }
        }

        /// <summary>
        /// Записывает подготовленные задания в файлы
        /// </summary>
        public bool PersistData()
        {
            // The logger collects the path of every saved file.
            LoggerByDataTable.Init(false, false, false);
            try
            {
                bool anyFileSaved = false;
                foreach (var job in JobsForPersistance)
                {
                    //Папка для сохранения задания
                    var folder = _fileNameAndFolderCachedProvider.Provide(job.Item2.ParsedFrame.Frame.FrameAnalyzerConfig).FolderCreator.Create();
                    // A job is skipped when its folder cannot be created or does not exist.
                    if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                        continue;

                    // The stored name is sanitised for use as a file name before it is combined
                    // with the folder.
                    var fileName = FileNameUtils.FixFileNameValid(job.Item1);
                    var filePath = System.IO.Path.Combine(folder, fileName);

                    // Paths that fail the length check are skipped without writing.
                    if (!InputOutputUtilities.CheckFilePathLength(filePath, true))
                        continue;

                    Serializer.SerializeXml(job.Item2, filePath);

                    // Success is judged by the file existing after serialisation; only those paths
                    // are logged.
                    if (InputOutputUtilities.FileExists(filePath))
                    {
                        anyFileSaved = true;
                        LoggerByDataTable.WriteLine(filePath);
                    }
                }
                return anyFileSaved;
            }
            catch (Exception)
            {
            }
            // Any exception returns false, even if some files were already written.
            return false;
        }
    }
}
