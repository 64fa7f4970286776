/*
 * Maps each listed agency to a fixed integer code and attaches a readable label to it through
 * DescriptionAttribute, which is why System.ComponentModel is imported. Every member has an
 * explicit value, so the order of declaration has no effect on the numbers. Members are declared
 * in an order that does not follow their values, and the numbers leave gaps. The type holds no
 * logic: callers convert integers to and from it, and get a label by reading the member's
 * DescriptionAttribute through reflection, because ToString yields the member name rather than the
 * label.
 */
using System.ComponentModel;

namespace Zalvedor.Core.Enc.S62
{
	/// <summary>
	/// Uses the default int underlying type, so every value here, up to the largest at 44446, fits
	/// easily. There is no Flags attribute and the values are not bit masks, so combining members
	/// gives a misleading result: CanadaChs | Argentina is 50 | 1 = 51, which is CanadianForces.
	/// Casting an integer that no member declares, such as (S62Agency)5, compiles and runs without
	/// error; Enum.IsDefined then returns false and ToString prints the bare number 5.
	/// </summary>
	public enum S62Agency
	{
		/// <summary>
		/// Argentina holds 1, the smallest positive value. Zero belongs to Agency1B, declared much
		/// further down, so a field of this type that is never assigned reads as Agency1B, not
		/// Argentina.
		/// </summary>
		[Description("Argentina (Argentina, AR)")]
		Argentina = 1,

		/// <summary>
		/// Many national entries use multiples of ten, and a second agency of the same country
		/// often takes the next integer. AustralianNavyDefence, declared near the end, holds 11,
		/// just above this member's 10. Before reusing a number one above a national entry, search
		/// the whole list for it.
		/// </summary>
		[Description("Australian Hydrographic Service (AHS) (Australia, AU)")]
		AustralianHydrographicService = 10,

		[Description("Hydrographic Survey Office (Bahrain, BH)")]
		BahrainHydrographicOffice = 20,

		/// <summary>
		/// BangladeshHydrographicDepartment sits among the early, low-valued entries but holds 660.
		/// That value lies in the later block that starts at AlbaniaHydrographicService (600),
		/// between BahamasPortDepartment (650) and BarbadosPortInc (670). Position in this file
		/// says nothing about a member's number.
		/// </summary>
		[Description("Hydrographic Department (Bangladesh, BD)")]
		BangladeshHydrographicDepartment = 660,

		[Description("MDK - Afdeling Kust - Division Coast (Belgium, BE)")]
		BelgiumCoastDivision = 30,

		[Description("Directorate of Hydrography and Navigation (DHN) (Brazil, BR)")]
		BrazilDhn = 40,

		/// <summary>
		/// Enum.Parse(typeof(S62Agency), "50") returns CanadaChs, because Parse accepts numeric
		/// strings as well as member names. Parse by name is case-sensitive unless the ignoreCase
		/// overload is used, so "canadachs" fails by default.
		/// </summary>
		[Description("Canadian Hydrographic Service (CHS) (Canada, CA)")]
		CanadaChs = 50,

		/// <summary>
		/// CanadianForces takes 51, next to CanadaChs. Its description carries its own
		/// two-character code in place of the country's main one. Renaming a member changes what
		/// ToString and Enum.Parse produce for the same integer, but the number itself stays put.
		/// </summary>
		[Description("Canadian Forces (Canada, C4)")]
		CanadianForces = 51,

		[Description("Servicio Hidrográfico y Oceanográfico de la Armada (SHOA) (Chile, CL)")]
		ChileShoa = 60,

		[Description("Maritime Safety Administration (MSA) (China, CN)")]
		ChinaMsa = 70,

		/// <summary>
		/// The China-related entries fill 70 through 73 without a gap, and 74 is the next unused
		/// integer. Moving any of them would change which member an integer 71, 72 or 73 resolves
		/// to.
		/// </summary>
		[Description("The Navigation Guarantee Department of The Chinese Navy Headquarters (China, C1)")]
		ChinaNavyNavigationGuarantee = 71,

		[Description("Hong Kong Special Administrative Region (China, C2)")]
		HongKongRegion = 72,

		[Description("Macau Special Administrative Region (China, C3)")]
		MacauRegion = 73,

		[Description("Ministerio de Defensa Nacional (Colombia, CO)")]
		ColombiaDefenseMinistry = 760,

		[Description("Ministère des Transports et Communications (Congo (Dem. Rep. of), CD)")]
		CongoDemocraticTransport = 590,

		/// <summary>
		/// The attribute text is kept exactly as written, including the doubled space after the
		/// first word. Any code that matches a label against text from another source must use the
		/// same spacing, or it will not find this entry.
		/// </summary>
		[Description("Hrvatski  Hidrografski Institut (Croatia, HR)")]
		CroatiaHydrographicInstitute = 80,

		[Description("Oficina Nacional de Hidrografia y Geodesia (Cuba, CU)")]
		CubaOnhg = 90,

		[Description("Hydrographic Unit of the Department of Lands and Surveys (Cyprus, CY)")]
		CyprusHydrographicUnit = 100,

		[Description("Geodatastyrelsen (GST) (Denmark, DK)")]
		DenmarkGst = 110,

		/// <summary>
		/// DenmarkFarvandsvaesenet takes 111, one above DenmarkGst, following the same paired
		/// pattern as the Canadian entries.
		/// </summary>
		[Description("Farvandsvaesenet (Denmark, D1)")]
		DenmarkFarvandsvaesenet = 111,

		[Description("Instituto Cartografico Militar (Dominican Rep., DO)")]
		DominicanRepublicIgm = 120,

		[Description("Instituto Oceanográfico de la Armada (INOCAR) (Ecuador, EC)")]
		EcuadorInocar = 130,

		[Description("Shobat al Misaha al Baharia (Egypt, EG)")]
		EgyptShobat = 140,

		[Description("Estonian Maritime Administration (EMA) (Estonia, EE)")]
		EstoniaMaritimeAdministration = 870,

		[Description("Fiji Islands Maritime Safety Administration (FIMSA) (Fiji, FJ)")]
		FijiMsa = 150,

		[Description("Finnish Transport and Communications Agency (Traficom) (Finland, FI)")]
		FinlandTraficom = 160,

		[Description("Service Hydrographique et Océanographique de la Marine (SHOM) (France, FR)")]
		FranceShom = 170,

		[Description("Bundesamt  für Seeschiffahrt und Hydrographie (BSH) (Germany, DE)")]
		GermanyBsh = 180,

		[Description("Hellenic Navy Hydrographic Service (HNHS) (Greece, GR)")]
		GreeceHnhs = 190,

		[Description("Ministerio de la Defensa Nacional (Guatemala, GT)")]
		GuatemalaDefenseMinistry = 200,

		/// <summary>
		/// GuatemalaPortCommission sits at 201, directly after GuatemalaDefenseMinistry at 200.
		/// IcelandCoastGuard then resumes the multiples of ten at 210.
		/// </summary>
		[Description("Comisión Portuaria Nacional (Guatemala, G1)")]
		GuatemalaPortCommission = 201,

