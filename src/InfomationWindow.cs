/*
 * Builds a framed window from sprite parts, one per Part entry. Awake instantiates every part
 * under this object, and Start lays them out. UpdatePart moves a cursor from the top-left corner,
 * places each part by its center, and stretches the center and side strips so the pieces fill
 * windowWidth by windowHeight. The top row has a three-piece tab whose middle piece can stretch to
 * fit a tab label. An optional anchor object is placed just below the top row.
 */
using System;
using UnityEngine;

[AddComponentMenu("GUI/Parts/InfomationWindow")]
public class InfomationWindow : MonoBehaviour
{
    /// <summary>
    /// CreatePart pairs prefabList[i] with partList[i] by this order; Kind is the count of parts,
    /// not a part.
    /// </summary>
    public enum Part
    {
        TopLeftTabLeft,
        TopLeftTabCenter,
        TopLeftTabRight,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        Kind
    }

    public int windowWidth;
    public int windowHeight;
    /// <summary>
    /// Needs a prefab for every Part, in enum order.
    /// </summary>
    public AutoSpriteBase[] prefabList = new AutoSpriteBase[(int)Part.Kind];
    public AutoSpriteBase tabLabel;
    /// <summary>
    /// Shrinks the tab's middle piece by this much and shifts the tab label left by the same
    /// amount.
    /// </summary>
    public int tabPermitL = 0;
    public int tabOffsetY = 0;
    public Vector3 anchorMargin = new Vector3(0, 0, -0.1f);
    public GameObject anchorObject;

    private AutoSpriteBase[] partList = new AutoSpriteBase[(int)Part.Kind];

    public void Awake()
    {
        CreatePart();
    }

    public void Start()
    {
        UpdatePart();
    }

    private void CreatePart()
    {
        Transform myTransform = transform;
        for (int i = 0; i < partList.Length; ++i)
        {
            partList[i] = Instantiate(prefabList[i]) as AutoSpriteBase;
            partList[i].transform.parent = myTransform;
        }

        Utility.SetActiveAndLayerRecursively(gameObject, gameObject);
    }

    public void UpdatePart()
    {
        // Integer division: an odd windowWidth of 101 gives left -50 and top uses the same
        // truncation.
        float left = -windowWidth / 2;
        float top = windowHeight / 2;
        Vector3 basePos = new Vector3(left, top, 0.0f);
        Vector3 pos = basePos;

        // 各パーツの幅を調べておく
        float tileLW = partList[(int)Part.MiddleLeft].width;
        float tileRW = partList[(int)Part.MiddleRight].width;
        float tileTH = partList[(int)Part.TopCenter].height;
        float tileBH = partList[(int)Part.BottomCenter].height;

        // 残りサイズ
        float restH = windowHeight - tileTH - tileBH;
        if (restH < 0.0f)
        {
            DebugTool.LogWarning("InfomationWindow#UpdatePart wrong restH=" + restH);
            if (transform.parent != null)
            {
                DebugTool.LogWarning("InfomationWindow#UpdatePart parent=" + transform.parent.name);
            }
        }

        // 上部
        float restW;
        int no;
        // MyWindow 位置調整
        Vector3 MyStatuPosi = partList[0].transform.parent.transform.position;

        // ---------------------------------------------------------
        // 上部左側の尾部
        no = (int)Part.TopLeftTabLeft;
        // The cursor marks each part's top-left, so the part's center is half its width right and
        // half its height down; the cursor then advances by the width.
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 上部左側の尾部「履歴」
        no = (int)Part.TopLeftTabCenter;
        if (tabLabel != null)
        {
            // The tab's middle piece is the label width minus tabPermitL, never below zero; e.g.
            // width 80 with tabPermitL 10 gives 70.
            float w = System.Math.Max(tabLabel.width - tabPermitL, 0f); // 少し後ろに移動
            partList[no].Setup(w, partList[no].height);
            tabLabel.transform.position = MyStatuPosi + pos + (new Vector3(tabLabel.width, -tabLabel.height, 0) / 2) 
                + new Vector3(-tabPermitL, tabOffsetY, -0.1f);
        }

        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 上部左側の尾部同梱
        no = (int)Part.TopLeftTabRight;
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 上部中メイン
        no = (int)Part.TopCenter;
        // Top center fills what is left after the tab pieces and the right corner; e.g. width 400,
        // tabs 120, tileRW 20 gives 260.
        restW = windowWidth - (pos.x - basePos.x) - tileRW;
        partList[no].Setup(restW, partList[no].height);
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 上部右側
        no = (int)Part.TopRight;
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        // restW is reused for the middle and bottom center strips: full width minus both side
        // strip widths.
        restW = windowWidth - tileLW - tileRW;
        if (restW < 0.0f)
        {
            DebugTool.LogWarning("InfomationWindow#UpdatePart wrong restW=" + restW);
            if (transform.parent != null)
            {
                DebugTool.LogWarning("InfomationWindow#UpdatePart parent=" + transform.parent.name);
            }
        }

        // 中段
        pos.x = basePos.x;
        // Cursor returns to the left edge and drops below the top row.
        pos.y -= tileTH;

        // 中段左
        no = (int)Part.MiddleLeft;
        partList[no].Setup(partList[no].width, restH);
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 中段中
        no = (int)Part.MiddleCenter;
        partList[no].Setup(restW, restH);
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 中段右
        no = (int)Part.MiddleRight;
        partList[no].Setup(partList[no].width, restH);
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);

        // 下部
        pos.x = basePos.x;
        // Cursor drops past the stretched middle row to the bottom row.
        pos.y -= restH;

        // 下部左
        no = (int)Part.BottomLeft;
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 下部中
        no = (int)Part.BottomCenter;
        partList[no].Setup(restW, partList[no].height);
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);
        pos.x += partList[no].width;

        // 下部右
        no = (int)Part.BottomRight;
        partList[no].transform.localPosition = pos + (new Vector3(partList[no].width, -partList[no].height, 0.0f) / 2);

        // アンカー位置
        if (anchorObject != null)
        {
            // The anchor sits at the window's left edge just under the top row, offset by
            // anchorMargin.
            anchorObject.transform.position = MyStatuPosi + basePos + new Vector3(0.0f, -tileTH, 0.0f) + anchorMargin;
        }
    }
}
