/*
 * Packs and unpacks little-endian integers, UTF-8 strings and rectangle records in byte and other
 * array buffers, and XORs byte ranges against a 256-entry table. Most readers and writers take
 * their position as a one-element int array, nOff[0] or offset[0], and move it past the bytes they
 * touched. A caller can therefore chain calls over one buffer by passing the same array each time.
 * Integer writers stage bytes in static scratch arrays that every call shares, and ParseName
 * decodes from the shared pUserName buffer.
 */
using System.Text;

public class ByteUtil
{
    public const int BYTE_SIZE = 1;
    public const int SHORT_SIZE = 2;
    public const int INT_SIZE = 4;
    public const int LONG_SIZE = 8;
    
    /// <summary>
    /// Scratch buffers reused by each Copy(value, dst, offset) call; they are overwritten before
    /// every copy out.
    /// </summary>
    private static byte[] tempShortBytes = new byte[SHORT_SIZE];
    private static byte[] tempIntBytes = new byte[INT_SIZE];
    private static byte[] tempLongBytes = new byte[LONG_SIZE];

    public static System.Text.Encoding pUTFEncoder = System.Text.Encoding.UTF8;
    /// <summary>
    /// Shared 20-byte buffer that ParseName refills and decodes on each call.
    /// </summary>
    public static byte[] pUserName = new byte[20];

    // 256-entry XOR table; fill in the protocol's table values.
    private static int[] nEncryptTable = new int[256];

    //====================================================================
	//	Utility Function
	//====================================================================

    public static void Copy(
		byte[]	src,
		int[]	nOff,
		byte[]	dst,
		int 	nLen )
    {
		// Copies at most nLen bytes from src at nOff[0] into dst at index 0, and fewer if src ends
		// first. For example, src length 30, nOff[0] 25 and nLen 20 copy 5 bytes and leave nOff[0]
		// at 30.
		int	nTemp = Util.MIN(src.Length - nOff[0], nLen);
        System.Array.Copy(src, nOff[0], dst, 0, nTemp);
        nOff[0] += nTemp;
	}

	//====================================================================
	//	Copy
	//====================================================================

	public static void Copy(
		int[]	src,
		int		nOff,
		int[]	dst,
		int 	nLen )
	{
        System.Array.Copy(src, nOff, dst, 0, nLen);
	}

    public static void Copy(
		int[]	src,
		int		nOff,
		int[]	dst,
        int     dstOff,
		int 	nLen )
    {
        System.Array.Copy(src, nOff, dst, dstOff, nLen);
    }

	public static void Copy(
		long[]	src,
		long[]	dst,
		int 	nLen )
	{
        System.Array.Copy(src, 0, dst, 0, nLen);
	}

    public static void Copy(
		string	src,
		byte[] dst,
		int 	nLen )
    {
		// Truncates the UTF-8 bytes to nLen, after Util.Memset(dst); a multi-byte character can be
		// cut at the limit.
		byte[] byteArray = ByteUtil.UTFToByteArray(src);
		int		nTemp = Util.MIN(byteArray.Length, nLen);

        Util.Memset(dst);
        System.Array.Copy(byteArray, 0, dst, 0, nTemp);
	}

	public static void Copy(
		CTouchRect[]	src,
        int          nSrc,
		CTouchRect[]	dst,
        int          nDst,
		int 			nLen )
	{
		// Copies the mode and each rectangle edge into the dst elements from nDst onward, rather
		// than replacing the elements themselves.
		for ( int i = 0; i < nLen; i++ )
		{
			dst[nDst + i].nMode = src[nSrc + i].nMode;
			dst[nDst + i].rt.left  = src[nSrc + i].rt.left;
			dst[nDst + i].rt.right = src[nSrc + i].rt.right;
			dst[nDst + i].rt.top = src[nSrc + i].rt.top;
			dst[nDst + i].rt.bottom = src[nSrc + i].rt.bottom;
		}
	}

	public static void Copy(
		CTouchRect[]	src,
		int		nSrc,
		CTouchRect[]	dst,
		int      nDst,
		CPoint     ptPos )
	{
		dst[nDst].nMode = src[nSrc].nMode;
		// Shifts the rectangle by ptPos, moving left and right by x and top and bottom by y; left
		// 5 with ptPos.x 100 becomes 105.
		dst[nDst].rt.left  = src[nSrc].rt.left + ptPos.x;
		dst[nDst].rt.right = src[nSrc].rt.right + ptPos.x;
		dst[nDst].rt.top = src[nSrc].rt.top + ptPos.y;
		dst[nDst].rt.bottom = src[nSrc].rt.bottom + ptPos.y;
	}

