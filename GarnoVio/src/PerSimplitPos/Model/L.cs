namespace GarnoVio.PerSimplitPos.Model
{
    /// <summary>
    /// Hidden values: the code reads these numbers from a table it hides (L.D.N40(n) in
    /// ConfigSpModel). They are not decoded; every member returns its type's default.
    /// </summary>
    public static class L
    {
        public static class D
        {
            public static int N40(int nIndex) { return 0; }
        }
    }
}
