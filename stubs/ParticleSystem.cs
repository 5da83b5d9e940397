// Stand-in for the 3D particle sample's ParticleSystem: billboards drawn with BasicEffect instead of its shader.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ClawMachine
{
    /// <summary>
    /// How a particle system looks and moves; filled in by InitializeSettings.
    /// </summary>
    public class ParticleSettings
    {
        public string TextureName;
        public int MaxParticles = 100;
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float MinHorizontalVelocity, MaxHorizontalVelocity;
        public float MinVerticalVelocity, MaxVerticalVelocity;
        public Vector3 Gravity;
        /// <summary>Velocity at the end of a particle's life, as a fraction of its start velocity.</summary>
        public float EndVelocity = 1;
        public Color MinColor = Color.White, MaxColor = Color.White;
        public float MinRotateSpeed, MaxRotateSpeed;
        public float MinStartSize = 1, MaxStartSize = 1;
        public float MinEndSize = 1, MaxEndSize = 1;
        public BlendState BlendState = BlendState.NonPremultiplied;
    }

    /// <summary>
    /// Emits particles that live for Duration, drawn as camera-facing textured quads
    /// whose size goes from a start to an end size and whose alpha fades out.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        /// <summary>One live particle.</summary>
        class Item
        {
            public Vector3 Position, Velocity;
            public Color Color;
            public float StartSize, EndSize, RotateSpeed, Age;
        }

        static readonly Random random = new Random();
        readonly ContentManager content;
        readonly ParticleSettings settings = new ParticleSettings();
        readonly List<Item> items = new List<Item>();
        Texture2D texture;
        BasicEffect effect;
        VertexPositionColorTexture[] vertices;
        short[] indices;
        Matrix view, projection;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
            InitializeSettings(settings);
        }

        protected abstract void InitializeSettings(ParticleSettings settings);

        protected override void LoadContent()
        {
            texture = content.Load<Texture2D>(settings.TextureName);
            effect = new BasicEffect(GraphicsDevice) { TextureEnabled = true, VertexColorEnabled = true, Texture = texture };
            vertices = new VertexPositionColorTexture[settings.MaxParticles * 4];
            indices = new short[settings.MaxParticles * 6];
            for (int i = 0; i < settings.MaxParticles; i++)
            {
                short v = (short)(i * 4);
                indices[i * 6] = v;
                indices[i * 6 + 1] = (short)(v + 1);
                indices[i * 6 + 2] = (short)(v + 2);
                indices[i * 6 + 3] = v;
                indices[i * 6 + 4] = (short)(v + 2);
                indices[i * 6 + 5] = (short)(v + 3);
            }
        }

        /// <summary>
        /// Starts a particle; it is dropped when MaxParticles are already alive.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (items.Count >= settings.MaxParticles)
                return;
            float horizontal = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            float angle = (float)random.NextDouble() * MathHelper.TwoPi;
            velocity += new Vector3(horizontal * (float)Math.Cos(angle),
                MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble()),
                horizontal * (float)Math.Sin(angle));
            items.Add(new Item
            {
                Position = position,
                Velocity = velocity,
                Color = Color.Lerp(settings.MinColor, settings.MaxColor, (float)random.NextDouble()),
                StartSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, (float)random.NextDouble()),
                EndSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, (float)random.NextDouble()),
                RotateSpeed = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, (float)random.NextDouble())
            });
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Ages and moves the particles and drops those older than Duration.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float duration = (float)settings.Duration.TotalSeconds;
            foreach (Item p in items)
            {
                p.Age += dt;
                // Speed falls (or rises) linearly to EndVelocity times the start velocity.
                p.Position += p.Velocity * MathHelper.Lerp(1, settings.EndVelocity, p.Age / duration) * dt + settings.Gravity * p.Age * dt;
            }
            items.RemoveAll(p => p.Age >= duration);
        }

        public override void Draw(GameTime gameTime)
        {
            if (items.Count == 0)
                return;
            Matrix camera = Matrix.Invert(view);
            float duration = (float)settings.Duration.TotalSeconds;
            for (int i = 0; i < items.Count; i++)
            {
                Item p = items[i];
                float lifeFraction = p.Age / duration;
                // Sizes are in clip-space units: a particle spans size / (2 * distance) of the view height.
                float half = MathHelper.Lerp(p.StartSize, p.EndSize, lifeFraction) * 0.5f / projection.M22;
                float rotation = p.RotateSpeed * p.Age;
                Vector3 right = (camera.Right * (float)Math.Cos(rotation) + camera.Up * (float)Math.Sin(rotation)) * half;
                Vector3 up = (camera.Up * (float)Math.Cos(rotation) - camera.Right * (float)Math.Sin(rotation)) * half;
                // Color falls linearly from full at birth to zero at Duration, unlike the 3D
                // particle sample, whose shader fades each particle in quickly and out more
                // slowly.
                Color color = p.Color * (1 - lifeFraction);
                vertices[i * 4] = new VertexPositionColorTexture(p.Position - right + up, color, new Vector2(0, 0));
                vertices[i * 4 + 1] = new VertexPositionColorTexture(p.Position + right + up, color, new Vector2(1, 0));
                vertices[i * 4 + 2] = new VertexPositionColorTexture(p.Position + right - up, color, new Vector2(1, 1));
                vertices[i * 4 + 3] = new VertexPositionColorTexture(p.Position - right - up, color, new Vector2(0, 1));
            }
            GraphicsDevice.BlendState = settings.BlendState;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            effect.View = view;
            effect.Projection = projection;
            effect.CurrentTechnique.Passes[0].Apply();
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, items.Count * 4, indices, 0, items.Count * 2);
        }
    }
}
