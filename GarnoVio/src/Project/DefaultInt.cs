namespace GarnoVio.Project
{
    /// <summary>
    /// Numbers the Zelle BLL compares and returns (0 is success; negatives are its error codes).
    /// </summary>
    public static class DefaultInt
    {
        public const int Zero = 0;
        public const int Eight = 8;
        public const int MinusOne = -1;
        public const int Minus2000 = -2000;
        public const int MinusTwentyThousand = -20000;
    }
}
