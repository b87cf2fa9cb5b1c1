/*
 * Rewrites the CRC of every chunk in a PNG byte array, using the CRC-32 table built by
 * make_crc_table. IDEncodeToPNG encodes a texture with Unity and passes the bytes through
 * correctCRCsInPNG, which walks the chunks from byte 8 and writes each CRC in place.
 */
using UnityEngine;

/*
 * Ta klasa jest odpowiedzialna za unity edit to png
 */
public class PNG : MonoBehaviour {
	
    public static uint[] crc_table;  

	
    /// <summary>
    /// Standard reflected CRC-32 table with polynomial 0xedb88320, as PNG uses; it is rebuilt on
    /// each correctCRCsInPNG call.
    /// </summary>
    public static void make_crc_table ()
	{
      	uint c;
		
      	crc_table = new uint[256];		//tworzymy tablicowe
		
      	for (int n = 0; n < 256; n++)
		{
        	c = (uint) n;
        	for (int k = 0; k < 8; k++)
			{
          		if ((c & 1) == 1)
				{
            		c = 0xedb88320 ^ (c >> 1);
				}
          		else
				{
            		c = c >> 1;
				}
			}
        	crc_table[n] = c;
		}
	}
	
	public static uint update_crc (uint crc, byte[] buffor, int offset, int len)
	{
    	uint c = crc;
		
    	for (int n = len; n > 0; n--) 
		{
        	byte bajt = buffor[len - n + offset];
			
        	// Table-driven step over one byte at a time; callers start from 0xFFFFFFFF and invert
        	// the final result.
        	c = crc_table[(c ^ bajt) & 0xff] ^ (c >> 8);
		}
    	return c;
	}

	public static void correctCRCsInPNG (byte[] PNG_FILE)
	{
		make_crc_table();
		uint crcnumber;
		int bytenr = 8;	//bo 8 poczatkowe to sa bajty rozpoznajace plilk PNG
		int blokSize;
		
		while( bytenr < PNG_FILE.Length )
		{
			blokSize = 0;	//rozmiar bloku
			for(int i = 0; i < 4; i++)
			{
				// Big-endian 4-byte data length.
				blokSize += PNG_FILE[bytenr + i] << (8*(3-i) & 31);
			}
			
			// The CRC covers the 4-byte type and the data but not the length, and it is stored
			// big-endian right after the data.
			crcnumber = update_crc(0xFFFFFFFF, PNG_FILE, bytenr + 4, 4);
			crcnumber = update_crc(crcnumber, PNG_FILE, bytenr + 8, blokSize);
			crcnumber = crcnumber ^ 0xFFFFFFFF;
			
			PNG_FILE[bytenr + 4 + 4 +blokSize + 0] = (byte) ((crcnumber >> 24) & 0xFF);
			PNG_FILE[bytenr + 4 + 4 +blokSize + 1] = (byte) ((crcnumber >> 16) & 0xFF);
			PNG_FILE[bytenr + 4 + 4 +blokSize + 2] = (byte) ((crcnumber >> 8) & 0xFF);
			PNG_FILE[bytenr + 4 + 4 +blokSize + 3] = (byte) (crcnumber & 0xFF);
			
			bytenr = bytenr + 8 + blokSize + 4;		//przechodzi do nastepnego bloku do ktorego wlasnie wyliczyl crc
		}
	}
	
	public static byte[] IDEncodeToPNG (Texture2D texture)
	{
		byte[] png = texture.EncodeToPNG ();
		correctCRCsInPNG (png);
		return png;
	}
}