		[Description("Icelandic Coast Guard (Iceland, IS)")]
		IcelandCoastGuard = 210,

		[Description("National Hydrographic Office (India, IN)")]
		IndiaNationalHydrographicOffice = 220,

		[Description("Jawatan Hidro-Oseanografi (JANHIDROS) (Indonesia, ID)")]
		IndonesiaJanhidros = 230,

		/// <summary>
		/// IrelandMaritimeSafety (990) sits in alphabetical position among much smaller numbers. By
		/// value it falls between IraqMarine (980) and IsraelShipping (1000), both declared far
		/// below.
		/// </summary>
		[Description("Maritime Safety Directorate (Ireland, IE)")]
		IrelandMaritimeSafety = 990,

		[Description("Ports and Shipping Organization (PSO) (Islamic Rep. of Iran, IR)")]
		IranPso = 240,

		[Description("Istituto Idrografico della Marina (IIM) (Italy, IT)")]
		ItalyIim = 250,

		[Description("Surveys and Mapping Division (Jamaica, JM)")]
		JamaicaSurveysMapping = 1010,

		[Description("Japan Hydrographic and Oceanographic Department (JHOD) (Japan, JP)")]
		JapanJhod = 260,

		[Description("Hydrographic Department (Korea (DPR of), KP)")]
		KoreaNorthHydrographic = 270,

		[Description("Korea Hydrographic and Oceanographic Agency (KHOA) (Korea (Rep. of), KR)")]
		KoreaKhoa = 280,

		/// <summary>
		/// KuwaitCommunications (1050) and LatviaMaritime (1060) fill the gap between
		/// KiribatiTransport (1040) and LebanonPublicWorks (1070), which are declared in the later
		/// block.
		/// </summary>
		[Description("Ministry of Communications (Kuwait, KW)")]
		KuwaitCommunications = 1050,

		[Description("Maritime Administration of Latvia (Latvia, LV)")]
		LatviaMaritime = 1060,

		[Description("National Hydrographic Centre (Malaysia, MY)")]
		MalaysiaHydrographicCentre = 290,

		[Description("Ministry of Housing and Land, Hydrographic Unit (Mauritius, MU)")]
		MauritiusHydrographicUnit = 1170,

		/// <summary>
		/// A description may contain commas and parentheses inside the agency name. The country and
		/// code always sit in the final parenthesised group, so any split of the label has to work
		/// from its end.
		/// </summary>
		[Description("Secretaria de Marina - Armada de Mexico, Direccion General Adjunta de Oceanografia, Hidrografia y Meteorologia (Mexico, MX)")]
		MexicoSemar = 1180,

		[Description("Direction des Affaires Maritimes (Monaco, MC)")]
		MonacoAffairesMaritimes = 300,

		[Description("Division Hydrographie et Cartographie (DHC) de la Marine Royale (Morocco, MA)")]
		MoroccoDhc = 1200,

		[Description("Instituto Nacional de Hidrografia e Navegação (INAHINA) (Mozambique, MZ)")]
		MozambiqueInahina = 1210,

		[Description("Central Naval Hydrographic Depot (CNHD) (Myanmar, MM)")]
		MyanmarCnhd = 1220,

		[Description("Koninklijke Marine Dienst der Hydrografie / CZSK (Netherlands, NL)")]
		NetherlandsKmd = 310,

		[Description("Land Information New Zealand (LINZ) (New Zealand, NZ)")]
		NewZealandLinz = 320,

		[Description("Geospatial Intelligence New Zealand (New Zealand, N3)")]
		NewZealandGeospatial = 321,

		[Description("Nigerian Navy Hydrographic Office (Nigeria, NG)")]
		NigeriaNavy = 330,

		[Description("Norwegian Hydrographic Service (Norway, NO)")]
		NorwayHydrographicService = 340,

		/// <summary>
		/// Norway has three consecutive values, 340 to 342, and the two secondary entries carry
		/// codes N1 and N2. The code N3 belongs to NewZealandGeospatial instead.
		/// </summary>
		[Description("Electronic Chart Centre (Norway, N1)")]
		NorwayElectronicChartCentre = 341,

		[Description("Norwegian Defence (Norway, N2)")]
		NorwayDefence = 342,

		[Description("National Hydrographic  Office (Oman, OM)")]
		OmanHydrographicOffice = 350,

		[Description("Pakistan Hydrographic Department (Pakistan, PK)")]
		PakistanHydrographicDepartment = 360,

		[Description("Hydrographic Division, National Maritime Safety Division (NMSA) (Papua New Guinea, PG)")]
		PapuaNewGuineaNmsa = 370,

		[Description("Dirección  de Hidrografía y Navegación (DHN) (Peru, PE)")]
		PeruDhn = 380,

		[Description("National Mapping and Resource Information Authority, Coast & Geodetic Survey Department (Philippines, PH)")]
		PhilippinesNamria = 390,

		/// <summary>
		/// PolandBiuro holds 400. Its partner PolandInlandSzczecin holds 401 but is declared near
		/// the end, so scanning only the neighbours of this line would miss that 401 is taken.
		/// </summary>
		[Description("Biuro Hydrograficzne (Poland, PL)")]
		PolandBiuro = 400,

		[Description("Instituto Hidrografico, Portugal (IHP) (Portugal, PT)")]
		PortugalIhp = 410,

		[Description("Urban Planning & Development Authority, Hydrographic Section (Qatar, QA)")]
		QatarUrbanPlanning = 1290,

		[Description("Directia Hidrografica Maritima (Romania, RO)")]
		RomaniaDhm = 1300,

		/// <summary>
		/// RussiaDno holds 420, and RussiaHydrographicDepartment, declared much later, holds 425.
		/// The second entry for a country is not always one above the first.
		/// </summary>
		[Description("Head Department of Navigation & Oceanography (DNO) (Russian Federation, RU)")]
		RussiaDno = 420,

		/// <summary>
		/// SaudiArabiaGdms holds 1360, and SaudiArabiaGcs, declared near the end, holds 1365. This
		/// is the same five-above gap as the Russian pair.
		/// </summary>
		[Description("General Directorate of Military Survey (GDMS) (Saudi Arabia, SA)")]
		SaudiArabiaGdms = 1360,

		[Description("Direkcija Za Unutrasnje Plovne Puteve (Serbia, RS)")]
		SerbiaDirekcija = 580,

		/// <summary>
		/// Here the agency name itself contains a comma and a parenthesised abbreviation before the
		/// final (Singapore, SG) group.
		/// </summary>
		[Description("Hydrographic Department, Maritime and Port Authority (MPA) (Singapore, SG)")]
		SingaporeMpa = 430,

		[Description("Ministry of Transport Maritime  Office (Slovenia, SI)")]
		SloveniaMaritimeOffice = 1400,

