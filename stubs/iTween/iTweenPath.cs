// Stand-in for iTween's visual path component (iTweenPath): a named list of nodes that iTween moves along; GetPath finds an enabled path by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public int nodeCount
    {
        get { return nodes.Count; }
    }

    public void OnEnable()
    {
        if (!string.IsNullOrEmpty(pathName)) paths[pathName.ToLowerInvariant()] = this;
    }

    public void OnDisable()
    {
        iTweenPath p;
        if (!string.IsNullOrEmpty(pathName) && paths.TryGetValue(pathName.ToLowerInvariant(), out p) && p == this)
        {
            paths.Remove(pathName.ToLowerInvariant());
        }
    }

    /// <summary>The nodes of the enabled path with that name (any case), or null when there is none.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p != null)
        {
            return p.nodes.ToArray();
        }
        Debug.Log("iTweenPath: no path named " + requestedName);
        return null;
    }
}
