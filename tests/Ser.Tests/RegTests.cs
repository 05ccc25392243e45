/*
 * Checks registration, machine IDs, the trial counter, saved application paths, the abbreviation
 * window and the character helpers against the data store at nkAppSer.FullPathData. Tests that
 * need the store open it read-only through Store and pair it with a fresh nkReg through Nka. The
 * registration and path tests clear that state before they check it, so state left from earlier
 * runs cannot decide their asserts.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxSHDocVw;
using BridaTor;
using mshtml;
using Xunit;

namespace Ser.Tests
{
	public class RegTests
	{
		private static nkAppSer Nka(nkSearchInd nks)
		{
			return new nkAppSer(nks, new nkReg());
		}

		private static nkSearchInd Store(int indFile)
		{
			// The fifth argument, 0, is the offset where the store's data begins. StoreTests
			// passes 50 for a file shifted by that much. The sixth argument picks which index
			// table is searched.
			return new nkSearchInd(nkAppSer.FullPathData, FileMode.Open, FileAccess.Read, FileShare.Read, 0, indFile, nkAppSer.STEP_OF_IND);
		}

		[Fact]
		public void RegistrationPageHoldsThePasswordAndAWrongResponseDoesNotRegister()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_IND_N))
			{
				nkReg nkr = new nkReg();
				// Removing any earlier registration first means a false IsNKReg at the end can
				// only come from the two rejected responses below.
				nkr.RmNKReg();
				HTMLView view = new HTMLView(Nka(nks).RegPage);
				Assert.Equal("Регистрација", view.Text);
				// The page must show a password of at least six characters from that set, followed
				// by a newline.
				Assert.Matches("Лозинка: [13579asdfgh]{6,}\n", ((IHTMLDocument2)((AxWebBrowser)view.Controls[0]).Document).body.innerText);
				Assert.False(nkr.CheckOdziv(nkReg.COMPUTER_DISK, "24680puz"));
				// Neither a wrong response nor a non-numeric one may register the machine, and the
				// non-numeric one must not throw.
				nkr.DoNKReg("24680puz");
				nkr.DoNKReg("не број");
				Assert.False(nkr.IsNKReg());
			}
		}

		[Fact]
		public void MachineIdsAgreeWithEachOther()
		{
			nkReg nkr = new nkReg();
			// The numeric disk serial, written as eight upper-case hex digits, must equal the
			// string form read for the same drive.
			Assert.Equal(nkr.GetSerialNumber("C:\\").ToString("X8"), nkr.GetVolumeSerial("C"));
			int serials = nkr.GetSerials("C");
			// GetPos of the combined serial, passed back to GetSerials, must give the same value.
			Assert.Equal(serials, nkr.GetSerials("C", nkr.GetPos(serials)));
			Assert.Matches("^[0-9A-F]{16}$", nkr.GetCPUId());
			// An empty MAC string is accepted as well as twelve hex digits.
			Assert.Matches("^([0-9A-F]{12})?$", nkr.GetMACAddress());
		}

		[Fact]
		public void TrialCountsInEveryStoreAndEnds()
		{
			nkRegLTD ltd = new nkRegLTD(DateTime.Now.AddYears(1), 5);
			ltd.DoNKReg();
			// After DoNKReg and two updates, every one of the five stores reads 3. So registering
			// starts each counter at 1 and each update adds 1 in all stores.
			Assert.True(ltd.UpdateCounter());
			Assert.True(ltd.UpdateCounter());
			for(int i = 0; i < 5; i++)
				Assert.Equal(3, ltd.NkRegCounter(i));
			Assert.True(ltd.IsNKReg());

			ltd.RmNKReg();
			Assert.False(ltd.IsNKReg());
			// Once the trial is removed, no update is counted.
			Assert.False(ltd.UpdateCounter());

			ltd.DoNKReg();
			Assert.Equal(1, ltd.NkRegCounter(4));
			// Starting from 1, the counter accepts 30 more updates, and the next one is refused.
			for(int i = 0; i < 30; i++)
				Assert.True(ltd.UpdateCounter());
			Assert.False(ltd.UpdateCounter());
			ltd.DoNKReg();

			// A trial whose end date has already passed refuses even its first update.
			Assert.False(new nkRegLTD(DateTime.Now.AddDays(-1), 5).UpdateCounter());
		}

		[Fact]
		public void AppPathsAreSavedLoadedAndDeleted()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_IND_N))
			{
				nkAppSer nka = Nka(nks);
				nka.DeleteAppPath();
				nka.DeleteAppFullPath();
				// With both paths deleted, loading gives an empty string rather than null.
				Assert.Equal("", nka.LoadAppPath());
				nka.SaveAppPath();
				nka.SaveAppFullPath();
				// The saved values are the startup folder and the executable path. Deleting the
				// full path leaves an empty value.
				Assert.Equal(Application.StartupPath, nka.LoadAppPath());
				Assert.Equal(Application.ExecutablePath, nka.LoadAppFullPath());
				nka.DeleteAppFullPath();
				Assert.Equal("", nka.LoadAppFullPath());
			}
		}

		[Fact]
		public void AbbreviationsAreLookedUpByTheFirstOfSeveral()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_IND_N))
			{
				ACRView acr = new ACRView(Nka(nks));
				// The result browser is the first child of the panel named pnlDown.
				AxWebBrowser wbAcr = (AxWebBrowser)acr.Controls.Find("pnlDown", false)[0].Controls[0];
				// Given a list of abbreviations, only the first is looked up; it goes in the text
				// box and its meaning in the browser.
				acr.GetAcrHTML("ж., м., с.");
				Assert.Equal("ж.", acr.Controls.Find("txtAcr", true)[0].Text);
				Assert.Equal("женски род", ((IHTMLDocument2)wbAcr.Document).body.innerText.Trim());

				Assert.Equal("мушки род", acr.GetAcrText("м."));
				// Unknown and ambiguous abbreviations return fixed messages. For an ambiguous one,
				// every meaning is written to the browser, one per line.
				Assert.Equal(nkChars.GetCirFromYUSCII("<Nema zna~ewa>"), acr.GetAcrText("xyz"));
				Assert.Equal(nkChars.GetCirFromYUSCII("<Vi{e zna~ewa>"), acr.GetAcrText("г."));
				Assert.Equal("година\nгосподин", ((IHTMLDocument2)wbAcr.Document).body.innerText.Trim());

				// WriteAll lists each abbreviation with its meaning, joined by an en dash.
				acr.WriteAll();
				Assert.Contains("прен. – пренесено значење", ((IHTMLDocument2)wbAcr.Document).body.innerText);
				acr.Close();
				// Close must not dispose this window.
				Assert.False(acr.IsDisposed);
			}
		}

		[Fact]
		public void CharsConvertTrimAndSpell()
		{
			Assert.Equal("Љљ Њњ", nkChars.GetCirFromYUSCII("Qq Ww"));
			Assert.Equal("Спреман", nkChars.GetCirFromYUSCII("Spreman"));
			// Surrounding spaces, quotes and punctuation are dropped, and so are leading digits,
			// but inner digits stay. A string of digits alone becomes empty.
			Assert.Equal("а1б", nkChars.GetCorrectStr(" \"12а1б!\" "));
			Assert.Equal("", nkChars.GetCorrectStr("123"));
			// Code points 276 and 285 reduce to the plain letters asserted, while ASCII passes
			// through unchanged.
			Assert.Equal("xАе", nkChars.GetLettersFromAccents("x" + nkChars.ChrW(276) + nkChars.ChrW(285)));
			nkChars chars = new nkChars();
			// azbuka_ holds the thirty lower-case letters in alphabet order, while AzBuKa pairs
			// each upper-case letter with its lower-case one.
			Assert.Equal("абвгдђежзијклљмнњопрстћуфхцчџш", chars.azbuka_);
			Assert.Equal("АаБб", chars.AzBuKa.Substring(0, 4));
			Assert.Equal(16, nkChars.AscW(nkChars.A__));
			Assert.Equal('Z', nkChars.Chr(nkChars.Asc("Z")));
		}
	}
}
