namespace BridaTor
{
   public class nkRoman
   {
      public const int MAX_ROMAN = 5;

      public const int nkNumArap = 1;
      public const int nkNumRoman = 2;

      public string[] R;

      private nkRoman()
      {
         R = new string[MAX_ROMAN + 1];
         R[1] = "I"; R[2] = "II"; R[3] = "III"; R[4] = "IV"; R[5] = "V";
      }
   }
}
