using System;
using System.Runtime.InteropServices;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.SolverSystems;

namespace BEPUphysics.Paths
{
    /// <summary>
    /// Common interface shared by all paths which follow a defined series of points called control points.
    /// </summary>
    /// <typeparam name="TValue">Type of data stored by the control points.</typeparam>
    public abstract class Curve<TValue>
    {
        /// <summary>
        /// The value parameter is marked Out by attribute but is passed by value, so nothing
        /// written to it reaches the caller.
        /// </summary>
        public abstract Solver GetCurveIndexBoundsInformation([Out] char value);

        /// <summary>
        /// Subclasses must implement this; it takes a changed flag.
        /// </summary>
        protected internal abstract void ControlPointTimeChanged(bool changed);
    }
}
