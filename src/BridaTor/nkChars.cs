/*
 * Supplies Serbian Cyrillic letters as one-character strings built from Unicode code points,
 * alphabet strings assembled from them in the constructor, and static text helpers. GetCorrectStr
 * trims whitespace and strips punctuation, digits and control characters from both ends of a word.
 * GetLettersFromAccents replaces certain code points with Cyrillic vowels or Р/р. GetCirFromYUSCII
 * maps a Latin-keyboard spelling to Cyrillic one character at a time. The static members need no
 * instance; only the alphabet strings and arrays depend on the constructor having run.
 */
namespace BridaTor
{
   using System;
   using System.Text;

   public sealed class nkChars
   {
      /// <summary>
      /// Array lengths for the constructor. Only indexes 0 to 29 of the Cyrillic arrays are ever
      /// assigned.
      /// </summary>
      public const int MAX_CIR = 31;
      public const int MAX_LAT = 30;

      public const int nkLetterAzbuka = 1;
      public const int nkLetterAbeceda = 2;

      /// <summary>
      /// Alphabet strings built by the constructor from CR and cir.
      /// </summary>
      public string AzBuKa;
      public string AZBUKA__;
      public string azbuka_;
      public string ABECEDA__;
      public string abeceda_;

      /// <summary>
      /// CR holds uppercase and cir lowercase Cyrillic letters at matching indexes.
      /// </summary>
      public string[] CR, cir;
      public string[] LT, lat;

      // Properties
      public static string A__ { get { return ChrW(1040); } }
      /// <summary>
      /// Each property makes a new one-character string from a code point on every read. Uppercase
      /// and lowercase forms of the core letters differ by 32, e.g. A__ 1040 and a_ 1072. The extra
      /// letters differ by 80, e.g. DJ__ 1026 and dj_ 1106.
      /// </summary>
      public static string B__ { get { return ChrW(1041); } }
      public static string V__ { get { return ChrW(1042); } }
      public static string G__ { get { return ChrW(1043); } }
      public static string D__ { get { return ChrW(1044); } }
      public static string E__ { get { return ChrW(1045); } }
      public static string ZZ__ { get { return ChrW(1046); } }
      public static string Z__ { get { return ChrW(1047); } }
      public static string YS__ { get { return ChrW(1029); } }
      public static string I__ { get { return ChrW(1048); } }
      public static string K__ { get { return ChrW(1050); } }
      public static string L__ { get { return ChrW(1051); } }
      public static string M__ { get { return ChrW(1052); } }
      public static string N__ { get { return ChrW(1053); } }
      public static string O__ { get { return ChrW(1054); } }
      public static string P__ { get { return ChrW(1055); } }
      public static string R__ { get { return ChrW(1056); } }
      public static string S__ { get { return ChrW(1057); } }
      public static string T__ { get { return ChrW(1058); } }
      public static string U__ { get { return ChrW(1059); } }
      public static string F__ { get { return ChrW(1060); } }
      public static string H__ { get { return ChrW(1061); } }
      public static string C__ { get { return ChrW(1062); } }
      public static string CC__ { get { return ChrW(1063); } }
      public static string SS__ { get { return ChrW(1064); } }
      public static string DJ__ { get { return ChrW(1026); } }
      public static string J__ { get { return ChrW(1032); } }
      public static string LJ__ { get { return ChrW(1033); } }
      public static string NJ__ { get { return ChrW(1034); } }
      public static string CH__ { get { return ChrW(1035); } }
      public static string DZZ__ { get { return ChrW(1039); } }
      public static string a_ { get { return ChrW(1072); } }
      public static string b_ { get { return ChrW(1073); } }
      public static string v_ { get { return ChrW(1074); } }
      public static string g_ { get { return ChrW(1075); } }
      public static string d_ { get { return ChrW(1076); } }
      public static string e_ { get { return ChrW(1077); } }
      public static string zz_ { get { return ChrW(1078); } }
      public static string z_ { get { return ChrW(1079); } }
      public static string ys_ { get { return ChrW(1109); } }
      public static string i_ { get { return ChrW(1080); } }
      public static string k_ { get { return ChrW(1082); } }
      public static string l_ { get { return ChrW(1083); } }
      public static string m_ { get { return ChrW(1084); } }
      public static string n_ { get { return ChrW(1085); } }
      public static string o_ { get { return ChrW(1086); } }
      public static string p_ { get { return ChrW(1087); } }
      public static string r_ { get { return ChrW(1088); } }
      public static string s_ { get { return ChrW(1089); } }
      public static string t_ { get { return ChrW(1090); } }
      public static string u_ { get { return ChrW(1091); } }
      public static string f_ { get { return ChrW(1092); } }
      public static string h_ { get { return ChrW(1093); } }
      public static string c_ { get { return ChrW(1094); } }
      public static string cc_ { get { return ChrW(1095); } }
      public static string ss_ { get { return ChrW(1096); } }
      public static string dj_ { get { return ChrW(1106); } }
      public static string j_ { get { return ChrW(1112); } }
      public static string lj_ { get { return ChrW(1113); } }
      public static string nj_ { get { return ChrW(1114); } }
      public static string ch_ { get { return ChrW(1115); } }
      public static string dzz_ { get { return ChrW(1119); } }

