/*
 * Builds the data store from its plain UTF-8 source through nkFile and nkSearchInd alone:
 * Builder.exe <source> <store>. Each section of the source begins with a line "@@ <header
 * position> <code page>" for one string, "@@ words" for lines word|sig|book|paragraph|entry or
 * "@@ abbreviations" for lines abbreviation|meaning. All strings are written first, then the main
 * index, the reverse index and the abbreviation index, each at the end of the file.
 */
namespace BridaTor
{
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	public class Builder
	{
		private const byte BXOR = 1;
		/// <summary>
		/// First byte after the header's pointers, the last of which is at 356.
		/// </summary>
		private const int BEGIN_STRINGS = 400;

		public static void Main(string[] args)
		{
			List<int[]> words = new List<int[]>();
			List<int[]> abbreviations = new List<int[]>();
			string[] lines = File.ReadAllLines(args[0], Encoding.UTF8);

			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[1])));
			nkFile nkf = new nkFile(args[1], FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			int pos = BEGIN_STRINGS;
			for(int i = 0; i < lines.Length; i++)
			{
				string[] section = lines[i].Substring(3).Split(' ');
				List<string> body = new List<string>();
				while(i + 1 < lines.Length && !lines[i + 1].StartsWith("@@ "))
					body.Add(lines[++i]);

				if(section[0] == "words")
				{
					foreach(string line in body)
					{
						string[] f = line.Split('|');
						int word = pos;
						nkf.PutStr(f[0], word, BXOR, Encoding.Unicode);
						nkf.PutByte(byte.Parse(f[1]));
						nkf.PutByte(byte.Parse(f[2]));
						nkf.PutInd(int.Parse(f[3]));
						int entry = (int)nkf.Position;
						nkf.PutStr(f[4], entry, BXOR, Encoding.UTF8);
						pos = (int)nkf.Position;
						words.Add(new int[] { word, entry });
					}
				}
				else if(section[0] == "abbreviations")
				{
					foreach(string line in body)
					{
						string[] f = line.Split('|');
						int meaning = pos;
						nkf.PutStr(f[1], meaning, BXOR, Encoding.GetEncoding(1251));
						int abbreviation = (int)nkf.Position;
						nkf.PutStr(f[0], abbreviation, BXOR, Encoding.Unicode);
						pos = (int)nkf.Position;
						abbreviations.Add(new int[] { meaning, abbreviation });
					}
				}
				else
				{
					nkf.PutInd(pos, int.Parse(section[0]));
					nkf.PutStr(string.Join("\n", body.ToArray()), pos, BXOR, Encoding.GetEncoding(int.Parse(section[1])));
					pos = (int)nkf.Position;
				}
			}
			nkf.Close();

			nkSearchInd nks = new nkSearchInd(args[1], FileMode.Open, FileAccess.ReadWrite, FileShare.None, 0, nkAppSer.IND_FILE_IND_N, nkAppSer.STEP_OF_IND);
			Section(nks, nkAppSer.IND_FILE_IND_N);
			foreach(int[] w in words)
				nks.InsertBinary(w, 1, true, BXOR);
			Section(nks, nkAppSer.IND_FILE_IND_R);
			foreach(int[] w in words)
				nks.InsertBinary(w, 3, true, BXOR);
			Section(nks, nkAppSer.IND_FILE_SKR_I);
			foreach(int[] a in abbreviations)
				nks.InsertSequence(a, BXOR);
			nks.Close();
		}

		/// <summary>
		/// Starts an empty section at the end of the file and switches nks to it.
		/// </summary>
		private static void Section(nkSearchInd nks, int indFile)
		{
			nks.PutInd((int)nks.Length, indFile);
			nks.PutInd((int)nks.Length, indFile + nkAppSer.LEN_INT);
			nks.Prepare(indFile, nkAppSer.STEP_OF_IND);
		}
	}
}
