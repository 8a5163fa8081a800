#region File Description
//-----------------------------------------------------------------------------
// NpcSingularity.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;

using V3Array = System.Collections.Generic.List<Microsoft.Xna.Framework.Vector3>;
#endregion

namespace Outpost_Defender.Npc
{
    /// <summary>
    /// An enemy in a scene: it reads its name from the script, builds a model and managers for
    /// cuboids, spheroids, path points, shrapnel and alien missiles, and tunes missile activation
    /// distance and speed by scene and model name. Missiles update every frame. Until a collision,
    /// the path points and cuboids update and the model is drawn. After StartExplosion, or once
    /// CollisionOccurred is set, the shrapnel updates and draws until its manager reports it
    /// expired. The explosion flags live in the shrapnel manager, and Reset clears them and rearms
    /// the missiles for a new round.
    /// </summary>
    public class NpcSingularity
    {
        /// <summary>
        /// Built in the constructor after the tuning fields are set. It is updated and drawn every
        /// frame, even after the enemy has been hit.
        /// </summary>
        public AlienMissileManager MyAlienMissileManager { get; set; } //04052013
        /// <summary>
        /// Set by StartExplosion or through CollisionOccurred. While it is true, Update and Draw
        /// switch from the model, cuboids and path points to the shrapnel.
        /// </summary>
        bool collisionOccurred;
        /// <summary>
        /// This class only clears it, in Reset; it becomes true only through the PointsGranted
        /// setter.
        /// </summary>
        bool pointsGranted;
        /// <summary>
        /// Default missile speed, kept unless the constructor picks another for the scene: -2.5 in
        /// free flight, or -0.5 for Tank3 in the hunter tutorial.
        /// </summary>
        float initialMissileSpeed = -6f;
        /// <summary>
        /// Default activation distance and step for any scene and model pair the constructor
        /// doesn't list. For example, a Tank3 in the game scene is set to 500 with step 50, while a
        /// model with no case keeps 1000 and 200.
        /// </summary>
        float initialActivationDistance = 1000f;
        float activationDistanceIncrement = 200f;
        /// <summary>
        /// Held and exposed through AlienShotsInactive; nothing in this class changes it.
        /// </summary>
        int alienShotsInactive;

        public NpcManager MyNpcManager { get; set; }
        public CuboidManager MyCuboidManager { get; set; }
        public SpheroidManager MySpheroidManager{ get; set; }
        public ShrapnelManager MyShrapnelManager{ get; set; }
        public PathPointManager MyPathPointManager{ get; set; }

        public string MyName { get; set; }
        public string MyModelAssetName { get; set; }

        public int MyIndex { get; set; }
        public eModel MyEModel { get; set; }

        /// <summary>
        /// Forwards to the shrapnel manager, so the explosion flag and the shrapnel pieces share
        /// one state. MyShrapnelManager must already be built before this is read or set.
        /// </summary>
        public bool IsExploding
        {
            get { return MyShrapnelManager.IsExploding; }
            set { MyShrapnelManager.IsExploding = value; }
        }
        public bool IsExpired
        {
            get { return MyShrapnelManager.IsExpired; }
            set { MyShrapnelManager.IsExpired = value; }
        }
        public bool CollisionOccurred
        {
            get { return collisionOccurred; }
            set { collisionOccurred = value; }
        }
        public bool PointsGranted
        {
            get { return pointsGranted; }
            set { pointsGranted = value; } 
        }

        /// <summary>
        /// Read live from the missile manager, so they need it to exist and reflect its current
        /// counts.
        /// </summary>
        public int AlienMissilesFired { get { return MyAlienMissileManager.MissilesFired; } }
        public int AlienMissilesHunting { get { return MyAlienMissileManager.MissilesHunting; } }

        public int AlienShotsInactive { get { return alienShotsInactive; } set { alienShotsInactive = value; } }

        public float InitialMissileSpeed { get { return initialMissileSpeed; } set { initialMissileSpeed = value; } }
        public float InitialActivationDistance { get { return initialActivationDistance; } set { initialActivationDistance = value; } }
        public float ActivationDistanceIncrement { get { return activationDistanceIncrement; } set { activationDistanceIncrement = value; } }

