using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Zentafen.Db.Common;

/// <summary>
/// Fixed metadata identifiers and names. Each string property pairs with the int property whose
/// name is the string name, without any suffix after an underscore, plus "MetaId"; the reflection
/// methods below depend on this naming rule.
/// </summary>
public static class SystemDefinitions
{
    // System constants.
    /// <remarks>Value -10</remarks>
    public static int MetadataVersionReferenceId { get { return -10; } }
    /// <remarks>Value 9999</remarks>
    public static int DefaultSymbolMetaId { get { return 9999; } }
    /// <remarks>Value 109999</remarks>
    public static int SubClassTypeLocationId { get { return 109999; } }

    /// <summary>Value System</summary>
    /// <see cref="ClassSystem"/>
    /// <see cref="ClassSystemMetaId"/>
    public static string ClassSystem { get { return "System"; } }
    /// <summary>Value System</summary>
    public static string ClassSystem_SWE { get { return "System"; } }
    /// <summary>Value 4</summary>
    public static int ClassSystemMetaId { get { return 4; } }

    /// <summary>Value Staff</summary>
    /// <see cref="ClassStaff"/>
    /// <see cref="ClassStaffMetaId"/>
    public static string ClassStaff { get { return "Staff"; } }
    /// <summary>Value Personal</summary>
    public static string ClassStaff_SWE { get { return "Personal"; } }
    /// <summary>Value 3</summary>
    public static int ClassStaffMetaId { get { return 3; } }

    /// <summary>Value Site</summary>
    /// <see cref="ClassSite"/>
    /// <see cref="ClassSiteMetaId"/>
    public static string ClassSite { get { return "Site"; } }
    /// <summary>Value Undersökning</summary>
    public static string ClassSite_SWE { get { return "Undersökning"; } }
    /// <summary>Value 1</summary>
    public static int ClassSiteMetaId { get { return 1; } }

    /// <summary>Value ImportFile</summary>
    /// <see cref="ClassImportFile"/>
    /// <see cref="ClassImportFileMetaId"/>
    public static string ClassImportFile { get { return "ImportFile"; } }
    /// <summary>Value 9990</summary>
    public static int ClassImportFileMetaId { get { return 9990; } }

    /// <summary>Value GeoObject</summary>
    /// <see cref="ClassGeoObject"/>
    /// <see cref="ClassGeoObjectMetaId"/>
    public static string ClassGeoObject { get { return "GeoObject"; } }
    /// <summary>Value GeoObjekt</summary>
    public static string ClassGeoObject_SWE { get { return "GeoObjekt"; } }
    /// <summary>Value 23</summary>
    public static int ClassGeoObjectMetaId { get { return 23; } }

    /// <summary>Value Survey</summary>
    /// <see cref="SubClassSurvey"/>
    /// <see cref="SubClassSurveyMetaId"/>
    public static string SubClassSurvey { get { return "Survey"; } }
    /// <summary>Value 9991</summary>
    public static int SubClassSurveyMetaId { get { return 9991; } }

    /// <summary>Value Object</summary>
    /// <see cref="SubClassObject"/>
    /// <see cref="SubClassObjectMetaId"/>
    public static string SubClassObject { get { return "Object"; } }
    /// <summary>Value 9992</summary>
    public static int SubClassObjectMetaId { get { return 9992; } }

    /// <summary>Value Raster</summary>
    /// <see cref="SubClassRaster"/>
    /// <see cref="SubClassRasterMetaId"/>
    public static string SubClassRaster { get { return "Raster"; } }
    /// <summary>Value 9993</summary>
    public static int SubClassRasterMetaId { get { return 9993; } }

    /// <summary>Value Document</summary>
    /// <see cref="SubClassDocument"/>
    /// <see cref="SubClassDocumentMetaId"/>
    public static string SubClassDocument { get { return "Document"; } }
    /// <summary>Value 9994</summary>
    public static int SubClassDocumentMetaId { get { return 9994; } }

    /// <summary>Value Session</summary>
    /// <see cref="SubClassSession"/>
    /// <see cref="SubClassSessionMetaId"/>
    public static string SubClassSession { get { return "Session"; } }
    /// <summary>Value 9998</summary>
    public static int SubClassSessionMetaId { get { return 9998; } }

    /// <summary>Value Metadatatemplate</summary>
    /// <see cref="AttributeMetadatatemplate"/>
    /// <see cref="AttributeMetadatatemplateMetaId"/>
    public static string AttributeMetadatatemplate { get { return "Metadatatemplate"; } }
    /// <summary>Value Metadatamall</summary>
    /// <seealso cref="AttributeMetadatatemplate"/>
    public static string AttributeMetadatatemplate_SWE { get { return "Metadatamall"; } }
    /// <summary>Value 1614</summary>
    public static int AttributeMetadatatemplateMetaId { get { return 1614; } }

