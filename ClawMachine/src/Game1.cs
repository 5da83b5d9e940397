/*
 * Sets up the arcade claw-machine game: the constructor fixes the window, registers the particle
 * systems, gamer services and bloom as components, and Initialize builds the BEPU physics Space
 * and drawers. XNA then runs LoadContent from base.Initialize. LoadContent creates the render
 * states and shadow target, loads fonts, textures and sounds, sets gravity and the camera, and
 * fills the per-item animation arrays. It then loads the three machines one after another,
 * presenting a loading image between stages, and ends on machine 2 with a start sound. Many fields
 * are public static so other classes of the game can reach the shared device, space, camera,
 * particle systems and textures.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BEPUphysics;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.DataStructures;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.PositionUpdating;
using BEPUphysics.ResourceManagement;
using BEPUphysicsDrawer;
using BEPUphysicsDrawer.Models;
using BEPUphysicsDrawer.Lines;
using BEPUphysics.BroadPhaseEntries;

namespace ClawMachine
{
    // XNA game file
    #region XNA Game
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // Graphics
        const int shadowMapWidthHeight = 512;
        /// <summary>
        /// A 1280x720 back buffer is a 16:9 frame; these values are only preferences and are
        /// applied in the constructor.
        /// </summary>
        const int windowWidth = 1280;
        const int windowHeight = 720;

        // In-game
        public static Game game;
        /// <summary>
        /// Static so other classes can reach the device manager and sprite batch through the type,
        /// without a reference to the Game1 instance.
        /// </summary>
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        /// <summary>
        /// Created in LoadContent with default settings and not changed there.
        /// </summary>
        private RasterizerState rsWrap;
        /// <summary>
        /// Center of the viewport, used as the anchor for centered 2D sprites; with a 1280x720
        /// viewport it is (640, 360).
        /// </summary>
        private Vector2 cScreen;
        public static BloomComponent bloom;

        // Components
        private ClawNormal claw1;
        private ClawFish claw2;
        private ClawSpace claw3;

        // Wrapping
        public static SamplerState ss;
        /// <summary>
        /// Holds the device's sampler state at slot 0 as it was at load time, kept next to the
        /// wrapping state ss.
        /// </summary>
        public static SamplerState ssO;

        // Physics
        public static Space space;
        /// <summary>
        /// Assigned an InstancedModelDrawer in Initialize, typed as the base ModelDrawer.
        /// </summary>
        public static ModelDrawer drawer;

        // Cameras
        public static Camera camera;
        /// <summary>
        /// Starts at zero and is replaced in LoadContent before the camera is built.
        /// </summary>
        private Vector3 camPos = Vector3.Zero;
        public static RenderTarget2D rtCamera1;
        public static RenderTarget2D rtCamera2;
        public static RenderTarget2D rtCamera3;
        public static int camWidth;
        public static int camHeight;
        public static Matrix camProjection;

        // Drawables 2D
        public static LineDrawer ConstraintDrawer;
        public static BasicEffect lineEffect;
        public static SpriteFont fQuartz16;
        public static SpriteFont fQuartz32;
        public static SpriteFont fQuartz64;

        // 3D matrices
        private float pitch;
        private float yaw;
        private Matrix view;
        private Matrix world;  // everything that is drawn will be centered on the origin
        private Matrix projection;

        // Particle systems
        public static ParticleSystem trail1;
        public static ParticleSystem pSun1;
        public static ParticleSystem pExplode1;
        public static ParticleSystem pExplode2;
        public static ParticleSystem pExplode3;
        public static ParticleSystem pBlackHole1;
        public static ParticleSystem pBlackHole2;
        public static ParticleSystem pBlackHole3;

        // System states
#pragma warning disable CS0612 // Type or member is obsolete
        public static GamePadState gps, lastGPS;
        public static MouseState ms, lastMS;
        public static KeyboardState kbs, lastKBS;
#pragma warning restore CS0612 // Type or member is obsolete

        // Randomizer
        private Random r = new Random();

        // Functions
        Func<BroadPhaseEntry, bool> rayCastFilter;

        // Textures
        private Texture2D texBlack;
        private Texture2D texWhite;

        private Texture2D texClawMachine;
        private Texture2D texArcade;
        private Texture2D texPressStart;
        /// <summary>
        /// Each O vector is set in LoadContent to half its texture's size, the origin that centers
        /// that texture on its draw position.
        /// </summary>
        private Vector2 texClawMachineO;
        private Vector2 texArcadeO;
        private Vector2 texPressStartO;

        private Texture2D texSBS;

        private Texture2D texMachineType;
        private Texture2D texDescription;
        private Texture2D texPlay;
        private Texture2D texClawType;
        private Texture2D texTimerOn;
        private Texture2D texTimerOff;
        private Texture2D texCreditsOff;
        private Texture2D texCredits25;
        private Texture2D texCredits50;
        private Texture2D texSure;
        private Texture2D texYes;
        private Texture2D texNo;
        private Texture2D texLeftArrow;
        private Texture2D texRightArrow;
        private Texture2D texBuyMessage;
        private Texture2D texBuyNow;

        private Texture2D texLoading1;
        private Texture2D texLoading2;
        private Texture2D texLoading3;
        private Texture2D texLoading4;

        private Vector2 texSBSO;

        private Vector2 texMachineTypeO;
        private Vector2 texDescriptionO;
        private Vector2 texPlayO;
        private Vector2 texClawTypeO;
        private Vector2 texTimerOnO;
        private Vector2 texTimerOffO;
        private Vector2 texCreditsOffO;
        private Vector2 texCredits25O;
        private Vector2 texCredits50O;
        private Vector2 texSureO;
        private Vector2 texYesO;
        private Vector2 texNoO;
        private Vector2 texLeftArrowO;
        private Vector2 texRightArrowO;
        private Vector2 texBuyMessageO;
        private Vector2 texBuyNowO;

        private Texture2D texEasyFish;
        private Texture2D texNormalFish;
        private Texture2D texHardFish;
        private Texture2D texTrollFish;

        private Vector2 texEasyFishO;
        private Vector2 texNormalFishO;
        private Vector2 texHardFishO;
        private Vector2 texTrollFishO;

        public static Texture2D texCongrats;
        public static Texture2D texCleaned;
        public static Texture2D texGameOver;
        public static Texture2D texNoCredits;
        public static Texture2D texPlayAgain;
        public static Texture2D texMainMenu;
        public static Texture2D texButtonA;
        public static Texture2D texButtonB;
        public static Texture2D texButtonX;
        public static Texture2D texButtonY;
        public static Texture2D texPurchaseFail;

        public static Vector2 texCongratsO;
        public static Vector2 texCleanedO;
        public static Vector2 texGameOverO;
        public static Vector2 texNoCreditsO;
        public static Vector2 texPlayAgainO;
        public static Vector2 texMainMenuO;
        public static Vector2 texButtonAO;
        public static Vector2 texButtonBO;
        public static Vector2 texButtonXO;
        public static Vector2 texButtonYO;
        public static Vector2 texPurchaseFailO;

        private Texture2D texPause;
        private Texture2D texResetClaw;
        private Texture2D texResetMachine;
        private Texture2D texResume;
        private Texture2D texQuitMachine;
        private Texture2D texQuitGame;
        private Texture2D texLock;

        private Vector2 texPauseO;
        private Vector2 texResetClawO;
        private Vector2 texResetMachineO;
        private Vector2 texResumeO;
        private Vector2 texQuitMachineO;
        private Vector2 texQuitGameO;
        private Vector2 texLockO;

        private Texture2D texControls;
        private Texture2D texController;
        private Texture2D texBack;

        private Vector2 texControlsO;
        private Vector2 texControllerO;
        private Vector2 texBackO;

        private Vector2 texLoading1O;
        private Vector2 texLoading2O;
        private Vector2 texLoading3O;
        private Vector2 texLoading4O;

        /// <summary>
        /// Initial loading state: loading is on and starts at stage 1.
        /// </summary>
        private bool isLoading = true;
        private int loadingStage = 1;

        private Texture2D texMusicOn;
        private Texture2D texMusicOff;

        private Vector2 texMusicOnO;
        private Vector2 texMusicOffO;

        /// <summary>
        /// Title animation values; 0.7 matches the starting scale given to every menu and pause
        /// item, and the direction starts at -1.
        /// </summary>
        private float startScale = 0.7f;
        private float startFade2 = 1f;
        private float startScale2 = 0.7f;
        private int startScaleDir = -1;
        /// <summary>
        /// Sized to 6 in LoadContent, one slot per pause entry, each with its own scale, second
        /// scale, fade and direction.
        /// </summary>
        private float[] pauseScale;
        private float[] pauseScale2;
        private float[] pauseFade2;
        private int[] pauseDir;

        // Start sound
        private SoundEffect sSBS;

        // Menu sounds
        private SoundEffect sMenuMove;
        private SoundEffect sMenuSlide;
        private SoundEffect sMenuSelect;
        private SoundEffect sMenuBack;

        // Loop music
        public static Song sMenuLoop;

        // Machines
        private BoundingFrustum cameraFrustum = new BoundingFrustum(Matrix.Identity);

        // Menu
        private int fishMode = 2;
        /// <summary>
        /// Menu layout in pixels: rows 56 apart, a 60 gap under the title, and a top offset of
        /// -180.
        /// </summary>
        private float menuSpacing = 56;
        private float titleGap = 60;
        private float menuTop = -180;

        /// <summary>
        /// Screen fade state: off at first, color 0, direction +1.
        /// </summary>
        private bool isFading = false;
        private float fadeColor = 0;
        private int fadeDir = 1;

        /// <summary>
        /// Each direction has a current and a last flag, so a change between frames can be told
        /// apart from a held direction.
        /// </summary>
        private bool isLeft = false, lastIsLeft;
        private bool isRight = false, lastIsRight;
        private bool isUp = false, lastIsUp;
        private bool isDown = false, lastIsDown;
        /// <summary>
        /// Sized to 7 in LoadContent, one slot per main-menu entry.
        /// </summary>
        private float[] menuScale;
        private float[] menuScale2;
        private float[] menuFade2;
        private int[] menuDir;

        // Shadows
        public static RenderTarget2D shadowRenderTarget;
        public static Matrix lightViewProjection; // for shadow mapping, has to be public since it gets accessed by every 3D draw function

        // Animate materialness
        private int bp;
        private float attractTimer;
        private int mfDir = 1;

        #endregion
        // Constructor
        public Game1()
        {
            // In-game
            game = this;
            // The GraphicsDeviceManager must be created in the constructor so XNA can create the
            // device before Initialize runs.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Window size
            graphics.PreferredBackBufferWidth = windowWidth;
            graphics.PreferredBackBufferHeight = windowHeight;
            // ApplyChanges is called here, before PreferMultiSampling is set on the next lines.
            graphics.ApplyChanges();

            // Anti-aliasing
            graphics.PreferMultiSampling = true;

            // Cursor visibility
            if (useMouse)
            {
                IsMouseVisible = false;
            }
            else
            {
                IsMouseVisible = true;
            }

            // Trail particles
            trail1 = new TrailParticleSystem(this, Content);
            // All particle systems use DrawOrder 100, so XNA draws them after drawable components
            // with a lower DrawOrder. Among equal values the order follows the order they are
            // added.
            trail1.DrawOrder = 100;
            Components.Add(trail1);

            // Main menu particles
            pSun1 = new SunParticleSystem(this, Content);
            pSun1.DrawOrder = 100;
            Components.Add(pSun1);

            pBlackHole1 = new BlackHoleParticleSystem(this, Content);
            pBlackHole1.DrawOrder = 100;
            Components.Add(pBlackHole1);

            pBlackHole2 = new BlackHoleParticleSystem2(this, Content);
            pBlackHole2.DrawOrder = 100;
            Components.Add(pBlackHole2);

            pBlackHole3 = new BlackHoleParticleSystem3(this, Content);
            pBlackHole3.DrawOrder = 100;
            Components.Add(pBlackHole3);

            // The explosion systems reuse the sun particle classes, so they are separate instances
            // with the same look as the menu sun effects.
            pExplode1 = new SunParticleSystem(this, Content);
            pExplode1.DrawOrder = 100;
            Components.Add(pExplode1);

            pExplode2 = new SunParticleSystem2(this, Content);
            pExplode2.DrawOrder = 100;
            Components.Add(pExplode2);

            pExplode3 = new SunParticleSystem3(this, Content);
            pExplode3.DrawOrder = 100;
            Components.Add(pExplode3);

            // Xbox Live stuff
            Components.Add(new GamerServicesComponent(this));
            // Guide needs a GamerServicesComponent in Components, so the component is added before
            // trial-mode simulation is set from simulateTrialMode.
            Guide.SimulateTrialMode = simulateTrialMode;

            // Bloom
            bloom = new BloomComponent(this);
            Components.Add(bloom);
            // Picks a bloom preset by index, so bloomSettingsIndex must be a valid index into
            // PresetSettings.
            bloom.Settings = BloomSettings.PresetSettings[bloomSettingsIndex];
            bloom.Visible = true;

        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Physics
            space = new Space();

            // Drawers
            drawer = new InstancedModelDrawer(this);

            // Constraint lines get a LineDrawer of their own, apart from the model drawer.
            ConstraintDrawer = new LineDrawer(this);

            // Screen center
            cScreen = new Vector2(graphics.GraphicsDevice.Viewport.Width / 2f, graphics.GraphicsDevice.Viewport.Height / 2f);

            // Machine stuff
            rayCastFilter = RayCastFilter;


            // base.Initialize initializes the components and then calls LoadContent, so the Space
            // created above already exists when LoadContent sets its gravity.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Init spritebatch
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Init wrapping
            ss = new SamplerState();
            // Wrap on both axes repeats a texture when UV coordinates go beyond 0 to 1, as tiled
            // surfaces need.
            ss.AddressU = TextureAddressMode.Wrap;
            ss.AddressV = TextureAddressMode.Wrap;
            // Read after the SpriteBatch is created but before anything is drawn, so this is the
            // device's state at slot 0 at that moment.
            ssO = GraphicsDevice.SamplerStates[0];

            // Left at default settings here.
            rsWrap = new RasterizerState();

            // Init render targets
            shadowRenderTarget = new RenderTarget2D(graphics.GraphicsDevice, shadowMapWidthHeight, shadowMapWidthHeight, false, SurfaceFormat.Color, DepthFormat.Depth24);

            // Fonts
            fQuartz16 = Content.Load<SpriteFont>("Fonts\\QuartzMS16");
            // Three sizes of one font are loaded, 16, 32 and 64, each as its own SpriteFont.
            fQuartz32 = Content.Load<SpriteFont>("Fonts\\QuartzMS32");
            fQuartz64 = Content.Load<SpriteFont>("Fonts\\QuartzMS64");

            texBlack = Content.Load<Texture2D>("textures\\colors\\black");
            texWhite = Content.Load<Texture2D>("textures\\colors\\transparent_white");

            texLoading1 = Content.Load<Texture2D>("textures\\menu\\loading1");
            // Worked example: a 400x100 texture gets origin (200, 50), so drawing it at cScreen
            // with that origin places its center at the screen center.
            texLoading1O = new Vector2(texLoading1.Width / 2f, texLoading1.Height / 2f);

            texLoading2 = Content.Load<Texture2D>("textures\\menu\\loading2");
            texLoading2O = new Vector2(texLoading2.Width / 2f, texLoading2.Height / 2f);

            texLoading3 = Content.Load<Texture2D>("textures\\menu\\loading3");
            texLoading3O = new Vector2(texLoading3.Width / 2f, texLoading3.Height / 2f);

            texLoading4 = Content.Load<Texture2D>("textures\\menu\\loading4");
            texLoading4O = new Vector2(texLoading4.Width / 2f, texLoading4.Height / 2f);

            texSBS = Content.Load<Texture2D>("textures\\sbs2");
            texSBSO = new Vector2(texSBS.Width / 2f, texSBS.Height / 2f);

            texClawMachine = Content.Load<Texture2D>("textures\\menu\\claw_machine");
            texClawMachineO = new Vector2(texClawMachine.Width / 2f, texClawMachine.Height / 2f);

            texArcade = Content.Load<Texture2D>("textures\\menu\\arcade");
            texArcadeO = new Vector2(texArcade.Width / 2f, texArcade.Height / 2f);

            texPressStart = Content.Load<Texture2D>("textures\\menu\\press_start");
            texPressStartO = new Vector2(texPressStart.Width / 2f, texPressStart.Height / 2f);

            texLeftArrow = Content.Load<Texture2D>("textures\\menu\\left_arrow");
            texLeftArrowO = new Vector2(texLeftArrow.Width / 2f, texLeftArrow.Height / 2f);

            texRightArrow = Content.Load<Texture2D>("textures\\menu\\right_arrow");
            texRightArrowO = new Vector2(texRightArrow.Width / 2f, texRightArrow.Height / 2f);

            texLock = Content.Load<Texture2D>("textures\\menu\\lock");
            texLockO = new Vector2(texLock.Width / 2f, texLock.Height / 2f);

            texButtonA = Content.Load<Texture2D>("textures\\buttons\\xboxControllerButtonA");
            texButtonAO = new Vector2(texButtonA.Width / 2f, texButtonA.Height / 2f);

            texButtonB = Content.Load<Texture2D>("textures\\buttons\\xboxControllerButtonB");
            texButtonBO = new Vector2(texButtonB.Width / 2f, texButtonB.Height / 2f);

            texButtonX = Content.Load<Texture2D>("textures\\buttons\\xboxControllerButtonX");
            texButtonXO = new Vector2(texButtonX.Width / 2f, texButtonX.Height / 2f);

            texButtonY = Content.Load<Texture2D>("textures\\buttons\\xboxControllerButtonY");
            texButtonYO = new Vector2(texButtonY.Width / 2f, texButtonY.Height / 2f);

            // Load sounds
            sMenuLoop = Content.Load<Song>("sounds\\loop3");

            // Init line drawings
            lineEffect = new BasicEffect(GraphicsDevice);

            // Init 3D graphics
            space.ForceUpdater.Gravity = Vector3.Down * 29.8f;

            // Vector3.Backward is +Z, so the position is (0, 9, 20): 20 units toward the viewer
            // and 9 up.
            camPos = Vector3.Backward * 20 + Vector3.Right * 0 + Vector3.Up * 9;
            pitch = 0;
            world = Matrix.Identity;
            // This view looks from camPos toward (0, 200, 0), high above the origin.
            view = Matrix.CreateLookAt(camPos, Vector3.Zero + Vector3.Up * 200, Vector3.Up);
            // The width is cast to float before dividing. Integer 1280/720 would give 1, while
            // float division gives about 1.778. Near 0.1 and far 10000 set the depth range.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), (float)graphics.GraphicsDevice.Viewport.Width / graphics.GraphicsDevice.Viewport.Height, 0.1f, 10000f);
            // The camera gets camPos, 500, the pitch of 0, the yaw field's default of 0, and the
            // projection just built.
            camera = new Camera(camPos, 500, pitch, yaw, projection);
            // Called with elapsed time 0 and with kbs, gps and ms still at their default values,
            // because no input has been read this early.
            camera.Update(0, kbs, gps, ms);

            // Load start sound
            sSBS = Content.Load<SoundEffect>("sounds\\long_whoosh_02");

            // Init menu sounds
            sMenuMove = Content.Load<SoundEffect>("sounds\\ui_clicks03");
            sMenuSlide = Content.Load<SoundEffect>("sounds\\ui_misc03");
            sMenuSelect = Content.Load<SoundEffect>("sounds\\ui_misc12");
            sMenuBack = Content.Load<SoundEffect>("sounds\\ui_misc04");

            // Menu animation stuff
            menuScale = new float[7];
            // Every menu item starts at scale 0.7, second scale 0.7, fade 1 and direction -1, the
            // same values as the title animation fields.
            menuScale[0] = 0.7f;
            menuScale[1] = 0.7f;
            menuScale[2] = 0.7f;
            menuScale[3] = 0.7f;
            menuScale[4] = 0.7f;
            menuScale[5] = 0.7f;
            menuScale[6] = 0.7f;

            menuScale2 = new float[7];
            menuScale2[0] = 0.7f;
            menuScale2[1] = 0.7f;
            menuScale2[2] = 0.7f;
            menuScale2[3] = 0.7f;
            menuScale2[4] = 0.7f;
            menuScale2[5] = 0.7f;
            menuScale2[6] = 0.7f;

            menuFade2 = new float[7];
            menuFade2[0] = 1;
            menuFade2[1] = 1;
            menuFade2[2] = 1;
            menuFade2[3] = 1;
            menuFade2[4] = 1;
            menuFade2[5] = 1;
            menuFade2[6] = 1;

            // A start direction of -1 for each of the 7 items.
            menuDir = new int[7];
            menuDir[0] = -1;
            menuDir[1] = -1;
            menuDir[2] = -1;
            menuDir[3] = -1;
            menuDir[4] = -1;
            menuDir[5] = -1;
            menuDir[6] = -1;

            // Pause animation stuff
            pauseScale = new float[6];
            // The 6 pause items start from the same values as the menu items: 0.7, 0.7, 1 and -1.
            pauseScale[0] = 0.7f;
            pauseScale[1] = 0.7f;
            pauseScale[2] = 0.7f;
            pauseScale[3] = 0.7f;
            pauseScale[4] = 0.7f;
            pauseScale[5] = 0.7f;

            pauseScale2 = new float[6];
            pauseScale2[0] = 0.7f;
            pauseScale2[1] = 0.7f;
            pauseScale2[2] = 0.7f;
            pauseScale2[3] = 0.7f;
            pauseScale2[4] = 0.7f;
            pauseScale2[5] = 0.7f;

            pauseFade2 = new float[6];
            pauseFade2[0] = 1;
            pauseFade2[1] = 1;
            pauseFade2[2] = 1;
            pauseFade2[3] = 1;
            pauseFade2[4] = 1;
            pauseFade2[5] = 1;

            pauseDir = new int[6];
            pauseDir[0] = -1;
            pauseDir[1] = -1;
            pauseDir[2] = -1;
            pauseDir[3] = -1;
            pauseDir[4] = -1;
            pauseDir[5] = -1;

            // Show loading screen
            bloom.BeginDraw();
            // Loading frames are drawn by hand, in four stages. Each stage clears to black with
            // depth 1 and draws one centered loading image at half scale and 0.9 alpha. It then
            // runs bloom and presents.
            this.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);

            // Deferred sorting draws sprites in call order; AlphaBlend lets the 0.9 alpha show.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // With texLoading1O as origin and cScreen as position, the image is centered at half
            // its size.
            spriteBatch.Draw(texLoading1, cScreen + new Vector2(0, 0), null, Color.White * 0.9f, 0, texLoading1O, 0.5f, SpriteEffects.None, 0);

            spriteBatch.End();
            // A new GameTime with zero time is passed, since no game clock is running here.
            bloom.Draw(new GameTime());

            // Present is called directly because LoadContent runs before the game loop draws any
            // frame. Without it, the loading image would not appear until all loading ends.
            graphics.GraphicsDevice.Present();

            // Claw Normal
            currentMachine = 1;
            // currentMachine is set right before each LoadMachine call, with 1, 2 and 3 in turn. A
            // loading image is shown before each stage.
            LoadMachine();

            // Second loading frame, shown after machine 1 and before machine 2, in the same steps
            // as the first.
            bloom.BeginDraw();
            this.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(texLoading2, cScreen + new Vector2(0, 0), null, Color.White * 0.9f, 0, texLoading2O, 0.5f, SpriteEffects.None, 0);

            spriteBatch.End();
            bloom.Draw(new GameTime());

            graphics.GraphicsDevice.Present();

            // Claw Fish
            currentMachine = 2;
            // Machine 2 loads after texLoading2 is shown.
            LoadMachine();

            bloom.BeginDraw();
            this.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(texLoading3, cScreen + new Vector2(0, 0), null, Color.White * 0.9f, 0, texLoading3O, 0.5f, SpriteEffects.None, 0);

            spriteBatch.End();
            bloom.Draw(new GameTime());

            graphics.GraphicsDevice.Present();

            // Claw Space
            currentMachine = 3;
            // Machine 3 loads after texLoading3 is shown. texLoading4 then covers the last
            // LoadMachine call.
            LoadMachine();

            bloom.BeginDraw();
            this.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(texLoading4, cScreen + new Vector2(0, 0), null, Color.White * 0.9f, 0, texLoading4O, 0.5f, SpriteEffects.None, 0);

            spriteBatch.End();
            bloom.Draw(new GameTime());

            graphics.GraphicsDevice.Present();

            // Start main menu with claw fish
            currentMachine = 2;
            // Machine 2 was already loaded in stage two; it is set and loaded again last, so
            // machine 2 is the last one loaded when LoadContent ends.
            LoadMachine();

            // Plays the start whoosh once at volume 0.75, with no pitch shift (0) and center pan
            // (0).
            sSBS.Play(0.75f, 0, 0);
        }

        /// <summary>
        /// Stored in rayCastFilter during Initialize. An entry passes when its own Personal rule is
        /// NoNarrowPhaseUpdate or any rule that comes before it in the CollisionRule enum, and
        /// fails for any rule after it. Group and pair rules are not looked at.
        /// </summary>
        bool RayCastFilter(BroadPhaseEntry entry)
        {
            //"Personal" filtering
            return entry.CollisionRules.Personal <= CollisionRule.NoNarrowPhaseUpdate;
        }
    } // end of Game1
}
