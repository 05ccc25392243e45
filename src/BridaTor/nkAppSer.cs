/*
 * Locates the program's files, keeps its install location in the machine-wide application registry
 * key, and serves texts read from the indexed data store. Static path properties join
 * Application.StartupPath with the data folder, data file and template names, and join
 * Application.CommonAppDataPath with the options and trace names. Instance members need the
 * nkSearchInd and nkReg given to the constructor. Each page property looks up a fixed index with
 * GetInd, passes the result to GetStr with a flag and a code page, and for UTF-8 pages rewrites
 * relative "Podaci.nks/" links to absolute ones. Message properties convert Latin-keyboard text to
 * Cyrillic on every read.
 */
namespace BridaTor
{
   using Microsoft.Win32;
   using System;
   using System.Text;
   using System.Windows.Forms;

   public class nkAppSer
   {
      public const string APP_DISK = "C";
      /// <summary>
      /// Each path constant starts with a backslash because it is appended straight to a folder
      /// path with no trailing separator. PATH_DATA sits inside the PATH_IMG folder: StartupPath
      /// "C:\Prog" gives "C:\Prog\Podaci.nks" and "C:\Prog\Podaci.nks\Docum.nks".
      /// </summary>
      private const string PATH_IMG = "\\Podaci.nks";
      private const string PATH_DATA = "\\Podaci.nks\\Docum.nks";
      private const string PATH_TRACE = "\\Ser.nkt";
      private const string PATH_OPTIONS = "\\Ser.nko";
      public const string PATH_DOT = "\\SerWord.dot";

      /// <summary>
      /// Value names under Application.CommonAppDataRegistry: "apppath" stores the startup folder
      /// and "appfullpath" stores the executable's full path.
      /// </summary>
      public const string APPFULLPATH_KEY = "appfullpath";
      public const string APPPATH_KEY = "apppath";

      public const int STEP_OF_IND = 10;
      /// <summary>
      /// Sizes run 8, 10, 12, 14, 16 in steps of 2, and zoom runs 0.8 to 1.6 in steps of 0.2, so
      /// each range has five values.
      /// </summary>
      public const int MAX_FONT_SIZE = 16;
      public const int MIN_FONT_SIZE = 8;
      public const float MAX_FONT_ZOOM = 1.6f;
      public const float MIN_FONT_ZOOM = 0.8f;
      public const int STEP_FONT_SIZE = 2;
      public const float STEP_FONT_ZOOM = 0.2f;
      /// <summary>
      /// LEN_INT_BXOR is derived as one more than LEN_INT, so it is 5.
      /// </summary>
      public const int LEN_INT = 4;
      public const int LEN_INT_BXOR = LEN_INT + 1;
      /// <summary>
      /// Each IND_FILE_ value is the previous one plus 8: 100, 108, 116, 124, 132 and 140 for
      /// IND_FILE_PAGES. Changing one shifts every value that follows it.
      /// </summary>
      public const int IND_FILE_MAIN = 100;
      public const int IND_FILE_IND_N = IND_FILE_MAIN + 8;
      public const int IND_FILE_IND_R = IND_FILE_IND_N + 8;
      public const int IND_FILE_SKR = IND_FILE_IND_R + 8;
      public const int IND_FILE_SKR_I = IND_FILE_SKR + 8;
      public const int IND_FILE_PAGES = IND_FILE_SKR_I + 8;

      /// <summary>
      /// Passed as the second argument to every GetStr call in this class.
      /// </summary>
      private const byte SERIALIZEDSTRING_CIR = 1;

