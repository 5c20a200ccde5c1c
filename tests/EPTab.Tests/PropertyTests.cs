/*
 * Checks EPTab's property plumbing through IProperties. Values set by ID must reach the WinForms
 * control and read back, and rejected values must change nothing. The static tables must return
 * type, property and event names. The Appearance and SizeMode property wrappers must accept only
 * their enum values and survive a BinaryFormatter round trip.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPTab.Tests
{
	public class PropertyTests
	{
		[Fact]
		public void TabPropertiesSetByIdReachTheControlAndReadBack()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.Tab(form, 2);
			EPTab other = Host.Tab(form, 3);
			IProperties p = tab;
			clsEPFont font = new clsEPFont();
			font.font = new Font(FontFamily.GenericSerif, 12f);
			font.color = Color.Red;

			p.setProperty(7, null, TabAppearance.Buttons);
			// SizeMode is accepted here as its int value; SaveLoadTests passes the enum itself.
			p.setProperty(12, null, (int)TabSizeMode.Fixed);
			p.setProperty(15, null, true);
			p.setProperty(16, null, new Point(9, 4));
			p.setProperty(13, null, font);
			p.setProperty(23, null, 5);
			p.setProperty(24, null, DockStyle.Bottom);

			Assert.Equal(TabAppearance.Buttons, tab.Appearance);
			Assert.Equal(TabAppearance.Buttons, p.getProperty(7, null));
			Assert.Equal(TabSizeMode.Fixed, tab.SizeMode);
			Assert.True(tab.Multiline);
			Assert.Equal(new Point(9, 4), tab.Padding);
			Assert.Equal(12f, tab.Font.Size);
			Assert.Equal(Color.Red, tab.ForeColor);
			Assert.Equal(DockStyle.Bottom, tab.Dock);
			// With a second tab on the form, the bottom-docked tab is expected at child index 0.
			Assert.Equal(0, form.Controls.GetChildIndex(tab));
			Assert.Equal(5, p.getProperty(23, null));
			Assert.True(p.Changed);

			// Docking is turned off first so that SetBounds is not overridden; IDs 1 to 4 then
			// read back left, top, width and height.
			p.setProperty(24, null, DockStyle.None);
			tab.SetBounds(30, 40, 200, 120);
			Assert.Equal(30, p.getProperty(1, null));
			Assert.Equal(40, p.getProperty(2, null));
			Assert.Equal(200, p.getProperty(3, null));
			Assert.Equal(120, p.getProperty(4, null));
		}

		[Fact]
		public void RejectedValuesLeaveTheTabAsItWas()
		{
			EPTab tab = Host.Tab(Host.Form(), 2);
			IProperties p = tab;
			p.setProperty(7, null, TabAppearance.FlatButtons);
			int width = tab.Width;

			// TabAppearance has values 0 to 2, so 7 is rejected. A width of 0 is rejected too, and
			// both the control and the stored values stay as they were.
			p.setProperty(7, null, 7);
			p.setProperty(3, null, 0);

			Assert.Equal(TabAppearance.FlatButtons, tab.Appearance);
			Assert.Equal(TabAppearance.FlatButtons, p.getProperty(7, null));
			Assert.Equal(width, tab.Width);
			Assert.Equal(width, p.getProperty(3, null));
		}

		[Fact]
		public void TypeTextsComeFromTheStaticTables()
		{
			EPTab tab = new EPTab();
			EPTabPage page = new EPTabPage();

			Assert.Equal("Tab", tab.StaticTypeName);
			Assert.Equal("EP.Tab.Page", page.StaticTypeName);
			Assert.Equal("TabPages", tab.GetPropertyName(20));
			Assert.Equal("Index", page.GetPropertyName(18));
			// An ID past the end of the property table gives an empty name, not an exception.
			Assert.Equal("", tab.GetPropertyName(25));
			Assert.Equal("TabChange", tab.getEventNameByID(103));
			Assert.Equal("Unselected", page.getEventNameByID(104));
			// Event IDs from 1000 up name keys: 1013 gives the name of key code 13.
			Assert.Equal(KeyEvents.GetKeyNameByKeyCode(13), tab.getEventNameByID(1013));
			Assert.NotNull(tab.ImageIcon);
			Assert.NotNull(page.ImageIcon);
			Assert.Equal(7, tab.GetUITexts().Length);
			Assert.DoesNotContain(null, page.GetUITexts());
		}

		static T RoundTrip<T>(T value)
		{
			// Each call uses a fresh formatter and stream, so a value comes back as a separate
			// instance.
			BinaryFormatter f = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				f.Serialize(ms, value);
				ms.Position = 0;
				return (T)f.Deserialize(ms);
			}
		}

		[Fact]
		public void AppearanceKeepsListedValuesOnly()
		{
			PropTabAppearanceDesc d = new PropTabAppearanceDesc(7, false, (int)TabAppearance.Buttons);
			Assert.Equal(TabAppearance.Buttons, d.objProperty.getCoreValue());
			Assert.Equal("Buttons", d.ToDispString());
			Assert.Equal(1, d.SelectIndex());
			// A string with the enum's name is rejected; only TabAppearance values are taken.
			Assert.False(d.objProperty.setProperty("Buttons"));
			Assert.Equal(TabAppearance.Normal, PropTabAppearance.ToTabAppearance(9));
			// Both an out-of-range int (9) and null map to Normal.
			Assert.Equal(TabAppearance.Normal, new PropTabAppearance(null).getCoreValue());

			Assert.True(d.objProperty.setProperty(TabAppearance.FlatButtons));
			SerializationInfo info = new SerializationInfo(typeof(PropTabAppearance), new FormatterConverter());
			d.objProperty.GetObjectData(info, new StreamingContext());
			// The value is saved as an int under the key "d".
			Assert.Equal((int)TabAppearance.FlatButtons, info.GetInt32("d"));
			Assert.Equal(TabAppearance.FlatButtons, RoundTrip(d.objProperty).getCoreValue());
			Assert.Equal("", PropTabAppearanceDesc.ToString(9));
		}

		[Fact]
		public void SizeModeKeepsListedValuesOnly()
		{
			PropTabSizeModeDesc d = new PropTabSizeModeDesc(12, false, (int)TabSizeMode.Fixed);
			Assert.Equal(TabSizeMode.Fixed, d.objProperty.getCoreValue());
			Assert.Equal("Fixed", d.ToDispString());
			// SelectIndex matches the enum's position: Normal 0, FillToRight 1, Fixed 2.
			Assert.Equal(2, d.SelectIndex());
			Assert.False(d.objProperty.setProperty(8));
			// A value of another type, here a Color, maps to Normal.
			Assert.Equal(TabSizeMode.Normal, PropTabSizeMode.ToTabSizeMode(Color.Red));

			Assert.True(d.objProperty.setProperty(TabSizeMode.FillToRight));
			Assert.Equal("FillToRight", RoundTrip(d.objProperty).ToDispString());
		}
	}
}
