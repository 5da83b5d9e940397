using System.Linq;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ClawMachine.Tests
{
    /// <summary>
    /// The game's own parts that the machines rest on: the camera's zoom, the upright claw, the
    /// fish tank's push fields, and the space machine's suns and black holes.
    /// </summary>
    [Collection("game")]
    public class PartsTests
    {
        readonly GameFixture f;

        public PartsTests(GameFixture fixture)
        {
            f = fixture;
        }

        static Entity[] Prizes(object claw)
        {
            return (Entity[])GameFixture.Get(claw, "eBoxes");
        }

        /// <summary>Holding End zooms the camera in; letting go zooms back out.</summary>
        [Fact]
        public void EndZoomsTheCamera()
        {
            f.Play(1);
            float normal = Game1.camera.ProjectionMatrix.M22;
            f.Until(() => false, 20, Keys.End);
            Assert.True(Game1.camera.ProjectionMatrix.M22 > normal * 1.2f);
            f.Until(() => false, 40);
            Assert.True(Game1.camera.ProjectionMatrix.M22 < normal * 1.05f);
        }

        /// <summary>
        /// In the fish tank a side field pushes a fish at the glass back in, and a fish's upright
        /// spring turns a tilted fish upright again (the fish float: nothing else rights them).
        /// </summary>
        [Fact]
        public void FishArePushedOffTheGlassAndKeptUpright()
        {
            f.Play(2);
            Entity left = (Entity)GameFixture.Get(f.Claw, "eLeft");
            Entity back = (Entity)GameFixture.Get(f.Claw, "eBack");
            Entity[] fishes = Prizes((object)f.Claw).Where(e => e != null).ToArray();
            Entity fish = fishes[0], tilted = fishes[1];
            fish.Position = new Vector3(left.Position.X + 1.2f, fish.Position.Y, back.Position.Z + 3);
            fish.LinearVelocity = Vector3.Zero;
            tilted.Orientation = Quaternion.CreateFromAxisAngle(Vector3.Forward, 1.2f);
            Assert.True(tilted.OrientationMatrix.Up.Y < 0.5f);

            f.Until(() => false, 10);
            Assert.True(fish.LinearVelocity.X > 0.2f, "fish velocity " + fish.LinearVelocity);
            f.Until(() => false, 50);
            Assert.True(tilted.OrientationMatrix.Up.Y > 0.9f, "fish up " + tilted.OrientationMatrix.Up);
        }

        /// <summary>
        /// A claw arm touching a sun explodes it: the sun is won once, however many arms report it,
        /// the last prize won this way wins the game, and the other prizes are thrown away from it.
        /// </summary>
        [Fact]
        public void SunTouchedByAnArmExplodes()
        {
            f.Play(3);
            dynamic claw = f.Claw;
            Entity[] prizes = Prizes((object)claw);
            int sunIndex = prizes.Length - 6;
            Entity sun = prizes[sunIndex];
            Entity[] arms = (Entity[])GameFixture.Get(claw, "eClaws");
            Entity other = prizes.First(e => e != null && e != sun);
            Vector3 sunAt = arms[0].Position;
            other.Position = sunAt + Vector3.Right * 3 + Vector3.Down * 3;
            other.LinearVelocity = Vector3.Zero;
            claw.prizesWon = claw.numPrizes - 1;
            sun.Position = sunAt;

            Assert.True(f.Until(() => prizes[sunIndex] == null, 30));
            Assert.True((bool)claw.gameWon);
            claw.cClawArmHit(arms[1].CollisionInformation, sun.CollisionInformation, null);
            Assert.Equal((int)claw.numPrizes, (int)claw.prizesWon);
            Assert.True(Vector3.Dot(other.LinearVelocity, other.Position - sunAt) > 0, "thrown " + other.LinearVelocity);
        }

        /// <summary>A black hole's field pulls prizes toward it only while a claw arm touches the hole.</summary>
        [Fact]
        public void BlackHolePullsWhileAnArmTouchesIt()
        {
            f.Play(3);
            object claw = f.Claw;
            Entity[] prizes = Prizes(claw);
            Entity hole = prizes[prizes.Length - 3];
            dynamic field = GameFixture.Get(claw, "gBlackHole1");
            Entity arm = ((Entity[])GameFixture.Get(claw, "eClaws"))[0];
            Entity other = prizes.First(e => e != null && e != hole);
            Assert.False((bool)field.IsUpdating);

            // The field's box stays where the hole was made; a prize alone in it falls toward
            // Origin, which follows the hole now and then.
            BoundingBox box = field.Shape.BoundingBox;
            hole.Position = arm.Position;
            hole.LinearVelocity = Vector3.Zero;
            Assert.True(f.Until(() => (bool)field.IsUpdating, 30));
            float clear = box.Max.Z < 12 ? box.Max.Z + 1.5f : box.Min.Z - 1.5f;
            foreach (Entity e in prizes.Where(e => e != null && e != hole && box.Contains(e.Position) != ContainmentType.Disjoint))
                e.Position = new Vector3(e.Position.X, e.Position.Y, clear);
            other.Position = (box.Min + box.Max) / 2 + Vector3.Right * 3;
            other.LinearVelocity = Vector3.Zero;
            Vector3 before = field.Origin;
            for (int i = 0; i < 5; i++)
            {
                hole.Position = arm.Position;
                f.Frame();
            }
            Assert.True((bool)field.IsUpdating);
            Vector3 after = field.Origin, v = other.LinearVelocity;
            Assert.True(v.Length() > 0.1f, "pulled " + v);
            Assert.True(Vector3.Dot(v, before - other.Position) > 0 || Vector3.Dot(v, after - other.Position) > 0, $"pulled {v} at {other.Position} to {before} or {after}");

            hole.Position = arm.Position + Vector3.Down * 6;
            hole.LinearVelocity = Vector3.Zero;
            Assert.True(f.Until(() => !(bool)field.IsUpdating, 30));
        }
    }
}
