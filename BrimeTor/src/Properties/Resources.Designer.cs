using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace BrimeTor.Properties
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool flag = object.ReferenceEquals(Resources.resourceMan, null);
				if (flag)
				{
					System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("BrimeTor.Properties.Resources", typeof(Resources).Assembly);
					Resources.resourceMan = resourceManager;
				}
				return Resources.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Resources.resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				Resources.resourceCulture = value;
			}
		}

		internal static Bitmap arrow21
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(58), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap Arrow22
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(76), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap arrowDown
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(94), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap arrowRight
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(116), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap AssPanel_bg_01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(140), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap AssPanel_bg_02
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(172), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap attachment
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(204), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap attachment_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(228), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap attachment01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(260), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap background
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(288), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap bg24
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(312), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap blueNormal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(324), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap bookmark
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(348), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap bookmark_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(368), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap bookmark01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(396), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_attachment
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(420), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_down
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(452), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_down_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(472), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_next02
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(496), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_next02_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(520), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_per01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(548), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_per01_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(570), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_save
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(596), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_save_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(616), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_up
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(640), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap btn_up_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(656), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap button_On
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(676), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap button_Over
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(698), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap certificate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(724), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap certificate16
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(750), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap closefile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(780), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap closefile_nav
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(802), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap closefile_nav_bg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(832), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap delstamp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(868), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap delstamp_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(888), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap dotLine
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(912), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap down_nav
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(930), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap error
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(950), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap error16
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(964), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap error20
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(982), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static byte[] errTbl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1000), Resources.resourceCulture);
				return (byte[])@object;
			}
		}

		internal static Bitmap exitStamp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1016), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap exitStamp_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1038), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap gotopage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1070), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap gotopage_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1090), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap grayButton
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1114), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap icon_add
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1138), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap icon_del
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1158), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap icon_hand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1178), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap icon_page08
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1200), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap icon_qp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1226), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap invalid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1244), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap loading
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1262), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap loading6
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1280), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Icon logo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1300), Resources.resourceCulture);
				return (Icon)@object;
			}
		}

		internal static Bitmap logo_lornetor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1312), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap moreStamp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1338), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap moreStamp_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1360), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap nextPage_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1392), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap normalSeal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1422), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap normalSeal_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1446), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap ok16
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1480), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap ok20
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1492), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap OneStamp_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1504), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap OneStamp_on
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1532), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap openfile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1558), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap openfile_nav
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1578), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap openfile_nav_bg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1606), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap pageSeal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1640), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap pageSeal_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1660), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap PageSeal_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1690), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap PageSeal_on
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1718), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap pageShadow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1744), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap PageStamp_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1768), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap PageStamp_on
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1798), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap perpageSeal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1826), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap perpageSeal_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1852), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap prePage_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1888), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap preview
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1916), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap preview_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1934), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap qrcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1956), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap qrcode_bule
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1972), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap qrcode_red
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(1998), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap shadow_l
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2022), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap shadow_r
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2042), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap sign
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2062), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap sign_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2074), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap sign_nav
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2090), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap signfile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2110), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap signfile_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2130), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap stamp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2154), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Icon stamp_1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2168), Resources.resourceCulture);
				return (Icon)@object;
			}
		}

		internal static Icon stamp_2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2186), Resources.resourceCulture);
				return (Icon)@object;
			}
		}

		internal static Bitmap stamp_bg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2204), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap stamp_g
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2224), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap tip
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2242), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap transparent21
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2252), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap ukey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2282), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap valid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2294), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap verify
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2308), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap verify_01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2324), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap verify_bg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2346), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap verify_off
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2368), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap verify01
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2392), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap view_nav
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2412), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap warn16
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2432), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap warn20
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2448), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap warning
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2464), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap watermask
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2482), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap watermask_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2504), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap watermask_red
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2536), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap yz
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2566), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap zoomIn_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2574), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		internal static Bitmap zoomOut_blue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object @object = Resources.ResourceManager.GetObject(StringDecoder.Decode(2600), Resources.resourceCulture);
				return (Bitmap)@object;
			}
		}

		// Box types of a StampBox (StampBox.BoxType); they are compared in switch statements, so
		// they are constants. The signature, date and personal types equal the tags PageView gives.
		internal const string StampBoxTypeSignature = BrimeTor.UI.PdfViewer.Consts.StampBox_SignSeal;
		internal const string StampBoxTypeSpacingSignature = "spacingsignature";
		internal const string PersonalSignatureType = BrimeTor.UI.PdfViewer.Consts.StampBoxUri_SignDetail;
		internal const string StampBoxTypeDate = BrimeTor.UI.PdfViewer.Consts.StampBoxUri_Arc;
		internal const string YSYT_StampType = "ysyt";
		internal const string StampBoxTypeDraraZo = "link";

		// Texts of the signature details StampBox shows.
		internal const string VerifyRevision = "签名版本：";
		internal const string VerifyCertName = "签名者证书：";
		internal const string OBVAVANCert = "（签章证书）\n";
		internal const string VerifyIsValid = "签名有效，";
		internal const string VerifyIsNotValid = "签名无效，";
		internal const string VeriyIsTrust = "证书可信";
		internal const string VeriyIsNotTrust = "证书不可信";
		internal const string VerifyNoTamperNote = "（上行无异常信息表示文档自签名后未被修改）\n";
		internal const string VerifyYourDetailInfo = "签名原因：";
		internal const string VerifyLocationInfo = "签名地点：";
		internal const string VerifyDateTimeInfo = "签名时间：";
		internal const string NoTimeStamp = "签名未带时间戳";
		internal const string VerifyAccountNoLogin = "尚未登录证书，请先登录后再删除签章";

		private static System.Resources.ResourceManager resourceMan;

		private static CultureInfo resourceCulture;
	}
}
