/*
 * Lays out a rectangular grid of fixtures over a room's plan or over the face of one bounding
 * wall. It then either returns the grid points or places family instances, groups them and records
 * the group in the project. GetBoundingRectangleInfo and its wall variant derive the frame
 * (origin, xVec, yVec, Length, Width) from the smallest bounding rectangle of the space or the
 * wall face, and PreTrigger or SetInfo load that frame into this object. The many
 * expression-bodied properties turn the frame plus the spacing, count, edge-offset and rounding
 * settings into counts, spacings and start/end offsets; they are recomputed on every read, so
 * nothing is cached. SetInfo has to run before placement so that the fields and gridInfo agree,
 * and PlaceSubComponents then writes the derived values to each placed instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;
using System.Linq;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry.Polygons.Polygons;
using LanmeNo.Global;
using System;
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    public class VirtualGrid
    {
        /// <summary>
        /// Grid frame: every point is origin + xVec * offset along Length + yVec * offset along
        /// Width, so Length is measured along xVec and Width along yVec.
        /// </summary>
        public XYZ origin;
        public XYZ xVec;
        public XYZ yVec;
        /// <summary>
        /// When set, the rectangle is taken from the wall's face instead of the room plan. The
        /// origin height is then not replaced by Diffuser_Elevation, and points are pushed off the
        /// wall by Diffuser_Elevation and kept only where they face the wall.
        /// </summary>
        private bool _wallBased;
        private Document _doc;
        public SpatialElement _spatialElement;
        private Wall _wall;
        private FamilySymbol _fs;
        private GroupToGroupBinding _binding;
        private string _groupID;
        private bool calculate_Array_Distance;
        public bool orCU;
        private double tthrow;
        public bool useMulti;
        private double distance_Y;
        /// <summary>
        /// Middle_X and Middle_Y enter only the tests in X_Start_B and Y_Start_B, and Reverse_X and
        /// Reverse_Y only the start/end pairs; the lattice origin itself never moves because of
        /// them.
        /// </summary>
        public bool Reverse_Y;
        public bool Reverse_X;
        public bool Middle_Y;
        public bool Middle_X;
        /// <summary>
        /// Shared settings object: SetInfo copies from it and writes derived results back, and the
        /// placement code reads elevations and parameter names from it, so it must be set before
        /// PlaceSubComponents.
        /// </summary>
        public VirtualGridInfo _gridInfo;

        public bool WallBased
        {
            get => _wallBased;
            set => _wallBased = value;
        }
        public Wall Wall
        {
            get => _wall;
            set => _wall = value;
        }
        public GroupToGroupBinding Binding
        {
            get => _binding;
            set => _binding = value;
        }
        public string GroupID
        {
            get => _groupID;
            set => _groupID = value;
        }

        public LanmeNo.ElementUtils.WallUtils.WallEndType wallEnd = LanmeNo.ElementUtils.WallUtils.WallEndType.None;
        public VirtualGridType gridType = VirtualGridType.Return;
        public bool Use_Predefined_Number = true;
        /// <summary>
        /// Written to the throw parameter in place of Throw for Spacing and Sprinkler grids.
        /// </summary>
        private double spacing = 13.123359580039999;
        public double Diffuser_Elevation = 5.905511811018;
        public double Calculation_Elevation = 5.905511811018;
        public double Distances_Round_To = 0.1640419947505;
        private double width = 39.37007874012;
        private double length = 39.37007874012;
        public double Min_Distance_From_Wall = 3.2808398950099997;
        private double _defaultX = 1.6404199475049999;
        private double _defaultY = 1.6404199475049999;
        public double Air_Speed_in_Space = 0.8202099737541667;
        public int Number_X = 3;
        public int Number_Y = 3;
        private double distance_X = 13.123359580039999;
        /// <summary>
        /// Upper limits on the count per direction; the coordinate and placement methods cut
        /// X_Number_True and Y_Number_True down to these before sizing their arrays.
        /// </summary>
        private int _maximumCountX = GlobalParametersVG.VirtualGridMaxXYCount;
        private int _maximumCountY = GlobalParametersVG.VirtualGridMaxXYCount;

        /// <summary>
        /// Only stores the document, space, wall and family symbol; the frame stays unset until
        /// PreTrigger or SetInfo supplies origin and axes.
        /// </summary>
        public VirtualGrid(Document doc, SpatialElement space, Wall wall, FamilySymbol fs)
        {
            _doc = doc;
            _spatialElement = space;
            _wall = wall;
            _fs = fs;

            InitalizeDefaults(doc);
        }

        /// <summary>
        /// Only Throw and the two spacing distances depend on the document's display units; any
        /// other unit system leaves the fields as initialised.
        /// </summary>
        private void InitalizeDefaults(Document doc)
        {
            if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
            {
                Throw = 0;
                Distance_X = 13.123359580039999;
                Distance_Y = 13.123359580039999;
            }
            if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
            {
                Throw = 0;
                Distance_X = 10;
                Distance_Y = 10;
            }
        }
        public bool Calculate_Array_Distance
        {
            get => calculate_Array_Distance;
            set => calculate_Array_Distance = value;
        }
        public double Spacing
        {
            get => spacing;
            set => spacing = value;
        }
        public double Throw
        {
            get => tthrow;
            set => tthrow = value;
        }
        public double Width
        {
            get => width;
            set => width = value;
        }
        public double Length
        {
            get => length;
            set => length = value;
        }
        public double Default_X
        {
            get => _defaultX;
            set => _defaultX = value;
        }
        public double Default_Y
        {
            get => _defaultY;
            set => _defaultY = value;
        }
        public bool OrCU => Calculate_Array_Distance;
        /// <summary>
        /// Used for the comparisons in the formulas. The value is truncated toward zero to three
        /// decimals, nudged up to the next whole number only when it sits less than 0.001 below it,
        /// then rounded to five places. Example: 2.34567 becomes 2.345, because the gap to 3 is
        /// 0.655; 3.0 stays 3.
        /// </summary>
        public double Round(double value)
        {
            double result;
            result = (int)(value * 1000.0) / 1000.0;
            double temp = Math.Ceiling(result) - result;
            if (temp < 0.001)
            {
                result = result + temp;
            }

            return Math.Round(result, 5);
        }
        //---------------------- X --------------------------------
        public double X_End_Calc => Length - (X_Number_True - 1) * Dx_T - X_Start_Calc;
        public double X_Start_Calc => (Length - (X_Number_True - 1) * Dx_T) / 2;
        //---------------------- X --------------------------------
        public double X_End_B => Length - X_Start_B - (X_Number_True - 1) * Dx_True;
        /// <summary>
        /// X_End and X_Start pass Reverse_X to _if with X_Start_B and X_End_B as the two
        /// candidates, in opposite order, so the start and end offsets can trade places.
        /// </summary>
        public double X_End => FamilyFormulaCalcUtilities._if(Reverse_X, X_Start_B, X_End_B);
        /// <summary>
        /// The _if test is Round(End_X) above zero with Middle_X clear. The candidates are half of
        /// End_X, which equals the wall clearance because End_X is twice it, and the centred
        /// offset. With End_X 6 and the numbers above, the candidates are 3 and (40 - 30) / 2 = 5.
        /// </summary>
        public double X_Start_B => FamilyFormulaCalcUtilities._if(
            FamilyFormulaCalcUtilities._and(Round(End_X) > 0, FamilyFormulaCalcUtilities._not(Middle_X))
            , End_X / 2, (Length - (X_Number_True - 1) * Dx_True) / 2);
        public double X_Start => FamilyFormulaCalcUtilities._if(Reverse_X, X_End_B, X_Start_B);
        //---------------------- Y --------------------------------
        public double Y_End_B => Width - Y_Start_B - (Y_Number_True - 1) * Sy_True;
        public double Y_End => FamilyFormulaCalcUtilities._if(Reverse_Y, Y_Start_B, Y_End_B);
        public double Y_End_Calc => Width - (Y_Number_True - 1) * Sy_T - Y_Start_Calc;
        public double Y_Start_Calc => (Width - (Y_Number_True - 1) * Sy_T) / 2;
        /// <summary>
        /// Mirror of X_Start_B along the width, built from End_Y, Middle_Y and Sy_True.
        /// </summary>
        public double Y_Start_B => FamilyFormulaCalcUtilities._if(
            FamilyFormulaCalcUtilities._and(Round(End_Y) > 0, FamilyFormulaCalcUtilities._not(Middle_Y))
            , End_Y / 2, (Width - (Y_Number_True - 1) * Sy_True) / 2);
        public double Y_Start => FamilyFormulaCalcUtilities._if(Reverse_Y, Y_End_B, Y_Start_B);
        //---------------------- X --------------------------------
        public int NxC => gridType == VirtualGridType.Sprinkler ? (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, FamilyFormulaCalcUtilities._if((Round(Length / (X_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not((X1C > 0)), -1, 0))) < Round(Distance_X / 2)), 0, 0), 0) : (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, FamilyFormulaCalcUtilities._if((Round(Length / (X_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not((X1C > 0)), -1, 0))) < Round(Distance_X / 2)), 1, 0), 0);
        /// <summary>
        /// Tests whether the length left after X_help and the spans between X_number fixtures,
        /// after Round, is under Min_Distance_From_Wall; Calculate_Array_Distance is the outer
        /// test.
        /// </summary>
        public int Nx => (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, 0,
                                                             FamilyFormulaCalcUtilities._if(
                                                             Round((Length - X_help - (X_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(X1C > 0), -1, 0) - 1) * Dx_T) / (1)) < Min_Distance_From_Wall
                                                             , 1, 0));
        /// <summary>
        /// With Use_Predefined_Number the candidates are Number_X and X_number_max, tested on
        /// whether Number_X rounds above the maximum. Otherwise, under Calculate_Array_Distance,
        /// the value is X_number plus an _if term on Round(X_dist) &gt; 0 (candidates 1 and 0) and
        /// one on End_X not rounding above zero (candidates -1 and 0). Example: X_number 4, X_dist
        /// -2 and End_X 6 make both terms evaluate to 0.
        /// </summary>
        public int X_Number_T => (int)FamilyFormulaCalcUtilities._if(
                                                           Use_Predefined_Number,
                                                           FamilyFormulaCalcUtilities._if((Round(Number_X) > Round(X_number_max)), X_number_max, Number_X),

                                                           FamilyFormulaCalcUtilities._if(Calculate_Array_Distance,
                                                           X_number
                                                           + FamilyFormulaCalcUtilities._if(Round(X_dist) > 0, 1, 0)
                                                           + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(Round(End_X) > 0), -1, 0),
                                                           0));
        /// <summary>
        /// Count actually used for the layout. It shares the predefined branch with X_Number_T;
        /// otherwise Calculate_Array_Distance being clear is tested, with X_number_max and
        /// X_Number_T as candidates. Placement clamps it again to MaximumCountX.
        /// </summary>
        public int X_Number_True => (int)FamilyFormulaCalcUtilities._if(
                                                           Use_Predefined_Number,
                                                           FamilyFormulaCalcUtilities._if((Round(Number_X) > Round(X_number_max)), X_number_max, Number_X),
                                                           FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(Calculate_Array_Distance),
                                                           X_number_max,
                                                           X_Number_T
                                                           ));
        /// <summary>
        /// The raw spacing is either Length_C divided by X_Number_T less an _if term on End_X &gt;
        /// 0, or Dx_T. It is then snapped to the nearest multiple of Distances_Round_To_True with
        /// Math.Round's default to-even midpoint rule. Example: 34 / 3 = 11.333 with step 0.5 gives
        /// Math.Round(22.667) = 23, so 11.5. Because this is double division, a zero divisor yields
        /// infinity or NaN rather than an exception.
        /// </summary>
        public double Dx_True => Math.Round(FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, Length_C / (X_Number_T - FamilyFormulaCalcUtilities._if(End_X > 0, 1, 0)), Dx_T) / Distances_Round_To_True) * Distances_Round_To_True;
        //---------------------- Y --------------------------------
        public int NyC => gridType == VirtualGridType.Sprinkler ? (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, FamilyFormulaCalcUtilities._if((Round(Width / (Y_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not((Y1C > 0)), -1, 0))) < Round(Distance_Y / 2)), 0, 0), 0) : (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, FamilyFormulaCalcUtilities._if((Round(Width / (Y_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not((Y1C > 0)), -1, 0))) < Round(Distance_Y / 2)), 1, 0), 0);
        public int Ny => (int)FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, 0,
                                                             FamilyFormulaCalcUtilities._if(
                                                             Round((Width - Y_help - (Y_number + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(Y1C > 0), -1, 0) - 1) * Sy_T) / (1)) < Min_Distance_From_Wall
                                                             , 1, 0));
        /// <summary>
        /// Half of Width minus Y_dist; with Width 40 and Y_dist -2 the result is 21.
        /// </summary>
        public double Y1C => (Width - Y_dist) / 2;
        /// <summary>
        /// What is left of Width_C after Y_number - 1 spacings of Distance_Y and a further End_Y.
        /// Example: Width_C 34, Y_number 4, Distance_Y 10 and End_Y 6 give 34 - 30 - 6 = -2.
        /// </summary>
        public double Y_dist => Width_C - (Y_number - 1) * Distance_Y - End_Y;
        /// <summary>
        /// Estimated count across the width from Width_C / Distance_Y. The first _if test checks
        /// that quotient, plus a 0/1 term, against 2, with 1 as one candidate. The other candidate
        /// is the quotient plus an _if term on End_Y / Distance_Y, truncated by the int cast; for
        /// example 34 / 10 = 3.4 plus 1 truncates to 4.
        /// </summary>
        public int Y_number => (int)FamilyFormulaCalcUtilities._if(Round(Width_C / Distance_Y + FamilyFormulaCalcUtilities._if((Math.Round(Y_help / Distance_Y) > Round(Width_C / Distance_Y)), 0, 1)) < 2, 1, Width_C / Distance_Y + FamilyFormulaCalcUtilities._if((Math.Round(End_Y / Distance_Y) > Round(Width_C / Distance_Y)), 0, 1));
        /// <summary>
        /// Mirror of Y_number along the length; its first test compares Math.Round(X_help /
        /// Distance_X) with the unrounded Length_C / Distance_X, and X_help equals Length_C.
        /// </summary>
        public int X_number => (int)FamilyFormulaCalcUtilities._if(Round(Length_C / Distance_X + FamilyFormulaCalcUtilities._if((Math.Round(X_help / Distance_X) > Length_C / Distance_X), 0, 1)) < 2, 1, Length_C / Distance_X + FamilyFormulaCalcUtilities._if((Math.Round(End_X / Distance_X) > Round(Length_C / Distance_X)), 0, 1));
        /// <summary>
        /// Example: Length_C 34, X_number 4, Distance_X 10 and End_X 6 give 34 - 30 - 6 = -2.
        /// </summary>
        public double X_dist => Length_C - (X_number - 1) * Distance_X - End_X;
        public double X1C => (Length - X_dist) / 2;
        /// <summary>
        /// Twice the effective wall clearance. Default_X is raised to Min_Distance_From_Wall when
        /// it is non-negative and rounds below it, and is otherwise used as is, so a negative
        /// Default_X passes through. Example: Default_X 2 with a minimum of 3 gives 6, while
        /// Default_X 4 gives 8.
        /// </summary>
        public double End_X => ((DoubleUtilities.IsMoreOrEqual(this.Default_X, 0) && (Round(this.Default_X) < Round(Min_Distance_From_Wall))) ? Min_Distance_From_Wall : this.Default_X) * 2;
        public double End_Y => ((DoubleUtilities.IsMoreOrEqual(this.Default_Y, 0) && (Round(this.Default_Y) < Round(Min_Distance_From_Wall))) ? Min_Distance_From_Wall : this.Default_Y) * 2;
        /// <summary>
        /// Length_C and Width_C are the spans left for spacing once End_X or End_Y is removed;
        /// X_help and Y_help compute the same values.
        /// </summary>
        public double Length_C => Length - End_X;
        public double Width_C => Width - End_Y;
        /// <summary>
        /// Mirror of X_Number_True for the width, capped later by MaximumCountY.
        /// </summary>
        public int Y_Number_True => (int)FamilyFormulaCalcUtilities._if(
                                                           Use_Predefined_Number,
                                                           FamilyFormulaCalcUtilities._if((Round(Number_Y) > Round(Y_number_max)), Y_number_max, Number_Y),
                                                           FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(Calculate_Array_Distance),
                                                           Y_number_max,
                                                           Y_Number_T));

        public int Y_Number_T => (int)FamilyFormulaCalcUtilities._if(
                                                           Use_Predefined_Number,
                                                           FamilyFormulaCalcUtilities._if((Round(Number_Y) > Round(Y_number_max)), Y_number_max, Number_Y),
                                                           FamilyFormulaCalcUtilities._if(Calculate_Array_Distance,
                                                           Y_number
                                                           + FamilyFormulaCalcUtilities._if(Round(Y_dist) > 0, 1, 0)
                                                           + FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._not(Round(End_Y) > 0), -1, 0),
                                                           0));
        public double Sy_True => Math.Round(FamilyFormulaCalcUtilities._if(Calculate_Array_Distance, Width_C / (Y_Number_T - FamilyFormulaCalcUtilities._if(End_Y > 0, 1, 0)), Sy_T) / Distances_Round_To_True) * Distances_Round_To_True;
        //---------------------- General --------------------------------
        public double Dx_T => FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._and(Use_Predefined_Number, Calculate_Array_Distance), Length / Number_X, Distance_X);
        public double Sy_T => FamilyFormulaCalcUtilities._if(FamilyFormulaCalcUtilities._and(Use_Predefined_Number, Calculate_Array_Distance), Width / Number_Y, Distance_Y);
        /// <summary>
        /// Step used to snap spacings and as the throw floor; a zero or negative Distances_Round_To
        /// falls back to 1, so the snapping divisions stay finite.
        /// </summary>
        public double Distances_Round_To_True
        {
            get
            {
                if (Distances_Round_To > 0)
                {
                    return Distances_Round_To;
                }
                return 1;
            }
        }
        public double Calculated_Throw
        {
            get
            {
                double decimalInTermsOfft = 0.6561679790033333;
                // The candidate is Throw times the constant, divided by Air_Speed_in_Space, minus
                // the height of Diffuser_Elevation above Calculation_Elevation. The test is
                // whether that candidate, after Round, exceeds Distances_Round_To_True, which is
                // the other candidate. The two elevations start equal, so by default the height
                // term is zero, and with Throw 0 from InitalizeDefaults the candidate is 0.
                return FamilyFormulaCalcUtilities._if((Round(Throw * decimalInTermsOfft / (Air_Speed_in_Space) - (Diffuser_Elevation - Calculation_Elevation)) > Round(Distances_Round_To_True)),
                                                       Throw * decimalInTermsOfft / (Air_Speed_in_Space) - (Diffuser_Elevation - Calculation_Elevation),
                                                       Distances_Round_To_True);
            }
        }
        public double Distance_Y { get => distance_Y; set => distance_Y = value; }
        public double Distance_X
        {
            get => distance_X;
            set => distance_X = value;
        }
        /// <summary>
        /// Count across the width, never below 1 because of Math.Max. It is Math.Round of Y_help /
        /// Distance_Y plus an _if term comparing that rounded value with Round of the same quotient
        /// (candidates 0 and 1). For a quotient of 3.4, Math.Round gives 3, which is not above 3.4;
        /// for 3.6 it gives 4, which is above 3.6.
        /// </summary>
        public int Y_number_max => (int)Math.Max(1, (int)Math.Round(Y_help / Distance_Y) + FamilyFormulaCalcUtilities._if(Math.Round(Y_help / Distance_Y) > Round(Y_help / Distance_Y), 0, 1));

        public int X_number_max => (int)Math.Max(1, (int)Math.Round(X_help / Distance_X) + FamilyFormulaCalcUtilities._if(Math.Round(X_help / Distance_X) > Round(X_help / Distance_X), 0, 1));
        /// <summary>
        /// Same values as Width_C and Length_C, kept under separate names for the count formulas.
        /// </summary>
        public double Y_help => Width - End_Y;
        public double X_help => Length - End_X;
        public int MaximumCountX { get => _maximumCountX; set => _maximumCountX = value; }
        public int MaximumCountY { get => _maximumCountY; set => _maximumCountY = value; }
        public VirtualGridInfo GridInfo { get => _gridInfo; set => _gridInfo = value; }

        /// <summary>
        /// Creates one family instance per grid point that lies inside the space, then groups the
        /// instances under groupID and stores their ids in the project. It returns the first
        /// instance created. When no point falls inside the space, or when an exception is thrown,
        /// it shows a warning and returns null. Creating elements needs an open Revit transaction
        /// on doc.
        /// </summary>
        public FamilyInstance PlaceSubComponents(Document doc, FamilySymbol fs, string groupID = "", GroupToGroupBinding binding = null, bool useLevelElevation = true)
        {
            try
            {
                // Counts are capped by MaximumCountX and MaximumCountY before the arrays are
                // sized, so the loops never exceed those limits.
                int countX = X_Number_True;
                int countY = Y_Number_True;

                if (countX > MaximumCountX)
                {
                    countX = MaximumCountX;
                }
                if (countY > MaximumCountY)
                {
                    countY = MaximumCountY;
                }

                FamilyInstance[,] familyInstances = new FamilyInstance[countX, countY];
                List<InsertedElement> insertedElements = new List<InsertedElement>();
                XYZ[,] points = new XYZ[countX, countY];
                XYZ firstPoint = origin + (xVec * X_Start) + (yVec * Y_Start);
                points[0, 0] = firstPoint;

                Level level = GetLevelFromSpace(firstPoint);

                if (level != null && useLevelElevation)
                {
                    XYZ newPointWithElevationOfProjectPoint = new XYZ(origin.X, origin.Y, origin.Z + ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));
                    // For room grids only the Z of the shared origin field changes, and it is
                    // replaced rather than added to. It becomes Diffuser_Elevation plus the level
                    // elevation from GetElevationByProjectSurveyPoint, so repeated calls give the
                    // same origin, and later callers see the lifted origin.
                    if (!WallBased)
                    {
                        origin = new XYZ(origin.X, origin.Y, Diffuser_Elevation + ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));
                    }
                    firstPoint = origin + (xVec * X_Start) + (yVec * Y_Start);
                    points[0, 0] = firstPoint;
                    if (WallBased && this.Wall != null)
                    {
                        points[0, 0] = points[0, 0] + this.GetVectorFromWallToSpatialElement() * this.Diffuser_Elevation;
                        firstPoint = points[0, 0];
                    }


                }

                // Point (i, j) is firstPoint plus i steps of Dx_True along xVec and j steps of
                // Sy_True along yVec; with Dx_True 10, point (2, 0) lies 20 along xVec. Points
                // outside the space are nulled, leaving holes at those positions.
                for (int i = 0; i < countX; i++)
                {
                    for (int j = 0; j < countY; j++)
                    {
                        if (i != 0 || j != 0)
                        {
                            points[i, j] = firstPoint + (i * xVec * Dx_True) + (j * (yVec * Sy_True));
                        }
                        else
                        {
                            points[0, 0] = firstPoint;
                        }

                        // Without a spatial element no point counts as inside, so nothing is
                        // created.
                        bool isPointInSpace = false;
                        if (_spatialElement != null)
                        {
                            isPointInSpace = _spatialElement.IsPointInSpatialElement(points[i, j]);
                        }

                        // An inside point gets no instance when no level was found.
                        if (isPointInSpace)
                        {
                            if (level != null)
                            {
                                FamilyInstance fi = CreateFamilyInstanceUtils.NewFamilyInstance(doc, points[i, j], fs, (Element)level,
                                        level, StructuralType.NonStructural);
                                TransformationUtils.MoveElement(fi, XYZ.Zero, true);
                                (fi.Location as LocationPoint).Point = points[i, j];
                                TransformationUtils.MoveElement(fi, XYZ.Zero, true);
                                familyInstances[i, j] = fi;

                                // Column and row numbers are stored one-based, so the first
                                // instance is (1, 1).
                                insertedElements.Add(new InsertedElement(fi, points[i, j], i + 1, j + 1));
                            }


                        }
                        else
                        {
                            points[i, j] = null;
                            familyInstances[i, j] = null;
                        }
                    }
                }
                // The elevation and grouping steps index insertedElements[0], so they run only
                // when something was placed. A blank groupID gets a new GUID so that the group and
                // the saved id list share one key.
                if (insertedElements.Count > 0)
                {
                    SetElementElevationPatrameter(insertedElements);
                    if (string.IsNullOrWhiteSpace(groupID))
                    {
                        groupID = Guid.NewGuid().ToString();
                    }
                    RvtGroup.MakeGroupSubcomponents(insertedElements, groupID, _gridInfo, _spatialElement, binding, new LockedGroupExtendInfo());
                }
                // Runs after SetElementElevationPatrameter, so the Diffuser_Elevation written to
                // each instance is the offset just read back from the first instance.
                SetParametersForUpdatedElements(insertedElements);

                // The id list is stored and serialized even when nothing was placed, under the
                // groupID as passed in.
                GroupProjectInfoPersistence groupProjectInfoPersistence = new GroupProjectInfoPersistence(doc, true);
                groupProjectInfoPersistence.SetGroupIds(groupID, InsertedElement.ToElementIds(insertedElements));
                groupProjectInfoPersistence.Serialize();

                if (insertedElements.Count > 0)
                {
                    return insertedElements[0].Fi;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageAllVGSubComponentsOutOfSpace"), MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageUnexpectedErrorWithErrorMessage"), ex.ToString()), MessageBoxIcon.Warning);
            }
            return null;
        }

        /// <summary>
        /// Reads the free host offset of the first placed instance and stores it as both Offset and
        /// Diffuser_Elevation in _gridInfo. If that read fails, for example because the parameter
        /// or the list entry is missing, _gridInfo keeps its values.
        /// </summary>
        public void SetElementElevationPatrameter(List<InsertedElement> insertedElements)
        {
            try
            {
                this._gridInfo.Offset = ParameterUtilsAc.GetParameter(insertedElements[0].Fi, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).AsDouble();
                this._gridInfo.Diffuser_Elevation = this._gridInfo.Offset;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each parameter is written in its own try block, so a family lacking one parameter still
        /// gets the others; a null parameter is skipped by the null-conditional call.
        /// </summary>
        public void SetParametersForUpdatedElements(List<InsertedElement> insertedElements)
        {
            foreach (var item in insertedElements)
            {
                if (item?.Fi != null)
                {
                    try
                    {
                        // Air_Speed_in_Space comes from this object, while the elevations and
                        // throw values come from _gridInfo.
                        Parameter param = ParameterUtilsAc.GetParameter(item.Fi, "Air_Speed_in_Space");
                        param?.Set(Air_Speed_in_Space);
                    }
                    catch
                    {
                    }
                    try
                    {
                        Parameter param = ParameterUtilsAc.GetParameter(item.Fi, "Diffuser_Elevation");
                        param?.Set(_gridInfo.Diffuser_Elevation);
                    }
                    catch
                    {
                    }
                    try
                    {
                        Parameter param = ParameterUtilsAc.GetParameter(item.Fi, "Calculation_Elevation");
                        param?.Set(_gridInfo.Calculation_Elevation);
                    }
                    catch
                    {
                    }
                    try
                    {
                        Parameter param = ParameterUtilsAc.GetParameter(item.Fi, _gridInfo.CalculatedThrowParameterName);
                        param?.Set(_gridInfo.Calculated_Throw);
                    }
                    catch
                    {
                    }
                    // Return grids store Throw in the parameter named by ThrowParameterName, and
                    // Spacing and Sprinkler grids store Spacing there instead; any other grid type
                    // writes nothing to it.
                    try
                    {
                        if (gridType == VirtualGridType.Return)
                        {
                            Parameter param = ParameterUtilsAc.GetParameter(item.Fi, _gridInfo.ThrowParameterName);
                            param?.Set(Throw);
                        }
                        else if (gridType == VirtualGridType.Spacing || gridType == VirtualGridType.Sprinkler)
                        {
                            Parameter param = ParameterUtilsAc.GetParameter(item.Fi, _gridInfo.ThrowParameterName);
                            param?.Set(Spacing);
                        }
                    }
                    catch
                    {
                    }
                }

            }
        }

        /// <summary>
        /// Computes the grid points without creating anything. Points outside the space, and for
        /// wall-based grids points that do not face the wall, are null. For room grids it replaces
        /// the Z of origin in the same way as PlaceSubComponents when a level is found.
        /// </summary>
        public XYZ[,] CalculateCoordinates(bool useLevelElevation = true)
        {
            int countX = X_Number_True;
            int countY = Y_Number_True;
            if (countX > MaximumCountX)
            {
                countX = MaximumCountX;
            }
            if (countY > MaximumCountY)
            {
                countY = MaximumCountY;
            }
            XYZ[,] points = new XYZ[countX, countY];
            XYZ firstPoint = origin + (xVec * X_Start) + (yVec * Y_Start);
            points[0, 0] = firstPoint;

            Level level = GetLevelFromSpace(firstPoint);

            if (level != null && useLevelElevation)
            {
                // Wall-based grids keep the origin height taken from the wall rectangle.
                if (!WallBased)
                {
                    XYZ newPointWithElevationOfProjectPoint = new XYZ(origin.X, origin.Y, origin.Z + ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));
                    origin = new XYZ(origin.X, origin.Y, Diffuser_Elevation + ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));

                }
                firstPoint = origin + (xVec * X_Start);
                firstPoint = firstPoint + (yVec * Y_Start);
                points[0, 0] = firstPoint;
                // For wall grids the whole lattice is shifted off the wall by Diffuser_Elevation
                // along the normal from GetVectorFromWallToSpatialElement, so here
                // Diffuser_Elevation acts as a distance from the wall.
                if (WallBased && this.Wall != null)
                {
                    points[0, 0] = points[0, 0] + this.GetVectorFromWallToSpatialElement() * this.Diffuser_Elevation;
                    firstPoint = points[0, 0];
                    bool isPointInSpace = _spatialElement.IsPointInSpatialElement(firstPoint);
                }
            }

            for (int i = 0; i < countX; i++)
            {
                for (int j = 0; j < countY; j++)
                {
                    if (i != 0 || j != 0)
                    {
                        points[i, j] = firstPoint + (i * xVec * Dx_True) + (j * (yVec * Sy_True));
                    }
                    else
                    {
                        points[0, 0] = firstPoint;
                    }

                    bool isPointInSpace = false;
                    if (_spatialElement != null)
                    {
                        isPointInSpace = _spatialElement.IsPointInSpatialElement(points[i, j], true);
                        // A wall-based point is kept only when an unbounded line through it along
                        // the wall's Orientation meets the wall, that is, when it sits in front of
                        // the wall rather than beyond its ends.
                        if (WallBased & isPointInSpace)
                        {
                            if (IntersectionUtils.FindIntersectionsMethod(LineUtils.NewLineUnbound(points[i, j], this.Wall.Orientation), this.Wall).Count != 0)
                                isPointInSpace = true;
                            else
                                isPointInSpace = false;
                        }
                    }

                    if (!isPointInSpace)
                    {
                        points[i, j] = null;
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Same lattice as CalculateCoordinates but without the space containment test: every point
        /// is kept, except that wall-based grids still drop points whose line along the wall's
        /// Orientation misses the wall.
        /// </summary>
        public XYZ[,] CalculateCoordinatesNoSpacial(bool useLevelElevation = true)
        {
            int countX = X_Number_True;
            int countY = Y_Number_True;
            if (countX > MaximumCountX)
            {
                countX = MaximumCountX;
            }
            if (countY > MaximumCountY)
            {
                countY = MaximumCountY;
            }
            XYZ[,] points = new XYZ[countX, countY];
            XYZ firstPoint = origin + (xVec * X_Start) + (yVec * Y_Start);
            points[0, 0] = firstPoint;

            Level level = GetLevelFromSpace(firstPoint);

            if (level != null && useLevelElevation)
            {


                if (!WallBased)
                {
                    XYZ newPointWithElevationOfProjectPoint = new XYZ(origin.X, origin.Y,
                        origin.Z + ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));
                    origin = new XYZ(origin.X, origin.Y, Diffuser_Elevation +
                        ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation));

                }
                firstPoint = origin + (xVec * X_Start);
                firstPoint = firstPoint + (yVec * Y_Start);
                points[0, 0] = firstPoint;
                if (WallBased && this.Wall != null)
                {
                    points[0, 0] = points[0, 0] + this.GetVectorFromWallToSpatialElement() * this.Diffuser_Elevation;
                    firstPoint = points[0, 0];
                }
            }

            for (int i = 0; i < countX; i++)
            {
                for (int j = 0; j < countY; j++)
                {
                    if (i != 0 || j != 0)
                    {
                        points[i, j] = firstPoint + (i * xVec * Dx_True) + (j * (yVec * Sy_True));
                    }
                    else
                    {
                        points[0, 0] = firstPoint;
                    }

                    bool isPointInSpace = true;

                    if (WallBased & isPointInSpace)
                    {
                        if (IntersectionUtils.FindIntersectionsMethod(LineUtils.NewLineUnbound(points[i, j], this.Wall.Orientation), this.Wall).Count != 0)
                            isPointInSpace = true;
                        else
                            isPointInSpace = false;
                    }


                    if (!isPointInSpace)
                    {
                        points[i, j] = null;
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Prefers the space's own level and falls back to GetLevelByElevationOrNearest for the
        /// point's Z.
        /// </summary>
        public Level GetLevelFromSpace(XYZ firstPoint)
        {
            Level level = this._spatialElement.Level();
            if (level == null)
            {
                level = LevelUtils.GetLevelByElevationOrNearest(firstPoint.Z, true, _doc);
            }
            return level;
        }

        /// <summary>
        /// Turns the absolute Z of p into a height above the level, measured through
        /// GetElevationByProjectSurveyPoint. When GridInfo.Defaults exist, a height above the
        /// default Diffuser_Elevation is capped to it. A height at or below the default is replaced
        /// by the Z from SpecialGrid.GetElevationInSpace, again made relative to the level.
        /// Example: p.Z 12 over a level at 3 gives 9, and a default of 8 caps it to 8. Wall-based
        /// grids are left untouched.
        /// </summary>
        public void RecalculateDiffuserElevation(XYZ p)
        {
            if (!WallBased)
            {
                Level level = GetLevelFromSpace(p);
                double d = p.Z - ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation);
                this.Diffuser_Elevation = d;
                if (this.GridInfo.Defaults != null)
                {
                    if (this.Diffuser_Elevation > this.GridInfo.Defaults.Diffuser_Elevation)
                    {
                        this.Diffuser_Elevation = this.GridInfo.Defaults.Diffuser_Elevation;
                    }
                    else
                    {
                        XYZ valEleMin = SpecialGrid.GetElevationInSpace(this._spatialElement, new XYZ(0, 0, Diffuser_Elevation));
                        this.Diffuser_Elevation = valEleMin.Z - ProjectBasePointUtils.GetElevationByProjectSurveyPoint(level.Document, level.Elevation);
                    }
                }
            }
        }
        /// <summary>
        /// Copies every setting from gridInfo, then writes the derived offsets, counts, spacings
        /// and Calculated_Throw back into it. The write-back has to follow the copy because those
        /// properties read the copied fields. Throw is copied only for Return grids, and Middle_X
        /// and Middle_Y are not taken from gridInfo, so they keep their current values.
        /// </summary>
        public void SetInfo(VirtualGridInfo gridInfo)
        {
            _gridInfo = gridInfo;
            this.gridType = gridInfo.GridType;
            if (gridType == VirtualGridType.Return)
            {
                this.Throw = gridInfo.Throw;
            }
            this.Spacing = gridInfo.Spacing;
            this.Diffuser_Elevation = gridInfo.Diffuser_Elevation;
            this.Calculation_Elevation = gridInfo.Calculation_Elevation;
            this.Distances_Round_To = gridInfo.Distances_Round_To;
            this.Width = gridInfo.Width;
            this.Length = gridInfo.Length;
            this.Min_Distance_From_Wall = gridInfo.Min_Distance_From_Wall;
            this.Default_X = gridInfo.Default_X;
            this.Default_Y = gridInfo.Default_Y;
            this.Number_X = gridInfo.Number_X;
            this.Number_Y = gridInfo.Number_Y;
            this.MaximumCountX = gridInfo.MaximumCountX;
            this.MaximumCountY = gridInfo.MaximumCountY;
            this.Use_Predefined_Number = gridInfo.Use_Predefined_Number;
            this.Calculate_Array_Distance = gridInfo.Calculate_Array_Distance;
            this.Reverse_X = gridInfo.Reverse_X;
            this.Reverse_Y = gridInfo.Reverse_Y;
            this.Air_Speed_in_Space = gridInfo.Air_Speed_in_Space;
            this.origin = gridInfo.Origin;
            this.xVec = gridInfo.XVec;
            this.yVec = gridInfo.YVec;
            this.Distance_X = gridInfo.Distance_X;
            this.Distance_Y = gridInfo.Distance_Y;

            _gridInfo.X_Start = this.X_Start;
            _gridInfo.X_End = this.X_End;
            _gridInfo.Y_Start = this.Y_Start;
            _gridInfo.Y_End = this.Y_End;
            _gridInfo.Calculated_Throw = Calculated_Throw;

            _gridInfo.X_Number_True = X_Number_True;
            _gridInfo.Y_Number_True = Y_Number_True;
            _gridInfo.Dx_True = Dx_True;
            _gridInfo.Sy_True = Sy_True;

        }

        /// <summary>
        /// Loads the bounding-rectangle frame straight into this object's origin, axes and sizes,
        /// replacing whatever SetInfo copied.
        /// </summary>
        public void PreTrigger(Document doc)
        {
            XYZ xCornerOnEdge;
            XYZ lengthVec;
            XYZ widthVec;
            double lengthOfGrid;
            double widthOfGrid;
            GetBoundingRectangleInfo(doc, out xCornerOnEdge, out lengthVec,
                out widthVec, out lengthOfGrid, out widthOfGrid);

            this.origin = xCornerOnEdge;
            this.xVec = lengthVec;
            this.yVec = widthVec;
            this.Width = widthOfGrid;
            this.Length = lengthOfGrid;
        }

        /// <summary>
        /// Writes the same frame into gridInfo instead, with the room or wall path chosen by
        /// WallBased; the variant below always takes the wall path.
        /// </summary>
        public void CalculateBoundingRectangle(Document doc, VirtualGridInfo gridInfo)
        {
            gridInfo.WallBased = this.WallBased;

            XYZ xCornerOnEdge;
            XYZ lengthVec;
            XYZ widthVec;
            double lengthOfGrid;
            double widthOfGrid;
            GetBoundingRectangleInfo(doc, out xCornerOnEdge, out lengthVec,
                out widthVec, out lengthOfGrid, out widthOfGrid);

            gridInfo.Origin = xCornerOnEdge;
            gridInfo.XVec = lengthVec;
            gridInfo.YVec = widthVec;
            gridInfo.Width = widthOfGrid;
            gridInfo.Length = lengthOfGrid;
        }

        public void CalculateBoundingRectangleWall(Document doc, VirtualGridInfo gridInfo)
        {
            gridInfo.WallBased = this.WallBased;

            XYZ xCornerOnEdge;
            XYZ lengthVec;
            XYZ widthVec;
            double lengthOfGrid;
            double widthOfGrid;
            GetBoundingRectangleInfoWall(doc, out xCornerOnEdge, out lengthVec,
                out widthVec, out lengthOfGrid, out widthOfGrid);

            gridInfo.Origin = xCornerOnEdge;
            gridInfo.XVec = lengthVec;
            gridInfo.YVec = widthVec;
            gridInfo.Width = widthOfGrid;
            gridInfo.Length = lengthOfGrid;
        }

        /// <summary>
        /// Builds the grid frame on the wall face. The wall-bounded faces of the space are
        /// collected, laid flat, reduced to a convex hull and enclosed in the smallest bounding
        /// rectangle, whose corners are then turned back into model space. The edge nearest the
        /// wall curve sets the length direction, and the lowest rectangle Z sets the corner height.
        /// </summary>
        private void GetBoundingRectangleInfoWall(Document doc, out XYZ xCornerOnEdge, out XYZ lengthVector,
                                   out XYZ widthVector, out double lengthOfGrid, out double widthOfGrid)
        {
            List<XYZ> points = WALL_getSpaceBoundingpoints(this._spatialElement, this._wall);
            List<XYZ> outlinePoints = new List<XYZ>();

            // Shared face edges and faces added once per matching subface produce repeated points;
            // EqualsXYZ removes them before the hull.
            foreach (XYZ point in points)
            {
                if (!outlinePoints.Any(x => PolygonXYZManager.XYZComparer.EqualsXYZ(x, point)))
                {
                    outlinePoints.Add(point);
                }
            }

            // A quarter turn about the wall curve's direction, pivoting on the lowest point, lays
            // a vertical face flat so the planar hull and rectangle steps apply; t.Inverse undoes
            // the turn afterwards. Ordering by Z throws when no face points were found.
            Transform t = Transform.CreateRotationAtPoint(this._wall.GetLocationCurveCurve().GetVectorOfCurve(), Math.PI / 2, outlinePoints.OrderBy(x => (x.Z)).First());
            List<XYZ> flatPoints = new List<XYZ>();
            foreach (XYZ point in outlinePoints)
                flatPoints.Add(t.OfPoint(point));
            outlinePoints = flatPoints;


            outlinePoints = LanmeNo.Geometry.Polygons.Polygons.PolygonXYZ.MakeConvexHull(outlinePoints);

            List<XYZ> pointsForEdge = new List<XYZ>();

            if (this._wall != null)
            {
                Curve wallCurve = this._wall.GetLocationCurveCurve();
                var wallInstance = DocumentInfo.GetDocumentInstance(doc, this._wall.Document);
                if (wallInstance != null)
                {
                    try
                    {
                        wallCurve = wallCurve.CreateTransformed(wallInstance.GetTransform());
                    }
                    catch
                    { }
                }
                // Hull points are ordered by distance to the wall's location curve, or to the arc
                // midpoint for cyclic curves, and the two nearest define the edge the rectangle is
                // aligned to.
                if (wallCurve.IsCyclic == false)
                {
                    pointsForEdge = (from x in (from point in outlinePoints let distance = wallCurve.Distance(point) select new { point = point, distance }) orderby x.distance select x.point).ToList();
                }
                else
                {
                    Arc arc = wallCurve as Arc;
                    if (arc != null)
                    {
                        var p = arc.Evaluate(0.5, true);
                        pointsForEdge = (from x in (from point in outlinePoints let distance = p.DistanceTo(point) select new { point = point, distance }) orderby x.distance select x.point).ToList();
                    }
                }
            }
            else
            {
                pointsForEdge = outlinePoints;
            }
            var polygon = new PolygonXYZ(outlinePoints.ToArray());
            polygon.ZCoord = points[0].Z;

            polygon.neededPoint1 = pointsForEdge[0];
            polygon.neededPoint2 = pointsForEdge[1];
            var line = LineUtils.NewLineUnbound(pointsForEdge[0], VectorUtils.GetVector(pointsForEdge[0], pointsForEdge[1]));
            polygon.edge = line;
            // Clockwise hulls are reversed, so FindSmallestBoundingRectangle always receives
            // counter-clockwise points.
            if (polygon.PolygonIsOrientedClockwise())
            {
                Array.Reverse(polygon.Points);
            }

            outlinePoints = polygon.FindSmallestBoundingRectangle().ToList();
            XYZ xTempStart = XYZ.Zero;
            XYZ xTempEnd = XYZ.Zero;
            polygon.GetEdgePoints(out xTempStart, out xTempEnd);


            List<XYZ> modelPoints = new List<XYZ>();
            foreach (XYZ point in outlinePoints)
                modelPoints.Add(t.Inverse.OfPoint(point));
            outlinePoints = modelPoints;

            xTempStart = t.Inverse.OfPoint(xTempStart);
            xTempEnd = t.Inverse.OfPoint(xTempEnd);

            // Of the two edge corners, the one with the smaller X, then the smaller Y, becomes the
            // origin, so the start does not depend on hull order.
            var orderedCorners = (from x in new List<XYZ> { xTempStart, xTempEnd } orderby x.X, x.Y select x).ToList();

            xCornerOnEdge = orderedCorners[0];
            var otherCornerOnEdge = orderedCorners[1];


            // The rectangle corner farthest from the other edge corner is its diagonal opposite,
            // which is the corner next to the origin across the width. Example: corners (0,0),
            // (10,0), (10,4), (0,4) with the edge (0,0)-(10,0) give (0,4) and a width of 4.
            orderedCorners = (from item in outlinePoints
                     let point = item
                     let distance = point.DistanceTo(otherCornerOnEdge)
                     orderby distance descending
                     select point).ToList();

            XYZ xCornerOtherEdgeCandidateOne = orderedCorners[0];
            lengthVector = VectorUtils.GetVector(xCornerOnEdge, otherCornerOnEdge);
            widthVector = VectorUtils.GetVector(xCornerOnEdge, xCornerOtherEdgeCandidateOne);
            lengthOfGrid = xCornerOnEdge.DistanceTo(otherCornerOnEdge);
            widthOfGrid = xCornerOnEdge.DistanceTo(xCornerOtherEdgeCandidateOne);
            XYZ azvik = SpecialGrid.GetCeilingOrDefault(doc, _spatialElement);
            azvik = XYZ.Zero;
            XYZ topWallPoint1 = XYZ.Zero;
            double minErr = double.MaxValue;

            // The lowest Z among the rectangle corners becomes the height of the two edge corners;
            // the width corner keeps its own Z.
            foreach (var item in outlinePoints)
            {
                if (item?.Z < minErr)
                {
                    minErr = item.Z;
                    topWallPoint1 = item;
                }
            }
            azvik = topWallPoint1;
            xCornerOnEdge = new XYZ(xCornerOnEdge.X, xCornerOnEdge.Y, azvik.Z);
            otherCornerOnEdge = new XYZ(otherCornerOnEdge.X, otherCornerOnEdge.Y, azvik.Z);
            xCornerOtherEdgeCandidateOne = new XYZ(xCornerOtherEdgeCandidateOne.X, xCornerOtherEdgeCandidateOne.Y, xCornerOtherEdgeCandidateOne.Z);

            // When a point one unit off the origin or off the edge midpoint, along widthVector ×
            // lengthVector, is inside the space, the origin moves to the far edge corner and
            // lengthVector is reversed, which also flips that cross product.
            if (NewMethod(xCornerOnEdge, lengthVector, widthVector, lengthOfGrid))
            {
                xCornerOnEdge = otherCornerOnEdge;
                lengthVector = lengthVector.Negate();
            }
        }

        /// <summary>
        /// The midpoint probe is (2·origin + lengthVector·lengthOfGrid) / 2, which is the origin
        /// plus half the edge, offset one unit along the cross product.
        /// </summary>
        public bool NewMethod(XYZ xCornerOnEdge, XYZ lengthVector, XYZ widthVector, double lengthOfGrid)
        {
            return this._spatialElement.IsPointInSpatialElement(xCornerOnEdge + widthVector.CrossProduct(lengthVector) * 1) ||
                              this._spatialElement.IsPointInSpatialElement((xCornerOnEdge + xCornerOnEdge + lengthVector * lengthOfGrid) / 2 + widthVector.CrossProduct(lengthVector) * 1);
        }

        /// <summary>
        /// Probes the start, middle and end of the length edge, each offset along vec by offset,
        /// and returns true at the first probe inside the space; an exception gives false.
        /// </summary>
        public bool IsPointInSpaceInStartMidlleOrEnd(XYZ vec, double offset)
        {
            try
            {
                if (this._spatialElement.IsPointInSpatialElement(this.origin + vec * offset))
                {
                    return true;
                }
                else if (this._spatialElement.IsPointInSpatialElement((this.origin + origin + this.xVec * this.length) / 2 + vec * offset))
                {
                    return true;
                }
                else if (this._spatialElement.IsPointInSpatialElement(this.origin + this.xVec * this.length + vec * offset))
                {
                    return true;
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Picks the normal yVec × xVec or its negation, whichever has a probe one unit from the
        /// start, middle or end of the edge inside the space. If neither side hits, the negated
        /// normal is returned anyway; null comes back only when an axis is missing or a call
        /// throws.
        /// </summary>
        public XYZ GetVectorFromWallToSpatialElement()
        {
            try
            {
                if (this.yVec != null && this.xVec != null)
                {
                    var vec = this.yVec.CrossProduct(this.xVec);
                    if (this._spatialElement.IsPointInSpatialElement(this.origin + vec * 1))
                    {
                        return vec;
                    }
                    else if (this._spatialElement.IsPointInSpatialElement((this.origin + origin + this.xVec * this.length) / 2 + vec * 1))
                    {
                        return vec;
                    }
                    else if (this._spatialElement.IsPointInSpatialElement(this.origin + this.xVec * this.length + vec * 1))
                    {
                        return vec;
                    }
                    else
                    {
                        vec = vec.Negate();
                        if (this._spatialElement.IsPointInSpatialElement(this.origin + vec * 1))
                        {
                            return vec;
                        }
                        else if (this._spatialElement.IsPointInSpatialElement((this.origin + origin + this.xVec * this.length) / 2 + vec * 1))
                        {
                            return vec;
                        }
                        else if (this._spatialElement.IsPointInSpatialElement(this.origin + this.xVec * this.length + vec * 1))
                        {
                            return vec;
                        }
                        else
                        {
                            return vec;
                        }
                    }
                }

            }
            catch { }
            return null;
        }
        /// <summary>
        /// Collects edge points of every face of the space's computed solid that has a boundary
        /// subface belonging to the wall, matched by host id or linked id. A face is added once per
        /// matching subface. A failure or an absence of matches returns an empty list.
        /// </summary>
        public static List<XYZ> WALL_getSpaceBoundingpoints(SpatialElement spatialElement, Wall wall)
        {
            List<XYZ> list = new List<XYZ>();

            try
            {
                SpatialElementGeometryResults results = new SpatialElementGeometryCalculator(spatialElement.Document).CalculateSpatialElementGeometry(spatialElement);
                Solid solid = results.GetGeometry();
                List<Face> faceList = new List<Face>();
                foreach (Face face in solid.Faces)
                {
                    IList<SpatialElementBoundarySubface> faceInfo = results.GetBoundaryFaceInfo(face);
                    foreach (SpatialElementBoundarySubface subface in faceInfo)
                    {
                        LinkElementId idGeometry = subface.SpatialBoundaryElement;
                        if (idGeometry.HostElementId == wall.Id)
                        {
                            faceList.Add(face);
                            Face frr = subface.GetBoundingElementFace();
                        }
                        else
                        {
                            if (idGeometry.LinkedElementId != null && idGeometry.LinkedElementId == wall.Id)
                            {
                                faceList.Add(face);
                            }
                        }

                    }
                }

                if (faceList.Count > 0)
                {
                    foreach (var item in faceList)
                    {
                        list.AddRange(FaceUtils.GetPointsOfFaceEadges(item));
                    }

                    return list;
                }
            }
            catch (Exception)
            {

            }
            return list;

        }
        /// <summary>
        /// Room version: the convex hull of the space boundary is fitted with its smallest bounding
        /// rectangle, aligned to the edge nearest the given wall or, without a wall, to the first
        /// two hull points. Corner height comes from SpecialGrid.GetCeilingOrDefault, and
        /// wall-based grids are handed to the wall variant.
        /// </summary>
        private void GetBoundingRectangleInfo(Document doc, out XYZ xCornerOnEdge, out XYZ lengthVector,
                                                       out XYZ widthVector, out double lengthOfGrid, out double widthOfGrid)
        {

            if (this.WallBased == true)
            {
                GetBoundingRectangleInfoWall(doc, out xCornerOnEdge, out lengthVector,
                 out widthVector, out lengthOfGrid, out widthOfGrid);
                return;
            }

            List<XYZ> points = this._spatialElement.GetBoundryPoints();
            points = PolygonXYZ.MakeConvexHull(points);

            List<XYZ> pointsForEdge = new List<XYZ>();
            if (this._wall != null)
            {
                Curve wallCurve = this._wall.GetLocationCurveCurve();
                var wallInstance = DocumentInfo.GetDocumentInstance(doc, this._wall.Document);
                if (wallInstance != null)
                {
                    try
                    {
                        wallCurve = wallCurve.CreateTransformed(wallInstance.GetTransform());
                    }
                    catch
                    { }
                }
                if (wallCurve.IsCyclic == false)
                {
                    pointsForEdge = (from x in (from point in points let distance = wallCurve.Distance(point) select new { point = point, distance }) orderby x.distance select x.point).ToList();
                }
                else
                {
                    Arc arc = wallCurve as Arc;
                    if (arc != null)
                    {
                        var p = arc.Evaluate(0.5, true);
                        pointsForEdge = (from x in (from point in points let distance = p.DistanceTo(point) select new { point = point, distance }) orderby x.distance select x.point).ToList();
                    }
                }
            }
            else
            {
                // Without a wall, the hull order alone decides the reference edge.
                pointsForEdge = points;
            }

            var polygon = new PolygonXYZ(points.ToArray());
            polygon.ZCoord = this._spatialElement.GetLocationPointPoint().Z;
            polygon.neededPoint1 = pointsForEdge[0];
            polygon.neededPoint2 = pointsForEdge[1];
            var line = LineUtils.NewLineUnbound(pointsForEdge[0], VectorUtils.GetVector(pointsForEdge[0], pointsForEdge[1]));
            polygon.edge = line;
            if (polygon.PolygonIsOrientedClockwise())
            {
                Array.Reverse(polygon.Points);
            }

            points = polygon.FindSmallestBoundingRectangle().ToList();
            XYZ xTempStart = XYZ.Zero;
            XYZ xTempEnd = XYZ.Zero;
            polygon.GetEdgePoints(out xTempStart, out xTempEnd);


            var orderedCorners = (from x in new List<XYZ> { xTempStart, xTempEnd } orderby x.X, x.Y select x).ToList();

            xCornerOnEdge = orderedCorners[0];
            var otherCornerOnEdge = orderedCorners[1];
            // The same diagonal rule as in the wall variant picks the corner that fixes the width.
            orderedCorners = (from item in points
                     let point = item
                     let distance = point.DistanceTo(otherCornerOnEdge)
                     orderby distance descending
                     select point).ToList();
            XYZ xCornerOtherEdgeCandidateOne = orderedCorners[0];
            lengthVector = VectorUtils.GetVector(xCornerOnEdge, otherCornerOnEdge);
            widthVector = VectorUtils.GetVector(xCornerOnEdge, xCornerOtherEdgeCandidateOne);
            lengthOfGrid = xCornerOnEdge.DistanceTo(otherCornerOnEdge);
            widthOfGrid = xCornerOnEdge.DistanceTo(xCornerOtherEdgeCandidateOne);
            XYZ ceilingOrDefault = SpecialGrid.GetCeilingOrDefault(doc, this._spatialElement);
            xCornerOnEdge = new XYZ(xCornerOnEdge.X, xCornerOnEdge.Y, ceilingOrDefault.Z);
            otherCornerOnEdge = new XYZ(otherCornerOnEdge.X, otherCornerOnEdge.Y, ceilingOrDefault.Z);
            xCornerOtherEdgeCandidateOne = new XYZ(xCornerOtherEdgeCandidateOne.X, xCornerOtherEdgeCandidateOne.Y, xCornerOtherEdgeCandidateOne.Z);
            // AngleOnPlaneTo measures from widthVector to lengthVector about Z in the range 0 to
            // 2π, so perpendicular axes give about π/2 or 3π/2, and 1.6 separates the two.
            // Flipping the π/2 case leaves yVec as xVec turned 90° counter-clockwise in plan. For
            // example, width (0,1) and length (1,0) measure 3π/2 and stay as they are.
            if (widthVector.AngleOnPlaneTo(lengthVector, XYZ.BasisZ) < 1.6)
            {
                xCornerOnEdge = otherCornerOnEdge;
                lengthVector = lengthVector.Negate();
            }

        }
    }
}
