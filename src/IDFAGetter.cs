/*
 * Receives native callbacks. deviceToken stores the push device token in ZalrarelCore, while
 * SendIDFA reports an advertising identifier to a configured URL with a hashed token and records a
 * successful reply in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;
using Zalrarel;

public class IDFAGetter : MonoBehaviour
{
    public void IDFA(string IDFA)
    {
        
    }
    public void USER()
    {
        
    }
    IEnumerator SendIDFA(string IDFA)
    {
        // Range's int upper bound is exclusive, so r runs from 1 to int.MaxValue - 1; it goes into
        // both the query and the token, so each request carries a different signature.
        string r = UnityEngine.Random.Range(1, int.MaxValue).ToString();
        string key = GameStateManager.UserId + r + "YOUR_IDFA_SALT";
        // The token is the lowercase hex MD5 of the lowercase hex SHA-1 of user id + r + salt; uid
        // and r are sent in the query beside it.
        key = MD5(GetSha1(key));
        string Url = 
            TextDataManager.Change("C_IDFA_URL")
            + "?idfa=" + IDFA
            + "&uid=" + GameStateManager.UserId
            + "&isChannelSDK=" + Zalrarel.ZalrarelCore.isChannelSDK
            + "&r=" + r
            + "&token=" + key;
        WWW www = new WWW(Url);
        Debug.Log(Url + "\t---------------------IDFA:------------------\t" + IDFA);        
        yield return www;
        // Only an error-free response sets "IDFA" to "OK"; a failed request leaves the stored
        // value untouched.
        if (www.isDone && String.IsNullOrEmpty(www.error))
        {
            PlayerPrefs.SetString("IDFA", "OK");
            PlayerPrefs.Save();
        }
    }

    private String MD5(string data)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        UTF8Encoding enc = new UTF8Encoding();
        byte[] data1 = enc.GetBytes(data);
        byte[] result = md5.ComputeHash(data1);
        // BitConverter gives dash-separated pairs such as "0A-1B", so removing the dashes and
        // lowercasing yields a 32-character hex string for MD5's 16 bytes.
        string strResult = BitConverter.ToString(result).Replace("-", String.Empty);
        return strResult.ToLower();
    }

    private String GetSha1(string data)
    {
        System.Security.Cryptography.SHA1 sha1 = new SHA1CryptoServiceProvider();
        UTF8Encoding enc = new UTF8Encoding();
        byte[] data1 = enc.GetBytes(data);
        byte[] result = sha1.ComputeHash(data1);
        // Same formatting as MD5, but 40 hex characters, because SHA-1 produces 20 bytes.
        string strResult = BitConverter.ToString(result).Replace("-", String.Empty);
        return strResult.ToLower();
    }

    public void deviceToken(string _deviceToken)
    {
        ZalrarelCore.deviceToken = _deviceToken;
        Debug.Log("---------------------deviceToken:------------------\t" + ZalrarelCore.deviceToken);
	}
}