      /// <summary>
      /// Returns the first byte of the ASCII encoding. Encoding.ASCII writes characters outside
      /// ASCII as '?', so they all yield 63. An empty string throws IndexOutOfRangeException.
      /// </summary>
      public static int Asc(char ch) { return System.Text.Encoding.ASCII.GetBytes(ch.ToString())[0]; }
      /// <summary>
      /// Returns the first byte of the UTF-16 little-endian encoding, i.e. the low byte of the code
      /// unit: 65 for 'A', but 16 for code point 1040 (0x0410).
      /// </summary>
      public static int AscW(char ch) { return System.Text.Encoding.Unicode.GetBytes(ch.ToString())[0]; }
      public static int Asc(string sch) { return System.Text.Encoding.ASCII.GetBytes(sch)[0]; }
      public static int AscW(string sch) { return System.Text.Encoding.Unicode.GetBytes(sch)[0]; }
      /// <summary>
      /// Convert.ToChar(int) throws OverflowException for values outside 0 to 65535.
      /// </summary>
      public static char Chr(int i) {return System.Convert.ToChar(i); }
      public static string ChrW(int i) { return System.Convert.ToChar(i).ToString(); }



      // Constructor
      public nkChars()
      {
         // Arrays
         CR = new string[MAX_CIR];
         // Arrays are sized MAX_CIR = 31 but filled only up to index 29, so slot 30 stays null.
         cir = new string[MAX_CIR];
         LT = new string[MAX_LAT];
         lat = new string[MAX_LAT];

         // CR and cir must stay parallel, e.g. CR[5] = DJ__ (1026) and cir[5] = dj_ (1106).
         // Reordering one array without the other breaks every index-based pairing and the
         // interleaved AzBuKa.
         CR[0] = A__;
         CR[1] = B__;
         CR[2] = V__;
         CR[3] = G__;
         CR[4] = D__;
         CR[5] = DJ__;
         CR[6] = E__;
         CR[7] = ZZ__;
         CR[8] = Z__;
         CR[9] = I__;
         CR[10] = J__;
         CR[11] = K__;
         CR[12] = L__;
         CR[13] = LJ__;
         CR[14] = M__;
         CR[15] = N__;
         CR[16] = NJ__;
         CR[17] = O__;
         CR[18] = P__;
         CR[19] = R__;
         CR[20] = S__;
         CR[21] = T__;
         CR[22] = CH__;
         CR[23] = U__;
         CR[24] = F__;
         CR[25] = H__;
         CR[26] = C__;
         CR[27] = CC__;
         CR[28] = DZZ__;
         CR[29] = SS__;

         cir[0] = a_;
         cir[1] = b_;
         cir[2] = v_;
         cir[3] = g_;
         cir[4] = d_;
         cir[5] = dj_;
         cir[6] = e_;
         cir[7] = zz_;
         cir[8] = z_;
         cir[9] = i_;
         cir[10] = j_;
         cir[11] = k_;
         cir[12] = l_;
         cir[13] = lj_;
         cir[14] = m_;
         cir[15] = n_;
         cir[16] = nj_;
         cir[17] = o_;
         cir[18] = p_;
         cir[19] = r_;
         cir[20] = s_;
         cir[21] = t_;
         cir[22] = ch_;
         cir[23] = u_;
         cir[24] = f_;
         cir[25] = h_;
         cir[26] = c_;
         cir[27] = cc_;
         cir[28] = dzz_;
         cir[29] = ss_;

         AZBUKA__ = "";
         // The loops run to MAX_CIR and so reach the null slot 30. C# concatenation treats null as
         // empty, so each string ends up with 30 letters.
         for (int tmp = 0; tmp < MAX_CIR; tmp++) AZBUKA__ += CR[tmp];
         azbuka_ = "";
         for (int tmp = 0; tmp < MAX_CIR; tmp++) azbuka_ += cir[tmp];
         AzBuKa = "";
         // Interleaves case pairs: 1040, 1072, 1041, 1073 and so on, giving 60 characters.
         for (int tmp = 0; tmp < MAX_CIR; tmp++) { AzBuKa += CR[tmp]; AzBuKa += cir[tmp]; }
         // A Latin literal, with Š and Š's lowercase typed directly, holds uppercase then
         // lowercase letters. Code points 262, 268, 272 and then 263, 269, 273 are appended after
         // it.
         ABECEDA__ = "ABCDEFGHIJKLMNOPRSŠTUVXZŽabcdefghijklmnoprsštuvxzž" +
            ChrW(262) +
            ChrW(268) +
            ChrW(272) +
            ChrW(263) +
            ChrW(269) +
            ChrW(273);
      }

