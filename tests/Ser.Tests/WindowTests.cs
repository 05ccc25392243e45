/*
 * Drives the main search form CSer and the HTMLView page window in-process and reads results back
 * from their controls. Search sets the ending/beginning radio button and the word box, then raises
 * Enter on the box. Words and Text turn the hit list and a browser body into plain strings for the
 * asserts. The font test deletes the options file before and after, so the other tests see default
 * settings.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxSHDocVw;
using BridaTor;
using mshtml;
using Xunit;

namespace Ser.Tests
{
	public class WindowTests
	{
		private static T Find<T>(Control frm, string name) where T : Control
		{
			// Nested controls are searched and the first match is taken. A missing name throws
			// IndexOutOfRangeException.
			return (T)frm.Controls.Find(name, true)[0];
		}

		private static string Text(AxWebBrowser wb)
		{
			return ((IHTMLDocument2)wb.Document).body.innerText;
		}

		private static CSer Search(string rec, bool kraj)
		{
			CSer frm = new CSer();
			Find<RadioButton>(frm, "rbKraj").Checked = kraj;
			TextBox txt = Find<TextBox>(frm, "txtRec");
			txt.Text = rec;
			// Calling the protected OnKeyDown by reflection raises the box's KeyDown handlers as a
			// real Enter key would, with no message loop running.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { new KeyEventArgs(Keys.Enter) });
			return frm;
		}

		private static string Words(CSer frm)
		{
			// Ordinal ordering keeps Cyrillic words in code-point order whatever the current
			// culture is.
			return string.Join(" ", Find<ListBox>(frm, "lsbRezultat").Items.Cast<object>().Select(o => o.ToString()).OrderBy(w => w, System.StringComparer.Ordinal));
		}

		[Fact]
		public void HtmlViewTakesTheTitleAndShowsTheBody()
		{
			HTMLView view = new HTMLView("<html><head><title>Наслов</title></head><body><p>први</p>други &amp; <b>трећи</b></body></html>");
			Assert.Equal("Наслов", view.Text);
			// In innerText, the paragraph becomes its own line, the entity is decoded and inline
			// tags disappear.
			Assert.Equal("први\nдруги & трећи", Text((AxWebBrowser)view.Controls[0]));

			File.WriteAllText("/tmp/ser-view.htm", "<title>Фајл</title><body>из фајла</body>");
			// The view also accepts a file path and takes its title from that file.
			view = new HTMLView("C:\\tmp\\ser-view.htm");
			Assert.Equal("Фајл", view.Text);
			Assert.Equal("из фајла", Text((AxWebBrowser)view.Controls[0]));
		}

		[Fact]
		public void SearchByBeginningListsTheWords()
		{
			// A leading space and a trailing exclamation mark in the box are ignored. The status
			// bar shows MbUkupnoRezultata followed by the count.
			CSer frm = Search(" вод!", false);
			Assert.Equal("вода водар водени воденица водоник водопад", Words(frm));
			Assert.Equal(nkAppSer.MbUkupnoRezultata + "6", Find<StatusBar>(frm, "sbStatus").Text);
			// Homographs appear as separate numbered hits, and a search with no hits shows
			// MbNemaRezultata.
			Assert.Equal("пас ~1 пас ~2", Words(Search("пас", false)));
			Assert.Equal(nkAppSer.MbNemaRezultata, Find<StatusBar>(Search("щ", false), "sbStatus").Text);
		}

		[Fact]
		public void SearchByEndingListsTheWords()
		{
			CSer frm = Search("ица", true);
			Assert.Equal("воденица вуница кућица птица ружица ручица", Words(frm));
			Assert.Equal(nkAppSer.MbUkupnoRezultata + "6", Find<StatusBar>(frm, "sbStatus").Text);
		}

		[Fact]
		public void PagingMarkerAppendsTheNextPage()
		{
			// An empty query shows 26 items at first, the last being the paging marker. Selecting
			// it replaces the marker with the rest, giving 30 hits and no item of type 1.
			CSer frm = Search("", false);
			ListBox lsb = Find<ListBox>(frm, "lsbRezultat");
			Assert.Equal(26, lsb.Items.Count);
			lsb.SelectedIndex = 25;
			Assert.Equal(30, lsb.Items.Count);
			Assert.Equal(0, lsb.Items.Cast<nkSearchResult>().Count(r => r.ToType() == 1));
			Assert.Equal(nkAppSer.MbUkupnoRezultata + "30", Find<StatusBar>(frm, "sbStatus").Text);
		}

		[Fact]
		public void ChosenHitShowsItsEntry()
		{
			CSer frm = Search("кућа", false);
			Find<ListBox>(frm, "lsbRezultat").SelectedIndex = 0;
			// Selecting a hit loads its entry into the browser named wb.
			Assert.Equal("кућа ж. зграда за становање.", Text(Find<AxWebBrowser>(frm, "wb")));
		}

		[Fact]
		public void FontSizeStepIsSavedAndStopsAtTheBounds()
		{
			// With no options file, the form starts at font size 10.
			File.Delete(nkAppSer.FullPathOptions);
			CSer frm = new CSer();
			Assert.Equal(10, Find<ListBox>(frm, "lsbRezultat").Font.Size);
			for(int i = 0; i < 5; i++)
				frm.Menu.MenuItems.Find("mnuVeciFont", true)[0].PerformClick();
			Assert.Equal(nkAppSer.MAX_FONT_SIZE, Find<ListBox>(frm, "lsbRezultat").Font.Size);

			// A new form reads the size saved by the first one, so both controls start at
			// MAX_FONT_SIZE.
			frm = new CSer();
			Assert.Equal(nkAppSer.MAX_FONT_SIZE, Find<AxWebBrowser>(frm, "wb").Font.Size);
			for(int i = 0; i < 6; i++)
				frm.Menu.MenuItems.Find("mnuManjiFont", true)[0].PerformClick();
			Assert.Equal(nkAppSer.MIN_FONT_SIZE, Find<ListBox>(frm, "lsbRezultat").Font.Size);
			nkOptions nko = new nkOptions(nkAppSer.FullPathOptions);
			nko.XmlLoad();
			// The last size reached is saved under FontSize in the options file.
			Assert.Equal("8", nko.GetValue("FontSize"));
			File.Delete(nkAppSer.FullPathOptions);
		}

		[Fact]
		public void HelpPagesOpenFromTheirFilesWithTheirTitles()
		{
			CSer frm = new CSer();
			string[] titles = new string[4];
			string[] mnu = { "mnuHelp", "mnuHelpEn", "mnuCirstat", "mnuCirstatEn" };
			for(int i = 0; i < 4; i++)
			{
				frm.Menu.MenuItems.Find(mnu[i], true)[0].PerformClick();
				// Each click opens a new HTMLView, which is the last entry in OpenForms and is
				// closed before the next click.
				HTMLView view = Application.OpenForms.OfType<HTMLView>().Last();
				titles[i] = view.Text;
				view.Close();
			}
			Assert.Equal(new string[] { "Помоћ", "Help", "Ћирилица", "Cyrillic" }, titles);
		}

		[Fact]
		public void StorePagesOpenWithTheirTitles()
		{
			CSer frm = new CSer();
			MenuItem mnuStrane = frm.Menu.MenuItems.Find("mnuStrane", true)[0];
			// The pages menu holds 20 store pages, and each one opens a view with a title of its
			// own.
			Assert.Equal(20, mnuStrane.MenuItems.Count);
			foreach(MenuItem mnu in mnuStrane.MenuItems)
				mnu.PerformClick();
			string[] titles = Application.OpenForms.OfType<HTMLView>().Select(v => v.Text).ToArray();
			Assert.Contains("Аутор", titles);
			Assert.Contains("Последња страна", titles);
			Assert.Equal(20, titles.Distinct().Count());
			// ToArray copies the forms first, because closing them changes Application.OpenForms
			// during the loop.
			foreach(HTMLView v in Application.OpenForms.OfType<HTMLView>().ToArray())
				v.Close();
		}
	}
}
