/*
 * Drives server selection on the login screen. Start restores the last chosen server from
 * PlayerPrefs into ZalrarelCore and the labels, and, when the "SHFWQ" key exists, starts GetList
 * to download and parse the server list. ShowList only sets a flag; Update runs CreatList once
 * both that flag and the loaded list are present. A button click, or the first recommended server
 * when nothing is stored, goes through SetGameUrls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Network;
using Zalrarel;

public class NLogin:MonoBehaviour
{
	public NGUITweenPosition containerTween;
	public NGUILabel lastLoginLabel;
	public NGUILabel lastLoginLabel2;
	public NGUISprite lastLoginState;
	public GameObject serverBtn;
	public NGUIGrid grid;
	/// <summary>
	/// Set once a server has been restored or chosen; being static, it outlives this component.
	/// </summary>
	public static bool hasServer=false;

	private ServerList list;
	private List<GameObject> serverList;

	private static NLogin instance;
	public static NLogin Instance{
		get{return instance;}
	}

	public string ServerName;
	void Start()
	{
		if(PlayerPrefs.HasKey("SHFWQ"))
		{
			if(PlayerPrefs.HasKey("ServerName"))
			{
				ServerName= WWW.UnEscapeURL(PlayerPrefs.GetString("ServerName"));
				lastLoginLabel.text= "[b]["+ServerName+"]";
				string state= WWW.UnEscapeURL(PlayerPrefs.GetString("ServerState"));
				ZalrarelCore.PaymentQuery= WWW.UnEscapeURL(PlayerPrefs.GetString("PaymentQuery"));
				ZalrarelCore.PaymentServerName= ServerName;
				ZalrarelCore.PaymentServer= WWW.UnEscapeURL(PlayerPrefs.GetString("PaymentServer"));
				// The stored URL has no trailing slash, so one is appended here, as SetGameUrls
				// also does.
				ZalrarelCore.SERVER_URL= WWW.UnEscapeURL(PlayerPrefs.GetString("SERVER_URL"))+"/";
				// Setup runs after the ZalrarelCore addresses are assigned, so it sees the
				// restored values.
				NetworkDefine.Setup();
				
				// Status codes "1", "2", "3", "4" and "7" each select a state sprite; any other
				// value, including the empty string from a missing key, clears it.
				switch(state)
				{
				case "1":
					lastLoginState.spriteName="tuijian";
					break;
				case "2":
					lastLoginState.spriteName="zhengchang";
					break;
				case "3":
					lastLoginState.spriteName="huobao";
					break;
				case "4":
					lastLoginState.spriteName="weihu";
					break;
				case "7":
					lastLoginState.spriteName="xinfu";
					break;
				default:
					lastLoginState.spriteName=string.Empty;
					break;
				}

				hasServer=true;
				LoginScene.StartCheck();
			}
			else
			{	
				lastLoginState.spriteName=string.Empty;
			}
			StartCoroutine(GetList());
		}
		// instance is assigned on every Start, whether or not a server list is requested.
		instance=this;
	}

	//服务器列表加载成功
	private bool isLoaded;
	//isLoaded&&canShow时加载列表
	private bool canShow;
	public void ShowList()
	{
		canShow=true;
	}

	void Update()
	{
		// canShow is cleared before the coroutine starts, so each ShowList call rebuilds the list
		// once. If GetList never runs or gets no text, isLoaded stays false and no list is shown.
		if(canShow&&isLoaded)
		{
			canShow=false;
			StartCoroutine(CreatList());
		}
	}

	IEnumerator GetList()
	{
		WWW www=new WWW (ZalrarelCore.ServerListUrl);
		yield return www;
		if(www.isDone)
		{
			if(!string.IsNullOrEmpty(www.error))
				Debug.Log(www.error);
			if(!string.IsNullOrEmpty(www.text))
			{
				//返回的结果是文本
				string serverlist=WWW.UnEscapeURL(www.text);
				IDictionary data=null;
				// After parsing, JsonToObject fills ServerList's private fields count, pageindex
				// and rows by name. The response needs those keys, and each row needs every
				// ServerInfo field, statusstr included, or an exception is thrown.
				data=(IDictionary)MiniJSON.Json.Deserialize(serverlist);
				
				//解析后用ServerList类存储
				list=JsonHelper.JsonToObject(typeof(ServerList),data) as ServerList;
				List<ServerInfo> servers=list.getRows();
				isLoaded=true;
			}
		}
	}

	IEnumerator CreatList()
	{
		if(serverList!=null)//先清除之前加载的……
		{
			foreach(GameObject obj in serverList)
			{
				Destroy(obj);
			}
		}
		// Destroy takes effect at the end of the frame, so this wait lets the old buttons go
		// before new ones are added and the grid is repositioned.
		yield return new WaitForEndOfFrame();
		serverList=new List<GameObject>();
		lastLoginLabel2.text="[b]"+ServerName;
		List<ServerInfo> servers=list.getRows();
		foreach(ServerInfo info in servers)
		{
			//克隆一个按钮
			GameObject go=Instantiate(serverBtn)as GameObject;
			go.SetActive (true);
			// The button is named after serverid, which ServerBtnClick passes to GetInfo; with
			// duplicate ids, the first matching row wins.
			go.name=info.serverid;
			go.transform.parent=grid.transform;
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			NGUILabel label=go.GetComponentInChildren<NGUILabel>();
			label.text=info.name;
			NGUISprite state=go.transform.FindChild("State").GetComponent<NGUISprite>();
			
			switch(info.serverStatus)
			{
			case "1":
				state.spriteName="tuijian";
				// With no stored server, the first recommended entry becomes the selection.
				// SetGameUrls then saves ServerName, so later recommended entries fail this check,
				// unless the name was empty and nothing was saved.
				if(!PlayerPrefs.HasKey("ServerName"))
				{
					lastLoginLabel.text= "[b]["+info.name+"]";
					lastLoginLabel2.text="[b]"+info.name;
					lastLoginState.spriteName="tuijian";
					SetGameUrls(info);
				}
				break;
			case "2":
				state.spriteName="zhengchang";
				label.transform.localPosition=
					new Vector3(0f,label.transform.localPosition.y,label.transform.localPosition.z);
				break;
			case "3":
				state.spriteName="huobao";
				break;
			case "4":
				state.spriteName="weihu";
				break;
			case "7":
				state.spriteName="xinfu";
				break;
			default:
				state.spriteName=string.Empty;
				label.transform.localPosition=
					new Vector3(0f,label.transform.localPosition.y,label.transform.localPosition.z);
				break;
			}
			
			NGUIEventListener listener=NGUIEventListener.Get(go);
			listener.onClick+=ServerBtnClick;
			serverList.Add(go);
		}
		//加载完按钮时才调用 NGUIGrid的Reposition 排序。
		grid.Reposition();
	}
	
	private void ServerBtnClick(GameObject go)
	{
		ServerInfo info = GetInfo (go.name);
		if (info == null)
		{ return; }
		ServerName=info.name;
		lastLoginLabel.text= "[b]["+info.name+"]";
		lastLoginLabel2.text="[b]"+info.name;

		switch(info.serverStatus)
		{
		case "1":
			lastLoginState.spriteName="tuijian";
			break;
		case "2":
			lastLoginState.spriteName="zhengchang";
			break;
		case "3":
			lastLoginState.spriteName="huobao";
			break;
		case "4":
			lastLoginState.spriteName="weihu";
			break;
		case "7":
			lastLoginState.spriteName="xinfu";
			break;
		default:
			lastLoginState.spriteName=string.Empty;
			break;
		}
		SetGameUrls(info);
	}

	private static void SetGameUrls(ServerInfo info)
	{
		//设置CoreData
		ZalrarelCore.serverInfo=info;
		ZalrarelCore.PaymentServerName=info.name;
		ZalrarelCore.PaymentQuery= info.payurl;
		ZalrarelCore.PaymentServer= info.serverid;
		ZalrarelCore.SERVER_URL=info.gameurl+"/";
		
		//保存到本地
		if(!WWW.UnEscapeURL(PlayerPrefs.GetString("ServerName")).Equals(info.name))
		{
			PlayerPrefs.SetString("check",string.Empty);
			PlayerPrefs.SetString("ServerName",WWW.EscapeURL(info.name));
			PlayerPrefs.SetString("PaymentServer",WWW.EscapeURL(info.serverid));
			PlayerPrefs.SetString("ServerState",WWW.EscapeURL(info.serverStatus));
			PlayerPrefs.SetString("PaymentQuery",WWW.EscapeURL(info.payurl));
			PlayerPrefs.SetString("SERVER_URL",WWW.EscapeURL(info.gameurl));
			PlayerPrefs.Save();
			
		}
		NetworkDefine.Setup();
		LoginScene.StartCheck();
		hasServer=true;
	}
	private ServerInfo GetInfo(string serverid)
	{
		List<ServerInfo> servers=list.getRows();
		foreach(ServerInfo info in servers)
		{
			if(info.serverid==serverid)
				return info;
		}
		// Returns null when no row has that id, and ServerBtnClick then ignores the click.
		return null;
	}
}

[JsonSerializable]
public class ServerList
{
	/// <summary>
	/// Filled by JsonHelper through reflection and read only through the getters below.
	/// </summary>
	private int count;
	private int pageindex;
	private List<ServerInfo> rows;
	public int getCount(){ return count;}
	public int getPageindex(){return pageindex;}
	public List<ServerInfo> getRows(){ return rows;}
}

[JsonSerializable]
public class ServerInfo
{
	public string serverid;//              ： "服务器ID",  
	public string serverStatus;//       ： "服务器状态,1.推荐，2.正常，3.火爆，4.维护，7.新服",
	public string payurl;//              ： "支付服务器地址",
	public string name;//              ： "服务器名称",
	public string serverGroup;//        ： "服务器组",
	public string gameurl;//             ： "游戏服务器地址"
	public string statusstr;
}