      // -------------------------------------------------------------
      public static string GetCorrectStr(string str)
      {
         // Empty input returns at once. A null input is not caught here and throws a
         // NullReferenceException at Trim below.
         if (str == "") { return ""; }

         string str_chars_p;
         string str_tmp;
         int tmp;

         // Leading and ending chars that needs to delete...
         // ASCII: 34 = '"' 39 = '''
         str_chars_p =
            ",.;:'\"<>/?[]{}\\|-_=+`~1234567890!@#$%^&*" +
            ((char)11) + ((char)10) + ((char)9);

         // Trim removes whitespace first. The loop then removes one character per pass, checking
         // the front before the back, while that character is listed in str_chars_p. Digits are
         // listed, so they go from the ends but stay inside: "\"12abc!\"" becomes "abc", while
         // "a1b" is unchanged.
         str_tmp = str.Trim();

         // tmp tracks the current length so the last character can be read without recomputing it.
         // Each removal lowers tmp by one, and when tmp reaches 0, as with "123", the loop ends
         // and "" is returned.
         tmp = str_tmp.Length;
         while (tmp > 0) // Repeat until no needs to delete
         {
            if (str_chars_p.IndexOf(str_tmp.Substring(0, 1)) > -1)
            {
               str_tmp = str_tmp.Substring(1);
               tmp--;
            }
            else if (str_chars_p.IndexOf(str_tmp.Substring(tmp - 1, 1)) > -1)
            {
               str_tmp = str_tmp.Substring(0, tmp - 1);
               tmp--;
            }
            else
            {
               // Stops as soon as neither end holds a listed character.
               break;
            }
         }

         return str_tmp;
      }

