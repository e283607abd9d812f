// Hidden values: A.Set hands out settings the code keeps hidden in a table. They are not decoded;
// every read returns the type's default.
namespace A
{
    public static class Set
    {
        public static T GetValue<T>(string sName)
        {
            return default(T);
        }
    }
}
