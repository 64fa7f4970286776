/*
 * Numeric S-57 attribute codes as named ushort constants, one per six-character acronym, with the
 * same ushort type as IS57Attribute.Code and as the key of
 * IS57AttributeCatalogue.GetAttributeInfo(ushort), so callers need not write bare numbers. The
 * values 1 to 192 each appear exactly once. They are followed by separate blocks at 300 to 304 and
 * 400 to 402, and by one much larger value at the end, with no constants in the gaps. The class
 * has no reverse lookup, so turning a number back into its acronym goes through the catalogue's
 * IS57AttributeInfo.Acronym.
 */
namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Because the class is static and holds only const members, it cannot be instantiated and each
    /// value is a compile-time constant. Any of them can be used as a switch case label. Each value
    /// is also copied into every assembly that uses it, so changing a number here only reaches
    /// callers after they are rebuilt.
    /// </summary>
    public static class AttributeCode
    {
        /// <summary>
        /// Declaration order follows the code, starting at 1 here and rising by one per line up to
        /// 192, except for the three tide entries noted below. No name is given zero, so a zero
        /// code matches none of these constants.
        /// </summary>
        public const ushort AGENCY = 1;
        public const ushort BCNSHP = 2;
        public const ushort BUISHP = 3;
        public const ushort BOYSHP = 4;
        public const ushort BURDEP = 5;
        public const ushort CALSGN = 6;
        public const ushort CATAIR = 7;
        public const ushort CATACH = 8;
        public const ushort CATBRG = 9;
        public const ushort CATBUA = 10;
        public const ushort CATCBL = 11;
        public const ushort CATCAN = 12;
        public const ushort CATCAM = 13;
        public const ushort CATCHP = 14;
        public const ushort CATCOA = 15;
        public const ushort CATCTR = 16;
        public const ushort CATCON = 17;
        public const ushort CATCOV = 18;
        public const ushort CATCRN = 19;
        public const ushort CATDAM = 20;
        public const ushort CATDIS = 21;
        public const ushort CATDOC = 22;
        public const ushort CATDPG = 23;
        public const ushort CATFNC = 24;
        public const ushort CATFRY = 25;
        public const ushort CATFIF = 26;
        public const ushort CATFOG = 27;
        public const ushort CATFOR = 28;
        public const ushort CATGAT = 29;
        public const ushort CATHAF = 30;
        public const ushort CATHLK = 31;
        public const ushort CATICE = 32;
        public const ushort CATINB = 33;
        public const ushort CATLND = 34;
        public const ushort CATLMK = 35;
        public const ushort CATLAM = 36;
        public const ushort CATLIT = 37;
        public const ushort CATMFA = 38;
        public const ushort CATMPA = 39;
        public const ushort CATMOR = 40;
        public const ushort CATNAV = 41;
        public const ushort CATOBS = 42;
        public const ushort CATOFP = 43;
        public const ushort CATOLB = 44;
        public const ushort CATPLE = 45;
        public const ushort CATPIL = 46;
        public const ushort CATPIP = 47;
        public const ushort CATPRA = 48;
        public const ushort CATPYL = 49;
        public const ushort CATQUA = 50;
        public const ushort CATRAS = 51;
        public const ushort CATRTB = 52;
        public const ushort CATROS = 53;
        public const ushort CATTRK = 54;
        public const ushort CATRSC = 55;
        public const ushort CATREA = 56;
        public const ushort CATROD = 57;
        public const ushort CATRUN = 58;
        public const ushort CATSEA = 59;
        public const ushort CATSLC = 60;
        public const ushort CATSIT = 61;
        public const ushort CATSIW = 62;
        public const ushort CATSIL = 63;
        public const ushort CATSLO = 64;
        public const ushort CATSCF = 65;
        public const ushort CATSPM = 66;
        public const ushort CATTSS = 67;
        public const ushort CATVEG = 68;
        public const ushort CATWAT = 69;
        public const ushort CATWED = 70;
        public const ushort CATWRK = 71;
        public const ushort CATZOC = 72;
        /// <summary>
        /// Names beginning with an underscore are ordinary codes inside the numbered runs (73, 74,
        /// 78, 104, 105, 154, 155, 157, 170 and 303), so the number alone does not set them apart
        /// from their neighbours; only the name does.
        /// </summary>
        public const ushort _SPACE = 73;
        public const ushort _CHARS = 74;
        public const ushort COLOUR = 75;
        public const ushort COLPAT = 76;
        public const ushort COMCHA = 77;
        public const ushort _CSIZE = 78;
        public const ushort CPDATE = 79;
        public const ushort CSCALE = 80;
        public const ushort CONDTN = 81;
        /// <summary>
        /// Names that differ only by a trailing 1 or 2, here and at SCVAL1/SCVAL2 and
        /// SECTR1/SECTR2, sit on consecutive codes, with the 1 on the lower number.
        /// </summary>
        public const ushort CONRAD = 82;
        public const ushort CONVIS = 83;
        public const ushort CURVEL = 84;
        public const ushort DATEND = 85;
        public const ushort DATSTA = 86;
        public const ushort DRVAL1 = 87;
        public const ushort DRVAL2 = 88;
        public const ushort DUNITS = 89;
        public const ushort ELEVAT = 90;
        public const ushort ESTRNG = 91;
        public const ushort EXCLIT = 92;
        public const ushort EXPSOU = 93;
        public const ushort FUNCTN = 94;
        public const ushort HEIGHT = 95;
        public const ushort HUNITS = 96;
        public const ushort HORACC = 97;
        public const ushort HORCLR = 98;
        public const ushort HORLEN = 99;
        public const ushort HORWID = 100;
        public const ushort ICEFAC = 101;
        public const ushort INFORM = 102;
        public const ushort JRSDTN = 103;
        public const ushort _JUSTH = 104;
        public const ushort _JUSTV = 105;
        public const ushort LIFCAP = 106;
        public const ushort LITCHR = 107;
        public const ushort LITVIS = 108;
        public const ushort MARSYS = 109;
        public const ushort MLTYLT = 110;
        public const ushort NATION = 111;
        public const ushort NATCON = 112;
        public const ushort NATSUR = 113;
        public const ushort NATQUA = 114;
        public const ushort NMDATE = 115;
        public const ushort OBJNAM = 116;
        public const ushort ORIENT = 117;
        public const ushort PEREND = 118;
        public const ushort PERSTA = 119;
        public const ushort PICREP = 120;
        public const ushort PILDST = 121;
        public const ushort PRCTRY = 122;
        public const ushort PRODCT = 123;
        public const ushort PUBREF = 124;
        public const ushort QUASOU = 125;
        public const ushort RADWAL = 126;
        public const ushort RADIUS = 127;
        public const ushort RECDAT = 128;
        public const ushort RECIND = 129;
        public const ushort RYRMGV = 130;
        public const ushort RESTRN = 131;
        public const ushort SCAMAX = 132;
        public const ushort SCAMIN = 133;
        public const ushort SCVAL1 = 134;
        public const ushort SCVAL2 = 135;
        public const ushort SECTR1 = 136;
        public const ushort SECTR2 = 137;
        public const ushort SHIPAM = 138;
        public const ushort SIGFRQ = 139;
        public const ushort SIGGEN = 140;
        public const ushort SIGGRP = 141;
        public const ushort SIGPER = 142;
        public const ushort SIGSEQ = 143;
        public const ushort SOUACC = 144;
        public const ushort SDISMX = 145;
        public const ushort SDISMN = 146;
        public const ushort SORDAT = 147;
        public const ushort SORIND = 148;
        public const ushort STATUS = 149;
        public const ushort SURATH = 150;
        public const ushort SUREND = 151;
        public const ushort SURSTA = 152;
        public const ushort SURTYP = 153;
        public const ushort _SCALE = 154;
        public const ushort _SCODE = 155;
        public const ushort TECSOU = 156;
        public const ushort _TXSTR = 157;
        public const ushort TXTDSC = 158;
        public const ushort TS_TSP = 159;
        public const ushort TS_TSV = 160;
        public const ushort T_ACWL = 161;
        public const ushort T_HWLW = 162;
        public const ushort T_MTOD = 163;
        public const ushort T_THDF = 164;
        /// <summary>
        /// T_TSVL and T_VAHC are declared before T_TINT but hold 166 and 167, while T_TINT holds
        /// 165. Anything that relies on declaration order therefore sees 164, 166, 167, 165, 168
        /// rather than a rising sequence.
        /// </summary>
        public const ushort T_TSVL = 166;
        public const ushort T_VAHC = 167;
        public const ushort T_TINT = 165;
        public const ushort TIMEND = 168;
        public const ushort TIMSTA = 169;
        public const ushort _TINTS = 170;
        public const ushort TOPSHP = 171;
        public const ushort TRAFIC = 172;
        public const ushort VALACM = 173;
        public const ushort VALDCO = 174;
        public const ushort VALLMA = 175;
        public const ushort VALMAG = 176;
        public const ushort VALMXR = 177;
        public const ushort VALNMR = 178;
        public const ushort VALSOU = 179;
        public const ushort VERACC = 180;
        public const ushort VERCLR = 181;
        public const ushort VERCCL = 182;
        public const ushort VERCOP = 183;
        public const ushort VERCSA = 184;
        public const ushort VERDAT = 185;
        public const ushort VERLEN = 186;
        public const ushort WATLEV = 187;
        /// <summary>
        /// The main run ends here: CAT_TS through SYMINS take 188 to 192, and nothing is defined
        /// from 193 to 299.
        /// </summary>
        public const ushort CAT_TS = 188;
        public const ushort PUNITS = 189;
        public const ushort CLSDEF = 190;
        public const ushort CLSNAM = 191;
        public const ushort SYMINS = 192;
        /// <summary>
        /// A second block of five consecutive codes, 300 to 304, starts here; 305 to 399 are left
        /// unassigned.
        /// </summary>
        public const ushort NINFOM = 300;
        public const ushort NOBJNM = 301;
        public const ushort NPLDST = 302;
        public const ushort _NTXST = 303;
        public const ushort NTXTDS = 304;
        /// <summary>
        /// A third block holds three consecutive codes, 400 to 402.
        /// </summary>
        public const ushort HORDAT = 400;
        public const ushort POSACC = 401;
        public const ushort QUAPOS = 402;
        /// <summary>
        /// ENCAFF stands alone at 22284, far beyond every other block, but still inside the ushort
        /// range of 0 to 65535, so it fits the same Code fields.
        /// </summary>
        public const ushort ENCAFF = 22284;
    }
}
