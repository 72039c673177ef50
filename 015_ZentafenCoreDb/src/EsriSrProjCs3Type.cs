/*
 * Declares the internal enum EsriSrProjCs3Type, which gives names to integer codes for projected
 * coordinate systems so that code elsewhere in the assembly can use a named member instead of a
 * bare number. It has no methods and holds no state. Each member's value is fixed by hand rather
 * than counted up by the compiler, so the values have gaps and fall in several separate ranges,
 * from 2163 to 102440. A few codes are given two names, so a code and a member name do not always
 * map one to one.
 */
using System.Net.Http;
using System.Security.Cryptography;
using Zentafen.Core;
using Microsoft.Win32;
using NHibernate;
using System.ServiceProcess;
using Zentafen.Core.Drawing;
using Zentafen.Core.REST;

using Zentafen.Core.Translations;
using System.Reflection.Emit;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Zentafen.DbModel;


namespace Zentafen.Core.Db
{
    #region Private Classes


    /// <summary>
    /// The underlying type is int. A cast such as (EsriSrProjCs3Type)3067 succeeds even though no
    /// member has that value, so code that turns stored or received numbers into this enum must
    /// check with Enum.IsDefined; here that check returns false for 3067.
    /// default(EsriSrProjCs3Type) is 0, which also has no name.
    /// </summary>
    internal enum EsriSrProjCs3Type
    {
        /// <summary>
        /// This is the only member below 2931. Because the values are set by hand, adding a member
        /// anywhere in the list does not shift any other member's value.
        /// </summary>
        esriSRProjCS_USNatlAtlasLambertAziEqualArea = 2163,
        esriSRProjCS_BeduaramTM13NE = 2931,
        esriSRProjCS_QND1995QatarNationalGrid = 2932,
        esriSRProjCS_GunungSegaraUTMZone50S = 2933,
        esriSRProjCS_Pulkovo1942_CS63zoneA1 = 2935,
        esriSRProjCS_Pulkovo1942_CS63zoneA2 = 2936,
        esriSRProjCS_Pulkovo1942_CS63zoneA3 = 2937,
        esriSRProjCS_Pulkovo1942_CS63zoneA4 = 2938,
        esriSRProjCS_Pulkovo1942_CS63zoneK2 = 2939,
        esriSRProjCS_Pulkovo1942_CS63zoneK3 = 2940,
        esriSRProjCS_Pulkovo1942_CS63zoneK4 = 2941,
        /// <summary>
        /// 3066 and 3068 are defined but 3067 is not, so ranges in this list cannot be assumed to
        /// be complete.
        /// </summary>
        esriSRProjCS_ED1950JordanTM = 3066,
        esriSRProjCS_DHDN_SoldnerBerlin = 3068,
        esriSRProjCS_NAD1927WisconsinTM = 3069,
        esriSRProjCS_NAD1983WisconsinTM = 3070,
        esriSRProjCS_NAD1983HARNWisconsinTM = 3071,
        esriSRProjCS_NAD1983HARNMichiganGeoRef_Meters = 3079,
        esriSRProjCS_NAD1983TexasStatewide = 3081,
        esriSRProjCS_NAD1983TexasCentricMappingSystemLambert = 3084,
        esriSRProjCS_NAD1983TexasCentricMappingSystemAlbers = 3085,
        esriSRProjCS_NAD1983FloridaGDLAlbers = 3086,
        esriSRProjCS_NAD1983HARNFloridaGDLAlbers = 3087,
        esriSRProjCS_NAD1983HARN_SPCSKentucky_USFeet = 3091,
        esriSRProjCS_Gulshan303BangladeshTM = 3106,
        esriSRProjCS_ETRS1989GuernseyGrid = 3108,
        esriSRProjCS_ETRS1989JerseyTM = 3109,
        esriSRProjCS_GDA1994GeoscienceAustraliaLambert = 3112,
        esriSRProjCS_GDA1994BCSG02 = 3113,
        esriSRProjCS_MAGNAColombiaOesteOeste = 3114,
        esriSRProjCS_MAGNAColombiaOeste = 3115,
        esriSRProjCS_MAGNAColombiaBogota = 3116,
        esriSRProjCS_MAGNAColombiaEste = 3117,
        esriSRProjCS_MAGNAColombiaEsteEste = 3118,
        esriSRProjCS_PRS1992PhilippinesZoneI = 3121,
        esriSRProjCS_PRS1992PhilippinesZoneII = 3122,
        esriSRProjCS_PRS1992PhilippinesZoneIII = 3123,
        esriSRProjCS_PRS1992PhilippinesZoneIV = 3124,
        esriSRProjCS_PRS1992PhilippinesZoneV = 3125,
        /// <summary>
        /// Zone GKn uses code 3107 + n, for n from 19 to 31. For example, GK25FIN = 3107 + 25 =
        /// 3132, which matches the listed value.
        /// </summary>
        esriSRProjCS_ETRS1989ETRS_GK19FIN = 3126,
        esriSRProjCS_ETRS1989ETRS_GK20FIN = 3127,
        esriSRProjCS_ETRS1989ETRS_GK21FIN = 3128,
        esriSRProjCS_ETRS1989ETRS_GK22FIN = 3129,
        esriSRProjCS_ETRS1989ETRS_GK23FIN = 3130,
        esriSRProjCS_ETRS1989ETRS_GK24FIN = 3131,
        esriSRProjCS_ETRS1989ETRS_GK25FIN = 3132,
        esriSRProjCS_ETRS1989ETRS_GK26FIN = 3133,
        esriSRProjCS_ETRS1989ETRS_GK27FIN = 3134,
        esriSRProjCS_ETRS1989ETRS_GK28FIN = 3135,
        esriSRProjCS_ETRS1989ETRS_GK29FIN = 3136,
        esriSRProjCS_ETRS1989ETRS_GK30FIN = 3137,
        esriSRProjCS_ETRS1989ETRS_GK31FIN = 3138,
        /// <summary>
        /// This code and the two after it are each shared by two names, a CSRS and a CSRS98
        /// variant. Parsing either name gives the same value, and Enum.GetValues returns that value
        /// twice. Enum.ToString on 3158 returns one of the two names, and .NET does not say which,
        /// so round-tripping by name can change the name.
        /// </summary>
        esriSRProjCS_NAD83_CSRS_UTM_14N = 3158,
        esriSRProjCS_NAD83_CSRS98_UTM_14N = 3158,
        esriSRProjCS_NAD83_CSRS_UTM_15N = 3159,
        esriSRProjCS_NAD83_CSRS98_UTM_15N = 3159,
        /// <summary>
        /// In this pair the CSRS98 name comes first, the reverse of the two pairs above. Order
        /// within the list does not decide which name ToString returns.
        /// </summary>
        esriSRProjCS_NAD83_CSRS98_UTM_16N = 3160,
        esriSRProjCS_NAD83_CSRS_UTM_16N = 3160,
        esriSRProjCS_WGS1984USGSTransantarcticMtns = 3294,
        esriSRProjCS_RGPFUTMZone5S = 3296,
        esriSRProjCS_RGPFUTMZone6S = 3297,
        esriSRProjCS_RGPFUTMZone7S = 3298,
        esriSRProjCS_RGPFUTMZone8S = 3299,
        esriSRProjCS_IGN63HivaOaUTMZone7S = 3302,
        esriSRProjCS_FatuIva1972UTMZone7S = 3303,
        esriSRProjCS_Tahiti1979UTMZone6S = 3304,
        esriSRProjCS_Moorea1987UTMZone6S = 3305,
        esriSRProjCS_Maupiti1983UTMZone5S = 3306,
        esriSRProjCS_Nakhl_e_GhanemUTMZone39N = 3307,
        esriSRProjCS_GDA1994NSW_Lambert = 3308,
        esriSRProjCS_NAD1927CaliforniaTealeAlbers = 3309,
        esriSRProjCS_NAD1983CaliforniaTealeAlbers = 3310,
        esriSRProjCS_NAD1983HARNCaliforniaTealeAlbers = 3311,
        esriSRProjCS_CSG1967UTMZone21N = 3312,
        esriSRProjCS_RGFG1995UTMZone21N = 3313,
        esriSRProjCS_Katanga1955KatangaTM = 3315,
        esriSRProjCS_Kasai1953CongoTMZone22 = 3316,
        esriSRProjCS_Kasai1953CongoTMZone24 = 3317,
        esriSRProjCS_IGC1962CongoTMZone12 = 3318,
        esriSRProjCS_IGC1962CongoTMZone14 = 3319,
        esriSRProjCS_IGC1962CongoTMZone16 = 3320,
        esriSRProjCS_IGC1962CongoTMZone18 = 3321,
        esriSRProjCS_IGC1962CongoTMZone20 = 3322,
        esriSRProjCS_IGC1962CongoTMZone22 = 3323,
        esriSRProjCS_IGC1962CongoTMZone24 = 3324,
        esriSRProjCS_IGC1962CongoTMZone26 = 3325,
        esriSRProjCS_IGC1962CongoTMZone28 = 3326,
        esriSRProjCS_IGC1962CongoTMZone30 = 3327,
        esriSRProjCS_Pulkovo1942_58GUGiK80 = 3328,
        esriSRProjCS_Pulkovo1942_58_3DegGKZone5 = 3329,
        esriSRProjCS_Pulkovo1942_58_3DegGKZone6 = 3330,
        esriSRProjCS_Pulkovo1942_58_3DegGKZone7 = 3331,
        esriSRProjCS_Pulkovo1942_58_3DegGKZone8 = 3332,
        esriSRProjCS_Pulkovo1942_58GKZone3 = 3333,
        esriSRProjCS_Pulkovo1942_58GKZone4 = 3334,
        esriSRProjCS_Pulkovo1942_58GKZone5 = 3335,
        esriSRProjCS_KerguelanIsland1949UTMZone42S = 3336,
        /// <summary>
        /// The IGCB1955 Congo TM zones 12, 14 and 16 take 3339 to 3341, and the UTM 33S member
        /// follows at 3342. Unlike the IGC1962 run above, which steps through even zone numbers 12
        /// to 30 at 3318 to 3327, this run stops after three zones.
        /// </summary>
        esriSRProjCS_IGCB1955CongoTMZone12 = 3339,
        esriSRProjCS_IGCB1955CongoTMZone14 = 3340,
        esriSRProjCS_IGCB1955CongoTMZone16 = 3341,
        esriSRProjCS_IGCB1955CongoUTMZone33S = 3342,
        esriSRProjCS_Mauritania1999UTMZone28N = 3343,
        esriSRProjCS_Mauritania1999UTMZone29N = 3344,
        esriSRProjCS_Mauritania1999UTMZone30N = 3345,
        esriSRProjCS_NAD1983StatsCanadaLambert = 3347,
        esriSRProjCS_Pulkovo1942CS63ZoneC0 = 3350,
        esriSRProjCS_Pulkovo1942CS63ZoneC1 = 3351,
        esriSRProjCS_Pulkovo1942CS63ZoneC2 = 3352,
        esriSRProjCS_Mhast_onshore_UTMZone32S = 3353,
        esriSRProjCS_Mhast_offshore_UTMZone32S = 3354,
        esriSRProjCS_EgyptGulfOfSuez_S650TLRedBelt = 3355,
        esriSRProjCS_GrandCayman1959UTMZone17N = 3356,
        esriSRProjCS_LittleCayman1961UTMZone17N = 3357,
        esriSRProjCS_NAD1983HARNSPCSNorthCarolina = 3358,
        esriSRProjCS_NAD1983HARNSPCSSouthCarolina = 3360,
        esriSRProjCS_NAD1983HARNSPCSSouthCarolinaIntlFt = 3361,
        esriSRProjCS_NAD1983HARNSPCSPennsylvaniaNorth = 3362,
        esriSRProjCS_NAD1983HARNSPCSPennsylvaniaNorthUSFt = 3363,
        esriSRProjCS_NAD1983HARNSPCSPennsylvaniaSouth = 3364,
        esriSRProjCS_NAD1983HARNSPCSPennsylvaniaSouthUSFt = 3365,
        /// <summary>
        /// The GDM2000 members run without gaps from 3375 to 3385. Note the trailing zero in the
        /// name BRS0, which a lookup by name must spell exactly as written.
        /// </summary>
        esriSRProjCS_MalaysiaGDM2000MRSO = 3375,
        esriSRProjCS_MalaysiaGDM2000BRS0 = 3376,
        esriSRProjCS_GDM2000Johor = 3377,
        esriSRProjCS_GDM2000NegeriSembilan_Melaka = 3378,
        esriSRProjCS_GDM2000Pahang = 3379,
        esriSRProjCS_GDM2000Selangor = 3380,
        esriSRProjCS_GDM2000Terengganu = 3381,
        esriSRProjCS_GDM2000PulauPinang_SeberangPerai = 3382,
        esriSRProjCS_GDM2000Kedah_Perlis = 3383,
        esriSRProjCS_GDM2000Perak = 3384,
        esriSRProjCS_GDM2000Kelantan = 3385,
        esriSRProjCS_NAD1983HARNSPCSNorthCarolinaUSFt = 3404,
        esriSRProjCS_HongKong1963GridSystem = 3407,
        esriSRProjCS_JAD2001JamaicaGrid = 3448,
        esriSRProjCS_NAD1983MississippiTM = 3814,
        esriSRProjCS_TWD1997TMPenghu = 3825,
        esriSRProjCS_TWD1997TM_Taiwan = 3826,
        esriSRProjCS_TWD1967TMPenghu = 3827,
        esriSRProjCS_TWD1967TM_Taiwan = 3828,
        esriSRProjCS_WGS1984PDCMercator = 3832,
        /// <summary>
        /// The largest value below 4000. The next member jumps to 4415, and after that the values
        /// continue in the 20000 range.
        /// </summary>
        esriSRProjCS_WGS1984WebMercatorMajorAuxSphere = 3857,
        esriSRProjCS_Katanga1955KatangaLambert = 4415,
        esriSRProjCS_AdindanUTMZone35N = 20135,
        esriSRProjCS_AdindanUTMZone36N = 20136,
        esriSRProjCS_AinElAbd1970UTMZone36N = 20436,
        esriSRProjCS_AinElAbd1970UTMZone40N = 20440,
        /// <summary>
        /// The last digit of each POSGAR98 code equals its zone number (22171 to 22177). The
        /// POSGAR94 members below repeat the pattern at 22181 to 22187, so the two series differ
        /// only in their tens digit.
        /// </summary>
        esriSRProjCS_POSGAR98ArgentinaZone1 = 22171,
        esriSRProjCS_POSGAR98ArgentinaZone2 = 22172,
        esriSRProjCS_POSGAR98ArgentinaZone3 = 22173,
        esriSRProjCS_POSGAR98ArgentinaZone4 = 22174,
        esriSRProjCS_POSGAR98ArgentinaZone5 = 22175,
        esriSRProjCS_POSGAR98ArgentinaZone6 = 22176,
        esriSRProjCS_POSGAR98ArgentinaZone7 = 22177,
        esriSRProjCS_POSGAR94ArgentinaZone1 = 22181,
        esriSRProjCS_POSGAR94ArgentinaZone2 = 22182,
        esriSRProjCS_POSGAR94ArgentinaZone3 = 22183,
        esriSRProjCS_POSGAR94ArgentinaZone4 = 22184,
        esriSRProjCS_POSGAR94ArgentinaZone5 = 22185,
        esriSRProjCS_POSGAR94ArgentinaZone6 = 22186,
        esriSRProjCS_POSGAR94ArgentinaZone7 = 22187,
        esriSRProjCS_CorregoAlegreUTMZone21S = 22521,
        esriSRProjCS_CorregoAlegreUTMZone22S = 22522,
        esriSRProjCS_CorregoAlegreUTMZone25S = 22525,
        esriSRProjCS_Indian1954UTMZone46N = 23946,
        esriSRProjCS_ProvSAmerDatumUTMZone17N = 24817,
        esriSRProjCS_ProvSAmerDatumUTMZone21S = 24881,
        esriSRProjCS_MerchichSaharaNord = 26194,
        esriSRProjCS_MerchichSaharaSud = 26195,
        /// <summary>
        /// These three Minnesota members in US feet sit at 26857 to 26859, away from the other HARN
        /// state-plane members in the 3000s.
        /// </summary>
        esriSRProjCS_NAD1983HARN_SPCSMinnesotaNorth_USFeet = 26857,
        esriSRProjCS_NAD1983HARN_SPCSMinnesotaCentral_USFeet = 26858,
        esriSRProjCS_NAD1983HARN_SPCSMinnesotaSouth_USFeet = 26859,
        esriSRProjCS_Datum73ModifiedPortugueseGrid = 27493,
        esriSRProjCS_Voirol1879NordAlgerieAncienne = 30493,
        esriSRProjCS_Voirol1879SudAlgerieAncienne = 30494,
        /// <summary>
        /// The northern SIRGAS2000 zones 17N to 22N take 31971 to 31976, and the southern zones 17S
        /// to 25S continue at 31977 to 31985. So the code is not 31954 plus the zone for both
        /// hemispheres. For example, 17S is 31977, not 31971, so look up the member rather than
        /// computing it.
        /// </summary>
        esriSRProjCS_SIRGAS2000UTMZone17N = 31971,
        esriSRProjCS_SIRGAS2000UTMZone18N = 31972,
        esriSRProjCS_SIRGAS2000UTMZone19N = 31973,
        esriSRProjCS_SIRGAS2000UTMZone20N = 31974,
        esriSRProjCS_SIRGAS2000UTMZone21N = 31975,
        esriSRProjCS_SIRGAS2000UTMZone22N = 31976,
        esriSRProjCS_SIRGAS2000UTMZone17S = 31977,
        esriSRProjCS_SIRGAS2000UTMZone18S = 31978,
        esriSRProjCS_SIRGAS2000UTMZone19S = 31979,
        esriSRProjCS_SIRGAS2000UTMZone20S = 31980,
        esriSRProjCS_SIRGAS2000UTMZone21S = 31981,
        esriSRProjCS_SIRGAS2000UTMZone22S = 31982,
        esriSRProjCS_SIRGAS2000UTMZone23S = 31983,
        esriSRProjCS_SIRGAS2000UTMZone24S = 31984,
        esriSRProjCS_SIRGAS2000UTMZone25S = 31985,
        /// <summary>
        /// The Sphere_ members at 530xx pair with the World_ members at 540xx that have the same
        /// last two digits, for example Aitoff at 53043 and 54043. Neither series defines 47.
        /// </summary>
        esriSRProjCS_Sphere_WinkelTripelNGS = 53042,
        esriSRProjCS_Sphere_Aitoff = 53043,
        esriSRProjCS_Sphere_HammerAitoff = 53044,
        esriSRProjCS_Sphere_FlatPolarQuartic = 53045,
        esriSRProjCS_Sphere_CrasterParabolic = 53046,
        esriSRProjCS_Sphere_Times = 53048,
        esriSRProjCS_Sphere_VerticalPerspective = 53049,
        esriSRProjCS_World_WinkelTripelNGS = 54042,
        esriSRProjCS_World_Aitoff = 54043,
        esriSRProjCS_World_HammerAitoff = 54044,
        esriSRProjCS_World_FlatPolarQuartic = 54045,
        esriSRProjCS_World_CrasterParabolic = 54046,
        esriSRProjCS_World_Times = 54048,
        esriSRProjCS_World_VerticalPerspective = 54049,
        /// <summary>
        /// Goode Homolosine Land and Ocean at 54052 and 54053 carry no Sphere_ or World_ prefix and
        /// have no 530xx partner.
        /// </summary>
        esriSRProjCS_GoodeHomolosineLand = 54052,
        esriSRProjCS_GoodeHomolosineOcean = 54053,
        /// <summary>
        /// The values from here to the end lie above 102000. They still fit easily in int.
        /// </summary>
        esriSRProjCS_WGS1984_NPoleGnomonic = 102034,
        esriSRProjCS_WGS1984_NPoleOrthographic = 102035,
        esriSRProjCS_WGS1984_SPoleGnomonic = 102036,
        esriSRProjCS_WGS1984_SPoleOrthographic = 102037,
        esriSRProjCS_TheWorldFromSpace = 102038,
        esriSRProjCS_D48SloveniaTM = 102060,
        esriSRProjCS_BabSouth_PalauAziEquidist = 102096,
        esriSRProjCS_QND1995UTMZone39N = 102143,
        esriSRProjCS_Merchich_degrees_UTMZone28N = 102144,
        esriSRProjCS_ETRS1989KosovoGrid = 102157,
        /// <summary>
        /// These two US-feet Wisconsin members use codes separate from the NAD1983WisconsinTM and
        /// HARN members at 3070 and 3071, so each unit choice has its own member.
        /// </summary>
        esriSRProjCS_NAD1983WisconsinTM_USFt = 102219,
        esriSRProjCS_NAD1983HARNWisconsinTM_USFt = 102220,
        esriSRProjCS_CostaRicaNorte = 102221,
        esriSRProjCS_CostaRicaSur = 102222,
        esriSRProjCS_CostaRicaTM90 = 102223,
        esriSRProjCS_MONREF1997UTMZone46N = 102224,
        esriSRProjCS_MONREF1997UTMZone47N = 102225,
        esriSRProjCS_MONREF1997UTMZone48N = 102226,
        esriSRProjCS_MONREF1997UTMZone49N = 102227,
        esriSRProjCS_MONREF1997UTMZone50N = 102228,
        esriSRProjCS_ColombiaWestWestZone = 102231,
        esriSRProjCS_BogotaCiudadBogota = 102232,
        esriSRProjCS_MAGNACiudadBogota = 102233,
        esriSRProjCS_PohnpeiAzimEquidist1971 = 102237,
        esriSRProjCS_SaipanAzimEquidist1969 = 102238,
        esriSRProjCS_Guam1963TNet = 102239,
        esriSRProjCS_Guam1993Net = 102240,
        /// <summary>
        /// ARC System zone n uses code 102420 + n, for n from 1 to 18; zone 9 is 102429. Zones 1 to
        /// 15 are spelled ARC_System and zones 16 to 18 ARCSystem, so Enum.Parse must be given each
        /// name exactly as written here.
        /// </summary>
        esriSRProjCS_WGS84ARC_SystemZone1 = 102421,
        esriSRProjCS_WGS84ARC_SystemZone2 = 102422,
        esriSRProjCS_WGS84ARC_SystemZone3 = 102423,
        esriSRProjCS_WGS84ARC_SystemZone4 = 102424,
        esriSRProjCS_WGS84ARC_SystemZone5 = 102425,
        esriSRProjCS_WGS84ARC_SystemZone6 = 102426,
        esriSRProjCS_WGS84ARC_SystemZone7 = 102427,
        esriSRProjCS_WGS84ARC_SystemZone8 = 102428,
        esriSRProjCS_WGS84ARC_SystemZone9 = 102429,
        esriSRProjCS_WGS84ARC_SystemZone10 = 102430,
        esriSRProjCS_WGS84ARC_SystemZone11 = 102431,
        esriSRProjCS_WGS84ARC_SystemZone12 = 102432,
        esriSRProjCS_WGS84ARC_SystemZone13 = 102433,
        esriSRProjCS_WGS84ARC_SystemZone14 = 102434,
        esriSRProjCS_WGS84ARC_SystemZone15 = 102435,
        esriSRProjCS_WGS84ARCSystemZone16 = 102436,
        esriSRProjCS_WGS84ARCSystemZone17 = 102437,
        esriSRProjCS_WGS84ARCSystemZone18 = 102438,
        /// <summary>
        /// The last and highest member. The comma after it is allowed in C#, so a new member can be
        /// added after it without editing this line.
        /// </summary>
        esriSRProjCS_LKS1992LatviaTM_FN_0 = 102440,
    }

    #endregion Private Classes
}
