namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Schema version counter of the ERP database objects (InitDBDAL.UpdateDataBase). Each numbered update
    /// returns the counter value that follows the step that ran it; VERSION_LAST_FILE_DB is the counter after
    /// the last step, and VERSION_96 is the base counter (0).
    /// </summary>
    public static class TUpdateConstant
    {
        public const int VERSION_96 = 0;
        public const int VERSION_106 = 1;
        public const int VERSION_107 = 2;
        public const int VERSION_108 = 3;
        public const int VERSION_111 = 6;
        public const int VERSION_112 = 7;
        public const int VERSION_117 = 11;
        public const int VERSION_119 = 13;
        public const int VERSION_120 = 14;
        public const int VERSION_122 = 16;
        public const int VERSION_123 = 17;
        public const int VERSION_136 = 30;
        public const int VERSION_130 = 31;
        public const int VERSION_138 = 33;
        public const int VERSION_139 = 34;
        public const int VERSION_141 = 36;
        public const int VERSION_145 = 40;
        public const int VERSION_146 = 41;
        public const int VERSION_147 = 42;
        public const int VERSION_148 = 43;
        public const int VERSION_LAST_FILE_DB = 43;
    }
}
