/// <summary>
/// Bit flags that pick axes: X is 0x02, Y is 0x04, Z is 0x08, and VEC3 holds all three, 0x0E.
/// </summary>
public enum EUSE_POSITION
{
	NONE			= 0x00,		// 0000 0000

	POS_X			= 0x02,		// 0000 0010

	POS_Y			= 0x04,		// 0000 0100

	POS_Z			= 0x08,		// 0000 1000

	POS_XY			= (POS_X | POS_Y),
									// 0000 0110

	POS_XZ			= (POS_X | POS_Z),
									// 0000 1010

	POS_YZ			= (POS_Y | POS_Z),
									// 0000 1100

	VEC3	= (POS_XY| POS_Z),
};