		[Description("South African Navy Hydrographic Office (SANHO) (South Africa (Rep. of), ZA)")]
		SouthAfricaSanho = 440,

		[Description("Instituto Hidrográfico de la Marina (IHM) (Spain, ES)")]
		SpainIhm = 450,

		[Description("National Hydrographic Office, National Aquatic Resources Research and Development Agency (NARA) (Sri Lanka, LK)")]
		SriLankaNara = 460,

		[Description("Maritieme Autoriteit Suriname (MAS) (Suriname, SR)")]
		SurinameMas = 470,

		[Description("Sjöfartsverket, Swedish Maritime Administration (Sweden, SE)")]
		SwedenSjofartsverket = 480,

		[Description("General Directorate of Ports (Syrian Arab Republic, SY)")]
		SyriaPorts = 490,

		[Description("Hydrographic Department, Royal Thai Navy (Thailand, TH)")]
		ThailandRoyalNavy = 500,

		[Description("Tonga Defence Services (Tonga, TO)")]
		TongaDefenceServices = 505,

		[Description("Trinidad & Tobago Hydrographic Unit (Trinidad & Tobago, TT)")]
		TrinidadTobagoUnit = 510,

		[Description("Service Hydrographique et Océanographique (SHO), Armée de Mer (Tunisia, TN)")]
		TunisiaShom = 1470,

		[Description("Seyir, Hidrografi ve Osinografi Dairesi Baskanligi, Office of Navigation, Hydrography and Oceanography (Turkey, TR)")]
		TurkeyNavigation = 520,

		[Description("State Hydrographic Service of Ukraine (Ukraine, UA)")]
		UkraineHydrographicService = 1490,

		[Description("Ministry of Communications (United Arab Emirates, AE)")]
		UnitedArabEmiratesCommunications = 530,

		[Description("United Kingdom Hydrographic Office (UK, GB)")]
		UnitedKingdomUkho = 540,

		/// <summary>
		/// The United States entries fill 550 through 553 in a row, and 554 is unused.
		/// UruguayHydrography continues at 560.
		/// </summary>
		[Description("Office of Coast Survey, National Ocean Service, National Oceanic and Atmospheric Administration (NOS) (USA, US)")]
		UsaCoastSurvey = 550,

		[Description("National Geospatial-Intelligence Agency Department of Defense (NGA) (USA, U1)")]
		UsaNga = 551,

		[Description("Commander, Naval Meteorology and Oceanography Command (CNMOC) (USA, U2)")]
		UsaCnmoc = 552,

		[Description("U.S. Army Corps of Engineers (USACE) (USA, U3)")]
		UsaUsace = 553,

		[Description("Uruguay (Uruguay, UY)")]
		UruguayHydrography = 560,

		[Description("Commandancia General de la Armada, Dirección de Hidrografía y Navegación (DHN) (Venezuela, VE)")]
		VenezuelaDhn = 570,

		/// <summary>
		/// A second run in alphabetical order begins here with values of 600 and above. It
		/// interleaves numerically with the first run: SerbiaDirekcija (580) and
		/// CongoDemocraticTransport (590) from the earlier run sit just below it.
		/// </summary>
		[Description("Albanian Hydrographic Service (Albania, AL)")]
		AlbaniaHydrographicService = 600,

		/// <summary>
		/// Some entries carry a NotKnown suffix, and their description starts with "Not known". The
		/// country and two-character code are still present, so only the agency name is missing.
		/// </summary>
		[Description("Not known (Angola, AO)")]
		AngolaNotKnown = 620,

		[Description("Ministry of Infrastructure, Communications & Utilities (Anguilla, AI)")]
		AnguillaInfrastructure = 625,

		[Description("Antigua and Barbuda Port Authority (Antigua and Barbuda, AG)")]
		AntiguaBarbudaPortAuthority = 630,

		[Description("Netherlands ENC charting responsibility (Aruba, AW)")]
		ArubaEnc = 640,

		[Description("Azerbaijan Navy (Azerbaijan, AZ)")]
		AzerbaijanNavy = 645,

		[Description("Port Department, Ministry of Transport and Aviation (Bahamas, BS)")]
		BahamasPortDepartment = 650,

		[Description("Barbados Port Inc (Barbados, BB)")]
		BarbadosPortInc = 670,

		[Description("Belize Port Authority (Belize, BZ)")]
		BelizePortAuthority = 680,

		[Description("Direction Générale du Port Autonome de Cotonou (Benin, BJ)")]
		BeninCotonou = 690,

		[Description("Ministry of Works, Engineering and Housing (Bermuda, BM)")]
		BermudaWorks = 695,

		/// <summary>
		/// The doubled spaces in this label are part of the string, as in the Croatian entry.
		/// </summary>
		[Description("Servicio  Nacional  de  Hidrografia  Naval  de  Bolivia (Bolivia, BO)")]
		BoliviaNavalHydrography = 700,

		[Description("Chief Minister's Office (British Virgin Islands, VG)")]
		BritishVirginIslandsChiefMinister = 705,

		[Description("Department of Marine (Brunei Darussalam, BN)")]
		BruneiMarineDepartment = 710,

		[Description("Survey Department (Brunei Darussalam, B2)")]
		BruneiSurveyDepartment = 715,

		[Description("Hidrografska Sluzhba Pri Ministerstvo Na Otbranata (Bulgaria, BG)")]
		BulgariaHydrographic = 720,

		[Description("Service de l'Hydrologie et des grands barrages (Cambodia, KH)")]
		CambodiaHydrology = 730,

		[Description("Port Autonome de Douala (PAD) (Cameroon, CM)")]
		CameroonPad = 740,

		[Description("Instituto Marityimo e Portuário (IMP) (Cape Verde, CV)")]
		CapeVerdeImp = 750,

		[Description("Governor's Office (The Cayman Islands, KY)")]
		CaymanIslandsGovernor = 755,

		[Description("Not Known (Comoros, KM)")]
		ComorosNotKnown = 770,

		[Description("Port Autonome de Pointe Noire (Congo (Rep. of), CG)")]
		CongoRepPointeNoire = 780,

		[Description("Maritime Division, Ministry of Tourism and Transport (Cook Islands, CK)")]
		CookIslandsMaritime = 790,

		[Description("Instituto Geografico Nacional (IGN) (Costa-Rica, CR)")]
		CostaRicaIgn = 800,

		[Description("Direction Générale du Port Autonome d'Abidjan (Côte d'Ivoire, CI)")]
		IvoryCoastAbidjan = 810,

		[Description("Ministère de l'Equipement et des  Transports, Direction des Affaires Maritimes (Djibouti, DJ)")]
		DjiboutiEquipement = 820,

		[Description("Not known (Dominica, DM)")]
		DominicaNotKnown = 830,

		[Description("Gerente de Geodesia, Centro Nacional de Registros, Instituto Geografico y del Catastro Nacional (El Salvador, SV)")]
		ElSalvadorGeodesy = 840,

