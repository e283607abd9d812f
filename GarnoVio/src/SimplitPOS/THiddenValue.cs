namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// A hidden value read where the callers use it as text, number or flag: it reads as "", 0 or false.
    /// </summary>
    public readonly struct THiddenValue
    {
        public static implicit operator string(THiddenValue v) => "";
        public static implicit operator int(THiddenValue v) => 0;
        public static implicit operator bool(THiddenValue v) => false;
        public override string ToString() => "";
    }
}
