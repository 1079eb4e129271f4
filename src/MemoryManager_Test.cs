using UnityEngine;



/// <summary>
/// メモリの事を管理するクラス
/// </summary>
public class MemoryManager_Test : MonoBehaviour
{
	public Label	label_Free = null;
	public Label	label_Used = null;
	public Label label_Total = null;
	public MemoryManager_Test()
	{  /*コンストラクタ*/
	}
	/// <summary>
	/// Destroys itself as soon as it loads, so Update never runs in a scene.
	/// </summary>
	public void Awake()
	{
		GameObject.Destroy(gameObject);
	}
	/// <summary> 初期化処理 </summary>
	public void Start()
	{  /*処理なし*/
	}

	/// <summary> 更新処理 </summary>
	public void Update()
	{
		if (label_Free != null)
		{
			int free = MemoryUtility.GetFreeMemory();

			// free/1024 is labelled MB; with 2048000 this shows 2000.
			label_Free.Text = "Free:" + (free / 1024) + "MB " + free + "B";

		}
	}
}
