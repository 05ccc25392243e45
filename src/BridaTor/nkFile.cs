using System;
using System.IO;
using System.Text;

namespace BridaTor
{

	/// <summary>
	/// Class file za rad sa streamom
	/// Omogućava operacije put (upis) i get (čitanje) tipova s promenljivom dužinom
	/// </summary>
	public class nkFile : FileStream
	{
		private BinaryReader br;
		private BinaryWriter bw;

		#region Konstruktor

		/// <summary>
		/// Konstruktor klase za rad sa sekvencionalnim fajlovima pracenim indeksima u memoriji
		/// </summary>
		/// <param name="path">Putanja do datoteke</param>
		/// <param name="mode">Mod rada new, append,create ...</param>
		/// <param name="access">Acccess Read ili Write ili obe</param>
		/// <param name="share">Da li je fajl share-ovan sa dugim programima</param>
		public nkFile( string path, FileMode mode, FileAccess access,
			FileShare share ) : base ( path, mode, access, share )
		{
			if(CanRead)
			{
				br = new BinaryReader(this);
			}
			if(CanWrite)
			{
				bw = new BinaryWriter(this);
			}
		}// Konstruktor

		#endregion Konstruktor

		#region Metode

		#region Put metode

		/// <summary>
		/// Put metoda za string val
		/// </summary>
		/// <param name="str">String koji se upisuje</param>
		public void PutStr(string str)
		{ PutStr(str, (int)Position, 0, Encoding.Default); }

		/// <summary>
		/// Put metoda za string val
		/// </summary>
		/// <param name="str">String koji se upisuje</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		public void PutStr(string str, int pos)
		{ PutStr(str, pos, 0, Encoding.Default); }

		/// <summary>
		/// Put metoda za string val
		/// </summary>
		/// <param name="str">String koji se upisuje</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		/// <param name="bxor">XOR byte za sifrovanje</param>
		public void PutStr(string str, int pos, byte bxor)
		{ PutStr(str, pos, bxor, Encoding.Default); }

		/// <summary>
		/// Put metoda za string val
		/// </summary>
		/// <param name="str">String koji se upisuje</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		/// <param name="bxor">XOR byte za sifrovanje</param>
		/// <param name="enc">Encoding u koji se konvertuje string</param>
		public void PutStr(string str, int pos, byte bxor, Encoding enc)
		{
			int len;			
			byte[] btStr = enc.GetBytes(str);
			len=btStr.GetLength(0);
			if(bxor>0)
			{
				for(int i=0;i<len;i++)
				{
					btStr[i]=(byte)(btStr[i]^bxor);
				}
			}
			if(bxor>0)
			{len=len^bxor;}
			
			base.Seek(pos, SeekOrigin.Begin);
			if(bxor>0)
			{ bw.Write(bxor);}
			bw.Write(len);
			bw.Write(btStr);
		}// PutStr

		/// <summary>
		/// Put metoda za int val
		/// </summary>
		/// <param name="lngInd">Int vrednost</param>
		public void PutInd(int lngInd)
		{ PutInd(lngInd, (int)Position, 0); }
			
		/// <summary>
		/// Put metoda za int val
		/// </summary>
		/// <param name="lngInd">Int vrednost</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		public void PutInd(int lngInd, int pos)
		{ PutInd(lngInd, pos, 0); }

		/// <summary>
		/// Put metoda za int val
		/// </summary>
		/// <param name="lngInd">Int vrednost</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		/// <param name="bxor">XOR byte za sifrovanje</param>
		public void PutInd(int lngInd, int pos, byte bxor)
		{
			int lng=lngInd;

			if(bxor>0)
			{lng=lng^bxor;}			
			
			base.Seek(pos, SeekOrigin.Begin);
			if(bxor>0)
			{ bw.Write(bxor);}
			bw.Write(lng);

		}// PutInd

		/// <summary>
		/// Put metoda za byte val
		/// </summary>
		/// <param name="bt">Byte vrednost</param>
		public void PutByte(byte bt)
		{ PutByte(bt, (int)Position, 0); }
			
		/// <summary>
		/// Put metoda za byte val
		/// </summary>
		/// <param name="bt">Byte vrednost</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		public void PutByte(byte bt, int pos)
		{ PutByte(bt, pos, 0); }