      /// <summary>
      /// These are literal positions passed to GetInd. They mostly step by 8 from 148, which equals
      /// IND_FILE_PAGES + 8, with wider gaps after 172, 292 and 332. Because they are literals,
      /// they do not move when the IND_FILE_ constants change.
      /// </summary>
      private const int INDEX_REG_PAGES = 148;
      private const int INDEX_DEFAULT_OPTIONS = 156;
      private const int INDEX_ACR = 164;
      private const int INDEX_AUTHOR = 172;
      private const int INDEX_INFO = 188;
      private const int INDEX_FRONT = 196;
      private const int INDEX_DEVELOP = 204;
      private const int INDEX_APEJJAL = 212;
      private const int INDEX_AUTRMS = 220;
      private const int INDEX_AUTSANU = 228;
      private const int INDEX_ISTORIJATF = 236;
      private const int INDEX_PODACI = 244;
      private const int INDEX_ZAHVALNICE = 252;
      private const int INDEX_DIZAJN = 260;
      private const int INDEX_PRILOG = 268;
      private const int INDEX_PRILOG2 = 276;
      private const int INDEX_PRILOG3 = 284;
      private const int INDEX_PRILOG4 = 292;
      private const int INDEX_EKRAN2 = 316;
      private const int INDEX_MISLJENJA = 324;
      private const int INDEX_PRODAJAFINALREC = 332;
      private const int INDEX_PLAKETA = 348;
      private const int INDEX_REAR = 356;

      private nkSearchInd nks;
      private nkReg nk;
      /// <summary>
      /// Filled once in the constructor and never reassigned, so StrHtmlHead always returns that
      /// first read.
      /// </summary>
      private string strHtmlHead;

      /// <summary>
      /// Both arguments are stored before the read below, which dereferences nks. A null nks
      /// therefore makes construction throw a NullReferenceException.
      /// </summary>
      public nkAppSer(nkSearchInd tmpNks, nkReg tmpNk)
      {
         nks = tmpNks;
         nk = tmpNk;

         // Reads the text at IND_FILE_PAGES decoded with code page 1251 (Windows Cyrillic). Unlike
         // the page properties below, which go back to the store on every access, this text is
         // read only once.
         strHtmlHead = nks.GetStr(
            nks.GetInd(IND_FILE_PAGES),
            SERIALIZEDSTRING_CIR,
            System.Text.Encoding.GetEncoding(1251));
      }

      public static string FullPathImg
      {
         get { return Application.StartupPath + PATH_IMG; }
      }
   
      public static string FullPathData
      {
         get { return Application.StartupPath + PATH_DATA; }
      }
   
      public static string FullPathDot
      {
         get { return Application.StartupPath + PATH_DOT; }
      }
   
      /// <summary>
      /// Options and trace live in the all-users application data folder that Windows Forms derives
      /// for this application. They are shared by every user on the machine, while the data folder
      /// and template sit beside the executable.
      /// </summary>
      public static string FullPathOptions
      {
         get { return Application.CommonAppDataPath + PATH_OPTIONS; }
      }
   
      public static string FullPathTrace
      {
         get { return Application.CommonAppDataPath + PATH_TRACE; }
      }

      // ------------------------------------------------
      public void SaveAppPath()
      {
         // Writes only when the stored value differs, so repeated starts from the same folder
         // leave the key alone. A missing value loads as "" and never matches, so the first run
         // always writes.
         if (LoadAppPath() ==
            Application.StartupPath)
         {
            return;
         }

         using (RegistryKey key = Application.CommonAppDataRegistry)
            key.SetValue(APPPATH_KEY, Application.StartupPath);
      }

      /// <summary>
      /// GetValue yields null when the value is absent, and calling ToString on it then throws. The
      /// catch turns that, and any registry failure, into "", so callers never receive null.
      /// </summary>
      public string LoadAppPath()
      {
         try
         {
            using (RegistryKey key = Application.CommonAppDataRegistry)
               return key.GetValue(APPPATH_KEY).ToString();
         }
         catch
         {
            return "";
         }
      }

      public void DeleteAppPath()
      {
         try
         {
            // DeleteValue throws when the value does not exist. The empty catch makes deleting an
            // absent value a no-op, but it also hides every other failure.
            using (RegistryKey key = Application.CommonAppDataRegistry)
               key.DeleteValue(APPPATH_KEY);
         }
         catch { }
      }

      // ------------------------------------------------
      public void SaveAppFullPath()
      {
         // Same pattern as SaveAppPath, comparing against and storing Application.ExecutablePath
         // under APPFULLPATH_KEY.
         if (LoadAppFullPath() ==
            Application.ExecutablePath)
         {
            return;
         }

         using (RegistryKey key = Application.CommonAppDataRegistry)
            key.SetValue(APPFULLPATH_KEY, Application.ExecutablePath);
      }

