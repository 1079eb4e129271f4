namespace Network
{
	/// <summary>
	/// ネットワークテスト.
	/// </summary>
	public static class NetworkTest
	{
		/// <summary>
		/// テストであるかどうか.
		/// </summary>
		public static readonly bool IsTest = false;

		/// <summary>
		/// テスト時のAPI返却値.
		/// </summary>
		public static readonly string[] RESULT_API = new string[]{
		};
	}
}
