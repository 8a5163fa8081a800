/*
 * Computes a camera's view matrix each frame from a followed target's position and rotation plus
 * configurable offsets, and keeps a view frustum for visibility tests. Every position, offset and
 * rotation property reads and writes through a model object, and a subclass must assign that
 * object before the accessor or RunUpdate uses it. Move records the followed pose, and RunUpdate
 * turns it into a smoothed camera position and a look-at View. Setting View or Projection rebuilds
 * Frustum, which the two BoundingVolumeIsInView overloads query.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outpost_Defender.Game
{
    public abstract class Camera
    {
        #region fields

        /// <summary>
        /// Write these only through the View and Projection setters, so that Frustum stays in step
        /// with both matrices.
        /// </summary>
        private Matrix view;
        private Matrix projection;

        public Matrix Projection
        {
            get { return projection; }
            protected set
            {
                projection = value;
                generateFrustum();
            }
        }

        public Matrix View
        {
            get { return view; }
            protected set
            {
                view = value;
                generateFrustum();
            }
        }

        #endregion
        public CameraPositionModel MyViewTargetLocationModel { get; set; }

        public CameraPositionModel MyPositionModel { get; set; }
        public float xPosition
        { get { return MyPositionModel.xPosition; } set { MyPositionModel.xPosition = value; } }
        public Vector3 MyPosition
        {
            get { return MyPositionModel.PositionV3; }
            set { MyPositionModel.PositionV3 = value; }
        }


        public CameraPositionModel MyPositionOffsetModel { get; set; }

        public float xPositionOffset { get { return MyPositionOffsetModel.xPosition; } set { MyPositionOffsetModel.xPosition = value; } }
        public float yPositionOffset { get { return MyPositionOffsetModel.yPosition; } set { MyPositionOffsetModel.yPosition = value; } }
        public float zPositionOffset { get { return MyPositionOffsetModel.zPosition; } set { MyPositionOffsetModel.zPosition = value; } }


        /// <summary>
        /// The getter has no setter and builds a new vector from the three offset components on
        /// each call. RunUpdate rotates this vector into world space to place the camera relative
        /// to the target.
        /// </summary>
        public Vector3 PositionOffset
        {
            get
            {
                return new Vector3(xPositionOffset, yPositionOffset, zPositionOffset);
            }
        }





        public CameraPositionModel MyFollowTargetPositionOffsetModel { get; set; }

        public float xTargetOffset { get { return MyFollowTargetPositionOffsetModel.xPosition; } set { MyFollowTargetPositionOffsetModel.xPosition = value; } }
        public float yTargetOffset { get { return MyFollowTargetPositionOffsetModel.yPosition; } set { MyFollowTargetPositionOffsetModel.yPosition = value; } }
        public float zTargetOffset { get { return MyFollowTargetPositionOffsetModel.zPosition; } set { MyFollowTargetPositionOffsetModel.zPosition = value; } }


        /// <summary>
        /// Sets how far the look-at point sits from the followed target. RunUpdate rotates it by
        /// the same matrix as PositionOffset.
        /// </summary>
        public Vector3 TargetOffset
        {
            get
            {
                return MyFollowTargetPositionOffsetModel.PositionV3;
            }
            set
            {
                MyFollowTargetPositionOffsetModel.PositionV3 = value;
            }
        }




        public CameraRotationModel MyRelativeTargetRotationModel { get; set; }

        public float xRelativeCameraRotation { get { return MyRelativeTargetRotationModel.xRotation; } set { MyRelativeTargetRotationModel.xRotation = value; } }
        public float yRelativeCameraRotation { get { return MyRelativeTargetRotationModel.yRotation; } set { MyRelativeTargetRotationModel.yRotation = value; } }
        public float zRelativeCameraRotation { get { return MyRelativeTargetRotationModel.zRotation; } set { MyRelativeTargetRotationModel.zRotation = value; } }

        /// <summary>
        /// RunUpdate adds this to FollowTargetRotation, so the camera keeps the same angle relative
        /// to the target as the target turns.
        /// </summary>
        public Vector3 RelativeCameraRotation
        {
            get
            {
                return MyRelativeTargetRotationModel.RotationV3;
            }
            set
            {
                MyRelativeTargetRotationModel.RotationV3 = value;
            }
        }




        public CameraPositionModel MyFollowTargetPositionModel { get; set; }

        public Vector3 FollowTargetPosition
        {
            get
            {
                return MyFollowTargetPositionModel.PositionV3;
            }
            set
            {
                MyFollowTargetPositionModel.PositionV3 = value;
            }
        }




        public CameraRotationModel MyFollowTargetRotationModel { get; set; }

        public Vector3 FollowTargetRotation
        {
            get { return MyFollowTargetRotationModel.RotationV3; }
            set { MyFollowTargetRotationModel.RotationV3 = value; }
        }



        /// <summary>
        /// The constructor first sets this through the Projection setter. After that it is rebuilt
        /// on every View or Projection assignment.
        /// </summary>
        public BoundingFrustum Frustum { get; private set; }

        protected GraphicsDevice GraphicsDevice { get; set; }



        /// <summary>
        /// The aspect ratio comes from the back buffer size at the time of the call, so 1280 by 720
        /// gives about 1.778. The near plane is 0.1 and the far plane is 80000. Only the
        /// constructor calls this, so a later back buffer resize does not change Projection.
        /// </summary>
        private void generatePerspectiveProjectionMatrix(float FieldOfView)
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            float aspectRatio = pp.BackBufferWidth / (float)pp.BackBufferHeight;
            Projection = Matrix.CreatePerspectiveFieldOfView(FieldOfView, aspectRatio, 0.1f, 80000);
        }

        /// <summary>
        /// Builds a PiOver4 field-of-view projection. View is first assigned in RunUpdate, so until
        /// then Frustum is built with the default View.
        /// </summary>
        public Camera(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
            generatePerspectiveProjectionMatrix(MathHelper.PiOver4);
        }

        /// <summary>
        /// Moves the camera to a specific location.
        /// </summary>
        /// <param name="NewFollowTargetPosition"></param>
        /// <param name="NewFollowTargetRotation"></param>
        public void Move(Vector3 NewFollowTargetPosition, Vector3 NewFollowTargetRotation)
        {
            // Only stores the followed pose. The camera position and View change on the next
            // RunUpdate.
            FollowTargetPosition = NewFollowTargetPosition;
            FollowTargetRotation = NewFollowTargetRotation;
        }

        /// <summary>
        /// Empty hook for subclasses to override; nothing in this class calls it.
        /// </summary>
        public virtual void Update()
        {
        }

        public void RunUpdate()
        {
            // Y is used as yaw, X as pitch and Z as roll. For example, a target yaw of 1.57 plus a
            // relative yaw of 0.5 gives a world yaw of 2.07.
            Vector3 cameraworldrotation = FollowTargetRotation + RelativeCameraRotation;
            Matrix transformationmatrix = Matrix.CreateFromYawPitchRoll(cameraworldrotation.Y, cameraworldrotation.X, cameraworldrotation.Z);
            // The offset turns with the target, so the camera keeps the same placement relative to
            // the target's facing.
            Vector3 newpos = FollowTargetPosition + Vector3.Transform(PositionOffset, transformationmatrix);

            // Each call moves the camera a SpringyNuss fraction of the way toward newpos. At 0.5,
            // going from (0,0,0) toward (10,0,0), it lands at (5,0,0); a value of 1 snaps straight
            // there and 0 leaves the camera fixed. This must run before CreateLookAt so that View
            // uses the smoothed position.
            MyPosition = Vector3.Lerp(MyPosition, newpos, SpringyNuss);

            // The look-at point is not smoothed, so it follows the target at once while the eye
            // position lags behind.
            Vector3 viewtarget = FollowTargetPosition + Vector3.Transform(TargetOffset, transformationmatrix);
            // Rotating Up with the same matrix lets the roll component tilt the view.
            Vector3 newup = Vector3.Transform(Vector3.Up, transformationmatrix);

            View = Matrix.CreateLookAt(MyPosition, viewtarget, newup);
        }


        /// <summary>
        /// Stored on Program.GamePlayer, so every camera shares one value. The setter limits it to
        /// the range 0 to 1, since a lerp amount past 1 overshoots newpos.
        /// </summary>
        public float SpringyNuss
        {
            get
            {
                return Program.GamePlayer.SpringyNuss;
            }
            set
            {
                Program.GamePlayer.SpringyNuss = MathHelper.Clamp(value, 0, 1);
            }
        }


        private void generateFrustum()
        {
            // XNA uses row vectors, so this product applies the view first and the projection
            // second.
            Matrix viewProjection = View * Projection;
            Frustum = new BoundingFrustum(viewProjection);
        }

        public bool BoundingVolumeIsInView(BoundingSphere sphere)
        {
            // Returns true when the sphere is fully inside the frustum or intersects it; only
            // Disjoint gives false.
            return !(Frustum.Contains(sphere) == ContainmentType.Disjoint);
        }

        public bool BoundingVolumeIsInView(BoundingBox box)
        {
            // Applies the same inside-or-intersecting test to an axis-aligned box.
            return !(Frustum.Contains(box) == ContainmentType.Disjoint);
        }

    }
}