    public static void Copy(byte[] src, byte[] dst, int[] nDst)
    {
		int nLen = src.Length;
        System.Array.Copy(src, 0, dst, nDst[0], nLen);
        nDst[0] += nLen;
	}

    public static void Copy(byte src, byte[] dst, int[] nDst)
    {
        // Writes one byte and advances nDst[0] by one.
        dst[nDst[0]++] = src;
	}

	public static void Copy(short value, byte[] dst, int[] offset)
	{
		// Little-endian, low byte first; for example, 0x1234 writes 0x34 then 0x12.
		tempShortBytes[1] = (byte)((value >> 8) & 0xFF);
		tempShortBytes[0] = (byte)(value & 0xFF);
		System.Array.Copy (tempShortBytes, 0, dst, offset[0], SHORT_SIZE);
		offset[0] += SHORT_SIZE;
	}

	public static void Copy(int value, byte[] dst, int[] offset)
	{
		tempIntBytes[3] = (byte)((value >> 24) & 0xFF);
		tempIntBytes[2] = (byte)((value >> 16) & 0xFF);
		tempIntBytes[1] = (byte)((value >> 8) & 0xFF);
		tempIntBytes[0] = (byte)((value >> 0) & 0xFF);
		System.Array.Copy (tempIntBytes, 0, dst, offset[0], INT_SIZE);
		offset[0] += INT_SIZE;
	}

	/***
	*	UINT64 Parse
	***/
	public static void Copy(long value, byte[] dst, int[] offset)
	{
		// Writes all eight bytes low byte first, then advances offset[0] by LONG_SIZE.
		tempLongBytes[7] = (byte)((value >> 56) & 0xFF);
		tempLongBytes[6] = (byte)((value >> 48) & 0xFF);
		tempLongBytes[5] = (byte)((value >> 40) & 0xFF);
		tempLongBytes[4] = (byte)((value >> 32) & 0xFF);
		tempLongBytes[3] = (byte)((value >> 24) & 0xFF);
		tempLongBytes[2] = (byte)((value >> 16) & 0xFF);
		tempLongBytes[1] = (byte)((value >> 8) & 0xFF);
		tempLongBytes[0] = (byte)((value >> 0) & 0xFF);
		System.Array.Copy (tempLongBytes, 0, dst, offset[0], LONG_SIZE);
		offset[0] += LONG_SIZE;
	}

	public static void Copy(string src, byte[] dst, int[] nDst, int nLen)
    {
        byte[] byteArray = ByteUtil.UTFToByteArray(src);
        
        // A string that fails to encode writes nothing and leaves nDst[0] unchanged.
        if (byteArray != null)
        {
            int nTemp = Util.MIN(byteArray.Length, nLen);
            System.Array.Copy(byteArray, 0, dst, nDst[0], nTemp);
            // Advances by the full nLen rather than the bytes copied, so the field has a fixed
            // width and bytes after a short string keep what dst held.
            nDst[0] += nLen;
        }
	}

    /// <summary>
    /// Writes the int into the first four bytes of intByte, low byte first, with no offset.
    /// </summary>
    public static void Copy(int data, byte[] intByte)
    {
        intByte[3] = (byte)((data >> 24) & 0xFF);
        intByte[2] = (byte)((data >> 16) & 0xFF);
        intByte[1] = (byte)((data >> 8) & 0xFF);
        intByte[0] = (byte)((data >> 0) & 0xFF);
    }

	public static int ToInt(byte[] data, int offset, int size)
	{
		// Picks the reader by width; an 8-byte value keeps only its low 32 bits, and any other
		// size returns 0.
		switch ( size )
		{
		case BYTE_SIZE: 
			return ( ToByte(data, offset) );
		case SHORT_SIZE: 
			return ( ToShort(data, offset) );
		case INT_SIZE:
			return ( ToInt(data, offset) );
		case LONG_SIZE:
			return (int)ToLong(data, offset);
		}

		return ( 0 );
	}

	public static int ToByte(byte[] data, int[] offset)
	{
		return data[offset[0]++];
	}

	public static int ToByte(byte[] data, int offset)
	{
		return data[offset];
	}

	public static short ToShort(byte[] data, int offset)
	{
        // The short cast makes the result signed, so bytes 0xFF, 0xFF read as -1.
        return (short)(((data[offset + 1] & 0xFF) << 8) | (data[offset + 0] & 0xFF));
	}

