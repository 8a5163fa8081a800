/*
 * Builds and draws one 3D menu entry. Each of the six handled item types gets a name, a position
 * and pre-built ItemOption models that differ only in text and palette. The three start types get
 * a highlighted and an unhighlighted model, and the three toggle types get four, crossing
 * highlight with on/off. Draw picks one model from the highlight and selection flags on each call
 * and then draws the cuboid and shrapnel managers. The flags are set from outside, and nothing
 * here rebuilds the models when they change.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Game;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;
using str = Outpost_Defender.str;

namespace Outpost_Defender.Menus
{
    public class MenuItem
    {
        #region Declarations

        /// <summary>
        /// Toggle items use these four: the Selected pair shows the On text and the UnSelected pair
        /// the Off text, and each text is built once in the highlighted and once in the
        /// unhighlighted palette.
        /// </summary>
        public ItemOption UnHighLightedUnSelectedItem;
        public ItemOption UnHighLightedSelectedItem;
        public ItemOption HighLightedUnSelectedItem;
        public ItemOption HighLightedSelectedItem;
        /// <summary>
        /// The two start-game variants are built only for the StartTutorial, StartFreeFlight and
        /// StartGame types; Draw picks between them on the highlight flag alone.
        /// </summary>
        public ItemOption UnHighLightedStartGame;
        public ItemOption HighLightedStartGame;
        /// <summary>
        /// Together with MyMenuItemType, isHighLighted and isSelected decide which model Draw
        /// renders; isSelected starts from the constructor's selected argument.
        /// </summary>
        private bool isHighLighted;
        private bool isSelected;
        private bool isActivated;

        #endregion

        #region Property

        public List<ItemOption> ItemOptions
        {
            get;
            set;
        }

        public bool IsHighLighted
        {
            get { return  isHighLighted; }
            set { isHighLighted = value; }
        }
        public bool IsSelected
        {
            get { return  isSelected; }
            set { isSelected = value; }
        }
        public bool IsActivated
        {
            get { return  isActivated; }
            set { isActivated = value; }
        }

		public MenuItemType MyMenuItemType
		{
			get;
			set;
		}

		public CuboidManager MyCuboidManager
		{
			get;
			set;
		}

		public ShrapnelManager MyShrapnelManager
		{
			get;
			set;
		}

		public MenuManager MyMenuManager
		{
			get;
			set;
		}

		/// <summary>
		/// RotationData, ScaleData and PositionData are created fresh by ItemCommon, which replaces
		/// any earlier instances.
		/// </summary>
		public V3RotaryPosition RotationData
		{
			get;
			set;
		}

		public V3LinearPosition ScaleData
		{
			get;
			set;
		}

        public V3LinearPosition PositionData
        {
            get;
            set;
        }

        /// <summary>
        /// These accessors forward to PositionData, RotationData and ScaleData, which exist only
        /// after ItemCommon has run, so they throw NullReferenceException on an item whose type
        /// matched no constructor branch.
        /// </summary>
        public int xPosition
        {
            get{ return PositionData.xPosition;}
            set{ PositionData.xPosition = value;}
        }
        public int yPosition
        {
            get{ return PositionData.yPosition;}
            set{ PositionData.yPosition = value;}
        }
        public int zPosition
        {
            get{ return PositionData.zPosition;}
            set{ PositionData.zPosition = value;}
        }
		public Vector3 MyScale
		{
			get { return ScaleData.ScaleV3; }
			set { ScaleData.ScaleV3 = value; }
		}
		public float xRotation
		{
			get { return RotationData.xRotation; }
			set { RotationData.xRotation = value; }
		}
		public float yRotation
		{
			get { return RotationData.yRotation; }
			set { RotationData.yRotation = value; }
		}
		public float zRotation
		{
			get { return RotationData.zRotation; }
			set { RotationData.zRotation = value; }
		}

		public Vector3 MyRotation
		{
			get { return RotationData.RotationV3; }
			set { RotationData.RotationV3 = value; }
		}
		public Vector3 MyPosition
		{
			get { return PositionData.PositionV3; }
			set { PositionData.PositionV3 = value; }
		}

		public string MyName
		{
			get;
			set;
		}

        #endregion

        #region Methods
        /// <summary>
        /// Overwrites all four color models of the given material in place and gives it a new
        /// reflection source. The highlighted and unhighlighted palettes share the same diffuse and
        /// specular values and differ in ambient, reflective and the cube map source.
        /// </summary>
        private void SetMaterialAsHighLighted(eMaterial material)
        {
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.196078435f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.392156869f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.6274510f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 1.0f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.102f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 0.102f;

			// Diffuse is the same value on all three channels, and it is identical in both
			// palettes.
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.7647059f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.501960814f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 0.5f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.5f;

			// A new ReflectionSource is built on every call, so each option that passes through
			// here gets its own instance rather than sharing one.
			material.MyReflectionSource = new ReflectionSource("Reflection Sources/Vue1");
        }
        /// <summary>
        /// Writes every channel of all four models, as the highlighted version does, so applying
        /// either method after the other fully replaces the earlier colors and reflection source.
        /// </summary>
        private void SetMaterialAsUnHighLighted(eMaterial material)
        {
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Red = 0.09803922f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Green = 0.09803922f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Blue = 0.09803922f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.AmbientIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Red = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Green = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Blue = 0.9019608f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.DiffuseIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Red = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Green = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Blue = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.SpecularIndex].Alpha = 1f;

			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Red = 0.5882353f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Green = 0.7647059f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Blue = 1f;
			material.MyColorModelManager.MyColorModels[Program.MaterialIndex.ReflectiveIndex].Alpha = 0.501960814f;
			material.MyReflectionSource = new ReflectionSource("Reflection Sources/glorious morning");
        }
        /// <summary>
        /// Creates the transform data and the two effect managers, and it resets the position to
        /// zero. The constructor therefore writes coordinates only after calling it, and any
        /// PositionData access before this point would hit null.
        /// </summary>
        private void ItemCommon()
        {
			PositionData = new V3LinearPosition(Vector3.Zero, "Position Axes");
			RotationData = new V3RotaryPosition(Vector3.Zero, "Rotation Axes");
			// ToRadians(180) is about 3.1416 and ToRadians(-90) about -1.5708, which turns the
			// model half a turn about y and a quarter turn back about z.
			RotationData.yRotation = MathHelper.ToRadians(180);
			RotationData.zRotation = MathHelper.ToRadians(-90);
			// new Vector3(600) sets all three components to 600, giving a uniform scale.
			ScaleData = new V3LinearPosition(new Vector3(600), "Scale Axes");
			// Both managers receive this item after the transform data above already exists.
			MyCuboidManager = new CuboidManager(this);
			MyShrapnelManager = new ShrapnelManager(this);

        }
        #endregion
        #region Construction
        public MenuItem(
			MenuManager menuManager,
			MenuItemType itemType,
            bool selected)
        {
			// The fields shared by every type are set first; a type that none of the branches
			// below tests gets no name, options, managers or transform data.
			MyMenuItemType = itemType;
			MyMenuManager = menuManager;
			isSelected = selected;

			#region Item: Start Tutorial
			if (itemType == MenuItemType.StartTutorial)
			{
				MyName = "Start Tutorial Menu Option";
				// Both start models use the same text and differ only in palette. Only mesh 0 of
				// each model is recolored, so any other meshes keep their own materials.
				HighLightedStartGame = new ItemOption(this, str.MenuItems.StartTutorial);
				SetMaterialAsHighLighted(HighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedStartGame = new ItemOption(this,str.MenuItems.StartTutorial);
				SetMaterialAsUnHighLighted(UnHighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

                // ItemCommon runs after the options are built, so each ItemOption is created while
                // PositionData, RotationData, ScaleData and both managers are still null on this
                // item.
                ItemCommon();
                // The three start items share x = 1500 and sit 400 apart in y: tutorial at 2200,
                // free flight at 1800 and start game at 1400.
                PositionData.xPosition = 1500;
                PositionData.yPosition = 2200;
                PositionData.SetPositionV3();
			}
			#endregion
			#region Item: Free Flight
			if (itemType == MenuItemType.StartFreeFlight)
			{
				// Unlike the other items, this name comes from the scene id constant rather than a
				// literal.
				MyName = Program.Scenes.Id.Od10FreeFlight;
				HighLightedStartGame = new ItemOption(this, str.MenuItems.StartFreeFlight);
				SetMaterialAsHighLighted(HighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedStartGame = new ItemOption(this, str.MenuItems.StartFreeFlight);
				SetMaterialAsUnHighLighted(UnHighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

                ItemCommon();
                PositionData.xPosition = 1500;
                PositionData.yPosition = 1800;
                PositionData.SetPositionV3();
			}
			#endregion
			#region Item: Start Game
			if (itemType == MenuItemType.StartGame)
			{
				MyName = "Start Game Menu Option";
				HighLightedStartGame = new ItemOption(this, str.MenuItems.StartGame);
				SetMaterialAsHighLighted(HighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedStartGame = new ItemOption(this, str.MenuItems.StartGame);
				SetMaterialAsUnHighLighted(UnHighLightedStartGame.MyEModel.MyMeshes[0].MyMaterial);

                ItemCommon();
                PositionData.xPosition = 1500;
                PositionData.yPosition = 1400;
                PositionData.SetPositionV3();
			}
			#endregion
			#region Item: Play Music MenuItem
			if (itemType == MenuItemType.PlayMusic)
			{
				MyName = "Music Menu Option";
				// isSelected maps to the On text: the UnSelected models use MusicOff and the
				// Selected models use MusicOn, in both palettes.
				UnHighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.MusicOff);
				SetMaterialAsUnHighLighted(UnHighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedSelectedItem = new ItemOption(this, str.MenuItems.MusicOn);
				SetMaterialAsUnHighLighted(UnHighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.MusicOff);
				SetMaterialAsHighLighted(HighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedSelectedItem = new ItemOption(this, str.MenuItems.MusicOn);
				SetMaterialAsHighLighted(HighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

                ItemCommon();
                // The toggle items step y down by 400, from 1000 to 600 to 200, while x moves from
                // 3200 to 3450 to 4700.
                PositionData.xPosition = 3200;
                PositionData.yPosition = 1000;
                PositionData.SetPositionV3();
			}
			#endregion
			#region Item: Sound Effects Menu Item
			if (itemType == MenuItemType.SoundEffects)
			{
				MyName = "Sound Effects";
				UnHighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.SoundOff);
				SetMaterialAsUnHighLighted(UnHighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedSelectedItem = new ItemOption(this, str.MenuItems.SoundOn);
				SetMaterialAsUnHighLighted(UnHighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.SoundOff);
				SetMaterialAsHighLighted(HighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedSelectedItem = new ItemOption(this, str.MenuItems.SoundOn);
				SetMaterialAsHighLighted(HighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

                ItemCommon();
                PositionData.xPosition = 3450;
                PositionData.yPosition = 600;
                PositionData.SetPositionV3();
			}
			#endregion
			#region Item: Inverted Look MenuItem
			if (itemType == MenuItemType.LookInversion)
			{
				MyName = "Look Inversion";
				UnHighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.InversionLookOff);
				SetMaterialAsUnHighLighted(UnHighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				UnHighLightedSelectedItem = new ItemOption(this, str.MenuItems.InversionLookOn);
				SetMaterialAsUnHighLighted(UnHighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedUnSelectedItem = new ItemOption(this, str.MenuItems.InversionLookOff);
				SetMaterialAsHighLighted(HighLightedUnSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

				HighLightedSelectedItem = new ItemOption(this, str.MenuItems.InversionLookOn);
				SetMaterialAsHighLighted(HighLightedSelectedItem.MyEModel.MyMeshes[0].MyMaterial);

                ItemCommon();
                PositionData.xPosition = 4700;
                PositionData.yPosition = 200;
                PositionData.SetPositionV3();
			}
			#endregion
        }
        #endregion
		#region Draw
		/// <summary>
		/// The models for the item's type must already exist; each constructor branch builds
		/// exactly the ones this method reads for that type.
		/// </summary>
		public void Draw(Camera camera)
		{
			// Start types ignore isSelected and choose only between their two models. Toggle types
			// choose among four; for example, a highlighted and selected music item draws
			// HighLightedSelectedItem, the MusicOn text in the highlighted palette.
			if (MyMenuItemType == MenuItemType.StartGame ||
				MyMenuItemType == MenuItemType.StartFreeFlight ||
				MyMenuItemType == MenuItemType.StartTutorial)
			{
				if (isHighLighted)
				{
					HighLightedStartGame.Draw(camera);
				}
				else
				{
					UnHighLightedStartGame.Draw(camera);
				}
			}
			else
			{
				if (isHighLighted)
				{
					if (isSelected)
					{
						HighLightedSelectedItem.Draw(camera);
					}
					else
					{
						HighLightedUnSelectedItem.Draw(camera);
					}
				}
				else
				{
					if (isSelected)
					{
						UnHighLightedSelectedItem.Draw(camera);
					}
					else
					{
						UnHighLightedUnSelectedItem.Draw(camera);
					}
				}
			}
            
			// The cuboid and shrapnel managers are drawn on every call after the item model,
			// whatever the item's state.
			MyCuboidManager.Draw(camera);
			MyShrapnelManager.Draw(camera);
		}
		#endregion

    }
}
