using System;
using System.Windows.Forms;//Application.CommonAppDataRegistry //msdn.microsoft.com/library/en-us/cpref/html/frlrfsystemwindowsformsapplicationclasscommonappdataregistrytopic.asp
using System.Runtime.InteropServices;//->DllImport
using System.Text;//->StringBuilder
using System.Management;//ManagementClass @"win32_logicaldisk.deviceid" @"Win32_NetworkAdapterConfiguration"

namespace BridaTor
{
	/// <summary>
	/// nkReg klasa za DLL registraciju programa
	/// </summary>
	public class nkReg
	{
		#region Private polja

		//Konstantni delovi
		private const int nkbk = 123890;
		private const int nkbr = 770417;
		private const int brbr = 770817;

		private const int MAX_NUM = 11;

		private const string conNum = "-0123456789";
		private const string conLozinka = "13579asdfgh";
		private const string conOdziv = "24680puztre";

		//Key pod kojim se cuva odziv u registry aplikacije
		public const string APP_KEY ="nkkey";

		public const string COMPUTER_DISK = "c:\\";

		private char[] Number;	//Stringovi brojeva
		private char[] Lozinka;
		private char[] Odziv;

		/// <summary>
		/// Metoda vraća broj diska VolumeSerialNumber za dati fajl
		/// Koristi se iz kernella
		/// </summary>
		/// <param name="PathName"> Put do fajla(nije bitan do fajla)
		/// -->"c:\" 
		/// -->"c:\windows"
		/// -->"c:\windows\system32\kernel32.dll"
		/// </param>
		/// <param name="VolumeNameBuffer">StringBuilder sa dužinom od 
		/// MAX_PATH što je konstanta od 256.</param>
		/// <param name="VolumeNameSize">Dužina buffer-a u karakterima</param>
		/// <param name="VolumeSerialNumber">Serial broj diska</param>
		/// <param name="MaximumComponentLength"></param>
		/// <param name="FileSystemFlags"></param>
		/// <param name="FileSystemNameBuffer">StringBuilder sa dužinom od 
		/// MAX_PATH što je konstanta od 256.</param>
		/// <param name="FileSystemNameSize">Dužina buffer-a za FileSystemNameBuffer</param>
		/// <returns>Rezultat (0=neuspeh, <>0 uspeh )</returns>
		[DllImport("kernel32.dll")] private static extern long GetVolumeInformation(
			string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber
			, ref uint MaximumComponentLength, ref uint FileSystemFlags
			, StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);
		#endregion Private polja

		#region Konstruktor

		/// <summary>
		/// Konstruktor
		/// </summary>
		public nkReg()
		{
			//Alokacija memorije za nizove
			Number = new char[MAX_NUM];
			Lozinka = new char[MAX_NUM];
			Odziv = new char[MAX_NUM];
		}

		#endregion Konstruktor

		#region Metode

		#region Javne

		/// <summary>
		/// Da li je klijentska aplikacija registrovana
		/// </summary>
		/// <returns></returns>
		public bool IsNKReg()
		{
			if(CheckOdziv(COMPUTER_DISK, LoadOdziv()))
			{ return true; }
			
			return false;
		}// IsNKReg

		/// <summary>
		/// Registruje klijentsku aplikaciju
		/// </summary>
		/// <param name="Odziv"></param>
		public bool DoNKReg(string Odziv)
		{
			if(CheckOdziv(COMPUTER_DISK, Odziv))
			{ SaveOdziv(Odziv);}
			return true;
		}

		/// <summary>
		/// Ukida licencu aplikaciji
		/// </summary>
		public bool RmNKReg()
		{ 
			//Uklanjanje key-a i eventualne registracije ukoliko je postojala
			try
			{Application.CommonAppDataRegistry.DeleteValue(APP_KEY);}
			catch{}
			return true;
		}


		#endregion "javne"

		#region Privatne

