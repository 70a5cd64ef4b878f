/*
 * Works out, for two walls meeting at a join, which layer of the other wall each layer of the
 * current wall runs up to. It uses a grid whose rows are one wall's layers and whose columns are
 * the other wall's layers, and each cell holds a row-side and a column-side LayerConnectionState.
 * A resolve pass visits layers by material function from Structure to Finish2, and for each
 * function handles the core rows or columns first and then those toward each face; ConnectRow and
 * ConnectColumn walk a layer's cells, marking Pass where it runs on, Connects where it stops, and
 * AlreadyOccupied on cells of the other direction it has crossed. Later walks read the marks left
 * by earlier ones, so the order of these passes shapes the result, and a final step joins each
 * all-pass row with each all-pass column. The two public Get methods run the resolution themselves
 * on the shared cells, then read the marks along the current layer's row or column; any exception
 * makes them return the layer they were given.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    /// <summary>
    /// Cells are changed in place and never reset, so a second Get call resolves again on top of
    /// the marks left by the first.
    /// </summary>
    public class JoinTable
    {
        /// <summary>
        /// Row r's layer is read from _table[r, 0].RowLayer and column c's layer from _table[0,
        /// c].ColumnLayer, so every cell in a row is taken to share one RowLayer and every cell in
        /// a column one ColumnLayer.
        /// </summary>
        private JoinTableCell[,] _table;

        /// <summary>
        /// Read only by Resolve: true makes each function resolve rows before columns, false
        /// columns before rows.
        /// </summary>
        private bool _currentWallIsLInLJoin;

        /// <summary>
        /// The array is kept by reference, so the caller's cells receive every mark made here.
        /// </summary>
        public JoinTable(JoinTableCell[,] table, bool currentWallIsLInLJoin)
        {
            _currentWallIsLInLJoin = currentWallIsLInLJoin;
            _table = table;
        }

        /// <summary>
        /// Expects the current wall's layers on the rows. Example: for a matched row whose
        /// RowConnections are Pass, Pass, Connects, the walk remembers columns 0 and 1 and returns
        /// column 2's layer; for Pass, None it returns column 0's layer; if no row matches, the
        /// input layer comes back unchanged.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallLayer)
        {
            try
            {
                // Must run before the walk below, which only reads the marks it leaves.
                Resolve();
                Print();
                // Rows are searched from index 0 and the first match is used.
                for (int i = 0; i < _table.GetLength(0); i++)
                {
                    // Real layers match by LayerId and virtual rows only through EqualsTo; a
                    // virtual current layer can only match a virtual row.
                    if ((_table[i, 0].RowLayer.Layer.LayerId == currentWallLayer.Layer.LayerId
                     && !_table[i, 0].RowLayer.IsVirtualLayer() && !currentWallLayer.IsVirtualLayer())
                     || (_table[i, 0].RowLayer.IsVirtualLayer() && _table[i, 0].RowLayer.EqualsTo(currentWallLayer)))
                    {
                        // Starting value, so a None in the very first cell yields column 0's
                        // layer.
                        var connectedLayer = _table[i, 0].ColumnLayer;
                        for (int col = 0; col < _table.GetLength(1); col++)
                        {
                            var cell = _table[i, col];
                            if (cell.RowConnection == LayerConnectionState.Pass)
                            {
                                connectedLayer = cell.ColumnLayer;
                            }
                            else if (cell.RowConnection == LayerConnectionState.Connects)
                            {
                                return cell.ColumnLayer;
                            }
                            else if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                            {
                                // The predicate fails only when some cell of this column has
                                // ColumnConnection Connects, meaning that column already ends on
                                // another row; the layer then stops at the last column it passed
                                // instead of taking this one.
                                if (!AllColumnCellsPassesPredicate(col, c => !(c.ColumnConnection == LayerConnectionState.Connects)))
                                {
                                    return connectedLayer;
                                }
                                connectedLayer = cell.ColumnLayer;
                            }
                            else
                            {
                                // None ends the walk at the last column passed.
                                return connectedLayer;
                            }
                        }
                        // The whole row was passed or entered without a Connects, so the last
                        // remembered column is the answer.
                        return connectedLayer;
                    }
                }
            }
            catch
            {
                
            }
            
            // Reached when no row matches or when resolution or the walk throws; cells marked
            // before an exception keep their marks.
            return currentWallLayer;
        }

        /// <summary>
        /// Mirror of GetConnectedLayer for the case where the current wall's layers sit on the
        /// columns: it always resolves rows first, marks row 0 through FillInTableByRow, then walks
        /// down the matching column reading ColumnConnection. Unlike the row walk, a None cell here
        /// does not stop the walk but makes that row the new candidate.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayerCurrentWallIsInColumnLisInRow(CompoundStructureLayerInfo currentWallLayer)
        {
            try
            {
                ResolveCurrentWallIsInColumnLisInRow();
                Print();
                // Runs after the resolve so it sees the final marks of row 0.
                FillInTableByRow();
                for (int i = 0; i < _table.GetLength(1); i++)
                {
                    if ((_table[0, i].ColumnLayer.Layer.LayerId == currentWallLayer.Layer.LayerId
                     && !_table[0, i].ColumnLayer.IsVirtualLayer() && !currentWallLayer.IsVirtualLayer())
                     || (_table[0, i].ColumnLayer.IsVirtualLayer() && _table[0, i].ColumnLayer.EqualsTo(currentWallLayer)))
                    {
                        var connectedLayer = _table[0, i].RowLayer;
                        for (int row = 0; row < _table.GetLength(0); row++)
                        {
                            var cell = _table[row, i];
                            if (cell.ColumnConnection == LayerConnectionState.Pass)
                            {
                                connectedLayer = cell.RowLayer;
                            }
                            else if (cell.ColumnConnection == LayerConnectionState.Connects)
                            {
                                return cell.RowLayer;
                            }
                            else if (cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                            {
                                // In the first column an AlreadyOccupied cell stops at the
                                // previous candidate; in any other column the occupied cell's own
                                // row is returned.
                                if (i == 0)
                                {
                                    return connectedLayer;
                                }
                                return cell.RowLayer;
                            }
                            else
                            {
                                // Example: ColumnConnections None, None, Connects return row 2's
                                // layer; a column holding only None, None returns row 1's layer.
                                connectedLayer = cell.RowLayer;
                            }
                        }
                        return connectedLayer;
                    }
                }
            }
            catch
            {
                
            }
            
            return currentWallLayer;
        }

        /// <summary>
        /// Метод помечает соединение колонны в первой строке таблицы по результатам прохода строки
        /// </summary>
        private void FillInTableByRow()
        {
            // Every branch of the inner walk ends in a return, and so does the code after it, so
            // only row 0 is ever walked.
            for (int row = 0; row < _table.GetLength(0); row++)
            {
                var currentCell = _table[row, 0];
                // Tracks the last cell the row ran through; it starts at the first cell, so if
                // that cell is None it is the one marked.
                var prevRowCell = currentCell;
                for (int col = 0; col < _table.GetLength(1); col++)
                {
                    var cell = _table[row, col];
                    if (cell.RowConnection == LayerConnectionState.Pass)
                    {
                        prevRowCell = cell;
                    }
                    else if (cell.RowConnection == LayerConnectionState.Connects)
                    {
                        cell.ColumnConnection = LayerConnectionState.Connects;
                        return;
                    }
                    else if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                    {
                        // Stepping into an occupied cell is allowed only while no cell of its
                        // column has ColumnConnection Connects; otherwise the row ends on the
                        // previous cell.
                        if (AllColumnCellsPassesPredicate(col, cell => !(cell.ColumnConnection == LayerConnectionState.Connects)))
                        {
                            prevRowCell = cell;
                        }
                        else
                        {
                            // Only ColumnConnection is set; the row side of that cell keeps its
                            // state.
                            prevRowCell.ColumnConnection = LayerConnectionState.Connects;
                            return;
                        }
                    }
                    else
                    {
                        prevRowCell.ColumnConnection = LayerConnectionState.Connects;
                        return;
                    }
                }
                // The whole row was passed, so the last cell passed through becomes the end.
                prevRowCell.ColumnConnection = LayerConnectionState.Connects;
                return;
            }
        }

        /// <summary>
        /// Builds a one-letter code for the row side and the column side of each cell, walking
        /// columns from last to first.
        /// </summary>
        private void Print()
        {
            for (int i = 0; i < _table.GetLength(0); i++)
            {
                for (int j = _table.GetLength(1) - 1; j >= 0; j--)
                {
                    GetCode(i, j, true);
                    GetCode(i, j, false);
                }
            }

            string GetCode(int row, int col, bool rowCode)
            {
                // Default for AlreadyOccupied and any state not listed below.
                string code = "x";

                LayerConnectionState connection = _table[row, col].RowConnection;
                if (!rowCode)
                {
                    connection = _table[row, col].ColumnConnection;
                }

                if (connection == LayerConnectionState.Pass)
                {
                    code = "P";
                }
                else if (connection == LayerConnectionState.Connects)
                {
                    code = "C";
                }
                else if (connection == LayerConnectionState.None)
                {
                    code = "-";
                }

                return code;
            }
        }

        /// <summary>
        /// Functions are taken in the rank order used by LayerPassesLowerPriorityLayer, so
        /// Structure layers claim cells before Substrate, Insulation, Finish1 and Finish2 see them.
        /// Layers with any other function get no ConnectRow or ConnectColumn of their own; their
        /// cells change only through other layers' passes and the final step.
        /// </summary>
        public void Resolve()
        {
            // When true, each function settles the row layers before the column layers, giving
            // rows the first claim on shared cells; when false the columns get it.
            if (_currentWallIsLInLJoin)
            {
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);

                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);

                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);

                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);

                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);
            }
            else
            {
                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);

                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);

                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);

                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);

                ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);
                ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);
            }

            // Must come last: it looks for rows and columns that no earlier pass ended anywhere.
            PassPassColumnRowIntersectionsGetConnected();
        }

        /// <summary>
        /// Same sequence as Resolve with _currentWallIsLInLJoin true, whatever that field holds.
        /// </summary>
        public void ResolveCurrentWallIsInColumnLisInRow()
        {
            ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);
            ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Structure);

            ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);
            ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Substrate);

            ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);
            ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Insulation);

            ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);
            ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish1);

            ResolveRows(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);
            ResolveColumns(cell => cell.Layer.Function == MaterialFunctionAssignment.Finish2);

            PassPassColumnRowIntersectionsGetConnected();
        }

        /// <summary>
        /// Example: if row 2 holds only Pass or None on its row side and column 3 only Pass or None
        /// on its column side, cell [2,3] gets Connects on both sides.
        /// </summary>
        private void PassPassColumnRowIntersectionsGetConnected()
        {
            // Cells are gathered first and changed afterwards, because marking a cell Connects
            // during the scan would stop its row and column from counting as all-pass; gathering
            // lets one all-pass row connect with several all-pass columns.
            List<JoinTableCell> cellsToChange = new();
            for (int i = 0; i < _table.GetLength(0); i++)
            {
                var passRow = true;
                for (int j = 0; j < _table.GetLength(1); j++)
                {
                    // None counts together with Pass, so a row that no pass touched also
                    // qualifies.
                    passRow = passRow && (_table[i,j].RowConnection == LayerConnectionState.Pass || _table[i,j].RowConnection == LayerConnectionState.None);
                }
                if (passRow)
                {
                    for (int j = 0; j < _table.GetLength(1); j++)
                    {
                        var passCol = true;
                        for (int k = 0; k < _table.GetLength(0); k++)
                        {
                            passCol = passCol && (_table[k,j].ColumnConnection == LayerConnectionState.Pass || _table[k,j].ColumnConnection == LayerConnectionState.None);
                        }
                        if (passCol)
                        {
                            cellsToChange.Add(_table[i,j]);
                        }
                    }
                }
            }

            cellsToChange.ForEach(cell =>
            {
                cell.RowConnection = LayerConnectionState.Connects;
                cell.ColumnConnection = LayerConnectionState.Connects;
            });
        }

        /// <summary>
        /// Example with five rows whose core rows are 2 and 3: the core loop visits 2 and 3, the
        /// upward loop 2, 1, 0 and the downward loop 4, so row 2 is walked twice, the second time
        /// over the marks the first left. With no core rows both indexes stay -1, the upward loop
        /// does nothing and the downward loop covers every row from 0.
        /// </summary>
        private void ResolveRows(Predicate<CompoundStructureLayerInfo> layerFilter)
        {
            //Находим в какой строке слои оболочки
            int rowIndexFirstLayerInCore = -1;
            // -1 means no core row was found.
            int rowIndexLastLayerInCore = -1;

            for (int i = 0; i < _table.GetLength(0); i++)
            {
                if (_table[i, 0].RowLayer.IsInCoreBoundary && rowIndexFirstLayerInCore == -1)
                {
                    rowIndexFirstLayerInCore = i;
                }

                if (_table[i, 0].RowLayer.IsInCoreBoundary)
                {
                    rowIndexLastLayerInCore = i;
                }
            }
            
            //Соединяем слои ядра оболочки
            for (int i = 0; i < _table.GetLength(0); i++)
            {
                // Core rows of this function go first so they claim cells before the face layers.
                if (_table[i, 0].RowLayer.IsInCoreBoundary && layerFilter(_table[i, 0].RowLayer))
                {
                    ConnectRow(i);
                }
            }
            
            //Двигаемся к лицевому слою начиная от первого строки слоя ядра оболочки
            for (int rowNumb = rowIndexFirstLayerInCore; rowNumb >= 0; rowNumb--)
            {
                // Starts at the first core row itself and moves toward index 0.
                if (layerFilter(_table[rowNumb, 0].RowLayer))
                {
                    ConnectRow(rowNumb);
                }
            }

            //Двигаемся к лицевому слою начиная от последней строки слоя ядра оболочки
            for (int rowNumb = rowIndexLastLayerInCore + 1; rowNumb < _table.GetLength(0); rowNumb++)
            {
                // Starts just past the last core row and runs to the final row.
                if (layerFilter(_table[rowNumb, 0].RowLayer))
                {
                    ConnectRow(rowNumb);
                }
            }
        }

        /// <summary>
        /// Same plan as ResolveRows over columns: core columns of the function, then from the first
        /// core column down to column 0, then from past the last core column to the end; with no
        /// core columns the last loop covers all columns.
        /// </summary>
        private void ResolveColumns(Predicate<CompoundStructureLayerInfo> layerFilter)
        {
            //Находим в какой колонне слои оболочки
            int colIndexFirstLayerInCore = -1;
            int colIndexLastLayerInCore = -1;

            for (int i = 0; i < _table.GetLength(1); i++)
            {
                if (_table[0, i].ColumnLayer.IsInCoreBoundary && colIndexFirstLayerInCore == -1)
                {
                    colIndexFirstLayerInCore = i;
                }

                if (_table[0, i].ColumnLayer.IsInCoreBoundary)
                {
                    colIndexLastLayerInCore = i;
                }
            }

            //Соединяем слои ядра оболочки
            for (int col = 0; col < _table.GetLength(1); col++)
            {
                if (_table[0, col].ColumnLayer.IsInCoreBoundary && layerFilter(_table[0, col].ColumnLayer))
                {
                    ConnectColumn(col);
                }
            }
            
            for (int i = colIndexFirstLayerInCore; i >= 0; i--)
            {
                if (layerFilter(_table[0, i].ColumnLayer))
                {
                    ConnectColumn(i);
                }
            }

            for (int i = colIndexLastLayerInCore + 1; i < _table.GetLength(1); i++)
            {
                if (layerFilter(_table[0, i].ColumnLayer))
                {
                    ConnectColumn(i);
                }
            }
        }
        
        /// <summary>
        /// Walks the row from column 0 and stops at the first column where the row layer ends. A
        /// cell already Pass is stepped over and a Connects ends the walk. A column the row layer
        /// can pass (see CanRowPassColumn) becomes Pass. A same-function column the row can reach
        /// becomes either Pass, when IsConnectedRowAllowedToGoFurther allows, or the Connects end,
        /// with the crossed cells of both layers marked. Anything else ends the walk without a
        /// mark.
        /// </summary>
        private void ConnectRow(int row)
        {
            var rowLayer = _table[row, 0].RowLayer; // слой в строке

            // Set only by the same-function continuation below; it lets the next AlreadyOccupied
            // cell of that function be entered.
            bool prevCellIsPass = false;
            for (int i = 0; i < _table.GetLength(1); i++)
            {
                var cell = _table[row, i]; // текущая ячейка
                var columnLayer = cell.ColumnLayer; //слой в колонне
                
                if (cell.RowConnection == LayerConnectionState.Pass)
                {
                    continue;        
                }
                else if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    break;
                }

                bool isNotOccupied = true;
                // An occupied cell is entered only when its column has the row's function and the
                // previous cell was a same-function continuation; otherwise the walk stops here.
                if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                {
                    if (!IsEqualPriority(rowLayer, columnLayer))
                    {
                        break;
                    }
                    else if (!prevCellIsPass)
                    {
                        break;
                    }
                    // False rules out the plain Pass branch and forces the connect branch below.
                    isNotOccupied = false;
                }

                if (CanRowPassColumn(rowLayer, columnLayer, row, i) & isNotOccupied)
                {
                    cell.RowConnection = LayerConnectionState.Pass;
                    // A plain Pass clears the flag, so the occupied-cell exception applies only
                    // right after a same-function step.
                    prevCellIsPass = false;
                    continue;
                }
                else if (ColumnCanConnectToThisCell(i, row) || !isNotOccupied)
                {
                    if (IsEqualPriority(rowLayer, columnLayer))
                    {
                        //Если следующая колонка той же функции - Pass и продолжаем обработку строки
                        if (IsConnectedRowAllowedToGoFurther(row, i, columnLayer))
                        {
                            // Example: a Structure row meeting Structure columns 1 and 2, where
                            // the check allows, marks cell 1 Pass and goes on to column 2.
                            prevCellIsPass = true;

                            cell.RowConnection = LayerConnectionState.Pass;
                            // Rows before the first core row do not mark the column's cells above
                            // as crossed.
                            if (IsInternalCornerRow(row))
                            {
                                continue;    
                            }
                            // Marks the cells above in this column as crossed by the column layer,
                            // so the rows above cannot take them.
                            PassColumnToRow(i, row);
                            continue;
                        }
                        
                        //Connect и выходим из обработки строки
                        cell.RowConnection = LayerConnectionState.Connects;
                        // Both sides marked: the row ends on this column and the column ends on
                        // this row.
                        cell.ColumnConnection = LayerConnectionState.Connects;
                        // Then the crossed cells of both layers are marked: the column's cells
                        // above and the row's cells to the left.
                        PassColumnToRow(i, row);
                        PassRowToColumn(i, row);
                        prevCellIsPass = false;
                        break;
                    }

                    //Выходим из цикла, обработка строки закончена
                    prevCellIsPass = false;
                    // A reachable column of another function that the row cannot pass ends the
                    // walk without a mark.
                    break;
                }

                //Текущая ячейка не может быть сконекчена с колонной - выходим из цикла ячеек в строке
                prevCellIsPass = false;
                // The row can neither pass nor reach this column; the cell keeps its state.
                break;
            }

            // Covers a row that passed every column without ending anywhere.
            IfAllRowIsPassLastCellIsConnected(row);
        }

        /// <summary>
        /// Метод возвращает true, если следующая колонка - Pass и ее можно добавить к строке (берет в рассчет диагонали)
        /// </summary>
        private bool IsConnectedRowAllowedToGoFurther(int row, int column, CompoundStructureLayerInfo columnLayer)
        {
            // Here the "previous" row is the one at index row + 1.
            var pass = false;
            if (IsInternalCornerRow(row))
            {
                // Rows before the first core row decide through
                // SameFunctionManyLayersConnectionHelper instead of the function check below.
                pass = SameFunctionManyLayersConnectionHelper.ConnectOnInnerCorner(_table, row, column);    
            }
            else
            {
                var prevRowCell = GetPreviousRowCell(row, column);
                if (prevRowCell != null)
                {
                    // The row may go on only if the row below has a different function. Example:
                    // rows 0 and 1 both Structure make pass false at row 0, so row 0 connects at
                    // this column.
                    pass = prevRowCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
                else
                {
                    // The last row has no row below and is allowed to go on.
                    pass = true;
                }
            }
            
            // Both the next-column check and the row check must hold.
            return IsNextColumnOfPriority(row, column, columnLayer.Layer.Function) && pass;
        }

        /// <summary>
        /// Возвращает предыдушую строку
        /// </summary>
        private JoinTableCell GetPreviousRowCell(int row, int column)
        {
            // "Previous" means index + 1 here; null on the last row.
            if (row < _table.GetLength(0) - 1)
            {
                return _table[row + 1, column];
            }
            return null;
        }

        /// <summary>
        /// Возвращает следующую строку
        /// </summary>
        private JoinTableCell GetNextRowCell(int row, int column)
        {
            // "Next" means index - 1 here; null on row 0.
            if (row >= 1)
            {
                return _table[row - 1, column];
            }
            return null;
        }

        /// <summary>
        /// Возвращает предыдушую колонку
        /// </summary>
        private JoinTableCell GetPreviousColumnCell(int row, int column)
        {
            // "Previous" means index + 1 here; null on the last column.
            if (column < _table.GetLength(1) - 1)
            {
                return _table[row, column + 1];
            }
            return null;
        }
        /// <summary>
        /// Example: with core rows 2 and 3, rows 0 and 1 return true and rows 2 onward false; with
        /// no core rows every row returns true.
        /// </summary>
        private bool IsInternalCornerRow(int rowNumber)
        {
            //Проверяет, является ли row слоем внутреннего пересечения, заданного пользователем вручную
            //Пересечение формируется слоями, которые оказались за пределами КЭ
            for (int i = 0; i <= rowNumber; i++)
            {
                if (_table[i, 0].RowLayer.IsInCoreBoundary)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Возвращает true, если следующий row ячейки имеет приоритет и подключится к колонне
        /// </summary>
        private bool IsConnectedColumnAllowedToGoFurther(int row, int column, CompoundStructureLayerInfo columnLayer)
        {
            if (IsInternalCornerRow(row))
            {
                var prevRowCell = GetPreviousColumnCell(row, column);
                if (prevRowCell != null)
                {
                    var pass = prevRowCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
            }
            else
            {
                var prevRowCell = GetPreviousColumnCell(row, column);
                if (prevRowCell != null)
                {
                    var pass = prevRowCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
            }
            
            // A column goes on past a same-function row only when the next row (index + 1) has the
            // column layer's function and this row is not the last core row before a non-core one.
            return IsNextRowOfPriority(row, column, columnLayer.Layer.Function);
        }

        /// <summary>
        /// Метод возвращает true, если следующая колонка имеет ту же функцию, что и прочие слои колонны
        /// </summary>
        private bool IsNextColumnOfPriority(int row, int column, MaterialFunctionAssignment layerFunction)
        {
            // The last column has nothing to go on to.
            if (column < _table.GetLength(1) - 1)
            {
                var nextCell = _table[row, column + 1];
                // True when this column is the last core column and the next one lies outside the
                // core; this check never carries a layer across the core edge.
                var currentIsOnCoreBoundary = _table[row, column].ColumnLayer.IsInCoreBoundary && !nextCell.ColumnLayer.IsInCoreBoundary;
                var samePriority = nextCell.ColumnLayer.Layer.Function == layerFunction;
                // Example: columns Structure (core) then Structure (non-core) give false at column
                // 0; two non-core Structure columns give true.
                return samePriority && !currentIsOnCoreBoundary;
            }
            return false;    
        }

        /// <summary>
        /// Метод возвращает true, если следующий row имеет ту же функцию, что и прочие слои строки
        /// </summary>
        private bool IsNextRowOfPriority(int row, int column, MaterialFunctionAssignment layerFunction)
        {
            // Same rule as IsNextColumnOfPriority, applied to the next row (index + 1).
            if (row < _table.GetLength(0) - 1)
            {
                var nextCell = _table[row + 1, column];
                var currentIsOnCoreBoundary = _table[row, column].RowLayer.IsInCoreBoundary && !nextCell.RowLayer.IsInCoreBoundary;
                var samePriority = nextCell.RowLayer.Layer.Function == layerFunction;
                return samePriority && !currentIsOnCoreBoundary;
            }
            return false;
        }

        /// <summary>
        /// Walks the column from row 0 down, stopping at the first row where the column layer ends.
        /// Unlike ConnectRow, an AlreadyOccupied column side always stops the walk.
        /// </summary>
        private void ConnectColumn(int column)
        {
            // Read from row 0, since all cells of the column share it.
            CompoundStructureLayerInfo isolationLayer = _table[0, column].ColumnLayer; // слой в колонне

            for (int i = 0; i < _table.GetLength(0); i++)
            {
                var cell = _table[i, column]; // текущая ячейка

                if (cell.ColumnConnection == LayerConnectionState.Pass)
                {
                    continue;
                }
                else if (cell.ColumnConnection == LayerConnectionState.Connects || cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                {
                    break;
                }
                else if (CanColumnPassRow(isolationLayer, cell.RowLayer, i, column))
                {
                    // The column outranks the row layer, or the neighbour to the left already
                    // carries a column mark, so the column runs on.
                    cell.ColumnConnection = LayerConnectionState.Pass;
                    continue;
                }
                else if (!RowCanConnectToThisCell(i, column) || !IsEqualPriority(isolationLayer, cell.RowLayer))
                {
                    // The row cannot reach this cell, or the functions differ: the column ends
                    // without a mark.
                    break;
                }
                else if(IsConnectedColumnAllowedToGoFurther(i, column, isolationLayer))
                {
                    // Same function and the next row continues it: pass, and mark the row's cells
                    // left of this column as crossed.
                    cell.ColumnConnection = LayerConnectionState.Pass;
                    PassRowToColumn(column, i);
                    continue;
                }

                // Column and row both end here, and the crossed cells of each are marked.
                cell.RowConnection = LayerConnectionState.Connects;
                cell.ColumnConnection = LayerConnectionState.Connects;
                PassRowToColumn(column, i);
                PassColumnToRow(column, i);
                break;
            }

            // Covers a column that passed every row.
            IfAllColumnIsPassLastCellIsConnected(column);
        }

        private void IfAllColumnIsPassLastCellIsConnected(int column)
        {
            // A single-row table never gets this end mark.
            if (AllColumnCellsArePass(column) && _table.GetLength(0) > 1)
            {
                var lastRow = _table.GetLength(0) -1;
                // The last row's cells must all satisfy IsNotConnectedOrOccupied before its cell
                // in this column becomes the end.
                if (AllRowCellsPassesPredicate(lastRow, (cell => cell.IsNotConnectedOrOccupied())))
                {
                    var lastCell = _table[lastRow, column];
                    lastCell.RowConnection = LayerConnectionState.Connects;
                    lastCell.ColumnConnection = LayerConnectionState.Connects;
                }
            }
        }

        private void IfAllRowIsPassLastCellIsConnected(int row)
        {
            // Every row cell must be Pass on its row side; a single-column table never gets this
            // end mark.
            if (AllRowCellsPassesPredicate(row, (cell => cell.RowConnection == LayerConnectionState.Pass)) && _table.GetLength(1) > 1)
            {
                var lastColumn = _table.GetLength(1) -1;
                if (AllColumnCellsPassesPredicate(lastColumn, (cell => cell.IsNotConnectedOrOccupied())))
                {
                    var lastCell = _table[row, lastColumn];
                    lastCell.RowConnection = LayerConnectionState.Connects;
                    lastCell.ColumnConnection = LayerConnectionState.Connects;
                }
            }
        }

        /// <summary>
        /// True for a row with no cells; stops at the first cell that fails.
        /// </summary>
        private bool AllRowCellsPassesPredicate(int row, Predicate<JoinTableCell> predicate)
        {
            for (int i = 0; i < _table.GetLength(1); i++)
            {
                if (!predicate(_table[row,i]))
                {
                    return false;
                }    
            }
            return true;
        }

        /// <summary>
        /// True for a column with no cells; stops at the first cell that fails.
        /// </summary>
        private bool AllColumnCellsPassesPredicate(int column, Predicate<JoinTableCell> predicate)
        {
            for (int i = 0; i < _table.GetLength(0); i++)
            {
                if (!predicate(_table[i,column]))
                {
                    return false;
                }    
            }
            return true;
        }

        /// <summary>
        /// Проверяет, что все ячейки в колонне имеют Pass
        /// </summary>
        private bool AllColumnCellsArePass(int column)
        {
            // Starts true, so a table with no rows counts as all-pass; every cell is checked
            // without an early exit.
            var allPass = true;

            for (int rowNumb = 0; rowNumb < _table.GetLength(0); rowNumb++)
            {
                var currentCell = _table[rowNumb, column];
                allPass &= (currentCell.ColumnConnection == LayerConnectionState.Pass);
            }
            return allPass;
        }

        /// <summary>
        /// Проходит внутреннюю колонну слоем строки до row. rowLayer в памяти победит columnLayer в памяти. column.Priority - Pass-Occupied
        /// </summary>
        private void PassColumnToRow(int column, int row)
        {
            // Marks the cells above row in this column: the column layer passes them and their
            // rows can no longer use them. Cells already Connects or AlreadyOccupied on either
            // side keep their state.
            for (int i = 0; i < row; i++)
            {
                var cellToPass = _table[i, column];
                if 
                (
                           cellToPass.RowConnection != LayerConnectionState.Connects 
                        && cellToPass.ColumnConnection != LayerConnectionState.Connects 
                        && cellToPass.RowConnection != LayerConnectionState.AlreadyOccupied
                        && cellToPass.ColumnConnection != LayerConnectionState.AlreadyOccupied
                )
                {
                    cellToPass.ColumnConnection = LayerConnectionState.Pass;
                    cellToPass.RowConnection = LayerConnectionState.AlreadyOccupied;
                }
            }
        }

        /// <summary>
        /// Проходит внутреннюю строку слоем колонны до column. rowLayer в памяти победит columnLayer в памяти.  column.Priority - Pass-Occupied
        /// </summary>
        private void PassRowToColumn(int column, int row)
        {
            // Marks the cells left of column in this row: the row layer passes them and their
            // columns can no longer use them. A cell is skipped when either side is Connects or
            // its RowConnection is AlreadyOccupied.
            for (int i = 0; i < column; i++)
            {
                var cellToPass = _table[row, i];
                if 
                (
                           cellToPass.RowConnection != LayerConnectionState.Connects 
                        && cellToPass.ColumnConnection != LayerConnectionState.Connects 
                        && cellToPass.RowConnection != LayerConnectionState.AlreadyOccupied
                        && cellToPass.RowConnection != LayerConnectionState.AlreadyOccupied
                )
                {
                    cellToPass.RowConnection = LayerConnectionState.Pass;
                    cellToPass.ColumnConnection = LayerConnectionState.AlreadyOccupied;
                }
            }
        }

        /// <summary>
        /// Проверяет, что прочие колонны в пределах данной строки могут быть сконекчены с колонной, заданной параметром. true - можно сконнекчить, false - нельзя или уже заняты
        /// </summary>
        private bool ColumnCanConnectToThisCell(int column, int rowNumb)
        {
            // Scans the column from row 0 through rowNumb and answers on the first cell that
            // decides.
            var columnLayer = _table[0, column].ColumnLayer;
            for (int i = 0; i <= rowNumb; i++)
            {
                var cell = _table[i, column];
                var rowLyer = cell.RowLayer;

                // A row already ending in this column blocks it; only the target row itself may be
                // Connects.
                if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    return i == rowNumb;
                }
                else if (cell.RowConnection != LayerConnectionState.None)
                {
                    // Any other row-side mark (Pass or AlreadyOccupied) blocks, even on the target
                    // row.
                    return false;
                }
                else if (cell.ColumnConnection != LayerConnectionState.None)
                {
                    // A column-side mark above the target blocks; on the target row it is
                    // accepted.
                    return i == rowNumb;
                }
                else if (CanColumnPassRow(columnLayer, rowLyer, i, column) || IsEqualPriority(rowLyer, columnLayer))
                {
                    // Example: a Structure column continues past a Finish1 row above; a row it
                    // does not outrank, of another function and with no marked neighbour, returns
                    // false.
                    continue;
                }
                return false;
            }
            // Every cell through rowNumb was passable or of the same function.
            return true;
        }

        /// <summary>
        /// Проверяет, что прочие строки в пределах данной колонны могут быть сконекчены с строкой, заданной параметром. true - можно сконнекчить
        /// </summary>
        private bool RowCanConnectToThisCell(int row, int colNumb)
        {
            // Scans the row from column 0 through colNumb.
            var rowLayer = _table[row, 0].RowLayer;
            for (int i = 0; i <= colNumb; i++)
            {
                var cell = _table[row, i];
                var columnLyer = cell.ColumnLayer;

                // Cells the row already passes are stepped over.
                if (cell.RowConnection == LayerConnectionState.Pass)
                {
                    continue;
                }
                else if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    // Only the target column may already be Connects.
                    return i == colNumb;
                }
                else if (cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                {
                    // A cell crossed by a column blocks the row, even at the target.
                    return false;
                }
                else if (CanRowPassColumn(rowLayer, columnLyer, row, i) || IsEqualPriority(rowLayer, columnLyer))
                {
                    continue;
                }
                // The row neither passes this column nor shares its function.
                return false;
            }
            return true;
        }

        /// <summary>
        /// ConnectRow and ConnectColumn mark Connects only between layers that are equal here.
        /// </summary>
        private bool IsEqualPriority(CompoundStructureLayerInfo rowLayer, CompoundStructureLayerInfo columnLayer)
        {
            return rowLayer.Layer.Function == columnLayer.Layer.Function;
        }

        /// <summary>
        /// Проверяет, что rowLayer может пасовать columnLayer по приоритету - Пас
        /// </summary>
        private bool CanRowPassColumn(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass, int row, int column)
        {
            // The row passes this column if CanPassLayer allows it, or if an earlier row in this
            // column already carries a row-side mark.
            if (CanPassLayer(passingLayer, layerToPass))
            {
                return true;
            }
            else if (NeighbourColumnCellIsAlreadyPassOrConnected(row, column))
            {
                return true;
            }
            else if (ColumnIsAlreadyConnectedHigherUp(row, column))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when any cell above in this column has a row-side state other than None; row 0 has
        /// nothing above.
        /// </summary>
        private bool ColumnIsAlreadyConnectedHigherUp(int row, int column)
        {
            if (row != 0)
            {
                for (int i = row - 1; i >= 0; i--)
                {
                    if (_table[i, column].RowConnection != LayerConnectionState.None)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Проверяет, что columnLayer может пасовать rowLayer по приоритету - Пас
        /// </summary>
        private bool CanColumnPassRow(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass, int row, int column)
        {
            // The column passes this row if CanPassLayer allows it, or if the cell just to its
            // left already carries a column-side mark.
            if (CanPassLayer(passingLayer, layerToPass))
            {
                return true;
            }
            else if (NeighbourRowCellIsAlreadyPassOrConnected(row, column))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Core boundary is checked before function, so a core layer passes a non-core one even of
        /// higher rank.
        /// </summary>
        private bool CanPassLayer(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            if (CoreBoundaryLayerPassesNonBoundaryLayers(passingLayer, layerToPass))
            {
                return true;
            }
            else if (LayerPassesLowerPriorityLayer(passingLayer, layerToPass))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проверка, который passingLayer находится в зоне ядра, а layerToPass нет
        /// </summary>
        /// <param name="passingLayer">Тот, кто пасует тому, кто ниже по приоритет</param>
        /// <param name="layerToPass">Тот, кто ниже по приоритету</param>
        public static bool CoreBoundaryLayerPassesNonBoundaryLayers(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            // Example: a core Insulation layer passes a non-core Structure layer; two core layers
            // never pass each other here.
            if (passingLayer.IsInCoreBoundary && !layerToPass.IsInCoreBoundary)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Возвращает true, если passingLayer по приоритет выше, чем layerToPass, иначе false
        /// </summary>
        public static bool LayerPassesLowerPriorityLayer(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            // Example: in Revit's MaterialFunctionAssignment Structure is 1 and Finish1 is 4, so a
            // Structure layer passes a Finish1 layer but not the other way round; equal functions
            // return false.
            if (layerToPass.Layer.Function > passingLayer.Layer.Function)
            {
                return true;
            }
            return false;
        }

        public bool NeighbourColumnCellIsAlreadyPassOrConnected(int row, int column)
        {
            // False on row 0; otherwise looks only at the cell directly above.
            return row != 0 && _table[row - 1, column].RowConnection != LayerConnectionState.None;
        }

        public bool NeighbourRowCellIsAlreadyPassOrConnected(int row, int column)
        {
            // False on column 0; otherwise looks only at the cell directly to the left.
            return column != 0 && _table[row, column - 1].ColumnConnection != LayerConnectionState.None;
        }
    }
}
