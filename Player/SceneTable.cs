// The one table of what the stand-in knows of the game's scenes and prefabs: names → root component types.
using System;
using UnityEngine;

namespace PlayerHost
{
    public static class SceneTable
    {
        /// <summary>Fills HostWorld's tables. Scene order = Application.loadedLevel index.</summary>
        public static void Register()
        {
            // Scenes: name → root component types (one root GameObject per type, named after it).
            Scene("Logo", typeof(LogoScene));

            // Prefabs: Resources path → component types of the template.
            // Prefab("LegendMission/LegendDialog", typeof(SomeComponent));

            // Untyped Resources.Load under these path prefixes gives this asset type (default: a GameObject).
            // Asset("GUI/Nationality/", typeof(Texture2D));
        }

        static void Scene(string name, params Type[] rootComponents) { HostWorld.RegisterScene(name, rootComponents); }
        static void Prefab(string resourcePath, params Type[] components) { HostWorld.RegisterPrefab(resourcePath, components); }
        static void Asset(string pathPrefix, Type type) { HostWorld.RegisterAssetType(pathPrefix, type); }
    }
}
