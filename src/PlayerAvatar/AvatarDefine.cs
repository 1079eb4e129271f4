/*
 * Holds fixed constants for building player avatars: resource paths, the skeleton root name, and
 * counts of mesh, texture and color variants. AvatarController joins RESOURCE_PREFAB_PATH with
 * "Player" to load its prefab.
 */
namespace PlayerAvatar
{
	/// <summary>
	/// 全スクリプトより"最重要"な要素。
	/// </summary>
	public static class AvatarDefine
	{
		// 以降は変更が難しいし、現状変更の必要が無いもの
		// このクラスに関しては、このスクリプトで終了
		public static readonly string SKELETON_ROOT = "root";
		public static readonly string RESOURCE_PREFAB_PATH = "Character/Prefab/";
		public static readonly string RESOURCE_TEXTURE_PATH = "Character/Textures/";
		/// <summary>
		/// Two rows of seven values each, the same shape as BODY_MATERIAL_TEXTURE_COLOR_KIND.
		/// </summary>
		public static readonly int[,] BODY_MATERIAL_TEXTURE_DESIGN_KIND = new int[,]
		{
			{ 100, 98, 97, 70, 1, 0, 4 }
			, { 100, 61, 58, 30, 1, 1, 4 }
		};
		
		public static readonly int[,] BODY_MATERIAL_TEXTURE_COLOR_KIND = new int[,]
		{
			{ 0, 40, 40, 40, 40, 0, 0 }
			, { 0, 40, 40, 40, 40, 40, 0 }
		};
		public static readonly int DUMMY_MAX = 2000;
		/// <summary>
		/// Both this and HEAD_MESH_KIND equal DUMMY_MAX (2000), as do five of the six
		/// FACE_PART_TEXTURE_KIND entries.
		/// </summary>
		public static readonly int HAIR_MESH_KIND = DUMMY_MAX; // この変数はEditorにも表示
		public static readonly int HAIR_TEXTURE_KIND = 3;
		public static readonly int HEAD_MESH_KIND = DUMMY_MAX; // この変数はEditorにも表示
		public static readonly int NOSE_MESH_KIND = 1;
		
		// 顔の相続分変化しません
		public static readonly int[] FACE_PART_TEXTURE_KIND = new int[] 
		{ 
			100, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX 
		};
		
		/*
		 背番号(System.numbersで全く同じ変数を作成しないとエディタ上に表示されない)
		 はID、値共に所持者のアカウント序列に依存する
		 */
		
		public static readonly int UNIFORM_NUMBER_KIND = 11; // 背番号種類
		public static readonly int UNIFORM_NUMBER_MIN = 1; // 背番号最小
		/// <summary>
		/// Worked out as 1 + 11 - 1 = 11, so uniform numbers run from 1 to 11.
		/// </summary>
		public static readonly int UNIFORM_NUMBER_MAX = UNIFORM_NUMBER_MIN + UNIFORM_NUMBER_KIND - 1; // 背番号最大
		
		// WJ用のIDと合わせること
		public static readonly int BARCODE_HAIR_MESH_KIND = 10;
		public static readonly int BARCODE_HEAD_MESH_KIND = 2;
		/// <summary>
		/// Six entries, the same count as FACE_PART_TEXTURE_KIND.
		/// </summary>
		public static readonly int[] BARCODE_FACE_PART_TEXTURE_KIND = new int[] { 9, 7, 10, 11, 10, 7 };

		// ゲームチェンジ用
		public static readonly int AWAY_UNIFORM_FIELD_SHIRT = 15;
		public static readonly int AWAY_UNIFORM_KEEPER_SHIRT = 0;
		public static readonly int AWAY_UNIFORM_PANTS = 0;
	}
}