    /// <summary>Value CoordinateSystem</summary>
    /// <see cref="AttributeCoordinateSystem"/>
    /// <see cref="AttributeCoordinateSystemMetaId"/>
    public static string AttributeCoordinateSystem { get { return "CoordinateSystem"; } }
    /// <summary>Value 489</summary>
    public static int AttributeCoordinateSystemMetaId { get { return 489; } }

    /// <summary>Value SurveyDate</summary>
    /// <see cref="AttributeSurveyDate"/>
    /// <see cref="AttributeSurveyDateMetaId"/>
    public static string AttributeSurveyDate { get { return "SurveyDate"; } }
    /// <summary>Value 47</summary>
    public static int AttributeSurveyDateMetaId { get { return 47; } }

    /// <summary>Value SurveyTime</summary>
    /// <see cref="AttributeSurveyTime"/>
    /// <see cref="AttributeSurveyTimeMetaId"/>
    public static string AttributeSurveyTime { get { return "SurveyTime"; } }
    /// <summary>Value 48</summary>
    public static int AttributeSurveyTimeMetaId { get { return 48; } }

    /// <summary>Value RMS_Error</summary>
    /// <see cref="AttributeRMSError"/>
    /// <see cref="AttributeRMSErrorMetaId"/>
    public static string AttributeRMSError { get { return "RMS_Error"; } }
    /// <summary>Value 46</summary>
    public static int AttributeRMSErrorMetaId { get { return 46; } }

    /// <summary>Value Username</summary>
    /// <see cref="AttributeUsername"/>
    /// <see cref="AttributeUsernameMetaId"/>
    public static string AttributeUsername { get { return "Username"; } }
    /// <summary>Value 50</summary>
    public static int AttributeUsernameMetaId { get { return 50; } }

    /// <summary>Value Password</summary>
    /// <see cref="AttributePassword"/>
    /// <see cref="AttributePasswordMetaId"/>
    public static string AttributePassword { get { return "Password"; } }
    /// <summary>Value 51</summary>
    public static int AttributePasswordMetaId { get { return 51; } }

    /// <summary>Value Group</summary>
    /// <see cref="AttributeGroup"/>
    /// <see cref="AttributeGroupMetaId"/>
    public static string AttributeGroup { get { return "Group"; } }
    /// <summary>Value 52</summary>
    public static int AttributeGroupMetaId { get { return 52; } }

    /// <summary>Value InvalidRMS</summary>
    /// <see cref="AttributeInvalidRMS"/>
    /// <see cref="AttributeInvalidRMSMetaId"/>
    public static string AttributeInvalidRMS { get { return "InvalidRMS"; } }
    /// <summary>Value 53</summary>
    public static int AttributeInvalidRMSMetaId { get { return 53; } }

    /// <summary>Value HighestRMS</summary>
    /// <see cref="AttributeHighestRMS"/>
    /// <see cref="AttributeHighestRMSMetaId"/>
    public static string AttributeHighestRMS { get { return "HighestRMS"; } }
    /// <summary>Value 54</summary>
    public static int AttributeHighestRMSMetaId { get { return 54; } }

    /// <summary>Value MinX</summary>
    /// <see cref="AttributeMinX"/>
    /// <see cref="AttributeMinXMetaId"/>
    public static string AttributeMinX { get { return "MinX"; } }
    /// <summary>Value 55</summary>
    public static int AttributeMinXMetaId { get { return 55; } }

    /// <summary>Value MinY</summary>
    /// <see cref="AttributeMinY"/>
    /// <see cref="AttributeMinYMetaId"/>
    public static string AttributeMinY { get { return "MinY"; } }
    /// <summary>Value 56</summary>
    public static int AttributeMinYMetaId { get { return 56; } }

    /// <summary>Value MaxX</summary>
    /// <see cref="AttributeMaxX"/>
    /// <see cref="AttributeMaxXMetaId"/>
    public static string AttributeMaxX { get { return "MaxX"; } }
    /// <summary>Value 57</summary>
    public static int AttributeMaxXMetaId { get { return 57; } }

    /// <summary>Value MaxY</summary>
    /// <see cref="AttributeMaxY"/>
    /// <see cref="AttributeMaxYMetaId"/>
    public static string AttributeMaxY { get { return "MaxY"; } }
    /// <summary>Value 58</summary>
    public static int AttributeMaxYMetaId { get { return 58; } }

    /// <summary>Value SiteId</summary>
    /// <see cref="AttributeSiteId"/>
    /// <see cref="AttributeSiteIdMetaId"/>
    public static string AttributeSiteId { get { return "SiteId"; } }
    /// <summary>Value 96</summary>
    public static int AttributeSiteIdMetaId { get { return 96; } }

