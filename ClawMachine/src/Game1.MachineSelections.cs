/*
 * Adds to the partial Game1 game class one public method that takes no arguments and has an empty
 * body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BEPUphysics;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.BroadPhaseSystems;
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.PositionUpdating;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.MathExtensions;
using BEPUphysics.Paths;
using BEPUphysics.ResourceManagement;
using BEPUphysicsDrawer.Lines;
using BEPUphysicsDrawer.Models;

namespace ClawMachine
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Returns at once without reading or changing any state, so calling it at any point in the
        /// game loop has no effect.
        /// </summary>
        public void UpdateMachineSelections()
        {
        }
    }
}
