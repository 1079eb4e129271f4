/*
 * Singleton created from a Resources prefab on first access. It survives scene loads and owns
 * three screen masks, a network-access mark and one dialog slot per CallType. A modal counter
 * drives which masks show, and each AddModal must be matched by one SubModal. AddNetworkAccess,
 * StartUiLimit and every started dialog each add one count, which SubNetworkAccess, EndUiLimit and
 * dialog completion release. Layering is by z: the system mask sits 40 units lower than the
 * application mask, and dialogs sit 30 units lower than their own mask.
 */
using UnityEngine;
using System;

public class DialogManager : MonoBehaviour
{
        private static DialogManager instance;
        private static readonly string MANAGER_PREFAB = "GUI/DialogManager";

        public GameObject prefabScreenMask;
        public GameObject prefabScreenMaskForDisable;
        public GameObject prefabMarkNetworkAccess;

        public GameObject prefabDialog;

        private GameObject objectScreenMaskSystem;
        private GameObject objectScreenMaskAppli;
        private GameObject objectScreenMaskDisable;
        /// <summary>
        /// Number of active modal holders; a value above 0 means IsModal.
        /// </summary>
        private int countModal = 0;
        private GameObject objectMarkNetworkAccess;
        private int countNetworkAccess = 0;
        /// <summary>
        /// While set, objectNotUiLimit is kept in front of or behind the disable mask, depending on
        /// the modal count; layerNotUiLimit and posNotUiLimit restore it afterwards.
        /// </summary>
        private bool isUiLimit = false;
        private GameObject objectNotUiLimit;
        private int layerNotUiLimit;
        private Vector3 posNotUiLimit = Vector3.zero;

        private static readonly float SPACE_APPLI_TO_SYSTEM = 40f;
        private static readonly float SPACE_MASK_TO_DIALOG = 30f;

        /// <summary>
        /// One slot per CallType, sized by Kind, the last enum value, which equals the number of
        /// real types.
        /// </summary>
        private GameObject[] objectDialog = new GameObject[(int)CallType.Kind];
        private Dialog.Callback[] callbackDialog = new Dialog.Callback[(int)CallType.Kind];

        /// <summary>
        /// Added to every new dialog's local position; reset on each scene load.
        /// </summary>
        public Vector3 ForceOffset { get; set; }

        //--------------------------------------------------------
        //インスタンスの取得
        //--------------------------------------------------------

        public enum CallType
        {
                System,
                Appli,
                Kind
        }

        public static DialogManager Instance
        {
                get
                {
                        return GetInstance();
                }
        }

        public static bool IsExistInstance
        {
                get
                {
                        return instance != null;
                }
        }

        /// <summary>
        /// Instantiating the prefab runs its Awake, which assigns instance, so the new manager is
        /// returned in the same call.
        /// </summary>
        public static DialogManager GetInstance()
        {
                if (instance == null)
                {
                        UnityEngine.Object prefab = Resources.Load(MANAGER_PREFAB);
                        Instantiate(prefab);
                }
                return instance;
        }

        //マネージャは破棄されないはずだが破棄された場合は次回GetInstance時に再稼働するようにしておく。
        public void OnApplicationQuit()
        {
                // Destroying the component runs OnDestroy, which clears instance so a later
                // GetInstance builds a new manager.
                if (instance != null)
                {
                        Destroy(instance);
                }
        }

        //Sceneが変わったら強制描画位置もリセットする。
        public void OnLevelWasLoaded(int level)
        {
                ForceOffset = Vector3.zero;
                // Ending the limit also releases its modal count and restores the object's z and
                // layer.
                if (IsUiLimit)
                {
                        EndUiLimit();
                }
        }

        //--------------------------------------------------------

