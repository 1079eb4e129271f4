namespace PlayerAvatar
{
	/// <summary>
	/// 主要部位。
	/// </summary>
	public enum MainPart
	{
		/// <summary> 体 </summary>
		[Idnt( "body" )]
		[NameFormat( "body{0:d2}" )]
		Body,

		/// <summary> 頭 </summary>
		[Idnt( "head" )]
		[NameFormat( "head{0:d3}" )]
		Head,

		/// <summary> 前髪 </summary>
		[Idnt( "hair" )]
		[NameFormat( "hair{0:d3}" )]
		Hair,

		/// <summary> 部位の要素数 </summary>
		Kind
	}

}
