/*
 * Draws a fading diamond-shaped streak between two room positions. InitiateSprites builds one
 * four-vertex TriangleMesh, DrawSprites repositions its vertices every frame from startPos, endPos
 * and the remaining life, and Update counts life down and destroys the object once it reaches
 * zero.
 */
namespace Selroza.QuirrelCat.code.CustomStaff
{
    public class SprintLine : CosmeticSprite
    {
        public Player player;
        public UnityEngine.Vector2 startPos;
        public UnityEngine.Vector2 endPos;
        /// <summary>
        /// Holds the starting life so DrawSprites can scale the width by life / maxLife; the
        /// initializer of 80 on life is always overwritten by the constructor.
        /// </summary>
        public int maxLife;
        public int life = 80;

        public SprintLine(Player player, UnityEngine.Vector2 startPos, UnityEngine.Vector2 endPos, int life)
        {
            this.player = player;
            this.startPos = startPos;
            this.endPos = endPos;
            this.life = life;
            maxLife = life;
        }

        public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            base.ApplyPalette(sLeaser, rCam, palette);
        }

        public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            base.InitiateSprites(sLeaser, rCam);
            sLeaser.sprites = new FSprite[1];
            TriangleMesh.Triangle[] triangles = new TriangleMesh.Triangle[2];
            for (int i = 0; i < triangles.Length; i++)
            {
                // Fan from vertex 0: (0,1,2) and (0,2,3), which together fill the four-point
                // diamond laid out in DrawSprites.
                triangles[i] = new TriangleMesh.Triangle(0, i + 1, i + 2);
            }
            sLeaser.sprites[0] = new TriangleMesh("Futile_White", triangles, false, false);
            AddToContainer(sLeaser, rCam, null);
        }

        public override void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
        {
            base.AddToContainer(sLeaser, rCam, newContatiner);
            FContainer container = newContatiner == null ? rCam.ReturnFContainer("Midground") : newContatiner;
            container.AddChild(sLeaser.sprites[0]);
        }

        public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos)
        {
            base.DrawSprites(sLeaser, rCam, timeStacker, camPos);
            TriangleMesh mesh = sLeaser.sprites[0] as TriangleMesh;
            UnityEngine.Vector2 dir = RWCustom.Custom.DirVec(startPos, endPos);
            UnityEngine.Vector2 perp = -RWCustom.Custom.PerpendicularVector(-dir);
            // Half-width falls linearly with remaining life, e.g. maxLife 20 and life 10 give 4 *
            // 0.5 = 2, and life 0 gives 0.
            float width = 4f * UnityEngine.Mathf.InverseLerp(0f, maxLife, life);
            UnityEngine.Vector2 middle = (startPos + endPos) / 2f;
            // Tips sit 20 units past each endpoint along the line, the two sides at the midpoint;
            // subtracting camPos turns room coordinates into screen coordinates.
            mesh.MoveVertice(0, startPos - dir * 20f - camPos);
            mesh.MoveVertice(1, middle + perp * width - camPos);
            mesh.MoveVertice(2, endPos + dir * 20f - camPos);
            mesh.MoveVertice(3, middle - perp * width - camPos);
        }

        public override void Update(bool eu)
        {
            base.Update(eu);
            // Life is checked before it is decremented, so a line built with life N runs N
            // decrementing updates and is destroyed on update N+1.
            if (life <= 0)
                Destroy();
            else
                life--;
        }
    }
}
