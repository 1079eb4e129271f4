/*
 * Sets up the attached camera as an orthographic clipping camera whose viewport covers one
 * rectangle of the UI screen. The camera is placed at a center point plus centerOffset, its
 * orthographic size is set from area, and area and center are turned into a normalized viewport
 * rect. Start applies this once unless setUpdateSetting(true) was called first. UpdateSetting can
 * be called again with an explicit center to move the clip region.
 */
using UnityEngine;
using System.Collections;

// -----------------------------------------
// クラス GuiCameraClipController
// -----------------------------------------
[RequireComponent( typeof(Camera) )]
[ExecuteInEditMode]
[AddComponentMenu("GUI/Misc/GuiCameraClipController")]
public class GuiCameraClipController : MonoBehaviour
{
	/// <summary>
	/// Holds a center point passed to UpdateSetting; when given, it replaces the center object's
	/// position.
	/// </summary>
	public class CenterPosition
	{
		public float x;
		public float y;
		public float z;
		public CenterPosition()
		{
			x = 0f;
			y = 0f;
			z = 0f;
		}
		public CenterPosition(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}
	}
	public GameObject         centerObject     = null;               // 画面中心オブジェクト
	public Vector3            centerOffset     = new Vector3(0f, 0f, -300f);
	public float              depth            = 0f;
	public Vector2            area             = Vector2.zero;       // クリッピング範囲 (項目リストなど縦横比固定の場合に使用)
	public LayerMask          cullingMask      = 0;
    /// <summary>
    /// When true before Start runs, Start skips its own UpdateSetting call.
    /// </summary>
    private bool              m_bUpdateSetting = false;
    // Camera class
	private Camera            uiCamera         = null;

    public void setUpdateSetting(bool bUpdateSetting)
    {
        m_bUpdateSetting = bUpdateSetting;
    }
    public bool getUpdateSetting()
    {
        return m_bUpdateSetting;
    }


    // -----------------------------------------
    // Start関数
    // -----------------------------------------
    public virtual void Start()
    {
        if (!m_bUpdateSetting)
        {
            UpdateSetting();
        }
        DebugTool.Log(" area =  " + area);
        DebugTool.Log("*****************GuiCameraClipController Start() End****************");
    }
    //セットアップ
    private IEnumerator SetUp()
    {
        yield return new WaitForSeconds(0.5f);
        UpdateSetting();
    }

    // -----------------------------------------
    // Update関数
    // -----------------------------------------
    public virtual void Update()
    {
    }
   
	public virtual void UpdateSetting(CenterPosition pCenterPosition = null)
	{
		Camera thisCamera = camera;

		if ( ( thisCamera == null )  ) {
			DebugTool.LogWarning( "GuiCameraClipController not found camera." );
			return;
		}

		// UIカメラ状例
		float scrW;
		float scrH;
		// Gives the UI camera and writes its screen size into scrW and scrH; without a camera no
		// viewport can be worked out, so the method stops.
		uiCamera = Utility.CalcUiCameraScreenSize( out scrW, out scrH );
		if ( (uiCamera == null) ) {
			return;
		}

		// 画面中心オブジェクトの座標
		Vector3 center = Vector3.zero;
		if ( centerObject != null ) {
			center = centerObject.transform.position;
		}
		// An explicit center overrides centerObject on all three axes; centerOffset is still added
		// afterwards.
		if ( pCenterPosition != null ) {
			center.x = pCenterPosition.x;
			center.y = pCenterPosition.y;
			center.z = pCenterPosition.z;
		}
		center += centerOffset;

		// 横:縦の比率
		const float VERTICAL_ASPECT_RATIO = 1.5f;

		// 画面縦横比
		float screenAspectRatio     = (float)Screen.width / (float)Screen.height;
		float screenVerticalAspect  = screenAspectRatio / VERTICAL_ASPECT_RATIO;
		float aspectBottomRightY    = area.y / 2.0f;

		float pre_center_x = center.x;
		float pre_center_y = center.y;
		float pre_area_x = area.x;
		float pre_area_y = area.y;

		DebugTool.Log( " area =  " + area );

		transform.position              = center;
		thisCamera.clearFlags           = CameraClearFlags.Nothing;					//初期化フラグ
		thisCamera.cullingMask          = cullingMask;
		thisCamera.orthographic         = true;										//正射影
		// Orthographic size is half the visible height, so area.y / 2 shows exactly area.y world
		// units across the clipped viewport's height.
		thisCamera.orthographicSize     = aspectBottomRightY;
		thisCamera.depth                = depth;

		// Viewport Rect設定
		float cameraW = pre_area_x / scrW;
		float cameraH = pre_area_y / scrH;
		// Viewport origin is bottom-left in 0..1 while center is measured from screen middle,
		// hence scrW / 2 + x - area.x / 2; e.g. scrW 640, x 0, area.x 320 gives x 0.25, width 0.5.
		float cameraX = (scrW / 2.0f + pre_center_x - pre_area_x / 2.0f) / scrW;
		float cameraY = (scrH / 2.0f + pre_center_y - pre_area_y / 2.0f) / scrH;
		Rect rect = new Rect( cameraX, cameraY, cameraW, cameraH );
		thisCamera.rect = rect;

        DebugTool.Log("GuiCameraClipController list pos=" + center + " rect=" + thisCamera.rect);
    }

    public void DebugLogCamInfo()
    {
        Camera thisCamera = camera;
        DebugTool.Log("camera position = " + thisCamera.transform.position.ToString());
        DebugTool.Log("camera rect =" + thisCamera.rect.ToString());
    }
    //カメラの位置を変更
    public void SetCamRect(float nx, float ny, float nw, float nh)
    {
        Camera thisCamera = camera;
        // Sets the viewport directly; a later UpdateSetting call recomputes and replaces it.
        thisCamera.rect = new Rect(nx, ny, nw, nh);
    }
} // クラス GuiCameraClipController
