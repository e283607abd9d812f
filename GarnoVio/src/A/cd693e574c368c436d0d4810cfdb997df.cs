// Hidden values: the program reads its own strings from this table by number. The table's values
// are hidden and not decoded, so every read returns "".
namespace A
{
	public static class cd693e574c368c436d0d4810cfdb997df
	{
		public static string c11bf5b83f0170dfff4e7631a3e738baf(int nId)
		{
			return "";
		}
	}
}
