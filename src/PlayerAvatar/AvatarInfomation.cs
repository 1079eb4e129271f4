/*
 * Holds one player avatar's look as integer indices (player type, per-part uniform design and
 * colour, face parts, head, nose and hair choices, uniform number) and builds a Unity GameObject
 * from them. Values come in through SetInfomation from person and uniform records, through
 * CopyFrom, or through SetRandom, and go back out through the Get*AvatarInfomation methods.
 * IsValid rejects any index outside the AvatarDefine ranges, while Correct clamps the same indices
 * into range. Generate requires IsValid, then loads hair, head and body models and their textures
 * from asset bundles (or from a single tutorial bundle). It rebinds each part's skinned mesh onto
 * the player prefab's skeleton and merges them into one renderer. Most methods that read or write
 * the index arrays first call IsValidStruct and quietly do nothing, or return null, when it fails.
 */
namespace PlayerAvatar
{
    using UnityEngine;

    using System.Text;
    using System.Collections.Generic;

    /// <summary>
    /// Unity serializes the public instance fields of this class; the static fields, including the
    /// cached _playerPrefab, are not serialized.
    /// </summary>
    [System.Serializable]
    public class AvatarInfomation
    {
        /// <summary>
        /// Name given to the single merged renderer by MergeMesh.
        /// </summary>
        public static readonly string NAME_PACK = "pack";
        /// <summary>
        /// Hair texture asset name; {0:d3} pads to three digits, so hairTexture 5 with hairColor 12
        /// gives "hair_005_012".
        /// </summary>
        public static readonly string HAIR_TEXTURE_NAME = "hair_{0:d3}_{1:d3}";
        /// <summary>
        /// {0:d4} pads to four digits, so 37 gives "Character/Model/hair_0037".
        /// </summary>
        public static readonly string HAIR_FBX_NAME = "Character/Model/hair_{0:d4}";
        public static readonly string HEAD_FBX_NAME = "Character/Model/head_{0:d4}";
        public static readonly string BODY_FBX_NAME = "Character/Model/body_{0:d4}";

        public PlayerType playerType;	// 体種
        /// <summary>
        /// Indexed by (int)BodyPart, and IsValidStruct requires exactly 7 entries. Each value must
        /// be below BODY_MATERIAL_TEXTURE_DESIGN_KIND for the current playerType and part, or
        /// exactly 0 where that table holds 0.
        /// </summary>
        public int[] bodyPartTextureDesign = new int[7];	// 体パート衣装柄インデックス
        public int[] bodyPartTextureColor = new int[7]; 	// 体パート衣装色インデックス
        /// <summary>
        /// Per-part texture overrides, indexed like the arrays above.
        /// SetInfomation(UniformAvatarInfomation, ...) fills them, and Generate uses a non-null
        /// entry instead of looking the part up in item data. IsValidStruct does not check this
        /// array.
        /// </summary>
        public Texture[] bodyTextureArray = new Texture[7];
        public int headMesh;	// 顔メッシュ
        public int noseMesh;	// 鼻メッシュ
        /// <summary>
        /// Indexed by (int)FacePart, and IsValidStruct requires exactly 6 entries. The Base entry
        /// must equal the Skin design entry for IsValid to pass.
        /// </summary>
        public int[] facePartTexture = new int[6]; 	// 顔パート画像インデックス
        /// <summary>
        /// Asset names looked up inside a bundle; for example, hairMesh 7 gives "hair_0007". The
        /// body name is formatted with (int)playerType.
        /// </summary>
        public static readonly string BUNDLE_HAIR_FBX_NAME = "hair_{0:d4}";
        public static readonly string BUNDLE_HEAD_FBX_NAME = "head_{0:d4}";
        public static readonly string BUNDLE_BODY_FBX_NAME = "body_{0:d4}";

        /// <summary>
        /// Must lie in 0 to HAIR_MESH_KIND - 1. Generate may reset it to 0 when no bundle or asset
        /// is found for it.
        /// </summary>
        public int hairMesh;	// 髪メッシュ
        /// <summary>
        /// Together with hairColor this forms the HAIR_TEXTURE_NAME asset name used by Generate.
        /// </summary>
        public int hairTexture;	// 髪画像
        public int hairColor;	// 髪カラー
        /// <summary>
        /// IsValid accepts UNIFORM_NUMBER_MIN to UNIFORM_NUMBER_MAX inclusive. Generate also passes
        /// it as the third argument to each body part's name format.
        /// </summary>
        public int uniformNumber = 1;	// 背番号
        public int footballer_id;
        /// <summary>
        /// A value of 0 makes Generate build the face from the six facePartTexture layers. Any
        /// other value selects a single "face_all_" texture instead.
        /// </summary>
        public int face_all_id;

        /// <summary>
        /// The field initializers allocate the three index arrays at their required lengths, so a
        /// new instance passes IsValidStruct right away.
        /// </summary>
        public AvatarInfomation()
        {
        }

        /// <summary>
        /// The initializers run first, then CopyFrom fills the fields. If src fails IsValidStruct,
        /// the copy keeps its initial values.
        /// </summary>
        public AvatarInfomation(AvatarInfomation src)
        {
            CopyFrom(src);
        }

        // debug
        public override string ToString()
        {
            // Casting each loop index to BodyPart or FacePart prints the enum name for that slot.
            // This matches only while the enum values line up with array positions.
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString() + "\n");
            sb.Append("playerType=" + playerType + "\n");
            for (int i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                sb.Append("bodyPartTextureDesign[" + (BodyPart)i + "]=" + bodyPartTextureDesign[i] + "\n");
            }
            for (int i = 0; i < bodyPartTextureColor.Length; i++)
            {
                sb.Append("bodyPartTextureColor[" + (BodyPart)i + "]=" + bodyPartTextureColor[i] + "\n");
            }
            sb.Append("headMesh=" + headMesh + "\n");
            sb.Append("noseMesh=" + noseMesh + "\n");
            for (int i = 0; i < facePartTexture.Length; i++)
            {
                sb.Append("facePartTexture[" + (FacePart)i + "]=" + facePartTexture[i] + "\n");
            }
            sb.Append("hairMesh=" + hairMesh + "\n");
            sb.Append("hairTexture=" + hairTexture + "\n");
            sb.Append("uniformNumber=" + uniformNumber + "\n");
            return sb.ToString();
        }

