using System;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using BEPUphysics.UpdateableSystems.ForceFields;

namespace ClawMachine
{
    /// <summary>
    /// Pulls the entities inside its box toward Origin while IsUpdating, with an acceleration of
    /// the multiplier over the squared distance, capped at the maximum acceleration.
    /// </summary>
    public class GravitationalField : ForceField
    {
        float multiplier, maxAcceleration;

        public GravitationalField(BoundingBoxForceFieldShape shape, Vector3 origin, float multiplier, float maxAcceleration)
            : base(shape)
        {
            Origin = origin;
            this.multiplier = multiplier;
            this.maxAcceleration = maxAcceleration;
        }

        public Vector3 Origin { get; set; }

        protected override Vector3 GetAcceleration(Entity entity)
        {
            Vector3 offset = Origin - entity.Position;
            float distanceSquared = offset.LengthSquared();
            if (distanceSquared == 0)
            {
                return Vector3.Zero;
            }
            return offset / (float)Math.Sqrt(distanceSquared) * Math.Min(multiplier / distanceSquared, maxAcceleration);
        }
    }
}
