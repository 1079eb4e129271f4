/*
 * Places its camera's viewport as a fixed-size box offset from the screen centre, recomputed every
 * frame so it follows changes in UI screen size. area_x and area_y give the box size, and pos_x
 * and pos_y give the offset of its centre, in the units Utility.CalcUiCameraScreenSize reports.
 */
using UnityEngine;


public class PlayerInformationCamera : MonoBehaviour
{
    public int isSet;
    public float area_x = 400;
    public float area_y = 240;
    public float pos_x = -230;
    public float pos_y = -50;

    // Use this for initialization
    void Awake()
    {
        isSet = 0;
    }

    void Start()
    {
        UpdateSetting();
    }

    void Update()
    {
        UpdateSetting();
    }

    public void UpdateSetting()
    {
        float _screen_width;
        float _screen_height;
        Rect rect = camera.rect;

        Camera _ui_camera = Utility.CalcUiCameraScreenSize(out _screen_width, out _screen_height);
        // Without a UI camera the viewport keeps its previous rect.
        if (null == _ui_camera)
        {
            return;
        }

        // With a 960 by 640 screen and the defaults: width 400/960 ≈ 0.417, height 240/640 =
        // 0.375, left (480 - 230 - 200)/960 ≈ 0.052, bottom (320 - 50 - 120)/640 ≈ 0.234.
        float _area_x = area_x / _screen_width;
        float _area_y = area_y / _screen_height;
        float _pos_x = (_screen_width / 2 + pos_x - (area_x / 2)) / _screen_width;
        float _pos_y = (_screen_height / 2 + pos_y - (area_y / 2)) / _screen_height;

        this.camera.rect = new Rect(_pos_x, _pos_y, _area_x, _area_y);
    }
}
