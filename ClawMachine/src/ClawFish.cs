using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using BEPUphysics;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.UpdateableSystems.ForceFields;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Constraints.SingleEntity;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.Constraints.TwoEntity.JointLimits;

using BEPUphysicsDrawer;
using BEPUphysicsDrawer.Lines;
using BEPUphysicsDrawer.Models;

using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;



namespace ClawMachine
{
    /// <summary>
    /// Runs one fish claw-machine round: builds the physics case, spawns fish, steers the claw
    /// through drop, grab, lift and return, and tracks credits, timer and score.
    /// </summary>
    public class ClawFish
    {
        #region Variables

        /// <summary>
        /// Content Manager
        /// </summary>
        ContentManager Content;

        #region Claw Variables

        //Toggle UseTimer and UseCredits to change whether or not the claw machine uses a credit/timer system.
        bool useTimer = true;
        bool useCredits = true;

        //These variables are for setting the claw variables

        int numClaws = 8; //Number of claws (total grabbing objects) the claw has.
        int clawSegments = 2; //2 = normal, 3 = longer & more complex arms (thicker, more weighty.)
        float clawBaseHeight = 1f;
        float clawScale = 2f; //Affects the size of the claw (both graphically and in terms of collision.)
        float clawThickness = 2f; //Affects how thick the claw grabbing arm is.

        float clawOpenAngle = 0.2f; //How open the claw arms are by default. (smaller = more closed, more = less closed)
        float clawCloseAngle = -0.7f; //How much the arms close when they are in the "grab" operation.
        float clawGrabSoftness = 3000f; //How soft the grabbing operation is. Smaller = softer.
        float clawCloseSpeed = 4f; //How fast the claw closes when it grabs something.

        float clawMoveSpeed = 8f; //How fast the claw moves around the machine.
        float clawReturnSpeed = 0.65f; //How fast the claw returns when it has "fallen" and you get another chance.

        float clawDropSpeed = 5f; //How fast the claw extends downward when you press "grab".
        float clawMaxDropTime = 2.5f; //The maximum amount of time the claw will be able to drop before retracting if it hasn't hit anything.

        float clawLiftSpeed = 3f; //How fast the claw lifts after grabbing something; does not affect how fast or slow it lifts/moves to the dispenser.

        float maxUp = 250f; //Used for the "UprightSpring" class, bigger numbers mean the claw stays upright better while moving.
        float minUp = 1.0f; //Change this number, and that is about it - Remember that negative numbers make it lean toward the back instead of stay straight.

        //These variables are used for the bulk physics parts of the machine, and for the drawing functions to draw the size of the claw.

        float machineWidth = 30f; //Affects the width of the machine.
        float machineLength = 19.25f; //Affects the length of the machine.
        float machineBaseHeight = 8f; //Tells the machine how much space to create on the bottom of the machine for the "fish pile".

        float machineCaseHeight = 13f; //How far up the sides of the machine go, they should go ALL the way to the roof, so the claw can not escape anywhere except the bottom chute.
        float machineThickness = 0.5f; //How thick the sides are.
        float machineBuffer = 3.35f; //This is how far in from the sides the claw can move before triggering the replay stop
        float machineChuteSize = 9f; //This is the size of the chute, which is the hole that the claw deposits prizes into.
        float machineChuteHeight = 3.2f; //This is how high the chute goes before it stops and doesn't act like a chute anymore.


        //These are all of the claw's position and claw position constraint variables.

        Vector3 vBaseMinPos;

        Vector3 vBaseMaxPos;

        Vector3 vTargetPos;
        Vector3 vStartPos;
        Vector3 vLastTargetPos;

        //Claw physics variables.
        public Box eBase;
        Cylinder eClawBase;
        CompoundBody[] eClaws;
        RevoluteJoint[] jClaws;
        //These three are for keeping the claw level, horizontally, and positioning it properly.
        SingleEntityLinearMotor mBase;
        SingleEntityAngularMotor aBase;
        DistanceLimit dRope;

        //Drawer for rendering the "rope" that the claw hangs from, so you can see the claw compress the rope (kinda.)
        Line lRope;

        //This keeps the claw horizontal (or close to it).
        UprightSpring up;

        //These are counters for timing controlled amounts of delay between claw actions.
        float clawDropTimer;
        float clawLeftTimer;
        float clawBackTimer;

        //These are all the booleans needed for the claw updates.
        bool hasMoved;
        bool canControl;

        //This is so that when the claw hits you only get one control change
        //Yes I know, this is kind of spaghetti coding, but oh well.

        //This is if the claw is currently dropping
        bool isDropping;
        //This is if the claw is lifting
        bool isLifting;
        //This is if the claw is moving left
        bool isMovingLeft;
        //This is if the claw is moving back
        bool isMovingBack;

        //This is if the claw can be "hit".
        //Basically we don't want it hitting the chute and spring back up, or if you immediately
        //let go of the button.
        bool canClawHit;
        //This is if the claw actually hits something or not.
        bool didClawHit;
        bool hasOpened;

        //These are bools for if the claw is moving back to the starting position.
        bool isWaitingToDrop;

        //This is for javascripted "delays".
        bool doDelay1;
        bool doDelay1b;
        bool doDelay2;
        bool doDelay3;
        bool doDelay4;
        bool doneDelay1;
        bool doneDelay1b;
        bool doneDelay2;
        bool doneDelay3;
        bool doneDelay4;

        //The actual delay.
        float delay;

        //This is if you want to make the claw contraption appear or not
        bool showBepuClaw;

        //These are the BEPU Box Entities used to create the game's containment box
        Box eLeft, eRight, eFront, eBack, eTop, eRoof;

        Box eBackLeftCorner, eBackRightCorner, eFrontLeftCorner, eFrontRightCorner;

        Box eFloor1, eFloor2, eChuteBack, eChuteRight;
        Box eLeftBase, eRightBase, eFrontBase, eBackBase;
        Box eChuteBlockBack, eChuteBlockRight;

        Box dChute;

        //ForceFields to help the fish move better.
        PushField ps, ps2, pBlocker1, pBlocker2;
        PushField pFront, pBack, pLeft, pRight;

        //This is if you want the shell to be visible or not.
        bool showBepuContainer;

        //The sounds.
        SoundEffect sCredit, sDrop, sWin, sClose, sOpen, sRaise, sTick, sTimeUp, sAmbient, sAmbient2, sLoop1, sLoop2, sLoop3;
        public SoundEffectInstance siAmbient, siAmbient2, siLoop1, siLoop2, siLoop3;

        //Models
        Model clawModel, clawCenterModel, clawBaseModel, clawCylinder, machineModel;

        //BasicEffect for Machine Decoration.
        BasicEffect machineEffect;
        #endregion

        #region Prize Variables
        //These are the prize variables.
        public CompoundBody[] eBoxes;
        UprightSpring[] pUp;

        //These are the prize models.
        DisplayEntityModel[] boxModels;
        Model fish01, fish02, fish03, fish04, fish05, fish06, fish07, fish08, fish09, fish10, fish11, fish12, fish13, fish14, fish15;
        #endregion

        #region Timer/Score/Credits Variables
        /// <summary>
        /// Number of prizes left over from what was won.
        /// </summary>
        public int totalPrizes = 0;

        /// <summary>
        /// Number of prizes won.
        /// </summary>
        public int prizesWon;

        /// <summary>
        /// Variables for spawning the prizes into the playfield.
        /// </summary>
        public int numPrizes = 75;
        float prizeDelay = 0f;
        int currentPrizes = 0;
        int activeCount = 0;
        public bool addingPrizes = true;
        public bool settlingPrizes = false;

        /// <summary>
        /// Variables for how active the fish can be within the playfield.
        /// </summary>
        public int fishActivity = 2;

        /// <summary>
        /// The default amount of credits you start with.
        /// </summary>
        public int credits = 50;

        /// <summary>
        /// This is how many seconds on the timer until the game auto-drops.
        /// </summary>
        int iTimer = 15;

        /// <summary>
        /// Keeps track of the last whole-second timer value to prevent breaking the flow of the countdown.
        /// </summary>
        int lastITimer = 15;

        /// <summary>
        /// How much time there is on the timer after each drop.
        /// </summary>
        float timerStart = 15.4f;

        /// <summary>
        /// How long until the auto-drop occurs.
        /// </summary>
        float timer = 15.4f;

        /// <summary>
        /// The background color of the LED-esq Counter.
        /// </summary>
        Color ledBaseColor = new Color(1f, 1f, 1f, 0.05f);

        /// <summary>
        /// Timer rendertarget, for drawing the timer to the machine.
        /// </summary>
        RenderTarget2D rtScore, rtTimer, rtCredits;

        /// <summary>
        /// Timer quads, for receiving the drawing of the rendertarget on.
        /// </summary>
        Quad qScore, qTimer, qCredits;

        /// <summary>
        /// Is the timer running or not?
        /// </summary>
        bool timerRunning = false;

        /// <summary>
        /// Is the timer enabled per peice or not?
        /// </summary>
        bool timerEnabled = true;

        #endregion

        #region Collision Variables

        /// <summary>
        /// All of the collision groups
        /// </summary>
        public CollisionGroup cgClaw, cgPrize, cgChute, cgBlocker, cgRoof;

        #endregion

        #region GamePad Variables

        float mx, my, mz;

        #endregion

        #region AddedParticles

        Explosion explosion;
        Explosion explosion2;
        Explosion explosion3;

