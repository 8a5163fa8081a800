using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Materials
{
    public class MaterialV1
    {

        /// <summary>
        /// Base implementation does nothing; subclasses override it to push their own parameters.
        /// </summary>
        public virtual void SetEffectParametersV1(Effect effect)
        {

        }


        public virtual float LightColorV1(int lightIndex, int colorIndex)
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// Per-mesh lighting data; CachedEffect starts as null until something assigns it.
    /// </summary>
    public class MeshTag
    {
        // Color of the Mesh when Lit
        public Vector3 Color;

        // Diffuse Color Map
        public Texture2D Texture;

        // Shininess of the Mesh when Lit
        public float SpecularPower;

        // Relevant Cached Effect
        public Effect CachedEffect = null;

        public MeshTag(Vector3 color, Texture2D texture, float specularPower)
        {
            Color = color;
            Texture = texture;
            SpecularPower = specularPower;
        }
    }
}
