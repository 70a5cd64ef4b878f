#region

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.DetailsExport;

public class DetailExportSettings : BindableBase
{
    private bool _exportSillsDetails;

    private bool _exportWoodenDetails;

    private bool _exportWoodenDetailsInSameFileAsHost = true;

    private bool _exportWoodDetailsToSeparateFile;

    /// <summary>
    ///     Флаг выгрузки 3D деталей подоконников
    /// </summary>
    public bool ExportSillsDetails
    {
        get => _exportSillsDetails;
        set => SetProperty(ref _exportSillsDetails, value);
    }

    /// <summary>
    ///     Флаг выгрузки 3D деталей изделий из дерева
    /// </summary>
    public bool ExportWoodenDetails
    {
        get => _exportWoodenDetails;
        set => SetProperty(ref _exportWoodenDetails, value);
    }

    /// <summary>
    ///     Флаг выгрузки деталей в тот же файл что и хост
    /// </summary>
    public bool ExportWoodenDetailsInSameFileAsHost
    {
        get => _exportWoodenDetailsInSameFileAsHost;
        set => SetProperty(ref _exportWoodenDetailsInSameFileAsHost, value);
    }

    /// <summary>
    ///     Флаг выгрузки 3D деталей изделий из дерева в отдельный файл
    /// </summary>
    public bool ExportWoodDetailsToSeparateFile
    {
        get => _exportWoodDetailsToSeparateFile;
        set => SetProperty(ref _exportWoodDetailsToSeparateFile, value);
    }

    private string _detailsFileNameSuffix = "Det";

    /// <summary>
    ///     Суффикс имени файла данных деалей
    /// </summary>
    public string DetailsFileNameSuffix
    {
        get => _detailsFileNameSuffix;
        set => SetProperty(ref _detailsFileNameSuffix, value);
    }

    private bool _exportDetails;

    /// <summary>
    ///     В настройках одноименный тип с чекбоком и видимостью. Визуализация + чекбокс вкл/выкл
    /// </summary>
    public bool ExportDetails
    {
        get => _exportDetails;
        set => SetProperty(ref _exportDetails, value);
    }

    /// <summary>
    ///     Параметр, по которому выгружается марка детали при выгрузке штучек с типом DTTExportedAsItem = 10
    ///     Считывается и записывается в конфиг только для типа изделия, в котором он есть (Пока, только doorframe)
    /// </summary>
    public string ExportDetailMarkParamUid { get; set; }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool ExportDetailsVisible => Core.SawType == CncType.Nc25;

    private IParamInfo _exportDetailMarkParameter;

    /// <summary>
    ///     Параметр, по которому выгружается марка детали при выгрузке штучек с типом DTTExportedAsItem = 10
    ///     Не записывается в конфиг. По необходимости - восстанавливается.
    /// </summary>
    [XmlIgnore]
    public IParamInfo ExportDetailMarkParameter
    {
        get => _exportDetailMarkParameter;
        set
        {
            SetProperty(ref _exportDetailMarkParameter, value);
            if (value != null)
            {
                ExportDetailMarkParamUid = _exportDetailMarkParameter.Uid;
            }
        }
    }

    /// <summary>
    ///     Список параметров, по которому выгружается марка детали при выгрузке штучек с типом DTTExportedAsItem = 10
    ///     Не записывается в конфиг. По необходимости - восстанавливается.
    /// </summary>
    [XmlIgnore]
    public List<IParamInfo> AvailableExportDetailMarkParameters { get; set; }

    /// <summary>
    ///     Видимость  с типом станка
    /// </summary>
    [XmlIgnore]
    public bool FrameDetailsSettingsVisible
    {
        get
        {
            return Core.SawType == CncType.FrameSaw ||
                   Core.SawType == CncType.DoorFrameSaw ||
                   Core.SawType == CncType.FrameSawWood ||
                   Core.SawType == CncType.DoorSaw ||
                   Core.SawType == CncType.SillSawWood ||
                   Core.SawType == CncType.Nc25;
        }
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool ExportWoodDetailsVisible
    {
        get
        {
            return Core.SawType == CncType.FrameSaw ||
                   Core.SawType == CncType.DoorFrameSaw ||
                   Core.SawType == CncType.FrameSawWood ||
                   Core.SawType == CncType.DoorSaw;
        }
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool ExportSillsDetailsVisible
    {
        get { return Core.SawType == CncType.SillSawWood; }
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool ExportWoodDetailsToSeparateFileVisible
    {
        get { return Core.SawType == CncType.FrameSaw || Core.SawType == CncType.DoorFrameSaw; }
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool ExportWoodDetailsInSameFileAsHostElemntVisible
    {
        get { return Core.SawType == CncType.FrameSawWood || Core.SawType == CncType.DoorSaw; }
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool FileNameSuffixVisible
    {
        get { return false; }
    }

    private bool _calculateRotationToNorthByViewSection;

    /// <summary>
    ///     Флаг выгрузки имени просмотра вида из тега CutObject->attr_id по которому рассчитать угол поворота колонны по
    ///     отношению к северу
    /// </summary>
    public bool CalculateRotationToNorthByViewSection
    {
        get => _calculateRotationToNorthByViewSection;
        set => SetProperty(ref _calculateRotationToNorthByViewSection, value);
    }

    /// <summary>
    ///     Видимость с типом станка
    /// </summary>
    [XmlIgnore]
    public bool CalculateRotationToNorthByViewSectionVisible
    {
        get { return Core.SawType == CncType.Nc25; }
    }

    public void FillExportedDetailMarkParameters(DocumentContainer docH)
    {
        AvailableExportDetailMarkParameters = MaterialsProvider.CollectStructuralDetailsTextAndMaterialParameters(docH);

        if (!AvailableExportDetailMarkParameters.IsNullOrEmptyIList())
        {
            //по параметру из БД
            ExportDetailMarkParameter =
                AvailableExportDetailMarkParameters.Find(x => x.Uid == ExportDetailMarkParamUid);
            if (ExportDetailMarkParameter == null)
            {
                //по UID системного параметра "Марка"
                ExportDetailMarkParameter =
                    AvailableExportDetailMarkParameters.Find(x => x.P.Id.IntOrLong() == -1001405L) ??
                    //первый параметр из списка
                    AvailableExportDetailMarkParameters.FirstOrDefault();
            }
        }
    }
}