        public float AlienMissileScore{get{return MyAlienMissileManager.MissileScore;}} //04052013
        //04052013DestroyerPrelude building (2)
        public ShrapnelSingularity CreateShrapnelDestroyer(int index)
        {
            // Builds a debris piece from the destroyer model at scale 200, then recolours its
            // first six meshes one by one, so the model must have at least six meshes. The index
            // goes into the configuration; the constructor passes 3, which matches the slot the
            // piece lands in after gels 1 and 2.
            ShrapnelConfiguration kShrapnelConfiguration = new ShrapnelConfiguration();
            kShrapnelConfiguration.assetName = "Models\\Vehicles\\Destroyer";
            kShrapnelConfiguration.Manager = MyShrapnelManager;
            kShrapnelConfiguration.Index = index;
            kShrapnelConfiguration.Scale = new V3LinearPosition(new Vector3(200f), "Scale"); //04052013
            ShrapnelSingularity kShrapnel = new ShrapnelSingularity(kShrapnelConfiguration);

            // Each mesh gets ambient, diffuse and reflective colours in turn; mesh 0 gets a dark
            // grey ambient of 0.1 and a light grey diffuse of 0.902.
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

            // Meshes 1 and 3 are given identical ambient, diffuse and reflective settings.
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;

            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5f;
            kShrapnel.MyEModel.MyMeshes[1].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.1f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.7f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1f;
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;
            // Mesh 2 also gets a reflection source on top of its colours. Meshes 4 and 5 get one
            // further down, mesh 5 from a different source.
            kShrapnel.MyEModel.MyMeshes[2].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/glorious morning");

            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;

            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5f;
            kShrapnel.MyEModel.MyMeshes[3].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.1f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.1f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            // Mesh 4 stands apart with a dark bluish diffuse of 0.2, 0.2, 0.3 and a dim reflective
            // colour.
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.2f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.2f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.3f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.2f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.3f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.3f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;
            kShrapnel.MyEModel.MyMeshes[4].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/glorious morning");

            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.1f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.1f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.1f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.5f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.5f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;
            kShrapnel.MyEModel.MyMeshes[5].MyMaterial.MyReflectionSource = new ReflectionSource("Reflection Sources/Vue1");
            return kShrapnel;
        }
        public ShrapnelSingularity CreateShrapnelGel(int index)
        {
            // Builds a burst piece from the Splosion asset, starting at scale 6 with a Scalocity
            // of 12. Only mesh 0 is recoloured, so the asset needs at least one mesh. Unlike the
            // destroyer piece, it also sets a white specular colour.
            ShrapnelConfiguration kShrapnelConfiguration = new ShrapnelConfiguration();
            kShrapnelConfiguration.assetName = "Shrapnel\\F302\\Splosion";
            kShrapnelConfiguration.Manager = MyShrapnelManager;
            kShrapnelConfiguration.Index = index;
            kShrapnelConfiguration.Scale = new V3LinearPosition(new Vector3(6f), "Scale"); //04052013
            kShrapnelConfiguration.Scalocity = new V3LinearPosition(new Vector3(12f), "Scalocity"); //04052013
            ShrapnelSingularity kShrapnel = new ShrapnelSingularity(kShrapnelConfiguration);

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.902f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 0.902f;

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5f;
            kShrapnel.MyEModel.MyMeshes[0].MyMaterial.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;
            return kShrapnel;
        }

        /// <summary>
        /// Adds one invisible spheroid of radius 50 raised 20 on y, hides the spheroid group, and
        /// adds burst gel 0. For a Destroyer it also sets gel 0's Scalocity to 30 and adds gels 1
        /// and 2 at x offsets 1500 and 3000, with Scalocity 35 and 25.
        /// </summary>
        private void CreateDefaultComponents()
        {
            SpheroidSingularity mySpheroid = new SpheroidSingularity(MySpheroidManager, 0);
            mySpheroid.IsVisible = false;
            mySpheroid.MyRadiusModel.SetScaleV3(50f);
            MySpheroidManager.MySpheroids.Add(mySpheroid);
            MySpheroidManager.IsVisible = false;
            mySpheroid.yPositionOffset = 20f;//xy13072013

            MyShrapnelManager.MyShrapnel.Add(CreateShrapnelGel(0));

            // Branches on MyEModel.MyName, so the model must exist before this runs.
            if (MyEModel.MyName == "Destroyer")
            {//04052013
                MyShrapnelManager.MyShrapnel[0].MyScalocity.ScaleV3 = new Vector3(30f);//11052013
                MyShrapnelManager.MyShrapnel[0].MyScalocity.SetScaleV3(new Vector3(30f));//11052013
                MyShrapnelManager.MyShrapnel.Add(CreateShrapnelGel(1));//11052013
                MyShrapnelManager.MyShrapnel[1].MyScalocity.ScaleV3 = new Vector3(35f);//11052013
                MyShrapnelManager.MyShrapnel[1].MyScalocity.SetScaleV3(new Vector3(35f));//11052013
                MyShrapnelManager.MyShrapnel[1].xPositionOffset = 1500f;
                MyShrapnelManager.MyShrapnel.Add(CreateShrapnelGel(2));//11052013
                MyShrapnelManager.MyShrapnel[2].MyScalocity.ScaleV3 = new Vector3(25f);//11052013
                MyShrapnelManager.MyShrapnel[2].xPositionOffset = 3000f;
            }
        }