        public bool IsValid()
        {
            // A structure check comes first, because every check below indexes the arrays at fixed
            // positions.
            if (!IsValidStruct())
            {
                return false;
            }
            // Kind is rejected along with undefined values. This check must come before the loops,
            // because playerType is the first index into the KIND tables.
            if ((!System.Enum.IsDefined(typeof(PlayerType), playerType)) || (playerType == PlayerType.Kind))
            {
                DebugTool.LogError("AvatarInfomation#IsValid wrong playerType=" + (int)playerType);
                return false;
            }
            for (int i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                int value = bodyPartTextureDesign[i];
                // With kind 4, values 0 to 3 pass and 4 fails. With kind 0, only the value 0
                // passes.
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    if (value != 0)
                    {
                        // The logged limit is kind - 1, the highest allowed index, so a kind of 0
                        // logs -1.
                        DebugTool.LogError("AvatarInfomation#IsValid wrong bodyPartTextureDesign=" + value + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
                else if ((value < 0) || (kind <= value))
                {
                    DebugTool.LogError("AvatarInfomation#IsValid wrong bodyPartTextureDesign=" + value + "/" + (kind - 1) + " part=" + (BodyPart)i);
                    return false;
                }
            }
            for (int i = 0; i < bodyPartTextureColor.Length; i++)
            {
                int value = bodyPartTextureColor[i];
                // Same rule as the design loop, but the bounds come from the colour table.
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    if (value != 0)
                    {
                        DebugTool.LogError("AvatarInfomation#IsValid wrong bodyPartTextureColor=" + value + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
                else if ((value < 0) || (kind <= value))
                {
                    DebugTool.LogError("AvatarInfomation#IsValid wrong bodyPartTextureColor=" + value + "/" + (kind - 1) + " part=" + (BodyPart)i);
                    return false;
                }
            }
            // Head and nose indices must lie in 0 to KIND - 1. For example, with HEAD_MESH_KIND
            // 10, 9 passes and 10 fails.
            if ((headMesh < 0) || (AvatarDefine.HEAD_MESH_KIND <= headMesh))
            {
                DebugTool.LogError("AvatarInfomation#IsValid wrong headMesh=" + headMesh + "/" + (AvatarDefine.HEAD_MESH_KIND - 1));
                return false;
            }
            if ((noseMesh < 0) || (AvatarDefine.NOSE_MESH_KIND <= noseMesh))
            {
                DebugTool.LogError("AvatarInfomation#IsValid wrong noseMesh=" + noseMesh + "/" + (AvatarDefine.NOSE_MESH_KIND - 1));
                return false;
            }
            for (int i = 0; i < facePartTexture.Length; i++)
            {
                int value = facePartTexture[i];
                // Face part limits depend only on the part, not on playerType.
                int kind = AvatarDefine.FACE_PART_TEXTURE_KIND[i];
                if ((value < 0) || (kind <= value))
                {
                    DebugTool.LogError("AvatarInfomation#IsValid wrong facePartTexture=" + value + "/" + (kind - 1) + " part=" + (FacePart)i);
                    return false;
                }
            }
            if ((hairMesh < 0) || (AvatarDefine.HAIR_MESH_KIND <= hairMesh))
            {
                DebugTool.LogError("AvatarInfomation#IsValid wrong hairMesh=" + hairMesh + "/" + (AvatarDefine.HAIR_MESH_KIND - 1));
                return false;
            }
            // Both ends are inclusive, unlike the index checks above.
            if ((uniformNumber < AvatarDefine.UNIFORM_NUMBER_MIN) || (AvatarDefine.UNIFORM_NUMBER_MAX < uniformNumber))
            {
                DebugTool.LogError("AvatarInfomation#IsValid wrong uniformNumber=" + uniformNumber + "/" + AvatarDefine.UNIFORM_NUMBER_MIN + "-" + AvatarDefine.UNIFORM_NUMBER_MAX);
                return false;
            }
            // The base face texture and the body skin design must pick the same skin.
            // SetInfomation(PersonAvatarInfomation), Correct and SetRandom all write the two slots
            // from one value.
            if (facePartTexture[(int)FacePart.Base] != bodyPartTextureDesign[(int)BodyPart.Skin])
            {
                DebugTool.LogError("AvatarInfomation#IsValid not match skin face=" + facePartTexture[(int)FacePart.Base] + " body=" + bodyPartTextureDesign[(int)BodyPart.Skin]);
                return false;
            }
            return true;
        }

        // validでなくても構造を復元する
        public bool IsValidStruct()
        {
            // Only the existence and lengths of the three index arrays (7, 7, 6) are checked here;
            // their values are not examined.
            if (bodyPartTextureDesign == null)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct nothing bodyPartTextureDesign");
                return false;
            }
            if (bodyPartTextureDesign.Length != 7)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct wrong bodyPartTextureDesign length=" + bodyPartTextureDesign.Length);
                return false;
            }
            if (bodyPartTextureColor == null)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct nothing bodyPartTextureColor");
                return false;
            }
            if (bodyPartTextureColor.Length != 7)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct wrong bodyPartTextureColor length=" + bodyPartTextureColor.Length);
                return false;
            }
            if (facePartTexture == null)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct nothing facePartTexture");
                return false;
            }
            if (facePartTexture.Length != 6)
            {
                DebugTool.LogError("AvatarInfomation#IsValidStruct wrong facePartTexture length=" + facePartTexture.Length);
                return false;
            }
            return true;
        }

        public void CopyFrom(AvatarInfomation src)
        {
            // If either side has a broken structure, nothing is copied and no error is returned to
            // the caller.
            if (!src.IsValidStruct())
            {
                return;
            }
            if (!IsValidStruct())
            {
                return;
            }
            playerType = src.playerType;
            // CopyTo writes into this instance's existing arrays, so the two objects never share
            // index arrays.
            src.bodyPartTextureDesign.CopyTo(bodyPartTextureDesign, 0);
            src.bodyPartTextureColor.CopyTo(bodyPartTextureColor, 0);
            headMesh = src.headMesh;
            noseMesh = src.noseMesh;
            src.facePartTexture.CopyTo(facePartTexture, 0);
            hairMesh = src.hairMesh;
            hairTexture = src.hairTexture;
            hairColor = src.hairColor;
            uniformNumber = src.uniformNumber;
            footballer_id = src.footballer_id;
            face_all_id = src.face_all_id;
            // The Texture references themselves are shared. The loop bound comes from this array,
            // so src.bodyTextureArray must be at least as long.
            for (int i = 0; i < bodyTextureArray.Length; i++)
            {
                bodyTextureArray[i] = src.bodyTextureArray[i];
            }
        }

        public void SetInfomation(PlayerAvatarInfomation src, Texture[] _uniform_texture)
        {
            // Once the structure passes, the two overloads together write Skin plus the six
            // uniform slots, so their call order does not matter.
            if (!IsValidStruct())
            {
                return;
            }
            SetInfomation(src.person);
            SetInfomation(src.uniform, _uniform_texture);
            // Only the uniform number and footballer id come straight from the player record;
            // everything else goes through the overloads below.
            uniformNumber = src.number;
            footballer_id = src.footballer_id;
        }

        public void SetInfomation(UniformAvatarInfomation src, Texture[] _uniform_texture = null)
        {
            if (!IsValidStruct())
            {
                return;
            }
            // This is a plain numeric cast, so PlayerAvatarType and PlayerType must share values.
            playerType = (PlayerType)src.player_type;
            bodyPartTextureDesign[(int)BodyPart.Shirt] = src.shirt_id;
            bodyPartTextureColor[(int)BodyPart.Shirt] = src.shirt_color_id;
            bodyPartTextureDesign[(int)BodyPart.Pants] = src.pants_id;
            bodyPartTextureColor[(int)BodyPart.Pants] = src.pants_color_id;
            bodyPartTextureDesign[(int)BodyPart.Socks] = src.socks_id;
            bodyPartTextureColor[(int)BodyPart.Socks] = src.socks_color_id;
            bodyPartTextureDesign[(int)BodyPart.Shoes] = src.shoes_id;
            bodyPartTextureColor[(int)BodyPart.Shoes] = src.shoes_color_id;
            bodyPartTextureDesign[(int)BodyPart.Gloves] = src.gloves_id;
            bodyPartTextureColor[(int)BodyPart.Gloves] = src.gloves_color_id;
            bodyPartTextureDesign[(int)BodyPart.Number] = src.number_id;
            // The Number part and, in the person overload, the Skin part have no colour input, so
            // their colour is fixed at 0.
            bodyPartTextureColor[(int)BodyPart.Number] = 0;
            // A null _uniform_texture clears every override, making Generate fall back to item
            // data. A non-null array needs at least bodyTextureArray.Length (7) entries.
            for (int i = 0; i < bodyTextureArray.Length; i++)
            {
                bodyTextureArray[i] = (_uniform_texture != null) ? _uniform_texture[i] : null;
            }
        }

        public void SetInfomation(PersonAvatarInfomation src)
        {
            if (!IsValidStruct())
            {
                return;
            }
            // skin_id goes into both the body Skin slot and the face Base slot, which keeps the
            // pairing that IsValid checks.
            bodyPartTextureDesign[(int)BodyPart.Skin] = src.skin_id;
            bodyPartTextureColor[(int)BodyPart.Skin] = 0;
            headMesh = src.face_shape_id;
            noseMesh = src.nose_shape_id;
            facePartTexture[(int)FacePart.Base] = src.skin_id;
            facePartTexture[(int)FacePart.Wrinkle] = src.wrinkle_id;
            facePartTexture[(int)FacePart.Eye] = src.eye_id;
            facePartTexture[(int)FacePart.Eyebrow] = src.eyebrow_id;
            facePartTexture[(int)FacePart.Mouth] = src.mouth_id;
            facePartTexture[(int)FacePart.Beard] = src.beard_id;
            hairMesh = src.hair_shape_id;
            hairTexture = src.hair_texture_id;
            hairColor = src.hair_color_id;
            face_all_id = src.face_all_id;
        }

        public PlayerAvatarInfomation GetPlayerAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            // The two sub-records are built by the getters below, which check the structure again.
            return new PlayerAvatarInfomation()
            {
                uniform = GetUniformAvatarInfomation(),
                person = GetPersonAvatarInfomation(),
                number = uniformNumber,
            };
        }

        public UniformAvatarInfomation GetUniformAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            // This is the inverse of SetInfomation(UniformAvatarInfomation, ...), with the same
            // numeric cast between PlayerType and PlayerAvatarType; the fixed Number colour is not
            // exported.
            return new UniformAvatarInfomation()
            {
                player_type = (PlayerAvatarType)playerType,
                shirt_id = bodyPartTextureDesign[(int)BodyPart.Shirt],
                shirt_color_id = bodyPartTextureColor[(int)BodyPart.Shirt],
                pants_id = bodyPartTextureDesign[(int)BodyPart.Pants],
                pants_color_id = bodyPartTextureColor[(int)BodyPart.Pants],
                socks_id = bodyPartTextureDesign[(int)BodyPart.Socks],
                socks_color_id = bodyPartTextureColor[(int)BodyPart.Socks],
                shoes_id = bodyPartTextureDesign[(int)BodyPart.Shoes],
                shoes_color_id = bodyPartTextureColor[(int)BodyPart.Shoes],
                gloves_id = bodyPartTextureDesign[(int)BodyPart.Gloves],
                gloves_color_id = bodyPartTextureColor[(int)BodyPart.Gloves],
                number_id = bodyPartTextureDesign[(int)BodyPart.Number],
            };
        }

        public PersonAvatarInfomation GetPersonAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            PersonAvatarInfomation info = new PersonAvatarInfomation();
            info.skin_id = bodyPartTextureDesign[(int)BodyPart.Skin];
            info.face_shape_id = headMesh;
            info.nose_shape_id = noseMesh;
            // This overwrites the skin_id set from the body Skin slot, so the exported value is
            // the face Base index. The two agree whenever IsValid passes or Correct has run.
            info.skin_id = facePartTexture[(int)FacePart.Base];
            info.wrinkle_id = facePartTexture[(int)FacePart.Wrinkle];
            info.eye_id = facePartTexture[(int)FacePart.Eye];
            info.eyebrow_id = facePartTexture[(int)FacePart.Eyebrow];
            info.mouth_id = facePartTexture[(int)FacePart.Mouth];
            info.beard_id = facePartTexture[(int)FacePart.Beard];
            info.hair_shape_id = hairMesh;
            info.hair_color_id = hairColor;
            info.hair_texture_id = hairTexture;
            info.face_all_id = face_all_id;
            return info;
        }

        public void Correct()
        {
            // Correct clamps each index into the range IsValid accepts instead of rejecting it, so
            // callers can repair loaded data before Generate.
            if (!IsValidStruct())
            {
				return;
			}
            if ((!System.Enum.IsDefined(typeof(PlayerType), playerType)) || (playerType == PlayerType.Kind))
            {
                // This must run before the loops, because playerType indexes the KIND tables
                // there.
                playerType = PlayerType.FieldPlayer;
            }
            for (int i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                int value = bodyPartTextureDesign[i];
                // For example, with kind 4, 9 becomes 3 and -2 becomes 0. With kind 0, any value
                // becomes 0.
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    value = 0;
                }
                else if (value < 0)
                {
                    value = 0;
                }
                else if (kind <= value)
                {
                    value = kind - 1;
                }
                bodyPartTextureDesign[i] = value;
            }
            for (int i = 0; i < bodyPartTextureColor.Length; i++)
            {
                int value = bodyPartTextureColor[i];
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    value = 0;
                }
                else if (value < 0)
                {
                    value = 0;
                }
                else if (kind <= value)
                {
                    value = kind - 1;
                }
                bodyPartTextureColor[i] = value;
            }
            // Head, nose and hair indices are clamped to 0 to KIND - 1; for example, with
            // NOSE_MESH_KIND 5, 7 becomes 4.
            if (headMesh < 0)
            {
                headMesh = 0;
            }
            else if (AvatarDefine.HEAD_MESH_KIND <= headMesh)
            {
                headMesh = AvatarDefine.HEAD_MESH_KIND - 1;
            }
            if (noseMesh < 0)
            {
                noseMesh = 0;
            }
            else if (AvatarDefine.NOSE_MESH_KIND <= noseMesh)
            {
                noseMesh = AvatarDefine.NOSE_MESH_KIND - 1;
			}
			// Each face layer is clamped against its own FACE_PART_TEXTURE_KIND entry. The Base
			// result is then overwritten at the end.
			for (int i = 0; i < facePartTexture.Length; i++) {
				int value = facePartTexture[i];
				if (value < 0) {
					value = 0;
				}
				else if (AvatarDefine.FACE_PART_TEXTURE_KIND[i] <= value) {
					value = AvatarDefine.FACE_PART_TEXTURE_KIND[i] - 1;
				}
				facePartTexture[i] = value;
			}
			if (hairMesh < 0) {
				hairMesh = 0;
			}
			else if (AvatarDefine.HAIR_MESH_KIND <= hairMesh) {
				hairMesh = AvatarDefine.HAIR_MESH_KIND - 1;
			}
			// hairColor is clamped against HAIR_TEXTURE_KIND, and hairTexture is left as it is.
			if (hairColor < 0) {
				hairColor = 0;
			}
			else if (AvatarDefine.HAIR_TEXTURE_KIND <= hairColor) {
				hairColor = AvatarDefine.HAIR_TEXTURE_KIND - 1;
            }
            // The uniform number is clamped to MIN and MAX themselves, since that range is
            // inclusive.
            if (uniformNumber < AvatarDefine.UNIFORM_NUMBER_MIN)
            {
                uniformNumber = AvatarDefine.UNIFORM_NUMBER_MIN;
            }
            else if (AvatarDefine.UNIFORM_NUMBER_MAX < uniformNumber)
            {
                uniformNumber = AvatarDefine.UNIFORM_NUMBER_MAX;
            }
            // This runs last, so the face Base slot takes the already-clamped skin design and the
            // skin pairing holds.
            facePartTexture[(int)FacePart.Base] = bodyPartTextureDesign[(int)BodyPart.Skin];
        }

        public void SetRandom(PlayerType? playerType = null)
        {
            // The parameter shadows the field, which is why the field is written through this.
            if(playerType == null)   
            {
                // Unity's integer Random.Range excludes its upper bound, so this picks player type
                // value 0 or 1.
                this.playerType = (PlayerType)Random.Range(0, 2);
            }
            else
            {
                this.playerType = (PlayerType)playerType;
            }

            for (int i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int)this.playerType, i];
                if (kind == 0)
                {
                    bodyPartTextureDesign[i] = 0;
                }
                else
                {
                    // This draws from 0 to kind - 1, the same range IsValid accepts.
                    bodyPartTextureDesign[i] = Random.Range(0, kind);
                }
            }
            for (int i = 0; i < bodyPartTextureColor.Length; i++)
            {
                int kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int)this.playerType, i];
                if (kind == 0)
                {
                    bodyPartTextureColor[i] = 0;
                }
                else
                {
                    bodyPartTextureColor[i] = Random.Range(0, kind);
                }
            }
            // hairColor, face_all_id, footballer_id and bodyTextureArray are not touched and keep
            // their previous values.
            headMesh = Random.Range(0, AvatarDefine.HEAD_MESH_KIND);
            noseMesh = Random.Range(0, AvatarDefine.NOSE_MESH_KIND);
            for (int i = 0; i < facePartTexture.Length; i++)
            {
                facePartTexture[i] = Random.Range(0, AvatarDefine.FACE_PART_TEXTURE_KIND[i]);
            }
            hairMesh = Random.Range(0, AvatarDefine.HAIR_MESH_KIND);
            hairTexture = Random.Range(0, AvatarDefine.HAIR_TEXTURE_KIND);
            // One is added to the maximum because the upper bound is exclusive, so the result
            // covers MIN to MAX inclusive.
            uniformNumber = Random.Range(AvatarDefine.UNIFORM_NUMBER_MIN, (AvatarDefine.UNIFORM_NUMBER_MAX + 1));
            // The random Base face layer is replaced by the skin design to keep the pairing
            // IsValid requires.
            facePartTexture[(int)FacePart.Base] = bodyPartTextureDesign[(int)BodyPart.Skin];
        }

        // アセットファイル名の取得
        public string GetAssetFileName(List<string> List,int id){

			// An empty list returns null before any key is parsed. A null list throws.
			if(List.Count == 0){

				return null;
			}

			int i = 0;

			for(i = 0 ; i < List.Count ; i++){

				string key = List[i];
				string[] keyList = key.Split('_');

				// Keys are split on '_', and parts 2 and 3 form an inclusive id range. For
				// example, "model_hair_0000_0199" matches ids 0 to 199. Keys with fewer than four
				// parts, or with non-numeric range parts, throw.
				if(id >= int.Parse(keyList[2]) && id <= int.Parse(keyList[3])){
					return key;
				}
			}

			return null;
		}

        public GameObject Generate(GameObject[] prefabList)
        {
            // Invalid data is refused before any asset is loaded, so everything below can index
            // the tables without range checks.
            if (!IsValid())
            {
                DebugTool.LogError("AvatarInfomation#Generate wrong info\n" + this);
                return null;
            }
            // These are declared outside the try block so the catch block can destroy whatever was
            // instantiated before a failure.
            AssetBundle assetBundle = null;
            GameObject bodyInstance = null;
            GameObject playerInstance = null;
            GameObject hairObj = null;
            GameObject headObj = null;
            GameObject bodyObj = null;

            List<string> hairAssetList = new List<string>();
            List<string> headAssetList = new List<string>();
            hairAssetList.Add("model_hair_0000_0199");
            headAssetList.Add("model_head_0000_0199");

            try
            {
                SkinnedMeshRenderer skinRenderer = null;
                SkinnedMeshRenderer bodyRenderer = null;
                SkinnedMeshRenderer hairRenderer = null;
                SkinnedMeshRenderer hairmodelRenderer = null;
                SkinnedMeshRenderer faceRenderer = null;
                SkinnedMeshRenderer hairAllRenderer = null;
                SkinnedMeshRenderer noseRenderer = null;
                SkinnedMeshRenderer[] renderers = null;                
                assetBundle = null;
                string assetfileName = null;

                Object hairAsset = null;
                Object headAsset = null;
                AssetBundleLoader assetBundleLoader = AssetBundleLoader.Instance;
                AssetBundle tutorialAssetBundle = null;

                // In tutorial mode every asset comes from one local tutorial bundle. Otherwise
                // each asset comes from the bundle that AssetBundleDataManager names for its model
                // type and id.
                AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
                if (downloader.IsTutorial())
                {
                    tutorialAssetBundle = assetBundleLoader.LoadAssetBundleFromLocal(downloader.TUTORIAL_ASSET_BUNDLE);
                }

                DebugTool.Log("Model Setup");

                #region HAIR
                // アセットファイルの取得
                assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(),this.hairMesh);
                // If no bundle is named for this hair id, the object's own hairMesh is reset to 0
                // and the lookup is repeated, so the change persists after Generate.
                if(assetfileName ==  null){
                    DebugTool.LogError("hairAssetData_Empty=" + this.hairMesh);
                    hairMesh = 0;
                    assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(),this.hairMesh);
                }

				DebugTool.Log ("assetfileName=" + assetfileName);

                // In tutorial mode assetBundle stays null here, and all loads use
                // tutorialAssetBundle instead.
                if (!downloader.IsTutorial())
                {
                    assetBundle = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                }

                // The head bundle name is computed now, but that bundle is loaded only further
                // down. Until then assetBundle still holds the hair bundle that the hair load
                // below uses.
                assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), this.headMesh);
                if (assetfileName == null)
                {
                    DebugTool.LogError("headAssetData_Empty=" + headMesh);
                    headMesh = 0;
                    assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), this.headMesh);
                }
                DebugTool.Log("assetfileName=" + assetfileName);

                hairAsset = null;
                headAsset = null;
                if (downloader.IsTutorial())
                {
                    hairAsset = AssetBundleDownloader.Load(tutorialAssetBundle, string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh), typeof(Object));
                }
                else
                {
                    hairAsset = assetBundle.Load(string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                }

                // If the asset is missing from its bundle, hair id 0 is tried from its own bundle.
                // If that also fails, Instantiate below throws and the catch block cleans up.
                if (hairAsset == null)
                {
                    DebugTool.LogError("hair_Empty=" + string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                    hairMesh = 0;
                    string hairFileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(), this.hairMesh);

                    if (downloader.IsTutorial())
                    {
                        hairAsset = AssetBundleDownloader.Load(tutorialAssetBundle, string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh), typeof(Object));
                    }
                    else
                    {
                        assetBundle = assetBundleLoader.LoadAssetBundleFromLocal(hairFileName);
                        hairAsset = assetBundle.Load(string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                    }
                }

                if (downloader.IsTutorial())
                {
                    headAsset = AssetBundleDownloader.Load(tutorialAssetBundle, string.Format(BUNDLE_HEAD_FBX_NAME, headMesh), typeof(Object));
                }
                else
                {
                    // This replaces the hair bundle in assetBundle with the head bundle.
                    assetBundle = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                    headAsset = assetBundle.Load(string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                }

                if (headAsset == null)
                {
                    DebugTool.LogError("head_Empty=" + string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                    headMesh = 0;
                    assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), this.headMesh);

                    if (downloader.IsTutorial())
                    {
                        headAsset = AssetBundleDownloader.Load(tutorialAssetBundle, string.Format(BUNDLE_HEAD_FBX_NAME, headMesh), typeof(Object));
                    }
                    else
                    {
                        assetBundle = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                        headAsset = assetBundle.Load(string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                    }
                }

                hairObj = Object.Instantiate(hairAsset) as GameObject;
                headObj = Object.Instantiate(headAsset) as GameObject;
                if (downloader.IsTutorial())
                {
                    // The body model is chosen by (int)playerType; for example, 1 gives
                    // "body_0001".
                    bodyObj = Object.Instantiate(AssetBundleDownloader.Load(tutorialAssetBundle, string.Format(BUNDLE_BODY_FBX_NAME, (int)playerType), typeof(GameObject))) as GameObject;
                }
                else
                {
                    assetBundle = assetBundleLoader.LoadAssetBundleFromLocal(AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.BODY_MODEL.GetLabel(), (int)playerType));
                    bodyObj = Object.Instantiate(assetBundle.Load(string.Format(BUNDLE_BODY_FBX_NAME, (int)playerType))) as GameObject;
                }

                // The prefab is cached in a static field on the first call and reused by every
                // later call and instance. Outside tutorial mode it is loaded from the body bundle
                // now held in assetBundle.
                if (AvatarInfomation._playerPrefab == null)
                {
                    if (downloader.IsTutorial())
                    {
                        AvatarInfomation._playerPrefab = (GameObject)AssetBundleDownloader.Load(tutorialAssetBundle, "player", typeof(GameObject));
                    }
                    else
                    {
                        AvatarInfomation._playerPrefab = (GameObject)assetBundle.Load("player");
                    }
                }
                playerInstance = Object.Instantiate(AvatarInfomation._playerPrefab) as GameObject;

                // Only the first SkinnedMeshRenderer of each instance is used. An instance with
                // none makes [0] throw, which ends in the catch block.
                skinRenderer = playerInstance.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                bodyRenderer = bodyObj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                faceRenderer = headObj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                hairAllRenderer = hairObj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];

                // マテリアルの取得
                string assetName;
                Texture table = null;
                // The loop walks the seven body slots; GetMaterialIndex maps each slot to a
                // material of the body renderer for this player type.
                for (int i = 0; i < 7; i++)
                {
                    table = null;
                    int materialIndex = ((BodyPart)i).GetMaterialIndex(playerType);
					DebugTool.Log(i+"_material:"+materialIndex);
					// A negative index means this player type has no material for the part, so its
					// texture is skipped.
					if (materialIndex < 0)
                    {
                        continue;
                    }
                    // The part's name format receives design, colour and uniform number as
                    // arguments 0, 1 and 2. Each format uses whichever of these it needs.
                    assetName = string.Format(((BodyPart)i).GetNameFormat(playerType), bodyPartTextureDesign[i], bodyPartTextureColor[i], uniformNumber);
                    // Skin textures come from the SKIN_TEXTURE bundle named for the design index.
                    // A missing bundle or asset only logs a warning and leaves table null.
                    if (i == (int)BodyPart.Skin)    // skin肌用
                    {
						assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.SKIN_TEXTURE.GetLabel(),this.bodyPartTextureDesign[i]);

                        if (assetfileName != null)
                        {
                            if (downloader.IsTutorial())
                            {
                                table = (Texture2D)AssetBundleDownloader.Load(tutorialAssetBundle, assetName, typeof(Texture2D));
                            }
                            else
                            {
                                assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(assetfileName);
                                table = (Texture2D)assetBundle.Load(assetName);
                            }
                            if (table == null)
                            {
                                DebugTool.LogWarning("skinAssetName=" + assetName);
                            }
                        }
                        else
                        {
                            DebugTool.LogWarning("skinAssetName=" + bodyPartTextureDesign[i]);
                        }
                    }
                    else if (i != (int)BodyPart.Number)
                    {
                        // A texture supplied through SetInfomation wins. Otherwise the item data
                        // for part, player type, design and colour supplies the texture.
                        if (bodyTextureArray[i] != null)
                        {
                            table = bodyTextureArray[i];
                        }
                        else
                        {
                            ItemData data = ItemDataManager.GetAvatarItemData((BodyPart)i, playerType, bodyPartTextureDesign[i], bodyPartTextureColor[i]);
                            if (data != null)
                            {
                                table = data.LoadTexture();
                            }
                        }
                    }
                    else
                    {
                        // The Number texture is loaded from Resources through LoadTexture rather
                        // than from a bundle.
                        table = LoadTexture(assetName);
                    }
                    // A null table is still assigned, which clears that material's texture.
                    bodyRenderer.materials[materialIndex].mainTexture = table;
                }
                // 顔パーツ画像の設定
                if (face_all_id == 0)
                {
                    // Each of the six layers is loaded from Resources and blended onto the Base
                    // layer. A single missing layer makes MergeTexture return null.
                    Texture[] pList = new Texture[facePartTexture.Length];
                    for (int i = 0; i < facePartTexture.Length; i++)
                    {
                        assetName = string.Format(((FacePart)i).GetNameFormat(), facePartTexture[i]);
                        pList[i] = LoadTexture(assetName);
                    }
                    table = MergeTexture(pList);
                }
                else
                {
                    // For example, face_all_id 12 gives "face_all_0012". This name is loaded from
                    // the FACEALL_TEXTURE bundle chosen for that id.
                    string _fileName = string.Format("face_all_{0:d4}", face_all_id);
					assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.FACEALL_TEXTURE.GetLabel(),this.face_all_id);

                    if (assetfileName != null)
                    {
                        if (downloader.IsTutorial())
                        {
                            table = (Texture2D)AssetBundleDownloader.Load(tutorialAssetBundle, _fileName, typeof(Texture2D));
                        }
                        else
                        {
                            assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(assetfileName);
                            table = (Texture2D)assetBundle.Load(_fileName);
                        }
                        if (table == null)
                        {
                            DebugTool.LogWarning("faceAssetName=" + _fileName);
                        }
                    }
                    else
                    {
                        DebugTool.LogWarning("faceAssetName=" + face_all_id);
                    }

                    if (table == null)
                    {
                        DebugTool.LogWarning("_fileName=" + _fileName);
                    }
                }
                // Accessing .material gives the renderer its own material instance, so the shared
                // material asset is left unchanged.
                faceRenderer.material.mainTexture = table;
                
                // 髪画像の設定
                assetName = string.Format(HAIR_TEXTURE_NAME, hairTexture, hairColor);

                // The hair texture bundle is chosen by hairTexture alone, and the asset inside it
                // by both hairTexture and hairColor.
                assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_TEXTURE.GetLabel(),this.hairTexture);

                if(assetfileName != null)
                {
                    if (downloader.IsTutorial())
                    {
                        table = (Texture2D)AssetBundleDownloader.Load(tutorialAssetBundle, assetName, typeof(Texture2D));
                    }
                    else
                    {
                        assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(assetfileName);
                        table = (Texture2D)assetBundle.Load(assetName);
                    }
                }
                else
                {
                    DebugTool.LogWarning("hairAssetName=" + hairTexture);
                }

                hairAllRenderer.material.mainTexture = table;

                #endregion

                // skinRenderer must stay first, because MergeMesh keeps renderers[0] as the merged
                // renderer and destroys the objects of the others.
                SkinnedMeshRenderer[] resetRenderers =  new SkinnedMeshRenderer[] {
                                                                                    skinRenderer,
                                                                                    bodyRenderer,
                                                                                    faceRenderer,
                                                                                    hairAllRenderer
                                                                                  };
                foreach (SkinnedMeshRenderer current in resetRenderers)
                {
                    // Bones are rebound to the player skeleton before reparenting, so each part
                    // deforms with playerInstance's joints instead of its own model's.
                    ResetPartModel(playerInstance, current);
                    Utility.SetParent(playerInstance, current.gameObject);
                }

                // After merging, only the player instance's renderer remains. The leftover model
                // roots are then destroyed.
                MergeMesh(resetRenderers);
                // Unity's Destroy is deferred to the end of the frame. The locals are nulled so
                // later code cannot reuse them.
                Object.Destroy(bodyObj);
                Object.Destroy(headObj);
                Object.Destroy(hairObj);
                bodyObj = null;
                headObj = null;
                hairObj = null;
            }
            catch (System.Exception e)
            {
                // Any failure in loading, instantiating or merging ends here. Partial objects are
                // destroyed and playerInstance is set to null, so the method returns null.
                DebugTool.LogError("AvatarInfomation#Generate fail e=" + e + "\n" + this);
                if (bodyInstance != null)
                {
                    Object.Destroy(bodyInstance.transform.gameObject);
                    bodyInstance = null;
                }
                if (hairObj != null)
                {
                    Object.Destroy(hairObj);
                }
                if (headObj != null)
                {
                    Object.Destroy(headObj);
                }
                if (bodyObj != null)
                {
                    Object.Destroy(bodyObj);
                }
                if (playerInstance != null)
                {
                    Object.Destroy(playerInstance);
                    playerInstance = null;
                }
            }
            return playerInstance;
        }

        // レンダラーの統合
        private static void MergeMesh(SkinnedMeshRenderer[] renderers)
        {
            // Every submesh of every renderer becomes one CombineInstance, and materials are
            // appended in the same renderer order, so submesh and material indices stay aligned.
            List<CombineInstance> cList = new List<CombineInstance>();
            List<Material> mList = new List<Material>();
            List<Transform> bList = new List<Transform>();
            foreach (SkinnedMeshRenderer r in renderers)
            {
                // .materials returns the renderer's material instances, which still carry the
                // textures set in Generate.
                mList.AddRange(r.materials);
                for (int j = 0; j < r.sharedMesh.subMeshCount; j++)
                {
                    CombineInstance c = new CombineInstance();
                    c.mesh = r.sharedMesh;
                    c.subMeshIndex = j;
                    cList.Add(c);
                    bList.AddRange(r.bones);
                }
                // Destroying is deferred, so the loop can still read the later renderers' data.
                // renderers[0] is kept as the target.
                if (r != renderers[0])
                {
                    Object.Destroy(r.transform.gameObject);
                }
            }
            SkinnedMeshRenderer smr = renderers[0];
            smr.sharedMesh = new Mesh();
            // mergeSubMeshes is false, so each part keeps its own submesh and material.
            // useMatrices is false, so vertices stay in each mesh's own space, which the shared
            // skeleton then deforms.
            smr.sharedMesh.CombineMeshes(cList.ToArray(), false, false);
            smr.bones = bList.ToArray();
            smr.materials = mList.ToArray();
            smr.name = NAME_PACK;
        }

        // 髪・顔メッシュの設定
        private static SkinnedMeshRenderer SearchAndSetPart(SkinnedMeshRenderer[] renderers, string idntName, string useName, string defaultName)
        {
            // Among renderers whose names start with idntName (ordinal match), this keeps the one
            // named useName, falls back to defaultName, and removes all others. It returns null
            // when neither is found.
            SkinnedMeshRenderer defaultRenderer = null;
            SkinnedMeshRenderer useRenderer = null;
            foreach (SkinnedMeshRenderer r in renderers)
            {
                string name = r.name;
                if (name.StartsWith(idntName, System.StringComparison.Ordinal))
                {
                    if (name == useName)
                    {
                        useRenderer = r;
                    }
                    else if (name == defaultName)
                    {
                        defaultRenderer = r;
                    }
                    else
                    {
                        Object.Destroy(r.transform.gameObject);
                        // Because Destroy is deferred, SetActive(false) hides the object
                        // immediately for the rest of this frame.
                        r.gameObject.SetActive(false);
                    }
                }
            }
            if (useRenderer == null)
            {
                DebugTool.LogError("AvatarInfomation#SearchAndSetPart not found name=" + useName);
                if (defaultRenderer == null)
                {
                    DebugTool.LogError("AvatarInfomation#SearchAndSetPart not found defaultName=" + defaultName);
                }
                else
                {
                    useRenderer = defaultRenderer;
                    defaultRenderer = null;
                }
            }
            if (defaultRenderer != null)
            {
                Object.Destroy(defaultRenderer.transform.gameObject);
                defaultRenderer.gameObject.SetActive(false);
            }
            return useRenderer;
        }

        // テクスチャの合成
        private static Texture MergeTexture(Texture[] table)
        {
            // Layers after the first are blended onto layer 0 in array order, so later layers end
            // up on top. Every layer must be a readable Texture2D with at least as many pixels as
            // layer 0.
            if (table[0] == null)
            {
                return null;
            }
            Color[] pixels = ((Texture2D)table[0]).GetPixels();
            for (int i = 1; i < table.Length; i++)
            {
                Texture2D texture = (Texture2D)(table[i]);
                if (texture == null)
                {
                    return null;
                }
                Color[] size = texture.GetPixels();
                for (int j = 0; j < pixels.Length; j++)
                {
                    // Each overlay pixel is blended by its own alpha while the base alpha is kept.
                    // For example, a red base with alpha 1 under a black overlay with alpha 0.25
                    // becomes 75% red, still with alpha 1.
                    Color c = Color.Lerp(pixels[j], size[j], size[j].a);
                    c.a = pixels[j].a;
                    pixels[j] = c;
                }
            }
            // The result has layer 0's size and is a new texture that is not cached, so each call
            // allocates one.
            int x = table[0].width;
            int y = table[0].height;
            Texture2D newTexture = new Texture2D(x, y);
            newTexture.SetPixels(pixels);
            newTexture.Apply();
            return newTexture;
        }

        // テクスチャのロード
        private static Texture LoadTexture(string name)
        {
            // The name is appended directly to RESOURCE_TEXTURE_PATH, so the prefix must supply
            // any separator. A miss logs an error and returns null.
            string path = AvatarDefine.RESOURCE_TEXTURE_PATH + name;
            Texture table = Resources.Load(path) as Texture;
            if (table == null)
            {
                DebugTool.LogError("AvatarInfomation#LoadTexture not found path=" + path);
                return null;
            }
            return table;
        }

        // 部分モデルの再構築
        private static void ResetPartModel(GameObject avatar, SkinnedMeshRenderer part)
        {
            // Bones are matched to joints of the avatar's skeleton by name. A joint that is not
            // found is logged and stored as null, keeping the bone order of the part's mesh.
            Transform[] jointList = new Transform[part.bones.Length];
            for (int i = 0; i < part.bones.Length; i++)
            {
                string name = part.bones[i].name;
                Transform joint = GetJoint(avatar, name, false);
                if (joint == null)
                {
                    DebugTool.LogWarning("in " + part.name);
                }
                jointList[i] = joint;
            }
            part.bones = jointList;
            // The root bone is matched by name in the same way; if it is missing, it is set to
            // null after the warning.
            string rootName = part.rootBone.name;
            Transform root = GetJoint(avatar, rootName, false);
            if (root == null)
            {
                DebugTool.LogWarning("in " + part.name);
            }
            part.rootBone = root;
        }

        // 指定骨取得
        internal static Transform GetJoint(GameObject obj, string name, bool isCheck)
        {
            // The skeleton root is searched for by name under obj. When isCheck is true, missing
            // roots or joints return null without logging.
            if (obj == null)
            {
                return null;
            }
            GameObject root = Utility.SearchGameObjectInChildren(obj, AvatarDefine.SKELETON_ROOT, 1);
            if (root == null)
            {
                if (!isCheck)
                {
                    DebugTool.LogError("骨格ルートの[" + AvatarDefine.SKELETON_ROOT + "]が見つかりません. obj=" + ((obj.transform.parent != null) ? obj.transform.parent.gameObject : obj));
                }
                return null;
            }
            // A null name asks for the skeleton root itself.
            if (name == null)
            {
                return root.transform;
            }
            // The joint is searched only below the skeleton root, not anywhere else in obj's
            // hierarchy.
            Transform joint = Utility.SearchComponentInChildren<Transform>(root, name);
            if (joint == null)
            {
                if (!isCheck)
                {
                    if (obj.transform.parent != null)
                    {
                        DebugTool.LogError("間接が見つかりません. obj=" + obj.transform.parent.gameObject + " joint=" + name);
                    }
                    else
                    {
                        DebugTool.LogError("間接が見つかりません. obj=" + obj.gameObject + " joint=" + name);
                    }
                }
                return null;
            }
            return joint;
        }

        /// <summary>
        /// This is shared by all instances and filled on the first Generate call. After that the
        /// same prefab is used whether or not the tutorial bundle is active.
        /// </summary>
        public static GameObject _playerPrefab;
    }
}