      public string LoadAppFullPath()
      {
         try
         {
            // Absent value or registry failure returns "", as in LoadAppPath.
            using (RegistryKey key = Application.CommonAppDataRegistry)
               return key.GetValue(APPFULLPATH_KEY).ToString();
         }
         catch
         {
            return "";
         }
      }

      public void DeleteAppFullPath()
      {
         try
         {
            using (RegistryKey key = Application.CommonAppDataRegistry)
               key.DeleteValue(APPFULLPATH_KEY);
         }
         catch { }
      }

      // Properties ------------------------------------------------------------
      public string StrHtmlHead
      {
         get { return strHtmlHead; }
      }

      /// <summary>
      /// Every message is rebuilt on each read. GetCirFromYUSCII maps Latin-keyboard letters and
      /// the symbols @ ` ^ ~ [ { \ | ] } to Cyrillic. Spaces, digits and punctuation such as ! ? :
      /// pass through unchanged.
      /// </summary>
      public static string MbInicijalizacija
      {
         get { return nkChars.GetCirFromYUSCII("Inicijalizacija neuspe{na!"); }
      }

      public static string MbOpcijePocetne
      {
         get { return nkChars.GetCirFromYUSCII("@elite li postaviti po~etne opcije?"); }
      }

      public static string MbSpreman
      {
         get { return nkChars.GetCirFromYUSCII("Spreman"); }
      }

      public static string MbStartup
      {
         get { return nkChars.GetCirFromYUSCII("Instalacija je o{te}ena! Ponovite instalaciju!"); }
      }

      public static string MbNemaRezultata
      {
         get { return nkChars.GetCirFromYUSCII("Nema rezultata!"); }
      }

      public static string MbUkupnoRezultata
      {
         get { return nkChars.GetCirFromYUSCII("Ukupno rezultata: "); }
      }

      public static string MbRegistracijaHvala
      {
         get { return nkChars.GetCirFromYUSCII("Program je registrovan. Hvala na poverewu!"); }
      }

      public static string MbRegistracijaNista
      {
         get { return nkChars.GetCirFromYUSCII("Program nije registrovan. Hvala!"); }
      }

      public static string MbLang
      {
         // The keyboard name is concatenated outside the conversion so its Latin letters stay
         // Latin. Run through GetCirFromYUSCII, "Serbian" would come out in Cyrillic characters.
         get { return nkChars.GetCirFromYUSCII("Molimo instalirajte ") +
                        "<Serbian (Cyrillic)>" +
                        nkChars.GetCirFromYUSCII(" tastaturu! Program pretra`uje samo pomo}u Azbuke!"); }
      }

      public static string MbNaslov
      {
         get { return nkChars.GetCirFromYUSCII(""); }
      }

      public static string MbPrecica
      {
         // "Ctrl + {F1}" is appended unconverted. Run through GetCirFromYUSCII, its braces would
         // become code points 1096 and 1115 and its C and F would turn Cyrillic.
         get { return nkChars.GetCirFromYUSCII("Pre~ica je napravqena! Pozivawe programa: ") +
                        "Ctrl + {F1}"; }
      }

      public static string MbPrecicaNema
      {
         // The product name is appended after the conversion for the same reason, so it keeps its
         // Latin spelling.
         get { return nkChars.GetCirFromYUSCII("Na ra~unaru nije instaliran") + " Microsoft Word"; }
      }

      public static string MbPrecicaIzadji
      {
         get { return nkChars.GetCirFromYUSCII("Da biste instalirali pre~icu, morate zatvoriti ") + "Microsoft Word!"; }
      }

      public static string MbRegistracijaIstekla
      {
         get { return nkChars.GetCirFromYUSCII("Istekla je upotreba programa! Pozovite proizvo|a~a softvera!"); }
      }

      public static string MbNijePowerUser
      {
         get { return nkChars.GetCirFromYUSCII("Ovu verziju programa mo`e koristiti samo onaj koji ima prava: ")
                  + "<Power Usera>"; }
      }

