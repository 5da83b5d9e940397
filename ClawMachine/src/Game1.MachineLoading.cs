/*
 * Switches the game to one of three claw machines and resets the claw in play. LoadMachine first
 * disposes and clears every claw field. Then, chosen by currentMachine, it loads that machine's
 * menu textures from the machine's own content folder and computes a centre origin for each
 * texture. Last, it builds the matching claw from useTimer, useCredits, clawType and, for the fish
 * machine, fishActivity. The texture fields, their origin fields and claw1 to claw3 are shared
 * with the rest of Game1 and are overwritten in place. LoadClawType only acts after LoadMachine
 * has created a claw for the same currentMachine; otherwise it finds a null field and does
 * nothing.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using BEPUphysics;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.Entities;
using BEPUphysics.MathExtensions;
using BEPUphysicsDrawer.Lines;
using MathConverter = BEPUphysics.MathExtensions.MathConverter;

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
        /// Rebuilds everything tied to the selected machine: it drops any existing claw, loads that
        /// machine's menu art and creates its claw. If currentMachine is not 1, 2 or 3, all three
        /// claws stay null and the menu textures keep their previous values.
        /// </summary>
        public void LoadMachine()
        {
            // All three claws are disposed, not only the current one, so at most one claw exists
            // after this method returns.
            if (claw1 != null)
            {
                // Disposal happens before any new asset is loaded. If a later Content.Load throws,
                // the old claw is already gone and no new claw has been created.
                claw1.Dispose();
                // Nulling the field matters because the null checks here and in LoadClawType rely
                // on it to skip claws that no longer exist.
                claw1 = null;
            }
            // In this method claw2 is only ever assigned a ClawFish and claw3 a ClawSpace. Each
            // field is checked on its own, not only the one for currentMachine, because the
            // previous machine's claw sits in its own field.
            if (claw2 != null)
            {
                // Dispose is only called on a non-null field. A second LoadMachine in a row
                // therefore finds the claw the first call built and disposes that claw.
                claw2.Dispose();
                claw2 = null;
            }
            if (claw3 != null)
            {
                // After this block all three fields are null. A currentMachine outside 1 to 3
                // leaves the game with no claw until LoadMachine runs again with a valid number.
                claw3.Dispose();
                claw3 = null;
            }

            // The machine numbers are 1 for normal, 2 for fish and 3 for space. The same mapping
            // is used in LoadClawType.
            if (currentMachine == 1) //normal
            {
                // ContentManager caches by asset name, so returning to a machine already visited
                // hands back the same texture objects instead of reading them from disk again.
                texMachineType = Content.Load<Texture2D>("textures\\menu\\normal\\normal_machine");
                // Each Content.Load overwrites its field at once. If an asset is missing,
                // Content.Load throws a ContentLoadException and the method stops. Fields loaded
                // earlier then hold this machine's art, and later ones still hold the previous
                // machine's art.
                texDescription = Content.Load<Texture2D>("textures\\menu\\normal\\description");
                // The doubled backslashes in these C# literals become single path separators. Each
                // name is relative to the content root and has no file extension, as Content.Load
                // expects.
                texPlay = Content.Load<Texture2D>("textures\\menu\\normal\\play");
                texClawType = Content.Load<Texture2D>("textures\\menu\\normal\\claw_type");
                // Both timer textures are loaded whatever useTimer holds, so either one can be
                // drawn without another load. The credits and music textures below follow the same
                // pattern.
                texTimerOn = Content.Load<Texture2D>("textures\\menu\\normal\\timer_on");
                texTimerOff = Content.Load<Texture2D>("textures\\menu\\normal\\timer_off");
                texCreditsOff = Content.Load<Texture2D>("textures\\menu\\normal\\credits_off");
                // This method only loads the three credits textures; it never reads useCredits to
                // choose among them.
                texCredits25 = Content.Load<Texture2D>("textures\\menu\\normal\\credits_25");
                texCredits50 = Content.Load<Texture2D>("textures\\menu\\normal\\credits_50");
                texQuitGame = Content.Load<Texture2D>("textures\\menu\\normal\\quit");
                texQuitMachine = Content.Load<Texture2D>("textures\\menu\\normal\\quit_machine");
                texSure = Content.Load<Texture2D>("textures\\menu\\normal\\are_you_sure");
                texYes = Content.Load<Texture2D>("textures\\menu\\normal\\yes");
                texNo = Content.Load<Texture2D>("textures\\menu\\normal\\no");
                // The pause, reset_claw, reset_machine and resume textures are replaced in the
                // same pass as the rest, so switching machines also replaces the pause art.
                texPause = Content.Load<Texture2D>("textures\\menu\\normal\\pause");
                texResetClaw = Content.Load<Texture2D>("textures\\menu\\normal\\reset_claw");
                texResetMachine = Content.Load<Texture2D>("textures\\menu\\normal\\reset_machine");
                texResume = Content.Load<Texture2D>("textures\\menu\\normal\\resume");
                // The congrats, cleaned, game_over and ran_out textures are loaded on every call,
                // whatever useTimer and useCredits hold.
                texCongrats = Content.Load<Texture2D>("textures\\menu\\normal\\congrats");
                texCleaned = Content.Load<Texture2D>("textures\\menu\\normal\\cleaned");
                texGameOver = Content.Load<Texture2D>("textures\\menu\\normal\\game_over");
                texNoCredits = Content.Load<Texture2D>("textures\\menu\\normal\\ran_out");
                texPlayAgain = Content.Load<Texture2D>("textures\\menu\\normal\\play_again");
                texMainMenu = Content.Load<Texture2D>("textures\\menu\\normal\\main_menu");
                texControls = Content.Load<Texture2D>("textures\\menu\\normal\\controls");
                texController = Content.Load<Texture2D>("textures\\menu\\normal\\controller");
                texBack = Content.Load<Texture2D>("textures\\menu\\normal\\back");
                texMusicOn = Content.Load<Texture2D>("textures\\menu\\normal\\music_on");
                texMusicOff = Content.Load<Texture2D>("textures\\menu\\normal\\music_off");
                // The purchase textures are also per machine. Every machine folder must contain
                // buy_message, buy_now and purchase_fail, or its branch throws before the claw is
                // created.
                texBuyMessage = Content.Load<Texture2D>("textures\\menu\\normal\\buy_message");
                texBuyNow = Content.Load<Texture2D>("textures\\menu\\normal\\buy_now");
                texPurchaseFail = Content.Load<Texture2D>("textures\\menu\\normal\\purchase_fail");

                // Each origin is the centre of its texture, so the sprite is drawn centred on its
                // position. For example, a 200x100 texture gives (100, 50). Dividing by 2.0f keeps
                // half pixels: a width of 201 gives 100.5 instead of 100. The origins are
                // recomputed after every load because the art for each machine can differ in size.
                texMachineTypeO = new Vector2(texMachineType.Width / 2.0f, texMachineType.Height / 2.0f);
                // The origin is measured in the texture's own pixels, so a sprite drawn scaled
                // still pivots about its centre. For a 320x64 description texture the origin is
                // (160, 32).
                texDescriptionO = new Vector2(texDescription.Width / 2.0f, texDescription.Height / 2.0f);
                texPlayO = new Vector2(texPlay.Width / 2.0f, texPlay.Height / 2.0f);
                texClawTypeO = new Vector2(texClawType.Width / 2.0f, texClawType.Height / 2.0f);
                texTimerOnO = new Vector2(texTimerOn.Width / 2.0f, texTimerOn.Height / 2.0f);
                texTimerOffO = new Vector2(texTimerOff.Width / 2.0f, texTimerOff.Height / 2.0f);
                texCreditsOffO = new Vector2(texCreditsOff.Width / 2.0f, texCreditsOff.Height / 2.0f);
                texCredits25O = new Vector2(texCredits25.Width / 2.0f, texCredits25.Height / 2.0f);
                texCredits50O = new Vector2(texCredits50.Width / 2.0f, texCredits50.Height / 2.0f);
                texQuitGameO = new Vector2(texQuitGame.Width / 2.0f, texQuitGame.Height / 2.0f);
                texQuitMachineO = new Vector2(texQuitMachine.Width / 2.0f, texQuitMachine.Height / 2.0f);
                // The yes and no origins are computed separately even when both images are the
                // same size, since nothing here assumes that two assets match.
                texSureO = new Vector2(texSure.Width / 2.0f, texSure.Height / 2.0f);
                texYesO = new Vector2(texYes.Width / 2.0f, texYes.Height / 2.0f);
                texNoO = new Vector2(texNo.Width / 2.0f, texNo.Height / 2.0f);
                texPauseO = new Vector2(texPause.Width / 2.0f, texPause.Height / 2.0f);
                texResetClawO = new Vector2(texResetClaw.Width / 2.0f, texResetClaw.Height / 2.0f);
                texResetMachineO = new Vector2(texResetMachine.Width / 2.0f, texResetMachine.Height / 2.0f);
                texResumeO = new Vector2(texResume.Width / 2.0f, texResume.Height / 2.0f);
                texCongratsO = new Vector2(texCongrats.Width / 2.0f, texCongrats.Height / 2.0f);
                texCleanedO = new Vector2(texCleaned.Width / 2.0f, texCleaned.Height / 2.0f);
                texGameOverO = new Vector2(texGameOver.Width / 2.0f, texGameOver.Height / 2.0f);
                texNoCreditsO = new Vector2(texNoCredits.Width / 2.0f, texNoCredits.Height / 2.0f);
                texPlayAgainO = new Vector2(texPlayAgain.Width / 2.0f, texPlayAgain.Height / 2.0f);
                texMainMenuO = new Vector2(texMainMenu.Width / 2.0f, texMainMenu.Height / 2.0f);
                texControlsO = new Vector2(texControls.Width / 2.0f, texControls.Height / 2.0f);
                texControllerO = new Vector2(texController.Width / 2.0f, texController.Height / 2.0f);
                texBackO = new Vector2(texBack.Width / 2.0f, texBack.Height / 2.0f);
                texMusicOnO = new Vector2(texMusicOn.Width / 2.0f, texMusicOn.Height / 2.0f);
                texMusicOffO = new Vector2(texMusicOff.Width / 2.0f, texMusicOff.Height / 2.0f);
                texBuyMessageO = new Vector2(texBuyMessage.Width / 2.0f, texBuyMessage.Height / 2.0f);
                texBuyNowO = new Vector2(texBuyNow.Width / 2.0f, texBuyNow.Height / 2.0f);
                // The claw is built only after every load and origin in this branch. A load
                // failure above therefore never leaves a new claw alongside a mix of old and new
                // art.
                texPurchaseFailO = new Vector2(texPurchaseFail.Width / 2.0f, texPurchaseFail.Height / 2.0f);

                // The claw is created last and reads useTimer, useCredits and clawType as they are
                // now. These settings must be assigned before LoadMachine is called, or the claw
                // starts with the old ones.
                claw1 = new ClawNormal(Content, graphics.GraphicsDevice, useTimer, useCredits, clawType);
            }
            else if (currentMachine == 2) // fish
            {
                // The fish art comes from its own folder, using the same file names as the other
                // machines.
                texMachineType = Content.Load<Texture2D>("textures\\menu\\fish\\fish_machine");
                // Each branch loads into the same fields without calling Content.Unload. Textures
                // from a machine visited earlier stay cached in the ContentManager, and a later
                // visit reuses them.
                texDescription = Content.Load<Texture2D>("textures\\menu\\fish\\description");
                texPlay = Content.Load<Texture2D>("textures\\menu\\fish\\play");
                texClawType = Content.Load<Texture2D>("textures\\menu\\fish\\claw_type");
                // This branch loads credits before timer, unlike the normal branch. The loads are
                // independent, so the order only decides which fields are already replaced if one
                // of them throws.
                texCreditsOff = Content.Load<Texture2D>("textures\\menu\\fish\\credits_off");
                texCredits25 = Content.Load<Texture2D>("textures\\menu\\fish\\credits_25");
                texCredits50 = Content.Load<Texture2D>("textures\\menu\\fish\\credits_50");
                texTimerOn = Content.Load<Texture2D>("textures\\menu\\fish\\timer_on");
                texTimerOff = Content.Load<Texture2D>("textures\\menu\\fish\\timer_off");
                texQuitGame = Content.Load<Texture2D>("textures\\menu\\fish\\quit");
                texQuitMachine = Content.Load<Texture2D>("textures\\menu\\fish\\quit_machine");
                texSure = Content.Load<Texture2D>("textures\\menu\\fish\\are_you_sure");
                texYes = Content.Load<Texture2D>("textures\\menu\\fish\\yes");
                texNo = Content.Load<Texture2D>("textures\\menu\\fish\\no");
                texPause = Content.Load<Texture2D>("textures\\menu\\fish\\pause");
                texResetClaw = Content.Load<Texture2D>("textures\\menu\\fish\\reset_claw");
                texResetMachine = Content.Load<Texture2D>("textures\\menu\\fish\\reset_machine");
                texResume = Content.Load<Texture2D>("textures\\menu\\fish\\resume");
                texControls = Content.Load<Texture2D>("textures\\menu\\fish\\controls");
                texController = Content.Load<Texture2D>("textures\\menu\\fish\\controller");
                texCongrats = Content.Load<Texture2D>("textures\\menu\\fish\\congrats");
                texCleaned = Content.Load<Texture2D>("textures\\menu\\fish\\cleaned");
                texGameOver = Content.Load<Texture2D>("textures\\menu\\fish\\game_over");
                texNoCredits = Content.Load<Texture2D>("textures\\menu\\fish\\ran_out");
                texPlayAgain = Content.Load<Texture2D>("textures\\menu\\fish\\play_again");
                texMainMenu = Content.Load<Texture2D>("textures\\menu\\fish\\main_menu");
                // These four textures are only loaded for the fish machine. On the other machines
                // their fields and origins keep whatever was last assigned.
                texEasyFish = Content.Load<Texture2D>("textures\\menu\\fish\\easy_fish");
                // The fish folder must contain these four assets as well; the other machine
                // folders are never asked for them.
                texNormalFish = Content.Load<Texture2D>("textures\\menu\\fish\\normal_fish");
                texHardFish = Content.Load<Texture2D>("textures\\menu\\fish\\hard_fish");
                texTrollFish = Content.Load<Texture2D>("textures\\menu\\fish\\troll_fish");
                // texBack is loaded after the fish difficulty textures here, but it is the same
                // field the other branches fill, so the back button art follows the current
                // machine.
                texBack = Content.Load<Texture2D>("textures\\menu\\fish\\back");
                texMusicOn = Content.Load<Texture2D>("textures\\menu\\fish\\music_on");
                texMusicOff = Content.Load<Texture2D>("textures\\menu\\fish\\music_off");
                texBuyMessage = Content.Load<Texture2D>("textures\\menu\\fish\\buy_message");
                texBuyNow = Content.Load<Texture2D>("textures\\menu\\fish\\buy_now");
                texPurchaseFail = Content.Load<Texture2D>("textures\\menu\\fish\\purchase_fail");

                // The order of these assignments differs from the other branches, but each origin
                // depends only on its own texture, so order does not matter.
                texMachineTypeO = new Vector2(texMachineType.Width / 2.0f, texMachineType.Height / 2.0f);
                // A 400x90 fish description texture gives (200, 45). Each line reads the field
                // after its reload, so the value matches the fish art and not the previous
                // machine's.
                texDescriptionO = new Vector2(texDescription.Width / 2.0f, texDescription.Height / 2.0f);
                texPlayO = new Vector2(texPlay.Width / 2.0f, texPlay.Height / 2.0f);
                texClawTypeO = new Vector2(texClawType.Width / 2.0f, texClawType.Height / 2.0f);
                texTimerOnO = new Vector2(texTimerOn.Width / 2.0f, texTimerOn.Height / 2.0f);
                texTimerOffO = new Vector2(texTimerOff.Width / 2.0f, texTimerOff.Height / 2.0f);
                texCreditsOffO = new Vector2(texCreditsOff.Width / 2.0f, texCreditsOff.Height / 2.0f);
                texCredits25O = new Vector2(texCredits25.Width / 2.0f, texCredits25.Height / 2.0f);
                texCredits50O = new Vector2(texCredits50.Width / 2.0f, texCredits50.Height / 2.0f);
                texQuitMachineO = new Vector2(texQuitMachine.Width / 2.0f, texQuitMachine.Height / 2.0f);
                texQuitGameO = new Vector2(texQuitGame.Width / 2.0f, texQuitGame.Height / 2.0f);
                texSureO = new Vector2(texSure.Width / 2.0f, texSure.Height / 2.0f);
                texYesO = new Vector2(texYes.Width / 2.0f, texYes.Height / 2.0f);
                texNoO = new Vector2(texNo.Width / 2.0f, texNo.Height / 2.0f);
                texBackO = new Vector2(texBack.Width / 2.0f, texBack.Height / 2.0f);
                texPauseO = new Vector2(texPause.Width / 2.0f, texPause.Height / 2.0f);
                texResetClawO = new Vector2(texResetClaw.Width / 2.0f, texResetClaw.Height / 2.0f);
                texResetMachineO = new Vector2(texResetMachine.Width / 2.0f, texResetMachine.Height / 2.0f);
                texResumeO = new Vector2(texResume.Width / 2.0f, texResume.Height / 2.0f);
                texCongratsO = new Vector2(texCongrats.Width / 2.0f, texCongrats.Height / 2.0f);
                texCleanedO = new Vector2(texCleaned.Width / 2.0f, texCleaned.Height / 2.0f);
                texGameOverO = new Vector2(texGameOver.Width / 2.0f, texGameOver.Height / 2.0f);
                texNoCreditsO = new Vector2(texNoCredits.Width / 2.0f, texNoCredits.Height / 2.0f);
                texPlayAgainO = new Vector2(texPlayAgain.Width / 2.0f, texPlayAgain.Height / 2.0f);
                texMainMenuO = new Vector2(texMainMenu.Width / 2.0f, texMainMenu.Height / 2.0f);
                // These four origins are only recomputed here, together with their textures, so
                // each stays paired with the fish texture last loaded.
                texEasyFishO = new Vector2(texEasyFish.Width / 2.0f, texEasyFish.Height / 2.0f);
                texNormalFishO = new Vector2(texNormalFish.Width / 2.0f, texNormalFish.Height / 2.0f);
                texHardFishO = new Vector2(texHardFish.Width / 2.0f, texHardFish.Height / 2.0f);
                texTrollFishO = new Vector2(texTrollFish.Width / 2.0f, texTrollFish.Height / 2.0f);
                texMusicOnO = new Vector2(texMusicOn.Width / 2.0f, texMusicOn.Height / 2.0f);
                texMusicOffO = new Vector2(texMusicOff.Width / 2.0f, texMusicOff.Height / 2.0f);
                texBuyMessageO = new Vector2(texBuyMessage.Width / 2.0f, texBuyMessage.Height / 2.0f);
                texBuyNowO = new Vector2(texBuyNow.Width / 2.0f, texBuyNow.Height / 2.0f);
                texPurchaseFailO = new Vector2(texPurchaseFail.Width / 2.0f, texPurchaseFail.Height / 2.0f);
                // texControlsO and texControllerO come last here, but every branch sets them, so
                // no machine leaves these two origins measured from another machine's art.
                texControlsO = new Vector2(texControls.Width / 2.0f, texControls.Height / 2.0f);
                // Every claw constructor receives graphics.GraphicsDevice, so LoadMachine can only
                // run once the graphics device has been created.
                texControllerO = new Vector2(texController.Width / 2.0f, texController.Height / 2.0f);

                // The fish claw also takes fishActivity, so that setting must be in place before
                // this call as well.
                claw2 = new ClawFish(Content, graphics.GraphicsDevice, useTimer, useCredits, clawType, fishActivity);
            }
            else if (currentMachine == 3) //space
            {
                // The space art comes from its own folder, using the same file names as the normal
                // machine.
                texMachineType = Content.Load<Texture2D>("textures\\menu\\space\\space_machine");
                // Only the folder name and the machine texture's asset name differ from the normal
                // branch. Adding a machine means another branch like this one, a new
                // currentMachine number, and a matching block in LoadClawType.
                texDescription = Content.Load<Texture2D>("textures\\menu\\space\\description");
                texPlay = Content.Load<Texture2D>("textures\\menu\\space\\play");
                texClawType = Content.Load<Texture2D>("textures\\menu\\space\\claw_type");
                texCreditsOff = Content.Load<Texture2D>("textures\\menu\\space\\credits_off");
                texCredits25 = Content.Load<Texture2D>("textures\\menu\\space\\credits_25");
                texCredits50 = Content.Load<Texture2D>("textures\\menu\\space\\credits_50");
                texTimerOn = Content.Load<Texture2D>("textures\\menu\\space\\timer_on");
                texTimerOff = Content.Load<Texture2D>("textures\\menu\\space\\timer_off");
                texQuitGame = Content.Load<Texture2D>("textures\\menu\\space\\quit");
                texQuitMachine = Content.Load<Texture2D>("textures\\menu\\space\\quit_machine");
                texSure = Content.Load<Texture2D>("textures\\menu\\space\\are_you_sure");
                texYes = Content.Load<Texture2D>("textures\\menu\\space\\yes");
                texNo = Content.Load<Texture2D>("textures\\menu\\space\\no");
                texPause = Content.Load<Texture2D>("textures\\menu\\space\\pause");
                texResetClaw = Content.Load<Texture2D>("textures\\menu\\space\\reset_claw");
                texResetMachine = Content.Load<Texture2D>("textures\\menu\\space\\reset_machine");
                texResume = Content.Load<Texture2D>("textures\\menu\\space\\resume");
                texCongrats = Content.Load<Texture2D>("textures\\menu\\space\\congrats");
                texCleaned = Content.Load<Texture2D>("textures\\menu\\space\\cleaned");
                texGameOver = Content.Load<Texture2D>("textures\\menu\\space\\game_over");
                texNoCredits = Content.Load<Texture2D>("textures\\menu\\space\\ran_out");
                texPlayAgain = Content.Load<Texture2D>("textures\\menu\\space\\play_again");
                texMainMenu = Content.Load<Texture2D>("textures\\menu\\space\\main_menu");
                texControls = Content.Load<Texture2D>("textures\\menu\\space\\controls");
                texController = Content.Load<Texture2D>("textures\\menu\\space\\controller");
                texBack = Content.Load<Texture2D>("textures\\menu\\space\\back");
                texMusicOn = Content.Load<Texture2D>("textures\\menu\\space\\music_on");
                texMusicOff = Content.Load<Texture2D>("textures\\menu\\space\\music_off");
                texBuyMessage = Content.Load<Texture2D>("textures\\menu\\space\\buy_message");
                texBuyNow = Content.Load<Texture2D>("textures\\menu\\space\\buy_now");
                texPurchaseFail = Content.Load<Texture2D>("textures\\menu\\space\\purchase_fail");

                // Origins must follow the loads above them. Computing one before its texture is
                // reloaded would centre the new art using the old size.
                texMachineTypeO = new Vector2(texMachineType.Width / 2.0f, texMachineType.Height / 2.0f);
                // A 512x128 space title texture gives an origin of (256, 64). SpriteBatch also
                // uses the origin as the rotation pivot, so a rotated sprite spins about its
                // centre.
                texDescriptionO = new Vector2(texDescription.Width / 2.0f, texDescription.Height / 2.0f);
                texPlayO = new Vector2(texPlay.Width / 2.0f, texPlay.Height / 2.0f);
                texClawTypeO = new Vector2(texClawType.Width / 2.0f, texClawType.Height / 2.0f);
                texTimerOnO = new Vector2(texTimerOn.Width / 2.0f, texTimerOn.Height / 2.0f);
                texTimerOffO = new Vector2(texTimerOff.Width / 2.0f, texTimerOff.Height / 2.0f);
                texCreditsOffO = new Vector2(texCreditsOff.Width / 2.0f, texCreditsOff.Height / 2.0f);
                texCredits25O = new Vector2(texCredits25.Width / 2.0f, texCredits25.Height / 2.0f);
                texCredits50O = new Vector2(texCredits50.Width / 2.0f, texCredits50.Height / 2.0f);
                texQuitGameO = new Vector2(texQuitGame.Width / 2.0f, texQuitGame.Height / 2.0f);
                texQuitMachineO = new Vector2(texQuitMachine.Width / 2.0f, texQuitMachine.Height / 2.0f);
                texSureO = new Vector2(texSure.Width / 2.0f, texSure.Height / 2.0f);
                texYesO = new Vector2(texYes.Width / 2.0f, texYes.Height / 2.0f);
                texNoO = new Vector2(texNo.Width / 2.0f, texNo.Height / 2.0f);
                texPauseO = new Vector2(texPause.Width / 2.0f, texPause.Height / 2.0f);
                texResetClawO = new Vector2(texResetClaw.Width / 2.0f, texResetClaw.Height / 2.0f);
                texResetMachineO = new Vector2(texResetMachine.Width / 2.0f, texResetMachine.Height / 2.0f);
                texResumeO = new Vector2(texResume.Width / 2.0f, texResume.Height / 2.0f);
                texCongratsO = new Vector2(texCongrats.Width / 2.0f, texCongrats.Height / 2.0f);
                texCleanedO = new Vector2(texCleaned.Width / 2.0f, texCleaned.Height / 2.0f);
                texGameOverO = new Vector2(texGameOver.Width / 2.0f, texGameOver.Height / 2.0f);
                texNoCreditsO = new Vector2(texNoCredits.Width / 2.0f, texNoCredits.Height / 2.0f);
                texPlayAgainO = new Vector2(texPlayAgain.Width / 2.0f, texPlayAgain.Height / 2.0f);
                texMainMenuO = new Vector2(texMainMenu.Width / 2.0f, texMainMenu.Height / 2.0f);
                texControlsO = new Vector2(texControls.Width / 2.0f, texControls.Height / 2.0f);
                texControllerO = new Vector2(texController.Width / 2.0f, texController.Height / 2.0f);
                texBackO = new Vector2(texBack.Width / 2.0f, texBack.Height / 2.0f);
                texMusicOnO = new Vector2(texMusicOn.Width / 2.0f, texMusicOn.Height / 2.0f);
                texMusicOffO = new Vector2(texMusicOff.Width / 2.0f, texMusicOff.Height / 2.0f);
                texBuyMessageO = new Vector2(texBuyMessage.Width / 2.0f, texBuyMessage.Height / 2.0f);
                texBuyNowO = new Vector2(texBuyNow.Width / 2.0f, texBuyNow.Height / 2.0f);
                // After this branch, claw3 is the only non-null claw field, which LoadClawType
                // relies on when currentMachine is 3.
                texPurchaseFailO = new Vector2(texPurchaseFail.Width / 2.0f, texPurchaseFail.Height / 2.0f);

                // The space claw takes the same settings as the normal claw, with no activity
                // argument.
                claw3 = new ClawSpace(Content, graphics.GraphicsDevice, useTimer, useCredits, clawType);
            }
        }

        /// <summary>
        /// Resets the claw of the machine that is currently selected. It does nothing if that claw
        /// has not been created or was disposed by LoadMachine.
        /// </summary>
        public void LoadClawType(int type)
        {
            // Only the claw matching currentMachine is touched. The other claw fields are null
            // anyway once LoadMachine has run.
            if (currentMachine == 1)
            {
                // The null check covers the case where this is called before LoadMachine has
                // created a claw for the current machine.
                if (claw1 != null)
                {
                    // ResetClaw runs on the claw object that LoadMachine built. No new claw is
                    // constructed, so the timer, credits and claw type settings given to its
                    // constructor are not passed again here.
                    claw1.ResetClaw();
                }
            }
            // These are separate if statements rather than else-if, but for a given currentMachine
            // only one of them matches. A value outside 1 to 3 matches none, and the call does
            // nothing.
            if (currentMachine == 2)
            {
                // The null test matters even after LoadMachine has run: if a fish texture load
                // threw, claw2 was never assigned and stays null.
                if (claw2 != null)
                {
                    // fishActivity is not passed here; the fish claw is reset with whatever it
                    // already holds.
                    claw2.ResetClaw();
                }
            }
            if (currentMachine == 3)
            {
                if (claw3 != null)
                {
                    // If currentMachine has changed since the last LoadMachine, this field is null
                    // because LoadMachine cleared it, so nothing is reset.
                    claw3.ResetClaw();
                }
            }
        }
    }
}
