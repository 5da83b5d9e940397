using Microsoft.Xna.Framework;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
using BEPUphysics.UpdateableSystems.ForceFields;

namespace ClawMachine
{
    /// <summary>
    /// Pushes the entities of one collision group that are inside its box along a direction,
    /// accelerating them by the push vector times the strength while IsUpdating.
    /// </summary>
    public class PushField : ForceField
    {
        Vector3 push;
        float strength;
        CollisionGroup affectedGroup;

        public PushField(BoundingBoxForceFieldShape shape, Vector3 push, float strength, CollisionGroup affectedGroup)
            : base(shape)
        {
            this.push = push;
            this.strength = strength;
            this.affectedGroup = affectedGroup;
        }

        protected override Vector3 GetAcceleration(Entity entity)
        {
            return entity.CollisionInformation.CollisionRules.Group == affectedGroup ? push * strength : Vector3.Zero;
        }
    }
}
