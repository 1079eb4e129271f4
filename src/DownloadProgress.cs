/*
 * Drives a loading screen that shows a rotating set of description images while an asset bundle
 * download runs, and opens or closes that screen as a prefab through static methods. Each Update
 * spins the corner circle, fills the green ball and writes the percentage from the shared loader's
 * progress, then advances a BGSTEP state machine. START grows the back panel and then the
 * description panel from zero scale, WAIT holds the page for WAITTIME seconds, OUT shrinks the
 * description and swaps to the next texture pair, and IN grows it again before returning to WAIT.
 * QUIT shrinks everything and restores the startup state.
 */
using UnityEngine;

public class DownloadProgress : MonoBehaviour
{
    /// <summary>
    /// Index of the last description texture, set in Awake to pTexBg.Length - 1, so OUT wraps
    /// texnum back to 0 after passing it.
    /// </summary>
    private int MAX_TEX;  // ステップOUTでテクスチャの数判定に使用

    public GameObject pBackBG;  // 後ろに表示されている黒背景
    public GameObject pDataLoadBar;  // データ読み込みバー
    public GameObject pDescriptionBG;  // それぞれの説明画像
    public GameObject pGrayBall;  // グレーの電球
    public PackedSprite pGreenBall;  // 緑色の電球
    public GameObject pLoadingCircle;  // 右下の円
    public Label pLoadProgress;  // ％を表示しているもの
    public GameObject pPageBG;  // 1/8の黒い背景
    public GameObject pPageNum;  // 1/8といった数表示
    public GameObject pTouchArea;  // タッチした時の判定を行う場所
    /// <summary>
    /// pTexPageNum is indexed with the same texnum, so it needs at least as many entries as this
    /// array.
    /// </summary>
    public Texture[] pTexBg;  // 説明画像のテクスチャ
    public Texture[] pTexPageNum;  // ページ数表示のテクスチャ

    private int texnum = 0;  // テクスチャの位置を示す

    // BGの動きで必要
    private float wait_time = 0;  // ウエイト時間を計るもの
    private float WAITTIME = 4;  // ウエイト時間管理
    /// <summary>
    /// Panels grow or shrink at full size divided by SPEED per second, so a full open or close
    /// takes about 0.2 seconds; the back panel, for example, moves at 914 / 0.2 = 4570 units per
    /// second.
    /// </summary>
    private float SPEED = 0.2f;  // 拡大縮小にかかる秒数
    /// <summary>
    /// 360 / 0.7 gives a spin of about 514 degrees per second.
    /// </summary>
    private float CIRCLE_SPEED = 0.7f;  // 1周する秒数
    private float BACKBG_W = 914f;  // 横幅
    private float BACKBG_H = 571f;  // 縦幅
    private float DESCRIPTION_W = 900f;  // 横幅
    private float DESCRIPTION_H = 556f;  // 縦幅

    /// <summary>
    /// These hold the animated values between frames; the transforms are rebuilt from them each
    /// step rather than read back.
    /// </summary>
    private float back_x = 0;  // X座標を格納
    private float back_y = 0;  // Y座標を格納
    private float desc_x = 0;  // X座標を格納
    private float desc_y = 0;  // Y座標を格納
    private float circle_z = 0;  // 回転を格納
    private float bg_z = 1;  // Z方向のスケール

    // BG切り替えの管理
    private BGSTEP step = BGSTEP.START;
    private enum BGSTEP
    {
        START = 0,
        IN,
        WAIT,
        OUT,
        QUIT
    };

    private bool fDescription = false;  // 画面内に内容があるか？
    /// <summary>
    /// Shared across instances: OpenDownloadingDialog sets it, CloseDownloadingDialog clears it,
    /// and IsOpenDownloadingDialog reports whether it is set.
    /// </summary>
    private static GameObject downloadingDialog  = null;

    private static readonly string DOWNLOADING_DIALOG = "CrossOver/DownloadProgress";

    public void Awake()
    {
        // Zero scale on x and y keeps both panels invisible until START grows them, and matches
        // the zero starting values of the stored animation fields.
        pBackBG.gameObject.transform.localScale = new Vector3(back_x,back_y,bg_z);
        pDescriptionBG.gameObject.transform.localScale = new Vector3(desc_x,desc_y,bg_z);
        pTouchArea.SetActive(false);
        pLoadProgress.text = "00";
        pLoadProgress.SetVisible(false);  // 最初は表示しない
        // An empty pTexBg gives -1 here.
        MAX_TEX = pTexBg.Length - 1;
    }

