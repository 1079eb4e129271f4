/*
 * Loading overlay that rotates a random tip every three seconds, blinks an eye sprite at random
 * intervals, shows a random line when the girl is clicked, and eases a progress bar toward
 * targetValue. Instance instantiates the prefab from Resources on first access with the bar at
 * zero, and callers then raise targetValue. Login progress events toggle the note and label. When
 * the bar rounds to 100 percent, or Close is called, DS unsubscribes, restores the network-access
 * marker and destroys the overlay. While the overlay exists, Update keeps that marker pushed far
 * off-screen.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Network;
using UnityEngine;

public class NGUILoadTips : MonoBehaviour
{
    /// <summary>
    /// Resources path of the overlay prefab that Instance loads.
    /// </summary>
    private static string path = "NGUI/NGUILoadTips";
    private static NGUILoadTips instance;

    public NGUISprite eye;
    public GameObject girl;
    public GameObject note;
    public NGUILabel tips;
    public NGUILabel speak;
    public NGUILabel label;
    public float smooth = 1f;
    public float targetSpeed = 0.1f;
    public NGUIProgressBar pbt;
    public float targetValue = 0f;

    public static NGUILoadTips Instance
    {
        get
        {
            // The singleton is created on first access. After DS destroys the object, Unity's
            // overloaded null check makes the next access build a fresh one.
            if (instance == null)
            {
                GameObject go = Resources.Load(path) as GameObject;
                go = Instantiate(go) as GameObject;
                instance = go.GetComponent<NGUILoadTips>();
                go.SetActive(true);
                instance.targetValue = 0;
                instance.pbt.value = 0;
            }
            return instance;
        }
    }

    /// <summary>
    /// et counts the time since the last blink and ett is the random wait before the next one; spt
    /// counts the time since the tip last changed.
    /// </summary>
    float et = 0;
    float ett = 0;

    float spt = 0;

    private List<string> tipsstr = new List<string>() { "【知识】荷兰盛产郁金香和玻璃，如罗本牌，范佩西牌，斯特鲁曼牌玻璃，都是江湖上名头响亮的玻璃大厂，质量可靠，易损易耗。",
												        "【知识】女足比赛后是不交换球衣的。",
												        "【知识】甲A中最受女性欢迎的球队是“恒大”。",
												        "【知识】每个吊丝心中都有一个大帝，他们面对每一场人生考试都不会挂科。",
												        "【知识】很多球员都是多面手，既能打后卫又能打前锋。相对来说，梅西在场上的位置始终比较固定，只能打酱油。",
												        "【知识】看球的老球迷都知道一件事“留给中国队的时间不多了”。",
												        "【知识】在资深球迷心目中“世界第一边后卫”是托雷斯。",
												        "【足球之最】 位于巴西里约热内卢的马拉卡纳体育场一直被人们公认为世界上规模最大的足球场。它可容纳20．5万人，其中有15．5万个座位。",
												        "【足球之最】美国的新奥尔良室内足球场是当今世界最大的同类建筑。它建成于1975年，面积达20多公顷，顶高82米。",
												        "【足球之最】墨西哥队的守门员卡巴哈．安东尼奥，从1950－1966年共参加了5届世界杯赛，是至今唯一踢过5届世界杯赛的球员。",
												        "【足球之最】巴西人弗里登雷克是历史进球最多的球员，在其足球生涯中共踢进1329个球。",
												        "【足球之最】法国人方丹是民办杯赛纪录中进球最高纪录保持者， 他在1958年第六届世界杯决赛周中，共踢进13球。",
												        "【足球之最】1912年，德国队对俄国队的一场比赛中，德国运动员福克斯一人独进10球，使本队最终以16：0击败对手，创下单场进球记录。",
												        "【足球之最】比分最悬殊的一场国际赛： 1915年6月30日在悉尼进行的一场英国队对澳大利亚队的比赛，英国队以17：0大胜澳队。",
												        "【足球之最】巴西年仅15岁的多尔瓦尔，于1957年以前锋身分，代表巴西队出战阿根廷队，是年龄最小的国家成年队队员",
												        "【足球之最】联邦德国队的中锋穆勒，素有“轰炸机”之称，他是世界杯比赛中累计进球最多的球员，他在第九、第十届世界杯赛中，共入球14个。",
												        "【足球之最】在迄今100多名参加过世界杯冠亚军决赛的球员中，英格兰队的海尔斯特首屈一指，他在第八届世界杯决赛对联邦德国一役中，连进3球",
												        "【足球之最】乌拉圭队的斯基亚菲诺是唯一能够在世界杯的一场比赛中一人攻进5个球的英雄。",
												        "【足球之最】在第十二届民办杯赛法国队对英格兰队一役中英格兰队中锋罗布森开赛仅27秒就攻进法国一球，成为最速进球。",
												        "【足球之最】历史上正式的足球赛中比分最悬殊的一场足球比赛，是在1979年南斯拉夫的赛季中，伊林登队与莱尔戈斯蒂队比赛，比分为134：1",
												        "【足球之最】阿根廷“独立”队同“体操击剑”俱乐部队在1973年4月18日的一场比赛中，“独立”队的马格里奥尼在短短的1分钟50秒内连续踢进3个球，为世界之最。",
												        "【足球之最】美国足球运动员托姆．捷姆西在一次踢高球比赛中， 把球踢至58米的高度，在世界足球史上暂处先例。",
												        "【足球之最】美国纽约曼哈顿威里学院的学生艾伦阿布托作了一次颠球表演，连续颠了11个小时36分19秒，共颠球8529 5次。",
												        "【足球之最】1980年5月31日，伊斯特万哈拉斯在2小时7分40秒内顶球次数达到了13275次，他的这个纪录一直保持至今。",
												        "【足球之最】苏格兰名宿乔治．相格，堪称受伤次数最多的足球运动员。他曾3次被打断鼻骨，一次断了12根肋骨，双腿的膝关节和踝关节受伤共约50多次。",
												        "【足球之最】苏格兰球员威廉．约翰斯顿，曾经在一场比赛开始仅15分钟被红牌罚出。他一共被罚出场19次，在职业球员中首屈一指。",
												        "【足球之最】1908年奥运会足球赛中，丹麦队以17：1大胜 法国队，创造了奥运会足球赛进球最多的纪录。",
												        "【足球之最】英格兰是最早出现职业球员的国家。1885年，英格兰的足球俱乐部这付酬招聘球员，使一批运动员成为职业运动员。",
												        "【足球之最】英格兰门将威利．福克，身高1．90米，体重达1 65公斤，为世界之罕见。",
												        "【足球之最】2.02米是至今足球运动员所达到的最大高度，达到这一高度的球员为捷克人克勒尔；最矮者为1．57米，是扎伊尔前卫马纳。",
												        "【足球之最】匈牙利队从1950年6月4日以5：2击败波兰队之后，至1954年6月30日在世界杯半决赛中以4：2胜乌拉圭队，取得4年之内连续29场不败的成绩，为足球史上之冠。",
												        "【秘籍】本游戏最好的三个门将是苏亚雷斯、马拉多纳和梅西，升级加点主推扑救。",
												        "【秘籍】本游戏最好的后卫是诺伊尔，升级加点如果选择臀围会有出奇效果。",
												        "【秘籍】本游戏最好的前锋是拉莫斯，头球和射门加哪个好呢，真是很纠结。。。",
												        "【技巧】首次登陆即可获得赠送的“黄金扭蛋券”抽取稀有球员哦。",
												        "【技巧】“扭蛋””训练”“联赛”都是提高球队实力的好办法。",
												        "【技巧】俱乐部等级提升后主场的体育馆也会升级得更加雄伟呢。",
												        "【技巧】保持连续登陆即可获得丰厚奖品，良好的考勤是提高实力的保障哦。",
												        "【技巧】越是稀有的球员星数越高，一般会具有较高的能力值和较好的技能。",
												        "【技巧】在球员升级后，请不要忘记为他配点。",
												        "【技巧】有经验的教练会根据球员拥有的技能为他有针对性的配置点数。",
												        "【技巧】选择合适的阵型并安排球员在符合他擅长的位置将能发挥最大实力。",
												        "【技巧】在边线人数较多的阵型中，边路进攻会变多。 ",
												        "【技巧】在前锋人数较多的阵型中，传球配合会变多。",
												        "【技巧】在前锋人数较少的阵型中，反击或长传冲吊会增多。",
												        "【技巧】头球强的后卫，争顶角球会非常厉害。 ",
												        "【技巧】中场时，场上球员动作停止或缓慢的需要被及时替换，过于疲劳将无法发动技能。",
												        "【技巧】头球强的后卫，争顶角球会非常厉害。 ",
												        "【技巧】在中场的人数较多的阵型中，中锋回撤策应也会增多。 ",
												        "【技巧】在比赛中发动技能时，选手或球将有发光特效。攻击技能可使本队伍的进攻成功率提高，防守技【技巧】能可使对手队伍的进攻成功率下降。 ",
												        "【技巧】技能“电梯射门”在远射和任意球中发动。",
												        "【技巧】在队伍中如果有射门特别厉害的球员时，远射就会增多。",
												        "【技巧】技能“控制射门”在各种各样的射门模式下发动。 ",
												        "【技巧】技能“控制射门”在接到最后传球时发动。 ",
												        "【技巧】守门员的能力值“防守”对于后卫位置上的选手的战术力也有影响。",
												        "【技巧】首次充值不但可以获得顶级七星球星还可获得翻倍奖励。}"};

    void Start()
    {
        LoginScene.inProgress += InProgress;
        label.text = "正在连接服务器";
        NGUIEventListener listener = NGUIEventListener.Get(girl);
        listener.onClick += GirlSpeak;
        listener = NGUIEventListener.Get(note);
        listener.onClick += NoteWrite;

        // The first blink comes after three seconds, and the first tip is shown at once.
        ett = 3;
        NoteWrite(null);
    }

    private void InProgress(float p)
    {
        // The note and status label stay hidden until progress reaches 100.
        if (p < 100f)
        {
            note.SetActive(false);
            label.gameObject.SetActive(false);
        }
        else
        {
            note.SetActive(true);
            label.gameObject.SetActive(true);
        }
    }

    private void NoteWrite(GameObject go)
    {
        spt = 0;
        // Random.Range with integer bounds excludes the upper one, so every tip index can be
        // picked.
        tips.text = tipsstr[Random.Range(0, tipsstr.Count)];
    }

    int lasta = 0;
    private void GirlSpeak(GameObject go)
    {
        // Draws 1 to 5. A repeat of the previous line is bumped to the next number, wrapping 5 to
        // 1, so the same line never shows twice in a row.
        int a = Random.Range(1, 6);

        if (a == lasta)
        {
            a += 1;
            if (a > 5)
            {
                a = 1;
            }
        }

        lasta = a;

        switch (a)
        {
            case 1:
                speak.text = "教练早上好！新的杯赛就要开始了！";
                break;
            case 2:
                speak.text = "请您尽快让球员提升实力吧！";
                break;
            case 3:
                speak.text = "7星的球员在游戏里是非常稀有的哦~";
                break;
            case 4:
                speak.text = "为了梦想努力吧~";
                break;
            case 5:
                speak.text = "阵型在后期是非常有用的。";
                break;
            default:
                break;
        }
    }

    Transform ball;
    void Update()
    {
        // The marker object is found by name once it exists, then parked at 4096 on every axis
        // each frame until DS moves it back.
        if (ball == null)
        {
            GameObject go = GameObject.Find("MarkNetworkAccess(Clone)");
            if (go != null)
            {
                ball = go.transform;
            }
        }
        else
        {
            ball.localPosition = Vector3.one * 4096;
        }

        // Because NoteWrite resets spt, the tip changes roughly every three seconds.
        if (spt > 3)
        {
            NoteWrite(null);
        }
        else
        {
            spt += Time.deltaTime;
        }

        if (et >= ett)
        {
            // Each blink lasts 0.05 to 0.3 seconds, and the next one comes 1 to 5 seconds later.
            StartCoroutine(Eye(Random.Range(0.05f, 0.3f)));
            et = 0;
            ett = Random.Range(1f, 5f);
        }
        else
        {
            et += Time.deltaTime;
        }

        // Each frame the bar covers a targetSpeed*deltaTime fraction of the remaining gap. At 0.1
        // and 60 fps that is about 0.17 percent per frame, so the bar slows as it nears the
        // target.
        pbt.value = Mathf.Lerp(pbt.value, targetValue, targetSpeed * Time.deltaTime);
        int rep = Mathf.RoundToInt(pbt.value * 100);
        // Because of rounding, any bar value of 0.995 or more counts as finished.
        if (rep == 100)
        {
            StartCoroutine(DS());
        }
    }

    /// <summary>
    /// 丢掉
    /// </summary>
    public void Close()
    {
        StartCoroutine(DS());
    }

    IEnumerator DS()
    {
        // Unsubscribing first stops login progress events from reaching this component after it is
        // destroyed.
        LoginScene.inProgress -= InProgress;
        if (ball != null)
        {
            ball.localPosition = new Vector3(0, 0, 1);
        }
        // Destruction waits 0.1 seconds after the marker is restored.
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the eye sprite for eyetime seconds, then hides it again.
    /// </summary>
    IEnumerator Eye(float eyetime)
    {
        eye.enabled = true;
        yield return new WaitForSeconds(eyetime);
        eye.enabled = false;
    }
}
