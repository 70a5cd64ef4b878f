/*
 * Builds the BTLx raw part for one nested sheathing board and, in the same pass, fills in the
 * sheathing parts placed on that board. Provide unpacks the arguments into CreateSheathingRawPart.
 * The raw part takes its identity from the board's first sheath and its sizes and material from
 * the board and its stock. It gets default trimming cuts from BtlxCutsManager only when tongue and
 * groove curves exist. Each belonging part whose element number matches a sheath gets a PartRef
 * with its placement on the board. That part is also changed in place: its length, outline,
 * processings and material are set.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.Utilities;
using BTLxXml;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class SheathingRawpartProvider : ISheathingRawpartProvider
    {
        private BtlxCutsManager _btlxCutsManager;
        private readonly PartProviderHelper _partProcessingHelper;

        public SheathingRawpartProvider(BtlxCutsManager btlxCutsManager, PartProviderHelper partProcessingHelper)
        {
            _btlxCutsManager = btlxCutsManager;
            _partProcessingHelper = partProcessingHelper;
        }

        public RawPartType Provide(SheathingRawpartProviderArgs args)
        {
            return CreateSheathingRawPart(args.ParsedHost, args.RawBoard, args.Layer, args.BelongingSheathingParts);
        }
        public RawPartType CreateSheathingRawPart(IParsedHost parsedHost,
                                                  ParsedRawSheathingBoard rawBoard,
                                                  ParsedLayerCLT layer,
                                                  List<PartType> belongingSheathingParts)
        {
            // A board with no sheaths yields null, and the caller gets no raw part. Every later
            // step reads First() or iterates the sheaths, so this guard must stay first.
            if (rawBoard.ParsedSheaths.IsNullOrEmptyList())
            {
                return null;
            }

            var rawPart = new RawPartType();

            rawPart.Comment = rawBoard.ErrorMessage;

            rawPart.ParsedHost = parsedHost;
            rawPart.ParsedLayer = layer;
            // Corner points, ElementNumber and SingleMemberNumber all come from the first sheath
            // only. The Designation further down joins the names of all sheaths with single
            // spaces.
            rawPart.CornerPoints = rawBoard.ParsedSheaths.First().Sheath.CornerPoints;


            rawPart.ElementNumber = rawBoard.ParsedSheaths.First().Sheath.BeamCNCPartNumberOrId();
            rawPart.Layer = layer.LayerIndex;
            rawPart.LayerSpecified = true;//Required - it is not created deafult val!
            rawPart.AssemblyNumber = "";
            rawPart.Storey = "";
            rawPart.Group = "";
            rawPart.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.GetHostElement());
            rawPart.ModuleNumber = "";
            rawPart.Package = "";//=here can be the apartment number for example "A160"

            rawPart.MaterialType = rawBoard.Stock.MaterialType;
            rawPart.Material = rawBoard.Stock.MaterialID;
            // The longer board side becomes Length, the shorter becomes Height and the thickness
            // becomes Width. Each is converted to millimetres and rounded to the host's precision.
            rawPart.Length = rawBoard.LongerSideLength.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            rawPart.Height = rawBoard.ShorterSideLength.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            rawPart.Width = rawBoard.Thickness.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

            rawPart.ProcessingQuality = ProcessingQualityType.automatic;
            rawPart.ProcessingQualitySpecified = true;

            rawPart.Processings = new ComponentTypeProcessings();

            //Trimming info        

            if (rawBoard.RawpartTrimmingInfo != null)
            {
                // Trimming cuts are added only when the board has RawpartTrimmingInfo and at least
                // one sheath has left or right tongue and groove curves. Otherwise Processings
                // stays without assigned Items.
                if (rawBoard.ParsedSheaths.Any(s => s.LeftTongueGrooveCurves.IsNotEmpty() || s.RightTongueGrooveCurves.IsNotEmpty()))
                {
                    List<ProcessingBaseType> trimProperties = _btlxCutsManager.CreateRawPartDefaultCuts(rawBoard, parsedHost.GetRoundingPrecision());

                    rawPart.Processings.Items = trimProperties;
                }
            }


            rawPart.PlaningLength = 0;
            rawPart.StartOffset = 0;
            rawPart.EndOffset = 0;
            rawPart.TimberGrade = "";
            rawPart.QualityGrade = "";
            rawPart.SingleMemberNumber = (uint)rawBoard.ParsedSheaths.First().Sheath.BeamCNCPartNumberOrIdInteger();
            rawPart.Designation = String.Join(" ",
                rawBoard.ParsedSheaths.Select(s => s.Sheath.BeamCNCPartNameOrId()).ToList());
            rawPart.Annotation = rawBoard.Stock.Annotation;
                                                           
            // One transformation at the origin. XVector (0, 0.01, 0) and YVector (-0.01, 0, 0)
            // point the board's X along host Y and its Y along negative host X. This is the same
            // orientation as the unturned case for the nested parts below.
            rawPart.Transformations = new ComponentTypeTransformations();
            rawPart.Transformations.Transformation = new List<ReferenceType>();
            rawPart.Transformations.Transformation.Add(new ReferenceType());

            // The GUID is a new uppercase Guid wrapped in braces, so it differs on every call.
            rawPart.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}"; ;
            rawPart.Transformations.Transformation[0].Position = new CoordinateSystemType();
            rawPart.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType() { X = 0, Y = 0, Z = 0 };
            rawPart.Transformations.Transformation[0].Position.XVector = new CoordinateType() { X = 0, Y = 0.01, Z = 0 };
            rawPart.Transformations.Transformation[0].Position.YVector = new CoordinateType() { X = -0.01, Y = 0, Z = 0 };


            //Adding the references
            rawPart.PartRefs = new RawPartTypePartRefs();
            rawPart.PartRefs.PartRef = new List<ReferenceType>();

            // Belonging parts are matched to sheaths by ElementNumber. A part with no matching
            // sheath is skipped entirely and gets no PartRef. If two sheaths share a number, the
            // first one wins.
            foreach (PartType bs in belongingSheathingParts)
            {
                var cur = rawBoard.ParsedSheaths.FirstOrDefault(x => bs.ElementNumber == x.Sheath.BeamCNCPartNumberOrId());
                if (cur != null)
                {
                    // The part's Length is overwritten with the sheath's own length on the board.
                    bs.Length = cur.Length.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

                    var position = new CoordinateSystemType();

                    var invertVal = cur.InvertX ? -1 : 1;
                    // X and Y offsets are written swapped, matching the swapped axes of the raw
                    // part's transformation.
                    position.ReferencePoint = new CoordinateType()
                    {
                        X = cur.YOffset.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision()),
                        Y = cur.XOffset.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision()),
                        Z = cur.ZOffset.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision())
                    };
                    // Turn90Deg is checked before Turn180Deg, so it wins if both are set.
                    // invertVal only flips the sign of the X vector. Example: with InvertX set and
                    // no turn, XVector is (0, -0.01, 0) and YVector is (-0.01, 0, 0).
                    if (cur.Turn90Deg)
                    {
                        position.XVector = new CoordinateType() { X = invertVal * 0.01, Y = 0, Z = 0 };
                        position.YVector = new CoordinateType() { X = 0, Y = 0.01, Z = 0 };
                    }
                    else if (cur.Turn180Deg)
                    {
                        position.XVector = new CoordinateType() { X = 0, Y = invertVal * -0.01, Z = 0 };
                        position.YVector = new CoordinateType() { X = 0.01, Y = 0, Z = 0 };
                    }
                    else
                    {
                        position.XVector = new CoordinateType() { X = 0, Y = invertVal * 0.01, Z = 0 };
                        position.YVector = new CoordinateType() { X = -0.01, Y = 0, Z = 0 };
                    }

                    rawPart.PartRefs.PartRef.Add(
                        new ReferenceType()
                        {
                            GUID = bs.ElementNumber.ToString(),
                            Position = position,
                        });

                    // A non-empty processing list on the part is kept, so the new operations are
                    // appended after it. A missing or empty one is replaced with a fresh list.
                    if (bs.Processings == null || bs.Processings.Items.IsEmpty())
                    {
                        bs.Processings = new ComponentTypeProcessings();
                        bs.Processings.Items = new List<ProcessingBaseType>();
                    }

                    // The outline is rebuilt from the sheath's extended profile, replacing any
                    // outline the part already had.
                    bs.Outlines = _partProcessingHelper.CreatePartProfileOutline(parsedHost, cur.ExtendedProfile, cur.BP, BooleanType.yes);

                    var q = _btlxCutsManager.CreateNestedSheathingSawCutOperations(parsedHost, layer, cur,
                        parsedHost.GetRoundingPrecision(), bs.Width);
                    if (q.IsNotEmpty())
                    {
                        bs.Processings.Items.AddRange(q);
                    }


                    // Tongue and groove joint operations depend on PartTrimmingInfo. This is
                    // separate from RawpartTrimmingInfo, which controls the raw part's own cuts
                    // above.
                    if (rawBoard.PartTrimmingInfo != null)
                    {
                        List<ProcessingBaseType> jointProcessings =_btlxCutsManager.CreateNestedSheathingTongueGrooveOperations(cur,
                                                                                parsedHost.GetRoundingPrecision());

                        bs.Processings.Items.AddRange(jointProcessings);
                    }


                    // Stock annotation and material overwrite whatever the part carried before.
                    bs.Annotation = rawBoard.Stock.Annotation;
                    bs.Material = rawBoard.Stock.MaterialID;
                    bs.MaterialType = rawBoard.Stock.MaterialType;
                }
            }

            return rawPart;
        }
    }
}
