/*
 * Drives a five-tab daily screen: Start wires every button in panelBtns to OnTabClick, whose
 * numeric GameObject name selects the tab index for SetTab. SetTab shows one panel root and hides
 * the rest. For the task, sign-in, holiday and login tabs, it also sends a request whose reply
 * fills that tab's data and calls its Init. The task and sign-in tabs chain two requests, schedule
 * first and then player progress, and only call Init after the second reply, because their
 * builders read both lists by the same index. Each Init starts a coroutine on the tab's template
 * component that clears old rows, waits for end of frame and instantiates template copies into a
 * grid. Update polls DELIVERY_FLAG so that a tab delivered through
 * GameStateManager.SceneDeliveryData is opened once by sending OnClick to its button.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Network;

using MiniJSON;

using PlayerAvatar;

using DataBase;



/// <summary>
/// Holds one Inspector-configured instance of each nested tab class and routes tab clicks and
/// server replies to them; the static instance is assigned at the end of Start.
/// </summary>
public class DailyScene : MonoBehaviour
{
    /// <summary>
    /// SetTabByFlag clicks the button SetTab names for each tab (HOLIDAY 3, INFO 4, LOGIN 2). NULL
    /// means no pending tab switch.
    /// </summary>
    public enum Tabs
    {
        NULL = -1,
        /// <summary>
        /// Members after NULL count up from 0, so a delivered integer 0 becomes TASK and 4 becomes
        /// LOGIN when Start casts SceneDeliveryData to this enum.
        /// </summary>
        TASK,
        SGININ,
        HOLIDAY,
        INFO,
        LOGIN,
    }

    /// <summary>
    /// Task list panel: data.value holds the task definitions and userData the player's progress
    /// for each task, matched by list index; both are set by DailyScene callbacks before Init runs.
    /// </summary>
    [Serializable]
    public class TabDaily
    {
        public GameObject root;

        public DailyMissionTemplate template;

        public NGUIGrid grid;

        /// <summary>
        /// Refilled with the rows made by the latest SetMissions; old rows are removed through the
        /// grid's children, not through this list.
        /// </summary>
        private List<DailyMissionTemplate> templates;
        [HideInInspector]
        public TaskDataList data = new TaskDataList();
        [HideInInspector]
        public List<TaskUserInfo> userData = new List<TaskUserInfo>();

        /// <summary>
        /// This serializable class is not a MonoBehaviour, so the coroutine runs on the template
        /// component. The reward callback calls Init again to redraw the panel.
        /// </summary>
        public void Init()
        {
            template.StartCoroutine(SetMissions());
        }

        /// <summary>
        /// Tasks unlock in order: rows stay open while each target is met, the first unmet task
        /// becomes the only active unfinished row, and every later row is locked. Example: progress
        /// 5/5 claimed, 3/5, 0/2 gives a claimed row, an unfinished row and a locked row. userData
        /// needs at least as many entries as data.value.
        /// </summary>
        private IEnumerator SetMissions()
        {
            templates = new List<DailyMissionTemplate>();
            // Stays true until the first unfinished task is seen; after that every later row takes
            // the locked branch.
            bool canOpen = true;

            NGUIBetterList<Transform> gos = grid.GetChildList();

            foreach (var item in gos)
            {
                Destroy(item.gameObject);
            }

            // Destroy only takes effect at the end of the frame, so waiting here removes the old
            // rows before new ones are added and repositioned.
            yield return new WaitForEndOfFrame();

            // A null list leaves the grid empty; an empty list builds no rows either.
            if (data.value != null)
            {
                for (int i = 0; i < data.value.Count; i++)
                {
                    var t = Instantiate(template) as DailyMissionTemplate;
                    t.transform.parent = grid.transform;
                    t.transform.localPosition = Vector3.zero;
                    templates.Add(t);
                    t.gameObject.SetActive(true);
                    if (i == data.value.Count - 1)
                    {
                        // Every row except the last keeps Arror visible; its color is set below
                        // from whether this row's target is met.
                        t.Arror.gameObject.SetActive(false);
                    }

                    if (canOpen)
                    {
                        // int.Parse throws on non-numeric strings, which ends the coroutine with
                        // the remaining rows unbuilt.
                        int userMission = int.Parse(userData[i].task_user_num);
                        int needMission = int.Parse(data.value[i].task_num);

                        if (userMission >= needMission)
                        {
                            t.Arror.color = Color.white;

                            // Reward not yet taken: the button keeps its collider and is wired to
                            // claim this task's reward. A task_is_award value other than "0" or
                            // "1" leaves the button as copied from the template.
                            if (userData[i].task_is_award == "0")
                            {
                                t.Button.GetComponentInChildren<NGUISprite>().spriteName = "橘色按钮";
                                t.Button.GetComponent<NGUIButton>().normalSprite = "橘色按钮";
                                t.Button.GetComponentInChildren<NGUILabel>().text = "[i][b]领取奖励!";
                                t.Button.GetComponent<BoxCollider>().enabled = true;
                                string taskId = data.value[i].task_id;
                                // The claim reply goes to SaveDailyActiveAwardCallBack, which
                                // replaces userData and rebuilds the panel.
                                t.Init(SaveDailyActiveAwardCallBack, taskId);
                            }
                            else if (userData[i].task_is_award == "1")
                            {
                                t.Button.GetComponentInChildren<NGUISprite>().spriteName = "黑色按钮";
                                t.Button.GetComponent<NGUIButton>().normalSprite = "黑色按钮";
                                t.Button.GetComponentInChildren<NGUILabel>().text = "[i][b]已领取";
                                t.Button.GetComponent<BoxCollider>().enabled = false;
                                t.Box.spriteName = "礼包打开";
                            }
                        }
                        else
                        {
                            t.Arror.color = new Color(0.2f, 0.2f, 0.2f);
                            t.Button.GetComponentInChildren<NGUISprite>().spriteName = "红色按钮";
                            t.Button.GetComponent<NGUIButton>().normalSprite = "红色按钮";
                            t.Button.GetComponentInChildren<NGUILabel>().text = "[i][b]去完成任务!";
                            canOpen = false;
                            t.Button.GetComponent<BoxCollider>().enabled = true;
                            int value = int.Parse(data.value[i].target_id);
                            t.InitGo(value);
                        }
                    }
                    else
                    {
                        t.Arror.color = new Color(0.2f,0.2f,0.2f);
                        t.Button.GetComponentInChildren<NGUISprite>().spriteName = "黑色按钮";
                        t.Button.GetComponent<NGUIButton>().normalSprite = "黑色按钮";
                        t.Button.GetComponentInChildren<NGUILabel>().text = "[i][b][666666]未开启任务";
                        t.Button.GetComponent<BoxCollider>().enabled = false;
                    }
                    // Parsed again for every row, locked rows included, so both fields must be
                    // numeric here too.
                    int um = int.Parse(userData[i].task_user_num);
                    int nm = int.Parse(data.value[i].task_num);
                    // Progress is capped at the target for display: 7 against a target of 5 shows
                    // "5 / 5"; the right side prints the raw task_num string.
                    t.MissionInfo.text = string.Format("{0}\n{1} / {2}", data.value[i].task_name, um > nm ? nm : um, data.value[i].task_num);
                    string award = string.Empty;
                    // One line per award with a trailing newline, e.g. awards A with count 100 and
                    // B with 5 give "Ax100\nBx5\n".
                    foreach (var item in data.value[i].task_award)
                    {
                        award = award + item.item_txt + "x" + item.task_award_cnt + "\n";
                    }
                    t.MissionAward.text = award;
                }
                grid.Reposition();
            }
        }

        /// <summary>
        /// On success the reply's data replaces userData only, data.value is kept, and the panel is
        /// rebuilt so the claimed row shows as taken. On failure it returns false and nothing is
        /// redrawn.
        /// </summary>
        private bool SaveDailyActiveAwardCallBack(Message m)
        {
            MessageSaveDailyActiveAward req = m as MessageSaveDailyActiveAward;

            if (req.IsSuccess)
            {
                userData = req.data;
                OKDialog.Instance.ShowDialog("获取奖励成功，请在礼物盒领取奖励！");
                Init();
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Monthly sign-in panel: data.value is the reward schedule and userData holds one flag per
    /// calendar day of the month, indexed by day minus one, where "1" marks a signed day.
    /// </summary>
    [Serializable]
    public class Tab30Day
    {
        public GameObject root;
        public DailySgininTemplate template;
        public NGUIGrid grid;
        public NGUILabel days;
        public NGUISprite todayItem;
        public NGUILabel itemInfo;
        public GameObject button;

        /// <summary>
        /// Tracks the rows built by SetAward so the next call can destroy them; this panel does not
        /// clear the grid's children.
        /// </summary>
        private List<DailySgininTemplate> list;

        /// <summary>
        /// Set by SaveSgininCallBack and cleared in SetAward after the sign-in stamp tween plays,
        /// so a later redraw does not replay it.
        /// </summary>
        private bool isSginin = false;
        [HideInInspector]
        public SgininDataList data= new SgininDataList();
        [HideInInspector]
        public List<string> userData = new List<string>();

        public void Init()
        {
            template.StartCoroutine(SetAward());
        }

        /// <summary>
        /// Maps calendar days to schedule entries. startDay is the day of month of the first entry
        /// minus one, and todayItemValue is today's index into the schedule. Example: the schedule
        /// starts on the 5th (startDay 4) and today is the 12th, so todayItemValue is 7, the eighth
        /// entry. Only the Day part of each date is used; month and year are ignored.
        /// </summary>
        private IEnumerator SetAward()
        {
            if (list != null)
            {
                foreach (var item in list)
                {
                    Destroy(item.gameObject);
                }
            }
            yield return new WaitForEndOfFrame();
            list = new List<DailySgininTemplate>();

            // An empty schedule gives startDay 0 and skips DateTime.Parse, which would throw on a
            // date string it cannot read.
            int startDay = data.value.Count > 0 ? DateTime.Parse(data.value[0].sginin_date).Day - 1:0;
            int today = DateTime.Now.Day;
            int todayItemValue = today - 1 - startDay;
            // The range checks come first because of || short-circuiting, so data.value is only
            // indexed when todayItemValue is from 0 to below Count. The same-day check covers schedules that
            // skip days.
            if (todayItemValue < 0 || todayItemValue >= data.value.Count || DateTime.Parse(data.value[todayItemValue].sginin_date).Day != today)
            {
                // No schedule entry for today: the button is disabled and the reward preview is
                // cleared.
                button.GetComponent<NGUIButton>().isEnabled = false;
                button.GetComponentInChildren<NGUILabel>().text = "[i][b]无签到";
                todayItem.spriteName = string.Empty;
                itemInfo.text = string.Empty;
            }
            else if ((today - startDay) > data.value.Count)
            {
                button.GetComponent<NGUIButton>().isEnabled = false;
                button.GetComponentInChildren<NGUILabel>().text = "[i][b]结束！";
                todayItem.spriteName = string.Empty;
                itemInfo.text = string.Empty;
            }
            else if (userData.Count >= today && userData[today - 1] == "1")
            {
                // Reached only when userData has an entry for today and it is "1"; the Count check
                // runs first, so userData[today - 1] is not read past the end. The signed-in
                // preview uses the sprite name with "G" appended and gray [666666] text.
                button.GetComponent<NGUIButton>().isEnabled = false;
                button.GetComponentInChildren<NGUILabel>().text = "[i][b]已签到";
                // item_type "0" looks up the item table and shows its image_id; any other type
                // looks up the footballer table and uses item_id itself as the sprite name.
                if (data.value[todayItemValue].item_type == "0")
                {
                    ItemData itemdata = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(data.value[todayItemValue].item_id);
                    todayItem.spriteName = itemdata.image_id + "G";
                    itemInfo.text = string.Format("[666666]{0}x{1}", data.value[todayItemValue].item_txt, data.value[todayItemValue].item_cnt);
                }
                else
                {
                    PcFootballerData player = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(data.value[todayItemValue].item_id);
                    todayItem.spriteName = data.value[todayItemValue].item_id + "G";
                    itemInfo.text = string.Format("[666666]{0}星球员{1}", player.rarity_id, player.name);
                }
            }
            else
            {
                // Today has an entry and is not signed yet: the button is enabled and the preview
                // uses the plain sprite name.
                button.GetComponent<NGUIButton>().isEnabled = true;
                button.GetComponentInChildren<NGUILabel>().text = "[i][b]签到!";
                if (data.value[todayItemValue].item_type == "0")
                {
                    ItemData itemdata = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(data.value[todayItemValue].item_id);
                    todayItem.spriteName = itemdata.image_id;
                    itemInfo.text = string.Format("{0}x{1}", data.value[todayItemValue].item_txt, data.value[todayItemValue].item_cnt);
                }
                else
                {
                    PcFootballerData player = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(data.value[todayItemValue].item_id);
                    itemInfo.text = string.Format("{0}星球员{1}", player.rarity_id, player.name);
                    todayItem.spriteName = data.value[todayItemValue].item_id;
                }
            }
            NGUIEventListener listener = NGUIEventListener.Get(button);
            // Clearing onClick before adding keeps repeated Init calls from stacking handlers. The
            // handler sends the day number captured when the panel was built.
            listener.onClick = null;
            listener.onClick += (go) => {
                new MessageSaveSginin(SaveSgininCallBack, today.ToString()).Send();
            };

            // Builds a fixed 30 cells, where cell i is calendar day i + 1. Cells before startDay
            // show only their number. userData is read at index i for every cell from startDay to
            // 29, so it needs an entry for each of those days.
            for (int i = 0; i < 30; i++)
            {
                var daily = Instantiate(template) as DailySgininTemplate;
                daily.transform.parent = grid.transform;
                list.Add(daily);
                daily.gameObject.SetActive(true);
                daily.transform.localPosition = Vector3.zero;
                if (i < startDay)
                {
                    daily.Qian.spriteName = string.Empty;
                    daily.ItemSprite.spriteName = string.Empty;
                    daily.Num.text = string.Empty;
                    daily.XH.text = (i + 1).ToString();
                }
                else
                {
                    // Schedule index for this day: day 10 with startDay 4 gives i 9 and value 5.
                    int value = i - startDay;
                    if (userData[i] == "1")
                    {
                        // A signed cell for today uses the plain stamp sprite; other signed days
                        // use the name with "G" appended.
                        if (i == today - 1)
                        {
                            daily.Qian.spriteName = "签到";
                        }
                        else
                        {
                            daily.Qian.spriteName = "签到G";
                        }
                        daily.XH.text = string.Format("[i][b][666666]{0}", i + 1);
                        // Days past the end of the schedule show no reward.
                        if (data.value.Count > value)
                        {
                            if (data.value[value].level != "0")
                            {
                                // Rows are fresh template copies, so VIP stays in the template's
                                // state unless a level other than "0" turns it on here.
                                daily.VIP.gameObject.SetActive(true);
                                daily.VIP.text = string.Format("[b][666666]V{0}双倍", data.value[value].level);
                            }
                            if (data.value[value].item_type == "0")
                            {
                                ItemData itemdata = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(data.value[value].item_id);
                                daily.ItemSprite.spriteName = itemdata.image_id + "G";
                                daily.Num.text = string.Format("[i][b][666666]x{0}", data.value[value].item_cnt);
                            }
                            else
                            {
                                PcFootballerData player = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(data.value[value].item_id);
                                daily.ItemSprite.spriteName = data.value[value].item_id + "G";
                                daily.Num.text = string.Format("[i][b][666666]{0}星", player.rarity_id);
                            }
                        }
                        else
                        {
                            daily.ItemSprite.spriteName = string.Empty;
                            daily.Num.text = string.Empty;
                        }

                    }
                    else
                    {
                        daily.Qian.spriteName = string.Empty;
                        if (data.value.Count > value)
                        {
                            // Unsigned days with a reward show a green day number and the count in
                            // [ffc600]; unsigned days past the schedule fall to the plain number
                            // below.
                            daily.XH.text = string.Format("[i][b][00ff00]{0}", i + 1);
                            if (data.value[value].level != "0")
                            {
                                daily.VIP.gameObject.SetActive(true);
                                daily.VIP.text = string.Format("[b]V{0}双倍", data.value[value].level);
                            }
                            if (data.value[value].item_type == "0")
                            {
                                ItemData itemdata = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(data.value[value].item_id);
                                daily.ItemSprite.spriteName = itemdata.image_id;
                                daily.Num.text = string.Format("[i][b][ffc600]x{0}", data.value[value].item_cnt);
                            }
                            else
                            {
                                PcFootballerData player = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(data.value[value].item_id);
                                daily.ItemSprite.spriteName = data.value[value].item_id;
                                daily.Num.text = string.Format("[i][b][ffc600]{0}星", player.rarity_id);
                            }
                        }
                        else
                        {
                            daily.ItemSprite.spriteName = string.Empty;
                            daily.Num.text = string.Empty;
                            daily.XH.text = (i + 1).ToString();
                        }
                    }
                    // The stamp tweeners play only when this cell's index equals todayItemValue,
                    // the flag for today is "1" and isSginin was set by a successful sign-in.
                    // Clearing isSginin makes them play at most once per sign-in.
                    if (i == todayItemValue && userData[today - 1] == "1" && isSginin)
                    {
                        isSginin = false;
                        var tweener = daily.Qian.GetComponents<NGUITweener>();
                        foreach (var item in tweener)
                        {
                            item.PlayForward();
                        }
                    }
                }
            }
            grid.Reposition();
        }

        /// <summary>
        /// On success it marks today's flag locally instead of fetching userData again, then
        /// rebuilds. userData needs an entry at today's day minus one, or the assignment throws. It
        /// returns true whether or not the request succeeded.
        /// </summary>
        private bool SaveSgininCallBack(Message m)
        {
            if (m.IsSuccess)
            {
                isSginin = true;
                int texdayItem = DateTime.Now.Day - 1;
                userData[texdayItem] = "1";
                OKDialog.Instance.ShowDialog("签到成功，请在礼物盒领取奖励！");
                Init();
            }
            return true;
        }
    }

    /// <summary>
    /// Holiday gift panel: data is set by DailyScene's fetch callback or by a claim reply, and
    /// Init's hasAward chooses between the gift view and the empty NonGift view.
    /// </summary>
    [Serializable]
    public class TabHoliday
    {
        public GameObject root;
        public NGUIGrid grid;
        public DailyHolidayTemplate template;

        public NGUILabel GiftName;
        public NGUILabel GiftTime;
        public GameObject button;
        public NGUILabel NonGift;
        [HideInInspector]
        public HolidayData data=new HolidayData();

        public void Init(bool hasAward)
        {
            template.StartCoroutine(SetAward(hasAward));
        }

        /// <summary>
        /// Clears the grid and, when hasAward is set, shows the holiday name and time span and one
        /// row per award, each either an item icon or a 3D footballer model. Without an award it
        /// only shows NonGift.
        /// </summary>
        private IEnumerator SetAward(bool hasAward)
        {
            NGUIBetterList<Transform> gos = grid.GetChildList();
            foreach (var item in gos)
            {
                Destroy(item.gameObject);
            }

            yield return new WaitForEndOfFrame();
            if (hasAward)
            {

                DateTime start = DateTime.Parse(data.start_time);
                DateTime end = DateTime.Parse(data.end_time);
                // Both comparisons are strict, so the claim button is shown only while the current
                // time is after start_time and before end_time; at exactly either bound it is
                // hidden.
                if (start.CompareTo(DateTime.Now) < 0 && end.CompareTo(DateTime.Now) > 0)
                {
                    GiftName.text = string.Format("[i][b]{0}：{1}", TextDataManager.Change("C_HOLYDAY_GIFT_NOW"), data.holiday_name);
                    this.button.SetActive(true);
                }
                else
                {
                    GiftName.text = string.Format("[i][b]{0}：{1}", TextDataManager.Change("C_HOLYDAY_GIFT_NEXT"), data.holiday_name);
                    this.button.SetActive(false);
                }
                GiftTime.text = string.Format("[i][b]{0}：{1} - {2}", TextDataManager.Change("C_HOLIDAY_GIFT_TIME"), data.start_time, data.end_time);
                foreach (var item in data.holiday_award)
                {
                    var daily = Instantiate(template) as DailyHolidayTemplate;
                    daily.transform.parent = grid.transform;
                    daily.gameObject.SetActive(true);
                    daily.transform.localPosition = Vector3.zero;
                    if (item.item_type == "0")
                    {
                        ItemData it = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item.item_id);
                        // An item id missing from the table leaves the row as copied from the
                        // template.
                        if (it != null)
                        {
                            daily.ItemRoot.SetActive(true);
                            daily.ItemTexture.mainTexture = it.LoadIcon();
                            daily.ItemNum.text = string.Format("[i][b]{0}", item.holiday_award_cnt);
                            daily.ItemInfo.text = string.Format("[i][b]{0}x{1}", it.name, item.holiday_award_cnt);
                        }
                    }
                    else
                    {
                        // item_id must be numeric here; int.Parse throws otherwise.
                        PcFootballerData pd = PcFootballerDataManager.GetPcFootBaller(int.Parse(item.item_id));
                        AvatarController player;
                        // When no model can be created, for example with no current UserData, the
                        // row stays as copied from the template.
                        if (CreatePlayerObject(pd, out player))
                        {
                            daily.ModelViewRoot.SetActive(true);
                            player.transform.parent = daily.ModelRoot;
                            player.transform.localPosition = Vector3.zero;
                            player.transform.localScale = Vector3.one;
                            player.transform.localEulerAngles = Vector3.zero;
                            daily.ModelName.text = pd.name;
                            daily.ModelPosition.spriteName = pd.position_id.ToString();
                            // The first rarity_id stars are turned on and the rest off: rarity 3
                            // with five stars shows three.
                            for (int i = 0; i < daily.Stars.Count; i++)
                            {
                                if (i < pd.rarity_id)
                                {
                                    daily.Stars[i].SetActive(true);
                                }
                                else
                                {
                                    daily.Stars[i].SetActive(false);
                                }
                            }
                        }
                    }
                }
                // Integer division spreads a fixed width across the awards: 3 awards give 290 and
                // 4 give 217. An empty list divides by 1 instead of 0.
                grid.cellWidth = 870 / (data.holiday_award.Count > 0 ? data.holiday_award.Count : 1);
                grid.Reposition();
                this.NonGift.gameObject.SetActive(false);
                NGUIEventListener listener = NGUIEventListener.Get(this.button);
                // Clearing onClick first keeps handlers from stacking. The lambda reads the data
                // field when clicked, so it sends the holiday_id from the latest data.
                listener.onClick = null;
                listener.onClick += (go) =>
                {
                    new MessageSaveHolidayAward(SaveHolidayAwardCallBack, data.holiday_id).Send();
                };
            }
            else
            {
                // No award: labels cleared, button hidden and NonGift shown.
                GiftName.text = string.Empty;
                GiftTime.text = string.Empty;
                button.SetActive(false);
                NonGift.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Failure returns false with no redraw. On success, if the reply still has an award, its
        /// data replaces data and the panel is rebuilt. Otherwise the "Holiday" PlayerPrefs key is
        /// removed and the empty view is drawn.
        /// </summary>
        private bool SaveHolidayAwardCallBack(Message m)
        {
            MessageSaveHolidayAward req = m as MessageSaveHolidayAward;
            if (!req.IsSuccess)
            {
                return false;
            }
            OKDialog.Instance.ShowDialog("领取礼物成功，请在礼物盒领取奖励！");
            if (req.HasAward)
            {
                data = req.data;
                this.Init(req.HasAward);
            }
            else
            {
                PlayerPrefs.DeleteKey("Holiday");
                PlayerPrefs.Save();
                this.Init(req.HasAward);
            }
            return true;
        }

        // 这些代码只是用来做一个球员的显示.
        public bool CreatePlayerObject(PcFootballerData playerData, out AvatarController player)
        {
            // player is null and the result false when playerData or the current UserData is null.
            player = null;

            DebugTool.Log("CreatePlayerObject()");
            if (playerData != null)
            {
                UserData userData = GameStateManager.UserData.Value;
                if (userData != null)
                {
                    UniformAvatarInfomation uniform = null;
                    Texture[] bodyTexture = null;

                    // Goalkeepers get the keeper uniform and keeper body textures; every other
                    // position gets the field ones.
                    if (playerData.position_id != FootballerPositionType.GK)
                    {
                        uniform = userData.field_uniform;
                        bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
                    }
                    else
                    {
                        uniform = userData.keeper_uniform;
                        bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
                    }

                    player = CreatePlayerAvatar(playerData, uniform, bodyTexture);
                    player.name = playerData.name;
                    // 置きポーズ再生
                    player.PlayAnimation(AnimationId.C_Select, PlayMode.StopSameLayer);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds avatar info from the footballer's person and id plus the chosen uniform, adds the
        /// body textures, and creates the controller; the result is null when
        /// AvatarController.Create returns null.
        /// </summary>
        private AvatarController CreatePlayerAvatar(PcFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
        {
            PlayerAvatarInfomation pAInof = new PlayerAvatarInfomation();
            AvatarInfomation aInfo = new AvatarInfomation();

            pAInof.person = pData.person;
            pAInof.footballer_id = pData.id;
            pAInof.uniform = playerUniform;

            aInfo.SetInfomation(pAInof, _bodyTextures);

            AvatarController player = AvatarController.Create(aInfo);
            if (player == null)
            {
                return null;
            }

            return player;
        }
    }

    /// <summary>
    /// Static info panel: the label text comes from the C_DAILY_INFO key, and a widget collider is
    /// added to the label's GameObject.
    /// </summary>
    [Serializable]
    public class TabInfo
    {
        public GameObject root;
        public NGUILabel label;
        public void Init()
        {
            label.text = TextDataManager.Change("C_DAILY_INFO");
            NGUITools.AddWidgetCollider(label.gameObject);
        }
    }

    /// <summary>
    /// Login reward panel: shows total_num as received and gives every slot its matching entry with
    /// the parsed total.
    /// </summary>
    [Serializable]
    public class TabLogin
    {
        public GameObject root;
        public NGUILabel labelDays;
        public List<DailyLoginTemplate> itemList;

        public void Init(SgininAddInfo info)
        {
            labelDays.text = info.total_num;
            int totalNum = int.Parse(info.total_num);
            // Only the first min(itemList.Count, info.item.Count) slots are initialized: with 7
            // slots and 5 items, slots 5 and 6 are left as they were. total_num must be numeric,
            // or int.Parse throws first.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (info.item.Count > i)
                {
                    itemList[i].Init(info.item[i], totalNum);
                }
            }
        }

    }

    /// <summary>
    /// Each button's GameObject name must be its tab index as a numeral, because OnTabClick parses
    /// it. The array order also fixes which label is highlighted and which button SetTabByFlag
    /// clicks.
    /// </summary>
    public GameObject[] panelBtns;

    public TabDaily tabDaily;
    public Tab30Day tab30Day;
    public TabHoliday tabHoliday;
    public TabInfo tabInfo;
    public TabLogin tabLogin;

    /// <summary>
    /// Parallel to panelBtns: the NGUILabel found in each button, in the same order.
    /// </summary>
    private List<NGUILabel> tabLabels;
    /// <summary>
    /// Only buttons with an "Alert" child add an entry, so an index matches its button only when
    /// every earlier button has one. InitProcess reads indices 0 to 2.
    /// </summary>
    private List<NGUISprite> Alerts = new List<NGUISprite>();
    private const string BTNSE = "13_button";
    static DailyScene instance;

    /// <summary>
    /// Returns the instance field, which is null until a DailyScene's Start has run.
    /// </summary>
    public static DailyScene Instance
    {
        get
        {
            if (instance != null)
                return instance;
            else
                return null;
        }
    }
    /// <summary>
    /// Runs before Start: frees memory, turns full screen off and sets up the camera.
    /// </summary>
    void Awake()
    {
        DebugTool.Log("DailyScene#Awake");

        MemoryUtility.SystemGC();

        GameStateManager.SetUseFullScreen(false);
        CameraUtility.setupCamera();
    }

    // Use this for initialization
    void Start()
    {
        tabLabels = new List<NGUILabel>();

        foreach (GameObject go in panelBtns)
        {
            tabLabels.Add(go.GetComponentInChildren<NGUILabel>());

            NGUIEventListener listener = NGUIEventListener.Get(go);
            listener.onClick += OnTabClick;
            var alert=go.transform.FindChild("Alert");
            if (alert!=null)
	        {
                Alerts.Add(alert.GetComponent<NGUISprite>());
	        }
        }

        // Label 0 keeps its Inspector color and the others start white; SetTab later turns the
        // chosen label black.
        for (int i = 1; i < tabLabels.Count; i++)
        {
            tabLabels[i].color = Color.white;
        }
        // SceneDeliveryData must be a boxed int, or the unboxing cast throws. For example, 2
        // becomes Tabs.HOLIDAY, which SetTabByFlag opens through panelBtns[3].
        object obj = GameStateManager.SceneDeliveryData;
        if (obj != null)
        {
            DELIVERY_FLAG = (Tabs)((int)obj);
        }
        StartCoroutine(InitProcess());
        instance = this;
    }

    /// <summary>
    /// Waits until the end of the first frame, then turns on the alert for each tab whose DailyInfo
    /// flag is "1". Here alerts are only turned on; SetTab turns off the clicked tab's alert.
    /// </summary>
    private IEnumerator InitProcess()
    {
        yield return new WaitForEndOfFrame();

        if (GameStateManager.DailyInfo.daily_active == "1")
        {
            this.Alerts[0].enabled = true;
        }

        if (GameStateManager.DailyInfo.sginin == "1")
        {
            this.Alerts[1].enabled = true;
        }

        if (GameStateManager.DailyInfo.holiday == "1")
        {
            this.Alerts[2].enabled = true;
        }
    }

    /// <summary>
    /// Defaults to 0, which is Tabs.TASK, not NULL. Without delivered data the first Update
    /// therefore opens the task tab; each switch then resets the field to NULL.
    /// </summary>
    private Tabs DELIVERY_FLAG;
    /// <summary>
    /// Polled every frame. SetTabByFlag resets the flag before clicking, so a delivered tab is
    /// opened only once.
    /// </summary>
    private void Update()
    {
        SetTabByFlag(DELIVERY_FLAG);
    }

    public void SetTabByFlag(Tabs flag)
    {
        switch (flag)
        {
            case Tabs.NULL:
                break;
            case Tabs.TASK:
                DELIVERY_FLAG = Tabs.NULL;
                // SendMessage calls any OnClick method on the button's components instead of
                // calling SetTab directly.
                panelBtns[0].SendMessage("OnClick");
                break;
            case Tabs.SGININ:
                DELIVERY_FLAG = Tabs.NULL;
                panelBtns[1].SendMessage("OnClick");
                break;
            case Tabs.HOLIDAY:
                DELIVERY_FLAG = Tabs.NULL;
                panelBtns[3].SendMessage("OnClick");
                break;
            case Tabs.INFO:
                DELIVERY_FLAG = Tabs.NULL;
                panelBtns[4].SendMessage("OnClick");
                break;
            case Tabs.LOGIN:
                DELIVERY_FLAG = Tabs.NULL;
                panelBtns[2].SendMessage("OnClick");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The button name is parsed as the tab index: a button named "3" opens the holiday tab, and a
    /// non-numeric name makes Convert.ToInt32 throw.
    /// </summary>
    private void OnTabClick(GameObject go)
    {
        Sound.PlaySe(BTNSE);
        int index = Convert.ToInt32(go.name);
        SetTab(index);
    }

    /// <summary>
    /// Clears the clicked tab's alert if it has one, highlights its label and switches the panel.
    /// Indices 0 to 4 each show one panel; any other index only changes label colors. Panels that
    /// load data fetch it again on every click.
    /// </summary>
    private void SetTab(int x)
    {

        if (x < Alerts.Count)
        {
            this.Alerts[x].enabled = false;
        }

        for (int i = 0; i < panelBtns.Length; i++)
        {
            if (i == x)
            {
                tabLabels[i].color = Color.black;
            }
            else
            {
                tabLabels[i].color = Color.white;

            }
        }

        switch (x)
        {
            case 0://任务
                tabDaily.root.SetActive(true);
                tab30Day.root.SetActive(false);
                tabHoliday.root.SetActive(false);
                tabInfo.root.SetActive(false);
                tabLogin.root.SetActive(false);
                new MessageGetDailyActive(GetDailyActiveCallBack).Send();

                break;
            case 1://30天签到
                tabDaily.root.SetActive(false);
                tab30Day.root.SetActive(true);
                tabHoliday.root.SetActive(false);
                tabInfo.root.SetActive(false);
                tabLogin.root.SetActive(false);

                new MessageGetSginin(GetSgininCallBack).Send();
                break;
            case 3://节日礼物
                tabDaily.root.SetActive(false);
                tab30Day.root.SetActive(false);
                tabHoliday.root.SetActive(true);
                tabInfo.root.SetActive(false);
                tabLogin.root.SetActive(false);
                new MessageGetHolidayAward(GetHolidayAwardCallBack).Send();

                break;
            case 4://活动详情
                tabDaily.root.SetActive(false);
                tab30Day.root.SetActive(false);
                tabHoliday.root.SetActive(false);
                tabInfo.root.SetActive(true);
                tabLogin.root.SetActive(false);
                tabInfo.Init();
                break;
            case 2://登陆领奖
                tabDaily.root.SetActive(false);
                tab30Day.root.SetActive(false);
                tabHoliday.root.SetActive(false);
                tabInfo.root.SetActive(false);
                tabLogin.root.SetActive(true);
                new MessageGetSgininAddInfo(GetSgininAddInfoCallBack).Send();
                break;
            default:
                break;
        }
    }

    private bool GetSgininAddInfoCallBack(Message m)
    {
        MessageGetSgininAddInfo req = m as MessageGetSgininAddInfo;
        if (!req.IsSuccess)
            return false;
        tabLogin.Init(req.data);
        return true;
    }

    /// <summary>
    /// IsSuccess is not checked; HasAward alone decides. Without an award, the "Holiday"
    /// PlayerPrefs key is removed and Init draws the empty view.
    /// </summary>
    private bool GetHolidayAwardCallBack(Message m)
    {
        MessageGetHolidayAward req = m as MessageGetHolidayAward;
        if (req.HasAward)
        {
            tabHoliday.data = req.data;
        }
        else
        {
            PlayerPrefs.DeleteKey("Holiday");
            PlayerPrefs.Save();
        }
        tabHoliday.Init(req.HasAward);
        return true;
    }

    /// <summary>
    /// Installs a fresh schedule and requests the player's flags next; tab30Day.Init runs only in
    /// that second callback, so both lists come from the same click.
    /// </summary>
    private bool GetSgininCallBack(Message m)
    {
        tab30Day.data = new SgininDataList();
        tab30Day.data.value = (m as MessageGetSginin).data;
        new MessageGetSgininUser(GetSgininUserCallBack).Send();
        return true;
    }

    private bool GetSgininUserCallBack(Message m)
    {
        tab30Day.userData = (m as MessageGetSgininUser).data;
        tab30Day.Init();
        return true;
    }

    /// <summary>
    /// Stops the chain on failure. Otherwise it stores the task definitions and asks for the
    /// player's progress, which GetDailyActiveUserInfoCallBack pairs with them by index before
    /// Init.
    /// </summary>
    private bool GetDailyActiveCallBack(Message m)
    {
        if (!m.IsSuccess)
        {
            return false;
        }
        tabDaily.data = new TaskDataList();
        tabDaily.data.value = (m as MessageGetDailyActive).data;
        new MessageGetDailyActiveUserInfo(GetDailyActiveUserInfoCallBack).Send();
        return true;
    }

    private bool GetDailyActiveUserInfoCallBack(Message m)
    {
        tabDaily.userData = (m as MessageGetDailyActiveUserInfo).data;
        tabDaily.Init();
        return true;
    }

    /// <summary>
    /// Two-level PlayerPrefs lookup: the key dataName holds a JSON DataSet whose dataName names the
    /// key of the stored payload. The result is false when either key is missing or when the stored
    /// day is earlier than endTime. Example: after SaveData("Task", list), GetData("Task", end)
    /// reads "Task", follows it to "TaskData" and deserializes that into T.
    /// </summary>
    private bool GetData<T>(string dataName, DateTime endTime, out T tempData)
    {
        tempData = default(T);
        if (!PlayerPrefs.HasKey(dataName))
        {
            return false;
        }

        string data = PlayerPrefs.GetString(dataName);
        DataSet ds = JsonHelper.JsonToObject(typeof(DataSet), Json.Deserialize(data) as IDictionary) as DataSet;

        DateTime temp = DateTime.Parse(ds.day);
        // A stored day equal to or later than endTime passes; an earlier one is treated as stale.
        if (temp.CompareTo(endTime) < 0)
        {
            return false;
        }

        if (!PlayerPrefs.HasKey(ds.dataName))
        {
            return false;
        }
        data = PlayerPrefs.GetString(ds.dataName);
        tempData = (T)JsonHelper.JsonToObject(typeof(T), Json.Deserialize(data) as IDictionary);
        return true;
    }

    [JsonSerializable]
    private class DataSet
    {
        public string day;
        public string dataName;
    }

    /// <summary>
    /// Wrapper so a task list can be converted to and from JSON as one object; value starts as an
    /// empty list, not null.
    /// </summary>
    [JsonSerializable]
    public class TaskDataList
    {
        public List<TaskData> value = new List<TaskData>();
    }

    [JsonSerializable]
    public class SgininDataList
    {
        public List<SgininData> value = new List<SgininData>();
    }

    /// <summary>
    /// For the three supported types it writes the payload under dataName + "Data" and a DataSet
    /// pointing to it under dataName. Task and sign-in lists are stamped with today's date at
    /// midnight, holiday data with its end_time string. Any other T writes nothing and returns
    /// false.
    /// </summary>
    private bool SaveData<T>(string dataName, T data)
    {
        if (typeof(T) == typeof(TaskDataList))
        {
            TaskDataList local = data as TaskDataList;
            string dataStr = Json.Serialize(JsonHelper.ObjectToJson(local));
            PlayerPrefs.SetString(dataName + "Data", dataStr);
            string day = DateTime.Now.Date.ToString();
            dataStr = Json.Serialize(JsonHelper.ObjectToJson(new DataSet() { day = day, dataName = dataName + "Data" }));
            PlayerPrefs.SetString(dataName, dataStr);
            return true;
        }
        else if (typeof(T) == typeof(SgininDataList))
        {
            SgininDataList local = data as SgininDataList;
            string dataStr = Json.Serialize(JsonHelper.ObjectToJson(local));
            PlayerPrefs.SetString(dataName + "Data", dataStr);
            string day = DateTime.Now.Date.ToString();
            dataStr = Json.Serialize(JsonHelper.ObjectToJson(new DataSet() { day = day, dataName = dataName + "Data" }));
            PlayerPrefs.SetString(dataName, dataStr);
            return true;
        }
        else if (typeof(T) == typeof(HolidayData))
        {
            HolidayData local = data as HolidayData;
            string dataStr = Json.Serialize(JsonHelper.ObjectToJson(local));
            PlayerPrefs.SetString(dataName + "Data", dataStr);
            string day = local.end_time;
            dataStr = Json.Serialize(JsonHelper.ObjectToJson(new DataSet() { day = day, dataName = dataName + "Data" }));
            PlayerPrefs.SetString(dataName, dataStr);
            return true;
        }
        return false;
    }
}
