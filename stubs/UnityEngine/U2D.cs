// Stand-in for UnityEngine.U2D.SpriteAtlas: art is not here, so an atlas is a placeholder with a
// name. It holds the sprites listed in `packed` (none unless a scene builder lists them, as the
// editor packs them) and hands out a blank Sprite named after whatever name is asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>The sprites packed into the atlas (the stand-in's own field).</summary>
        public readonly List<Sprite> packed = new List<Sprite>();

        public int spriteCount { get { return packed.Count; } }

        /// <summary>Copies the atlas's sprites into the array; returns how many.</summary>
        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, packed.Count);
            for (int i = 0; i < n; i++) sprites[i] = packed[i];
            return n;
        }

        public Sprite GetSprite(string name) { return new Sprite { name = name }; }
    }
}
