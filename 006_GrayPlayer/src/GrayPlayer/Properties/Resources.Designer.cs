using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Globalization;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace GrayPlayer.Properties
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool flag = object.ReferenceEquals(resourceMan, null);
				if (flag)
				{
					ResourceManager resourceManager = new ResourceManager("GrayPlayer.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetImage1()
		{
			object @object = ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(306), resourceCulture);
			return (Bitmap)@object;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetImage2()
		{
			object @object = ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(332), resourceCulture);
			return (Bitmap)@object;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetImage3()
		{
			object @object = ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(356), resourceCulture);
			return (Bitmap)@object;
		}
	}
}
