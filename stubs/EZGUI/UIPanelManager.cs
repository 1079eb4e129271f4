// Stand-in for EZ GUI's UIPanelBase/UIPanel/UIPanelManager: panels are shown (BringIn activates) and hidden (Dismiss deactivates); the manager keeps the current panel and a history for MoveBack. A headless scene holds no panel objects, so asking for a panel index or name that has none makes a blank panel for it.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    public int index;

    public virtual void BringIn()
    {
        gameObject.SetActive(true);
    }

    public virtual void Dismiss()
    {
        gameObject.SetActive(false);
    }
}

public class UIPanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
    public UIPanelBase initialPanel;

    private UIPanelBase curPanel;
    private readonly List<UIPanelBase> history = new List<UIPanelBase>();

    public UIPanelBase CurrentPanel
    {
        get { return curPanel; }
    }

    public void Start()
    {
        if (curPanel == null && initialPanel != null) Show(initialPanel, false);
    }

    public void BringIn(UIPanelBase panel)
    {
        if (panel != null) Show(panel, true);
    }

    public void BringIn(int panelIndex)
    {
        Show(PanelAt(panelIndex), true);
    }

    public void BringIn(string panelName)
    {
        UIPanelBase panel = null;
        foreach (UIPanelBase p in Panels()) if (p.name == panelName) { panel = p; break; }
        if (panel == null) panel = MakePanel(panelName, NextFreeIndex());
        Show(panel, true);
    }

    public void BringInImmediate(int panelIndex)
    {
        BringIn(panelIndex);
    }

    /// <summary>Shows the initial panel (or, without one, the panel with the lowest index).</summary>
    public void BringInImmediate()
    {
        UIPanelBase panel = initialPanel;
        if (panel == null)
        {
            foreach (UIPanelBase p in Panels()) if (panel == null || p.index < panel.index) panel = p;
        }
        if (panel == null) panel = PanelAt(0);
        Show(panel, true);
    }

    /// <summary>Shows the panel with the next index.</summary>
    public void MoveForward()
    {
        Show(PanelAt(curPanel == null ? 0 : curPanel.index + 1), true);
    }

    /// <summary>Goes back to the panel shown before the current one (else the one with the previous index).</summary>
    public void MoveBack()
    {
        while (history.Count > 0)
        {
            UIPanelBase last = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            if (last != null && last != curPanel) { Show(last, false); return; }
        }
        if (curPanel != null && curPanel.index > 0) Show(PanelAt(curPanel.index - 1), false);
    }

    private void Show(UIPanelBase panel, bool remember)
    {
        if (curPanel != null && curPanel != panel)
        {
            if (remember) history.Add(curPanel);
            curPanel.Dismiss();
        }
        curPanel = panel;
        panel.BringIn();
    }

    private List<UIPanelBase> Panels()
    {
        List<UIPanelBase> list = new List<UIPanelBase>(GetComponentsInChildren<UIPanelBase>(true));
        if (initialPanel != null && !list.Contains(initialPanel)) list.Add(initialPanel);
        return list;
    }

    private UIPanelBase PanelAt(int panelIndex)
    {
        foreach (UIPanelBase p in Panels()) if (p.index == panelIndex) return p;
        return MakePanel("Panel" + panelIndex, panelIndex);
    }

    private int NextFreeIndex()
    {
        int next = 0;
        foreach (UIPanelBase p in Panels()) if (p.index >= next) next = p.index + 1;
        return next;
    }

    private UIPanelBase MakePanel(string panelName, int panelIndex)
    {
        GameObject go = new GameObject(panelName);
        go.transform.parent = transform;
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.index = panelIndex;
        return panel;
    }
}
