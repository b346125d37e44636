// Stand-in for the game's core: extensible enums, mod settings and assets, the RWCustom helpers, sounds, translation and the RainWorld process object.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ExtEnum<T> where T : ExtEnum<T>
{
    public string value;

    /// <summary>
    /// register is ignored in this stub: no list of values and no index is kept, unlike the game's
    /// ExtEnum, which registers each value so it can be listed and indexed.
    /// </summary>
    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
    }

    // Values compare by type and string, registered or not.
    public override bool Equals(object obj) => obj is ExtEnum<T> other && other.GetType() == GetType() && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value;

    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a is null ? b is null : a.Equals(b);
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
}

public class ModManager
{
    public static bool MSC;
    public static bool MMF;
    public static bool CoopAvailable;
    public static List<string> ActiveMods = new List<string>();
}

public static class AssetManager
{
    // The last active mod folder that holds the file wins, as later mods override earlier ones.
    public static string ResolveFilePath(string path)
    {
        for (int i = ModManager.ActiveMods.Count - 1; i >= 0; i--)
        {
            string file = Path.Combine(ModManager.ActiveMods[i], path);
            if (File.Exists(file))
            {
                return file;
            }
        }
        // When no mod folder holds the file, the path comes back exactly as given, whereas the
        // game falls back to its own asset folder.
        return path;
    }
}

public class Configurable<T>(T value)
{
    public T Value = value;
}

public class SoundID(string value, bool register = false) : ExtEnum<SoundID>(value, register)
{
    public static readonly SoundID Centipede_Shock = new SoundID("Centipede_Shock", true);
    public static readonly SoundID Spear_Fragment_Bounce = new SoundID("Spear_Fragment_Bounce", true);
    public static readonly SoundID Spear_Bounce_Off_Creauture_Shell = new SoundID("Spear_Bounce_Off_Creauture_Shell", true);
    public static readonly SoundID Slugcat_Stash_Spear_On_Back = new SoundID("Slugcat_Stash_Spear_On_Back", true);
}

public class SlugcatStats(SlugcatStats.Name name)
{
    public class Name(string value, bool register = false) : ExtEnum<Name>(value, register);

    public Name name = name;
}

public class InGameTranslator
{
    public Dictionary<string, string> strings = new Dictionary<string, string>();

    public string Translate(string s) => strings.TryGetValue(s, out string t) ? t : s;
}

public static class LocalizationTranslator
{
    public static string[] ConsolidateLineInstructions(string s) => s.Split(" : ");
}

public class RainWorld
{
    public InGameTranslator inGameTranslator = new InGameTranslator();
    public RainWorldGame.SetupValues setup = new RainWorldGame.SetupValues();

    public void OnModsInit() => On.RainWorld.OnModsInitChain.Run(this);

    internal void OnModsInitBody()
    {
        SlugBase.SlugBaseCharacter.LoadAll();
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public class SlugcatStatsName
        {
            public static SlugcatStats.Name Gourmand = new SlugcatStats.Name("Gourmand", true);
        }
    }

    public static class MMF
    {
        public static Configurable<bool> cfgKeyItemTracking = new Configurable<bool>(false);
    }
}

namespace RWCustom
{
    public struct IntVector2(int x, int y)
    {
        public int x = x;
        public int y = y;
    }

    public struct FloatRect(float left, float bottom, float right, float top)
    {
        public enum CornerLabel
        {
            A,
            B,
            C,
            D
        }

        public float left = left;
        public float bottom = bottom;
        public float right = right;
        public float top = top;

        // A is top left, then clockwise: B top right, C bottom right, D bottom left.
        public Vector2 GetCorner(CornerLabel corner) => new Vector2(corner == CornerLabel.A || corner == CornerLabel.D ? left : right, corner < CornerLabel.C ? top : bottom);
    }

    public static class Custom
    {
        public static float LerpMap(float val, float fromA, float fromB, float toA, float toB) => Mathf.Lerp(toA, toB, Mathf.InverseLerp(fromA, fromB, val));

        public static Vector2 DirVec(Vector2 a, Vector2 b) => (b - a).normalized;

        public static Vector2 PerpendicularVector(Vector2 v) => new Vector2(-v.y, v.x).normalized;

        public static Vector2 DegToVec(float deg) => new Vector2(MathF.Sin(deg / 57.29578f), MathF.Cos(deg / 57.29578f));

        public static Vector2 RNV() => DegToVec(UnityEngine.Random.value * 360f);

        // Degrees clockwise from straight up.
        public static float AimFromOneVectorToAnother(Vector2 a, Vector2 b) => MathF.Atan2(b.x - a.x, b.y - a.y) * 57.29578f;

        public static int IntClamp(int val, int min, int max) => Math.Clamp(val, min, max);

        public static bool DistLess(Vector2 a, Vector2 b, float dist) => Vector2.Distance(a, b) < dist;

        public static void Log(params string[] values) => Debug.Log(string.Join(" ", values));

        // Where the move from lastPos to pos first enters rect: a rectangle of no size at that
        // point, pos itself when the move misses it.
        public static FloatRect RectCollision(Vector2 pos, Vector2 lastPos, FloatRect rect)
        {
            Vector2 d = pos - lastPos;
            float enter = 0f, exit = 1f;
            float[] from = { lastPos.x, lastPos.y }, delta = { d.x, d.y }, min = { rect.left, rect.bottom }, max = { rect.right, rect.top };
            for (int i = 0; i < 2; i++)
            {
                if (delta[i] == 0f)
                {
                    if (from[i] < min[i] || from[i] > max[i])
                    {
                        return new FloatRect(pos.x, pos.y, pos.x, pos.y);
                    }
                    continue;
                }
                float t1 = (min[i] - from[i]) / delta[i], t2 = (max[i] - from[i]) / delta[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            Vector2 p = enter <= exit ? lastPos + d * enter : pos;
            return new FloatRect(p.x, p.y, p.x, p.y);
        }
    }
}
