using UnityEngine;

/// <summary>
/// UnionSDK channel user info: carries the game role. getJavaUserInfo builds the Java-side object.
/// </summary>
public class UserInfo
{
	private const string JAVA_CLASS = "com.unionsdk.u3d.bridge.UserInfo";

	private AndroidJavaObject gameRoleInfo;

	public void setGameRoleInfo(AndroidJavaObject _gameRoleInfo) { gameRoleInfo = _gameRoleInfo; }

	public AndroidJavaObject getJavaUserInfo()
	{
		AndroidJavaObject userInfo = new AndroidJavaObject(JAVA_CLASS);
		if (gameRoleInfo != null) {
			userInfo.Call("setGameRoleInfo", gameRoleInfo);
		}
		return userInfo;
	}
}
