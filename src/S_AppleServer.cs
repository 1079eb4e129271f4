/*
 * Runs on launches where the SHFWQ preference does not exist. It downloads a server list and picks
 * the entry at index Zalrarel.ZalrarelCore.SHFWQ. Depending on that entry's status, it either
 * points the payment and game URLs at that server or saves the preference so later launches skip
 * the check.
 */
using Network;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_AppleServer : MonoBehaviour
{
    ServerList list;
    void Start()
    {
        if (!PlayerPrefs.HasKey("SHFWQ"))
        {
            Debug.Log("====================>No Server,StartCheck<===================");
            // Survives scene loads so the download can finish after the scene changes.
            DontDestroyOnLoad(gameObject);
            StartCoroutine(GetList());
        }
    }

    void Update()
    {

    }

    IEnumerator GetList()
    {
        WWW www = new WWW(Zalrarel.ZalrarelCore.AppleServerListUrl);
        yield return www;
        if (www.isDone)
        {
            try
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("===============================>server error:" + www.error);
                }
                // With an empty body, nothing is parsed and the object stays alive.
                if (!string.IsNullOrEmpty(www.text))
                {
                    string serverlist = WWW.UnEscapeURL(www.text);
                    IDictionary data = null;
                    data = (IDictionary)Json.Deserialize(serverlist);
                    list = JsonHelper.JsonToObject(typeof(ServerList), data, null) as ServerList;
                    List<ServerInfo> servers = list.getRows();
                    ServerInfo info = servers[Zalrarel.ZalrarelCore.SHFWQ];
                    // Status "5" switches the client's payment query, payment server and game URL
                    // to that entry and re-runs NetworkDefine.Setup. The preference is not saved
                    // in this case, so the check repeats on the next launch.
                    if (info.serverStatus == "5")
                    {
                        Debug.Log("==========================>审核<========================");
                        Zalrarel.ZalrarelCore.PaymentQuery = info.payurl;
                        Zalrarel.ZalrarelCore.PaymentServer = info.serverid;
                        Zalrarel.ZalrarelCore.SERVER_URL = info.gameurl + "/";
                        NetworkDefine.Setup();
                    }
                    else
                    {
                        Debug.Log("==========================>非审核<========================");
                        PlayerPrefs.SetString("SHFWQ", "2222");
                        PlayerPrefs.Save();
                    }
                    Destroy(gameObject);
                }
            }
            catch (Exception)
            {
                // Any exception during parsing or indexing starts the whole download again.
                StartCoroutine(GetList());
            }
        }
    }
}
