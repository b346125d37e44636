/*
 * Holds per-player state for the character: sprite indices and the tail offset used by the drawing
 * code, counters, and a held mask. The Player.Update hook runs the game's update and then Update
 * on the player's state object, creating that object for any player. blockCount and sprintCount
 * each drop by one per player update until they reach 0.
 */
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public class Quirrel
    {
        public Player player;

        public static SlugcatStats.Name QuirrelName = new SlugcatStats.Name("selroza.quirrelcat");

        public int sprintCd = 0;

        /// <summary>
        /// Only true for the slugcat name registered as selroza.quirrelcat.
        /// </summary>
        public bool isQuirrel
        { get => player.slugcatStats.name == QuirrelName; }

        public static void Hook()
        {
            On.Player.Update += Player_Update;
        }

        public static void Player_Update(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            self.Quirrels().Update();
        }

        public void Update()
        {
            if (blockCount > 0)
            {
                blockCount--;
            }

            if (sprintCount > 0)
            {
                sprintCount--;
            }
        }

        /// <summary>
        /// Drawing code treats 0 as no hood sprite yet, since the hood is appended after the game's
        /// own sprites.
        /// </summary>
        public int hoodIndex = 0;
        internal int tailCrustIndex;

        public int curlUpCount = 0;
        public int blockCount = 0;
        public int sprintCount = 0;
        internal float movelength;

        public VultureMask quirrelMask;
        /// <summary>
        /// True while this character is rolling, or whenever WearMask holds.
        /// </summary>
        public bool WearArmor { get
            {
                Quirrel quirrel;
                if (player.isQuirrel(out quirrel) && player.animation == Player.AnimationIndex.Roll)
                {
                    return true;
                }
                else if (WearMask)
                {
                    return true;
                }
                return false;
            } }

        /// <summary>
        /// Scans every grasp for a held VultureMask whose maskGfx type equals Mask.QUIRREL; empty
        /// grasps are skipped.
        /// </summary>
        public bool WearMask { get
            {
                for (int i = 0; i < player.grasps.Length; i++)
                {
                    if (player.grasps[i] != null && player.grasps[i].grabbed is VultureMask && ((player.grasps[i].grabbed as VultureMask).maskGfx.maskType == Mask.QUIRREL))
                    {
                        return true;
                    }
                }
                return false;
            } }

        public Quirrel(Player player)
        {
            this.player = player;
        }
    }
}
