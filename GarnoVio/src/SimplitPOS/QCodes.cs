namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Codes TurnDAL reads from a table that the project hides by number (QCodes.turn_c_NNNNN, turn_v_NNNNN, GNNNNN).
    /// The values are hidden and not decoded: every member holds its default ("", 0, or a THiddenValue that reads as "", 0 or false).
    /// </summary>
    public static class QCodes
    {
        public static THiddenValue G00012;
        public static int G00052;
        public static THiddenValue G00064;
        public static int G00086;
        public static THiddenValue turn_c_01926;
        public static THiddenValue turn_c_02160;
        public static THiddenValue turn_c_02535;
        public static THiddenValue turn_c_02541;
        public static string turn_c_07387 = "";
        public static THiddenValue turn_c_12704;
        public static THiddenValue turn_c_15423;
        public static int turn_c_16145;
        public static THiddenValue turn_c_25093;
        public static THiddenValue turn_c_25098;
        public static THiddenValue turn_c_29170;
        public static int turn_c_31137;
        public static int turn_c_34482;
        public static string turn_c_44978 = "";
        public static string turn_c_44979 = "";
        public static THiddenValue turn_c_47726;
        public static THiddenValue turn_c_50393;
        public static THiddenValue turn_c_54090;
        public static THiddenValue turn_c_57921;
        public static THiddenValue turn_c_61411;
        public static THiddenValue turn_c_72788;
        public static THiddenValue turn_c_77783;
        public static THiddenValue turn_c_77788;
        public static THiddenValue turn_c_85170;
        public static THiddenValue turn_c_89500;
        public static THiddenValue turn_c_90031;
        public static THiddenValue turn_c_91926;
        public static THiddenValue turn_c_95376;
        public static THiddenValue turn_c_97064;
        public static THiddenValue turn_c_97083;
        public static THiddenValue turn_c_97370;
        public static THiddenValue turn_c_97821;
        public static int turn_v_00000;
        public static int turn_v_00001;
        public static int turn_v_00002;
        public static int turn_v_00003;
        public static THiddenValue turn_v_00004;
        public static THiddenValue turn_v_00005;
        public static int turn_v_00006;
        public static THiddenValue turn_v_00007;
        public static THiddenValue turn_v_00008;
        public static int turn_v_00009;
        public static int turn_v_00010;
        public static THiddenValue turn_v_00011;
        public static int turn_v_00012;
        public static int turn_v_00013;
        public static int turn_v_00014;
        public static int turn_v_00015;
        public static THiddenValue turn_v_00016;
        public static THiddenValue turn_v_00017;
        public static THiddenValue turn_v_00018;
    }
}
