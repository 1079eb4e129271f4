/*
 * Runs in the editor as well as in play. Each frame it replaces an invalid avatarInfo with a fresh
 * one and corrects it. Button handlers create avatars from it, optionally after randomizing it.
 * Each new avatar is placed one unit further along x. Another handler steps the last created
 * avatar through animation ids.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestPriladorAvatarEditor : MonoBehaviour {
    public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
    private int createCount = 0;
    public float nextX = 0;
    public float nextY = 0;
    public float nextZ = 0;

    public PlayerAvatar.BodyPart checkBodyPartForEdit;
    public PlayerAvatar.FacePart checkFacePartForEdit;
    public PlayerAvatar.AvatarController lastCreate = null;

    public PlayerAvatar.AnimationId animeId;


    public void Update()
    {
        // A fresh struct replaces invalid data before Correct runs.
        if (avatarInfo.IsValidStruct() == false)
        {
            avatarInfo = new PlayerAvatar.AvatarInfomation();
        }

        avatarInfo.Correct();
    }

    public void OnButton0()
    {
        DebugTool.Log("PUSH BUTTON");

        CreatePlayer();
    }

    public void OnButton1()
    {
        DebugTool.Log("PUSH BUTTON");

        avatarInfo.SetRandom(null);

        CreatePlayer();
    }

    public void OnButton2()
    {
        DebugTool.Log("PUSH BUTTON");

        // Needs a previous CreatePlayer call, since lastCreate starts null.
        lastCreate.PlayAnimation(animeId, PlayMode.StopSameLayer);

        animeId++;

        // Ids wrap back to F_Stand after 59.
        if ((int)animeId >= 60)
        {
            animeId = PlayerAvatar.AnimationId.F_Stand;
        }
    }


    void CreatePlayer()
    {
        PlayerAvatar.AvatarController player = PlayerAvatar.AvatarController.Create(avatarInfo);
        lastCreate = player;

        player.name = "Sample" + createCount;
        // createCount and nextX advance together, so avatars line up along x with numbered names.
        player.transform.position = new Vector3(nextX, nextY, nextZ);
        player.transform.rotation = new Quaternion(0, 180, 0, 1);

        DebugTool.Log("CreatePlayer name=" + player.name);

        createCount++;
        nextX++;
    }
}
