// Hidden values: A.ConstantDecoder hands out numbers the code keeps hidden in a table. They are
// not decoded; every read returns 0.
namespace A
{
    public static class ConstantDecoder
    {
        public static long Decode(int nId)
        {
            return 0;
        }
    }
}