		/// <summary>
		/// Put metoda za byte val
		/// </summary>
		/// <param name="bt">Byte vrednost</param>
		/// <param name="pos">Pozicija upisa u stream</param>
		/// <param name="bxor">XOR byte za sifrovanje</param>
		public void PutByte(byte bt, int pos, byte bxor)
		{
			byte btAdd=bt;

			if(bxor>0)
			{btAdd=(byte)(btAdd^bxor);}			
			
			base.Seek(pos, SeekOrigin.Begin);
			if(bxor>0)
			{ bw.Write(bxor);}
			bw.Write(btAdd);			

		}// PutByte

		#endregion Put metode

		#region Get metode

		/// <summary>
		/// Get metoda za string val
		/// </summary>
		public string GetStr()
		{ return GetStr((int)Position, 0, Encoding.Default); }

		/// <summary>
		/// Get metoda za string val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		public string GetStr(int pos)
		{ return GetStr(pos, 0, Encoding.Default); }

		/// <summary>
		/// Get metoda za string val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		/// <param name="bxor">XOR byte za dešifrovanje</param>
		public string GetStr(int pos, byte bxor)
		{ return GetStr(pos, bxor, Encoding.Default); }

		/// <summary>
		/// Get metoda za string val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		/// <param name="bxor">XOR byte za dešifrovanje</param>
		/// <param name="enc">Encoding u koji da se konvertuje</param>
		public string GetStr(int pos, byte bxor, Encoding enc)
		{
			Seek(pos, SeekOrigin.Begin);
			if(bxor>0){ bxor=br.ReadByte(); }
			int lng=br.ReadInt32();
			if(bxor>0){ lng=lng^bxor; }
			byte[] btStr=new byte[lng];
			btStr=br.ReadBytes(lng);
			if(bxor>0)
			{
				for(int i=0;i<lng;i++)
				{
					btStr[i]=(byte)(btStr[i]^bxor);
				}
			}
			string str=enc.GetString(btStr);			
			return str;
		}// GetStr

		/// <summary>
		/// Get metoda za int val
		/// </summary>
		public int GetInd()
		{ return GetInd((int)Position, 0); }

		/// <summary>
		/// Get metoda za int val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		public int GetInd(int pos)
		{ return GetInd(pos, 0); }

		/// <summary>
		/// Get metoda za int val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		/// <param name="bxor">XOR byte za dešifrovanje</param>
		public int GetInd(int pos, byte bxor)
		{
			Seek(pos, SeekOrigin.Begin);
			if(bxor>0){ bxor=br.ReadByte(); }
			int lng=br.ReadInt32();
			if(bxor>0){ lng=lng^bxor; }

			return lng;			
		}// GetInd

		/// <summary>
		/// Get metoda za byte val
		/// </summary>
		public byte GetByte()
		{ return GetByte((int)Position, 0); }

		/// <summary>
		/// Get metoda za byte val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		public byte GetByte(int pos)
		{ return GetByte(pos, 0); }

		/// <summary>
		/// Get metoda za byte val
		/// </summary>
		/// <param name="pos">Pozicija u streamu za citanje</param>
		/// <param name="bxor">XOR byte za dešifrovanje</param>
		public byte GetByte(int pos, byte bxor)
		{
			Seek(pos, SeekOrigin.Begin);
			if(bxor>0){ bxor=br.ReadByte(); }
			byte bt=br.ReadByte();
			if(bxor>0){ bt=(byte)(bt^bxor); }

			return bt;			
		}// GetByte

		#endregion Get metode

		#region Statičke metode

		/// <summary>
		/// Ekstrakcija imena fajla (bez ekstenzije) iz punog patha
		/// </summary>
		/// <param name="PathNameFile">Put do fajla</param>
		/// <returns></returns>
		public static string GetName(string PathNameFile)
		{
			int start = PathNameFile.LastIndexOf("\\")+1;
			int dot = PathNameFile.LastIndexOf(".");
			if(dot < start)
			{ return PathNameFile.Substring(start); }
			return PathNameFile.Substring(start, dot - start);
		}