		[Description("Ministry of Transportation and Civil Aviation (Equatorial Guinea, GQ)")]
		EquatorialGuineaTransportation = 850,

		[Description("Department of Marine Transport (Eritrea, ER)")]
		EritreaMarineTransport = 860,

		[Description("Ministry of Transport and Communications Marine Transport Authority (Ethiopia, ET)")]
		EthiopiaMarineTransport = 880,

		[Description("Direction Générale de la Marine Marchande (Gabon, GA)")]
		GabonMarchande = 890,

		[Description("Gambia Ports Authority (Gambia, GM)")]
		GambiaPortsAuthority = 900,

		[Description("State Hydrographic Service of Georgia (Georgia, GE)")]
		GeorgiaHydrographic = 905,

		[Description("Ghana Ports and Harbours Authority (Ghana, GH)")]
		GhanaPortsHarbours = 910,

		[Description("Grenada Ports Authority (Grenada, GD)")]
		GrenadaPortsAuthority = 920,

		[Description("Port Autonome de Conakry (Guinea, GN)")]
		GuineaConakry = 930,

		[Description("Administração dos Portos da Guiné-Bissau (Guinea-Bissau, GW)")]
		GuineaBissauPorts = 940,

		[Description("Maritime Administration Department Hydrographic Office (Guyana, GY)")]
		GuyanaMaritime = 950,

		[Description("Service Maritime et de Navigation d'Haïti (Haiti, HT)")]
		HaitiNavigation = 960,

		[Description("Empresa Nacional Portuaria (Honduras, HN)")]
		HondurasNationalPorts = 970,

		[Description("Marine Department, General  Company  for Iraki Ports (Iraq, IQ)")]
		IraqMarine = 980,

		/// <summary>
		/// Israel has three consecutive values, 1000 to 1002, and IsraelSurvey and IsraelNavy use
		/// codes I1 and I2.
		/// </summary>
		[Description("Administration of Shipping and Ports (Israel, IL)")]
		IsraelShipping = 1000,

		[Description("Survey of Israel (Israel, I1)")]
		IsraelSurvey = 1001,

		[Description("Israel Navy (Israel, I2)")]
		IsraelNavy = 1002,

		[Description("The Ports Corporation, Jordan (Jordan, JO)")]
		JordanPortsCorporation = 1020,

		[Description("Survey of Kenya, Kenya  Ports Authority (Kenya, KE)")]
		KenyaSurvey = 1030,

		[Description("Ministry of Transport and Communications (Kiribati, KI)")]
		KiribatiTransport = 1040,

		[Description("Ministry of Public Works & Transport (Lebanon, LB)")]
		LebanonPublicWorks = 1070,

		[Description("Ministry of Lands, Mines and Energy (Liberia, LR)")]
		LiberiaLands = 1080,

		[Description("Not known (Libyan Arab Jamahiriya, LY)")]
		LibyaNotKnown = 1090,

		[Description("Lithuanian Maritime Safety Administration (Lithuania, LT)")]
		LithuaniaMaritimeSafety = 1100,

		[Description("Institut Géographique et Hydrographique National (Madagascar, MG)")]
		MadagascarIgn = 1110,

		[Description("Hydrographic Survey Unit (Malawi, MW)")]
		MalawiHydrographicUnit = 1120,

		/// <summary>
		/// MalawiMarineDepartment holds 1121, one above MalawiHydrographicUnit. Its description
		/// code M2 sits alongside M1 and M3, which belong to the Montenegro and Montserrat entries.
		/// </summary>
		[Description("Marine Department (Malawi, M2)")]
		MalawiMarineDepartment = 1121,

		[Description("Department of Information and Broadcasting (Maldives, MV)")]
		MaldivesBroadcasting = 1130,

		[Description("Malta Maritime Authority Ports Directorate, Hydrographic Unit (Malta, MT)")]
		MaltaMaritimeAuthority = 1140,

		[Description("Ministry of Resources and Development (Marshall Islands, MH)")]
		MarshallIslandsResources = 1150,

		[Description("Ministère de la Défense Nationale (Mauritania, MR)")]
		MauritaniaDefense = 1160,

		[Description("Not known (Micronesia (Federated States of), FM)")]
		MicronesiaNotKnown = 1190,

		/// <summary>
		/// MontenegroHydrometeorology (1226) is declared before MontserratPortAuthority (1197), and
		/// MontenegroNavyHeadquarters (1225) comes much later. Enum.GetValues orders members by
		/// value, so it returns them as 1197, 1225, 1226, with the Montserrat entry first.
		/// </summary>
		[Description("Institute of Hydrometeorology and Seismology (Montenegro, M1)")]
		MontenegroHydrometeorology = 1226,

		[Description("Montserrat Port Authority (Montserrat, M3)")]
		MontserratPortAuthority = 1197,

		[Description("Ministry of Works, Transports and Communications (Namibia, NA)")]
		NamibiaWorks = 1230,

		[Description("Nauru Phosphate Corporation (Nauru, NR)")]
		NauruPhosphate = 1240,

		[Description("Ministero  de  la  Presidencia, Instituto  Nicaragüense  de  Estudios  Territoriales, Dirección de Recursos Hídricos, Departamento de Hidrografía (Nicaragua, NI)")]
		NicaraguaInstitute = 1250,

		[Description("Lands and Survey Division (Niue, NU)")]
		NiueLands = 1255,

		[Description("Bureau of Domestic Affairs (Palau, PW)")]
		PalauDomesticAffairs = 1260,

		[Description("Autoridad  Maritima  de  Panama (Panama, PA)")]
		PanamaMaritime = 1270,

		[Description("Fuerzas Armadas de la Nacion, Armada Paraguaya, Comando de apoyo de combate (Paraguay, PY)")]
		ParaguayArmada = 1280,

		[Description("St. Christopher Air and Sea Ports Authority, Maritime Division (Saint Kitts and Nevis, KN)")]
		SaintKittsNevisAirSea = 1310,

		[Description("Saint Lucia Air and Sea Ports Authority, Division of Maritime Affairs (Saint Lucia, LC)")]
		SaintLuciaAirSea = 1320,

		[Description("Ministry of Communications and Works (Saint Vincent and the Grenadines, VC)")]
		SaintVincentCommunications = 1330,

		[Description("Ministry of Transport, Marine and Shipping Division (Samoa, WS)")]
		SamoaTransport = 1340,

		[Description("Not known (Sao Tome and Principe, ST)")]
		SaoTomeNotKnown = 1350,

		[Description("Service de sécurité maritime du Sénégal, Port autonome de Dakar (Senegal, SN)")]
		SenegalMaritimeSafety = 1370,

		[Description("Hydrographic and Topographic Brigade of the Seychelles (Seychelles, SC)")]
		SeychellesBrigade = 1380,

		[Description("Sierra Leone Maritime Administration, Sierra Leone Ports Authority (Sierra Leone, SL)")]
		SierraLeoneMaritime = 1390,

