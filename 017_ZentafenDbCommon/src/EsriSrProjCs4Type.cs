namespace Zentafen.Db.Common
{
	// ReSharper disable InconsistentNaming
	/// <summary>
	/// ESRI EsriSRProjectionType_ values for projected coordinate systems.
	/// </summary>
	internal enum EsriSrProjCs4Type { 

		// Rassadiran_Nakhl_e_Taqi
		esriSRProjCS_Rassadiran_Nakhl_e_Taqi = 2057,
		// S_JTSK_Ferro_Krovak
		esriSRProjCS_S_JTSK_Ferro_Krovak = 2065,
		// MountDillon_Tobago_Grid
		esriSRProjCS_MountDillon_Tobago_Grid=2066,
		// Naparima_1955_UTM_Zone_20N
		esriSRProjCS_Naparima_1955_UTM_Zone_20N=2067,
		// ELD1979_Libya_5
		esriSRProjCS_ELD1979_Libya_5=2068,
		// ELD1979_Libya_6
		esriSRProjCS_ELD1979_Libya_6=2069,
		// ELD1979_Libya_7
		esriSRProjCS_ELD1979_Libya_7=2070,
		// ELD1979_Libya_8
		esriSRProjCS_ELD1979_Libya_8=2071,
		// ELD1979_Libya_9
		esriSRProjCS_ELD1979_Libya_9=2072,
		// ELD1979_Libya_10
		esriSRProjCS_ELD1979_Libya_10=2073,
		// ELD1979_Libya_11
		esriSRProjCS_ELD1979_Libya_11=2074,
		// ELD1979_Libya_12
		esriSRProjCS_ELD1979_Libya_12=2075,
		// ELD1979_Libya_13
		esriSRProjCS_ELD1979_Libya_13=2076,
		// ELD1979_UTM_Zone_32N
		esriSRProjCS_ELD1979_UTM_Zone_32N = 2077,
		// ELD1979_UTM_Zone_33N
		esriSRProjCS_ELD1979_UTM_Zone_33N = 2078,
		// ELD1979_UTM_Zone_34N
		esriSRProjCS_ELD1979_UTM_Zone_34N = 2079,
		// ELD1979_UTM_Zone_35N
		esriSRProjCS_ELD1979_UTM_Zone_35N = 2080,
		// ChosMalal1914_Argentina_2
		esriSRProjCS_ChosMalal1914_Argentina_2=2081,
		// Pampa_del_Castillo_Argentina_2
		esriSRProjCS_Pampa_del_Castillo_Argentina_2=2082,
		// Hito_XVIII_1963_Argentina_2
		esriSRProjCS_Hito_XVIII_1963_Argentina_2=2083,
		// Hito_XVIII_1963_UTM_19S
		esriSRProjCS_Hito_XVIII_1963_UTM_19S=2084,
		// NAD1927_Cuba_Norte
		esriSRProjCS_NAD1927_Cuba_Norte=2085,
		// NAD1927_Cuba_Sur
		esriSRProjCS_NAD1927_Cuba_Sur=2086,
		// ELD1979_TM_12_NE
		esriSRProjCS_ELD1979_TM_12_NE=2087,
		// Carthage_TM_11_NE
		esriSRProjCS_Carthage_TM_11_NE=2088,
		// Yemen_NGN_1996_UTM_Zone_38N
		esriSRProjCS_Yemen_NGN_1996_UTM_Zone_38N=2089,
		// Yemen_NGN_1996_UTM_Zone_39N
		esriSRProjCS_Yemen_NGN_1996_UTM_Zone_39N=2090,
		// Hanoi1972_GK_106_NE
		esriSRProjCS_Hanoi1972_GK_106_NE=2093,
		// WGS1972_BE_TM_106_NE
		esriSRProjCS_WGS1972_BE_TM_106_NE=2094,
		// Bissau_UTM_Zone_28N
		esriSRProjCS_Bissau_UTM_Zone_28N=2095,
		// Korean1985_Korea_East_Belt
		esriSRProjCS_Korean1985_Korea_East_Belt = 2096,
		// Korean1985_Korea_Central_Belt
		esriSRProjCS_Korean1985_Korea_Central_Belt = 2097,
		// Korean1985_Korea_West_Belt
		esriSRProjCS_Korean1985_Korea_West_Belt = 2098,
		// Qatar1948_Qatar_Grid
		esriSRProjCS_Qatar1948_Qatar_Grid=2099,
		// LakeMaracaibo_Grid_M1
		esriSRProjCS_LakeMaracaibo_Grid_M1=2101,
		// LakeMaracaibo_Grid
		esriSRProjCS_LakeMaracaibo_Grid=2102,
		// LakeMaracaibo_Grid_M3
		esriSRProjCS_LakeMaracaibo_Grid_M3=2103,
		// LakeMaracaibo_La_Rosa_Grid
		esriSRProjCS_LakeMaracaibo_La_Rosa_Grid=2104,
		// NZGD2000_Mount_Eden_Circuit
		esriSRProjCS_NZGD2000_Mount_Eden_Circuit=2105,
		// NZGD2000_Bay_of_Plenty_Circuit
		esriSRProjCS_NZGD2000_Bay_of_Plenty_Circuit=2106,
		// NZGD2000_Poverty_Bay_Circuit
		esriSRProjCS_NZGD2000_Poverty_Bay_Circuit=2107,
		// NZGD2000_Hawkes_Bay_Circuit
		esriSRProjCS_NZGD2000_Hawkes_Bay_Circuit=2108,
		// NZGD2000_Taranaki_Circuit
		esriSRProjCS_NZGD2000_Taranaki_Circuit=2109,
		// NZGD2000_Tuhirangi_Circuit
		esriSRProjCS_NZGD2000_Tuhirangi_Circuit=2110,
		// NZGD2000_Wanganui_Circuit
		esriSRProjCS_NZGD2000_Wanganui_Circuit=2111,
		// NZGD2000_Wairarapa_Circuit
		esriSRProjCS_NZGD2000_Wairarapa_Circuit=2112,
		// NZGD2000_Wellington_Circuit
		esriSRProjCS_NZGD2000_Wellington_Circuit=2113,
		// NZGD2000_Collingwood_Circuit
		esriSRProjCS_NZGD2000_Collingwood_Circuit=2114,
		// NZGD2000_Nelson_Circuit
		esriSRProjCS_NZGD2000_Nelson_Circuit=2115,
		// NZGD2000_Karamea_Circuit
		esriSRProjCS_NZGD2000_Karamea_Circuit=2116,
		// NZGD2000_Buller_Circuit
		esriSRProjCS_NZGD2000_Buller_Circuit=2117,
		// NZGD2000_Grey_Circuit
		esriSRProjCS_NZGD2000_Grey_Circuit=2118,
		// NZGD2000_Amuri_Circuit
		esriSRProjCS_NZGD2000_Amuri_Circuit=2119,
		// NZGD2000_Marlborough_Circuit
		esriSRProjCS_NZGD2000_Marlborough_Circuit=2120,
		// NZGD2000_Hokitika_Circuit
		esriSRProjCS_NZGD2000_Hokitika_Circuit=2121,
		// NZGD2000_Okarito_Circuit
		esriSRProjCS_NZGD2000_Okarito_Circuit=2122,
		// NZGD2000_Jacksons_Bay_Circuit
		esriSRProjCS_NZGD2000_Jacksons_Bay_Circuit=2123,
		// NZGD2000_Mount_Pleasant_Circuit
		esriSRProjCS_NZGD2000_Mount_Pleasant_Circuit=2124,
		// NZGD2000_Gawler_Circuit
		esriSRProjCS_NZGD2000_Gawler_Circuit=2125,
		// NZGD2000_Timaru_Circuit
		esriSRProjCS_NZGD2000_Timaru_Circuit=2126,
		// NZGD2000_Lindis_Peak_Circuit
		esriSRProjCS_NZGD2000_Lindis_Peak_Circuit=2127,
		// NZGD2000_Mount_Nicholas_Circuit
		esriSRProjCS_NZGD2000_Mount_Nicholas_Circuit=2128,
		// NZGD2000_Mount_York_Circuit
		esriSRProjCS_NZGD2000_Mount_York_Circuit=2129,
		// NZGD2000_Observation_Point_Circuit
		esriSRProjCS_NZGD2000_Observation_Point_Circuit=2130,
		// NZGD2000_North_Taieri_Circuit
		esriSRProjCS_NZGD2000_North_Taieri_Circuit=2131,
		// NZGD2000_Bluff_Circuit
		esriSRProjCS_NZGD2000_Bluff_Circuit=2132,
		// NZGD2000_UTM_Zone_58S
		esriSRProjCS_NZGD2000_UTM_Zone_58S=2133,
		// NZGD2000_UTM_Zone_59S
		esriSRProjCS_NZGD2000_UTM_Zone_59S=2134,
		// NZGD2000_UTM_Zone_60S
		esriSRProjCS_NZGD2000_UTM_Zone_60S=2135,
		// Accra_Ghana_Grid
		esriSRProjCS_Accra_Ghana_Grid=2136,
		// Accra_TM_1_NW
		esriSRProjCS_Accra_TM_1_NW=2137,
		// NAD1927_CGQ77_Quebec_Lambert
		esriSRProjCS_NAD1927_CGQ77_Quebec_Lambert = 2138,
		// IRENet1995_Irish_Transverse_Mercator
		esriSRProjCS_IRENET95_Irish_Transverse_Mercator=2157,
		// IRENet1995_UTM_Zone_29N
		esriSRProjCS_IRENET95_UTM_Zone_29N=2158,
		// SierraLeone1924_New_Colony_Grid
		esriSRProjCS_SierraLeone1924_New_Colony_Grid = 2159,
		// SierraLeone1924_New_War_Office_Grid
		esriSRProjCS_SierraLeone1924_New_War_Office_Grid = 2160,
		// SierraLeone1968_UTM_Zone_28N
		esriSRProjCS_SierraLeone1968_UTM_Zone_28N=2161,
		// SierraLeone1968_UTM_Zone_29N
		esriSRProjCS_SierraLeone1968_UTM_Zone_29N=2162,
		// Locodjo1965_TM_5_NW
		esriSRProjCS_Locodjo1965_TM_5_NW=2164,
		// Abidjan1987_TM_5_NW
		esriSRProjCS_Abidjan1987_TM_5_NW=2165,
		// Luxembourg1930_Gauss
		esriSRProjCS_Luxembourg1930_Gauss=2169,
		// MGI_Slovenia_Grid
		esriSRProjCS_MGI_Slovenia_Grid=2170,
		// ETRS1989_Poland_CS2000_Zone_5
		esriSRProjCS_ETRS1989_Poland_CS2000_Zone_5=2176,
		// ETRS1989_Poland_CS2000_Zone_6
		esriSRProjCS_ETRS1989_Poland_CS2000_Zone_6=2177,
		// ETRS1989_Poland_CS2000_Zone_7
		esriSRProjCS_ETRS1989_Poland_CS2000_Zone_7=2178,
		// ETRS1989_Poland_CS2000_Zone_8
		esriSRProjCS_ETRS1989_Poland_CS2000_Zone_8=2179,
		// ETRS1989_Poland_CS92
		esriSRProjCS_ETRS1989_Poland_CS92=2180,
		// ED1950_France_EuroLambert
		esriSRProjCS_ED1950_France_EuroLambert=2192,
		// NZGD2000_New_Zealand_Transverse_Mercator
		esriSRProjCS_NZGD2000_New_Zealand_Transverse_Mercator=2193,
		// NAD1983HARN_UTM_Zone_2S
		esriSRProjCS_NAD1983HARN_UTM_Zone_2S=2195,
		// ETRS1989_Kp2000_Jutland
		esriSRProjCS_ETRS1989_Kp2000_Jutland=2196,
		// ETRS1989_Kp2000_Zealand
		esriSRProjCS_ETRS1989_Kp2000_Zealand=2197,
		// ETRS1989_Kp2000_Bornholm
		esriSRProjCS_ETRS1989_Kp2000_Bornholm=2198,
		// REGVEN_UTM_Zone_18
		esriSRProjCS_REGVEN_UTM_Zone_18=2201,
		// REGVEN_UTM_Zone_19
		esriSRProjCS_REGVEN_UTM_Zone_19=2202,
		// REGVEN_UTM_Zone_20
		esriSRProjCS_REGVEN_UTM_Zone_20=2203,
		// ED1950_3_Degree_GK_Zone_9
		esriSRProjCS_ED1950_3_Degree_GK_Zone_9=2206,
		// ED1950_3_Degree_GK_Zone_10
		esriSRProjCS_ED1950_3_Degree_GK_Zone_10=2207,
		// ED1950_3_Degree_GK_Zone_11
		esriSRProjCS_ED1950_3_Degree_GK_Zone_11=2208,
		// ED1950_3_Degree_GK_Zone_12
		esriSRProjCS_ED1950_3_Degree_GK_Zone_12=2209,
		// ED1950_3_Degree_GK_Zone_13
		esriSRProjCS_ED1950_3_Degree_GK_Zone_13=2210,
		// ED1950_3_Degree_GK_Zone_14
		esriSRProjCS_ED1950_3_Degree_GK_Zone_14=2211,
		// ED1950_3_Degree_GK_Zone_15
		esriSRProjCS_ED1950_3_Degree_GK_Zone_15=2212,
		// ETRS1989_TM_30_NE
		esriSRProjCS_ETRS1989_TM_30_NE=2213,
		// Manoca1962_UTM_Zone_32N
		esriSRProjCS_Manoca1962_UTM_Zone_32N=2215,
		// Qornoq1927_UTM_Zone_22
		esriSRProjCS_Qornoq1927_UTM_Zone_22=2216,
		// Qornoq1927_UTM_Zone_23
		esriSRProjCS_Qornoq1927_UTM_Zone_23=2217,
		// NAD1983_StatePlane_Arizona_East_FIPS_0201_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Arizona_East_FIPS_0201_Feet_Intl=2222,
		// NAD1983_StatePlane_Arizona_Central_FIPS_0202_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Arizona_Central_FIPS_0202_Feet_Intl=2223,
		// NAD1983_StatePlane_Arizona_West_FIPS_0203_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Arizona_West_FIPS_0203_Feet_Intl=2224,
		// NAD1983_StatePlane_Michigan_North_FIPS_2111_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Michigan_North_FIPS_2111_Feet_Intl=2251,
		// NAD1983_StatePlane_Michigan_Central_FIPS_2112_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Michigan_Central_FIPS_2112_Feet_Intl=2252,
		// NAD1983_StatePlane_Michigan_South_FIPS_2113_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Michigan_South_FIPS_2113_Feet_Intl=2253,
		// NAD1983_StatePlane_Montana_FIPS_2500_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Montana_FIPS_2500_Feet_Intl=2256,
		// NAD1983_StatePlane_North_Dakota_North_FIPS_3301_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_North_Dakota_North_FIPS_3301_Feet_Intl=2265,
		// NAD1983_StatePlane_North_Dakota_South_FIPS_3302_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_North_Dakota_South_FIPS_3302_Feet_Intl=2266,
		// NAD1983_StatePlane_Oregon_North_FIPS_3601_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Oregon_North_FIPS_3601_Feet_Intl=2269,
		// NAD1983_StatePlane_Oregon_South_FIPS_3602_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Oregon_South_FIPS_3602_Feet_Intl=2270,
		// NAD1983_StatePlane_South_Carolina_FIPS_3900_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_South_Carolina_FIPS_3900_Feet_Intl=2273,
		// NAD1983_StatePlane_Utah_North_FIPS_4301_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Utah_North_FIPS_4301_Feet_Intl=2280,
		// NAD1983_StatePlane_Utah_Central_FIPS_4302_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Utah_Central_FIPS_4302_Feet_Intl=2281,
		// NAD1983_StatePlane_Utah_South_FIPS_4303_Feet_Intl
		esriSRProjCS_NAD1983_StatePlane_Utah_South_FIPS_4303_Feet_Intl=2282,
		// Batavia_TM_109_SE
		esriSRProjCS_Batavia_TM_109_SE=2308,
		// WGS1984_TM_116_SE
		esriSRProjCS_WGS1984_TM_116_SE=2309,
		// WGS1984_TM_132_SE
		esriSRProjCS_WGS1984_TM_132_SE=2310,
		// WGS1984_TM_6_NE
		esriSRProjCS_WGS1984_TM_6_NE=2311,
		// Kousseri_UTM_Zone_33N
		esriSRProjCS_Kousseri_UTM_Zone_33N=2313,
		// Trinidad1903_Trinidad_Grid_Feet_Clarke
		esriSRProjCS_Trinidad1903_Trinidad_Grid_Feet_Clarke=2314,
		// CampoInchauspe_UTM_Zone_19S
		esriSRProjCS_CampoInchauspe_UTM_Zone_19S=2315,
		// CampoInchauspe_UTM_Zone_20S
		esriSRProjCS_CampoInchauspe_UTM_Zone_20S=2316,
		// PSAD1956_ICN_Regional
		esriSRProjCS_PSAD1956_ICN_Regional=2317,
		// Ain_el_Abd_Aramco_Lambert
		esriSRProjCS_Ain_el_Abd_Aramco_Lambert=2318,
		// ED1950_TM27
		esriSRProjCS_ED1950_TM27=2319,
		// ED1950_TM30
		esriSRProjCS_ED1950_TM30=2320,
		// ED1950_TM33
		esriSRProjCS_ED1950_TM33=2321,
		// ED1950_TM36
		esriSRProjCS_ED1950_TM36=2322,
		// ED1950_TM39
		esriSRProjCS_ED1950_TM39=2323,
		// ED1950_TM42
		esriSRProjCS_ED1950_TM42=2324,
		// ED1950_TM45
		esriSRProjCS_ED1950_TM45=2325,
		// Xian1980_GK_Zone_13
		esriSRProjCS_Xian1980_GK_Zone_13=2327,
		// Xian1980_GK_Zone_14
		esriSRProjCS_Xian1980_GK_Zone_14=2328,
		// Xian1980_GK_Zone_15
		esriSRProjCS_Xian1980_GK_Zone_15=2329,
		// Xian1980_GK_Zone_16
		esriSRProjCS_Xian1980_GK_Zone_16=2330,
		// Xian1980_GK_Zone_17
		esriSRProjCS_Xian1980_GK_Zone_17=2331,
		// Xian1980_GK_Zone_18
		esriSRProjCS_Xian1980_GK_Zone_18=2332,
		// Xian1980_GK_Zone_19
		esriSRProjCS_Xian1980_GK_Zone_19=2333,
		// Xian1980_GK_Zone_20
		esriSRProjCS_Xian1980_GK_Zone_20=2334,
		// Xian1980_GK_Zone_21
		esriSRProjCS_Xian1980_GK_Zone_21=2335,
		// Xian1980_GK_Zone_22
		esriSRProjCS_Xian1980_GK_Zone_22=2336,
		// Xian1980_GK_Zone_23
		esriSRProjCS_Xian1980_GK_Zone_23=2337,
		// Xian1980_GK_CM_75E
		esriSRProjCS_Xian1980_GK_CM_75E=2338,
		// Xian1980_GK_CM_81E
		esriSRProjCS_Xian1980_GK_CM_81E=2339,
		// Xian1980_GK_CM_87E
		esriSRProjCS_Xian1980_GK_CM_87E=2340,
		// Xian1980_GK_CM_93E
		esriSRProjCS_Xian1980_GK_CM_93E=2341,
		// Xian1980_GK_CM_99E
		esriSRProjCS_Xian1980_GK_CM_99E=2342,
		// Xian1980_GK_CM_105E
		esriSRProjCS_Xian1980_GK_CM_105E=2343,
		// Xian1980_GK_CM_111E
		esriSRProjCS_Xian1980_GK_CM_111E=2344,
		// Xian1980_GK_CM_117E
		esriSRProjCS_Xian1980_GK_CM_117E=2345,
		// Xian1980_GK_CM_123E
		esriSRProjCS_Xian1980_GK_CM_123E=2346,
		// Xian1980_GK_CM_129E
		esriSRProjCS_Xian1980_GK_CM_129E=2347,
		// Xian1980_GK_CM_135E
		esriSRProjCS_Xian1980_GK_CM_135E=2348,
		// Xian1980_3_Degree_GK_Zone_25
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_25=2349,
		// Xian1980_3_Degree_GK_Zone_26
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_26=2350,
		// Xian1980_3_Degree_GK_Zone_27
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_27=2351,
		// Xian1980_3_Degree_GK_Zone_28
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_28=2352,
		// Xian1980_3_Degree_GK_Zone_29
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_29=2353,
		// Xian1980_3_Degree_GK_Zone_30
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_30=2354,
		// Xian1980_3_Degree_GK_Zone_31
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_31=2355,
		// Xian1980_3_Degree_GK_Zone_32
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_32=2356,
		// Xian1980_3_Degree_GK_Zone_33
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_33=2357,
		// Xian1980_3_Degree_GK_Zone_34
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_34=2358,
		// Xian1980_3_Degree_GK_Zone_35
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_35=2359,
		// Xian1980_3_Degree_GK_Zone_36
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_36=2360,
		// Xian1980_3_Degree_GK_Zone_37
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_37=2361,
		// Xian1980_3_Degree_GK_Zone_38
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_38=2362,
		// Xian1980_3_Degree_GK_Zone_39
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_39=2363,
		// Xian1980_3_Degree_GK_Zone_40
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_40=2364,
		// Xian1980_3_Degree_GK_Zone_41
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_41=2365,
		// Xian1980_3_Degree_GK_Zone_42
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_42=2366,
		// Xian1980_3_Degree_GK_Zone_43
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_43=2367,
		// Xian1980_3_Degree_GK_Zone_44
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_44=2368,
		// Xian1980_3_Degree_GK_Zone_45
		esriSRProjCS_Xian1980_3_Degree_GK_Zone_45=2369,
		// Xian1980_3_Degree_GK_CM_75E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_75E=2370,
		// Xian1980_3_Degree_GK_CM_78E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_78E=2371,
		// Xian1980_3_Degree_GK_CM_81E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_81E=2372,
		// Xian1980_3_Degree_GK_CM_84E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_84E=2373,
		// Xian1980_3_Degree_GK_CM_87E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_87E=2374,
		// Xian1980_3_Degree_GK_CM_90E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_90E=2375,
		// Xian1980_3_Degree_GK_CM_93E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_93E=2376,
		// Xian1980_3_Degree_GK_CM_96E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_96E=2377,
		// Xian1980_3_Degree_GK_CM_99E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_99E=2378,
		// Xian1980_3_Degree_GK_CM_102E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_102E=2379,
		// Xian1980_3_Degree_GK_CM_105E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_105E=2380,
		// Xian1980_3_Degree_GK_CM_108E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_108E=2381,
		// Xian1980_3_Degree_GK_CM_111E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_111E=2382,
		// Xian1980_3_Degree_GK_CM_114E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_114E=2383,
		// Xian1980_3_Degree_GK_CM_117E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_117E=2384,
		// Xian1980_3_Degree_GK_CM_120E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_120E=2385,
		// Xian1980_3_Degree_GK_CM_123E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_123E=2386,
		// Xian1980_3_Degree_GK_CM_126E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_126E=2387,
		// Xian1980_3_Degree_GK_CM_129E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_129E=2388,
		// Xian1980_3_Degree_GK_CM_132E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_132E=2389,
		// Xian1980_3_Degree_GK_CM_135E
		esriSRProjCS_Xian1980_3_Degree_GK_CM_135E=2390,
		// South_Yemen_GK_Zone_8
		esriSRProjCS_South_Yemen_GK_Zone_8=2395,
		// South_Yemen_GK_Zone_9
		esriSRProjCS_South_Yemen_GK_Zone_9=2396,
		// Pulkovo1942_Adj_1983_3_Degree_GK_Zone_3
		esriSRProjCS_Pulkovo1942_Adj_1983_3_Degree_GK_Zone_3=2397,
		// Pulkovo1942_Adj_1983_3_Degree_GK_Zone_4
		esriSRProjCS_Pulkovo1942_Adj_1983_3_Degree_GK_Zone_4=2398,
		// Pulkovo1942_Adj_1983_3_Degree_GK_Zone_5
		esriSRProjCS_Pulkovo1942_Adj_1983_3_Degree_GK_Zone_5=2399,
		// RT90_25_gon_W
		esriSRProjCS_RT90_25_gon_W=2400,
		// Beijing1954_3_Degree_GK_Zone_25
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_25=2401,
		// Beijing1954_3_Degree_GK_Zone_26
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_26=2402,
		// Beijing1954_3_Degree_GK_Zone_27
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_27=2403,
		// Beijing1954_3_Degree_GK_Zone_28
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_28=2404,
		// Beijing1954_3_Degree_GK_Zone_29
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_29=2405,
		// Beijing1954_3_Degree_GK_Zone_30
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_30=2406,
		// Beijing1954_3_Degree_GK_Zone_31
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_31=2407,
		// Beijing1954_3_Degree_GK_Zone_32
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_32=2408,
		// Beijing1954_3_Degree_GK_Zone_33
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_33=2409,
		// Beijing1954_3_Degree_GK_Zone_34
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_34=2410,
		// Beijing1954_3_Degree_GK_Zone_35
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_35=2411,
		// Beijing1954_3_Degree_GK_Zone_36
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_36=2412,
		// Beijing1954_3_Degree_GK_Zone_37
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_37=2413,
		// Beijing1954_3_Degree_GK_Zone_38
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_38=2414,
		// Beijing1954_3_Degree_GK_Zone_39
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_39=2415,
		// Beijing1954_3_Degree_GK_Zone_40
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_40=2416,
		// Beijing1954_3_Degree_GK_Zone_41
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_41=2417,
		// Beijing1954_3_Degree_GK_Zone_42
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_42=2418,
		// Beijing1954_3_Degree_GK_Zone_43
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_43=2419,
		// Beijing1954_3_Degree_GK_Zone_44
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_44=2420,
		// Beijing1954_3_Degree_GK_Zone_45
		esriSRProjCS_Beijing1954_3_Degree_GK_Zone_45=2421,
		// Beijing1954_3_Degree_GK_CM_75E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_75E=2422,
		// Beijing1954_3_Degree_GK_CM_78E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_78E=2423,
		// Beijing1954_3_Degree_GK_CM_81E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_81E=2424,
		// Beijing1954_3_Degree_GK_CM_84E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_84E=2425,
		// Beijing1954_3_Degree_GK_CM_87E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_87E=2426,
		// Beijing1954_3_Degree_GK_CM_90E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_90E=2427,
		// Beijing1954_3_Degree_GK_CM_93E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_93E=2428,
		// Beijing1954_3_Degree_GK_CM_96E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_96E=2429,
		// Beijing1954_3_Degree_GK_CM_99E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_99E=2430,
		// Beijing1954_3_Degree_GK_CM_102E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_102E=2431,
		// Beijing1954_3_Degree_GK_CM_105E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_105E=2432,
		// Beijing1954_3_Degree_GK_CM_108E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_108E=2433,
		// Beijing1954_3_Degree_GK_CM_111E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_111E=2434,
		// Beijing1954_3_Degree_GK_CM_114E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_114E=2435,
		// Beijing1954_3_Degree_GK_CM_117E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_117E=2436,
		// Beijing1954_3_Degree_GK_CM_120E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_120E=2437,
		// Beijing1954_3_Degree_GK_CM_123E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_123E=2438,
		// Beijing1954_3_Degree_GK_CM_126E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_126E=2439,
		// Beijing1954_3_Degree_GK_CM_129E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_129E=2440,
		// Beijing1954_3_Degree_GK_CM_132E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_132E=2441,
		// Beijing1954_3_Degree_GK_CM_135E
		esriSRProjCS_Beijing1954_3_Degree_GK_CM_135E=2442,
		// JGD2000_Japan_Zone_1
		esriSRProjCS_JGD2000_Japan_Zone_1=2443,
		// JGD2000_Japan_Zone_2
		esriSRProjCS_JGD2000_Japan_Zone_2=2444,
		// JGD2000_Japan_Zone_3
		esriSRProjCS_JGD2000_Japan_Zone_3=2445,
		// JGD2000_Japan_Zone_4
		esriSRProjCS_JGD2000_Japan_Zone_4=2446,
		// JGD2000_Japan_Zone_5
		esriSRProjCS_JGD2000_Japan_Zone_5=2447,
		// JGD2000_Japan_Zone_6
		esriSRProjCS_JGD2000_Japan_Zone_6=2448,
		// JGD2000_Japan_Zone_7
		esriSRProjCS_JGD2000_Japan_Zone_7=2449,
		// JGD2000_Japan_Zone_8
		esriSRProjCS_JGD2000_Japan_Zone_8=2450,
		// JGD2000_Japan_Zone_9
		esriSRProjCS_JGD2000_Japan_Zone_9=2451,
		// JGD2000_Japan_Zone_10
		esriSRProjCS_JGD2000_Japan_Zone_10=2452,
		// JGD2000_Japan_Zone_11
		esriSRProjCS_JGD2000_Japan_Zone_11=2453,
		// JGD2000_Japan_Zone_12
		esriSRProjCS_JGD2000_Japan_Zone_12=2454,
		// JGD2000_Japan_Zone_13
		esriSRProjCS_JGD2000_Japan_Zone_13=2455,
		// JGD2000_Japan_Zone_14
		esriSRProjCS_JGD2000_Japan_Zone_14=2456,
		// JGD2000_Japan_Zone_15
		esriSRProjCS_JGD2000_Japan_Zone_15=2457,
		// JGD2000_Japan_Zone_16
		esriSRProjCS_JGD2000_Japan_Zone_16=2458,
		// JGD2000_Japan_Zone_17
		esriSRProjCS_JGD2000_Japan_Zone_17=2459,
		// JGD2000_Japan_Zone_18
		esriSRProjCS_JGD2000_Japan_Zone_18=2460,
		// JGD2000_Japan_Zone_19
		esriSRProjCS_JGD2000_Japan_Zone_19=2461,
		// Albanian1987_GK_Zone_4
		esriSRProjCS_Albanian1987_GK_Zone_4=2462,
		// Pulkovo1942_3_Degree_GK_Zone_7
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_7=2523,
		// Pulkovo1942_3_Degree_GK_Zone_8
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_8=2524,
		// Pulkovo1942_3_Degree_GK_Zone_9
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_9=2525,
		// Pulkovo1942_3_Degree_GK_Zone_10
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_10=2526,
		// Pulkovo1942_3_Degree_GK_Zone_11
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_11=2527,
		// Pulkovo1942_3_Degree_GK_Zone_12
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_12=2528,
		// Pulkovo1942_3_Degree_GK_Zone_13
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_13=2529,
		// Pulkovo1942_3_Degree_GK_Zone_14
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_14=2530,
		// Pulkovo1942_3_Degree_GK_Zone_15
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_15=2531,
		// Pulkovo1942_3_Degree_GK_Zone_16
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_16=2532,
		// Pulkovo1942_3_Degree_GK_Zone_17
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_17=2533,
		// Pulkovo1942_3_Degree_GK_Zone_18
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_18=2534,
		// Pulkovo1942_3_Degree_GK_Zone_19
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_19=2535,
		// Pulkovo1942_3_Degree_GK_Zone_20
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_20=2536,
		// Pulkovo1942_3_Degree_GK_Zone_21
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_21=2537,
		// Pulkovo1942_3_Degree_GK_Zone_22
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_22=2538,
		// Pulkovo1942_3_Degree_GK_Zone_23
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_23=2539,
		// Pulkovo1942_3_Degree_GK_Zone_24
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_24=2540,
		// Pulkovo1942_3_Degree_GK_Zone_25
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_25=2541,
		// Pulkovo1942_3_Degree_GK_Zone_26
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_26=2542,
		// Pulkovo1942_3_Degree_GK_Zone_27
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_27=2543,
		// Pulkovo1942_3_Degree_GK_Zone_28
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_28=2544,
		// Pulkovo1942_3_Degree_GK_Zone_29
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_29=2545,
		// Pulkovo1942_3_Degree_GK_Zone_30
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_30=2546,
		// Pulkovo1942_3_Degree_GK_Zone_31
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_31=2547,
		// Pulkovo1942_3_Degree_GK_Zone_32
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_32=2548,
		// Pulkovo1942_3_Degree_GK_Zone_33
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_33=2549,
		// Pulkovo1942_3_Degree_GK_Zone_34
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_34=2551,
		// Pulkovo1942_3_Degree_GK_Zone_35
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_35=2552,
		// Pulkovo1942_3_Degree_GK_Zone_36
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_36=2553,
		// Pulkovo1942_3_Degree_GK_Zone_37
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_37=2554,
		// Pulkovo1942_3_Degree_GK_Zone_38
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_38=2555,
		// Pulkovo1942_3_Degree_GK_Zone_39
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_39=2556,
		// Pulkovo1942_3_Degree_GK_Zone_40
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_40=2557,
		// Pulkovo1942_3_Degree_GK_Zone_41
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_41=2558,
		// Pulkovo1942_3_Degree_GK_Zone_42
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_42=2559,
		// Pulkovo1942_3_Degree_GK_Zone_43
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_43=2560,
		// Pulkovo1942_3_Degree_GK_Zone_44
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_44=2561,
		// Pulkovo1942_3_Degree_GK_Zone_45
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_45=2562,
		// Pulkovo1942_3_Degree_GK_Zone_46
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_46=2563,
		// Pulkovo1942_3_Degree_GK_Zone_47
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_47=2564,
		// Pulkovo1942_3_Degree_GK_Zone_48
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_48=2565,
		// Pulkovo1942_3_Degree_GK_Zone_49
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_49=2566,
		// Pulkovo1942_3_Degree_GK_Zone_50
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_50=2567,
		// Pulkovo1942_3_Degree_GK_Zone_51
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_51=2568,
		// Pulkovo1942_3_Degree_GK_Zone_52
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_52=2569,
		// Pulkovo1942_3_Degree_GK_Zone_53
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_53=2570,
		// Pulkovo1942_3_Degree_GK_Zone_54
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_54=2571,
		// Pulkovo1942_3_Degree_GK_Zone_55
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_55=2572,
		// Pulkovo1942_3_Degree_GK_Zone_56
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_56=2573,
		// Pulkovo1942_3_Degree_GK_Zone_57
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_57=2574,
		// Pulkovo1942_3_Degree_GK_Zone_58
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_58=2575,
		// Pulkovo1942_3_Degree_GK_Zone_59
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_59=2576,
		// Pulkovo1942_3_Degree_GK_Zone_61
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_61=2578,
		// Pulkovo1942_3_Degree_GK_Zone_62
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_62=2579,
		// Pulkovo1942_3_Degree_GK_Zone_63
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_63=2580,
		// Pulkovo1942_3_Degree_GK_Zone_64
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_64=2581,
		// Pulkovo1942_3_Degree_GK_CM_21E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_21E=2582,
		// Pulkovo1942_3_Degree_GK_CM_24E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_24E=2583,
		// Pulkovo1942_3_Degree_GK_CM_27E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_27E=2584,
		// Pulkovo1942_3_Degree_GK_CM_30E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_30E=2585,
		// Pulkovo1942_3_Degree_GK_CM_33E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_33E=2586,
		// Pulkovo1942_3_Degree_GK_CM_36E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_36E=2587,
		// Pulkovo1942_3_Degree_GK_CM_39E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_39E=2588,
		// Pulkovo1942_3_Degree_GK_CM_42E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_42E=2589,
		// Pulkovo1942_3_Degree_GK_CM_45E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_45E=2590,
		// Pulkovo1942_3_Degree_GK_CM_48E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_48E=2591,
		// Pulkovo1942_3_Degree_GK_CM_51E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_51E=2592,
		// Pulkovo1942_3_Degree_GK_CM_54E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_54E=2593,
		// Pulkovo1942_3_Degree_GK_CM_57E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_57E=2594,
		// Pulkovo1942_3_Degree_GK_CM_60E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_60E=2595,
		// Pulkovo1942_3_Degree_GK_CM_63E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_63E=2596,
		// Pulkovo1942_3_Degree_GK_CM_66E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_66E=2597,
		// Pulkovo1942_3_Degree_GK_CM_69E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_69E=2598,
		// Pulkovo1942_3_Degree_GK_CM_72E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_72E=2599,
		// Pulkovo1942_3_Degree_GK_CM_75E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_75E=2601,
		// Pulkovo1942_3_Degree_GK_CM_78E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_78E=2602,
		// Pulkovo1942_3_Degree_GK_CM_81E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_81E=2603,
		// Pulkovo1942_3_Degree_GK_CM_84E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_84E=2604,
		// Pulkovo1942_3_Degree_GK_CM_87E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_87E=2605,
		// Pulkovo1942_3_Degree_GK_CM_90E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_90E=2606,
		// Pulkovo1942_3_Degree_GK_CM_93E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_93E=2607,
		// Pulkovo1942_3_Degree_GK_CM_96E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_96E=2608,
		// Pulkovo1942_3_Degree_GK_CM_99E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_99E=2609,
		// Pulkovo1942_3_Degree_GK_CM_102E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_102E=2610,
		// Pulkovo1942_3_Degree_GK_CM_105E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_105E=2611,
		// Pulkovo1942_3_Degree_GK_CM_108E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_108E=2612,
		// Pulkovo1942_3_Degree_GK_CM_111E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_111E=2613,
		// Pulkovo1942_3_Degree_GK_CM_114E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_114E=2614,
		// Pulkovo1942_3_Degree_GK_CM_117E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_117E=2615,
		// Pulkovo1942_3_Degree_GK_CM_120E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_120E=2616,
		// Pulkovo1942_3_Degree_GK_CM_123E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_123E=2617,
		// Pulkovo1942_3_Degree_GK_CM_126E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_126E=2618,
		// Pulkovo1942_3_Degree_GK_CM_129E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_129E=2619,
		// Pulkovo1942_3_Degree_GK_CM_132E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_132E=2620,
		// Pulkovo1942_3_Degree_GK_CM_135E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_135E=2621,
		// Pulkovo1942_3_Degree_GK_CM_138E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_138E=2622,
		// Pulkovo1942_3_Degree_GK_CM_141E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_141E=2623,
		// Pulkovo1942_3_Degree_GK_CM_144E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_144E=2624,
		// Pulkovo1942_3_Degree_GK_CM_147E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_147E=2625,
		// Pulkovo1942_3_Degree_GK_CM_150E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_150E=2626,
		// Pulkovo1942_3_Degree_GK_CM_153E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_153E=2627,
		// Pulkovo1942_3_Degree_GK_CM_156E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_156E=2628,
		// Pulkovo1942_3_Degree_GK_CM_159E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_159E=2629,
		// Pulkovo1942_3_Degree_GK_CM_162E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_162E=2630,
		// Pulkovo1942_3_Degree_GK_CM_165E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_165E=2631,
		// Pulkovo1942_3_Degree_GK_CM_168E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_168E=2632,
		// Pulkovo1942_3_Degree_GK_CM_171E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_171E=2633,
		// Pulkovo1942_3_Degree_GK_CM_174E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_174E=2634,
		// Pulkovo1942_3_Degree_GK_CM_177E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_177E=2635,
		// Pulkovo1942_3_Degree_GK_CM_180E
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_180E=2636,
		// Pulkovo1942_3_Degree_GK_CM_177W
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_177W=2637,
		// Pulkovo1942_3_Degree_GK_CM_174W
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_174W=2638,
		// Pulkovo1942_3_Degree_GK_CM_171W
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_171W=2639,
		// Pulkovo1942_3_Degree_GK_CM_168W
		esriSRProjCS_Pulkovo1942_3_Degree_GK_CM_168W=2640,
		// Pulkovo1995_3_Degree_GK_Zone_7
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_7=2641,
		// Pulkovo1995_3_Degree_GK_Zone_8
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_8=2642,
		// Pulkovo1995_3_Degree_GK_Zone_9
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_9=2643,
		// Pulkovo1995_3_Degree_GK_Zone_10
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_10=2644,
		// Pulkovo1995_3_Degree_GK_Zone_11
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_11=2645,
		// Pulkovo1995_3_Degree_GK_Zone_12
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_12=2646,
		// Pulkovo1995_3_Degree_GK_Zone_13
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_13=2647,
		// Pulkovo1995_3_Degree_GK_Zone_14
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_14=2648,
		// Pulkovo1995_3_Degree_GK_Zone_15
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_15=2649,
		// Pulkovo1995_3_Degree_GK_Zone_16
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_16=2650,
		// Pulkovo1995_3_Degree_GK_Zone_17
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_17=2651,
		// Pulkovo1995_3_Degree_GK_Zone_18
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_18=2652,
		// Pulkovo1995_3_Degree_GK_Zone_19
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_19=2653,
		// Pulkovo1995_3_Degree_GK_Zone_20
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_20=2654,
		// Pulkovo1995_3_Degree_GK_Zone_21
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_21=2655,
		// Pulkovo1995_3_Degree_GK_Zone_22
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_22=2656,
		// Pulkovo1995_3_Degree_GK_Zone_23
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_23=2657,
		// Pulkovo1995_3_Degree_GK_Zone_24
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_24=2658,
		// Pulkovo1995_3_Degree_GK_Zone_25
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_25=2659,
		// Pulkovo1995_3_Degree_GK_Zone_26
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_26=2660,
		// Pulkovo1995_3_Degree_GK_Zone_27
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_27=2661,
		// Pulkovo1995_3_Degree_GK_Zone_28
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_28=2662,
		// Pulkovo1995_3_Degree_GK_Zone_29
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_29=2663,
		// Pulkovo1995_3_Degree_GK_Zone_30
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_30=2664,
		// Pulkovo1995_3_Degree_GK_Zone_31
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_31=2665,
		// Pulkovo1995_3_Degree_GK_Zone_32
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_32=2666,
		// Pulkovo1995_3_Degree_GK_Zone_33
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_33=2667,
		// Pulkovo1995_3_Degree_GK_Zone_34
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_34=2668,
		// Pulkovo1995_3_Degree_GK_Zone_35
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_35=2669,
		// Pulkovo1995_3_Degree_GK_Zone_36
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_36=2670,
		// Pulkovo1995_3_Degree_GK_Zone_37
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_37=2671,
		// Pulkovo1995_3_Degree_GK_Zone_38
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_38=2672,
		// Pulkovo1995_3_Degree_GK_Zone_39
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_39=2673,
		// Pulkovo1995_3_Degree_GK_Zone_40
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_40=2674,
		// Pulkovo1995_3_Degree_GK_Zone_41
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_41=2675,
		// Pulkovo1995_3_Degree_GK_Zone_42
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_42=2676,
		// Pulkovo1995_3_Degree_GK_Zone_43
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_43=2677,
		// Pulkovo1995_3_Degree_GK_Zone_44
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_44=2678,
		// Pulkovo1995_3_Degree_GK_Zone_45
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_45=2679,
		// Pulkovo1995_3_Degree_GK_Zone_46
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_46=2680,
		// Pulkovo1995_3_Degree_GK_Zone_47
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_47=2681,
		// Pulkovo1995_3_Degree_GK_Zone_48
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_48=2682,
		// Pulkovo1995_3_Degree_GK_Zone_49
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_49=2683,
		// Pulkovo1995_3_Degree_GK_Zone_50
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_50=2684,
		// Pulkovo1995_3_Degree_GK_Zone_51
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_51=2685,
		// Pulkovo1995_3_Degree_GK_Zone_52
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_52=2686,
		// Pulkovo1995_3_Degree_GK_Zone_53
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_53=2687,
		// Pulkovo1995_3_Degree_GK_Zone_54
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_54=2688,
		// Pulkovo1995_3_Degree_GK_Zone_55
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_55=2689,
		// Pulkovo1995_3_Degree_GK_Zone_56
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_56=2690,
		// Pulkovo1995_3_Degree_GK_Zone_57
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_57=2691,
		// Pulkovo1995_3_Degree_GK_Zone_58
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_58=2692,
		// Pulkovo1995_3_Degree_GK_Zone_59
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_59=2693,
		// Pulkovo1995_3_Degree_GK_Zone_61
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_61=2695,
		// Pulkovo1995_3_Degree_GK_Zone_62
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_62=2696,
		// Pulkovo1995_3_Degree_GK_Zone_63
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_63=2697,
		// Pulkovo1995_3_Degree_GK_Zone_64
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_64=2698,
		// Pulkovo1995_3_Degree_GK_CM_21E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_21E=2699,
		// Pulkovo1995_3_Degree_GK_CM_24E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_24E=2700,
		// Pulkovo1995_3_Degree_GK_CM_27E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_27E=2701,
		// Pulkovo1995_3_Degree_GK_CM_30E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_30E=2702,
		// Pulkovo1995_3_Degree_GK_CM_33E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_33E=2703,
		// Pulkovo1995_3_Degree_GK_CM_36E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_36E=2704,
		// Pulkovo1995_3_Degree_GK_CM_39E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_39E=2705,
		// Pulkovo1995_3_Degree_GK_CM_42E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_42E=2706,
		// Pulkovo1995_3_Degree_GK_CM_45E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_45E=2707,
		// Pulkovo1995_3_Degree_GK_CM_48E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_48E=2708,
		// Pulkovo1995_3_Degree_GK_CM_51E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_51E=2709,
		// Pulkovo1995_3_Degree_GK_CM_54E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_54E=2710,
		// Pulkovo1995_3_Degree_GK_CM_57E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_57E=2711,
		// Pulkovo1995_3_Degree_GK_CM_60E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_60E=2712,
		// Pulkovo1995_3_Degree_GK_CM_63E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_63E=2713,
		// Pulkovo1995_3_Degree_GK_CM_66E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_66E=2714,
		// Pulkovo1995_3_Degree_GK_CM_69E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_69E=2715,
		// Pulkovo1995_3_Degree_GK_CM_72E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_72E=2716,
		// Pulkovo1995_3_Degree_GK_CM_75E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_75E=2717,
		// Pulkovo1995_3_Degree_GK_CM_78E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_78E=2718,
		// Pulkovo1995_3_Degree_GK_CM_81E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_81E=2719,
		// Pulkovo1995_3_Degree_GK_CM_84E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_84E=2720,
		// Pulkovo1995_3_Degree_GK_CM_87E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_87E=2721,
		// Pulkovo1995_3_Degree_GK_CM_90E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_90E=2722,
		// Pulkovo1995_3_Degree_GK_CM_93E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_93E=2723,
		// Pulkovo1995_3_Degree_GK_CM_96E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_96E=2724,
		// Pulkovo1995_3_Degree_GK_CM_99E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_99E=2725,
		// Pulkovo1995_3_Degree_GK_CM_102E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_102E=2726,
		// Pulkovo1995_3_Degree_GK_CM_105E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_105E=2727,
		// Pulkovo1995_3_Degree_GK_CM_108E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_108E=2728,
		// Pulkovo1995_3_Degree_GK_CM_111E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_111E=2729,
		// Pulkovo1995_3_Degree_GK_CM_114E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_114E=2730,
		// Pulkovo1995_3_Degree_GK_CM_117E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_117E=2731,
		// Pulkovo1995_3_Degree_GK_CM_120E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_120E=2732,
		// Pulkovo1995_3_Degree_GK_CM_123E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_123E=2733,
		// Pulkovo1995_3_Degree_GK_CM_126E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_126E=2734,
		// Pulkovo1995_3_Degree_GK_CM_129E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_129E=2735,
		// Pulkovo1995_3_Degree_GK_CM_132E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_132E=2738,
		// Pulkovo1995_3_Degree_GK_CM_135E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_135E=2739,
		// Pulkovo1995_3_Degree_GK_CM_138E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_138E=2740,
		// Pulkovo1995_3_Degree_GK_CM_141E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_141E=2741,
		// Pulkovo1995_3_Degree_GK_CM_144E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_144E=2742,
		// Pulkovo1995_3_Degree_GK_CM_147E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_147E=2743,
		// Pulkovo1995_3_Degree_GK_CM_150E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_150E=2744,
		// Pulkovo1995_3_Degree_GK_CM_153E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_153E=2745,
		// Pulkovo1995_3_Degree_GK_CM_156E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_156E=2746,
		// Pulkovo1995_3_Degree_GK_CM_159E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_159E=2747,
		// Pulkovo1995_3_Degree_GK_CM_162E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_162E=2748,
		// Pulkovo1995_3_Degree_GK_CM_165E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_165E=2749,
		// Pulkovo1995_3_Degree_GK_CM_168E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_168E=2750,
		// Pulkovo1995_3_Degree_GK_CM_171E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_171E=2751,
		// Pulkovo1995_3_Degree_GK_CM_174E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_174E=2752,
		// Pulkovo1995_3_Degree_GK_CM_177E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_177E=2753,
		// Pulkovo1995_3_Degree_GK_CM_180E
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_180E=2754,
		// Pulkovo1995_3_Degree_GK_CM_177W
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_177W=2755,
		// Pulkovo1995_3_Degree_GK_CM_174W
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_174W=2756,
		// Pulkovo1995_3_Degree_GK_CM_171W
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_171W=2757,
		// Pulkovo1995_3_Degree_GK_CM_168W
		esriSRProjCS_Pulkovo1995_3_Degree_GK_CM_168W=2758,
		// NAD1983_HARN_StatePlane_Iowa_North_FIPS_1401
		esriSRProjCS_NAD1983_HARN_StatePlane_Iowa_North_FIPS_1401=2794,
		// NAD1983_HARN_StatePlane_Iowa_South_FIPS_1402
		esriSRProjCS_NAD1983_HARN_StatePlane_Iowa_South_FIPS_1402=2795,
		// NAD1983_HARN_StatePlane_Arizona_East_FIPS_0201_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Arizona_East_FIPS_0201_Feet_Intl=2867,
		// NAD1983_HARN_StatePlane_Arizona_Central_FIPS_0202_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Arizona_Central_FIPS_0202_Feet_Intl=2868,
		// NAD1983_HARN_StatePlane_Arizona_West_FIPS_0203_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Arizona_West_FIPS_0203_Feet_Intl=2869,
		// NAD1983_HARN_StatePlane_California_I_FIPS_0401_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_I_FIPS_0401_Ft=2870,
		// NAD1983_HARN_StatePlane_California_II_FIPS_0402_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_II_FIPS_0402_Ft=2871,
		// NAD1983_HARN_StatePlane_California_III_FIPS_0403_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_III_FIPS_0403_Ft=2872,
		// NAD1983_HARN_StatePlane_California_IV_FIPS_0404_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_IV_FIPS_0404_Ft=2873,
		// NAD1983_HARN_StatePlane_California_V_FIPS_0405_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_V_FIPS_0405_Ft=2874,
		// NAD1983_HARN_StatePlane_California_VI_FIPS_0406_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_California_VI_FIPS_0406_Ft=2875,
		// NAD1983_HARN_StatePlane_Colorado_North_FIPS_0501_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Colorado_North_FIPS_0501_Ft=2876,
		// NAD1983_HARN_StatePlane_Colorado_Central_FIPS_0502_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Colorado_Central_FIPS_0502_Ft=2877,
		// NAD1983_HARN_StatePlane_Colorado_South_FIPS_0503_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Colorado_South_FIPS_0503_Ft=2878,
		// NAD1983_HARN_StatePlane_Connecticut_FIPS_0600_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Connecticut_FIPS_0600_Ft=2879,
		// NAD1983_HARN_StatePlane_Delaware_FIPS_0700_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Delaware_FIPS_0700_Ft=2880,
		// NAD1983_HARN_StatePlane_Florida_East_FIPS_0901_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Florida_East_FIPS_0901_Ft=2881,
		// NAD1983_HARN_StatePlane_Florida_West_FIPS_0902_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Florida_West_FIPS_0902_Ft=2882,
		// NAD1983_HARN_StatePlane_Florida_North_FIPS_0903_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Florida_North_FIPS_0903_Ft=2883,
		// NAD1983_HARN_StatePlane_Georgia_East_FIPS_1001_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Georgia_East_FIPS_1001_Ft=2884,
		// NAD1983_HARN_StatePlane_Georgia_West_FIPS_1002_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Georgia_West_FIPS_1002_Ft=2885,
		// NAD1983_HARN_StatePlane_Idaho_East_FIPS_1101_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Idaho_East_FIPS_1101_Ft=2886,
		// NAD1983_HARN_StatePlane_Idaho_Central_FIPS_1102_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Idaho_Central_FIPS_1102_Ft=2887,
		// NAD1983_HARN_StatePlane_Idaho_West_FIPS_1103_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Idaho_West_FIPS_1103_Ft=2888,
		// NAD1983_HARN_StatePlane_Kentucky_North_FIPS_1601_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Kentucky_North_FIPS_1601_Ft=2891,
		// NAD1983_HARN_StatePlane_Kentucky_South_FIPS_1602_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Kentucky_South_FIPS_1602_Ft=2892,
		// NAD1983_HARN_StatePlane_Maryland_FIPS_1900_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Maryland_FIPS_1900_Ft=2893,
		// NAD1983_HARN_StatePlane_Massachusetts_Mainland_FIPS_2001_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Massachusetts_Mainland_FIPS_2001_Ft=2894,
		// NAD1983_HARN_StatePlane_Massachusetts_Island_FIPS_2002_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Massachusetts_Island_FIPS_2002_Ft=2895,
		// NAD1983_HARN_StatePlane_Michigan_North_FIPS_2111_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Michigan_North_FIPS_2111_Feet_Intl=2896,
		// NAD1983_HARN_StatePlane_Michigan_Central_FIPS_2112_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Michigan_Central_FIPS_2112_Feet_Intl=2897,
		// NAD1983_HARN_StatePlane_Michigan_South_FIPS_2113_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Michigan_South_FIPS_2113_Feet_Intl=2898,
		// NAD1983_HARN_StatePlane_Mississippi_East_FIPS_2301_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Mississippi_East_FIPS_2301_Ft=2899,
		// NAD1983_HARN_StatePlane_Mississippi_West_FIPS_2302_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Mississippi_West_FIPS_2302_Ft=2900,
		// NAD1983_HARN_StatePlane_Montana_FIPS_2500_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Montana_FIPS_2500_Feet_Intl=2901,
		// NAD1983_HARN_StatePlane_New_Mexico_East_FIPS_3001_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_Mexico_East_FIPS_3001_Ft=2902,
		// NAD1983_HARN_StatePlane_New_Mexico_Central_FIPS_3002_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_Mexico_Central_FIPS_3002_Ft=2903,
		// NAD1983_HARN_StatePlane_New_Mexico_West_FIPS_3003_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_Mexico_West_FIPS_3003_Ft=2904,
		// NAD1983_HARN_StatePlane_New_York_East_FIPS_3101_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_York_East_FIPS_3101_Ft=2905,
		// NAD1983_HARN_StatePlane_New_York_Central_FIPS_3102_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_York_Central_FIPS_3102_Ft=2906,
		// NAD1983_HARN_StatePlane_New_York_West_FIPS_3103_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_York_West_FIPS_3103_Ft=2907,
		// NAD1983_HARN_StatePlane_New_York_Long_Island_FIPS_3104_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_New_York_Long_Island_FIPS_3104_Ft=2908,
		// NAD1983_HARN_StatePlane_North_Dakota_North_FIPS_3301_Ft_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_North_Dakota_North_FIPS_3301_Ft_Intl=2909,
		// NAD1983_HARN_StatePlane_North_Dakota_South_FIPS_3302_Ft_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_North_Dakota_South_FIPS_3302_Ft_Intl=2910,
		// NAD1983_HARN_StatePlane_Oklahoma_North_FIPS_3501_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Oklahoma_North_FIPS_3501_Ft=2911,
		// NAD1983_HARN_StatePlane_Oklahoma_South_FIPS_3502_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Oklahoma_South_FIPS_3502_Ft=2912,
		// NAD1983_HARN_StatePlane_Oregon_North_FIPS_3601_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Oregon_North_FIPS_3601_Feet_Intl=2913,
		// NAD1983_HARN_StatePlane_Oregon_South_FIPS_3602_Feet_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Oregon_South_FIPS_3602_Feet_Intl=2914,
		// NAD1983_HARN_StatePlane_Tennessee_FIPS_4100_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Tennessee_FIPS_4100_Ft=2915,
		// NAD1983_HARN_StatePlane_Texas_North_FIPS_4201_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Texas_North_FIPS_4201_Ft=2916,
		// NAD1983_HARN_StatePlane_Texas_North_Central_FIPS_4202_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Texas_North_Central_FIPS_4202_Ft=2917,
		// NAD1983_HARN_StatePlane_Texas_Central_FIPS_4203_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Texas_Central_FIPS_4203_Ft=2918,
		// NAD1983_HARN_StatePlane_Texas_South_Central_FIPS_4204_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Texas_South_Central_FIPS_4204_Ft=2919,
		// NAD1983_HARN_StatePlane_Texas_South_FIPS_4205_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Texas_South_FIPS_4205_Ft=2920,
		// NAD1983_HARN_StatePlane_Utah_North_FIPS_4301_Ft_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Utah_North_FIPS_4301_Ft_Intl=2921,
		// NAD1983_HARN_StatePlane_Utah_Central_FIPS_4302_Ft_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Utah_Central_FIPS_4302_Ft_Intl=2922,
		// NAD1983_HARN_StatePlane_Utah_South_FIPS_4303_Ft_Intl
		esriSRProjCS_NAD1983_HARN_StatePlane_Utah_South_FIPS_4303_Ft_Intl=2923,
		// NAD1983_HARN_StatePlane_Virginia_North_FIPS_4501_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Virginia_North_FIPS_4501_Ft=2924,
		// NAD1983_HARN_StatePlane_Virginia_South_FIPS_4502_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Virginia_South_FIPS_4502_Ft=2925,
		// NAD1983_HARN_StatePlane_Washington_North_FIPS_4601_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Washington_North_FIPS_4601_Ft=2926,
		// NAD1983_HARN_StatePlane_Washington_South_FIPS_4602_Ft
		esriSRProjCS_NAD1983_HARN_StatePlane_Washington_South_FIPS_4602_Ft=2927,
		// NAD1983_HARN_StatePlane_Wisconsin_North_FIPS_4801_Feet
		esriSRProjCS_NAD1983_HARN_StatePlane_Wisconsin_North_FIPS_4801_Feet=2928,
		// NAD1983_HARN_StatePlane_Wisconsin_Central_FIPS_4802_Feet
		esriSRProjCS_NAD1983_HARN_StatePlane_Wisconsin_Central_FIPS_4802_Feet=2929,
		// NAD1983_HARN_StatePlane_Wisconsin_South_FIPS_4803_Feet
		esriSRProjCS_NAD1983_HARN_StatePlane_Wisconsin_South_FIPS_4803_Feet=2930,
		// NAD1983_CSRS98_MTM_2_SCoPQ
		esriSRProjCS_NAD1983_CSRS98_MTM_2_SCoPQ=2944,
		// NAD1983_CRS98_MTM_3
		esriSRProjCS_NAD1983_CRS98_MTM_3=2945,
		// NAD1983_CRS98_MTM_4
		esriSRProjCS_NAD1983_CRS98_MTM_4=2946,
		// NAD1983_CRS98_MTM_5
		esriSRProjCS_NAD1983_CRS98_MTM_5=2947,
		// NAD1983_CRS98_MTM_6
		esriSRProjCS_NAD1983_CRS98_MTM_6=2948,
		// NAD1983_CRS98_MTM_7
		esriSRProjCS_NAD1983_CRS98_MTM_7=2949,
		// NAD1983_CRS98_MTM_8
		esriSRProjCS_NAD1983_CRS98_MTM_8=2950,
		// NAD1983_CRS98_MTM_9
		esriSRProjCS_NAD1983_CRS98_MTM_9=2951,
		// NAD1983_CRS98_MTM_10
		esriSRProjCS_NAD1983_CRS98_MTM_10=2952,
		// NAD1983_CSRS98_Prince_Edward_Island
		esriSRProjCS_NAD1983_CSRS98_Prince_Edward_Island=2954,
		// NAD1983_CSRS98_UTM_Zone_11N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_11N=2955,
		// NAD1983_CSRS98_UTM_Zone_12N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_12N=2956,
		// NAD1983_CSRS98_UTM_Zone_13N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_13N=2957,
		// NAD1983_CSRS98_UTM_Zone_17N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_17N=2958,
		// NAD1983_CSRS98_UTM_Zone_18N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_18N=2959,
		// NAD1983_CSRS98_UTM_Zone_21N
		esriSRProjCS_NAD1983_CSRS98_UTM_Zone_21N=2962,
		// NAD1927_Alaska_Albers_Feet
		esriSRProjCS_NAD1927_Alaska_Albers_Feet=2964,
		// NAD1983_HARN_StatePlane_Indiana_East_FIPS_1301_Ft
		esriSRProjCS_NAD1983HARN_StatePlane_Indiana_East_FIPS_1301_Ft=2967,
		// NAD1983_HARN_StatePlane_Indiana_West_FIPS_1302_Ft
		esriSRProjCS_NAD1983HARN_StatePlane_Indiana_West_FIPS_1302_Ft=2968,
		// FortMarigot_UTM_20N
		esriSRProjCS_FortMarigot_UTM_20N=2969,
		// SainteAnne_UTM_20N
		esriSRProjCS_SainteAnne_UTM_20N=2970,
		// CSG1967_UTM_22N
		esriSRProjCS_CSG1967_UTM_22N=2971,
		// RGFG1995_UTM_22N
		esriSRProjCS_RGFG1995_UTM_22N=2972,
		// FortDesaix_UTM_20N
		esriSRProjCS_FortDesaix_UTM_20N=2973,
		// RGR1992_UTM_40S
		esriSRProjCS_RGR1992_UTM_40S=2975,
		// Tahiti_UTM_6S
		esriSRProjCS_Tahiti_UTM_6S=2976,
		// Tahaa_UTM_5S
		esriSRProjCS_Tahaa_UTM_5S=2977,
		// IGN72_NukuHiva_UTM_7S
		esriSRProjCS_IGN72_NukuHiva_UTM_7S=2978,
		// Combani_1950_UTM_38S
		esriSRProjCS_Combani_1950_UTM_38S=2980,
		// IGN56_Lifou_UTM_58S
		esriSRProjCS_IGN56_Lifou_UTM_58S=2981,
		// RGNC1991_Lambert_New_Caledonia
		esriSRProjCS_RGNC1991_Lambert_New_Caledonia = 2984,
		// Petrels1972_Terre_Adelie_Polar_Stereographic
		esriSRProjCS_Petrels1972_Terre_Adelie_Polar_Stereographic=2985,
		// Perroud1950_Terre_Adelie_Polar_Stereographic
		esriSRProjCS_Perroud1950_Terre_Adelie_Polar_Stereographic=2986,
		// SaintPierre_et_Miquelon_1950_UTM_21N
		esriSRProjCS_SaintPierre_et_Miquelon_1950_UTM_21N = 2987,
		// MOP1978_UTM_1S
		esriSRProjCS_MOP78_UTM_1S=2988,
		// NAD1983_Oregon_Statewide_Lambert
		esriSRProjCS_NAD1983_Oregon_Statewide_Lambert=2991,
		// NAD1983_Oregon_Statewide_Lambert_Feet_Intl
		esriSRProjCS_NAD1983_Oregon_Statewide_Lambert_Feet_Intl=2992,
		// NAD1983HARN_Oregon_Statewide_Lambert
		esriSRProjCS_NAD1983HARN_Oregon_Statewide_Lambert=2993,
		// NAD1983HARN_Oregon_Statewide_Lambert_Feet_Intl
		esriSRProjCS_NAD1983HARN_Oregon_Statewide_Lambert_Feet_Intl=2994,
		// IGN53_Mare_UTM_58S
		esriSRProjCS_IGN53_Mare_UTM_58S=2995,
		// ST1984_Ile_des_Pins_UTM_58S
		esriSRProjCS_ST84_Ile_des_Pins_UTM_58S=2996,
		// ST1971_Belep_UTM_58S
		esriSRProjCS_ST71_Belep_UTM_58S=2997,
		// NEA1974_Noumea_UTM_58S
		esriSRProjCS_NEA74_Noumea_UTM_58S=2998,
		// GrandComoros_UTM_38S
		esriSRProjCS_GrandComoros_UTM_38S=2999,
		// GunungSegara_NEIEZ
		esriSRProjCS_GunungSegara_NEIEZ=3000,
		// Batavia_NEIEZ
		esriSRProjCS_Batavia_NEIEZ=3001,
		// Makassar_NEIEZ
		esriSRProjCS_Makassar_NEIEZ=3002,
		// NAD1983_BC_Environment_Albers
		esriSRProjCS_NAD1983_BC_Environment_Albers=3005,
		// SWEREF99_TM
		esriSRProjCS_SWEREF99_TM=3006,
		// SWEREF99_12_00
		esriSRProjCS_SWEREF99_12_00=3007,
		// SWEREF99_13_30
		esriSRProjCS_SWEREF99_13_30=3008,
		// SWEREF99_15_00
		esriSRProjCS_SWEREF99_15_00=3009,
		// SWEREF99_16_30
		esriSRProjCS_SWEREF99_16_30=3010,
		// SWEREF99_18_00
		esriSRProjCS_SWEREF99_18_00=3011,
		// SWEREF99_14_15
		esriSRProjCS_SWEREF99_14_15=3012,
		// SWEREF99_15_45
		esriSRProjCS_SWEREF99_15_45=3013,
		// SWEREF99_17_15
		esriSRProjCS_SWEREF99_17_15=3014,
		// SWEREF99_18_45
		esriSRProjCS_SWEREF99_18_45=3015,
		// SWEREF99_20_15
		esriSRProjCS_SWEREF99_20_15=3016,
		// SWEREF99_21_45
		esriSRProjCS_SWEREF99_21_45=3017,
		// SWEREF99_23_15
		esriSRProjCS_SWEREF99_23_15=3018,
		// RT90_75_gon_V
		esriSRProjCS_RT90_75_gon_V=3019,
		// RT90_5_gon_V
		esriSRProjCS_RT90_5_gon_V=3020,
		// RT90_25_gon_V
		esriSRProjCS_RT90_25_gon_V=3021,
		// RT90_0_gon
		esriSRProjCS_RT90_0_gon=3022,
		// RT90_25_gon_O
		esriSRProjCS_RT90_25_gon_O=3023,
		// RT90_5_gon_O
		esriSRProjCS_RT90_5_gon_O=3024,
		// RT38_7_5_gon_V
		esriSRProjCS_RT38_75_gon_V=3025,
		// RT38_5_gon_V
		esriSRProjCS_RT38_5_gon_V=3026,
		// RT38_2_5_gon_V
		esriSRProjCS_RT38_25_gon_V=3027,
		// RT38_0_gon
		esriSRProjCS_RT38_0_gon=3028,
		// RT38_2_5_gon_O
		esriSRProjCS_RT38_25_gon_O=3029,
		// RT38_5_gon_O
		esriSRProjCS_RT38_5_gon_O=3030,
		// WGS1984_Antarctic_Polar_Stereographic
		esriSRProjCS_WGS1984_Antarctic_Polar_Stereographic=3031,
		// WGS1984_Australian_Antarctic_Polar_Stereographic
		esriSRProjCS_WGS1984_Australian_Antarctic_Polar_Stereographic=3032,
		// WGS1984_Australian_Antarctic_Lambert
		esriSRProjCS_WGS1984_Australian_Antarctic_Lambert=3033,
		// ETRS1989_LCC
		esriSRProjCS_ETRS1989_LCC = 3034,
		// ETRS1989_LAEA
		esriSRProjCS_ETRS1989_LAEA = 3035,
		// Hjorsey1955_UTM_Zone_26N
		esriSRProjCS_Hjorsey1955_UTM_Zone_26N=3054,
		// Hjorsey1955_UTM_Zone_27N
		esriSRProjCS_Hjorsey1955_UTM_Zone_27N=3055,
		// Hjorsey1955_UTM_Zone_28N
		esriSRProjCS_Hjorsey1955_UTM_Zone_28N=3056,
		// ISN1993_Lambert_1993
		esriSRProjCS_ISN1993_Lambert_1993=3057,
		// Helle1954_Jan_Mayen_Grid
		esriSRProjCS_Helle1954_Jan_Mayen_Grid=3058,
		// LKS1992_Latvia_TM
		esriSRProjCS_LKS1992_Latvia_TM=3059,
		// IGN1972_GrandeTerre_UTM_58S
		esriSRProjCS_IGN72_GrandeTerre_UTM_58S=3060,
		// PortoSanto1995_UTM_Zone_28N 
		esriSRProjCS_PortoSanto1995_UTM_Zone_28N=3061,
		// AzoresOriental1995_UTM_Zone_26N 
		esriSRProjCS_AzoresOriental1995_UTM_Zone_26N=3062,
		// AzoresCentral1995_UTM_Zone_26N
		esriSRProjCS_AzoresCentral1995_UTM_Zone_26N=3063,
		// IGM1995_UTM_Zone_32N
		esriSRProjCS_IGM1995_UTM_Zone_32N=3064,
		// IGM1995_UTM_Zone_33N
		esriSRProjCS_IGM1995_UTM_Zone_33N=3065,
		// EUREF_FIN_TM35FIN
		esriSRProjCS_EUREF_FIN_TM35FIN=3067,
		// NAD1983_Maine_2000_East_Zone 
		esriSRProjCS_NAD1983_Maine_2000_East_Zone=3072,
		// NAD1983_Maine_2000_West_Zone  
		esriSRProjCS_NAD1983_Maine_2000_West_Zone=3074,
		// NAD1983HARN_Maine_2000_East_Zone 
		esriSRProjCS_NAD1983HARN_Maine_2000_East_Zone=3075,
		// NAD1983HARN_Maine_2000_West_Zone  
		esriSRProjCS_NAD1983HARN_Maine_2000_West_Zone=3077,
		// NAD1927_Texas_Statewide_Mapping_System  
		esriSRProjCS_NAD1927_Texas_Statewide_Mapping_System=3080,
		// NAD1983_Texas_Centric_Mapping_System_Lambert  
		esriSRProjCS_NAD1983_Texas_Centric_Mapping_System_Lambert=3082,
		// NAD1983_Texas_Centric_Mapping_System_Albers 
		esriSRProjCS_NAD1983_Texas_Centric_Mapping_System_Albers=3083,
		// NAD1983_StatePlane_Kentucky_FIPS_1600
		esriSRProjCS_NAD1983_StatePlane_Kentucky_FIPS_1600=3088,
		// NAD1983_StatePlane_Kentucky_FIPS_1600_Feet
		esriSRProjCS_NAD1983_StatePlane_Kentucky_FIPS_1600_Feet=3089,
		// NAD1983HARN_StatePlane_Kentucky_FIPS_1600
		esriSRProjCS_NAD1983HARN_StatePlane_Kentucky_FIPS_1600=3090,
		// JGD2000_UTM_Zone_51N
		esriSRProjCS_JGD2000_UTM_Zone_51N=3097,
		// JGD2000_UTM_Zone_52N
		esriSRProjCS_JGD2000_UTM_Zone_52N=3098,
		// JGD2000_UTM_Zone_53N
		esriSRProjCS_JGD2000_UTM_Zone_53N=3099,
		// JGD2000_UTM_Zone_54N
		esriSRProjCS_JGD2000_UTM_Zone_54N=3100,
		// JGD2000_UTM_Zone_55N
		esriSRProjCS_JGD2000_UTM_Zone_55N=3101,
		// Samoa1962_Samoa_Lambert
		esriSRProjCS_Samoa1962_Samoa_Lambert=3102,
		// GDA1994_South_Australia_Lambert
		esriSRProjCS_GDA1994_South_Australia_Lambert=3107,
		// AGD1966_VICGRID
		esriSRProjCS_AGD1966_VICGRID=3110,
		// GDA1994_VICGRID94 
		esriSRProjCS_GDA1994_VICGRID94=3111,
		// Douala_1948_AOF_West 
		esriSRProjCS_Douala_1948_AOF_West=3119,
		// ST1987_Ouvea_UTM_58S
		esriSRProjCS_ST87_Ouvea_UTM_58S=3164,
		// Estonia1997_Estonia_National_Grid
		esriSRProjCS_Estonia1997_Estonia_National_Grid=3301,
		// K0_1949_UTM_42S
		esriSRProjCS_K0_1949_UTM_42S=3336,
		// NAD1927_UTM_Zone_59N
		esriSRProjCS_NAD1927_UTM_Zone_59N=3370,
		// NAD1927_UTM_Zone_60N
		esriSRProjCS_NAD1927_UTM_Zone_60N=3371,
		// NAD1983_UTM_Zone_59N
		esriSRProjCS_NAD1983_UTM_Zone_59N=3372,
		// NAD1983_UTM_Zone_60N
		esriSRProjCS_NAD1983_UTM_Zone_60N=3373,
		// Pulkovo1942_3_Degree_GK_Zone_60
		esriSRProjCS_Pulkovo1942_3_Degree_GK_Zone_60=3389,
		// Pulkovo1995_3_Degree_GK_Zone_60
		esriSRProjCS_Pulkovo1995_3_Degree_GK_Zone_60=3390,
		// NAD1983_10TM_AEP_Forest
		esriSRProjCS_NAD1983_10TM_AEP_Forest=3400,
		// NAD1983_10TM_AEP_Resource
		esriSRProjCS_NAD1983_10TM_AEP_Resource=3401,
		// Dabola_UTM_Zone_28N
		esriSRProjCS_Dabola_UTM_Zone_28N=3461,
		// Dabola_UTM_Zone_29N
		esriSRProjCS_Dabola_UTM_Zone_29N=3462,
		// NAD1983_Maine_2000_Central_Zone
		esriSRProjCS_NAD1983_Maine_2000_Central_Zone=3463,
		// NAD1983HARN_Maine_2000_Central_Zone
		esriSRProjCS_NAD1983HARN_Maine_2000_Central_Zone=3464,
		// Piton_des_Neiges_TM_Reunion
		esriSRProjCS_Piton_des_Neiges_TM_Reunion=3727,
		// NAD1983HARN_UTM_Zone_11N
		esriSRProjCS_NAD1983HARN_UTM_Zone_11N=3741,
		// NAD1983HARN_UTM_Zone_12N
		esriSRProjCS_NAD1983HARN_UTM_Zone_12N=3742,
		// NAD1983HARN_UTM_Zone_13N
		esriSRProjCS_NAD1983HARN_UTM_Zone_13N=3743,
		// NAD1983HARN_UTM_Zone_18N
		esriSRProjCS_NAD1983HARN_UTM_Zone_18N=3748,
		// NAD1983HARN_UTM_Zone_4N
		esriSRProjCS_NAD1983HARN_UTM_Zone_4N=3750,
		// NAD1983HARN_UTM_Zone_5N
		esriSRProjCS_NAD1983HARN_UTM_Zone_5N=3751,
		// NAD1983HARN_StatePlane_Hawaii_3_FIPS_5103_Feet
		esriSRProjCS_NAD1983HARN_StatePlane_Hawaii_3_FIPS_5103_Feet=3760,
		// NZGD2000_Chatham_Island_Circuit
		esriSRProjCS_NZGD2000_Chatham_Island_Circuit=3764,
		// Bermuda_2000_National_Grid
		esriSRProjCS_Bermuda_2000_National_Grid=3770,
		// NAD1927_3TM_111   
		esriSRProjCS_NAD1927_3TM_111=3771,
		// NAD1927_3TM_114   
		esriSRProjCS_NAD1927_3TM_114=3772,
		// NAD1927_3TM_117   
		esriSRProjCS_NAD1927_3TM_117=3773,
		// NAD1983_3TM_111   
		esriSRProjCS_NAD1983_3TM_111=3775,
		// NAD1983_3TM_114   
		esriSRProjCS_NAD1983_3TM_114=3776,
		// NAD1983_3TM_117   
		esriSRProjCS_NAD1983_3TM_117=3777,
		// NAD1927_3TM_120   
		esriSRProjCS_NAD1927_3TM_120=3800,
		// NAD1983_3TM_120   
		esriSRProjCS_NAD1983_3TM_120=3801,
		// NAD1983HARN_Guam_Map_Grid
		esriSRProjCS_NAD1983HARN_Guam_Map_Grid=4414,
		// RRAF1991_UTM_20N
		esriSRProjCS_RRAF1991_UTM_20N=4559,
		// S_JTSK_Ferro_Krovak_East_North
		esriSRProjCS_S_JTSK_Ferro_Krovak_East_North=5221,
		// S_JTSK_Krovak
		esriSRProjCS_S_JTSK_Krovak=5513,
		// S_JTSK_Krovak_East_North
		esriSRProjCS_S_JTSK_Krovak_East_North=5514,
		// ChathamIslands1979_Map_Grid
		esriSRProjCS_ChathamIslands1979_Map_Grid=5519,
		// DHDN_3_Degree_Gauss_Zone_1
		esriSRProjCS_DHDN_3_Degree_Gauss_Zone_1=5520,

		// Arc1950_UTM_Zone_34S   
		esriSRProjCS_Arc1950_UTM_Zone_34S=20934,
		// Arc1950_UTM_Zone_35S   
		esriSRProjCS_Arc1950_UTM_Zone_35S=20935,
		// Arc1950_UTM_Zone_36S   
		esriSRProjCS_Arc1950_UTM_Zone_36S=20936,
		// Arc1960_UTM_Zone_35S   
		esriSRProjCS_Arc1960_UTM_Zone_35S=21035,
		// Arc1960_UTM_Zone_36S   
		esriSRProjCS_Arc1960_UTM_Zone_36S=21036,
		// Arc1960_UTM_Zone_37S   
		esriSRProjCS_Arc1960_UTM_Zone_37S=21037,
		// Arc1960_UTM_Zone_35N   
		esriSRProjCS_Arc1960_UTM_Zone_35N=21095,
		// Arc1960_UTM_Zone_36N   
		esriSRProjCS_Arc1960_UTM_Zone_36N=21096,
		// Arc1960_UTM_Zone_37N   
		esriSRProjCS_Arc1960_UTM_Zone_37N=21097,
		// Bern_1898_Bern_LV03C   
		esriSRProjCS_Bern_1898_Bern_LV03C=21780,
		// Cape_UTM_Zone_34S   
		esriSRProjCS_Cape_UTM_Zone_34S=22234,
		// Cape_UTM_Zone_35S   
		esriSRProjCS_Cape_UTM_Zone_35S=22235,
		// Cape_UTM_Zone_36S   
		esriSRProjCS_Cape_UTM_Zone_36S=22236,
		// DeirEzZorLevantStereographic   
		esriSRProjCS_DeirEzZorLevantStereographic=22780,
		// Kertau_Singapore_Grid 
		esriSRProjCS_Kertau_Singapore_Grid=24500,
		// Kertau_RSO_Malaya_Chains   
		esriSRProjCS_Kertau_RSO_Malaya_Chains=24571,
		// ETRS1989_UTM_Zone_28N   
		esriSRProjCS_ETRS1989_UTM_Zone_28N=25828,
		// ETRS1989_UTM_Zone_29N   
		esriSRProjCS_ETRS1989_UTM_Zone_29N=25829,
		// ETRS1989_UTM_Zone_30N   
		esriSRProjCS_ETRS1989_UTM_Zone_30N=25830,
		// ETRS1989_UTM_Zone_31N   
		esriSRProjCS_ETRS1989_UTM_Zone_31N=25831,
		// ETRS1989_UTM_Zone_32N   
		esriSRProjCS_ETRS1989_UTM_Zone_32N=25832,
		// ETRS1989_UTM_Zone_33N   
		esriSRProjCS_ETRS1989_UTM_Zone_33N=25833,
		// ETRS1989_UTM_Zone_34N   
		esriSRProjCS_ETRS1989_UTM_Zone_34N=25834,
		// ETRS1989_UTM_Zone_35N   
		esriSRProjCS_ETRS1989_UTM_Zone_35N=25835,
		// ETRS1989_UTM_Zone_36N   
		esriSRProjCS_ETRS1989_UTM_Zone_36N=25836,
		// ETRS1989_UTM_Zone_37N   
		esriSRProjCS_ETRS1989_UTM_Zone_37N=25837,
		// ETRS1989_UTM_Zone_38N   
		esriSRProjCS_ETRS1989_UTM_Zone_38N=25838,
		// ETRS1989_TM_Baltic_1993   
		esriSRProjCS_ETRS1989_TM_Baltic_1993=25884,
		// NAD1927_UTM_Zone_1N   
		esriSRProjCS_NAD1927_UTM_Zone_1N=26701,
		// NAD1927_UTM_Zone_2N   
		esriSRProjCS_NAD1927_UTM_Zone_2N=26702,
		// NAD1983_UTM_Zone_1N   
		esriSRProjCS_NAD1983_UTM_Zone_1N=26901,
		// NAD1983_UTM_Zone_2N   
		esriSRProjCS_NAD1983_UTM_Zone_2N=26902,
		// NZGD1949_Mount_Eden_Circuit   
		esriSRProjCS_NZGD1949_Mount_Eden_Circuit=27205,
		// NZGD1949_Bay_of_Plenty_Circuit   
		esriSRProjCS_NZGD1949_Bay_of_Plenty_Circuit=27206,
		// NZGD1949_Poverty_Bay_Circuit   
		esriSRProjCS_NZGD1949_Poverty_Bay_Circuit=27207,
		// NZGD1949_Hawkes_Bay_Circuit   
		esriSRProjCS_NZGD1949_Hawkes_Bay_Circuit=27208,
		// NZGD1949_Taranaki_Circuit   
		esriSRProjCS_NZGD1949_Taranaki_Circuit=27209,
		// NZGD1949_Tuhirangi_Circuit   
		esriSRProjCS_NZGD1949_Tuhirangi_Circuit=27210,
		// NZGD1949_Wanganui_Circuit   
		esriSRProjCS_NZGD1949_Wanganui_Circuit=27211,
		// NZGD1949_Wairarapa_Circuit   
		esriSRProjCS_NZGD1949_Wairarapa_Circuit=27212,
		// NZGD1949_Wellington_Circuit   
		esriSRProjCS_NZGD1949_Wellington_Circuit=27213,
		// NZGD1949_Collingwood_Circuit   
		esriSRProjCS_NZGD1949_Collingwood_Circuit=27214,
		// NZGD1949_Nelson_Circuit   
		esriSRProjCS_NZGD1949_Nelson_Circuit=27215,
		// NZGD1949_Karamea_Circuit   
		esriSRProjCS_NZGD1949_Karamea_Circuit=27216,
		// NZGD1949_Buller_Circuit   
		esriSRProjCS_NZGD1949_Buller_Circuit=27217,
		// NZGD1949_Grey_Circuit   
		esriSRProjCS_NZGD1949_Grey_Circuit=27218,
		// NZGD1949_Amuri_Circuit   
		esriSRProjCS_NZGD1949_Amuri_Circuit=27219,
		// NZGD1949_Marlborough_Circuit   
		esriSRProjCS_NZGD1949_Marlborough_Circuit=27220,
		// NZGD1949_Hokitika_Circuit   
		esriSRProjCS_NZGD1949_Hokitika_Circuit=27221,
		// NZGD1949_Okarito_Circuit   
		esriSRProjCS_NZGD1949_Okarito_Circuit=27222,
		// NZGD1949_Jacksons_Bay_Circuit   
		esriSRProjCS_NZGD1949_Jacksons_Bay_Circuit=27223,
		// NZGD1949_Mount_Pleasant_Circuit   
		esriSRProjCS_NZGD1949_Mount_Pleasant_Circuit=27224,
		// NZGD1949_Gawler_Circuit   
		esriSRProjCS_NZGD1949_Gawler_Circuit=27225,
		// NZGD1949_Timaru_Circuit   
		esriSRProjCS_NZGD1949_Timaru_Circuit=27226,
		// NZGD1949_Lindis_Peak_Circuit   
		esriSRProjCS_NZGD1949_Lindis_Peak_Circuit=27227,
		// NZGD1949_Mount_Nicholas_Circuit   
		esriSRProjCS_NZGD1949_Mount_Nicholas_Circuit=27228,
		// NZGD1949_Mount_York_Circuit   
		esriSRProjCS_NZGD1949_Mount_York_Circuit=27229,
		// NZGD1949_Observation_Point_Circuit   
		esriSRProjCS_NZGD1949_Observation_Point_Circuit=27230,
		// NZGD1949_North_Taieri_Circuit   
		esriSRProjCS_NZGD1949_North_Taieri_Circuit=27231,
		// NZGD1949_Bluff_Circuit   
		esriSRProjCS_NZGD1949_Bluff_Circuit=27232,
		// NZGD1949_UTM_Zone_58S   
		esriSRProjCS_NZGD1949_UTM_Zone_58S=27258,
		// NZGD1949_UTM_Zone_59S   
		esriSRProjCS_NZGD1949_UTM_Zone_59S=27259,
		// NZGD1949_UTM_Zone_60S   
		esriSRProjCS_NZGD1949_UTM_Zone_60S=27260,
		// SAD1969_Brazil_Polyconic   
		esriSRProjCS_SAD1969_Brazil_Polyconic=29101,
		// Timbalai1948_RSO_Borneo_Chains   
		esriSRProjCS_Timbalai1948_RSO_Borneo_Chains=29871,
		// Timbalai1948_RSO_Borneo_Feet   
		esriSRProjCS_Timbalai1948_RSO_Borneo_Feet=29872,
		// Timbalai1948_RSO_Borneo_Meters   
		esriSRProjCS_Timbalai1948_RSO_Borneo_Meters=29873,
		// OSNI1952_Irish_National_Grid   
		esriSRProjCS_OSNI1952_Irish_National_Grid=29901,
		// TM75_Irish_Grid   
		esriSRProjCS_TM75_Irish_Grid=29903,
		// Zanderij_TM_54_NW   
		esriSRProjCS_Zanderij_TM_54_NW=31154,
		// Zanderij_Suriname_Old_TM 
		esriSRProjCS_Zanderij_Suriname_Old_TM=31170,
		// Zanderij_Suriname_TM   
		esriSRProjCS_Zanderij_Suriname_TM=31171,
		// MGI_3_Degree_Gauss_Zone_5   
		esriSRProjCS_MGI_3_Degree_Gauss_Zone_5=31265,
		// MGI_3_Degree_Gauss_Zone_6   
		esriSRProjCS_MGI_3_Degree_Gauss_Zone_6=31266,
		// MGI_3_Degree_Gauss_Zone_7   
		esriSRProjCS_MGI_3_Degree_Gauss_Zone_7=31267,
		// MGI_3_Degree_Gauss_Zone_8   
		esriSRProjCS_MGI_3_Degree_Gauss_Zone_8=31268,
		// MGI_Balkans_5   
		esriSRProjCS_MGI_Balkans_5=31275,
		// MGI_Balkans_6   
		esriSRProjCS_MGI_Balkans_6=31276,
		// MGI_Balkans_7   
		esriSRProjCS_MGI_Balkans_7=31277,
		// MGI_Balkans_8   
		esriSRProjCS_MGI_Balkans_8=31279,
		// DHDN_3_Degree_Gauss_Zone_2   
		esriSRProjCS_DHDN_3_Degree_Gauss_Zone_2=31466,
		// DHDN_3_Degree_Gauss_Zone_3   
		esriSRProjCS_DHDN_3_Degree_Gauss_Zone_3=31467,
		// DHDN_3_Degree_Gauss_Zone_4   
		esriSRProjCS_DHDN_3_Degree_Gauss_Zone_4=31468,
		// DHDN_3_Degree_Gauss_Zone_5   
		esriSRProjCS_DHDN_3_Degree_Gauss_Zone_5=31469,
		// Conakry1905_UTM_Zone_28N   
		esriSRProjCS_Conakry1905_UTM_Zone_28N=31528,
		// Conakry1905_UTM_Zone_29N   
		esriSRProjCS_Conakry1905_UTM_Zone_29N=31529,
		// SIRGAS_UTM_Zone_17N   
		esriSRProjCS_SIRGAS_UTM_Zone_17N=31986,
		// SIRGAS_UTM_Zone_18N   
		esriSRProjCS_SIRGAS_UTM_Zone_18N=31987,
		// SIRGAS_UTM_Zone_19N   
		esriSRProjCS_SIRGAS_UTM_Zone_19N=31988,
		// SIRGAS_UTM_Zone_20N   
		esriSRProjCS_SIRGAS_UTM_Zone_20N=31989,
		// SIRGAS_UTM_Zone_21N   
		esriSRProjCS_SIRGAS_UTM_Zone_21N=31990,
		// SIRGAS_UTM_Zone_22N   
		esriSRProjCS_SIRGAS_UTM_Zone_22N=31991,
		// SIRGAS_UTM_Zone_17S   
		esriSRProjCS_SIRGAS_UTM_Zone_17S=31992,
		// SIRGAS_UTM_Zone_18S
		esriSRProjCS_SIRGAS_UTM_Zone_18S=31993,
		// SIRGAS_UTM_Zone_19S   
		esriSRProjCS_SIRGAS_UTM_Zone_19S=31994,
		// SIRGAS_UTM_Zone_20S   
		esriSRProjCS_SIRGAS_UTM_Zone_20S=31995,
		// SIRGAS_UTM_Zone_21S   
		esriSRProjCS_SIRGAS_UTM_Zone_21S=31996,
		// SIRGAS_UTM_Zone_22S   
		esriSRProjCS_SIRGAS_UTM_Zone_22S=31997,
		// SIRGAS_UTM_Zone_23S   
		esriSRProjCS_SIRGAS_UTM_Zone_23S=31998,
		// SIRGAS_UTM_Zone_24S   
		esriSRProjCS_SIRGAS_UTM_Zone_24S=31999,
		// SIRGAS_UTM_Zone_25S   
		esriSRProjCS_SIRGAS_UTM_Zone_25S=32000,
		// NAD1927_Quebec_Lambert   
		esriSRProjCS_NAD1927_Quebec_Lambert=32098,
		// Sphere_Cylindrical_Equal_Area   
		esriSRProjCS_Sphere_Cylindrical_Equal_Area=53034,
		// World_Azimuthal_Equidistant   
		esriSRProjCS_WorldAzimuthalEquidistant=54032,
		// World_Cylindrical_Equal_Area   
		esriSRProjCS_WorldCylindricalEqualArea=54034,
		// World_Fuller   
		esriSRProjCS_WorldFuller=54050,
		// World_Cube   
		esriSRProjCS_WorldCube=54051,
		// NAD1983_USGS_USA_Albers 
		esriSRProjCS_NAD1983_USGS_USA_Albers = 102039,
		// EverestModified1969_RSO_Malaya_Meters   
		esriSRProjCS_EverestModified1969_RSO_Malaya_Meters=102061,
		// Kertau_RSO_Malaya_Meters   
		esriSRProjCS_Kertau_RSO_Malaya_Meters=102062,
		// Kandawala_Ceylon_Belt_Meters   
		esriSRProjCS_Kandawala_Ceylon_Belt_Meters=102063,
		// Kandawala_Ceylon_Belt_Indian_Yards_1937   
		esriSRProjCS_Kandawala_Ceylon_Belt_Indian_Yards_1937=102064,
		// EMEP_50KM_Grid   
		esriSRProjCS_EMEP_50KM_Grid=102068,
		// EMEP_150KM_Grid   
		esriSRProjCS_EMEP_150KM_Grid=102069,
		// Guernsey_Grid   
		esriSRProjCS_Guernsey_Grid=102070,
		// AGD1966_ACT_Grid_AGC_Zone   
		esriSRProjCS_AGD1966_ACT_Grid_AGC_Zone=102071,
		// AGD1966_ISG_54_2   
		esriSRProjCS_AGD1966_ISG_54_2=102072,
		// AGD1966_ISG_54_3   
		esriSRProjCS_AGD1966_ISG_54_3=102073,
		// AGD1966_ISG_55_1   
		esriSRProjCS_AGD1966_ISG_55_1=102074,
		// AGD1966_ISG_55_2   
		esriSRProjCS_AGD1966_ISG_55_2=102075,
		// AGD1966_ISG_55_3   
		esriSRProjCS_AGD1966_ISG_55_3=102076,
		// AGD1966_ISG_56_1   
		esriSRProjCS_AGD1966_ISG_56_1=102077,
		// AGD1966_ISG_56_2   
		esriSRProjCS_AGD1966_ISG_56_2=102078,
		// AGD1966_ISG_56_3   
		esriSRProjCS_AGD1966_ISG_56_3=102079,
		// Roma1940_Gauss_Boaga_Est   
		esriSRProjCS_Roma1940_Gauss_Boaga_Est=102093,
		// Roma1940_Gauss_Boaga_Ovest   
		esriSRProjCS_Roma1940_Gauss_Boaga_Ovest=102094,
		// ETRS1989_UTM_Zone_26N   
		esriSRProjCS_ETRS1989_UTM_Zone_26N=102097,
		// ETRS1989_UTM_Zone_27N   
		esriSRProjCS_ETRS1989_UTM_Zone_27N=102098,
		// ETRS1989_UTM_Zone_39N   
		esriSRProjCS_ETRS1989_UTM_Zone_39N=102099,
		// AmericanSamoa1962_UTM_Zone_2S 
		esriSRProjCS_AmericanSamoa1962_UTM_Zone_2S=102116,
		// NAD1927_Alaska_Albers_Meters   
		esriSRProjCS_NAD1927_Alaska_Albers_Meters=102117,
		// NAD1927_Georgia_Statewide_Albers
		esriSRProjCS_NAD1927_Georgia_Statewide_Albers=102118,
		// NGO1948_Baerum_Kommune   
		esriSRProjCS_NGO1948_Baerum_Kommune=102136,
		// NGO1948_Bergenhalvoen   
		esriSRProjCS_NGO1948_Bergenhalvoen=102137,
		// NGO1948_Oslo_Kommune   
		esriSRProjCS_NGO1948_Oslo_Kommune=102138,
		// JGD2000_UTM_Zone_56N   
		esriSRProjCS_JGD2000_UTM_Zone_56N=102150,
		// Jordan_JTM   
		esriSRProjCS_Jordan_JTM=102158,
		// ObservatorioMeteorologico1965_Macau_Grid   
		esriSRProjCS_ObservatorioMeteorologico1965_Macau_Grid=102159,
		// ETRS1989_UWPP_1992 
		esriSRProjCS_ETRS1989_UWPP_1992 = 102173,
		// ETRS1989_UWPP_2000_PAS_5 
		esriSRProjCS_ETRS1989_UWPP_2000_PAS_5 = 102174,
		// ETRS1989_UWPP_2000_PAS_6 
		esriSRProjCS_ETRS1989_UWPP_2000_PAS_6 = 102175,
		// ETRS1989_UWPP_2000_PAS_7 
		esriSRProjCS_ETRS1989_UWPP_2000_PAS_7 = 102176,
		// ETRS1989_UWPP_2000_PAS_8 
		esriSRProjCS_ETRS1989_UWPP_2000_PAS_8 = 102177,
		// NAD1927_10TM_AEP_Forest
		esriSRProjCS_NAD1927_10TM_AEP_Forest = 102178,
		// NAD1927_10TM_AEP_Resource
		esriSRProjCS_NAD1927_10TM_AEP_Resource = 102179,
		// UWPP_1992 
		esriSRProjCS_UWPP_1992 = 102194,
		// UWPP_2000_PAS_5 
		esriSRProjCS_UWPP_2000_PAS_5 = 102195,
		// UWPP_2000_PAS_6 
		esriSRProjCS_UWPP_2000_PAS_6 = 102196,
		// UWPP_2000_PAS_7 
		esriSRProjCS_UWPP_2000_PAS_7 = 102197,
		// UWPP_2000_PAS_8 
		esriSRProjCS_UWPP_2000_PAS_8 = 102198,
		// NAD1983HARN_StatePlane_Hawaii_1_FIPS_5101_Feet   
		esriSRProjCS_NAD1983HARN_StatePlane_Hawaii_1_FIPS_5101_Feet=102461,
		// NAD1983HARN_StatePlane_Hawaii_2_FIPS_5102_Feet   
		esriSRProjCS_NAD1983HARN_StatePlane_Hawaii_2_FIPS_5102_Feet=102462,
		// NAD1983HARN_StatePlane_Hawaii_4_FIPS_5104_Feet   
		esriSRProjCS_NAD1983HARN_StatePlane_Hawaii_4_FIPS_5104_Feet=102464,
		// NAD1983HARN_StatePlane_Hawaii_5_FIPS_5105_Feet   
		esriSRProjCS_NAD1983HARN_StatePlane_Hawaii_5_FIPS_5105_Feet=102465,
		// NordAlgerieAncienne_Degree 
		esriSRProjCS_NordAlgerie_Ancienne_Degree=102491,
		// SudAlgerieAncienne_Degree 
		esriSRProjCS_SudAlgerie_Ancienne_Degree=102492,
		// ED1950_Turkey_9   
		esriSRProjCS_ED1950_Turkey_9=102550,
		// ED1950_Turkey_10   
		esriSRProjCS_ED1950_Turkey_10=102551,
		// ED1950_Turkey_11   
		esriSRProjCS_ED1950_Turkey_11=102552,
		// ED1950_Turkey_12   
		esriSRProjCS_ED1950_Turkey_12=102553,
		// ED1950_Turkey_13   
		esriSRProjCS_ED1950_Turkey_13=102554,
		// ED1950_Turkey_14   
		esriSRProjCS_ED1950_Turkey_14=102555,
		// ED1950_Turkey_15   
		esriSRProjCS_ED1950_Turkey_15=102556,
		// WGS1984_Complex_UTM_Zone_20N
		esriSRProjCS_WGS1984_Complex_UTM_Zone_20N=102570,
		// WGS1984_Complex_UTM_Zone_21N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_21N=102571,
		// WGS1984_Complex_UTM_Zone_22N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_22N=102572,
		// WGS1984_Complex_UTM_Zone_23N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_23N=102573,
		// WGS1984_Complex_UTM_Zone_24N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_24N=102574,
		// WGS1984_Complex_UTM_Zone_25N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_25N=102575,
		// WGS1984_Complex_UTM_Zone_26N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_26N=102576,
		// WGS1984_Complex_UTM_Zone_27N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_27N=102577,
		// WGS1984_Complex_UTM_Zone_28N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_28N=102578,
		// WGS1984_Complex_UTM_Zone_29N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_29N=102579,
		// WGS1984_Complex_UTM_Zone_30N   
		esriSRProjCS_WGS1984_Complex_UTM_Zone_30N=102580,
		// NAD1983_Georgia_Statewide_Lambert  
		esriSRProjCS_NAD1983_Georgia_Statewide_Lambert=102604,
		// NAD1983_Idaho_TM 
		esriSRProjCS_NAD1983_Idaho_TM=102605,
		// NAD1983HARN_Adj_MN_Aitkin_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Aitkin_Meters=103600,
		// NAD1983HARN_Adj_MN_Clay_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Clay_Meters=103601,
		// NAD1983HARN_Adj_MN_Clearwater_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Clearwater_Meters=103602,
		// NAD1983HARN_Adj_MN_Hubbard_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Hubbard_Meters=103603,
		// NAD1983HARN_Adj_MN_Lake_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_Meters=103604,
		// NAD1983HARN_Adj_MN_Mille_Lacs_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mille_Lacs_Meters=103605,
		// NAD1983HARN_Adj_MN_Washington_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Washington_Meters=103606,
		// NAD1983HARN_Adj_MN_Wilkin_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wilkin_Meters=103607,
		// NAD1983HARN_Adj_MN_Anoka_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Anoka_Meters=103608,
		// NAD1983HARN_Adj_MN_Becker_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Becker_Meters=103609,
		// NAD1983HARN_Adj_MN_Beltrami_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Beltrami_North_Meters=103610,
		// NAD1983HARN_Adj_MN_Beltrami_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Beltrami_South_Meters=103611,
		// NAD1983HARN_Adj_MN_Benton_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Benton_Meters=103612,
		// NAD1983HARN_Adj_MN_Big_Stone_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Big_Stone_Meters=103613,
		// NAD1983HARN_Adj_MN_Blue_Earth_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Blue_Earth_Meters=103614,
		// NAD1983HARN_Adj_MN_Brown_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Brown_Meters=103615,
		// NAD1983HARN_Adj_MN_Carlton_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Carlton_Meters=103616,
		// NAD1983HARN_Adj_MN_Carver_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Carver_Meters=103617,
		// NAD1983HARN_Adj_MN_Cass_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cass_North_Meters=103618,
		// NAD1983HARN_Adj_MN_Cass_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cass_South_Meters=103619,
		// NAD1983HARN_Adj_MN_Chippewa_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Chippewa_Meters=103620,
		// NAD1983HARN_Adj_MN_Chisago_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Chisago_Meters=103621,
		// NAD1983HARN_Adj_MN_Cook_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cook_North_Meters=103622,
		// NAD1983HARN_Adj_MN_Cook_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cook_South_Meters=103623,
		// NAD1983HARN_Adj_MN_Cottonwood_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cottonwood_Meters=103624,
		// NAD1983HARN_Adj_MN_Crow_Wing_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Crow_Wing_Meters=103625,
		// NAD1983HARN_Adj_MN_Dakota_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Dakota_Meters=103626,
		// NAD1983HARN_Adj_MN_Dodge_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Dodge_Meters=103627,
		// NAD1983HARN_Adj_MN_Douglas_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Douglas_Meters=103628,
		// NAD1983HARN_Adj_MN_Faribault_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Faribault_Meters=103629,
		// NAD1983HARN_Adj_MN_Fillmore_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Fillmore_Meters=103630,
		// NAD1983HARN_Adj_MN_Freeborn_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Freeborn_Meters=103631,
		// NAD1983HARN_Adj_MN_Goodhue_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Goodhue_Meters=103632,
		// NAD1983HARN_Adj_MN_Grant_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Grant_Meters=103633,
		// NAD1983HARN_Adj_MN_Hennepin_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Hennepin_Meters=103634,
		// NAD1983HARN_Adj_MN_Houston_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Houston_Meters=103635,
		// NAD1983HARN_Adj_MN_Isanti_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Isanti_Meters=103636,
		// NAD1983HARN_Adj_MN_Itasca_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Itasca_North_Meters=103637,
		// NAD1983HARN_Adj_MN_Itasca_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Itasca_South_Meters=103638,
		// NAD1983HARN_Adj_MN_Jackson_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Jackson_Meters=103639,
		// NAD1983HARN_Adj_MN_Kanabec_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kanabec_Meters=103640,
		// NAD1983HARN_Adj_MN_Kandiyohi_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kandiyohi_Meters=103641,
		// NAD1983HARN_Adj_MN_Kittson_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kittson_Meters=103642,
		// NAD1983HARN_Adj_MN_Koochiching_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Koochiching_Meters=103643,
		// NAD1983HARN_Adj_MN_Lac_Qui_Parle_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lac_Qui_Parle_Meters=103644,
		// NAD1983HARN_Adj_MN_Lake_of_the_Woods_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_of_the_Woods_North_Meters=103645,
		// NAD1983HARN_Adj_MN_Lake_of_the_Woods_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_of_the_Woods_South_Meters=103646,
		// NAD1983HARN_Adj_MN_Le_Sueur_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Le_Sueur_Meters=103647,
		// NAD1983HARN_Adj_MN_Lincoln_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lincoln_Meters=103648,
		// NAD1983HARN_Adj_MN_Lyon_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lyon_Meters=103649,
		// NAD1983HARN_Adj_MN_McLeod_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_McLeod_Meters=103650,
		// NAD1983HARN_Adj_MN_Mahnomen_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mahnomen_Meters=103651,
		// NAD1983HARN_Adj_MN_Marshall_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Marshall_Meters=103652,
		// NAD1983HARN_Adj_MN_Martin_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Martin_Meters=103653,
		// NAD1983HARN_Adj_MN_Meeker_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Meeker_Meters=103654,
		// NAD1983HARN_Adj_MN_Morrison_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Morrison_Meters=103655,
		// NAD1983HARN_Adj_MN_Mower_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mower_Meters=103656,
		// NAD1983HARN_Adj_MN_Murray_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Murray_Meters=103657,
		// NAD1983HARN_Adj_MN_Nicollet_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Nicollet_Meters=103658,
		// NAD1983HARN_Adj_MN_Nobles_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Nobles_Meters=103659,
		// NAD1983HARN_Adj_MN_Norman_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Norman_Meters=103660,
		// NAD1983HARN_Adj_MN_Olmsted_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Olmsted_Meters=103661,
		// NAD1983HARN_Adj_MN_Ottertail_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Ottertail_Meters=103662,
		// NAD1983HARN_Adj_MN_Pennington_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pennington_Meters=103663,
		// NAD1983HARN_Adj_MN_Pine_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pine_Meters=103664,
		// NAD1983HARN_Adj_MN_Pipestone_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pipestone_Meters=103665,
		// NAD1983HARN_Adj_MN_Polk_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Polk_Meters=103666,
		// NAD1983HARN_Adj_MN_Pope_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pope_Meters=103667,
		// NAD1983HARN_Adj_MN_Ramsey_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Ramsey_Meters=103668,
		// NAD1983HARN_Adj_MN_Red_Lake_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Red_Lake_Meters=103669,
		// NAD1983HARN_Adj_MN_Redwood_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Redwood_Meters=103670,
		// NAD1983HARN_Adj_MN_Renville_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Renville_Meters=103671,
		// NAD1983HARN_Adj_MN_Rice_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Rice_Meters=103672,
		// NAD1983HARN_Adj_MN_Rock_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Rock_Meters=103673,
		// NAD1983HARN_Adj_MN_Roseau_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Roseau_Meters=103674,
		// NAD1983HARN_Adj_MN_St_Louis_North_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_North_Meters=103675,
		// NAD1983HARN_Adj_MN_St_Louis_Central_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_Central_Meters=103676,
		// NAD1983HARN_Adj_MN_St_Louis_South_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_South_Meters=103677,
		// NAD1983HARN_Adj_MN_Scott_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Scott_Meters=103678,
		// NAD1983HARN_Adj_MN_Sherburne_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Sherburne_Meters=103679,
		// NAD1983HARN_Adj_MN_Sibley_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Sibley_Meters=103680,
		// NAD1983HARN_Adj_MN_Stearns_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Stearns_Meters=103681,
		// NAD1983HARN_Adj_MN_Steele_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Steele_Meters=103682,
		// NAD1983HARN_Adj_MN_Stevens_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Stevens_Meters=103683,
		// NAD1983HARN_Adj_MN_Swift_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Swift_Meters=103684,
		// NAD1983HARN_Adj_MN_Todd_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Todd_Meters=103685,
		// NAD1983HARN_Adj_MN_Traverse_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Traverse_Meters=103686,
		// NAD1983HARN_Adj_MN_Wabasha_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wabasha_Meters=103687,
		// NAD1983HARN_Adj_MN_Wadena_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wadena_Meters=103688,
		// NAD1983HARN_Adj_MN_Waseca_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Waseca_Meters=103689,
		// NAD1983HARN_Adj_MN_Watonwan_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Watonwan_Meters=103690,
		// NAD1983HARN_Adj_MN_Winona_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Winona_Meters=103691,
		// NAD1983HARN_Adj_MN_Wright_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wright_Meters=103692,
		// NAD1983HARN_Adj_MN_Yellow_Medicine_Meters 
		esriSRProjCS_NAD1983HARN_Adj_MN_Yellow_Medicine_Meters=103693,
		// NAD1983HARN_Adj_MN_Aitkin_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Aitkin_Feet=103700,
		// NAD1983HARN_Adj_MN_Clay_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Clay_Feet=103701,
		// NAD1983HARN_Adj_MN_Clearwater_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Clearwater_Feet=103702,
		// NAD1983HARN_Adj_MN_Hubbard_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Hubbard_Feet=103703,
		// NAD1983HARN_Adj_MN_Lake_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_Feet=103704,
		// NAD1983HARN_Adj_MN_Mille_Lacs_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mille_Lacs_Feet=103705,
		// NAD1983HARN_Adj_MN_Washington_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Washington_Feet=103706,
		// NAD1983HARN_Adj_MN_Wilkin_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wilkin_Feet=103707,
		// NAD1983HARN_Adj_MN_Anoka_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Anoka_Feet=103708,
		// NAD1983HARN_Adj_MN_Becker_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Becker_Feet=103709,
		// NAD1983HARN_Adj_MN_Beltrami_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Beltrami_North_Feet=103710,
		// NAD1983HARN_Adj_MN_Beltrami_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Beltrami_South_Feet=103711,
		// NAD1983HARN_Adj_MN_Benton_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Benton_Feet=103712,
		// NAD1983HARN_Adj_MN_Big_Stone_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Big_Stone_Feet=103713,
		// NAD1983HARN_Adj_MN_Blue_Earth_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Blue_Earth_Feet=103714,
		// NAD1983HARN_Adj_MN_Brown_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Brown_Feet=103715,
		// NAD1983HARN_Adj_MN_Carlton_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Carlton_Feet=103716,
		// NAD1983HARN_Adj_MN_Carver_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Carver_Feet=103717,
		// NAD1983HARN_Adj_MN_Cass_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cass_North_Feet=103718,
		// NAD1983HARN_Adj_MN_Cass_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cass_South_Feet=103719,
		// NAD1983HARN_Adj_MN_Chippewa_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Chippewa_Feet=103720,
		// NAD1983HARN_Adj_MN_Chisago_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Chisago_Feet=103721,
		// NAD1983HARN_Adj_MN_Cook_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cook_North_Feet=103722,
		// NAD1983HARN_Adj_MN_Cook_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cook_South_Feet=103723,
		// NAD1983HARN_Adj_MN_Cottonwood_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Cottonwood_Feet=103724,
		// NAD1983HARN_Adj_MN_Crow_Wing_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Crow_Wing_Feet=103725,
		// NAD1983HARN_Adj_MN_Dakota_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Dakota_Feet=103726,
		// NAD1983HARN_Adj_MN_Dodge_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Dodge_Feet=103727,
		// NAD1983HARN_Adj_MN_Douglas_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Douglas_Feet=103728,
		// NAD1983HARN_Adj_MN_Faribault_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Faribault_Feet=103729,
		// NAD1983HARN_Adj_MN_Fillmore_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Fillmore_Feet=103730,
		// NAD1983HARN_Adj_MN_Freeborn_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Freeborn_Feet=103731,
		// NAD1983HARN_Adj_MN_Goodhue_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Goodhue_Feet=103732,
		// NAD1983HARN_Adj_MN_Grant_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Grant_Feet=103733,
		// NAD1983HARN_Adj_MN_Hennepin_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Hennepin_Feet=103734,
		// NAD1983HARN_Adj_MN_Houston_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Houston_Feet=103735,
		// NAD1983HARN_Adj_MN_Isanti_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Isanti_Feet=103736,
		// NAD1983HARN_Adj_MN_Itasca_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Itasca_North_Feet=103737,
		// NAD1983HARN_Adj_MN_Itasca_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Itasca_South_Feet=103738,
		// NAD1983HARN_Adj_MN_Jackson_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Jackson_Feet=103739,
		// NAD1983HARN_Adj_MN_Kanabec_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kanabec_Feet=103740,
		// NAD1983HARN_Adj_MN_Kandiyohi_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kandiyohi_Feet=103741,
		// NAD1983HARN_Adj_MN_Kittson_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Kittson_Feet=103742,
		// NAD1983HARN_Adj_MN_Koochiching_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Koochiching_Feet=103743,
		// NAD1983HARN_Adj_MN_Lac_Qui_Parle_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lac_Qui_Parle_Feet=103744,
		// NAD1983HARN_Adj_MN_Lake_of_the_Woods_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_of_the_Woods_North_Feet=103745,
		// NAD1983HARN_Adj_MN_Lake_of_the_Woods_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lake_of_the_Woods_South_Feet=103746,
		// NAD1983HARN_Adj_MN_Le_Sueur_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Le_Sueur_Feet=103747,
		// NAD1983HARN_Adj_MN_Lincoln_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lincoln_Feet=103748,
		// NAD1983HARN_Adj_MN_Lyon_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Lyon_Feet=103749,
		// NAD1983HARN_Adj_MN_McLeod_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_McLeod_Feet=103750,
		// NAD1983HARN_Adj_MN_Mahnomen_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mahnomen_Feet=103751,
		// NAD1983HARN_Adj_MN_Marshall_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Marshall_Feet=103752,
		// NAD1983HARN_Adj_MN_Martin_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Martin_Feet=103753,
		// NAD1983HARN_Adj_MN_Meeker_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Meeker_Feet=103754,
		// NAD1983HARN_Adj_MN_Morrison_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Morrison_Feet=103755,
		// NAD1983HARN_Adj_MN_Mower_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Mower_Feet=103756,
		// NAD1983HARN_Adj_MN_Murray_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Murray_Feet=103757,
		// NAD1983HARN_Adj_MN_Nicollet_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Nicollet_Feet=103758,
		// NAD1983HARN_Adj_MN_Nobles_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Nobles_Feet=103759,
		// NAD1983HARN_Adj_MN_Norman_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Norman_Feet=103760,
		// NAD1983HARN_Adj_MN_Olmsted_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Olmsted_Feet=103761,
		// NAD1983HARN_Adj_MN_Ottertail_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Ottertail_Feet=103762,
		// NAD1983HARN_Adj_MN_Pennington_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pennington_Feet=103763,
		// NAD1983HARN_Adj_MN_Pine_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pine_Feet=103764,
		// NAD1983HARN_Adj_MN_Pipestone_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pipestone_Feet=103765,
		// NAD1983HARN_Adj_MN_Polk_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Polk_Feet=103766,
		// NAD1983HARN_Adj_MN_Pope_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Pope_Feet=103767,
		// NAD1983HARN_Adj_MN_Ramsey_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Ramsey_Feet=103768,
		// NAD1983HARN_Adj_MN_Red_Lake_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Red_Lake_Feet=103769,
		// NAD1983HARN_Adj_MN_Redwood_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Redwood_Feet=103770,
		// NAD1983HARN_Adj_MN_Renville_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Renville_Feet=103771,
		// NAD1983HARN_Adj_MN_Rice_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Rice_Feet=103772,
		// NAD1983HARN_Adj_MN_Rock_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Rock_Feet=103773,
		// NAD1983HARN_Adj_MN_Roseau_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Roseau_Feet=103774,
		// NAD1983HARN_Adj_MN_St_Louis_North_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_North_Feet=103775,
		// NAD1983HARN_Adj_MN_St_Louis_Central_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_Central_Feet=103776,
		// NAD1983HARN_Adj_MN_St_Louis_South_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_St_Louis_South_Feet=103777,
		// NAD1983HARN_Adj_MN_Scott_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Scott_Feet=103778,
		// NAD1983HARN_Adj_MN_Sherburne_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Sherburne_Feet=103779,
		// NAD1983HARN_Adj_MN_Sibley_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Sibley_Feet=103780,
		// NAD1983HARN_Adj_MN_Stearns_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Stearns_Feet=103781,
		// NAD1983HARN_Adj_MN_Steele_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Steele_Feet=103782,
		// NAD1983HARN_Adj_MN_Stevens_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Stevens_Feet=103783,
		// NAD1983HARN_Adj_MN_Swift_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Swift_Feet=103784,
		// NAD1983HARN_Adj_MN_Todd_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Todd_Feet=103785,
		// NAD1983HARN_Adj_MN_Traverse_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Traverse_Feet=103786,
		// NAD1983HARN_Adj_MN_Wabasha_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wabasha_Feet=103787,
		// NAD1983HARN_Adj_MN_Wadena_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wadena_Feet=103788,
		// NAD1983HARN_Adj_MN_Waseca_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Waseca_Feet=103789,
		// NAD1983HARN_Adj_MN_Watonwan_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Watonwan_Feet=103790,
		// NAD1983HARN_Adj_MN_Winona_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Winona_Feet=103791,
		// NAD1983HARN_Adj_MN_Wright_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Wright_Feet=103792,
		// NAD1983HARN_Adj_MN_Yellow_Medicine_Feet 
		esriSRProjCS_NAD1983HARN_Adj_MN_Yellow_Medicine_Feet=103793,
		// NAD1983HARN_Adj_WI_Adams_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Adams_Meters=103800,
		// NAD1983HARN_Adj_WI_Ashland_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Ashland_Meters=103801,
		// NAD1983HARN_Adj_WI_Barron_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Barron_Meters=103802,
		// NAD1983HARN_Adj_WI_Brown_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Brown_Meters=103803,
		// NAD1983HARN_Adj_WI_Buffalo_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Buffalo_Meters=103804,
		// NAD1983HARN_Adj_WI_Calumet_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Calumet_Meters=103805,
		// NAD1983HARN_Adj_WI_Clark_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Clark_Meters=103806,
		// NAD1983HARN_Adj_WI_Dodge_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dodge_Meters=103807,
		// NAD1983HARN_Adj_WI_Door_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Door_Meters=103808,
		// NAD1983HARN_Adj_WI_Douglas_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Douglas_Meters=103809,
		// NAD1983HARN_Adj_WI_Dunn_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dunn_Meters=103810,
		// NAD1983HARN_Adj_WI_Florence_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Florence_Meters=103811,
		// NAD1983HARN_Adj_WI_Fond_du_Lac_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Fond_du_Lac_Meters=103812,
		// NAD1983HARN_Adj_WI_Forest_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Forest_Meters=103813,
		// NAD1983HARN_Adj_WI_Grant_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Grant_Meters=103814,
		// NAD1983HARN_Adj_WI_Iowa_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Iowa_Meters=103815,
		// NAD1983HARN_Adj_WI_Iron_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Iron_Meters=103816,
		// NAD1983HARN_Adj_WI_Jefferson_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Jefferson_Meters=103817,
		// NAD1983HARN_Adj_WI_Juneau_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Juneau_Meters=103818,
		// NAD1983HARN_Adj_WI_Kenosha_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Kenosha_Meters=103819,
		// NAD1983HARN_Adj_WI_Kewaunee_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Kewaunee_Meters=103820,
		// NAD1983HARN_Adj_WI_LaCrosse_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_LaCrosse_Meters=103821,
		// NAD1983HARN_Adj_WI_Lincoln_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Lincoln_Meters=103822,
		// NAD1983HARN_Adj_WI_Manitowoc_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Manitowoc_Meters=103823,
		// NAD1983HARN_Adj_WI_Marinette_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marinette_Meters=103824,
		// NAD1983HARN_Adj_WI_Menominee_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Menominee_Meters=103825,
		// NAD1983HARN_Adj_WI_Milwaukee_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Milwaukee_Meters=103826,
		// NAD1983HARN_Adj_WI_Oconto_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Oconto_Meters=103827,
		// NAD1983HARN_Adj_WI_Outagamie_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Outagamie_Meters=103828,
		// NAD1983HARN_Adj_WI_Ozaukee_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Ozaukee_Meters=103829,
		// NAD1983HARN_Adj_WI_Polk_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Polk_Meters=103830,
		// NAD1983HARN_Adj_WI_Price_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Price_Meters=103831,
		// NAD1983HARN_Adj_WI_Racine_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Racine_Meters=103832,
		// NAD1983HARN_Adj_WI_Rock_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Rock_Meters=103833,
		// NAD1983HARN_Adj_WI_Rusk_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Rusk_Meters=103834,
		// NAD1983HARN_Adj_WI_St_Croix_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_St_Croix_Meters=103835,
		// NAD1983HARN_Adj_WI_Sauk_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sauk_Meters=103836,
		// NAD1983HARN_Adj_WI_Shawano_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Shawano_Meters=103837,
		// NAD1983HARN_Adj_WI_Sheboygan_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sheboygan_Meters=103838,
		// NAD1983HARN_Adj_WI_Trempealeau_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Trempealeau_Meters=103839,
		// NAD1983HARN_Adj_WI_Washington_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Washington_Meters=103840,
		// NAD1983HARN_Adj_WI_Waukesha_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waukesha_Meters=103841,
		// NAD1983HARN_Adj_WI_Waupaca_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waupaca_Meters=103842,
		// NAD1983HARN_Adj_WI_Winnebago_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Winnebago_Meters=103843,
		// NAD1983HARN_Adj_WI_Bayfield_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Bayfield_Meters=103844,
		// NAD1983HARN_Adj_WI_Burnett_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Burnett_Meters=103845,
		// NAD1983HARN_Adj_WI_Chippewa_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Chippewa_Meters=103846,
		// NAD1983HARN_Adj_WI_Columbia_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Columbia_Meters=103847,
		// NAD1983HARN_Adj_WI_Crawford_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Crawford_Meters=103848,
		// NAD1983HARN_Adj_WI_Dane_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dane_Meters=103849,
		// NAD1983HARN_Adj_WI_EauClaire_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_EauClaire_Meters=103850,
		// NAD1983HARN_Adj_WI_Green_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Green_Meters=103851,
		// NAD1983HARN_Adj_WI_GreenLake_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_GreenLake_Meters=103852,
		// NAD1983HARN_Adj_WI_Jackson_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Jackson_Meters=103853,
		// NAD1983HARN_Adj_WI_Lafayette_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Lafayette_Meters=103854,
		// NAD1983HARN_Adj_WI_Langlade_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Langlade_Meters=103855,
		// NAD1983HARN_Adj_WI_Marathon_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marathon_Meters=103856,
		// NAD1983HARN_Adj_WI_Marquette_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marquette_Meters=103857,
		// NAD1983HARN_Adj_WI_Monroe_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Monroe_Meters=103858,
		// NAD1983HARN_Adj_WI_Oneida_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Oneida_Meters=103859,
		// NAD1983HARN_Adj_WI_Pepin_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Pepin_Meters=103860,
		// NAD1983HARN_Adj_WI_Pierce_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Pierce_Meters=103861,
		// NAD1983HARN_Adj_WI_Portage_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Portage_Meters=103862,
		// NAD1983HARN_Adj_WI_Richland_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Richland_Meters=103863,
		// NAD1983HARN_Adj_WI_Sawyer_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sawyer_Meters=103864,
		// NAD1983HARN_Adj_WI_Taylor_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Taylor_Meters=103865,
		// NAD1983HARN_Adj_WI_Vernon_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Vernon_Meters=103866,
		// NAD1983HARN_Adj_WI_Vilas_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Vilas_Meters=103867,
		// NAD1983HARN_Adj_WI_Walworth_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Walworth_Meters=103868,
		// NAD1983HARN_Adj_WI_Washburn_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Washburn_Meters=103869,
		// NAD1983HARN_Adj_WI_Waushara_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waushara_Meters=103870,
		// NAD1983HARN_Adj_WI_Wood_Meters 
		esriSRProjCS_NAD1983HARN_Adj_WI_Wood_Meters=103871,
		// NAD1983HARN_Adj_WI_Adams_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Adams_Feet=103900,
		// NAD1983HARN_Adj_WI_Ashland_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Ashland_Feet=103901,
		// NAD1983HARN_Adj_WI_Barron_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Barron_Feet=103902,
		// NAD1983HARN_Adj_WI_Brown_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Brown_Feet=103903,
		// NAD1983HARN_Adj_WI_Buffalo_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Buffalo_Feet=103904,
		// NAD1983HARN_Adj_WI_Calumet_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Calumet_Feet=103905,
		// NAD1983HARN_Adj_WI_Clark_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Clark_Feet=103906,
		// NAD1983HARN_Adj_WI_Dodge_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dodge_Feet=103907,
		// NAD1983HARN_Adj_WI_Door_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Door_Feet=103908,
		// NAD1983HARN_Adj_WI_Douglas_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Douglas_Feet=103909,
		// NAD1983HARN_Adj_WI_Dunn_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dunn_Feet=103910,
		// NAD1983HARN_Adj_WI_Florence_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Florence_Feet=103911,
		// NAD1983HARN_Adj_WI_Fond_du_Lac_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Fond_du_Lac_Feet=103912,
		// NAD1983HARN_Adj_WI_Forest_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Forest_Feet=103913,
		// NAD1983HARN_Adj_WI_Grant_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Grant_Feet=103914,
		// NAD1983HARN_Adj_WI_Iowa_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Iowa_Feet=103915,
		// NAD1983HARN_Adj_WI_Iron_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Iron_Feet=103916,
		// NAD1983HARN_Adj_WI_Jefferson_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Jefferson_Feet=103917,
		// NAD1983HARN_Adj_WI_Juneau_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Juneau_Feet=103918,
		// NAD1983HARN_Adj_WI_Kenosha_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Kenosha_Feet=103919,
		// NAD1983HARN_Adj_WI_Kewaunee_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Kewaunee_Feet=103920,
		// NAD1983HARN_Adj_WI_LaCrosse_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_LaCrosse_Feet=103921,
		// NAD1983HARN_Adj_WI_Lincoln_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Lincoln_Feet=103922,
		// NAD1983HARN_Adj_WI_Manitowoc_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Manitowoc_Feet=103923,
		// NAD1983HARN_Adj_WI_Marinette_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marinette_Feet=103924,
		// NAD1983HARN_Adj_WI_Menominee_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Menominee_Feet=103925,
		// NAD1983HARN_Adj_WI_Milwaukee_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Milwaukee_Feet=103926,
		// NAD1983HARN_Adj_WI_Oconto_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Oconto_Feet=103927,
		// NAD1983HARN_Adj_WI_Outagamie_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Outagamie_Feet=103928,
		// NAD1983HARN_Adj_WI_Ozaukee_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Ozaukee_Feet=103929,
		// NAD1983HARN_Adj_WI_Polk_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Polk_Feet=103930,
		// NAD1983HARN_Adj_WI_Price_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Price_Feet=103931,
		// NAD1983HARN_Adj_WI_Racine_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Racine_Feet=103932,
		// NAD1983HARN_Adj_WI_Rock_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Rock_Feet=103933,
		// NAD1983HARN_Adj_WI_Rusk_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Rusk_Feet=103934,
		// NAD1983HARN_Adj_WI_St_Croix_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_St_Croix_Feet=103935,
		// NAD1983HARN_Adj_WI_Sauk_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sauk_Feet=103936,
		// NAD1983HARN_Adj_WI_Shawano_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Shawano_Feet=103937,
		// NAD1983HARN_Adj_WI_Sheboygan_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sheboygan_Feet=103938,
		// NAD1983HARN_Adj_WI_Trempealeau_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Trempealeau_Feet=103939,
		// NAD1983HARN_Adj_WI_Washington_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Washington_Feet=103940,
		// NAD1983HARN_Adj_WI_Waukesha_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waukesha_Feet=103941,
		// NAD1983HARN_Adj_WI_Waupaca_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waupaca_Feet=103942,
		// NAD1983HARN_Adj_WI_Winnebago_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Winnebago_Feet=103943,
		// NAD1983HARN_Adj_WI_Bayfield_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Bayfield_Feet=103944,
		// NAD1983HARN_Adj_WI_Burnett_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Burnett_Feet=103945,
		// NAD1983HARN_Adj_WI_Chippewa_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Chippewa_Feet=103946,
		// NAD1983HARN_Adj_WI_Columbia_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Columbia_Feet=103947,
		// NAD1983HARN_Adj_WI_Crawford_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Crawford_Feet=103948,
		// NAD1983HARN_Adj_WI_Dane_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Dane_Feet=103949,
		// NAD1983HARN_Adj_WI_EauClaire_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_EauClaire_Feet=103950,
		// NAD1983HARN_Adj_WI_Green_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Green_Feet=103951,
		// NAD1983HARN_Adj_WI_GreenLake_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_GreenLake_Feet=103952,
		// NAD1983HARN_Adj_WI_Jackson_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Jackson_Feet=103953,
		// NAD1983HARN_Adj_WI_Lafayette_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Lafayette_Feet=103954,
		// NAD1983HARN_Adj_WI_Langlade_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Langlade_Feet=103955,
		// NAD1983HARN_Adj_WI_Marathon_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marathon_Feet=103956,
		// NAD1983HARN_Adj_WI_Marquette_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Marquette_Feet=103957,
		// NAD1983HARN_Adj_WI_Monroe_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Monroe_Feet=103958,
		// NAD1983HARN_Adj_WI_Oneida_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Oneida_Feet=103959,
		// NAD1983HARN_Adj_WI_Pepin_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Pepin_Feet=103960,
		// NAD1983HARN_Adj_WI_Pierce_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Pierce_Feet=103961,
		// NAD1983HARN_Adj_WI_Portage_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Portage_Feet=103962,
		// NAD1983HARN_Adj_WI_Richland_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Richland_Feet=103963,
		// NAD1983HARN_Adj_WI_Sawyer_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Sawyer_Feet=103964,
		// NAD1983HARN_Adj_WI_Taylor_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Taylor_Feet=103965,
		// NAD1983HARN_Adj_WI_Vernon_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Vernon_Feet=103966,
		// NAD1983HARN_Adj_WI_Vilas_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Vilas_Feet=103967,
		// NAD1983HARN_Adj_WI_Walworth_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Walworth_Feet=103968,
		// NAD1983HARN_Adj_WI_Washburn_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Washburn_Feet=103969,
		// NAD1983HARN_Adj_WI_Waushara_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Waushara_Feet=103970,
		// NAD1983HARN_Adj_WI_Wood_Feet 
		esriSRProjCS_NAD1983HARN_Adj_WI_Wood_Feet=103971,
	}
}
