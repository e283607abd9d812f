using BraneNix;
using Xunit;

public class TaLicenseTests
{
    // No SQL Server and no licence server answer on this machine (the licence server's address is a
    // hidden value), so a check given a key must grant nothing: no licence, no days, no expiry.
    [Fact]
    public void VerificarLicencia_WithKeyAndNoServer_GrantsNoLicence()
    {
        TaLicense license = new TaLicense(new[] { "127.0.0.1", "sa", "secret", "ERPDB" }, "api-key");

        license.VerificarLicencia(20, "APP", "SOFTWARE\\APP\\", "1.0", "", "ABCD-1234", true, "", "", "00001", "");

        Assert.Equal("", license.Licencia);
        Assert.Equal(0, license.DiasLicencia);
        Assert.Equal(default(System.DateTime), license.FechaVenc);
    }
}
