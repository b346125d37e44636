/*
 * Attaches one Quirrel state object to each Player through a ConditionalWeakTable; it is built on
 * first lookup and released with the player. PlayerGraphics lookups go through their player.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public static class ExPlayer
    {
        public static ConditionalWeakTable<Player, Quirrel> modules = new ConditionalWeakTable<Player, Quirrel>();

        public static Quirrel Quirrels(this Player player) => modules.GetValue(player, _ => new Quirrel(player));

        public static Quirrel Quirrels(this PlayerGraphics playerGraphics) => playerGraphics.player.Quirrels();

        public static bool isQuirrel(this Player player) => player.Quirrels().isQuirrel;

        public static bool isQuirrel(this PlayerGraphics playerGraphics) => playerGraphics.player.Quirrels().isQuirrel;

        /// <summary>
        /// The out value is set even when the result is false, so callers must test the return
        /// before relying on it.
        /// </summary>
        public static bool isQuirrel(this Player player, out Quirrel quirrel)
        {
            quirrel = player.Quirrels();
            return player.Quirrels().isQuirrel;
        }

        public static bool isQuirrel(this PlayerGraphics playerGraphics, out Quirrel quirrel)
        {
            quirrel = playerGraphics.Quirrels();
            return playerGraphics.Quirrels().isQuirrel;
        }
    }
}
