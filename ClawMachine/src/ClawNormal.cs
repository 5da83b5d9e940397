/*
 * Runs one claw-machine game on the shared BEPUphysics space and drawer held by Game1. The
 * constructor builds the cabinet walls, the chute and a detector floor under it, loads sounds and
 * models, and calls ResetClaw to build the physical claw. Update runs once per frame with the
 * elapsed seconds and gamepad states. It spawns one prize per call until the cabinet is full,
 * steers the carriage toward a clamped target from stick or arrow-key input, and moves each turn
 * through flag-driven stages: pay and start the timer, drop, close, lift, return left, return
 * back, reopen. Collision events from the claw hub and from each prize feed those flags, and a
 * prize that touches the chute detector is removed and counted as won. DrawScore, DrawTimer and
 * DrawCredits render the counters into render targets that Draw maps onto quads inside the
 * cabinet, and Dispose stops the sounds, replaces the global physics space and clears the drawer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.SingleEntity;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Constraints.TwoEntity.JointLimits;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.MathExtensions;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Collidables.Events;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysicsDrawer.Models;
using BEPUphysicsDrawer.Lines;

namespace ClawMachine
{
    /// <summary>
    /// Keeps all of one machine's state in fields from construction until Dispose. Within that span
    /// only the claw is rebuilt, by DisposeClaw followed by ResetClaw, while the walls, chute and
    /// prizes stay in the physics space.
    /// </summary>
    public class ClawNormal //Normal Claw version
    {
        ContentManager Content;

        //User options
        public int numPrizes = 45; //Max prizes that can fit. Warning! Performance drops after ~55 on most hardware!!
        /// <summary>
        /// Stays true while Update is still adding prizes, and is set false in the same call that
        /// adds the last one.
        /// </summary>
        public bool addingPrizes = true;
        /// <summary>
        /// One credit is spent per turn at the moment the carriage first moves, except when
        /// Game1.machine1CreditMode is 3. A turn cannot start at 0, and reaching 0 when a turn
        /// finishes starts the lose countdown. DrawCredits pads it to two digits, so 5 shows as 05.
        /// </summary>
        public int credits = 50;
        bool useTimer = true;
        bool useCredits = true;
        int clawType = 1;

        //Status
        public bool gameWon = false;
        /// <summary>
        /// Set by Update 2.5 seconds after the last credit's turn ends, unless gameWon is already
        /// true. Either flag stops player input, the countdown and new drops.
        /// </summary>
        public bool gameLost = false;
        /// <summary>
        /// Set when a turn finishes with credits at 0; from then on loseDelay grows on every Update
        /// call.
        /// </summary>
        bool outOfCredits = false;
        bool lastTurn = false;
        /// <summary>
        /// Seconds since outOfCredits became true; past 2.5 the game is marked lost.
        /// </summary>
        float loseDelay = 0;
        
        //Claw machine logic
        Vector3 vBaseMinPos;
        /// <summary>
        /// Together with vBaseMinPos, the box that the carriage target is clamped into. It is inset
        /// by machineBuffer from each side wall, and both corners share one Y, so the clamp also
        /// pins the target's height. ResetClaw and Draw both recompute it from the current
        /// machineBuffer.
        /// </summary>
        Vector3 vBaseMaxPos;
        /// <summary>
        /// Where the linear servo pulls the carriage. Update adds the stick or return movement to
        /// it on each call and then clamps it.
        /// </summary>
        Vector3 vTargetPos;
        /// <summary>
        /// The target as set at reset. The first move that takes the target more than 1 unit away
        /// from it starts a paid turn.
        /// </summary>
        Vector3 vStartPos;
        Vector3 vLastTargetPos;
        /// <summary>
        /// The carriage cube, which the two servo motors hold at vTargetPos with a fixed
        /// orientation. The rope hangs the claw from its underside.
        /// </summary>
        public Box eBase;
        /// <summary>
        /// The hanging hub that the arms hinge on. Its collision event tells Update when a drop has
        /// reached a prize or the chute.
        /// </summary>
        Cylinder eClawBase;
        /// <summary>
        /// One compound body per arm, spaced evenly around the hub. ResetClaw sizes this array and
        /// jClaws to numClaws, and DisposeClaw sets both to null.
        /// </summary>
        CompoundBody[] eClaws;
        /// <summary>
        /// Hinges joining each arm to the hub. Their servo goal switches between clawOpenAngle and
        /// clawCloseAngle to open and close the claw.
        /// </summary>
        RevoluteJoint[] jClaws;
        /// <summary>
        /// Linear servo whose goal Update sets to vTargetPos on every call.
        /// </summary>
        SingleEntityLinearMotor mBase;
        /// <summary>
        /// Angular servo whose goal is the identity orientation, so the carriage keeps its rotation
        /// fixed.
        /// </summary>
        SingleEntityAngularMotor aBase;
        /// <summary>
        /// Rope between the carriage and the hub. Update raises its MaximumLength while dropping
        /// and lowers it while lifting, and reads the distance between its anchors to decide when a
        /// drop or a lift has ended.
        /// </summary>
        DistanceLimit dRope;
        /// <summary>
        /// Line drawn between the two rope anchors. Update moves its ends on each call, and Dispose
        /// removes it from the constraint drawer.
        /// </summary>
        Line lRope;
        /// <summary>
        /// Upright spring on the hub. Update eases its CorrectionFactor toward minUp while dropping
        /// and back toward maxUp while lifting and returning.
        /// </summary>
        UprightSpring up;

        //Game logic
        float clawDropTimer = 0;
        /// <summary>
        /// Together with clawDropTimer and clawBackTimer, the seconds spent in the drop,
        /// return-left and return-back stages. These stages are ended after clawMaxDropTime, 6 and
        /// 6 seconds even if their position checks never pass.
        /// </summary>
        float clawLeftTimer = 0;
        float clawBackTimer = 0;
        /// <summary>
        /// True once the current turn has been paid for; it is cleared when the turn finishes, so
        /// the next move charges again.
        /// </summary>
        bool hasMoved = false;
        /// <summary>
        /// Gates player input, the drop button and the turn-start check. It is false until all
        /// prizes have spawned, and again from a drop until the claw is back at the start corner
        /// and reopened.
        /// </summary>
        bool canControl = false;
        /// <summary>
        /// While true, the rope lengthens by clawDropSpeed per second and clawDropTimer runs; any
        /// of the close conditions in Update clears it.
        /// </summary>
        bool isDropping = false;
        /// <summary>
        /// While true, the rope shortens by clawLiftSpeed per second; it is cleared once the rope
        /// anchors are within 0.5 units of each other.
        /// </summary>
        bool isLifting = false;
        /// <summary>
        /// Return stages after a lift: first left to the left limit, then toward the front wall.
        /// During these stages Update sets mx or mz itself.
        /// </summary>
        bool isMovingLeft = false;
        bool isMovingBack = false;
        /// <summary>
        /// canClawHit is true only during a drop, and it lets cClawHit set didClawHit. Update
        /// checks and clears the pair, then starts closing.
        /// </summary>
        bool canClawHit = false;
        bool didClawHit = false;
        bool hasOpened = false;
        bool isWaitingToDrop = false;
        
        //Delays
        bool doDelay1 = false;
        /// <summary>
        /// Each doDelay flag counts the shared delay up and, past its threshold, sets its done
        /// flag; the next block turns that into the following stage. Stage 1 closes after 0.01 s,
        /// 1b waits 0.5 s and then lifts, 2 waits 0.5 s and then returns left, and 3 waits 1.5 s
        /// and then hands control back.
        /// </summary>
        bool doDelay1b = false;
        bool doDelay2 = false;
        bool doDelay3 = false;
        bool doDelay4 = false;
        bool doneDelay1 = false;
        bool doneDelay1b = false;
        bool doneDelay2 = false;
        bool doneDelay3 = false;
        bool doneDelay4 = false;
        /// <summary>
        /// Shared by all delay stages. Each stage resets it to 0 when it starts, so only one stage
        /// can be counting at a time without the two disturbing each other.
        /// </summary>
        float delay = 0;

        //Claw bounds
        float maxUp = 250;
        /// <summary>
        /// With maxUp, the two ends between which the upright spring's CorrectionFactor is eased:
        /// drops move it toward 1, while lifts and returns move it back toward 250.
        /// </summary>
        float minUp = 1;

        //Claw options
        int numClaws = 4;
        /// <summary>
        /// Number of boxes per arm that ResetClaw builds. A value of 2 builds shapes scaled by
        /// clawScale and clawThickness, 3 builds unscaled shapes, and any other value leaves each
        /// arm's shape list empty.
        /// </summary>
        int clawSegments = 2;
        /// <summary>
        /// Edge length of the carriage cube. The clamp box's Y subtracts half of it, so with the
        /// default sizes the target is held at 20.5 instead of 21.
        /// </summary>
        float clawBaseHeight = 1f;
        /// <summary>
        /// Multiplies the arm shapes, the arm and hub model sizes and machineBuffer. ResetClaw
        /// overwrites it for each claw type.
        /// </summary>
        float clawScale = 1.5f;
        /// <summary>
        /// Extra factor on the width and depth of each two-segment arm box; at clawScale 1.5 a box
        /// is 0.1 × 1.5 × 2 = 0.3 across.
        /// </summary>
        float clawThickness = 2f;
        /// <summary>
        /// Hinge servo goals in radians for open and closed. The arms start open and are sent to
        /// -0.7 when a drop ends.
        /// </summary>
        float clawOpenAngle = 0.1f;
        float clawCloseAngle = -0.7f;
        /// <summary>
        /// Divisor for the default hinge servo stiffness and damping. At 3000 each arm grips with
        /// 1/3000 of the default spring, so a larger value gives a softer grip.
        /// </summary>
        float clawGrabSoftness = 3000;
        /// <summary>
        /// Caps the hinge servo's corrective velocity, which limits how fast the arms can swing
        /// shut or open.
        /// </summary>
        float clawCloseSpeed = 3f;
        /// <summary>
        /// Carriage speed in units per second at full input; with mx at 1 and a 1/60 s frame, the
        /// target moves 0.133 units.
        /// </summary>
        float clawMoveSpeed = 8f;
        float clawReturnSpeed = 0.65f; //65% to match strafe speed
        /// <summary>
        /// Rope lengthening rate in units per second while dropping.
        /// </summary>
        float clawDropSpeed = 5;
        /// <summary>
        /// Seconds after which a drop is closed even if neither the depth check nor a collision
        /// stopped it. At 5 units per second, the rope limit has grown by 12.5 by then.
        /// </summary>
        float clawMaxDropTime = 2.5f;
        /// <summary>
        /// Rope shortening rate in units per second while lifting.
        /// </summary>
        float clawLiftSpeed = 3;

        //BEPUphysics debugging stuff
        bool showBepuClaw = false;

        //Box config
        #region Box config
        float machineWidth = 22;
        /// <summary>
        /// Cabinet sizes. The floor's top is at machineBaseHeight 8 and the case walls rise 13
        /// above it, so the interior spans y 8 to 21 and x and z -11 to 11.
        /// </summary>
        float machineLength = 22;
        float machineBaseHeight = 8;
        float machineCaseHeight = 13;
        float machineThickness = 0.5f;
        /// <summary>
        /// Inset of the clamp box from the side walls. The constructor's first bounds use 3.35, and
        /// ResetClaw replaces it with 1.75 times clawScale.
        /// </summary>
        float machineBuffer = 3.35f;
        /// <summary>
        /// Side length of the square chute opening left in the floor at the front-left corner, and
        /// the height of the lip walls around it.
        /// </summary>
        float machineChuteSize = 7.2f;
        float machineChuteHeight = 3.2f;
        bool showBepuContainer = false;
        #endregion

        //Boxes for containing prizes
        Box eLeft;
        Box eRight;
        Box eFront;
        Box eBack;
        Box eTop;
        Box eRoof;
        Box eBackLeftCorner;
        Box eBackRightCorner;
        Box eFrontLeftCorner;
        Box eFrontRightCorner;
        /// <summary>
        /// The floor is split into two boxes so that a chute-sized square at the corner with the
        /// lowest X and highest Z has no floor.
        /// </summary>
        Box eFloor1;
        Box eFloor2;
        Box eChuteBack;
        Box eChuteRight;
        Box eLeftBase;
        Box eRightBase;
        Box eFrontBase;
        Box eBackBase;
        /// <summary>
        /// Invisible walls stacked on the chute walls up to the roof. The rules for their collision
        /// group decide whether prizes and the claw are stopped by them.
        /// </summary>
        Box eChuteBlockBack;
        Box eChuteBlockRight;
        /// <summary>
        /// Detector box under the chute opening; a prize that touches it is counted as won.
        /// </summary>
        Box dChute;
        PushField ps;
        PushField ps2;
        PushField pBlocker1;
        PushField pBlocker2;
        PushField pFront;
        PushField pBack;
        PushField pLeft;
        PushField pRight;

        //Sounds
        SoundEffect sCredit;
        SoundEffect sDrop, sWin, sClose, sOpen, sRaise;
        SoundEffect sTick, sTimeUp;
        SoundEffect sAmbient, sLoop1, sLoop2, sLoop3;
        public SoundEffectInstance siAmbient, siLoop1, siLoop2, siLoop3;

        //Prize collision
        int cCounter = 0;

        //Models
        Microsoft.Xna.Framework.Graphics.Model clawModel, clawCenterModel, clawBaseModel, clawCylinder;
        Microsoft.Xna.Framework.Graphics.Model machineModel;
        BasicEffect machineEffect;
        /// <summary>
        /// One slot per prize, indexed like the collision Tag string. A won prize's slot is set to
        /// null, along with the same slot in pUp and boxModels.
        /// </summary>
        public CompoundBody[] eBoxes;
        UprightSpring[] pUp;
        /// <summary>
        /// Render models that follow eBoxes at the same index.
        /// </summary>
        DisplayEntityModel[] boxModels;
        Microsoft.Xna.Framework.Graphics.Model prize01, prize02, prize03, prize04, prize05, prize06, prize07, prize08, prize09;
        /// <summary>
        /// Counts every AddPrize call, while prizesWon counts prizes removed through the chute.
        /// </summary>
        public int totalPrizes;
        public int prizesWon;
        /// <summary>
        /// Spawn pacing. Any positive dt makes it exceed 0, so in practice one prize is added per
        /// Update call.
        /// </summary>
        float prizeDelay;
        /// <summary>
        /// Number of prize slots filled so far, which is also the index passed to AddPrize.
        /// </summary>
        int currentPrizes;
        int activeCount;
        /// <summary>
        /// Set when the last prize spawns and cleared in the same Update call, which then gives the
        /// player control.
        /// </summary>
        public bool settlingPrizes = false;

        //Rendering services
        RenderTarget2D rtScore, rtTimer, rtCredits;
        /// <summary>
        /// Each quad is 169 by 150 units, the same as its render target's pixel size, and Draw
        /// scales it by 0.015 to fit inside the cabinet.
        /// </summary>
        Quad qScore, qTimer, qCredits;

        //Collision groups
        CollisionGroup cgClaw, cgPrize, cgChute, cgBlocker, cgRoof;

        //Misc services
        int iTimer = 15; //Timer in seconds
        /// <summary>
        /// iTimer's value at the end of the previous Update call. The countdown reacts only when
        /// iTimer changes to a new whole number.
        /// </summary>
        int lastITimer = 15;
        /// <summary>
        /// Starting time of each turn. 15.4 rounds to 15, and the first tick at 4 comes once the
        /// timer reaches 4.5, 10.9 seconds later.
        /// </summary>
        float timerStart = 15.4f;
        /// <summary>
        /// Counts down in seconds while timerRunning is true. DrawTimer prints it and turns it red
        /// below 5.5.
        /// </summary>
        float timer = 15.4f;
        bool timerEnabled = true;
        /// <summary>
        /// Set when a paid turn starts and cleared on the drop. The drop button works only while it
        /// is true.
        /// </summary>
        bool timerRunning = false;
        /// <summary>
        /// Smoothed sideways input: roughly -1 to 1 from the stick plus the arrow keys, or -0.65
        /// while the claw returns left.
        /// </summary>
        float mx;
        float my;
        /// <summary>
        /// Smoothed forward and back input on the same scale. The stick's Y is negated so that
        /// pushing up moves toward -Z, the back wall where Draw puts the counters.
        /// </summary>
        float mz;
        Explosion explosion;
        Explosion explosion2;
        Explosion explosion3;
        Random r;
        Color ledbg = new Color(1, 1, 1, 0.05f); //The color for the "unlit" LED segments
        int fcounter = 0;
        int rn = 0;
        int rn2 = 0;

        //Prize placing
        float sY = 0;

        //Basic effect for claw model
        BasicEffect effect;
        SamplerState ss;

        /// <summary>
        /// Adds everything to the shared Game1.space and Game1.drawer. The collision groups and
        /// lRope are created before ResetClaw because it assigns cgClaw to the claw bodies and sets
        /// lRope's ends; the walls are added after it. The claw type that ResetClaw uses comes from
        /// Game1.machine1ClawType.
        /// </summary>
        public ClawNormal(ContentManager content, GraphicsDevice graphics, bool UseTimer, bool UseCredits, int ClawType)
        {
            //Force 40 prizes due to rendering issues
            numPrizes = 40;

            Content = content;
            useTimer = UseTimer;
            useCredits = UseCredits;
            clawType = ClawType;
            // Selects the bloom preset at index 1 for this machine.
            Game1.bloom.Settings = BloomSettings.PresetSettings[1];
            // Off-screen targets for the three counters. DrawScore, DrawTimer and DrawCredits fill
            // them, and Draw uses them as quad textures.
            rtScore = new RenderTarget2D(graphics, 169, 150);
            rtTimer = new RenderTarget2D(graphics, 169, 150);
            rtCredits = new RenderTarget2D(graphics, 169, 150);
            qScore = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169, 150);
            qTimer = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169, 150);
            qCredits = new Quad(Vector3.Zero, Vector3.Backward, Vector3.Up, 169, 150);

            //Load sounds
            sCredit = Content.Load<SoundEffect>("sounds\\coin3");
            sDrop = Content.Load<SoundEffect>("sounds\\UIdivebeep");
            sWin = Content.Load<SoundEffect>("sounds\\ui_misc12");
            sRaise = Content.Load<SoundEffect>("sounds\\lift1");
            sOpen = Content.Load<SoundEffect>("sounds\\ui_clicks12");
            sClose = Content.Load<SoundEffect>("sounds\\ui_clicks12");
            sTick = Content.Load<SoundEffect>("sounds\\uierror1");
            sTimeUp = Content.Load<SoundEffect>("sounds\\ui_misc21");
            sAmbient = content.Load<SoundEffect>("sounds\\AfternoonAmbientWind03");
            // The background sounds play through instances so they can loop and be stopped later;
            // Update also pans all four from the camera yaw.
            siAmbient = sAmbient.CreateInstance();
            siAmbient.IsLooped = true;
            siAmbient.Volume = 0.5f;
            sLoop1 = content.Load<SoundEffect>("sounds\\loop1");
            siLoop1 = sLoop1.CreateInstance();
            siLoop1.IsLooped = true;
            siLoop1.Volume = 0.5f;
            sLoop2 = content.Load<SoundEffect>("sounds\\loop2");
            siLoop2 = sLoop2.CreateInstance();
            siLoop2.IsLooped = true;
            siLoop2.Volume = 0.65f;
            sLoop3 = content.Load<SoundEffect>("sounds\\space_loop6");
            siLoop3 = sLoop3.CreateInstance();
            siLoop3.IsLooped = true;
            siLoop3.Volume = 0.5f;

            //Basic effect
            effect = new BasicEffect(graphics);
            // effect draws the counter quads; Draw sets its World and Texture for each quad in
            // turn.
            effect.PreferPerPixelLighting = true;
            effect.AmbientLightColor = Vector3.One;
            effect.DiffuseColor = Vector3.One;
            effect.World = Matrix.Identity;

            //Default collision rule group
            cgClaw = new CollisionGroup();

            //Invisible blocker collision rule group
            cgBlocker = new CollisionGroup();

            //Chute collision rule group
            cgChute = new CollisionGroup();
            
            //Prize collision rule group
            cgPrize = new CollisionGroup();

            //Ceiling collision rule group
            cgRoof = new CollisionGroup();

            //BEPU setup stuff
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), -machineLength / 2f + machineBuffer);
            // These starting bounds use machineBuffer 3.35. ResetClaw, called below, recomputes
            // them and vTargetPos from a buffer tied to the claw type.
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), machineLength / 2f - machineBuffer);
            vTargetPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight, machineLength / 2f - machineBuffer);
            vStartPos = vTargetPos;
            vLastTargetPos = vTargetPos;
            prizesWon = 0;

            //effects
            machineEffect = new BasicEffect(graphics);
            machineEffect.EnableDefaultLighting();
            machineEffect.PreferPerPixelLighting = true;
            machineEffect.AmbientLightColor = Vector3.One;
            machineEffect.DiffuseColor = Vector3.One;
            machineEffect.World = Matrix.Identity * Matrix.CreateTranslation(0, 10, 0);

            //Turn on the solver!
            Game1.space.Solver.IterationLimit = 4; //Higher number leads to more accurate  simulation, lower leads to better performance. Lower results in less accurate simulation.
            // Entities whose velocity stays below 0.5 for at least 1 second become candidates for
            // deactivation. ResetClaw sets the claw hub and arms always active, so this does not
            // put them to sleep.
            Game1.space.DeactivationManager.LowVelocityTimeMinimum = 1f;
            Game1.space.DeactivationManager.VelocityLowerLimit = 0.5f; //Raise this to reduce movement sensitivity

            //Load models
            machineModel = content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\machine7_merged");
            clawModel = content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\claw\\claw_arm");
            clawCenterModel = content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\claw\\claw_center");
            clawBaseModel = content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\claw\\claw_base");
            clawCylinder = content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\claw\\cylinder");

            //Basic line drawer for rope
            lRope = new Line(Color.Black, Color.Black, Game1.ConstraintDrawer); //Show rope for debugging

            //Create the base entity
            ResetClaw();

            //Container
            //Configuration
            eBack = new Box(new Vector3(0, machineBaseHeight + machineCaseHeight - (machineCaseHeight / 2), -machineLength / 2 - machineThickness / 2), machineWidth, machineCaseHeight, machineThickness);
            // The back wall is centred at y 14.5 and z -11.25, 22 wide, 13 tall and 0.5 thick, so
            // it covers y 8 to 21 just behind the interior face at z -11.
            Game1.space.Add(eBack);
            if (showBepuContainer) { Game1.drawer.Add(eBack, 6); }

            // The side walls follow the same pattern along X, centred half a thickness outside x =
            // ±11.
            eLeft = new Box(new Vector3(-machineWidth / 2 - machineThickness / 2, machineBaseHeight + machineCaseHeight - (machineCaseHeight / 2), 0), machineThickness, machineCaseHeight, machineLength);
            Game1.space.Add(eLeft);

            eRight = new Box(new Vector3(machineWidth / 2 + machineThickness / 2, machineBaseHeight + machineCaseHeight - (machineCaseHeight / 2), 0), machineThickness, machineCaseHeight, machineLength);
            Game1.space.Add(eRight);

            eFront = new Box(new Vector3(0, machineBaseHeight + machineCaseHeight - (machineCaseHeight / 2), machineLength / 2 + machineThickness / 2), machineWidth, machineCaseHeight, machineThickness);
            Game1.space.Add(eFront);

            //Corners
            eBackLeftCorner = new Box(new Vector3(-machineWidth / 2 - machineThickness / 2, (machineBaseHeight + machineCaseHeight) / 2, -machineLength / 2 - machineThickness / 2), machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            // Corner posts fill the gaps where the wall slabs meet. They run the full height from
            // y 0 to 21, centred at 10.5.
            Game1.space.Add(eBackLeftCorner);
            if (showBepuContainer) { Game1.drawer.Add(eBackLeftCorner, 4); }

            eBackRightCorner = new Box(new Vector3(machineWidth / 2 + machineThickness / 2, (machineBaseHeight + machineCaseHeight) / 2, -machineLength / 2 - machineThickness / 2), machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eBackRightCorner);
            if (showBepuContainer) { Game1.drawer.Add(eBackRightCorner, 4); }

            eFrontLeftCorner = new Box(new Vector3(-machineWidth / 2 - machineThickness / 2, (machineBaseHeight + machineCaseHeight) / 2, machineLength / 2 + machineThickness / 2), machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontLeftCorner);
            if (showBepuContainer) { Game1.drawer.Add(eFrontLeftCorner, 4); }

            eFrontRightCorner = new Box(new Vector3(machineWidth / 2 + machineThickness / 2, (machineBaseHeight + machineCaseHeight) / 2, machineLength / 2 + machineThickness / 2), machineThickness, machineCaseHeight + machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontRightCorner);
            if (showBepuContainer) { Game1.drawer.Add(eFrontRightCorner, 4); }

            //Floor
            //Inner container
            //Configuration
            int floorDrawGroup = 0;

            // Centred at z -3.6 with length 14.8, this floor covers z -11 to 3.8 across the full
            // width, and its top is at y 8.
            eFloor1 = new Box(new Vector3(0, machineBaseHeight - machineThickness / 2, -machineLength / 2 + (machineLength - machineChuteSize) / 2), machineWidth, machineThickness, machineLength - machineChuteSize);
            Game1.space.Add(eFloor1);
            if (showBepuContainer) { Game1.drawer.Add(eFloor1, floorDrawGroup); }

            // Centred at x 3.6 and z 7.4, this floor covers x -3.8 to 11 and z 3.8 to 11. That
            // leaves the square x -11 to -3.8, z 3.8 to 11 open; this is the same corner as the
            // claw's start position, which has minimum X and maximum Z.
            eFloor2 = new Box(new Vector3(machineChuteSize / 2, machineBaseHeight - machineThickness / 2, this.eFloor1.Position.Z + eFloor1.Length / 2 + machineChuteSize / 2), machineWidth - machineChuteSize, machineThickness, machineChuteSize);
            Game1.space.Add(eFloor2);
            if (showBepuContainer) { Game1.drawer.Add(eFloor2, floorDrawGroup); }

            //Chute
            eChuteBack = new Box(this.eFloor1.Position + new Vector3(-eFloor1.HalfWidth + machineChuteSize / 2, -machineBaseHeight / 2 + machineChuteHeight / 2, eFloor1.HalfLength), machineChuteSize, machineBaseHeight + machineChuteHeight, machineThickness / 2);
            Game1.space.Add(eChuteBack);
            if (showBepuContainer) { Game1.drawer.Add(eChuteBack, floorDrawGroup); }

            // Works out to centre (-3.925, 5.35, 7.4) and length 6.95, so this wall runs along the
            // opening's inner edge near x -3.8 with the same height as eChuteBack.
            eChuteRight = new Box(this.eFloor2.Position + new Vector3(-eFloor2.HalfWidth - machineThickness / 4, -machineBaseHeight / 2 + machineChuteHeight / 2, 0), machineThickness / 2, machineBaseHeight + machineChuteHeight, eFloor2.Length - machineThickness / 2);
            Game1.space.Add(eChuteRight);
            if (showBepuContainer) { Game1.drawer.Add(eChuteRight, floorDrawGroup); }

            // Centred at y 16.1 with height 10.3, this blocker spans y 10.95 to 21.25. It starts
            // exactly at the top of the chute wall below it and reaches the roof.
            eChuteBlockBack = new Box(new Vector3(this.eChuteBack.Position.X, machineBaseHeight + machineCaseHeight / 2 + machineChuteHeight / 2, eChuteBack.Position.Z), machineChuteSize, machineCaseHeight - machineChuteHeight + machineThickness, machineThickness / 2);
            eChuteBlockBack.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockBack);

            eChuteBlockRight = new Box(new Vector3(this.eChuteRight.Position.X, machineBaseHeight + machineCaseHeight / 2 + machineChuteHeight / 2, eChuteRight.Position.Z), machineThickness / 2, machineCaseHeight - machineChuteHeight + machineThickness , machineChuteSize);
            eChuteBlockRight.CollisionInformation.CollisionRules.Group = cgBlocker;
            Game1.space.Add(eChuteBlockRight);

            //Add rules to the group
            CollisionGroup.DefineCollisionRule(cgClaw, cgBlocker, CollisionRule.NoSolver); //Prevent claw from colliding with chute blockers
            CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.Normal); //Keep prizes out of the chute while they spawn

            //Above container
            //Configuration
            eBackBase = new Box(new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, -machineLength / 2 - machineThickness / 2), machineWidth, machineBaseHeight, machineThickness);
            // The height expression reduces to machineBaseHeight / 2 = 4, so these walls enclose
            // the base from y 0 to 8, below the case walls.
            Game1.space.Add(eBackBase);
            if (showBepuContainer) { Game1.drawer.Add(eBackBase, 6); }

            eLeftBase = new Box(new Vector3(-machineWidth / 2 - machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, 0), machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eLeftBase);
            if (showBepuContainer) { Game1.drawer.Add(eLeftBase, 6); }

            eRightBase = new Box(new Vector3(machineWidth / 2 + machineThickness / 2, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, 0), machineThickness, machineBaseHeight, machineLength);
            Game1.space.Add(eRightBase);
            if (showBepuContainer) { Game1.drawer.Add(eRightBase, 6); }

            eFrontBase = new Box(new Vector3(0, machineBaseHeight + machineCaseHeight - machineCaseHeight - machineBaseHeight / 2, machineLength / 2 + machineThickness / 2), machineWidth, machineBaseHeight, machineThickness);
            Game1.space.Add(eFrontBase);
            if (showBepuContainer) { Game1.drawer.Add(eFrontBase, 6); }

            //Ceiling
            eTop = new Box(Vector3.Up * (machineBaseHeight + machineCaseHeight + machineThickness / 2), machineWidth + machineThickness * 2, machineThickness, machineLength + machineThickness * 2);
            Game1.space.Add(eTop);
            if (showBepuContainer) { Game1.drawer.Add(eTop, 6); }

            //Chute floor that detects won prizes
            dChute = new Box(eChuteBack.Position + (Vector3.Backward * eChuteRight.HalfLength) + Vector3.Down * (machineChuteHeight * 1), eChuteBack.Width - (machineThickness * 2), machineBaseHeight / 3 , eChuteRight.Length - machineThickness);
            // cPrizeHit compares other.Tag with this string to tell the detector apart from
            // everything else.
            dChute.CollisionInformation.Tag = "chute";
            // cClawHit accepts a touch on cgChute, as well as on a prize, as the end of a drop.
            dChute.CollisionInformation.CollisionRules.Group = cgChute;
            Game1.space.Add(dChute);

            //Prizes
            //Configuration
            prize01 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\bear");
            // prize01 to prize08 correspond to prizeType 0 to 7 in AddPrize.
            prize02 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\duck");
            prize03 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\teddy");
            prize04 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\crate");
            prize05 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\giraffe");
            prize06 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\soccer1");
            prize07 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\rabbit");
            prize08 = Content.Load<Microsoft.Xna.Framework.Graphics.Model>("models\\normal\\teddy2");


            //Create box items
            r = new Random();
            // Every array is sized by numPrizes, which the constructor set to 40 above. All three
            // share the same slot indexes.
            boxModels = new DisplayEntityModel[numPrizes];
            pUp = new UprightSpring[numPrizes];
            eBoxes = new CompoundBody[numPrizes];
            // Update adds one prize per call until this reaches numPrizes.
            currentPrizes = 0;

            //Push fields
            explosion = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Forward * vBaseMaxPos.Z + Vector3.Right * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);
            explosion2 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Backward * vBaseMaxPos.Z + Vector3.Right * (vBaseMaxPos.X / 2), 1f, 8f, cgPrize, Game1.space);
            explosion3 = new Explosion(Vector3.Up * (machineBaseHeight + 0.5f) + Vector3.Forward * (vBaseMaxPos.Z / 2) + Vector3.Left * vBaseMaxPos.X, 1f, 8f, cgPrize, Game1.space);

            //Setup VFX
            Game1.camera.Position = Vector3.Backward * 35 + Vector3.Right * 0 + Vector3.Up * 12;

            // The ambient loop is started here only when Game1.playMusic is true.
            if (siAmbient.State != SoundState.Playing && Game1.playMusic == true)
            {
                siAmbient.Play();
            }
        }
        /// <summary>
        /// Creates prize i with shape type prizeType (0 to 7). Any other prizeType leaves eBoxes[i]
        /// null, and the lines after the shape block would then throw.
        /// </summary>
        private void AddPrize(int i, int prizeType)
        {
            // Each prize type below draws its own random scale, which sizes both the physics boxes
            // and, in the LocalTransform step, the display model.
            float sizeScale = 1.5f;
            // 0 or 1, choosing which of two overlapping rectangles the prize spawns over. Both
            // rectangles leave out the chute corner at minimum X and maximum Z.
            int spawnSide = r.Next(0, 2);
            Vector3 pos = Vector3.Zero;

            //Pick location from left or right side
            if (spawnSide == 0)
            {
                // Casting to int truncates toward zero, and Random.Next excludes its upper bound.
                // With a quad claw's bounds (±8.375), X is -8 to 7 and Z is -8 to 0 (the upper
                // bound is (int)1.175 = 1). The height is 2 above sY over the floor.
                pos = new Vector3(r.Next((int)vBaseMinPos.X, (int)vBaseMaxPos.X), machineBaseHeight + sY + 2, r.Next((int)vBaseMinPos.Z, (int)(vBaseMaxPos.Z - machineChuteSize)));
            }
            else
            {
                // With a quad claw's bounds, X is -1 to 7 (the lower bound is (int)-1.175 = -1)
                // and Z is -8 to 7, which keeps the prize off the low-X strip next to the chute.
                pos = new Vector3(r.Next((int)(vBaseMinPos.X + machineChuteSize), (int)vBaseMaxPos.X), machineBaseHeight + sY + 2, r.Next((int)vBaseMinPos.Z, (int)vBaseMaxPos.Z));
            }
            
            //Generate random prize model

            //Bear
            if (prizeType == 0)
            {
                // Bear: a single box with a scale in [1, 2.3).
                sizeScale = (float)r.NextDouble() * 1.3f + 1;
                // Shape entries are placed in world space at pos plus their scaled offsets. The
                // body's total mass is 0.5 whatever its size, and each entry has weight 1.
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                    new CompoundShapeEntry(new BoxShape(0.6f * sizeScale, 1.1f * sizeScale, 1.65f * sizeScale), new RigidTransform(pos , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Duck
            if (prizeType == 1)
            {
                // Duck: four boxes with a scale in [1.5, 2.5).
                sizeScale = (float)r.NextDouble() * 1f + 1.5f;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                    new CompoundShapeEntry(new BoxShape(0.6f * sizeScale, 0.9f * sizeScale, 0.6f * sizeScale), new RigidTransform(pos + new Vector3((0) * sizeScale, (-0.1f) * sizeScale, (0.24f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                    new CompoundShapeEntry(new BoxShape(0.6f * sizeScale, 0.3f * sizeScale, 0.4f * sizeScale), new RigidTransform(pos + new Vector3((0) * sizeScale, (-0.09f) * sizeScale, (0.7f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                    new CompoundShapeEntry(new BoxShape(0.8f * sizeScale, 1.15f * sizeScale, 1.1f * sizeScale), new RigidTransform(pos + new Vector3((-0) * sizeScale, (-1f) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                    new CompoundShapeEntry(new BoxShape(1.8f * sizeScale, 0.3f * sizeScale, 0.4f * sizeScale), new RigidTransform(pos + new Vector3((-0) * sizeScale, (-0.8f) * sizeScale, (0.1f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Teddy
            if (prizeType == 2)
            {
                // Teddy: three boxes with a scale in [1, 2.5).
                sizeScale = (float)r.NextDouble() * 1.5f + 1;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                    new CompoundShapeEntry(new BoxShape(0.6f * sizeScale, 0.6f * sizeScale, 0.4f * sizeScale), new RigidTransform(pos + new Vector3((0) * sizeScale, (-0.16f) * sizeScale, (0.14f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                    new CompoundShapeEntry(new BoxShape(0.6f * sizeScale, 1.1f * sizeScale, 0.5f * sizeScale), new RigidTransform(pos + new Vector3((-0) * sizeScale, (-1f) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                    new CompoundShapeEntry(new BoxShape(1.8f * sizeScale, 0.3f * sizeScale, 0.3f * sizeScale), new RigidTransform(pos + new Vector3((-0) * sizeScale, (-0.5f) * sizeScale, (0.1f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Crate
            if (prizeType == 3)
            {
                // Crate: a cube whose side equals sizeScale, in [1, 3).
                sizeScale = (float)r.NextDouble() * 2f + 1;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                    new CompoundShapeEntry(new BoxShape(sizeScale * 1, sizeScale * 1, sizeScale * 1), new RigidTransform(pos + new Vector3((0) * sizeScale, (0) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Giraffe
            if (prizeType == 4)
            {
                // Giraffe: one tall box, 3.6 times a scale in [0.5, 1.5).
                sizeScale = (float)r.NextDouble() * 1f + 0.5f;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                         new CompoundShapeEntry(new BoxShape(sizeScale * 1.6f, sizeScale * 3.6f, sizeScale * 1.2f), new RigidTransform(pos + new Vector3((0) * sizeScale, (0) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Soccerball
            if (prizeType == 5)
            {
                // Soccer ball: approximated by a cube of side 1.75 times a scale in [0.75, 1.75).
                sizeScale = (float)r.NextDouble() * 1f + 0.75f;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                         new CompoundShapeEntry(new BoxShape(sizeScale * 1.75f, sizeScale * 1.75f, sizeScale * 1.75f), new RigidTransform(pos + new Vector3((0) * sizeScale, (0) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Rabbit
            if (prizeType == 6)
            {
                // Rabbit: two boxes stacked 1.2 × sizeScale apart, with a scale in [1.3, 2.3).
                sizeScale = (float)r.NextDouble() * 1f + 1.3f;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                     new CompoundShapeEntry(new BoxShape(sizeScale * 1.25f, sizeScale * 1.2f, sizeScale * 0.75f), new RigidTransform(pos + new Vector3((0) * sizeScale, (0) * sizeScale, (0.2f) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                     new CompoundShapeEntry(new BoxShape(sizeScale * 1.75f, sizeScale * 1.2f, sizeScale * 1.15f), new RigidTransform(pos + new Vector3((0) * sizeScale, (1.2f) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            //Teddy2
            if (prizeType == 7)
            {
                // Teddy2: one box with a scale in [1.3, 2.3).
                sizeScale = (float)r.NextDouble() * 1f + 1.3f;
                eBoxes[i] = new CompoundBody(new List<CompoundShapeEntry>
                    {
                         new CompoundShapeEntry(new BoxShape(sizeScale * 0.8f, sizeScale * 2.3f, sizeScale * 1.3f), new RigidTransform(pos + new Vector3((0) * sizeScale, (0) * sizeScale, (0) * sizeScale) , Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(0))) ), 1),
                }, 0.5f);
            }
            // Random turn about the vertical axis, anywhere from 0 up to a full revolution.
            eBoxes[i].Orientation = Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY((float)(r.NextDouble() * Math.PI * 2)));
            // Being in cgPrize means the prize hits the chute blockers until a turn starts, and
            // passes through them during one.
            eBoxes[i].CollisionInformation.CollisionRules.Group = cgPrize;
            // The slot index as text; cPrizeHit parses it back to find and clear this slot.
            eBoxes[i].CollisionInformation.Tag = i.ToString();
            // InitialCollisionDetected fires when this prize starts touching something. cPrizeHit
            // ignores every contact except the chute detector.
            eBoxes[i].CollisionInformation.Events.InitialCollisionDetected += cPrizeHit;
            Game1.space.Add(eBoxes[i]);

            //Add models
            if (prizeType == 0)
            {
                // The model from prize01 to prize08 follows prizeType 0 to 7, matching the shape
                // chosen above.
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize01, Game1.drawer);
            }
            else if (prizeType == 1)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize02, Game1.drawer);
            }
            else if (prizeType == 2)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize03, Game1.drawer);
            }
            else if (prizeType == 3)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize04, Game1.drawer);
            }
            else if (prizeType == 4)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize05, Game1.drawer);
            }
            else if (prizeType == 5)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize06, Game1.drawer);
            }
            else if (prizeType == 6)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize07, Game1.drawer);
            }
            else if (prizeType == 7)
            {
                boxModels[i] = new DisplayEntityModel(eBoxes[i], prize08, Game1.drawer);
            }

            //Fix model orientation
            if (prizeType == 0)
            {
                // Each LocalTransform scales the model by sizeScale times a per-model factor, then
                // shifts it by offsets scaled the same way so it sits over the physics shape. For
                // a bear with sizeScale 2, the model is scaled by 0.01 and moved 1.1 down and 0.2
                // toward -Z.
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.005f) * Matrix.CreateTranslation(Vector3.Down * 0.55f * sizeScale + Vector3.Forward * 0.1f * sizeScale);
            }
            if (prizeType == 1)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.02f) * Matrix.CreateTranslation(Vector3.Down * 1.1f * sizeScale + Vector3.Forward * 0.12f * sizeScale);
            }
            if (prizeType == 2)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.12f) * Matrix.CreateTranslation(Vector3.Down * 0.22f * sizeScale + Vector3.Backward * 0.4f * sizeScale + Vector3.Right * 0.32f * sizeScale);
            }
            if (prizeType == 3)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.01f) * Matrix.CreateTranslation(Vector3.Down * 0 * sizeScale + Vector3.Backward * 0.6f * sizeScale + Vector3.Right * 0 * sizeScale);
            }
            if (prizeType == 4)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.5f) * Matrix.CreateTranslation(Vector3.Down * 0.6f * sizeScale + Vector3.Forward * 0 * sizeScale + Vector3.Right * 0 * sizeScale);
            }
            if (prizeType == 5)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.01f) * Matrix.CreateTranslation(Vector3.Down * 0 * sizeScale + Vector3.Forward * 0 * sizeScale + Vector3.Right * 0 * sizeScale);
            }
            if (prizeType == 6)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.1f) * Matrix.CreateTranslation(Vector3.Down * 1.2f * sizeScale + Vector3.Backward * -0f * sizeScale + Vector3.Right * 0 * sizeScale);
            }
            if (prizeType == 7)
            {
                boxModels[i].LocalTransform *= Matrix.CreateScale(sizeScale * 0.16f) * Matrix.CreateTranslation(Vector3.Down * 0.15f * sizeScale + Vector3.Backward * 0f * sizeScale + Vector3.Right * 0 * sizeScale);
            }
            Game1.drawer.Add(boxModels[i]);
            // Counted only after the prize is in both the physics space and the drawer.
            totalPrizes++;
        }
        /// <summary>
        /// Removes every claw body and constraint from Game1.space and drops the arm arrays. It
        /// loops over numClaws, so it must run before ResetClaw changes numClaws for a new type.
        /// Update and Draw need ResetClaw to run again before they touch the claw. lRope stays in
        /// the constraint drawer, and ResetClaw reuses it.
        /// </summary>
        public void DisposeClaw()
        {
            //Destroy claw
            Game1.space.Remove(up);
            up = null;
            Game1.space.Remove(dRope);
            dRope = null;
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
        /// <summary>
        /// Call before you use a claw for the first time, or to reset it.
        /// </summary>
        public void ResetClaw()
        {
            //Set claw variables
            if (Game1.machine1ClawType == 1)//Twin
            {
                // The claw type comes from Game1.machine1ClawType and picks the arm count, size,
                // grip softness and closing speed. Any value outside 1 to 5 keeps whatever values
                // the fields already hold.
                numClaws = 2;
                clawScale = 1.45f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 2000;
                clawCloseSpeed = 5f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine1ClawType == 2)//Triple
            {
                numClaws = 3;
                clawScale = 1.25f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine1ClawType == 3) //Quad
            {
                numClaws = 4;
                clawScale = 1.5f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000;
                clawCloseSpeed = 3f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine1ClawType == 4) //Quint
            {
                numClaws = 5;
                clawScale = 1.7f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 3000;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }
            else if (Game1.machine1ClawType == 5) //Medieval
            {
                numClaws = 5;
                clawScale = 2f;
                clawOpenAngle = 0.1f;
                clawCloseAngle = -0.7f;
                clawGrabSoftness = 1000;
                clawCloseSpeed = 4f;
                clawMoveSpeed = 8f;
            }

            // This ties the wall inset to the claw size. Twin gives 2.5375, triple 2.1875, quad
            // 2.625, quint 2.975 and medieval 3.5.
            machineBuffer = 1.75f * clawScale;

            // Recomputed from the new buffer; for a quad claw, the carriage's X and Z range
            // becomes -8.375 to 8.375.
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), -machineLength / 2f + machineBuffer);
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), machineLength / 2f - machineBuffer);
            // The start is the corner with minimum X and maximum Z, above the chute. Its Y of 21
            // is half a unit above the clamp box, and the first clamp in Update removes that
            // difference.
            vTargetPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight, machineLength / 2f - machineBuffer);
            vStartPos = vTargetPos;
            vLastTargetPos = vTargetPos;

            float clawMass = 1f;

            // Carriage cube of side clawBaseHeight at the start point, with mass 1.
            this.eBase = new Box(vTargetPos, clawBaseHeight, clawBaseHeight, clawBaseHeight, clawMass);
            this.eBase.CollisionInformation.CollisionRules.Group = cgClaw;
            Game1.space.Add(eBase);
            if (showBepuClaw) { Game1.drawer.Add(eBase, 2); }
            // The servo's goal starts at the carriage's own position; Update replaces it with
            // vTargetPos on every call.
            mBase = new SingleEntityLinearMotor(eBase, eBase.Position);
            mBase.Settings.Mode = MotorMode.Servomechanism;
            Game1.space.Add(mBase);
            aBase = new SingleEntityAngularMotor(eBase);
            aBase.Settings.Mode = MotorMode.Servomechanism;
            aBase.Settings.Servo.Goal = Quaternion.Identity;
            Game1.space.Add(aBase);

            // Hub cylinder 2 units below the carriage, with height 0.5 and radius 0.3.
            eClawBase = new Cylinder(vTargetPos + Vector3.Down * 2, 0.5f, 0.3f, clawMass);
            // Always active, so deactivation never freezes the hub.
            eClawBase.ActivityInformation.IsAlwaysActive = true;
            eClawBase.CollisionInformation.CollisionRules.Group = cgClaw;
            // Runs cClawHit each time the hub starts touching something.
            eClawBase.CollisionInformation.Events.InitialCollisionDetected += cClawHit;
            Game1.space.Add(eClawBase);
            if (showBepuClaw) { Game1.drawer.Add(eClawBase); }

            //Create the claw arms
            eClaws = new CompoundBody[numClaws];
            jClaws = new RevoluteJoint[numClaws];
            // Angle between arms in degrees: 180 for 2 arms, 120 for 3, 90 for 4 and 72 for 5.
            float clawAngle = 360f / numClaws;
            for (int i = 0; i < numClaws; i++)
            {
                //Construct claw pieces
                List<CompoundShapeEntry> cClamp = new List<CompoundShapeEntry>();

                if (clawSegments == 2)
                {
                    // For arm i, both segment centres sit 0.75 × clawScale out from the hub along
                    // that arm's direction. The upper one is 0.6 × clawScale below the hub, tilted
                    // -30 degrees about Z. The lower one is 1.54 × clawScale below, tilted +30
                    // degrees, which bends the finger inward.
                    cClamp.Add(
                    new CompoundShapeEntry(
                        new BoxShape(0.1f * clawScale * clawThickness, 1.2f * clawScale, 0.1f * clawScale * clawThickness),
                        new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f * clawScale, -0.6f * clawScale, 0 * clawScale), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-30)))),
                        1f
                        ));
                    cClamp.Add(
                    new CompoundShapeEntry(
                        new BoxShape(0.1f * clawScale * clawThickness, 1.2f * clawScale, 0.1f * clawScale * clawThickness),
                        new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f * clawScale, -1.54f * clawScale, 0 * clawScale), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(30)))),
                        1f
                        ));
                }
                else if (clawSegments == 3)
                {
                    cClamp.Add(
                    new CompoundShapeEntry(
                        new BoxShape(0.1f, 1.2f, 0.1f),
                        new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -0.6f, 0), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(-20)))),
                        1f
                        ));
                    cClamp.Add(
                    new CompoundShapeEntry(
                        new BoxShape(0.1f, 1.4f, 0.1f),
                        new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -1.84f, 0), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(15)))),
                        1f
                        ));
                    cClamp.Add(
                    new CompoundShapeEntry(
                        new BoxShape(0.1f, 0.8f, 0.1f),
                        new RigidTransform(eClawBase.Position + Vector3.Transform(new Vector3(-0.75f, -2.9f, 0), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationZ(MathHelper.ToRadians(40)))),
                        1f
                        ));
                }

                // Each arm's mass is a tenth of the carriage's, which is 0.1.
                eClaws[i] = new CompoundBody(cClamp, clawMass * 0.1f);
                // Like the hub, each arm is always active, so the hinges keep working while the
                // claw hangs still.
                eClaws[i].ActivityInformation.IsAlwaysActive = true;
                eClaws[i].CollisionInformation.CollisionRules.Group = cgClaw;
                eClaws[i].CollisionInformation.Events.InitialCollisionDetected += cClawArmHit;
                eClaws[i].Orientation *= Quaternion.CreateFromRotationMatrix(Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))); //Rotate claw
                Game1.space.Add(eClaws[i]);
                if (showBepuClaw) { Game1.drawer.Add(eClaws[i], 5); }

                //Revolute joints
                jClaws[i] = new RevoluteJoint(eClawBase, eClaws[i], eClawBase.Position + Vector3.Transform(new Vector3(-0.2f, -0.1f, 0), Matrix.CreateRotationY(MathHelper.ToRadians(clawAngle * i))), eClaws[i].OrientationMatrix.Forward);
                jClaws[i].Motor.Settings.Mode = MotorMode.Servomechanism;
                jClaws[i].Motor.IsActive = true;
                Game1.space.Add(jClaws[i]);
                // This divides the joint's default spring after the joint has been added. At
                // softness 3000 the stiffness and damping become 1/3000 of the default; for the
                // medieval type (1000) they become 1/1000.
                jClaws[i].Motor.Settings.Servo.SpringSettings.StiffnessConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.SpringSettings.DampingConstant /= clawGrabSoftness;
                jClaws[i].Motor.Settings.Servo.MaxCorrectiveVelocity = clawCloseSpeed;
            }

            //Rope
            dRope = new DistanceLimit(eBase, eClawBase, this.eBase.Position + Vector3.Down * 0.5f, this.eClawBase.Position + Vector3.Up * 0.25f, 0.1f, 0.1f);
            // Dividing both constants by 500 makes the rope a soft, stretchy spring.
            dRope.SpringSettings.StiffnessConstant /= 500; //Lower number equals less stiff
            dRope.SpringSettings.DampingConstant /= 500;
            Game1.space.Add(dRope);
            lRope.PositionA = dRope.WorldAnchorA;
            lRope.PositionB = dRope.WorldAnchorB;

            //Upright spring
            up = new UprightSpring(eClawBase, Vector3.Up, -3, 3, maxUp);
            Game1.space.Add(up);

            //Open from start
            for (int i = 0; i < numClaws; i++)
            {
                // The arms start at the open angle, ready for the first drop.
                jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
            }

            // NoBroadPhase skips pair creation between any two claw bodies, so the arms, hub and
            // carriage never collide with each other. Defining the rule again on each reset gives
            // the same result.
            CollisionGroup.DefineCollisionRule(cgClaw, cgClaw, CollisionRule.NoBroadPhase); //Prevent claw from colliding with itself
        }

        /// <summary>
        /// Update claw machine logic.
        /// </summary>
        /// <param name="dt"></param>
        public void Update(float dt, GamePadState gps, GamePadState lastGPS)
        {
            // Spawns one prize per call until every slot is filled.
            if (currentPrizes < numPrizes)
            {
                prizeDelay += dt * 10;
                // Always true for a positive dt, because prizeDelay was 0 before being increased;
                // with a dt of 0, no prize is added.
                if (prizeDelay > 0)
                {
                    //Update the current height of the prize hill
                    sY += 0.1f;
                    //Choose next prize type

                    int prizeType = r.Next(0, 8);
                    // sY rises 0.1 per prize, so the first prize spawns at y 10.1 and the fortieth
                    // at 14.0. Random.Next(0, 8) gives types 0 to 7.
                    AddPrize(currentPrizes, prizeType);
                    prizeDelay = 0;
                    currentPrizes++;
                }
                // Runs in the same call that adds the last prize. It stops spawning and resets sY.
                if (currentPrizes == numPrizes)
                {
                    addingPrizes = false;
                    settlingPrizes = true;
                    sY = 0;
                }
            }
            // Control is handed over in the same call, so the player can move while the prizes are
            // still falling.
            if (settlingPrizes)
            {
                settlingPrizes = false;
                canControl = true;
            }

            // Checks one prize per call in round-robin order. cCounter steps first and wraps at
            // numPrizes, so with 40 prizes each slot is checked once every 40 calls; the null
            // slots of won prizes are skipped.
            cCounter++;
            if (cCounter >= numPrizes) { cCounter = 0; }
            if (eBoxes[cCounter] != null)
            {
                // A prize is out of bounds if it is beyond ±11 in X or Z, above y 20.5, or below y
                // 4, which is half the base height.
                if (eBoxes[cCounter].Position.X < -machineWidth / 2 || eBoxes[cCounter].Position.X > machineWidth / 2 || eBoxes[cCounter].Position.Z < -machineLength / 2 || eBoxes[cCounter].Position.Z > machineLength / 2 || eBoxes[cCounter].Position.Y > machineCaseHeight + machineBaseHeight - 0.5f || eBoxes[cCounter].Position.Y < machineBaseHeight / 2)
                {
                    // The prize is put back at y of about 12.33, at a random X and Z within 80% of
                    // the cabinet, between -8.8 and 8.8.
                    eBoxes[cCounter].Position = new Vector3((float)r.NextDouble() * machineWidth * 0.8f - machineWidth * 0.8f / 2, machineBaseHeight + machineCaseHeight / 3, (float)r.NextDouble() * machineLength * 0.8f - machineLength * 0.8f / 2);
                }
            }

            //Update sound pan
            siAmbient.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.50f, -0.5f, 0.5f);
            // Pan is half the negated camera yaw, clamped to ±0.5. A yaw of 0.4 gives -0.2, and a
            // yaw of 2 gives -0.5.
            siLoop1.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.50f, -0.5f, 0.5f);
            siLoop2.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.50f, -0.5f, 0.5f);
            siLoop3.Pan = MathHelper.Clamp(-Game1.camera.Yaw * 0.50f, -0.5f, 0.5f);

            //Control the claw
            if (canControl && !Game1.isSelectingMachine && !Game1.isShowingTitleScreen && !Game1.isShowingSplashScreen && !Game1.isShowingPauseMenu && !gameLost && !gameWon && !lastTurn)
            {
                // SmoothStep with amount 0.85 moves mx 93.9% of the way to the stick value on each
                // call.
                mx = MathHelper.SmoothStep(mx, gps.ThumbSticks.Left.X, 0.85f);
                mz = MathHelper.SmoothStep(mz, -gps.ThumbSticks.Left.Y, 0.85f);
                // Keys add on top of the smoothed value. Holding Left with the stick centred
                // settles mx near -1.065, since each call keeps 6.1% of the previous value before
                // adding -1.
                if (Game1.kbs.IsKeyDown(Keys.Left)) { mx += -1f; }
                if (Game1.kbs.IsKeyDown(Keys.Right)) { mx += 1f; }
                if (Game1.kbs.IsKeyDown(Keys.Up)) { mz += -1f; }
                if (Game1.kbs.IsKeyDown(Keys.Down)) { mz += 1f; }
            }

            // Y is also the manual close during a drop below, so it resets the claw only outside a drop.
            if ((Game1.kbs.IsKeyDown(Keys.C) && Game1.lastKBS.IsKeyUp(Keys.C) || gps.IsButtonDown(Buttons.Y) && lastGPS.IsButtonUp(Buttons.Y) && !isDropping) && !Game1.isSelectingMachine && !Game1.isShowingTitleScreen && !Game1.isShowingSplashScreen && !Game1.isShowingPauseMenu && !gameLost && !gameWon)
            {
                // The C key resets even during a drop, because the !isDropping test applies only
                // to the Y-button term. Only the claw is rebuilt at the start corner; turn flags
                // such as isDropping and timerRunning keep their values.
                DisposeClaw();
                ResetClaw();
            }

            //Zoom
            if (Game1.kbs.IsKeyDown(Keys.End) || gps.IsButtonDown(Buttons.RightStick))
            {
                // Held rather than edge-triggered: the zoom lasts while End or the right stick
                // button is down.
                Game1.camera.isZooming = true;
            }
            else
            {
                Game1.camera.isZooming = false;
            }

            // Input is scaled by dt and clawMoveSpeed, then clamped into the carriage box. Because
            // both clamp corners have Y 20.5, the first call after a reset moves the target from
            // 21 down to 20.5.
            vTargetPos = Vector3.Clamp(vTargetPos + new Vector3(mx * dt, 0, mz * dt) * clawMoveSpeed, vBaseMinPos, vBaseMaxPos);

            // The linear servo pulls the carriage toward the clamped target, and the rope line is
            // redrawn between the current anchors.
            mBase.Settings.Servo.Goal = vTargetPos;
            lRope.PositionA = dRope.WorldAnchorA;
            lRope.PositionB = dRope.WorldAnchorB;
            
            //Start timer
            if (canControl && Vector3.Distance(vTargetPos, vStartPos) > 1 && !hasMoved && credits > 0)
            {
                // A turn starts once the target is more than 1 unit from vStartPos. The clamp
                // already puts the target 0.5 below the start, so about 0.87 units of horizontal
                // travel are needed (0.87² + 0.5² ≈ 1).
                hasMoved = true;
                sCredit.Play(0.8f, 0, 0);
                timer = timerStart;
                timerRunning = true;
                // NoSolver lets prizes pass through the chute blockers for the rest of the turn,
                // so a carried prize can fall into the chute. The end of the turn restores Normal.
                CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.NoSolver);
                // Credit mode 3 never spends credits, and Draw hides the credit display in that
                // mode.
                if (Game1.machine1CreditMode != 3) { credits--; }
                if (Game1.playMusic == true && Game1.machine1Music == true)
                {
                    siLoop1.Play();
                }
            }

            //Depreciate timer
            if (Game1.machine1Timer && timerRunning && timerEnabled && !Game1.isShowingPauseMenu && !gameLost && !gameWon)
            {
                // The timer counts down only when the machine's timer option is on. With the
                // option off, timerRunning still enables the drop, but nothing forces one.
                timer -= dt;
                // Math.Round rounds halves to even, so 4.5 becomes 4 and 0.5 becomes 0. Each
                // change of whole number below is caught once by comparing with lastITimer.
                iTimer = (int)Math.Round(timer);

                // At 5, the music switches from loop1 to loop3.
                if (iTimer == 5 && lastITimer != 5)
                {
                    if (Game1.playMusic == true && Game1.machine1Music == true)
                    {
                        siLoop1.Stop(true);
                        siLoop3.Play();
                    }
                }
                // The ticks at 4, 3, 2 and 1 grow louder, from volume 0.4 to 0.9.
                if (iTimer == 4 && lastITimer != 4)
                {
                    sTick.Play(0.4f, 0, 0);
                }
                if (iTimer == 3 && lastITimer != 3)
                {
                    sTick.Play(0.6f, 0, 0);
                }
                if (iTimer == 2 && lastITimer != 2)
                {
                    sTick.Play(0.8f, 0, 0);
                }
                if (iTimer == 1 && lastITimer != 1)
                {
                    sTick.Play(0.9f, 0, 0);
                }
                // At 0, when the timer is at or below 0.5 (about 14.9 s after starting from 15.4),
                // the claw drops on its own, using the same flags as the drop button.
                if (iTimer == 0 && lastITimer != 0)
                {
                    timerRunning = false;
                    canControl = false;
                    isDropping = true;
                    isLifting = false;
                    canClawHit = true;
                    didClawHit = false;
                    sTimeUp.Play(0.36f, 0, 0);
                    if (Game1.playMusic == true && Game1.machine1Music == true)
                    {
                        siLoop3.Stop(true);
                        siLoop2.Play();
                    }
                    for (int i = 0; i < numClaws; i++)
                    {
                        jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                    }
                }
            }

            //Do drop
            if (gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A) || Game1.kbs.IsKeyDown(Keys.Enter) && Game1.lastKBS.IsKeyUp(Keys.Enter))
            {
                // Edge-triggered on A or Enter. It is refused before the turn has started, because
                // only the turn-start block sets timerRunning.
                if (!isDropping && !isLifting && canControl && timerRunning && !gameLost && !gameWon)
                {
                    // Drop starts: input and the countdown stop, canClawHit lets the hub's
                    // collision event end the drop, and the arms are set open.
                    canControl = false;
                    timerRunning = false;
                    isDropping = true;
                    isLifting = false;
                    canClawHit = true;
                    didClawHit = false;
                    sDrop.Play(0.45f, 0, 0);
                    if (Game1.playMusic == true && Game1.machine1Music == true)
                    {
                        siLoop1.Stop(true);
                        siLoop3.Stop(true);
                        siLoop2.Play();
                    }
                    for (int i = 0; i < numClaws; i++)
                    {
                        jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                    }
                }
            }

            // Ends a drop by depth. When the rope anchors are more than 11 units apart
            // (machineCaseHeight minus 2), the arms close and doDelay1 begins. At 5 units per
            // second this can happen before the 2.5 s timeout.
            if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) > (machineCaseHeight - 2) && isDropping && !isLifting)
            {
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0;
                delay = 0;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0, 0);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }

            //Manual close claw
            if (gps.IsButtonDown(Buttons.Y) && isDropping && !isLifting)
            {
                // Manual close: Y held during a drop. The reset check above ran earlier in this
                // call while isDropping was still true, so the same Y press does not also reset
                // the claw.
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0;
                delay = 0;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0, 0);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }

            //Force close claw
            if (clawDropTimer >= clawMaxDropTime)
            {
                // Timeout close. clawDropTimer counts only while isDropping is true, and every
                // close path sets it back to zero.
                isDropping = false;
                doDelay1 = true;
                clawDropTimer = 0;
                delay = 0;
                canClawHit = false;
                didClawHit = false;
                sClose.Play(0.5f, 0, 0);
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                }
            }

            // Close after the hub touched a prize or the chute detector. isDropping stays true
            // here, and doDelay1 below clears it.
            if (canClawHit && didClawHit)
            {
                doDelay1 = true;
                clawDropTimer = 0;
                delay = 0;
                sClose.Play(0.5f, 0, 0);
                canClawHit = false;
                didClawHit = false;
            }

            if (doDelay1)
            {
                delay += dt;
                // With a 1/60 s frame, dt already exceeds 0.01, so this stage finishes in the same
                // call that started it.
                if (delay > 0.01f)
                {
                    isDropping = false;
                    doDelay1 = false;
                    doneDelay1 = true;
                    for (int i = 0; i < numClaws; i++)
                    {
                        jClaws[i].Motor.Settings.Servo.Goal = clawCloseAngle;
                    }
                    // Hands over to the 0.5 s hold; the block below adds this call's dt
                    // immediately.
                    doDelay1b = true;
                    delay = 0;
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
            if (doneDelay1b)
            {
                // After the 0.5 s hold the lift starts; the arms have been closing since the drop
                // ended.
                isLifting = true;
                doneDelay1b = false;
                canClawHit = false;
                didClawHit = false;
                sRaise.Play(0.5f, 0, 0);
            }
            // The lift ends when the rope anchors are within 0.5 units of each other.
            if (Vector3.Distance(dRope.WorldAnchorA, dRope.WorldAnchorB) <= 0.5f && !isDropping && isLifting)
            {
                isDropping = false;
                isLifting = false;
                doDelay2 = true;
                delay = 0;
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
                // After another 0.5 s, the return-left stage begins.
                isMovingLeft = true;
                doneDelay2 = false;
            }

            // The left stage ends at x ≤ -11 + machineBuffer + 0.5, or after 6 s. For a quad claw
            // that is -7.875, while the target stops at -8.375, so the carriage can reach it. The
            // back stage then starts.
            if (isMovingLeft) { if (eBase.Position.X <= -machineWidth / 2 + machineBuffer + machineThickness || clawLeftTimer >= 6) { isMovingLeft = false; isMovingBack = true; clawLeftTimer = 0; } }
            // The back stage ends at z ≥ 11 - machineBuffer - 0.5 (7.875 for a quad claw), or
            // after 6 s. A 1.5 s pause then starts.
            if (isMovingBack) { if (eBase.Position.Z >= machineLength / 2 - machineBuffer - machineThickness || clawBackTimer >= 6) { isMovingBack = false; doDelay3 = true; doneDelay3 = false; delay = 0;} }

            if (doDelay3)
            {
                delay += dt;
                if (delay > 1.5f)
                {
                    doDelay3 = false;
                    doneDelay3 = true;
                }
            }
            if (doneDelay3)
            {
                // The turn is over. Control returns, prizes are blocked from the chute again, the
                // timer is reset, and hasMoved is cleared so the next move charges a credit.
                canControl = true;
                CollisionGroup.DefineCollisionRule(cgPrize, cgBlocker, CollisionRule.Normal);
                timer = timerStart;
                hasMoved = false;
                doDelay3 = false;
                doneDelay3 = false;
                clawBackTimer = 0;
                sOpen.Play(0.5f, 0, 0);
                if (Game1.playMusic == true)
                {
                    siLoop2.Stop(true);
                }
                //Reopen claw
                for (int i = 0; i < numClaws; i++)
                {
                    jClaws[i].Motor.Settings.Servo.Goal = clawOpenAngle;
                }
                // With no credits left after the turn, the lose countdown below begins.
                if (credits == 0) { outOfCredits = true; }
            }

            //If out of credits, add a delay before game over screen
            if (outOfCredits)
            {
                // After 2.5 s with no credits and no win, all loops stop and the menu music plays.
                loseDelay += dt;
                if (loseDelay > 2.5f)
                {
                    if (gameWon == false)
                    {
                        siAmbient.Stop();
                        siLoop1.Stop();
                        siLoop2.Stop();
                        siLoop3.Stop();
                        gameLost = true;
                        MediaPlayer.Play(Game1.sMenuLoop);
                    }
                }
            }

            //Handle force updates
            if (isDropping)
            {
                // The rope lets out 5 units per second; the depth check above reads the resulting
                // gap between the anchors.
                dRope.MaximumLength += dt * clawDropSpeed;
                // SmoothStep at 0.1 moves the factor 2.8% of the way to minUp on each call;
                // starting from 250, the first call gives about 243.
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, minUp, 0.1f);
                clawDropTimer += dt;
            }
            if (isLifting)
            {
                // The rope is pulled in at 3 units per second until the gap between the anchors is
                // 0.5.
                dRope.MaximumLength -= dt * clawLiftSpeed;
                // At 0.025, SmoothStep moves the factor only about 0.18% of the way back to maxUp
                // per call. The return stages continue with a plain Lerp at 2.5% per call.
                up.CorrectionFactor = MathHelper.SmoothStep(up.CorrectionFactor, maxUp, 0.025f);
            }

            if (isMovingLeft && !canControl)
            {
                // The mx set here is used by the clamp near the top of the next call, so the
                // return runs one call behind. At 0.65 times clawMoveSpeed 8, the target moves 5.2
                // units per second.
                mx = -1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
                clawLeftTimer += dt;
            }
            else if (!isMovingLeft && !canControl)
            {
                // Outside the return stages and while the player has no control, the input is
                // zeroed, so the carriage stays still during the drop and the lift.
                mx = 0;
            }

            if (isMovingBack && !canControl)
            {
                // Moves toward +Z, the front wall, at the same 5.2 units per second.
                mz = 1 * clawReturnSpeed;
                up.CorrectionFactor = MathHelper.Lerp(up.CorrectionFactor, maxUp, 0.025f);
                clawBackTimer += dt;
            }
            else if (!isMovingBack && !canControl)
            {
                mz = 0;
            }
            
            vLastTargetPos = vTargetPos;
            // Saved last, so that the countdown's edge checks compare against this call's value on
            // the next call.
            lastITimer = iTimer;
        }

        //Called when the claw center hits a prize or the chute
        public void cClawHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
            // Acts only during a drop. A touch on a prize or on the chute detector sets
            // didClawHit, which Update turns into a close on its next pass.
            if (canClawHit)
            {
                if (other.CollisionRules.Group == cgPrize || other.CollisionRules.Group == cgChute)
                {
                    didClawHit = true;
                }
            }
        }

        //Called when the main bar of the claw hits something
        public void cClawArmHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
        }

        //Called when a prize hits the chute
        public void cPrizeHit(EntityCollidable sender, Collidable other, CollidablePairHandler collisionPair)
        {
            // The same prize can report more than one initial contact with the chute, so only the
            // first, while its slot still holds it, is counted.
            if ((string)other.Tag == "chute" && eBoxes[int.Parse((string)sender.Tag)] != null)
            {
                // The sender's Tag is the slot index set in AddPrize, and it is written to the
                // console for each win.
                Console.WriteLine((string)sender.Tag);
                try
                {
                    // Each removal runs in its own try with an empty catch, so one failing removal
                    // does not stop the others or the bookkeeping below.
                    Game1.drawer.Remove(sender.Entity); //Removes the collision model
                }
                catch { }
                try
                {
                    Game1.drawer.Remove(boxModels[int.Parse((string)sender.Tag)]); //Removes the visible model
                }
                catch { }
                try
                {
                    Game1.space.Remove(sender.Entity); //Remove it from physics calculations
                }
                catch { }
                // Clearing the slots makes this prize fail the null test above on any later
                // contact, and the out-of-bounds sweep in Update skips it.
                pUp[int.Parse((string)sender.Tag)] = null;
                eBoxes[int.Parse((string)sender.Tag)] = null;
                boxModels[int.Parse((string)sender.Tag)] = null;
                prizesWon++;
                sWin.Play(0.5f, 0, 0);
                // The game is won only when every slot has been won, 40 of 40 with the
                // constructor's setting; a loss that has already been recorded prevents the win.
                if (prizesWon == numPrizes) //You win!
                {
                    if (gameLost == false)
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
        }

        public void Dispose()
        {
            // Stops all four loops immediately instead of letting them finish.
            siAmbient.Stop(true);
            siLoop1.Stop(true);
            siLoop2.Stop(true);
            siLoop3.Stop(true);
            Game1.ConstraintDrawer.RemoveLine(lRope);
            // Replaces the shared physics space with a new one instead of removing each body, so
            // everything this machine added goes with the old space. Gravity is then set to 29.8
            // downward, about three times 9.8.
            Game1.space = new BEPUphysics.Space();
            Game1.space.ForceUpdater.Gravity = new Vector3(0, -29.8f, 0);
            // Empties the shared drawer, which also removes the prize models.
            Game1.drawer.Clear();
            // The render targets, effects and sound instances belong to this machine alone.
            rtScore.Dispose(); rtTimer.Dispose(); rtCredits.Dispose();
            effect.Dispose(); machineEffect.Dispose();
            siAmbient.Dispose(); siLoop1.Dispose(); siLoop2.Dispose(); siLoop3.Dispose();
        }

        /// <summary>
        /// Draw the score onto a RenderTarget2D.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        public void DrawScore(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            // Renders into rtScore and then binds the back buffer again, so it must run outside
            // any other render-target pass. Draw shows whatever this method last rendered.
            graphics.SetRenderTarget(rtScore);
            graphics.Clear(ClearOptions.Target, Color.Black, 1, 0);
            // Additive blending layers the lit digits over the dim "00" drawn first, so the unlit
            // segments still glow faintly.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "SCORE", new Vector2(14, -8), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0, 0), ledbg);
            // The "00" format pads to two digits, so 7 shows as 07.
            spriteBatch.DrawString(Game1.fQuartz64, prizesWon.ToString("00"), new Vector2(0, 0), Color.White);
            spriteBatch.End();
            graphics.SetRenderTarget(null);
        }

        /// <summary>
        /// Draw the timer onto a RenderTarget2D.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        public void DrawTimer(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            graphics.SetRenderTarget(rtTimer);
            graphics.Clear(ClearOptions.Target, Color.Black, 1, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "TIMER", new Vector2(14, -8), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0, 0), ledbg);
            // Red from just below 5.5, the same point at which Math.Round makes iTimer 5 and the
            // music changes.
            if (timer >= 5.5f)
            {
                spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), new Vector2(0, 0), Color.White);
            }
            else
            {
                spriteBatch.DrawString(Game1.fQuartz64, timer.ToString("00"), new Vector2(0, 0), Color.Red);
            }
            spriteBatch.End();
            graphics.SetRenderTarget(null);
        }

        /// <summary>
        /// Draw the credits counter onto a RenderTarget2D.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        public void DrawCredits(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            // Same layout as DrawScore, showing the credit count.
            graphics.SetRenderTarget(rtCredits);
            graphics.Clear(ClearOptions.Target, Color.Black, 1, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            spriteBatch.DrawString(Game1.fQuartz32, "CREDIT", new Vector2(10, -8), Color.White);
            spriteBatch.DrawString(Game1.fQuartz64, "00", new Vector2(0, 0), ledbg);
            spriteBatch.DrawString(Game1.fQuartz64, credits.ToString("00"), new Vector2(0, 0), Color.White);
            spriteBatch.End();
            graphics.SetRenderTarget(null);
        }

        public void Draw(GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix view, Matrix projection)
        {
            // The view and projection come from Game1.camera.
            effect.View = Game1.camera.ViewMatrix;
            effect.Projection = Game1.camera.ProjectionMatrix;

            // Recomputed every frame from machineBuffer with the same formula as ResetClaw, so the
            // clamp box in Update follows the current claw type.
            vBaseMinPos = new Vector3(-machineWidth / 2f + machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), -machineLength / 2f + machineBuffer);
            vBaseMaxPos = new Vector3(machineWidth / 2f - machineBuffer, machineBaseHeight + machineCaseHeight - (clawBaseHeight / 2), machineLength / 2f - machineBuffer);

            //Draw scores
            effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(-machineWidth / 2 + 2.5f, (machineBaseHeight + machineCaseHeight) - 3f, -machineLength / 2 + 0.3f);
            // Each counter quad is drawn with the effect's texture swapped. A 169 by 150 quad at
            // scale 0.015 becomes about 2.54 by 2.25 units, hung 0.3 in front of the back wall at
            // z -10.7. The score sits at x -8.5, y 18.
            effect.TextureEnabled = true;
            effect.Texture = rtScore;

            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                    qScore.Vertices, 0, 4, qScore.Indexes, 0, 2);
            }

            //Draw credits
            if (Game1.machine1CreditMode != 3)
            {
                // The credits display sits 3 units below the score and is drawn only when the
                // credit mode is not 3.
                effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(-machineWidth / 2 + 2.5f, (machineBaseHeight + machineCaseHeight) - 6f, -machineLength / 2 + 0.3f);
                effect.TextureEnabled = true;
                effect.Texture = rtCredits;

                foreach (var pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                        qCredits.Vertices, 0, 4, qCredits.Indexes, 0, 2);
                }
            }

            //Draw timer
            if (Game1.machine1Timer)
            {
                // The timer mirrors the score at x 8.5 and is drawn only when the timer option is
                // on.
                effect.World = Matrix.CreateScale(0.015f) * Matrix.CreateTranslation(machineWidth / 2 - 2.5f, (machineBaseHeight + machineCaseHeight) - 3f, -machineLength / 2 + 0.3f);
                effect.TextureEnabled = true;
                effect.Texture = rtTimer;

                foreach (var pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphics.DrawUserIndexedPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList,
                        qTimer.Vertices, 0, 4, qTimer.Indexes, 0, 2);
                }
            }

            //Render claw
            Vector3 ambient = new Vector3(0.35f, 0.35f, 0.35f);
            // Shared lighting values for all claw parts: one directional light plus an ambient
            // level of 0.35, with the second light turned off.
            Vector3 diffuse = new Vector3(0.95f, 0.95f, 0.95f);
            bool lightEnable = true;
            bool lighting = true;
            bool dir0Enable = true;
            Vector3 dir0Dir = new Vector3(0, -0.7f, -1);
            Vector3 dir0diff = new Vector3(0.9f, 0.9f, 0.9f);
            bool dir1Enable = false;
            Vector3 dir1Dir = new Vector3(0, -1, 0);
            Vector3 dir1diff = new Vector3(0.2f, 0.2f, 0.2f);

            // The machine and the claw are drawn only when the machine model has loaded.
            if (machineModel != null)
            {
                #region Draw machine
                machineEffect.View = Game1.camera.ViewMatrix;
                machineEffect.Projection = Game1.camera.ProjectionMatrix;
                machineEffect.World = Matrix.CreateScale(0.1f);
                
                //Normal Lighting
                ModelMesh mesh = machineModel.Meshes[0];
                // Meshes 0 and 1 are drawn separately, so the model must have at least two meshes.
                // Mesh 0 gets both directional lights, while mesh 1 gets only ambient and diffuse
                // colours and keeps whatever light settings its effects already had.
                foreach (BasicEffect e in mesh.Effects)
                {
                    e.View = Game1.camera.ViewMatrix;
                    e.Projection = Game1.camera.ProjectionMatrix;
                    e.World = Matrix.CreateScale(1f);
                    e.LightingEnabled = true;
                    e.AmbientLightColor = new Vector3(0.75f, 0.75f, 0.75f);
                    e.DiffuseColor = new Vector3(1f, 1f, 1f);
                    e.DirectionalLight0.Enabled = true;
                    e.DirectionalLight0.Direction = new Vector3(0, -0.7f, -1);
                    e.DirectionalLight0.DiffuseColor = new Vector3(0.9f, 0.9f, 0.9f);
                    e.DirectionalLight1.Enabled = true;
                    e.DirectionalLight1.Direction = new Vector3(0, -1f, 0);
                    e.DirectionalLight1.DiffuseColor = new Vector3(0.2f, 0.2f, 0.2f);
                }
                    
                    mesh.Draw();
                mesh = machineModel.Meshes[1];
                foreach (BasicEffect e in mesh.Effects)
                {
                    e.View = Game1.camera.ViewMatrix;
                    e.Projection = Game1.camera.ProjectionMatrix;
                    e.World = Matrix.CreateScale(1f);
                    e.LightingEnabled = true;
                    e.AmbientLightColor = new Vector3(0.75f, 0.75f, 0.75f);
                    e.DiffuseColor = new Vector3(1f, 1f, 1f);
                }
                mesh.Draw();
                #endregion
                #region Draw claw arms
                // Draws one arm model per entry of eClaws, which requires eClaws to hold numClaws
                // bodies from the latest ResetClaw.
                for (int i = 0; i < numClaws; i++)
                {
                    foreach (var m in clawModel.Meshes)
                    {
                        foreach (BasicEffect e in m.Effects)
                        {
                            e.View = Game1.camera.ViewMatrix;
                            e.Projection = Game1.camera.ProjectionMatrix;
                            // The arm model is scaled by 0.06 × clawScale, tilted 0.32 rad about
                            // Z, rotated with the physics arm, and moved along the arm's right and
                            // up axes so the mesh lines up with the box shapes.
                            e.World =
                             Matrix.CreateScale(0.06f * clawScale) *
                             Matrix.CreateRotationZ(0.32f) *
                             Matrix.CreateFromQuaternion(eClaws[i].Orientation) *
                             Matrix.CreateTranslation(eClaws[i].Position + eClaws[i].OrientationMatrix.Right * 0.25f * clawScale + eClaws[i].OrientationMatrix.Up * 0.9f * clawScale);
                            // EnableDefaultLighting runs first, and the lines after it replace its
                            // lights and colours with the shared values.
                            if (lightEnable)
                            {
                                e.EnableDefaultLighting();
                            }
                            e.LightingEnabled = lighting;
                            e.AmbientLightColor = ambient;
                            e.DiffuseColor = diffuse;
                            e.DirectionalLight0.Enabled = dir0Enable;
                            e.DirectionalLight0.Direction = dir0Dir;
                            e.DirectionalLight0.DiffuseColor = dir0diff;
                            e.DirectionalLight1.Enabled = dir1Enable;
                            e.DirectionalLight1.Direction = dir1Dir;
                            e.DirectionalLight1.DiffuseColor = dir1diff;
                        }
                        m.Draw();
                    }
                }
                #endregion
                #region Draw claw center
                foreach (var m in clawCenterModel.Meshes)
                {
                    foreach (BasicEffect e in m.Effects)
                    {
                        e.View = Game1.camera.ViewMatrix;
                        e.Projection = Game1.camera.ProjectionMatrix;
                        // The hub model follows eClawBase's position and orientation, scaled by
                        // 0.15 × clawScale and lowered 0.1 along its down axis.
                        e.World =
                         Matrix.CreateScale(0.15f * clawScale) *
                         Matrix.CreateFromQuaternion(eClawBase.Orientation) *
                         Matrix.CreateTranslation(eClawBase.Position + eClawBase.OrientationMatrix.Right * 0 + eClawBase.OrientationMatrix.Down * 0.1f);
                        if (lightEnable)
                        {
                            e.EnableDefaultLighting();
                        }
                        e.LightingEnabled = lighting;
                        e.AmbientLightColor = ambient;
                        e.DiffuseColor = diffuse;
                        e.DirectionalLight0.Enabled = dir0Enable;
                        e.DirectionalLight0.Direction = dir0Dir;
                        e.DirectionalLight0.DiffuseColor = dir0diff;
                        e.DirectionalLight1.Enabled = dir1Enable;
                        e.DirectionalLight1.Direction = dir1Dir;
                        e.DirectionalLight1.DiffuseColor = dir1diff;
                    }
                    m.Draw();
                }
                #endregion
                #region Draw claw base
                foreach (var m in clawBaseModel.Meshes)
                {
                    foreach (BasicEffect e in m.Effects)
                    {
                        e.View = Game1.camera.ViewMatrix;
                        e.Projection = Game1.camera.ProjectionMatrix;
                        // The carriage model keeps a fixed 0.15 scale whatever the clawScale, and
                        // is raised 0.8 above eBase.
                        e.World =
                        Matrix.CreateScale(0.15f, 0.15f, 0.15f) *
                            Matrix.CreateFromQuaternion(eBase.Orientation) *
                            Matrix.CreateTranslation(eBase.Position + eBase.OrientationMatrix.Right * -0.05f + eBase.OrientationMatrix.Up * 0.8f);
                        if (lightEnable)
                        {
                            e.EnableDefaultLighting();
                        }
                        e.LightingEnabled = lighting;
                        e.AmbientLightColor = ambient;
                        e.DiffuseColor = diffuse;
                        e.DirectionalLight0.Enabled = dir0Enable;
                        e.DirectionalLight0.Direction = dir0Dir;
                        e.DirectionalLight0.DiffuseColor = dir0diff;
                        e.DirectionalLight1.Enabled = dir1Enable;
                        e.DirectionalLight1.Direction = dir1Dir;
                        e.DirectionalLight1.DiffuseColor = dir1diff;
                    }
                    m.Draw();
                }
                #endregion
                #region Draw claw rods
                // Two rod models form the gantry, both 1.7 above the carriage. This one follows
                // the carriage's X with Z fixed at 0; the next follows its Z with X fixed at 0.
                foreach (var m in clawCylinder.Meshes)
                {
                    foreach (BasicEffect e in m.Effects)
                    {
                        e.View = Game1.camera.ViewMatrix;
                        e.Projection = Game1.camera.ProjectionMatrix;
                        e.World =
                        Matrix.CreateScale(0.9f) *
                            Matrix.CreateRotationX(MathHelper.ToRadians(90f)) *
                            Matrix.CreateTranslation(new Vector3(eBase.Position.X - 0.05f, eBase.Position.Y + 1.7f, 0));
                        if (lightEnable)
                        {
                            e.EnableDefaultLighting();
                        }
                        e.LightingEnabled = lighting;
                        e.AmbientLightColor = ambient;
                        e.DiffuseColor = diffuse;
                        e.DirectionalLight0.Enabled = dir0Enable;
                        e.DirectionalLight0.Direction = dir0Dir;
                        e.DirectionalLight0.DiffuseColor = dir0diff;
                        e.DirectionalLight1.Enabled = dir1Enable;
                        e.DirectionalLight1.Direction = dir1Dir;
                        e.DirectionalLight1.DiffuseColor = dir1diff;
                    }
                    m.Draw();

                }
                foreach (var m in clawCylinder.Meshes)
                {
                    foreach (BasicEffect e in m.Effects)
                    {
                        e.View = Game1.camera.ViewMatrix;
                        e.Projection = Game1.camera.ProjectionMatrix;
                        // An extra 90-degree turn about Y lays this rod crosswise to the first.
                        e.World =
                        Matrix.CreateScale(0.9f) *
                            Matrix.CreateRotationX(MathHelper.ToRadians(90f)) *
                                Matrix.CreateRotationY(MathHelper.ToRadians(90f)) *
                            Matrix.CreateTranslation(new Vector3(0, eBase.Position.Y + 1.7f, eBase.Position.Z + 0.025f));
                            if (lightEnable)
                            {
                                e.EnableDefaultLighting();
                            }
                            e.LightingEnabled = lighting;
                            e.AmbientLightColor = ambient;
                            e.DiffuseColor = diffuse;
                            e.DirectionalLight0.Enabled = dir0Enable;
                            e.DirectionalLight0.Direction = dir0Dir;
                            e.DirectionalLight0.DiffuseColor = dir0diff;
                            e.DirectionalLight1.Enabled = dir1Enable;
                            e.DirectionalLight1.Direction = dir1Dir;
                            e.DirectionalLight1.DiffuseColor = dir1diff;
                    }
                    m.Draw();
                }
                #endregion
              }
        }
    }
}
