// Stand-in for the game's menu scenes: a slideshow scene with its id, depth layers and display time; no art is drawn.
using System.Collections.Generic;

namespace Menu
{
    public class MenuDepthIllustration
    {
        public FSprite sprite = new FSprite("Futile_White");
        public float? setAlpha;
    }

    public class MenuScene
    {
        public class SceneID(string value, bool register = false) : ExtEnum<SceneID>(value, register);

        public SceneID sceneID;
        public List<MenuDepthIllustration> depthIllustrations = new List<MenuDepthIllustration>();
    }

    public class SlideShowMenuScene : MenuScene
    {
        public float displayTime;

        public SlideShowMenuScene(SceneID sceneID, int layers)
        {
            this.sceneID = sceneID;
            for (int i = 0; i < layers; i++)
            {
                depthIllustrations.Add(new MenuDepthIllustration());
            }
        }

        public void Update()
        {
            ApplySceneSpecificAlphas();
        }

        public void ApplySceneSpecificAlphas() => On.Menu.SlideShowMenuScene.ApplySceneSpecificAlphasChain.Run(this);

        // The game's own scenes are not stood in for.
        internal void ApplySceneSpecificAlphasBody()
        {
        }
    }
}