    /// <summary>Value OffsetX</summary>
    /// <see cref="AttributeOffsetX"/>
    /// <see cref="AttributeOffsetXMetaId"/>
    public static string AttributeOffsetX { get { return "OffsetX"; } }
    /// <summary>Value 60</summary>
    public static int AttributeOffsetXMetaId { get { return 60; } }

    /// <summary>Value OffsetY</summary>
    /// <see cref="AttributeOffsetY"/>
    /// <see cref="AttributeOffsetYMetaId"/>
    public static string AttributeOffsetY { get { return "OffsetY"; } }
    /// <summary>Value 61</summary>
    public static int AttributeOffsetYMetaId { get { return 61; } }

    /// <summary>Value ReductionX</summary>
    /// <see cref="AttributeReductionX"/>
    /// <see cref="AttributeReductionXMetaId"/>
    public static string AttributeReductionX { get { return "ReductionX"; } }
    /// <summary>Value 62</summary>
    public static int AttributeReductionXMetaId { get { return 62; } }

    /// <summary>Value ReductionY</summary>
    /// <see cref="AttributeReductionY"/>
    /// <see cref="AttributeReductionYMetaId"/>
    public static string AttributeReductionY { get { return "ReductionY"; } }
    /// <summary>Value 63</summary>
    public static int AttributeReductionYMetaId { get { return 63; } }

    /// <summary>Value ReservedId</summary>
    /// <see cref="AttributeReservedId"/>
    /// <see cref="AttributeReservedIdMetaId"/>
    public static string AttributeReservedId { get { return "ReservedId"; } }
    /// <summary>Value 64</summary>
    public static int AttributeReservedIdMetaId { get { return 64; } }

    /// <summary>Value HeightSystem</summary>
    /// <see cref="AttributeHeightSystem"/>
    /// <see cref="AttributeHeightSystemMetaId"/>
    public static string AttributeHeightSystem { get { return "HeightSystem"; } }
    /// <summary>Value 490</summary>
    public static int AttributeHeightSystemMetaId { get { return 490; } }

    /// <summary>Value ReservedMeasureId</summary>
    /// <see cref="AttributeReservedMeasureId"/>
    /// <see cref="AttributeReservedMeasureIdMetaId"/>
    public static string AttributeReservedMeasureId { get { return "ReservedMeasureId"; } }
    /// <summary>Value 491</summary>
    public static int AttributeReservedMeasureIdMetaId { get { return 491; } }

    /// <summary>Value FileName</summary>
    /// <see cref="AttributeFileName"/>
    /// <see cref="AttributeFileNameMetaId"/>
    public static string AttributeFileName { get { return "FileName"; } }
    /// <summary>Value 148</summary>
    public static int AttributeFileNameMetaId { get { return 148; } }

    /// <summary>Value Path</summary>
    /// <see cref="AttributePath"/>
    /// <see cref="AttributePathMetaId"/>
    public static string AttributePath { get { return "Path"; } }

    /// <summary>Value 2569</summary>
    public static int AttributePathMetaId { get { return 2569; } }

    /// <summary>Value Thumbnail</summary>
    /// <see cref="AttributeThumbnail"/>
    /// <see cref="AttributeThumbnailMetaId"/>
    public static string AttributeThumbnail { get { return "Thumbnail"; } }
    /// <summary>Value 9995</summary>
    public static int AttributeThumbnailMetaId { get { return 9995; } }

    /// <summary>Value File</summary>
    /// <see cref="AttributeFile"/>
    /// <see cref="AttributeFileMetaId"/>
    public static string AttributeFile { get { return "File"; } }
    /// <summary>Value 9996</summary>
    public static int AttributeFileMetaId { get { return 9996; } }

    /// <summary>Value "File Creator"</summary>
    /// <see cref="AttributeFileCreator"/>
    /// <see cref="AttributeFileCreatorMetaId"/>
    public static string AttributeFileCreator { get { return "File Creator"; } }
    /// <summary>Value 9940</summary>
    public static int AttributeFileCreatorMetaId { get { return 9940; } }

    /// <summary>Value Administrator</summary>
    /// <see cref="AlternativeAdmin"/>
    /// <see cref="AlternativeAdminMetaId"/>
    public static string AlternativeAdmin { get { return "Administrator"; } }
    /// <summary>Value 159</summary>
    public static int AlternativeAdminMetaId { get { return 159; } }

    /// <summary>Value User</summary>
    /// <see cref="AlternativeUser"/>
    /// <see cref="AlternativeUserMetaId"/>
    public static string AlternativeUser { get { return "User"; } }
    /// <summary>Value 158</summary>
    public static int AlternativeUserMetaId { get { return 158; } }

    /// <summary>Value Multipoint</summary>
    /// <see cref="GeoObjectDefMultipoint"/>
    /// <see cref="GeoObjectDefMultipointMetaId"/>
    public static string GeoObjectDefMultipoint { get { return "Multipoint"; } }
    /// <summary>Value 38</summary>
    public static int GeoObjectDefMultipointMetaId { get { return 38; } }

