using System.Linq;
using Microsoft.Xna.Framework;
using BEPUphysics;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;

namespace ClawMachine
{
    /// <summary>
    /// An explosion at Position that, when it goes off, throws the entities of one collision
    /// group within its radius outward. The impulse is the magnitude at the centre and falls
    /// off linearly to nothing at the radius.
    /// </summary>
    public class Explosion
    {
        float radius, magnitude;
        CollisionGroup affectedGroup;
        Space space;

        public Explosion(Vector3 position, float radius, float magnitude, CollisionGroup affectedGroup, Space space)
        {
            Position = position;
            this.radius = radius;
            this.magnitude = magnitude;
            this.affectedGroup = affectedGroup;
            this.space = space;
        }

        public Vector3 Position { get; set; }

        public void Explode()
        {
            BoundingBox reach = new BoundingBox(Position - new Vector3(radius), Position + new Vector3(radius));
            foreach (Entity entity in space.FindEntities(reach).ToList())
            {
                Vector3 offset = entity.Position - Position;
                float distance = offset.Length();
                if (entity.CollisionInformation.CollisionRules.Group == affectedGroup && distance <= radius)
                {
                    Vector3 direction = distance > 0 ? offset / distance : Vector3.Up;
                    entity.ApplyImpulse(entity.Position, direction * magnitude * (1 - distance / radius));
                }
            }
        }
    }
}