		//Cuva Odziv koji predstavlja kljuc za registraciju u registry
		private bool SaveOdziv(string Odziv)
		{
			Application.CommonAppDataRegistry.SetValue(APP_KEY, Odziv);
			return true;
		}

		private string LoadOdziv()
		{ 
			try
			{return Application.CommonAppDataRegistry.GetValue(APP_KEY).ToString();}
			catch{ return "";}
		}

		/// <summary>
		/// Proverava da li su konstantne liste sa brojevima,slovima i znacima ispravne
		/// </summary>
		private bool IsStructure()
		{
			string number="";
			string lozinka="";
			string odziv="";

			if(conNum.Length!=MAX_NUM || conLozinka.Length!=MAX_NUM || conOdziv.Length!=MAX_NUM)
			{
				return false;
			}

			for(int i=0;i<MAX_NUM;i++)
			{
				if(number.IndexOf(conNum.Substring(i, 1))>-1 
					|| lozinka.IndexOf(conLozinka.Substring(i, 1))>-1 
					|| odziv.IndexOf(conOdziv.Substring(i, 1))>-1)
				{ return false; }
				
				Number[i] = conNum.Substring(i, 1).ToCharArray()[0];
				Lozinka[i] = conLozinka.Substring(i, 1).ToCharArray()[0];
				Odziv[i] = conOdziv.Substring(i, 1).ToCharArray()[0];

				number += Number[i];
				lozinka += Lozinka[i];
				odziv += Odziv[i];
			}
			return true;
		}//IsStructure

		/// <summary>
		/// Vraća ime mašine na kojoj je program pokrenut
		/// </summary>
		public string GetComputerNameVB()
		{ return Environment.MachineName; }



		/// <summary>
		/// Vraća serijski broj diska preko MS DLL-a
		/// </summary>
		/// <param name="Disk">Slovnka oznaka diska</param>
		public int GetSerialNumber(string Disk)
		{
			uint outVolSerialNum = 0;
			uint FileSystemFlags=0;
			uint MaximumComponentLength=0;
			StringBuilder FileSystemNameBuffer = new StringBuilder(256);
			StringBuilder VolumeNameBuffer = new StringBuilder(256);

			GetVolumeInformation(Disk
				, VolumeNameBuffer, (uint)VolumeNameBuffer.Capacity
				, ref outVolSerialNum
				, ref MaximumComponentLength, ref FileSystemFlags
				, FileSystemNameBuffer,(uint)FileSystemNameBuffer.Capacity);

			int num = (int)outVolSerialNum;
			
			return Convert.ToInt32(num);
		}//GetSerialNumber


		/// <summary>
		/// Dohvata broj diska i volumer serial za bajtove
		/// </summary>
		/// <param name="number"></param>
		/// <param name="numOfBytes"></param>
		private byte[] GetBytes(int number, int numOfBytes)
		{
			byte[] src = BitConverter.GetBytes(number);
			byte[] outBt = new byte[numOfBytes];
			for(int i=0;i<numOfBytes;i++)
			{
				outBt[i] = src[i];
			}
			return outBt;
		}//GetBytes


		/// <summary>
		/// Dohvata broj diska i volumer serial za bajtove
		/// </summary>
		/// <param name="str"></param>
		/// <param name="numOfPairBytes"></param>
		private byte[] GetBytes(string str, int numOfPairBytes)
		{
			byte[] num_ = System.Text.Encoding.ASCII.GetBytes(str);
			byte dg;
			if(str.Length>255)
			{ dg = 255; }
			else
			{ dg = (byte)str.Length; }
			
			byte rnd;
			System.Random rndNumGen = new Random(~(int)DateTime.Now.Ticks);
			byte[] outBt = new byte[numOfPairBytes * 2];
			for(int i=0;i<numOfPairBytes;i++)
			{
				rnd = (byte)rndNumGen.Next(dg-1);
				outBt[i] = rnd;
				outBt[i+1] = num_[rnd];
			}
			return outBt;
		}


