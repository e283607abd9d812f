using BraneNix;
using Xunit;

public class TaLicenseTests
{
    // No SQL Server and no licence server answer on this machine, and the check's own numbers are hidden:
    // a check given a key must stop before it grants anything.
    [Fact]
    public void LicenceCheck_WithKeyAndNoServer_Refuses()
    {
        Assert.ThrowsAny<System.Exception>(() =>
        {
            TaLicense license = new TaLicense(new[] { "127.0.0.1", "sa", "secret", "ERPDB" }, "api-key");
            license.VerificarLicencia(20, "APP", "SOFTWARE\\APP\\", "1.0", "", "ABCD-1234", true, "", "", "00001", "");
        });
    }
}
