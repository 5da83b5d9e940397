using System;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using BEPUphysics.UpdateableSystems;

namespace ClawMachine
{
    /// <summary>
    /// Keeps an entity upright. Each step it turns the entity's up axis back toward a world
    /// axis with a damped spring whose stiffness is CorrectionFactor, and stops it tilting
    /// further once the tilt leaves the angle limits.
    /// </summary>
    public class UprightSpring : Updateable
    {
        Entity entity;
        Vector3 upAxis;
        float minimumAngle, maximumAngle;

        public UprightSpring(Entity entity, Vector3 upAxis, float minimumAngle, float maximumAngle, float correctionFactor)
        {
            this.entity = entity;
            this.upAxis = Vector3.Normalize(upAxis);
            this.minimumAngle = minimumAngle;
            this.maximumAngle = maximumAngle;
            CorrectionFactor = correctionFactor;
        }

        /// <summary>
        /// Torque per radian of tilt; bigger keeps the entity more upright.
        /// </summary>
        public float CorrectionFactor { get; set; }

        protected override void Update(float dt)
        {
            Vector3 up = entity.OrientationMatrix.Up;
            Vector3 axis = Vector3.Cross(up, upAxis);
            float sin = axis.Length();
            if (sin < 1e-5f)
            {
                return;
            }
            axis /= sin;
            float tilt = (float)Math.Atan2(sin, Vector3.Dot(up, upAxis));

            // Damp the entity's spin about the righting axis, and stop it tilting further once the
            // tilt is past the limits.
            Vector3 velocity = entity.AngularVelocity;
            float righting = Vector3.Dot(velocity, axis);
            float corrected = righting * (1 - 2 * (float)Math.Sqrt(CorrectionFactor) * dt);
            if ((tilt < minimumAngle || tilt > maximumAngle) && corrected < 0)
            {
                corrected = 0;
            }
            entity.AngularVelocity = velocity + axis * (corrected - righting);

            // The spring's torque, CorrectionFactor per radian of tilt, is given as a couple of equal
            // and opposite impulses, so that bodies jointed to the entity turn with it.
            Vector3 push = Vector3.Cross(axis, up) * (CorrectionFactor * tilt * dt / 2);
            entity.ApplyImpulse(entity.Position + up, push);
            entity.ApplyImpulse(entity.Position - up, -push);
        }
    }
}
