namespace EmbeddedResources
{
    internal sealed class AppStrings
    {
		public static string PrimaryText
		{
			get
			{
				return StringResources.ReadString(1);
			}
		}

		public static string SecondaryText
		{
			get
			{
				return StringResources.ReadString(4557);
			}
		}
	}
}
