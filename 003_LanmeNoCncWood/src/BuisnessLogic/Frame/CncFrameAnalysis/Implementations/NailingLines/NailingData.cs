using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;

/// <summary>
/// Данные для анализа: какие бимы крепим к каким партам
/// </summary>
internal class NailingData
{
    public CurrentCncNailingConfiguration Configuration { get; set; }

    public CncWood.Service.Frame.LayeredFrame.Parsed.IParsedLayer ParsedLayerToNail { get; set; }

    public CncWood.Service.Frame.LayeredFrame.FrameLayerM LayerToNail { get; set; }

    public CncWood.Service.Frame.LayeredFrame.FrameLayerM LayerToNailTo { get; set; }

    public List<FamilyInstance> Beams { get; set; }

    public Plane NailingPlane { get; set; }

    public Plane NailToPlane { get; set; }

    public List<Part> Parts { get; set; }

    /// <summary>
    /// Расстояние между внутренним слоем которого мы обшиваем компонентом
    /// и слоем по которому обшиваем
    /// </summary>
    public double DistanceBetween => NailToPlane.DistanceTo(NailingPlane) + 0.001 /*буфер в 1 мм*/;

    /// <summary>
    /// Функция фильтрации ненужных балок
    /// </summary>
    public Func<List<FamilyInstance>, List<FamilyInstance>> ValidBeamsUnderPartFilter { get; set; }

    private NailingData()
    {
    }

    /// <summary>
    /// Создать данные для обшивки запивох
    /// (передается внешний слой панели)
    ///  (0) -> <br/>
    /// 1) кол - (2) => DistanceBetween <br/>
    /// 2) Параметр кол - (1) => 0 <br/>
    /// </summary>
    public static NailingData InitNailingByFramedLayerUnder( NailingLinesProviderArgs item )
    {
        var result = new NailingData
        {
            Configuration = item.CurrentLayerConfig,

            ParsedLayerToNail = item.Layer,

            LayerToNail = item.Layer.FirstLayer(),

            NailingPlane = item.Layer.FirstLayer().ExternalFromCoreP
        };
        result.LayerToNailTo = result.LayerToNail.FindInnerFramedNailToLayer();

        /*
         * Если не найден слой для обшивки то закончили обработку элемента
         */
        if ( result.LayerToNailTo is null ) return null;

        result.Beams = result.LayerToNailTo
           .LayerElements
           .Where( beam => beam is FamilyInstance )
           .Select( beam => beam as FamilyInstance )
           .ToList();

        /*
         * Если нет бимов для обшивки - закончили обработку элемента
         */
        if ( result.Beams.IsEmpty() ) return null;

        //упорядочивание по направлению внешнего слоя панелей и его внешней грани для
        //определения обшиваемой грани
        var orderedLayersEdges = new List<Plane>
        {
            result.LayerToNailTo.ExternalFromCoreP,
            result.LayerToNailTo.InternalFromCoreP
        }.OrderPlanes( result.LayerToNail.ExternalFromCoreP.Normal );

        // внутренний слой
        result.NailToPlane = orderedLayersEdges[1];

        result.Parts = result.LayerToNail.LayerParts
           .Select( part => part )
           .ToList()
            /*фильтруем невалидные партиции*/;

        var filteredOutLayerPartsIds = item
           .Layer.FirstLayer().ExcludedLayerElements
          ?.FindAll( x => x is Part )
          ?.Select( x => x.Id )
          ?.ToList();

        if ( filteredOutLayerPartsIds.IsNotEmpty() )
            result.Parts = result.Parts.FindAll( part => !filteredOutLayerPartsIds.Any( id => part.Id == id ) );

        if ( result.Parts.IsEmpty() )
            return null;

        result.ValidBeamsUnderPartFilter = NailingFilterForFraming.CreateByBeamsInRows(
            result.LayerToNailTo.TopBeamsInRows,
            result.LayerToNailTo.BotomBeamsInRows ).FilterBeamsUnderPart;

        return result;
    }

    /// <summary>
    /// Создать данные для обшивки запивох
    /// (передается внешний слой панели)
    ///  (0) -> <br/>
    /// 1) кол - (2) => DistanceBetween <br/>
    /// 2) Параметр кол - (1) => 0 <br/>
    /// </summary>
    public static NailingData InitNailingForSheathing( NailingLinesProviderArgs item )
    {
        var result = new NailingData
        {
            Configuration = item.CurrentLayerConfig,

            ParsedLayerToNail = item.Layer,

            LayerToNail = item.Layer.FirstLayer(),

            NailingPlane = item.Layer.FirstLayer().ExternalFromCoreP
        };

        //Здесь искать только следующий слой, а не runtime на все последущие слои
        result.LayerToNailTo = result.LayerToNail.NextInnerLayer;

        /*
         * Если не найден слой для обшивки то закончили обработку элемента
         */
        if ( result.LayerToNailTo is null ) return null;

        //упорядочивание по направлению внешнего слоя панелей и его внешней грани для
        // определения обшиваемой грани
        var orderedLayersEdges = new List<Plane>
        {
            result.LayerToNailTo.ExternalFromCoreP,
            result.LayerToNailTo.InternalFromCoreP
        }.OrderPlanes( result.LayerToNail.ExternalFromCoreP.Normal );

        // внутренний слой
        result.NailToPlane = orderedLayersEdges[1];

        result.Parts = result.LayerToNail.LayerParts
           .Select( part => part )
           .ToList()
            /*фильтруем невалидные партиции*/;

        var filteredOutLayerPartsIds = item
           .Layer.FirstLayer().ExcludedLayerElements
          ?.FindAll( x => x is Part )
          ?.Select( x => x.Id )
          ?.ToList();

        if ( filteredOutLayerPartsIds.IsNotEmpty() )
            result.Parts = result.Parts.FindAll( part => !filteredOutLayerPartsIds.Any( id => part.Id == id ) );

        if ( result.Parts.IsEmpty() )
            return null;

        return result;
    }
}
