/*
 * Holds one search hit for a ListBox: the word, a file position, two bytes and a paragraph number,
 * with ToString giving the text the list shows.
 */
namespace BridaTor
{
    public class nkSearchResult
    {
        /// <summary>
        /// 0 for an ordinary hit; nkSearchInd.ExecuteSequence passes 1 for its "... VVV ..."
        /// marker, which stands for more matches beyond the limit.
        /// </summary>
        private int srType;
        private string srWord;

        private int srInd;

        private byte srSig;
        private byte srBook;

        private int srParagraph;

        public nkSearchResult(string word, int ind, byte sig, byte book, int Para)
        {
            srType = 0;

            srWord = word;
            srInd = ind;
            srSig = sig;
            srBook = book;
            srParagraph = Para;
        }

        public nkSearchResult(string word, int ind, byte sig, byte book, int Para, int type)
        {
            srType = type;

            srWord = word;
            srInd = ind;
            srSig = sig;
            srBook = book;
            srParagraph = Para;
        }

        /// <summary>
        /// A ListBox displays items through ToString, so a nonzero srSig adds a suffix: word "abc"
        /// with sig 2 shows as "abc ~2".
        /// </summary>
        public override string ToString()
        {
            if (srSig == 0)
            {
                return srWord;
            }
            else
            {

                return srWord + " ~" + srSig.ToString();
            }
        }



        public int ToInd()
        {
            return srInd;
        }

        public int ToType()
        {
            return srType;
        }

        public string ToWord()
        {
            return srWord;
        }

        public byte ToSig()
        {
            return srSig;
        }

        public byte ToBook()
        {
            return srBook;
        }

        public int ToParagraph()
        {
            return srParagraph;
        }
    }
}
