/*
 * Runs a character-creation screen where the player avatar is rebuilt each time a face or body
 * part changes. Start must run first: it loads the avatar prefab and the barcode part lists,
 * creates the person and uniform data, and switches into barcode mode. The scene has two modes
 * that share personData. Normal mode edits numeric part IDs through text fields. Barcode mode
 * steps through per-category part lists. Both paths end in MakeCharactor, which pushes the data to
 * playerObject and regenerates it. Separately, Update spins the model about the Y axis while the
 * mouse drags horizontally from inside objArea.
 */
using UnityEngine;
using PlayerAvatar;
using System;

public class CharaMakeScene : MonoBehaviour
{
    // アバターコントローラー
    public PlayerAvatarController playerObject;

    // キャラ作成パラメーター
    private PersonAvatarInfomation personData;

    // コスチューム
    private UniformAvatarInfomation uniformData;

    // UI部品
    public TextField FieldSkin;
    public TextField FieldHairShape;
    public TextField FieldHairColor;
    public TextField FieldFaceShape;
    public TextField FieldWrinkle;
    public TextField FieldEye;
    public TextField FieldEyebrow;
    public TextField FieldMouth;
    public TextField FieldBeard;


    // ドラッグ関係
    public Camera mCamera;                      // 描画に使用するカメラ
    /// <summary>
    /// Renderer of objArea; its world-space bounds are the hit test that decides whether a mouse
    /// press starts a drag.
    /// </summary>
    private Renderer mRenderer;                    // オブジェクトのレンダラ

    /// <summary>
    /// Marker object whose renderer bounds define the clickable drag area, and whose z position
    /// sets the depth at which clicks are projected into the world.
    /// </summary>
    public GameObject objArea;				    // タッチした対象のエリア印

    /// <summary>
    /// True from a press inside objArea until the left button is released; while set, Update only
    /// rotates and skips the new-press check.
    /// </summary>
    private bool isPress;				// オブジェクトのドラッグフラグ
    /// <summary>
    /// Holds the mouse position of the previous frame during a drag, so each frame's rotation is
    /// the movement since the last frame.
    /// </summary>
    private Vector3 pressStartPos;						// 操作開始時のオブジェクト、スクリーン座標

    /// <summary>
    /// Accumulated Y rotation in degrees, one degree per pixel of horizontal mouse travel; it is
    /// never reset, so the model keeps its angle between drags.
    /// </summary>
    private float rotY = 0;
    // ドラッグ関係

    // カメラ関係
    public Camera normalCamera;
    /// <summary>
    /// Only one of normalCamera and zoomCamera is active at a time; Start activates zoomCamera and
    /// OnClickChangeCameraButton swaps them.
    /// </summary>
    public Camera zoomCamera;

    // カメラ関係


    // バーコード
    private bool isBarcode;

    /// <summary>
    /// Part lists per category, filled once in Start; each entry's parts_id becomes the matching
    /// personData ID in barcode mode.
    /// </summary>
    private BarcodePartsData[] barcode_skin_list;
    private BarcodePartsData[] barcode_hair_shape_list;
    private BarcodePartsData[] barcode_face_shape_list;
    private BarcodePartsData[] barcode_wrinkle_list;
    private BarcodePartsData[] barcode_eye_list;
    private BarcodePartsData[] barcode_eyebrow_list;
    private BarcodePartsData[] barcode_mouth_list;
    private BarcodePartsData[] barcode_beard_list;


    /// <summary>
    /// Current position in each part list, starting at 0; SetBarcodeParts keeps each within 0 to
    /// Length-1 by wrapping.
    /// </summary>
    private int barcode_skin_index;
    private int barcode_hair_shape_index;
    private int barcode_face_shape_index;
    private int barcode_wrinkle_index;
    private int barcode_eye_index;
    private int barcode_eyebrow_index;
    private int barcode_mouth_index;
    private int barcode_beard_index;

    /// <summary>
    /// UI groups for the two modes; OnClickChangeMode shows exactly one of them.
    /// </summary>
    public GameObject partsNormal;
    public GameObject partsBarcode;

    /// <summary>
    /// Needs at least eight labels, filled in the order skin, hair, face, wrinkle, eye, eyebrow,
    /// mouth, beard by UpdateBarcodeAvatar.
    /// </summary>
    public Label[] labelBarcodeParts;



    // プロトタイプ
    public void Awake()
    {
    }


