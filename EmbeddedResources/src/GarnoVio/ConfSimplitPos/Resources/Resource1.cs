namespace GarnoVio.ConfSimplitPos.Resources
{
    internal static class Resource1
    {
        internal const string TPowerShellWarning = "PowerShell returned no output.";
    }
}
