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
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("GrayPlayer.Properties.Resources", typeof(Resources).Assembly);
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
			return (Bitmap)ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(306), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetImage2()
		{
			return (Bitmap)ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(332), resourceCulture);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Bitmap GetImage3()
		{
			return (Bitmap)ResourceManager.GetObject(Strings.StringTable.O6OWZy0xSm(356), resourceCulture);
		}
	}
}
