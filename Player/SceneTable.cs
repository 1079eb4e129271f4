// The one table of what the stand-in knows of the game's scenes and prefabs: names → root component types.
// Each entry comes from the scripts themselves (the class a scene's loader or Awake log names, the components
// the scripts GetComponent/FindObjectOfType/GameObject.Find there); nothing else of a scene is known.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PlayerAvatar;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PlayerHost
{
    public static class SceneTable
    {
        /// <summary>Every Resources path this table registers as a prefab (for checks).</summary>
        public static readonly List<string> PrefabPaths = new List<string>();

        static bool s_registered;

        /// <summary>Fills HostWorld's tables (once per process; they outlive HostWorld.Reset). Scene order = Application.loadedLevel index.</summary>
        public static void Register()
        {
            if (s_registered) return;
            s_registered = true;
            // ---- start flow
            Scene("Logo", typeof(LogoScene), typeof(UnionSDKCallBackClz), typeof(S_AppleServer), (Action)(() => Find<LogoScene>().AndroidUtil.transform.parent = null));   // LogoScene loads "Initial"; the UnionSDK bridge answers the object named
                                                                                     // UnionSDKCallBackClz; S_AppleServer survives (DontDestroyOnLoad) only while its server check runs, and
                                                                                     // LoginScene's Start button waits until no "S_AppleServer" is left
                                                                                     // AndroidUtil is a root of its own (Android_Utils' DontDestroyOnLoad keeps only roots)
            Scene("Initial", typeof(InitialScene), typeof(NGUILoading));            // "InitialScene#Awake"; NGUILoading shows GameTotalDataManager.processer
            Scene("Login", typeof(LoginScene), R("NGUILogin", typeof(NLogin)), typeof(NStart), typeof(NewsView),   // [AddComponentMenu("Scenes/LoginScene")]; LoginScene drives NLogin/NStart/NewsView.Instance
                R("LoginScene/loginUserPolicyScrollViewWindow/UserPolicyScrollView", typeof(UIScrollList)),   // Login_UserPolicyScrollViewWindow finds it by name
                R("NGUILogin/serverBtn/State", typeof(NGUISprite)),                  // NLogin clones serverBtn per server: its label, its "State" badge
                (Action)(() => Find<LoginScene>().needHide = new[] { GameObject.Find("NGUILogin") }));   // LoginScene.Start shows/hides the object named "NGUILogin" among needHide
            Scene("CharaMake", typeof(CharaMakeScene));                               // LoginScene.OnButtonClickCMake

            // ---- GameScene labels (src/GameScene.cs)
            Scene("Top", R("Scene State", typeof(TopScene)));                        // "TopScene#Awake"; NGUIGuess sends OnClickNews to "Scene State"
            Scene("Tutorial2", typeof(Tutorial2Scene));                              // label only; the menu instantiates Tutorial2/Tutorial2Manager
            Scene("Lottery", typeof(LotteryScene), typeof(OKDialog), (Action)(() => { var l = Find<LotteryScene>(); l.itemList = Rows<LotteryItemTemplate>(l, "itemList", 18); }));   // "LotteryScene#Awake"; the wheel's 18 cells
            Scene("Daily", typeof(DailyScene), typeof(OKDialog), (Action)(() =>                        // "DailyScene#Awake"; each tab button has its "Alert" badge; the
            {                                                                        // buttons the tabs GetComponent on; the login tab's day rows
                var d = Find<DailyScene>();
                foreach (var b in d.panelBtns) HostWorld.CreateObject("Alert", b.transform, typeof(NGUISprite));
                foreach (var b in new[] { d.tabDaily.template.Button, d.tab30Day.button, d.tabHoliday.button }) Parts(b, typeof(NGUIButton), typeof(BoxCollider), typeof(NGUISprite), typeof(NGUILabel));
                d.tabLogin.itemList = Rows<DailyLoginTemplate>(d, "tabLogin.itemList", 4);
                foreach (var t in d.tabLogin.itemList) Parts(t.Button.gameObject, typeof(NGUILabel));
            }));
            Scene("Gachapon", R("GachaScene", typeof(GachaScene), typeof(GachaCategoryPanel), typeof(GachaCandidatePanel),
                typeof(GachaGachaponPanel), typeof(GachaResultPanel), typeof(GachaHistoryPanel)),    // GachaScene.Awake GetComponents its panels
                (Action)(() => { foreach (var item in Find<GachaCategoryPanel>().mCategoryItems) foreach (var n in new[] { "Description", "Description2", "Description3" })
                    HostWorld.CreateObject(n, item.transform, typeof(Label)); }));   // a banner slot's three price/own labels (GachaCategoryPanel.setText)
            Scene("Inbox", R("InBoxScene", typeof(InBoxScene), typeof(InBoxListPanel), typeof(InBoxHistoryListPanel),
                typeof(InBoxSendHistoryListPanel)));                                 // InBoxScene.Awake GetComponents its panels
            Scene("Blank", typeof(BlankScene));                                      // "BlankScene#Awake" → Team
            Scene("Training", typeof(TrainingScene));                                // "TrainingScene#Awake"
            Scene("League", typeof(LeagueManager), (Action)(() =>                    // league screen; its start button, which the tutorial points at by name
            { var m = Find<LeagueManager>(); m.startButton.name = "Locker Room Button"; m.startButton.scriptWithMethodToInvoke = m; m.startButton.methodToInvoke = "GoToLockerRoom"; }));
            Scene("RepresentationGame", typeof(RepresentationGameScene), typeof(FD_FriendDataManager)); // "RepresentationGameScene#Awake"
            Scene("NightRepresentationGame", typeof(NightRepresentationGameScene), typeof(FD_FriendDataManager));
            Scene("LegendMissionScene", typeof(LegendMissionScene), (Action)(() =>   // label == class; its pLegendData is the editor's serialized (empty) schedule
                Find<LegendMissionScene>().pLegendData = (LegendScheduleData)Activator.CreateInstance(typeof(LegendScheduleData), true)));   // until the legend's own is read
            Scene("Market", typeof(NGUITransfer), R("NGUITransfer/info.BtnOK/label", typeof(NGUILabel)), (Action)(() => { var t = Find<NGUITransfer>(); WrapRows(t.tab1.panel, typeof(NGUIFootballerItem)); WrapRows(t.tab2.panel, typeof(OwnTemplate)); })); // NGUITransfer logs "MarketScene#Awake"; each tab clones its panel and binds the rows of its first child (a wrap content)
            Scene("Shop", R("SceneState", typeof(ShopScene)), (Action)(() =>         // "ShopScene.Awake"; status bar/VIP send SetSOLMELORPointTab to "SceneState"
            {                                                                        // the item count picker: a tap opens its rows 1..10 (the count is the
                var n = Find<ShopScene>().m_NumSelect;                               // index + 1), a row picked is reported to OnNumSelect
                for (int i = 0; i < n.m_strList.Length; i++) n.m_strList[i] = (i + 1).ToString();
                n.m_List.scriptWithMethodToInvoke = n; n.m_List.methodToInvokeOnSelect = "OnNumSelect";
                var b = n.gameObject.AddComponent<UIButton>(); b.scriptWithMethodToInvoke = n; b.methodToInvoke = "OnClickNumSelect";
            }));
            Scene("Inventory", typeof(ItemScene), (Action)(() =>                     // item screen (SceneJumpToShop, item id delivery); each tab and pane is a panel
            {                                                                        // it BringIns by GetComponent<UIPanel>(); a tab's pane (mItemTabPanelChildActivator) is its detail view
                var s = Find<ItemScene>();
                foreach (var p in new ItemTabPanel[] { s.mItemTabPanelItem, s.mItemTabPanelAvatar, s.mItemTabPanelEmblem }) Parts(p.gameObject, typeof(UIPanel));
                foreach (var p in ((ItemTabPanelAvatar)s.mItemTabPanelAvatar).GetComponentsInChildren<ItemTabPanelChild>(true)) Parts(p.gameObject, typeof(UIPanel));
                var detail = HostWorld.CreateObject("ItemDetail", s.transform, typeof(ItemTabPanelChildItemDetail), typeof(UIPanel));
                Tidy(detail, new List<Component>(), 1);                              // its player-select window (level-up, reset, skill items) is a template
                s.mItemTabPanelItem.mItemTabPanelChildActivator = detail.GetComponent<ItemTabPanelChildItemDetail>();
                s.mItemTabPanelAvatar.mItemTabPanelChildActivator = HostWorld.CreateObject("AvatarDetail", s.transform, typeof(ItemTabPanelChildAvatarDetail), typeof(UIPanel)).GetComponent<ItemTabPanelChildAvatarDetail>();
                s.mItemTabPanelEmblem.mItemTabPanelChildActivator = HostWorld.CreateObject("EmblemDetail", s.transform, typeof(ItemTabPanelChildEmblemDetail), typeof(UIPanel)).GetComponent<ItemTabPanelChildEmblemDetail>();
            }));
            Scene("FriendList", typeof(FriendScene), typeof(FD_FriendDataManager), R("GUI Camera Default", typeof(Camera))); // "FriendScene#Awake"; FD_UserDetailedInfoView finds "GUI Camera Default"
            Scene("FriendMatchList", typeof(FriendMatchScene), typeof(FD_FriendDataManager)); // "FriendMatchScene#Awake"
            Scene("PlayerList", typeof(PlayerListScene));
            Scene("Barcode", typeof(BarcodeScene));                                  // "BarcodeScene#Awake"
            Scene("Stats", typeof(TP_ChangeEmblemView), R("GUI Camera Default", typeof(Camera))); // no class of its own: Top's emblem button opens it; TP_ChangeEmblemView finds its CoverFlowList and "GUI Camera Default"
            Scene("Option", typeof(OptionScene), (Action)(() =>                      // "OptionScene.Awake()"; its comment window's drop-downs open
            {                                                                        // the window's phrase lists and report a pick to OnChoicePanelPhraseN
                var v = Find<OptionScene>().changeCommentPrefab;
                var choices = new[] { v.phraseChoice1, v.phraseChoice2, v.phraseChoice3 };
                var lists = new[] { v.phraseList1, v.phraseList2, v.phraseList3 };
                for (int i = 0; i < 3; i++) { choices[i].list = lists[i]; choices[i].scriptWithMethodToInvoke = v; choices[i].methodToInvokeOnChoice = "OnChoicePanelPhrase" + (i + 1); }
            }));
            Scene("SelfTraining", typeof(SelfTrainingScene));
            Scene("RepresentationFriendSelect", typeof(FriendMatchScene), typeof(CupFriendListGenerator), typeof(FD_FriendDataManager)); // no class of its own: the cup friend rows (CupFriendPanel) look for a FriendMatchScene
            Scene("LoadMotion", typeof(LoadMotionScene));                            // "LoadMotionScene#Awake"
            Scene("Team", typeof(TeamManager), typeof(ReturnButton), R("Game Start Button", typeof(GameStartButton)), typeof(FormationMenu),
                typeof(ScoutButton), typeof(DeckLimit));                             // "TeamManager Awake"; the buttons FindObjectOfType(TeamManager); tutorials point at "Game Start Button"
            Scene("PurchaseRecoveryScene", typeof(PurchaseRecoveryScene));
            Scene("LegendMissionFriendSelect", typeof(FriendMatchScene), typeof(CupFriendListGenerator), typeof(FD_FriendDataManager)); // as RepresentationFriendSelect
            Scene("SkillSlotScene", typeof(CMainSlotGUI), typeof(CLever), typeof(SkillSlotCamera)); // no class of its own: the slot machine GUI, lever and reel camera
            Scene("ChallengeBlank", typeof(ChallengeBlankScene));
            Scene("Vip", typeof(VIPScene), typeof(OKDialog), (Action)(() => Parts(Find<VIPScene>().panel, typeof(NGUIGrid))));   // "VIPScene#Awake"; OKDialog: the NGUI scenes' message box; SetItems lays the gifts out on the panel's grid

            // ---- other scene names the scripts load
            Scene("MiniGame", typeof(MinigameMain));                                 // SelfTrainingScene; "Minigame#Awake"
            Scene("Config", typeof(OptionScene));                                    // legacy MainMenu's name for the option screen
            Scene("formationTest", typeof(TeamManager), typeof(ReturnButton), typeof(GameStartButton), typeof(FormationMenu)); // legacy MainMenu's formation screen
            Scene("Trade", typeof(TradeScene));                                      // friend trade ("TradeScene#Awake"): no loader names it; GameScene.Trade (the menu's trade item, with the
                                                                                     // notify_trade icon) now loads "Market", so the enum member's own name is given to this screen

            // ---- match cut scenes (CutScene.PlayTheScene, RunningAfterGoal, StartPK, StartResultScene, PromotionScene);
            //      CutSceneManager moves the chain on, SceneSkipButton skips it
            Cut("CtoC_Counter", typeof(CS_CtoC_Counter));
            Cut("CtoC_Dribble", typeof(CS_CtoC_Dribble));
            Cut("CtoC_Middle", typeof(CS_CtoC_Middle));
            Cut("CtoC_PostPlay", typeof(CS_CtoC_PostPlay));
            Cut("LtoC_CutInDribble", typeof(CS_CtoC_CutInDribble));
            foreach (var name in new[] { "CtoC_Through", "CtoL_OneTwo", "LtoC_Cross", "LtoC_EarlyCross", "LtoC_Cross_backpass",
                "LtoL_ShortPass", "R_CornerKick", "L_FreeKick", "Goal", "PenaltyKick", "LeaguePromotion" })
                Cut(name, typeof(CutScene));
            foreach (var name in new[] { "Result_Win", "Result_Loss", "Result_Draw" })
                Cut(name, typeof(CutScene));

            Prefabs();
            Assets();
        }

        static void Prefabs()
        {
            // Persistent managers (GetInstance loads them)
            Prefab("Game/GameStateManager", typeof(GameStateManager));              // its prefab fields: status bar, menu bar, background, level-up screen
            Prefab("Host/GameMenuBar", MenuBar);                                     // GameStateManager.prefabMenuBar
            Prefab("GUI/DialogManager", typeof(DialogManager));                      // masks, network mark and the SystemDialog template
            Prefab("Host/MarkNetworkAccess", root => { root.AddComponent<MeshRenderer>(); root.transform.position = new Vector3(0f, 0f, -35f); });
                                                                                     // DialogManager.Awake wants it between the system mask (z -40) and 30 before the app mask (z 0)
            Prefab("Network/NetworkManager", root =>
            {
                var nm = root.AddComponent<NetworkManager>();
                // The key TextAssets: files beside the prefab if src/Resources has them (it has none: they stay blank).
                nm.textKeyNetwork = Resources.Load("Network/textKeyNetwork", typeof(TextAsset)) as TextAsset;
                nm.textKeyNetwork_dev_sta = Resources.Load("Network/textKeyNetwork_dev_sta", typeof(TextAsset)) as TextAsset;
                nm.textKeySave = Resources.Load("Network/textKeySave", typeof(TextAsset)) as TextAsset;
                Fill(root, new List<Component> { nm });
            });

            // Overlays and dialogs
            Prefab("NGUI/NGUILoadTips", typeof(NGUILoadTips));
            Prefab("NGUI/NGUIGuess", typeof(NGUIGuess));
            Prefab("CrossOver/DownloadProgress", typeof(DownloadProgress));
            Prefab("LegendMission/LegendDialog", typeof(LegendDialog));
            Tapped("Host/MemberListItem", typeof(UIListItem), typeof(MemberListItem), "OnClickPanel");   // a self-training member row: a tap selects him
            Tapped("Host/FD_FriendListGeneratorRow", typeof(UIListItem), typeof(FD_FriendPanel), "OnClickPanel");   // a friend row: a tap visits (friend list)
            Tapped("Host/FM_FriendListGeneratorRow", typeof(UIListItem), typeof(FM_FriendPanel), "OnClickPanel");   // or challenges (friendly match)
            Tapped("Host/CLegendAppearanceScene", typeof(UIButton), typeof(CLegendAppearanceScene), "DestroyObj");   // the legend's appearance: a tap
                                                                                     // once it has played ends it
            Prefab("LegendMission/StampMove", typeof(ProgressStampMove));
            Prefab("RepresentationGame/Player Information Window", typeof(PlayerInformationWindow));
            Prefab("Host/PlayerGetScene", root =>                                    // the footballer reveal (gacha, barcode) plays to its end by itself: the
            {                                                                        // runner (PPath1..4) passes Trigger1..4, the kicked ball (BPath1) Trigger5,
                Build(root, new List<Root> { R("", typeof(PlayerGetScene)) });      // the camera ("Main Camera") and the shine report their moves' end, and
                var s = root.GetComponent<PlayerGetScene>();                         // the info view slides in (WPath1)
                foreach (var mover in new[] { s.playerObject.gameObject, s.ballObject }) { Parts(mover, typeof(BoxCollider), typeof(Rigidbody)); mover.GetComponent<Rigidbody>().isKinematic = true; }
                for (int i = 1; i <= 4; i++) { Way(root, "PPath" + i, new Vector3(10f * i - 10f, 0f, 0f), new Vector3(10f * i, 0f, 0f)); Spot(root, "Trigger" + i, new Vector3(i < 4 ? 10f * i : 35f, 0f, 0f)); }
                Way(root, "BPath1", new Vector3(30f, 5f, 0f), new Vector3(50f, 5f, 0f));
                Spot(root, "Trigger5", new Vector3(50f, 5f, 0f));
                Way(root, "WPath1", new Vector3(-700f, 0f, 0f), Vector3.zero);
                s.playerCamera.name = "Main Camera";
                s.shineView.name = "GetMessageShine";
                Parts(s.playerCamera.gameObject, typeof(ActionPlayer));
                Parts(s.shineView, typeof(ActionPlayer));
            });
            Prefab("Campaign/NCampaignManager", typeof(NCampaignScene));
            Prefab("Campaign/Campaign2Manager", typeof(Campaign2Scene));
            Prefab("Host/TP_ChangeCommentView", root =>                              // OptionScene.changeCommentPrefab: each phrase Choice drops down its own phrase list
            {
                Build(root, new List<Root> { R("", typeof(TP_ChangeCommentView)) });
                var v = root.GetComponent<TP_ChangeCommentView>();
                v.phraseChoice1.list = v.phraseList1; v.phraseChoice2.list = v.phraseList2; v.phraseChoice3.list = v.phraseList3;
            });
            Prefab("Login/UserPolicyListItem", root => { Fill(root, new List<Component> { root.AddComponent<UIListItem>() }); HostWorld.CreateObject("Label", root.transform, typeof(Label)); });
            Prefab("GUI/TopMenuListItemChallenge", root => { Fill(root, new List<Component> { root.AddComponent<UIListItem>() }); HostWorld.CreateObject("Mask", root.transform, typeof(MeshRenderer)); });
            Prefab("Top/TP_ButtonChallenge_Rookie", typeof(UIButton));
            Prefab("Top/TP_ButtonChallenge_Young", typeof(UIButton));
            Prefab("Top/TP_Banner", typeof(MeshRenderer));

            // Short tutorial
            Prefab("Tutorial/CreateClub", root =>                                    // "CreateClubScene#Awake": the club-creation panels; a row picked
            {                                                                        // from the area or town drop-down is reported to OnChoicePanelNameArea/Town
                Build(root, new List<Root> { R("", typeof(CreateClubScene)) });
                var c = root.GetComponent<CreateClubScene>();
                c.areaChoice.scriptWithMethodToInvoke = c; c.areaChoice.methodToInvokeOnChoice = "OnChoicePanelNameArea";
                c.townChoice.scriptWithMethodToInvoke = c; c.townChoice.methodToInvokeOnChoice = "OnChoicePanelNameTown";
            });
            Prefab("Tutorial/ShortTutorialCover", typeof(MeshRenderer));
            Prefab("Tutorial/PushIcon", typeof(MeshRenderer));

            // Challenge (Tutorial2)
            Prefab(Tutorial2Scene.PREFAB_PATH, typeof(Tutorial2Scene),                // the challenge board; the parts Tutorial2Scene finds by name:
                R("objectsBase/BG", typeof(MeshRenderer)), R("objectsBase/Panels", typeof(MeshRenderer)),
                R("objectsInfo/Assistant/Image_Assistant", typeof(MeshRenderer)), R("objectsInfo/Button_Challenge", typeof(LabelButton)),
                R("objectsInfo/Button_Close", typeof(LabelButton)), R("objectsInfo/T2_Window_Mission", typeof(MeshRenderer)),
                R("objectsInfo/T2_Window_Awards/Img_Award2", typeof(MeshRenderer)), R("objectsInfo/T2_Window_Awards/Label_Award2", typeof(Label)),
                R("objectsInfo/T2_Window_Awards/Label_AwardName2", typeof(Label)), R("objectsInfo/T2_Window_Awards/Label_MissionClear", typeof(Label)),
                R("objectsInfo/T2_Window_Awards/Label_MissionComplete", typeof(Label)),
                R("objectsNormal/Assistant/Image_Assistant", typeof(MeshRenderer)), R("objectsNormal/Buttons/Button_Close", typeof(LabelButton)),
                R("objectsNormal/T2_Bar_Challenge", typeof(MeshRenderer)),
                R("objectsStart/Assistant/Image_Assistant", typeof(MeshRenderer)), R("objectsStart/T2_Window_Start", typeof(MeshRenderer)),
                R("objectsStart/TouchScreen", typeof(MeshRenderer)));
            Prefab("Tutorial2/Button_Close", typeof(LabelButton));
            Prefab("Tutorial2/Button_Challenge", typeof(LabelButton));
            foreach (var set in new[] { "Tutorial2/First_Panels", "Tutorial2/Second_Panels" })
                Prefab(set, root => { for (int i = 1; i <= 9; i++) HostWorld.CreateObject("T2_Panel" + i, root.transform, typeof(MeshRenderer)); });

            // Player models
            Prefab("Character/Prefab/Player", Motions);                              // AvatarController.PrefabList: its .animation gets the clips
            Prefab("Character/Motion/modelMotion", Motions);                         // LoadMotion: FindObjectOfType(Animation)
            // The avatar models of the asset bundles (AssetBundle.Load reads this table): AvatarInfomation.Generate takes the
            // first SkinnedMeshRenderer of each (its root bone by name), the body's seven materials (BodyPart material indices)
            Prefab("player", root => { Motions(root); ModelPart(root, "skin", 1); });
            foreach (var body in new[] { "body_0000", "body_0001" }) Prefab(body, root => ModelPart(root, "body", 7));
            for (int i = 0; i < 200; i++)                                           // model_hair_0000_0199, model_head_0000_0199
            {
                Prefab(string.Format("hair_{0:d4}", i), root => ModelPart(root, "hair", 1));
                Prefab(string.Format("head_{0:d4}", i), root => ModelPart(root, "head", 1));
            }
        }

        /// <summary>The persistent menu bar: one list item per GameScene 0..20 (the item index is the scene), each with the
        /// "Mask" child GameMenuBar hides and shows; item 3 (Daily) also has the "Cube" it blinks. Selecting an item calls
        /// GameMenuBar.OnListSelectGotoScene, as the prefab's list was set up.</summary>
        static void MenuBar(GameObject root)
        {
            Build(root, new List<Root> { R("", typeof(GameMenuBar)) });
            var bar = root.GetComponent<GameMenuBar>();
            var list = bar.menuList;
            list.scriptWithMethodToInvoke = bar;
            list.methodToInvokeOnSelect = "OnListSelectGotoScene";
            var items = new List<GameObject>();
            for (var scene = GameScene.Top; scene < GameScene.MenuKind; scene++)
            {
                var item = HostWorld.CreateObject(scene.ToString(), list.transform, typeof(UIListItem));
                item.GetComponent<UIListItem>().Text = scene.GetLabel();
                HostWorld.CreateObject("Mask", item.transform, typeof(MeshRenderer));
                if (scene == GameScene.Daily) HostWorld.CreateObject("Cube", item.transform, typeof(MeshRenderer));
                items.Add(item);
            }
            SceneItems(list, items);
        }

        /// <summary>Items already under a list in the scene/prefab: EZ GUI's UIScrollList.sceneItems (added at Start) where the
        /// stand-in has it, else added now (which a clone of a template does not keep).</summary>
        static void SceneItems(UIScrollList list, List<GameObject> items)
        {
            var f = typeof(UIScrollList).GetField("sceneItems");
            if (f != null && f.FieldType == typeof(GameObject[])) f.SetValue(list, items.ToArray());
            else foreach (var go in items) list.AddItem(go);
        }

        /// <summary>An Animation with a one-second clip for every motion the scripts name (PlayerAvatar.AnimationId labels).</summary>
        static void Motions(GameObject root)
        {
            var anim = root.AddComponent<Animation>();
            foreach (AnimationId id in Enum.GetValues(typeof(AnimationId)))
                if (id < AnimationId.Kind) anim.AddClip(new AnimationClip { name = id.GetLabel(), length = 1f }, id.GetLabel());
        }

        static void ModelPart(GameObject root, string name, int materials)
        {
            var smr = HostWorld.CreateObject(name, root.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            smr.sharedMaterials = Enumerable.Range(0, materials).Select(i => new Material()).ToArray();
            smr.sharedMesh = new Mesh();
            var skeleton = root.transform.Find("root") ?? HostWorld.CreateObject("root", root.transform).transform;   // AvatarDefine.SKELETON_ROOT
            smr.rootBone = skeleton.Find("hips") ?? HostWorld.CreateObject("hips", skeleton).transform;
        }

        static void Assets()
        {
            // Untyped Resources.Load whose result the scripts cast to Texture/Texture2D.
            foreach (var prefix in new[] { "GUI/BackGround/", "GUI/Emblem/", "GUI/Nationality/", "GUI/GachaIcon/", "GUI/Position/",
                "Top/Banner/", "Inbox/", "Help/", "Character/Textures/", "skin_", "hair_", "face_all_" })
                Asset(prefix, typeof(Texture2D));
        }

        // ================================================================= building
        sealed class Root { public string Name; public Type[] Types; }
        /// <summary>A root object with a name and components; a name "a/b/c" puts it under the object a/b of the scene.</summary>
        static Root R(string name, params Type[] types) { return new Root { Name = name, Types = types }; }

        static void Cut(string name, Type cutScene)
        {
            Scene(name, cutScene, typeof(CutSceneManager), typeof(SceneSkipButton), R("CutSceneCamera", typeof(Camera)),   // AnimationTrigger finds "CutSceneCamera" (and the CutScene's GUICamera)
                (Action)(() =>
                {
                    // The cast of a highlight is the match's players, picked by the scene's script: no placeholders
                    var cs = Find<CutScene>();
                    foreach (var f in new[] { "initiator", "initiatorOpponent", "lastPasser", "lastPasserOpponent", "shooter", "shooter_PK", "shooterOpponent",
                        "theKeeper", "otherAttackerA", "otherAttackerB", "otherAttackerC", "otherDefenderA", "otherDefenderB", "otherDefenderC" })
                    {
                        var field = typeof(CutScene).GetField(f);
                        var go = field.GetValue(cs) as GameObject;
                        if ((object)go != null) Object.DestroyImmediate(go);
                        field.SetValue(cs, null);
                    }
                }));
        }

        /// <summary>A scene: roots are Types (a root named after the type) or R(name, types). Every scene has a GUI camera.</summary>
        static void Scene(string name, params object[] roots)
        {
            var list = new List<Root>();
            var then = new List<Action>();
            foreach (var r in roots)
            {
                if (r is Action) { then.Add((Action)r); continue; }
                var t = r as Type;
                list.Add(t != null ? R(t.Name, t) : (Root)r);
                if (list[list.Count - 1].Name.IndexOf('/') < 0)
                    foreach (var rt in list[list.Count - 1].Types) if (typeof(MonoBehaviour).IsAssignableFrom(rt) && !IsEngine(rt)) s_shared.Add(rt);
            }
            list.Add(R("GUI Camera", typeof(Camera)));
            HostWorld.RegisterScene(name, () => { Build(null, list); foreach (var a in then) a(); });
        }

        /// <summary>A prefab: Types go on the prefab's root object; R("a/b", types) adds objects under it.</summary>
        static void Prefab(string resourcePath, params object[] parts)
        {
            var list = new List<Root>();
            var own = new List<Type>();
            foreach (var p in parts) { if (p is Type) own.Add((Type)p); else list.Add((Root)p); }
            list.Insert(0, R("", own.ToArray()));
            Prefab(resourcePath, root => Build(root, list));
        }
        static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
        static void Parts(GameObject go, params Type[] types) { AddParts(go, types, new List<Component>(), 0); }
        /// <summary>Rows an editor put in a list field: n wired children named path0.. of the owner.</summary>
        static List<T> Rows<T>(Component owner, string path, int n) where T : Component
        {
            var list = new List<T>();
            for (int i = 0; i < n; i++) { var go = HostWorld.CreateObject(path + i, owner.transform, typeof(T)); Tidy(go, new List<Component>(), 1); list.Add(go.GetComponent<T>()); }
            return list;
        }

        /// <summary>A prefab whose root is a button aimed at the handler of its other component.</summary>
        static void Tapped(string resourcePath, Type button, Type script, string method)
        {
            Prefab(resourcePath, root =>
            {
                Build(root, new List<Root> { R("", button, script) });
                var b = (UIButton)root.GetComponent(button);
                b.scriptWithMethodToInvoke = (MonoBehaviour)root.GetComponent(script);
                b.methodToInvoke = method;
            });
        }

        /// <summary>A named iTween path through the nodes; a trigger area (ActionTrigger) at a point.</summary>
        static void Way(GameObject root, string name, params Vector3[] nodes)
        {
            var p = HostWorld.CreateObject(name, root.transform, typeof(iTweenPath)).GetComponent<iTweenPath>();
            p.pathName = name;
            p.nodes.AddRange(nodes);
        }
        static void Spot(GameObject root, string name, Vector3 at)
        {
            var go = HostWorld.CreateObject(name, root.transform, typeof(ActionTrigger), typeof(BoxCollider));
            go.transform.position = at;
            go.GetComponent<BoxCollider>().isTrigger = true;
        }

        /// <summary>A scroll panel whose first child is a wrap content of 4 rows carrying rowType (NGUITransfer's market lists).</summary>
        static void WrapRows(GameObject panel, Type rowType)
        {
            Parts(panel, typeof(NGUIScrollView));
            var wrap = HostWorld.CreateObject("wrap", panel.transform, typeof(NGUIWrapContent));
            for (int i = 0; i < 4; i++) Tidy(HostWorld.CreateObject("row" + i, wrap.transform, rowType), new List<Component>(), 1);
        }

        static void Prefab(string resourcePath, Action<GameObject> build)
        {
            PrefabPaths.Add(resourcePath);
            HostWorld.RegisterPrefab(resourcePath, build);
        }
        static void Asset(string pathPrefix, Type type) { HostWorld.RegisterAssetType(pathPrefix, type); }

        /// <summary>
        /// Builds roots (on the prefab root when given) and completes what the editor would have set on them:
        /// a field whose type is one of the roots' components gets that component; the other null fields get
        /// placeholders (HostWorld.Wire); then placeholders of shared types are dropped, placeholders of prefab
        /// fields become prefab templates, editor-filled arrays get their elements, known parts are added.
        /// </summary>
        static void Build(GameObject prefabRoot, List<Root> list)
        {
            var comps = new List<Component>();
            var gos = new List<GameObject>();
            foreach (var r in list)
            {
                if (r.Name.IndexOf('/') >= 0) continue;
                var go = (object)prefabRoot != null && r.Name == "" ? prefabRoot : new GameObject(r.Name);
                if ((object)prefabRoot != null && go != prefabRoot) go.transform.SetParent(prefabRoot.transform, false);
                gos.Add(go);
                foreach (var t in r.Types) comps.Add(go.AddComponent(t));
            }
            foreach (var go in gos) Fill(go, comps);
            // Objects under a path ("a/b/c"): added once what they sit under has been wired.
            foreach (var r in list)
            {
                int slash = r.Name.LastIndexOf('/');
                if (slash < 0) continue;
                var parent = Under(prefabRoot, r.Name.Substring(0, slash));
                if ((object)parent == null) { Debug.LogError("SceneTable: no object " + r.Name.Substring(0, slash)); continue; }
                if ((object)parent.transform.Find(r.Name.Substring(slash + 1)) != null && r.Types.Length == 0) continue;
                var go = new GameObject(r.Name.Substring(slash + 1));
                go.transform.SetParent(parent.transform, false);
                foreach (var t in r.Types) comps.Add(go.AddComponent(t));
                Fill(go, comps);
            }
        }

        /// <summary>The object at path (from the scene's roots, or under the prefab root); missing steps below the first
        /// are added as blank objects (a renderer, as a bare scene object has).</summary>
        static GameObject Under(GameObject prefabRoot, string path)
        {
            var parts = path.Split('/');
            var go = (object)prefabRoot == null ? HostWorld.Find(parts[0], true) : Child(prefabRoot.transform, parts[0]);
            for (int i = 1; i < parts.Length && (object)go != null; i++)
            {
                var next = Child(go.transform, parts[i]);
                if ((object)next == null) next = HostWorld.CreateObject(parts[i], go.transform, typeof(MeshRenderer));
                go = next;
            }
            return go;
        }
        static GameObject Child(Transform t, string name) { var c = t.Find(name); return (object)c != null ? c.gameObject : null; }

        static void Fill(GameObject go, List<Component> roots)
        {
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform || IsEngine(c.GetType())) continue;
                Link(c, roots);
                HostWorld.Wire(c);
            }
            Tidy(go, roots, 0);
        }

        static void Link(Component c, List<Component> roots)
        {
            foreach (var f in ObjectFields(c.GetType()))
            {
                if (f.FieldType.IsArray || !IsNull(f.GetValue(c))) continue;
                foreach (var r in roots)
                    if (r != c && f.FieldType.IsInstanceOfType(r)) { f.SetValue(c, r); break; }
            }
        }

        static void Tidy(GameObject go, List<Component> roots, int depth)
        {
            if (depth > 5) return;
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform || IsEngine(c.GetType())) continue;
                Type[] extra;
                if (s_companions.TryGetValue(c.GetType(), out extra)) AddParts(go, extra, roots, depth);
                foreach (var f in ObjectFields(c.GetType()))
                {
                    var v = f.GetValue(c);
                    if (f.FieldType.IsArray) { FillArray(c, f, roots, depth); continue; }
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) { Nested(c, f.Name, v, roots, depth, 0); continue; }
                    Type concrete;
                    if (IsNull(v) && s_concrete.TryGetValue(c.GetType().Name + "." + f.Name, out concrete))
                    {
                        var go2 = HostWorld.CreateObject(f.Name, c.transform, concrete);
                        f.SetValue(c, v = go2.GetComponent(concrete));
                    }
                    var placeholder = Placeholder(c, f.Name, v);
                    if ((object)placeholder == null) continue;
                    Component linked = null;
                    foreach (var r in roots) if (f.FieldType.IsInstanceOfType(r)) { linked = r; break; }
                    if ((object)linked == null && IsPrefabField(f)) { Object.DestroyImmediate(placeholder); f.SetValue(c, Template(c.GetType(), f)); }
                    else if ((object)linked != null || IsShared(f.FieldType)) { Object.DestroyImmediate(placeholder); f.SetValue(c, linked); }
                    else
                    {
                        string key = c.GetType().Name + "." + f.Name;
                        if (s_parts.TryGetValue(key, out extra) || s_parts.TryGetValue(go.name + "." + f.Name, out extra)) AddParts(placeholder, extra, roots, depth);
                        if (s_disabled.Contains(key)) { if (v is Behaviour) ((Behaviour)v).enabled = false; else placeholder.SetActive(false); }
                        MonoBehaviour button = placeholder.GetComponent<UIButton>();
                        if ((object)button == null) button = placeholder.GetComponent<LabelButtonWrapper>();
                        if ((object)button != null) Target(c, f.Name, button);
                        if (v is PlayerParameterRenderer) ((PlayerParameterRenderer)v).index = Shown(f.Name, -1);
                    }
                }
            }
            foreach (Transform child in go.transform) Tidy(child.gameObject, roots, depth + 1);
        }

        static void AddParts(GameObject go, Type[] types, List<Component> roots, int depth)
        {
            foreach (var t in types)
            {
                if ((object)go.GetComponent(t) != null) continue;
                var c = go.AddComponent(t);
                if (!IsEngine(t)) { Link(c, roots); HostWorld.Wire(c); }
            }
        }

        static readonly Regex s_buttonName = new Regex("^(m_)?(button|btn)?_?(?<s>.*?)(Button|Btn)?$", RegexOptions.IgnoreCase);

        /// <summary>An EZ GUI button the editor pointed at its owner's handler: the project names the handler after the
        /// button field (buttonStart → OnButtonClickStart, BackButton → OnClickBackButton, buttonOk → OnButtonClickOk).</summary>
        static void Target(Component owner, string field, MonoBehaviour button)
        {
            var script = button.GetType().GetField("scriptWithMethodToInvoke");
            var method = button.GetType().GetField("methodToInvoke");
            if (script == null || method == null || !string.IsNullOrEmpty(method.GetValue(button) as string)) return;
            var set = script.GetValue(button) as Object;
            if ((object)set != null && set != owner) return;   // aimed elsewhere (its owner's code, or a linked scene script) already
            string handler;
            if (s_handlers.TryGetValue(owner.GetType().Name + "." + field, out handler)) { script.SetValue(button, owner); method.SetValue(button, handler); return; }
            string sfx = s_buttonName.Match(field).Groups["s"].Value;
            if (sfx.Length == 0) return;
            foreach (var name in new[] { "OnButtonClick" + sfx, "OnClick" + sfx, "OnClick_" + sfx, "OnClick" + sfx + "Button", "Click" + sfx + "Button" })
                for (var t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetParameters().Length == 0 && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))
                        {
                            script.SetValue(button, owner);
                            method.SetValue(button, m.Name);
                            return;
                        }
        }

        /// <summary>Buttons whose handler is not named after the field → the handler on the owner.</summary>
        static readonly Dictionary<string, string> s_handlers = new Dictionary<string, string>
        {
            { "SystemDialog.buttonOkRed", "OnButtonClickOk" },    // warning dialogs' red OK finishes as OK does
            { "GameResultScreen.closeButton", "HideIt" },
            { "PlayerGetScene.skipButton", "SkipAction" },
            { "ImageScreenForLevelUp.screenButton", "OnClickImage" },
            { "GachaScene.backButtonGacha", "onClick_Finish" },
            { "InBoxListItem.mButton", "onClick_Received" }, { "InBoxListItem.mSaleButton", "onClick_Sale" },
            { "PlayerListPanel.infoButtonPrefabA", "OnClickInfoButton" }, { "PlayerListPanel.infoButtonPrefabB", "OnClickInfoButton" },
            { "PlayerListPanel.saleButtonPrefab", "OnClickSaleButton" },   // button prefabs: the row sets their target when it clones them
        };

        /// <summary>Unity-object fields inside a [Serializable] class field get placeholders too (child "field.sub").</summary>
        static void Nested(Component owner, string path, object v, List<Component> roots, int depth, int level)
        {
            if (v == null || level > 2 || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return;
            var type = v.GetType();
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.Assembly != typeof(TopScene).Assembly) return;
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.IsNotSerialized) continue;
                var ft = f.FieldType;
                var fv = f.GetValue(v);
                if (!typeof(Object).IsAssignableFrom(ft)) { if (!ft.IsArray) Nested(owner, path + "." + f.Name, fv, roots, depth, level + 1); continue; }
                if (!IsNull(fv) || ft.IsAbstract || ft == typeof(Object) || IsShared(ft)) continue;
                var go = HostWorld.CreateObject(path + "." + f.Name, owner.transform, ft == typeof(GameObject) || ft == typeof(Transform) ? new[] { typeof(MeshRenderer) } : new[] { ft });
                f.SetValue(v, ft == typeof(GameObject) ? (object)go : ft == typeof(Transform) ? go.transform : (object)go.GetComponent(ft));
                Tidy(go, roots, depth + 1);
            }
        }

        /// <summary>The placeholder child Wire made for this field, if the field holds one.</summary>
        static GameObject Placeholder(Component owner, string name, object v)
        {
            GameObject go = v is Component ? ((Component)v).gameObject : v as GameObject;
            if ((object)go == null || go.name != name || (object)go.transform.parent != owner.transform) return null;
            return go;
        }

        /// <summary>Arrays the editor filled: a script-sized array (new X[N]) holds nulls, and an array the scripts index
        /// with fixed numbers gets the length they use (s_arrays). Each slot gets a placeholder child "fieldN".</summary>
        static void FillArray(Component c, FieldInfo f, List<Component> roots, int depth)
        {
            var a = (Array)f.GetValue(c);
            var et = f.FieldType.GetElementType();
            int size;
            if ((a == null || a.Length == 0) && s_arrays.TryGetValue(c.GetType().Name + "." + f.Name, out size))
                f.SetValue(c, a = Array.CreateInstance(et, size));
            if (a == null || a.Length == 0) return;
            bool unity = typeof(Object).IsAssignableFrom(et);
            if (unity && (et.IsAbstract || et == typeof(Object) || et == typeof(Component) || IsShared(et))) return;
            for (int i = 0; i < a.Length; i++)
            {
                if (!IsNull(a.GetValue(i))) continue;
                if (!unity)
                {
                    if ((et.Attributes & TypeAttributes.Serializable) != 0 && et.GetConstructor(Type.EmptyTypes) != null) a.SetValue(Activator.CreateInstance(et), i);
                    continue;
                }
                if (!typeof(Component).IsAssignableFrom(et) && et != typeof(GameObject))
                {
                    var asset = Resources.Load(f.Name + i, et);   // a blank asset of that type (Texture2D, Material, ...)
                    if (!IsNull(asset)) a.SetValue(asset, i);
                    continue;
                }
                Type[] parts;
                var types = et == typeof(GameObject) || et == typeof(Transform) ? new[] { typeof(MeshRenderer) } : new[] { et };
                string prefix;
                if (!s_arrayNames.TryGetValue(c.GetType().Name + "." + f.Name, out prefix)) prefix = f.Name;
                var row = c.transform;
                if (s_rowed.Contains(c.GetType().Name + "." + f.Name)) { row = HostWorld.CreateObject(prefix + i + "Row", row).transform; HostWorld.CreateObject("name", row, typeof(Label)); }
                var go = HostWorld.CreateObject(prefix + i, row, types);
                if (s_parts.TryGetValue(c.GetType().Name + "." + f.Name, out parts)) AddParts(go, parts, roots, depth);
                a.SetValue(et == typeof(GameObject) ? (object)go : et == typeof(Transform) ? go.transform : (object)go.GetComponent(et), i);
                if (et == typeof(PlayerParameterRenderer)) go.GetComponent<PlayerParameterRenderer>().index = Shown(f.Name, i);
                Tidy(go, roots, depth + 1);
            }
        }

        /// <summary>The parameter a footballer window's number label shows: a field named after one (parametersLevel, exp,
        /// allocatablePt), the field player's parameters in their order, the keeper's five (GoalKeeperParameters).</summary>
        static PlayerParameterRenderer.paramIndex Shown(string field, int i)
        {
            if (field == "GoalKeeperParameters") return s_keeperShown[i];
            if (i >= 0) return (PlayerParameterRenderer.paramIndex)i;
            foreach (PlayerParameterRenderer.paramIndex p in Enum.GetValues(typeof(PlayerParameterRenderer.paramIndex)))
                if (field.EndsWith(p.ToString(), StringComparison.OrdinalIgnoreCase)) return p;
            return default(PlayerParameterRenderer.paramIndex);
        }
        static readonly PlayerParameterRenderer.paramIndex[] s_keeperShown = { PlayerParameterRenderer.paramIndex.Jump, PlayerParameterRenderer.paramIndex.Toughness,
            PlayerParameterRenderer.paramIndex.Saving, PlayerParameterRenderer.paramIndex.Stamina, PlayerParameterRenderer.paramIndex.Defense };

        static bool IsPrefabField(FieldInfo f)
        {
            var n = f.Name.ToLowerInvariant();
            return n.Contains("prefab") || n.Contains("prafab") || s_prefabFields.ContainsKey(f.DeclaringType.Name + "." + f.Name);
        }

        static string PrefabKey(Type owner, FieldInfo f, out Type[] types)
        {
            string key;
            types = null;
            Type[] row;
            if (f.Name == "itemPrefab" && typeof(ListGenerator).IsAssignableFrom(owner))
            {
                if (!s_listRows.TryGetValue(owner, out row)) row = new[] { typeof(UIListItem) };
                // A list generator's row: a list item carrying the row panel its SetListItem reads.
                key = row.Length == 1 && row[0] == typeof(UIListItem) ? "ListItem" : owner.Name + "Row";
                types = typeof(UIListItem).IsAssignableFrom(row[0]) ? row : new[] { typeof(UIListItem) }.Concat(row).ToArray();
                return key;
            }
            if (!s_prefabFields.TryGetValue(f.DeclaringType.Name + "." + f.Name, out key))
                key = typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform) ? f.FieldType.Name : f.Name;
            return key;
        }

        /// <summary>What a prefab field refers to: a template (never in the scene, never awake) that Instantiate clones.</summary>
        static Object Template(Type owner, FieldInfo f)
        {
            Type[] types;
            bool component = typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform);
            string key = PrefabKey(owner, f, out types);
            if (types == null && !s_templates.TryGetValue(key, out types)) types = component ? new[] { f.FieldType } : new[] { typeof(MeshRenderer) };
            string path = "Host/" + key;
            if (s_building.Contains(path)) return null;
            if (!PrefabPaths.Contains(path))
                Prefab(path, root =>
                {
                    s_building.Add(path);
                    try { Build(root, new List<Root> { R("", types) }); }
                    finally { s_building.Remove(path); }
                });
            var o = Resources.Load(path, typeof(GameObject)) as GameObject;
            if ((object)o == null) return null;
            string handler;
            var button = o.GetComponent<UIButton>();
            if ((object)button != null && s_handlers.TryGetValue(owner.Name + "." + f.Name, out handler)) button.methodToInvoke = handler;
            if (f.FieldType == typeof(GameObject)) return o;
            return f.FieldType == typeof(Transform) ? (Object)o.transform : o.GetComponent(f.FieldType);
        }
        static readonly HashSet<string> s_building = new HashSet<string>();

        static bool IsShared(Type t)
        {
            foreach (var s in s_shared) if (s.IsAssignableFrom(t)) return true;
            return false;
        }
        static bool IsEngine(Type t) { return t.Assembly == typeof(GameObject).Assembly && t.Namespace == "UnityEngine"; }
        static bool IsNull(object v) { return v == null || (v is Object && (Object)v == null); }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();
        /// <summary>Serialized instance fields (public or [SerializeField]) holding Unity objects, arrays, or [Serializable] objects.</summary>
        static List<FieldInfo> ObjectFields(Type type)
        {
            List<FieldInfo> r;
            if (s_fields.TryGetValue(type, out r)) return r;
            r = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft) || ft.IsArray && ft.GetArrayRank() == 1
                        || ft.IsClass && ft != typeof(string) && (ft.Attributes & TypeAttributes.Serializable) != 0 && ft.Assembly == typeof(TopScene).Assembly)
                        r.Add(f);
                }
            return s_fields[type] = r;
        }

        // ================================================================= what the editor set
        /// <summary>Types that live across scenes (DontDestroyOnLoad singletons, the match objects), debug-only tools,
        /// and every scene's own controller (added by Scene): a field of such a type gets no placeholder of its own.</summary>
        static readonly HashSet<Type> s_shared = new HashSet<Type>
        {
            typeof(TheGame), typeof(Team), typeof(FinishPattern), typeof(Player), typeof(GameStateManager), typeof(DialogManager),
            typeof(NetworkManager), typeof(Sound), typeof(SaveDataManager), typeof(GameTotalDataManager), typeof(ShortTutorialManager),
            typeof(GuidanceManager), typeof(NewsView), typeof(UnionSDKCallBackClz), typeof(Android_Utils), typeof(GameMenuBar),
            typeof(GameStatusBar), typeof(ScreenCover), typeof(AssetBundleLoader), typeof(AssetBundleDownloader), typeof(S_AppleServer),
            typeof(FD_FriendDataManager), typeof(PlayerGenerator),
        };

        /// <summary>Prefab fields whose instances the scripts GetComponent on, or find by their clone name → template name.</summary>
        static readonly Dictionary<string, string> s_prefabFields = new Dictionary<string, string>
        {
            { "TrainingScene.prefabTheGame", "TheGame" }, { "LeagueManager.theGame", "TheGame" },
            { "RepresentationGameScene.theGame", "TheGame" }, { "NightRepresentationGameScene.theGame", "TheGame" },
            { "LegendMissionScene.theGame", "TheGame" }, { "FriendMatchScene.theGame", "TheGame" },
            { "TrainingScene.prefabResultScreen", "Result Screen" }, { "LeagueManager.resultScreen", "Result Screen" }, { "TheGame.finishPatternPreafab", "FinishPattern" },
            { "GachaGachaponPanel.mPlayerGetScenePrefab", "PlayerGetScene" },
            { "BarcodeScene.prefabEffectGetFootballer", "PlayerGetScene" },
            { "DialogManager.prefabDialog", "SystemDialog" }, { "DialogManager.prefabScreenMask", "ScreenMask" },
            { "DialogManager.prefabScreenMaskForDisable", "ScreenMaskForDisable" }, { "DialogManager.prefabMarkNetworkAccess", "MarkNetworkAccess" },
            { "PlayerInformationButton.theWindow", "Player Information Window" },
            { "ScrollListForPrefab.m_ListItemPrefab", "NumberListItem" },   // the number picker's rows (NumSelector's SetItem(typeof(NumberListItem)))
            { "CoverFlowList.m_ListItemPrefab", "CoverFlowListItem" },   // shop, emblem lists: SetItem(typeof(CoverFlowListItem)) GetComponents it on each clone
            { "FormationList.itemPrefab", "LabelListItem" }, { "FormationList.topLabel", "LabelListItem" }, { "FormationMenu.itemPrefab", "LabelListItem" },
            { "SelfTrainingMemberList.listItem", "MemberListItem" }, { "SelectStartingLinup.listItem", "PlayerListItem" },
            { "SelfTrainingMemberList.startingLineupsLabel", "LabelListItem" }, { "SelfTrainingMemberList.subLabel", "LabelListItem" },
            { "SelfTrainingMemberList.reserveLabel", "LabelListItem" }, { "SelectStartingLinup.startingLineupsLabel", "LabelListItem" },
            { "SelectStartingLinup.subLabel", "LabelListItem" }, { "SelectStartingLinup.reserveLabel", "LabelListItem" },
            { "PlayerListPanel.infoButtonPrefabA", "InfoButton" }, { "PlayerListPanel.infoButtonPrefabB", "InfoButton" }, { "PlayerListPanel.saleButtonPrefab", "SaleButton" },
        };
        /// <summary>Template name → its components (default: the field's component type, or a blank renderer).</summary>
        static readonly Dictionary<string, Type[]> s_templates = new Dictionary<string, Type[]>
        {
            { "TheGame", new[] { typeof(TheGame) } },
            { "Result Screen", new[] { typeof(GameResultScreen) } },
            { "PlayerGetScene", new[] { typeof(PlayerGetScene) } },
            { "SystemDialog", new[] { typeof(SystemDialog) } },
            { "Player Information Window", new[] { typeof(PlayerInformationWindow) } },
            { "ListItem", new[] { typeof(UIListItem) } },
            { "NumberListItem", new[] { typeof(UIListItem), typeof(NumberListItem), typeof(Label) } },
            { "CoverFlowListItem", new[] { typeof(CoverFlowListItem) } },
            { "PlayerListItem", new[] { typeof(UIListItem), typeof(PlayerListItem) } },
            { "LabelListItem", new[] { typeof(LabelListItem) } },
        };

        /// <summary>List generators → the components of their row (ListGenerator.itemPrefab): what SetListItem casts or GetComponents.</summary>
        static readonly Dictionary<Type, Type[]> s_listRows = new Dictionary<Type, Type[]>
        {
            { typeof(TrainingTeamMenuListGenerator), new[] { typeof(TrainingTeamMenuListItem) } },
            { typeof(TradePlayerListGenerator), new[] { typeof(TradePlayerListPanel) } },
            { typeof(CupFriendPlayerListGenerator), new[] { typeof(CupFriendPlayerPanel) } },
            { typeof(NightCupMatchListGenerator), new[] { typeof(NightCupMatchPanel) } },
            { typeof(SelectPlayerListGenerator), new[] { typeof(SelectPlayerPanel) } },
            { typeof(NightCupRecordListGenerator), new[] { typeof(NightCupRecordPanel) } },
            { typeof(CupRecordListGenerator), new[] { typeof(NightCupRecordPanel) } },
            { typeof(FD_SearchListGenerator), new[] { typeof(FD_SearchPanel) } },
            { typeof(FM_SearchListGenerator), new[] { typeof(FD_SearchPanel) } },
            { typeof(TradePlayerFixListGenerator), new[] { typeof(TradePlayerFixListPanel) } },
            { typeof(CupMatchListGenerator), new[] { typeof(CupMatchPanel) } },
            { typeof(CreateCampaignListGenerator), new[] { typeof(Label) } },
            { typeof(TradeListGenerator), new[] { typeof(TradePanel) } },
            { typeof(FD_ActivityListGenerator), new[] { typeof(FD_HistoryPanel) } },
            { typeof(InBoxListGenerator), new[] { typeof(InBoxListItem) } },
            { typeof(InBoxSendHistoryListGenerator), new[] { typeof(InBoxSendHistoryListItem) } },
            { typeof(InBoxHistoryListGenerator), new[] { typeof(InBoxHistoryListItem) } },
            { typeof(CupGameStatusListGenerator), new[] { typeof(CupGameStatePanel) } },
            { typeof(CupFriendListGenerator), new[] { typeof(CupFriendPanel) } },
            { typeof(PresentPlayerListGenerator), new[] { typeof(PresentPlayerListPanel) } },
            { typeof(FD_FriendListGenerator), new[] { typeof(FD_FriendPanel) } },
            { typeof(FM_FriendListGenerator), new[] { typeof(FM_FriendPanel) } },
            { typeof(PlayerListGenerator), new[] { typeof(PlayerListPanel) } },
        };

        /// <summary>Editor-filled arrays the scripts index with fixed numbers → the length they use.</summary>
        static readonly Dictionary<string, int> s_arrays = new Dictionary<string, int>
        {
            { "AwardWindow.image_Award", 2 }, { "AwardWindow.avatar_Award", 2 },   // Awake: image_Award[0], [1]; one avatar per image
            { "DailyScene.panelBtns", 5 },                        // one per DailyScene.Tabs (TASK..LOGIN)
            { "MinigameMain.scoreObject", 4 }, { "MinigameMain.timeObject", 4 }, { "MinigameMain.timeCountTexture", 10 }, { "MinigameMain.scoreCountTexture", 10 },   // four digits (SetScoreWindow up to scoreObject[3]), ten digit textures
            { "LegendMissionScene.pMissionName", 4 }, { "LegendMissionScene.pSkills", 3 }, { "LegendMissionScene.pTabTex", 3 },
            { "LegendMissionScene.pTexLockAdvent", 2 }, { "LegendMissionScene.pStamp", 5 },   // five stage stamps
            { "AwardWindow.clipCamera", 2 }, { "AwardWindow.label_Name", 2 }, { "AwardWindow.image_Position", 2 }, { "AwardWindow.posStar", 7 }, { "CupAwardsWindow.clipCamera", 2 }, { "CupAwardsWindow.image_Award", 2 }, { "CupAwardsWindow.image_Position", 2 }, { "CupAwardsWindow.avatar_Award", 2 }, { "CupAwardsWindow.label_Name", 2 }, { "CupAwardsWindow.posStar", 2 },
            { "NightCupAwardsWindow.clipCamera", 2 }, { "NightCupAwardsWindow.image_Award", 2 }, { "NightCupAwardsWindow.image_Position", 2 }, { "NightCupAwardsWindow.avatar_Award", 2 }, { "NightCupAwardsWindow.label_Name", 2 }, { "NightCupAwardsWindow.posStar", 2 }, { "Campaign2Scene.objectPanel", 2 },   // cup award windows: left and right slots
            { "SelfTrainingScene.buttons", 3 }, { "SelfTrainingScene.windows", 3 }, { "SelfTrainingScene.m_objStars", 8 },   // PANEL_TYPE; eight stars
            { "GameResultScreenListItem.viewName", 2 }, { "GameResultScreenListItem.viewValue", 2 },   // LEFT, RIGHT
            { "CharaMakeScene.labelBarcodeParts", 8 },            // Skin .. Break
            { "RepresentationGameScene.TabButtons", 3 }, { "NightRepresentationGameScene.TabButtons", 3 },   // a year tab each (OLD_RECORD_YEAR_NUM)
            { "CupResultNameImage.TexPhaseList", 4 }, { "CupResultNameImage.TexNumberList", 10 }, { "CupResultRankImage.TexNumberList", 10 },   // four phases; digits
            { "LoginScene.pTexBg", 1 }, { "LoginScene.pTexPageNum", 1 },   // the start's explanation pages (ExplanationUpdate shows page 0 at least)
            { "BarcodeScene.labelSkill", 3 }, { "BarcodeScene.imageParamRarities", 7 },   // skill slots (SKILL_COUNT); stars up to the top rarity
            { "LoadingTextControl.textTextures", 1 }, { "NDropDownList.showItems", 2 }, { "SelectPlayerPanel.buttonInfo", 2 },
            { "TopScene.TexTop3List", 2 }, { "NCampaignScene.panelList", 9 },   // "panelList must hold at least 9 sprites"
            { "Tutorial2Scene.objectPanel", 10 }, { "Tutorial2Scene.buttonPanel", 10 }, { "Tutorial2Scene.path_Ball", 10 },   // panels 1..9 (and 10..18 reuse 1..9)
            { "CMainSlotGUI.m_cBlueEffectGroup", 4 }, { "CMainSlotGUI.m_fBlueEffectGroup", 4 },   // "Four is fixed here"
            { "PlayerInformationWindow.FieldPlayerParameters", 19 }, { "PlayerInformationWindow.GoalKeeperParameters", 5 },   // Kick .. Tactics; the keeper's five
            { "PlayerGetScene.particles", 3 },                    // the reveal's shine for 3 stars and up (particles[0..2])
        };

        /// <summary>Label arrays whose labels each sit in a row of their own beside the row's name label (the scripts reach
        /// the row as the label's parent, to name it or hide it).</summary>
        static readonly HashSet<string> s_rowed = new HashSet<string> { "GachaResultPanel.mPlayerParams", "ItemTabPanelChildPlayerDetail.mPlayerParams" };

        /// <summary>Array elements the scripts know by name → the name before the index (default: the field's name).</summary>
        static readonly Dictionary<string, string> s_arrayNames = new Dictionary<string, string>
        {
            { "DailyScene.panelBtns", "" },                      // OnTabClick: Convert.ToInt32(go.name)
        };

        /// <summary>Components the scripts GetComponent on a field's object (GameObject fields, or beside a component).</summary>
        static readonly Dictionary<string, Type[]> s_parts = new Dictionary<string, Type[]>
        {
            // lists whose generator the scripts GetComponent on the list object
            { "FriendMatchScene.friendList", new[] { typeof(FM_FriendListGenerator) } }, { "FriendMatchScene.searchList", new[] { typeof(FM_SearchListGenerator) } },
            { "FriendScene.friendList", new[] { typeof(FD_FriendListGenerator) } }, { "FriendScene.historyList", new[] { typeof(FD_ActivityListGenerator) } },
            { "FriendScene.searchList", new[] { typeof(FD_SearchListGenerator) } },
            { "GachaHistoryPanel.historyList", new[] { typeof(GachaPlayerListGenerator) } },
            { "InBoxHistoryListPanel.mInBoxScrollList", new[] { typeof(InBoxHistoryListGenerator) } },
            { "InBoxListPanel.mInBoxScrollList", new[] { typeof(InBoxListGenerator) } },
            { "InBoxSendHistoryListPanel.mInBoxScrollList", new[] { typeof(InBoxSendHistoryListGenerator) } },
            { "NightRepresentationGameScene.ListFriend", new[] { typeof(CupFriendPlayerListGenerator) } },
            { "NightRepresentationGameScene.ListGame", new[] { typeof(NightCupMatchListGenerator) } },
            { "NightRepresentationGameScene.ListGameStatus", new[] { typeof(CupGameStatusListGenerator) } },
            { "NightRepresentationGameScene.ListMyPage", new[] { typeof(NightCupRecordListGenerator) } },
            { "NightRepresentationGameScene.ListRank", new[] { typeof(NightCupRecordListGenerator) } },
            { "RepresentationGameScene.ListFriend", new[] { typeof(CupFriendPlayerListGenerator) } },
            { "RepresentationGameScene.ListGame", new[] { typeof(CupMatchListGenerator) } },
            { "RepresentationGameScene.ListGameStatus", new[] { typeof(CupGameStatusListGenerator) } },
            { "RepresentationGameScene.ListMyPage", new[] { typeof(CupRecordListGenerator) } },
            { "RepresentationGameScene.ListRank", new[] { typeof(CupRecordListGenerator) } },
            { "PlayerListScene.playerList", new[] { typeof(PlayerListGenerator) } },
            { "PresentScene.playerList", new[] { typeof(PresentPlayerListGenerator) } },
            { "TradeScene.friendList", new[] { typeof(TradeListGenerator) } }, { "TradeScene.playerList", new[] { typeof(TradePlayerListGenerator) } },
            { "TradeScene.tradeList", new[] { typeof(TradePlayerFixListGenerator) } },
            { "TP_ChangeCommentView.phraseList1", new[] { typeof(TP_PhraseListGenerator) } }, { "TP_ChangeCommentView.phraseList2", new[] { typeof(TP_PhraseListGenerator) } },
            { "TP_ChangeCommentView.phraseList3", new[] { typeof(TP_PhraseListGenerator) } },
            { "OP_HelpView.HelpMenuList", new[] { typeof(OP_HelpMenuListGenerator) } }, { "OP_HelpView.HelpList", new[] { typeof(OP_HelpListGenerator) } },
            { "OP_CreditView.CreditList", new[] { typeof(OP_HelpListGenerator) } },   // OP_CreditView.SetupWindow GetComponents it
            // objects the scripts GetComponent/GetComponentInChildren on
            { "CMainSlotGUI.m_screenMask", new[] { typeof(BoxCollider), typeof(LabelButton) } },
            { "DailyLoginTemplate.Button", new[] { typeof(NGUILabel) } },
            { "DailyScene.panelBtns", new[] { typeof(NGUILabel) } },
            { "GachaCandidatePanel.mAvatarCamera", new[] { typeof(GuiCameraClipController) } },
            { "GachaResultPanel.mAvatarCamera", new[] { typeof(GuiCameraClipController) } },
            { "GachaCategoryPanel.mBanner", new[] { typeof(UIButton) } }, { "GachaCategoryPanel.mBanner_S", new[] { typeof(UIButton) } },   // each banner is a button onClick_Category0N
            { "GachaCandidatePanel.mLeftAvatarTrans", new[] { typeof(AvatarController) } }, { "GachaCandidatePanel.mRightAvatarTrans", new[] { typeof(AvatarController) } },
            { "GachaResultPanel.mLeftAvatarTrans", new[] { typeof(AvatarController) } }, { "GachaResultPanel.mRightAvatarTrans", new[] { typeof(AvatarController) } },
            { "ItemTabPanelChildAvatarDetail.mAvatarPreview", new[] { typeof(AvatarController) } },
            { "ItemTabPanelChildPlayerDetail.mAvatarPreview", new[] { typeof(AvatarController) } },
            { "LotteryScene.ButtonLottery", new[] { typeof(NGUIButton), typeof(NGUILabel) } },
            { "LotteryScene.ButtonRefresh", new[] { typeof(NGUIButton), typeof(NGUILabel) } },
            { "LotteryScene.panelButton1", new[] { typeof(NGUILabel), typeof(NGUISprite) } },
            { "LotteryScene.panelButton2", new[] { typeof(NGUILabel), typeof(NGUISprite) } },
            { "OP_FpsView.closeBtn", new[] { typeof(NGUIButton) } }, { "OP_FpsView.fps30", new[] { typeof(NGUIButton) } },
            { "OP_FpsView.fps60", new[] { typeof(NGUIButton) } },
            { "PlayerListItem.posLabel", new[] { typeof(PlayerPositionLabel) } },
            { "PlayerSaleWindow.saleButton", new[] { typeof(UIButton) } },   // OnClickSaleButton
            { "SelfTrainingScene.m_objProgressBar", new[] { typeof(ProgressMeter) } },
            { "VIPNum.num1", new[] { typeof(NGUISprite) } },
            { "VIPScene.ButtonGift", new[] { typeof(NGUIButton) } },
            { "NLogin.serverBtn", new[] { typeof(NGUILabel) } },
            // keyed by the owner's object name: the Choice's list in CreateClubScene
            { "townChoice.list", new[] { typeof(CreateClubTownListGenerator) } }, { "areaChoice.list", new[] { typeof(CreateClubAreaListGenerator) } },
        };

        /// <summary>Fields of an abstract type → the concrete class the editor put there.</summary>
        static readonly Dictionary<string, Type> s_concrete = new Dictionary<string, Type>
        {
            { "ItemScene.mItemTabPanelItem", typeof(ItemTabPanelItem) }, { "ItemScene.mItemTabPanelAvatar", typeof(ItemTabPanelAvatar) },
            { "ItemScene.mItemTabPanelEmblem", typeof(ItemTabPanelEmblem) },
            { "TrainingScene.teamListMenu", typeof(TrainingTeamMenuListGenerator) },
        };

        /// <summary>Components the scene has switched off (objects it has hidden) until the script turns them on.</summary>
        static readonly HashSet<string> s_disabled = new HashSet<string>
        {
            "TeamManager.dAndD",                                  // TeamManager enables it once the team is loaded
            "NLogin.serverBtn",                                   // a hidden template: NLogin clones it and SetActive(true)s each copy
        };

        /// <summary>Components that use their own object's camera/renderer/animation.</summary>
        static readonly Dictionary<Type, Type[]> s_companions = new Dictionary<Type, Type[]>
        {
            { typeof(PlayerInformationCamera), new[] { typeof(Camera) } },
            { typeof(PlayerParameterTextLabel), new[] { typeof(Label) } }, { typeof(PlayerNameLabel), new[] { typeof(Label) } },   // the player windows' labels
            { typeof(PlayerParameterRenderer), new[] { typeof(Label) } },
            { typeof(ScreenFadeInOut), new[] { typeof(MeshRenderer) } },
            { typeof(MenuIcon), new[] { typeof(MeshRenderer) } },
            { typeof(SelfIntroduce), new[] { typeof(MeshRenderer) } },
            { typeof(TextRenderer), new[] { typeof(MeshRenderer) } },
            { typeof(SpriteAnimationControl), new[] { typeof(Animation) } },
            { typeof(NumberRenderer), new[] { typeof(Label) } },
            { typeof(LabelButton), new[] { typeof(MeshRenderer) } },   // LabelButton.SetVisible switches its own renderer
        };
    }
}
