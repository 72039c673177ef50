/*
 * Actions a parent view offers for objects. It selects objects in the map by public id or
 * geo-object id, and flashes objects or a geo-object. When SupportAddTo applies, it adds content
 * to GIS, edit or graph views, and it reports the map's horizontal and height units.
 */
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Project;
using Zentafen.UIBase;
using MapWinGIS;

namespace Zentafen.IntrasisApp.Components.Map
{
    public interface IObjectParentView
    {
        void SelectInMapByPublicId(HashSet<int> hsPublicIds, bool clearExistingSelections = true);
        void SelectInMapByGeoObjectId(HashSet<int> hsGeoObjectIds);
        void FlashObjectInMap(IList<IObject> objects);
        void FlashGeoObjectInMap(IGeoObject geoObject);
        bool SupportAddTo { get; }
        void AddToGisView(object parameter, GisViewContentType contentType, BaseViewModel parentVm = null);
        void AddToEditView(object parameter);
        void AddToNewGraphView(int publicId);
        tkUnitsOfMeasure GetMapUnit();
        tkUnitsOfMeasure GetMapHeightUnit();
    }
}