        public bool isDialogManagerActive
        {
                get
                {
                        // Reports true if any mask or the mark is shown, or if any dialog slot is
                        // occupied.
                        if ((objectScreenMaskSystem != null) && (objectScreenMaskSystem.activeSelf))
                        {
                                return true;
                        }

                        if ((objectScreenMaskAppli != null) && (objectScreenMaskAppli.activeSelf))
                        {
                                return true;
                        }

                        if ((objectScreenMaskDisable != null) && (objectScreenMaskDisable.activeSelf))
                        {
                                return true;
                        }

                        if ((objectMarkNetworkAccess != null) && (objectMarkNetworkAccess.activeSelf))
                        {
                                return true;
                        }

                        if (objectDialog.Length >= 1)
                        {
                                for (int i = 0; i < objectDialog.Length; i++)
                                {
                                        if (objectDialog[i] != null)
                                        {
                                                return true;
                                        }
                                }
                        }

                        return false;
                }
        }
        //--------------------------------------------------------

        public void Awake()
        {
                // A second copy destroys itself, so the first manager remains the only one.
                if (instance != null)
                {
                        Destroy(gameObject);
                        return;
                }

                DontDestroyOnLoad(gameObject);
                instance = this;

                //--------------------------------------------------------

                DebugTool.Log("DialogManager#Awake");

                //--------------------------------------------------------
                //スクリーンマスクの作成

                objectScreenMaskSystem = Instantiate(prefabScreenMask) as GameObject;
                Vector3 pos = objectScreenMaskSystem.transform.position;
                // The system mask gets 40 units lower z than the application mask; the disable
                // mask takes the application mask's position.
                pos.z -= SPACE_APPLI_TO_SYSTEM;
                objectScreenMaskSystem.transform.position = pos;
                DontDestroyOnLoad(objectScreenMaskSystem);

                objectScreenMaskAppli = Instantiate(prefabScreenMask) as GameObject;
                DontDestroyOnLoad(objectScreenMaskAppli);

                objectScreenMaskDisable = Instantiate(prefabScreenMaskForDisable) as GameObject;
                pos = objectScreenMaskAppli.transform.position;
                objectScreenMaskDisable.transform.position = pos;
                DontDestroyOnLoad(objectScreenMaskDisable);

                //--------------------------------------------------------

                objectMarkNetworkAccess = Instantiate(prefabMarkNetworkAccess) as GameObject;
                DontDestroyOnLoad(objectMarkNetworkAccess);
                pos = objectMarkNetworkAccess.transform.position;
                // The mark's z must lie strictly between the system mask and 30 units below the
                // application mask. With both masks' prefab z at 0, that means -40 < z < -30,
                // which places it between system content and application dialogs.
                if ((pos.z <= objectScreenMaskSystem.transform.position.z) ||
                        (objectScreenMaskAppli.transform.position.z - SPACE_MASK_TO_DIALOG <= pos.z))
                {
                        throw new Exception("wrong MarkNetworkAccess z=" + pos.z);
                }

                //--------------------------------------------------------
                //親子関係の設定

                objectScreenMaskSystem.transform.parent = transform;
                objectScreenMaskAppli.transform.parent = transform;
                objectScreenMaskDisable.transform.parent = transform;
                objectMarkNetworkAccess.transform.parent = transform;
        }

        public void OnDestroy()
        {
                // Only the live singleton tears down shared objects; a copy rejected in Awake
                // skips this step.
                if (instance == this)
                {
                        //--------------------------------------------------------

                        Destroy(objectScreenMaskSystem);
                        Destroy(objectScreenMaskAppli);
                        Destroy(objectScreenMaskDisable);

                        Destroy(objectMarkNetworkAccess);

                        for (int i = 0; i < objectDialog.Length; i++)
                        {
                                if (objectDialog[i] != null)
                                {
                                        Destroy(objectDialog[i]);
                                }
                        }

                        //--------------------------------------------------------

                        instance = null;
                }
        }

        public void Start()
        {
                //--------------------------------------------------------
                //モーダルの影響を反映

                UpdateModal();

                //--------------------------------------------------------
                //ネットワークアクセスの影響を反映

                UpdateNetworkAccess();
        }

        public void Update()
        {
        }

        //--------------------------------------------------------
        //モーダル

