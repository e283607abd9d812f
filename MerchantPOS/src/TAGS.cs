/*
 * Each member name is T followed by a hexadecimal tag. The underlying values are implicit
 * positions 0 to 41, not the tag values, so callers must use the name to get the tag.
 */
namespace MerchantPOS
{
    public enum TAGS
    {
        T4F,
        T50,
        T57,
        T71,
        T72,
        T82,
        T84,
        T8A,
        T91,
        T95,
        T9A,
        T9B,
        T9C,
        T5F24,
        T5F28,
        T5F2A,
        T5F34,
        T9F02,
        T9F03,
        T9F06,
        T9F07,
        T9F09,
        T9F0D,
        T9F0E,
        T9F0F,
        T9F10,
        T9F12,
        T9F1A,
        T9F1E,
        T9F21,
        T9F26,
        T9F27,
        T9F33,
        T9F34,
        T9F35,
        T9F36,
        T9F37,
        T9F39,
        T9F40,
        T9F41,
        T9F53,
        T9F5B,
    }
}
