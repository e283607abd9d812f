// Hidden values: the numbers behind A.IntConstants are hidden and are not
// decoded here; Get answers its type's default, 0, for every key (see README, "Hidden values").
namespace A
{
    public static class IntConstants
    {
        public static int Get(int nKey)
        {
            return 0;
        }
    }
}
