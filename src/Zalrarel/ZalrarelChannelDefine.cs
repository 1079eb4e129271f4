namespace Zalrarel
{
	/// <summary>
	/// Android channel ids, compared with ZalrarelCore.isChannelSDK (the channel the UnionSDK login
	/// reports). The number in each name is its id; switch statements need them const.
	/// </summary>
	public static class ZalrarelChannelDefine
	{
		public const int CHANNEL_6_UCGAME = 6;
		public const int CHANNEL_8_WANDOUJIA = 8;
		public const int CHANNEL_11_360 = 11;
		public const int CHANNEL_15_XIAOMI = 15;
		public const int CHANNEL_20_IMOBILEGAME = 20;
		public const int CHANNEL_21_OPPO = 21;
		public const int CHANNEL_22_LENOVO = 22;
		public const int CHANNEL_23_VIVO = 23;
		public const int CHANNEL_24_MIGU = 24;
		public const int CHANNEL_25_CTrelax = 25;
		public const int CHANNEL_26_TA913 = 26;
		public const int CHANNEL_27_VTXTYZ = 27;
		public const int CHANNEL_31_HUAWEI = 31;
		public const int CHANNEL_8008_UNION = 8008;
	}
}
