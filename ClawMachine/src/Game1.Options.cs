/*
 * Holds the game's options and screen state as public static fields on the partial Game1 class, so
 * any code can read or change them without a Game1 instance. It also checks whether a player's
 * profile may buy content. The game starts on the splash screen, with the title screen, pause
 * menu, controls screen and machine selection all off. Three parallel groups of machine1/2/3
 * fields give each machine its own claw type, credit mode, timer and music settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BEPUphysics;
using BEPUphysics.MathExtensions;

namespace ClawMachine
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        protected override void UnloadContent()
        {
            
        }
        /// <summary>
        /// Returns true if this code is running on a profile which can buy
        /// items (PC or xbox live)
        /// </summary>
        /// <param name="pIndex">Player index of player we care about</param>
        /// <returns>True if profile can buy items</returns>
        public static bool CanPurchaseContent(PlayerIndex pIndex)
        {
            // Starts at false and flips only when all three checks pass, so an empty controller
            // slot, a local profile not signed in to Live, or a profile without purchase
            // privileges each give false.
            bool canPurchase = false;
            // The parameter pIndex hides the static pIndex field below inside this method, so the
            // controller passed in is checked, not the prioritized one.
            SignedInGamer gamer = Gamer.SignedInGamers[pIndex];
            // The null test comes first so that the privilege and Live checks are never read on a
            // slot with no signed-in gamer.
            if (gamer != null && gamer.Privileges.AllowPurchaseContent && gamer.IsSignedInToLive)
                canPurchase = true;
            return canPurchase;
        }
        //*** OPTION VARIABLES ***************************************************/
        public static float menuDarkness = 0.5f;
        public static bool useMouse = false;

        /* Final blurring method to use */
        public static int bloomSettingsIndex = 0;
        public static bool playMusic = true;

        // Which controller to prioritize (classic control style)
        public static PlayerIndex pIndex = PlayerIndex.One;

        public static bool simulateTrialMode = false;
        public static bool isTrialMode = false;
        public static bool lastIsTrialMode = false;

        public static bool isShowingBuyScreen = false;
        public static bool isShowingBuyError = false;

        public static bool isShowingSplashScreen = true;
        public static float splashTimer = 0.0f;
        public static float splashFade = 0.0f;
        /// <summary>
        /// Starts at 1 while splashFade starts at 0.
        /// </summary>
        public static int splashDir = 1;

        public static bool isShowingTitleScreen = false;
        public static float targetYaw = 0f;
        public static float targetPitch = 0f;

        public static bool isShowingControls = false;

        public static bool isShowingPauseMenu = false;
        /// <summary>
        /// The pause menu starts with entry 1 selected, while the claw menu selection below starts
        /// at 0.
        /// </summary>
        public static int pauseMenuSelection = 1;

        /// <summary>
        /// Counted from 1 to match the machine1, machine2 and machine3 field groups below.
        /// </summary>
        public static int currentMachine = 1;

        public static bool useTimer = true;
        public static bool useCredits = true;
        /// <summary>
        /// Starts at 1, which differs from every machine's own claw type below (3, 4 and 2).
        /// </summary>
        public static int clawType = 1;
        public static bool isSelectingMachine = false;
        public static int clawMenuSelection = 0;
        public static int lastClawMenuSelection = 0;

        public static bool isPlayingMachine = false;

        public static int fishActivity = 2;

        /// <summary>
        /// Adding a fourth machine means adding one field to each of these four groups.
        /// </summary>
        public static int machine1ClawType = 3;
        public static int machine2ClawType = 4;
        public static int machine3ClawType = 2;

        public static int machine1CreditMode = 1;
        public static int machine2CreditMode = 1;
        public static int machine3CreditMode = 1;

        public static bool machine1Timer = true;
        public static bool machine2Timer = true;
        public static bool machine3Timer = true;

        public static bool machine1Music = true;
        public static bool machine2Music = true;
        public static bool machine3Music = true;

        /// <summary>
        /// Not unit length: (-0.6, 1, 0.1) has length sqrt(1.37), about 1.17, so code that needs a
        /// unit direction must normalize it first.
        /// </summary>
        public static Vector3 lightDir = new Vector3(-.6f,1f,.1f);

    }
}
