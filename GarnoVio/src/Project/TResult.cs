namespace GarnoVio.Project
{
    /// <summary>
    /// Result codes of the Z-report BLL (0 is success), and the position of the value its
    /// last-Z query returns (first table, first row, first column).
    /// </summary>
    public static class TResult
    {
        public const int Ok = 0;
        public const int Fail = 1;
        public const int DataNull = 2;

        public const int TblIndex = 0;
        public const int RowIndex = 0;
        public const int ItemArray = 0;
    }

    /// <summary>Kinds of failure of the Z-report BLL (its error codes).</summary>
    public enum TypeWarning
    {
        Invalid_Entity = 10,
        Runtime_Exception = 20,
        Application_Exception = 30
    }

    /// <summary>Answers of the bulk copy that count as done: success (0) and copied with warnings (1).</summary>
    public enum TypeReturns
    {
        Returns_1 = 0,
        Returns_2 = 1
    }

    /// <summary>Result of a lookup that found no row.</summary>
    public enum TypeResult
    {
        Ok = TResult.Ok,
        DataNull = TResult.DataNull
    }

    /// <summary>Numbers the Z-report rows start with.</summary>
    public enum Number
    {
        Zero = 0,
        One = 1
    }

    /// <summary>Previous non-fiscal document counter of a Z row: not carried over.</summary>
    public enum AntiqueNF
    {
        NotAntique = 0
    }

    /// <summary>Previous credit-note counter of a Z row: not carried over.</summary>
    public enum AntiqueNC
    {
        NotAntique = 0
    }

    /// <summary>Id of a new Z row: the database assigns it.</summary>
    public static class Db
    {
        public enum Id
        {
            Inc = 0
        }
    }

    /// <summary>Printer time-out of a Z load that does not read the printer.</summary>
    public static class Database
    {
        public const int None = 0;
    }

    /// <summary>One error of a Z-report answer.</summary>
    public class Error_DTO
    {
        public int status { get; set; }
        public string messageDev { get; set; }
        public string message { get; set; }
    }
}
