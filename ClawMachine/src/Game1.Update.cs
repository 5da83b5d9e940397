/*
 * Runs one frame of game logic. It reads the gamepad, mouse and keyboard once, then goes through a
 * set of boolean screen flags on Game1 (splash, title, machine select, playing, pause, controls,
 * buy screen, buy error), and each active screen reacts to inputs pressed on this frame. While a
 * machine, the title or the select menu is shown and the pause menu is closed, the live claws,
 * particle systems, camera and BEPUphysics space are stepped. Menu highlights are eased every
 * frame with MathHelper interpolation, and screen changes start a fade through fadeColor, fadeDir
 * and isFading. The input snapshots are stored as the last states at the very end, so every press
 * test in the next frame compares against this frame.
 */
#region Using Statements
using System.Xml.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using BEPUphysics;
using BEPUphysics.Entities;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.PositionUpdating;
using BEPUphysics.ResourceManagement;
using BEPUphysics.SolverSystems;
using BEPUphysics.Settings;
using BEPUphysics.Constraints.SingleEntity;
using BEPUphysics.Constraints.TwoEntity.Motors;
using BEPUphysics.Vehicle;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.DataStructures;
using BEPUphysics.DeactivationManagement; 
#endregion

namespace ClawMachine
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// XNA calls this override once per tick. It returns nothing and works only through Game1
        /// fields. The screen blocks below are separate if statements, not an else chain. A flag
        /// changed by one block, for example isPlayingMachine set from the select menu, is
        /// therefore already seen by later blocks in the same call.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // get the time in seconds since last update
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Only the pad at pIndex is read for gameplay, and pIndex is chosen on the title
            // screen. The three snapshots are compared with lastGPS, lastMS and lastKBS, which are
            // assigned at the end of this method. "Down now and up last frame" therefore means the
            // button was pressed on this frame only, and a held button fires once.
            gps = GamePad.GetState(pIndex);
            ms = Mouse.GetState();
            kbs = Keyboard.GetState();

            // exit with back button on 360 or escape key on pc as long as game is not playing and popups are not loading
            if ((gps.IsButtonDown(Buttons.Back) && lastGPS.IsButtonUp(Buttons.Back)) ||
                (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
            {
                // Back or Escape closes the game only when none of these five flags is set, such
                // as on the machine select menu. During play, pause, the controls screen or the
                // buy screens, these keys are handled by their own blocks further down.
                if (!isPlayingMachine && !isShowingBuyScreen && !isShowingBuyError && 
                    !isShowingSplashScreen && !isShowingTitleScreen)
                    Exit();
            }

            // pause game if player is playing a machine and input button is pressed
            if ((gps.IsButtonDown(Buttons.Start) && lastGPS.IsButtonUp(Buttons.Start)) || 
                (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape) && !isShowingControls))
            {
                // Start, or Escape while the controls screen is closed, toggles the pause menu,
                // and only during play. Escape is also tested by the exit check above, which does
                // nothing in this case because isPlayingMachine is set.
                if (isPlayingMachine)
                {
                    // dont allow pausing the game if machine has been won or lost
                    bool isGameOver = false;
                    // isGameOver is true when the current machine is won or lost, and then the
                    // pause menu is not opened. After a game ends, A/B and Enter/Escape drive the
                    // post-game choices instead.
                    if (currentMachine == 1)
                    {
                        // Machine numbers 1 to 3 map to claw1 to claw3. Any other currentMachine
                        // value leaves isGameOver false.
                        if (claw1.gameWon || claw1.gameLost)
                            isGameOver = true;
                    }
                    else if (currentMachine == 2)
                    {
                        if (claw2.gameWon || claw2.gameLost)
                            isGameOver = true;
                    }
                    else if (currentMachine == 3)
                    {
                        if (claw3.gameWon || claw3.gameLost)
                            isGameOver = true;
                    }

                    // The menu opens only when it is closed and the round is still running. The
                    // else branch runs both when the menu is already open and when the round has
                    // ended. In the second case the pause flag is already false, and the branch
                    // only restarts sound instances that are in the Paused state.
                    if (!isShowingPauseMenu && isGameOver == false)
                    {
                        // show pause menu
                        pauseMenuSelection = 0;
                        // Play takes volume, pitch and pan: volume 0.7, no pitch shift, centred
                        // pan. The closing branch uses the same call.
                        sMenuSlide.Play(0.7f, 0.0f, 0.0f);

                        // pause machine ambient sounds
                        if (currentMachine == 1)
                        {
                            // Only instances that are currently Playing are paused. A loop that
                            // was stopped, for example by the music toggle, stays stopped, because
                            // the resume code restarts only Paused instances.
                            if (claw1.siAmbient.State == SoundState.Playing)
                                claw1.siAmbient.Pause();
                            if (claw1.siLoop1.State == SoundState.Playing)
                                claw1.siLoop1.Pause();
                            if (claw1.siLoop2.State == SoundState.Playing)
                                claw1.siLoop2.Pause();
                            if (claw1.siLoop3.State == SoundState.Playing)
                                claw1.siLoop3.Pause();
                        }
                        else if (currentMachine == 2)
                        {
                            // Machine 2 has a second ambient instance, siAmbient2, which the
                            // branches for machines 1 and 3 do not touch.
                            if (claw2.siAmbient.State == SoundState.Playing)
                                claw2.siAmbient.Pause();
                            if (claw2.siAmbient2.State == SoundState.Playing)
                                claw2.siAmbient2.Pause();
                            if (claw2.siLoop1.State == SoundState.Playing)
                                claw2.siLoop1.Pause();
                            if (claw2.siLoop2.State == SoundState.Playing)
                                claw2.siLoop2.Pause();
                            if (claw2.siLoop3.State == SoundState.Playing)
                                claw2.siLoop3.Pause();
                        }
                        else if (currentMachine == 3)
                        {
                            if (claw3.siAmbient.State == SoundState.Playing)
                                claw3.siAmbient.Pause();
                            if (claw3.siLoop1.State == SoundState.Playing)
                                claw3.siLoop1.Pause();
                            if (claw3.siLoop2.State == SoundState.Playing)
                                claw3.siLoop2.Pause();
                            if (claw3.siLoop3.State == SoundState.Playing)
                                claw3.siLoop3.Pause();
                        }

                        // These fresh six-entry arrays, one entry per pause item 0 to 5, reset
                        // every item's pulse: scale 0.7, second scale 0.7, second fade 1 and
                        // direction -1 (shrinking). The animation loop further down therefore
                        // starts from the same state each time the menu opens.
                        pauseScale = new float[]{ 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f };
                        pauseScale2 = new float[] { 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f };
                        pauseFade2 = new float[] { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
                        pauseDir = new int[] { -1, -1, -1, -1, -1, -1 };

                        // Once this flag is set, the environment block below stops updating claws,
                        // camera and physics, so the machine is frozen while paused.
                        isShowingPauseMenu = true;
                    }
                    else
                    {
                        // hide pause menu
                        // resume machine sounds
                        if (currentMachine == 1)
                        {
                            // This mirrors the pause step: only instances left in the Paused state
                            // are resumed, and instances stopped in the meantime are not started
                            // here.
                            if (claw1.siAmbient.State == SoundState.Paused)
                                claw1.siAmbient.Play();
                            if (claw1.siLoop1.State == SoundState.Paused)
                                claw1.siLoop1.Play();
                            if (claw1.siLoop2.State == SoundState.Paused)
                                claw1.siLoop2.Play();
                            if (claw1.siLoop3.State == SoundState.Paused)
                                claw1.siLoop3.Play();
                        }
                        else if (currentMachine == 2)
                        {
                            if (claw2.siAmbient.State == SoundState.Paused)
                                claw2.siAmbient.Play();
                            if (claw2.siAmbient2.State == SoundState.Paused)
                                claw2.siAmbient2.Play();
                            if (claw2.siLoop1.State == SoundState.Paused)
                                claw2.siLoop1.Play();
                            if (claw2.siLoop2.State == SoundState.Paused)
                                claw2.siLoop2.Play();
                            if (claw2.siLoop3.State == SoundState.Paused)
                                claw2.siLoop3.Play();
                        }
                        else if (currentMachine == 3)
                        {
                            if (claw3.siAmbient.State == SoundState.Paused)
                                claw3.siAmbient.Play();
                            if (claw3.siLoop1.State == SoundState.Paused)
                                claw3.siLoop1.Play();
                            if (claw3.siLoop2.State == SoundState.Paused)
                                claw3.siLoop2.Play();
                            if (claw3.siLoop3.State == SoundState.Paused)
                                claw3.siLoop3.Play();
                        }
                        // The same slide sound plays whether the menu opens or closes.
                        sMenuSlide.Play(0.7f, 0.0f, 0.0f);
                        isShowingPauseMenu = false;
                    }
                }
            }

            // reload the machine if player is playing it and R is pressed outside of the pause menu
            if (isPlayingMachine && !isShowingPauseMenu && kbs.IsKeyDown(Keys.R) && lastKBS.IsKeyUp(Keys.R))
            {
                // R reloads the whole machine through LoadMachine, as the pause menu's reload item
                // does. It is ignored while the pause menu is open.
                LoadMachine();
            }

            // update environment stuff
            if (isPlayingMachine || isSelectingMachine || isShowingTitleScreen || isShowingSplashScreen)
            {
                // update when pause menu isnt up
                if (!isShowingPauseMenu)
                {
                    // update claw if machine is being played and claw isnt moving on its own
                    if (claw1 != null && !claw1.gameLost && !claw1.gameWon)
                    {
                        // A claw gets Update calls only while its round is undecided, so after a
                        // win or loss it gets no further input. claw1 to claw3 are tested one by
                        // one, so every non-null claw with an open round is stepped, not only the
                        // current machine's claw.
                        claw1.Update(elapsedTime, gps, lastGPS);

                        // update claw trail particle
                        if (claw1.eBase != null)
                            trail1.AddParticle(claw1.eBase.Position, Vector3.Zero);

                        // update particles
                        trail1.Update(gameTime);
                    }
                    // All three claws feed the same trail1 system. When more than one claw is
                    // live, trail1 gets a point and an Update from each of them in the same frame.
                    if (claw2 != null && !claw2.gameLost && !claw2.gameWon)
                    {
                        claw2.Update(elapsedTime, gps, lastGPS);

                        // update claw trail particle
                        if (claw2.eBase != null)
                            trail1.AddParticle(claw2.eBase.Position, Vector3.Zero);

                        // update particles
                        trail1.Update(gameTime);
                    }
                    // Besides claw3 itself, this block also drives the sun, explosion and
                    // black-hole particle systems.
                    if (claw3 != null && !claw3.gameLost && !claw3.gameWon)
                    {
                        claw3.Update(elapsedTime, gps, lastGPS);

                        // update claw trail particle
                        if (claw3.eBase != null)
                            trail1.AddParticle(claw3.eBase.Position, Vector3.Zero);

                        // update particles
                        trail1.Update(gameTime);

                        // These seven particle systems advance only while claw3 is non-null and
                        // its round is undecided. In every other state they are not updated here.
                        pSun1.Update(gameTime);
                        pExplode1.Update(gameTime);
                        pExplode2.Update(gameTime);
                        pExplode3.Update(gameTime);

                        pBlackHole1.Update(gameTime);
                        pBlackHole2.Update(gameTime);
                        pBlackHole3.Update(gameTime);
                    }
                    // update camera
                    camera.Update(elapsedTime, kbs, gps, ms);

                    // update physics engine
                    ConstraintDrawer.Update();
                    // The order within a frame matters. The claws apply input first, then the
                    // BEPUphysics space advances, then drawer reads the resulting poses. Swapping
                    // the last two would draw the previous step's positions. space.Update is
                    // called without elapsedTime, so the step length does not come from this
                    // frame's time.
                    space.Update();

                    // update claw model positions and rotations according to physics engine
                    drawer.Update();
                }
            }

            // On the title screen, any of the four pads can claim the game with Start or A. Enter
            // on the keyboard claims it for pad One.
            if (isShowingTitleScreen)
            {
                // check for any input controller start or enter
                if (!Guide.IsVisible)
                {
                    // PlayerIndex is an enum, so the loop walks One to Four in order. The first
                    // pad found pressing wins, and break ends the search.
                    for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                    {
                        // Any exception raised in the body, including one from LoadMachine, is
                        // swallowed, and the loop goes on to the next index.
                        try
                        {
                            // This overwrites the shared gps with each pad in turn. Every pad is
                            // compared with the single stored lastGPS, not with its own previous
                            // state. After the loop, gps holds the last pad read, and that is what
                            // the end of the method saves into lastGPS.
                            gps = GamePad.GetState(p);

                            if ((gps.IsButtonDown(Buttons.Start) && lastGPS.IsButtonUp(Buttons.Start)) || 
                                (gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)))
                            {
                                // The chosen pad becomes pIndex, which the top of Update reads in
                                // every later frame.
                                pIndex = p;
                                isShowingTitleScreen = false;
                                isSelectingMachine = true;

                                // do fader for going to claw select menu
                                fadeColor = 1.0f;
                                // fadeColor 1 with fadeDir -1 starts a fade that the fade block
                                // near the end decays toward 0.
                                fadeDir = -1;
                                isFading = true;

                                // Machine 2 is loaded for the select menu whichever machine
                                // attract mode was showing.
                                currentMachine = 2;
                                LoadMachine();

                                // sMenuSelect plays at volume 0.75 as the title screen gives way
                                // to the select menu.
                                sMenuSelect.Play(0.75f, 0.0f, 0.0f);

                                break;
                            }
                            else if (kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter))
                            {
                                // The Enter test does not depend on p, so it fires on the first
                                // iteration whose pad test fails. The keyboard player is then
                                // given PlayerIndex.One.
                                pIndex = PlayerIndex.One;
                                isShowingTitleScreen = false;
                                isSelectingMachine = true;

                                // do fader for going to claw select menu
                                fadeColor = 1.0f;
                                fadeDir = -1;
                                isFading = true;

                                currentMachine = 2;
                                LoadMachine();

                                sMenuSelect.Play(0.75f, 0.0f, 0.0f);

                                break;
                            }
                        }
                        catch { }
                    }
                }
                // pulsate selection
                if (startScaleDir == 1)
                {
                    // SmoothStep(a, b, t) returns a + (b - a)(3t² - 2t³). With t fixed at 0.15,
                    // each call moves 6.075% of the remaining distance, so the value eases toward
                    // its target. Starting from 0.91, startScale needs about 36 calls to pass
                    // 0.99.
                    startScale = MathHelper.SmoothStep(startScale, 1.0f, 0.15f);
                    // startScale2 grows toward 1.5 while startFade2 falls toward 0. At t 0.2 the
                    // fade covers 10.4% of the remainder per call.
                    startScale2 = MathHelper.SmoothStep(startScale2, 1.5f, 0.15f);
                    startFade2 = MathHelper.SmoothStep(startFade2, 0.0f, 0.2f);

                    // The direction flips just short of 1.0, because the eased approach closes in
                    // on its target only gradually.
                    if (startScale > 0.99f)
                        startScaleDir = -1;
                }
                else
                {
                    // The shrink phase is slower: t 0.1 gives 2.8% of the remainder per call. From
                    // 0.99 toward 0.8, it takes about 20 calls to drop under 0.91.
                    startScale = MathHelper.SmoothStep(startScale, 0.8f, 0.1f);
                    // In this phase startScale2 uses Lerp, which moves 15% of the remainder per
                    // call, instead of SmoothStep.
                    startScale2 = MathHelper.Lerp(startScale2, 1.5f, 0.15f);
                    startFade2 = MathHelper.SmoothStep(startFade2, 0.0f, 0.2f);

                    if (startScale < 0.91f)
                    {
                        // When the pulse turns back to growing, the second scale restarts at 0.7
                        // and its fade at 1, so that value begins a new pass with each pulse.
                        startScaleDir = 1;

                        startScale2 = 0.7f;
                        startFade2 = 1.0f;
                    }

                }

                // move between machines (attract mode)
                attractTimer += elapsedTime;

                // attractTimer counts elapsed seconds. Once it passes 8, the machine cycles 1 → 2
                // → 3 → 1, a fade starts and LoadMachine runs, so the title screen shows each
                // machine in turn.
                if (attractTimer > 8.0f)
                {
                    fadeColor = 1.0f;
                    fadeDir = -1;
                    isFading = true;

                    attractTimer = 0.0f;
                    currentMachine++;

                    if (currentMachine > 3)
                        currentMachine = 1;

                    LoadMachine();
                }
            }

            // splash screen update
            if (isShowingSplashScreen)
            {
                // splashFade rises toward 2.0 at t 0.05, which is 0.725% of the remainder per
                // call. It turns back once above 1.5. Because the target lies beyond the
                // threshold, the value does cross 1.5.
                if (splashDir == 1)
                {
                    splashFade = MathHelper.SmoothStep(splashFade, 2.0f, 0.05f);
                    if (splashFade > 1.5)
                        splashDir = -1;
                }
                else if (splashDir == -1)
                {
                    // Falling at t 0.1 (2.8% per call), splashFade needs about 177 calls to go
                    // from 1.5 to below 0.01, which ends the splash.
                    splashFade = MathHelper.SmoothStep(splashFade, 0.0f, 0.1f);

                    if (splashFade < 0.01)
                    {
                        isShowingSplashScreen = false;

                        // When the splash ends, the menu song starts looping at half volume. The
                        // pause menu's quit item plays the same song again.
                        MediaPlayer.IsRepeating = true;
                        MediaPlayer.Volume = 0.5f;
                        MediaPlayer.Play(sMenuLoop);

                        // fadeDir 1 with fadeColor 0 is set here. The fade block near the end of
                        // this method acts only when fadeDir is -1.
                        fadeDir = 1;
                        fadeColor = 0.0f;
                        isFading = true;

                        isShowingTitleScreen = true;
                    }
                }

                // update claw for splash screen to make it look cool
                claw2.Update(elapsedTime, gps, lastGPS);
            }

            // claw selector menu stuff
            if (isSelectingMachine && !isShowingBuyScreen && !isShowingBuyError)
            {
                // control claw menu with input button
                // if on D pad, only allow switching with release
                // if on thumb stick, allow continuous switching
                // make thumb stick more sensitive

                // thumbstick
                if (gps.ThumbSticks.Left.X < -0.25f)
                {
                    // The left stick is turned into four direction flags with a 0.25 dead zone.
                    // For example, X = -0.6 sets isLeft, and X = 0.1 clears both horizontal flags.
                    // An axis value of exactly ±0.25 matches none of the tests and keeps the
                    // previous flags.
                    isLeft = true;
                    isRight = false;
                }
                if (gps.ThumbSticks.Left.X > 0.25f)
                {
                    isLeft = false;
                    isRight = true;
                }
                if (gps.ThumbSticks.Left.Y > 0.25f)
                {
                    isUp = true;
                    isDown = false;
                }
                if (gps.ThumbSticks.Left.Y < -0.25f)
                {
                    isUp = false;
                    isDown = true;
                }
                if (gps.ThumbSticks.Left.X > -0.25f && gps.ThumbSticks.Left.X < 0.25f)
                {
                    isLeft = false;
                    isRight = false;
                }
                if (gps.ThumbSticks.Left.Y > -0.25f && gps.ThumbSticks.Left.Y < 0.25f)
                {
                    isUp = false;
                    isDown = false;
                }

                // down (next)
                if ((kbs.IsKeyDown(Keys.Down) && lastKBS.IsKeyUp(Keys.Down)) ||
                    (gps.IsButtonDown(Buttons.DPadDown) && lastGPS.IsButtonUp(Buttons.DPadDown)) ||
                    isDown && !lastIsDown)
                {
                    // A move fires on a key or D-pad press, or on the frame a stick flag turns
                    // true. Holding the stick outside the dead zone gives one step, until the
                    // stick comes back inside. Machine 2's menu has entries 0 to 6 and the others
                    // have 0 to 5, so the selection wraps at those ends; for example, 6 + 1 → 0 on
                    // machine 2.
                    clawMenuSelection++;
                    if (currentMachine == 2)
                    {
                        if (clawMenuSelection > 6)
                            clawMenuSelection = 0;
                    }
                    else
                    {
                        if (clawMenuSelection > 5)
                            clawMenuSelection = 0;
                    }

                    // The newly focused item's second scale and fade are set to 0.8 and 1, so its
                    // highlight starts at once instead of waiting for the next pulse.
                    menuScale2[clawMenuSelection] = 0.8f;
                    menuFade2[clawMenuSelection] = 1.0f;

                    sMenuMove.Play(0.75f, 0.0f, 0.0f);
                }
                // up (prev)
                if ((kbs.IsKeyDown(Keys.Up) && lastKBS.IsKeyUp(Keys.Up)) ||
                    (gps.IsButtonDown(Buttons.DPadUp) && lastGPS.IsButtonUp(Buttons.DPadUp)) ||
                    isUp && !lastIsUp)
                {
                    // Moving up wraps 0 - 1 → 6 on machine 2, and → 5 on the other machines.
                    clawMenuSelection--;
                    if (currentMachine == 2)
                    {
                        if (clawMenuSelection < 0)
                            clawMenuSelection = 6;
                    }
                    else
                    {
                        if (clawMenuSelection < 0)
                            clawMenuSelection = 5;
                    }
                    menuScale2[clawMenuSelection] = 0.8f;
                    menuFade2[clawMenuSelection] = 1.0f;

                    sMenuMove.Play(0.75f, 0.0f, 0.0f);
                }
                // left
                if ((kbs.IsKeyDown(Keys.Left) && lastKBS.IsKeyUp(Keys.Left)) ||
                    (gps.IsButtonDown(Buttons.DPadLeft) && lastGPS.IsButtonUp(Buttons.DPadLeft)) ||
                    isLeft && !lastIsLeft)
                {
                    // change machine
                    if (clawMenuSelection == 0)
                    {
                        // Item 0 switches machines, wrapping 1 → 3 to the left. In this branch the
                        // menu layout values are set before LoadMachine; the right-hand branch
                        // sets them after it.
                        currentMachine--;
                        if (currentMachine < 1)
                            currentMachine = 3;

                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);

                        // do fader for going to new game
                        fadeColor = 1.0f;
                        fadeDir = -1;
                        isFading = true;

                        if (currentMachine == 1)
                        {
                            // These three values place the select menu while browsing machines.
                            // Returning from a game sets different values, for example titleGap 40
                            // and menuTop -150 for machine 1.
                            menuSpacing = 60.0f;
                            titleGap = 60.0f;
                            menuTop = -180.0f;
                        }
                        else if (currentMachine == 2)
                        {
                            menuSpacing = 56.0f;
                            titleGap = 50.0f;
                            menuTop = -180.0f;
                        }
                        else if (currentMachine == 3)
                        {
                            menuSpacing = 60.0f;
                            titleGap = 60.0f;
                            menuTop = -180.0f;
                        }

                        LoadMachine();
                    }
                    // change claw type
                    if (clawMenuSelection == 2)
                    {
                        // In trial mode, option changes are refused and the buy screen opens
                        // instead. The slide sound plays either way.
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 1)
                            {
                                // Moving left, the claw type cycles downward with 1 → 5. The new
                                // number is stored before the current claw's DisposeClaw and
                                // ResetClaw are called, in that order.
                                machine1ClawType--;
                                if (machine1ClawType < 1)
                                    machine1ClawType = 5;

                                claw1.DisposeClaw();
                                claw1.ResetClaw();
                            }
                            else if (currentMachine == 2)
                            {
                                machine2ClawType--;
                                if (machine2ClawType < 1)
                                    machine2ClawType = 5;

                                claw2.DisposeClaw();
                                claw2.ResetClaw();
                            }
                            else if (currentMachine == 3)
                            {
                                machine3ClawType--;
                                if (machine3ClawType < 1)
                                    machine3ClawType = 5;

                                claw3.DisposeClaw();
                                claw3.ResetClaw();
                            }
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    if (clawMenuSelection == 3)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 1)
                            {
                                // Moving left, the credit mode cycles 1 → 3 → 2 → 1, and the
                                // current claw's credits are set at once: mode 1 gives 50, mode 2
                                // gives 25 and mode 3 gives 50. For example, from mode 1 a left
                                // press gives mode 3 and 50 credits.
                                machine1CreditMode--;
                                if (machine1CreditMode < 1)
                                    machine1CreditMode = 3;

                                if (machine1CreditMode == 1)
                                    claw1.credits = 50;
                                else if (machine1CreditMode == 2)
                                    claw1.credits = 25;
                                else
                                    claw1.credits = 50;
                            }
                            else if (currentMachine == 2)
                            {
                                machine2CreditMode--;
                                if (machine2CreditMode < 1)
                                    machine2CreditMode = 3;

                                if (machine2CreditMode == 1)
                                    claw2.credits = 50;
                                else if (machine2CreditMode == 2)
                                    claw2.credits = 25;
                                else
                                    claw2.credits = 50;
                            }
                            else if (currentMachine == 3)
                            {
                                machine3CreditMode--;
                                if (machine3CreditMode < 1)
                                    machine3CreditMode = 3;

                                if (machine3CreditMode == 1)
                                    claw3.credits = 50;
                                else if (machine3CreditMode == 2)
                                    claw3.credits = 25;
                                else
                                    claw3.credits = 50;
                            }
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change timer
                    if (clawMenuSelection == 4)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            // The timer option is one bool per machine, so left and right both
                            // just invert it.
                            if (currentMachine == 1)
                                machine1Timer = !machine1Timer;
                            else if (currentMachine == 2)
                                machine2Timer = !machine2Timer;
                            else if (currentMachine == 3)
                                machine3Timer = !machine3Timer;
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change fish mode
                    if (clawMenuSelection == 5)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 2)
                            {
                                // Fish mode, from 1 to 4, is copied into both fishActivity and
                                // claw2.fishActivity, and it changes only when machine 2 is
                                // current. On machines 1 and 3, index 5 is the exit entry. There
                                // this block only plays the sound outside trial mode, or opens the
                                // buy screen in trial mode.
                                fishMode--;
                                if (fishMode < 1)
                                    fishMode = 4;

                                fishActivity = fishMode;
                                claw2.fishActivity = fishMode;
                            }
                        }
                        else
                            isShowingBuyScreen = true;

                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                }
                // right
                if ((kbs.IsKeyDown(Keys.Right) && lastKBS.IsKeyUp(Keys.Right)) ||
                    (gps.IsButtonDown(Buttons.DPadRight) && lastGPS.IsButtonUp(Buttons.DPadRight)) ||
                    isRight && !lastIsRight)
                {
                    // machine
                    if (clawMenuSelection == 0)
                    {
                        // Moving right, the machine wraps 3 → 1. Unlike the left branch, this
                        // branch sets the layout after LoadMachine.
                        currentMachine++;
                        if (currentMachine > 3)
                            currentMachine = 1;

                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);

                        // do fader for going to new game
                        fadeColor = 1.0f;
                        fadeDir = -1;
                        isFading = true;

                        LoadMachine();

                        if (currentMachine == 1)
                        {
                            menuSpacing = 60.0f;
                            titleGap = 60.0f;
                            menuTop = -180.0f;
                        }
                        else if (currentMachine == 2)
                        {
                            menuSpacing = 56.0f;
                            titleGap = 50.0f;
                            menuTop = -180.0f;
                        }
                        else if (currentMachine == 3)
                        {
                            menuSpacing = 60.0f;
                            titleGap = 60.0f;
                            menuTop = -180.0f;
                        }
                    }
                    // change claw type
                    if (clawMenuSelection == 2)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 1)
                            {
                                // Moving right, the claw type cycles upward, and 5 + 1 wraps to 1.
                                machine1ClawType++;
                                if (machine1ClawType > 5)
                                    machine1ClawType = 1;

                                claw1.DisposeClaw();
                                claw1.ResetClaw();
                            }
                            else if (currentMachine == 2)
                            {
                                machine2ClawType++;
                                if (machine2ClawType > 5)
                                    machine2ClawType = 1;

                                claw2.DisposeClaw();
                                claw2.ResetClaw();
                            }
                            else if (currentMachine == 3)
                            {
                                machine3ClawType++;
                                if (machine3ClawType > 5)
                                    machine3ClawType = 1;

                                claw3.DisposeClaw();
                                claw3.ResetClaw();
                            }
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change credit mode
                    if (clawMenuSelection == 3)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 1)
                            {
                                // Moving right, the credit mode cycles 1 → 2 → 3 → 1, with the
                                // same credits mapping as the left branch.
                                machine1CreditMode++;
                                if (machine1CreditMode > 3)
                                    machine1CreditMode = 1;

                                if (machine1CreditMode == 1)
                                    claw1.credits = 50;
                                else if (machine1CreditMode == 2)
                                    claw1.credits = 25;
                                else
                                    claw1.credits = 50;
                            }
                            else if (currentMachine == 2)
                            {
                                machine2CreditMode++;
                                if (machine2CreditMode > 3)
                                    machine2CreditMode = 1;

                                if (machine2CreditMode == 1)
                                    claw2.credits = 50;
                                else if (machine2CreditMode == 2)
                                    claw2.credits = 25;
                                else
                                    claw2.credits = 50;
                            }
                            else if (currentMachine == 3)
                            {
                                machine3CreditMode++;
                                if (machine3CreditMode > 3)
                                    machine3CreditMode = 1;

                                if (machine3CreditMode == 1)
                                    claw3.credits = 50;
                                else if (machine3CreditMode == 2)
                                    claw3.credits = 25;
                                else
                                    claw3.credits = 50;
                            }
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change timer
                    if (clawMenuSelection == 4)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 1)
                                machine1Timer = !machine1Timer;
                            else if (currentMachine == 2)
                                machine2Timer = !machine2Timer;
                            else if (currentMachine == 3)
                                machine3Timer = !machine3Timer;
                        }
                        else
                            isShowingBuyScreen = true;
                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change fish mode
                    if (clawMenuSelection == 5)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            if (currentMachine == 2)
                            {
                                // Moving right, fish mode cycles upward, and 4 + 1 wraps to 1.
                                fishMode++;
                                if (fishMode > 4)
                                    fishMode = 1;

                                fishActivity = fishMode;
                                claw2.fishActivity = fishMode;
                            }
                        }
                        else
                            isShowingBuyScreen = true;

                        sMenuSlide.Play(0.75f, 0.0f, 0.0f);
                    }
                }

                // enter || A (on menu item 1)
                if ((kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter)) ||
                    (gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)))
                {
                    // play
                    if (clawMenuSelection == 1)
                    {
                        // if the game is in trial mode, only let players play claw machine 2 and exit
                        if (Guide.IsTrialMode == true)
                        {
                            // In trial mode only machine 2 can be started. Choosing play on
                            // machine 1 or 3 opens the buy screen.
                            if (currentMachine == 2)
                            {
                                // load claw machine
                                isSelectingMachine = false;
                                // Play hands control to the isPlayingMachine block and stops the
                                // menu music. LoadMachine is not called here.
                                isPlayingMachine = true;
                                MediaPlayer.Stop();

                                sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                            }
                            else if (currentMachine == 1)
                                isShowingBuyScreen = true;
                            else if (currentMachine == 3)
                                isShowingBuyScreen = true;
                        }
                        else
                        {
                            // load claw machine
                            isSelectingMachine = false;
                            isPlayingMachine = true;
                            MediaPlayer.Stop();

                            sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                        }
                    }
                    // exit if on the last menu item
                    if (currentMachine == 2)
                    {
                        // The last entry exits: 6 on machine 2, 5 elsewhere. Thread.Sleep blocks
                        // the game loop for 500 ms after the select sound starts, and Exit runs
                        // after that.
                        if (clawMenuSelection == 6)
                        {
                            sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                            System.Threading.Thread.Sleep(500);
                            Exit();
                        }
                    }
                    else
                    {
                        if (clawMenuSelection == 5)
                        {
                            sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                            System.Threading.Thread.Sleep(500);
                            Exit();
                        }
                    }
                }

                // show purchase screen if game is in trial mode
                if (Guide.IsTrialMode && !isShowingBuyScreen && !isShowingBuyError)
                {
                    // In trial mode, X on the select menu opens the marketplace for pIndex when
                    // CanPurchaseContent returns true. Otherwise it shows the buy error screen.
                    if ((kbs.IsKeyDown(Keys.X) && lastKBS.IsKeyUp(Keys.X)) ||
                        (gps.IsButtonDown(Buttons.X) && lastGPS.IsButtonUp(Buttons.X)))
                    {
                        if (CanPurchaseContent(pIndex))
                        {
                            // ShowMarketplace is called only while no Guide overlay is up, and any
                            // exception it throws is discarded.
                            if (!Guide.IsVisible)
                            {
                                try
                                {
                                    Guide.ShowMarketplace(pIndex);
                                }
                                catch { }
                            }
                        }
                        else
                            isShowingBuyError = true;
                    }
                }

                // update claw menu items
                for (int i = 0; i < 7; i++)
                {
                    // the current item is hightlighted (focus effect)
                    if (clawMenuSelection == i)
                    {
                        // For the focused item, menuScale pulses between about 0.91 and 0.99. It
                        // grows with SmoothStep at t 0.15 and shrinks with Lerp at t 0.1, and each
                        // turn back to growth restarts the item's second scale at 0.7 and its fade
                        // at 1. The loop covers 7 entries, so all four arrays must hold at least
                        // seven.
                        if (menuDir[i] == 1)
                        {
                            menuScale[i] = MathHelper.SmoothStep(menuScale[i], 1.0f, 0.15f);
                            menuScale2[i] = MathHelper.SmoothStep(menuScale2[i], 1.5f, 0.15f);
                            menuFade2[i] = MathHelper.SmoothStep(menuFade2[i], 0.0f, 0.2f);

                            if (menuScale[i] > 0.99f)
                                menuDir[i] = -1;
                        }
                        else
                        {
                            // Lerp moves a fixed 10% of the remaining distance. For example, going
                            // from 0.99 toward 0.7 gives 0.961, 0.935, 0.911 and then 0.890, so
                            // four calls bring the scale under 0.91.
                            menuScale[i] = MathHelper.Lerp(menuScale[i], 0.7f, 0.1f);
                            menuScale2[i] = MathHelper.Lerp(menuScale2[i], 1.5f, 0.15f);
                            menuFade2[i] = MathHelper.SmoothStep(menuFade2[i], 0.0f, 0.2f);

                            if (menuScale[i] < 0.91f)
                            {
                                menuDir[i] = 1;

                                menuScale2[i] = 0.7f;
                                menuFade2[i] = 1.0f;
                            }
                        }

                    }
                    // otherwise don't highlight
                    else
                    {
                        // Unfocused items ease back to a resting size: 0.9 for item 0, the machine
                        // entry, and 0.7 for the others. Their fade also decays to 0, so a
                        // highlight left mid-pulse fades out.
                        if (i == 0)
                            menuScale[i] = MathHelper.SmoothStep(menuScale[i], 0.9f, 0.2f);
                        else
                            menuScale[i] = MathHelper.SmoothStep(menuScale[i], 0.7f, 0.2f);
                        menuFade2[i] = MathHelper.SmoothStep(menuFade2[i], 0.0f, 0.2f);
                    }
                }
            }
            // game is playing
            if (isPlayingMachine)
            {
                // Once the current claw's round is won or lost, the pause toggle no longer opens
                // the menu. A/Enter or B/Escape then choose what happens next.
                if (currentMachine == 1)
                {
                    // player lost (out of credits), do post-game menu
                    if (claw1.gameLost || claw1.gameWon)
                    {
                        // replay (A) or enter
                        // return to game select (B) or escape
                        if ((gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)) ||
                            (kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter)))
                        {
                            // Replay stops the media player and calls LoadMachine for the current
                            // machine; isPlayingMachine stays true.
                            MediaPlayer.Stop();
                            LoadMachine();
                        }
                        // Escape also reaches the pause toggle at the top of the method in the
                        // same frame. With the round over, that toggle takes its closing branch.
                        if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                            (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                        {
                            isPlayingMachine = false;
                            isSelectingMachine = true;
                            sMenuSlide.Play(0.75f, 0.0f, 0.0f);

                            // This inner test repeats the enclosing currentMachine == 1 check, so
                            // only its first set applies here: spacing 60, titleGap 40, top -150.
                            if (currentMachine == 1)
                            {
                                menuSpacing = 60.0f;
                                titleGap = 40.0f;
                                menuTop = -150.0f;
                            }
                            else if (currentMachine == 2)
                            {
                                menuSpacing = 56.0f;
                                titleGap = 30.0f;
                                menuTop = -160.0f;
                            }
                            else if (currentMachine == 3)
                            {
                                menuSpacing = 60.0f;
                                titleGap = 40.0f;
                                menuTop = -150.0f;
                            }

                            // do fader for going back to claw select menu
                            fadeColor = 1.0f;
                            fadeDir = -1;
                            isFading = true;

                            // reload menu
                            LoadMachine();
                        }
                    }
                }
                else if (currentMachine == 2)
                {
                    // Machine 2 gets the same post-game handling as machine 1, using claw2's
                    // flags.
                    if (claw2.gameLost || claw2.gameWon)
                    {
                        if ((gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)) ||
                            (kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter)))
                        {
                            MediaPlayer.Stop();
                            LoadMachine();
                        }
                        if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                            (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                        {
                            // Returning to the select menu clears isPlayingMachine, so the select
                            // block runs from the next frame on, with the pause toggle and the R
                            // reload disabled.
                            isPlayingMachine = false;
                            isSelectingMachine = true;
                            sMenuSlide.Play(0.75f, 0.0f, 0.0f);

                            // the selection menu layout used when returning from a game
                            menuSpacing = 56.0f;
                            titleGap = 30.0f;
                            menuTop = -160.0f;

                            // do fader for going back to claw select menu
                            fadeColor = 1.0f;
                            fadeDir = -1;
                            isFading = true;

                            // reload menu
                            LoadMachine();
                        }
                    }
                }
                else if (currentMachine == 3)
                {
                    // Machine 3 gets the same post-game handling, using claw3's flags.
                    if (claw3.gameLost || claw3.gameWon)
                    {
                        if ((gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)) ||
                            (kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter)))
                        {
                            MediaPlayer.Stop();
                            LoadMachine();
                        }
                        if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                            (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                        {
                            isPlayingMachine = false;
                            isSelectingMachine = true;
                            sMenuSlide.Play(0.75f, 0.0f, 0.0f);

                            // the selection menu layout used when returning from a game
                            menuSpacing = 60.0f;
                            titleGap = 40.0f;
                            menuTop = -150.0f;

                            // do fader for going back to claw select menu
                            fadeColor = 1.0f;
                            fadeDir = -1;
                            isFading = true;

                            // reload menu
                            LoadMachine();
                        }
                    }
                }
            }

            // The pause menu is skipped while the controls screen is up, so it keeps its selection
            // underneath. It turns the stick into direction flags with the same 0.25 dead zone as
            // the select menu.
            if (isShowingPauseMenu && !isShowingControls)
            {
                // up, down, left, right

                // thumbstick
                if (gps.ThumbSticks.Left.X < -0.25f)
                {
                    // A deflection past -0.25 sets left and clears right. Values between the two
                    // thresholds are cleared by the tests further down.
                    isLeft = true;
                    isRight = false;
                }
                if (gps.ThumbSticks.Left.X > 0.25f)
                {
                    isLeft = false;
                    isRight = true;
                }
                if (gps.ThumbSticks.Left.Y > 0.25f)
                {
                    isUp = true;
                    isDown = false;
                }
                if (gps.ThumbSticks.Left.Y < -0.25f)
                {
                    isUp = false;
                    isDown = true;
                }
                if (gps.ThumbSticks.Left.X > -0.25f && gps.ThumbSticks.Left.X < 0.25f)
                {
                    isLeft = false;
                    isRight = false;
                }
                if (gps.ThumbSticks.Left.Y > -0.25f && gps.ThumbSticks.Left.Y < 0.25f)
                {
                    isUp = false;
                    isDown = false;
                }
                
                // down (next)
                if ((kbs.IsKeyDown(Keys.Down) && lastKBS.IsKeyUp(Keys.Down)) ||
                    (gps.IsButtonDown(Buttons.DPadDown) && lastGPS.IsButtonUp(Buttons.DPadDown)) ||
                    isDown && !lastIsDown)
                {
                    // The six entries are resume, reset, reload, controls, music and quit.
                    // Pressing down wraps 5 → 0.
                    pauseMenuSelection++;
                    if (pauseMenuSelection > 5)
                        pauseMenuSelection = 0;
                    // As on the select menu, the newly focused entry starts its highlight at once
                    // with a second scale of 0.8 and a fade of 1.
                    pauseScale2[pauseMenuSelection] = 0.8f;
                    pauseFade2[pauseMenuSelection] = 1.0f;

                    sMenuMove.Play(0.75f, 0.0f, 0.0f);
                }
                // up (prev)
                if ((kbs.IsKeyDown(Keys.Up) && lastKBS.IsKeyUp(Keys.Up)) ||
                    (gps.IsButtonDown(Buttons.DPadUp) && lastGPS.IsButtonUp(Buttons.DPadUp)) ||
                    isUp && !lastIsUp)
                {
                    // Pressing up wraps 0 → 5.
                    pauseMenuSelection--;
                    if (pauseMenuSelection < 0)
                        pauseMenuSelection = 5;
                    pauseScale2[pauseMenuSelection] = 0.8f;
                    pauseFade2[pauseMenuSelection] = 1.0f;

                    sMenuMove.Play(0.75f, 0.0f, 0.0f);
                }
                // enter || A
                if ((kbs.IsKeyDown(Keys.Enter) && lastKBS.IsKeyUp(Keys.Enter)) ||
                    (gps.IsButtonDown(Buttons.A) && lastGPS.IsButtonUp(Buttons.A)))
                {
                    // play
                    if (pauseMenuSelection == 0)
                    {
                        // Resume clears the pause flag and restarts only the sound instances in
                        // the Paused state, just as closing with Start or B does.
                        isShowingPauseMenu = false;
                        isPlayingMachine = true;

                        // play machine ambient sounds
                        if (currentMachine == 1)
                        {
                            if (claw1.siAmbient.State == SoundState.Paused)
                                claw1.siAmbient.Play();
                            if (claw1.siLoop1.State == SoundState.Paused)
                                claw1.siLoop1.Play();
                            if (claw1.siLoop2.State == SoundState.Paused)
                                claw1.siLoop2.Play();
                            if (claw1.siLoop3.State == SoundState.Paused)
                                claw1.siLoop3.Play();
                        }
                        else if (currentMachine == 2)
                        {
                            if (claw2.siAmbient.State == SoundState.Paused)
                                claw2.siAmbient.Play();
                            if (claw2.siAmbient2.State == SoundState.Paused)
                                claw2.siAmbient2.Play();
                            if (claw2.siLoop1.State == SoundState.Paused)
                                claw2.siLoop1.Play();
                            if (claw2.siLoop2.State == SoundState.Paused)
                                claw2.siLoop2.Play();
                            if (claw2.siLoop3.State == SoundState.Paused)
                                claw2.siLoop3.Play();
                        }
                        else if (currentMachine == 3)
                        {
                            if (claw3.siAmbient.State == SoundState.Paused)
                                claw3.siAmbient.Play();
                            if (claw3.siLoop1.State == SoundState.Paused)
                                claw3.siLoop1.Play();
                            if (claw3.siLoop2.State == SoundState.Paused)
                                claw3.siLoop2.Play();
                            if (claw3.siLoop3.State == SoundState.Paused)
                                claw3.siLoop3.Play();
                        }

                        sMenuSlide.Play(0.7f, 0.0f, 0.0f);
                    }
                    // reset
                    if (pauseMenuSelection == 1)
                    {
                        isShowingPauseMenu = false;
                        isPlayingMachine = true;

                        if (currentMachine == 1)
                        {
                            // Reset rebuilds only the current claw, with DisposeClaw followed by
                            // ResetClaw, and does not call LoadMachine. Reload, item 2, goes
                            // through LoadMachine instead.
                            claw1.DisposeClaw();
                            claw1.ResetClaw();
                        }
                        if (currentMachine == 2)
                        {
                            claw2.DisposeClaw();
                            claw2.ResetClaw();
                        }
                        if (currentMachine == 3)
                        {
                            claw3.DisposeClaw();
                            claw3.ResetClaw();
                        }

                        // Reset and reload both leave isPlayingMachine true and clear the pause
                        // flag, so claws and physics update again from the next frame.
                        sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                    }
                    // reload
                    if (pauseMenuSelection == 2)
                    {
                        isShowingPauseMenu = false;
                        isPlayingMachine = true;
                        LoadMachine();

                        sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                    }
                    // controls
                    if (pauseMenuSelection == 3)
                    {
                        // The controls screen sits on top of the pause menu. This block stops
                        // running until B, Back or Escape clears isShowingControls further down.
                        isShowingControls = true;
                        sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                    }
                    // change music mode
                    if (pauseMenuSelection == 4)
                    {
                        if (currentMachine == 1)
                        {
                            // The music toggle is kept per machine. Turning it off stops the three
                            // loop instances; turning it on does not start them in this method.
                            // Stopped instances also stay stopped on resume, because resume
                            // restarts only Paused ones.
                            machine1Music = !machine1Music;
                            if (machine1Music == false)
                            {
                                claw1.siLoop1.Stop();
                                claw1.siLoop2.Stop();
                                claw1.siLoop3.Stop();
                            }
                        }
                        if (currentMachine == 2)
                        {
                            machine2Music = !machine2Music;
                            if (machine2Music == false)
                            {
                                claw2.siLoop1.Stop();
                                claw2.siLoop2.Stop();
                                claw2.siLoop3.Stop();
                            }
                        }
                        if (currentMachine == 3)
                        {
                            machine3Music = !machine3Music;
                            if (machine3Music == false)
                            {
                                claw3.siLoop1.Stop();
                                claw3.siLoop2.Stop();
                                claw3.siLoop3.Stop();
                            }
                        }

                        // The pause menu stays open after the music toggle, so several toggles can
                        // be made in a row.
                        sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                    }
                    // quit
                    if (pauseMenuSelection == 5)
                    {
                        // Quit goes back to the select menu. It calls LoadMachine for the current
                        // machine, starts a fade, sets the return layout, restarts the menu song,
                        // and resets the select-menu selection and its highlight arrays.
                        isShowingPauseMenu = false;
                        isPlayingMachine = false;
                        isSelectingMachine = true;
                        LoadMachine();

                        // do fader for going back to claw select menu
                        fadeColor = 1.0f;
                        fadeDir = -1;
                        isFading = true;

                        if (currentMachine == 1)
                        {
                            menuSpacing = 60.0f;
                            titleGap = 40.0f;
                            menuTop = -150.0f;
                        }
                        else if (currentMachine == 2)
                        {
                            menuSpacing = 56.0f;
                            titleGap = 30.0f;
                            menuTop = -160.0f;
                        }
                        else if (currentMachine == 3)
                        {
                            menuSpacing = 60.0f;
                            titleGap = 40.0f;
                            menuTop = -150.0f;
                        }

                        // MediaPlayer.IsRepeating is not set here, so the song uses whatever
                        // repeat setting is already in place.
                        MediaPlayer.Play(sMenuLoop);

                        clawMenuSelection = 0;
                        // The arrays are rebuilt with seven entries because the select menu's
                        // highlight loop indexes 0 to 6.
                        menuScale = new float[] { 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f };
                        menuScale2 = new float[] { 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f, 0.7f };
                        menuFade2 = new float[] { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
                        menuDir = new int[] { -1, -1, -1, -1, -1, -1, -1 };

                        sMenuSelect.Play(0.75f, 0.0f, 0.0f);
                    }
                }
                // (b)
                if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                    (gps.IsButtonDown(Buttons.Back) && lastGPS.IsButtonUp(Buttons.Back)))
                {
                    // B or Back also closes the pause menu. Back does not exit here, because the
                    // exit test at the top requires isPlayingMachine to be false.
                    isShowingPauseMenu = false;
                    isPlayingMachine = true;

                    // play machine ambient sounds
                    if (currentMachine == 1)
                    {
                        if (claw1.siAmbient.State == SoundState.Paused)
                            claw1.siAmbient.Play();
                        if (claw1.siLoop1.State == SoundState.Paused)
                            claw1.siLoop1.Play();
                        if (claw1.siLoop2.State == SoundState.Paused)
                            claw1.siLoop2.Play();
                        if (claw1.siLoop3.State == SoundState.Paused)
                            claw1.siLoop3.Play();
                    }
                    else if (currentMachine == 2)
                    {
                        if (claw2.siAmbient.State == SoundState.Paused)
                            claw2.siAmbient.Play();
                        if (claw2.siAmbient2.State == SoundState.Paused)
                            claw2.siAmbient2.Play();
                        if (claw2.siLoop1.State == SoundState.Paused)
                            claw2.siLoop1.Play();
                        if (claw2.siLoop2.State == SoundState.Paused)
                            claw2.siLoop2.Play();
                        if (claw2.siLoop3.State == SoundState.Paused)
                            claw2.siLoop3.Play();
                    }
                    else if (currentMachine == 3)
                    {
                        if (claw3.siAmbient.State == SoundState.Paused)
                            claw3.siAmbient.Play();
                        if (claw3.siLoop1.State == SoundState.Paused)
                            claw3.siLoop1.Play();
                        if (claw3.siLoop2.State == SoundState.Paused)
                            claw3.siLoop2.Play();
                        if (claw3.siLoop3.State == SoundState.Paused)
                            claw3.siLoop3.Play();
                    }

                    // Closing plays the same slide sound at 0.7 as opening.
                    sMenuSlide.Play(0.7f, 0.0f, 0.0f);
                }

                // update pause menu items
                for (int i = 0; i < 6; i++)
                {
                    // the current item is hightlighted (focus effect)
                    if (pauseMenuSelection == i)
                    {
                        // This is the same pulse as on the select menu, run over the six pause
                        // entries.
                        if (pauseDir[i] == 1)
                        {
                            pauseScale[i] = MathHelper.SmoothStep(pauseScale[i], 1.0f, 0.15f);
                            pauseScale2[i] = MathHelper.SmoothStep(pauseScale2[i], 1.5f, 0.15f);
                            pauseFade2[i] = MathHelper.SmoothStep(pauseFade2[i], 0.0f, 0.2f);

                            if (pauseScale[i] > 0.99f)
                                pauseDir[i] = -1;
                        }
                        else
                        {
                            // Shrinking uses Lerp at 10% of the remainder per call, so from 0.99
                            // it falls under 0.91 after four calls.
                            pauseScale[i] = MathHelper.Lerp(pauseScale[i], 0.7f, 0.1f);
                            pauseScale2[i] = MathHelper.Lerp(pauseScale2[i], 1.5f, 0.15f);
                            pauseFade2[i] = MathHelper.SmoothStep(pauseFade2[i], 0.0f, 0.2f);

                            if (pauseScale[i] < 0.91f)
                            {
                                pauseDir[i] = 1;

                                pauseScale2[i] = 0.7f;
                                pauseFade2[i] = 1.0f;
                            }
                        }

                    }
                    // otherwise don't highlight
                    else
                    {
                        // Item 0, resume, rests at 0.9 and the others rest at 0.7.
                        if (i == 0)
                            pauseScale[i] = MathHelper.SmoothStep(pauseScale[i], 0.9f, 0.2f);
                        else
                            pauseScale[i] = MathHelper.SmoothStep(pauseScale[i], 0.7f, 0.2f);
                        pauseFade2[i] = MathHelper.SmoothStep(pauseFade2[i], 0.0f, 0.2f);
                    }
                }

            }

            if (isShowingControls)
            {
                // exit controls showing
                if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                    (gps.IsButtonDown(Buttons.Back) && lastGPS.IsButtonUp(Buttons.Back)) ||
                    (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                {
                    isShowingControls = false;
                    // Closing the controls screen plays the back sound at volume 0.6. The pause
                    // menu underneath then runs again from the next frame.
                    sMenuBack.Play(0.6f, 0.0f, 0.0f);
                }
            }

            // While the buy error is shown, both the select-menu block and the buy-screen block
            // are blocked, until B, Back or Escape clears it.
            if (isShowingBuyError)
            {
                // exit error screen
                if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                    (gps.IsButtonDown(Buttons.Back) && lastGPS.IsButtonUp(Buttons.Back)) ||
                    (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                {
                    isShowingBuyError = false;
                    sMenuBack.Play(0.6f, 0.0f, 0.0f);
                }
            }

            // update claw buy screen (show during trial mode)
            if (Guide.IsTrialMode && isShowingBuyScreen && !isShowingBuyError)
            {
                // buy (X) 
                if ((kbs.IsKeyDown(Keys.X) && lastKBS.IsKeyUp(Keys.X)) ||
                    (gps.IsButtonDown(Buttons.X) && lastGPS.IsButtonUp(Buttons.X)))
                {
                    // sign in
                    if (CanPurchaseContent(pIndex))
                    {
                        // trigger purchase prompt
                        if (!Guide.IsVisible)
                        {
                            // The buy screen flag is cleared before ShowMarketplace is tried, and
                            // it stays cleared even if that call throws.
                            isShowingBuyScreen = false;
                            try
                            {
                                Guide.ShowMarketplace(pIndex);
                            }
                            catch { }
                        }
                    }
                    else
                        isShowingBuyError = true;
                }
                // exit (b)
                if ((gps.IsButtonDown(Buttons.B) && lastGPS.IsButtonUp(Buttons.B)) ||
                    (gps.IsButtonDown(Buttons.Back) && lastGPS.IsButtonUp(Buttons.Back)) ||
                    (kbs.IsKeyDown(Keys.Escape) && lastKBS.IsKeyUp(Keys.Escape)))
                {
                    // B, Back or Escape closes the buy screen and returns input to the select
                    // menu.
                    isShowingBuyScreen = false;
                    sMenuBack.Play(0.6f, 0.0f, 0.0f);
                }
            }

            // do fading updates
            if (isFading && fadeDir == -1)
            {
                // Lerp with t 0.035 keeps 96.5% of fadeColor on each call. Starting from 1.0, it
                // takes 130 calls to drop below 0.01, since 0.965^130 ≈ 0.0097, and at that point
                // isFading clears.
                fadeColor = MathHelper.Lerp(fadeColor, 0.0f, 0.035f);
                if (fadeColor < 0.01f)
                    isFading = false;
            }

            // handle unexepected situations
            // foce pause menu when guide is opened
            if (isPlayingMachine && Guide.IsVisible)
            {
                // If the Guide overlay opens during play, the pause menu is forced open with the
                // first entry selected. This sets the flags directly, and the open pause menu then
                // stops claw and physics updates in later frames.
                pauseMenuSelection = 0;
                isShowingPauseMenu = true;
            }

            // set last analog/button/key states
            lastIsUp = isUp;
            // These are saved last so that every "pressed this frame" test in the next call
            // compares against this frame's input. Assigning them earlier would make those tests
            // compare a state with itself, and they would not fire.
            lastIsDown = isDown;
            lastIsLeft = isLeft;
            lastIsRight = isRight;
            lastGPS = gps;
            lastMS = ms;
            lastKBS = kbs;

            // base.Update lets the XNA Game update its registered game components for this tick.
            base.Update(gameTime);
        }
    }
}
