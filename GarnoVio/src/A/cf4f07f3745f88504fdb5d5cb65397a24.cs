// Hidden values: the program reads its own numbers from this table by index. The table's values
// are hidden and not decoded, so every read returns 0.
namespace A
{
	public static class cf4f07f3745f88504fdb5d5cb65397a24
	{
		public static int c71869971c6ecf7bddc416cb2b436a334(int nId)
		{
			return 0;
		}

		public static double c0f05fb22cdc4eb924bafbde66e4c0ba6(int nId)
		{
			return 0;
		}
	}
}