      // -------------------------------------------------------------
      // Changes accented letters to Cyrillic ones
      public static string GetLettersFromAccents(string str)
      {
         string str_tmp = "";
         string str_one;

         // Walks one UTF-16 code unit at a time and appends exactly one unit per input unit, so
         // output length equals input length. Units outside every group are copied unchanged.
         for (int tmp = 0; tmp < str.Length; tmp++)
         {
            str_one = str.Substring(tmp, 1);

            // The first six groups, code points 274 to 330, map to 1040, 1045, 1048, 1054, 1056
            // and 1059. The next six map to the lowercase forms 32 higher: 1072, 1077, 1080, 1086,
            // 1088 and 1091. The groups do not overlap, so the order of the checks does not change
            // the result. Example: "x" + ChrW(276) + ChrW(285) gives "x" + ChrW(1040) +
            // ChrW(1077).
            if (str_one == ChrW(274) ||
                str_one == ChrW(276) ||
                str_one == ChrW(278) ||
                str_one == ChrW(280))
            {
               str_tmp += ChrW(1040);
            }
            else if (str_one == ChrW(284) ||
                str_one == ChrW(286) ||
                str_one == ChrW(288) ||
                str_one == ChrW(290))
            {
               str_tmp += ChrW(1045);
            }
            else if (str_one == ChrW(294) ||
                str_one == ChrW(296) ||
                str_one == ChrW(298) ||
                str_one == ChrW(300))
            {
               str_tmp += ChrW(1048);
            }
            else if (str_one == ChrW(304) ||
                str_one == ChrW(306) ||
                str_one == ChrW(308) ||
                str_one == ChrW(310))
            {
               str_tmp += ChrW(1054);
            }
            else if (str_one == ChrW(313) ||
                str_one == ChrW(315) ||
                str_one == ChrW(317) ||
                str_one == ChrW(319))
            {
               str_tmp += ChrW(1056);
            }
            else if (str_one == ChrW(323) ||
                str_one == ChrW(325) ||
                str_one == ChrW(327) ||
                str_one == ChrW(330) )
            {
               str_tmp += ChrW(1059);
            }
            else if (str_one == ChrW(275) ||
                str_one == ChrW(277) ||
                str_one == ChrW(279) ||
                str_one == ChrW(281) ||
                str_one == ChrW(282))
            {
               // The lowercase groups hold five or six code points each, including 282, 292, 302,
               // 312, 321 and 322, which have no counterpart in the uppercase groups.
               str_tmp += ChrW(1072);
            }
            else if (str_one == ChrW(285) ||
                str_one == ChrW(287) ||
                str_one == ChrW(289) ||
                str_one == ChrW(291) ||
                str_one == ChrW(292))
            {
               str_tmp += ChrW(1077);
            }
            else if (str_one == ChrW(295) ||
                str_one == ChrW(297) ||
                str_one == ChrW(299) ||
                str_one == ChrW(301) ||
                str_one == ChrW(302))
            {
               str_tmp += ChrW(1080);
            }
            else if (str_one == ChrW(305) ||
                str_one == ChrW(307) ||
                str_one == ChrW(309) ||
                str_one == ChrW(311) ||
                str_one == ChrW(312))
            {
               str_tmp += ChrW(1086);
            }
            else if (str_one == ChrW(314) ||
                str_one == ChrW(316) ||
                str_one == ChrW(318) ||
                str_one == ChrW(320) ||
                str_one == ChrW(321) ||
                str_one == ChrW(322))
            {
               str_tmp += ChrW(1088);
            }
            else if (str_one == ChrW(324) ||
                str_one == ChrW(326) ||
                str_one == ChrW(328) ||
                str_one == ChrW(331) ||
                str_one == ChrW(329))
            {
               str_tmp += ChrW(1091);
            }
            else
            {
               str_tmp += (str_one);
            }
         }

         return str_tmp;
      }

