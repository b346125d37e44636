// Stand-in for SlugBase: characters read from slugbase/*.json in the active mod folders, and the player features and colours read from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SlugBase.Features;
using UnityEngine;

namespace SlugBase
{
    public class SlugBaseCharacter
    {
        public static Dictionary<string, SlugBaseCharacter> Registry = new Dictionary<string, SlugBaseCharacter>();

        public string id;
        public JsonElement features;

        public static void LoadAll()
        {
            foreach (string folder in ModManager.ActiveMods)
            {
                string dir = Path.Combine(folder, "slugbase");
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(dir, "*.json"))
                {
                    JsonElement root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                    SlugBaseCharacter character = new SlugBaseCharacter();
                    character.id = root.GetProperty("id").GetString();
                    character.features = root.TryGetProperty("features", out JsonElement f) ? f : default;
                    Registry[character.id] = character;
                }
            }
        }

        public static bool TryGetFeature(Player player, string key, out JsonElement json)
        {
            json = default;
            return player != null && Registry.TryGetValue(player.slugcatStats.name.value, out SlugBaseCharacter c)
                && c.features.ValueKind == JsonValueKind.Object && c.features.TryGetProperty(key, out json);
        }
    }
}

namespace SlugBase.Features
{
    public class PlayerFeature<T>(string id, Func<JsonElement, T> factory)
    {
        public string id = id;
        public Func<JsonElement, T> factory = factory;

        public bool TryGet(Player player, out T value)
        {
            value = default;
            if (!SlugBaseCharacter.TryGetFeature(player, id, out JsonElement json))
            {
                return false;
            }
            value = factory(json);
            return true;
        }
    }

    public static class FeatureTypes
    {
        public static PlayerFeature<float> PlayerFloat(string id) => new PlayerFeature<float>(id, json => (float)json.GetDouble());

        public static PlayerFeature<bool> PlayerBool(string id) => new PlayerFeature<bool>(id, json => json.GetBoolean());
    }
}

namespace SlugBase.DataTypes
{
    public class PlayerColor(string name)
    {
        public string name = name;

        // The colour named in the character's "custom_colors" list as {"name", "story": "RRGGBB"};
        // white when the character has none of that name.
        public Color GetColor(PlayerGraphics playerGraphics)
        {
            if (SlugBaseCharacter.TryGetFeature(playerGraphics.player, "custom_colors", out JsonElement list))
            {
                foreach (JsonElement entry in list.EnumerateArray())
                {
                    if (entry.GetProperty("name").GetString() == name)
                    {
                        int rgb = Convert.ToInt32(entry.GetProperty("story").GetString().TrimStart('#'), 16);
                        return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
                    }
                }
            }
            return Color.white;
        }
    }
}
