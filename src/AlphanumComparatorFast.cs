using System;
using System.Collections;
using System.IO;
using System.Numerics;

/**
 * Comparer for alphebetizing and sorting numbers properly - natural sorting
 */
public class AlphanumComparatorFast : IComparer
{
	/**
	 * Compare x and y
	 * @param x the first value
	 * @param y the second value
	 * @return < 0 i x < y, 0 if x = y, > 0 if x > y
	 */
	public  int Compare(object x, object y)
	{
		// Both arguments must be FileInfo; any other type makes the cast throw.
		string s1 = ((FileInfo)x).Name;
		
		// A null name compares equal to anything, which ends the comparison at once.
		if (s1 == null)
		{
			return 0;
		}
		
		string s2 = ((FileInfo)y).Name;
		
		if (s2 == null)
		{
			return 0;
		}
		
		int thisMarker = 0;
		int thatMarker = 0;
		
		while ((thisMarker < s1.Length) && (thatMarker < s2.Length))
		{
			char thisCh = s1[thisMarker];
			char thatCh = s2[thatMarker];

            // The buffers are sized to the whole name because a run can never be longer than that.
            char[] thisChunk = new char[s1.Length];
			int thisChunkLength = 0;
			char[] thatChunk = new char[s2.Length];
			int thatChunkLength = 0;

			// extract a run of continuous digits in this string and that string
			do
			{
                // A run is the stretch of characters sharing the digit-ness of its first
                // character, and it always takes at least one.
                thisChunk[thisChunkLength++] = thisCh;
                thisMarker++;

                if (thisMarker < s1.Length)
                {
                    thisCh = s1[thisMarker];
                }
                else{
                    break;
                }
			}
			while (Char.IsDigit(thisCh) == Char.IsDigit(thisChunk[0]));
			
			do
			{
                thatChunk[thatChunkLength++] = thatCh; 
                thatMarker++;

                if (thatMarker < s2.Length) {
                    thatCh = s2[thatMarker];
                }
                else{
                    break;
                }
			}
			while (Char.IsDigit(thatCh) == Char.IsDigit(thatChunk[0]));

            string sThisChunk = new string(thisChunk);
            string sThatChunk = new string(thatChunk);

            int result = 0;
			
			// Two digit runs compare by value, so a run of 2 sorts before a run of 10.
			if (Char.IsDigit(thisChunk[0]) && Char.IsDigit(thatChunk[0]))
			{
				// if both chunks are numeric, then compare numerically
				BigInteger thisNumericChunk = BigInteger.Parse(sThisChunk);
				BigInteger thatNumericChunk = BigInteger.Parse(sThatChunk);
				
				result = thisNumericChunk.CompareTo(thatNumericChunk);
			}
			
			else
			{
				result = sThisChunk.CompareTo(sThatChunk);
			}
			
			if (result != 0)
			{
				return result;
			}
		}
		
		// When every compared run matched, the shorter name sorts first: lengths 2 and 3 give -1.
		return s1.Length - s2.Length;
	}
}