		[Description("Solomon Islands Maritime Safety Administration (Solomon Islands, SB)")]
		SolomonIslandsMaritime = 1410,

		[Description("Somali Hydrographic Office (Somalia, SO)")]
		SomaliaHydrographic = 1420,

		[Description("Survey Department (Sudan, SD)")]
		SudanSurvey = 1430,

		[Description("Hydrographic Surveys Section, Surveys and Mapping Division, Ministry of Lands, Housing and Human Settlements Development (Tanzania, TZ)")]
		TanzaniaHydrographicSections = 1440,

		/// <summary>
		/// TanzaniaPortsAuthority holds 1441, following TanzaniaHydrographicSections at 1440.
		/// </summary>
		[Description("Tanzania Ports Authority (TPA) (Tanzania, T1)")]
		TanzaniaPortsAuthority = 1441,

		[Description("University of Lome, Research Department (Togo, TG)")]
		TogoLome = 1450,

		[Description("Not known (Tokelau, TK)")]
		TokelauNotKnown = 1460,

		[Description("Governor's Office (Turks & Caicos Islands, TC)")]
		TurksCaicosGovernor = 1475,

		[Description("Ministry of Labour, Works and Communications (Tuvalu, TV)")]
		TuvaluLabour = 1480,

		[Description("Commissioner for Transport Regulation (Uganda, UG)")]
		UgandaTransportRegulation = 1485,

		[Description("Vanuatu Hydrographic Unit (Vanuatu, VU)")]
		VanuatuHydrographicUnit = 1500,

		[Description("Viet Nam Maritime People's Navy (Viet Nam, VN)")]
		VietNamNavy = 1510,

		/// <summary>
		/// VietNamVmsNorth holds 1511, and VietNamVmsSouth, declared near the end, holds 1512.
		/// Together with VietNamNavy they fill 1510 to 1512.
		/// </summary>
		[Description("Viet Nam Maritime Safety-North (VMS-N) (Viet Nam, V1)")]
		VietNamVmsNorth = 1511,

		[Description("Ministry of Transport, Yemen Ports Authority, Maritime Affairs Authority (Yemen, YE)")]
		YemenPortsAuthority = 1520,

		/// <summary>
		/// IhoAgency and the entries after it are not tied to one country. Their label ends with a
		/// parenthesised code only, with no country name before a comma.
		/// </summary>
		[Description("International Hydrographic Organization (IHO) (AA)")]
		IhoAgency = 1810,

		/// <summary>
		/// This label has a nested list of countries in its own parentheses before the final (MS)
		/// group, so the last parenthesised group is the one that holds the code.
		/// </summary>
		[Description("Co-operating Hydrographic Offices in the Malacca and Singapore Straits (Indonesia, Japan, Malaysia and Singapore) (MS)")]
		MalaccaStraitsCooperating = 2010,

		/// <summary>
		/// Agency0M is declared between MalaccaStraitsCooperating (2010) and IcEnc (2030) but holds
		/// 3817. It sits numerically with Agency0S (3878) and Agency0T (3879), which are declared
		/// near the end.
		/// </summary>
		[Description("BMT ARGOSS Ltd (0M)")]
		Agency0M = 3817,

		[Description("International Centre for ENC (IC-ENC) (IC)")]
		IcEnc = 2030,

		[Description("East Asia Hydrographic Commission (EAHC) (EA)")]
		EastAsiaHydrographicCommission = 2040,

		/// <summary>
		/// From here to UnitedNationsOceanAffairs the values climb by ten, from 1600 to 1970. The
		/// 1810 slot in that sequence is taken by IhoAgency, declared above, so every multiple of
		/// ten in the range is in use.
		/// </summary>
		[Description("Antarctic Treaty Consultative Committee (QM)")]
		AntarcticTreatyConsultative = 1600,

		[Description("International Radio Consultative Committee (QN)")]
		InternationalRadioConsultative = 1610,

		[Description("Comite International Radio-Maritime (QO)")]
		ComiteInternationalRadioMaritime = 1620,

		[Description("IHO Data Centre for Digital Bathymetry (QP)")]
		IhoDataCentreBathymetry = 1630,

		[Description("Digital Geographic Information Working Group (QQ)")]
		DigitalGeographicInformationWorkingGroup = 1640,

		[Description("European Communities Commission (QR)")]
		EuropeanCommunitiesCommission = 1650,

		[Description("European Harbour Masters Association (QS)")]
		EuropeanHarbourMastersAssociation = 1660,

		[Description("Food and Agriculture Organization (QT)")]
		FoodAndAgricultureOrganization = 1670,

		[Description("Federation Internationale des Geometres (QU)")]
		FederationInternationaleGeometres = 1680,

		[Description("International Atomic Energy Agency (QV)")]
		InternationalAtomicEnergyAgency = 1690,

		[Description("International Association of Geodesy (QW)")]
		InternationalAssociationOfGeodesy = 1700,

		[Description("International Association of Institutes of Navigation (QX)")]
		InternationalAssociationNavigationInstitutes = 1710,

		[Description("International Association of Lighthouse Authorities (QY)")]
		InternationalAssociationLighthouseAuthorities = 1720,

		[Description("International Association of Ports and Harbours (QZ)")]
		InternationalAssociationPortsHarbours = 1730,

		[Description("International Cartographic Association (XA)")]
		InternationalCartographicAssociation = 1740,

		[Description("International Cable Protection Committee (XB)")]
		InternationalCableProtectionCommittee = 1750,

		[Description("International Chamber of Shipping (XC)")]
		InternationalChamberOfShipping = 1760,

		[Description("International Commission for the Scientific Exploration of the Mediterranean (XD)")]
		InternationalCommissionMediterranean = 1770,

		[Description("International Council of Scientific Unions (XE)")]
		InternationalCouncilScientificUnions = 1780,

		[Description("International Electrotechnical Commission (XF)")]
		InternationalElectrotechnicalCommission = 1790,

		[Description("International Geographical Union (XG)")]
		InternationalGeographicalUnion = 1800,

		/// <summary>
		/// Agency4P breaks the run of tens with 16012. By value it sorts among the Agency3 members,
		/// just below Agency3D at 16035.
		/// </summary>
		[Description("Public Works and Government Services Canada - Pacific Region (4P)")]
		Agency4P = 16012,

		[Description("International Maritime Academy (XH)")]
		InternationalMaritimeAcademy = 1820,

		[Description("International Maritime Organization (XI)")]
		InternationalMaritimeOrganization = 1830,

		[Description("International Maritime Satellite Organization (XJ)")]
		InternationalMaritimeSatelliteOrganization = 1840,

		[Description("Intergovernmental Oceanographic Commission (XK)")]
		IntergovernmentalOceanographicCommission = 1850,

		[Description("International Organization for Standardization (XL)")]
		InternationalOrganizationStandardization = 1860,

		[Description("International Society for Photogrammetry and Remote Sensing (XM)")]
		InternationalSocietyPhotogrammetry = 1870,

