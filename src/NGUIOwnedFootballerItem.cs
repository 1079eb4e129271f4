/*
 * Fills a row for an owned footballer with name, level, a stat total, position sprite and one star
 * per rarity level. When its button is clicked, it passes the stored data to NGUITransfer.
 */
using UnityEngine;

public class NGUIOwnedFootballerItem : MonoBehaviour
{
    public NGUILabel name;
    public NGUILabel lv;
    public NGUILabel sp;
    public NGUISprite position;
    public GameObject[] stars;
    public GameObject button;

    private string price;
    private OwnedFootballerData data;

    void Start()
    {
        NGUIEventListener nel = NGUIEventListener.Get(button);
        nel.onClick += OnButtonClick;
    }

    void OnButtonClick(GameObject go)
    {
        NGUITransfer.Instance.ShowOwnedPlayerInfo(data);
    }

    void Update()
    {

    }

    public void Init(OwnedFootballerData data)
    {
        // The data reference is kept so a later click shows this footballer's details.
        this.data = data;
        name.text = data.commonData.name;
        lv.text = string.Format("Lv.{0}", data.level);
        int total = 0;
        string posStr = string.Empty;
        // The outfield total sums ten dynamic stats.
        total = data.dynamicData.kick + data.dynamicData.heading + data.dynamicData.speed + data.dynamicData.toughness +
          data.dynamicData.stamina + data.dynamicData.finish + data.dynamicData.assist + data.dynamicData.control +
          data.dynamicData.defense + data.dynamicData.strategy;
        switch (data.commonData.position_id)
        {
            case FootballerPositionType.FW:
                posStr = "FW";
                break;
            case FootballerPositionType.MF:
                posStr = "MF";
                break;
            case FootballerPositionType.DF:
                posStr = "DF";
                break;
            case FootballerPositionType.GK:
                posStr = "GK";
                // A goalkeeper's total covers only saving, jump, stamina, defense and toughness;
                // it replaces the ten-stat sum computed above.
                total = data.dynamicData.saving + data.dynamicData.jump + data.dynamicData.stamina +
                    data.dynamicData.defense + data.dynamicData.toughness;
                break;
            case FootballerPositionType.Non:
                break;
            default:
                break;
        }
        sp.text = string.Format("总属性:{0}", total);
        position.spriteName = posStr;
        int length = data.commonData.rarity_id;
        // Stars beyond rarity_id are hidden; rarity 3 with seven stars shows the first three.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < length)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
}