		/// <summary>
		/// Ekstrakcija ekstenzije fajla iz punog patha
		/// </summary>
		/// <param name="PathNameFile">Put do fajla</param>
		/// <returns></returns>
		public static string GetExt(string PathNameFile)
		{
			int dot = PathNameFile.LastIndexOf(".");
			if(dot < PathNameFile.LastIndexOf("\\")+1)
			{ return ""; }
			return PathNameFile.Substring(dot+1);
		}

		/// <summary>
		/// Ekstrakcija imena fajla sa ekstenzijom iz punog patha
		/// </summary>
		/// <param name="PathNameFile">Put do fajla</param>
		/// <returns></returns>
		public static string GetNameExt(string PathNameFile)
		{ return PathNameFile.Substring(PathNameFile.LastIndexOf("\\")+1); }

		/// <summary>
		/// Ekstrakcija patha fajla iz punog patha fajla (bez imena fajla i dikla)
		/// </summary>
		/// <param name="PathNameFile">Put do fajla</param>
		/// <returns></returns>
		public static string GetPath(string PathNameFile)
		{ return PathNameFile.Substring(0,Math.Max(0,PathNameFile.LastIndexOf("\\"))); }

		/// <summary>
		/// Ekstrakcija diska cim fajla iz punog patha fajla
		/// </summary>
		/// <param name="PathNameFile">Put do fajla</param>
		/// <returns></returns>
		public static string GetDisk(string PathNameFile)
		{ return PathNameFile.Substring(0,PathNameFile.IndexOf(":")+1); }

		#endregion Statičke metode

		#region "Tekst fajl"

		/// <summary>
		/// Upis prefiksa u fajl
		/// </summary>
		public void PutPrefix()
		{ PutPrefix(1000); }

		/// <summary>
		/// Upis prefiksa u fajl
		/// </summary>
		/// <param name="totalPrefix">Broj karaktera prefiksa</param>
		public void PutPrefix(int totalPrefix)
		{
			byte[] bytArry;
			int intLng;
			byte[] bytFilePref;
			Encoding enc=Encoding.Default;

			bytArry = new byte[totalPrefix];
			for(int i=0;i<totalPrefix;i++)
			{ bytArry[i]=(byte)i; }

			Seek(0,SeekOrigin.Begin);
			bw.Write(bytArry);//Upisujem totalPrefix karaktera na pocetak

			intLng = totalPrefix - 4; //aplikativni prefiks "!BridaTor!" predhodi int promenljiva i 1 byte
			bytFilePref = enc.GetBytes("!BridaTor!");
			bw.Write(intLng);
			bw.Write(bytFilePref);

			SeekEnd();//Prebacim se na kraj i spremno sam za upis nastavka stringa
		}// PutPrefix


		/// <summary>
		/// Pomera pokazivač za čitanje i pisanje na kraj fajla.
		/// </summary>
		public void SeekEnd()
		{ Seek(Length,SeekOrigin.Begin); }//Prelazi na kraj stringa


		/// <summary>
		/// Da li smo došli na poslednju poziciju u datoteci. Koristi se 
		/// za iteraciju kroz fajl.
		/// </summary>
		public bool End
		{ get { if(Length <= Position) {return true;} return false; } }


		/// <summary>
		/// Upisuje novi tekst i prethodni briše
		/// </summary>
		/// <param name="txt">Tekst koji se dodaje</param>
		public void PutText(string txt)
		{ PutText(txt, 0, Encoding.Default); }

		/// <summary>
		/// Upisuje novi tekst i prethodni briše
		/// </summary>
		/// <param name="txt">Tekst koji se dodaje</param>
		/// <param name="bxor">XOR karakter za šifrovanje</param>
		public void PutText(string txt, byte bxor)
		{ PutText(txt, bxor, Encoding.Default); }

		/// <summary>
		/// Upisuje novi tekst i prethodni briše
		/// </summary>
		/// <param name="txt">Tekst koji se dodaje</param>
		/// <param name="bxor">XOR karakter za šifrovanje</param>
		/// <param name="enc">Encoding u koji se konvertuje string</param>
		public void PutText(string txt, byte bxor, Encoding enc)
		{
			int len;
			SetLength(0);

			byte[] btStr = enc.GetBytes(txt);
			len=btStr.GetLength(0);
			if(bxor>0)
			{
				for(int i=0;i<len;i++)
				{
					btStr[i]=(byte)(btStr[i]^bxor);
				}
			}
			if(bxor>0)
			{len=len^bxor;}
			
			base.Seek(0, SeekOrigin.Begin);
			if(bxor>0)
			{ bw.Write(bxor);}
			bw.Write(btStr);
		}// PutText
        