        #region Constructor
        /// <summary>
        /// Reads the name, builds the model, tunes missile values by scene and model, then builds
        /// the managers, applies the hunter-tutorial override and adds the Destroyer's extra
        /// shrapnel. Later steps depend on earlier ones, so this order must be kept.
        /// </summary>
        public NpcSingularity(NpcManager manager, int idx)
        {
            MyNpcManager = manager;
            // Consumes one script directive and advances the shared index, so enemies must be
            // built in the order their directives appear.
            MyName = Program.Script.Directives[Program.Script.Index++];
            // Built first because every scene check below branches on MyEModel.MyName.
            MyEModel = new eModel(this, 0f);

            // This tuning runs before the managers exist, so the values are already set when
            // AlienMissileManager is constructed with this object.
            if (MyNpcManager.MySceneParent.MyName == Program.Scenes.Id.Od10Game)
            {//04052013
                if (MyEModel.MyName == "Tank3")
                {
                    initialActivationDistance = 500f; //04052013 note to self .. never underestimate the efforts the missile systems go to if you let them, you will be ammussed ...
                    activationDistanceIncrement = 50f;
                }
                if (MyEModel.MyName == "Destroyer")
                {
                    initialActivationDistance = 8800f;
                    activationDistanceIncrement = 400f;
                }
            }

            // The menu scene tunes every model the same way, whatever its name.
            if (MyNpcManager.MySceneParent.MyName == Program.Scenes.Id.Od10Menu)
            {//04052013
                initialActivationDistance = 50f;
                activationDistanceIncrement = 250f;
            }

            if (MyNpcManager.MySceneParent.MyName == Program.Scenes.Id.Od10FreeFlight)
            {//04052013
                if (MyEModel.MyName == "Tank3")
                {
                    initialActivationDistance = 50f;
                    activationDistanceIncrement = 40f;
                }
                if (MyEModel.MyName == "Destroyer")
                {
                    initialActivationDistance = 1200f;
                    activationDistanceIncrement = 200f;
                }
                // Applies to every model in free flight, not only Tank3 and Destroyer.
                initialMissileSpeed = -2.5f;
            }
            #region 04052013
            // Five tutorial scenes share one table. For example, a Destroyer in any of them
            // activates at 1500 and steps by 400, and an AlienSpaceShip at 100 and 50.
            if (manager.MySceneParent.MyName == Program.Scenes.Id.Od10TankTutorial || 
                manager.MySceneParent.MyName == Program.Scenes.Id.Od10SharkTutorial ||
                manager.MySceneParent.MyName == Program.Scenes.Id.Od10DestroyerTutorial ||
                manager.MySceneParent.MyName == Program.Scenes.Id.Od10HunterTutorial ||
                manager.MySceneParent.MyName == Program.Scenes.Id.Od10IntroTutorial)
            {
                if (MyEModel.MyName == "Tank3")
                {
                    initialActivationDistance = 50f;//under 50 has alien pause hesitation or ships undetectability, well less detectability to be more correct
                    activationDistanceIncrement = 50f;
                }
                if (MyEModel.MyName == "Destroyer")
                {
                    initialActivationDistance = 1500f;
                    activationDistanceIncrement = 400f;
                }
                if (MyEModel.MyName == "AlienSpaceShip")
                {
                    initialActivationDistance = 100f;
                    activationDistanceIncrement = 50f;
                }
            }
            #endregion
            
            // All five managers receive this object. The shrapnel manager must exist before the
            // Destroyer block below indexes MyShrapnel.
            MyPathPointManager = new PathPointManager(this, 0f);
            MyCuboidManager = new CuboidManager(this, 0f);
            MySpheroidManager = new SpheroidManager(this, 0f);
            MyShrapnelManager = new ShrapnelManager(this, 0f);
            MyAlienMissileManager = new AlienMissileManager(this, 0f);

            // Placed after the managers are built because it sets RearmTime on the missile
            // manager. For Tank3 it replaces the tutorial values above: distance 50 becomes 4000,
            // the step stays 50, and speed becomes -0.5.
            if (manager.MySceneParent.MyName == Program.Scenes.Id.Od10HunterTutorial)
            {//04052013
                if (MyEModel.MyName == "Tank3")
                {
                    initialActivationDistance = 4000f;
                    activationDistanceIncrement = 50f;
                    initialMissileSpeed = -0.5f;
                    MyAlienMissileManager.RearmTime = 200;
                }
            }
            
            // Reads MyShrapnel[0], so the shrapnel manager must already hold a first piece here.
            // The Destroyer then gets two more bursts offset 1500 and 3000 on x, with Scalocity 35
            // and 25, and a debris piece in slot 3.
            if (MyEModel.MyName == "Destroyer")
            {//04052013
                MyShrapnelManager.MyShrapnel[0].MyScalocity.SetScaleV3(30f);
                MyShrapnelManager.MyShrapnel.Add(CreateShrapnelGel(1));
                MyShrapnelManager.MyShrapnel[1].xPositionOffset = 1500f;
                MyShrapnelManager.MyShrapnel[1].MyScalocity.SetScaleV3(35f);
                MyShrapnelManager.MyShrapnel.Add(CreateShrapnelGel(2));
                MyShrapnelManager.MyShrapnel[2].xPositionOffset = 3000f;
                MyShrapnelManager.MyShrapnel[2].MyScalocity.SetScaleV3(25f);

                MyShrapnelManager.MyShrapnel.Add(CreateShrapnelDestroyer(3));//03052013DestroyerPrelude building (2)
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the enemy over: clears the collision, explosion, expiry and points flags, resets
        /// the shrapnel, and resets the missiles with the given speed and activation distance.
        /// armNextMissile is set after the missile reset, so it ends up true whatever that reset
        /// left.
        /// </summary>
        public void Reset(float missile0Speed, float activationDistance)
        {
            collisionOccurred = false;
            // These write through to the shrapnel manager before that manager's own Reset runs.
            IsExpired = false;
            IsExploding = false;
            PointsGranted = false;
            MyShrapnelManager.Reset();
            MyAlienMissileManager.Reset(missile0Speed, activationDistance); //04052013

            MyAlienMissileManager.armNextMissile = true;
        }

        /// <summary>
        /// Switches the enemy into its exploding state. Setting collisionOccurred makes the next
        /// Update and Draw take the shrapnel path instead of the model.
        /// </summary>
        public void StartExplosion()
        {
            IsExploding = true;
            IsExpired = false; //this fellow may have missiles firing, huh 04052013
            MyShrapnelManager.IsExploding = true;
            collisionOccurred = true;
        }

        /// <summary>
        /// Missiles update first every frame, whatever the collision state. Before a collision,
        /// cuboids and path points advance; after one, the shrapnel runs.
        /// </summary>
        public void Update()
        {
            if (MyAlienMissileManager != null)
            {//04052013 missile system prepared for building
                MyAlienMissileManager.Update();
            }
            if (!CollisionOccurred)
            {
                if (MyCuboidManager != null)
                {
                    MyCuboidManager.Update();
                }
                if (MyPathPointManager != null)
                {
                    MyPathPointManager.Update();
                }
            }
            // A separate check rather than an else. Nothing in the branch above changes
            // CollisionOccurred, so each frame runs only one of the two branches.
            if (CollisionOccurred)
            {
                // Once the shrapnel manager reports expiry, this branch stops updating the
                // shrapnel and Draw stops drawing it.
                if (!MyShrapnelManager.IsExpired)
                {
                    // Only piece 0 is made visible here, on every frame the shrapnel runs, so
                    // MyShrapnel needs at least one piece.
                    MyShrapnelManager.MyShrapnel[0].IsVisible = true;
                    MyShrapnelManager.Update();
                    MyShrapnelManager.IsGroupVisible = true;
                }
                IsExpired = MyShrapnelManager.IsExpired;
            }
        }

        /// <summary>
        /// Before a collision, draws the model, cuboids and spheroids. Shrapnel is drawn whenever
        /// its manager isn't expired, even before a collision. Missiles are drawn every frame, so
        /// shots in flight stay visible after the enemy is destroyed.
        /// </summary>
        public void Draw(Camera myCamera)
        {
            if (!CollisionOccurred)
            {
                if (MyEModel != null)
                {
                    MyEModel.Draw(myCamera);
                }
                if (MyCuboidManager != null)
                {
                    MyCuboidManager.Draw(myCamera);
                }
                if (MySpheroidManager != null)
                {
                    MySpheroidManager.Draw(myCamera);
                }
            }
            if (MyShrapnelManager != null && !MyShrapnelManager.IsExpired)
            {
                MyShrapnelManager.Draw(myCamera);
            }
            //05052013
            if (MyAlienMissileManager != null)
            {
                MyAlienMissileManager.Draw(myCamera);
            }
        }
        #endregion
    }
}
