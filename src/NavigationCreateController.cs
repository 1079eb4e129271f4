/*
 * Lays out one indicator icon per entry in a centred row and lights the icon for the current
 * index. setCreateNavigationIcon computes the positions, then instantiates the prefab under
 * m_parentNavigation for each one and places it; changeNavigationIconActive turns the matching
 * icon on and the rest off. With a length of 1 or less nothing is built and isRunning is false, so
 * activation calls do nothing.
 */
using UnityEngine;

/// <summary>
/// ナビゲーション生成クラス
/// </summary>
public class NavigationCreateController : MonoBehaviour 
{
	//ナビゲーション配列
	private NavigationIconController[] m_navigationIconArray;

	//親オブジェクト
	public GameObject m_parentNavigation;

	//生成が成功しているかどうか
	private bool isRunning;

	//ローカル位置配列
	private Vector3[] m_positionArray;

	//ナビゲーションオブジェクト
	public GameObject m_navigationPrefab;

	/// <summary>
	/// ナビゲーションの表示数のセットと位置セット
	/// </summary>
	/// <param name="in_length">表示数</param>
	public void setCreateNavigationIcon(int in_length)
	{

		if (in_length > 1)
		{
			isRunning = true;

			m_navigationIconArray = new NavigationIconController[in_length];
			m_positionArray = new Vector3[in_length];
			//偶数
			if (in_length % 2 == 0)
			{
				// Icons are 20 units apart at y 233 and centred on x = 370; for 4 the left half
				// gets 340 and 360 and the right half 380 and 400.
				int index = 0;
				int number = in_length / 2;
				for (int i = 0; i < number; ++i)
				{
					m_positionArray[i] = new Vector3(380 - ((number - i) * 20), 233, 0);
					index++;
				}

				for (int i = 1; i < number + 1; ++i)
				{
					m_positionArray[index] = new Vector3(360 + (i * 20), 233, 0);
					index++;
				}
			}
			//奇数
			else if (in_length % 2 == 1)
			{
				// An odd count puts the middle icon exactly at 370; for 3 the positions are 350,
				// 370 and 390.
				int index = 0;
				int number = in_length / 2;

				for (int i = 0; i < number; ++i)
				{
					m_positionArray[i] = new Vector3(370 - ((number - i) * 20), 233, 0);
					index++;
				}
				m_positionArray[number] = new Vector3(370, 233, 0);
				index++;
				for (int i = 1; i < number + 1; ++i)
				{
					m_positionArray[index] = new Vector3(370 + (i * 20), 233, 0);
					index++;
				}
			}

			for (int i = 0; i < in_length; ++i)
			{
				//生成処理
				var generator_arrow = Instantiate(m_navigationPrefab) as GameObject;
				generator_arrow.transform.parent = m_parentNavigation.transform;
				m_navigationIconArray[i] = generator_arrow.GetComponent<NavigationIconController>();
				m_navigationIconArray[i].createPosition(m_positionArray[i]);

				generator_arrow = null;
			}


		}
		else
		{
			isRunning = false;
		}
	}

	/// <summary>
	/// アクティブ処理の受け付け
	/// </summary>
	/// <param name="in_index">カーソルの位置</param>
	public void changeNavigationIconActive(int in_index)
	{
		if (isRunning)//稼働中なら
		{
			DebugTool.Log("<color=lime> Call changeNavigationIconActive</color>");

			//変更処理
			for (int i = 0; i < m_navigationIconArray.Length; ++i)
			{
				//同じ数字
				if (i == in_index)
				{
					DebugTool.Log("<color=lime> Call changeNavigationIconActive continue"+i+"</color>");
					// Icon indices match the cursor index, so an index outside the array leaves
					// every icon off.
					m_navigationIconArray[i].setNavigation(ENAVIGATION.ON);
				}
				else
				{
					DebugTool.Log("<color=lime> Call changeNavigationIconActive next"+i+"</color>");
					m_navigationIconArray[i].setNavigation(ENAVIGATION.OFF);
				}
			}
			return;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
