namespace PlayerAvatar
{
	using UnityEngine;

	/// <summary>
	/// 色の種類。
	/// </summary>
	public enum ColorType
	{
		/// <summary> 赤 </summary>
		Red = 0,

		/// <summary> 青 </summary>
		Blue,

		/// <summary> 緑 </summary>
		Green,

		/// <summary> 黄 </summary>
		Yellow,

		/// <summary> 白 </summary>
		White,

		/// <summary> 黒 </summary>
		Black,

		/// <summary> 紫 </summary>
		Purple,

		/// <summary> オレンジ </summary>
		Orange,

		/// <summary> 水色 </summary>
		Aquamarine,

		/// <summary> ピンク </summary>
		Pink,

		/// <summary> 紺色 </summary>
		NavyBlue,

		/// <summary> 灰色 </summary>
		Gray,

		/// <summary> 金 </summary>
		Gold,

		/// <summary> その他用の色の開始値 </summary>
		EtcStart = 30,

		/// <summary> 色の種類数 </summary>
		Kind = 40
	}
}