        public void AddModal()
        {
                countModal++;
                UpdateModal();
        }

        public void SubModal()
        {
                countModal--;
                if (countModal < 0)
                {
                        throw new Exception("DialogManager#SubModal wrong count=" + countModal);
                }

                UpdateModal();
        }

        private void UpdateModal()
        {
                //--------------------------------------------------------

                bool active = IsModal;

                // The application mask shows whenever modal; the disable mask also needs a UI
                // limit, and the system mask also needs a system dialog or network access.
                GameStateManager.DeactivateChildren(objectScreenMaskAppli, active);
                objectScreenMaskAppli.SetActiveRecursively(active);

                bool showMaskDisable = IsUiLimit;
                GameStateManager.DeactivateChildren(objectScreenMaskDisable, (active && showMaskDisable));
                objectScreenMaskDisable.SetActiveRecursively(active && showMaskDisable);

                bool exist = IsExistSystemDialog || IsNetworkAccess;
                GameStateManager.DeactivateChildren(objectScreenMaskSystem, (active && exist));
                objectScreenMaskSystem.SetActiveRecursively(active && exist);

                //--------------------------------------------------------
                //ＵＩ制限の影響も更新

                UpdateUiLimit();
        }

        public bool IsModal
        {
                get
                {
                        // 一つでもモーダルがあればモーダル状態
                        return (countModal > 0);
                }
        }

        //--------------------------------------------------------
        //ネットワークアクセス

        public void AddNetworkAccess()
        {
                // The modal count is added first; SubNetworkAccess releases it last, mirroring
                // this order.
                AddModal();

                //--------------------------------------------------------

                countNetworkAccess++;
                UpdateNetworkAccess();
        }

        public void SubNetworkAccess()
        {
                countNetworkAccess--;
                if (countNetworkAccess < 0)
                {
                        throw new Exception("DialogManager#SubNetworkAccess wrong count=" + countNetworkAccess);
                }

                UpdateNetworkAccess();

                //--------------------------------------------------------

                SubModal();
        }

        private void UpdateNetworkAccess()
        {
                //--------------------------------------------------------

                bool active = IsNetworkAccess;

                GameStateManager.DeactivateChildren(objectMarkNetworkAccess, active);
                objectMarkNetworkAccess.SetActiveRecursively(active);
        }

        public bool IsNetworkAccess
        {
                get
                {
                        return countNetworkAccess > 0;
                }
        }

        //--------------------------------------------------------
        //ＵＩ制限
        //  指定したものをスクリーンマスクの表示に隠れないようにする。
        //  同時に、入力不可のために暗くなるのも解除する。

        public GameObject StartUiLimit(string name)
        {
                // Searches the active scene objects by name and throws if none is found.
                GameObject gameObject = GameObject.Find(name);
                if (gameObject == null)
                {
                        throw new Exception("DialogManager#StartUiLimit not found name=[" + name + "]");
                }

                StartUiLimit(gameObject);

                return gameObject;
        }

        public void StartUiLimit(GameObject obj)
        {
                DebugTool.Log("StartUiLimit obj=" + obj);

                // Only one object can be limited at a time.
                if (isUiLimit)
                {
                        DebugTool.LogWarning("StartUiLimit already limited objectNotUiLimit=" + objectNotUiLimit);
                        throw new Exception("DialogManager#StartUiLimit already limited");
                }

                isUiLimit = true;

                objectNotUiLimit = obj;

                if (objectNotUiLimit != null)
                {
                        // The original z and layer are saved so EndUiLimit can restore them; x and
                        // y are not touched.
                        posNotUiLimit = objectNotUiLimit.transform.position;

                        layerNotUiLimit = objectNotUiLimit.layer;

                        if (layerNotUiLimit != LayerMask.NameToLayer("GUI-Standard"))
                        {
                                DebugTool.LogWarning("wrong layer=" + LayerMask.LayerToName(layerNotUiLimit));
                        }
                }

                UpdateUiLimit();

                // AddModal refreshes the limit again through UpdateModal, now with the new count.
                AddModal();
        }


