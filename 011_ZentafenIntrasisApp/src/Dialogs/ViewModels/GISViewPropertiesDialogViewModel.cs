using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.Project;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using MapWinGIS;
using Zentafen.Map.Utils;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Zentafen.SystemUtils;

	public class GISViewPropertiesDialogViewModel : BaseDialogViewModel
	{
		private readonly GisViewContent _gisViewContent;

		public GISViewPropertiesDialogViewModel(GisViewContent gisViewContent, IDbSession session)
		{
			_gisViewContent = gisViewContent;
			CancelCommand = new RelayCommand(OnCancel);
			OKCommand = new RelayCommand(OnOK);

			DialogName = string.Format(Translations.Strings.PropertiesFor_0, _gisViewContent.Name);
			CreationDate = _gisViewContent.CreationDate.ToShortDateString();
			ViewName = _gisViewContent.Name;

			MapUnits = GetMapUnits();

			if (session != null)
			{
				Projections = session.DbFacade.ListSpatialSystems().Values.OrderBy(sps => sps.Name).ToList();
				if (_gisViewContent.CoordinateSystemSrid > 0)
				{
					foreach (var sps in Projections)
					{
						if (_gisViewContent.CoordinateSystemSrid == sps.Srid)
						{
							SelectedProjection = sps;
							break;
						}
					}
				}
			}
			else
			{
				Projections = new List<SpatialSystem>();
			}

			HasProjections = Projections.Any();

			if (!HasProjections)
			{
				try
				{
					var mapGeoProjection = MapUtils.GetGeoProjection(_gisViewContent.CoordinateSystemSrid);
					if (mapGeoProjection != null)
					{
						var name = IsDebugBuild ? $"{mapGeoProjection.Name} ({_gisViewContent.CoordinateSystemSrid})" : mapGeoProjection.Name;
						SelectedProjection = new SpatialSystem(_gisViewContent.CoordinateSystemSrid, name);
						Projections.Insert(0, SelectedProjection);
					}
				}
				catch (Exception ex)
				{
					Kernel32.DebugLog(ex.Message);
				}
			}

			if (SelectedProjection == null)
			{
				if (_gisViewContent.CoordinateSystemSrid > 0)
				{
					SelectedProjection =
						new SpatialSystem(_gisViewContent.CoordinateSystemSrid, String.Format(Translations.Strings.UnknownCoordinateSystemWithSRID_0, _gisViewContent.CoordinateSystemSrid));
				}
				else
				{
					SelectedProjection = new SpatialSystem(-1, Translations.Strings.None_Bracketed);
				}

				Projections.Insert(0, SelectedProjection);
			}

			foreach (var mu in MapUnits)
			{
				if (mu.Key == _gisViewContent.MapUnit)
				{
					SelectedMapUnit = mu;
					break;
				}
			}
		}

		public bool IsDebugBuild
		{
			get
			{
#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}

		public string DialogName { get; set; }
		public string CreationDate { get; set; }
		public string ViewName { get; set; }

		public IList<SpatialSystem> Projections { get; set; }
		public SpatialSystem SelectedProjection { get; set; }
		public bool HasProjections { get; set; }

		public IList<KeyValuePair<int, string>> MapUnits { get; set; }
		public KeyValuePair<int, string> SelectedMapUnit { get; set; }

		public ICommand OKCommand { get; private set; }

		public ICommand CancelCommand { get; private set; }

		public void OnOK(object p)
		{
			_gisViewContent.Name = ViewName;

			if (SelectedProjection != null && _gisViewContent.CoordinateSystemSrid != SelectedProjection.Srid)
			{
				_gisViewContent.CoordinateSystemSrid = SelectedProjection.Srid;
			}

			if (SelectedMapUnit.Key >= 0)
			{
				if (_gisViewContent.MapUnit != SelectedMapUnit.Key)
				{
					_gisViewContent.MapUnit = SelectedMapUnit.Key;
				}
			}

			DialogResult = true;
		}

		public void OnCancel(object p)
		{
			DialogResult = false;
		}

		private static IList<KeyValuePair<int, string>> GetMapUnits()
		{
			var items = new List<KeyValuePair<int, string>>();
			
			items.Add(new KeyValuePair<int, string>(-1, Translations.Strings.Unknown) );
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umDecimalDegrees, Translations.Strings.esriDecimalDegrees));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umMiliMeters, Translations.Strings.esriMillimeters));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umCentimeters, Translations.Strings.esriCentimeters));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umInches, Translations.Strings.esriInches));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umFeets, Translations.Strings.esriFeet));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umYards, Translations.Strings.esriYards));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umMeters, Translations.Strings.esriMeters));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umMiles, Translations.Strings.esriMiles));
			items.Add(new KeyValuePair<int, string>((int)tkUnitsOfMeasure.umKilometers, Translations.Strings.esriKilometers));

			return items;
		}
	}
}
