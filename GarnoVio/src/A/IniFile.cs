/*
 * Stores and fetches string values by section and key in one INI file through the Windows kernel32
 * private-profile functions. Each instance holds one file path, which FilePath can change between
 * calls. Write lower-cases the value before saving, so Read returns lower-cased text for keys
 * written here.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace A
{
	internal class IniFile
	{
		private string iniPath;

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
		private static extern long WritePrivateProfileString(string section, string key, string value, string iniPath);

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
		private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder result, int size, string iniPath);

		public IniFile(string iniPath)
		{
			this.iniPath = iniPath;
		}

		public void Write(string section, string key, string value)
		{
			// ToLower runs before the API call, so a null value throws and nothing is written.
			WritePrivateProfileString(section, key, value.ToLower(), iniPath);
		}

		public string Read(string section, string key)
		{
			StringBuilder stringBuilder = new StringBuilder(cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(2088));
			// The API's return count is discarded; the method returns whatever text the buffer
			// holds.
			int num = GetPrivateProfileString(section, key, "", stringBuilder, cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(2092), iniPath);
			return stringBuilder.ToString();
		}

		public string FilePath
		{
			get
			{
				return iniPath;
			}
			set
			{
				iniPath = value;
			}
		}
	}
}
