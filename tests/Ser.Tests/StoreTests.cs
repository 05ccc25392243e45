/*
 * Builds a store from Test.txt into the temp folder with Builder.Main and checks searching, page
 * reading and abbreviation lookup against it. Searcher and file primitives are then checked on
 * files written byte by byte. Parallel test runs are turned off for the assembly because the tests
 * reuse fixed temp file names. Hits flattens a result list into sorted word/sig/book/paragraph
 * strings, so the asserts do not depend on the order of hits.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BridaTor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ser.Tests
{
	public class StoreTests
	{
		private static nkSearchInd Store(int indFile)
		{
			string path = Path.Combine(Path.GetTempPath(), "ser-test.nks");
			// Every call rebuilds the same temp file, so a store opened by an earlier call must be
			// disposed before this one writes it.
			Builder.Main(new string[] { "Test.txt", path });
			return new nkSearchInd(path, FileMode.Open, FileAccess.Read, FileShare.Read, 0, indFile, nkAppSer.STEP_OF_IND);
		}

		private static string Hits(ListBox lsb)
		{
			return string.Join(" ", lsb.Items.Cast<nkSearchResult>().Select(r => r.ToWord() + "/" + r.ToSig() + "/" + r.ToBook() + "/" + r.ToParagraph()).OrderBy(s => s));
		}

		[Fact]
		public void BuiltStoreFindsWordsByBeginningAndByEnding()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_IND_N))
			{
				ListBox lsb = new ListBox();
				// The second argument picks the match: 1 matches word beginnings here, and 3
				// matches endings with the reverse index below.
				Assert.True(nks.Execute("ко", 1, true, 1, lsb, 50));
				Assert.Equal("кола/0/1/12 коњ/0/1/11", Hits(lsb));

				// Prepare switches the open store to the reverse index without reopening the file.
				// Upper-case КА still finds lower-case endings.
				nks.Prepare(nkAppSer.IND_FILE_IND_R, nkAppSer.STEP_OF_IND);
				nks.Execute("КА", 3, true, 1, lsb, 50);
				Assert.Equal("мачка/1/2/21 рука/0/2/22", Hits(lsb));
				// A result with a nonzero sig prints as the word followed by ~ and that number.
				Assert.Equal("мачка ~1", lsb.Items.Cast<nkSearchResult>().First(r => r.ToSig() == 1).ToString());
			}
		}

		[Fact]
		public void AppSerReadsHeadAndPagesWithTheirLinksMadeAbsolute()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_IND_N))
			{
				nkAppSer nka = new nkAppSer(nks, new nkReg());
				Assert.Equal("<head><title>Проба</title></head>", nka.StrHtmlHead);
				// Relative links in store pages are made absolute against the startup path, with
				// forward slashes and the store name as a folder.
				Assert.Contains("href=\"" + Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/a.htm\"", nka.Author);
			}
		}

		[Fact]
		public void AbbreviationIndexGivesEveryMeaning()
		{
			using(nkSearchInd nks = Store(nkAppSer.IND_FILE_SKR_I))
			{
				bool first;
				// Each meaning becomes its own paragraph. first comes back false for the
				// two-meaning entry and true for the single one, and an unknown abbreviation gives
				// an empty string.
				Assert.Equal("<p>година</p><p>господин</p>", nks.ExecuteSequenceViaHTML("г.", 1, true, out first, 1));
				Assert.False(first);
				Assert.Equal("<p>женски род</p>", nks.ExecuteSequenceViaHTML("ж.", 1, true, out first, 1));
				Assert.True(first);
				Assert.Equal("", nks.ExecuteSequenceViaHTML("х.", 1, true, out first, 1));
			}
		}

		[Fact]
		public void SearcherAtAnOffsetInsertsAndFindsItsEntries()
		{
			// Every position written to the file is shifted by OFFSET, while positions stored in
			// index entries are relative to it.
			const int OFFSET = 50;
			string path = Path.Combine(Path.GetTempPath(), "ser-offset.nks");
			nkFile nkf = new nkFile(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			string[] words = { "коњ", "а", "кола" };
			int[][] inds = new int[words.Length][];
			int pos = 20;
			for(int i = 0; i < words.Length; i++)
			{
				// Each record holds the word in UTF-16 at pos + OFFSET, the bytes 0 and 1, the
				// record number, then the word again in UTF-8. inds keeps the record start and the
				// position of the UTF-8 copy, both relative.
				nkf.PutStr(words[i], pos + OFFSET, 1, Encoding.Unicode);
				nkf.PutByte(0);
				nkf.PutByte(1);
				nkf.PutInd(i);
				inds[i] = new int[] { pos, (int)nkf.Position - OFFSET };
				nkf.PutStr(words[i], (int)nkf.Position, 1, Encoding.UTF8);
				pos = (int)nkf.Position - OFFSET;
			}
			// The slots at 8 and 12 past the offset are both set to the end of the records. The
			// searcher opens on slot 8, and InsertBinary adds the three entries from there.
			nkf.PutInd(pos, 8 + OFFSET);
			nkf.PutInd(pos, 12 + OFFSET);
			nkf.Close();

			using(nkSearchInd nks = new nkSearchInd(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None, OFFSET, 8, nkAppSer.STEP_OF_IND))
			{
				foreach(int[] ind in inds)
					nks.InsertBinary(ind, 1, true, 1);
				ListBox lsb = new ListBox();
				nks.Execute("ко", 1, true, 1, lsb, 50);
				// The paragraph in each hit is the record number written by PutInd(i), so коњ is 0
				// and кола is 2.
				Assert.Equal("кола/0/1/2 коњ/0/1/0", Hits(lsb));
				nks.Execute("а", 1, false, 1, lsb, 50);
				Assert.Equal("а/0/1/1", Hits(lsb));

				// A second table is built the same way after the end of the file: a cp1251
				// meaning, then its UTF-16 abbreviation. Slots 16 and 20 are set to the new end
				// before InsertSequence adds the pair.
				int meaning = (int)nks.Length;
				nks.PutStr("година", meaning, 1, Encoding.GetEncoding(1251));
				int abbreviation = (int)nks.Position;
				nks.PutStr("г.", abbreviation, 1, Encoding.Unicode);
				nks.PutInd((int)nks.Length - OFFSET, 16 + OFFSET);
				nks.PutInd((int)nks.Length - OFFSET, 20 + OFFSET);
				nks.Prepare(16, nkAppSer.STEP_OF_IND);
				nks.InsertSequence(new int[] { meaning - OFFSET, abbreviation - OFFSET }, 1);
				bool first;
				Assert.Equal("<p>година</p>", nks.ExecuteSequenceViaHTML("г.", 1, true, out first, 1));
			}
		}

		[Fact]
		public void FileKeepsStringsIntsBytesTextAndTransfers()
		{
			string path = Path.Combine(Path.GetTempPath(), "ser-file.nks");
			nkFile nkf = new nkFile(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			// A string written at a given position and length argument reads back with the same
			// arguments. The byte and the negative int at 40 must round-trip too.
			nkf.PutStr("реч", 10, 7, Encoding.Unicode);
			nkf.PutByte(200);
			nkf.PutInd(-5, 40, 3);
			Assert.Equal("реч", nkf.GetStr(10, 7, Encoding.Unicode));
			Assert.Equal(200, nkf.GetByte());
			Assert.Equal(-5, nkf.GetInd(40, 3));
			nkf.PutText("текст", 9, Encoding.UTF8);
			// After PutText, the file length must be one plus the UTF-8 byte count of the text.
			Assert.Equal(1 + Encoding.UTF8.GetByteCount("текст"), nkf.Length);
			Assert.Equal("текст", nkf.GetText(9, Encoding.UTF8));
			File.WriteAllText(path + ".txt", "abc");
			// Transfer copies the text file from its byte 1 into position 20, so of abc only bc
			// arrives.
			nkf.Transfer(path + ".txt", 1, 20, -1, 5);
			Assert.Equal("bc", nkf.GetStr(20, 5, Encoding.ASCII));
			nkf.Close();

			Assert.Equal("Docum", nkFile.GetName("C:\\Prog\\Docum.nks"));
			Assert.Equal("nks", nkFile.GetExt("C:\\Prog\\Docum.nks"));
			Assert.Equal("Docum.nks", nkFile.GetNameExt("C:\\Prog\\Docum.nks"));
			Assert.Equal("C:\\Prog", nkFile.GetPath("C:\\Prog\\Docum.nks"));
			// A name with no folder gives an empty path, and GetDisk keeps the colon.
			Assert.Equal("", nkFile.GetPath("Docum.nks"));
			Assert.Equal("C:", nkFile.GetDisk("C:\\Prog\\Docum.nks"));
		}
	}
}
