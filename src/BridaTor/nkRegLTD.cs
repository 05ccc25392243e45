/*
 * Enforces a trial limit made of an end date and a use count, keeping the count in five separate
 * stores: one value under the application's common registry key, two values under fixed
 * HKEY_LOCAL_MACHINE subkeys, and two files under the common application data folder. The
 * constructor fixes MAX_counter from the allowed count, builds the file path names and fills the
 * three substitution tables. IsNKReg only reads and checks every store. UpdateCounter reads,
 * checks and bumps each store in turn, DoNKReg deletes them all, and RmNKReg writes failing values
 * to all of them. Every load and save goes through the single counter field, so each store is
 * handled in full before the next one is loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace BridaTor
{
    public class nkRegLTD
    {
        private const int nkbk = 13579;
        private const int nkbr = 770417;
        private const int brbr = 770817;

        /// <summary>
        /// Length every substitution table must have; IsStructure checks conNum, conLozinka and
        /// conOdziv against it.
        /// </summary>
        private const int MAX_NUM = 11;

        private const string APPLOC_KEY = "l97";

        private const string APPREG_KEY = "nkkeyLTD211";
        private const string HKeyReg1 = @"SOFTWARE\Microsoft\plusplus\Ado\21";
        private const string APPREG1_KEY = "seij1";
        private const string HKeyReg2 = @"SOFTWARE\casio studio\Digitalplus\C1\31";
        private const string APPREG2_KEY = "ouk1";
        private const string FOLDER3 = "";
        private const string NAME_FILE3 = "exnterop2.SHDc1.dll";
        public const string APPPATH_KEY = "apppath";


        private const int FILESIZE3 = 89314;
        private const int FILEPOS3 = 202;

        private const string FOLDER4 = "\\mario bros1";
        private const string NAME_FILE4 = "studioner1.dll";
        private const int FILESIZE4 = 101304;
        private const int FILEPOS4 = 102;

        /// <summary>
        /// Lookup table for StrShift: a character's index here picks the replacement at the same
        /// index in Lozinka or Odziv. The minus sign is included, so negative values from
        /// GetCounter2 and GetCounter4 are mapped too.
        /// </summary>
        private const string conNum = "-0123456789";
        private const string conLozinka = "b598t13f67c";
        private const string conOdziv = "59cdf723416";


        private DateTime dtEnd;
        private DateTime dtNow;

        private string PATH_FILE3;
        private string PATHNAME_FILE3;

        private string PATH_FILE4;
        private string PATHNAME_FILE4;

        /// <summary>
        /// The valid range is MIN_counter to MAX_counter inclusive. The values MAX_counter + 1 to
        /// MAX_counter + 5 are used as markers that always fail IsOkCounter.
        /// </summary>
        private int MAX_counter;
        private int MIN_counter;
        private int CAS_counter;

        /// <summary>
        /// Shared scratch value: every Load method writes it and every Save or GetCounter method
        /// reads it, so a load must be followed by its own save before the next store is touched.
        /// </summary>
        private int counter;

        
        private DateTimeFormatInfo dtfi;

        /// <summary>
        /// Filled by IsStructure from the three constant strings; StrShift maps between them by
        /// index.
        /// </summary>
        private char[] Number;
        private char[] Lozinka;
        private char[] Odziv;

        public nkRegLTD(DateTime tmpDtEnd, int tmpCAS_counter)
        {
            dtfi = new CultureInfo("en-us").DateTimeFormat;
            dtfi.DateSeparator = ".";
            dtfi.LongDatePattern = "dd.MM.yyyy";
            dtfi.ShortDatePattern = "dd.MM.yyyy";

            // dtEnd and dtNow keep their time of day, so the trial ends at the exact moment given
            // in tmpDtEnd, not at midnight of that date.
            dtEnd = Convert.ToDateTime(tmpDtEnd, dtfi);
            CAS_counter = tmpCAS_counter;

            MIN_counter = 1;
            // Example: tmpCAS_counter 5 gives MAX_counter 30, so a store holding 30 still passes
            // and 31 fails.
            MAX_counter = 6 * CAS_counter;
            counter = MIN_counter;

            Number = new char[MAX_NUM];
            Lozinka = new char[MAX_NUM];
            Odziv = new char[MAX_NUM];

            // Application.CommonAppDataPath is built from the application's company, product and
            // version and creates its folder when read, so only the file4 folder needs the
            // CreateDirectory below.
            PATH_FILE3 = Application.CommonAppDataPath + FOLDER3;

            PATH_FILE4 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + FOLDER4;

            PATHNAME_FILE3 = PATH_FILE3 + "\\" + NAME_FILE3;
            PATHNAME_FILE4 = PATH_FILE4 + "\\" + NAME_FILE4;

            if (!Directory.Exists(PATH_FILE4))
            {
                Directory.CreateDirectory(PATH_FILE4);
            }

            // Must run before any load or save, because StrShift reads the tables it fills.
            IsStructure();
        }



        /// <summary>
        /// Checks that each table has MAX_NUM characters with no repeats and copies them into
        /// Number, Lozinka and Odziv. Repeats matter because StrShift decodes with IndexOf, which
        /// would return only the first of two equal characters. On a failed check it returns false
        /// before the remaining slots are filled, and those slots stay '\0'.
        /// </summary>
        bool IsStructure()
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";

            if (conNum.Length != MAX_NUM || conLozinka.Length != MAX_NUM || conOdziv.Length != MAX_NUM) // struktura
            {
                return false;
            }

            for (int i = 0; i < MAX_NUM; i++)
            {
                if ((str1.IndexOf(conNum.Substring(i, 1)) > -1)
                    || (str2.IndexOf(conLozinka.Substring(i, 1)) > -1)
                    || (str3.IndexOf(conOdziv.Substring(i, 1)) > -1)) // unikatnost
                {
                    return false;
                }
                
                Number[i] = conNum.Substring(i, 1).ToCharArray()[0];
                Lozinka[i] = conLozinka.Substring(i, 1).ToCharArray()[0];
                Odziv[i] = conOdziv.Substring(i, 1).ToCharArray()[0];

                // str1 to str3 collect the characters seen so far for the repeat test above.
                str1 = str1 + Number[i];
                str2 = str2 + Lozinka[i];
                str3 = str3 + Odziv[i];

            }

            return true;
        }

        bool IsOkCounter()
        {
            if (counter < MIN_counter || counter > MAX_counter)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read-only check that fails if the end date has passed or if any store decodes outside
        /// MIN_counter to MAX_counter, stopping at the first bad store. A missing store reads as
        /// MIN_counter, so after DoNKReg every store passes until the date runs out.
        /// </summary>
        public bool IsNKReg()
        {
            dtNow = Convert.ToDateTime(DateTime.Now, dtfi);
            if (dtEnd < dtNow)
            {
                return false;
            }
            LoadCounterFromReg();
            if (!IsOkCounter())
            {
                return false;
            }
            LoadCounterFromReg1();
            if (!IsOkCounter())
            {
                return false;
            }
            LoadCounterFromReg2();
            if (!IsOkCounter())
            {
                return false;
            }
            LoadCounterFromFile3();
            if (!IsOkCounter())
            {
                return false;
            }
            LoadCounterFromFile4();
            if (!IsOkCounter())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes every store, so each later load falls back to MIN_counter and the count
        /// restarts. Registry failures are swallowed, but a failing File.Delete throws out of this
        /// method and leaves the later stores in place.
        /// </summary>
        public void DoNKReg()
        {
            DeleteCounterFromReg();
            DeleteCounterFromReg1();
            DeleteCounterFromReg2();
            DeleteCounterFromFile3();
            DeleteCounterFromFile4();
        }

        /// <summary>
        /// Marks all stores as used up. Only the first store receives MAX_counter + 5. Each
        /// GetCounter call finds counter out of range and replaces it, so the two subkeys and two
        /// files end up holding MAX_counter + 1, + 2, + 3 and + 4, and every one of them fails
        /// IsOkCounter.
        /// </summary>
        public void RmNKReg()
        {
            counter = MAX_counter + 5;
            SaveCounterToReg();
            SaveCounterToReg1();
            SaveCounterToReg2();
            SaveCounterToFile3();
            SaveCounterToFile4();
        }


        /// <summary>
        /// Each store is loaded, checked, incremented and saved on its own, so one call adds one to
        /// every store and the stores need not agree. On a fresh install each store loads 1 and
        /// saves 2, so call n loads n; calls succeed up to MAX_counter, and the next one fails. If
        /// a later store fails its check, the earlier stores have already been incremented and the
        /// rest are left untouched. Exceptions from the Save methods are not caught here.
        /// </summary>
        public bool UpdateCounter()
        {
            dtNow = Convert.ToDateTime(DateTime.Now, dtfi);
            if (dtEnd < dtNow)
            {
                return false;
            }
            
            LoadCounterFromReg();
            if (!IsOkCounter())
            {
                return false;
            }
            counter = counter + 1;
            SaveCounterToReg();


            LoadCounterFromReg1();
            if (!IsOkCounter())
            {
                return false;
            }
            counter = counter + 1;
            SaveCounterToReg1();


            LoadCounterFromReg2();
            if (!IsOkCounter())
            {
                return false;
            }
            counter = counter + 1;
            SaveCounterToReg2();


            LoadCounterFromFile3();
            if (!IsOkCounter())
            {
                return false;
            }
            counter = counter + 1;
            SaveCounterToFile3();


            LoadCounterFromFile4();
            if (!IsOkCounter())
            {
                return false;
            }
            counter = counter + 1;
            SaveCounterToFile4();

            return true;
        }

        /// <summary>
        /// Returns whatever the last load or save left in counter; no store is read.
        /// </summary>
        public int NkRegCounter()
        {
            return counter;
        }

        /// <summary>
        /// Loads one store chosen by ordinal (0 to 4 in the order IsNKReg uses, anything else the
        /// first store) and returns its decoded value, replacing the shared counter.
        /// </summary>
        public int NkRegCounter(int ordinal)
        {
            switch (ordinal)
            {
                case 0:
                    this.LoadCounterFromReg();
                    break;
                case 1:
                    this.LoadCounterFromReg1();
                    break;
                case 2:
                    this.LoadCounterFromReg2();
                    break;
                case 3:
                    this.LoadCounterFromFile3();
                    break;
                case 4:
                    this.LoadCounterFromFile4();
                    break;
                default:
                    this.LoadCounterFromReg();
                    break;
            }
            return counter;
        }

        /// <summary>
        /// A missing value makes GetValue return null and ToString throw; the exception is caught
        /// and turned into an empty string.
        /// </summary>
        public string LoadAppPath()
        {
            string str;
            try
            {
                str = Application.CommonAppDataRegistry.GetValue(APPPATH_KEY).ToString();
            }
            catch
            {
                str = "";

                return str;
            }
            return str;
        }

        /// <summary>
        /// Registry deletes ignore any failure, including a store that does not exist; every delete
        /// method leaves counter at MIN_counter.
        /// </summary>
        private void DeleteCounterFromReg()
        {
            try
            {
                Application.CommonAppDataRegistry.DeleteValue(APPREG_KEY);
            }
            catch
            { }
            counter = MIN_counter;

        }
        private void DeleteCounterFromReg1()
        {
            try
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(HKeyReg1);
            }
            catch
            { }
            counter = MIN_counter;

        }
        private void DeleteCounterFromReg2()
        {
            try
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(HKeyReg2);
            }
            catch
            { }
            counter = MIN_counter;
        }
        private void DeleteCounterFromFile3()
        {

            if (File.Exists(PATHNAME_FILE3))
            {
                File.Delete(PATHNAME_FILE3);
            }
            counter = MIN_counter;
        }
        private void DeleteCounterFromFile4()
        {

            if (File.Exists(PATHNAME_FILE4))
            {
                File.Delete(PATHNAME_FILE4);
            }
            counter = MIN_counter;
        }

        /// <summary>
        /// This store holds the plain decimal count with no encoding. A missing value or a
        /// non-number falls back to MIN_counter.
        /// </summary>
        private void LoadCounterFromReg()
        {
            try
            {
                counter = Convert.ToInt32(Application.CommonAppDataRegistry.GetValue( APPREG_KEY).ToString());
            }
            catch
            {
                counter = MIN_counter;
            }
        }

        private void LoadCounterFromReg1()
        {
            Microsoft.Win32.RegistryKey regDWTU;

            // OpenSubKey returns null for a missing subkey, and the resulting exception in the try
            // below reads as MIN_counter. A decoding error thrown by SetCounter1 is caught the
            // same way.
            regDWTU = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(HKeyReg1);
            try
            {
                SetCounter1(regDWTU.GetValue(APPREG1_KEY).ToString());
            }
            catch
            {
                counter = MIN_counter;
            }
        }

        private void LoadCounterFromReg2()
        {
            Microsoft.Win32.RegistryKey regSQD;

            regSQD = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(HKeyReg2);
            try
            {
                SetCounter2(regSQD.GetValue(APPREG2_KEY).ToString());
            }
            catch
            {
                counter = MIN_counter;
            }
        }

        /// <summary>
        /// A missing file, or one whose length differs from the expected value, reads as
        /// MIN_counter. Any exception while opening or reading reads as MAX_counter + 3 and so
        /// fails the check.
        /// </summary>
        private void LoadCounterFromFile3()
        {
            nkFile nf;

            try
            {

                if (File.Exists(PATHNAME_FILE3))
                {
                    nf = new nkFile(PATHNAME_FILE3, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

                    if (nf.Length != 89328L)
                    {
                        counter = MIN_counter;
                    }
                    else
                    {
                        SetCounter3(nf.GetStr(FILEPOS3, (byte)FILEPOS3));
                    }
                    nf.Close();
                }
                else
                {
                    counter = MIN_counter;
                }
            }
            catch
            {
                counter = MAX_counter + 3;
            }
        }

        private void LoadCounterFromFile4()
        {
            nkFile nf;

            try
            {
                if (File.Exists(PATHNAME_FILE4))
                {

                    nf = new nkFile(PATHNAME_FILE4, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

                    if (nf.Length != 101318L)
                    {
                        counter = MIN_counter;
                    }
                    else
                    {
                        SetCounter4(nf.GetStr(FILEPOS4, (byte)FILEPOS4));
                    }
                    nf.Close();
                }
                else
                {
                    counter = MIN_counter;
                }
            }
            catch
            {
                counter = MAX_counter + 4;
            }
        }

        /// <summary>
        /// This and the other Save methods let exceptions reach their caller.
        /// </summary>
        private void SaveCounterToReg()
        {

            Application.CommonAppDataRegistry.SetValue(APPREG_KEY, counter.ToString());
        }

        private void SaveCounterToReg1()
        {
            Microsoft.Win32.RegistryKey regDWTU;

            // CreateSubKey opens or creates the subkey for writing, which needs write access to
            // HKEY_LOCAL_MACHINE.
            regDWTU = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(HKeyReg1);
            regDWTU.SetValue(APPREG1_KEY, GetCounter1());
        }

        private void SaveCounterToReg2()
        {
            Microsoft.Win32.RegistryKey regSQD;

            regSQD = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(HKeyReg2);
            regSQD.SetValue(APPREG2_KEY, GetCounter2());
        }

        private void SaveCounterToFile3()
        {
            nkFile nf;

            // A new or wrong-length file first gets PutPrefix with FILESIZE3. The encoded counter
            // is then written at FILEPOS3, with the same position and byte argument that
            // LoadCounterFromFile3 uses to read it.
            nf = new nkFile(PATHNAME_FILE3, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);

            if (nf.Length != 89328L)
            {
                nf.PutPrefix(FILESIZE3);
            }
            nf.PutStr(GetCounter3(), FILEPOS3, (byte)FILEPOS3);
            nf.Close();
        }

        private void SaveCounterToFile4()
        {
            nkFile nf;

            nf = new nkFile(PATHNAME_FILE4, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);

            if (nf.Length != 101318L)
            {
                nf.PutPrefix(FILESIZE4);
            }
            nf.PutStr(GetCounter4(), FILEPOS4, (byte)FILEPOS4);
            nf.Close();
        }

        /// <summary>
        /// Reverses GetCounter1: maps Odziv characters back to digits, parses the result and XORs
        /// it with MAX_counter. With MAX_counter 30, stored digits 29 give 29 ^ 30 = 3. Because
        /// MAX_counter is part of the key, a value written under another CAS_counter decodes
        /// differently: 29 ^ 36 = 57, which is above 36, so counter becomes MAX_counter + 1.
        /// </summary>
        private void SetCounter1(string strCounter)
        {
            int j;

            // A string that is not a number makes Convert.ToInt32 throw before counter changes;
            // the calling Load method catches it.
            j = Convert.ToInt32(StrShift(strCounter, false, false));
            counter = j ^ MAX_counter;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 1;
            }
        }

        /// <summary>
        /// Reverses GetCounter2 with the Lozinka table and a bitwise NOT. Counter 3 is stored as ~3
        /// = -4, with the minus sign substituted like a digit; decoding gives -4, and ~(-4) = 3.
        /// </summary>
        private void SetCounter2(string strCounter)
        {
            int j;

            j = Convert.ToInt32(StrShift(strCounter, false, true));

            counter = ~j;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 2;
            }
        }

        /// <summary>
        /// Like SetCounter1 but keyed with MIN_counter, so this store does not depend on
        /// CAS_counter: 3 is stored as 3 ^ 1 = 2 and read back as 2 ^ 1 = 3.
        /// </summary>
        private void SetCounter3(string strCounter)
        {
            int j;

            j = Convert.ToInt32(StrShift(strCounter, false, false));
            counter = j ^ MIN_counter;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 3;
            }
        }

        /// <summary>
        /// Reverses GetCounter4, since ~(~(c ^ d) ^ d) = c with d = MAX_counter - MIN_counter. With
        /// MAX_counter 30, d is 29, counter 3 is stored as ~(3 ^ 29) = ~30 = -31, and ~(-31 ^ 29) =
        /// ~(-4) = 3.
        /// </summary>
        private void SetCounter4(string strCounter)
        {
            int j;

            j = Convert.ToInt32(StrShift(strCounter, false, true));

            counter = ~(j ^ (MAX_counter - MIN_counter));

            if (!IsOkCounter())
            {
                counter = MAX_counter + 4;
            }
        }

        /// <summary>
        /// Each GetCounter method replaces an out-of-range counter with its own marker before
        /// encoding, and leaves that marker in counter for the following Save.
        /// </summary>
        private string GetCounter1()
        {
            int j;
            if (!IsOkCounter())
            {
                counter = MAX_counter + 1;
            }

            j = counter ^ MAX_counter;
            return StrShift(j.ToString(), true, false);
        }

        private string GetCounter2()
        {
            int j;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 2;
            }

            j = ~counter;
            return StrShift(j.ToString(), true, true);
        }

        private string GetCounter3()
        {
            int j;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 3;
            }

            j = counter ^ MIN_counter;
            return StrShift(j.ToString(), true, false);
        }

        private string GetCounter4()
        {
            int j;

            if (!IsOkCounter())
            {
                counter = MAX_counter + 4;
            }

            j = ~(counter ^ (MAX_counter - MIN_counter));
            return StrShift(j.ToString(), true, true);
        }

        /// <summary>
        /// Substitutes character by character. Forward replaces a character found in conNum with
        /// the Lozinka or Odziv entry at the same index. Backward looks the character up in
        /// conLozinka or conOdziv and returns the Number entry. Characters not in the lookup table
        /// pass through unchanged.
        /// </summary>
        string StrShift(string str, bool IsForward, bool IsLozinka)// lozinka;  sifra
        {
            string strRes;
            strRes = "";
            int i, j;
            for (i = 0; i < str.Length; i++)
            {

                if (IsLozinka)
                {
                    if (IsForward)
                    {
                        j = conNum.IndexOf(str.Substring(i, 1));
                        if (j > -1)
                        {
                            strRes = strRes + Lozinka[j];
                        }
                        else
                        {
                            strRes = strRes + str.Substring(i, 1);
                        }
                    }
                    else
                    {
                        j = conLozinka.IndexOf(str.Substring(i, 1));
                        if (j > -1)
                        {
                            strRes = strRes + Number[j];
                        }
                        else
                        {
                            strRes = strRes + str.Substring(i, 1);
                        }
                    }
                }

                else//sifra
                {
                    if (IsForward)
                    {
                        j = conNum.IndexOf(str.Substring(i, 1));
                        if (j > -1)
                        {
                            strRes = strRes + Odziv[j];
                        }
                        else
                        {
                            strRes = strRes + str.Substring(i, 1);
                        }

                    }
                    else
                    {

                        j = conOdziv.IndexOf(str.Substring(i, 1));
                        if (j > -1)
                        {
                            strRes = strRes + Number[j];
                        }
                        else
                        {
                            strRes = strRes + str.Substring(i, 1);
                        }

                    }
                }

            }
            return strRes;
        }

        private int NumShift(int Num, bool IsForward)
        {
            if (IsForward)
                return ~Num ^ brbr ^ nkbk;
            return Num ^ nkbr ^ nkbk;
        }

        

    }
}
