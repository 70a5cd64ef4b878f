using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class LayerByPriorityJoinerTableImplementation
    {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer
            , HostObject currentWall
            , HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool currentWallIsLNotButt)
        {
            var wall0ToConnectionVector = currentWallVectorToConnection;
            var wall1ToConnectionVector = connectedWallVectorToConnection;
            var wall0IsFlipped = connectingWall.GetHostObjectNormal().IsVectorPointingToSide(wall0ToConnectionVector);
            var wall1IsFlipped = currentWall.GetHostObjectNormal().IsVectorPointingToSide(wall1ToConnectionVector);
            var wall1Layers = connectingWall.GetAllLayers();
            var wall0Layers = currentWall.GetAllLayers();

            if (wall0IsFlipped) wall1Layers.Reverse();
            if (wall1IsFlipped) wall0Layers.Reverse();


            if (currentWallsLayer.IsAdditionalExternalVirtualLayer())
                return wall1Layers.Find(l => l.IsAdditionalExternalVirtualLayer());

            if (currentWallsLayer.IsAdditionalInternalVirtualLayer())
                return wall1Layers.Find(l => l.IsAdditionalInternalVirtualLayer());

            //Удаляем ВИРТ потому что ВИРТ если он попадает во внешний торец а умолчанию У вертуального слоя нету поверхностей(он ими наследует у оригинального если идет отслеживание виртуальности или только геометрическая информация) и спец таблица не заработает isFaceProfiled==1 потому что нету диагональных откосов
            wall1Layers.RemoveAll(l => l.IsVirtualLayer());
            wall0Layers.RemoveAll(l => l.IsVirtualLayer());

            //Удаляем АИР Так как в случае с углом 180 градусов LINE торец к которой иду любые развёртки стен могут совпасть В ТАКОМ ЖЕ О координатном положении какие были у АИРА Получаем 2 слоя В ОДНОЙ И ТОЙ ЖЕ О координатной точке
            wall1Layers.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane);
            wall0Layers.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane);


            foreach (var l in wall0Layers)
            {
                if (l.Layer.LayerId == currentWallsLayer.Layer.LayerId)
                {
                    if (l.IsInCoreBoundary) break;


                    return LayersByPriorityJoiner.GetConnectedLayer(currentWallsLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                }

            }


            if (currentWallIsLNotButt)
            {
                var table = new JoinTableCell[wall0Layers.Count, wall1Layers.Count];


                for (int i = 0; i < table.GetLength(0); i++)
                {
                    for (int j = 0; j < table.GetLength(1); j++)
                    {
                        table[i, j] = new JoinTableCell(wall0Layers[i], wall1Layers[j]);
                    }
                }

                return new JoinTable(table, currentWallIsLNotButt).GetConnectedLayer(currentWallsLayer);
            }
            else
            {
                var table = new JoinTableCell[wall1Layers.Count, wall0Layers.Count];
                for (int i = 0; i < table.GetLength(0); i++)
                {
                    for (int j = 0; j < table.GetLength(1); j++)
                    {
                        table[i, j] = new JoinTableCell(wall1Layers[i], wall0Layers[j]);
                    }
                }
                return new JoinTable(table, currentWallIsLNotButt).GetConnectedLayerCurrentWallIsInColumnLisInRow(currentWallsLayer);
            }
        }
    }
}
