namespace GarnoVio.Package
{
    public enum TypeAmbiente { Dev = 0, Uat = 1, Prod = 2 }

    /// <summary>
    /// N_A means no authorization header is sent.
    /// </summary>
    public enum TypeAuthorizationWS { N_A = 0, Basic = 1, Bearer = 2, Authorization = 3 }

    public enum TypeInstacia { Local = 0, Remota = 1 }

    /// <summary>
    /// The combined members name two steps; their order is part of the contract.
    /// </summary>
    public enum TypeRequestDataWS { N_A = 0, Encrypt = 1, Compress = 2, Encrypt_Compress = 3, Compress_Encrypt = 4, Base64 = 5 }

    /// <summary>
    /// Each response member mirrors a request member in reverse, so both sides must be set to
    /// matching pairs.
    /// </summary>
    public enum TypeResponseDataWS { N_A = 0, DesEncrypt = 1, DeCompress = 2, DesEncrypt_DeCompress = 3, DeCompress_DeEncrypt = 4, DeCodeBase64 = 5 }
}
