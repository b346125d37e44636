/*
 * Subscribes one handler to the game's mod initialization; once the original init has run, it
 * calls Hook on each listed module one time, guarded by isInit. It also declares the SlugBase
 * player features and hood color the character uses, each keyed by the name its SlugBase
 * definition gives.
 */
using BepInEx;
using SlugBase.DataTypes;
using SlugBase.Features;
using System.Security.Permissions;
using UnityEngine;
using static SlugBase.Features.FeatureTypes;

#pragma warning disable CS0618

namespace Plugin
{
    [BepInPlugin(MOD_ID, "selroza.quirrelcat", "0.0.1")]
    public class Plugin : BaseUnityPlugin
    {
        public const string MOD_ID = "selroza.quirrelcat";

        private bool isInit;

        public void OnEnable()
        {
            On.RainWorld.OnModsInit += RainWorld_OnModsInit;
        }

        private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            orig(self);
            // Every module hooks here, after orig has run, so the game's own init finishes before
            // any hook is added; OnEnable only registers this one callback. A later init, as when
            // mods are reapplied, adds no hook twice.
            if (isInit) return;
            isInit = true;
            Selroza.QuirrelCat.code.OrcaleHook.SSOracle.Hook();
            Selroza.QuirrelCat.code.OrcaleHook.SLOrcale.Hook();
            Selroza.QuirrelCat.code.Quirrel.Quirrel.Hook();
            Selroza.QuirrelCat.code.Quirrel.Dress.Hook();
            Selroza.QuirrelCat.code.Quirrel.Mask.Hook();
            Selroza.QuirrelCat.code.Quirrel.Sprint.Hook();
            Selroza.QuirrelCat.code.Quirrel.CurlUp.Hook();
            Selroza.QuirrelCat.code.Quirrel.Start.StartModus.Hook();
            Selroza.QuirrelCat.code.Quirrel.Start.QuirrelCG.Hook();
        }

        /// <summary>
        /// Creating a QuirrelFeatures instance forces its static fields to initialize first, so the
        /// features and the color are built as soon as Plugin's own static fields are set up,
        /// before any module reads them.
        /// </summary>
        public static QuirrelCat.code.QuirrelFeatures quirrelFeatures = new QuirrelCat.code.QuirrelFeatures();
    }
}

namespace QuirrelCat.code
{
    public class QuirrelFeatures
    {
        public static readonly PlayerFeature<float> Sprint = PlayerFloat("selroza_sprint");
        public static readonly PlayerFeature<bool> Roll = PlayerBool("selroza_roll");
        public static readonly PlayerFeature<bool> Chop = PlayerBool("selroza_chop");
        public static readonly PlayerFeature<bool> Mask = PlayerBool("selroza_mask");

        /// <summary>
        /// A custom color named Hood; each player's value is looked up by that name among the
        /// character's colors.
        /// </summary>
        public static readonly PlayerColor HoodColor = new PlayerColor("Hood");
    }
}

#pragma warning restore CS0618