    public void Update()
    {
        float delta = Time.deltaTime;
        LoadCircleRotate();
        GreenBallGage();
        // The value is truncated, not rounded: progress 0.456 becomes 45.6 and shows as "45%".
        int _progress = (int)LoadProgress();
        pLoadProgress.text = _progress.ToString() + "%";

        // BGの表示切り替え処理～後始末
        switch (step)
        {
            case BGSTEP.START:
                if (!pBackBG.activeSelf)
                {
                    pBackBG.SetActive(true);
                }
                if (!pDescriptionBG.activeSelf)
                {
                    pDescriptionBG.SetActive(true);
                }
                // The && short-circuits, so the description panel only starts growing on frames
                // after the back panel reports full size; after that the accessories appear and
                // the cycle enters WAIT.
                if(BackBgINorOut(pBackBG, BACKBG_W, BACKBG_H, true)
                    && DescriptionINorOut(pDescriptionBG, DESCRIPTION_W, DESCRIPTION_H, true))
                    {
                        AccessoriesSetActive(true);
                        step = BGSTEP.WAIT;
                    }
            break;
            case BGSTEP.IN:
                if(DescriptionINorOut(pDescriptionBG, DESCRIPTION_W, DESCRIPTION_H, true))
                {
                    pTouchArea.SetActive(true);
                    step = BGSTEP.WAIT;
                }
            break;
            case BGSTEP.WAIT:
                // Accumulates frame time; with WAITTIME 4 a page stays fully shown for four
                // seconds unless OnButtonClickArea cuts it short.
                wait_time += delta * 1.0f;
                if(wait_time >= WAITTIME)
                {
                    wait_time = 0;
                    pTouchArea.SetActive(false);
                    step = BGSTEP.OUT;
                }
            break;
            case BGSTEP.OUT:
                // The page's textures are swapped only after the description has fully shrunk to
                // zero, so the change is never seen mid-animation.
                if(DescriptionINorOut(pDescriptionBG, 0, 0, false))
                {
                    texnum++;
                    if(texnum > MAX_TEX)
                    {
                        texnum = 0;
                    }
                    pDescriptionBG.renderer.material.mainTexture = pTexBg[texnum];
                    pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
                    step = BGSTEP.IN;
                }
            break;
            case BGSTEP.QUIT:
                AccessoriesSetActive(false);
                // The return value is ignored: the description shrinks alongside the back panel
                // and both close in about 0.2 seconds, but only the back panel's completion ends
                // QUIT.
                DescriptionINorOut(pDescriptionBG, 0, 0, false);
                if(BackBgINorOut(pBackBG, 0, 0, false))
                {
                    // アプリ起動時と同じ状態に持っていく
                    pBackBG.SetActive(false);
                    pDescriptionBG.SetActive(false);
                    pTouchArea.SetActive(false);
                    fDescription = false;
                    // Resetting to the first texture pair makes the next opening start again from
                    // page one.
                    texnum = 0;
                    pDescriptionBG.renderer.material.mainTexture = pTexBg[texnum];
                    pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
                    DialogManager.Instance.SetObjectMarkNetworkAccessActive(true);
                    step = BGSTEP.START;
                }
            break;
        }
    }

    // 順次表示・非表示を担うBG達
    private bool DescriptionINorOut(GameObject bg, float rx, float ry, bool fio)
    {
        float delta = Time.deltaTime;

        // Exact float equality works because the steps below clamp the stored value to exactly rx
        // and ry on the frame they overshoot, and the next call then sees the match.
        if(bg.gameObject.transform.localScale.x == rx &&
           bg.gameObject.transform.localScale.y == ry)
        {
            return true;
        }

        // When fio is true the panel grows toward rx and ry; when it is false it shrinks toward
        // them. Width and height use different rates, so both axes reach the target together and
        // the aspect ratio holds during the animation.
        if(fio)
        {
            desc_x += delta * (DESCRIPTION_W / SPEED);
            desc_y += delta * (DESCRIPTION_H / SPEED);
            if(desc_x >= rx)
            {
                desc_x = rx;
            }
            if(desc_y >= ry)
            {
                desc_y = ry;
            }
        }
        else
        {
            desc_x -= delta * (DESCRIPTION_W / SPEED);
            desc_y -= delta * (DESCRIPTION_H / SPEED);
            if(desc_x <= rx)
            {
                desc_x = rx;
            }
            if(desc_y <= ry)
            {
                desc_y = ry;
            }
        }

        bg.gameObject.transform.localScale = new Vector3(desc_x, desc_y, bg_z);
        // Completion is only reported on the following call, so finishing costs one extra frame
        // after the target is reached.
        return false;
    }

