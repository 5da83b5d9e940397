/*
 * Models one particle on the CPU that keeps its starting values beside its current ones. It also
 * holds per-second decay rates. Update moves the particle, shrinks size, alpha and life toward
 * their floors, and rebuilds the World matrix used to place it.
 */
using Microsoft.Xna.Framework;

namespace ClawMachine
{
    public class Particle
    {
        public Vector3 Position;
        public Vector3 StartVelocity;
        public Vector3 Velocity;

        public float StartSize;
        public float Size;
        public float MinSize;

        public float StartAlpha;
        public float Alpha;

        public float Lifetime;
        public float Life;

        public float VelocityDecay;
        public float SizeDecay;
        public float AlphaDecay;
        public float LifeDecay;

        public Matrix World;

        /// <summary>
        /// Standard particle constructor
        /// </summary>
        public Particle(Vector3 position, Vector3 velocity, float startsize, float minsize, float alpha, float life, float velocitydecay, float sizedecay, float alphadecay, float lifedecay)
        {
            Position = position;
            StartVelocity = velocity;
            Velocity = velocity;

            StartSize = startsize;
            Size = startsize;
            MinSize = minsize;

            StartAlpha = alpha;
            Alpha = alpha;

            Lifetime = life;
            Life = life;

            VelocityDecay = velocitydecay;
            SizeDecay = sizedecay;
            AlphaDecay = alphadecay;
            LifeDecay = lifedecay;
            World = Matrix.Identity;
        }

        /// <summary>
        /// Updates all the particle's properties
        /// </summary>
        /// <param name="dt">elapsed time in seconds</param>
        public void Update(float dt)
        {
            // Velocity is scaled by (1 - VelocityDecay * dt) each step. For example, a decay of 2
            // at dt 0.016 keeps 96.8% of the speed per frame, and a product above 1 reverses the
            // direction.
            Velocity = Velocity * (1 - VelocityDecay * dt);
            Position += Velocity * dt;
            // The clamp holds Size between MinSize and StartSize. With StartSize 2, SizeDecay 1
            // and dt 0.5, Size becomes 1.5, and a negative decay can grow it back only up to
            // StartSize.
            Size = MathHelper.Clamp(Size - SizeDecay * dt, MinSize, StartSize);
            Alpha = MathHelper.Clamp(Alpha - AlphaDecay * dt, 0, StartAlpha);
            // Life stops at 0 and stays there, and nothing in this class removes the particle at
            // that point.
            Life = MathHelper.Clamp(Life - LifeDecay * dt, 0, Lifetime);

            World = Matrix.CreateScale(Size) * Matrix.CreateTranslation(Position);
        }

        public void Dispose()
        {
        }
    }
}