        #endregion

        #region Game Specific Variables

        public bool gameWon;
        public bool gameLost;
        bool outOfCredits;
        float loseDelay;

        #endregion

        #region Random

        public Random r;

        int fcounter = 0;
        int rn = 0;
        int rn2 = 0;

        #endregion


        BasicEffect effect;
        SamplerState ss;
        #endregion

        /// <summary>
        /// Constructor for the machine, with all the different options to toggle for the server to change.
        /// </summary>
        public ClawFish(ContentManager content, GraphicsDevice graphics, bool UseTimer, bool UseCredits, int ClawType, int FishActivity)
        {
            // numPrizes is set to 50 here, overriding the field value; the prize arrays below are
            // sized from it, so it must be set before them.
            this.numPrizes = 50;
            this.Content = content;
            this.useTimer = UseTimer;
            this.useCredits = UseCredits;
            this.fishActivity = FishActivity;
            // The ClawType argument is never read; the claw setup instead comes from
            // Game1.machine2ClawType in ResetClaw.
            Game1.bloom.Settings = BloomSettings.PresetSettings[1];

            rtScore = new RenderTarget2D(graphics, 169, 150);
            rtTimer = new RenderTarget2D(graphics, 169, 150);
            rtCredits = new RenderTarget2D(graphics, 169, 150);

            qScore = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);
            qTimer = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);
            qCredits = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);

            #region Content Loading
            //Load all of the sound effect sounds.
            sCredit = Content.Load<SoundEffect>("sounds\\coin3");
            sDrop = Content.Load<SoundEffect>("sounds\\splash1");
            sWin = Content.Load<SoundEffect>("sounds\\bleep2");

            sRaise = Content.Load<SoundEffect>("sounds\\lift1");
            sOpen = Content.Load<SoundEffect>("sounds\\ui_clicks12");
            sClose = Content.Load<SoundEffect>("sounds\\ui_clicks12");

            sTick = Content.Load<SoundEffect>("sounds\\uierror1");
            sTimeUp = Content.Load<SoundEffect>("sounds\\ui_misc21");

            sAmbient = content.Load<SoundEffect>("sounds\\waves1");
            siAmbient = sAmbient.CreateInstance();
            siAmbient.IsLooped = true;
            siAmbient.Volume = 0.25f;

            sAmbient2 = content.Load<SoundEffect>("sounds\\bubbles");
            siAmbient2 = sAmbient2.CreateInstance();
            siAmbient2.IsLooped = true;
            siAmbient2.Volume = 0.25f;

            sLoop1 = content.Load<SoundEffect>("sounds\\islandloop2");
            siLoop1 = sLoop1.CreateInstance();
            siLoop1.IsLooped = true;
            siLoop1.Volume = 0.6f;
            sLoop2 = content.Load<SoundEffect>("sounds\\space_loop4");
            siLoop2 = sLoop2.CreateInstance();
            siLoop2.IsLooped = true;
            siLoop2.Volume = 0.65f;
            sLoop3 = content.Load<SoundEffect>("sounds\\space_loop6");
            siLoop3 = sLoop3.CreateInstance();
            siLoop3.IsLooped = true;
            siLoop3.Volume = 0.5f;

            effect = new BasicEffect(graphics);
            effect.PreferPerPixelLighting = true;
            effect.AmbientLightColor = Vector3.One;
            effect.DiffuseColor = Vector3.One;
            effect.World = Matrix.Identity;
            #endregion

            #region Collision Rules Setup

            //Add in the collision groups

            cgClaw = new CollisionGroup();
            cgBlocker = new CollisionGroup();
            cgChute = new CollisionGroup();
            cgPrize = new CollisionGroup();
            cgRoof = new CollisionGroup();

            #endregion

            #region Claw Constraint Variables Setup

            //These all tell the machine where it can move within.

            //X: - component is the left buffer for the amount it can be set over, regardless of claw size.
            vBaseMinPos = new Vector3(-machineWidth / 2 + machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                -machineLength / 2 + (machineBuffer));

            //X: + component is the right buffer for the amount it can be set over, regardless of claw size.
            vBaseMaxPos = new Vector3(machineWidth / 2 - machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                machineLength / 2 - machineBuffer);

            //vTargetPos is where the claw will be when it starts operation.
            vTargetPos = new Vector3(-machineWidth / 2 + machineBuffer,
                machineBaseHeight + machineCaseHeight, machineLength / 2 - machineBuffer);

            //This is the start position of the claw, which is used for saying when the claw has moved, and such.
            vStartPos = vTargetPos;

            //This is for storing the last claw position, obviously.
            vLastTargetPos = vTargetPos;

            //Ensure that the wins start at zero!
            prizesWon = 0;
            #endregion

            #region Machine Effect Setup

            //Input the machine effect and such.
            machineEffect = new BasicEffect(graphics);
            machineEffect.EnableDefaultLighting();
            machineEffect.PreferPerPixelLighting = true;
            machineEffect.AmbientLightColor = Vector3.One;
            machineEffect.DiffuseColor = Vector3.One;
            machineEffect.World = Matrix.Identity * Matrix.CreateTranslation(0f, 10f, 0f);

            #endregion

            #region Solver/Physics Iteration Tweaks

            // More solver iterations keep the stiff claw joints stable; the deactivation settings
            // keep fish from going to sleep while they drift.
            Game1.space.Solver.IterationLimit = 20;
            Game1.space.DeactivationManager.LowVelocityTimeMinimum = 1000;
            Game1.space.DeactivationManager.VelocityLowerLimit = 0.001f;

            #endregion

            #region Model Loading

            machineModel = content.Load<Model>("models\\fish\\fish_machine3");
            clawModel = content.Load<Model>("models\\claw\\claw_arm");
            clawCenterModel = content.Load<Model>("models\\claw\\claw_center");
            clawBaseModel = content.Load<Model>("models\\claw\\claw_base");
            clawCylinder = content.Load<Model>("models\\claw\\cylinder");

            #endregion

            #region Claw Physics

            // The rope line must exist before ResetClaw, which sets its end points.
            lRope = new Line(Color.Black, Color.Black, Game1.ConstraintDrawer);
            //Reset and load the claw contraption.
            ResetClaw();
            #endregion

            #region Containment Box Setup

            //Add in the containment box.
            //The BEPUphysics collision rule groups are for defining what can collide with what so that
            //you don't have to write a bunch of code to get things not to call eachother

            //Walls
            eBack = new Box(
                new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2, -machineLength / 2 - machineThickness / 2),
                    machineWidth, machineCaseHeight, machineThickness);
            Game1.space.Add(eBack);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eBack, 6);
            }
            eLeft = new Box(
                new Vector3(-machineWidth / 2 - machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2, 0),
                    machineThickness, machineCaseHeight, machineLength);
            Game1.space.Add(eLeft);
            eRight = new Box(
                new Vector3(machineWidth / 2 + machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2, 0),
                    machineThickness, machineCaseHeight, machineLength);
            Game1.space.Add(eRight);
            eFront = new Box(
                new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2, machineLength / 2 + machineThickness / 2),
                    machineWidth, machineCaseHeight, machineThickness);
            Game1.space.Add(eFront);

            //Left & Right Corners
            eBackLeftCorner = new Box(
                new Vector3(-machineWidth / 2 - machineThickness / 2,
                    (machineBaseHeight + machineCaseHeight) / 2, -machineLength / 2 - machineThickness / 2),
                    machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eBackLeftCorner);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eBackLeftCorner, 4);
            }
            eBackRightCorner = new Box(
                new Vector3(machineWidth / 2 + machineThickness / 2,
                    (machineBaseHeight + machineCaseHeight) / 2, -machineLength / 2 - machineThickness / 2),
                    machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eBackRightCorner);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eBackRightCorner, 4);
            }
            eFrontLeftCorner = new Box(
                new Vector3(-machineWidth / 2 - machineThickness / 2,
                    (machineBaseHeight + machineCaseHeight) / 2, machineLength / 2 + machineThickness / 2),
                    machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontLeftCorner);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eFrontLeftCorner, 4);
            }
            eFrontRightCorner = new Box(
                new Vector3(machineWidth / 2 + machineThickness / 2,
                    (machineBaseHeight + machineCaseHeight) / 2, machineLength / 2 + machineThickness / 2),
                    machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontRightCorner);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eFrontRightCorner, 4);
            }

            int floorDrawGroup = 0;
            //Main Floor
            eFloor1 = new Box(
                new Vector3(0, machineBaseHeight - machineThickness / 2, -machineLength / 2 + (machineLength - machineChuteSize) / 2),
                    machineWidth, machineThickness, machineLength - machineChuteSize);
            Game1.space.Add(eFloor1);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eFloor1, floorDrawGroup);
            }
            eFloor2 = new Box(
                new Vector3(machineChuteSize / 2, machineBaseHeight - machineThickness / 2, eFloor1.Position.Z + eFloor1.Length / 2 + machineChuteSize / 2),
                    machineWidth - machineChuteSize, machineThickness, machineChuteSize);
            Game1.space.Add(eFloor2);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eFloor2, floorDrawGroup);
            }
            eChuteBack = new Box(
                eFloor1.Position + new Vector3(-eFloor1.HalfWidth + machineChuteSize / 2
                    , -machineBaseHeight / 2 + machineChuteHeight / 2
                    , eFloor1.HalfLength),
                    machineChuteSize, machineBaseHeight + machineChuteHeight, machineThickness / 2);
            Game1.space.Add(eChuteBack);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eChuteBack, floorDrawGroup);
            }
            eChuteRight = new Box(
                eFloor2.Position + new Vector3(-eFloor2.HalfWidth - machineThickness / 4
                    , -machineBaseHeight / 2 + machineChuteHeight / 2
                    , 0),
                    machineThickness / 2, machineBaseHeight + machineChuteHeight, eFloor2.Length - machineThickness / 2);
            Game1.space.Add(eChuteRight);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eChuteRight, floorDrawGroup);
            }
            //Big Chute Blockers
            eChuteBlockBack = new Box(
                new Vector3(eChuteBack.Position.X
                , machineBaseHeight + machineCaseHeight / 2 + machineChuteHeight / 2
                , eChuteBack.Position.Z
                ), machineChuteSize
                , machineCaseHeight - machineChuteHeight + machineThickness
                , machineThickness / 2);
            // The chute blockers are upper walls over the chute: the claw passes through them with
            // no response, while prizes hit them until a turn turns that off.
            eChuteBlockBack.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockBack);

            eChuteBlockRight = new Box(new Vector3(eChuteRight.Position.X
                , machineBaseHeight + machineCaseHeight / 2 + machineChuteHeight / 2
                , eChuteRight.Position.Z
                ), machineThickness / 2
                , machineCaseHeight - machineChuteHeight + machineThickness
                , machineChuteSize);
            eChuteBlockRight.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockRight);

            CollisionGroup.DefineCollisionRule(cgClaw, cgBlocker, CollisionRule.NoSolver);
            CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.Normal);

            eBackBase = new Box(
                new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, -machineLength / 2 - machineThickness / 2),
                    machineWidth, machineBaseHeight, machineThickness);
            Game1.space.Add(eBackBase);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eBackBase, 6);
            }
            eLeftBase = new Box(new Vector3(-machineWidth / 2 - machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, 0),
                    machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eLeftBase);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eLeftBase, 6);
            }
            eRightBase = new Box(
                new Vector3(machineWidth / 2 + machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, 0),
                    machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eRightBase);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eRightBase, 6);
            }
            eFrontBase = new Box(
                new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, machineLength / 2 + machineThickness / 2),
                    machineWidth, machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontBase);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eFrontBase, 6);
            }
            //Top
            eTop = new Box(Vector3.Up * (machineBaseHeight + machineCaseHeight + machineThickness / 2),
                    machineWidth + (machineThickness * 2), machineThickness, machineLength + (machineThickness * 2));
            Game1.space.Add(eTop);
            if (showBepuContainer)
            {
                Game1.drawer.Add(eTop, 6);
            }
            #endregion

            // dChute is the catch body beneath the chute opening; the "chute" tag is how prizes
            // know they were won.
            dChute = new Box(eChuteBack.Position +
                    Vector3.Backward * eChuteRight.HalfLength +
                    Vector3.Down * machineChuteHeight * 1f,
                    eChuteBack.Width - machineThickness * 2, machineBaseHeight / 3, eChuteRight.Length - machineThickness);
            dChute.CollisionInformation.Tag = "chute";
            dChute.CollisionInformation.CollisionRules.Group = cgChute;
            Game1.space.Add(dChute);

            #region ParticleSetup

            BoundingBoxForceFieldShape shape;

            shape = new BoundingBoxForceFieldShape(eChuteBlockBack.CollisionInformation.BoundingBox);
            pBlocker1 = new PushField(shape, Vector3.Forward * 10, 10, cgPrize);
            Game1.space.Add(pBlocker1);

            shape = new BoundingBoxForceFieldShape(eChuteBlockRight.CollisionInformation.BoundingBox);
            pBlocker2 = new PushField(shape, Vector3.Right * 10, 10, cgPrize);
            Game1.space.Add(pBlocker2);

            // Each wall is moved one unit inward just long enough to take its bounds, so the push
            // field covers a strip inside the tank that pushes fish away from the glass.
            eFront.Position += Vector3.Forward * 1f;
            shape = new BoundingBoxForceFieldShape(eFront.CollisionInformation.BoundingBox);
            eFront.Position -= Vector3.Forward * 1f;
            pFront = new PushField(shape, Vector3.Forward, 2f, cgPrize);
            Game1.space.Add(pFront);

            eBack.Position += Vector3.Backward * 1f;
            shape = new BoundingBoxForceFieldShape(eBack.CollisionInformation.BoundingBox);
            eBack.Position -= Vector3.Backward * 1f;
            pBack = new PushField(shape, Vector3.Backward, 2f, cgPrize);
            Game1.space.Add(pBack);

            eLeft.Position += Vector3.Right * 1f;
            shape = new BoundingBoxForceFieldShape(eLeft.CollisionInformation.BoundingBox);
            eLeft.Position -= Vector3.Right * 1f;
            pLeft = new PushField(shape, Vector3.Right, 2f, cgPrize);
            Game1.space.Add(pLeft);

            eRight.Position += Vector3.Left * 1f;
            shape = new BoundingBoxForceFieldShape(eRight.CollisionInformation.BoundingBox);
            eRight.Position -= Vector3.Left * 1f;
            pRight = new PushField(shape, Vector3.Left, 2f, cgPrize);
            Game1.space.Add(pRight);


            //Used to add in ForceFields to the machine for better 
            Box fieldBox = new Box(eChuteBack.Position +
                Vector3.Backward * eChuteRight.Length / 2 +
                Vector3.Up * machineCaseHeight / 1.5f,
                machineChuteSize * .9f, machineCaseHeight - machineChuteHeight + machineThickness + 4f,
                machineChuteSize * .9f);

            Game1.space.Add(fieldBox);

            shape = new BoundingBoxForceFieldShape(fieldBox.CollisionInformation.BoundingBox);
            // This field pulls prizes down over the chute so a dropped prize falls in instead of
            // floating.
            ps = new PushField(shape, Vector3.Down * 10, 10, cgPrize);
            Game1.space.Add(ps);

            Game1.space.Remove(fieldBox);

            fieldBox = new Box(eTop.Position +
                Vector3.Down * 2, machineWidth, 4, machineLength);

            Game1.space.Add(fieldBox);

            shape = new BoundingBoxForceFieldShape(fieldBox.CollisionInformation.BoundingBox);
            // A weak downward field below the roof keeps fish from gathering at the top.
            ps2 = new PushField(shape, Vector3.Down, 4, cgPrize);
            Game1.space.Add(ps2);

            Game1.space.Remove(fieldBox);

            #endregion

            #region Prizes Setup

            //Add in the fishes.

            fish01 = Content.Load<Model>("models\\fish\\tropicalfish01");
            fish02 = Content.Load<Model>("models\\fish\\tropicalfish02");
            fish03 = Content.Load<Model>("models\\fish\\tropicalfish03");
            fish04 = Content.Load<Model>("models\\fish\\tropicalfish04");
            fish05 = Content.Load<Model>("models\\fish\\tropicalfish05");
            fish06 = Content.Load<Model>("models\\fish\\tropicalfish06");
            fish07 = Content.Load<Model>("models\\fish\\tropicalfish07");
            fish08 = Content.Load<Model>("models\\fish\\tropicalfish08");
            fish09 = Content.Load<Model>("models\\fish\\tropicalfish09");
            fish10 = Content.Load<Model>("models\\fish\\tropicalfish10");
            fish11 = Content.Load<Model>("models\\fish\\tropicalfish11");
            fish12 = Content.Load<Model>("models\\fish\\tropicalfish12");
            fish13 = Content.Load<Model>("models\\fish\\tropicalfish13");
            fish14 = Content.Load<Model>("models\\fish\\tropicalfish14");
            fish15 = Content.Load<Model>("models\\fish\\tropicalfish15");

            //Prize randomizer, makes a different prize size each time.
            r = new Random();

            #endregion

            boxModels = new DisplayEntityModel[numPrizes];
            pUp = new UprightSpring[numPrizes];
            eBoxes = new CompoundBody[numPrizes];

            #region Initial Scoreboards & Timers Draw Setup

            //last setups for drawing the scoreboard & timer etc.
            currentPrizes = 0;

            explosion = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) +
                Vector3.Forward * vBaseMaxPos.Z +
                Vector3.Right * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);

            explosion2 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) +
                Vector3.Backward * vBaseMaxPos.Z +
                Vector3.Right * (vBaseMaxPos.X / 2), 1f, 8f, cgPrize, Game1.space);

            explosion3 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) +
                Vector3.Forward * (vBaseMaxPos.Z / 2) +
                Vector3.Left * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);

            Game1.camera.Position = Vector3.Backward * 35 + Vector3.Right * 0 + Vector3.Up * 12;

            if ((siAmbient.State != SoundState.Playing) && Game1.playMusic)
            {
                siAmbient.Play();
                siAmbient2.Play();
            }
        }

        #endregion

        #region Prizes Adder

        void AddPrize(int i, int prizeType)
        {
            float rnd = 1.5f;

            // Half the prizes spawn clear of the chute's strip in Z, the other half clear of its
            // strip in X, so none appears over the chute.
            int spawnSide = r.Next(0, 2);

            Vector3 pos = Vector3.Zero;

            float prizeRandomizer = 1.5f;
            float prizeSizeMult = 1.5f;

            if (spawnSide == 0)
                pos = new Vector3(r.Next((int)vBaseMinPos.X, (int)vBaseMaxPos.X),
                            machineBaseHeight + machineCaseHeight - r.Next(7, 10),
                            r.Next((int)vBaseMinPos.Z, (int)(vBaseMaxPos.Z - machineChuteSize)));
            else
                pos = new Vector3(r.Next((int)(vBaseMinPos.X + machineChuteSize), (int)vBaseMaxPos.X),
                            machineBaseHeight + machineCaseHeight - r.Next(7, 10),
                            r.Next((int)vBaseMinPos.Z, (int)vBaseMaxPos.Z));

            if (prizeType == 0)
            {
                // rnd is between 1.5 and 3.0; the same rnd scales both the collision box and the
                // model so they match.
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.3f*rnd, 1f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 1)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.2f*rnd, 0.8f*rnd, 1.45f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 2)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.7f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 3)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.8f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 4)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.2f*rnd, 1.4f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 5)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.3f*rnd, 1f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 6)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 1f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 7)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.8f*rnd, 1.6f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 8)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.65f*rnd, 1.75f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 9)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.65f*rnd, 1.6f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 10)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.35f*rnd, 0.85f*rnd, 1.6f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 11)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.35f*rnd, 0.7f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 12)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.35f*rnd, 0.7f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 13)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.25f*rnd, 0.65f*rnd, 1.6f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            else if (prizeType == 14)
            {
                rnd = (float)r.NextDouble() * prizeRandomizer + prizeSizeMult;
                List<CompoundShapeEntry> bigList = new List<CompoundShapeEntry>() {
            new CompoundShapeEntry(new BoxShape(0.3f*rnd, 0.9f*rnd, 1.5f*rnd),new RigidTransform(pos,Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ((MathHelper.ToRadians(0f))))),1f)};
                eBoxes[i] = new CompoundBody(bigList, 0.5f);
            }
            // The upright spring limits of ±π let fish turn freely while still pulling them level.
            pUp[i] = new UprightSpring(eBoxes[i], Vector3.Up, -MathHelper.Pi, MathHelper.Pi, 25f);


            eBoxes[i].Orientation = (Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY((float)(r.NextDouble() * Math.PI * 2d))));
            eBoxes[i].CollisionInformation.CollisionRules.Group = cgPrize;
            // The tag is the slot index as a string; cPrizeHit parses it back to clear that slot.
            eBoxes[i].CollisionInformation.Tag = i.ToString();
            eBoxes[i].CollisionInformation.Events.InitialCollisionDetected += cPrizeHit;
            // Fish have no gravity, so they hover and are moved only by impulses, force fields and
            // contacts.
            eBoxes[i].IsAffectedByGravity = false;
            Game1.space.Add(eBoxes[i]);
            Game1.space.Add(pUp[i]);

            #region Fishes

            if (prizeType == 0)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish01, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 1)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish02, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 2)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish03, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 3)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish04, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 4)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish05, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 5)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish06, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 6)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish07, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 7)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish08, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 8)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish09, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 9)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish10, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 10)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish11, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 11)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish12, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 12)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish13, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 13)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish14, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0 * rnd + Vector3.Forward * 0f * rnd));
            }
            else if (prizeType == 14)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], fish15, Game1.drawer);
                boxModels[i].LocalTransform *= (Matrix.CreateScale(rnd * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0.05f * rnd + Vector3.Forward * 0f * rnd));
            }
            Game1.drawer.Add(boxModels[i]);
            #endregion

            totalPrizes++;
        }

        #endregion

        #region Claw Constructor

        public void DisposeClaw()
        {

            Game1.space.Remove(up);
            up = null;

            Game1.space.Remove(dRope);
            dRope = null;

            // Joints are removed before bodies, and numClaws must still match the arrays built in
            // ResetClaw.
            for (int i = 0; i < numClaws; i++)
            {
                Game1.space.Remove(jClaws[i]);
                Game1.space.Remove(eClaws[i]);
            }

            eClaws = null;
            jClaws = null;

            Game1.space.Remove(eClawBase);
            Game1.space.Remove(aBase);
            Game1.space.Remove(mBase);
            Game1.space.Remove(eBase);
        }

        public void ResetClaw()
        {
            #region Settings Switcher

            // Claw types 1 to 5 set arm count and size; any other value keeps the current
            // settings.
            if (Game1.machine2ClawType == 1)
            {
                numClaws = 2;
                clawScale = 1.45f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 2000f;
                clawCloseSpeed = 5f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine2ClawType == 2)
            {
                numClaws = 3;
                clawScale = 1.10f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine2ClawType == 3)
            {
                numClaws = 4;
                clawScale = 1.50f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine2ClawType == 4)
            {
                numClaws = 5;
                clawScale = 1.90f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine2ClawType == 5)
            {
                numClaws = 6;
                clawScale = 2.25f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 1000f;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }

            #endregion
            //Re-zero the claw first.
            machineBuffer = 1.85f * clawScale;
            //These all tell the machine where it can move within.

            //X: - component is the left buffer for the amount it can be set over, regardless of claw size.
            vBaseMinPos = new Vector3(-machineWidth / 2 + machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                -machineLength / 2 + (machineBuffer));

            //X: + component is the right buffer for the amount it can be set over, regardless of claw size.
            vBaseMaxPos = new Vector3(machineWidth / 2 - machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                machineLength / 2 - machineBuffer);

            //vTargetPos is where the claw will be when it starts operation.
            vTargetPos = new Vector3(-machineWidth / 2 + machineBuffer,
                machineBaseHeight + machineCaseHeight, machineLength / 2 - machineBuffer);

            //This is the start position of the claw, which is used for saying when the claw has moved, and such.
            vStartPos = vTargetPos;

            //This is for storing the last claw position, obviously.
            vLastTargetPos = vTargetPos;

            float clawMass = 1f;
            //1f = heavy
            //0.5f = ultralight
            //0.35f = extremely light

            //Start out with the beggining of the claw
            //This is the main holder for the claw.
            eBase = new Box(vTargetPos, clawBaseHeight, clawBaseHeight, clawBaseHeight, clawMass);
            eBase.CollisionInformation.CollisionRules.Group = cgClaw;
            Game1.space.Add(eBase);
            if (showBepuClaw)
            {
                Game1.drawer.Add(eBase, 2);
            }
            //This attaches it to the claw constraints
            mBase = new SingleEntityLinearMotor(eBase, eBase.Position);
            mBase.Settings.Mode = MotorMode.Servomechanism;
            Game1.space.Add(mBase);
            //This keeps the claw level.
            aBase = new SingleEntityAngularMotor(eBase);
            aBase.Settings.Mode = MotorMode.Servomechanism;
            aBase.Settings.Servo.Goal = Quaternion.Identity;
            Game1.space.Add(aBase);

            //This is the bottom of where the claw attaches to the strap/rope in the game.
            eClawBase = new Cylinder(vTargetPos + Vector3.Down * 2, 0.5f, 0.3f, clawMass);
            eClawBase.ActivityInformation.IsAlwaysActive = true;
            eClawBase.CollisionInformation.CollisionRules.Group = cgClaw;
            eClawBase.CollisionInformation.Events.InitialCollisionDetected += cClawHit;
            Game1.space.Add(eClawBase);
            if (showBepuClaw)
            {
                Game1.drawer.Add(eClawBase);
            }

            //We make this big mess of array grabbers to store all the data
            //of how the claw should be moving with the arms theirself.
            eClaws = new CompoundBody[numClaws];
            jClaws = new RevoluteJoint[numClaws];

            //Angle between neighbouring arms, in degrees
            float clawAngle = 360f / numClaws;

            #region Claw Arm Setups
            //So for each claw we process, we loop through it, add the arms, and do calculations
            //for where it's at, because we are adding a new arm each time.
            for (int i = 0; i < numClaws; i++)
            {
                //Making a new list that matters only in this iteration.
                List<CompoundShapeEntry> listClawShapes = new List<CompoundShapeEntry>();
                //If you pick the normal arms.
                if (clawSegments == 2)
                {
                    listClawShapes.Add(new CompoundShapeEntry(
                        new BoxShape(0.1f * clawScale * clawThickness, 1.2f * clawScale, 0.1f * clawScale * clawThickness),
                        new RigidTransform(eClawBase.Position +
                            Vector3.Transform(new Vector3(-0.75f * clawScale, -0.6f * clawScale, 0.0f * clawScale),
                            Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))),
                        Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-30)))),
                        1f));
                    listClawShapes.Add(new CompoundShapeEntry(
                        new BoxShape(0.1f * clawScale * clawThickness, 1.2f* clawScale, 0.1f * clawScale* clawThickness),
                        new RigidTransform(eClawBase.Position +
                            Vector3.Transform(new Vector3(-0.75f * clawScale, -1.54f * clawScale, 0.0f * clawScale),
                            Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))),
                        Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(30)))),
                        1f));
                }
                //If you pick the longer and more complex arms.
                else if (clawSegments == 3)
                {
                    listClawShapes.Add(new CompoundShapeEntry(
                        new BoxShape(0.1f, 1.2f, 0.1f),
                        new RigidTransform(eClawBase.Position +
                            Vector3.Transform(new Vector3(-0.75f, -0.6f, 0.0f),
                            Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))),
                        Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-20)))),
                        1f));
                    listClawShapes.Add(new CompoundShapeEntry(
                        new BoxShape(0.1f, 1.4f, 0.1f),
                        new RigidTransform(eClawBase.Position +
                            Vector3.Transform(new Vector3(-0.75f, -1.84f, 0.0f),
                            Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))),
                        Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(15)))),
                        1f));
                    listClawShapes.Add(new CompoundShapeEntry(
                        new BoxShape(0.1f, 0.8f, 0.1f),
                        new RigidTransform(eClawBase.Position +
                            Vector3.Transform(new Vector3(-0.75f, -2.9f, 0.0f),
                            Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))),
                        Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(40)))),
                        1f));

                }
                //Compile the list (You could add it later just for the shape list that is)
                //AND MUST BE ADDED LATER THAN BELOW OR ELSE THINGS GO WRONG!!
                eClaws[i] = new CompoundBody(listClawShapes, (clawMass * 0.1f));
                eClaws[i].ActivityInformation.IsAlwaysActive = true;
                eClaws[i].CollisionInformation.CollisionRules.Group = cgClaw;
                eClaws[i].CollisionInformation.Events.InitialCollisionDetected += cClawArmHit;

                eClaws[i].Orientation = eClaws[i].Orientation * Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i)));

                Game1.space.Add(eClaws[i]);
                if (showBepuClaw)
                {
                    Game1.drawer.Add(eClaws[i], 5);
                }
                //Attachin' to the claw to the arms.
                //Though this was problematic to figure out at first,
                //I found that if you multiply the offset by Matrix.CreateRotation, it will then be
                //offset properly, because as it is the offset was like 90 degrees off.
                jClaws[i] = new RevoluteJoint(eClawBase, eClaws[i],
                    (eClawBase.Position + (Vector3.Transform(new Vector3(-0.2f, -0.1f, 0.0f),
                        Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))))),
                        eClaws[i].OrientationMatrix.Forward);
                jClaws[i].Motor.Settings.Mode = MotorMode.Servomechanism;
                jClaws[i].Motor.IsActive = true;
                //And we finally add it in.
                Game1.space.Add(jClaws[i]);

                //This makes the servo effect take effect, and makes them work properly.
                //Essentially it makes the motors work like regular arms.
                //it affects how the claws react to things colliding with them.
                jClaws[i].Motor.Settings.Servo.SpringSettings.StiffnessConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.SpringSettings.DampingConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.MaxCorrectiveVelocity = clawCloseSpeed;
            }
            #endregion

            // The rope is a distance limit with both lengths 0.10; raising MaximumLength lowers
            // the claw and lowering it lifts.
            dRope = new DistanceLimit(eBase, eClawBase, eBase.Position + Vector3.Down * .5f, eClawBase.Position + Vector3.Up * .25f, 0.10f, 0.10f);
            dRope.SpringSettings.StiffnessConstant /= 500f;
            dRope.SpringSettings.DampingConstant /= 500f;
            Game1.space.Add(dRope);

            lRope.PositionA = dRope.WorldAnchorA;
            lRope.PositionB = dRope.WorldAnchorB;

            up = new UprightSpring(eClawBase, Vector3.Up, -3f, 3f, maxUp);
            Game1.space.Add(up);


            //Opens the claws by default.
            for (int i = 0; i < numClaws; i++)
            {
                jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
            }

            //Turns off collision between the claw's own parts.
            CollisionGroup.DefineCollisionRule(cgClaw, cgClaw, CollisionRule.NoBroadPhase);
        }
        #endregion

        #region Update Control

        /// <summary>
        /// For the main update logic loop
        /// </summary>
        public void Update(float dt, GamePadState gps, GamePadState lastGPS)
        {
            #region Prizes Creation Control

            //Randomize the amount of prizes at the start.
            if (currentPrizes < numPrizes)
            {
                // Spawning is gated only by prizeDelay being above zero, so while dt is positive
                // one fish is added per Update call until currentPrizes reaches numPrizes; with
                // numPrizes at 50 the tank fills over 50 frames.
                prizeDelay += dt * 10f;
                if (prizeDelay > 0)
                {

                    // The upper bound of Next is exclusive, so prizeType falls in 0..14, matching
                    // the fifteen shape and model branches in AddPrize; a wider range would leave
                    // eBoxes[i] null and pUp[i] would be built on a null entity.
                    int prizeType = r.Next(0, 15);
                    AddPrize(currentPrizes, prizeType);
                    prizeDelay = 0;
                    currentPrizes++;

                }
                // This check sits inside the spawn block, so addingPrizes turns false on the same
                // frame the last prize is added and control opens on that frame through
                // settlingPrizes.
                if (currentPrizes == numPrizes)
                {
                    addingPrizes = false;
                    settlingPrizes = true;
                }
            }
            if (settlingPrizes)
            {
                // settlingPrizes lasts a single frame; it only hands control to the player once
                // all prizes exist.
                settlingPrizes = false;
                canControl = true;
            }

            #endregion

            #region Prize Movement Control
            // Movement starts only after every slot in eBoxes has been filled once, so eBoxes[rn]
            // is null here only for a fish already won.
            if (!settlingPrizes && !addingPrizes)
            {
                // rn covers every slot including won fish; each impulse block tests for null so
                // removed prizes are skipped.
                rn = r.Next(0, numPrizes);

                // Each fishActivity level shrinks the random range, so a push happens more often:
                // 1 in 50 frames at level 1, 1 in 30 at 2, 1 in 10 at 3, 1 in 5 at 4. Any other
                // level leaves rn2 at its previous value.
                if (fishActivity == 1)
                {
                    rn2 = r.Next(0, 50);
                }
                if (fishActivity == 2)
                {
                    rn2 = r.Next(0, 30);
                }
                if (fishActivity == 3)
                {
                    rn2 = r.Next(0, 10);
                }
                if (fishActivity == 4)
                {
                    rn2 = r.Next(0, 5);
                }

                if (rn2 == 0)
                {
                    if (eBoxes[rn] != null)
                    {
                        //Just in case...
                        if (fishActivity == 1)
                        {
                            // The forward push runs along the fish's Backward axis, turned up to
                            // half a radian either way, with a magnitude of 0.05 to 2.55 at this
                            // level.
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Backward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                                * ((float)r.NextDouble() * 2.5f + 0.05f));
                        }
                        else if (fishActivity == 2)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Backward,
                                Matrix.CreateRotationY((float)r.NextDouble()* 1f - 0.5f))
                            * ((float)r.NextDouble() * 2.5f + 0.05f));
                        }
                        else if (fishActivity == 3)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Backward,
                                    Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                            * ((float)r.NextDouble() * 10.5f + 0.1f));
                        }
                        else if (fishActivity == 4)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Backward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                            * ((float)r.NextDouble() * 15.5f + 0.25f));
                        }
                    }
                }

                // A second roll gives a smaller push along the Forward axis, which slows or
                // reverses the fish so it does not only drift one way.
                if (fishActivity == 1)
                {
                    rn2 = r.Next(0, 50);
                }
                if (fishActivity == 2)
                {
                    rn2 = r.Next(0, 30);
                }
                if (fishActivity == 3)
                {
                    rn2 = r.Next(0, 10);
                }
                if (fishActivity == 4)
                {
                    rn2 = r.Next(0, 5);
                }

                if (rn2 == 0)
                {
                    if (eBoxes[rn] != null)
                    {
                        //Just in case...
                        if (fishActivity == 1)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Forward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                                * ((float)r.NextDouble() * 0.15f + 0.05f));
                        }
                        else if (fishActivity == 2)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Forward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                                * ((float)r.NextDouble() * 0.25f + 0.05f));
                        }
                        else if (fishActivity == 3)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Forward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                                * ((float)r.NextDouble() * 0.3f + 0.05f));
                        }
                        else if (fishActivity == 4)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position,
                                Vector3.Transform(eBoxes[rn].OrientationMatrix.Forward,
                                Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f))
                                * ((float)r.NextDouble() * 0.6f + 0.05f));
                        }
                    }
                }

                // The third roll applies a sideways impulse at a point 1.5 units behind the
                // centre, which twists the fish about its vertical axis to make it turn like it is
                // swimming.
                if (fishActivity == 1)
                {
                    rn2 = r.Next(0, 20);
                }
                if (fishActivity == 2)
                {
                    rn2 = r.Next(0, 20);
                }
                if (fishActivity == 3)
                {
                    rn2 = r.Next(0, 10);
                }
                if (fishActivity == 4)
                {
                    rn2 = r.Next(0, 5);
                }

                if (rn2 == 0)
                {
                    if (eBoxes[rn] != null)
                    {
                        //Just in case...
                        if (fishActivity == 1)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position +
                                eBoxes[rn].OrientationMatrix.Backward * 1.5f,
                                eBoxes[rn].OrientationMatrix.Left * ((float)r.NextDouble() * 2f - 1f));
                        }
                        else if (fishActivity == 2)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position +
                                eBoxes[rn].OrientationMatrix.Backward * 1.5f,
                                eBoxes[rn].OrientationMatrix.Left * ((float)r.NextDouble() * 2f - 1f));
                        }
                        else if (fishActivity == 3)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position +
                                eBoxes[rn].OrientationMatrix.Backward * 1.5f,
                                eBoxes[rn].OrientationMatrix.Left * ((float)r.NextDouble() * 4f - 2f));
                        }
                        else if (fishActivity == 4)
                        {
                            eBoxes[rn].ApplyImpulse(eBoxes[rn].Position +
                                eBoxes[rn].OrientationMatrix.Backward * 1.5f,
                                eBoxes[rn].OrientationMatrix.Left * ((float)r.NextDouble() * 12f - 6f));
                        }
                    }
                }
            }
            #endregion

            #region Audio Balance Pan
            // Every looped sound gets the same pan from camera yaw, halved and clamped to ±0.5, so
            // turning the camera shifts the sound without ever moving it fully to one side.
            siAmbient.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siAmbient2.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siLoop1.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siLoop2.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siLoop3.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            #endregion

            #region GamePad and Keyboard Wrangler
            //These prevent somebody from just holding down the button, so that they do not have an unfair chance of dropping the claw.
            //If the user has control over it...
            if (canControl && !Game1.isSelectingMachine && !Game1.isShowingTitleScreen &&
                !Game1.isShowingSplashScreen && !Game1.isShowingPauseMenu && !gameLost && !gameWon)
            {
                //Move horizontally with the claw smoothly
                mx = MathHelper.SmoothStep(mx, gps.ThumbSticks.Left.X, 0.85f);

                //Move vertically with the claw smoothly
                mz = MathHelper.SmoothStep(mz, -gps.ThumbSticks.Left.Y, 0.85f);
                // Keys add on top of the smoothed stick value and are not clamped here, so holding
                // a key pushes mx past 1 and the smoothing pulls it back the next frame.
                if (Game1.kbs.IsKeyDown(Keys.Left)) mx += -1f;
                if (Game1.kbs.IsKeyDown(Keys.Right)) mx += 1f;
                if (Game1.kbs.IsKeyDown(Keys.Up)) mz += -1f;
                if (Game1.kbs.IsKeyDown(Keys.Down)) mz += 1f;
            }
            //Y (or C) resets the claw when it gets screwed up; during a drop Y closes the claw instead.
            if (((Game1.kbs.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.C) && Game1.lastKBS.IsKeyUp(Microsoft.Xna.Framework.Input.Keys.C)) || (gps.IsButtonDown(Buttons.Y) && lastGPS.IsButtonUp(Buttons.Y) && !isDropping)) && !Game1.isSelectingMachine
                && !Game1.isShowingTitleScreen && !Game1.isShowingSplashScreen && !Game1.isShowingPauseMenu && !gameLost && !gameWon)
            {
                // DisposeClaw has to run first: ResetClaw builds new entities and joints but does
                // not remove the old ones from the space.
                DisposeClaw();
                ResetClaw();
            }
            if (Game1.kbs.IsKeyDown(Keys.End) || gps.IsButtonDown(Buttons.RightStick))
            {
                Game1.camera.isZooming = true;
            }
            else
            {
                Game1.camera.isZooming = false;
            }
            //Move the claw's target within the area it is allowed to reach.
            vTargetPos = Vector3.Clamp(vTargetPos + new Vector3(mx * dt, 0f, mz * dt) * clawMoveSpeed, vBaseMinPos, vBaseMaxPos);


            #endregion

            #region Claw Integration & Positioning
            //Emulating a distance joint, aka a strap.
            mBase.Settings.Servo.Goal = vTargetPos;
            lRope.PositionA = dRope.WorldAnchorA;
            lRope.PositionB = dRope.WorldAnchorB;
            #endregion

            #region Claw Control
            //Have the machine start so you can play it.
            //Also used to drain the credit.
            if (canControl && Vector3.Distance(vTargetPos, vStartPos) > 1f && !hasMoved && credits > 0)
            {
                // While a turn runs, prizes pass through the chute blockers; the rule goes back to
                // Normal when the claw returns.
                CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.NoSolver);
                hasMoved = true;
                //play the credit sound/
                sCredit.Play(0.8f, 0f, 0f);
                timer = timerStart;
                timerRunning = true;
                // Credit mode 3 never takes a credit, so credits stays the same and the game can
                // never run out of credits.
                if (Game1.machine2CreditMode != 3)
                {
                    credits--;
                }

                if (Game1.playMusic && Game1.machine2Music)
                {
                    siLoop1.Play();
                }
            }
            #region Timer Stuff T-T-T
            //If the timer is running, start counting down
            if (Game1.machine2Timer && timerRunning && timerEnabled && !Game1.isShowingPauseMenu && !gameLost && !gameWon)
            {
                //Timer countdown.
                timer -= dt;
                //Used to seperator the timer to the actual countdown, though they are the same number,
                //they are seperate in order to separate the timer into two seperate functions.
                iTimer = (int)Math.Round(timer);
                //End of time.

                if (iTimer == 5 && lastITimer != 5)
                {
                    if (Game1.playMusic && Game1.machine2Music)
                    {
                        siLoop1.Stop(true);
                        siLoop3.Play();
                    }
                }

                //Tick 4
                if (iTimer == 4 && lastITimer != 4)
                {
                    sTick.Play(0.4f, 0f, 0f);
                }
                //Tick 3
                if (iTimer == 3 && lastITimer != 3)
                {
                    sTick.Play(0.6f, 0f, 0f);
                }
                //Tick 2
                if (iTimer == 2 && lastITimer != 2)
                {
                    sTick.Play(0.8f, 0f, 0f);
                }
                //Tick 1
                if (iTimer == 1 && lastITimer != 1)
                {
                    sTick.Play(0.9f, 0f, 0f);
                }

                // When the time runs out it sets the same state as pressing drop, but the push
                // fields stay on, since only the button path turns them off.
                if (iTimer == 0 && lastITimer != 0)
                {
                    timerRunning = false;
                    canControl = false;
                    isDropping = true;
                    isLifting = false;
                    canClawHit = true;
                    didClawHit = false;
                    sTimeUp.Play(0.36f, 0f, 0f);

                    if (Game1.playMusic && Game1.machine2Music)
                    {
                        siLoop3.Stop(true);
                        siLoop2.Play();
                    }

                    for (int i = 0; i < numClaws; i++)
                    {
                        //Opens the claws by default.
                        jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                    }
                }
            }
            #endregion

            //Drop the claw when the button is pressed.
            if (((gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)) || (Game1.kbs.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Enter) && Game1.lastKBS.IsKeyUp(Microsoft.Xna.Framework.Input.Keys.Enter)))
                && !isDropping && !isLifting && canControl && timerRunning && !gameLost && !gameWon)
            {
                canControl = false;
                // The blocker push fields are turned off during the turn so they do not push fish
                // away from the chute while a prize is carried to it.
                pBlocker1.IsUpdating = false;
                pBlocker2.IsUpdating = false;
                timerRunning = false;
                isDropping = true;
                isLifting = false;
                canClawHit = true;
                didClawHit = false;
                sDrop.Play(0.45f, 0f, 0f);
                //if & because we don't want the music to reset if it is playing.
                if (Game1.playMusic && Game1.machine2Music)
                {
                    siLoop1.Stop(true);
                    siLoop3.Stop(true);
                    siLoop2.Play();
                }
                for (int i = 0; i < numClaws; i++)
                {
                    //Opens the claws in preparation of the drop.
                    jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                }
            }
            //Closes the claw when the rope is fully extended.
            if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) > machineCaseHeight - 2f
                && isDropping && !isLifting)
            {
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0f, 0f);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }
            //Manual claw closing (Alt Button)
            if (gps.IsButtonDown(Buttons.Y) && isDropping && !isLifting)
            {
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0f, 0f);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }
            //Automatically closes when the claw can't find anything.
            if (clawDropTimer >= clawMaxDropTime)
            {
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0f, 0f);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }
            //if the claw can hit AND the claw did hit something, do a little juggle to make the claw
            //move differently the next time it calls dRope.
            if (canClawHit && didClawHit)
            {
                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                sClose.Play(0.5f, 0f, 0f);
                canClawHit = false;
                didClawHit = false;
            }

            //This is a sort of javascripted timer, just used to slow pulses of claw movement.
            if (doDelay1)
            {
                // The arms are told to close again after 0.01 s, then a 0.5 s wait lets them grip
                // before lifting starts.
                delay += dt;
                if (delay > 0.01f)
                {
                    isDropping = false;
                    doDelay1 = false;
                    doneDelay1 = true;
                    for (int i = 0; i < numClaws; i++)
                    {
                        jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                    }
                    doDelay1b = true;
                    delay = 0f;
                    doneDelay1b = false;
                }
            }
            if (doDelay1b)
            {
                delay += dt;
                if (delay > 0.5f)
                {
                    doDelay1b = false;
                    doneDelay1b = true;
                }
            }
            // Lifting begins only after doDelay1b finishes, so the rope never shortens while the
            // arms are still open.
            if (doneDelay1b)
            {
                isLifting = true;
                doneDelay1b = false;
                canClawHit = false;
                didClawHit = false;
                sRaise.Play(0.5f, 0f, 0f);
            }

            //Start moving the claw back after it has successfully grabbed something.
            if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) <= 0.5f && !isDropping && isLifting)
            {
                isDropping = false;
                isLifting = false;
                doDelay2 = true;
                delay = 0f;
            }
            if (doDelay2)
            {
                delay += dt;
                if (delay > 0.5f)
                {
                    doDelay2 = false;
                    doneDelay2 = true;
                }
            }
            if (doneDelay2)
            {
                isMovingLeft = true;
                doneDelay2 = false;
            }
            if (isMovingLeft)
            {
                // The claw moves left until its base is near the left limit or six seconds pass;
                // the timeout stops it stalling if something blocks it.
                if (eBase.Position.X <= -machineWidth / 2 + machineBuffer + machineThickness || clawLeftTimer >= 6f)
                {
                    isMovingLeft = false;
                    isMovingBack = true;
                    clawLeftTimer = 0;
                }
            }
            if (isMovingBack)
            {
                // Then it moves toward the front to the chute corner with the same six-second
                // limit; clawLeftTimer is reset above but clawBackTimer only when the turn ends.
                if (eBase.Position.Z >= machineLength / 2 - machineBuffer - machineThickness || clawBackTimer >= 6f)
                {
                    isMovingBack = false;
                    doDelay3 = true;
                    doneDelay3 = false;
                    delay = 0;
                }
            }
            // A 1.5 s hold over the chute before reset gives the claw time to drop what it
            // carries.
            if (doDelay3)
            {
                delay += dt;
                if (delay > 1.5f)
                {
                    doDelay3 = false;
                    doneDelay3 = true;
                }
            }

            //Reset the claw so you can use it again.
            if (doneDelay3)
            {
                // Turn reset: the timer refills, hasMoved is cleared so the next move takes a
                // credit, and the blockers come back so prizes no longer leave through them.
                canControl = true;
                pBlocker1.IsUpdating = true;
                pBlocker2.IsUpdating = true;
                timer = timerStart;
                hasMoved = false;
                doDelay3 = false;
                doneDelay3 = false;
                clawBackTimer = 0f;
                sOpen.Play(0.5f, 0f, 0f);
                CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.Normal);
                if (Game1.playMusic)
                {
                    siLoop2.Stop(true);
                }
						
						//Opens the claws by default.
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                }
						
                // The game is lost only after a full turn ends with zero credits; a credit mode
                // that never takes credits never reaches this.
                if (credits == 0)
                    outOfCredits = true;
            }

            //End the game a little while after the last credit is used up.
            if (outOfCredits)
            {
                // loseDelay is never reset here, so once out of credits this stops the sounds and
                // plays the menu loop every frame after 2.5 s.
                loseDelay += dt;
                if (loseDelay > 2.5f)
                {
                    siAmbient.Stop();
                    siAmbient2.Stop();
                    siLoop1.Stop();
                    siLoop2.Stop();
                    siLoop3.Stop();
                    gameLost = true;
                    MediaPlayer.Play(Game1.sMenuLoop);
                }
            }
            
            //Make the distance between the claw and the machine extend out based on the servo,
            //so you could even drop a marble from the air onto the bigger fishes
            if (isDropping)
            {
                // Dropping lengthens the rope limit at clawDropSpeed units per second and loosens
                // the upright spring toward minUp so the claw can swing and settle on fish.
                dRope.MaximumLength += dt * clawDropSpeed;
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, minUp, 0.1f);
                clawDropTimer += dt;
            }

            if (isLifting)
            {
                // Lifting shortens the limit at clawLiftSpeed and raises the spring toward maxUp
                // to level the claw as it rises.
                dRope.MaximumLength -= dt * clawLiftSpeed;
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, maxUp, 0.025f * 1f);
            }

            // While the turn runs without player control, mx and mz drive the return path;
            // clawReturnSpeed of 0.65 times clawMoveSpeed 8 moves about 5.2 units per second.
            if (isMovingLeft && !canControl)
            {
                mx = -1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
                clawLeftTimer += dt;
            }
            else if (!isMovingLeft && !canControl)
            {
                mx = 0;
            }

            if (isMovingBack && !canControl)
            {
                mz = 1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
                clawBackTimer += dt;
            }
            else if (!isMovingBack && !canControl)
            {
                mz = 0;
            }

            vLastTargetPos = vTargetPos;

            // lastITimer has to be set after all the timer edge checks above, or each tick would
            // play on every frame.
            lastITimer = iTimer;
            #endregion
        }

        #endregion

        #region Claw Collisions

        /// <summary>
        /// Only the claw base reports hits; it marks a hit on a prize or the chute so the drop
        /// stops early.
        /// </summary>
        public void cClawHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
            //If the claw is in the air.
            if (canClawHit)
            {
                //If the claw hit a prize/something before the auto-drop occurs.
                if (other.CollisionRules.Group == cgPrize || other.CollisionRules.Group == cgChute)
                {
                    didClawHit = true;
                }
            }
        }

        //cClawArmHit does nothing, we need it, but we don't need it.
        public void cClawArmHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
        }

        /// <summary>
        /// A prize is won when it touches the chute body tagged "chute"; its Tag holds its slot
        /// index, which is used to clear the three arrays for that slot. A fish already won has
        /// an empty slot and is not counted again.
        /// </summary>
        public void cPrizeHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
            if ((string)other.Tag == "chute" && eBoxes[int.Parse((string)sender.Tag)] != null)
            {
                Console.WriteLine((string)sender.Tag);
                // Each removal is wrapped on its own so one failure, such as an entity already
                // taken out of the space, does not stop the rest.
                try
                {
                    Game1.drawer.Remove(sender.Entity);
                }
                catch { }
                try
                {
                    Game1.drawer.Remove(boxModels[int.Parse((string)sender.Tag)]);
                }
                catch { }
                try
                {
                    Game1.space.Remove(sender.Entity);
                }
                catch { }
                try
                {
                    Game1.space.Remove(pUp[int.Parse((string)sender.Tag)]);
                }
                catch { }
                pUp[int.Parse((string)sender.Tag)] = null;
                eBoxes[int.Parse((string)sender.Tag)] = null;
                boxModels[int.Parse((string)sender.Tag)] = null;

                prizesWon++;
                sWin.Play(0.5f, 0f, 0f);

                //All the fish have been won.
                if (prizesWon == numPrizes)
                {
                    siAmbient.Stop();
                    siAmbient2.Stop();
                    siLoop1.Stop();
                    siLoop2.Stop();
                    siLoop3.Stop();
                    gameWon = true;
                    MediaPlayer.Play(Game1.sMenuLoop);
                }
            }
        }

        #endregion

        #region Dispose
        public void Dispose()
        {
            siAmbient.Stop(true);
            siAmbient2.Stop(true);

            siLoop1.Stop(true);
            siLoop2.Stop(true);
            siLoop3.Stop(true);

            Game1.ConstraintDrawer.RemoveLine(lRope);

            // Dispose replaces the whole physics space rather than removing each body, so
            // everything this machine added, including joints and force fields, goes with it.
            Game1.space = new BEPUphysics.Space();
            Game1.space.ForceUpdater.Gravity = Vector3.Down * 29.8f;
            Game1.drawer.Clear();

            // The render targets, effects and sound instances belong to this machine alone.
            rtScore.Dispose(); rtTimer.Dispose(); rtCredits.Dispose();
            effect.Dispose(); machineEffect.Dispose();
            siAmbient.Dispose(); siAmbient2.Dispose(); siLoop1.Dispose(); siLoop2.Dispose(); siLoop3.Dispose();
        }
        #endregion

        #region Score Drawer

        public void DrawScore(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtScore);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "SCORE", new Vector2(14, -8), Color.White);
            // The dim "00" behind the value draws the LED background digits; additive blending
            // lets the white digits show on top.
            spriteBatch.DrawString(Game1.fQuartz64, "00", Vector2.Zero, ledBaseColor);
            spriteBatch.DrawString(Game1.fQuartz64, prizesWon.ToString("00"), Vector2.Zero, Color.White);

            spriteBatch.End();

            graphics.SetRenderTarget(null);
        }

        #endregion

        #region Timer Drawer
        public void DrawTimer(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtTimer);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "TIMER", new Vector2(14, -8), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", Vector2.Zero, ledBaseColor);
            // The timer turns red at 5.5 seconds, since the "00" format rounds 5.5 up to show 6
            // and below that shows 5.
            if (timer >= 5.5)
            {
                spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), Vector2.Zero, Color.White);
            }
            else
            {
                spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), Vector2.Zero, Color.Red);
            }
            
            spriteBatch.End();

            graphics.SetRenderTarget(null);
        }
        #endregion

        #region Credit Drawer
        public void DrawCredits(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtCredits);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "CREDIT", new Vector2(10, -8), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", Vector2.Zero, ledBaseColor);
            spriteBatch.DrawString(Game1.fQuartz64, credits.ToString("00"), Vector2.Zero, Color.White);

            spriteBatch.End();
            graphics.SetRenderTarget(null);
        }
        #endregion

        #region Draw Method

        public void Draw(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            effect.View = Game1.camera.ViewMatrix;
            effect.Projection = Game1.camera.ProjectionMatrix;

            //Toggle; make it so that you can move the claw around with the machine
            //to change the position of distances between all the variables.
            vBaseMinPos = new Vector3(-machineWidth / 2 + machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                -machineLength / 2 + (machineBuffer));

            vBaseMaxPos = new Vector3(machineWidth / 2 - machineBuffer,
                machineBaseHeight + machineCaseHeight - clawBaseHeight / 2,
                machineLength / 2 - machineBuffer);

            #region Score Drawer

            //Score
            effect.World =
                Matrix.CreateScale(0.015f) *
                Matrix.CreateTranslation(-machineWidth / 2 + 2.5f, machineBaseHeight + machineCaseHeight - 3f, -machineLength / 2 + .3f);
            effect.TextureEnabled = true;
            effect.Texture = rtScore;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList,
                    qScore.Vertices,
                    0,
                    4,
                    qScore.Indexes,
                    0,
                    2);
            }

            #endregion

            // Credit mode 3 never takes credits, so the credit display is hidden.
            if (Game1.machine2CreditMode != 3)
            {
                #region Credit Drawer

                //Credit
                effect.World =
                    Matrix.CreateScale(0.015f) *
                    Matrix.CreateTranslation(-machineWidth / 2 + 2.5f, machineBaseHeight + machineCaseHeight - 6f, -machineLength / 2 + .3f);
                effect.TextureEnabled = true;
                effect.Texture = rtCredits;
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(
                        PrimitiveType.TriangleList,
                        qCredits.Vertices,
                        0,
                        4,
                        qCredits.Indexes,
                        0,
                        2);
                }
                #endregion
            }

            #region Timer Drawer

            //Only draws the timer is the credit system has it enabled.
            if (Game1.machine2Timer)
            {
            //Timer
                effect.World =
                    Matrix.CreateScale(0.015f) * 
                    Matrix.CreateTranslation(machineWidth / 2 - 2.5f, machineBaseHeight + machineCaseHeight - 3f, -machineLength / 2 + .3f);
                effect.TextureEnabled = true;
                effect.Texture = rtTimer;
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(
                        PrimitiveType.TriangleList,
                        qTimer.Vertices,
                        0,
                        4,
                        qTimer.Indexes,
                        0,
                        2);
                }
            }
            #endregion

            #region Model Drawing
            if (machineModel != null)
            {
                machineEffect.View = Game1.camera.ViewMatrix;
                machineEffect.Projection = Game1.camera.ProjectionMatrix;
                machineEffect.World = Matrix.CreateScale(0.1f);
                ModelMesh mesh;

                // The machine meshes are drawn by fixed index with their own lighting each, so the
                // model has to have at least four meshes.
                mesh = this.machineModel.Meshes[0];
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.View = Game1.camera.ViewMatrix;
                    be.Projection = Game1.camera.ProjectionMatrix;
                    be.World = Matrix.CreateScale(1f);
                    be.LightingEnabled = true;
                    be.AmbientLightColor = new Vector3(0.75f, 0.75f, 0.75f);
                    be.DiffuseColor = new Vector3(1f, 1f, 1f);
                    be.DirectionalLight0.Enabled = true;
                    be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                    be.DirectionalLight0.DiffuseColor = new Vector3(0.9f, 0.9f, 0.9f);
                    be.DirectionalLight1.Enabled = true;
                    be.DirectionalLight1.Direction = new Vector3(0, -1.0f, 0);
                    be.DirectionalLight1.DiffuseColor = new Vector3(0.2f, 0.2f, 0.2f);
                }
                mesh.Draw();
                mesh = this.machineModel.Meshes[3];
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.View = Game1.camera.ViewMatrix;
                    be.Projection = Game1.camera.ProjectionMatrix;
                    be.World = Matrix.CreateScale(1f);
                    be.LightingEnabled = true;
                    be.AmbientLightColor = new Vector3(0.55f, 0.55f, 0.55f);
                    be.DiffuseColor = new Vector3(1f, 1f, 1f);
                    be.DirectionalLight0.Enabled = true;
                    be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                    be.DirectionalLight0.DiffuseColor = new Vector3(0.9f, 0.9f, 0.9f);
                    be.DirectionalLight1.Enabled = false;
                    be.DirectionalLight1.Direction = new Vector3(0, -1.0f, 0);
                    be.DirectionalLight1.DiffuseColor = new Vector3(0.2f, 0.2f, 0.2f);
                }
                mesh.Draw();
                mesh = this.machineModel.Meshes[1];
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.View = Game1.camera.ViewMatrix;
                    be.Projection = Game1.camera.ProjectionMatrix;
                    be.World = Matrix.CreateScale(1f);
                    be.LightingEnabled = true;
                    be.AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);
                    be.DiffuseColor = new Vector3(1f, 1f, 1f);
                    be.DirectionalLight0.Enabled = true;
                    be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                    be.DirectionalLight0.DiffuseColor = new Vector3(0.9f, 0.9f, 0.9f);
                    be.DirectionalLight1.Enabled = false;
                    be.DirectionalLight1.Direction = new Vector3(0, -1.0f, 0);
                    be.DirectionalLight1.DiffuseColor = new Vector3(0.2f, 0.2f, 0.2f);
                }
                mesh.Draw();
                mesh = this.machineModel.Meshes[2];
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.View = Game1.camera.ViewMatrix;
                    be.Projection = Game1.camera.ProjectionMatrix;
                    be.World = Matrix.CreateScale(1f);
                    be.LightingEnabled = true;
                    be.AmbientLightColor = new Vector3(0.95f, 0.95f, 0.95f);
                    be.DiffuseColor = new Vector3(1f, 1f, 1f);
                }
                mesh.Draw();

                // Each arm model follows its physics body, shifted by 0.25 right and 0.9 up times
                // clawScale and tilted 0.32 rad, so the mesh lines up with the box shapes.
                for (int i = 0; i < numClaws; i++)
                {
                    foreach (ModelMesh m in clawModel.Meshes)
                    {
                        foreach (BasicEffect be in m.Effects)
                        {
                            be.View = Game1.camera.ViewMatrix;
                            be.Projection = Game1.camera.ProjectionMatrix;
                            be.World =
                                Matrix.CreateScale(0.06f * clawScale) *
                                Matrix.CreateRotationZ(0.32f) *
                                Matrix.CreateFromQuaternion(eClaws[i].Orientation) *
                                Matrix.CreateTranslation(eClaws[i].Position +
                                eClaws[i].OrientationMatrix.Right * 0.25f * clawScale +
                                eClaws[i].OrientationMatrix.Up * 0.9f * clawScale);
                            be.EnableDefaultLighting();
                            be.LightingEnabled = true;
                            be.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                            be.DiffuseColor = new Vector3(1f, 1f, 1f);
                            be.DirectionalLight0.Enabled = true;
                            be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                            be.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                        }
                        m.Draw();
                    }
                }

                foreach (ModelMesh m in clawCenterModel.Meshes)
                {

                    foreach (BasicEffect be in m.Effects)
                    {
                        be.View = Game1.camera.ViewMatrix;
                        be.Projection = Game1.camera.ProjectionMatrix;
                        be.World =
                            Matrix.CreateScale(0.15f * clawScale) *
                            Matrix.CreateFromQuaternion(eClawBase.Orientation) *
                            Matrix.CreateTranslation(eClawBase.Position + 
                            eClawBase.OrientationMatrix.Right * 0 +
                            eClawBase.OrientationMatrix.Down * 0.1f);
                        be.EnableDefaultLighting();
                        be.LightingEnabled = true;
                        be.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        be.DiffuseColor = new Vector3(1f, 1f, 1f);
                        be.DirectionalLight0.Enabled = true;
                        be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                        be.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }
                    m.Draw();
                }
                foreach (ModelMesh m in clawBaseModel.Meshes)
                {
                    foreach (BasicEffect be in m.Effects)
                    {
                        be.View = Game1.camera.ViewMatrix;
                        be.Projection = Game1.camera.ProjectionMatrix;
                        be.World =
                            Matrix.CreateScale(0.15f, 0.15f, 0.15f) *
                            Matrix.CreateFromQuaternion(eBase.Orientation) *
                            Matrix.CreateTranslation(eBase.Position +
                            eBase.OrientationMatrix.Right * -0.05f +
                            eBase.OrientationMatrix.Up * 0.8f);
                        be.EnableDefaultLighting();
                        be.LightingEnabled = true;
                        be.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        be.DiffuseColor = new Vector3(1f, 1f, 1f);
                        be.DirectionalLight0.Enabled = true;
                        be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                        be.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }
                    m.Draw();
                }
                // The two cylinder meshes form the gantry rails: one follows the base along X and
                // is fixed at Z = 0, the other follows Z and is fixed at X = 0.
                foreach (ModelMesh m in clawCylinder.Meshes)
                {
                    foreach (BasicEffect be in m.Effects)
                    {
                        be.View = Game1.camera.ViewMatrix;
                        be.Projection = Game1.camera.ProjectionMatrix;
                        be.World =
                            Matrix.CreateScale(0.79f) *
                            Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                            Matrix.CreateTranslation(new Vector3(
                            eBase.Position.X - 0.05f,
                            eBase.Position.Y + 1.7f,
                            0));
                        be.EnableDefaultLighting();
                        be.LightingEnabled = true;
                        be.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        be.DiffuseColor = new Vector3(1f, 1f, 1f);
                        be.DirectionalLight0.Enabled = true;
                        be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                        be.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }
                    m.Draw();
                }
                foreach (ModelMesh m in clawCylinder.Meshes)
                {
                    foreach (BasicEffect be in m.Effects)
                    {
                        be.View = Game1.camera.ViewMatrix;
                        be.Projection = Game1.camera.ProjectionMatrix;
                        be.World =
                            Matrix.CreateScale(1.25f) *
                            Matrix.CreateRotationX(MathHelper.ToRadians(90)) *
                            Matrix.CreateRotationY(MathHelper.ToRadians(90)) *
                            Matrix.CreateTranslation(new Vector3(0,
                            eBase.Position.Y + 1.7f,
                            eBase.Position.Z + 0.025f));
                        be.EnableDefaultLighting();
                        be.LightingEnabled = true;
                        be.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        be.DiffuseColor = new Vector3(1f, 1f, 1f);
                        be.DirectionalLight0.Enabled = true;
                        be.DirectionalLight0.Direction = new Vector3(0.0f, -0.7f, -1);
                        be.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }
                    m.Draw();
                }
                #endregion

            }
        }

        #endregion
    }
}
