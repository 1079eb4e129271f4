namespace PlayerAvatar
{
	/// <summary>
	/// 顔部位。
	/// </summary>
	public enum FacePart
	{
		/// <summary> 顔ベース </summary>
		[NameFormat( "FaceBase/face_base_{0:d3}" )]
		Base,

		/// <summary> しわ </summary>
		[NameFormat( "FaceWrinkle/face_wrinkle_{0:d3}" )]
		Wrinkle,

		/// <summary> 目 </summary>
		[NameFormat( "FaceEye/face_eye_{0:d3}" )]
		Eye,

		/// <summary> 眉 </summary>
		[NameFormat( "FaceEyebrow/face_eyebrow_{0:d3}" )]
		Eyebrow,

		/// <summary> 口 </summary>
		[NameFormat( "FaceMouth/face_mouth_{0:d3}" )]
		Mouth,

		/// <summary> 髭 </summary>
		[NameFormat( "FaceBeard/face_beard_{0:d3}" )]
		Beard,

		/// <summary> 部位の要素数 </summary>
		Kind
	}
}
