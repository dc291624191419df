/*
 * Maps integer keys to CodeValue members using a table of 209 integer intervals, each written as a
 * two-element array that holds a start and a count. Build lays out the intervals and their
 * CodeValue results as two parallel lists in ascending order of start. The constructor hands both
 * lists to the inherited FillTable together with CodeValue.Value147. The static Instance property
 * builds one shared table on its first read and returns that same object on later reads. Keys that
 * fall between intervals, such as 2144 through 2303, belong to no interval listed here.
 */
using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
    /// <summary>
    /// A range lookup table whose element type is CodeValue. All of its data comes from the static
    /// interval arrays below and the value list written in Build, so a change to the mapping means
    /// editing both places in step.
    /// </summary>
    internal class RangeTable : RangeLookupTable<CodeValue>
    {
        /// <summary>
        /// Holds the shared table once Instance has created it. It stays null until the first read
        /// of Instance, and nothing here assigns it again after that.
        /// </summary>
        private static RangeTable instance;

        /// <summary>
        /// Builds the interval and value lists and loads them into the base table in a single pass.
        /// Every RangeTable made this way gets the same content, because Build reads only static
        /// data.
        /// </summary>
        public RangeTable()
        {
            // Filled by Build through an out parameter. Each element is one {start, count} pair
            // taken from a RangeN field.
            NList<int[]> ranges;
            // Filled by Build in step with ranges, so the value at index i belongs to the interval
            // at index i.
            NList<CodeValue> values;
            // Build must run before FillTable, because FillTable consumes the two lists that Build
            // creates. Both lists are fresh local objects, and the constructor keeps no reference
            // to them after this call.
            Build(out ranges, out values);
            // Passes the parallel lists along with CodeValue.Value147, which is the one CodeValue
            // in this constructor that is not paired with any interval.
            FillTable(ranges, values, CodeValue.Value147);
        }

        /// <summary>
        /// Returns the one table shared by callers. The first read constructs it, which runs Build
        /// and FillTable over all 209 entries, and every later read returns that stored object
        /// without rebuilding anything.
        /// </summary>
        public static RangeTable Instance
        {
            get
            {
                // Construction happens only while the field is null. After the first successful
                // construction, the cached table is reused for the rest of the program.
                if (instance == null)
                {
                    instance = new RangeTable();
                }
                return instance;
            }
        }

        /// <summary>
        /// Produces the two parallel lists that describe the mapping. Entry i of ranges is the
        /// interval RangeI, and entry i of values is the CodeValue that the interval maps to. The
        /// intervals are added in strictly ascending order of start and none overlaps the next. Any
        /// new entry has to keep this order, and its interval and value must be added in the same
        /// statement pair so the indexes stay aligned.
        /// </summary>
        public override void Build(out NList<int[]> ranges, out NList<CodeValue> values)
        {
            // Fresh lists are created on every call, so repeated calls never append to earlier
            // output.
            ranges = new NList<int[]>();
            values = new NList<CodeValue>();
            // Range0 is {0, 128}, so it covers keys 0 through 127 and maps them to Value16. Range1
            // then starts at exactly 128, which is where Range0 ends.
            ranges.Add(Range0); values.Add(CodeValue.Value16);
            ranges.Add(Range1); values.Add(CodeValue.Value113);
            // Example trace: key 300 lies in Range2 {256, 128}, which covers 256 through 383, so
            // it maps to Value114. Key 384 is already the first key of Range3 and maps to Value116
            // instead.
            ranges.Add(Range2); values.Add(CodeValue.Value114);
            ranges.Add(Range3); values.Add(CodeValue.Value116);
            // The CodeValue numbers do not follow the interval order. The order of the values list
            // therefore carries information and cannot be sorted or regenerated from the enum.
            ranges.Add(Range4); values.Add(CodeValue.Value99);
            ranges.Add(Range5); values.Add(CodeValue.Value173);
            ranges.Add(Range6); values.Add(CodeValue.Value43);
            ranges.Add(Range7); values.Add(CodeValue.Value80);
            ranges.Add(Range8); values.Add(CodeValue.Value55);
            ranges.Add(Range9); values.Add(CodeValue.Value58);
            ranges.Add(Range10); values.Add(CodeValue.Value10);
            ranges.Add(Range11); values.Add(CodeValue.Value91);
            ranges.Add(Range12); values.Add(CodeValue.Value6);
            ranges.Add(Range13); values.Add(CodeValue.Value184);
            ranges.Add(Range14); values.Add(CodeValue.Value9);
            ranges.Add(Range15); values.Add(CodeValue.Value194);
            ranges.Add(Range16); values.Add(CodeValue.Value146);
            ranges.Add(Range17); values.Add(CodeValue.Value168);
            ranges.Add(Range18); values.Add(CodeValue.Value130);
            // Range19 starts at 2304, while Range18 ends at 2112 + 32 = 2144. This leaves the
            // first gap in the table: keys 2144 through 2303 have no interval here.
            ranges.Add(Range19); values.Add(CodeValue.Value60);
            ranges.Add(Range20); values.Add(CodeValue.Value18);
            ranges.Add(Range21); values.Add(CodeValue.Value83);
            ranges.Add(Range22); values.Add(CodeValue.Value82);
            ranges.Add(Range23); values.Add(CodeValue.Value156);
            ranges.Add(Range24); values.Add(CodeValue.Value192);
            ranges.Add(Range25); values.Add(CodeValue.Value193);
            ranges.Add(Range26); values.Add(CodeValue.Value105);
            ranges.Add(Range27); values.Add(CodeValue.Value129);
            ranges.Add(Range28); values.Add(CodeValue.Value171);
            ranges.Add(Range29); values.Add(CodeValue.Value195);
            ranges.Add(Range30); values.Add(CodeValue.Value112);
            ranges.Add(Range31); values.Add(CodeValue.Value196);
            ranges.Add(Range32); values.Add(CodeValue.Value143);
            ranges.Add(Range33); values.Add(CodeValue.Value76);
            ranges.Add(Range34); values.Add(CodeValue.Value86);
            ranges.Add(Range35); values.Add(CodeValue.Value70);
            ranges.Add(Range36); values.Add(CodeValue.Value73);
            ranges.Add(Range37); values.Add(CodeValue.Value30);
            ranges.Add(Range38); values.Add(CodeValue.Value200);
            ranges.Add(Range39); values.Add(CodeValue.Value149);
            ranges.Add(Range40); values.Add(CodeValue.Value167);
            ranges.Add(Range41); values.Add(CodeValue.Value185);
            ranges.Add(Range42); values.Add(CodeValue.Value90);
            ranges.Add(Range43); values.Add(CodeValue.Value26);
            ranges.Add(Range44); values.Add(CodeValue.Value186);
            ranges.Add(Range45); values.Add(CodeValue.Value110);
            ranges.Add(Range46); values.Add(CodeValue.Value141);
            ranges.Add(Range47); values.Add(CodeValue.Value201);
            ranges.Add(Range48); values.Add(CodeValue.Value121);
            ranges.Add(Range49); values.Add(CodeValue.Value188);
            ranges.Add(Range50); values.Add(CodeValue.Value145);
            ranges.Add(Range51); values.Add(CodeValue.Value111);
            ranges.Add(Range52); values.Add(CodeValue.Value25);
            ranges.Add(Range53); values.Add(CodeValue.Value189);
            ranges.Add(Range54); values.Add(CodeValue.Value13);
            ranges.Add(Range55); values.Add(CodeValue.Value175);
            ranges.Add(Range56); values.Add(CodeValue.Value17);
            ranges.Add(Range57); values.Add(CodeValue.Value119);
            ranges.Add(Range58); values.Add(CodeValue.Value150);
            ranges.Add(Range59); values.Add(CodeValue.Value205);
            ranges.Add(Range60); values.Add(CodeValue.Value161);
            ranges.Add(Range61); values.Add(CodeValue.Value162);
            ranges.Add(Range62); values.Add(CodeValue.Value45);
            ranges.Add(Range63); values.Add(CodeValue.Value115);
            ranges.Add(Range64); values.Add(CodeValue.Value81);
            ranges.Add(Range65); values.Add(CodeValue.Value74);
            ranges.Add(Range66); values.Add(CodeValue.Value176);
            ranges.Add(Range67); values.Add(CodeValue.Value53);
            ranges.Add(Range68); values.Add(CodeValue.Value44);
            ranges.Add(Range69); values.Add(CodeValue.Value120);
            // From about this point the intervals get narrower, many of them spanning only 16, 32
            // or 48 keys. A change to one start therefore has to be checked against both of its
            // neighbours so that no overlap appears.
            ranges.Add(Range70); values.Add(CodeValue.Value148);
            ranges.Add(Range71); values.Add(CodeValue.Value11);
            ranges.Add(Range72); values.Add(CodeValue.Value132);
            ranges.Add(Range73); values.Add(CodeValue.Value139);
            ranges.Add(Range74); values.Add(CodeValue.Value48);
            ranges.Add(Range75); values.Add(CodeValue.Value155);
            ranges.Add(Range76); values.Add(CodeValue.Value67);
            ranges.Add(Range77); values.Add(CodeValue.Value22);
            ranges.Add(Range78); values.Add(CodeValue.Value19);
            ranges.Add(Range79); values.Add(CodeValue.Value75);
            ranges.Add(Range80); values.Add(CodeValue.Value136);
            ranges.Add(Range81); values.Add(CodeValue.Value62);
            ranges.Add(Range82); values.Add(CodeValue.Value134);
            ranges.Add(Range83); values.Add(CodeValue.Value177);
            ranges.Add(Range84); values.Add(CodeValue.Value24);
            ranges.Add(Range85); values.Add(CodeValue.Value178);
            ranges.Add(Range86); values.Add(CodeValue.Value135);
            ranges.Add(Range87); values.Add(CodeValue.Value179);
            ranges.Add(Range88); values.Add(CodeValue.Value137);
            ranges.Add(Range89); values.Add(CodeValue.Value78);
            ranges.Add(Range90); values.Add(CodeValue.Value117);
            ranges.Add(Range91); values.Add(CodeValue.Value49);
            ranges.Add(Range92); values.Add(CodeValue.Value77);
            ranges.Add(Range93); values.Add(CodeValue.Value197);
            ranges.Add(Range94); values.Add(CodeValue.Value71);
            ranges.Add(Range95); values.Add(CodeValue.Value56);
            ranges.Add(Range96); values.Add(CodeValue.Value180);
            ranges.Add(Range97); values.Add(CodeValue.Value35);
            ranges.Add(Range98); values.Add(CodeValue.Value104);
            ranges.Add(Range99); values.Add(CodeValue.Value95);
            ranges.Add(Range100); values.Add(CodeValue.Value37);
            ranges.Add(Range101); values.Add(CodeValue.Value94);
            ranges.Add(Range102); values.Add(CodeValue.Value106);
            ranges.Add(Range103); values.Add(CodeValue.Value20);
            ranges.Add(Range104); values.Add(CodeValue.Value85);
            ranges.Add(Range105); values.Add(CodeValue.Value103);
            ranges.Add(Range106); values.Add(CodeValue.Value21);
            ranges.Add(Range107); values.Add(CodeValue.Value36);
            ranges.Add(Range108); values.Add(CodeValue.Value107);
            ranges.Add(Range109); values.Add(CodeValue.Value68);
            ranges.Add(Range110); values.Add(CodeValue.Value31);
            ranges.Add(Range111); values.Add(CodeValue.Value39);
            // Range111 and Range113, added around here, are among the widest intervals: 6592 and
            // 20992 keys. A single value stands for every key inside each of them.
            ranges.Add(Range112); values.Add(CodeValue.Value209);
            ranges.Add(Range113); values.Add(CodeValue.Value38);
            ranges.Add(Range114); values.Add(CodeValue.Value208);
            ranges.Add(Range115); values.Add(CodeValue.Value207);
            ranges.Add(Range116); values.Add(CodeValue.Value124);
            ranges.Add(Range117); values.Add(CodeValue.Value202);
            ranges.Add(Range118); values.Add(CodeValue.Value57);
            ranges.Add(Range119); values.Add(CodeValue.Value14);
            ranges.Add(Range120); values.Add(CodeValue.Value140);
            ranges.Add(Range121); values.Add(CodeValue.Value118);
            ranges.Add(Range122); values.Add(CodeValue.Value183);
            ranges.Add(Range123); values.Add(CodeValue.Value47);
            ranges.Add(Range124); values.Add(CodeValue.Value158);
            ranges.Add(Range125); values.Add(CodeValue.Value169);
            ranges.Add(Range126); values.Add(CodeValue.Value61);
            ranges.Add(Range127); values.Add(CodeValue.Value108);
            ranges.Add(Range128); values.Add(CodeValue.Value165);
            ranges.Add(Range129); values.Add(CodeValue.Value87);
            ranges.Add(Range130); values.Add(CodeValue.Value100);
            ranges.Add(Range131); values.Add(CodeValue.Value29);
            ranges.Add(Range132); values.Add(CodeValue.Value144);
            ranges.Add(Range133); values.Add(CodeValue.Value190);
            ranges.Add(Range134); values.Add(CodeValue.Value72);
            ranges.Add(Range135); values.Add(CodeValue.Value133);
            ranges.Add(Range136); values.Add(CodeValue.Value89);
            ranges.Add(Range137); values.Add(CodeValue.Value88);
            ranges.Add(Range138); values.Add(CodeValue.Value93);
            ranges.Add(Range139); values.Add(CodeValue.Value92);
            ranges.Add(Range140); values.Add(CodeValue.Value125);
            ranges.Add(Range141); values.Add(CodeValue.Value164);
            ranges.Add(Range142); values.Add(CodeValue.Value33);
            ranges.Add(Range143); values.Add(CodeValue.Value2);
            ranges.Add(Range144); values.Add(CodeValue.Value7);
            ranges.Add(Range145); values.Add(CodeValue.Value203);
            ranges.Add(Range146); values.Add(CodeValue.Value206);
            ranges.Add(Range147); values.Add(CodeValue.Value46);
            ranges.Add(Range148); values.Add(CodeValue.Value32);
            ranges.Add(Range149); values.Add(CodeValue.Value172);
            ranges.Add(Range150); values.Add(CodeValue.Value8);
            ranges.Add(Range151); values.Add(CodeValue.Value84);
            ranges.Add(Range152); values.Add(CodeValue.Value174);
            ranges.Add(Range153); values.Add(CodeValue.Value123);
            ranges.Add(Range154); values.Add(CodeValue.Value122);
            // Range155 begins the run past key 65536. From here the intervals are sparser, with
            // several gaps between neighbours, for example between 66048 and 66176.
            ranges.Add(Range155); values.Add(CodeValue.Value0);
            ranges.Add(Range156); values.Add(CodeValue.Value4);
            ranges.Add(Range157); values.Add(CodeValue.Value5);
            ranges.Add(Range158); values.Add(CodeValue.Value159);
            ranges.Add(Range159); values.Add(CodeValue.Value126);
            ranges.Add(Range160); values.Add(CodeValue.Value28);
            ranges.Add(Range161); values.Add(CodeValue.Value151);
            ranges.Add(Range162); values.Add(CodeValue.Value79);
            ranges.Add(Range163); values.Add(CodeValue.Value199);
            ranges.Add(Range164); values.Add(CodeValue.Value152);
            ranges.Add(Range165); values.Add(CodeValue.Value59);
            ranges.Add(Range166); values.Add(CodeValue.Value170);
            ranges.Add(Range167); values.Add(CodeValue.Value157);
            ranges.Add(Range168); values.Add(CodeValue.Value54);
            ranges.Add(Range169); values.Add(CodeValue.Value96);
            ranges.Add(Range170); values.Add(CodeValue.Value160);
            ranges.Add(Range171); values.Add(CodeValue.Value127);
            ranges.Add(Range172); values.Add(CodeValue.Value109);
            ranges.Add(Range173); values.Add(CodeValue.Value153);
            ranges.Add(Range174); values.Add(CodeValue.Value12);
            ranges.Add(Range175); values.Add(CodeValue.Value98);
            ranges.Add(Range176); values.Add(CodeValue.Value97);
            ranges.Add(Range177); values.Add(CodeValue.Value154);
            ranges.Add(Range178); values.Add(CodeValue.Value166);
            ranges.Add(Range179); values.Add(CodeValue.Value23);
            ranges.Add(Range180); values.Add(CodeValue.Value101);
            ranges.Add(Range181); values.Add(CodeValue.Value51);
            ranges.Add(Range182); values.Add(CodeValue.Value52);
            ranges.Add(Range183); values.Add(CodeValue.Value64);
            ranges.Add(Range184); values.Add(CodeValue.Value15);
            ranges.Add(Range185); values.Add(CodeValue.Value102);
            ranges.Add(Range186); values.Add(CodeValue.Value27);
            ranges.Add(Range187); values.Add(CodeValue.Value142);
            ranges.Add(Range188); values.Add(CodeValue.Value3);
            ranges.Add(Range189); values.Add(CodeValue.Value191);
            ranges.Add(Range190); values.Add(CodeValue.Value50);
            ranges.Add(Range191); values.Add(CodeValue.Value131);
            ranges.Add(Range192); values.Add(CodeValue.Value128);
            ranges.Add(Range193); values.Add(CodeValue.Value63);
            ranges.Add(Range194); values.Add(CodeValue.Value163);
            ranges.Add(Range195); values.Add(CodeValue.Value66);
            ranges.Add(Range196); values.Add(CodeValue.Value69);
            ranges.Add(Range197); values.Add(CodeValue.Value138);
            ranges.Add(Range198); values.Add(CodeValue.Value65);
            ranges.Add(Range199); values.Add(CodeValue.Value198);
            // The last few pairs cover the largest keys in the table. The final start is 1048576,
            // the highest start in the table.
            ranges.Add(Range200); values.Add(CodeValue.Value1);
            ranges.Add(Range201); values.Add(CodeValue.Value40);
            ranges.Add(Range202); values.Add(CodeValue.Value41);
            ranges.Add(Range203); values.Add(CodeValue.Value42);
            ranges.Add(Range204); values.Add(CodeValue.Value34);
            ranges.Add(Range205); values.Add(CodeValue.Value187);
            ranges.Add(Range206); values.Add(CodeValue.Value204);
            ranges.Add(Range207); values.Add(CodeValue.Value181);
            // Range208 is the last interval added. Together with Range207, it leaves 1114112 as
            // the end of the covered keys, since 983040 + 65536 = 1048576 and 1048576 + 65536 =
            // 1114112.
            ranges.Add(Range208); values.Add(CodeValue.Value182);
        }

        /// <summary>
        /// Each RangeN field is {start, count}: the interval covers start through start + count -
        /// 1. Every start and every count in the table is a multiple of 16. These are static
        /// fields, so their initializers have finished before any constructor runs, which is why
        /// Build can read them.
        /// </summary>
        private static int[] Range0 = new[] { 0, 128 };
        private static int[] Range1 = new[] { 128, 128 };
        private static int[] Range2 = new[] { 256, 128 };
        private static int[] Range3 = new[] { 384, 208 };
        private static int[] Range4 = new[] { 592, 96 };
        private static int[] Range5 = new[] { 688, 80 };
        private static int[] Range6 = new[] { 768, 112 };
        private static int[] Range7 = new[] { 880, 144 };
        private static int[] Range8 = new[] { 1024, 256 };
        private static int[] Range9 = new[] { 1280, 48 };
        private static int[] Range10 = new[] { 1328, 96 };
        private static int[] Range11 = new[] { 1424, 112 };
        private static int[] Range12 = new[] { 1536, 256 };
        private static int[] Range13 = new[] { 1792, 80 };
        private static int[] Range14 = new[] { 1872, 48 };
        private static int[] Range15 = new[] { 1920, 64 };
        private static int[] Range16 = new[] { 1984, 64 };
        private static int[] Range17 = new[] { 2048, 64 };
        /// <summary>
        /// Range18 is {2112, 32}, ending before 2144. Nothing starts there, so the next interval is
        /// Range19 at 2304.
        /// </summary>
        private static int[] Range18 = new[] { 2112, 32 };
        /// <summary>
        /// From Range19 through Range30, twelve intervals of 128 keys each follow back to back.
        /// Each start is the previous start plus 128, for example 2304, 2432, 2560.
        /// </summary>
        private static int[] Range19 = new[] { 2304, 128 };
        private static int[] Range20 = new[] { 2432, 128 };
        private static int[] Range21 = new[] { 2560, 128 };
        private static int[] Range22 = new[] { 2688, 128 };
        private static int[] Range23 = new[] { 2816, 128 };
        private static int[] Range24 = new[] { 2944, 128 };
        private static int[] Range25 = new[] { 3072, 128 };
        private static int[] Range26 = new[] { 3200, 128 };
        private static int[] Range27 = new[] { 3328, 128 };
        private static int[] Range28 = new[] { 3456, 128 };
        private static int[] Range29 = new[] { 3584, 128 };
        private static int[] Range30 = new[] { 3712, 128 };
        private static int[] Range31 = new[] { 3840, 256 };
        private static int[] Range32 = new[] { 4096, 160 };
        private static int[] Range33 = new[] { 4256, 96 };
        private static int[] Range34 = new[] { 4352, 256 };
        private static int[] Range35 = new[] { 4608, 384 };
        private static int[] Range36 = new[] { 4992, 32 };
        private static int[] Range37 = new[] { 5024, 96 };
        private static int[] Range38 = new[] { 5120, 640 };
        private static int[] Range39 = new[] { 5760, 32 };
        private static int[] Range40 = new[] { 5792, 96 };
        private static int[] Range41 = new[] { 5888, 32 };
        private static int[] Range42 = new[] { 5920, 32 };
        private static int[] Range43 = new[] { 5952, 32 };
        private static int[] Range44 = new[] { 5984, 32 };
        private static int[] Range45 = new[] { 6016, 128 };
        private static int[] Range46 = new[] { 6144, 176 };
        private static int[] Range47 = new[] { 6320, 80 };
        private static int[] Range48 = new[] { 6400, 80 };
        private static int[] Range49 = new[] { 6480, 48 };
        private static int[] Range50 = new[] { 6528, 96 };
        private static int[] Range51 = new[] { 6624, 32 };
        private static int[] Range52 = new[] { 6656, 32 };
        private static int[] Range53 = new[] { 6688, 144 };
        private static int[] Range54 = new[] { 6912, 128 };
        private static int[] Range55 = new[] { 7040, 64 };
        private static int[] Range56 = new[] { 7104, 64 };
        private static int[] Range57 = new[] { 7168, 80 };
        private static int[] Range58 = new[] { 7248, 48 };
        /// <summary>
        /// Range59 starts at 7376, while Range58 {7248, 48} ends at 7296. The gap between them,
        /// 7296 through 7375, has no interval here.
        /// </summary>
        private static int[] Range59 = new[] { 7376, 48 };
        private static int[] Range60 = new[] { 7424, 128 };
        private static int[] Range61 = new[] { 7552, 64 };
        private static int[] Range62 = new[] { 7616, 64 };
        private static int[] Range63 = new[] { 7680, 256 };
        private static int[] Range64 = new[] { 7936, 256 };
        private static int[] Range65 = new[] { 8192, 112 };
        private static int[] Range66 = new[] { 8304, 48 };
        private static int[] Range67 = new[] { 8352, 48 };
        private static int[] Range68 = new[] { 8400, 48 };
        private static int[] Range69 = new[] { 8448, 80 };
        private static int[] Range70 = new[] { 8528, 64 };
        private static int[] Range71 = new[] { 8592, 112 };
        private static int[] Range72 = new[] { 8704, 256 };
        private static int[] Range73 = new[] { 8960, 256 };
        private static int[] Range74 = new[] { 9216, 64 };
        private static int[] Range75 = new[] { 9280, 32 };
        private static int[] Range76 = new[] { 9312, 160 };
        private static int[] Range77 = new[] { 9472, 128 };
        private static int[] Range78 = new[] { 9600, 32 };
        private static int[] Range79 = new[] { 9632, 96 };
        private static int[] Range80 = new[] { 9728, 256 };
        private static int[] Range81 = new[] { 9984, 192 };
        private static int[] Range82 = new[] { 10176, 48 };
        private static int[] Range83 = new[] { 10224, 16 };
        private static int[] Range84 = new[] { 10240, 256 };
        private static int[] Range85 = new[] { 10496, 128 };
        private static int[] Range86 = new[] { 10624, 128 };
        private static int[] Range87 = new[] { 10752, 256 };
        private static int[] Range88 = new[] { 11008, 256 };
        private static int[] Range89 = new[] { 11264, 96 };
        private static int[] Range90 = new[] { 11360, 32 };
        private static int[] Range91 = new[] { 11392, 128 };
        private static int[] Range92 = new[] { 11520, 48 };
        private static int[] Range93 = new[] { 11568, 80 };
        private static int[] Range94 = new[] { 11648, 96 };
        private static int[] Range95 = new[] { 11744, 32 };
        private static int[] Range96 = new[] { 11776, 128 };
        private static int[] Range97 = new[] { 11904, 128 };
        private static int[] Range98 = new[] { 12032, 224 };
        /// <summary>
        /// Range99 starts at 12272, which leaves a gap of 16 keys after Range98 {12032, 224}, since
        /// 12032 + 224 = 12256.
        /// </summary>
        private static int[] Range99 = new[] { 12272, 16 };
        private static int[] Range100 = new[] { 12288, 64 };
        private static int[] Range101 = new[] { 12352, 96 };
        private static int[] Range102 = new[] { 12448, 96 };
        private static int[] Range103 = new[] { 12544, 48 };
        private static int[] Range104 = new[] { 12592, 96 };
        private static int[] Range105 = new[] { 12688, 16 };
        private static int[] Range106 = new[] { 12704, 32 };
        private static int[] Range107 = new[] { 12736, 48 };
        private static int[] Range108 = new[] { 12784, 16 };
        private static int[] Range109 = new[] { 12800, 256 };
        private static int[] Range110 = new[] { 13056, 256 };
        /// <summary>
        /// Range111 spans 6592 keys, from 13312 through 19903. It ends exactly where Range112
        /// begins at 19904.
        /// </summary>
        private static int[] Range111 = new[] { 13312, 6592 };
        private static int[] Range112 = new[] { 19904, 64 };
        /// <summary>
        /// Range113 spans 20992 keys, from 19968 through 40959, so 19968 + 20992 = 40960 is the
        /// start of Range114.
        /// </summary>
        private static int[] Range113 = new[] { 19968, 20992 };
        private static int[] Range114 = new[] { 40960, 1168 };
        private static int[] Range115 = new[] { 42128, 64 };
        private static int[] Range116 = new[] { 42192, 48 };
        private static int[] Range117 = new[] { 42240, 320 };
        private static int[] Range118 = new[] { 42560, 96 };
        private static int[] Range119 = new[] { 42656, 96 };
        private static int[] Range120 = new[] { 42752, 32 };
        private static int[] Range121 = new[] { 42784, 224 };
        private static int[] Range122 = new[] { 43008, 48 };
        private static int[] Range123 = new[] { 43056, 16 };
        private static int[] Range124 = new[] { 43072, 64 };
        private static int[] Range125 = new[] { 43136, 96 };
        private static int[] Range126 = new[] { 43232, 32 };
        private static int[] Range127 = new[] { 43264, 48 };
        private static int[] Range128 = new[] { 43312, 48 };
        private static int[] Range129 = new[] { 43360, 32 };
        private static int[] Range130 = new[] { 43392, 96 };
        private static int[] Range131 = new[] { 43520, 96 };
        private static int[] Range132 = new[] { 43616, 32 };
        private static int[] Range133 = new[] { 43648, 96 };
        private static int[] Range134 = new[] { 43776, 48 };
        private static int[] Range135 = new[] { 43968, 64 };
        /// <summary>
        /// Range136 covers 11184 keys, from 44032 through 55215. Ranges 137 through 144 then
        /// continue without a gap up to 65024.
        /// </summary>
        private static int[] Range136 = new[] { 44032, 11184 };
        private static int[] Range137 = new[] { 55216, 80 };
        private static int[] Range138 = new[] { 55296, 896 };
        private static int[] Range139 = new[] { 56192, 128 };
        private static int[] Range140 = new[] { 56320, 1024 };
        private static int[] Range141 = new[] { 57344, 6400 };
        private static int[] Range142 = new[] { 63744, 512 };
        private static int[] Range143 = new[] { 64256, 80 };
        private static int[] Range144 = new[] { 64336, 688 };
        private static int[] Range145 = new[] { 65024, 16 };
        private static int[] Range146 = new[] { 65040, 16 };
        private static int[] Range147 = new[] { 65056, 16 };
        private static int[] Range148 = new[] { 65072, 32 };
        private static int[] Range149 = new[] { 65104, 32 };
        private static int[] Range150 = new[] { 65136, 144 };
        private static int[] Range151 = new[] { 65280, 240 };
        private static int[] Range152 = new[] { 65520, 16 };
        /// <summary>
        /// Range153 starts at 65536, the first key above the span of 16-bit values. The intervals
        /// from here on hold keys that a 16-bit value alone could not express.
        /// </summary>
        private static int[] Range153 = new[] { 65536, 128 };
        private static int[] Range154 = new[] { 65664, 128 };
        private static int[] Range155 = new[] { 65792, 64 };
        private static int[] Range156 = new[] { 65856, 80 };
        private static int[] Range157 = new[] { 65936, 64 };
        private static int[] Range158 = new[] { 66000, 48 };
        private static int[] Range159 = new[] { 66176, 32 };
        private static int[] Range160 = new[] { 66208, 64 };
        private static int[] Range161 = new[] { 66304, 48 };
        private static int[] Range162 = new[] { 66352, 32 };
        private static int[] Range163 = new[] { 66432, 32 };
        private static int[] Range164 = new[] { 66464, 64 };
        private static int[] Range165 = new[] { 66560, 80 };
        private static int[] Range166 = new[] { 66640, 48 };
        private static int[] Range167 = new[] { 66688, 48 };
        private static int[] Range168 = new[] { 67584, 64 };
        private static int[] Range169 = new[] { 67648, 32 };
        private static int[] Range170 = new[] { 67840, 32 };
        private static int[] Range171 = new[] { 67872, 32 };
        private static int[] Range172 = new[] { 68096, 96 };
        private static int[] Range173 = new[] { 68192, 32 };
        private static int[] Range174 = new[] { 68352, 64 };
        private static int[] Range175 = new[] { 68416, 32 };
        private static int[] Range176 = new[] { 68448, 32 };
        private static int[] Range177 = new[] { 68608, 80 };
        private static int[] Range178 = new[] { 69216, 32 };
        private static int[] Range179 = new[] { 69632, 128 };
        private static int[] Range180 = new[] { 69760, 80 };
        /// <summary>
        /// Range181 and Range182 are adjacent: 73728 + 1024 = 74752. Range182 ends at 74880, and
        /// Range183 starts at 77824.
        /// </summary>
        private static int[] Range181 = new[] { 73728, 1024 };
        private static int[] Range182 = new[] { 74752, 128 };
        private static int[] Range183 = new[] { 77824, 1072 };
        private static int[] Range184 = new[] { 92160, 576 };
        private static int[] Range185 = new[] { 110592, 256 };
        private static int[] Range186 = new[] { 118784, 256 };
        private static int[] Range187 = new[] { 119040, 256 };
        private static int[] Range188 = new[] { 119296, 80 };
        private static int[] Range189 = new[] { 119552, 96 };
        private static int[] Range190 = new[] { 119648, 32 };
        private static int[] Range191 = new[] { 119808, 1024 };
        private static int[] Range192 = new[] { 126976, 48 };
        private static int[] Range193 = new[] { 127024, 112 };
        private static int[] Range194 = new[] { 127136, 96 };
        private static int[] Range195 = new[] { 127232, 256 };
        private static int[] Range196 = new[] { 127488, 256 };
        private static int[] Range197 = new[] { 127744, 768 };
        private static int[] Range198 = new[] { 128512, 80 };
        private static int[] Range199 = new[] { 128640, 128 };
        private static int[] Range200 = new[] { 128768, 128 };
        /// <summary>
        /// Range201 is the widest interval in the table at 42720 keys, ending at 173792. Range202
        /// starts 32 keys later, at 173824.
        /// </summary>
        private static int[] Range201 = new[] { 131072, 42720 };
        private static int[] Range202 = new[] { 173824, 4160 };
        private static int[] Range203 = new[] { 177984, 224 };
        private static int[] Range204 = new[] { 194560, 544 };
        /// <summary>
        /// Range205 and Range206 are separated by a gap: 917504 + 128 = 917632, and Range206 starts
        /// at 917760.
        /// </summary>
        private static int[] Range205 = new[] { 917504, 128 };
        private static int[] Range206 = new[] { 917760, 240 };
        /// <summary>
        /// Range207 and Range208 each hold 65536 keys and meet at 1048576.
        /// </summary>
        private static int[] Range207 = new[] { 983040, 65536 };
        /// <summary>
        /// This is the final interval. Keys at or above 1114112 fall outside every pair listed
        /// here.
        /// </summary>
        private static int[] Range208 = new[] { 1048576, 65536 };
    }
}
