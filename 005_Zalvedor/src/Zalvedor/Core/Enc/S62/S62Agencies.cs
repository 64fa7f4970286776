/*
 * Builds a fixed catalogue of IAgencyInfo objects, one per public static readonly field, and maps
 * S62Agency enum values onto them. Each field is created during type initialization by calling the
 * AgencyInfo constructor with an integer and four strings, most of them fetched from StringTable
 * by numeric index. GetAgencyInfo is the lookup path: it switches on the enum value and returns
 * the matching field, or null when it has no case for that value. The fields are readonly, so a
 * given key always yields the same object reference for the life of the process.
 */
using Support;

namespace Zalvedor.Core.Enc.S62
{
	/// <summary>
	/// Provides information about the known S-62 producer agencies.
	/// </summary>
	public static class S62Agencies
	{
		/// <summary>
		/// Field initializers run in textual order as part of type initialization, so every
		/// StringTable.GetString call in this list runs before any field is read. If one of those
		/// calls throws, the type initializer fails and later uses of S62Agencies throw
		/// TypeInitializationException. In this entry the first and second strings come from one
		/// index (14094), and the third and fourth also share one index (14099).
		/// </summary>
		public static readonly IAgencyInfo Argentina = new AgencyInfo(1, StringTable.GetString(14094), StringTable.GetString(14094), StringTable.GetString(14099), StringTable.GetString(14099));
		/// <summary>
		/// Entries like this one use a common layout: an integer, then first and second strings
		/// from the same index (14118 here), then third and fourth strings from two different
		/// indices (14123 and 14142). Each string is fetched once, at type initialization, and the
		/// object holds whatever StringTable returned at that moment.
		/// </summary>
		public static readonly IAgencyInfo Australia = new AgencyInfo(10, StringTable.GetString(14118), StringTable.GetString(14118), StringTable.GetString(14123), StringTable.GetString(14142));
		public static readonly IAgencyInfo Bahrain = new AgencyInfo(20, StringTable.GetString(14217), StringTable.GetString(14217), StringTable.GetString(14222), StringTable.GetString(14237));
		/// <summary>
		/// The integers here mostly step by 10 (1, 10, 20, 30, ...), but field order is not sorted
		/// by them: Bangladesh, with 660, sits between 20 and 30. Lookups go through
		/// GetAgencyInfo's switch rather than through position, so moving a field only changes when
		/// its StringTable calls run.
		/// </summary>
		public static readonly IAgencyInfo Bangladesh = new AgencyInfo(660, StringTable.GetString(14290), StringTable.GetString(14290), StringTable.GetString(14295), StringTable.GetString(14316));
		public static readonly IAgencyInfo Belgium = new AgencyInfo(30, StringTable.GetString(14363), StringTable.GetString(14363), StringTable.GetString(14368), StringTable.GetString(14383));
		public static readonly IAgencyInfo Brazil = new AgencyInfo(40, StringTable.GetString(14456), StringTable.GetString(14456), StringTable.GetString(14461), StringTable.GetString(14474));
		/// <summary>
		/// Canada's indices 14569 and 14574 are written out again in C4 directly below. Changing
		/// them here does not change C4, because each initializer names its own indices.
		/// </summary>
		public static readonly IAgencyInfo Canada = new AgencyInfo(50, StringTable.GetString(14569), StringTable.GetString(14569), StringTable.GetString(14574), StringTable.GetString(14587));
		/// <summary>
		/// C4 is built from its parent's pattern. Its integer is Canada's 50 plus 1, giving 51. Its
		/// first and third strings reuse Canada's indices 14569 and 14574, and only its second and
		/// fourth strings have their own indices, 14658 and 14663.
		/// GetAgencyInfo(S62Agency.CanadianForces) returns this object.
		/// </summary>
		public static readonly IAgencyInfo C4 = new AgencyInfo(51, StringTable.GetString(14569), StringTable.GetString(14658), StringTable.GetString(14574), StringTable.GetString(14663));
		public static readonly IAgencyInfo Chile = new AgencyInfo(60, StringTable.GetString(14694), StringTable.GetString(14694), StringTable.GetString(14699), StringTable.GetString(14710));
		/// <summary>
		/// China is the parent of three derived entries declared right after it. Each of them
		/// repeats China's indices 14825 and 14830 in first and third position, so those two
		/// indices appear four times in a row.
		/// </summary>
		public static readonly IAgencyInfo China = new AgencyInfo(70, StringTable.GetString(14825), StringTable.GetString(14825), StringTable.GetString(14830), StringTable.GetString(14841));
		/// <summary>
		/// C1 continues China's numbering at 71, with its own second index 14914 and fourth index
		/// 14919.
		/// </summary>
		public static readonly IAgencyInfo C1 = new AgencyInfo(71, StringTable.GetString(14825), StringTable.GetString(14914), StringTable.GetString(14830), StringTable.GetString(14919));
		/// <summary>
		/// C2 and C3 take 72 and 73 and supply their own second and fourth indices (15057/15062 and
		/// 15141/15146). In every derived entry of this kind the fourth index is the second plus 5,
		/// but nothing here computes one from the other, so both must be written out.
		/// </summary>
		public static readonly IAgencyInfo C2 = new AgencyInfo(72, StringTable.GetString(14825), StringTable.GetString(15057), StringTable.GetString(14830), StringTable.GetString(15062));
		public static readonly IAgencyInfo C3 = new AgencyInfo(73, StringTable.GetString(14825), StringTable.GetString(15141), StringTable.GetString(14830), StringTable.GetString(15146));
		/// <summary>
		/// Colombia carries 760 although it is declared among entries numbered 60 to 80. The
		/// integer and the field position are independent.
		/// </summary>
		public static readonly IAgencyInfo Colombia = new AgencyInfo(760, StringTable.GetString(15217), StringTable.GetString(15217), StringTable.GetString(15222), StringTable.GetString(15239));
		public static readonly IAgencyInfo CD = new AgencyInfo(590, StringTable.GetString(15300), StringTable.GetString(15300), StringTable.GetString(15305), StringTable.GetString(15346));
		/// <summary>
		/// HR, like the other entries with two-letter names, keeps its name as it stands. Only the
		/// switch in GetAgencyInfo ties it to an S62Agency member, here
		/// CroatiaHydrographicInstitute.
		/// </summary>
		public static readonly IAgencyInfo HR = new AgencyInfo(80, StringTable.GetString(15431), StringTable.GetString(15431), StringTable.GetString(15436), StringTable.GetString(15451));
		public static readonly IAgencyInfo Cuba = new AgencyInfo(90, StringTable.GetString(15514), StringTable.GetString(15514), StringTable.GetString(15519), StringTable.GetString(15528));
		public static readonly IAgencyInfo Cyprus = new AgencyInfo(100, StringTable.GetString(15613), StringTable.GetString(15613), StringTable.GetString(15618), StringTable.GetString(15631));
		public static readonly IAgencyInfo DK = new AgencyInfo(110, StringTable.GetString(15744), StringTable.GetString(15744), StringTable.GetString(15749), StringTable.GetString(15764));
		/// <summary>
		/// D1 is the only entry derived from DK. It takes 111, repeats DK's indices 15744 and
		/// 15749, and adds 15809 and 15814 of its own.
		/// </summary>
		public static readonly IAgencyInfo D1 = new AgencyInfo(111, StringTable.GetString(15744), StringTable.GetString(15809), StringTable.GetString(15749), StringTable.GetString(15814));
		public static readonly IAgencyInfo DO = new AgencyInfo(120, StringTable.GetString(15847), StringTable.GetString(15847), StringTable.GetString(15852), StringTable.GetString(15881));
		public static readonly IAgencyInfo EC = new AgencyInfo(130, StringTable.GetString(15942), StringTable.GetString(15942), StringTable.GetString(15947), StringTable.GetString(15962));
		public static readonly IAgencyInfo EG = new AgencyInfo(140, StringTable.GetString(16053), StringTable.GetString(16053), StringTable.GetString(16058), StringTable.GetString(16069));
		/// <summary>
		/// EE, with 870, sits between entries numbered 140 and 150. The out-of-order numbers that
		/// appear throughout the list have no effect on lookups.
		/// </summary>
		public static readonly IAgencyInfo EE = new AgencyInfo(870, StringTable.GetString(16124), StringTable.GetString(16124), StringTable.GetString(16129), StringTable.GetString(16144));
		public static readonly IAgencyInfo FJ = new AgencyInfo(150, StringTable.GetString(16221), StringTable.GetString(16221), StringTable.GetString(16226), StringTable.GetString(16235));
		public static readonly IAgencyInfo FI = new AgencyInfo(160, StringTable.GetString(16338), StringTable.GetString(16338), StringTable.GetString(16343), StringTable.GetString(16358));
		public static readonly IAgencyInfo France = new AgencyInfo(170, StringTable.GetString(16467), StringTable.GetString(16467), StringTable.GetString(16472), StringTable.GetString(16485));
		public static readonly IAgencyInfo Germany = new AgencyInfo(180, StringTable.GetString(16608), StringTable.GetString(16608), StringTable.GetString(16613), StringTable.GetString(16628));
		public static readonly IAgencyInfo GR = new AgencyInfo(190, StringTable.GetString(16731), StringTable.GetString(16731), StringTable.GetString(16736), StringTable.GetString(16749));
		public static readonly IAgencyInfo GT = new AgencyInfo(200, StringTable.GetString(16832), StringTable.GetString(16832), StringTable.GetString(16837), StringTable.GetString(16856));
		/// <summary>
		/// G1 is derived from GT in the same way as C4 is from Canada: 200 plus 1, with GT's 16832
		/// and 16837 in first and third position.
		/// </summary>
		public static readonly IAgencyInfo G1 = new AgencyInfo(201, StringTable.GetString(16832), StringTable.GetString(16923), StringTable.GetString(16837), StringTable.GetString(16928));
		/// <summary>
		/// IS draws its first two strings from index 7743, far below the roughly 16000 to 17000
		/// range used by the entries around it. Only its third and fourth indices (16983, 16998)
		/// follow the surrounding run. ID, VE, CR and VC use the same low range for their first
		/// pair.
		/// </summary>
		public static readonly IAgencyInfo IS = new AgencyInfo(210, StringTable.GetString(7743), StringTable.GetString(7743), StringTable.GetString(16983), StringTable.GetString(16998));
		public static readonly IAgencyInfo India = new AgencyInfo(220, StringTable.GetString(17041), StringTable.GetString(17041), StringTable.GetString(17046), StringTable.GetString(17057));
		/// <summary>
		/// ID repeats the low-index shape of IS, with 7733 for its first pair and 17114 and 17133
		/// for the rest.
		/// </summary>
		public static readonly IAgencyInfo ID = new AgencyInfo(230, StringTable.GetString(7733), StringTable.GetString(7733), StringTable.GetString(17114), StringTable.GetString(17133));
		/// <summary>
		/// IE carries 990 among entries numbered in the 200s. Integers above and near 1000 are
		/// mixed into this part of the list from here on.
		/// </summary>
		public static readonly IAgencyInfo IE = new AgencyInfo(990, StringTable.GetString(17208), StringTable.GetString(17208), StringTable.GetString(17213), StringTable.GetString(17228));
		public static readonly IAgencyInfo IR = new AgencyInfo(240, StringTable.GetString(17283), StringTable.GetString(17283), StringTable.GetString(17288), StringTable.GetString(17329));
		public static readonly IAgencyInfo IT = new AgencyInfo(250, StringTable.GetString(17404), StringTable.GetString(17404), StringTable.GetString(17409), StringTable.GetString(17420));
		/// <summary>
		/// JM, at 1010, is the first entry in the list whose integer passes 1000. Lower and higher
		/// integers keep alternating after it.
		/// </summary>
		public static readonly IAgencyInfo JM = new AgencyInfo(1010, StringTable.GetString(17499), StringTable.GetString(17499), StringTable.GetString(17504), StringTable.GetString(17519));
		public static readonly IAgencyInfo Japan = new AgencyInfo(260, StringTable.GetString(17576), StringTable.GetString(17576), StringTable.GetString(17581), StringTable.GetString(17592));
		/// <summary>
		/// KP passes 14316 as its fourth index, the same index that Bangladesh passes in fourth
		/// position. Two entries can therefore hold the same text in that slot without sharing
		/// anything else.
		/// </summary>
		public static readonly IAgencyInfo KP = new AgencyInfo(270, StringTable.GetString(17701), StringTable.GetString(17701), StringTable.GetString(17706), StringTable.GetString(14316));
		/// <summary>
		/// SouthKorea has a word name while its neighbours use letter codes. The naming style has
		/// no effect on lookups, because the switch maps KoreaKhoa to this field explicitly.
		/// </summary>
		public static readonly IAgencyInfo SouthKorea = new AgencyInfo(280, StringTable.GetString(17735), StringTable.GetString(17735), StringTable.GetString(17740), StringTable.GetString(17771));
		public static readonly IAgencyInfo KW = new AgencyInfo(1050, StringTable.GetString(17872), StringTable.GetString(17872), StringTable.GetString(17877), StringTable.GetString(17890));
		public static readonly IAgencyInfo LV = new AgencyInfo(1060, StringTable.GetString(17943), StringTable.GetString(17943), StringTable.GetString(17948), StringTable.GetString(17961));
		public static readonly IAgencyInfo MY = new AgencyInfo(290, StringTable.GetString(18028), StringTable.GetString(18028), StringTable.GetString(18033), StringTable.GetString(18050));
		/// <summary>
		/// MU, MX and MA carry integers in the 1100 to 1200 range although they sit among entries
		/// numbered 290 to 310.
		/// </summary>
		public static readonly IAgencyInfo MU = new AgencyInfo(1170, StringTable.GetString(18107), StringTable.GetString(18107), StringTable.GetString(18112), StringTable.GetString(18131));
		public static readonly IAgencyInfo MX = new AgencyInfo(1180, StringTable.GetString(18226), StringTable.GetString(18226), StringTable.GetString(18231), StringTable.GetString(18244));
		public static readonly IAgencyInfo MC = new AgencyInfo(300, StringTable.GetString(18466), StringTable.GetString(18466), StringTable.GetString(18471), StringTable.GetString(18484));
		public static readonly IAgencyInfo MA = new AgencyInfo(1200, StringTable.GetString(18549), StringTable.GetString(18549), StringTable.GetString(18554), StringTable.GetString(18569));
		public static readonly IAgencyInfo MZ = new AgencyInfo(1210, StringTable.GetString(18696), StringTable.GetString(18696), StringTable.GetString(18701), StringTable.GetString(18722));
		public static readonly IAgencyInfo MM = new AgencyInfo(1220, StringTable.GetString(18833), StringTable.GetString(18833), StringTable.GetString(18838), StringTable.GetString(18853));
		public static readonly IAgencyInfo NL = new AgencyInfo(310, StringTable.GetString(18932), StringTable.GetString(18932), StringTable.GetString(18937), StringTable.GetString(18960));
		public static readonly IAgencyInfo NZ = new AgencyInfo(320, StringTable.GetString(19057), StringTable.GetString(19057), StringTable.GetString(19062), StringTable.GetString(19085));
		/// <summary>
		/// N3 is derived from NZ: 320 plus 1, repeating 19057 and 19062, with its own 19156 and
		/// 19161.
		/// </summary>
		public static readonly IAgencyInfo N3 = new AgencyInfo(321, StringTable.GetString(19057), StringTable.GetString(19156), StringTable.GetString(19062), StringTable.GetString(19161));
		public static readonly IAgencyInfo NG = new AgencyInfo(330, StringTable.GetString(19232), StringTable.GetString(19232), StringTable.GetString(19237), StringTable.GetString(19252));
		public static readonly IAgencyInfo NO = new AgencyInfo(340, StringTable.GetString(19319), StringTable.GetString(19319), StringTable.GetString(19324), StringTable.GetString(19337));
		/// <summary>
		/// N1 and N2 form a pair derived from NO, at 341 and 342. Both repeat NO's 19319 and 19324,
		/// so three consecutive entries share their first and third strings.
		/// </summary>
		public static readonly IAgencyInfo N1 = new AgencyInfo(341, StringTable.GetString(19319), StringTable.GetString(19398), StringTable.GetString(19324), StringTable.GetString(19403));
		public static readonly IAgencyInfo N2 = new AgencyInfo(342, StringTable.GetString(19319), StringTable.GetString(19450), StringTable.GetString(19324), StringTable.GetString(19455));
		public static readonly IAgencyInfo OM = new AgencyInfo(350, StringTable.GetString(19490), StringTable.GetString(19490), StringTable.GetString(19495), StringTable.GetString(19504));
		public static readonly IAgencyInfo PK = new AgencyInfo(360, StringTable.GetString(19563), StringTable.GetString(19563), StringTable.GetString(19568), StringTable.GetString(19585));
		public static readonly IAgencyInfo PG = new AgencyInfo(370, StringTable.GetString(19650), StringTable.GetString(19650), StringTable.GetString(19655), StringTable.GetString(19688));
		public static readonly IAgencyInfo PE = new AgencyInfo(380, StringTable.GetString(19815), StringTable.GetString(19815), StringTable.GetString(19820), StringTable.GetString(19829));
		public static readonly IAgencyInfo PH = new AgencyInfo(390, StringTable.GetString(19918), StringTable.GetString(19918), StringTable.GetString(19923), StringTable.GetString(19946));
		public static readonly IAgencyInfo PL = new AgencyInfo(400, StringTable.GetString(20122), StringTable.GetString(20122), StringTable.GetString(20127), StringTable.GetString(20140));
		public static readonly IAgencyInfo PT = new AgencyInfo(410, StringTable.GetString(20181), StringTable.GetString(20181), StringTable.GetString(20186), StringTable.GetString(20203));
		public static readonly IAgencyInfo QA = new AgencyInfo(1290, StringTable.GetString(20280), StringTable.GetString(20280), StringTable.GetString(20285), StringTable.GetString(20296));
		public static readonly IAgencyInfo RO = new AgencyInfo(1300, StringTable.GetString(20417), StringTable.GetString(20417), StringTable.GetString(20422), StringTable.GetString(20437));
		/// <summary>
		/// Russia, at 420, has a derived entry, R1, declared far below with 425. Its indices 20498
		/// and 20503 are repeated there.
		/// </summary>
		public static readonly IAgencyInfo Russia = new AgencyInfo(420, StringTable.GetString(20498), StringTable.GetString(20498), StringTable.GetString(20503), StringTable.GetString(20540));
		/// <summary>
		/// SA, at 1360, is likewise paired with S1, declared far below at 1365, which repeats SA's
		/// 20641 and 20646.
		/// </summary>
		public static readonly IAgencyInfo SA = new AgencyInfo(1360, StringTable.GetString(20641), StringTable.GetString(20641), StringTable.GetString(20646), StringTable.GetString(20671));
		public static readonly IAgencyInfo RS = new AgencyInfo(580, StringTable.GetString(20762), StringTable.GetString(20762), StringTable.GetString(20767), StringTable.GetString(20780));
		public static readonly IAgencyInfo SG = new AgencyInfo(430, StringTable.GetString(20855), StringTable.GetString(20855), StringTable.GetString(20860), StringTable.GetString(20879));
		public static readonly IAgencyInfo SI = new AgencyInfo(1400, StringTable.GetString(20996), StringTable.GetString(20996), StringTable.GetString(21001), StringTable.GetString(21018));
		public static readonly IAgencyInfo ZA = new AgencyInfo(440, StringTable.GetString(21095), StringTable.GetString(21095), StringTable.GetString(21100), StringTable.GetString(21145));
		public static readonly IAgencyInfo ES = new AgencyInfo(450, StringTable.GetString(21238), StringTable.GetString(21238), StringTable.GetString(21243), StringTable.GetString(21254));
		public static readonly IAgencyInfo LK = new AgencyInfo(460, StringTable.GetString(21337), StringTable.GetString(21337), StringTable.GetString(21342), StringTable.GetString(21361));
		public static readonly IAgencyInfo SR = new AgencyInfo(470, StringTable.GetString(21553), StringTable.GetString(21553), StringTable.GetString(21558), StringTable.GetString(21575));
		public static readonly IAgencyInfo SE = new AgencyInfo(480, StringTable.GetString(21646), StringTable.GetString(21646), StringTable.GetString(21651), StringTable.GetString(21664));
		public static readonly IAgencyInfo SY = new AgencyInfo(490, StringTable.GetString(21759), StringTable.GetString(21759), StringTable.GetString(21764), StringTable.GetString(21805));
		public static readonly IAgencyInfo TH = new AgencyInfo(500, StringTable.GetString(21862), StringTable.GetString(21862), StringTable.GetString(21867), StringTable.GetString(21884));
		/// <summary>
		/// TO uses 505, a step of 5 from TH's 500 instead of the step of 10 used by most
		/// neighbours. Integers are literal constants, not computed from position.
		/// </summary>
		public static readonly IAgencyInfo TO = new AgencyInfo(505, StringTable.GetString(21965), StringTable.GetString(21965), StringTable.GetString(21970), StringTable.GetString(21981));
		public static readonly IAgencyInfo TT = new AgencyInfo(510, StringTable.GetString(22026), StringTable.GetString(22026), StringTable.GetString(22031), StringTable.GetString(22066));
		public static readonly IAgencyInfo TN = new AgencyInfo(1470, StringTable.GetString(22137), StringTable.GetString(22137), StringTable.GetString(22142), StringTable.GetString(22157));
		public static readonly IAgencyInfo TR = new AgencyInfo(520, StringTable.GetString(22280), StringTable.GetString(22280), StringTable.GetString(22285), StringTable.GetString(22298));
		public static readonly IAgencyInfo UA = new AgencyInfo(1490, StringTable.GetString(22504), StringTable.GetString(22504), StringTable.GetString(22509), StringTable.GetString(22524));
		/// <summary>
		/// AE passes 17890 as its fourth index, the same index that KW passes in fourth position.
		/// </summary>
		public static readonly IAgencyInfo AE = new AgencyInfo(530, StringTable.GetString(22599), StringTable.GetString(22599), StringTable.GetString(22604), StringTable.GetString(17890));
		public static readonly IAgencyInfo UnitedKingdom = new AgencyInfo(540, StringTable.GetString(22645), StringTable.GetString(22645), StringTable.GetString(22650), StringTable.GetString(22655));
		/// <summary>
		/// UnitedStates, at 550, is followed by three derived entries, U1 to U3 (551 to 553). All
		/// of them repeat 22724 and 22729 in first and third position.
		/// </summary>
		public static readonly IAgencyInfo UnitedStates = new AgencyInfo(550, StringTable.GetString(22724), StringTable.GetString(22724), StringTable.GetString(22729), StringTable.GetString(22736));
		/// <summary>
		/// U1's own indices are 22940 and 22945, following the plus-5 relation between second and
		/// fourth index seen in the other derived entries.
		/// </summary>
		public static readonly IAgencyInfo U1 = new AgencyInfo(551, StringTable.GetString(22724), StringTable.GetString(22940), StringTable.GetString(22729), StringTable.GetString(22945));
		public static readonly IAgencyInfo U2 = new AgencyInfo(552, StringTable.GetString(22724), StringTable.GetString(23081), StringTable.GetString(22729), StringTable.GetString(23086));
		public static readonly IAgencyInfo U3 = new AgencyInfo(553, StringTable.GetString(22724), StringTable.GetString(23209), StringTable.GetString(22729), StringTable.GetString(23214));
		/// <summary>
		/// UY passes 23292 as both its third and its fourth string, and 23287 as both its first and
		/// its second. All four slots are therefore filled from just two indices.
		/// </summary>
		public static readonly IAgencyInfo UY = new AgencyInfo(560, StringTable.GetString(23287), StringTable.GetString(23287), StringTable.GetString(23292), StringTable.GetString(23292));
		/// <summary>
		/// VE, like IS and ID, takes its first pair from the low index range (7763).
		/// </summary>
		public static readonly IAgencyInfo VE = new AgencyInfo(570, StringTable.GetString(7763), StringTable.GetString(7763), StringTable.GetString(23307), StringTable.GetString(23326));
		public static readonly IAgencyInfo AL = new AgencyInfo(600, StringTable.GetString(23484), StringTable.GetString(23484), StringTable.GetString(23489), StringTable.GetString(23504));
		/// <summary>
		/// AO's fourth index 23581 is reused as the fourth index of DM, LY, FM, ST and TK. Editing
		/// it here does not affect those entries, which repeat the literal.
		/// </summary>
		public static readonly IAgencyInfo AO = new AgencyInfo(620, StringTable.GetString(23563), StringTable.GetString(23563), StringTable.GetString(23568), StringTable.GetString(23581));
		/// <summary>
		/// AI, at 625, starts a run where steps of 5 and 10 mix (620, 625, 630, 640, 645, 650).
		/// </summary>
		public static readonly IAgencyInfo AI = new AgencyInfo(625, StringTable.GetString(23600), StringTable.GetString(23600), StringTable.GetString(23605), StringTable.GetString(23622));
		public static readonly IAgencyInfo AG = new AgencyInfo(630, StringTable.GetString(23731), StringTable.GetString(23731), StringTable.GetString(23736), StringTable.GetString(23775));
		public static readonly IAgencyInfo AW = new AgencyInfo(640, StringTable.GetString(23844), StringTable.GetString(23844), StringTable.GetString(23849), StringTable.GetString(23860));
		public static readonly IAgencyInfo AZ = new AgencyInfo(645, StringTable.GetString(23939), StringTable.GetString(23939), StringTable.GetString(23944), StringTable.GetString(23965));
		public static readonly IAgencyInfo BS = new AgencyInfo(650, StringTable.GetString(23996), StringTable.GetString(23996), StringTable.GetString(24001), StringTable.GetString(24016));
		public static readonly IAgencyInfo BB = new AgencyInfo(670, StringTable.GetString(24119), StringTable.GetString(24119), StringTable.GetString(24124), StringTable.GetString(24141));
		public static readonly IAgencyInfo BZ = new AgencyInfo(680, StringTable.GetString(24176), StringTable.GetString(24176), StringTable.GetString(24181), StringTable.GetString(24194));
		public static readonly IAgencyInfo BJ = new AgencyInfo(690, StringTable.GetString(24237), StringTable.GetString(24237), StringTable.GetString(24242), StringTable.GetString(24253));
		public static readonly IAgencyInfo BM = new AgencyInfo(695, StringTable.GetString(24346), StringTable.GetString(24346), StringTable.GetString(24351), StringTable.GetString(24366));
		public static readonly IAgencyInfo BO = new AgencyInfo(700, StringTable.GetString(24451), StringTable.GetString(24451), StringTable.GetString(24456), StringTable.GetString(24471));
		/// <summary>
		/// VG is numbered 705, between BO at 700 and BN at 710.
		/// </summary>
		public static readonly IAgencyInfo VG = new AgencyInfo(705, StringTable.GetString(24582), StringTable.GetString(24582), StringTable.GetString(24587), StringTable.GetString(24632));
		public static readonly IAgencyInfo BN = new AgencyInfo(710, StringTable.GetString(24679), StringTable.GetString(24679), StringTable.GetString(24684), StringTable.GetString(24719));
		/// <summary>
		/// B2 is derived from BN but is numbered 715, BN's 710 plus 5 rather than plus 1. It
		/// repeats 24679 and 24684. Its fourth index 24765 is reused later as SD's fourth index.
		/// </summary>
		public static readonly IAgencyInfo B2 = new AgencyInfo(715, StringTable.GetString(24679), StringTable.GetString(24760), StringTable.GetString(24684), StringTable.GetString(24765));
		public static readonly IAgencyInfo BG = new AgencyInfo(720, StringTable.GetString(24800), StringTable.GetString(24800), StringTable.GetString(24805), StringTable.GetString(24822));
		public static readonly IAgencyInfo KH = new AgencyInfo(730, StringTable.GetString(24923), StringTable.GetString(24923), StringTable.GetString(24928), StringTable.GetString(24945));
		public static readonly IAgencyInfo CM = new AgencyInfo(740, StringTable.GetString(25038), StringTable.GetString(25038), StringTable.GetString(25043), StringTable.GetString(25060));
		public static readonly IAgencyInfo CV = new AgencyInfo(750, StringTable.GetString(25119), StringTable.GetString(25119), StringTable.GetString(25124), StringTable.GetString(25145));
		/// <summary>
		/// KY's fourth index 25262 is also TC's fourth index.
		/// </summary>
		public static readonly IAgencyInfo KY = new AgencyInfo(755, StringTable.GetString(25220), StringTable.GetString(25220), StringTable.GetString(25225), StringTable.GetString(25262));
		public static readonly IAgencyInfo KM = new AgencyInfo(770, StringTable.GetString(25297), StringTable.GetString(25297), StringTable.GetString(25302), StringTable.GetString(25317));
		public static readonly IAgencyInfo CG = new AgencyInfo(780, StringTable.GetString(25336), StringTable.GetString(25336), StringTable.GetString(25341), StringTable.GetString(25372));
		public static readonly IAgencyInfo CK = new AgencyInfo(790, StringTable.GetString(25431), StringTable.GetString(25431), StringTable.GetString(25436), StringTable.GetString(25461));
		/// <summary>
		/// CR is the last of the entries that draw their first pair from the low index range, with
		/// 7728 here.
		/// </summary>
		public static readonly IAgencyInfo CR = new AgencyInfo(800, StringTable.GetString(7728), StringTable.GetString(7728), StringTable.GetString(25566), StringTable.GetString(25587));
		public static readonly IAgencyInfo CI = new AgencyInfo(810, StringTable.GetString(25658), StringTable.GetString(25658), StringTable.GetString(25663), StringTable.GetString(25690));
		public static readonly IAgencyInfo DJ = new AgencyInfo(820, StringTable.GetString(25781), StringTable.GetString(25781), StringTable.GetString(25786), StringTable.GetString(25803));
		/// <summary>
		/// DM ends with the same fourth index, 23581, as AO.
		/// </summary>
		public static readonly IAgencyInfo DM = new AgencyInfo(830, StringTable.GetString(25961), StringTable.GetString(25961), StringTable.GetString(25966), StringTable.GetString(23581));
		public static readonly IAgencyInfo SV = new AgencyInfo(840, StringTable.GetString(25983), StringTable.GetString(25983), StringTable.GetString(25988), StringTable.GetString(26011));
		public static readonly IAgencyInfo GQ = new AgencyInfo(850, StringTable.GetString(26203), StringTable.GetString(26203), StringTable.GetString(26208), StringTable.GetString(26243));
		public static readonly IAgencyInfo ER = new AgencyInfo(860, StringTable.GetString(26334), StringTable.GetString(26334), StringTable.GetString(26339), StringTable.GetString(26354));
		public static readonly IAgencyInfo ET = new AgencyInfo(880, StringTable.GetString(26415), StringTable.GetString(26415), StringTable.GetString(26420), StringTable.GetString(26437));
		public static readonly IAgencyInfo GA = new AgencyInfo(890, StringTable.GetString(26573), StringTable.GetString(26573), StringTable.GetString(26578), StringTable.GetString(26589));
		public static readonly IAgencyInfo GM = new AgencyInfo(900, StringTable.GetString(26672), StringTable.GetString(26672), StringTable.GetString(26677), StringTable.GetString(26690));
		/// <summary>
		/// GE at 905 and GH at 910 continue the mix of steps 5 and 10 in the 900s.
		/// </summary>
		public static readonly IAgencyInfo GE = new AgencyInfo(905, StringTable.GetString(26735), StringTable.GetString(26735), StringTable.GetString(26740), StringTable.GetString(26755));
		public static readonly IAgencyInfo GH = new AgencyInfo(910, StringTable.GetString(26830), StringTable.GetString(26830), StringTable.GetString(26835), StringTable.GetString(26846));
		public static readonly IAgencyInfo GD = new AgencyInfo(920, StringTable.GetString(26915), StringTable.GetString(26915), StringTable.GetString(26920), StringTable.GetString(26935));
		public static readonly IAgencyInfo GN = new AgencyInfo(930, StringTable.GetString(26982), StringTable.GetString(26982), StringTable.GetString(26987), StringTable.GetString(27000));
		public static readonly IAgencyInfo GW = new AgencyInfo(940, StringTable.GetString(27049), StringTable.GetString(27049), StringTable.GetString(27054), StringTable.GetString(27081));
		public static readonly IAgencyInfo GY = new AgencyInfo(950, StringTable.GetString(27162), StringTable.GetString(27162), StringTable.GetString(27167), StringTable.GetString(27180));
		public static readonly IAgencyInfo HT = new AgencyInfo(960, StringTable.GetString(27289), StringTable.GetString(27289), StringTable.GetString(27294), StringTable.GetString(27305));
		public static readonly IAgencyInfo HN = new AgencyInfo(970, StringTable.GetString(27388), StringTable.GetString(27388), StringTable.GetString(27393), StringTable.GetString(27410));
		public static readonly IAgencyInfo IQ = new AgencyInfo(980, StringTable.GetString(27463), StringTable.GetString(27463), StringTable.GetString(27468), StringTable.GetString(27477));
		/// <summary>
		/// IL, at 1000, heads a group with I1 (1001) and I2 (1002) declared directly after it. All
		/// three share 27582 and 27587.
		/// </summary>
		public static readonly IAgencyInfo IL = new AgencyInfo(1000, StringTable.GetString(27582), StringTable.GetString(27582), StringTable.GetString(27587), StringTable.GetString(27600));
		public static readonly IAgencyInfo I1 = new AgencyInfo(1001, StringTable.GetString(27582), StringTable.GetString(27673), StringTable.GetString(27587), StringTable.GetString(27678));
		public static readonly IAgencyInfo I2 = new AgencyInfo(1002, StringTable.GetString(27582), StringTable.GetString(27711), StringTable.GetString(27587), StringTable.GetString(27716));
		public static readonly IAgencyInfo JO = new AgencyInfo(1020, StringTable.GetString(27739), StringTable.GetString(27739), StringTable.GetString(27744), StringTable.GetString(27757));
		public static readonly IAgencyInfo KE = new AgencyInfo(1030, StringTable.GetString(27816), StringTable.GetString(27816), StringTable.GetString(27821), StringTable.GetString(27832));
		public static readonly IAgencyInfo KI = new AgencyInfo(1040, StringTable.GetString(27911), StringTable.GetString(27911), StringTable.GetString(27916), StringTable.GetString(27933));
		public static readonly IAgencyInfo LB = new AgencyInfo(1070, StringTable.GetString(28014), StringTable.GetString(28014), StringTable.GetString(28019), StringTable.GetString(28034));
		public static readonly IAgencyInfo LR = new AgencyInfo(1080, StringTable.GetString(28107), StringTable.GetString(28107), StringTable.GetString(28112), StringTable.GetString(28127));
		/// <summary>
		/// LY is another entry whose fourth index is 23581, shared with AO.
		/// </summary>
		public static readonly IAgencyInfo LY = new AgencyInfo(1090, StringTable.GetString(28198), StringTable.GetString(28198), StringTable.GetString(28203), StringTable.GetString(23581));
		public static readonly IAgencyInfo LT = new AgencyInfo(1100, StringTable.GetString(28248), StringTable.GetString(28248), StringTable.GetString(28253), StringTable.GetString(28272));
		public static readonly IAgencyInfo MG = new AgencyInfo(1110, StringTable.GetString(28355), StringTable.GetString(28355), StringTable.GetString(28360), StringTable.GetString(28381));
		public static readonly IAgencyInfo MW = new AgencyInfo(1120, StringTable.GetString(28478), StringTable.GetString(28478), StringTable.GetString(28483), StringTable.GetString(28496));
		/// <summary>
		/// M2 is derived from MW at 1121, repeating 28478 and 28483, and adding 28545 and 28550.
		/// </summary>
		public static readonly IAgencyInfo M2 = new AgencyInfo(1121, StringTable.GetString(28478), StringTable.GetString(28545), StringTable.GetString(28483), StringTable.GetString(28550));
		public static readonly IAgencyInfo MV = new AgencyInfo(1130, StringTable.GetString(28585), StringTable.GetString(28585), StringTable.GetString(28590), StringTable.GetString(28607));
		public static readonly IAgencyInfo MT = new AgencyInfo(1140, StringTable.GetString(28692), StringTable.GetString(28692), StringTable.GetString(28697), StringTable.GetString(28708));
		public static readonly IAgencyInfo MH = new AgencyInfo(1150, StringTable.GetString(28831), StringTable.GetString(28831), StringTable.GetString(28836), StringTable.GetString(28869));
		public static readonly IAgencyInfo MR = new AgencyInfo(1160, StringTable.GetString(28944), StringTable.GetString(28944), StringTable.GetString(28949), StringTable.GetString(28970));
		/// <summary>
		/// FM also passes 23581 as its fourth index.
		/// </summary>
		public static readonly IAgencyInfo FM = new AgencyInfo(1190, StringTable.GetString(29037), StringTable.GetString(29037), StringTable.GetString(29042), StringTable.GetString(23581));
		/// <summary>
		/// M1 breaks the common layout: its four indices (29107, 29112, 29117, 29138) are all
		/// different, so its first and second strings are not the same. ME, declared much later at
		/// 1225, repeats 29107 and 29117.
		/// </summary>
		public static readonly IAgencyInfo M1 = new AgencyInfo(1226, StringTable.GetString(29107), StringTable.GetString(29112), StringTable.GetString(29117), StringTable.GetString(29138));
		/// <summary>
		/// M3 also uses four different indices. Its first index 29227 is used again as the second
		/// string of MS.
		/// </summary>
		public static readonly IAgencyInfo M3 = new AgencyInfo(1197, StringTable.GetString(29227), StringTable.GetString(29232), StringTable.GetString(29237), StringTable.GetString(29258));
		public static readonly IAgencyInfo NA = new AgencyInfo(1230, StringTable.GetString(29309), StringTable.GetString(29309), StringTable.GetString(29314), StringTable.GetString(29329));
		public static readonly IAgencyInfo NR = new AgencyInfo(1240, StringTable.GetString(29426), StringTable.GetString(29426), StringTable.GetString(29431), StringTable.GetString(29442));
		public static readonly IAgencyInfo NI = new AgencyInfo(1250, StringTable.GetString(29497), StringTable.GetString(29497), StringTable.GetString(29502), StringTable.GetString(29521));
		/// <summary>
		/// NU is numbered 1255, a step of 5 from NI's 1250.
		/// </summary>
		public static readonly IAgencyInfo NU = new AgencyInfo(1255, StringTable.GetString(29813), StringTable.GetString(29813), StringTable.GetString(29818), StringTable.GetString(29827));
		public static readonly IAgencyInfo PW = new AgencyInfo(1260, StringTable.GetString(29878), StringTable.GetString(29878), StringTable.GetString(29883), StringTable.GetString(29894));
		public static readonly IAgencyInfo PA = new AgencyInfo(1270, StringTable.GetString(29947), StringTable.GetString(29947), StringTable.GetString(29952), StringTable.GetString(29965));
		public static readonly IAgencyInfo PY = new AgencyInfo(1280, StringTable.GetString(30028), StringTable.GetString(30028), StringTable.GetString(30033), StringTable.GetString(30050));
		public static readonly IAgencyInfo KN = new AgencyInfo(1310, StringTable.GetString(30202), StringTable.GetString(30202), StringTable.GetString(30207), StringTable.GetString(30250));
		public static readonly IAgencyInfo LC = new AgencyInfo(1320, StringTable.GetString(30375), StringTable.GetString(30375), StringTable.GetString(30380), StringTable.GetString(30403));
		/// <summary>
		/// VC uses the low index 7758 for its first pair, the same range as IS, ID, VE and CR.
		/// </summary>
		public static readonly IAgencyInfo VC = new AgencyInfo(1330, StringTable.GetString(7758), StringTable.GetString(7758), StringTable.GetString(30543), StringTable.GetString(30608));
		public static readonly IAgencyInfo WS = new AgencyInfo(1340, StringTable.GetString(30681), StringTable.GetString(30681), StringTable.GetString(30686), StringTable.GetString(30697));
		/// <summary>
		/// ST's fourth index is the shared 23581.
		/// </summary>
		public static readonly IAgencyInfo ST = new AgencyInfo(1350, StringTable.GetString(30800), StringTable.GetString(30800), StringTable.GetString(30805), StringTable.GetString(23581));
		public static readonly IAgencyInfo SN = new AgencyInfo(1370, StringTable.GetString(30848), StringTable.GetString(30848), StringTable.GetString(30853), StringTable.GetString(30868));
		public static readonly IAgencyInfo SC = new AgencyInfo(1380, StringTable.GetString(30995), StringTable.GetString(30995), StringTable.GetString(31000), StringTable.GetString(31021));
		public static readonly IAgencyInfo SL = new AgencyInfo(1390, StringTable.GetString(31130), StringTable.GetString(31130), StringTable.GetString(31135), StringTable.GetString(31160));
		public static readonly IAgencyInfo SB = new AgencyInfo(1410, StringTable.GetString(31294), StringTable.GetString(31294), StringTable.GetString(31299), StringTable.GetString(31330));
		public static readonly IAgencyInfo SO = new AgencyInfo(1420, StringTable.GetString(31423), StringTable.GetString(31423), StringTable.GetString(31428), StringTable.GetString(31443));
		/// <summary>
		/// SD's fourth index 24765 is the same one B2 uses in fourth position.
		/// </summary>
		public static readonly IAgencyInfo SD = new AgencyInfo(1430, StringTable.GetString(31496), StringTable.GetString(31496), StringTable.GetString(31501), StringTable.GetString(24765));
		public static readonly IAgencyInfo TZ = new AgencyInfo(1440, StringTable.GetString(31512), StringTable.GetString(31512), StringTable.GetString(31517), StringTable.GetString(31534));
		/// <summary>
		/// T1 is derived from TZ at 1441, repeating 31512 and 31517.
		/// </summary>
		public static readonly IAgencyInfo T1 = new AgencyInfo(1441, StringTable.GetString(31512), StringTable.GetString(31776), StringTable.GetString(31517), StringTable.GetString(31781));
		public static readonly IAgencyInfo TG = new AgencyInfo(1450, StringTable.GetString(31842), StringTable.GetString(31842), StringTable.GetString(31847), StringTable.GetString(31856));
		/// <summary>
		/// TK's fourth index is again 23581. With AO, DM, LY, FM and ST, six entries share it.
		/// </summary>
		public static readonly IAgencyInfo TK = new AgencyInfo(1460, StringTable.GetString(31935), StringTable.GetString(31935), StringTable.GetString(31940), StringTable.GetString(23581));
		/// <summary>
		/// TC's fourth index 25262 is shared with KY.
		/// </summary>
		public static readonly IAgencyInfo TC = new AgencyInfo(1475, StringTable.GetString(31955), StringTable.GetString(31955), StringTable.GetString(31960), StringTable.GetString(25262));
		public static readonly IAgencyInfo TV = new AgencyInfo(1480, StringTable.GetString(32005), StringTable.GetString(32005), StringTable.GetString(32010), StringTable.GetString(32023));
		public static readonly IAgencyInfo UG = new AgencyInfo(1485, StringTable.GetString(32112), StringTable.GetString(32112), StringTable.GetString(32117), StringTable.GetString(32130));
		public static readonly IAgencyInfo VU = new AgencyInfo(1500, StringTable.GetString(32205), StringTable.GetString(32205), StringTable.GetString(32210), StringTable.GetString(32225));
		public static readonly IAgencyInfo VN = new AgencyInfo(1510, StringTable.GetString(32276), StringTable.GetString(32276), StringTable.GetString(32281), StringTable.GetString(32298));
		/// <summary>
		/// V1 is derived from VN at 1511. V2, declared near the end of the list at 1512, repeats
		/// the same parent indices 32276 and 32281.
		/// </summary>
		public static readonly IAgencyInfo V1 = new AgencyInfo(1511, StringTable.GetString(32276), StringTable.GetString(32361), StringTable.GetString(32281), StringTable.GetString(32366));
		/// <summary>
		/// YE closes the run of entries that fetch all four strings from the table. After it, the
		/// layout changes.
		/// </summary>
		public static readonly IAgencyInfo YE = new AgencyInfo(1520, StringTable.GetString(32443), StringTable.GetString(32443), StringTable.GetString(32448), StringTable.GetString(32459));
		/// <summary>
		/// From AA onward most entries pass the literal "" as first and third argument, so only the
		/// second and fourth strings are read from StringTable. In AA these are 32605 and 32610,
		/// again differing by 5.
		/// </summary>
		public static readonly IAgencyInfo AA = new AgencyInfo(1810, "", StringTable.GetString(32605), "", StringTable.GetString(32610));
		/// <summary>
		/// MS passes 29227 as its second string, the index that M3 uses as its first. The same
		/// table entry therefore feeds different slots in two objects.
		/// </summary>
		public static readonly IAgencyInfo MS = new AgencyInfo(2010, "", StringTable.GetString(29227), "", StringTable.GetString(32701));
		/// <summary>
		/// Agency0M's integer 3817 does not fit the 2010 to 2040 range of its neighbours MS, IC and
		/// EA. As everywhere, the integer is a literal and is passed on unchanged.
		/// </summary>
		public static readonly IAgencyInfo Agency0M = new AgencyInfo(3817, "", StringTable.GetString(32929), "", StringTable.GetString(32934));
		public static readonly IAgencyInfo IC = new AgencyInfo(2030, "", StringTable.GetString(32963), "", StringTable.GetString(32968));
		public static readonly IAgencyInfo EA = new AgencyInfo(2040, "", StringTable.GetString(33043), "", StringTable.GetString(33048));
		/// <summary>
		/// QM starts a run of 38 entries, QM through XW, with integers from 1600 to 1970 in steps
		/// of 10. Agency4P is interleaved among them with 16012. Each entry in the run passes two
		/// indices that differ by 5, for example 33129 and 33134 here.
		/// </summary>
		public static readonly IAgencyInfo QM = new AgencyInfo(1600, "", StringTable.GetString(33129), "", StringTable.GetString(33134));
		public static readonly IAgencyInfo QN = new AgencyInfo(1610, "", StringTable.GetString(33213), "", StringTable.GetString(33218));
		public static readonly IAgencyInfo QO = new AgencyInfo(1620, "", StringTable.GetString(33303), "", StringTable.GetString(33308));
		public static readonly IAgencyInfo QP = new AgencyInfo(1630, "", StringTable.GetString(33379), "", StringTable.GetString(33384));
		public static readonly IAgencyInfo QQ = new AgencyInfo(1640, "", StringTable.GetString(33461), "", StringTable.GetString(33466));
		public static readonly IAgencyInfo QR = new AgencyInfo(1650, "", StringTable.GetString(33555), "", StringTable.GetString(33560));
		public static readonly IAgencyInfo QS = new AgencyInfo(1660, "", StringTable.GetString(33623), "", StringTable.GetString(33628));
		public static readonly IAgencyInfo QT = new AgencyInfo(1670, "", StringTable.GetString(33701), "", StringTable.GetString(33706));
		public static readonly IAgencyInfo QU = new AgencyInfo(1680, "", StringTable.GetString(33773), "", StringTable.GetString(33778));
		public static readonly IAgencyInfo QV = new AgencyInfo(1690, "", StringTable.GetString(33857), "", StringTable.GetString(33862));
		public static readonly IAgencyInfo QW = new AgencyInfo(1700, "", StringTable.GetString(33931), "", StringTable.GetString(33936));
		public static readonly IAgencyInfo QX = new AgencyInfo(1710, "", StringTable.GetString(34009), "", StringTable.GetString(34014));
		public static readonly IAgencyInfo QY = new AgencyInfo(1720, "", StringTable.GetString(34121), "", StringTable.GetString(34126));
		public static readonly IAgencyInfo QZ = new AgencyInfo(1730, "", StringTable.GetString(34229), "", StringTable.GetString(34234));
		/// <summary>
		/// XA continues the same run at 1740. The two-letter names carry no meaning the code relies
		/// on.
		/// </summary>
		public static readonly IAgencyInfo XA = new AgencyInfo(1740, "", StringTable.GetString(34329), "", StringTable.GetString(34334));
		public static readonly IAgencyInfo XB = new AgencyInfo(1750, "", StringTable.GetString(34411), "", StringTable.GetString(34416));
		public static readonly IAgencyInfo XC = new AgencyInfo(1760, "", StringTable.GetString(34497), "", StringTable.GetString(34502));
		public static readonly IAgencyInfo XD = new AgencyInfo(1770, "", StringTable.GetString(34569), "", StringTable.GetString(34574));
		public static readonly IAgencyInfo XE = new AgencyInfo(1780, "", StringTable.GetString(34728), "", StringTable.GetString(34733));
		public static readonly IAgencyInfo XF = new AgencyInfo(1790, "", StringTable.GetString(34818), "", StringTable.GetString(34823));
		public static readonly IAgencyInfo XG = new AgencyInfo(1800, "", StringTable.GetString(34906), "", StringTable.GetString(34911));
		/// <summary>
		/// Agency4P, numbered 16012, is declared inside the 1600 to 1970 run between XG and XH. Its
		/// switch case sits in the matching place in GetAgencyInfo.
		/// </summary>
		public static readonly IAgencyInfo Agency4P = new AgencyInfo(16012, "", StringTable.GetString(34976), "", StringTable.GetString(34981));
		public static readonly IAgencyInfo XH = new AgencyInfo(1820, "", StringTable.GetString(35102), "", StringTable.GetString(35107));
		public static readonly IAgencyInfo XI = new AgencyInfo(1830, "", StringTable.GetString(35168), "", StringTable.GetString(35173));
		public static readonly IAgencyInfo XJ = new AgencyInfo(1840, "", StringTable.GetString(35244), "", StringTable.GetString(35249));
		public static readonly IAgencyInfo XK = new AgencyInfo(1850, "", StringTable.GetString(35340), "", StringTable.GetString(35345));
		public static readonly IAgencyInfo XL = new AgencyInfo(1860, "", StringTable.GetString(35430), "", StringTable.GetString(35435));
		public static readonly IAgencyInfo XM = new AgencyInfo(1870, "", StringTable.GetString(35528), "", StringTable.GetString(35533));
		public static readonly IAgencyInfo XN = new AgencyInfo(1880, "", StringTable.GetString(35652), "", StringTable.GetString(35657));
		public static readonly IAgencyInfo XO = new AgencyInfo(1890, "", StringTable.GetString(35732), "", StringTable.GetString(35737));
		public static readonly IAgencyInfo XP = new AgencyInfo(1900, "", StringTable.GetString(35828), "", StringTable.GetString(35833));
		public static readonly IAgencyInfo XQ = new AgencyInfo(1910, "", StringTable.GetString(35922), "", StringTable.GetString(35927));
		public static readonly IAgencyInfo XR = new AgencyInfo(1920, "", StringTable.GetString(36008), "", StringTable.GetString(36013));
		public static readonly IAgencyInfo XS = new AgencyInfo(1930, "", StringTable.GetString(36108), "", StringTable.GetString(36113));
		public static readonly IAgencyInfo XT = new AgencyInfo(1940, "", StringTable.GetString(36210), "", StringTable.GetString(36215));
		public static readonly IAgencyInfo XU = new AgencyInfo(1950, "", StringTable.GetString(36302), "", StringTable.GetString(36307));
		public static readonly IAgencyInfo XV = new AgencyInfo(1960, "", StringTable.GetString(36356), "", StringTable.GetString(36361));
		public static readonly IAgencyInfo XW = new AgencyInfo(1970, "", StringTable.GetString(36428), "", StringTable.GetString(36433));
		/// <summary>
		/// PM is numbered 2020. Together with MS (2010), IC (2030) and EA (2040), it completes a
		/// group of integers whose fields are spread over four separate positions.
		/// </summary>
		public static readonly IAgencyInfo PM = new AgencyInfo(2020, "", StringTable.GetString(36552), "", StringTable.GetString(36557));
		/// <summary>
		/// Agency1A opens the entries named Agency plus digit and letter. Their integers are
		/// literals like the rest and are not derived from the names.
		/// </summary>
		public static readonly IAgencyInfo Agency1A = new AgencyInfo(6682, "", StringTable.GetString(36640), "", StringTable.GetString(36645));
		/// <summary>
		/// Agency1B is constructed with the integer 0, the only zero in the list. The switch
		/// handles it as an ordinary case, so GetAgencyInfo(S62Agency.Agency1B) returns this object
		/// rather than null.
		/// </summary>
		public static readonly IAgencyInfo Agency1B = new AgencyInfo(0, "", StringTable.GetString(36658), "", StringTable.GetString(36663));
		public static readonly IAgencyInfo Agency1C = new AgencyInfo(7196, "", StringTable.GetString(36722), "", StringTable.GetString(36727));
		public static readonly IAgencyInfo Agency1D = new AgencyInfo(7453, "", StringTable.GetString(36738), "", StringTable.GetString(36743));
		public static readonly IAgencyInfo Agency1E = new AgencyInfo(7710, "", StringTable.GetString(36832), "", StringTable.GetString(36837));
		public static readonly IAgencyInfo Agency1F = new AgencyInfo(7967, "", StringTable.GetString(36874), "", StringTable.GetString(36879));
		/// <summary>
		/// Agency1F through Agency1Z use the consecutive integers 7967 to 7987, one per letter from
		/// F to Z.
		/// </summary>
		public static readonly IAgencyInfo Agency1G = new AgencyInfo(7968, "", StringTable.GetString(36966), "", StringTable.GetString(36971));
		public static readonly IAgencyInfo Agency1H = new AgencyInfo(7969, "", StringTable.GetString(37012), "", StringTable.GetString(37017));
		public static readonly IAgencyInfo Agency1I = new AgencyInfo(7970, "", StringTable.GetString(37108), "", StringTable.GetString(37113));
		public static readonly IAgencyInfo Agency1J = new AgencyInfo(7971, "", StringTable.GetString(37146), "", StringTable.GetString(37151));
		public static readonly IAgencyInfo Agency1K = new AgencyInfo(7972, "", StringTable.GetString(37220), "", StringTable.GetString(37225));
		public static readonly IAgencyInfo Agency1L = new AgencyInfo(7973, "", StringTable.GetString(37268), "", StringTable.GetString(37273));
		public static readonly IAgencyInfo Agency1M = new AgencyInfo(7974, "", StringTable.GetString(37302), "", StringTable.GetString(37307));
		public static readonly IAgencyInfo Agency1N = new AgencyInfo(7975, "", StringTable.GetString(37342), "", StringTable.GetString(37347));
		public static readonly IAgencyInfo Agency1O = new AgencyInfo(7976, "", StringTable.GetString(37414), "", StringTable.GetString(37419));
		public static readonly IAgencyInfo Agency1P = new AgencyInfo(7977, "", StringTable.GetString(37462), "", StringTable.GetString(37467));
		public static readonly IAgencyInfo Agency1Q = new AgencyInfo(7978, "", StringTable.GetString(37516), "", StringTable.GetString(37521));
		public static readonly IAgencyInfo Agency1R = new AgencyInfo(7979, "", StringTable.GetString(37578), "", StringTable.GetString(37583));
		public static readonly IAgencyInfo Agency1S = new AgencyInfo(7980, "", StringTable.GetString(37614), "", StringTable.GetString(37619));
		public static readonly IAgencyInfo Agency1T = new AgencyInfo(7981, "", StringTable.GetString(37690), "", StringTable.GetString(37695));
		public static readonly IAgencyInfo Agency1U = new AgencyInfo(7982, "", StringTable.GetString(37746), "", StringTable.GetString(37751));
		public static readonly IAgencyInfo Agency1V = new AgencyInfo(7983, "", StringTable.GetString(37840), "", StringTable.GetString(37845));
		public static readonly IAgencyInfo Agency1W = new AgencyInfo(7984, "", StringTable.GetString(37964), "", StringTable.GetString(37969));
		public static readonly IAgencyInfo Agency1X = new AgencyInfo(7985, "", StringTable.GetString(38088), "", StringTable.GetString(38093));
		public static readonly IAgencyInfo Agency1Y = new AgencyInfo(7986, "", StringTable.GetString(38132), "", StringTable.GetString(38137));
		public static readonly IAgencyInfo Agency1Z = new AgencyInfo(7987, "", StringTable.GetString(38184), "", StringTable.GetString(38189));
		/// <summary>
		/// Agency2A through Agency2E take 10794, 11051, 11308, 11565 and 11822. These are not
		/// consecutive, unlike the run just above.
		/// </summary>
		public static readonly IAgencyInfo Agency2A = new AgencyInfo(10794, "", StringTable.GetString(38258), "", StringTable.GetString(38263));
		public static readonly IAgencyInfo Agency2B = new AgencyInfo(11051, "", StringTable.GetString(38352), "", StringTable.GetString(38357));
		public static readonly IAgencyInfo Agency2C = new AgencyInfo(11308, "", StringTable.GetString(38434), "", StringTable.GetString(38439));
		public static readonly IAgencyInfo Agency2D = new AgencyInfo(11565, "", StringTable.GetString(38472), "", StringTable.GetString(38477));
		public static readonly IAgencyInfo Agency2E = new AgencyInfo(11822, "", StringTable.GetString(38526), "", StringTable.GetString(38531));
		/// <summary>
		/// Agency2H and Agency2I (12055, 12056) are followed by Agency2J and Agency2K at 12083 and
		/// 12084, then Agency2M at 12060. The integers are not in increasing order here.
		/// </summary>
		public static readonly IAgencyInfo Agency2H = new AgencyInfo(12055, "", StringTable.GetString(38560), "", StringTable.GetString(38565));
		public static readonly IAgencyInfo Agency2I = new AgencyInfo(12056, "", StringTable.GetString(38590), "", StringTable.GetString(38595));
		public static readonly IAgencyInfo Agency2J = new AgencyInfo(12083, "", StringTable.GetString(38648), "", StringTable.GetString(38653));
		public static readonly IAgencyInfo Agency2K = new AgencyInfo(12084, "", StringTable.GetString(38664), "", StringTable.GetString(38669));
		public static readonly IAgencyInfo Agency2M = new AgencyInfo(12060, "", StringTable.GetString(38688), "", StringTable.GetString(38693));
		public static readonly IAgencyInfo Agency2N = new AgencyInfo(12061, "", StringTable.GetString(38788), "", StringTable.GetString(38793));
		/// <summary>
		/// Agency2P and Agency2R use 12063 and 12065. Agency2G, Agency2L, Agency2O, Agency2Q and
		/// Agency2Z are declared elsewhere in the list.
		/// </summary>
		public static readonly IAgencyInfo Agency2P = new AgencyInfo(12063, "", StringTable.GetString(38846), "", StringTable.GetString(38851));
		public static readonly IAgencyInfo Agency2R = new AgencyInfo(12065, "", StringTable.GetString(38882), "", StringTable.GetString(38887));
		public static readonly IAgencyInfo Agency2S = new AgencyInfo(12079, "", StringTable.GetString(38922), "", StringTable.GetString(38927));
		public static readonly IAgencyInfo Agency2T = new AgencyInfo(12093, "", StringTable.GetString(39016), "", StringTable.GetString(39021));
		public static readonly IAgencyInfo Agency2U = new AgencyInfo(12094, "", StringTable.GetString(39068), "", StringTable.GetString(39073));
		public static readonly IAgencyInfo Agency2V = new AgencyInfo(12095, "", StringTable.GetString(39102), "", StringTable.GetString(39107));
		public static readonly IAgencyInfo Agency2W = new AgencyInfo(12096, "", StringTable.GetString(39212), "", StringTable.GetString(39217));
		public static readonly IAgencyInfo Agency2X = new AgencyInfo(12097, "", StringTable.GetString(39336), "", StringTable.GetString(39341));
		/// <summary>
		/// Agency3A to Agency3C use 14906, 15163 and 15420. Agency3E follows at 15934, while
		/// Agency3D is declared much further down.
		/// </summary>
		public static readonly IAgencyInfo Agency3A = new AgencyInfo(14906, "", StringTable.GetString(39366), "", StringTable.GetString(39371));
		public static readonly IAgencyInfo Agency3B = new AgencyInfo(15163, "", StringTable.GetString(39486), "", StringTable.GetString(39491));
		public static readonly IAgencyInfo Agency3C = new AgencyInfo(15420, "", StringTable.GetString(39538), "", StringTable.GetString(39543));
		public static readonly IAgencyInfo Agency3E = new AgencyInfo(15934, "", StringTable.GetString(39614), "", StringTable.GetString(39619));
		/// <summary>
		/// Agency3I uses 16194, and Agency3R to Agency3W follow consecutively from 16203 to 16208.
		/// </summary>
		public static readonly IAgencyInfo Agency3I = new AgencyInfo(16194, "", StringTable.GetString(39759), "", StringTable.GetString(39764));
		public static readonly IAgencyInfo Agency3R = new AgencyInfo(16203, "", StringTable.GetString(39773), "", StringTable.GetString(39778));
		public static readonly IAgencyInfo Agency3S = new AgencyInfo(16204, "", StringTable.GetString(39819), "", StringTable.GetString(39824));
		public static readonly IAgencyInfo Agency3T = new AgencyInfo(16205, "", StringTable.GetString(39903), "", StringTable.GetString(39908));
		public static readonly IAgencyInfo Agency3U = new AgencyInfo(16206, "", StringTable.GetString(39959), "", StringTable.GetString(39964));
		public static readonly IAgencyInfo Agency3V = new AgencyInfo(16207, "", StringTable.GetString(40067), "", StringTable.GetString(40072));
		public static readonly IAgencyInfo Agency3W = new AgencyInfo(16208, "", StringTable.GetString(40161), "", StringTable.GetString(40166));
		/// <summary>
		/// Agency4A, Agency4B and Agency4C (19018, 19275, 19532) precede a block from 20306 to
		/// 20323 whose last digits track the letter order I, R, T, U, V, W, Z.
		/// </summary>
		public static readonly IAgencyInfo Agency4A = new AgencyInfo(19018, "", StringTable.GetString(40219), "", StringTable.GetString(40224));
		public static readonly IAgencyInfo Agency4B = new AgencyInfo(19275, "", StringTable.GetString(40508), "", StringTable.GetString(40513));
		public static readonly IAgencyInfo Agency4C = new AgencyInfo(19532, "", StringTable.GetString(40552), "", StringTable.GetString(40557));
		public static readonly IAgencyInfo Agency4I = new AgencyInfo(20306, "", StringTable.GetString(40634), "", StringTable.GetString(40639));
		public static readonly IAgencyInfo Agency4R = new AgencyInfo(20315, "", StringTable.GetString(40680), "", StringTable.GetString(40685));
		public static readonly IAgencyInfo Agency4T = new AgencyInfo(20317, "", StringTable.GetString(40734), "", StringTable.GetString(40739));
		public static readonly IAgencyInfo Agency4U = new AgencyInfo(20318, "", StringTable.GetString(40780), "", StringTable.GetString(40785));
		public static readonly IAgencyInfo Agency4V = new AgencyInfo(20319, "", StringTable.GetString(40965), "", StringTable.GetString(40970));
		public static readonly IAgencyInfo Agency4W = new AgencyInfo(20320, "", StringTable.GetString(41035), "", StringTable.GetString(41040));
		public static readonly IAgencyInfo Agency4Z = new AgencyInfo(20323, "", StringTable.GetString(41155), "", StringTable.GetString(41160));
		public static readonly IAgencyInfo Agency5C = new AgencyInfo(23644, "", StringTable.GetString(41185), "", StringTable.GetString(41190));
		public static readonly IAgencyInfo Agency5M = new AgencyInfo(24422, "", StringTable.GetString(41231), "", StringTable.GetString(41236));
		/// <summary>
		/// Agency5T (24455) is declared before Agency5U (24430), so integers decrease here even
		/// though the letters increase.
		/// </summary>
		public static readonly IAgencyInfo Agency5T = new AgencyInfo(24455, "", StringTable.GetString(41341), "", StringTable.GetString(41346));
		public static readonly IAgencyInfo Agency5U = new AgencyInfo(24430, "", StringTable.GetString(41373), "", StringTable.GetString(41378));
		public static readonly IAgencyInfo Agency5W = new AgencyInfo(24432, "", StringTable.GetString(41429), "", StringTable.GetString(41434));
		public static readonly IAgencyInfo Agency6C = new AgencyInfo(27756, "", StringTable.GetString(41555), "", StringTable.GetString(41560));
		public static readonly IAgencyInfo Agency7C = new AgencyInfo(31868, "", StringTable.GetString(41609), "", StringTable.GetString(41614));
		public static readonly IAgencyInfo Agency7H = new AgencyInfo(32641, "", StringTable.GetString(41651), "", StringTable.GetString(41656));
		public static readonly IAgencyInfo Agency7R = new AgencyInfo(32651, "", StringTable.GetString(41717), "", StringTable.GetString(41722));
		public static readonly IAgencyInfo Agency7S = new AgencyInfo(32652, "", StringTable.GetString(41835), "", StringTable.GetString(41840));
		public static readonly IAgencyInfo Agency7T = new AgencyInfo(32653, "", StringTable.GetString(41899), "", StringTable.GetString(41904));
		/// <summary>
		/// Agency8A (35466) and Agency8C (35980) are the only 8-prefixed entries in this stretch.
		/// Agency8E, 8R, 8T, 8V and 8W appear later.
		/// </summary>
		public static readonly IAgencyInfo Agency8A = new AgencyInfo(35466, "", StringTable.GetString(41925), "", StringTable.GetString(41930));
		public static readonly IAgencyInfo Agency8C = new AgencyInfo(35980, "", StringTable.GetString(41999), "", StringTable.GetString(42004));
		public static readonly IAgencyInfo Agency9A = new AgencyInfo(39578, "", StringTable.GetString(42029), "", StringTable.GetString(42034));
		public static readonly IAgencyInfo Agency9H = new AgencyInfo(40865, "", StringTable.GetString(42059), "", StringTable.GetString(42064));
		public static readonly IAgencyInfo Agency9S = new AgencyInfo(40876, "", StringTable.GetString(42109), "", StringTable.GetString(42114));
		public static readonly IAgencyInfo Agency9T = new AgencyInfo(40877, "", StringTable.GetString(42175), "", StringTable.GetString(42180));
		public static readonly IAgencyInfo Agency9Z = new AgencyInfo(40883, "", StringTable.GetString(42227), "", StringTable.GetString(42232));
		/// <summary>
		/// From Agency9D onward the field order no longer follows the digit-letter names: Agency9D
		/// comes after Agency9Z, and Agency7L, Agency5I and others follow without order.
		/// </summary>
		public static readonly IAgencyInfo Agency9D = new AgencyInfo(39624, "", StringTable.GetString(42259), "", StringTable.GetString(42264));
		public static readonly IAgencyInfo Agency7L = new AgencyInfo(32264, "", StringTable.GetString(42367), "", StringTable.GetString(42372));
		public static readonly IAgencyInfo Agency5I = new AgencyInfo(24418, "", StringTable.GetString(42391), "", StringTable.GetString(42396));
		public static readonly IAgencyInfo Agency9C = new AgencyInfo(40092, "", StringTable.GetString(42465), "", StringTable.GetString(42470));
		public static readonly IAgencyInfo Agency4S = new AgencyInfo(20316, "", StringTable.GetString(42501), "", StringTable.GetString(42506));
		public static readonly IAgencyInfo Agency6A = new AgencyInfo(27242, "", StringTable.GetString(42565), "", StringTable.GetString(42570));
		public static readonly IAgencyInfo Agency5A = new AgencyInfo(23130, "", StringTable.GetString(42579), "", StringTable.GetString(42584));
		public static readonly IAgencyInfo Agency6B = new AgencyInfo(27499, "", StringTable.GetString(42659), "", StringTable.GetString(42664));
		public static readonly IAgencyInfo Agency4E = new AgencyInfo(20046, "", StringTable.GetString(42703), "", StringTable.GetString(42708));
		/// <summary>
		/// Agency3F (16191) and Agency3H (16193) sit next to the Agency3I to Agency3W block by
		/// integer but are declared far from it.
		/// </summary>
		public static readonly IAgencyInfo Agency3F = new AgencyInfo(16191, "", StringTable.GetString(42803), "", StringTable.GetString(42808));
		public static readonly IAgencyInfo Agency3H = new AgencyInfo(16193, "", StringTable.GetString(42833), "", StringTable.GetString(42838));
		public static readonly IAgencyInfo Agency2Z = new AgencyInfo(12099, "", StringTable.GetString(42863), "", StringTable.GetString(42868));
		public static readonly IAgencyInfo Agency4N = new AgencyInfo(20311, "", StringTable.GetString(42969), "", StringTable.GetString(42974));
		public static readonly IAgencyInfo Agency5N = new AgencyInfo(24423, "", StringTable.GetString(42999), "", StringTable.GetString(43004));
		public static readonly IAgencyInfo Agency7V = new AgencyInfo(32655, "", StringTable.GetString(43027), "", StringTable.GetString(43032));
		public static readonly IAgencyInfo Agency3O = new AgencyInfo(16200, "", StringTable.GetString(43071), "", StringTable.GetString(43076));
		public static readonly IAgencyInfo Agency3P = new AgencyInfo(16201, "", StringTable.GetString(43113), "", StringTable.GetString(43118));
		public static readonly IAgencyInfo Agency5E = new AgencyInfo(24158, "", StringTable.GetString(43195), "", StringTable.GetString(43200));
		public static readonly IAgencyInfo Agency5P = new AgencyInfo(24425, "", StringTable.GetString(43277), "", StringTable.GetString(43282));
		public static readonly IAgencyInfo Agency5R = new AgencyInfo(24427, "", StringTable.GetString(43329), "", StringTable.GetString(43334));
		/// <summary>
		/// Agency6U carries 28542. Like the other Agency-named entries, only its second and fourth
		/// arguments come from the table (43604, 43609).
		/// </summary>
		public static readonly IAgencyInfo Agency6U = new AgencyInfo(28542, "", StringTable.GetString(43604), "", StringTable.GetString(43609));
		public static readonly IAgencyInfo Agency7W = new AgencyInfo(32656, "", StringTable.GetString(43726), "", StringTable.GetString(43731));
		public static readonly IAgencyInfo Agency3N = new AgencyInfo(16199, "", StringTable.GetString(43778), "", StringTable.GetString(43783));
		public static readonly IAgencyInfo Agency7A = new AgencyInfo(31354, "", StringTable.GetString(43820), "", StringTable.GetString(43825));
		public static readonly IAgencyInfo Agency3D = new AgencyInfo(16035, "", StringTable.GetString(43936), "", StringTable.GetString(43941));
		public static readonly IAgencyInfo Agency7J = new AgencyInfo(32298, "", StringTable.GetString(43974), "", StringTable.GetString(43979));
		/// <summary>
		/// Agency2G, declared here with 11973, is the only 2-prefixed entry after the Agency2A to
		/// Agency2Z block.
		/// </summary>
		public static readonly IAgencyInfo Agency2G = new AgencyInfo(11973, "", StringTable.GetString(44010), "", StringTable.GetString(44015));
		public static readonly IAgencyInfo Agency6P = new AgencyInfo(28243, "", StringTable.GetString(44048), "", StringTable.GetString(44053));
		public static readonly IAgencyInfo Agency6N = new AgencyInfo(28233, "", StringTable.GetString(44098), "", StringTable.GetString(44103));
		public static readonly IAgencyInfo Agency5Z = new AgencyInfo(24168, "", StringTable.GetString(44122), "", StringTable.GetString(44127));
		public static readonly IAgencyInfo Agency3Z = new AgencyInfo(16038, "", StringTable.GetString(44162), "", StringTable.GetString(44167));
		/// <summary>
		/// S1 is derived from SA but declared far from it: 1360 plus 5 gives 1365, and SA's 20641
		/// and 20646 are repeated in first and third position.
		/// </summary>
		public static readonly IAgencyInfo S1 = new AgencyInfo(1365, StringTable.GetString(20641), StringTable.GetString(44212), StringTable.GetString(20646), StringTable.GetString(44217));
		/// <summary>
		/// R1 repeats Russia's indices 20498 and 20503 and takes 425, Russia's 420 plus 5.
		/// </summary>
		public static readonly IAgencyInfo R1 = new AgencyInfo(425, StringTable.GetString(20498), StringTable.GetString(44288), StringTable.GetString(20503), StringTable.GetString(44293));
		public static readonly IAgencyInfo Agency8T = new AgencyInfo(36363, "", StringTable.GetString(44382), "", StringTable.GetString(44387));
		/// <summary>
		/// Agency4L passes the integer 20127. Its own strings come from 44408 and 44413.
		/// </summary>
		public static readonly IAgencyInfo Agency4L = new AgencyInfo(20127, "", StringTable.GetString(44408), "", StringTable.GetString(44413));
		public static readonly IAgencyInfo Agency8E = new AgencyInfo(36376, "", StringTable.GetString(44442), "", StringTable.GetString(44447));
		/// <summary>
		/// AN is derived from Australia: 10 plus 1 gives 11, with Australia's 14118 and 14123
		/// repeated. GetAgencyInfo reaches it through AustralianNavyDefence.
		/// </summary>
		public static readonly IAgencyInfo AN = new AgencyInfo(11, StringTable.GetString(14118), StringTable.GetString(44490), StringTable.GetString(14123), StringTable.GetString(44495));
		public static readonly IAgencyInfo Agency7U = new AgencyInfo(32328, "", StringTable.GetString(44596), "", StringTable.GetString(44601));
		public static readonly IAgencyInfo Agency5B = new AgencyInfo(24181, "", StringTable.GetString(44733), "", StringTable.GetString(44738));
		public static readonly IAgencyInfo Agency7M = new AgencyInfo(32320, "", StringTable.GetString(44789), "", StringTable.GetString(44794));
		public static readonly IAgencyInfo Agency5X = new AgencyInfo(24203, "", StringTable.GetString(44847), "", StringTable.GetString(44852));
		public static readonly IAgencyInfo P1 = new AgencyInfo(401, "", StringTable.GetString(44979), StringTable.GetString(20127), StringTable.GetString(44984));
		/// <summary>
		/// Agency4G uses 20122, five below Agency4L's 20127, yet the two are declared apart.
		/// </summary>
		public static readonly IAgencyInfo Agency4G = new AgencyInfo(20122, "", StringTable.GetString(45057), "", StringTable.GetString(45062));
		public static readonly IAgencyInfo Agency6W = new AgencyInfo(28266, "", StringTable.GetString(45075), "", StringTable.GetString(45080));
		/// <summary>
		/// ME uses 29107 for both its first and second strings and 29117 as its third, the same
		/// first and third indices as M1. Its integer 1225 is one below M1's 1226.
		/// </summary>
		public static readonly IAgencyInfo ME = new AgencyInfo(1225, StringTable.GetString(29107), StringTable.GetString(29107), StringTable.GetString(29117), StringTable.GetString(45163));
		public static readonly IAgencyInfo Agency7P = new AgencyInfo(32323, "", StringTable.GetString(45240), "", StringTable.GetString(45245));
		/// <summary>
		/// I7 is derived from India, declared far below it: 220 plus 1 gives 221, with India's
		/// 17041 and 17046 repeated.
		/// </summary>
		public static readonly IAgencyInfo I7 = new AgencyInfo(221, StringTable.GetString(17041), StringTable.GetString(45264), StringTable.GetString(17046), StringTable.GetString(45269));
		public static readonly IAgencyInfo Agency7N = new AgencyInfo(42014, "", StringTable.GetString(45310), StringTable.GetString(17046), StringTable.GetString(45315));
		/// <summary>
		/// Agency5S, Agency6E and Agency2L take 44444, 44445 and 44446 but are spread over three
		/// positions in the list.
		/// </summary>
		public static readonly IAgencyInfo Agency5S = new AgencyInfo(44444, "", StringTable.GetString(45416), "", StringTable.GetString(45421));
		public static readonly IAgencyInfo Agency6R = new AgencyInfo(42016, "", StringTable.GetString(45494), "", StringTable.GetString(45499));
		/// <summary>
		/// Agency5V_24201 and Agency5V_42010 both pass 45556 as their second string but differ in
		/// integer and fourth index. The numeric suffix keeps the two field names apart, and the
		/// enum mirrors the same suffixes.
		/// </summary>
		public static readonly IAgencyInfo Agency5V_24201 = new AgencyInfo(24201, "", StringTable.GetString(45556), "", StringTable.GetString(45561));
		public static readonly IAgencyInfo Agency7E = new AgencyInfo(32312, "", StringTable.GetString(45582), "", StringTable.GetString(45587));
		public static readonly IAgencyInfo Agency6V = new AgencyInfo(43456, "", StringTable.GetString(45634), "", StringTable.GetString(45639));
		public static readonly IAgencyInfo Agency6E = new AgencyInfo(44445, "", StringTable.GetString(45680), "", StringTable.GetString(45685));
		public static readonly IAgencyInfo Agency2Q = new AgencyInfo(12004, "", StringTable.GetString(45708), "", StringTable.GetString(45713));
		/// <summary>
		/// Agency0S (3878) and Agency0T (3879) are consecutive in integer but have Agency2L
		/// declared between them.
		/// </summary>
		public static readonly IAgencyInfo Agency0S = new AgencyInfo(3878, "", StringTable.GetString(45738), "", StringTable.GetString(45743));
		public static readonly IAgencyInfo Agency2L = new AgencyInfo(44446, "", StringTable.GetString(45772), "", StringTable.GetString(45777));
		public static readonly IAgencyInfo Agency0T = new AgencyInfo(3879, "", StringTable.GetString(45792), "", StringTable.GetString(45797));
		public static readonly IAgencyInfo Agency8R = new AgencyInfo(42018, "", StringTable.GetString(45912), "", StringTable.GetString(45917));
		public static readonly IAgencyInfo Agency6F = new AgencyInfo(28249, "", StringTable.GetString(46028), "", StringTable.GetString(46033));
		/// <summary>
		/// Agency6D through Agency4H form a consecutive run from 42000 to 42013. M8 and
		/// Agency5V_42010 belong to this run even though their names break the Agency pattern.
		/// </summary>
		public static readonly IAgencyInfo Agency6D = new AgencyInfo(42000, "", StringTable.GetString(46088), "", StringTable.GetString(46093));
		public static readonly IAgencyInfo Agency6G = new AgencyInfo(42001, "", StringTable.GetString(46130), "", StringTable.GetString(46135));
		public static readonly IAgencyInfo Agency9E = new AgencyInfo(42002, "", StringTable.GetString(46152), "", StringTable.GetString(46157));
		public static readonly IAgencyInfo Agency4D = new AgencyInfo(42003, "", StringTable.GetString(46264), "", StringTable.GetString(46269));
		public static readonly IAgencyInfo Agency6S = new AgencyInfo(42004, "", StringTable.GetString(46388), "", StringTable.GetString(46393));
		public static readonly IAgencyInfo Agency6T = new AgencyInfo(42005, "", StringTable.GetString(46518), "", StringTable.GetString(46523));
		public static readonly IAgencyInfo Agency2O = new AgencyInfo(42006, "", StringTable.GetString(46550), "", StringTable.GetString(46555));
		public static readonly IAgencyInfo Agency8W = new AgencyInfo(42007, "", StringTable.GetString(46574), "", StringTable.GetString(46579));
		/// <summary>
		/// M8 carries 42008 inside the Agency run. The switch reaches it through MajuGeohydro.
		/// </summary>
		public static readonly IAgencyInfo M8 = new AgencyInfo(42008, "", StringTable.GetString(46662), "", StringTable.GetString(46667));
		public static readonly IAgencyInfo Agency9W = new AgencyInfo(42009, "", StringTable.GetString(46710), "", StringTable.GetString(46715));
		/// <summary>
		/// This second 5V entry repeats index 45556 from Agency5V_24201 but passes its own fourth
		/// index, 46768.
		/// </summary>
		public static readonly IAgencyInfo Agency5V_42010 = new AgencyInfo(42010, "", StringTable.GetString(45556), "", StringTable.GetString(46768));
		public static readonly IAgencyInfo Agency4O = new AgencyInfo(42011, "", StringTable.GetString(46821), "", StringTable.GetString(46826));
		public static readonly IAgencyInfo Agency8V = new AgencyInfo(42012, "", StringTable.GetString(46845), "", StringTable.GetString(46850));
		public static readonly IAgencyInfo Agency4H = new AgencyInfo(42013, "", StringTable.GetString(46973), "", StringTable.GetString(46978));
		/// <summary>
		/// V2, at 1512, is the third entry sharing VN's 32276 and 32281 in first and third
		/// position, after VN itself and V1.
		/// </summary>
		public static readonly IAgencyInfo V2 = new AgencyInfo(1512, StringTable.GetString(32276), StringTable.GetString(47035), StringTable.GetString(32281), StringTable.GetString(47040));
		public static readonly IAgencyInfo Agency9P = new AgencyInfo(42015, "", StringTable.GetString(47117), "", StringTable.GetString(47122));
		/// <summary>
		/// Agency6I is the last initializer. Type initialization completes only after this line, so
		/// all fields have been assigned by the time GetAgencyInfo reads any of them.
		/// </summary>
		public static readonly IAgencyInfo Agency6I = new AgencyInfo(42017, "", StringTable.GetString(47161), "", StringTable.GetString(47166));