		[Description("International Telecommunication Union (XN)")]
		InternationalTelecommunicationUnion = 1880,

		[Description("International Union of Geodesy and Geophysics (XO)")]
		InternationalUnionGeodesyGeophysics = 1890,

		[Description("International Union of Surveying and Mapping (XP)")]
		InternationalUnionSurveyingMapping = 1900,

		[Description("Oil Companies International Marine Forum (XQ)")]
		OilCompaniesInternationalMarineForum = 1910,

		[Description("Pan American Institute of Geography and History (XR)")]
		PanAmericanInstituteGeography = 1920,

		[Description("Radio Technical Commission for Maritime Services (XS)")]
		RadioTechnicalCommissionMaritime = 1930,

		[Description("Scientific Commission on Antarctic Research (XT)")]
		ScientificCommissionAntarcticResearch = 1940,

		[Description("The Hydrographic Society (XU)")]
		HydrographicSociety = 1950,

		[Description("World Meteorological Organization (XV)")]
		WorldMeteorologicalOrganization = 1960,

		[Description("United Nations, Office for Ocean Affairs and Law of the Sea (XW)")]
		UnitedNationsOceanAffairs = 1970,

		/// <summary>
		/// PrimarEnc fills 2020, between MalaccaStraitsCooperating (2010) and IcEnc (2030), so 2010
		/// to 2040 are used in steps of ten.
		/// </summary>
		[Description("PRIMAR - European ENC Coordinating Centre (PM)")]
		PrimarEnc = 2020,

		[Description("ARAMCO (1A)")]
		Agency1A = 6682,

		/// <summary>
		/// Agency1B is the zero member. Any unassigned field, new array element or
		/// default(S62Agency) equals it, and an integer 0 converted from elsewhere maps to it too.
		/// The value alone cannot tell an unset agency from a deliberate Agency1B.
		/// </summary>
		[Description("UKHO test and sample datasets (1B)")]
		Agency1B = 0,

		[Description("CARIS (1C)")]
		Agency1C = 7196,

		[Description("Amt fuer Geoinformationswesen der Bundeswehr (1D)")]
		Agency1D = 7453,

		[Description("TerraNautical Data (1E)")]
		Agency1E = 7710,

		/// <summary>
		/// From Agency1F at 7967, each following member up to Agency1Z is exactly one higher,
		/// ending at 7987. Every integer in that span is taken, and 7988 is the next unused one.
		/// </summary>
		[Description("Force Technology, Danish Maritime Institute (1F)")]
		Agency1F = 7967,

		[Description("Canadian Coast Guard (1G)")]
		Agency1G = 7968,

		[Description("OVF (General Directorate of Water Management) (1H)")]
		Agency1H = 7969,

		[Description("Navionics S.p.A. (1I)")]
		Agency1I = 7970,

		[Description("Navionics test and sample datasets (1J)")]
		Agency1J = 7971,

		[Description("Kingway Technology Co (1K)")]
		Agency1K = 7972,

		[Description("Laser-Scan Ltd (1L)")]
		Agency1L = 7973,

		[Description("Channel of Moscow (1M)")]
		Agency1M = 7974,

		[Description("Nautical Data International, Inc. (1N)")]
		Agency1N = 7975,

		[Description("Offshore Systems Ltd. (1O)")]
		Agency1O = 7976,

		[Description("Port Of London Authority (1P)")]
		Agency1P = 7977,

		[Description("Quality Positioning Services (1Q)")]
		Agency1Q = 7978,

		[Description("Rijkswaterstaat (1R)")]
		Agency1R = 7979,

		[Description("Austrian Supreme Shipping Authority (1S)")]
		Agency1S = 7980,

		[Description("UKHO - private production (1T)")]
		Agency1T = 7981,

		[Description("ENC Center, National Taiwan Ocean University (1U)")]
		Agency1U = 7982,

		[Description("The Volga-Baltic State Territorial Department for Waterways (1V)")]
		Agency1V = 7983,

		[Description("Wasser- und Schiffahrtsverwaltung des Bundes - Direktion SW (1W)")]
		Agency1W = 7984,

		[Description("Noorderzon Software (1X)")]
		Agency1X = 7985,

		[Description("Tér-Team Ltd., Budapest (1Y)")]
		Agency1Y = 7986,

		[Description("JS Co Geocentre-Consulting, Moscow (1Z)")]
		Agency1Z = 7987,

		[Description("Azienda Regionale Navigazione Interna (ARNI) (2A)")]
		Agency2A = 10794,

		[Description("Bundesanstalt für Wasserbau, Karlsruhe (2B)")]
		Agency2B = 11051,

		[Description("IIC Technologies (2C)")]
		Agency2C = 11308,

		[Description("SVP, s.p., OZ Bratislava (2D)")]
		Agency2D = 11565,

		[Description("Euronav Ltd UK (2E)")]
		Agency2E = 11822,

		/// <summary>
		/// The Agency2 members are not declared in value order. Agency2Q (12004), declared near the
		/// end, falls between Agency2G (11973) and Agency2H (12055). Agency2M (12060) is declared
		/// after Agency2K (12084) but sorts before Agency2J (12083) in Enum.GetValues.
		/// </summary>
		[Description("DMER, Zagreb (2H)")]
		Agency2H = 12055,

		[Description("Innovative Navigation GmbH (2I)")]
		Agency2I = 12056,

		[Description("C-Map (2J)")]
		Agency2J = 12083,

		[Description("Kamvodput (2K)")]
		Agency2K = 12084,

		[Description("MARIN (Maritime Research Institute Netherlands) (2M)")]
		Agency2M = 12060,

		[Description("Hochschule Bremen (Nautik) (2N)")]
		Agency2N = 12061,

		[Description("PLOVPUT Beograd (2P)")]
		Agency2P = 12063,

		[Description("Port of Rotterdam (2R)")]
		Agency2R = 12065,

		[Description("Ssangyong Information & Communications Corp. (2S)")]
		Agency2S = 12079,

		[Description("Wartsila Voyage Limited (2T)")]
		Agency2T = 12093,

		[Description("ULTRANS TM srl (2U)")]
		Agency2U = 12094,

		[Description("The Volga State Territorial Department for Waterways (2V)")]
		Agency2V = 12095,

		[Description("via donau - Osterreichische Wasserstrassen-Gesellschaft mbH (2W)")]
		Agency2W = 12096,

		[Description("e-MLX, Korea (2X)")]
		Agency2X = 12097,

		[Description("Azovo-Donskoe State Basin Waterway and Shipping Authority (3A)")]
		Agency3A = 14906,

		[Description("AEMDR, Rousse, Bulgaria (3B)")]
		Agency3B = 15163,

		[Description("Command & Control Technologies GmbH (3C)")]
		Agency3C = 15420,

		[Description("Development Centre for Ship Technology and Transport Systems, Germany (3E)")]
		Agency3E = 15934,

