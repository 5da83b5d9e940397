/*
 * Runs one space-themed claw machine. It builds a physics case with a chute hole, invisible doors
 * and push fields, then spawns drifting prizes. It moves a claw that hangs by a rope constraint
 * from a servo-driven carriage through a drop, close, lift, return and release cycle. Update is
 * the per-frame state machine: steering moves the servo goal vTargetPos, and a chain of phase
 * flags sharing one delay accumulator orders each turn. The collision handlers feed results back
 * through didClawHit, prizesWon, gameWon and the black-hole fields, finding prizes by the index
 * stored in each collision Tag. DrawScore, DrawTimer and DrawCredits fill render targets that Draw
 * maps onto quads on the back wall, and Dispose replaces the shared physics space.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using BEPUphysics;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.PositionUpdating;
using BEPUphysics.Settings;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.SingleEntity;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Constraints.TwoEntity;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.Constraints.TwoEntity.JointLimits;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Collidables.Events;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.UpdateableSystems.ForceFields;

using BEPUphysicsDrawer;
using BEPUphysicsDrawer.Models;
using BEPUphysicsDrawer.Lines;

namespace ClawMachine
{
	/// <summary>
	/// Class that controls the game that takes place in the claw machine
	/// </summary>
	public class ClawSpace
	{
	    private ContentManager Content;
		/// <summary>
		/// Raised when prizesWon reaches numPrizes, in cPrizeHit or in cClawArmHit. While it or
		/// gameLost is true, Update ignores steering, rescue, grabbing and the countdown.
		/// </summary>
		public bool gameWon = false;
		/// <summary>
		/// Set by Update 2.5 s after a turn ends with no credits left, together with stopping the
		/// loops and starting the menu track.
		/// </summary>
		public bool gameLost = false;
		/// <summary>
		/// Latched as the claw opens at the end of a turn when credits is 0; from then on Update
		/// counts loseDelay up every frame.
		/// </summary>
		private bool outOfCredits = false;
		private float loseDelay = 0f;
		/// <summary>
		/// Seconds during which touching a black hole plays no sound. cClawArmLostHole sets it to
		/// 0.5, and Update counts it down and floors it at exactly 0, which is the value the sound
		/// checks test for.
		/// </summary>
		private float blackHoleSoundCooldown = 0f;

        // Machine Variables
        bool useTimer = true;
        bool useCredits = true;

        /// <summary>
        /// Range for the upright spring's CorrectionFactor. During a drop it eases toward minUp so
        /// the hanging claw can swing, and during the lift and return legs it is pulled back toward
        /// maxUp.
        /// </summary>
        float maxUp = 250f, minUp = 1.0f;
		/// <summary>
		/// These defaults stay in force only when Game1.machine3ClawType is outside 1 to 5, because
		/// ResetClaw overwrites numClaws and the grip settings for those types. clawSegments picks
		/// the two-box arm; the three-box branch uses fixed sizes that ignore clawScale.
		/// </summary>
		int numClaws = 5;
		int clawSegments = 2;

        float clawBaseHeight = 1f;
		/// <summary>
		/// clawScale sizes the arm boxes and hinge offsets, the drawn arm and hub models, and,
		/// through machineBuffer, the area the carriage may reach. clawThickness widens only the
		/// two-segment arm boxes.
		/// </summary>
		float clawScale = 2f, clawThickness = 2f;
        /// <summary>
        /// Hinge goals are in radians: clawOpenAngle opens, clawCloseAngle closes. clawGrabSoftness
        /// divides the hinge springs, clawCloseSpeed caps hinge speed, clawMoveSpeed scales
        /// steering, clawReturnSpeed is the fixed stick value on the way home, clawDropSpeed and
        /// clawLiftSpeed are rope length change per second, and clawMaxDropTime ends a drop after
        /// that many seconds.
        /// </summary>
        float clawOpenAngle = 0.3f, clawCloseAngle = -0.7f, clawGrabSoftness = 8000f, clawCloseSpeed = 10f, clawMoveSpeed = 10f, 
            clawReturnSpeed = 0.65f, clawDropSpeed = 5f, clawMaxDropTime = 2f, clawLiftSpeed = 3f;
        /// <summary>
        /// Case geometry in world units. The interior spans x and z from -15 to 15, the floor top
        /// sits at y 8 and the ceiling at 8 + 13 = 21, and machineChuteSize is the side of the
        /// square hole in the front-left corner. ResetClaw recomputes machineBuffer from clawScale,
        /// so 3.35 only feeds the first bounds in the constructor.
        /// </summary>
        float machineWidth = 30f, machineLength = 30f, machineBaseHeight = 8f, machineCaseHeight = 13f, machineThickness = 0.5f, machineBuffer = 3.35f,  
            machineChuteSize = 9f, machineChuteHeight = 3.2f;
        /// <summary>
        /// numPrizes is overwritten to 30 by the constructor. numSuns and numBlackHoles only decide
        /// when the special batch starts; the batch itself adds three suns and three black holes by
        /// fixed code.
        /// </summary>
        public int numPrizes = 65, numSuns = 3, numBlackHoles = 3;
		/// <summary>
		/// Cleared when the special batch is added; the sun and black-hole tracking in Update waits
		/// for it.
		/// </summary>
		public bool addingPrizes = true;

        /// <summary>
        /// Credits left. A turn takes one when the carriage first moves, except in credit mode 3,
        /// and a turn can only start while this is above 0.
        /// </summary>
        public int credits = 50;
        /// <summary>
        /// iTimer is the rounded countdown and lastITimer its value on the previous frame;
        /// comparing the two makes each tick sound and the time-out happen on a single frame.
        /// </summary>
        int iTimer = 15, lastITimer = 15;
        /// <summary>
        /// Starting at 15.4 makes the rounded display begin on 15: Math.Round gives 15 until timer
        /// reaches 14.5, which rounds to even, 14.
        /// </summary>
        float timerStart = 15.4f;
        float timer = 15.4f;
        bool timerEnabled = true;

        /// <summary>
        /// Carriage travel box. Min and max share the same Y, 20.5, so clamping vTargetPos against
        /// them also pins the goal's height there.
        /// </summary>
        Vector3 vBaseMinPos;
        Vector3 vBaseMaxPos;
        /// <summary>
        /// vTargetPos is the servo goal for the carriage. vStartPos is the start corner over the
        /// chute, and the first-move test measures from it.
        /// </summary>
        Vector3 vTargetPos;
        Vector3 vStartPos;
        Vector3 vLastTargetPos;

        /// <summary>
        /// White at 5% alpha, used for the faint "00" drawn under each counter so unlit digits
        /// still show.
        /// </summary>
        Color ledbg = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0.05f);

        // collider objects
        public Box eBase;
        /// <summary>
        /// eClawBase is the hub the arms hinge on, hung from the carriage eBase by the distance
        /// limit dRope. mBase moves the carriage and aBase holds it level. lRope draws the rope
        /// between dRope's anchors.
        /// </summary>
        Cylinder eClawBase;
        CompoundBody[] eClaws;
        RevoluteJoint[] jClaws;
        SingleEntityLinearMotor mBase;
        SingleEntityAngularMotor aBase;
        DistanceLimit dRope;
        Line lRope;
        /// <summary>
        /// Keeps the hub upright; Update eases its CorrectionFactor between minUp and maxUp.
        /// </summary>
        UprightSpring up;
        /// <summary>
        /// clawDropTimer ends a drop at clawMaxDropTime, clawLeftTimer and clawBackTimer cap each
        /// return leg at 6 s, and delay is the one accumulator shared by every delay phase, each
        /// resetting it as it starts.
        /// </summary>
        float clawDropTimer = 0f, clawLeftTimer = 0f, clawBackTimer = 0f, delay = 0f;
        /// <summary>
        /// Phase flags of the turn cycle. canClawHit opens the window in which the hub's contacts
        /// count, and cClawHit sets didClawHit only inside that window.
        /// </summary>
        bool hasMoved = false, canControl = false, isDropping = false,  isLifting = false, isMovingLeft = false, isMovingBack = false,  canClawHit = false, didClawHit = false, hasOpened = false, isWaitingToDrop = false;
        /// <summary>
        /// Delay phases: doDelay1 leads straight into doDelay1b, whose done flag starts the lift;
        /// doneDelay2 starts the return and doneDelay3 ends the turn. Those three done flags are
        /// consumed later in the same Update call that raises them.
        /// </summary>
        bool doDelay1 = false, doDelay1b = false, doDelay2 = false, doDelay3 = false, doDelay4 = false;
        bool doneDelay1 = false, doneDelay1b = false, doneDelay2 = false, doneDelay3 = false, doneDelay4 = false;

        /// <summary>
        /// When true, ResetClaw also hands the carriage, hub and arm bodies to Game1.drawer for
        /// debug display.
        /// </summary>
        public bool showBepuClaw = false;
        /// <summary>
        /// Case boxes created without mass, so contacts do not move them. Most are 25 thick and lie
        /// fully outside the 30 by 30 interior. The two ChuteBlock boxes are thin invisible doors
        /// above the chute lip, placed in cgBlocker.
        /// </summary>
        Box eLeft, eRight, eFront, eBack, eTop, eRoof, eBackLeftCorner, eBackRightCorner, eFrontLeftCorner, eFrontRightCorner, eFloor1, eFloor2, eChuteBack, eChuteRight, 
            eLeftBase, eRightBase, eFrontBase, eBackBase, eChuteBlockBack, eChuteBlockRight;
        /// <summary>
        /// Box inside the chute hole tagged "chute"; a prize that touches it is scored by
        /// cPrizeHit.
        /// </summary>
        Box dChute;
        /// <summary>
        /// ps pushes prizes down the chute column, and ps2 pushes them down from under the ceiling.
        /// pBlocker1 and pBlocker2 push them back from the chute openings, and the four edge fields
        /// push them in from the walls.
        /// </summary>
        PushField ps, ps2, pBlocker1, pBlocker2, pFront, pBack, pLeft, pRight;
        bool showBepuContainer = false;


        // Sound Variables
        SoundEffect sCredit, sDrop, sWin, sClose, sOpen, sRaise, sTick, sTimeUp, sExplode, sBlackhole, sError, sAmbient, sLoop1, sLoop2, sLoop3;
		public SoundEffectInstance siAmbient, siLoop1, siLoop2, siLoop3, siError;

        // Machine Meshes
        Model clawModel, clawCenterModel, clawBaseModel, clawCylinder, machineModel;
        BasicEffect machineEffect;

        // Claw Prize Simulation
        public CompoundBody[] eBoxes;
		/// <summary>
		/// Parallel to eBoxes and indexed the same way; all three slots are nulled when that prize
		/// is scored.
		/// </summary>
		UprightSpring[] pUp;
		DisplayEntityModel[] boxModels;
        Model prize01, prize02, prize03, prize04, prize05, prize06, prize07, prize08, prize09, sun, blackhole;
		/// <summary>
		/// totalPrizes and currentPrizes both count AddPrize calls from 0, so they stay equal.
		/// prizesWon counts scored prizes, exploded suns included, and the game is won when it
		/// equals numPrizes.
		/// </summary>
		public int totalPrizes = 0;
		public int prizesWon = 0;
        /// <summary>
        /// Grows by ten times the frame time; see the spawn step in Update for the resulting rate.
        /// </summary>
        float prizeDelay = 0f;
		int currentPrizes = 0;
        int activeCount = 0;

        /// <summary>
        /// Set when the last special prize is added and cleared again later in that same Update
        /// call, which is where control is first granted.
        /// </summary>
        public bool settlingPrizes = false;

        // Basic Score And Timer Vars
        RenderTarget2D rtScore, rtTimer, rtCredits;
        /// <summary>
        /// One quad per counter, each textured in Draw with the matching render target.
        /// </summary>
        Quad qScore, qTimer, qCredits;

        /// <summary>
        /// cgClaw never pairs with itself, passes through cgBlocker without response, and cgPrize
        /// meets cgBlocker normally only between turns. cgChute marks the scoring box.
        /// </summary>
        public CollisionGroup cgClaw, cgPrize, cgChute, cgBlocker, cgRoof;

		/// <summary>
		/// True from the first carriage move of a turn until the grab or the time-out. The grab
		/// requires it, so without a credit to start a turn the claw can be steered but not
		/// dropped.
		/// </summary>
		bool timerRunning = false;

		/// <summary>
		/// Smoothed steering input per axis in stick units. While control is off, Update writes
		/// fixed return speeds into mx and mz instead.
		/// </summary>
		float mx, my, mz;

        /// <summary>
        /// exSun1 to exSun3 follow the three suns and fire when an arm touches one. The three
        /// gravitational fields follow the black holes and run only while an arm is touching them.
        /// </summary>
        Explosion explosion, explosion2, explosion3, exSun1, exSun2, exSun3;
        GravitationalField gBlackHole1, gBlackHole2, gBlackHole3;
        Random r;

        int fcounter;
        int rn, rn2;

        /// <summary>
        /// Round-robin index for the escape check, advanced one slot per frame.
        /// </summary>
        int cCounter = 0, cCounter2 = 0;

        BasicEffect effect;
        SamplerState ss;

		// Constructor
		// - Game space initilization
        public ClawSpace(ContentManager content, GraphicsDevice graphics, bool UseTimer, bool UseCredits, int ClawType)
		{
			// This overrides the field's initial value before the prize arrays are sized
			// below. With 3 suns and 3 black holes, indices 0–23 are ordinary prizes, 24–26 are
			// suns and 27–29 are black holes. The handlers find the special bodies by the offsets
			// numPrizes-6 through numPrizes-1, so numPrizes must equal the array length.
			numPrizes = 30;

            Content = content;

            useTimer = UseTimer;
            useCredits = UseCredits;

			// Each target is 169 by 150 pixels, the same width and height the quads are built with
			// below.
			rtScore = new RenderTarget2D(graphics, 169, 150, false, SurfaceFormat.Color, DepthFormat.None);
			rtTimer = new RenderTarget2D(graphics, 169, 150, false, SurfaceFormat.Color, DepthFormat.None);
			rtCredits = new RenderTarget2D(graphics, 169, 150, false, SurfaceFormat.Color, DepthFormat.None);
			qScore = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);
			qTimer = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);
			qCredits = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169f, 150f);

            // Load Sound Objects
            sCredit = Content.Load<SoundEffect>("sounds\\coin3");
            sDrop = Content.Load<SoundEffect>("sounds\\pulse3");
            sWin = Content.Load<SoundEffect>("sounds\\ping1");
            sRaise = Content.Load<SoundEffect>("sounds\\lift1");
            sOpen = Content.Load<SoundEffect>("sounds\\ui_clicks12");
            sClose = Content.Load<SoundEffect>("sounds\\ui_clicks12");
            sExplode = Content.Load<SoundEffect>("sounds\\spaceexplosion4");
            sBlackhole = Content.Load<SoundEffect>("sounds\\pulse1");
            sTick = Content.Load<SoundEffect>("sounds\\uierror1");
            sTimeUp = Content.Load<SoundEffect>("sounds\\ui_misc21");
            sAmbient = content.Load<SoundEffect>("sounds\\space_ambience1b");
            // Looped sounds are kept as instances so they can be stopped, panned and switched
            // later; one-shot effects play straight from their SoundEffect.
            siAmbient = sAmbient.CreateInstance();
            siAmbient.IsLooped = true;
            siAmbient.Volume = 0.25f;

            sError = content.Load<SoundEffect>("sounds\\ui_misc05");
            siError = sError.CreateInstance();
            siError.IsLooped = true;
            siError.Volume = 0.5f;

            sLoop1 = content.Load<SoundEffect>("sounds\\space_loop2");
            siLoop1 = sLoop1.CreateInstance();
            siLoop1.IsLooped = true;
            siLoop1.Volume = 0.86f;

            sLoop2 = content.Load<SoundEffect>("sounds\\space_loop3");
            siLoop2 = sLoop2.CreateInstance();
            siLoop2.IsLooped = true;
            siLoop2.Volume = 0.5f;

            sLoop3 = content.Load<SoundEffect>("sounds\\space_loop9");
            siLoop3 = sLoop3.CreateInstance();
            siLoop3.IsLooped = true;
            siLoop3.Volume = 0.7f;

            // Display Effect
            effect = new BasicEffect(graphics);
            effect.PreferPerPixelLighting = true;
            effect.AmbientLightColor = Vector3.One;
            effect.DiffuseColor = Vector3.One;
            effect.World = Matrix.Identity;

            // Collision Groups
            cgClaw = new CollisionGroup();
            cgBlocker = new CollisionGroup();
            cgChute = new CollisionGroup();
            cgPrize = new CollisionGroup();
            cgRoof = new CollisionGroup();

            // With the initial buffer 3.35 this gives a travel box of x and z from -11.65 to 11.65
            // at y 20.5; ResetClaw recomputes all five vectors from clawScale a few lines later.
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, -machineLength / 2f + machineBuffer);
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, machineLength / 2f - machineBuffer);
            vTargetPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight, machineLength / 2f - machineBuffer);
            vStartPos = vTargetPos;
            vLastTargetPos = vTargetPos;

			prizesWon = 0;

            // Machine Drawer
            machineEffect = new BasicEffect(graphics);
            machineEffect.EnableDefaultLighting();
            machineEffect.PreferPerPixelLighting = true;
            machineEffect.AmbientLightColor = Vector3.One;
            machineEffect.DiffuseColor = Vector3.One;
            machineEffect.World = Matrix.Identity * Matrix.CreateTranslation(0f, 10f, 0f);

            // Physics Engine Space Settings
            Game1.space.Solver.IterationLimit = 5;
            Game1.space.DeactivationManager.LowVelocityTimeMinimum = 1000;
            Game1.space.DeactivationManager.VelocityLowerLimit = 0.001f;

            //Make the physics simulation more accurate by lowering the default collision feature marigin, otherwise small features will be missed.
            CollisionDetectionSettings.AllowedPenetration = 0;
            // Both are static settings, so they also hold for the fresh space that Dispose
            // creates.
            CollisionDetectionSettings.DefaultMargin = 0;

            //Use continuous position updating by default.
            MotionSettings.DefaultPositionUpdateMode = PositionUpdateMode.Continuous;

            // Machine Meshes
            machineModel = content.Load<Model>("models\\space\\space_machine2");
            clawModel = content.Load<Model>("models\\claw\\claw_arm");
            clawCenterModel = content.Load<Model>("models\\claw\\claw_center");
            clawBaseModel = content.Load<Model>("models\\claw\\claw_base");
            clawCylinder = content.Load<Model>("models\\claw\\cylinder");

            // Setup Rope Drawer
            lRope = new Line(Color.Black, Color.Black, Game1.ConstraintDrawer);
            
            // Create Claw Mechanism
            ResetClaw();

            // Create Machine Container
            float wallThicknessScale = 50f;

            // Walls are 0.5 * 50 = 25 thick. eBack's centre is at z -15 - 12.5 = -27.5, so its
            // inner face lies exactly on z -15. The four case walls span y 8 to 21, above the thin
            // base walls.
            eBack = new Box(new Vector3(0f, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2f, -machineLength / 2f - machineThickness * wallThicknessScale / 2f), machineWidth, machineCaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eBack);
            if (showBepuContainer) Game1.drawer.Add(eBack, 6);

            eLeft = new Box(new Vector3(-machineWidth / 2f - machineThickness * wallThicknessScale / 2f, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2f, 0f), machineThickness * wallThicknessScale, machineCaseHeight, machineLength);
            Game1.space.Add(eLeft);

            eRight = new Box(new Vector3(machineWidth / 2f + machineThickness * wallThicknessScale / 2f, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2f, 0f), machineThickness * wallThicknessScale, machineCaseHeight, machineLength);
            Game1.space.Add(eRight);

            eFront = new Box(new Vector3(0f, machineBaseHeight + machineCaseHeight - machineCaseHeight / 2f, machineLength / 2f + machineThickness * wallThicknessScale / 2f), machineWidth, machineCaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eFront);

            // The corner blocks fill the square gaps the thick walls leave diagonally outside each
            // corner, running from y 0 to 21 (centre 10.5, height 21).
            eBackLeftCorner = new Box(new Vector3(-machineWidth / 2f - machineThickness * wallThicknessScale / 2f, (machineBaseHeight + machineCaseHeight) / 2f, -machineLength / 2f - machineThickness * wallThicknessScale / 2f), machineThickness * wallThicknessScale, machineCaseHeight + machineBaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eBackLeftCorner);
            if (showBepuContainer) Game1.drawer.Add(eBackLeftCorner, 4);

            eBackRightCorner = new Box(new Vector3(machineWidth / 2f + machineThickness * wallThicknessScale / 2f, (machineBaseHeight + machineCaseHeight) / 2f, -machineLength / 2f - machineThickness * wallThicknessScale / 2f), machineThickness * wallThicknessScale, machineCaseHeight + machineBaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eBackRightCorner);
            if (showBepuContainer) Game1.drawer.Add(eBackRightCorner, 4);

            eFrontLeftCorner = new Box(new Vector3(-machineWidth / 2f - machineThickness * wallThicknessScale / 2f, (machineBaseHeight + machineCaseHeight) / 2f, machineLength / 2f + machineThickness * wallThicknessScale / 2f), machineThickness * wallThicknessScale, machineCaseHeight + machineBaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eFrontLeftCorner);
            if (showBepuContainer) Game1.drawer.Add(eFrontLeftCorner, 4);

            eFrontRightCorner = new Box(new Vector3(machineWidth / 2f + machineThickness * wallThicknessScale / 2f, (machineBaseHeight + machineCaseHeight) / 2f, machineLength / 2f + machineThickness * wallThicknessScale / 2f), machineThickness * wallThicknessScale, machineCaseHeight + machineBaseHeight, machineThickness * wallThicknessScale);
            Game1.space.Add(eFrontRightCorner);
            if (showBepuContainer) Game1.drawer.Add(eFrontRightCorner, 4);

            int floorDrawGroup = 0;
            // Floor 1 covers the full width over z -15 to 6, with its top at y 8. Floor 2 covers z
            // 6 to 15 but only x -6 to 15, so the square x -15 to -6, z 6 to 15 is left open as
            // the chute hole.
            eFloor1 = new Box(new Vector3(0f, machineBaseHeight - machineThickness * wallThicknessScale / 2f, -machineLength / 2f + (machineLength - machineChuteSize) / 2f), machineWidth, machineThickness * wallThicknessScale, machineLength - machineChuteSize);
            Game1.space.Add(eFloor1);
            if (showBepuContainer) Game1.drawer.Add(eFloor1, floorDrawGroup);

            eFloor2 = new Box(new Vector3(machineChuteSize / 2f, machineBaseHeight - machineThickness * wallThicknessScale / 2f, eFloor1.Position.Z + eFloor1.Length / 2f + machineChuteSize / 2f), machineWidth - machineChuteSize, machineThickness * wallThicknessScale, machineChuteSize);
            Game1.space.Add(eFloor2);
            if (showBepuContainer) Game1.drawer.Add(eFloor2, floorDrawGroup);

            // Back wall of the chute along z 6. Tracing its centre: eFloor1 at (0, -4.5, -4.5)
            // plus (-10.5, -2.4, 10.5) plus about 12.35 up gives (-10.5, 5.45, 6). With height
            // 11.2, its top is near y 11, about a chute height above the floor, forming the lip.
            eChuteBack = new Box(eFloor1.Position + new Vector3(-eFloor1.HalfWidth + machineChuteSize / 2f, -machineBaseHeight / 2f + machineChuteHeight/2f, eFloor1.HalfLength) + Vector3.Up * wallThicknessScale / 4.05f, machineChuteSize, machineBaseHeight + machineChuteHeight, machineThickness);
            Game1.space.Add(eChuteBack);
            if (showBepuContainer) Game1.drawer.Add(eChuteBack, floorDrawGroup);

            // Thin right wall of the chute at x about -6.1, as tall as the back wall and running
            // the depth of the hole.
            eChuteRight = new Box(eFloor2.Position + new Vector3(-eFloor2.HalfWidth - machineThickness / 4f, -machineBaseHeight / 2f + machineChuteHeight / 2f, 0f) + Vector3.Up * wallThicknessScale / 4.05f, machineThickness / 2f, machineBaseHeight + machineChuteHeight, eFloor2.Length - machineThickness / 2f);
            Game1.space.Add(eChuteRight);
            if (showBepuContainer) Game1.drawer.Add(eChuteRight, floorDrawGroup);

            // Invisible door above the lip. Its centre is at y 8 + 6.5 + 1.6 = 16.1 and its height
            // is 10.3, so it runs from about y 11 to just past the ceiling.
            eChuteBlockBack = new Box(new Vector3(eChuteBack.Position.X, machineBaseHeight + machineCaseHeight / 2f + machineChuteHeight / 2f, eChuteBack.Position.Z), machineChuteSize, machineCaseHeight - machineChuteHeight + machineThickness, machineThickness / 2f);
            eChuteBlockBack.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockBack);

            eChuteBlockRight = new Box(new Vector3(eChuteRight.Position.X, machineBaseHeight + machineCaseHeight / 2f + machineChuteHeight / 2f, eChuteRight.Position.Z), machineThickness / 2f, machineCaseHeight - machineChuteHeight + machineThickness, machineChuteSize);
            eChuteBlockRight.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockRight);

            // Claw parts produce contacts with the doors but get no response, so the claw can
            // carry a prize over the chute. Prizes start blocked; Update switches prize-door
            // contacts to NoSolver at a turn's first move and back to Normal when the turn ends.
            CollisionGroup.DefineCollisionRule(cgClaw, cgBlocker, CollisionRule.NoSolver);
            CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.Normal);

            // Base walls are 0.5 thick and enclose y 0 to 8 under the floor; the centre height
            // works out to 8 + 13 - 13 - 4 = 4.
            eBackBase = new Box(new Vector3(0f, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2f, -machineLength / 2f - machineThickness / 2f), machineWidth, machineBaseHeight, machineThickness);
            Game1.space.Add(eBackBase);
            if (showBepuContainer) Game1.drawer.Add(eBackBase, 6);

            eLeftBase = new Box(new Vector3(-machineWidth / 2f - machineThickness / 2f, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2f, 0f), machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eLeftBase);
            if (showBepuContainer) Game1.drawer.Add(eLeftBase, 6);

            eRightBase = new Box(new Vector3(machineWidth / 2f + machineThickness / 2f, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2f, 0f), machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eRightBase);
            if (showBepuContainer) Game1.drawer.Add(eRightBase, 6);

            eFrontBase = new Box(new Vector3(0f, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2f, machineLength / 2f + machineThickness / 2f), machineWidth, machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontBase);
            if (showBepuContainer) Game1.drawer.Add(eFrontBase, 6);

            // The lid's centre is 12.5 above y 21, so its underside is the ceiling. At 30 + 50 =
            // 80 on each side, it also covers the thick side walls.
            eTop = new Box(Vector3.Up * (machineBaseHeight + machineCaseHeight + machineThickness * wallThicknessScale / 2f), machineWidth + machineThickness * wallThicknessScale * 2f, machineThickness * wallThicknessScale, machineLength + machineThickness * 2f * wallThicknessScale);
            Game1.space.Add(eTop);
            if (showBepuContainer) Game1.drawer.Add(eTop, 6);

            // Create Prize Chute Drop Area
            dChute = new Box(eChuteBack.Position + Vector3.Backward * eChuteRight.HalfLength + Vector3.Down * machineChuteHeight * 1f, eChuteBack.Width - machineThickness * 2f, machineBaseHeight / 2f, eChuteRight.Length - (machineThickness));
            // cPrizeHit matches this exact string. Prize tags are their index numbers, so no prize
            // carries it.
            dChute.CollisionInformation.Tag = "chute";
            // cClawHit also counts a touch on this group, so a drop that reaches the chute box
            // ends the same way as one that hits a prize.
            dChute.CollisionInformation.CollisionRules.Group = cgChute;
            Game1.space.Add(dChute);

            // Create Blocker Doors To Prevent Prizes From Falling Into Chute Until Wanted
            BoundingBoxForceFieldShape bbfs = new BoundingBoxForceFieldShape(eChuteBlockBack.CollisionInformation.BoundingBox);
            pBlocker1 = new PushField(bbfs, Vector3.Forward*10f, 10f, cgPrize);
            Game1.space.Add(pBlocker1);

            bbfs = new BoundingBoxForceFieldShape(eChuteBlockRight.CollisionInformation.BoundingBox);
            pBlocker2 = new PushField(bbfs, Vector3.Right * 10f, 10f, cgPrize);
            Game1.space.Add(pBlocker2);

            // Add Edge Fields
            eFront.Position += Vector3.Forward * 3f;
            bbfs = new BoundingBoxForceFieldShape(eFront.CollisionInformation.BoundingBox);
            eFront.Position -= Vector3.Forward * 3f;
            pFront = new PushField(bbfs, Vector3.Forward, 2f, cgPrize);
            Game1.space.Add(pFront);

            eBack.Position += Vector3.Backward * 3f;
            bbfs = new BoundingBoxForceFieldShape(eBack.CollisionInformation.BoundingBox);
            eBack.Position -= Vector3.Backward * 3f;
            pBack = new PushField(bbfs, Vector3.Backward, 2f, cgPrize);
            Game1.space.Add(pBack);

            eLeft.Position += Vector3.Right*3f;
            bbfs = new BoundingBoxForceFieldShape(eLeft.CollisionInformation.BoundingBox);
            eLeft.Position -= Vector3.Right * 3f;
            pLeft = new PushField(bbfs, Vector3.Right, 2f, cgPrize);
            Game1.space.Add(pLeft);

            eRight.Position += Vector3.Left*3f;
            bbfs = new BoundingBoxForceFieldShape(eRight.CollisionInformation.BoundingBox);
            eRight.Position -= Vector3.Left * 3f;
            pRight = new PushField(bbfs, Vector3.Left, 2f, cgPrize);
            Game1.space.Add(pRight);

            // Add Slowdown Field In Chute
            Box b = new Box(eChuteBack.Position + Vector3.Backward * eChuteRight.Length / 2f + Vector3.Up * machineCaseHeight / 1.5f, machineChuteSize * 0.9f, machineCaseHeight + machineBaseHeight, machineChuteSize * 0.9f);
            // The temporary box only supplies a bounding box for the field and is removed right
            // away, so it never takes part in a step. The field covers the chute column from about
            // y 3.6 to 24.6 and pushes prizes down it.
            Game1.space.Add(b);
            bbfs = new BoundingBoxForceFieldShape(b.CollisionInformation.BoundingBox);
            ps = new PushField(bbfs, Vector3.Down * 10f, 10f, cgPrize);
            Game1.space.Add(ps);
            Game1.space.Remove(b);

            // Add Slowdown Field Above Chute
            b = new Box(eTop.Position + Vector3.Down * (machineThickness * wallThicknessScale / 2f + 2f), machineWidth, 4f, machineLength);
            // Same technique for a slab 4 tall under the ceiling: the lid's centre 33.5 minus 14.5
            // puts it at y 19, spanning y 17 to 21, and its field pushes prizes down off the
            // ceiling.
            Game1.space.Add(b);
            bbfs = new BoundingBoxForceFieldShape(b.CollisionInformation.BoundingBox);
            ps2 = new PushField(bbfs, Vector3.Down, 2f, cgPrize);
            Game1.space.Add(ps2);
            Game1.space.Remove(b);

            // Load Prizes
            prize01 = Content.Load<Model>("models\\space\\2012da14");
            prize02 = Content.Load<Model>("models\\space\\dark_fighter_6");
            prize03 = Content.Load<Model>("models\\space\\earth");
            prize04 = Content.Load<Model>("models\\space\\mars");
            prize05 = Content.Load<Model>("models\\space\\new\\satellite1");
            prize06 = Content.Load<Model>("models\\space\\wasphunter");
            prize07 = Content.Load<Model>("models\\space\\new\\ufo1");
            prize08 = Content.Load<Model>("models\\space\\new\\capsule");
            prize09 = Content.Load<Model>("models\\space\\new\\alien1");

            sun = Content.Load<Model>("models\\space\\sun");
            blackhole = Content.Load<Model>("models\\space\\blackhole");

            // Random
            r = new Random();

            // Physics Object Space
            boxModels = new DisplayEntityModel[numPrizes];
            pUp = new UprightSpring[numPrizes];
            eBoxes = new CompoundBody[numPrizes];
            currentPrizes = 0;

            // Create Prize Explosion Logic
            explosion = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Forward * vBaseMaxPos.Z + Vector3.Right * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);
            explosion2 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Backward * vBaseMaxPos.Z + Vector3.Right * (vBaseMaxPos.X / 2f), 1f, 8f, cgPrize, Game1.space);
            explosion3 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Forward * (vBaseMaxPos.Z / 2f) + Vector3.Left * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);

            // Set Game Camera Position
            Game1.camera.Position = Vector3.Backward * 40f + Vector3.Right * 0f + Vector3.Up * 11f;

            // Start Default Zone Music
			if(siAmbient.State != SoundState.Playing && Game1.playMusic) siAmbient.Play();
		}

        /// <summary>
        /// Method adds a prize of a specific type to the ClawSpace logic
        /// </summary>
        /// <param name="i">Prize Position</param>
        /// <param name="prizeType">Prize Type</param>
        private void AddPrize(int i, int prizeType)
        {
            // Get Random Position For Prize Initial
            float prizeMass = 0.1f;
            // prizeMass applies to every type except black holes, which get half of it. size is
            // replaced per type and also scales the drawn model.
            float size = 2f;

            // Prizes spawn in one of two rectangles that together cover the floor except the chute
            // corner. spawnSide = 0 keeps Z at least 9 short of the front limit. spawnSide = 1 keeps
            // X at least 9 past the left limit. r.Next's upper bound is exclusive. The height is 21
            // minus 7–9.
            int spawnSide = r.Next(0, 2);
            Vector3 pos = Vector3.Zero;
            // For claw type 4 the travel limits of about ±11.485 truncate to ±11. Side 0 then
            // gives x -11 to 10 with z -11 to 1, and side 1 gives x -2 to 10 with z -11 to 10.
            // Nothing spawns over x -11 to -3, z 2 to 10, the corner above the chute.
            if (spawnSide == 0) pos = new Vector3(r.Next((int)vBaseMinPos.X, (int)vBaseMaxPos.X), machineBaseHeight + machineCaseHeight - r.Next(7, 10), r.Next((int)vBaseMinPos.Z, (int)(vBaseMaxPos.Z - machineChuteSize)));
            else pos = new Vector3(r.Next((int)(vBaseMinPos.X + machineChuteSize), (int)vBaseMaxPos.X), machineBaseHeight + machineCaseHeight - r.Next(7, 10), r.Next((int)vBaseMinPos.Z, (int)vBaseMaxPos.Z));

            // Each type builds a compound collision shape with a random scale in its own range.
            // Type 0, for example, gets size in [1, 2) and one box of 0.9 by 0.5 by 1.4 times that
            // size.
            if (prizeType == 0)
            {
                size = (float)r.NextDouble() * 1f + 1f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.9f * size, 0.5f * size, 1.4f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 1)
            {
                size = (float)r.NextDouble() * 1.5f + 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(1f * size, 0.2f * size, 1.75f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(2.25f * size, 0.2f * size, 0.5f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 2)
            {
                size = (float)r.NextDouble() * 1.5f + 1f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.6f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 3)
            {
                size = (float)r.NextDouble() * 1.5f + 1f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.6f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 4)
            {
                size = (float)r.NextDouble() * 1.5f + 1f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(1f * size, 0.7f * size, 1f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.Identity)), 1f));
                // The two leg boxes sit 0.7 * size below the body, one turned 90 degrees about Y,
                // forming a cross underneath.
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(2f * size, 0.3f * size, 0.45f * size), new RigidTransform(pos + Vector3.Down * 0.7f * size, Quaternion.CreateFromRotationMatrix(Matrix.Identity)), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(2f * size, 0.3f * size, 0.45f * size), new RigidTransform(pos + Vector3.Down * 0.7f * size, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY(MathHelper.ToRadians(90)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 5)
            {
                size = (float)r.NextDouble() * 2f + 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                // Two thin plates tilted plus and minus 45 degrees about Z, around a central box,
                // give the winged outline.
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f * size, 1f * size, 1.5f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(45)))), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f * size, 1f * size, 1.5f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-45)))), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.5f * size, 0.5f * size, 1.5f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 6)
            {
                size = (float)r.NextDouble() * 1.5f + 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.4f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(1.25f * size, 0.2f * size, 1.25f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.Identity)), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 7)
            {
                size = (float)r.NextDouble() * 2f + 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new CylinderShape(0.95f * size, 0.3f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                bLocalEntries.Add(new CompoundShapeEntry(new CylinderShape(1.35f * size, 0.2f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 8)
            {
                size = (float)r.NextDouble() * 2.5f + 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.45f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 9)
            {
                // Suns and black holes have fixed sizes: sphere radius 0.72 for a sun and 1.2 for
                // a black hole.
                size = 1.2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.6f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass);
            }
            else if (prizeType == 10)
            {
                size = 2f;
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();
                bLocalEntries.Add(new CompoundShapeEntry(new SphereShape(0.6f * size), new RigidTransform(pos, Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0)))), 1f));
                // Half the usual prize mass, 0.05.
                eBoxes[i] = new CompoundBody(bLocalEntries, prizeMass * 0.5f);
            }

            // Set Rotation
            eBoxes[i].Orientation = Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY((float)(r.NextDouble() * Math.PI * 2)));

            // Set Data And Events
            eBoxes[i].CollisionInformation.CollisionRules.Group = cgPrize;
            // The index is stored as a string. The handlers compare it with numbers converted to
            // strings and parse it back to reach the parallel arrays.
            eBoxes[i].CollisionInformation.Tag = i.ToString();
            // Each prize watches its own first contacts, so cPrizeHit can score it when it touches
            // the chute box.
            eBoxes[i].CollisionInformation.Events.InitialCollisionDetected += new InitialCollisionDetectedEventHandler<EntityCollidable>(cPrizeHit);         
            // Prizes ignore gravity and drift. Only the push fields, explosions, black-hole fields
            // and contacts move them.
            eBoxes[i].IsAffectedByGravity = false;
            Game1.space.Add(eBoxes[i]);

            // Set Models
            if (prizeType == 0)
            {
                // Each model is scaled with size and offset so it sits over its collision shape;
                // the factors differ per model.
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize01, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0f * size + Vector3.Forward * 0f * size);
            }
            else if (prizeType == 1)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize02, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * -0.1f * size + Vector3.Forward * 0f * size);
            }
            else if (prizeType == 2)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize03, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0f * size + Vector3.Forward * 0f * size);
            }
            else if (prizeType == 3)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize04, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0f * size + Vector3.Forward * 0f * size);
            }
            else if (prizeType == 4)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize05, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.35f) * Matrix.CreateTranslation(Vector3.Down * -0.35f * size + Vector3.Forward * 0.1f * size + Vector3.Right * 0.1f * size);
            }
            else if (prizeType == 5)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize06, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0.1f * size + Vector3.Left * 0.2f * size);
            }
            else if (prizeType == 6)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize07, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.35f) * Matrix.CreateTranslation(Vector3.Down * 0.42f * size + Vector3.Forward * 0f * size + Vector3.Right * 0f * size);
            }
            else if (prizeType == 7)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize08, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.2f) * Matrix.CreateTranslation(Vector3.Down * 0.8f * size + Vector3.Forward * 0f * size + Vector3.Right * 0f * size);
            }
            else if (prizeType == 8)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize09, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.35f) * Matrix.CreateTranslation(Vector3.Down * 0.1f * size + Vector3.Forward * 0f * size + Vector3.Right * 0f * size);
            }
            else if (prizeType == 9)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], sun, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0f * size + Vector3.Forward * 0f * size);
            }
            else if (prizeType == 10)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], blackhole, Game1.drawer);
                boxModels[i].LocalTransform *= Matrix.CreateScale(size * 0.15f) * Matrix.CreateTranslation(Vector3.Down * 0f * size + Vector3.Forward * 0f * size);
            }
            
            // Add Model
            Game1.drawer.Add(boxModels[i]);

            // Apply Random Acceleration
            eBoxes[totalPrizes].ApplyImpulse(eBoxes[totalPrizes].Position, Vector3.Transform(eBoxes[totalPrizes].OrientationMatrix.Backward, Matrix.CreateRotationY((float)r.NextDouble() * 1f - 0.5f)) * ((float)r.NextDouble() * 2.5f + 0.25f));
            // totalPrizes equals i here, since it and the caller's currentPrizes both count up
            // from 0 per call. The first impulse pushes the prize along its backward axis turned
            // up to half a radian either way, with strength 0.25 to 2.75. This second one, applied
            // 1.5 units behind the centre with a strength from -1 to 1, adds spin.
            eBoxes[totalPrizes].ApplyImpulse(eBoxes[totalPrizes].Position + eBoxes[totalPrizes].OrientationMatrix.Backward*1.5f, eBoxes[rn].OrientationMatrix.Left * ((float)r.NextDouble() * 2f - 1f));

            // Prize Now Exists
            totalPrizes++;
        }

        /// <summary>
        /// Method disposes the claw simulation to make way for a new one
        /// </summary>
        public void DisposeClaw()
        {
            // Deactivate All Claw Objects
            Game1.space.Remove(up);
            up = null;

            // Constraints leave the space before the bodies they connect: the spring and rope
            // here, each hinge just before its arm, and the two carriage motors before eBase.
            Game1.space.Remove(dRope);
            dRope = null;
            
            // Dispose Of Claw Objects
            for (int i = 0; i < numClaws; i++)
            {
                // numClaws still matches the array lengths here, because ResetClaw sets all three
                // together.
                Game1.space.Remove(jClaws[i]);
                Game1.space.Remove(eClaws[i]);
            }

            // Nulling the fields leaves nothing of the old claw for ResetClaw, which in Update is
            // called right after this.
            eClaws = null;
            jClaws = null;

            Game1.space.Remove(eClawBase);
            eClawBase = null;

            Game1.space.Remove(aBase);
            aBase = null;

            Game1.space.Remove(mBase);
            mBase = null;

            Game1.space.Remove(eBase);
            eBase = null;
        }

        /// <summary>
        /// Method creates an instance of the claw simulation
        /// </summary>
        public void ResetClaw()
        {
            // 1 Two Claws - 1.45f
            // 2 Three Claws - 1.1f
            // 3 Four Claws - 1.5f
            // 4 Five Claws - 1.9f
            // 5 Six Claws - 2.25f  

            if (Game1.machine3ClawType == 1)
            {
                // Each claw type sets the arm count and scale together with the grip settings. Any
                // other value of Game1.machine3ClawType keeps the previous values.
                numClaws = 2;
                clawScale = 1.45f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 2000f;
                clawCloseSpeed = 5f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine3ClawType == 2)
            {
                numClaws = 3;
                clawScale = 1.1f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine3ClawType == 3)
            {
                numClaws = 4;
                clawScale = 1.5f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine3ClawType == 4)
            {
                numClaws = 5;
                clawScale = 1.9f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000f;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine3ClawType == 5)
            {
                numClaws = 6;
                clawScale = 2.25f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 1000f;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }

            // Set New Machine Buffer
            machineBuffer = 1.85f*clawScale;

            // Modify Claw Area Based On Machine Buffer
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, -machineLength / 2f + machineBuffer);
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, machineLength / 2f - machineBuffer);
            vTargetPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight, machineLength / 2f - machineBuffer);
            vStartPos = vTargetPos;
            vLastTargetPos = vTargetPos;

            // Create Claw based on Settings
            float mass = 1f;

            // Create and Add Base of claw machine
            eBase = new Box(vTargetPos, clawBaseHeight, clawBaseHeight, clawBaseHeight, mass);
            eBase.CollisionInformation.CollisionRules.Group = cgClaw;
            Game1.space.Add(eBase);
            if (showBepuClaw) Game1.drawer.Add(eBase, 2);

            // Create Motor and add to claw base
            mBase = new SingleEntityLinearMotor(eBase, eBase.Position);
            // In servo mode the motor drives eBase toward its goal, which Update sets to
            // vTargetPos every frame.
            mBase.Settings.Mode = MotorMode.Servomechanism;
            Game1.space.Add(mBase);

            // Create angular motor and add to claw base
            aBase = new SingleEntityAngularMotor(eBase);
            // Holds the carriage at identity orientation, so the swinging claw cannot turn it.
            aBase.Settings.Mode = MotorMode.Servomechanism;
            aBase.Settings.Servo.Goal = Quaternion.Identity;
            Game1.space.Add(aBase);

            // Create and add claw claw base
            eClawBase = new Cylinder(vTargetPos + Vector3.Down * 2f, 0.5f, 0.3f, mass);
            // The hub starts 2 units under the carriage. Being always active, like the arms, it
            // cannot be put to sleep while hanging still between turns.
            eClawBase.ActivityInformation.IsAlwaysActive = true;
            eClawBase.CollisionInformation.CollisionRules.Group = cgClaw;
            // The hub's first contacts feed cClawHit, which lets a drop end early when the hub
            // meets a prize or the chute box.
            eClawBase.CollisionInformation.Events.InitialCollisionDetected += new InitialCollisionDetectedEventHandler<EntityCollidable>(cClawHit);
            Game1.space.Add(eClawBase);
            if (showBepuClaw) Game1.drawer.Add(eClawBase);

            // Create claw arms
            eClaws = new CompoundBody[numClaws];
            jClaws = new RevoluteJoint[numClaws];
            // Arms are spread evenly around the hub: 5 arms sit 72 degrees apart, 2 arms 180.
            float clawAngle = 360f / numClaws;

            for (int i = 0; i < numClaws; i++)
            {
                // Create claw arms
                List<CompoundShapeEntry> bLocalEntries = new List<CompoundShapeEntry>();

                // Two boxes per arm, each 1.2 * clawScale long. The upper one sits 0.75 out and
                // 0.6 down, tilted -30 degrees about Z; the lower one sits 1.54 down, tilted +30,
                // giving a bent finger. Both offsets are turned about Y by the arm's angle.
                if (clawSegments == 2)
                {
                    bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f * clawScale * clawThickness, 1.2f * clawScale, 0.1f * clawScale * clawThickness), new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f * clawScale, -0.6f * clawScale, 0f * clawScale), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-30)))), 1f));
                    bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f * clawScale * clawThickness, 1.2f * clawScale, 0.1f * clawScale * clawThickness), new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f * clawScale, -1.54f * clawScale, 0f * clawScale), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(30)))), 1f));
                }
                else if (clawSegments == 3)
                {
                    bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f, 1.2f, 0.1f), new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -0.6f, 0f), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-20)))), 1f));
                    bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f, 1.4f, 0.1f), new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -1.84f, 0f), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(15)))), 1f));
                    bLocalEntries.Add(new CompoundShapeEntry(new BoxShape(0.1f, 0.8f, 0.1f), new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -2.9f, 0f), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(40)))), 1f));
                }

                // Add Arms
                eClaws[i] = new CompoundBody(bLocalEntries, mass * 0.1f);
                // Each arm weighs a tenth of the hub or carriage.
                eClaws[i].ActivityInformation.IsAlwaysActive = true;
                eClaws[i].CollisionInformation.CollisionRules.Group = cgClaw;
                // Arm contacts drive the special prizes: touching a sun explodes it, and touching
                // or leaving a black hole switches its field on or off.
                eClaws[i].CollisionInformation.Events.InitialCollisionDetected += new InitialCollisionDetectedEventHandler<EntityCollidable>(cClawArmHit);
                eClaws[i].CollisionInformation.Events.CollisionEnded += new CollisionEndedEventHandler<EntityCollidable>(cClawArmLostHole);
                eClaws[i].Orientation *= Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i)));
                Game1.space.Add(eClaws[i]);
                if (showBepuClaw) Game1.drawer.Add(eClaws[i], 5);

                // Create Item To Connect Claw Arms To Base
                jClaws[i] = new RevoluteJoint(eClawBase, eClaws[i], eClawBase.Position + Vector3.Transform(new Vector3(-0.2f, -0.1f, 0f), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), eClaws[i].OrientationMatrix.Forward);
                // Each hinge sits 0.2 out and 0.1 down from the hub centre in the arm's direction
                // and turns about the arm's Forward axis. Its servo motor holds the arm at the
                // angle in Goal.
                jClaws[i].Motor.Settings.Mode = MotorMode.Servomechanism;
                jClaws[i].Motor.IsActive = true;
                Game1.space.Add(jClaws[i]);

                // Set Motor Settings
                jClaws[i].Motor.Settings.Servo.SpringSettings.StiffnessConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.SpringSettings.DampingConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.MaxCorrectiveVelocity = clawCloseSpeed;
            }

            // Create Rope
            dRope = new DistanceLimit(eBase, eClawBase, eBase.Position + Vector3.Down * 0.5f, eClawBase.Position + Vector3.Up * 0.25f, 0.1f, 0.1f);
            // The rope starts with both limits at 0.1, linking the carriage's underside to the
            // hub's top. Update lengthens and shortens MaximumLength to drop and lift, and the
            // spring is softened 500 times.
            dRope.SpringSettings.StiffnessConstant /= 5e2f;
            dRope.SpringSettings.DampingConstant /= 5e2f;
            Game1.space.Add(dRope);

            // Set Rope Rendering
            lRope.PositionA = dRope.WorldAnchorA;
            // Copies the world anchors now; Update refreshes them every frame.
            lRope.PositionB = dRope.WorldAnchorB;

            // Set Claw Up Spring
            up = new UprightSpring(eClawBase, Vector3.Up, -3, 3, maxUp);
            // Starts at the full correction maxUp, so the hub hangs upright until a drop loosens
            // it.
            Game1.space.Add(up);

            // Arms start open; Update opens and closes the claw only by changing these hinge
            // goals. The rule set after this loop keeps the carriage, hub and arms from ever
            // pairing with each other.
            for (int i = 0; i < numClaws; i++)
                jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;

            // Set Interactions
            CollisionGroup.DefineCollisionRule(cgClaw, cgClaw, CollisionRule.NoBroadPhase);
        }

        /// <summary>
        /// Method updates the Claw Space Update Logic change based on whether app is in certain state and if player is playing game
        /// </summary>
        /// <param name="dt">Delta Time</param>
        /// <param name="gps">Current Gamepad State</param>
        /// <param name="lastGPS">Last Gamepad State</param>
        public void Update(float dt, GamePadState gps, GamePadState lastGPS)
        {
            // Prize Creation
			if (currentPrizes < numPrizes)
			{
                // prizeDelay rises by 10 * dt, and a prize is added once it passes 0.1, so any
                // frame longer than 0.01 s adds one. At 60 fps, dt 0.0167 gives 0.167, and one
                // prize comes each frame.
                prizeDelay += dt*10;

				if (prizeDelay > 0.1f)
				{
					// The upper bound is exclusive, so only types 0 to 8 come from here; suns and
					// black holes are added by type below.
					int prizeType = r.Next(0, 9);
					AddPrize(currentPrizes, prizeType);

					prizeDelay = 0f;
					currentPrizes++;
				}

                // With 30 slots and 3 + 3 special prizes, this runs on the frame currentPrizes
                // becomes 24. It fills slots 24 to 29 and leaves currentPrizes at 30, which stops
                // all further spawning.
                if (currentPrizes == numPrizes - numSuns - numBlackHoles)
                {
                    AddPrize(currentPrizes, 9);
					// Each sun's explosion starts where the sun spawned. Update keeps moving it
					// onto the sun, and cClawArmHit fires it.
					exSun1 = new Explosion(eBoxes[currentPrizes].Position, 700, 100f, cgPrize, Game1.space);
                    currentPrizes++;

                    AddPrize(currentPrizes, 9);
					exSun2 = new Explosion(eBoxes[currentPrizes].Position, 700, 100f, cgPrize, Game1.space);
                    currentPrizes++;

                    AddPrize(currentPrizes, 9);
					exSun3 = new Explosion(eBoxes[currentPrizes].Position, 700, 100f, cgPrize, Game1.space);
                    currentPrizes++;

                    AddPrize(currentPrizes, 10);
                    // The sphere of radius 7 is added only to supply its 14-unit bounding box as
                    // the field's shape, then removed. The field starts dormant, with IsUpdating
                    // false, until an arm touches its black hole.
                    Sphere s = new Sphere(eBoxes[currentPrizes].Position, 7f);
                    Game1.space.Add(s);
                    BoundingBoxForceFieldShape bbfs = new BoundingBoxForceFieldShape(s.CollisionInformation.BoundingBox);
                    gBlackHole1 = new GravitationalField(bbfs, eBoxes[currentPrizes].Position, 300, 100f);
                    gBlackHole1.IsUpdating = false;
                    Game1.space.Remove(s);
                    Game1.space.Add(gBlackHole1);
                    currentPrizes++;
                    
                    AddPrize(currentPrizes, 10);
                    s = new Sphere(eBoxes[currentPrizes].Position, 7f);
                    Game1.space.Add(s);
                    bbfs = new BoundingBoxForceFieldShape(s.CollisionInformation.BoundingBox);
                    gBlackHole2 = new GravitationalField(bbfs, eBoxes[currentPrizes].Position, 300, 100f);
                    gBlackHole2.IsUpdating = false;
                    Game1.space.Remove(s);
                    Game1.space.Add(gBlackHole2);
                    currentPrizes++;

                    AddPrize(currentPrizes, 10);
                    s = new Sphere(eBoxes[currentPrizes].Position, 7f);
                    Game1.space.Add(s);
                    bbfs = new BoundingBoxForceFieldShape(s.CollisionInformation.BoundingBox);
                    gBlackHole3 = new GravitationalField(bbfs, eBoxes[currentPrizes].Position, 300, 100f);
                    gBlackHole3.IsUpdating = false;
                    Game1.space.Remove(s);
                    Game1.space.Add(gBlackHole3);
                    currentPrizes++;

					// From here on, the special-prize tracking below runs every frame.
					addingPrizes = false;
					settlingPrizes = true;
                }
            }

			// Because this follows the spawn step, control is granted in the same call that adds
			// the last special prize.
			if (settlingPrizes == true)
			{
				settlingPrizes = false;
				canControl = true;
			}
            
            // Return Escaped Prizes To The Machine
            cCounter++;
            // The counter is advanced before use and wraps at numPrizes, so slot 0 is checked
            // right after slot 29, and each slot once every 30 frames.
            if (cCounter >= numPrizes)
                cCounter = 0;

            if (eBoxes[cCounter] != null)
            {
                // A prize with x or z outside ±15, above the ceiling at 21 or below 8 / 2.5 = 3.2
                // is put back at (0, 8 + 13/3 ≈ 12.33, 0) with a tenth of its speed. The chute
                // box's top is near y 4.2, so a prize falling into the hole meets it before
                // reaching 3.2.
                if (eBoxes[cCounter].Position.X < -machineWidth / 2f || eBoxes[cCounter].Position.X > machineWidth / 2f || eBoxes[cCounter].Position.Z < -machineLength / 2f || eBoxes[cCounter].Position.Z > machineLength / 2f || eBoxes[cCounter].Position.Y > machineCaseHeight + machineBaseHeight || eBoxes[cCounter].Position.Y < machineBaseHeight / 2.5f)
                {
                    eBoxes[cCounter].Position = Vector3.Up * (machineBaseHeight + machineCaseHeight / 3f);
                    eBoxes[cCounter].LinearVelocity *= 0.1f;
                }
            }

            // Update Special Prizes
			if (settlingPrizes == false && addingPrizes == false)
			{
				// Slots numPrizes-6 to numPrizes-4 hold the suns. While a sun exists, its
				// explosion is kept on it and a particle is emitted there each frame; a null slot
				// means it is gone.
				if (eBoxes[numPrizes - 6] != null)
				{
					exSun1.Position = eBoxes[numPrizes - 6].Position;
					Game1.pSun1.AddParticle(eBoxes[numPrizes - 6].Position, Vector3.Zero);
				}

				if (eBoxes[numPrizes - 5] != null)
				{
					exSun2.Position = eBoxes[numPrizes - 5].Position;
					Game1.pSun1.AddParticle(eBoxes[numPrizes - 5].Position, Vector3.Zero);
				}

				if (eBoxes[numPrizes - 4] != null)
				{
					exSun3.Position = eBoxes[numPrizes - 4].Position;
					Game1.pSun1.AddParticle(eBoxes[numPrizes - 4].Position, Vector3.Zero);
				}

				// events will activate gravitational fields as well
				if (eBoxes[numPrizes - 3] != null && r.Next(0, 25) == 0)
				{
					// Each black hole is refreshed at random, on about one frame in 25. Its
					// field's origin moves one unit above it, and an active field emits
					// pBlackHole2 and pBlackHole3 particles while a dormant one emits pBlackHole1.
					gBlackHole1.Origin = eBoxes[numPrizes - 3].Position + Vector3.Up;
                    if (gBlackHole1.IsUpdating == true)
                    {
                        Game1.pBlackHole2.AddParticle(eBoxes[numPrizes - 3].Position, Vector3.Zero);
                        Game1.pBlackHole3.AddParticle(eBoxes[numPrizes - 3].Position, Vector3.Zero);
                    }
                    else
                        Game1.pBlackHole1.AddParticle(eBoxes[numPrizes - 3].Position, Vector3.Zero);
				}

				if (eBoxes[numPrizes - 2] != null && r.Next(0, 25) == 0)
				{
					gBlackHole2.Origin = eBoxes[numPrizes - 2].Position + Vector3.Up;
					if (gBlackHole2.IsUpdating == true)
					{
						Game1.pBlackHole2.AddParticle(eBoxes[numPrizes - 2].Position, Vector3.Zero);
						Game1.pBlackHole3.AddParticle(eBoxes[numPrizes - 2].Position, Vector3.Zero);
					}
					else
						Game1.pBlackHole1.AddParticle(eBoxes[numPrizes - 2].Position, Vector3.Zero);
				}

				if (eBoxes[numPrizes - 1] != null && r.Next(0, 25) == 0)
				{
					gBlackHole3.Origin = eBoxes[numPrizes - 1].Position + Vector3.Up;
					if (gBlackHole3.IsUpdating == true)
					{
						Game1.pBlackHole2.AddParticle(eBoxes[numPrizes - 1].Position, Vector3.Zero);
						Game1.pBlackHole3.AddParticle(eBoxes[numPrizes - 1].Position, Vector3.Zero);
					}
					else
						Game1.pBlackHole1.AddParticle(eBoxes[numPrizes - 1].Position, Vector3.Zero);
				}
			}

            // Adjust Sounds
            siAmbient.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            // Pan follows camera yaw at half strength, clamped to ±0.5: yaw 0.4 gives -0.2, and
            // yaw 2 gives -1, clamped to -0.5.
            siLoop1.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siLoop2.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);
            siLoop3.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.5f, -0.5f, 0.5f);

            // Set Movement Controls
            if (canControl == true && Game1.isSelectingMachine == false && Game1.isShowingTitleScreen == false && Game1.isShowingSplashScreen == false && Game1.isShowingPauseMenu == false && gameLost == false && gameWon == false)
            {
                // SmoothStep with amount 0.85 moves mx a Hermite fraction of 0.85² × (3 - 1.7) ≈
                // 0.94 of the way to the stick each frame. The stick's Y is negated so that
                // pushing up moves the claw toward -Z, the back of the case.
                mx = MathHelper.SmoothStep(mx, gps.ThumbSticks.Left.X, 0.85f);
                mz = MathHelper.SmoothStep(mz, -gps.ThumbSticks.Left.Y, 0.85f);

                // Keyboard
                if (Game1.kbs.IsKeyDown(Keys.Left))
                    mx += -1;
                // Arrow keys add ±1 on top of the smoothed value. With the stick at rest, each
                // frame keeps about 6% of mx and adds 1, so a held key settles near 1.06.
                if (Game1.kbs.IsKeyDown(Keys.Right))
                    mx += 1;
                if (Game1.kbs.IsKeyDown(Keys.Up))
                    mz += -1;
                if (Game1.kbs.IsKeyDown(Keys.Down))
                    mz += 1;
            }

            // Rescue Claw
            // X is also the manual close during a drop, so it rescues the claw only outside a drop.
            if (((Game1.kbs.IsKeyDown(Keys.C) && Game1.lastKBS.IsKeyUp(Keys.C)) || (gps.IsButtonDown(Buttons.X) && lastGPS.IsButtonUp(Buttons.X) && isDropping == false)) && (Game1.isSelectingMachine == false && Game1.isShowingTitleScreen == false && Game1.isShowingSplashScreen == false && Game1.isShowingPauseMenu == false && gameLost == false && gameWon == false))
            {
                // The rebuilt claw appears at the start corner with its arms open.
                DisposeClaw();
                ResetClaw();
            }

            // Set Zoom Control
			if (Game1.kbs.IsKeyDown(Keys.End) || gps.IsButtonDown(Buttons.RightStick))
			{
                Game1.camera.isZooming = true;
            }
			else
			{
                Game1.camera.isZooming = false;
			}

            // Modify Claw X/Z Position
            vTargetPos = Vector3.Clamp(vTargetPos + new Vector3(mx * dt, 0f, mz * dt) * clawMoveSpeed, vBaseMinPos, vBaseMaxPos);
            // The step is mx and mz times dt times clawMoveSpeed: full right at dt 1/60 and speed
            // 8 moves the goal about 0.133, or 8 units per second. The clamp also sets the goal's
            // Y to 20.5, since the travel box has no height range.
            mBase.Settings.Servo.Goal = vTargetPos;            

            // Claw Line Rendering
            lRope.PositionA = dRope.WorldAnchorA;
            // The drawn rope follows the constraint's anchors every frame.
            lRope.PositionB = dRope.WorldAnchorB;

            // Play Sounds
            if(canControl == true && Vector3.Distance(vTargetPos, vStartPos) > 1f && hasMoved == false && credits > 0)
            {
                // A turn starts when the goal has moved more than 1 unit from the start corner
                // while credits remain. Prizes may then pass the chute doors, a credit is taken
                // unless the credit mode is 3, and the countdown restarts from timerStart.
                // hasMoved makes this happen once per turn.
                CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.NoSolver);
                hasMoved = true;
                sCredit.Play(0.8f, 0f, 0f);

                timer = timerStart;
                timerRunning = true;
                if(Game1.machine3CreditMode != 3)
                    credits--;

                // The first music loop of a turn starts here, only when both music options are on.
                if (Game1.playMusic && Game1.machine3Music) siLoop1.Play();
            }

		// Timeout
        if (Game1.machine3Timer == true && timerRunning == true && timerEnabled == true && Game1.isShowingPauseMenu == false && gameLost == false && gameWon == false)
			{
				// The countdown runs only with the timer option on and a turn started, and pausing
				// freezes it.
				timer -= dt;
				// Math.Round rounds halves to even, so 14.5 gives 14; iTimer reaches 0 once timer
				// is 0.5 or less.
				iTimer = (int)Math.Round(timer);


                // Each check compares with last frame's value, so each sound plays once as the
                // rounded value enters that second. At 5, siLoop1 gives way to siLoop3.
                if (iTimer == 5 && lastITimer != 5) { if (Game1.playMusic && Game1.machine3Music) { siLoop1.Stop(true); siLoop3.Play(); } }
				if (iTimer == 4 && lastITimer != 4) sTick.Play(0.4f, 0f, 0f);
				if (iTimer == 3 && lastITimer != 3) sTick.Play(0.6f, 0f, 0f);
				if (iTimer == 2 && lastITimer != 2) sTick.Play(0.8f, 0f, 0f);
				if (iTimer == 1 && lastITimer != 1) sTick.Play(0.9f, 0f, 0f);
				// At 0 the claw drops by itself; the same drop flags as a manual grab are set, and
				// control and the countdown end.
				if (iTimer == 0 && lastITimer != 0)
				{
					timerRunning = false;
					canControl = false;


					isDropping = true;
					isLifting = false;
					canClawHit = true;
					didClawHit = false;

					sTimeUp.Play(0.36f, 0f, 0f);

                    if (Game1.playMusic && Game1.machine3Music)
                    {
                        siLoop3.Stop(true);
                        siLoop2.Play();
                    }

					for (int i = 0; i < numClaws; i++)
						jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
				}
			}

            // Grab Prize
			if ((gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)) || (Game1.kbs.IsKeyDown(Keys.Enter) && Game1.lastKBS.IsKeyUp(Keys.Enter)))
			{
                // A grab is accepted only during the steering phase of a started turn, so presses
                // during a drop, lift or return do nothing.
                if (isDropping == false && isLifting == false && canControl == true && timerRunning == true && gameLost == false && gameWon == false)
                {
					canControl = false;
					// With the door fields off, a prize carried over the chute is not pushed back
					// while the claw works.
					pBlocker1.IsUpdating = false;
					pBlocker2.IsUpdating = false;

                    timerRunning = false;
                    isDropping = true;
                    isLifting = false;
                    canClawHit = true;
                    didClawHit = false;

					sDrop.Play(0.65f, 0f, 0f);

                    if (Game1.playMusic && Game1.machine3Music)
                    {
                        siLoop1.Stop(true);
                        siLoop3.Stop(true);
                        siLoop2.Play();
                    }

                    for (int i = 0; i < numClaws; i++)
                        jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                }
			}

            // Catch Prize
			if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) > machineCaseHeight - 2 && isDropping == true && isLifting == false)
			{
				// A drop ends in one of four ways: the rope anchors are more than 13 - 2 = 11
				// apart, X is held, clawMaxDropTime passes, or the hub touches a prize or the
				// chute box. The first three stop the drop and set the close goal at once, and all
				// four start doDelay1.
				isDropping = false;

                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0f, 0f);
                for (int i = 0; i < numClaws; i++)
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
			}
			// This is a level check on X, so holding X during a drop closes the claw at once. The
			// same button, edge-checked above, rebuilds the claw only outside a drop.
			if (gps.IsButtonDown(Buttons.X) && isDropping == true && isLifting == false)
			{
				isDropping = false;

                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0f, 0f);
                for (int i = 0; i < numClaws; i++)
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
			}

			// clawDropTimer grows only while dropping. At clawDropSpeed 5, after 2 s the rope
			// limit has grown from 0.1 to about 10.1.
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
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
			}

			// On a hub hit only the delay starts. isDropping stays true, so the rope keeps
			// lengthening until doDelay1 completes a moment later and closes the arms.
			if (canClawHit && didClawHit)
			{
                doDelay1 = true;
                clawDropTimer = 0f;
                delay = 0f;
                sClose.Play(0.5f, 0f, 0f);
                
                canClawHit = false;                
                didClawHit = false;
			}

            // doDelay1 lasts just over 0.01 s, and doDelay1b 0.5 s to let the arms close. Since
            // they share delay and each resets it on starting, only one delay phase can run at a
            // time.
            if (doDelay1 == true)
            {
                delay += dt;
                if (delay > 0.01f)
                {
                    isDropping = false;
                    doDelay1 = false;
                    doneDelay1 = true;

                    for (int i = 0; i < numClaws; i++)
                        jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;

                    // Because 1b starts here, the next block also adds this frame's dt to it.
                    doDelay1b = true;
                    delay = 0f;
                    doneDelay1b = false;
                }
            }

            if (doDelay1b == true)
            {
                delay += dt;
                if (delay > 0.5f)
                {
                    doDelay1b = false;
                    doneDelay1b = true;
                }
            }

            // The lift begins once the arms have had 0.5 s to close.
            if (doneDelay1b == true)
            {
                isLifting = true;
                doneDelay1b = false;

                canClawHit = false;
                didClawHit = false;
                sRaise.Play(0.8f, 0f, 0f);
            }

            // Rise If Prized Is Caught
			if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) <= 0.5f && isDropping == false && isLifting == true)
			{
				// The lift ends when the anchors are within 0.5 of each other. At clawLiftSpeed 3,
				// a rope let out to 10.1 needs about (10.1 - 0.5) / 3 = 3.2 s to shrink that far.
				isDropping = false;
				isLifting = false;

                doDelay2 = true;
                delay = 0f;
			}

            if (doDelay2 == true)
            {
                delay += dt;
                if (delay > 0.5f)
                {
                    doDelay2 = false;
                    doneDelay2 = true;
                }
            }

            // After 0.5 s at the top the claw heads home, first toward -X and then toward +Z.
            if (doneDelay2 == true)
            {
                isMovingLeft = true;
                doneDelay2 = false;
            }

            if (isMovingLeft == true)
            {
                // The left leg ends when the carriage body, not the goal, comes within half a unit
                // of the travel limit, or after 6 s. For claw type 4 the threshold is -15 + 3.515
                // + 0.5 = -10.985, inside the goal's clamp of -11.485, so the body can reach it.
                if (eBase.Position.X <= -machineWidth / 2f + machineBuffer + machineThickness || clawLeftTimer >= 6f)
                {
                    isMovingLeft = false;
                    isMovingBack = true;
                    clawLeftTimer = 0f;
                }
            }

            if (isMovingBack == true)
            {
                // The forward leg ends at z 15 - buffer - 0.5, which is 10.985 for claw type 4, or
                // after 6 s. That leaves the claw over the chute hole.
                if (eBase.Position.Z >= machineLength / 2f - machineBuffer - machineThickness || clawBackTimer >= 6f)
                {
                    isMovingBack = false;

                    doDelay3 = true;
                    doneDelay3 = false;
                    delay = 0f;
                }
            }

            // The claw waits one second over the chute before it opens.
            if (doDelay3 == true)
            {
                delay += dt;
                if (delay > 1f)
                {
                    doDelay3 = false;
                    doneDelay3 = true;
                }
            }

            // Drop Door Closes
            if (doneDelay3 == true)
            {
                // End of the turn: control returns, and the door fields and door contacts come
                // back. The timer is reset but not started, and the arms open to release the
                // prize. With hasMoved false, the next move starts and pays for a new turn.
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

                if (Game1.playMusic) siLoop2.Stop(true);

                for (int i = 0; i < numClaws; i++)
                    jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;

                // The credit check happens as the claw opens, so a prize released now still has
                // the 2.5 s below to reach the chute and be scored.
                if (credits == 0)
                    outOfCredits = true;
            }

            if (outOfCredits == true)
            {
                loseDelay += dt;

                // After 2.5 s without credits, every loop stops and the loss is raised.
                if (loseDelay > 2.5f)
                {
                    siAmbient.Stop();
                    siLoop1.Stop();
                    siLoop2.Stop();
                    siLoop3.Stop();
                    gameLost = true;

                    MediaPlayer.Play(Game1.sMenuLoop);
                }

            }
            // Adjust Claw Position
            if (isDropping == true)
            {
                // While dropping, the rope limit grows 5 per second and the upright spring
                // loosens. SmoothStep with 0.1 moves the factor 0.1² × 2.8 = 2.8% toward minUp
                // each frame, so from 250 it falls to about 47 after 60 frames.
                dRope.MaximumLength += dt * clawDropSpeed;
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, minUp, 0.1f);
                clawDropTimer += dt;
            }
            if (isLifting == true)
            {
                dRope.MaximumLength -= dt * clawLiftSpeed;
                // The lift pulls the factor only about 0.18% per frame back toward maxUp (0.025² ×
                // 2.95), so the hub stays loose while rising. The return legs below restore it
                // faster.
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, maxUp, 0.025f);
            }

            // Return Claws To Start
            if (isMovingLeft == true && canControl == false)
            {
                // The return drives the goal with a fixed stick value of 0.65, which clawMoveSpeed
                // 8 turns into 5.2 units per second, and lerps the upright factor 2.5% per frame
                // toward maxUp. When control is off and a leg is not running, its axis is zeroed
                // so no leftover input moves the claw.
                mx = -1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
				clawLeftTimer += dt;
            }
            else if (isMovingLeft == false && canControl == false)
                mx = 0f;

            if (isMovingBack == true && canControl == false)
            {
                mz = 1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
				clawBackTimer += dt; 
            }
            else if (isMovingBack == false && canControl == false)
                mz = 0f;

            // Black Hole Sound Cooldown
            if (blackHoleSoundCooldown > 0) { blackHoleSoundCooldown -= dt; }
			// The floor is exactly 0 because the black-hole sound checks test for equality with 0.
			if (blackHoleSoundCooldown < 0) blackHoleSoundCooldown = 0;

			vLastTargetPos = vTargetPos;
			// Kept for next frame's edge checks on the rounded timer.
			lastITimer = iTimer;
        }

        // Handlers For Claw/Prize Logic


		/// <summary>
		/// Event handler for claw base colliding with something
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="other"></param>
		/// <param name="collisionPair">Contact data of colliding objects in the collision</param>
		public void cClawHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
		{
			// Only contacts that begin while canClawHit is set, from the start of a drop until it
			// ends, are counted, and only with prizes or the chute box. Update reads didClawHit on
			// its next pass to end the drop.
			if (canClawHit == true)
			{
				if (other.CollisionRules.Group == cgPrize || other.CollisionRules.Group == cgChute)
				{
					didClawHit = true;
				}
			}
		}

		/// <summary>
		/// Event handler for claw arms colliding with something
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="other"></param>
		/// <param name="collisionPair">Contact data of colliding objects in the collision</param>
		public void cClawArmHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
		{
			// Slot numPrizes-6, 24 of 30, is the first sun. The null check makes a later touch by
			// another arm do nothing. Walls carry no tag and the chute box carries "chute", so
			// neither matches an index string.
			if ((string)other.Tag == (numPrizes - 6).ToString() && eBoxes[int.Parse((string)other.Tag)] != null)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				// The sun's explosion fires at its current spot, pushing nearby prizes, before the
				// sun itself is removed.
				exSun1.Explode();

				if (eBoxes[int.Parse((string)other.Tag)] != null)
				{
					for (int i = 0; i < 2; i++)
					{
						// Two rounds of particles from each of two systems mark the burst.
						Game1.pExplode2.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
						Game1.pExplode3.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
					}
				}

				// Each removal has an empty catch, so the slot is still nulled and counted below
				// if a removal throws.
				try { Game1.drawer.Remove(boxModels[int.Parse((string)other.Tag)]); }
				catch { }

				try { Game1.space.Remove(eBoxes[int.Parse((string)other.Tag)]); }
				catch { }

				pUp[int.Parse((string)other.Tag)] = null;
				eBoxes[int.Parse((string)other.Tag)] = null;
				boxModels[int.Parse((string)other.Tag)] = null;

				sExplode.Play(0.55f, 0f, 0f);
				// An exploded sun counts as a won prize, the same as one dropped into the chute.
				prizesWon++;
			}

			// Second sun, slot numPrizes-5, handled in the same steps.
			if ((string)other.Tag == (numPrizes - 5).ToString() && eBoxes[int.Parse((string)other.Tag)] != null)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				exSun2.Explode();

				if (eBoxes[int.Parse((string)other.Tag)] != null)
				{
					for (int i = 0; i < 2; i++)
					{
						Game1.pExplode2.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
						Game1.pExplode3.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
					}
				}

				try { Game1.drawer.Remove(boxModels[int.Parse((string)other.Tag)]); }
				catch { }

				try { Game1.space.Remove(eBoxes[int.Parse((string)other.Tag)]); }
				catch { }

				pUp[int.Parse((string)other.Tag)] = null;
				eBoxes[int.Parse((string)other.Tag)] = null;
				boxModels[int.Parse((string)other.Tag)] = null;

				sExplode.Play(0.55f, 0f, 0f);
				prizesWon++;
			}

			// Third sun, slot numPrizes-4, handled in the same steps.
			if ((string)other.Tag == (numPrizes - 4).ToString() && eBoxes[int.Parse((string)other.Tag)] != null)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				exSun3.Explode();

				if (eBoxes[int.Parse((string)other.Tag)] != null)
				{
					for (int i = 0; i < 2; i++)
					{
						Game1.pExplode2.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
						Game1.pExplode3.AddParticle(eBoxes[int.Parse((string)other.Tag)].Position, Vector3.Zero);
					}
				}

				try { Game1.drawer.Remove(boxModels[int.Parse((string)other.Tag)]); }
				catch { }

				try { Game1.space.Remove(eBoxes[int.Parse((string)other.Tag)]); }
				catch { }

				pUp[int.Parse((string)other.Tag)] = null;
				eBoxes[int.Parse((string)other.Tag)] = null;
				boxModels[int.Parse((string)other.Tag)] = null;

				sExplode.Play(0.55f, 0f, 0f);
				prizesWon++;
			}

			// A sun can be the last prize, so its explosion can win the game too.
			if (prizesWon == numPrizes && gameWon == false)
			{
				// The same win steps as in cPrizeHit; the gameWon test keeps them from repeating
				// on later arm contacts.
				siAmbient.Stop();
				siLoop1.Stop();
				siLoop2.Stop();
				siLoop3.Stop();
				gameWon = true;

				MediaPlayer.Play(Game1.sMenuLoop);
			}

			// Slots numPrizes-3 to numPrizes-1 hold the black holes. An arm's first contact
			// switches the matching field on, and cClawArmLostHole switches it off when a contact
			// ends, so a black hole pulls only while held.
			if ((string)other.Tag == (numPrizes - 3).ToString() && gBlackHole1.IsUpdating == false)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				gBlackHole1.IsUpdating = true;

				// Silent if an arm left any black hole in the last 0.5 s, so a flickering contact
				// does not repeat the sound.
				if (blackHoleSoundCooldown == 0) sBlackhole.Play(0.6f, 0f, 0f);
			}

			if ((string)other.Tag == (numPrizes - 2).ToString() && gBlackHole2.IsUpdating == false)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				gBlackHole2.IsUpdating = true;

				if (blackHoleSoundCooldown == 0) sBlackhole.Play(0.6f, 0f, 0f);
			}

			if ((string)other.Tag == (numPrizes - 1).ToString() && gBlackHole3.IsUpdating == false)
			{
				System.Console.WriteLine((string)other.Tag + " exploded");
				gBlackHole3.IsUpdating = true;

				if (blackHoleSoundCooldown == 0) sBlackhole.Play(0.6f, 0f, 0f);
			}
		}

		/// <summary>
		/// Event handler for claw arms losing contact with something
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="other"></param>
		/// <param name="collisionPair">Contact data of colliding objects in the collision</param>
		public void cClawArmLostHole(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
		{
			if ((string)other.Tag == (numPrizes - 3).ToString() && gBlackHole1.IsUpdating == true)
			{
				gBlackHole1.IsUpdating = false;
				// The cooldown is shared, so touching any black hole within the next 0.5 s stays
				// quiet.
				blackHoleSoundCooldown = 0.5f;
			}
			if ((string)other.Tag == (numPrizes - 2).ToString() && gBlackHole2.IsUpdating == true)
			{
				gBlackHole2.IsUpdating = false;
				blackHoleSoundCooldown = 0.5f;
			}
			if ((string)other.Tag == (numPrizes - 1).ToString() && gBlackHole3.IsUpdating == true)
			{
				gBlackHole3.IsUpdating = false;
				blackHoleSoundCooldown = 0.5f;
			}
		}

		/// <summary>
		/// Event handler for prizes colliding with the chute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="other"></param>
		/// <param name="collisionPair">Contact data of colliding objects in the collision</param>
		public void cPrizeHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
			// Only the chute sensor box carries the "chute" tag. Any prize, including a black
			// hole, is removed when it touches it, and counted once: its slot is then empty.
			if ((string)other.Tag == "chute" && eBoxes[int.Parse((string)sender.Tag)] != null)
			{
				// sender is the prize's own collidable, since this handler is attached per prize,
				// so its tag is its index.
				Console.WriteLine((string)sender.Tag);
				// Removal from the debug drawer, the model drawer and the space each has its own
				// empty catch, so the slot is cleared and counted even if one of them throws.
				try { Game1.drawer.Remove(sender.Entity); }
				catch { }

				try { Game1.drawer.Remove(boxModels[int.Parse((string)sender.Tag)]); }
				catch { }

				try { Game1.space.Remove(sender.Entity); }
				catch { }

				// A black hole that reaches the chute takes its gravitational field out of the
				// space with it.
				if (int.Parse((string)sender.Tag) == numPrizes - 3)
				{
					try { Game1.space.Remove(gBlackHole1); }
					catch { }
				}
				if (int.Parse((string)sender.Tag) == numPrizes - 2)
				{
					try { Game1.space.Remove(gBlackHole2); }
					catch { }
				}
				if (int.Parse((string)sender.Tag) == numPrizes - 1)
				{
					try { Game1.space.Remove(gBlackHole3); }
					catch { }
				}

				// Nulling the slot is what blocks a second count, since the test above requires a
				// non-null entry.
				pUp[int.Parse((string)sender.Tag)] = null;
				eBoxes[int.Parse((string)sender.Tag)] = null;
				boxModels[int.Parse((string)sender.Tag)] = null;

				prizesWon++;
				sWin.Play(0.4f, 0f, 0f);

				// With 30 slots, the thirtieth scored prize, suns included, wins the game.
				if (prizesWon == numPrizes)
				{
					siAmbient.Stop();
					siLoop1.Stop();
					siLoop2.Stop();
					siLoop3.Stop();
					gameWon = true;

					MediaPlayer.Play(Game1.sMenuLoop);
				}
			}
        }

        /// <summary>
        /// Method disposes of game logic for claw space
        /// </summary>
        public void Dispose()
        {
            // Stop(true) cuts each loop off at once.
            siAmbient.Stop(true);
            siLoop1.Stop(true);
            siLoop2.Stop(true);
            siLoop3.Stop(true);
            // The rope line belongs to Game1's shared ConstraintDrawer, so it is taken out
            // explicitly.
            Game1.ConstraintDrawer.RemoveLine(lRope);

            // Replacing Game1.space drops every body, constraint and field this machine added at
            // once. The new space gets downward gravity of 29.8 and none of the solver or sleep
            // settings made in the constructor.
            Game1.space = new Space();
            Game1.space.ForceUpdater.Gravity = Vector3.Down * 29.8f;
            // The shared drawer is emptied too, taking the prize models with it.
            Game1.drawer.Clear();

            // The render targets, effects and sound instances belong to this machine alone.
            rtScore.Dispose(); rtTimer.Dispose(); rtCredits.Dispose();
            // After this the instance cannot be drawn again, because its render targets and
            // effects are disposed.
            effect.Dispose(); machineEffect.Dispose();
            siAmbient.Dispose(); siLoop1.Dispose(); siLoop2.Dispose(); siLoop3.Dispose(); siError.Dispose();
        }

        /// <summary>
        /// Method renders the score counter
        /// </summary>
        /// <param name="graphics">Graphics Device Object</param>
        /// <param name="spriteBatch">Sprite Batch Object</param>
        /// <param name="view">View Matrix</param>
        /// <param name="projection">Projection Matrix</param>
        public void DrawScore(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            // The counter is drawn into its own target, and Draw shows whatever this last rendered
            // on the back-wall quad.
            graphics.SetRenderTarget(rtScore);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            // Additive blending on black makes the faint ghost digits and the lit digits simply
            // add together.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "SCORE", new Vector2(14f, -8f), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0f, 0f), ledbg);
            // The "00" format pads to two digits, so 7 prints as 07; values above 99 print in
            // full.
            spriteBatch.DrawString(Game1.fQuartz64, prizesWon.ToString("00"), new Vector2(0f, 0f), Color.White);
            spriteBatch.End();

            // Restores the back buffer before the scene is drawn.
            graphics.SetRenderTarget(null);
        }

        /// <summary>
        /// Method renders the timer counter
        /// </summary>
        /// <param name="graphics">Graphics Device Object</param>
        /// <param name="spriteBatch">Sprite Batch Object</param>
        /// <param name="view">View Matrix</param>
        /// <param name="projection">Projection Matrix</param>
        public void DrawTimer(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtTimer);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "TIMER", new Vector2(14f, -8f), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0f, 0f), ledbg);
                // The float is formatted with "00", which rounds, so 14.6 shows 15. Below 5.5,
                // when the display reads 05 or less, the digits turn red.
                if(timer >= 5.5f)
                    spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), new Vector2(0f, 0f), Color.White);
                else
                    spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), new Vector2(0f, 0f), Color.Red);
            spriteBatch.End();

            graphics.SetRenderTarget(null);
        }

        /// <summary>
        /// Method renders the credits counter
        /// </summary>
        /// <param name="graphics">Graphics Device Object</param>
        /// <param name="spriteBatch">Sprite Batch Object</param>
        /// <param name="view">View Matrix</param>
        /// <param name="projection">Projection Matrix</param>
        public void DrawCredits(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtCredits);
            graphics.Clear(ClearOptions.Target, Color.Black, 1f, 0);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "CREDIT", new Vector2(10f, -8f), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0f, 0f), ledbg);
            // Same two-digit format; Draw does not show this counter in credit mode 3.
            spriteBatch.DrawString(Game1.fQuartz64, credits.ToString("00"), new Vector2(0f, 0f), Color.White);
            spriteBatch.End();

            graphics.SetRenderTarget(null);
        }

        /// <summary>
        /// Method draws the main gameboard and claw
        /// </summary>
        /// <param name="graphics">Graphics Device Object</param>
        /// <param name="spriteBatch">Sprite Batch Object</param>
        /// <param name="view">Viewer Matrix</param>
        /// <param name="projection">Projection Matrix</param>
        public void Draw(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            // Other
            effect.View = Game1.camera.ViewMatrix;
            // The counters are lit and placed with Game1.camera's matrices.
            effect.Projection = Game1.camera.ProjectionMatrix;

            // Rebuilt from the current machineBuffer, giving the same values ResetClaw set.
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, -machineLength / 2f + machineBuffer);
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - clawBaseHeight / 2f, machineLength / 2f - machineBuffer);
            // Scale 0.015 turns the 169 by 150 quad into about 2.5 by 2.25 units. It hangs at x
            // -12.5, y 21 - 3 = 18, z -15.35, just behind the inner face of the back wall. The
            // credits quad sits 3 lower, and the timer at the mirrored x on the right.
            effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(-machineWidth / 2f + 2.5f, machineBaseHeight + machineCaseHeight - 3f, -machineLength / 2f - 0.35f);
            effect.TextureEnabled = true;
            effect.Texture = rtScore;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Four vertices and two triangles per quad.
                graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, qScore.Vertices, 0, 4, qScore.Indexes, 0, 2);
            }

            // Credit mode 3 takes no credits, so its counter is not shown.
            if (Game1.machine3CreditMode != 3)
            {
                effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(-machineWidth / 2f + 2.5f, machineBaseHeight + machineCaseHeight - 6f, -machineLength / 2f - 0.35f);
                effect.TextureEnabled = true;
                effect.Texture = rtCredits;

                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, qCredits.Vertices, 0, 4, qCredits.Indexes, 0, 2);
                }
            }

            // The timer quad appears only with the timer option on, the same option the countdown
            // in Update checks.
            if (Game1.machine3Timer == true)
            {
                effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(machineWidth / 2f - 2.5f, machineBaseHeight + machineCaseHeight - 3f, -machineLength / 2f - 0.35f);
                effect.TextureEnabled = true;
                effect.Texture = rtTimer;

                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, qTimer.Vertices, 0, 4, qTimer.Indexes, 0, 2);
                }
            }

            // Every model pass below sets each mesh's BasicEffect and then calls mesh.Draw; the
            // cast in each foreach throws if a mesh uses another effect type.
            if (machineModel != null)
            {
                // Machine Case
                machineEffect.View = Game1.camera.ViewMatrix;
                machineEffect.Projection = Game1.camera.ProjectionMatrix;
                machineEffect.World = Matrix.CreateScale(0.1f);

                foreach (var mesh in machineModel.Meshes)
                {
                    foreach (BasicEffect effect2 in mesh.Effects)
                    {
                        effect2.View = Game1.camera.ViewMatrix;
                        effect2.Projection = Game1.camera.ProjectionMatrix;
                        effect2.World = Matrix.CreateScale(1f);

                        effect2.EnableDefaultLighting();
                        effect2.LightingEnabled = true;
                        effect2.AmbientLightColor = new Vector3(0.5f, 0.5f, 0.5f);
                        effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
                        effect2.DirectionalLight0.Enabled = true;
                        effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
                        effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }

                    mesh.Draw();
                }

                // Claw Arms
                for (int i = 0; i < numClaws; i++)
                {
                    // One arm model is drawn once per arm by rewriting its effects' World before
                    // each mesh.Draw, so setting World and drawing must stay together inside this
                    // loop.
                    foreach (var mesh in clawModel.Meshes)
                    {
                        foreach (BasicEffect effect2 in mesh.Effects)
                        {
                            effect2.View = Game1.camera.ViewMatrix;
                            effect2.Projection = Game1.camera.ProjectionMatrix;
                            // The arm model is scaled by 0.06 * clawScale and tilted 0.32 rad
                            // about Z. The arm body then turns and places it, offset 0.25 *
                            // clawScale along the body's right and 0.9 * clawScale along its up.
                            effect2.World = Matrix.CreateScale(0.06f * clawScale) * Matrix.CreateRotationZ(0.32f) * Matrix.CreateFromQuaternion(eClaws[i].Orientation) * Matrix.CreateTranslation(eClaws[i].Position + eClaws[i].OrientationMatrix.Right * 0.25f * clawScale + eClaws[i].OrientationMatrix.Up * 0.9f * clawScale);

                            effect2.EnableDefaultLighting();
                            effect2.LightingEnabled = true;
                            effect2.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                            effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
                            effect2.DirectionalLight0.Enabled = true;
                            effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
                            effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                        }

                        mesh.Draw();
                    }
                }

                // Claw center base
                foreach (var mesh in clawCenterModel.Meshes)
                {
                    foreach (BasicEffect effect2 in mesh.Effects)
                    {
                        effect2.View = Game1.camera.ViewMatrix;
                        effect2.Projection = Game1.camera.ProjectionMatrix;
                        // The hub model scales with clawScale and sits 0.1 below the hub body
                        // along its down axis.
                        effect2.World = Matrix.CreateScale(0.15f * clawScale) * Matrix.CreateFromQuaternion(eClawBase.Orientation) * Matrix.CreateTranslation(eClawBase.Position + eClawBase.OrientationMatrix.Right * 0f + eClawBase.OrientationMatrix.Down * 0.1f);

                        effect2.EnableDefaultLighting();
                        effect2.LightingEnabled = true;
                        effect2.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
                        effect2.DirectionalLight0.Enabled = true;
                        effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
                        effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }

                    mesh.Draw();
                }

                // Claw base
                foreach (var mesh in clawBaseModel.Meshes)
                {
                    foreach (BasicEffect effect2 in mesh.Effects)
                    {
                        effect2.View = Game1.camera.ViewMatrix;
                        effect2.Projection = Game1.camera.ProjectionMatrix;
                        // The carriage model has a fixed size and is drawn 0.8 above eBase.
                        effect2.World = Matrix.CreateScale(0.15f, 0.15f, 0.15f) * Matrix.CreateFromQuaternion(eBase.Orientation) * Matrix.CreateTranslation(eBase.Position + eBase.OrientationMatrix.Right * -0.05f + eBase.OrientationMatrix.Up * 0.8f);

                        effect2.EnableDefaultLighting();
                        effect2.LightingEnabled = true;
                        effect2.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
                        effect2.DirectionalLight0.Enabled = true;
                        effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
                        effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }

                    mesh.Draw();
                }

                // Left-Right Rail
                foreach (var mesh in clawCylinder.Meshes)
                {
                    foreach (BasicEffect effect2 in mesh.Effects)
                    {
                        effect2.View = Game1.camera.ViewMatrix;
                        effect2.Projection = Game1.camera.ProjectionMatrix;
                        // Two copies of the cylinder form the rails, 1.7 above the carriage. This
                        // one follows the carriage's x and stays centred on z 0.
                        effect2.World = Matrix.CreateScale(1.25f) * Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(new Vector3(eBase.Position.X - 0.05f, eBase.Position.Y + 1.7f, 0f));

                        effect2.EnableDefaultLighting();
                        effect2.LightingEnabled = true;
                        effect2.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
                        effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
                        effect2.DirectionalLight0.Enabled = true;
                        effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
                        effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
                    }

                    mesh.Draw();
                }

                // Back-Forward Rail
                foreach (var mesh in clawCylinder.Meshes)
				{
					foreach (BasicEffect effect2 in mesh.Effects)
					{
						effect2.View = Game1.camera.ViewMatrix;
						effect2.Projection = Game1.camera.ProjectionMatrix;
						// The second copy is turned a further 90 degrees about Y, follows the
						// carriage's z and stays centred on x 0.
						effect2.World = Matrix.CreateScale(1.25f) * Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateRotationY(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(new Vector3(0f, eBase.Position.Y + 1.7f, eBase.Position.Z + 0.025f));

						effect2.EnableDefaultLighting();
						effect2.LightingEnabled = true;
						effect2.AmbientLightColor = new Vector3(0.35f, 0.35f, 0.35f);
						effect2.DiffuseColor = new Vector3(1f, 1f, 1f);
						effect2.DirectionalLight0.Enabled = true;
						effect2.DirectionalLight0.Direction = new Vector3(0f, -0.7f, -1f);
						effect2.DirectionalLight0.DiffuseColor = new Vector3(1f, 1f, 1f);
					}

					mesh.Draw();
				}
			}
        }
    }
}
