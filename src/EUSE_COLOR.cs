/// <summary>
/// Bit flags that choose which color channels to use. RED, GREEN, BLUE and ALPHA each own one bit,
/// from 0x02 up to 0x10, and no member uses bit 0x01. Every combined member is the OR of its parts,
/// so RGB is 0x02 | 0x04 | 0x08 = 0x0E.
/// </summary>
public enum EUSE_COLOR
{
	//	0x00
	NONE			= 0x0000,	// 0000 0000

	//	0x02
	RED			= 0x0002,	// 0000 0010

	//	0x04
	GREEN			= 0x0004,	// 0000 0100

	//	0x08
	BLUE			= 0x0008,	// 0000 1000

	//	0x10
	ALPHA			= 0x0010,	// 0001 0000

	//	0x06
	RG			= (RED   | GREEN),
									// 0000 0110

	//	0x0A
	RB			= (RED   | BLUE),
									// 0000 1010

	//	0x12
	RA			= (RED   | ALPHA),
									// 0001 0010

	//	0x0C
	GB			= (GREEN | BLUE),
									// 0000 1100

	//	0x14
	GA			= (GREEN | ALPHA),
									// 0001 0100

	//	0x18
	BA			= (BLUE  | ALPHA),
									// 0001 1000

	//	0x0E
	RGB			= (RED   | GREEN | BLUE),
									// 0000 1110

	//	0x16
	RGA			= (RED   | GREEN | ALPHA),
									// 0001 0110

	//	0x1A
	RBA			= (RED   | BLUE  | ALPHA),
									// 0001 1010

	//	0x1C
	GBA			= (GREEN | BLUE  | ALPHA),
									// 0001 1100

};
