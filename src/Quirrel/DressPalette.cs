/*
 * Recolours a Quirrel player's hood and tail crust sprites with the HoodColor custom colour, after
 * the game's own palette pass has coloured every sprite.
 */
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public partial class Dress
    {
        /// <summary>
        /// The hood and the tail crust take the character's custom Hood colour.
        /// </summary>
        private static void PlayerGraphics_ApplyPalette(On.PlayerGraphics.orig_ApplyPalette orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            orig(self, sLeaser, rCam, palette);

            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            // Index 0 counts as no hood sprite, and a hood index beyond the leased sprites also
            // skips the recolour.
            if (quirrel.hoodIndex == 0 || !(sLeaser.sprites.Length > quirrel.hoodIndex)) return;

            Color hoodColor = global::QuirrelCat.code.QuirrelFeatures.HoodColor.GetColor(self);
            sLeaser.sprites[quirrel.hoodIndex].color = hoodColor;
            sLeaser.sprites[quirrel.tailCrustIndex].color = hoodColor;
        }
    }
}