    // プロトタイプ
    public void Start()
    {
        DebugTool.Log("#CharaMakeScene.Start");


        // バンドルロード
        AssetBundle bundle = null;
        AssetBundleLoader abLoader = AssetBundleLoader.Instance;

        // Loads the player bundle and hands its "playermodel" prefab to AvatarController before
        // the bundle is unloaded below.
        bundle = abLoader.LoadAssetBundleFromLocal(AssetBundleData.Type.PLAYER.GetLabel());
        PlayerAvatar.AvatarController.SetupPrefab((AssetBundleDownloader.Load(bundle, "playermodel", typeof(GameObject)) as GameObject));
        PlayerAvatar.AvatarController.InitialCheck();

        // The bundle is unloaded only after SetupPrefab and InitialCheck have run on the loaded
        // prefab.
        AssetBundleLoader.UnLoadCurrentAssetBundle();
        bundle = null;

        // Skin, hair, face, wrinkle, eye, eyebrow, mouth and beard lists are read here.
        // UpdateBarcodeAvatar and SetBarcodeParts index them, so this has to happen before
        // OnClickChangeMode at the end of Start.
        barcode_skin_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Skin);
        barcode_hair_shape_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Hair);
        barcode_face_shape_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Face);
        barcode_wrinkle_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Wrinkle);
        barcode_eye_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eye);
        barcode_eyebrow_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eyebrow);
        barcode_mouth_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Mouth);
        barcode_beard_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Bread);

        // Same activation as the first branch of OnClickChangeCameraButton, so the scene opens on
        // the zoom camera.
        GameStateManager.DeactivateChildren( normalCamera.gameObject, false);
        GameStateManager.DeactivateChildren( zoomCamera.gameObject, true);

        normalCamera.gameObject.SetActiveRecursively(false);
        zoomCamera.gameObject.SetActiveRecursively(true);

        // Cached once; Update reads its bounds on every press.
        mRenderer = (Renderer)objArea.GetComponent("Renderer");

        // Fresh data objects hold the defaults until barcode mode overwrites the person IDs.
        personData = new PersonAvatarInfomation();
        uniformData = new UniformAvatarInfomation();

        uniformData.shoes_color_id = 5;

        // Set to false because OnClickChangeMode flips it, so the scene starts in barcode mode and
        // builds the first avatar from the first entry of each list.
        isBarcode = false;

        OnClickChangeMode();
    }

    public void Update()
    {
        //----------------
        // ドラッグ操作
        //----------------

        if (isPress == true )
        {
            // Releasing the button ends the drag and returns at once, so the same frame cannot
            // also start a new press.
            if (Input.GetMouseButtonUp (0))		// ドラッグ終了
            {
                isPress = false;
                return;
            }

            // Horizontal movement since last frame. For example, moving from x=100 to x=130 adds
            // 30 to rotY and turns the model 30 degrees; leftward movement subtracts.
            float dim = Input.mousePosition.x - pressStartPos.x;

            if( dim != 0)
            {
                rotY += dim;
                playerObject.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, rotY, 0));
            }

            // Re-anchors the start point so the next frame measures only new movement instead of
            // adding up the whole drag again.
            pressStartPos = Input.mousePosition;

            return;
        }
        
        if( Input.GetMouseButtonDown (0))		// オブジェクトがクリックされたか判定、クリックされた座標を格納
        {	    
            Vector3 clickPos = Input.mousePosition;
            // ScreenToWorldPoint uses z as the depth from mCamera, so clicks are projected at
            // objArea's depth before the bounds test.
            clickPos.z = objArea.transform.position.z;
            Vector3 clickPosInWorld = mCamera.ScreenToWorldPoint(clickPos);
            // マウスのスクリーン座標をワールド座標に変換する。
            if( mRenderer.bounds.Contains( clickPosInWorld ) == true )	// オブジェクトがドラッグされたかどうか判定
            {
                isPress = true;
                pressStartPos = clickPos;		// オブジェクト操作開始時に、オブジェクトの傾き、画面のタッチ位置を記憶する。
            }
        }
    }

    //--------------
    // クリックイベント
    //--------------

    // カメラ変更
    public void OnClickChangeCameraButton()
    {
        // Whichever camera is active now is turned off and the other turned on. Children are
        // toggled through GameStateManager first, and then each whole hierarchy.
        if( normalCamera.gameObject.active == true)
        {
            GameStateManager.DeactivateChildren( normalCamera.gameObject, false);
            GameStateManager.DeactivateChildren( zoomCamera.gameObject, true);

            normalCamera.gameObject.SetActiveRecursively(false);
            zoomCamera.gameObject.SetActiveRecursively(true);
        }
        else
        {
            GameStateManager.DeactivateChildren( normalCamera.gameObject, true);
            GameStateManager.DeactivateChildren( zoomCamera.gameObject, false);

            normalCamera.gameObject.SetActiveRecursively(true);
            zoomCamera.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Works only in normal mode. It raises the hair shape ID by one with no upper bound, shows it
    /// in its field and rebuilds the avatar.
    /// </summary>
    public void OnClickChangeHairButton()
    {
        if (isBarcode == false)
        {
            personData.hair_shape_id++;
            FieldHairShape.Text = personData.hair_shape_id.ToString();
            MakeCharactor();
        }
    }

    // バーコードとイベントの共通処理
    public void OnClickChangeMode()
    {
        // Each call toggles the mode. In barcode mode the list selections overwrite personData. In
        // normal mode the fields are refilled from personData, so IDs chosen in barcode mode carry
        // over as the starting values for manual editing.
        isBarcode = !isBarcode;

        if (isBarcode == true)
        {
            GameStateManager.DeactivateChildren( partsNormal.gameObject, false);
            GameStateManager.DeactivateChildren( partsBarcode.gameObject, true);

            partsNormal.SetActiveRecursively(false);
            partsBarcode.SetActiveRecursively(true);

            // Copies the current list selections into personData and rebuilds the avatar.
            UpdateBarcodeAvatar();
        }
        else
        {
            GameStateManager.DeactivateChildren( partsBarcode.gameObject, false);
            GameStateManager.DeactivateChildren( partsNormal.gameObject, true);

            partsBarcode.SetActiveRecursively(false);
            partsNormal.SetActiveRecursively(true);

            // Refreshes every field from personData so the text matches the model about to be
            // built.
            FieldSkin.Text = personData.skin_id.ToString();
	        FieldHairShape.Text = personData.hair_shape_id.ToString();
	        FieldHairColor.Text = personData.hair_color_id.ToString();
    	    FieldFaceShape.Text = personData.face_shape_id.ToString();
	        FieldWrinkle.Text = personData.wrinkle_id.ToString();
	        FieldEye.Text = personData.eye_id.ToString();
	        FieldEyebrow.Text = personData.eyebrow_id.ToString();
	        FieldMouth.Text = personData.mouth_id.ToString();
	        FieldBeard.Text = personData.beard_id.ToString();

            MakeCharactor();
        }
    }

    //--------------
    // アバター生成イベント
    //--------------

    // アバター生成
    public bool MakeCharactor()
    {
        DebugTool.Log("MakeCharactor");

        // Person and uniform data are handed over before Generate, which builds the model from
        // them.
        playerObject.Infomation.SetInfomation(personData);
        playerObject.Infomation.SetInfomation(uniformData, null);
        playerObject.Generate();

        // Puts the rebuilt model back at the world origin after each Generate; rotation is left as
        // Update set it.
        playerObject.gameObject.transform.position = new Vector3(0, 0, 0);

        return true;
    }

    // プロパティの変更イベント
    public void OnInputSkinID()
    {
        // Empty text and text that Double.TryParse rejects are ignored, so personData keeps its
        // old value. The avatar is rebuilt only when the parsed ID differs from the stored one.
        // Because of this, writing the same value back into the field, as OnClickChangeMode does,
        // causes no extra Generate.
        string text = FieldSkin.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.skin_id != data)
        {
            personData.skin_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same check-then-rebuild flow as OnInputSkinID, for hair_shape_id.
    /// </summary>
    public void OnInputHairShapeID()
    {
        string text = FieldHairShape.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.hair_shape_id != data)
        {
            personData.hair_shape_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for hair_color_id, which barcode mode always resets to 0.
    /// </summary>
    public void OnInputHairColorID()
    {
        string text = FieldHairColor.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.hair_color_id != data)
        {
            personData.hair_color_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for face_shape_id.
    /// </summary>
    public void OnInputFaceShapeID()
    {
        string text = FieldFaceShape.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.face_shape_id != data)
        {
            personData.face_shape_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for wrinkle_id.
    /// </summary>
    public void OnInputWrinkleID()
    {
        string text = FieldWrinkle.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.wrinkle_id != data)
        {
            personData.wrinkle_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for eye_id.
    /// </summary>
    public void OnInputEyeID()
    {
        string text = FieldEye.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.eye_id != data)
        {
            personData.eye_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for eyebrow_id.
    /// </summary>
    public void OnInputEyebrowID()
    {
        string text = FieldEyebrow.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.eyebrow_id != data)
        {
            personData.eyebrow_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for mouth_id.
    /// </summary>
    public void OnInputMouthID()
    {
        string text = FieldMouth.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.mouth_id != data)
        {
            personData.mouth_id = data;
            MakeCharactor();
        }
    }
    /// <summary>
    /// Same flow as OnInputSkinID, for beard_id.
    /// </summary>
    public void OnInputBeardID()
    {
        string text = FieldBeard.Text;

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        double dummy;
        if (!Double.TryParse(text, System.Globalization.NumberStyles.Any, null, out dummy))
        {
            return;
        }

        int data = int.Parse(text);

        if (personData.beard_id != data)
        {
            personData.beard_id = data;
            MakeCharactor();
        }
    }

    /// <summary>
    /// Reads the selected entry of each list by its stored index. It writes the parts_id into one
    /// label and one personData field per category, then rebuilds the avatar. Both
    /// OnClickChangeMode and SetBarcodeParts call it.
    /// </summary>
    public void UpdateBarcodeAvatar()
    {
        DebugTool.Log("#CharaMakeScene.UpdateBarcodeAvatar"+barcode_skin_list.Length);

        // If the skin list is empty, the label shows 0 instead of indexing the list.
        labelBarcodeParts[0].Text = "Skin:" + ((barcode_skin_list.Length > 0) ? barcode_skin_list[barcode_skin_index].parts_id : 0).ToString();
        labelBarcodeParts[1].Text = "Hair:" + barcode_hair_shape_list[barcode_hair_shape_index].parts_id.ToString();
        labelBarcodeParts[2].Text = "Face:" + barcode_face_shape_list[barcode_face_shape_index].parts_id.ToString();
        labelBarcodeParts[3].Text = "Wrinkle:" + barcode_wrinkle_list[barcode_wrinkle_index].parts_id.ToString();
        labelBarcodeParts[4].Text = "Eye:" + barcode_eye_list[barcode_eye_index].parts_id.ToString();
        labelBarcodeParts[5].Text = "Eyebrow:" + barcode_eyebrow_list[barcode_eyebrow_index].parts_id.ToString();
        labelBarcodeParts[6].Text = "Mouth:" + barcode_mouth_list[barcode_mouth_index].parts_id.ToString();
        labelBarcodeParts[7].Text = "Break:" + barcode_beard_list[barcode_beard_index].parts_id.ToString();

        // Skin falls back to ID 0 when its list is empty, matching the label above.
        personData.skin_id = (barcode_skin_list.Length > 0) ? barcode_skin_list[barcode_skin_index].parts_id : 0;
        personData.hair_shape_id = barcode_hair_shape_list[barcode_hair_shape_index].parts_id;
        // Barcode mode fixes hair colour at 0 and makes the hair texture ID match the hair shape
        // ID.
        personData.hair_color_id = 0;
        personData.hair_texture_id = personData.hair_shape_id;
        personData.face_shape_id = barcode_face_shape_list[barcode_face_shape_index].parts_id;
        personData.wrinkle_id = barcode_wrinkle_list[barcode_wrinkle_index].parts_id;
        personData.eye_id = barcode_eye_list[barcode_eye_index].parts_id;
        personData.eyebrow_id = barcode_eyebrow_list[barcode_eyebrow_index].parts_id;
        personData.mouth_id = barcode_mouth_list[barcode_mouth_index].parts_id;
        personData.beard_id = barcode_beard_list[barcode_beard_index].parts_id;

        MakeCharactor();
    }

    /// <summary>
    /// Moves one category's index by +1 or -1, wraps it at both ends and refreshes the whole
    /// barcode avatar. With a list of length 4, stepping up from 3 gives 0 and stepping down from 0
    /// gives 3.
    /// </summary>
    void SetBarcodeParts(BarcodePartsData.Type _type, bool _inc)
    {
        int cnt = _inc ? 1 : -1;

        switch (_type)
        {
            // The skin buttons pass Type.None, and this case moves barcode_skin_index.
            case BarcodePartsData.Type.None:
                barcode_skin_index += cnt;

                if (barcode_skin_index < 0)
                {
                    barcode_skin_index = barcode_skin_list.Length - 1;
                }
                else if (barcode_skin_index >= barcode_skin_list.Length)
                {
                    barcode_skin_index = 0;
                }
                break;

            case BarcodePartsData.Type.Hair:
                barcode_hair_shape_index += cnt;

                if (barcode_hair_shape_index < 0)
                {
                    barcode_hair_shape_index = barcode_hair_shape_list.Length - 1;
                }
                else if (barcode_hair_shape_index >= barcode_hair_shape_list.Length)
                {
                    barcode_hair_shape_index = 0;
                }
                break;

            case BarcodePartsData.Type.Face:
                barcode_face_shape_index += cnt;

                if (barcode_face_shape_index < 0)
                {
                    barcode_face_shape_index = barcode_face_shape_list.Length - 1;
                }
                else if (barcode_face_shape_index >= barcode_face_shape_list.Length)
                {
                    barcode_face_shape_index = 0;
                }
                break;

            case BarcodePartsData.Type.Wrinkle:
                barcode_wrinkle_index += cnt;

                if (barcode_wrinkle_index < 0)
                {
                    barcode_wrinkle_index = barcode_wrinkle_list.Length - 1;
                }
                else if (barcode_wrinkle_index >= barcode_wrinkle_list.Length)
                {
                    barcode_wrinkle_index = 0;
                }
                break;

            case BarcodePartsData.Type.Eye:
                barcode_eye_index += cnt;

                if (barcode_eye_index < 0)
                {
                    barcode_eye_index = barcode_eye_list.Length - 1;
                }
                else if (barcode_eye_index >= barcode_eye_list.Length)
                {
                    barcode_eye_index = 0;
                }
                break;

            case BarcodePartsData.Type.Eyebrow:
                barcode_eyebrow_index += cnt;

                if (barcode_eyebrow_index < 0)
                {
                    barcode_eyebrow_index = barcode_eyebrow_list.Length - 1;
                }
                else if (barcode_eyebrow_index >= barcode_eyebrow_list.Length)
                {
                    barcode_eyebrow_index = 0;
                }
                break;

            case BarcodePartsData.Type.Mouth:
                barcode_mouth_index += cnt;

                if (barcode_mouth_index < 0)
                {
                    barcode_mouth_index = barcode_mouth_list.Length - 1;
                }
                else if (barcode_mouth_index >= barcode_mouth_list.Length)
                {
                    barcode_mouth_index = 0;
                }
                break;

            // The beard buttons pass Type.Bread, and this case moves barcode_beard_index.
            case BarcodePartsData.Type.Bread:
                barcode_beard_index += cnt;

                if (barcode_beard_index < 0)
                {
                    barcode_beard_index = barcode_beard_list.Length - 1;
                }
                else if (barcode_beard_index >= barcode_beard_list.Length)
                {
                    barcode_beard_index = 0;
                }
                break;
        }

        // Runs for every type, including ones with no case above, so the labels and avatar are
        // refreshed even when no index moved.
        UpdateBarcodeAvatar();
    }

    /// <summary>
    /// Each category has an _Inc and _Dec button handler that only forwards its type and direction
    /// to SetBarcodeParts.
    /// </summary>
    public void OnClickBarcodeSkin_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.None, true);
    }
    public void OnClickBarcodeSkin_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.None, false);
    }
    public void OnClickBarcodeHair_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Hair, true);
    }
    public void OnClickBarcodeHair_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Hair, false);
    }
    public void OnClickBarcodeFace_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Face, true);
    }
    public void OnClickBarcodeFace_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Face, false);
    }
    public void OnClickBarcodeWrinkle_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Wrinkle, true);
    }
    public void OnClickBarcodeWrinkle_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Wrinkle, false);
    }
    public void OnClickBarcodeEye_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Eye, true);
    }
    public void OnClickBarcodeEye_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Eye, false);
    }
    public void OnClickBarcodeEyebrow_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Eyebrow, true);
    }
    public void OnClickBarcodeEyebrow_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Eyebrow, false);
    }
    public void OnClickBarcodeMouth_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Mouth, true);
    }
    public void OnClickBarcodeMouth_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Mouth, false);
    }
    public void OnClickBarcodeBread_Inc()
    {
        SetBarcodeParts(BarcodePartsData.Type.Bread, true);
    }
    public void OnClickBarcodeBread_Dec()
    {
        SetBarcodeParts(BarcodePartsData.Type.Bread, false);
    }
}
