using System;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// S-57 record names, coded by their RCNM value. The values are not contiguous, so they must
    /// not be renumbered.
    /// </summary>
    public enum RecordType : byte
    {
        /// <summary>
        /// DS/DP/DH/DA are dataset records, CR/ID/IO/IS are catalogue records, and FE is a feature
        /// record.
        /// </summary>
        DS = 10, DP = 20, DH = 30, DA = 40, CR = 60, ID = 70, IO = 80,
        /// <summary>
        /// VI, VC and VE are isolated-node, connected-node and edge vector records.
        /// </summary>
        IS = 90, FE = 100, VI = 110, VC = 120, VE = 130
    }
    /// <summary>
    /// Values 1 and 2 are the S-57 GRUP codes.
    /// </summary>
    public enum Group : byte
    {
        SkinOfEarth = 1, Other = 2
    }
    public enum Primitive : byte
    {
        /// <summary>
        /// NoGeometry is set to Byte.MaxValue so it stays apart from the S-57 primitive codes 1 to
        /// 3.
        /// </summary>
        Point = 1, Line = 2, Area = 3, NoGeometry = Byte.MaxValue
    }
    public enum DataStructure : byte
    {
        /// <summary>
        /// Data-structure levels in S-57, from least topology to most.
        /// </summary>
        CartographicSpaghetti = 1, ChainNode = 2, PlanarGraph = 3, FullTopology = 4
    }
    public enum Topology : byte
    {
        Begin = 1, End = 2
    }
    public enum Relationship : byte
    {
        /// <summary>
        /// Kinds of relationship between feature records.
        /// </summary>
        Master = 1, Slave = 2, Peer = 3
    }
    public enum ExchangePurpose : byte
    {
        New = 1, Revision = 2
    }
    public enum UpdateInstructionType : byte
    {
        /// <summary>
        /// Update instruction codes carried in update records.
        /// </summary>
        Insert = 1, Delete = 2, Modify = 3
    }
    public enum Security
    {
        /// <summary>
        /// S63 marks protected cells that need licensing through ICellLicenseSource.
        /// </summary>
        None, S63,
        /// <summary>
        /// A cell that comes with a signature file, which is how S-63 cells are shipped.
        /// </summary>
        Open = S63
    }

    /// <summary>
    /// Contains values for Feature Object Identifier typeOfObject field.
    /// </summary>
    public static class ObjectCode
    {
        /// <summary>
        /// The trailing Y or N in each comment is kept as in the catalogue listing, followed by the
        /// class name.
        /// </summary>
        public const ushort ADMARE = 1;// N Administration area (named)
        public const ushort AIRARE = 2;// N Airport/airfield
        public const ushort ACHBRT = 3;// N Anchor berth
        public const ushort ACHARE = 4;// N Anchorage area
        public const ushort BCNCAR = 5;// Y Beacon, cardinal
        public const ushort BCNISD = 6;// Y Beacon, isolated danger
        public const ushort BCNLAT = 7;// Y Beacon, lateral
        public const ushort BCNSAW = 8;// Y Beacon, safe water
        public const ushort BCNSPP = 9;// Y Beacon, special purpose/general
        public const ushort BERTHS = 10;// N Berth
        public const ushort BRIDGE = 11;// N Bridge
        public const ushort BUISGL = 12;// N Building, single
        public const ushort BUAARE = 13;// N Built-up area
        public const ushort BOYCAR = 14;// Y Buoy, cardinal
        public const ushort BOYINB = 15;// Y Buoy, installation
        public const ushort BOYISD = 16;// Y Buoy, isolated danger
        public const ushort BOYLAT = 17;// Y Buoy, lateral
        public const ushort BOYSAW = 18;// Y Buoy, safe water
        public const ushort BOYSPP = 19;// Y Buoy, special purpose / general
        public const ushort CBLARE = 20;// N Cable area
        public const ushort CBLOHD = 21;// N Cable, overhead
        public const ushort CBLSUB = 22;// N Cable, submarine
        public const ushort CANALS = 23;// N Canal
        public const ushort CANBNK = 24;// N Canal bank
        public const ushort CTSARE = 25;// N Cargo transshipment area
        public const ushort CAUSWY = 26;// N Causeway
        public const ushort CTNARE = 27;// N Caution area
        public const ushort CHKPNT = 28;// Y Checkpoint
        public const ushort CGUSTA = 29;// N Coastguard station
        public const ushort COALNE = 30;// N Coastline
        public const ushort CONZNE = 31;// N Contiguous zone
        public const ushort COSARE = 32;// N Continental shelf area
        public const ushort CTRPNT = 33;// N Control point
        public const ushort CONVYR = 34;// N Conveyor
        public const ushort CRANES = 35;// N Crane
        public const ushort CURENT = 36;// N Current - non - gravitational
        public const ushort CUSZNE = 37;// N Custom zone
        public const ushort DAMCON = 38;// N Dam
        public const ushort DAYMAR = 39;// Y Daymark
        public const ushort DWRTCL = 40;// N Deep water route centerline
        public const ushort DWRTPT = 41;// N Deep water route part
        public const ushort DEPARE = 42;// N Depth area
        public const ushort DEPCNT = 43;// N Depth contour
        public const ushort DISMAR = 44;// N Distance mark
        public const ushort DOCARE = 45;// N Dock area
        public const ushort DRGARE = 46;// N Dredged area
        public const ushort DRYDOC = 47;// N Dry dock
        public const ushort DMPGRD = 48;// N Dumping ground
        public const ushort DYKCON = 49;// N Dyke
        public const ushort EXEZNE = 50;// N Exclusive economic zone
        public const ushort FAIRWY = 51;// N Fairway
        public const ushort FNCLNE = 52;// N Fence/wall
        public const ushort FERYRT = 53;// N Ferry route
        public const ushort FSHZNE = 54;// N Fishery zone
        public const ushort FSHFAC = 55;// N Fishing facility
        public const ushort FSHGRD = 56;// N Fishing ground
        public const ushort FLODOC = 57;// N Floating dock
        public const ushort FOGSIG = 58;// Y Fog signal
        public const ushort FORSTC = 59;// N Fortified structure
        public const ushort FRPARE = 60;// N Free port area
        public const ushort GATCON = 61;// N Gate
        public const ushort GRIDRN = 62;// N Gridiron
        public const ushort HRBARE = 63;// N Harbour area (administrative)
        public const ushort HRBFAC = 64;// Y Harbour facility
        public const ushort HULKES = 65;// N Hulk
        public const ushort ICEARE = 66;// N Ice area
        public const ushort ICNARE = 67;// N Incineration area
        public const ushort ISTZNE = 68;// N Inshore traffic zone
        public const ushort LAKARE = 69;// N Lake
        public const ushort LAKSHR = 70;// N Lakeshore
        public const ushort LNDARE = 71;// N Land area
        public const ushort LNDELV = 72;// Y Land elevation
        public const ushort LNDRGN = 73;// N Land region
        public const ushort LNDMRK = 74;// Y Landmark
        public const ushort LIGHTS = 75;// Y Light
        public const ushort LITFLT = 76;// Y Light float
        public const ushort LITVES = 77;// Y Light vessel/LANBY/rigs
        public const ushort LOCMAG = 78;// N Local magnetic anomaly
        public const ushort LOKBSN = 79;// N Lock basin
        public const ushort LOGPON = 80;// N Log pond
        public const ushort MAGVAR = 81;// Y Magnetic variation
        public const ushort MARCUL = 82;// N Marine farm/culture
        public const ushort MIPARE = 83;// N Military practice area
        public const ushort MORFAC = 84;// Y Mooring/Warping facility
        public const ushort NAVLNE = 85;// N Navigation line
        public const ushort OBSTRN = 86;// Y Obstruction
        public const ushort OFSPLF = 87;// _Y Offshore platform
        public const ushort OSPARE = 88;// N Offshore production area
        public const ushort OILBAR = 89;// N Oil barrier
        public const ushort PILPNT = 90;// Y Pile
        public const ushort PILBOP = 91;// N Pilot boarding place
        public const ushort PIPARE = 92;// N Pipeline area
        public const ushort PIPOHD = 93;// N Pipeline, overhead
        public const ushort PIPSOL = 94;// N Pipeline, submarine / on land
        public const ushort PONTON = 95;// N Pontoon
        public const ushort PRCARE = 96;// N Precautionary area
        public const ushort PRDARE = 97;// N Production/storage area
        public const ushort PYLONS = 98;// Y Pylon / bridge support
        public const ushort RADLNE = 99;// N Radar line
        public const ushort RADRNG = 100;// N Radar range
        public const ushort RADRFL = 101;// N Radar reflector
        public const ushort RADSTA = 102;// N Radar station
        public const ushort RTPBCN = 103;// Y Radar transponder beacon
        public const ushort RDOCAL = 104;// N Radio calling - in point
        public const ushort RDOSTA = 105;// N Radio station
        public const ushort RAILWY = 106;// N Railway
        public const ushort RAPIDS = 107;// N Rapids
        public const ushort RCRTCL = 108;// N Recommended route centerline
        public const ushort RECTRC = 109;// N Recommended track
        public const ushort RCTLPT = 110;// N Recommended traffic lane part
        public const ushort RSCSTA = 111;// N Rescue station
        public const ushort RESARE = 112;// N Restricted area
        public const ushort RETRFL = 113;// Y Retro - reflector
        public const ushort RIVERS = 114;// N River
        public const ushort RIVBNK = 115;// N River bank
        public const ushort ROADWY = 116;// N Road
        public const ushort RUNWAY = 117;// N Runway
        public const ushort SNDWAV = 118;// Y Sand waves
        public const ushort SEAARE = 119;// N Sea area / Named water area
        public const ushort SPLARE = 120;// N Sea - plane landing area
        public const ushort SBDARE = 121;// N Seabed area
        public const ushort SLCONS = 122;// N Shoreline Construction
        public const ushort SISTAT = 123;// N Signal station, traffic
        public const ushort SISTAW = 124;// N Signal station, warning
        public const ushort SILTNK = 125;// N Silo / tank
        public const ushort SLOTOP = 126;// N Slope topline
        public const ushort SLOGRD = 127;// N Sloping ground
        public const ushort SMCFAC = 128;// Y Small craft facility
        public const ushort SOUNDG = 129;// Y Sounding
        public const ushort SPRING = 130;// N Spring
        public const ushort SQUARE = 131;// N Square
        public const ushort STSLNE = 132;// N Straight territorial sea baseline
        public const ushort SUBTLN = 133;// N Submarine transit lane
        public const ushort SWPARE = 134;// N Swept Area
        public const ushort TESARE = 135;// N Territorial sea area
        public const ushort TS_PRH = 136;// N Tidal stream - harmonic prediction
        public const ushort TS_PNH = 137;// N Tidal stream - non harmonic prediction
        public const ushort TS_PAD = 138;// N Tidal stream panel data
        public const ushort TS_TIS = 139;// N Tidal stream - time series
        public const ushort T_HMON = 140;// N Tide - harmonic prediction
        public const ushort T_NHMN = 141;// N Tide - non harmonic prediction
        public const ushort T_TIMS = 142;// N Tide - time series
        public const ushort TIDEWY = 143;// N Tideway
        public const ushort TOPMAR = 144;// Y Topmark
        public const ushort TSELNE = 145;// N Traffic separation line
        public const ushort TSSBND = 146;// N Traffic separation scheme boundary
        public const ushort TSSCRS = 147;// N Traffic separation scheme crossing
        public const ushort TSSLPT = 148;// N Traffic separation scheme lane part
        public const ushort TSSRON = 149;// N Traffic separation scheme roundabout
        public const ushort TSEZNE = 150;// N Traffic separation zone
        public const ushort TUNNEL = 151;// N Tunnel
        public const ushort TWRTPT = 152;// N Two - way route part
        public const ushort UWTROC = 153;// Y Under water / awash rock
        public const ushort UNSARE = 154;// N Unsurveyed area
        public const ushort VEGATN = 155;// Y Vegetation
        public const ushort WATTUR = 156;// N Water turbulence
        public const ushort WATFAL = 157;// N Waterfall
        public const ushort WEDKLP = 158;// N Weed / Kelp
        public const ushort WRECKS = 159;// Y Wreck
        public const ushort TS_FEB = 160;// Tidal stream - flood / ebb
        public const ushort ARCSLN = 161;// N Archipelagic Sea Lane / Axis
        public const ushort ASLXIS = 162;// N Archipelagic Sea Lane Part
        public const ushort NEWOBJ = 163;// N New Object
        /// <summary>
        /// Meta object classes begin at 300, which keeps them apart from geographic classes (1 to
        /// 163).
        /// </summary>
        public const ushort M_ACCY = 300;// N Accuracy of data
        public const ushort M_CSCL = 301;// N Compilation scale of data
        public const ushort M_COVR = 302;// N Coverage
        public const ushort M_HDAT = 303;// N Horizontal datum of data
        public const ushort M_HOPA = 304;// Y Horizontal datum shift parameters
        public const ushort M_NPUB = 305;// Y Nautical publication information
        public const ushort M_NSYS = 306;// Y Navigational system of marks
        public const ushort M_PROD = 307;// N Data producer information
        public const ushort M_QUAL = 308;// N Quality of data
        public const ushort M_SDAT = 309;// N Sounding datum
        public const ushort M_SREL = 310;// N Survey reliability
        public const ushort M_UNIT = 311;// Measurement units of data
        public const ushort M_VDAT = 312;// Y Vertical datum of data
        /// <summary>
        /// Collection object classes begin at 400.
        /// </summary>
        public const ushort C_AGGR = 400;// N Aggregation
        public const ushort C_ASSO = 401;// N Associations
        public const ushort C_STAC = 402;// N Stacked on/stacked under

        // Pseudo feature types used for symbol/text attachment modeling.
        // These correspond to the PROQUI S-52 pseudo features $AREAS, $LINES, $CSYMB, and $TEXTS.
        public const ushort DOLLAR_AREAS = 500;
        public const ushort DOLLAR_LINES = 501;
        public const ushort DOLLAR_CSYMB = 502;
        public const ushort DOLLAR_COMPS = 503;
        public const ushort DOLLAR_TEXTS = 504;

        /// <summary>
        /// Standalone codes outside every block listed above. They must keep their exact values.
        /// </summary>
        public const ushort NOINFO = 21384;
        public const ushort TEMPNM = 21385;
        public const ushort PRELNM = 21386;
    }

}
