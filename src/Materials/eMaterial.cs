/*
 * Holds a mesh's material, made of a reflection cube map source and a set of color models, and
 * copies them into a shader effect. The script constructor skips one directive, reads a sky box
 * name for the reflection source, and then lets ColorModelManager skip two more and build its
 * models. The other constructor uses the fractal terrain source and four fixed models.
 * SetEffectParameters packs the ambient, diffuse and reflective colors into one three-element
 * array and sends the ambient and reflective alphas separately.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Program = Outpost_Defender.Program;
using str = Outpost_Defender.str;

namespace Outpost_Defender.Materials
{
	public class eMaterial
	{
		#region Constants

		#region Scene Material Constants
		public static String FractalTerrain = "Reflection Sources/Fractal Terrain";

		#endregion

		#region Effect Constants
		private const String ambientDiffuseReflectiveColor = "AmbientDiffuseReflectiveColor";
		#endregion

		#endregion

		#region Properties

		public eMesh MyMeshParent
		{
			get;
			set;
		}

		public String SkyBoxFileNameDDS
		{
			get;
			set;
		}

        public ColorModelManager MyColorModelManager
        {
            get;
            set;
        }

        public ReflectionSource MyReflectionSource
        {
            get;
            set;
        }
		#endregion

		#region Data
		public Vector3[] Vector3LightColors = new Vector3[3]
		{
			new Vector3(0.04313726f,0.04313726f,0.04313726f),
			new Vector3(0.04313726f,0.04313726f,0.04313726f),
			new Vector3(0f,0f,0f),
		};
		private Vector3[] LightDirections = new Vector3[3]
		{
			new Vector3(5,10,15),
			new Vector3(10,20,30),
			new Vector3(15,30,45)
		};
		/// <summary>
		/// Reused on every SetEffectParameters call: slot 0 holds ambient RGB, slot 1 diffuse RGB
		/// and slot 2 reflective RGB, and each slot is overwritten before the array is sent.
		/// </summary>
		private Vector3[] AmbientDiffuseReflectiveColor = new Vector3[3];
		#endregion

		#region Construction
		public eMaterial(eMesh emesh, float x)
		{
            MyMeshParent = emesh;

            // Skips one directive before the sky box name, and ColorModelManager then skips two
            // more, so this constructor moves the cursor four places while reading only one value.
            Program.Script.Index++;
            SkyBoxFileNameDDS = Program.Script.Directives[Program.Script.Index++];
            MyReflectionSource = new ReflectionSource(SkyBoxFileNameDDS);
            MyColorModelManager = new ColorModelManager();
		}


        /// <summary>
        /// Compares the index against the four MaterialIndex positions in turn and returns the
        /// first match, so if two positions were equal the earlier label would win. Any other index
        /// gives str.NotFound, and each label keeps its trailing space.
        /// </summary>
        public static string GetColorModelName(int cmIndex)
        {
            if (cmIndex == Program.MaterialIndex.AmbientIndex)
            {
                return "Ambient Color ";
            }
            if (cmIndex == Program.MaterialIndex.DiffuseIndex)
            {
                return "Diffuse Color ";
            }
            if (cmIndex == Program.MaterialIndex.SpecularIndex)
            {
                return "Specular Color ";
            }
            if (cmIndex == Program.MaterialIndex.ReflectiveIndex)
            {
                return "Reflective Color ";
            }
            return str.NotFound;
        }

		public eMaterial(eMesh emesh)
		{
			MyMeshParent = emesh;

			MyReflectionSource = new ReflectionSource(FractalTerrain);
            // The models are added in the order ambient, diffuse, specular, reflective, and
            // SetEffectParameters looks them up by the MaterialIndex positions, so this order must
            // agree with those indices.
            List<XnaColorModel> Models = new List<XnaColorModel>();
            Models.Add(new XnaColorModel(0.1f, GetColorModelName(Program.MaterialIndex.AmbientIndex)));
            Models.Add(new XnaColorModel(0.9f, GetColorModelName(Program.MaterialIndex.DiffuseIndex)));
            Models.Add(new XnaColorModel(1.0f, GetColorModelName(Program.MaterialIndex.SpecularIndex)));
            Models.Add(new XnaColorModel(0.5f, GetColorModelName(Program.MaterialIndex.ReflectiveIndex)));
            MyColorModelManager = new ColorModelManager(Models);
		}
		#endregion

		#region Set Effect Parameters
		public void SetEffectParameters(Effect effect)
		{


            // AmbientAlpha, CubeMap and TintAlpha are optional: each is set only if the effect
            // declares it, since the Parameters indexer returns null for an unknown name.
            if (effect.Parameters[Program.EffectParameters.AmbientAlpha] != null)
			{
                effect.Parameters[Program.EffectParameters.AmbientAlpha].SetValue(MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].MyColorComponents[Program.MaterialIndex.AlphaIndex].AsFloat);
            }
			
            // Specular has no slot here; only the ambient, diffuse and reflective colors are sent,
            // in that slot order.
            AmbientDiffuseReflectiveColor[0] = new Vector3(
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].MyColorComponents[Program.MaterialIndex.RedIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].MyColorComponents[Program.MaterialIndex.GreenIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].MyColorComponents[Program.MaterialIndex.BlueIndex].AsFloat);
            AmbientDiffuseReflectiveColor[1] = new Vector3(
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].MyColorComponents[Program.MaterialIndex.RedIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].MyColorComponents[Program.MaterialIndex.GreenIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].MyColorComponents[Program.MaterialIndex.BlueIndex].AsFloat);
            AmbientDiffuseReflectiveColor[2] = new Vector3(
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].MyColorComponents[Program.MaterialIndex.RedIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].MyColorComponents[Program.MaterialIndex.GreenIndex].AsFloat,
                        MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].MyColorComponents[Program.MaterialIndex.BlueIndex].AsFloat);
			// Unlike the optional parameters, this one is set without a null check, so the effect
			// must declare AmbientDiffuseReflectiveColor.
			effect.Parameters[ambientDiffuseReflectiveColor].SetValue(AmbientDiffuseReflectiveColor);


            if (effect.Parameters[Program.EffectParameters.CubeMap] != null)
            {
                effect.Parameters[Program.EffectParameters.CubeMap].SetValue(MyReflectionSource.MyCubeMap);
            }
			

            if (effect.Parameters[Program.EffectParameters.TintAlpha] != null)
			{
                // TintAlpha takes the reflective model's alpha, while AmbientAlpha above takes the
                // ambient model's alpha.
                effect.Parameters[Program.EffectParameters.TintAlpha].SetValue(
                    MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].MyColorComponents[Program.MaterialIndex.AlphaIndex].AsFloat);
            }
		}
		#endregion
	}
}
