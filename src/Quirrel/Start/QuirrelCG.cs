/*
 * Animates particular intro slideshow scenes after the original alpha pass by setting the alpha or
 * scale of depth illustrations from displayTime. Layers are mostly picked by counting back from
 * the end of depthIllustrations, so the effects depend on the number and order of the scene's
 * layers. Custom.LerpMap maps displayTime from the first range onto the target range.
 */
using RWCustom;


namespace Selroza.QuirrelCat.code.Quirrel.Start
{
    class QuirrelCG
    {
		public static void Hook()
		{
			On.Menu.SlideShowMenuScene.ApplySceneSpecificAlphas += SlideShowMenuScene_ApplySceneSpecificAlphas;
		}

        private  static void SlideShowMenuScene_ApplySceneSpecificAlphas(On.Menu.SlideShowMenuScene.orig_ApplySceneSpecificAlphas orig, Menu.SlideShowMenuScene self)
        {
            orig(self);

            if (self.sceneID.value == "quirrelcat_intro_3_give_mask")
            {
				var count = self.depthIllustrations.Count;
				// Example: at displayTime 0.35, the last layer's alpha is halfway between 0 and 1,
				// which is 0.5.
				self.depthIllustrations[count - 1].setAlpha = Custom.LerpMap(self.displayTime, 0.3f, 0.4f, 0, 1);
				// Between 0.5 and 0.6 the second-to-last layer fades in while the third-to-last
				// fades out, which crossfades them.
				self.depthIllustrations[count - 2].setAlpha = Custom.LerpMap(self.displayTime, 0.5f, 0.6f, 0, 1);
				self.depthIllustrations[count - 3].setAlpha = Custom.LerpMap(self.displayTime, 0.5f, 0.6f, 1, 0);
			}
			if (self.sceneID.value == "quirrelcat_intro_5_adventure")
			{
				var count = self.depthIllustrations.Count;
				// Works on the last seven layers and centres their anchors, so scaling grows from
				// the middle. Layers i=0 and i=4 grow to 1.5 and the other five grow only to 1.1.
				for (var i = 0; i < 7; i++)
				{
					self.depthIllustrations[count - 1 - i].sprite.anchorX = 0.5f;
					self.depthIllustrations[count - 1 - i].sprite.anchorY = 0.5f;
					if (i == 4 || i == 0)
					{
						self.depthIllustrations[count - 1 - i].sprite.scale = Custom.LerpMap(self.displayTime, 0, 1f, 1f, 1.5f);
					}
					if (i == 1 || i == 2 || i == 3 || i == 5 || i == 6)
					{
						self.depthIllustrations[count - 1 - i].sprite.scale = Custom.LerpMap(self.displayTime, 0, 1f, 1f, 1.1f);
					}

				}
			}
			if(self.sceneID.value == "quirrelcat_intro_11_wake")
            {
				var count = self.depthIllustrations.Count;
				// The last ten layers fade in over 0.4–0.7. The later lines then overwrite count-5
				// and count-6 with a faster 0.4–0.45 fade, because they are assigned after the
				// loop.
				for(var i = 0; i < 10; i++)
                {
					self.depthIllustrations[count - i - 1].setAlpha = Custom.LerpMap(self.displayTime, 0.4f, 0.7f, 0f, 1f);
				}
				// Indices 1 and 2 are counted from the front of the list and fade out over
				// 0.4–0.45.
				self.depthIllustrations[1].setAlpha = Custom.LerpMap(self.displayTime, 0.4f, 0.45f, 1f, 0f);
				self.depthIllustrations[2].setAlpha = Custom.LerpMap(self.displayTime, 0.4f, 0.45f, 1f, 0f);
				self.depthIllustrations[count - 5].setAlpha = Custom.LerpMap(self.displayTime, 0.4f, 0.45f, 0f, 1f);
				self.depthIllustrations[count - 6].setAlpha = Custom.LerpMap(self.displayTime, 0.4f, 0.45f, 0f, 1f);

			}
			if(self.sceneID.value == "quirrelcat_intro_12_new_adventure")
            {
				var count = self.depthIllustrations.Count;
				// A quick crossfade at 0.8–0.85: layer count-5 appears and count-4 disappears.
				self.depthIllustrations[count - 5].setAlpha = Custom.LerpMap(self.displayTime, 0.8f, 0.85f, 0f, 1f);
				self.depthIllustrations[count - 4].setAlpha = Custom.LerpMap(self.displayTime, 0.8f, 0.85f, 1f, 0f);
			}
			if (self.sceneID.value == "quirrelcat_intro_7_bridge")
			{
				var count = self.depthIllustrations.Count;
				// The last layer only appears in the final 5% of the display time.
				self.depthIllustrations[count - 1].setAlpha = Custom.LerpMap(self.displayTime, 0.95f, 1f, 0, 1f);
			}
			if(self.sceneID.value == "quirrelcat_intro_8_mask_fall")
            {
				var count = self.depthIllustrations.Count;
				// The last layer starts fully visible and fades out over the first 10% of the
				// display time.
				self.depthIllustrations[count - 1].setAlpha = Custom.LerpMap(self.displayTime, 0f, 0.1f, 1, 0f);
			}
		}

        private static void SlideShowMenuScene_Update(On.Menu.SlideShowMenuScene.orig_Update orig, Menu.SlideShowMenuScene self)
        {
			orig(self);
			// Uses the same crossfade timings as the intro_3 scene but on Update, matched by the
			// id "quirrelcat_intro-3".
			if (self.sceneID.value == "quirrelcat_intro-3")
			{
				var count = self.depthIllustrations.Count;
				self.depthIllustrations[count - 1].setAlpha = Custom.LerpMap(self.displayTime, 0.3f, 0.4f, 0, 1);
				self.depthIllustrations[count - 2].setAlpha = Custom.LerpMap(self.displayTime, 0.5f, 0.6f, 0, 1);
				self.depthIllustrations[count - 3].setAlpha = Custom.LerpMap(self.displayTime, 0.5f, 0.6f, 1, 0);

			}
		}
	}
}
