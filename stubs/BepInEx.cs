// Stand-in for BepInEx: the plug-in attribute and base class, and the loader that starts a plug-in as BepInEx and Unity would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute;

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
    }

    public static class Chainloader
    {
        public static List<BaseUnityPlugin> Plugins = new List<BaseUnityPlugin>();

        // Creates each [BepInPlugin] class of the assembly and calls its OnEnable, as Unity does.
        public static void LoadPlugins(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.GetCustomAttribute<BepInPlugin>() == null || !typeof(BaseUnityPlugin).IsAssignableFrom(type))
                {
                    continue;
                }
                BaseUnityPlugin plugin = (BaseUnityPlugin)Activator.CreateInstance(type);
                type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(plugin, null);
                Plugins.Add(plugin);
            }
        }
    }
}