        public void EndUiLimit()
        {
                DebugTool.Log("EndUiLimit objectNotUiLimit=" + objectNotUiLimit);

                if (!isUiLimit)
                {
                        throw new Exception("DialogManager#EndUiLimit already unlimited");
                }

                isUiLimit = false;

                if (objectNotUiLimit != null)
                {
                        Vector3 pos = objectNotUiLimit.transform.position;
                        // Only z returns to its saved value; the layer is restored on the whole
                        // hierarchy.
                        pos.z = posNotUiLimit.z;
                        objectNotUiLimit.transform.position = pos;

                        Utility.SetLayerRecursively(objectNotUiLimit, layerNotUiLimit);
                }

                objectNotUiLimit = null;

                UpdateUiLimit();

                SubModal();
        }

        private void UpdateUiLimit()
        {
                if (objectNotUiLimit != null)
                {
                        // The object sits 1 unit below the disable mask's z only while the limit
                        // is the sole modal holder, and 1 unit above it otherwise. For example,
                        // after StartUiLimit alone the count is 1 and the offset is -1; when a
                        // dialog opens the count is 2 and the offset becomes +1.
                        bool isForce = isUiLimit && (countModal == 1);

                        float zMask = objectScreenMaskDisable.transform.position.z;
                        float zNew = zMask + ((isForce == true) ? -1f : 1f);

                        Vector3 pos = objectNotUiLimit.transform.position;
                        pos.z = zNew;
                        objectNotUiLimit.transform.position = pos;

                        // The object moves to the mask's layer so it is drawn together with the
                        // mask.
                        Utility.SetLayerRecursively(objectNotUiLimit, objectScreenMaskDisable.layer);
                }
        }

        public bool IsUiLimit
        {
                get
                {
                        return isUiLimit;
                }
        }

        //--------------------------------------------------------
        //システムダイアログ

        public SystemDialog CallSystemDialog(string message, SystemDialog.AppearanceType appearanceType,
                SystemDialog.ButtonType buttonType, Dialog.Callback callback = null, float _wait = 0f)
        {

                // System dialogs allow only the Error appearance; since YesNo requires Confirm or
                // Tutorial, an Error dialog with YesNo buttons also throws in CreateSystemDialog.
                if (appearanceType != SystemDialog.AppearanceType.Error)
                {
                        throw new Exception("system dialog wrong appearance type=" + appearanceType);
                }

                SystemDialog dialog = CreateSystemDialog(message, appearanceType, buttonType, _wait);

                StartDialog(CallType.System, dialog, callback);

                return dialog;
        }

        private SystemDialog CreateSystemDialog(string message, SystemDialog.AppearanceType appearanceType,
                SystemDialog.ButtonType buttonType, float _wait)
        {

                // YesNo buttons need Confirm or Tutorial, and any other button type rejects
                // Confirm.
                if (buttonType == SystemDialog.ButtonType.YesNo)
                {
                        if ((appearanceType != SystemDialog.AppearanceType.Confirm) &&
                                (appearanceType != SystemDialog.AppearanceType.Tutorial))
                        {
                                throw new Exception("yes-no dialog wrong appearance type=" + appearanceType);
                        }
                }
                else
                {
                        if (appearanceType == SystemDialog.AppearanceType.Confirm)
                        {
                                throw new Exception("not yes-no dialog wrong appearance type=" + appearanceType);
                        }
                }

                GameObject obj = Instantiate(prefabDialog) as GameObject;
                obj.transform.parent = transform;

                SystemDialog sysdialog = obj.GetComponent<SystemDialog>();
                sysdialog.SetAppearanceType(appearanceType);
                sysdialog.SetMessage(message);
                sysdialog.SetButtonType(buttonType);
                sysdialog.SetWaitTime(_wait);
                return sysdialog;
        }

