/*
 * Draws a cube-mapped sky around the camera. The constructor loads a fixed sphere mesh and effect,
 * loads the cube texture named by the caller and binds it to the effect. Draw then renders the
 * mesh at the camera position with depth testing off and opaque blending, and afterwards puts the
 * device state back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace Outpost_Defender.Materials
{
    public class SkySphere
    {
        private Effect effect;

        private cModel MycModel { get; set; }

        public string MyAssetName { get; set; }

        private string SkySphereMesh = "Reflection Sources/skysphere_mesh";
        private string SkySphereEffect = "Effects/skysphere_effect";
        public SkySphere(string ddsFileName)
        {
            // The mesh is created at the origin with unit scale; Draw moves it to the camera each
            // frame.
            MycModel = new cModel("Sky Box",
           Program.MyArialGuardian.Content.Load<Model>(this.SkySphereMesh),
               Vector3.Zero, Vector3.Zero, Vector3.One);
            MyAssetName = ddsFileName;
            TextureCube cubemap =
                Program.MyArialGuardian.Content.Load<TextureCube>(ddsFileName);

            effect = Program.MyArialGuardian.Content.Load<Effect>(this.SkySphereEffect);
            // This parameter is the only way the cube texture reaches the effect.
            effect.Parameters[Program.EffectParameters.CubeMap].SetValue(cubemap);
            MycModel.SetModelEffectV1(effect, false);
        }

        public void Draw(Matrix View, Matrix Projection, Vector3 CameraPosition)
        {
            // sanity changes to default RenderState
            Program.MyArialGuardian.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            // The current blend state is saved so it can be put back afterwards. Depth state is
            // simply reset to Default after drawing.
            BlendState bs = Program.MyArialGuardian.GraphicsDevice.BlendState;
            Program.MyArialGuardian.GraphicsDevice.BlendState = BlendState.Opaque;
            // Centering the sphere on the camera keeps it the same distance from the viewer.
            // Because depth is off, anything drawn after it appears in front.
            MycModel.MyPosition = CameraPosition;
            MycModel.Draw(View, Projection, CameraPosition);
            // restore changed RenderState
            Program.MyArialGuardian.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            Program.MyArialGuardian.GraphicsDevice.BlendState = bs;
        }
    }
}
