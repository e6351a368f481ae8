// Stand-in for UnityEngine.U2D.SpriteAtlas: art is not here, so an atlas is a placeholder with a
// name. It holds no sprites of its own (spriteCount 0) and hands out a blank Sprite named after
// whatever name is asked of it.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public int spriteCount { get { return 0; } }

        /// <summary>Copies the atlas's sprites into the array; returns how many (none here).</summary>
        public int GetSprites(Sprite[] sprites) { return 0; }

        public Sprite GetSprite(string name) { return new Sprite { name = name }; }
    }
}