	public static short ToShort(byte[] data, int[] offset)
	{
		// Advances first and then reads back from the new position, so offset[0]-2 is the low
		// byte.
		offset[0] += SHORT_SIZE;
		return (short)(((data[offset[0] - 1] & 0xFF) << 8) | (data[offset[0] - 2] & 0xFF));
	}

	public static int ToInt(byte[] data, int offset)
	{
        return ((data[offset + 3] & 0xFF) << 24) | ((data[offset + 2] & 0xFF) << 16) | ((data[offset + 1] & 0xFF) << 8) | (data[offset + 0] & 0xFF);
	}

	public static int ToInt(byte[] data, int[] offset)
	{
		offset[0] += INT_SIZE;
        return ((data[offset[0] - 1] & 0xFF) << 24) | ((data[offset[0] - 2] & 0xFF) << 16) | ((data[offset[0] - 3] & 0xFF) << 8) | (data[offset[0] - 4] & 0xFF);
	}

	public static long ToLong(byte[] data, int offset)
    {
        // 0xFFL widens each byte to long before shifting, because an int shift of 32 or more would
        // wrap its count.
        return ((data[offset + 7] & 0xFFL) << 56) | ((data[offset + 6] & 0xFFL) << 48) | ((data[offset + 5] & 0xFFL) << 40) | ((data[offset + 4] & 0xFFL) << 32)
            | ((data[offset + 3] & 0xFFL) << 24) | ((data[offset + 2] & 0xFFL) << 16) | ((data[offset + 1] & 0xFFL) << 8) | (data[offset + 0] & 0xFFL);
	}

	public static long ToLong(byte[] data, int[] offset)
	{
		offset[0] += LONG_SIZE;
        return ((data[offset[0] - 1] & 0xFFL) << 56) | ((data[offset[0] - 2] & 0xFFL) << 48) | ((data[offset[0] - 3] & 0xFFL) << 40) | ((data[offset[0] - 4] & 0xFFL) << 32)
            | ((data[offset[0] - 5] & 0xFFL) << 24) | ((data[offset[0] - 6] & 0xFFL) << 16) | ((data[offset[0] - 7] & 0xFFL) << 8) | (data[offset[0] - 8] & 0xFFL);
    }

    public static byte[] UTFToByteArray(string str)
    {
        try
        {
            // Returns null instead of throwing when encoding fails, such as for a null string.
            return pUTFEncoder.GetBytes(str);
        }
        catch (System.Exception)
        {
        }
        return null;
    }

    public static string ToUTFString(byte[] array)
    {
        int nCount = 0;
        int size = array.Length;

        // Text ends at the first zero byte or at the array end; an array starting with zero gives
        // an empty string.
        for (int i = 0; i < size; i++)
        {
            if (array[i] == 0)
                break;
            nCount++;
        }

        if (nCount == 0)
            return string.Empty;

        try
        {
            return pUTFEncoder.GetString(array, 0, nCount);
        }
        catch (System.Exception)
        {
        }

        return string.Empty;
    }

    public static string ParseName(byte[] data, int[] offset)
    {
        Util.Memset(pUserName);
        // Reads a fixed 20-byte name field and advances offset[0] by up to 20.
        Copy(data, offset, pUserName, 20);
        return ToUTFString(pUserName);
    }

	public static void EncryptData(byte[] pData, int nOff, int nSize)
	{
		int nEnterIndex = 0;
		// The table index starts at the offset modulo 256 and wraps, so nOff 254 with nSize 3 uses
		// entries 254, 255 and 0. Since XOR undoes itself, the same call decrypts.
		int nIndex = nOff & 0xFF;

		for ( int i = nOff; i < nOff + nSize; i++ )
		{
			nEnterIndex = nIndex++ & 0xFF;
			pData[i] = (byte)((pData[i] ^ nEncryptTable[nEnterIndex]) & 0xFF);
		}
	}

	public static void EncryptData(byte[] pData, int nOff, int nSize, int encryptIndex)
	{
		int nEnterIndex = 0;
		 // Same XOR walk, but it starts at the given table index instead of one taken from the
		 // offset.
		 encryptIndex &= 0xFF;

		for ( int i = nOff; i < nOff + nSize; i++ )
		{
			nEnterIndex = encryptIndex++ & 0xFF;		
			pData[i] = (byte)((pData[i] ^ nEncryptTable[nEnterIndex]) & 0xFF);
		}
	}
}
