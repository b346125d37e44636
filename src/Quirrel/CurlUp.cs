/*
 * Lets the character start a roll on demand. Each movement update, before the game's own, it
 * counts frames spent standing, crawling or rolling with a down-diagonal held. Once that count
 * passes 3, a pickup press starts a roll or restarts the counter of the current one.
 */
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public class CurlUp
    {
        public static void Hook()
        {
            On.Player.MovementUpdate += Player_MovementUpdate;
        }

        private static void Player_MovementUpdate(On.Player.orig_MovementUpdate orig, Player self, bool eu)
        {
            Quirrel quirrel;
            if (self.isQuirrel(out quirrel))
            {
                var rollPose = self.bodyMode == Player.BodyModeIndex.Stand || self.bodyMode == Player.BodyModeIndex.Crawl || self.animation == Player.AnimationIndex.Roll;
                var downDiagonalHeld = self.input[0].downDiagonal != 0;
                // The count resets on any frame where the pose or the input breaks, so the hold
                // must be unbroken: on the fourth held frame the count is 4, the first that can
                // trigger.
                if (rollPose && downDiagonalHeld)
                {
                    quirrel.curlUpCount++;
                }
                else
                    quirrel.curlUpCount = 0;

                if (quirrel.curlUpCount > 3 && self.input[0].pckp)
                {
                    if (self.animation != Player.AnimationIndex.Roll)
                    {
                        self.animation = Player.AnimationIndex.Roll;
                        self.rollDirection = self.input[0].downDiagonal;
                        self.rollCounter = 0;
                        // Each body chunk's horizontal speed moves 70% of the way to 9 times the
                        // stick direction: from 0 with input 1 it becomes 6.3.
                        self.bodyChunks[0].vel.x = Mathf.Lerp(self.bodyChunks[0].vel.x, 9f * self.input[0].x, 0.7f);
                        self.bodyChunks[1].vel.x = Mathf.Lerp(self.bodyChunks[1].vel.x, 9f * self.input[0].x, 0.7f);
                        self.standing = false;
                    }
                    else
                    {
                        self.rollCounter = 0;
                    }
                }
            }
            orig(self, eu);
        }
    }
}
