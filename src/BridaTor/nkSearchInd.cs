/*
 * Searches one section of a sorted index held in an nkFile. A pointer at indFile + OFFSET gives
 * the section's first entry and the next pointer gives its end; each entry is stepOfIndFile bytes
 * of LEN_INT_BXOR-sized fields. Binary finds the first entry whose first-field string matches a
 * key, scanning short ranges with Sequence, and records where a new key belongs in indInsert and
 * isFoundInsert. ExecuteSequence walks on from that entry into a ListBox, ExecuteSequenceViaHTML
 * scans the whole section into HTML paragraphs, and InsertBinary uses the recorded position to
 * shift entries and insert one in order.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace BridaTor
{
    public class nkSearchInd : nkFile
    {
        /// <summary>
        /// Binary stops halving once j - i is at most 3, that is four entries or fewer, and scans
        /// the rest with Sequence.
        /// </summary>
        private const int MIN_BINARY  = 3;
        private const int LEN_INT     = 4;
        private const int LEN_INT_BXOR = 5;
        /// <summary>
        /// Added to every stored position before it is read, so stored pointers count from OFFSET.
        /// </summary>
        private int OFFSET;

        /// <summary>
        /// Set by Binary and Sequence to the entry position at which InsertBinary places a new key.
        /// It is -1, with isFoundInsert false, when no such entry was found and the key goes at the
        /// end.
        /// </summary>
        private int indInsert;
        private bool isFoundInsert;

        /// <summary>
        /// Position of this section's pointer; the pointer after it, at indFile + LEN_INT, marks
        /// where the section ends.
        /// </summary>
        private int indFile;
        private int indBeginFile;
        private int indBeginNextFile;

        private int numberOfIndFile;
        private int stepOfIndFile;

        public nkSearchInd(string path, FileMode mode, FileAccess access, FileShare share, int offset, int indF, int stepOfInd)
            : base(path, mode, access, share)
        {
            OFFSET = offset;

            indInsert = -1;
            isFoundInsert = false;

            indFile = -1;
            indBeginFile = -1;
            indBeginNextFile = -1;

            numberOfIndFile = -1;
            stepOfIndFile = -1;

            Prepare(indF, stepOfInd);
        }

        /// <summary>
        /// Can be called again to switch the same open file to another section. Example: begin
        /// pointer 1000, next pointer 1150 and step 15 give 10 entries.
        /// </summary>
        public void Prepare(int indF, int stepOfInd)
        {
            indFile = indF;
            stepOfIndFile = stepOfInd;

            indBeginFile = GetInd(indFile + OFFSET, 0);
            indBeginNextFile = GetInd(indFile + LEN_INT + OFFSET, 0);
            numberOfIndFile = GetNumberOfInd(indBeginFile, indBeginNextFile, stepOfIndFile);
        }

        /// <summary>
        /// Integer division, so a partial entry is dropped. If indBeginNext is below indBegin the
        /// count is negative, which Execute and the other readers reject.
        /// </summary>
        public int GetNumberOfInd(int indBegin, int indBeginNext, int stepOfInd)
        {
            if ((indBeginNext - indBegin) % stepOfInd != (indBeginNext - indBegin) % stepOfInd)
            {
                return -1;
            }
            return (indBeginNext - indBegin) / stepOfInd;
        }

        /// <summary>
        /// Builds the reversed string one character at a time. Types 2 and 3 of BinaryCompare use
        /// it so that words compare from their last character.
        /// </summary>
        public string StringReverse(string str)
        {
            if (str.Length == 0)
            {
                return "";
            }

            string strTemp = "";

            for (int i = 0; i < str.Length; i ++)
            {
                strTemp = strTemp + str.Substring(str.Length - i -1, 1);
            }

            return strTemp;
        }

        // type = 0 : the search key is searched from the first character of the word in alphabetical order  
        // type = 1 : the search key is searched from the first character regardless of caseas the key of an alphabetical order word  
        // type = 2 : the search key is searched from the last character of the word as a key of an alphabetical order word  
        // type = 3 : the search key is searched from the last character regardless of caseas the key of an alphabetical order word  
        
        // asc = 1 : the search key is searched from small to large
        // asc = 0 : the search key is searched from large to small

        private int BinaryCompare(object crit, object found, int type)
        {
            string strCriteria;
            string strFound;

            string strCriteriaCase;
            string strFoundCase;

            string strCriteriaReverse;
            string strFoundReverse;


            string strCriteriaCaseReverse;
            string strFoundCaseReverse;

            // String.CompareTo uses the current culture, so the index must be sorted in that
            // culture's order for the halving in Binary to hold. A positive result means the key
            // sorts after the found word.
            switch (type)
            {
                case 0:
                    return crit.ToString().CompareTo(found.ToString());
                    
                case 1:
                    strCriteria = crit.ToString();
                    strFound = found.ToString();

                    strCriteriaCase = strCriteria.ToUpper();
                    strFoundCase = strFound.ToUpper();

                    // Cutting the found word to the key's length turns equality into a prefix
                    // test. Key "ab" against "ABCD" compares "AB" with "AB" and returns 0, so
                    // every word starting with the key matches.
                    if (strCriteriaCase.Length < strFoundCase.Length)
                    {
                        strFoundCase = strFoundCase.Substring(0, strCriteriaCase.Length);
                    }

                    return strCriteriaCase.CompareTo(strFoundCase);

                // With no cut, type 2 matches only whole words: "cat" and "tomcat" reverse to
                // "tac" and "tacmot" and differ.
                case 2:
                    strCriteriaReverse = StringReverse(crit.ToString());
                    strFoundReverse = StringReverse(found.ToString());

                    return strCriteriaReverse.CompareTo(strFoundReverse);

                case 3:
                    strCriteriaCaseReverse = StringReverse(crit.ToString()).ToUpper();
                    strFoundCaseReverse = StringReverse(found.ToString()).ToUpper();

                    // The same cut as type 1, applied to the reversed words, so it tests suffixes:
                    // key "ing" matches "running" because "GNI" equals the first three characters
                    // of "GNINNUR".
                    if (strCriteriaCaseReverse.Length < strFoundCaseReverse.Length)
                    {
                        strFoundCaseReverse = strFoundCaseReverse.Substring(0, strCriteriaCaseReverse.Length);
                    }

                    return strCriteriaCaseReverse.CompareTo(strFoundCaseReverse);

                default:
                    return crit.ToString().CompareTo(found.ToString());
                        
            }
        }

        /// <summary>
        /// Returns the byte position of the first matching entry and records it in indInsert, or
        /// hands the last narrowed range to Sequence. For asc, a key after the probe raises i and a
        /// key before it lowers j. An equal probe sets flIsFoundIndFile and lowers j, so earlier
        /// equal entries stay in range. The flag reflects only the last probe, so a range that
        /// ended on unequal probes is rescanned by Sequence.
        /// </summary>
        public int Binary(string strCriteria, int type, bool asc, int indBegin, int numberOfInd, int stepOfInd, byte bxor)
        {
            indInsert = -1;
            isFoundInsert = false;

            int i = 0;
            int j = numberOfInd - 1;
            int k = -1;

            string strFound;

            int l, m, n;

            bool flIsFoundIndFile = false;
            // when asc is true i<j and i,j natural ;

            while (j - i > MIN_BINARY)
            {
                // Example: 10 entries start with i 0 and j 9, so the first probe is k 4. With 4 or
                // fewer entries the loop never runs and Sequence scans them all.
                k = (j + i) / 2;

                l = indBegin + k * stepOfInd;
                m = GetInd(l + OFFSET, bxor);
                strFound = GetStr(m + OFFSET, bxor, System.Text.Encoding.Unicode);

                n = BinaryCompare(strCriteria, strFound, type);

                if ((n > 0 && (asc == true) && (flIsFoundIndFile == false))
                    || (n < 0 && (asc == false) && (flIsFoundIndFile == true))
                    || (n > 0 && (asc == true) && (flIsFoundIndFile == true))
                    || (n > 0 && (asc == false) && (flIsFoundIndFile == false))
                    )
                {
                    i = k;

                    flIsFoundIndFile = false;
                }

                else if ((n < 0 && (asc == true) && (flIsFoundIndFile == false))
                    || (n > 0 && (asc == false) && (flIsFoundIndFile == true))
                    || (n < 0 && (asc == false) && (flIsFoundIndFile == false))
                    || (n < 0 && (asc == true) && (flIsFoundIndFile == true))
                    )
                {
                    j = k;

                    flIsFoundIndFile = false;
                }
                else
                {
                    flIsFoundIndFile = true;
                    if (asc == false)
                    {
                        i = k;
                    }
                    else
                    {
                        j = k;
                    }
                }
            }

            if (!flIsFoundIndFile)
            {
                k = i;

                l = indBegin + k * stepOfInd;

                return Sequence(strCriteria, type, asc, l, (j - i) + 1, stepOfInd, bxor);
            }

            if (flIsFoundIndFile)
            {
                // Walks back one entry at a time from the equal probe toward i until a word
                // differs, then steps forward again. The result is the first equal entry in the
                // range.
                while ((i < k && (asc == true)) || (j > k && (asc == false)))
                {
                    if (asc == true)
                    {
                        k = k - 1;
                    }
                    else
                    {
                        k = k + 1;
                    }

                    l = indBegin + k * stepOfInd;
                    m = GetInd(l + OFFSET, bxor);
                    strFound = GetStr(m + OFFSET, bxor, System.Text.Encoding.Unicode);
                    n = BinaryCompare(strCriteria, strFound, type);

                    if (n != 0)
                    {
                        if (asc == true)
                        {
                            k = k + 1;
                        }
                        else
                        {
                            k = k - 1;
                        }

                        break;
                    }
                }
            }

            l = indBegin + k * stepOfInd;

            indInsert = l;
            isFoundInsert = true;

            return l;
        }

        /// <summary>
        /// Linear scan that returns the position of the first equal entry, or -1. Along the way it
        /// records in indInsert the first entry the key sorts before, which is where InsertBinary
        /// places a new key. Once a match has been found, the first entry the key sorts before ends
        /// the scan.
        /// </summary>
        public int Sequence(string strCriteria, int type, bool asc, int indBegin, int numberOfInd, int stepOfInd, byte bxor)
        {
            indInsert = -1;
            isFoundInsert = false;

            int k, k1;
            
            string strFound;

            int l, m, n;

            bool flIsFoundIndFile = false;

            l = -1;

            if (asc == true)
            {
                k = 0;
            }
            else
            {
                k = numberOfInd - 1;
            }

            k1 = k;

            while ((k < numberOfInd && (asc == true)) || (k > -1 && (asc == false)))
            {
                l = indBegin + k * stepOfInd;
                m = GetInd(l + OFFSET, bxor);

                strFound = GetStr(m + OFFSET, bxor, System.Text.Encoding.Unicode);

                n = BinaryCompare(strCriteria, strFound, type);

                if (n < 0 && isFoundInsert == false)
                {
                    indInsert = l;

                    isFoundInsert = true;

                    if (flIsFoundIndFile == true)//for progress
                    {
                        break;
                    }
                }

                if (n == 0 && flIsFoundIndFile == false)
                {
                    flIsFoundIndFile = true;
                    k1 = k;
                }

                if (asc == true)
                {
                    k = k + 1;
                }
                else
                {
                    k = k - 1;
                }
            }

            if (flIsFoundIndFile == false)
            {
                return -1;
            }

            if (flIsFoundIndFile == true)
            {
                k = k1;
            }
            l = indBegin + k * stepOfInd;
            return l;
        }

        /// <summary>
        /// Runs a case-insensitive prefix search with bxor 1 and discards the position; only the
        /// reads and the indInsert and isFoundInsert it leaves behind remain.
        /// </summary>
        public void Cache(string strCache)
        {
            // for all we should have asc=true
            Binary(strCache, 1, true, indBeginFile, numberOfIndFile, stepOfIndFile, 1);
        }

        /// <summary>
        /// The list is cleared first, so a false result leaves it empty. False means Prepare found
        /// no valid section or Binary found no match.
        /// </summary>
        public bool Execute(string strCriteria, int type, bool asc, byte bxor, System.Windows.Forms.ListBox lsb, int flow)
        {
            lsb.Items.Clear();

            if (indBeginFile < 0 || numberOfIndFile < 0 || stepOfIndFile < 0)
            {
                return false;
            }

            int ind = Binary(strCriteria, type, asc, indBeginFile, numberOfIndFile, stepOfIndFile, bxor);

            return ExecuteSequence(ind, strCriteria, type, asc, bxor, lsb, flow);
        }

        /// <summary>
        /// Walks from indFrom in the asc direction while entries keep matching and adds one
        /// nkSearchResult per entry. In a sorted index the matches are contiguous, so the first
        /// mismatch ends the walk.
        /// </summary>
        public bool ExecuteSequence(int indFrom, string strCriteria, int type, bool asc, byte bxor, System.Windows.Forms.ListBox lsb, int flow)
        {
            if (indBeginFile < 0 || numberOfIndFile < 0 || stepOfIndFile < 0)
            {
                return false;
            }
            int numberOfInd;

            int indExec = indFrom;

            if (indExec == -1)
            {
                return false;
            }

            int ind, ind1;
            byte sig;
            byte book;
            int par;

            string strFound;

            int n;
            int k,k1;

            if (asc == true)
            {
                // Example: a section at 1000 with step 15 and 10 entries, and indFrom 1045, which
                // lies 3 entries in, leaving 7 entries to walk.
                numberOfInd = numberOfIndFile - GetNumberOfInd(indBeginFile, indExec, stepOfIndFile);
                k1 = 1;
            }
            else
            {
                numberOfInd = GetNumberOfInd(indBeginFile, indExec, stepOfIndFile) + 1;
                k1 = -1;
            }


            for (k = 0; k < numberOfInd; k++)
            {

                ind = indExec + k1* k * stepOfIndFile;

                par = GetInd(ind + OFFSET, bxor);
                ind1 = GetInd(ind + LEN_INT_BXOR + OFFSET, bxor);//5

                strFound = GetStr(par + OFFSET, bxor, System.Text.Encoding.Unicode);
                n = BinaryCompare(strCriteria, strFound, type);

                if (n != 0)
                {
                    break;
                }

                // Example with flow 50: entries 0 to 49 are added. If entry 50 also matches, the
                // "... VVV ..." marker with type 1 is added in its place and the walk stops.
                if (k > flow - 1)
                {
                    lsb.Items.Add(new nkSearchResult("... VVV ...", ind, 0, 0, 0, 1));
                    break;
                }
                // Read without a position after the second field, in the order sig, book,
                // paragraph; par is reused to hold the paragraph.
                sig = GetByte();
                book = GetByte();
                par = GetInd();

                lsb.Items.Add(new nkSearchResult(strFound, ind1, sig, book, par));
            }
            return true;
        }

        /// <summary>
        /// Scans every entry from the section's first one rather than from a Binary result,
        /// comparing the string that the second field points at. For each match it appends, as a
        /// &lt;p&gt; element, the text at the first field's position read with bxor 1 and code page
        /// 1251. First becomes false only when a match follows an earlier match whose text was not
        /// empty. With asc false the count from indBeginFile is 0, so the result is empty.
        /// </summary>
        public string ExecuteSequenceViaHTML(string strCriteria, int type, bool asc, out bool First, byte bxor)
        {
            First = true;

            if (indBeginFile < 0 || numberOfIndFile < 0 || stepOfIndFile < 0)
            {
                return "";
            }
            int numberOfInd;
            int indExec=indBeginFile;

            if (indExec == -1)
            {
                return "";
            }

            int ind, ind1;
            int par;


            string strFound;

            int n;
            int k,k1;

            if (asc == true)
            {
                numberOfInd = numberOfIndFile - GetNumberOfInd(indBeginFile, indExec, stepOfIndFile);
                k1 = 1;
            }
            else
            {
                numberOfInd = GetNumberOfInd(indBeginFile, indExec, stepOfIndFile);
                k1 = -1;
            }


            string strVal,strNext;
            strVal="";
            strNext = "";
            for (k = 0; k < numberOfInd; k++)
            {
                ind = indExec + k1* k * stepOfIndFile;

                par = GetInd(ind + OFFSET, bxor);
                ind1 = GetInd(ind + LEN_INT_BXOR + OFFSET, bxor);

                strFound = GetStr(ind1 + OFFSET, bxor, System.Text.Encoding.Unicode);
                n = BinaryCompare(strCriteria, strFound, type);

                if (n == 0)
                {
                    if (strNext != "")
                    {
                        if (First)
                        {
                            First = false;
                        }
                    }

                    strNext = GetStr(par + OFFSET, 1, System.Text.Encoding.GetEncoding(1251));

                    strVal = strVal + "<p>"+strNext + "</p>";
                }

            }

            return strVal;
        }

        /// <summary>
        /// Inserts one entry, given as its field values, into this section in sorted order, then
        /// moves the end pointer at indFile + LEN_INT one step. It does nothing unless the section
        /// is valid and inds holds exactly one field for each LEN_INT_BXOR bytes of stepOfIndFile.
        /// The slot at the old end is written, so room for one more entry must exist there.
        /// </summary>
        public void InsertBinary(int[] inds, int type, bool asc, byte bxor)
        {
            string strBinaryCompare;

            int indIndFileStop = GetInd(indFile + LEN_INT + OFFSET, 0);

            int i;

            if (indBeginFile < 0)
            {
                return;
            }

            if (inds.Length * LEN_INT_BXOR != stepOfIndFile)
            {
                return;
            }

            // the word is in alphabetical order is the first token
            strBinaryCompare = GetStr(inds[0] + OFFSET, bxor, System.Text.Encoding.Unicode);

            numberOfIndFile = GetNumberOfInd(indBeginFile, indIndFileStop, stepOfIndFile);
            isFoundInsert = false;

            if (numberOfIndFile > 0)
            {
                Binary(strBinaryCompare, type, asc, indBeginFile, numberOfIndFile, stepOfIndFile, bxor);
            }
            // With no insert point from Binary or Sequence, the key belongs after every entry, so
            // it is written at the old end.
            if (!isFoundInsert || indInsert < 0)
            {
                for (i = 0; i < inds.Length; i++)
                {
                    PutInd(inds[i], indIndFileStop + i * LEN_INT_BXOR + OFFSET, bxor);
                }

                PutInd(indIndFileStop + stepOfIndFile, indFile + LEN_INT + OFFSET, 0);
                numberOfIndFile++;

                return;
            }

            int indSet = indIndFileStop;

            // Copies entries one step later, starting from the last, so no entry is overwritten
            // before it has moved. Example: step 15, end 1150 and indInsert 1045. Entry 1135 moves
            // to 1150, 1120 to 1135, and so on down to 1045 moving to 1060; the new entry is then
            // written at 1045 and the end becomes 1165.
            while (indSet > indInsert)
            {
                for (i = 0; i < inds.Length; i++)
                {
                    PutInd(GetInd(indSet - stepOfIndFile + i * LEN_INT_BXOR + OFFSET, bxor), indSet + i * LEN_INT_BXOR + OFFSET, bxor);
                }
                indSet = indSet - stepOfIndFile;
            }


            for (i = 0; i < inds.Length; i++)
            {
                PutInd(inds[i], indInsert + i * LEN_INT_BXOR + OFFSET, bxor);
            }

            PutInd(indIndFileStop + stepOfIndFile, indFile + LEN_INT + OFFSET, 0);
            numberOfIndFile++;
        }

        /// <summary>
        /// Appends the entry at the end of the section without keeping order, with the same checks
        /// and end-pointer update as InsertBinary.
        /// </summary>
        public void InsertSequence(int[] inds, byte bxor)
        {
            int indIndFileStop = GetInd(indFile + LEN_INT + OFFSET, 0);
            int i;

            if (indBeginFile < 0)
            {
                return;
            }

            if (inds.Length * LEN_INT_BXOR != stepOfIndFile)
            {
                return;
            }

            for (i = 0; i < inds.Length; i++)
            {
                PutInd(inds[i], indIndFileStop + i * LEN_INT_BXOR + OFFSET, bxor);
            }

            PutInd(indIndFileStop + stepOfIndFile, indFile + LEN_INT + OFFSET, 0);
            numberOfIndFile++;
        }
    }

}