		/// <summary>
		/// Returns the shared IAgencyInfo field for the given S62Agency value, or null when the
		/// switch has no case for it. No new object is created, so repeated calls with the same key
		/// return the same reference. For example, GetAgencyInfo(S62Agency.ChinaMsa) returns China,
		/// constructed with 70 and indices 14825, 14825, 14830 and 14841.
		/// </summary>
		public static IAgencyInfo GetAgencyInfo(S62Agency key)
		{
			// Each case returns at once, so there is no fall-through and no shared state between
			// calls. C# rejects duplicate case labels, so each enum value maps to at most one
			// field. A new agency needs both a field above and a case here; with only the field,
			// lookups for it fall to default and return null.
			switch (key)
			{
				// Case order has no effect on which branch runs. Agency1B comes first here
				// although its field is declared deep in the list, and the zero integer in that
				// object plays no part in the lookup.
				case S62Agency.Agency1B: return Agency1B;
				case S62Agency.Argentina: return Argentina;
				// Enum member names and field names differ. AustralianHydrographicService leads to
				// Australia, and AustralianNavyDefence on the next line leads to AN, the entry
				// built with 11.
				case S62Agency.AustralianHydrographicService: return Australia;
				case S62Agency.AustralianNavyDefence: return AN;
				case S62Agency.BahrainHydrographicOffice: return Bahrain;
				case S62Agency.BelgiumCoastDivision: return Belgium;
				case S62Agency.BrazilDhn: return Brazil;
				case S62Agency.CanadaChs: return Canada;
				// CanadianForces resolves to C4: the object built with 51, Canada's first and
				// third indices, and its own second and fourth indices 14658 and 14663.
				case S62Agency.CanadianForces: return C4;
				case S62Agency.ChileShoa: return Chile;
				case S62Agency.ChinaMsa: return China;
				// Three enum members map to China's derived entries: ChinaNavyNavigationGuarantee
				// to C1 (71), HongKongRegion to C2 (72) and MacauRegion to C3 (73).
				case S62Agency.ChinaNavyNavigationGuarantee: return C1;
				case S62Agency.HongKongRegion: return C2;
				case S62Agency.MacauRegion: return C3;
				case S62Agency.CroatiaHydrographicInstitute: return HR;
				case S62Agency.CubaOnhg: return Cuba;
				case S62Agency.CyprusHydrographicUnit: return Cyprus;
				case S62Agency.DenmarkGst: return DK;
				// DenmarkFarvandsvaesenet maps to D1 (111), the entry that repeats DK's indices.
				case S62Agency.DenmarkFarvandsvaesenet: return D1;
				case S62Agency.DominicanRepublicIgm: return DO;
				case S62Agency.EcuadorInocar: return EC;
				case S62Agency.EgyptShobat: return EG;
				case S62Agency.FijiMsa: return FJ;
				case S62Agency.FinlandTraficom: return FI;
				case S62Agency.FranceShom: return France;
				case S62Agency.GermanyBsh: return Germany;
				case S62Agency.GreeceHnhs: return GR;
				case S62Agency.GuatemalaDefenseMinistry: return GT;
				// GuatemalaPortCommission maps to G1 (201), derived from GT's 200.
				case S62Agency.GuatemalaPortCommission: return G1;
				case S62Agency.IcelandCoastGuard: return IS;
				case S62Agency.IndiaNationalHydrographicOffice: return India;
				// IndianNavySpecific maps to I7, whose field sits near the end of the
				// declarations. The switch does not follow field order.
				case S62Agency.IndianNavySpecific: return I7;
				case S62Agency.IndonesiaJanhidros: return ID;
				case S62Agency.IranPso: return IR;
				case S62Agency.ItalyIim: return IT;
				case S62Agency.JapanJhod: return Japan;
				case S62Agency.KoreaNorthHydrographic: return KP;
				case S62Agency.KoreaKhoa: return SouthKorea;
				case S62Agency.MalaysiaHydrographicCentre: return MY;
				case S62Agency.MonacoAffairesMaritimes: return MC;
				case S62Agency.NetherlandsKmd: return NL;
				case S62Agency.NewZealandLinz: return NZ;
				// NewZealandGeospatial maps to N3 (321), and the two Norway members below map to
				// N1 (341) and N2 (342).
				case S62Agency.NewZealandGeospatial: return N3;
				case S62Agency.NigeriaNavy: return NG;
				case S62Agency.NorwayHydrographicService: return NO;
				case S62Agency.NorwayElectronicChartCentre: return N1;
				case S62Agency.NorwayDefence: return N2;
				case S62Agency.OmanHydrographicOffice: return OM;
				case S62Agency.PakistanHydrographicDepartment: return PK;
				case S62Agency.PapuaNewGuineaNmsa: return PG;
				case S62Agency.PeruDhn: return PE;
				case S62Agency.PhilippinesNamria: return PH;
				case S62Agency.PolandBiuro: return PL;
				// PolandInlandSzczecin maps to P1, the entry numbered 401.
				case S62Agency.PolandInlandSzczecin: return P1;
				case S62Agency.PortugalIhp: return PT;
				case S62Agency.RussiaDno: return Russia;
				// RussiaHydrographicDepartment maps to R1, the entry built with 425 that repeats
				// Russia's first and third indices.
				case S62Agency.RussiaHydrographicDepartment: return R1;
				case S62Agency.SingaporeMpa: return SG;
				case S62Agency.SouthAfricaSanho: return ZA;
				case S62Agency.SpainIhm: return ES;
				case S62Agency.SriLankaNara: return LK;
				case S62Agency.SurinameMas: return SR;
				case S62Agency.SwedenSjofartsverket: return SE;
				case S62Agency.SyriaPorts: return SY;
				case S62Agency.ThailandRoyalNavy: return TH;
				case S62Agency.TongaDefenceServices: return TO;
				case S62Agency.TrinidadTobagoUnit: return TT;
				case S62Agency.TurkeyNavigation: return TR;
				case S62Agency.UnitedArabEmiratesCommunications: return AE;
				case S62Agency.UnitedKingdomUkho: return UnitedKingdom;
				case S62Agency.UsaCoastSurvey: return UnitedStates;
				// The three Usa members below UsaCoastSurvey map to U1, U2 and U3, which carry
				// 551, 552 and 553.
				case S62Agency.UsaNga: return U1;
				case S62Agency.UsaCnmoc: return U2;
				case S62Agency.UsaUsace: return U3;
				case S62Agency.UruguayHydrography: return UY;
				case S62Agency.VenezuelaDhn: return VE;
				case S62Agency.SerbiaDirekcija: return RS;
				case S62Agency.CongoDemocraticTransport: return CD;
				case S62Agency.AlbaniaHydrographicService: return AL;
				// AngolaNotKnown maps to AO. The other NotKnown members (ComorosNotKnown,
				// DominicaNotKnown, LibyaNotKnown, MicronesiaNotKnown, SaoTomeNotKnown and
				// TokelauNotKnown) map to KM, DM, LY, FM, ST and TK. All of these except KM share
				// fourth index 23581.
				case S62Agency.AngolaNotKnown: return AO;
				case S62Agency.AnguillaInfrastructure: return AI;
				case S62Agency.AntiguaBarbudaPortAuthority: return AG;
				case S62Agency.ArubaEnc: return AW;
				case S62Agency.AzerbaijanNavy: return AZ;
				case S62Agency.BahamasPortDepartment: return BS;
				case S62Agency.BangladeshHydrographicDepartment: return Bangladesh;
				case S62Agency.BarbadosPortInc: return BB;
				case S62Agency.BelizePortAuthority: return BZ;
				case S62Agency.BeninCotonou: return BJ;
				case S62Agency.BermudaWorks: return BM;
				case S62Agency.BoliviaNavalHydrography: return BO;
				case S62Agency.BritishVirginIslandsChiefMinister: return VG;
				case S62Agency.BruneiMarineDepartment: return BN;
				// BruneiSurveyDepartment maps to B2, whose integer 715 is BN's 710 plus 5.
				case S62Agency.BruneiSurveyDepartment: return B2;
				case S62Agency.BulgariaHydrographic: return BG;
				case S62Agency.CambodiaHydrology: return KH;
				case S62Agency.CameroonPad: return CM;
				case S62Agency.CapeVerdeImp: return CV;
				case S62Agency.CaymanIslandsGovernor: return KY;
				case S62Agency.ColombiaDefenseMinistry: return Colombia;
				case S62Agency.ComorosNotKnown: return KM;
				case S62Agency.CongoRepPointeNoire: return CG;
				case S62Agency.CookIslandsMaritime: return CK;
				case S62Agency.CostaRicaIgn: return CR;
				case S62Agency.IvoryCoastAbidjan: return CI;
				case S62Agency.DjiboutiEquipement: return DJ;
				case S62Agency.DominicaNotKnown: return DM;
				case S62Agency.ElSalvadorGeodesy: return SV;
				case S62Agency.EquatorialGuineaTransportation: return GQ;
				case S62Agency.EritreaMarineTransport: return ER;
				case S62Agency.EstoniaMaritimeAdministration: return EE;
				case S62Agency.EthiopiaMarineTransport: return ET;
				case S62Agency.GabonMarchande: return GA;
				case S62Agency.GambiaPortsAuthority: return GM;
				case S62Agency.GeorgiaHydrographic: return GE;
				case S62Agency.GhanaPortsHarbours: return GH;
				case S62Agency.GrenadaPortsAuthority: return GD;
				case S62Agency.GuineaConakry: return GN;
				case S62Agency.GuineaBissauPorts: return GW;
				case S62Agency.GuyanaMaritime: return GY;
				case S62Agency.HaitiNavigation: return HT;
				case S62Agency.HondurasNationalPorts: return HN;
				case S62Agency.IraqMarine: return IQ;
				case S62Agency.IrelandMaritimeSafety: return IE;
				case S62Agency.IsraelShipping: return IL;
				// IsraelSurvey and IsraelNavy map to I1 (1001) and I2 (1002), both sharing IL's
				// first and third indices.
				case S62Agency.IsraelSurvey: return I1;
				case S62Agency.IsraelNavy: return I2;
				case S62Agency.JamaicaSurveysMapping: return JM;
				case S62Agency.JordanPortsCorporation: return JO;
				case S62Agency.KenyaSurvey: return KE;
				case S62Agency.KiribatiTransport: return KI;
				case S62Agency.KuwaitCommunications: return KW;
				case S62Agency.LatviaMaritime: return LV;
				case S62Agency.LebanonPublicWorks: return LB;
				case S62Agency.LiberiaLands: return LR;
				case S62Agency.LibyaNotKnown: return LY;
				case S62Agency.LithuaniaMaritimeSafety: return LT;
				case S62Agency.MadagascarIgn: return MG;
				case S62Agency.MalawiHydrographicUnit: return MW;
				// MalawiMarineDepartment maps to M2 (1121), derived from MW (1120).
				case S62Agency.MalawiMarineDepartment: return M2;
				case S62Agency.MaldivesBroadcasting: return MV;
				case S62Agency.MaltaMaritimeAuthority: return MT;
				case S62Agency.MarshallIslandsResources: return MH;
				case S62Agency.MauritaniaDefense: return MR;
				case S62Agency.MauritiusHydrographicUnit: return MU;
				case S62Agency.MexicoSemar: return MX;
				case S62Agency.MicronesiaNotKnown: return FM;
				// MontserratPortAuthority maps to M3 (1197), one of the two entries whose four
				// indices all differ.
				case S62Agency.MontserratPortAuthority: return M3;
				case S62Agency.MoroccoDhc: return MA;
				case S62Agency.MozambiqueInahina: return MZ;
				case S62Agency.MyanmarCnhd: return MM;
				// MontenegroNavyHeadquarters maps to ME (1225) and MontenegroHydrometeorology to
				// M1 (1226). The two fields share their first and third indices.
				case S62Agency.MontenegroNavyHeadquarters: return ME;
				case S62Agency.MontenegroHydrometeorology: return M1;
				case S62Agency.NamibiaWorks: return NA;
				case S62Agency.NauruPhosphate: return NR;
				case S62Agency.NicaraguaInstitute: return NI;
				case S62Agency.NiueLands: return NU;
				case S62Agency.PalauDomesticAffairs: return PW;
				case S62Agency.PanamaMaritime: return PA;
				case S62Agency.QatarUrbanPlanning: return QA;
				case S62Agency.RomaniaDhm: return RO;
				case S62Agency.SaudiArabiaGdms: return SA;
				case S62Agency.SloveniaMaritimeOffice: return SI;
				case S62Agency.TunisiaShom: return TN;
				case S62Agency.UkraineHydrographicService: return UA;
				case S62Agency.ParaguayArmada: return PY;
				case S62Agency.SaintKittsNevisAirSea: return KN;
				case S62Agency.SaintLuciaAirSea: return LC;
				case S62Agency.SaintVincentCommunications: return VC;
				case S62Agency.SamoaTransport: return WS;
				case S62Agency.SaoTomeNotKnown: return ST;
				case S62Agency.SenegalMaritimeSafety: return SN;
				case S62Agency.SeychellesBrigade: return SC;
				case S62Agency.SierraLeoneMaritime: return SL;
				case S62Agency.SolomonIslandsMaritime: return SB;
				case S62Agency.SomaliaHydrographic: return SO;
				case S62Agency.SudanSurvey: return SD;
				case S62Agency.TanzaniaHydrographicSections: return TZ;
				// TanzaniaPortsAuthority maps to T1 (1441), derived from TZ.
				case S62Agency.TanzaniaPortsAuthority: return T1;
				case S62Agency.TogoLome: return TG;
				case S62Agency.TokelauNotKnown: return TK;
				case S62Agency.TurksCaicosGovernor: return TC;
				case S62Agency.TuvaluLabour: return TV;
				case S62Agency.UgandaTransportRegulation: return UG;
				case S62Agency.VanuatuHydrographicUnit: return VU;
				case S62Agency.VietNamNavy: return VN;
				// VietNamVmsNorth maps to V1 (1511). VietNamVmsSouth, far below, maps to V2
				// (1512).
				case S62Agency.VietNamVmsNorth: return V1;
				case S62Agency.YemenPortsAuthority: return YE;
				// From IhoAgency onward most cases return entries built with "" as first and third
				// argument, so their objects carry table text only in the second and fourth slots.
				case S62Agency.IhoAgency: return AA;
				case S62Agency.MalaccaStraitsCooperating: return MS;
				case S62Agency.Agency0M: return Agency0M;
				case S62Agency.IcEnc: return IC;
				case S62Agency.EastAsiaHydrographicCommission: return EA;
				// The cases from AntarcticTreatyConsultative to UnitedNationsOceanAffairs map to
				// QM through XW in declaration order, integers 1600 to 1970. Agency4P sits between
				// InternationalGeographicalUnion and InternationalMaritimeAcademy, matching its
				// field position.
				case S62Agency.AntarcticTreatyConsultative: return QM;
				case S62Agency.InternationalRadioConsultative: return QN;
				case S62Agency.ComiteInternationalRadioMaritime: return QO;
				case S62Agency.IhoDataCentreBathymetry: return QP;
				case S62Agency.DigitalGeographicInformationWorkingGroup: return QQ;
				case S62Agency.EuropeanCommunitiesCommission: return QR;
				case S62Agency.EuropeanHarbourMastersAssociation: return QS;
				case S62Agency.FoodAndAgricultureOrganization: return QT;
				case S62Agency.FederationInternationaleGeometres: return QU;
				case S62Agency.InternationalAtomicEnergyAgency: return QV;
				case S62Agency.InternationalAssociationOfGeodesy: return QW;
				case S62Agency.InternationalAssociationNavigationInstitutes: return QX;
				case S62Agency.InternationalAssociationLighthouseAuthorities: return QY;
				case S62Agency.InternationalAssociationPortsHarbours: return QZ;
				case S62Agency.InternationalCartographicAssociation: return XA;
				case S62Agency.InternationalCableProtectionCommittee: return XB;
				case S62Agency.InternationalChamberOfShipping: return XC;
				case S62Agency.InternationalCommissionMediterranean: return XD;
				case S62Agency.InternationalCouncilScientificUnions: return XE;
				case S62Agency.InternationalElectrotechnicalCommission: return XF;
				case S62Agency.InternationalGeographicalUnion: return XG;
				case S62Agency.Agency4P: return Agency4P;
				case S62Agency.InternationalMaritimeAcademy: return XH;
				case S62Agency.InternationalMaritimeOrganization: return XI;
				case S62Agency.InternationalMaritimeSatelliteOrganization: return XJ;
				case S62Agency.IntergovernmentalOceanographicCommission: return XK;
				case S62Agency.InternationalOrganizationStandardization: return XL;
				case S62Agency.InternationalSocietyPhotogrammetry: return XM;
				case S62Agency.InternationalTelecommunicationUnion: return XN;
				case S62Agency.InternationalUnionGeodesyGeophysics: return XO;
				case S62Agency.InternationalUnionSurveyingMapping: return XP;
				case S62Agency.OilCompaniesInternationalMarineForum: return XQ;
				case S62Agency.PanAmericanInstituteGeography: return XR;
				case S62Agency.RadioTechnicalCommissionMaritime: return XS;
				case S62Agency.ScientificCommissionAntarcticResearch: return XT;
				case S62Agency.HydrographicSociety: return XU;
				case S62Agency.WorldMeteorologicalOrganization: return XV;
				case S62Agency.UnitedNationsOceanAffairs: return XW;
				// PrimarEnc maps to PM (2020). After it, the Agency-named cases mostly map each
				// member to the field of the same name.
				case S62Agency.PrimarEnc: return PM;
				case S62Agency.Agency1A: return Agency1A;
				case S62Agency.Agency1C: return Agency1C;
				case S62Agency.Agency1D: return Agency1D;
				case S62Agency.Agency1E: return Agency1E;
				case S62Agency.Agency1F: return Agency1F;
				case S62Agency.Agency1G: return Agency1G;
				case S62Agency.Agency1H: return Agency1H;
				case S62Agency.Agency1I: return Agency1I;
				case S62Agency.Agency1J: return Agency1J;
				case S62Agency.Agency1K: return Agency1K;
				case S62Agency.Agency1L: return Agency1L;
				case S62Agency.Agency1M: return Agency1M;
				case S62Agency.Agency1N: return Agency1N;
				case S62Agency.Agency1O: return Agency1O;
				case S62Agency.Agency1P: return Agency1P;
				case S62Agency.Agency1Q: return Agency1Q;
				case S62Agency.Agency1R: return Agency1R;
				case S62Agency.Agency1S: return Agency1S;
				case S62Agency.Agency1T: return Agency1T;
				case S62Agency.Agency1U: return Agency1U;
				case S62Agency.Agency1V: return Agency1V;
				case S62Agency.Agency1W: return Agency1W;
				case S62Agency.Agency1X: return Agency1X;
				case S62Agency.Agency1Y: return Agency1Y;
				// Agency1Z is the last of the consecutive 7967 to 7987 run. The cases for it
				// follow the field order exactly.
				case S62Agency.Agency1Z: return Agency1Z;
				case S62Agency.Agency2A: return Agency2A;
				case S62Agency.Agency2B: return Agency2B;
				case S62Agency.Agency2C: return Agency2C;
				case S62Agency.Agency2D: return Agency2D;
				case S62Agency.Agency2E: return Agency2E;
				case S62Agency.Agency2H: return Agency2H;
				case S62Agency.Agency2I: return Agency2I;
				case S62Agency.Agency2J: return Agency2J;
				case S62Agency.Agency2K: return Agency2K;
				case S62Agency.Agency2M: return Agency2M;
				case S62Agency.Agency2N: return Agency2N;
				case S62Agency.Agency2P: return Agency2P;
				case S62Agency.Agency2R: return Agency2R;
				case S62Agency.Agency2S: return Agency2S;
				case S62Agency.Agency2T: return Agency2T;
				case S62Agency.Agency2U: return Agency2U;
				case S62Agency.Agency2V: return Agency2V;
				case S62Agency.Agency2W: return Agency2W;
				case S62Agency.Agency2X: return Agency2X;
				case S62Agency.Agency3A: return Agency3A;
				case S62Agency.Agency3B: return Agency3B;
				case S62Agency.Agency3C: return Agency3C;
				case S62Agency.Agency3E: return Agency3E;
				case S62Agency.Agency3I: return Agency3I;
				case S62Agency.Agency3R: return Agency3R;
				case S62Agency.Agency3S: return Agency3S;
				case S62Agency.Agency3T: return Agency3T;
				case S62Agency.Agency3U: return Agency3U;
				case S62Agency.Agency3V: return Agency3V;
				case S62Agency.Agency3W: return Agency3W;
				case S62Agency.Agency4A: return Agency4A;
				case S62Agency.Agency4B: return Agency4B;
				case S62Agency.Agency4C: return Agency4C;
				case S62Agency.Agency4I: return Agency4I;
				case S62Agency.Agency4R: return Agency4R;
				case S62Agency.Agency4T: return Agency4T;
				case S62Agency.Agency4U: return Agency4U;
				case S62Agency.Agency4V: return Agency4V;
				case S62Agency.Agency4W: return Agency4W;
				case S62Agency.Agency4Z: return Agency4Z;
				case S62Agency.Agency5C: return Agency5C;
				case S62Agency.Agency5M: return Agency5M;
				case S62Agency.Agency5T: return Agency5T;
				case S62Agency.Agency5U: return Agency5U;
				case S62Agency.Agency5W: return Agency5W;
				case S62Agency.Agency6C: return Agency6C;
				case S62Agency.Agency7C: return Agency7C;
				case S62Agency.Agency7H: return Agency7H;
				case S62Agency.Agency7R: return Agency7R;
				case S62Agency.Agency7S: return Agency7S;
				case S62Agency.Agency7T: return Agency7T;
				case S62Agency.Agency8A: return Agency8A;
				case S62Agency.Agency8C: return Agency8C;
				case S62Agency.Agency9A: return Agency9A;
				case S62Agency.Agency9H: return Agency9H;
				case S62Agency.Agency9S: return Agency9S;
				case S62Agency.Agency9T: return Agency9T;
				case S62Agency.Agency9Z: return Agency9Z;
				case S62Agency.Agency9D: return Agency9D;
				case S62Agency.Agency7L: return Agency7L;
				case S62Agency.Agency5I: return Agency5I;
				case S62Agency.Agency9C: return Agency9C;
				case S62Agency.Agency4S: return Agency4S;
				case S62Agency.Agency6A: return Agency6A;
				case S62Agency.Agency5A: return Agency5A;
				case S62Agency.Agency6B: return Agency6B;
				case S62Agency.Agency4E: return Agency4E;
				case S62Agency.Agency3F: return Agency3F;
				case S62Agency.Agency3H: return Agency3H;
				case S62Agency.Agency2Z: return Agency2Z;
				case S62Agency.Agency4N: return Agency4N;
				case S62Agency.Agency5N: return Agency5N;
				case S62Agency.Agency7V: return Agency7V;
				case S62Agency.Agency3O: return Agency3O;
				case S62Agency.Agency3P: return Agency3P;
				case S62Agency.Agency5E: return Agency5E;
				case S62Agency.Agency5P: return Agency5P;
				case S62Agency.Agency5R: return Agency5R;
				case S62Agency.Agency6U: return Agency6U;
				case S62Agency.Agency7W: return Agency7W;
				case S62Agency.Agency3N: return Agency3N;
				case S62Agency.Agency7A: return Agency7A;
				case S62Agency.Agency3D: return Agency3D;
				case S62Agency.Agency7J: return Agency7J;
				case S62Agency.Agency2G: return Agency2G;
				case S62Agency.Agency6P: return Agency6P;
				case S62Agency.Agency6N: return Agency6N;
				case S62Agency.Agency5Z: return Agency5Z;
				case S62Agency.Agency3Z: return Agency3Z;
				// SaudiArabiaGcs maps to S1 (1365) and is placed among the Agency-named cases
				// rather than beside SaudiArabiaGdms. Position has no effect on matching.
				case S62Agency.SaudiArabiaGcs: return S1;
				case S62Agency.Agency8T: return Agency8T;
				case S62Agency.Agency4L: return Agency4L;
				case S62Agency.Agency8E: return Agency8E;
				case S62Agency.Agency7U: return Agency7U;
				case S62Agency.Agency5B: return Agency5B;
				case S62Agency.Agency7M: return Agency7M;
				case S62Agency.Agency5X: return Agency5X;
				case S62Agency.Agency4G: return Agency4G;
				case S62Agency.Agency6W: return Agency6W;
				case S62Agency.Agency7P: return Agency7P;
				case S62Agency.Agency7N: return Agency7N;
				case S62Agency.Agency5S: return Agency5S;
				case S62Agency.Agency6R: return Agency6R;
				// Agency5V_24201 and Agency5V_42010 (further down) are separate enum members and
				// return separate objects, even though both objects draw their second string from
				// index 45556.
				case S62Agency.Agency5V_24201: return Agency5V_24201;
				case S62Agency.Agency7E: return Agency7E;
				case S62Agency.Agency6V: return Agency6V;
				case S62Agency.Agency6E: return Agency6E;
				case S62Agency.Agency2Q: return Agency2Q;
				case S62Agency.Agency0S: return Agency0S;
				case S62Agency.Agency2L: return Agency2L;
				case S62Agency.Agency0T: return Agency0T;
				case S62Agency.Agency8R: return Agency8R;
				case S62Agency.Agency6F: return Agency6F;
				case S62Agency.Agency6D: return Agency6D;
				case S62Agency.Agency6G: return Agency6G;
				case S62Agency.Agency9E: return Agency9E;
				case S62Agency.Agency4D: return Agency4D;
				case S62Agency.Agency6S: return Agency6S;
				case S62Agency.Agency6T: return Agency6T;
				case S62Agency.Agency2O: return Agency2O;
				case S62Agency.Agency8W: return Agency8W;
				// MajuGeohydro returns M8 (42008), the only non-Agency name in the 42000 to 42013
				// run.
				case S62Agency.MajuGeohydro: return M8;
				case S62Agency.Agency9W: return Agency9W;
				case S62Agency.Agency5V_42010: return Agency5V_42010;
				case S62Agency.Agency4O: return Agency4O;
				case S62Agency.Agency8V: return Agency8V;
				case S62Agency.Agency4H: return Agency4H;
				// VietNamVmsSouth returns V2, the third entry sharing VN's first and third
				// indices.
				case S62Agency.VietNamVmsSouth: return V2;
				case S62Agency.Agency9P: return Agency9P;
				case S62Agency.Agency6I: return Agency6I;
				// Any S62Agency value without a case lands here and gets null, with no exception.
				// This includes integers cast to S62Agency that match no member, for example
				// (S62Agency)99999. Callers must check the result before using it.
				default: return null;
			}
		}
	}
}
