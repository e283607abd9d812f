// Hidden values: api/Lot/Check reads the database credentials it passes to InitDBDAL.CheckDataBase
// from LADatabase.Protected. The values are hidden and not decoded here; every member returns its
// type's default.
namespace GarnoVio.PelvavexPOS.Util
{
    public static class LADatabase
    {
        public static class Protected
        {
            public static string GetA() => "";

            public static string GetB() => "";
        }
    }
}
