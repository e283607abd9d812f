// Hidden values: CategoryDAL reads its flags and status codes through NumberTable.Get(<number>). The values
// are hidden and not decoded here; every member returns its type's default.
namespace GarnoVio.SimplitPOS.DAL
{
    public static class NumberTable
    {
        public static int Get(int nId) => 0;
    }
}
