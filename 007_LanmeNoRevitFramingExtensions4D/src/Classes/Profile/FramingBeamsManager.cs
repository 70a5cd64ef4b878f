using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Класс для управления брусками.
    /// </summary>
    public class FramingBeamsManager
    {
		private List<FramingBeam> _framingBeams;
		private FamilySymbol _defaultFs;
		private string _symbolUID;

		/// <summary>
		/// Бруски.
		/// </summary>
		public List<FramingBeam> FramingBeams
		{
			get => _framingBeams;
			set => _framingBeams = value;
		}

		/// <summary>
		/// UID FamilySymbol который будет использован для данного фрейма.
		/// </summary>
		public string SymbolUID
		{
            get => _symbolUID;
            set => _symbolUID = value;
		}


		public FramingBeamsManager()
		{
        }

        /// <summary>
        /// Проинициализирует данный объект.
        /// </summary>
        /// <param name="init"></param>
        public FramingBeamsManager(bool init)
        {
            FramingBeams = [];
        }

		public FramingBeamsManager(FramingBeam framingBeam)
		{
			FramingBeams = [framingBeam];
		}

		public void AddFramingBeam(FramingBeam fBeam)
		{
			if (FramingBeams == null)
			{
				FramingBeams = [];
			}

			FramingBeams.Add(fBeam);
		}

		public void AddEmptyFramingBeam(Document doc)
		{
			if (FramingBeams == null)
			{
				FramingBeams = [];
			}
			FramingBeams.Add(new FramingBeam());
		}

		/// <summary>
		/// Возвращает true если найден брус с заданным uid.
		/// </summary>
		/// <param name="uid"></param>
		public bool IsBeamPresent(string uid)
		{
			try
			{
				if (FramingBeams != null)
				{
					var presentationState = FramingBeams.Any(x => x.UID == uid);

					if (!presentationState)
					{
						presentationState = FramingBeams.Any(x => x.SplittedBeams != null && x.SplittedBeams.Any(y => y.UID == uid));
					}

					return presentationState;
				}

			}
			catch
			{
			}
			return false;
		}

        /// <summary>
        /// Поиск бруска по uid.
        /// </summary>
        /// <param name="beamUid"></param>
		public FramingBeam Find(string beamUid)
		{
			try
			{
				FramingBeam fBeam = FramingBeams.Find(x => x.UID == beamUid);

				if (fBeam == null)
				{
					fBeam = this.FramingBeams
											.Where(x => x.SplittedBeams != null).SelectMany(x => x.SplittedBeams)
											.Where(x => x.UID == beamUid).FirstOrDefault();
				}
				return fBeam;
			}
			catch
			{
			}

			return null;
		}
	}
}
