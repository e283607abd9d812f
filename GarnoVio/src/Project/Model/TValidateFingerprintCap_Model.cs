/*
 * Carries a codClie value with a fingerprint template byte array, a separate templateSize count,
 * an enrollQuality score and an isRegister flag.
 */
namespace GarnoVio.Project.Model;

public class TValidateFingerprintCap_Model
{
    public string codClie
    {
        get;
        set;
    }

    public byte[] template
    {
        get;
        set;
    }

    public int templateSize
    {
        get;
        set;
    }

    public int enrollQuality
    {
        get;
        set;
    }

    public bool isRegister
    {
        get;
        set;
    }
}
