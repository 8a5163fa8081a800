/*
 * A concrete camera whose constructors create all seven position and rotation models that the
 * Camera accessors read and write through. The offsets come from the caller, and the starting
 * poses are zero. The two overloads differ only in where the GraphicsDevice comes from and in the
 * initial view-target location.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Outpost_Defender.Materials;

namespace Outpost_Defender.Game
{
    public class ChaseCamera : Camera
    {

        #region Constructors

        public ChaseCamera(OutpostDefender thisApplication, Vector3 positionOffset, Vector3 rotationOffset, Vector3 targetOffset)
            : base(thisApplication.GraphicsDevice)
        {
            // The base constructor has already built the projection, which needs none of these
            // models. Each model has to be set here before Move or RunUpdate dereferences it.
            MyPositionOffsetModel = new CameraPositionModel(positionOffset);
            MyRelativeTargetRotationModel = new CameraRotationModel(rotationOffset);
            MyFollowTargetPositionOffsetModel = new CameraPositionModel(targetOffset);
            MyPositionModel = new CameraPositionModel(Vector3.Zero);
            // Only this overload starts the view target away from the origin, at (0, 0, -40).
            MyViewTargetLocationModel = new CameraPositionModel(new Vector3(0, 0, -40));
            MyFollowTargetPositionModel = new CameraPositionModel(Vector3.Zero);
            MyFollowTargetRotationModel = new CameraRotationModel(Vector3.Zero);
        }

        public ChaseCamera(GraphicsDevice graphicsDevice, Vector3 positionOffset, Vector3 rotationOffset, Vector3 targetOffset)
            : base(graphicsDevice)
        {
            MyPositionOffsetModel = new CameraPositionModel(positionOffset);
            MyRelativeTargetRotationModel = new CameraRotationModel(rotationOffset);
            MyFollowTargetPositionOffsetModel = new CameraPositionModel(targetOffset);
            MyPositionModel = new CameraPositionModel(Vector3.Zero);
            MyViewTargetLocationModel = new CameraPositionModel(Vector3.Zero);
            MyFollowTargetPositionModel = new CameraPositionModel(Vector3.Zero);
            MyFollowTargetRotationModel = new CameraRotationModel(Vector3.Zero);
        }

        #endregion

    }
}
