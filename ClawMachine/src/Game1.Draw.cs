/*
 * Renders one frame of the claw machine game in a fixed layered order. Claw HUD text comes first,
 * then the 3D scene inside the bloom pass, then the bloom composite, then 2D screens stacked on
 * top. Which layers appear depends on the state flags, such as isPlayingMachine,
 * isSelectingMachine, isShowingPauseMenu and the buy-screen flags, together with currentMachine
 * and the per-machine settings fields. The fade and scale arrays are only read here, except that
 * the pause menu writes menuSpacing, titleGap and menuTop, which the selection menu also uses.
 * Each menu is drawn as two passes, a faded layer and a white layer, that must share row
 * positions.
 */
#region Using Statements
using BEPUphysics.Collidables;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries;
using BEPUphysics.DataStructures;
using BEPUphysics.Settings;
using BEPUphysics.PositionUpdating;
using BEPUphysics.MathExtensions;
using BEPUphysics.BroadPhaseSystems;
using BEPUphysics.NarrowPhaseSystems;
using BEPUphysics.UpdateableSystems;
using BEPUphysics.UpdateableSystems.ForceFields;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Paths;
using BEPUphysics.Constraints;
using BEPUphysics.Constraints.TwoEntity;
using BEPUphysics.Constraints.SingleEntity;
using BEPUphysicsDrawer;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace ClawMachine
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The XNA Game loop calls this once per frame after Update. Each 2D block opens and closes
        /// its own SpriteBatch batch, so a block can be moved only if the new layering order is
        /// still the one wanted.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Sampler state 0 is saved before anything changes it, so the machine 3 branch can
            // restore it after drawing the physics scene with ss.
            ssO = GraphicsDevice.SamplerStates[0];


            // These per-claw overlays run before bloom.BeginDraw and before the clear. Moving them
            // below BeginDraw would put them inside the bloom pass.
            if (isPlayingMachine || isSelectingMachine || isShowingTitleScreen)
            {
                // Each claw that exists draws its score, timer and credits. A null claw is
                // skipped, so only machines that have been set up add HUD text.
                if (claw1 != null)
                {
                    // All three HUD calls share the device, the spriteBatch and the current camera
                    // view and projection matrices.
                    claw1.DrawScore(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw1.DrawTimer(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw1.DrawCredits(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                }
                // Machine 2's HUD follows the same three calls as machine 1, using claw2.
                if (claw2 != null)
                {
                    claw2.DrawScore(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw2.DrawTimer(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw2.DrawCredits(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                }
                // Machine 3's HUD follows the same three calls, using claw3.
                if (claw3 != null)
                {
                    claw3.DrawScore(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw3.DrawTimer(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                    claw3.DrawCredits(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);
                }
            }

            // The clear and all the 3D drawing below come after BeginDraw, so they render through
            // the bloom pass. Anything drawn after bloom.Draw is not bloomed.
            bloom.BeginDraw();

            // Clear the target to black and reset the depth buffer.
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            // The 3D scene is drawn under the same three flags as the HUD above. The title screen
            // and selection menu therefore show a machine behind their 2D layers.
            if (isPlayingMachine || isSelectingMachine || isShowingTitleScreen)
            {
                // Each non-null claw runs the same sequence: physics drawer, claw, constraint
                // lines, then trail. If more than one claw were non-null, drawer.Draw and the
                // trail would run once per such claw in the same frame.
                if (claw1 != null)
                {
                    // drawer renders the physics scene first, with whatever blend and depth state
                    // is current, before the claw states are set below.
                    drawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);

                    // The claw is drawn with alpha blending. Blend and depth states are reset
                    // afterwards so the line, constraint and particle drawing below starts from
                    // opaque defaults.
                    GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    // Default depth is set together with the blend change, so the claw depth-tests
                    // against the physics scene drawn just before it.
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // The claw draws through the shared spriteBatch with the camera matrices,
                    // under the alpha blend set just above.
                    claw1.Draw(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);

                    // The line effect is given the current camera each frame. World stays
                    // identity, so line vertices are treated as world-space positions.
                    lineEffect.LightingEnabled = false;
                    // Lighting is off, so line colours come only from the per-vertex colours.
                    lineEffect.VertexColorEnabled = true;
                    lineEffect.World = Matrix.Identity;
                    // View and projection are copied from the camera every frame, so the lines
                    // follow any camera movement.
                    lineEffect.View = camera.ViewMatrix;
                    lineEffect.Projection = camera.ProjectionMatrix;

                    // ConstraintDrawer receives the camera matrices directly, and lineEffect is
                    // configured just before this call in every branch.
                    ConstraintDrawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);

                    // With Opaque restored here, the trail draws with opaque blending unless it
                    // sets its own state.
                    GraphicsDevice.BlendState = BlendState.Opaque;
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // The trail is drawn in every machine branch, after the states above are
                    // returned to Opaque and Default.
                    trail1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    // trail1 is the trail drawn in every branch, including those for machines 2
                    // and 3. It receives gameTime with each draw.
                    trail1.Draw(gameTime);
                }
                // Machine 2 repeats machine 1's sequence exactly, with claw2 in place of claw1 and
                // no sampler change.
                if (claw2 != null)
                {
                    drawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);

                    // The claw2 draw gets the same alpha blend and default depth as machine 1's
                    // claw.
                    GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    claw2.Draw(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);

                    lineEffect.LightingEnabled = false;
                    lineEffect.VertexColorEnabled = true;
                    lineEffect.World = Matrix.Identity;
                    lineEffect.View = camera.ViewMatrix;
                    lineEffect.Projection = camera.ProjectionMatrix;

                    // Constraint lines for machine 2 are drawn with the lineEffect settings made
                    // just above.
                    ConstraintDrawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);

                    GraphicsDevice.BlendState = BlendState.Opaque;
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // Machine 2 draws the same trail1 object as machine 1.
                    trail1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    trail1.Draw(gameTime);

                }
                // Machine 3 differs from the others in two ways: a temporary sampler state around
                // the physics drawer, and the extra particle systems after the trail.
                if (claw3 != null)
                {
                    // Only machine 3 draws the physics scene with the ss sampler. It is put back
                    // to the saved state right away so the claw and particles below sample as
                    // before.
                    GraphicsDevice.SamplerStates[0] = ss;
                    drawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);
                    // ssO was captured at the top of Draw, so this restores the sampler state the
                    // frame started with.
                    GraphicsDevice.SamplerStates[0] = ssO;

                    // The claw3 draw uses the same blend and depth setup as the other machines.
                    GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // claw3 draws after the sampler is restored, so it samples with the frame's
                    // starting state.
                    claw3.Draw(graphics.GraphicsDevice, spriteBatch, camera.ViewMatrix, camera.ProjectionMatrix);

                    lineEffect.LightingEnabled = false;
                    lineEffect.VertexColorEnabled = true;
                    lineEffect.World = Matrix.Identity;
                    lineEffect.View = camera.ViewMatrix;
                    lineEffect.Projection = camera.ProjectionMatrix;

                    ConstraintDrawer.Draw(camera.ViewMatrix, camera.ProjectionMatrix);

                    GraphicsDevice.BlendState = BlendState.Opaque;
                    GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                    // The trail is drawn after Opaque is restored and before the particle systems,
                    // which follow it in draw order.
                    trail1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    trail1.Draw(gameTime);

                    // The sun, explosion and black-hole particle systems are drawn only for
                    // machine 3. Each one gets the camera matrices every frame before drawing.
                    pSun1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    // pSun1 is the first machine 3 particle system, drawn right after the trail.
                    pSun1.Draw(gameTime);

                    // The three explosion systems are drawn in order 1, 2, 3, and each gets its
                    // camera set just before its draw.
                    pExplode1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pExplode1.Draw(gameTime);
                    pExplode2.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pExplode2.Draw(gameTime);
                    pExplode3.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pExplode3.Draw(gameTime);

                    // The black-hole systems are the last 3D draws, so they are the final geometry
                    // to enter the bloom pass.
                    pBlackHole1.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pBlackHole1.Draw(gameTime);
                    pBlackHole2.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pBlackHole2.Draw(gameTime);
                    pBlackHole3.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    pBlackHole3.Draw(gameTime);
                }
                
            }

            // Everything after this point is 2D. It is layered on top of the bloomed scene in the
            // order written, so a later block covers an earlier one.
            bloom.Draw(gameTime);

            //draw 2D stuff
            if (isShowingSplashScreen)
            {
                // Immediate sort mode submits each sprite as it is drawn, so draw order is layer
                // order.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // The colour is multiplied by splashFade to fade the whole splash image. At
                // splashFade 0 it is invisible; at 1 it is fully white.
                spriteBatch.Draw(texSBS, cScreen, null, Color.White * splashFade, 0f, texSBSO, 1f, SpriteEffects.None, 0f);

                // End flushes the splash image, and the title block below starts a fresh batch.
                spriteBatch.End();
            }

            // The title screen is drawn after the splash, so if both flags were set the title
            // would cover the splash image.
            if (isShowingTitleScreen)
            {
                // The black fade drawn last in this batch lies over the whole 1920 by 1080 area.
                // It covers the splash, the bloomed scene and the title art together.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // The logo and arcade images sit 190 and 20 pixels above cScreen at 95 percent
                // white, with no scale animation.
                spriteBatch.Draw(texClawMachine, cScreen + new Vector2(0,-190), null, Color.White * 0.95f, 0f, texClawMachineO, 1f, SpriteEffects.None, 0f);
                // Each texture's origin, such as texArcadeO, is the texture point placed at the
                // given position, and scaling happens around that point.
                spriteBatch.Draw(texArcade, cScreen + new Vector2(0, -20), null, Color.White * 0.95f, 0f, texArcadeO, 1f, SpriteEffects.None, 0f);
                // A pulsing copy of "press start" is drawn first, at startScale2. The normal copy
                // at startScale is drawn over it. All four channels are set to startFade2, which
                // fades the copy's colour and alpha together.
                spriteBatch.Draw(texPressStart, cScreen + new Vector2(0, 200), null, new Color(startFade2, startFade2, startFade2, startFade2), 0f, texPressStartO, startScale2 * 0.75f, SpriteEffects.None, 0f);
                // The steady copy uses startScale. With startScale at 1 it is drawn at 0.75 scale,
                // 200 pixels below cScreen, over the pulsing copy.
                spriteBatch.Draw(texPressStart, cScreen + new Vector2(0, 200), null, Color.White * 0.9f, 0f, texPressStartO, startScale * 0.75f, SpriteEffects.None, 0f);

                // A black overlay is stretched over a fixed 1920x1080 area. Its opacity is
                // fadeColor, so 0 leaves the title showing and 1 hides it completely.
                spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * fadeColor, 0f, Vector2.Zero, SpriteEffects.None, 0f);

                spriteBatch.End();
            }

            // The selection menu is hidden while a buy prompt or buy error is shown, so those
            // screens are not drawn over it.
            if (isSelectingMachine && !isShowingBuyError && !isShowingBuyScreen)
            {
                // The whole menu, fade and arrows included, is drawn inside one Immediate batch.
                // The layers stack as fade, arrows, faded rows, then white rows.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // Unlike the other overlays, this fade is sized to windowWidth by windowHeight.
                spriteBatch.Draw(texBlack, new Rectangle(0, 0, windowWidth, windowHeight), null, Color.White * fadeColor, 0f, Vector2.Zero, SpriteEffects.None, 0f);

                // Row 0 sits at menuTop with no titleGap. Rows 2 and up sit at menuTop + titleGap
                // + menuSpacing * row. Row 1 (Play) never gets arrows. Arrow scale follows that
                // row's menuScale entry, times 0.7.
                if (clawMenuSelection == 0)
                {
                    // Row 0 arrows sit 268 pixels to each side of cScreen at height menuTop. They
                    // use menuScale[0], the same value the machine-type title uses.
                    spriteBatch.Draw(texLeftArrow, cScreen + new Vector2(-268, menuTop + 0), null, Color.White, 0f, texLeftArrowO, 0.7f * menuScale[0], SpriteEffects.None, 0f);
                    spriteBatch.Draw(texRightArrow, cScreen + new Vector2(268, menuTop + 0), null, Color.White, 0f, texRightArrowO, 0.7f * menuScale[0], SpriteEffects.None, 0f);
                }
                // With the 60/60/-210 layout that the pause menu writes, row 2 arrows sit at -210
                // + 60 + 120 = -30 relative to cScreen.
                if (clawMenuSelection == 2)
                {
                    spriteBatch.Draw(texLeftArrow, cScreen + new Vector2(-268, menuTop + titleGap + (menuSpacing * 2)), null, Color.White, 0f, texLeftArrowO, 0.7f * menuScale[2], SpriteEffects.None, 0f);
                    spriteBatch.Draw(texRightArrow, cScreen + new Vector2(268, menuTop + titleGap + (menuSpacing * 2)), null, Color.White, 0f, texRightArrowO, 0.7f * menuScale[2], SpriteEffects.None, 0f);
                }
                if (clawMenuSelection == 3)
                {
                    spriteBatch.Draw(texLeftArrow, cScreen + new Vector2(-268, menuTop + titleGap + (menuSpacing * 3)), null, Color.White, 0f, texLeftArrowO, 0.7f * menuScale[3], SpriteEffects.None, 0f);
                    spriteBatch.Draw(texRightArrow, cScreen + new Vector2(268, menuTop + titleGap + (menuSpacing * 3)), null, Color.White, 0f, texRightArrowO, 0.7f * menuScale[3], SpriteEffects.None, 0f);
                }
                if (clawMenuSelection == 4)
                {
                    spriteBatch.Draw(texLeftArrow, cScreen + new Vector2(-268, menuTop + titleGap + (menuSpacing * 4)), null, Color.White, 0f, texLeftArrowO, 0.7f * menuScale[4], SpriteEffects.None, 0f);
                    spriteBatch.Draw(texRightArrow, cScreen + new Vector2(268, menuTop + titleGap + (menuSpacing * 4)), null, Color.White, 0f, texRightArrowO, 0.7f * menuScale[4], SpriteEffects.None, 0f);
                }
                // Row 5 only takes arrows on machine 2, because only that machine has the
                // fish-mode row there.
                if (currentMachine == 2)
                {
                    // This check is nested inside the machine 2 test, so clawMenuSelection 5 on
                    // machines 1 and 3 draws no arrows.
                    if (clawMenuSelection == 5)
                    {
                        spriteBatch.Draw(texLeftArrow, cScreen + new Vector2(-268, menuTop + titleGap + (menuSpacing * 5)), null, Color.White, 0f, texLeftArrowO, 0.7f * menuScale[5], SpriteEffects.None, 0f);
                        spriteBatch.Draw(texRightArrow, cScreen + new Vector2(268, menuTop + titleGap + (menuSpacing * 5)), null, Color.White, 0f, texRightArrowO, 0.7f * menuScale[5], SpriteEffects.None, 0f);
                    }
                }

                // This first pass draws faded copies of every row, using menuFade2 and menuScale2.
                // The white pass after it is drawn on top at menuScale, so the two layers scale
                // independently. For example, with menuScale2[1] = 1.2 and menuScale[1] = 1.0, a
                // larger faded halo shows behind Play.
                spriteBatch.Draw(texMachineType, cScreen + new Vector2(0, menuTop), null, new Color(menuFade2[0], menuFade2[0], menuFade2[0], menuFade2[0]), 0f, texMachineTypeO, menuScale2[0] * 0.7f, SpriteEffects.None, 0f);
                // Play is drawn at menuScale2[1] without the 0.7 factor that row 0 uses. With
                // titleGap 60 and menuSpacing 60 it sits at menuTop + 120.
                spriteBatch.Draw(texPlay, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing)), null, new Color(menuFade2[1], menuFade2[1], menuFade2[1], menuFade2[1]), 0f, texPlayO, menuScale2[1], SpriteEffects.None, 0f);
                // Claw Type is row 2, the first row below Play that can carry arrows.
                spriteBatch.Draw(texClawType, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 2)), null, new Color(menuFade2[2], menuFade2[2], menuFade2[2], menuFade2[2]), 0f, texClawTypeO, menuScale2[2], SpriteEffects.None, 0f);

                // Only one of these three draws happens, chosen by the credit mode (1, 2 or 3).
                // Any other value draws nothing in row 3. Machine 1 nudges this row 3 pixels down;
                // machines 2 and 3 do not.
                if (currentMachine == 1){if(machine1CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits50O, menuScale2[3], SpriteEffects.None, 0f);}}
                // machine1CreditMode picks exactly one texture: 1 draws texCredits50, 2 draws
                // texCredits25, 3 draws texCreditsOff.
                if (currentMachine == 1){if(machine1CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits25O, menuScale2[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 1){if(machine1CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCreditsOffO, menuScale2[3], SpriteEffects.None, 0f);}}

                // Machines 2 and 3 use the same three textures without the 3 pixel nudge.
                if (currentMachine == 2){if(machine2CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits50O, menuScale2[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 2){if(machine2CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits25O, menuScale2[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 2){if(machine2CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCreditsOffO, menuScale2[3], SpriteEffects.None, 0f);}}

                if (currentMachine == 3){if(machine3CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits50O, menuScale2[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 3){if(machine3CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCredits25O, menuScale2[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 3){if(machine3CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(menuFade2[3], menuFade2[3], menuFade2[3], menuFade2[3]), 0f, texCreditsOffO, menuScale2[3], SpriteEffects.None, 0f);}}

                // Machine 1 lifts the timer row 5 pixels. Keep the same offset in the white pass
                // further down, or the two layers will not line up.
                if (currentMachine == 1)
                {
                    // machine1Timer chooses between the on and off textures, and both share the
                    // same position and fade.
                    if (machine1Timer == true)
                    {
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOnO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOffO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                }
                if (currentMachine == 2)
                {
                    if (machine2Timer == true)
                    {
                        // Machines 2 and 3 draw the timer row without the 5 pixel lift.
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOnO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOffO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                }
                if (currentMachine == 3)
                {
                    if (machine3Timer == true)
                    {
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOnO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, new Color(menuFade2[4], menuFade2[4], menuFade2[4], menuFade2[4]), 0f, texTimerOffO, menuScale2[4], SpriteEffects.None, 0f);
                    }
                }

                // Machine 2 has an extra fish-mode row at row 5, so Quit moves to row 6 and uses
                // index 6 of the fade and scale arrays. Other machines put Quit at row 5, index 5.
                // This means menuFade2, menuScale2 and menuScale need at least 7 entries.
                if (currentMachine == 2)
                {
                    // Only fishMode values 1 to 4 draw anything. Any other value leaves row 5
                    // empty.
                    if (fishMode == 1) { spriteBatch.Draw(texEasyFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, new Color(menuFade2[5], menuFade2[5], menuFade2[5], menuFade2[5]), 0f, texEasyFishO, menuScale2[5], SpriteEffects.None, 0f); }
                    // Only one of the four fishMode comparisons can match in a frame, so at most
                    // one fish texture is drawn.
                    if (fishMode == 2) { spriteBatch.Draw(texNormalFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, new Color(menuFade2[5], menuFade2[5], menuFade2[5], menuFade2[5]), 0f, texNormalFishO, menuScale2[5], SpriteEffects.None, 0f); }
                    if (fishMode == 3) { spriteBatch.Draw(texHardFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, new Color(menuFade2[5], menuFade2[5], menuFade2[5], menuFade2[5]), 0f, texHardFishO, menuScale2[5], SpriteEffects.None, 0f); }
                    if (fishMode == 4) { spriteBatch.Draw(texTrollFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, new Color(menuFade2[5], menuFade2[5], menuFade2[5], menuFade2[5]), 0f, texTrollFishO, menuScale2[5], SpriteEffects.None, 0f); }
                    
                    // With the 60/60/-210 layout, Quit lands at -210 + 60 + 360 = 210 relative to
                    // cScreen on machine 2.
                    spriteBatch.Draw(texQuitGame, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6)), null, new Color(menuFade2[6], menuFade2[6], menuFade2[6], menuFade2[6]), 0f, texQuitGameO, menuScale2[6], SpriteEffects.None, 0f);
                }
                else
                {
                    // This else covers machines 1 and 3 and any other currentMachine value, all of
                    // which put Quit at row 5.
                    spriteBatch.Draw(texQuitGame, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, new Color(menuFade2[5], menuFade2[5], menuFade2[5], menuFade2[5]), 0f, texQuitGameO, menuScale2[5], SpriteEffects.None, 0f);
                }


                //active menu destinations
                spriteBatch.Draw(texMachineType, cScreen + new Vector2(0, menuTop + 0), null, Color.White, 0f, texMachineTypeO, menuScale[0] * 0.7f, SpriteEffects.None, 0f);
                // The description line is fixed 50 pixels below the machine title at scale 0.7. It
                // has no scale animation.
                spriteBatch.Draw(texDescription, cScreen + new Vector2(0, menuTop + 50), null, Color.White, 0f, texDescriptionO, 0.7f, SpriteEffects.None, 0f);
                // Because no arrows are drawn for row 1, Play's only selection cues are this scale
                // and the faded halo behind it.
                spriteBatch.Draw(texPlay, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing)), null, Color.White, 0f, texPlayO, menuScale[1], SpriteEffects.None, 0f);
                // Claw Type's white layer uses menuScale[2], while its faded layer uses
                // menuScale2[2].
                spriteBatch.Draw(texClawType, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 2)), null, Color.White, 0f, texClawTypeO, menuScale[2], SpriteEffects.None, 0f);
                
                // This white pass must keep the same per-machine offsets as the faded pass above
                // (+3 for machine 1 credits).
                if (currentMachine == 1){if(machine1CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, Color.White, 0f, texCredits50O, menuScale[3], SpriteEffects.None, 0f);}}
                // The white credit rows use the same value mapping as the faded pass, with
                // Color.White in place of menuFade2[3].
                if (currentMachine == 1){if(machine1CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, Color.White, 0f, texCredits25O, menuScale[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 1){if(machine1CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) + 3), null, Color.White, 0f, texCreditsOffO, menuScale[3], SpriteEffects.None, 0f);}}

                // Machine 2's white credit row has no vertical nudge, matching its faded copy.
                if (currentMachine == 2){if(machine2CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCredits50O, menuScale[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 2){if(machine2CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCredits25O, menuScale[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 2){if(machine2CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCreditsOffO, menuScale[3], SpriteEffects.None, 0f);}}

                if (currentMachine == 3){if(machine3CreditMode == 1){spriteBatch.Draw(texCredits50, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCredits50O, menuScale[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 3){if(machine3CreditMode == 2){spriteBatch.Draw(texCredits25, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCredits25O, menuScale[3], SpriteEffects.None, 0f);}}
                if (currentMachine == 3){if(machine3CreditMode == 3){spriteBatch.Draw(texCreditsOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texCreditsOffO, menuScale[3], SpriteEffects.None, 0f);}}

                // The white timer layer repeats the -5 offset for machine 1 only.
                if (currentMachine == 1)
                {
                    // This reads the same machine1Timer flag as the faded pass, so both layers
                    // show the same texture.
                    if (machine1Timer == true)
                    {
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, Color.White, 0f, texTimerOnO, menuScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, Color.White, 0f, texTimerOffO, menuScale[4], SpriteEffects.None, 0f);
                    }
                }
                if (currentMachine == 2)
                {
                    if (machine2Timer == true)
                    {
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, Color.White, 0f, texTimerOnO, menuScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, Color.White, 0f, texTimerOffO, menuScale[4], SpriteEffects.None, 0f);
                    }
                }
                if (currentMachine == 3)
                {
                    if (machine3Timer == true)
                    {
                        spriteBatch.Draw(texTimerOn, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, Color.White, 0f, texTimerOnO, menuScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texTimerOff, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, Color.White, 0f, texTimerOffO, menuScale[4], SpriteEffects.None, 0f);
                    }
                }

                // Row layout here matches the faded pass: fish row and Quit at row 6 for machine
                // 2, Quit at row 5 otherwise.
                if (currentMachine == 2)
                {
                    // The fishMode mapping is the same as in the faded pass: 1 easy, 2 normal, 3
                    // hard, 4 troll textures.
                    if (fishMode == 1) { spriteBatch.Draw(texEasyFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, Color.White, 0f, texEasyFishO, menuScale[5], SpriteEffects.None, 0f); }
                    if (fishMode == 2) { spriteBatch.Draw(texNormalFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, Color.White, 0f, texNormalFishO, menuScale[5], SpriteEffects.None, 0f); }
                    if (fishMode == 3) { spriteBatch.Draw(texHardFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, Color.White, 0f, texHardFishO, menuScale[5], SpriteEffects.None, 0f); }
                    if (fishMode == 4) { spriteBatch.Draw(texTrollFish, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, Color.White, 0f, texTrollFishO, menuScale[5], SpriteEffects.None, 0f); }

                    // Both passes place Quit at menuSpacing * 6 here, so its halo and white text
                    // share one centre.
                    spriteBatch.Draw(texQuitGame, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6)), null, Color.White, 0f, texQuitGameO, menuScale[6], SpriteEffects.None, 0f);
                }
                else
                {
                    // Quit at row 5 reads menuScale[5], the same index its faded copy uses on
                    // these machines.
                    spriteBatch.Draw(texQuitGame, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 5)), null, Color.White, 0f, texQuitGameO, menuScale[5], SpriteEffects.None, 0f);
                }
                
                // One End closes every draw in the selection menu: fade, arrows and both passes.
                spriteBatch.End();
            }

            // Only the current machine's claw is checked. Its win and lose flags are tested
            // separately, so if both were set, both overlays would be drawn in turn.
            if (isPlayingMachine)
            {
                // The if and else-if chain means only the claw for currentMachine is checked. A
                // currentMachine outside 1 to 3 shows no result overlay.
                if (currentMachine == 1)
                {
                    // claw1 is read here without a null check, so this path expects claw1 to exist
                    // whenever machine 1 is being played.
                    if (claw1.gameWon)
                    {
                        // Each result overlay opens its own batch. A won and a lost overlay in the
                        // same frame would be two batches, with the lost one on top.
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        // The overlay is 75% black, which dims the scene while the result text
                        // stays readable.
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        // The title sits 140 pixels above cScreen, the message is centred on
                        // cScreen and the buttons are 150 pixels below. Win and loss use this
                        // layout on every machine.
                        spriteBatch.Draw(texCongrats, cScreen + new Vector2(0, -140), null, Color.White, 0f, texCongratsO, 1f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texCleaned, cScreen + new Vector2(0, 0), null, Color.White, 0f, texCleanedO, 1f, SpriteEffects.None, 0f);

                        // Each button icon is drawn at half scale, and its label sits 140 pixels
                        // nearer the centre at 0.75 scale. A is on the left, B on the right.
                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        // Measured from cScreen, the A icon is at x -280 and its label at x -140.
                        // B mirrors this at +280 and +140.
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                    // The lost overlay puts the game-over and no-credits textures in the same
                    // slots the win textures use.
                    if (claw1.gameLost)
                    {
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texGameOver, cScreen + new Vector2(0, -140), null, Color.White, 0f, texGameOverO, 1f, SpriteEffects.None, 0f);
                        // The no-credits message takes the centre slot where the win overlay draws
                        // texCleaned.
                        spriteBatch.Draw(texNoCredits, cScreen + new Vector2(0, 0), null, Color.White, 0f, texNoCreditsO, 1f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                }
                else if (currentMachine == 2)
                {
                    // Machine 2's result overlays match machine 1's layout exactly and read
                    // claw2's flags.
                    if (claw2.gameWon)
                    {
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texCongrats, cScreen + new Vector2(0, -140), null, Color.White, 0f, texCongratsO, 1f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texCleaned, cScreen + new Vector2(0, 0), null, Color.White, 0f, texCleanedO, 1f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                    // This is claw2's loss overlay, drawn with the same textures and positions as
                    // machine 1's.
                    if (claw2.gameLost)
                    {
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texGameOver, cScreen + new Vector2(0, -140), null, Color.White, 0f, texGameOverO, 1f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texNoCredits, cScreen + new Vector2(0, 0), null, Color.White, 0f, texNoCreditsO, 1f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                }
                else if (currentMachine == 3)
                {
                    // Machine 3 repeats the same layout for claw3.
                    if (claw3.gameWon)
                    {
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texCongrats, cScreen + new Vector2(0, -140), null, Color.White, 0f, texCongratsO, 1f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texCleaned, cScreen + new Vector2(0, 0), null, Color.White, 0f, texCleanedO, 1f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                    // claw3's loss overlay is the last result overlay in the chain.
                    if (claw3.gameLost)
                    {
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                        spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texGameOver, cScreen + new Vector2(0, -140), null, Color.White, 0f, texGameOverO, 1f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texNoCredits, cScreen + new Vector2(0, 0), null, Color.White, 0f, texNoCreditsO, 1f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonA, cScreen + new Vector2(-280, 150), null, Color.White, 0f, texButtonAO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texPlayAgain, cScreen + new Vector2(-140, 150), null, Color.White, 0f, texPlayAgainO, 0.75f, SpriteEffects.None, 0f);

                        spriteBatch.Draw(texButtonB, cScreen + new Vector2(280, 150), null, Color.White, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                        spriteBatch.Draw(texMainMenu, cScreen + new Vector2(140, 150), null, Color.White, 0f, texMainMenuO, 0.75f, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                }
            }

            // The pause menu gives way to the controls screen. The two are never drawn in the same
            // frame.
            if (isShowingPauseMenu && !isShowingControls)
            {
                // These layout values go into the fields that the machine-selection menu also
                // reads. After the pause menu has shown, the selection menu lays out with
                // 60/60/-210 unless something else sets them again.
                menuSpacing = 60;
                // With these values, Resume sits at -210 + 60 + 60 = -90 relative to cScreen,
                // before machine 1's offsets.
                titleGap = 60;
                // The pause title is drawn at menuTop, 210 pixels above cScreen.
                menuTop = -210;

                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // The pause dim is 75 percent black over a fixed 1920 by 1080 rectangle, the same
                // strength as the result and buy overlays.
                spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);

                // Machine 1 shifts several pause rows up a few pixels: Resume and Reset Machine by
                // 10, Controls and Music by 5, Quit by 15. The white pass below repeats these
                // exact offsets so the layers line up.
                if (currentMachine == 1)
                {
                    // pauseFade2 and pauseScale2 index the pause rows 0 to 5, from Resume down to
                    // Quit Machine. On machine 1, Resume lands at -90 - 10 = -100.
                    spriteBatch.Draw(texResume, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing) - 10), null, new Color(pauseFade2[0], pauseFade2[0], pauseFade2[0], pauseFade2[0]), 0f, texResumeO, pauseScale2[0], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texResume, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing)), null, new Color(pauseFade2[0], pauseFade2[0], pauseFade2[0], pauseFade2[0]), 0f, texResumeO, pauseScale2[0], SpriteEffects.None, 0f);
                }

                // Reset Claw has no per-machine offset, so it is drawn the same way on every
                // machine.
                spriteBatch.Draw(texResetClaw, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 2)), null, new Color(pauseFade2[1], pauseFade2[1], pauseFade2[1], pauseFade2[1]), 0f, texResetClawO, pauseScale2[1], SpriteEffects.None, 0f);

                // On machine 1, Reset Machine is lifted 10 pixels, the same as Resume.
                if (currentMachine == 1)
                {
                    spriteBatch.Draw(texResetMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) - 10), null, new Color(pauseFade2[2], pauseFade2[2], pauseFade2[2], pauseFade2[2]), 0f, texResetMachineO, pauseScale2[2], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texResetMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, new Color(pauseFade2[2], pauseFade2[2], pauseFade2[2], pauseFade2[2]), 0f, texResetMachineO, pauseScale2[2], SpriteEffects.None, 0f);
                }

                // Controls is lifted 5 pixels on machine 1 only.
                if (currentMachine == 1)
                {
                    spriteBatch.Draw(texControls, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, new Color(pauseFade2[3], pauseFade2[3], pauseFade2[3], pauseFade2[3]), 0f, texControlsO, pauseScale2[3], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texControls, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, new Color(pauseFade2[3], pauseFade2[3], pauseFade2[3], pauseFade2[3]), 0f, texControlsO, pauseScale2[3], SpriteEffects.None, 0f);
                }

                // The music row is nudged sideways by a different amount for each machine: -15, 13
                // and -12 pixels. It also sits 5 pixels up on every machine.
                if (currentMachine == 1)
                {
                    // The music row uses pause index 4 but is drawn at menuSpacing * 5 - 5. With
                    // the pause layout that gives -210 + 60 + 300 - 5 = 145, before the sideways
                    // nudge.
                    if (machine1Music == true)
                    {
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(-15, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(-15, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                }
                else if (currentMachine == 2)
                {
                    // Machine 2 nudges the music row 13 pixels to the right instead of to the
                    // left.
                    if (machine2Music == true)
                    {
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(13, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(13, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                }
                else if (currentMachine == 3)
                {
                    // Machine 3 nudges 12 pixels to the left. A currentMachine outside 1 to 3
                    // draws no music row at all.
                    if (machine3Music == true)
                    {
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(-12, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(-12, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, new Color(pauseFade2[4], pauseFade2[4], pauseFade2[4], pauseFade2[4]), 0f, texControlsO, pauseScale2[4], SpriteEffects.None, 0f);
                    }
                }

                if (currentMachine == 1)
                {
                    // On machine 1, Quit Machine is 15 pixels higher: 210 - 15 = 195 with the
                    // pause layout.
                    spriteBatch.Draw(texQuitMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6) - 15), null, new Color(pauseFade2[5], pauseFade2[5], pauseFade2[5], pauseFade2[5]), 0f, texQuitMachineO, pauseScale2[5], SpriteEffects.None, 0f);
                }
                else
                {
                    // On other machines, Quit Machine stays at menuSpacing * 6, which is 210
                    // relative to cScreen.
                    spriteBatch.Draw(texQuitMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6)), null, new Color(pauseFade2[5], pauseFade2[5], pauseFade2[5], pauseFade2[5]), 0f, texQuitMachineO, pauseScale2[5], SpriteEffects.None, 0f);
                }


                //active menu options

                spriteBatch.Draw(texPause, cScreen + new Vector2(0, menuTop + 0), null, Color.White, 0f, texPauseO, 1f, SpriteEffects.None, 0f);

                // This is the white layer drawn over the faded pause rows. pauseScale and
                // pauseScale2 index the same six rows, 0 to 5.
                if (currentMachine == 1)
                {
                    // Where pauseScale and pauseScale2 differ for a row, the faded copy shows as a
                    // halo around this white text, just as in the selection menu.
                    spriteBatch.Draw(texResume, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing) - 10), null, Color.White, 0f, texResumeO, pauseScale[0], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texResume, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing)), null, Color.White, 0f, texResumeO, pauseScale[0], SpriteEffects.None, 0f);
                }

                // The white Reset Claw uses pauseScale[1] at the same unshifted position as its
                // faded copy.
                spriteBatch.Draw(texResetClaw, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 2)), null, Color.White, 0f, texResetClawO, pauseScale[1], SpriteEffects.None, 0f);

                // The white Reset Machine repeats the faded layer's 10 pixel lift for machine 1.
                if (currentMachine == 1)
                {
                    spriteBatch.Draw(texResetMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3) - 10), null, Color.White, 0f, texResetMachineO, pauseScale[2], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texResetMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 3)), null, Color.White, 0f, texResetMachineO, pauseScale[2], SpriteEffects.None, 0f);
                }

                // The white Controls row repeats the 5 pixel lift for machine 1.
                if (currentMachine == 1)
                {
                    spriteBatch.Draw(texControls, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4) - 5), null, Color.White, 0f, texControlsO, pauseScale[3], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texControls, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 4)), null, Color.White, 0f, texControlsO, pauseScale[3], SpriteEffects.None, 0f);
                }

                // The white music row reads the same machineNMusic flag as the faded pass, so both
                // layers show the same texture in a frame.
                if (currentMachine == 1)
                {
                    if (machine1Music == true)
                    {
                        // Machine 1's white music row stays 15 pixels left and 5 up, like its
                        // faded copy.
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(-15, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(-15, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                }
                else if (currentMachine == 2)
                {
                    if (machine2Music == true)
                    {
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(13, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(13, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                }
                else if (currentMachine == 3)
                {
                    if (machine3Music == true)
                    {
                        spriteBatch.Draw(texMusicOn, cScreen + new Vector2(-12, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spriteBatch.Draw(texMusicOff, cScreen + new Vector2(-12, menuTop + (titleGap) + (menuSpacing * 5) - 5), null, Color.White, 0f, texControlsO, pauseScale[4], SpriteEffects.None, 0f);
                    }
                }

                // The white Quit Machine keeps machine 1's 15 pixel lift, matching the faded row.
                if (currentMachine == 1)
                {
                    spriteBatch.Draw(texQuitMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6) - 15), null, Color.White, 0f, texQuitMachineO, pauseScale[5], SpriteEffects.None, 0f);
                }
                else
                {
                    spriteBatch.Draw(texQuitMachine, cScreen + new Vector2(0, menuTop + (titleGap) + (menuSpacing * 6)), null, Color.White, 0f, texQuitMachineO, pauseScale[5], SpriteEffects.None, 0f);
                }

                // End closes the pause batch, so the controls screen below starts its own batch.
                spriteBatch.End();
            }

            // The controls screen is drawn whenever its flag is set, whatever else is showing.
            // Only B (back) is offered here.
            if (isShowingControls)
            {
                // The controls screen is one batch holding a dim, the controller image and a back
                // hint.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // The dim is drawn first and the controller image after it at 90 percent, so the
                // image is not darkened by the overlay.
                spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                spriteBatch.Draw(texController, cScreen + new Vector2(0, 0), null, Color.White * 0.9f, 0f, texControllerO, 1f, SpriteEffects.None, 0f);

                // The B icon at 0.7 scale sits 130 pixels right of cScreen and 200 pixels down.
                // Its label sits 120 pixels further right.
                spriteBatch.Draw(texButtonB, cScreen + new Vector2(130, 200), null, Color.White * 0.8f, 0f, texButtonBO, 0.7f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texBack, cScreen + new Vector2(250, 200), null, Color.White * 0.8f, 0f, texBackO, 1f, SpriteEffects.None, 0f);

                spriteBatch.End();
            }

            // The purchase-failure message is drawn before the buy prompt. The buy prompt is
            // skipped while this error is up, so the two never overlap.
            if (isShowingBuyError)
            {
                // The buy error is drawn after the controls screen, so if both flags were set the
                // error would cover it.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                // The failure message is 50 pixels above cScreen, and the back hint reuses the
                // controls screen's position at y 200.
                spriteBatch.Draw(texPurchaseFail, cScreen + new Vector2(0, -50), null, Color.White * 0.9f, 0f, texPurchaseFailO, 1f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texButtonB, cScreen + new Vector2(130, 200), null, Color.White * 0.8f, 0f, texButtonBO, 0.7f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texBack, cScreen + new Vector2(250, 200), null, Color.White * 0.8f, 0f, texBackO, 1f, SpriteEffects.None, 0f);

                spriteBatch.End();
            }

            // The buy prompt appears only while isShowingBuyError is false, even if
            // isShowingBuyScreen stays set.
            if (isShowingBuyScreen && !isShowingBuyError)
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                spriteBatch.Draw(texBlack, new Rectangle(0, 0, 1920, 1080), null, Color.White * 0.75f, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                // The buy message sits 100 pixels above cScreen and the button row 100 pixels
                // below, closer together than on the error screen.
                spriteBatch.Draw(texBuyMessage, cScreen + new Vector2(0, -100), null, Color.White * 0.9f, 0f, texBuyMessageO, 1f, SpriteEffects.None, 0f);
                
                // X buys and B goes back. Labels are placed 190 and 120 pixels beyond their button
                // icons.
                spriteBatch.Draw(texButtonX, cScreen + new Vector2(-320, 100), null, Color.White * 0.8f, 0f, texButtonBO, 0.7f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texBuyNow, cScreen + new Vector2(-130, 100), null, Color.White * 0.8f, 0f, texBuyNowO, 1f, SpriteEffects.None, 0f);
                
                spriteBatch.Draw(texButtonB, cScreen + new Vector2(130, 100), null, Color.White * 0.8f, 0f, texButtonBO, 0.7f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texBack, cScreen + new Vector2(250, 100), null, Color.White * 0.8f, 0f, texBackO, 1f, SpriteEffects.None, 0f);

                // After this batch closes, only the trial-mode hints remain to be drawn.
                spriteBatch.End();
            }

            // A smaller "buy now" hint is shown in the corner of the selection menu, only in trial
            // mode and only while no buy screen is open.
            if (Guide.IsTrialMode && !isShowingBuyScreen && !isShowingBuyError && isSelectingMachine)
            {
                // Guide.IsTrialMode is checked every frame, so the hint follows its current value.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                // The corner hint is smaller than the buy screen's: X at 0.5 scale at x -440 and
                // Buy Now at 0.65 at x -315, both 210 pixels below cScreen.
                spriteBatch.Draw(texButtonX, cScreen + new Vector2(-440, 210), null, Color.White * 0.8f, 0f, texButtonBO, 0.5f, SpriteEffects.None, 0f);
                spriteBatch.Draw(texBuyNow, cScreen + new Vector2(-315, 210), null, Color.White * 0.8f, 0f, texBuyNowO, 0.65f, SpriteEffects.None, 0f);

                spriteBatch.End();
            }

            // In trial mode, machines 1 and 3 show lock icons on both sides of the menu. Machine 2
            // shows none.
            if (Guide.IsTrialMode && isSelectingMachine && !isShowingBuyScreen && !isShowingBuyError)
            {
                // Lock icons depend on currentMachine, so changing machines in the menu shows or
                // hides them from one frame to the next.
                if (currentMachine == 1 || currentMachine == 3)
                {
                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                    // The locks are drawn at 40 percent white, 300 pixels to each side of cScreen
                    // and 50 pixels below it.
                    spriteBatch.Draw(texLock, cScreen + new Vector2(300, 50), null, Color.White * 0.4f, 0f, texLockO, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(texLock, cScreen + new Vector2(-300, 50), null, Color.White * 0.4f, 0f, texLockO, 1f, SpriteEffects.None, 0f);

                    spriteBatch.End();
                }

            }
            
            // base.Draw is called last, after all 2D layers are finished.
            base.Draw(gameTime);
        }
    
    }
}
