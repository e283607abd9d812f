using BraneNix.DTO;
using GarnoVio.Web.TotalCoin.DTO;
using Xunit;

// The licence service exchange packs each request (ApiClient: new TJsonHelper_DTO(data, encrypt, compress))
// and decodes each reply with the same flags (helper.DecodeAs).
public class LicencePackingTests
{
    [Fact]
    public void PackedRequest_DecodesBackWithTheSameFlags()
    {
        TSimplitStore_DTO store = new TSimplitStore_DTO { Data = "ABCD-1234" };

        TJsonHelper_DTO helper = new TJsonHelper_DTO(store, true, true);
        TSimplitStore_DTO decoded = helper.DecodeAs<TSimplitStore_DTO>(helper.ToJson(), true, true);

        Assert.DoesNotContain("ABCD-1234", helper.ToJson());
        Assert.Equal("ABCD-1234", decoded.Data);
    }

    [Fact]
    public void ReplyThatIsNotPacked_IsNotReadAsData()
    {
        TJsonHelper_DTO helper = new TJsonHelper_DTO();

        Assert.ThrowsAny<System.Exception>(() => helper.DecodeAs<TLicencia_DTO>("{\"Licencia\":\"ABCD-1234\"}", true, true));
    }
}
