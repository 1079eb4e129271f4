/*
 * Switches between top-level pages loaded additively as scenes, tracking the current one in
 * pageState. Each GoTo coroutine does nothing when its page is already current. Otherwise it waits
 * for CloseCurrentPage, records the new page and loads that page's scene. CloseCurrentPage
 * destroys the object tagged MainCamera and waits 0.1 seconds for each known page. These methods
 * run only when driven as coroutines.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public UIScrollList ScrollMenu;
    /// <summary>
    /// Holds a Page value as an int; 0 means Top.
    /// </summary>
    public int pageState;

    public enum Page
    {
        Top = 0,
        Team = 1,
        League = 2,
        Friends = 3,
        Shop = 4,
        Config = 5
    }

    public void MenuButtonPushed()
    {
        DebugTool.Log(ScrollMenu.SelectedItem);
    }

    public IEnumerator GoToTopPage()
    {
        if (pageState != (int)Page.Top)
        {
            // The old page is closed before pageState changes, because CloseCurrentPage reads it.
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.Top;
            // The scene is added without unloading current objects, which is why the old main
            // camera is destroyed first.
            Application.LoadLevelAdditive("Top");
        }
        yield return true;
    }

    public IEnumerator GoToTeamManager()
    {
        DebugTool.Log("Go To Team Manager");
        if (pageState != (int)Page.Team)
        {
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.Team;
            Application.LoadLevelAdditive("formationTest");
        }
        yield return true;
    }

    public IEnumerator GoToLeague()
    {
        if (pageState != (int)Page.League)
        {
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.League;
            Application.LoadLevelAdditive("League");
        }
        yield return true;
    }

    public IEnumerator GoToFriendList()
    {
        if (pageState != (int)Page.Friends)
        {
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.Friends;
            Application.LoadLevelAdditive("FriendList");
        }
        yield return true;
    }

    public IEnumerator GoToShop()
    {
        if (pageState != (int)Page.Shop)
        {
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.Shop;
            Application.LoadLevelAdditive("Shop");
        }
        yield return true;
    }

    public IEnumerator OpenConfig()
    {
        if (pageState != (int)Page.Config)
        {
            yield return StartCoroutine(CloseCurrentPage());
            pageState = (int)Page.Config;
            Application.LoadLevelAdditive("Config");
        }
        yield return true;
    }

    public void OpenHelp()
    {
    }

    private IEnumerator CloseCurrentPage()
    {
        GameObject mCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Destroy(mCamera);
        GameObject gCamera = GameObject.Find("GUI Camera");

        // A pageState outside the Page values matches no case and ends without waiting.
        switch (pageState)
        {
            case (int)Page.Top:
                yield return new WaitForSeconds(0.1f);
                break;
            case (int)Page.Team:
                yield return new WaitForSeconds(0.1f);
                break;
            case (int)Page.League:
                yield return new WaitForSeconds(0.1f);
                break;
            case (int)Page.Friends:
                yield return new WaitForSeconds(0.1f);
                break;
            case (int)Page.Shop:
                yield return new WaitForSeconds(0.1f);
                break;
            case (int)Page.Config:
                yield return new WaitForSeconds(0.1f);
                break;
        }
    }
}
