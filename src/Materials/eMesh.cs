/*
 * Makes every part of one ModelMesh draw with a custom multi-light effect in place of the
 * BasicEffect it was loaded with. On construction, each BasicEffect part's diffuse colour, texture
 * and specular power are saved into a MeshTag on the part. A copy of the custom effect is then
 * installed per part and seeded from that tag. Each frame, Draw feeds the world, view and
 * projection matrices, the camera position and the material's values into every part's effect
 * before drawing the mesh. The tags must exist before any effect is swapped in, because the swap
 * reads them back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Game;

namespace Outpost_Defender.Materials
{
    public class eMesh
    {
        /// <summary>
        /// Holds the world, view and projection matrices in that order. The array is refilled on
        /// every Draw and passed whole to the effect's WorldViewProjection array parameter, so it
        /// is reused rather than allocated each frame.
        /// </summary>
        private Matrix[] WorldViewProjection = new Matrix[3];
        public eModel MyModel { get; set; }
        public ModelMesh BaseMesh { get; set; }
        public string MyName { get; set; }
        private Effect MyEffect { get;set; }
        public eMaterial MyMaterial {get; set;}

        /// <summary>
        /// Installs effect on every part of BaseMesh and seeds it from the part's MeshTag. Each
        /// part's Tag must already hold a MeshTag, which init arranges; any other Tag fails the
        /// cast. Each parameter is checked for null first, so an effect that lacks, say,
        /// SpecularPower just skips it. With copyEffect false all parts share one Effect object, so
        /// the values written for a later part overwrite those written for an earlier one.
        /// </summary>
        public void SetMeshEffect(Effect effect, bool copyEffect)
        {
            #region SET MESH EFFECT
            {
                Effect FillInnerEffect;
                foreach (ModelMeshPart meshPart in this.BaseMesh.MeshParts)
                {
                    FillInnerEffect = effect;
                    if (copyEffect)
                    {
                        // The clone gives this part its own parameter values, independent of the
                        // instance passed in.
                        FillInnerEffect = effect.Clone();
                    }

                    MeshTag newTag = (MeshTag)meshPart.Tag;

                    // A textured part gets its texture and TextureEnabled true. An untextured part
                    // only has TextureEnabled set false, so any texture already bound to the
                    // effect stays in place.
                    if (newTag.Texture != null)
                    {
                        if (FillInnerEffect.Parameters[Program.EffectParameters.BasicTexture] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.BasicTexture].SetValue(newTag.Texture);
                        }

                        if (FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled].SetValue(true);
                        }
                    }
                    else
                        if (FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled].SetValue(false);
                        }

                    if (FillInnerEffect.Parameters[Program.EffectParameters.DiffuseColor] != null)
                    {
                        FillInnerEffect.Parameters[Program.EffectParameters.DiffuseColor].SetValue(newTag.Color);
                    }

                    if (FillInnerEffect.Parameters[Program.EffectParameters.SpecularPower] != null)
                    {
                        FillInnerEffect.Parameters[Program.EffectParameters.SpecularPower].SetValue(newTag.SpecularPower);
                    }

                    meshPart.Effect = FillInnerEffect;
                }
            }
            #endregion
        }

        /// <summary>
        /// The order matters here: tags are read from the BasicEffects first. Once SetMeshEffect
        /// runs, the parts no longer hold BasicEffects, and their colour, texture and specular
        /// values could not be recovered.
        /// </summary>
        private void init()
        {
            #region INITIALIZE EFFECT PER MESH
            {
                #region LOAD MODEL EFFECT
                {
                    // ContentManager returns the same cached instance for repeated loads of one
                    // asset, which is why SetMeshEffect is asked to clone it for each part.
                    MyEffect = Program.MyArialGuardian.Content.Load<Effect>(Program.FxFiles.MultiLightReflect);
                }
                #endregion

                #region SAVE OFF BasicEffect INFO
                {
                    foreach (ModelMeshPart meshPart in BaseMesh.MeshParts)
                    {
                        // Parts without a BasicEffect keep whatever Tag they already had, and
                        // SetMeshEffect still casts that Tag to MeshTag.
                        if (meshPart.Effect is BasicEffect)
                        {
                            BasicEffect basicEffect = (BasicEffect)meshPart.Effect;
                            MeshTag bTag = new MeshTag(basicEffect.DiffuseColor, basicEffect.Texture, basicEffect.SpecularPower);
                            meshPart.Tag = bTag;
                        }
                    }
                }
                #endregion

                #region COPY MODEL EFFECT TO EACH MESH AND EXTRACT MESH TAG
                {
                    SetMeshEffect(MyEffect, true);
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Names the wrapper after the source mesh and installs its effects at once, so baseMesh
        /// must be non-null and still carry its loaded effects.
        /// </summary>
        public eMesh(eModel myModel, ModelMesh baseMesh)
        {
            #region INITIALIZATION
            {
                MyModel = myModel;
                BaseMesh = baseMesh;
                MyName = baseMesh.Name;
                MyMaterial = new eMaterial(this);
                init();
            }
            #endregion
        }

        /// <summary>
        /// Takes the name from the next global script directive and advances Program.Script.Index
        /// by one. If no entries are left, the list indexer throws. The material is built through
        /// its float overload.
        /// </summary>
        public eMesh(eModel emodel, ModelMesh baseMesh, float x)
        {
            #region INITIALIZATION
            {
                MyModel = emodel;
                BaseMesh = baseMesh;
                MyName = Program.Script.Directives[Program.Script.Index++];
                MyMaterial = new eMaterial(this, 0.0f);
                init();
            }
            #endregion
        }

        /// <summary>
        /// Runs the same per-part steps as SetMeshEffect.
        /// </summary>
        public void SetMeshEffectV1(Effect effect, bool copyEffect)
        {
            #region SET MESH EFFECT
            {
                Effect FillInnerEffect;
                foreach (ModelMeshPart meshPart in this.BaseMesh.MeshParts)
                {
                    FillInnerEffect = effect;
                    if (copyEffect)
                    {
                        FillInnerEffect = effect.Clone();
                    }

                    MeshTag newTag = (MeshTag)meshPart.Tag;

                    if (newTag.Texture != null)
                    {
                        if (FillInnerEffect.Parameters[Program.EffectParameters.BasicTexture] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.BasicTexture].SetValue(newTag.Texture);
                        }

                        if (FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled].SetValue(true);
                        }
                    }
                    else
                        if (FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled] != null)
                        {
                            FillInnerEffect.Parameters[Program.EffectParameters.TextureEnabled].SetValue(false);
                        }

                    if (FillInnerEffect.Parameters[Program.EffectParameters.DiffuseColor] != null)
                    {
                        FillInnerEffect.Parameters[Program.EffectParameters.DiffuseColor].SetValue(newTag.Color);
                    }

                    if (FillInnerEffect.Parameters[Program.EffectParameters.SpecularPower] != null)
                    {
                        FillInnerEffect.Parameters[Program.EffectParameters.SpecularPower].SetValue(newTag.SpecularPower);
                    }

                    meshPart.Effect = FillInnerEffect;
                }
            }
            #endregion
        }
      
        /// <summary>
        /// Every part's effect must expose WorldViewProjection, because that parameter is set
        /// without a null check. The camera position is written only where the effect declares it.
        /// BaseMesh.Draw runs after the loop so that every part has its parameters in place.
        /// </summary>
        public void Draw(Matrix localWorld, Camera camera)
        {
            #region DRAW MESH
            {
                Vector3 cameraPosition = camera.MyPosition;

                #region WORK MATRIX
                {
                    WorldViewProjection[0] = localWorld;
                    WorldViewProjection[1] = camera.View;
                    WorldViewProjection[2] = camera.Projection;
                }
                #endregion

                #region EACH MESH PROPERTIES
                {
                    Effect effect;
                    foreach (ModelMeshPart meshpart in BaseMesh.MeshParts)
                    {
                        effect = meshpart.Effect;
                        effect.Parameters["WorldViewProjection"].SetValue(WorldViewProjection);

                        if (effect.Parameters[Program.EffectParameters.CameraPosition] != null)
                        {
                            effect.Parameters[Program.EffectParameters.CameraPosition].SetValue(cameraPosition);
                        }

                        MyMaterial.SetEffectParameters(effect);
                    }
                }
                #endregion

                BaseMesh.Draw();
            }
            #endregion
        }
    }
}