    /// <summary>Value Point</summary>
    /// <see cref="GeoObjectDefPoint"/>
    /// <see cref="GeoObjectDefPointMetaId"/>
    public static string GeoObjectDefPoint { get { return "Point"; } }
    /// <summary>Value 39</summary>
    public static int GeoObjectDefPointMetaId { get { return 39; } }

    /// <summary>Value Polyline</summary>
    /// <see cref="GeoObjectDefPolyline"/>
    /// <see cref="GeoObjectDefPolylineMetaId"/>
    public static string GeoObjectDefPolyline { get { return "Polyline"; } }
    /// <summary>Value 76</summary>
    public static int GeoObjectDefPolylineMetaId { get { return 76; } }

    /// <summary>Value Polygon</summary>
    /// <see cref="GeoObjectDefPolygon"/>
    /// <see cref="GeoObjectDefPolygonMetaId"/>
    public static string GeoObjectDefPolygon { get { return "Polygon"; } }
    /// <summary>Value 80</summary>
    public static int GeoObjectDefPolygonMetaId { get { return 80; } }

    /// <summary>Value Square</summary>
    /// <see cref="GeoObjectDefSquare"/>
    /// <see cref="GeoObjectDefSquareMetaId"/>
    public static string GeoObjectDefSquare { get { return "Square"; } }
    /// <summary>Value 9918</summary>
    public static int GeoObjectDefSquareMetaId { get { return 9918; } }

    /// <summary>Value Raster</summary>
    /// <see cref="GeoObjectDefRaster"/>
    /// <see cref="GeoObjectDefRasterMetaId"/>
    public static string GeoObjectDefRaster { get { return "Raster"; } }
    /// <summary>Value 9919</summary>
    public static int GeoObjectDefRasterMetaId { get { return 9919; } }



    /// <summary>
    /// Enumerates all names of static integers defined in the class and returns an ordered dictionary 
    /// </summary>
    /// <returns>A sorted list 'at least as fast as any generic implementation', sorted by integer values, with the static and sorted class properties</returns>
    public static SortedList<int, string> StaticMetaIds()
    {
        // Keys must be unique: SortedList.Add throws ArgumentException if two int properties share
        // a value, so every new MetaId needs a distinct number.
        var result = new SortedList<int, string>();

        // DeclaredOnly limits reflection to properties written in this class, so inherited members
        // never enter the list.
        var staticClass = typeof(SystemDefinitions);

        foreach (var prop in staticClass
            .GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public)
            .Where(prop => prop.PropertyType == typeof(int)))
        {
            // The value passed to GetValue is ignored for static properties; the type object
            // serves only as a placeholder argument.
            var metaIdVal = Convert.ToInt32(prop.GetValue(staticClass));
            // SubClassTypeLocationId is skipped because it has no matching name property;
            // MetadataVersionReferenceId and DefaultSymbolMetaId are still included and sort first
            // and near the top (-10, 9999).
            if (SubClassTypeLocationId != metaIdVal)
                result.Add(metaIdVal, prop.Name);
        }

        return result;
    }

    /// <summary>
    /// Returns all named metaIds, and where multiple 
    /// </summary>
    /// <returns></returns>
    public static SortedList<int, List<string>> StaticMetaIdToNames()
    {
        // Builds an id-to-names reverse index by stripping a language suffix such as "_SWE", so
        // ClassStaff and ClassStaff_SWE both land under 3 as ["Staff", "Personal"].
        var metaIdNames = StaticMetaIds();

        var result = new SortedList<int, List<string>>();

        var staticClass = typeof(SystemDefinitions);

        foreach (var prop in staticClass
            .GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public)
            .Where(prop => prop.PropertyType == typeof(string)))
        {
            // Only the first underscore counts, so a name like ClassSite_SWE becomes ClassSite,
            // and "MetaId" is appended to find ClassSiteMetaId.
            var unddersPos = prop.Name.IndexOf("_", StringComparison.Ordinal);
            var propName = (unddersPos == -1 ? prop.Name : prop.Name.Substring(0, unddersPos)) + "MetaId";

            // If no int property has that derived name, FirstOrDefault returns a default pair with
            // key 0, so unmatched names are collected under id 0 instead of throwing.
            var metaId = metaIdNames
            .FirstOrDefault(mid => mid.Value == propName);

            var name = prop.GetValue(staticClass).ToString();

            // Several strings can share one id, for example English and Swedish names, so a list
            // is created on first use and appended to afterwards.
            if (!result.ContainsKey(metaId.Key))
                result.Add(metaId.Key, new List<string>());

            result[metaId.Key].Add(name);
        }

        return result;
    }

}