		/// <summary>
		/// Dohvata broj diska i volumer serial za bajtove
		/// </summary>
		/// <param name="str"></param>
		/// <param name="numOfPairBytes"></param>
		/// <param name="pos"></param>
		private byte[] GetBytes(string str, int numOfPairBytes, byte pos)
		{
			byte[] num_ = System.Text.Encoding.ASCII.GetBytes(str);
			
			byte[] outBt = new byte[numOfPairBytes * 2];
			for(int i=0;i<numOfPairBytes;i++)
			{
				outBt[i] = pos;
				outBt[i+1] = num_[pos];
			}
			return outBt;
		}


		/// <summary>
		/// Vraća broj diska zajedno sa volume serial numberom
		/// </summary>
		/// <param name="disk">Slovnka oznaka diska</param>
		public int GetSerials(string disk)
		{
			byte[] numBt = GetBytes(GetSerialNumber(disk+":\\"), 2);
			byte[] volBt = GetBytes(GetVolumeSerial(disk), 1);
			byte[] all = new byte[4];

			for(int i=0;i<all.Length;i++)
			{
				if(i<2)
				{ all[i] = numBt[i]; }
				else
				{ all[i] = volBt[i-2]; }
			}
			return BitConverter.ToInt32(all, 0);
		}//GetSerials

		/// <summary>
		/// Vraća broj diska zajedno sa volume serial numberom
		/// </summary>
		/// <param name="disk">Slovnka oznaka diska</param>
		/// <param name="pos"></param>
		public int GetSerials(string disk, byte pos)
		{
			byte[] numBt = GetBytes(GetSerialNumber(disk+":\\"), 2);
			byte[] volBt = GetBytes(GetVolumeSerial(disk),1, pos);
			byte[] all = new byte[4];

			for(int i=0;i<all.Length;i++)
			{
				if(i<2)
				{ all[i] = numBt[i]; }
				else
				{ all[i] = volBt[i-2]; }
			}
			return BitConverter.ToInt32(all, 0);
		}//GetSerials(string disk, byte pos)

		/// <summary>
		/// Vraća poziciju diska zajedno sa volume serial number-om
		/// </summary>
		/// <param name="serials"></param>
		public byte GetPos(int serials)
		{
			byte[] v = BitConverter.GetBytes(serials);
			return v[2];
		}



		/// <summary>
		/// Vraća volume serial number pomoću MS WMI-a
		/// </summary>
		/// <param name="strDriveLetter"></param>
		public string GetVolumeSerial(string strDriveLetter) 
		{
            if(strDriveLetter == "" || strDriveLetter == null) 
			{ strDriveLetter = "C"; }
            ManagementObject disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + strDriveLetter + @":""");
            disk.Get();
			return disk["VolumeSerialNumber"].ToString();
		}//GetVolumeSerial


		/// <summary>
		/// Vraća MAC adresu korišćenjem WMI
		/// </summary>
		public string GetMACAddress()
		{ 
			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObjectCollection mocoll = mc.GetInstances();
			string strMacAddress = string.Empty;
			foreach (ManagementObject mo in mocoll) 
			{ 
				if(strMacAddress == string.Empty) 
				{ 
					if((bool)mo["IPEnabled"] == true)
					{ strMacAddress = mo["MacAddress"].ToString(); }
				}
				mo.Dispose();
			} 
			strMacAddress = strMacAddress.Replace(":","");
			return strMacAddress;
		}//GetMACAddress
		 

		/// <summary>
		/// Vraća CPU id korišćenjem WMI
		/// </summary>
		public string GetCPUId()
		{
			string cpuInfo = string.Empty; 
			ManagementClass mc = new ManagementClass("Win32_Processor");  
			ManagementObjectCollection moc = mc.GetInstances(); 
			foreach(ManagementObject mo in moc) 
			{ 
				if(cpuInfo == string.Empty) 
				{ 
					cpuInfo = mo.Properties["ProcessorId"].Value.ToString(); 
				} 
			} 
			return cpuInfo; 
		}//GetCPUId
		