		/// <summary>
		/// Agency3I (16194) lies among Agency3F (16191), Agency3H (16193) and Agency3N (16199),
		/// which are all declared later. Agency4P (16012) sorts below every one of them.
		/// </summary>
		[Description("ICAN (3I)")]
		Agency3I = 16194,

		[Description("A.F.D.J. R.A. Galati (3R)")]
		Agency3R = 16203,

		[Description("Science Applications International Corp (3S)")]
		Agency3S = 16204,

		[Description("Tresco Navigation Systems (3T)")]
		Agency3T = 16205,

		[Description("US Army Corps of Engineers - Channel Condition Data (3U)")]
		Agency3U = 16206,

		[Description("The Volga-Don Waterways And Navigation Board (3V)")]
		Agency3V = 16207,

		[Description("Wasserschutzpolizei-Schule (3W)")]
		Agency3W = 16208,

		[Description("Arctic and Antarctic Research Institute (AARI) of the Russian Federal Service for Hydrometeorology and Environmental Monitoring (Roshydromet) (4A)")]
		Agency4A = 19018,

		[Description("BaikalChart, Russia (4B)")]
		Agency4B = 19275,

		[Description("Rheinschifffahrtsdirektion (RSD) Basel (4C)")]
		Agency4C = 19532,

		[Description("Canadian Ice Service (4I)")]
		Agency4I = 20306,

		[Description("MD Atlantic Technologies (4R)")]
		Agency4R = 20315,

		[Description("OOO Tekhpromcomplect (4T)")]
		Agency4T = 20317,

		[Description("Center for Coastal & Ocean Mapping/Joint Hydrographic Center, University of New Hampshire (4U)")]
		Agency4U = 20318,

		[Description("Voies Navigables de France (VNF) (4V)")]
		Agency4V = 20319,

		[Description("Fachstelle fuer Geoinformationen Sued beim WSA Regensburg (4W)")]
		Agency4W = 20320,

		[Description("C-Map Russia (4Z)")]
		Agency4Z = 20323,

		[Description("CRUP d.o.o., Croatia (5C)")]
		Agency5C = 23644,

		[Description("Hydrographic Office of the Sarawak Marine Department (5M)")]
		Agency5M = 24422,

		[Description("TEC Asociados (5T)")]
		Agency5T = 24455,

		/// <summary>
		/// Agency5U (24430) has a lower value than Agency5T (24455) and is declared after it.
		/// Agency5W (24432) also sorts before Agency5T.
		/// </summary>
		[Description("United Kingdom Royal Navy (5U)")]
		Agency5U = 24430,

		[Description("Wasser- und Schifffahrtsverwaltung des Bundes - WSA Cuxhaven (5W)")]
		Agency5W = 24432,

		[Description("Guoy Consultancy Sdn Bhd (6C)")]
		Agency6C = 27756,

		[Description("SevenCs AG & Co KG (7C)")]
		Agency7C = 31868,

		[Description("Petroslav Hydroservice, Russia (7H)")]
		Agency7H = 32641,

		[Description("The Federal Service of Geodesy and Cartography of Russia (7R)")]
		Agency7R = 32651,

		[Description("Centre Sevzapgeoinform (SZGI) (7S)")]
		Agency7S = 32652,

		[Description("Terra Corp (7T)")]
		Agency7T = 32653,

		[Description("L-3 Communications Oceania Limited (8A)")]
		Agency8A = 35466,

		[Description("Seebyte Ltd. (8C)")]
		Agency8C = 35980,

		[Description("ZalveDor Ltd (9A)")]
		Agency9A = 39578,

		[Description("Hamburg Port Authority (9H)")]
		Agency9H = 40865,

		[Description("Solutions from Silicon, Sydney (9S)")]
		Agency9S = 40876,

		[Description("Tresco Engineering bvba (9T)")]
		Agency9T = 40877,

		[Description("Nobeltec, Inc (9Z)")]
		Agency9Z = 40883,

		/// <summary>
		/// Agency9D (39624) is declared after Agency9Z but sorts before Agency9C (40092), which is
		/// declared even later. Appending a member at the end gives no guarantee about its numeric
		/// position.
		/// </summary>
		[Description("National Navigation Authority of the Czech Republic (9D)")]
		Agency9D = 39624,

		[Description("Latincomp (7L)")]
		Agency7L = 32264,

		[Description("European Inland ECDIS Expert Group (5I)")]
		Agency5I = 24418,

		[Description("Chartworld Gmbh (9C)")]
		Agency9C = 40092,

		[Description("ADVETO Advanced Technology AB (4S)")]
		Agency4S = 20316,

		[Description("AMEC (6A)")]
		Agency6A = 27242,

		[Description("American Commercial Lines (ACL), Inc. (5A)")]
		Agency5A = 23130,

		[Description("C-Tech SRL, Romania (6B)")]
		Agency6B = 27499,

		[Description("Environmental Systems Research Institute (ESRI) (4E)")]
		Agency4E = 20046,

		[Description("Finnish Navy (3F)")]
		Agency3F = 16191,

		[Description("HYPACK, Inc. (3H)")]
		Agency3H = 16193,

		[Description("Land Information New Zealand Hydrographic Services (2Z)")]
		Agency2Z = 12099,

		[Description("MeteoConsult (4N)")]
		Agency4N = 20311,

		[Description("NAVTRON SRL (5N)")]
		Agency5N = 24423,

		[Description("De Vlaamse Waterweg (7V)")]
		Agency7V = 32655,

		[Description("Ocean Surveys Inc. (3O)")]
		Agency3O = 16200,

		[Description("Pechora Waterways and Navigation Board (3P)")]
		Agency3P = 16201,

		[Description("River Transport Authority (RTA), Egypt (5E)")]
		Agency5E = 24158,

		[Description("Safe Trip SA, Argentina (5P)")]
		Agency5P = 24425,

		/// <summary>
		/// The backslash-quote pairs inside this label become literal double-quote characters in
		/// the attribute text.
		/// </summary>
		[Description("State Federal Unitary Enterprise NW Regional Production Centre of Geoinformation and Mine Surveying Centre, \"Sevzapgeoinform\" (Russia) (5R)")]
		Agency5R = 24427,

		[Description("U.S. Geological Survey (USGS) - Coastal and Marine Geology (6U)")]
		Agency6U = 28542,

		[Description("Waterwegen en Zeekanaal (7W)")]
		Agency7W = 32656,

		[Description("Tridentnav Systems (3N)")]
		Agency3N = 16199,

		[Description("Azerbaijan Navy, Service of Navigation and Oceanography (7A)")]
		Agency7A = 31354,

		[Description("FPAEMDR DRIIREST (3D)")]
		Agency3D = 16035,

		[Description("ChartCo Limited (7J)")]
		Agency7J = 32298,

		[Description("Chart Pilot Ltd. (2G)")]
		Agency2G = 11973,

		[Description("Panama Canal Authority (6P)")]
		Agency6P = 28243,

