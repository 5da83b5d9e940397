// Stand-in for the bloom post-process sample: no blur, the scene is copied to the screen as drawn.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ClawMachine
{
    /// <summary>
    /// Bloom presets; the stand-in draws all of them alike.
    /// </summary>
    public class BloomSettings
    {
        /// <summary>The presets the game picks by index.</summary>
        public static BloomSettings[] PresetSettings = { new BloomSettings(), new BloomSettings() };
    }

    /// <summary>
    /// BeginDraw sends drawing to an off-screen target; the next Draw copies it to the screen,
    /// so whatever is drawn after Draw lies on top.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        RenderTarget2D scene;
        SpriteBatch spriteBatch;
        bool pending;

        public BloomSettings Settings { get; set; }

        public BloomComponent(Game game)
            : base(game)
        { }

        public void BeginDraw()
        {
            if (scene == null)
            {
                PresentationParameters pp = GraphicsDevice.PresentationParameters;
                scene = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, DepthFormat.Depth24);
                spriteBatch = new SpriteBatch(GraphicsDevice);
            }
            GraphicsDevice.SetRenderTarget(scene);
            pending = true;
        }

        /// <summary>
        /// Copies the scene begun by BeginDraw to the screen; without a BeginDraw since the last copy, does nothing.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!pending)
                return;
            pending = false;
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(scene, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }
}
