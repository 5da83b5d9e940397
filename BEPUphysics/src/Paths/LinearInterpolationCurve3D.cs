/*
 * Declares a 3D piecewise linear interpolating curve whose only member is an overridable hook that
 * takes a solver group. The class does not derive from Curve, so this hook neither overrides nor
 * satisfies Curve's abstract bool-taking method.
 */
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.Constraints.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.Collidables;
using BEPUphysics.Settings;
using BEPUphysics.ResourceManagement;
using BEPUphysics.MathExtensions;
using BEPUphysics.PositionUpdating;
using BEPUphysics.UpdateableSystems;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Entities;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.DataStructures;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.BroadPhaseSystems.Hierarchies;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Vehicle;

namespace BEPUphysics.Paths
{
    /// <summary>
    /// Represents a 3D piecewise linear interpolating spline.
    /// </summary>
    public class LinearInterpolationCurve3D
    {
        /// <summary>
        /// The empty body means a call on the base class has no effect for any argument, including
        /// null. Subclasses can override it.
        /// </summary>
        protected internal virtual void ControlPointTimeChanged(BEPUphysics.Constraints.SolverGroups.SolverGroup solverGroup)
        {
        }
    }
}