		[Description("Navtor AS (6N)")]
		Agency6N = 28233,

		[Description("SeaZone Solutions (5Z)")]
		Agency5Z = 24168,

		[Description("Aero Karta Complex Ltd (3Z)")]
		Agency3Z = 16038,

		/// <summary>
		/// SaudiArabiaGcs (1365) sits numerically between SaudiArabiaGdms (1360) and
		/// SenegalMaritimeSafety (1370), so there is no free integer to its left that keeps it next
		/// to its partner.
		/// </summary>
		[Description("General Commission for Survey (GCS) (Saudi Arabia, S1)")]
		SaudiArabiaGcs = 1365,

		[Description("Federal State Unitary Hydrographc Department (Russian Federation, R1)")]
		RussiaHydrographicDepartment = 425,

		[Description("Abris, Llc (8T)")]
		Agency8T = 36363,

		[Description("SHOM test data (4L)")]
		Agency4L = 20127,

		[Description("ATLAS ELEKTRONIK GmbH (8E)")]
		Agency8E = 36376,

		/// <summary>
		/// AustralianNavyDefence takes 11, the slot right after AustralianHydrographicService. It
		/// also carries its own code AN in the description.
		/// </summary>
		[Description("Australian Hydrographic Service - Navy and Defence (Australia, AN)")]
		AustralianNavyDefence = 11,

		[Description("Australian Hydrographic Service - Provisional and sample datasets (7U)")]
		Agency7U = 32328,

		[Description("Bremer Schiffsmeldedienst (5B)")]
		Agency5B = 24181,

		[Description("Marine Technology sp. o.o. (7M)")]
		Agency7M = 32320,

		[Description("Wasser- und Schifffahrtsverwaltung des Bundes - WSA Bremerhaven (5X)")]
		Agency5X = 24203,

		/// <summary>
		/// PolandInlandSzczecin takes 401, one above PolandBiuro, although it is declared here near
		/// the end.
		/// </summary>
		[Description("Inland Navigation Office in Szczecin (Poland, P1)")]
		PolandInlandSzczecin = 401,

		[Description("GEOMOD (4G)")]
		Agency4G = 20122,

		[Description("Hochschule Wismar Bereich Seefahrt (MSCW) (6W)")]
		Agency6W = 28266,

		[Description("Ministry of Defence, Navy Headquarters (Montenegro, ME)")]
		MontenegroNavyHeadquarters = 1225,

		[Description("PETROBRAS (7P)")]
		Agency7P = 32323,

		/// <summary>
		/// IndianNavySpecific holds 221, next to IndiaNationalHydrographicOffice at 220. Agency7N,
		/// which also names India in its label, holds 42014, so naming a country does not put a
		/// member in the low national range.
		/// </summary>
		[Description("Indian Navy Specific (India, I7)")]
		IndianNavySpecific = 221,

		[Description("India National Hydrographic Office - Miscellaneous (India, 7N)")]
		Agency7N = 42014,

		/// <summary>
		/// Agency5S (44444), Agency6E (44445) and Agency2L (44446) are the three highest values.
		/// They sit well above the 42000 block declared around them.
		/// </summary>
		[Description("Associated British Ports Southampton (5S)")]
		Agency5S = 44444,

		[Description("Grand Port Maritime de Rouen (6R)")]
		Agency6R = 42016,

		/// <summary>
		/// Agency5V_24201 and Agency5V_42010 both show 5V in their description, so their member
		/// names add the numeric value to stay distinct. Any lookup from the two-character code to
		/// a member gets two candidates for 5V.
		/// </summary>
		[Description("Vstep B.V. (5V)")]
		Agency5V_24201 = 24201,

		[Description("eNautica Marine Service (7E)")]
		Agency7E = 32312,

		[Description("VietNav Ltd, VIETNAM (6V)")]
		Agency6V = 43456,

		[Description("ConcENC OOO (6E)")]
		Agency6E = 44445,

		[Description("QUADRANT-ENC (2Q)")]
		Agency2Q = 12004,

		[Description("OpenSeaMap.Org (0S)")]
		Agency0S = 3878,

		[Description("CTC JSC (2L)")]
		Agency2L = 44446,

		[Description("Naval Meteorological &Oceanographic Office, R.O.C. Taiwan (0T)")]
		Agency0T = 3879,

		[Description("Federal Agency for Maritime and River Transport (FAMRT) (8R)")]
		Agency8R = 42018,

		[Description("Mercuries Data Systems Ltd. (6F)")]
		Agency6F = 28249,

		/// <summary>
		/// The block starting at Agency6D uses every integer from 42000 through 42018. Agency7N
		/// (42014), Agency6R (42016) and Agency8R (42018) are declared earlier than the rest, and
		/// 42019 is the next free value.
		/// </summary>
		[Description("Marine Geodesy LLC (6D)")]
		Agency6D = 42000,

		[Description("PD Ports (6G)")]
		Agency6G = 42001,

		[Description("The Enisei State Territorial Department for Waterways (9E)")]
		Agency9E = 42002,

		[Description("David Evans and Associates, Inc. | Marine Services Division (4D)")]
		Agency4D = 42003,

		[Description("The Severnaya Dvina State Territorial Department for Waterways (6S)")]
		Agency6S = 42004,

		[Description("TCarta Marine (6T)")]
		Agency6T = 42005,

		[Description("Terra OOO (2O)")]
		Agency2O = 42006,

		[Description("Department of Transport Western Australia (8W)")]
		Agency8W = 42007,

		[Description("Maju Geohydro Sdn Bhd (M8)")]
		MajuGeohydro = 42008,

		[Description("Service Public de Wallonie (9W)")]
		Agency9W = 42009,

		/// <summary>
		/// This is the second entry labelled 5V. It holds 42010 inside the consecutive block, while
		/// the other one holds 24201.
		/// </summary>
		[Description("Nautical Publications Gmbh (5V)")]
		Agency5V_42010 = 42010,

		[Description("OceanWise (4O)")]
		Agency4O = 42011,

		[Description("Port of Antwerp (Havenbedrijf Antwerpen NV van publiek recht) (8V)")]
		Agency8V = 42012,

		[Description("Grand Port Maritime du Havre (4H)")]
		Agency4H = 42013,

		/// <summary>
		/// VietNamVmsSouth completes the 1510 to 1512 Viet Nam run, although it is declared among
		/// the 42000-block entries.
		/// </summary>
		[Description("Viet Nam Maritime Safety-South (VMS-S) (Viet Nam, V2)")]
		VietNamVmsSouth = 1512,

		[Description("Elbe Pilots Germany (9P)")]
		Agency9P = 42015,

		/// <summary>
		/// Agency6I holds 42017 and is the last declared member. The trailing comma after it is
		/// legal C#, so a new member can be appended without editing this line.
		/// </summary>
		[Description("Imray Laurie Norie & Wilson Ltd (6I)")]
		Agency6I = 42017,
	}
}