		/// <summary>
		/// Dohvata lozinku
		/// </summary>
		/// <param name="Disk"></param>
		public string GetLozinka(string Disk)
		{
			string output="";
			if(!IsStructure())
			{
				return "Neispravna lozinka";
			}
			int data = GetSerials(Disk.Substring(0, 1));
			output = NumShift(data, true).ToString();
			output = StrShift(output, true, true);
			return output;
		}// GetLozinka

		/// <summary>
		/// Dohvata lozinku
		/// </summary>
		/// <param name="Disk"></param>
		/// <param name="pos"></param>
		public string GetLozinka(string Disk, byte pos)
		{
			string output="";
			if(!IsStructure())
			{
				return "Neispravna lozinka";
			}
			int data = GetSerials(Disk.Substring(0, 1), pos);
			output = NumShift(data, true).ToString();
			output = StrShift(output, true, true);
			return output;
		}// GetLozinka

		/// <summary>
		/// Dohvata odziv
		/// </summary>
		/// <param name="Lozinka"></param>
		public string GetOdziv(string Lozinka)
		{
			if(!IsStructure())
			{
				return "Neispravna lozinka";
			}
			string output;
			try
			{
				output = StrShift(Lozinka.ToLower(), false, true);
				output = StrShift(NumShift(NumShift(Convert.ToInt32(output), true), false).ToString(), true, false);
			}
			catch
			{ output = "Neispravna lozinka"; }
						
			return output;
		}// GetOdziv

		/// <summary>
		/// Provera odziva
		/// </summary>
		/// <param name="Disk"></param>
		/// <param name="Odziv"></param>
		public bool CheckOdziv(string Disk, string Odziv)
		{
			if(!IsStructure())
			{
				return false;
			}
			int sn;
			string data="";
			string data1;
			bool output=false;
			try
			{
				data1 = StrShift(Odziv.ToLower(), false, false);
				data = NumShift(Convert.ToInt32(data1), false).ToString();
				sn = GetSerials(Disk.Substring(0, 1), GetPos(Convert.ToInt32(data)));
				output = (Convert.ToInt32(data) == Convert.ToInt32(sn))?true:false;
			}
			catch
			{ output = false; }
			
			return output;
		}// CheckOdziv

		/// <summary>
		/// String Shift
		/// </summary>
		/// <param name="str"></param>
		/// <param name="IsForward"></param>
		/// <param name="IsLozinka"></param>
		private string StrShift(string str, bool IsForward, bool IsLozinka)
		{
			string output="";
			int pos;
			for(int i=0;i<str.Length;i++)
			{
				if(IsLozinka)
				{
					if(IsForward)
					{
						pos = conNum.IndexOf(str.Substring(i, 1));
						if(pos>-1)
						{ output += Lozinka[pos]; }
						else
						{ output += str.Substring(i, 1); }
					}
					else
					{
						pos = conLozinka.IndexOf(str.Substring(i, 1));
						if(pos>-1)
						{ output += Number[pos]; }
						else
						{ output += str.Substring(i, 1); }
					}
				}
				else
				{
					if(IsForward)
					{
						pos = conNum.IndexOf(str.Substring(i, 1));
						if(pos>-1)
						{ output += Odziv[pos]; }
						else
						{ output += str.Substring(i, 1); }
					}
					else
					{
						pos = conOdziv.IndexOf(str.Substring(i, 1));
						if(pos>-1)
						{ output += Number[pos]; }
						else
						{ output += str.Substring(i, 1); }
					}
				}
			}
			return output;
		}//StrShift

		/// <summary>
		/// Number Shift
		/// </summary>
		/// <param name="Num"></param>
		/// <param name="IsForward"></param>
		private int NumShift(int Num, bool IsForward)
		{
			if(IsForward)
			{ return ~Num ^ brbr ^ nkbk; }
			else
			{ return Num ^ nkbr ^ nkbk; }
		}//NumShift

		#endregion Privatne
		#endregion Metode
	} //nkReg
}// BridaTor