    /// <summary>
    /// This works the same way as DescriptionINorOut, but for the back panel, with its own back_x
    /// and back_y fields and a 914x571 full size.
    /// </summary>
    private bool BackBgINorOut(GameObject bg, float rx, float ry, bool fio)
    {
        float delta = Time.deltaTime;

        // 目標サイズに達していれば完了
        if(bg.gameObject.transform.localScale.x == rx &&
           bg.gameObject.transform.localScale.y == ry)
        {
            return true;
        }

        if(fio)
        {
            back_x += delta * (BACKBG_W / SPEED);
            back_y += delta * (BACKBG_H / SPEED);
            if(back_x >= rx)
            {
                back_x = rx;
            }
            if(back_y >= ry)
            {
                back_y = ry;
            }
        }
        else
        {
            back_x -= delta * (BACKBG_W / SPEED);
            back_y -= delta * (BACKBG_H / SPEED);
            if(back_x <= rx)
            {
                back_x = rx;
            }
            if(back_y <= ry)
            {
                back_y = ry;
            }
        }

        bg.gameObject.transform.localScale = new Vector3(back_x, back_y, bg_z);
        return false;
    }

    // 右下の円を回す担当
    private void LoadCircleRotate()
    {
        float delta = Time.deltaTime;
        if(pLoadingCircle.activeSelf == true)
        {
            circle_z -= delta * (360.0f / CIRCLE_SPEED);

            // Wrapping at -360 keeps the angle bounded without a visible jump, since -360 and 0
            // are the same rotation.
            if(circle_z <= -360)
            {
                circle_z = 0.0f;
            }

            pLoadingCircle.gameObject.transform.eulerAngles = new Vector3(0, 180, circle_z);
        }
    }

    // 球体ゲージにロード率を貯める
    private void GreenBallGage()
    {
        // Example: progress 0.5 gives a UV rect of height 0.5, a sprite size of 74x37 and a y
        // offset of 29.
        if(pGreenBall != null)
        {
            AssetBundleLoader AB = AssetBundleLoader.Instance;
            pGreenBall.SetUVs(new Rect(0, 0, 1, 1*AB.meter.progress));
            pGreenBall.UpdateUVs();

            // UVに合わせてサイズも変える
            pGreenBall.SetSize(74, 74*AB.meter.progress);

            pGreenBall.SetOffset
                (new Vector3(0, 58*AB.meter.progress, 0));  // 最大x58
        }
    }

    // スキップボタン処理
    private void OnButtonClickArea()
    {
        // This has the same effect as the WAIT timeout: it hides the touch area, clears the timer
        // so the next WAIT starts from zero, and begins closing the current page.
        pTouchArea.SetActive(false);
        wait_time = 0;
        step = BGSTEP.OUT;
    }

    // ビジー時のローディング率を取得する
    private float LoadProgress()
    {
        AssetBundleLoader AB = AssetBundleLoader.Instance;
        // Multiplying by 100 turns the meter's fraction into the percentage that Update displays.
        return AB.meter.progress * 100.0f;
    }

    private void AccessoriesSetActive(bool f_active)
    {
        // START turns all of these on together once the panels are open, and QUIT turns them off.
        pDataLoadBar.SetActive(f_active);
        pGrayBall.SetActive(f_active);
        pGreenBall.gameObject.SetActive(f_active);
        pLoadingCircle.SetActive(f_active);
        pLoadProgress.SetVisible(f_active);
        pPageBG.SetActive(f_active);
        pPageNum.SetActive(f_active);
        pTouchArea.SetActive(f_active);
    }

    public static void OpenDownloadingDialog(float _z = 200.0f){
        downloadingDialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DOWNLOADING_DIALOG));
        // Only z is replaced by _z; x and y keep the prefab's own local position.
        var x = downloadingDialog.transform.localPosition.x;
        var y = downloadingDialog.transform.localPosition.y;
        downloadingDialog.transform.localPosition = new Vector3(x, y, _z);
    }

    // 表示中かどうかを返す
    public static bool IsOpenDownloadingDialog() {
        return downloadingDialog != null;
    }

    public static void CloseDownloadingDialog(){
        if(downloadingDialog != null) {
            Destroy(downloadingDialog);
            // Clearing the reference makes IsOpenDownloadingDialog return false at once, and a
            // second Close does nothing.
            downloadingDialog = null;
        }
    }
}
