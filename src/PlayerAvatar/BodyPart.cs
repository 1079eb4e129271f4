namespace PlayerAvatar
{
	using UnityEngine;

	/// <summary>
	/// パーツ部位。
	/// </summary>
	public enum BodyPart
	{
		/// <summary> スキン </summary>
		[PlayerMaterialIndex( 0, 2 )]
		[PlayerNameFormat( "skin_{0:d2}", "skin_{0:d2}" )]
		Skin,

		/// <summary> 上着 </summary>
		[PlayerMaterialIndex( 4, 0 )]
		[PlayerNameFormat( "FieldShirt/field_shirt_{0:d2}_{1:d2}", "KeeperShirt/keeper_shirt_{0:d2}_{1:d2}" )]
		Shirt,

		/// <summary> ズボン </summary>
		[PlayerMaterialIndex( 3, 4 )]
		[PlayerNameFormat( "Pants/pants_{0:d2}_{1:d2}", "Pants/pants_{0:d2}_{1:d2}" )]
		Pants,

		/// <summary> 靴下 </summary>
		[PlayerMaterialIndex( 2, 3 )]
		[PlayerNameFormat( "Socks/socks_{0:d2}_{1:d2}", "Socks/socks_{0:d2}_{1:d2}" )]
		Socks,

		/// <summary> 靴 </summary>
		[PlayerMaterialIndex( 1, 1 )]
		[PlayerNameFormat( "Shoes/shoes_{0:d2}_{1:d2}", "Shoes/shoes_{0:d2}_{1:d2}" )]
		Shoes,

		/// <summary> グローブ </summary>
		[PlayerMaterialIndex( -1, 5 )]
		[PlayerNameFormat( "dummy", "KeeperGlove/keeper_glove_{0:d2}_{1:d2}" )]
		Gloves,

		/// <summary> 背番号 </summary>
		[PlayerMaterialIndex( 5, 6 )]
		[PlayerNameFormat( "Number/number_{2:d2}_{0:d2}", "Number/number_{2:d2}_{0:d2}" )]
		Number,

		/// <summary> 部位の要素数 </summary>
		Kind
	}
}
