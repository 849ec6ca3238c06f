/*
 * Packs unsigned integers into a byte array as runs of bits addressed by absolute bit position:
 * bit n lives in byte n/8, at index n%8 of the mask tables.
 */
using UnityEngine;

public static class BitArreyUtil
{
	// ビットテーブル
	private static readonly byte[] theBitTableP = {1, 2, 4, 8, 16, 32, 64, 128};
	private static readonly byte[] theBitTableN = {254, 253, 251, 247, 239, 223, 191, 127};

	// ビット値を設定する
	public static void SetBit (byte[] theByteArrey, int thePosition, bool theValue)
	{
		int bytePosition = thePosition / 8;
		int bitPosition = thePosition % 8;
		// Positions past the end of the array are ignored on write and read back as false.
		if (bytePosition < theByteArrey.Length)
		{
			if (theValue)
			{
				theByteArrey[bytePosition] |= theBitTableP[bitPosition];
			}
			else
			{
				theByteArrey[bytePosition] &= theBitTableN[bitPosition];
			}
		}
	}

	// ビット値を取得する
	public static bool GetBit (byte[] theByteArrey, int thePosition)
	{
		bool theResult = false;
		int bytePosition = thePosition / 8;
		int bitPosition = thePosition % 8;
		if (bytePosition < theByteArrey.Length)
		{
			theResult = 0 < (theByteArrey[bytePosition] & theBitTableP[bitPosition]);
		}
		return theResult;
	}

	// ビット列の値を設定する
	public static void SetInt (byte[] theByteArrey, int thePosition, int theLength, int theValue)
	{
		// Writes from the last bit backward, so the most significant bit lands at thePosition;
		// length 14 at position 14 fills bits 14 to 27, and bits of theValue above the length are
		// dropped.
		int aPosition = thePosition + theLength - 1;
		int anInt = theValue;
		for (int i = 0; i < theLength; i++)
		{
			SetBit (theByteArrey, aPosition - i, 0 < anInt % 2);
			anInt = anInt / 2;
		}
	}

	// ビット列の値を取得する
	public static int GetInt (byte[] theByteArrey, int thePosition, int theLength)
	{
		int theResult = 0;
		for (int i = 0; i < theLength; i++)
		{
			theResult *= 2;
			if (GetBit (theByteArrey, thePosition + i))
			{
				theResult++;
			}
		}
		return theResult;
	}
}