      public string RegPage
      {
         get
         {
            // Dohvatam registracione podatke
            string str = nks.GetStr(
               nks.GetInd(INDEX_REG_PAGES),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.GetEncoding(1251));
            // Every "LOZINKA" in the text read at INDEX_REG_PAGES is replaced with what GetLozinka
            // returns for "C:\\". Text without the placeholder comes back as read, and the store
            // is read again on each access.
            return str.Replace("LOZINKA", nk.GetLozinka("C:\\"));
         }
      }

      // Opcije
      public string DefaultOptions
      {
         // Read with code page 1251 like the HTML head, not UTF-8, and returned without any path
         // rewriting.
         get
         {
            // Dohvatam opcije
            return nks.GetStr(
               nks.GetInd(INDEX_DEFAULT_OPTIONS),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.GetEncoding(1251));
         }
      }
      public string Acr
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_ACR),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.GetEncoding(1251));
         }
      }
      public string Author
      {
         get
         {
            // Read as UTF-8. The Replace turns each relative "Podaci.nks/" into an absolute
            // forward-slash path: StartupPath "C:\Prog" gives "C:/Prog/Podaci.nks/", so the links
            // point at the data folder beside the executable.
            return nks.GetStr(
               nks.GetInd(INDEX_AUTHOR),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Help
      {
         get
         {
            // Returns only a file path built from the startup folder. Nothing is read and the
            // file's existence is not checked.
            return Application.StartupPath + "//Help.htm";
         }
      }
      public string Info
      {
         get
         {
            // This property and the ones below that read the store all follow the Author pattern,
            // differing only in the INDEX_ constant they pass to GetInd.
            return nks.GetStr(
               nks.GetInd(INDEX_INFO),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Front
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_FRONT),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string DevelopPage
      {
         get
         {
            // Dohvatam razvoj
            return nks.GetStr(
               nks.GetInd(INDEX_DEVELOP),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Apejjal
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_APEJJAL),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Autrms
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_AUTRMS),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string AutSanu
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_AUTSANU),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Istorijatf
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_ISTORIJATF),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Podaci1
      {
         get
         {
            // Podaci1 reads INDEX_PODACI; the "Podaci.nks/" rewrite applies to this text like the
            // others.
            return nks.GetStr(
               nks.GetInd(INDEX_PODACI),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Zahval
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_ZAHVALNICE),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Dizajn
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_DIZAJN),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Prilog1
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_PRILOG),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Prilog2
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_PRILOG2),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Prilog3
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_PRILOG3),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Prilog4
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_PRILOG4),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Cirstat
      {
         get
         {
            // Path only, like Help; CirstatEn and HelpEn differ only in the file name.
            return Application.StartupPath + "//Cir.htm";
         }
      }
      public string CirstatEn
      {
         get
         {
            return Application.StartupPath + "//CirEn.htm";
         }
      }
      public string Ekran2
      {
         get
         {
             // Keyed by INDEX_EKRAN2, the position after the 24-wide gap following INDEX_PRILOG4.
             return nks.GetStr(
                nks.GetInd(INDEX_EKRAN2),
                SERIALIZEDSTRING_CIR,
                System.Text.Encoding.UTF8).Replace(
                "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Misljenja
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_MISLJENJA),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string ProdajaFinalRec
      {
         get
         {
            return nks.GetStr(
               nks.GetInd(INDEX_PRODAJAFINALREC),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string HelpEn
      {
         get
         {
            return Application.StartupPath + "//HelpEn.htm";
         }
      }
      public string Plaketa
      {
         get
         {
            // Keyed by INDEX_PLAKETA, reached after a 16-wide gap from INDEX_PRODAJAFINALREC.
            return nks.GetStr(
               nks.GetInd(INDEX_PLAKETA),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
      public string Rear
      {
         get
         {
            // Last store read; it uses INDEX_REAR, the highest index in the class, and the same
            // UTF-8 decoding and link rewrite as Author.
            return nks.GetStr(
               nks.GetInd(INDEX_REAR),
               SERIALIZEDSTRING_CIR,
               System.Text.Encoding.UTF8).Replace(
               "Podaci.nks/", Application.StartupPath.Replace("\\", "/") + "/Podaci.nks/");
         }
      }
   }
}
