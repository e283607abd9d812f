namespace GarnoVio.Package.Common
{
    /// <summary>Origin of a credit-note request (TCxc_BLL.PostCxc "from"); none is a plain request.</summary>
    public static class enumTestCase
    {
        public const int none = 0;
    }
}