        private void StartDialog(CallType type, Dialog dialog, Dialog.Callback callback)
        {
                // An older dialog in the slot is only warned about. It stays alive and keeps its
                // modal count until it finishes, which CallbackDialog handles.
                if (IsExistDialog(type))
                {
                        DebugTool.LogWarning("DialogManager#StartDialog exist old=" + objectDialog[(int)type].GetComponent<Dialog>() + " new=" + dialog);
                }

                dialog.CallType = type;

                //--------------------------------------------------------
                //ダイアログの位置

                Vector3 pos = dialog.transform.position;
                if (dialog.CallType == CallType.System)
                {
                        // The dialog is placed 30 units lower than the mask of its own type, then
                        // shifted by ForceOffset.
                        pos.z = objectScreenMaskSystem.transform.position.z - SPACE_MASK_TO_DIALOG;
                }
                else
                {
                        pos.z = objectScreenMaskAppli.transform.position.z - SPACE_MASK_TO_DIALOG;
                }
                dialog.transform.position = pos;

                // オフセット調整用
                dialog.transform.localPosition += ForceOffset;

                //--------------------------------------------------------

                objectDialog[(int)type] = dialog.gameObject;
                callbackDialog[(int)type] = callback;

                //--------------------------------------------------------

                AddModal();

                //--------------------------------------------------------

                dialog.SetCallback(CallbackDialog);
                dialog.Enter();
        }

        //処理順序としてDestroy--->SubModal--->Callbackになっている。
        private void CallbackDialog(Dialog dialog, int result)
        {
                int index = (int)dialog.CallType;

                // A dialog that was replaced in its slot releases only its own modal count.
                if (objectDialog[index] != dialog.gameObject)
                {
                        SubModal();
                        return;
                }

                objectDialog[index] = null;

                SubModal();

                if (callbackDialog[index] != null)
                {
                        // The slot's callback is cleared before it runs, so a dialog started from
                        // inside the callback can register its own.
                        Dialog.Callback tmp = callbackDialog[index];
                        callbackDialog[index] = null;

                        tmp(dialog, result);
                }
        }

        private bool IsExistDialog(CallType type)
        {
                return objectDialog[(int)type] != null;
        }

        public bool IsExistSystemDialog
        {
                get
                {
                        return IsExistDialog(CallType.System);
                }
        }

        //--------------------------------------------------------
        //アプリケーションダイアログ

        public SystemDialog CallAppliDialog(string message, SystemDialog.AppearanceType appearanceType,
                SystemDialog.ButtonType buttonType, Dialog.Callback callback = null, float _wait = 0f)
        {

                // Application dialogs reject the Error appearance; the remaining checks happen in
                // CreateSystemDialog.
                if (appearanceType == SystemDialog.AppearanceType.Error)
                {
                        throw new Exception("appli dialog wrong appearance type=" + appearanceType);
                }

                SystemDialog sysdialog = CreateSystemDialog(message, appearanceType, buttonType, _wait);

                CallAppliDialog(sysdialog, callback);

                return sysdialog;
        }

        public void CallAppliDialog(Dialog dialog, Dialog.Callback callback)
        {
                // Takes any Dialog subclass, bypassing the appearance and button checks.
                StartDialog(CallType.Appli, dialog, callback);
        }

        public bool IsExistAppliDialo
        {
                get
                {
                        return IsExistDialog(CallType.Appli);
                }
        }

        public void DestroyAppliDialog()
        {
                int index = (int)CallType.Appli;

                // Destroying this way releases the modal count, but no completion callback runs.
                if (objectDialog[index] != null)
                {
                        Destroy(objectDialog[index]);
                        objectDialog[index] = null;

                        SubModal();
                }
        }
        //--------------------------------------------------------

        // ネットワークアクセスマークの表示を切り替える
        public void SetObjectMarkNetworkAccessActive(bool active) {
                if (objectMarkNetworkAccess != null) {
                        // This bypasses countNetworkAccess, so the next UpdateNetworkAccess
                        // overrides it.
                        objectMarkNetworkAccess.SetActive(active);
                }
        }

        //--------------------------------------------------------
}
