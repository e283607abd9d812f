using System.Globalization;
using System.Resources;
using System.Reflection;

namespace EmbeddedResources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources2
    {
        private static global::System.Resources.ResourceManager resourceManager;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources2()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (EmbeddedResources.Resources2.resourceManager == null)
				{
					EmbeddedResources.Resources2.resourceManager = new global::System.Resources.ResourceManager(StringResources.ReadString(6293), typeof(EmbeddedResources.Resources2).Assembly);
				}
				return EmbeddedResources.Resources2.resourceManager;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return EmbeddedResources.Resources2.resourceCulture;
			}
			set
			{
				EmbeddedResources.Resources2.resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap Isotipo_PelvavexPOS_01
		{
			get
			{
				return (global::System.Drawing.Bitmap)EmbeddedResources.Resources2.ResourceManager.GetObject(StringResources.ReadString(6364), EmbeddedResources.Resources2.resourceCulture);
			}
		}
	}
}
