namespace GarnoVio.Package
{
    public enum TypeAmbiente { Dev = 0, Uat = 1, Prod = 2 }

    /// <summary>
    /// N_A means no authorization header is sent. The other names that callers use share a value:
    /// an access token goes as Bearer, user and password as Basic, User as the raw header.
    /// </summary>
    public enum TypeAuthorizationWS { N_A = 0, Basic = 1, Bearer = 2, Authorization = 3
        , USERNAMEPASSWORD = Basic, AccessToken = Bearer, BEARER = Bearer, User = Authorization }

    public enum TypeInstacia { Local = 0, Remota = 1 }

    /// <summary>HTTP statuses the sales DAL sets on its answers.</summary>
    public enum eHttp { OK = 200, InternalServerError = 500 }

    /// <summary>The HTTP status a DAL gives its answer.</summary>
    public enum TTypeEstatus { OK = 200, InternalServerError = 500 }

    /// <summary>
    /// The combined members name two steps; their order is part of the contract.
    /// Names written another way share the value of the member they repeat; None and the plain
    /// formats (a JSON or text body, sent as it is) are N_A.
    /// </summary>
    public enum TypeRequestDataWS { N_A = 0, Encrypt = 1, Compress = 2, Encrypt_Compress = 3, Compress_Encrypt = 4, Base64 = 5
        , None = N_A, EncryptCompress = Encrypt_Compress, CompressEncrypt = Compress_Encrypt
        , JSON = N_A, String = N_A, asjson = N_A, BODY = N_A, MULTIDATA = N_A }

    /// <summary>
    /// Each response member mirrors a request member in reverse, so both sides must be set to
    /// matching pairs.
    /// </summary>
    public enum TypeResponseDataWS { N_A = 0, DesEncrypt = 1, DeCompress = 2, DesEncrypt_DeCompress = 3, DeCompress_DeEncrypt = 4, DeCodeBase64 = 5
        // Named after the request member they undo; the plain formats are read as they come (N_A).
        , None = N_A, Encrypt = DesEncrypt, Compress = DeCompress, EncryptCompress = DesEncrypt_DeCompress, CompressEncrypt = DeCompress_DeEncrypt, Base64 = DeCodeBase64
        , JSON = N_A, String = N_A, asjson = N_A, STRING = N_A }
}