		/// <summary>
		/// Get za tekst
		/// </summary>
		public string GetText()
		{ return GetText(0, Encoding.Default); }

		/// <summary>
		/// Get za tekst
		/// </summary>
		/// <param name="bxor">XOR karakter za šifrovanje</param>
		public string GetText(byte bxor)
		{ return GetText(bxor, Encoding.Default); }

		/// <summary>
		/// Get za tekst
		/// </summary>
		/// <param name="bxor">XOR karakter za šifrovanje</param>
		/// <param name="enc">Encoding u koji se konvertuje string</param>
		public string GetText(byte bxor, Encoding enc)
		{
			Seek(0, SeekOrigin.Begin);
			long lng = Length;
			if(bxor>0)
			{
				bxor=br.ReadByte();
				lng--;
			} 			
			byte[] btStr=new byte[lng];
			btStr=br.ReadBytes((int)lng);

			if(bxor>0)
			{
				for(int i=0;i<lng;i++)
				{
					btStr[i]=(byte)(btStr[i]^bxor);
				}
			}
			string str=enc.GetString(btStr);			
			return str;
		}// GetText
		#endregion "Tekst fajl"

		#region Transfer
		/// <summary>
		/// Transfer fajla
		/// </summary>
		/// <param name="flGetName">Ime fajla u koji se snima</param>
		public void Transfer(string flGetName)
		{ Transfer(flGetName, 0, (int)Position, -1); }

		/// <summary>
		/// Transfer fajla
		/// </summary>
		/// <param name="flGetName">Ime fajla u koji se snima</param>
		/// <param name="posGet"></param>
		public void Transfer(string flGetName, int posGet)
		{ Transfer(flGetName, posGet, (int)Position, -1); }

		/// <summary>
		/// Transfer fajla
		/// </summary>
		/// <param name="flGetName">Ime fajla u koji se snima</param>
		/// <param name="posGet"></param>
		/// <param name="posPut"></param>
		public void Transfer(string flGetName, int posGet, int posPut)
		{ Transfer(flGetName, posGet, posPut, -1); }

		
		/// <summary>
		/// Transfer fajla
		/// </summary>
		/// <param name="flGetName">Ime fajla u koji se snima</param>
		/// <param name="posGet"></param>
		/// <param name="posPut"></param>
		/// <param name="lenFl"></param>
		public void Transfer(string flGetName, int posGet, int posPut, int lenFl)
		{ Transfer(flGetName, posGet, posPut, lenFl, 0); }

		
		/// <summary>
		/// Transfer fajla
		/// </summary>
		/// <param name="flGetName">Ime fajla u koji se snima</param>
		/// <param name="posGet"></param>
		/// <param name="posPut"></param>
		/// <param name="lenFl"></param>
		/// <param name="bxor"></param>
		public void Transfer(string flGetName, int posGet, int posPut, int lenFl, byte bxor)
		{
			FileStream flGet = File.Open(flGetName, FileMode.Open, FileAccess.Read );
			if(posGet==-1)
			{ posGet=0; }

			if(lenFl==-1)
			{ lenFl=(int)flGet.Length-posGet;	}
			
			BinaryReader _flGet = new BinaryReader(flGet);
			flGet.Seek(posGet, SeekOrigin.Begin);
			byte[]  btStr=_flGet.ReadBytes(lenFl);

			base.Seek(posPut, SeekOrigin.Begin);
			int len=btStr.Length;
			if(bxor>0)
			{
				for(int i=0;i<len;i++)
				{
					btStr[i]=(byte)(btStr[i]^bxor);
				}
				len=len^bxor;
				bw.Write(bxor);
			}
			bw.Write(len);
			bw.Write(btStr);
			flGet.Close();
		}// Transfer
		#endregion Transfer

		#endregion Metode

	}// nkFile
}// namespace BridaTor