      /// <summary>
      /// Get CIR
      /// </summary>
      public static string GetCirFromYUSCII(string strEN)
      {
         // Built by repeated concatenation; an empty input skips the loop and returns "".
         string str_tmp = "";
         string str_one;

         // Output has one character per input character. Anything outside the chain, such as
         // digits, spaces, punctuation, Y and y, is copied as is.
         for (int tmp = 0; tmp < strEN.Length; tmp++)
         {
            str_one = strEN.Substring(tmp, 1);

            // Uppercase ASCII letters map into 1040 to 1064, and @ ^ [ give 1046, 1063 and 1064.
            // Lowercase letters and ` ~ { give the values 32 higher. \ J Q W ] X give 1026, 1032
            // to 1035 and 1039, while | j q w } x give 1106, 1112 to 1115 and 1119. Example:
            // "Spreman" gives 1057, 1087, 1088, 1077, 1084, 1072, 1085.
            if (str_one == "A")
               str_tmp += (ChrW(1040));
            else if (str_one == "B")
               str_tmp += (ChrW(1041));
            else if (str_one == "V")
               str_tmp += (ChrW(1042));
            else if (str_one == "G")
               str_tmp += (ChrW(1043));
            else if (str_one == "D")
               str_tmp += (ChrW(1044));
            else if (str_one == "E")
               str_tmp += (ChrW(1045));
            else if (str_one == "@")
               str_tmp += (ChrW(1046));
            else if (str_one == "Z")
               str_tmp += (ChrW(1047));
            else if (str_one == "I")
               str_tmp += (ChrW(1048));
            else if (str_one == "K")
               str_tmp += (ChrW(1050));
            else if (str_one == "L")
               str_tmp += (ChrW(1051));
            else if (str_one == "M")
               str_tmp += (ChrW(1052));
            else if (str_one == "N")
               str_tmp += (ChrW(1053));
            else if (str_one == "O")
               str_tmp += (ChrW(1054));
            else if (str_one == "P")
               str_tmp += (ChrW(1055));
            else if (str_one == "R")
               str_tmp += (ChrW(1056));
            else if (str_one == "S")
               str_tmp += (ChrW(1057));
            else if (str_one == "T")
               str_tmp += (ChrW(1058));
            else if (str_one == "U")
               str_tmp += (ChrW(1059));
            else if (str_one == "F")
               str_tmp += (ChrW(1060));
            else if (str_one == "H")
               str_tmp += (ChrW(1061));
            else if (str_one == "C")
               str_tmp += (ChrW(1062));
            else if (str_one == "^")
               str_tmp += (ChrW(1063));
            else if (str_one == "[")
               str_tmp += (ChrW(1064));
            else if (str_one == "\\")
               str_tmp += (ChrW(1026));
            else if (str_one == "J")
               str_tmp += (ChrW(1032));
            else if (str_one == "Q")
               str_tmp += (ChrW(1033));
            else if (str_one == "W")
               str_tmp += (ChrW(1034));
            else if (str_one == "]")
               str_tmp += (ChrW(1035));
            else if (str_one == "X")
               str_tmp += (ChrW(1039));
            else if (str_one == "a")
               str_tmp += (ChrW(1072));
            else if (str_one == "b")
               str_tmp += (ChrW(1073));
            else if (str_one == "v")
               str_tmp += (ChrW(1074));
            else if (str_one == "g")
               str_tmp += (ChrW(1075));
            else if (str_one == "d")
               str_tmp += (ChrW(1076));
            else if (str_one == "e")
               str_tmp += (ChrW(1077));
            else if (str_one == "`")
               str_tmp += (ChrW(1078));
            else if (str_one == "z")
               str_tmp += (ChrW(1079));
            else if (str_one == "i")
               str_tmp += (ChrW(1080));
            else if (str_one == "k")
               str_tmp += (ChrW(1082));
            else if (str_one == "l")
               str_tmp += (ChrW(1083));
            else if (str_one == "m")
               str_tmp += (ChrW(1084));
            else if (str_one == "n")
               str_tmp += (ChrW(1085));
            else if (str_one == "o")
               str_tmp += (ChrW(1086));
            else if (str_one == "p")
               str_tmp += (ChrW(1087));
            else if (str_one == "r")
               str_tmp += (ChrW(1088));
            else if (str_one == "s")
               str_tmp += (ChrW(1089));
            else if (str_one == "t")
               str_tmp += (ChrW(1090));
            else if (str_one == "u")
               str_tmp += (ChrW(1091));
            else if (str_one == "f")
               str_tmp += (ChrW(1092));
            else if (str_one == "h")
               str_tmp += (ChrW(1093));
            else if (str_one == "c")
               str_tmp += (ChrW(1094));
            else if (str_one == "~")
               str_tmp += (ChrW(1095));
            else if (str_one == "{")
               str_tmp += (ChrW(1096));
            else if (str_one == "|")
               str_tmp += (ChrW(1106));
            else if (str_one == "j")
               str_tmp += (ChrW(1112));
            else if (str_one == "q")
               str_tmp += (ChrW(1113));
            else if (str_one == "w")
               str_tmp += (ChrW(1114));
            else if (str_one == "}")
               str_tmp += (ChrW(1115));
            else if (str_one == "x")
               str_tmp += (ChrW(1119));
            else
               str_tmp += (str_one);
         }

         // Returns the converted string, which is the same length as strEN.
         return str_tmp;
      }
   }
}
