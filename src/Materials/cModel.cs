/*
 * Wraps an XNA Model with a position, rotation and scale, and draws it with either its own
 * BasicEffects or a replacement shader. The constructor caches each bone's absolute transform and
 * merges the mesh bounding spheres into one. It also stores the original colour, texture and
 * specular power of each BasicEffect part in a MeshTag on that part. SetModelEffectV1 later swaps
 * in another effect and copies those tagged values into it, so it depends on the tags being in
 * place. Draw combines the cached bone transforms with the model matrix on each call and sets
 * parameters according to the effect type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Materials
{
    public class cModel
    {
        public Vector3 MyPosition { get; set; }
        public Vector3 MyRotation { get; set; }
        public Vector3 MyScale { get; set; }
        public String MyName { get; set; }
        public Model MyModel { get; set; }
        private Matrix[] ModelTransforms { get; set; }
        public MaterialV1 MyMaterialV1 { get; set; }
        
        /// <summary>
        /// Every mesh part must carry a MeshTag, and generateTags attaches one only to parts that
        /// held a BasicEffect at construction; any other part fails at the cast or at tag.Texture.
        /// Because the tags keep the original values, calling this again with another effect still
        /// applies the model's own textures and colours.
        /// </summary>
        public void SetModelEffectV1(Effect effect, bool CopyEffect)
        {
            Effect effectCopy;
            MeshTag tag;
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // With CopyEffect false every part receives the same Effect instance, so the
                    // texture and colour written for the last part are the values all parts share.
                    effectCopy = effect;
                    if (CopyEffect)
                    {
                        effectCopy = effect.Clone();
                    }

                    tag = ((MeshTag)part.Tag);
                    if (tag.Texture != null)
                    {
                        setEffectParameterV1(effectCopy, Program.EffectParameters.BasicTexture, tag.Texture);
                        setEffectParameterV1(effectCopy, Program.EffectParameters.TextureEnabled, true);
                    }
                    else
                    {
                        setEffectParameterV1(effectCopy, Program.EffectParameters.TextureEnabled, false);
                    }

                    // DiffuseColor is a Vector3 and SpecularPower a float; an effect without the
                    // parameter is left as it is.
                    setEffectParameterV1(effectCopy, Program.EffectParameters.DiffuseColor, tag.Color);
                    setEffectParameterV1(effectCopy, Program.EffectParameters.SpecularPower, tag.SpecularPower);

                    part.Effect = effectCopy;
                }
            }
        }
        
        private BoundingSphere boundingSphere { get; set; }
        private void BuildBoundingSphere()
        {
            // Starting from a zero-radius sphere at the origin means the merged sphere always
            // contains the model-space origin.
            BoundingSphere sphere = new BoundingSphere(Vector3.Zero, 0);

            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                // Each mesh sphere is moved by its bone's absolute transform, but the model's own
                // position, rotation and scale are not applied, so the result stays in model
                // space.
                BoundingSphere transformed = mesh.BoundingSphere.Transform(ModelTransforms[mesh.ParentBone.Index]);

                sphere = BoundingSphere.CreateMerged(sphere, transformed);
            }
            
            boundingSphere = sphere;
        }
        
        private void generateTags()
        {
            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    if (part.Effect is BasicEffect)
                    {
                        BasicEffect effect = ((BasicEffect)part.Effect);
                        MeshTag tag = new MeshTag(effect.DiffuseColor, effect.Texture, effect.SpecularPower);
                        part.Tag = tag;
                    }
                }
            }
        }

        public cModel(String name, Model myModel, Vector3 myPosition, Vector3 myRotation, Vector3 myScale)
        {
            MyModel = myModel;
            MyPosition = myPosition;
            MyRotation = myRotation;
            MyScale = myScale;
            MyName = name;
            
            // The bone transforms are copied once here and reused by every Draw, so later changes
            // to the model's bones are not picked up.
            ModelTransforms = new Matrix[myModel.Bones.Count];
            MyModel.CopyAbsoluteBoneTransformsTo(ModelTransforms);

            BuildBoundingSphere();
            generateTags();
            MyMaterialV1 = new MaterialV1();

        }


        private void setEffectParameterV1(Effect effect, String paramName, object val)
        {
            // A parameter the effect lacks is skipped, and a value of any type other than the five
            // listed, such as an int or a Vector4, is ignored without error.
            if (effect.Parameters[paramName] == null)
                return;
            if (val is Vector3)
                effect.Parameters[paramName].SetValue((Vector3)val);
            else if (val is bool)
                effect.Parameters[paramName].SetValue((bool)val);
            else if (val is Matrix)
                effect.Parameters[paramName].SetValue((Matrix)val);
            else if (val is Texture2D)
                effect.Parameters[paramName].SetValue((Texture2D)val);
            else if (val is float)
                effect.Parameters[paramName].SetValue((float)val);
        }
        
        public void Draw(Matrix View, Matrix Projection, Vector3 CameraPosition)
        {
            // XNA uses row vectors, so this applies scale first, then rotation with yaw about Y,
            // pitch about X and roll about Z, and translation last.
            Matrix modelMatrix = Matrix.CreateScale(MyScale)
                                  * Matrix.CreateFromYawPitchRoll(MyRotation.Y, MyRotation.X, MyRotation.Z)
                                  * Matrix.CreateTranslation(MyPosition);


            foreach (ModelMesh mesh in MyModel.Meshes)
            {
                // The bone's absolute transform comes first, so the mesh is placed within the
                // model before the model is placed in the world.
                Matrix worldMatrix = ModelTransforms[mesh.ParentBone.Index] * modelMatrix;
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    Effect effect = part.Effect;

                    // BasicEffect parts take the matrices through typed properties and get the
                    // standard three-light setup on every draw. Any other effect gets named
                    // parameters, skipped where absent, followed by the material's values.
                    if (effect is BasicEffect)
                    {
                        ((BasicEffect)effect).World = worldMatrix;
                        ((BasicEffect)effect).View = View;
                        ((BasicEffect)effect).Projection = Projection;
                        ((BasicEffect)effect).EnableDefaultLighting();
                    }
                    else
                    {
                        setEffectParameterV1(effect, Program.EffectParameters.World, worldMatrix);
                        setEffectParameterV1(effect, Program.EffectParameters.View, View);
                        setEffectParameterV1(effect, Program.EffectParameters.Projection, Projection);
                        setEffectParameterV1(effect, Program.EffectParameters.CameraPosition, CameraPosition);
                        MyMaterialV1.SetEffectParametersV1(effect);
                    }




                }
                // mesh.Draw renders all of the mesh's parts, so it must come after the inner loop
                // has set every part's effect.
                mesh.Draw();
            }
            
        }
        


    }
}
