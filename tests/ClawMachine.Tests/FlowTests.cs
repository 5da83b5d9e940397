using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ClawMachine.Tests
{
    [Collection("game")]
    public class FlowTests
    {
        readonly GameFixture f;

        public FlowTests(GameFixture fixture)
        {
            f = fixture;
        }

        /// <summary>Start: the splash fades in and out, then the title shows over the fish machine with the menu song.</summary>
        [Fact]
        public void StartShowsSplashThenTitleWithTheFishMachine()
        {
            // The splash as the game starts it: fading in, then out.
            Game1.isShowingTitleScreen = Game1.isSelectingMachine = Game1.isPlayingMachine = false;
            Game1.isShowingSplashScreen = true;
            Game1.splashFade = 0;
            Game1.splashDir = 1;

            Assert.True(f.Until(() => Game1.splashDir == -1, 600));
            Assert.True(Game1.isShowingSplashScreen);
            Assert.True(f.Until(() => Game1.isShowingTitleScreen, 600));
            Assert.False(Game1.isShowingSplashScreen);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(2, Game1.currentMachine);
            Assert.NotNull(f.Claw);
        }

        /// <summary>Title: Enter opens the machine-select menu on the fish machine; Escape does not quit there.</summary>
        [Fact]
        public void TitleEnterOpensMenuAndEscapeDoesNotQuit()
        {
            f.ToMenu();
            Game1.isSelectingMachine = false;
            Game1.isShowingTitleScreen = true;
            Game1.currentMachine = 3;

            f.Press(Keys.Escape);
            Assert.False(f.TakeExit());
            Assert.True(Game1.isShowingTitleScreen);

            f.Press(Keys.Enter);
            Assert.False(Game1.isShowingTitleScreen);
            Assert.True(Game1.isSelectingMachine);
            Assert.Equal(2, Game1.currentMachine);
            Assert.Equal(0, Game1.clawMenuSelection);
        }

        /// <summary>Menu: left and right on the first item change the machine, wrapping round, and reload it.</summary>
        [Fact]
        public void MenuChangesMachineBothWays()
        {
            f.ToMenu();
            object fish = f.Claw;

            f.Press(Keys.Left);
            Assert.Equal(1, Game1.currentMachine);
            Assert.IsType<ClawNormal>(f.Claw);
            f.Press(Keys.Left);
            Assert.Equal(3, Game1.currentMachine);
            Assert.IsType<ClawSpace>(f.Claw);
            f.Press(Keys.Right);
            Assert.Equal(1, Game1.currentMachine);
            f.Press(Keys.Right);
            Assert.Equal(2, Game1.currentMachine);
            Assert.NotSame(fish, f.Claw);
        }

        /// <summary>Menu, bought: claw type, credits, timer and fish mode change and wrap round.</summary>
        [Fact]
        public void MenuOptionsChangeWhenBought()
        {
            f.ToMenu();
            Guide.IsTrialMode = false;
            Game1.machine2ClawType = 1;
            Game1.machine2CreditMode = 1;
            GameFixture.Set(f.Game, "fishMode", 1);
            bool timer = Game1.machine2Timer;

            f.Press(Keys.Down);
            f.Press(Keys.Down);
            Assert.Equal(2, Game1.clawMenuSelection);
            f.Press(Keys.Left);
            Assert.Equal(5, Game1.machine2ClawType);
            f.Press(Keys.Right);
            Assert.Equal(1, Game1.machine2ClawType);

            f.Press(Keys.Down);
            f.Press(Keys.Right);
            Assert.Equal(2, Game1.machine2CreditMode);
            Assert.Equal(25, f.Claw.credits);
            f.Press(Keys.Right);
            f.Press(Keys.Right);
            Assert.Equal(1, Game1.machine2CreditMode);
            Assert.Equal(50, f.Claw.credits);

            f.Press(Keys.Down);
            f.Press(Keys.Left);
            Assert.Equal(!timer, Game1.machine2Timer);

            f.Press(Keys.Down);
            f.Press(Keys.Left);
            Assert.Equal(4, GameFixture.Get(f.Game, "fishMode"));
            Assert.Equal(4, f.Claw.fishActivity);
            Assert.False(Game1.isShowingBuyScreen);
            Game1.machine2Timer = timer;
        }

        /// <summary>Menu: the selection wraps round (seven items on the fish machine, six on the others) and the last one quits.</summary>
        [Fact]
        public void MenuSelectionWrapsAndTheLastItemQuits()
        {
            f.ToMenu();
            f.Press(Keys.Up);
            Assert.Equal(6, Game1.clawMenuSelection);
            f.Press(Keys.Down);
            Assert.Equal(0, Game1.clawMenuSelection);

            f.Press(Keys.Left);
            f.Press(Keys.Up);
            Assert.Equal(5, Game1.clawMenuSelection);
            Assert.False(f.TakeExit());
            f.Press(Keys.Enter);
            Assert.True(f.TakeExit());
        }

        /// <summary>
        /// Trial, as the gamer-services stand-in answers: the fish machine plays, the others and
        /// every option open the buy screen, and X with nobody signed in shows the purchase failure.
        /// </summary>
        [Fact]
        public void TrialPlaysOnlyTheFishMachine()
        {
            f.ToMenu();
            f.Press(Keys.Left);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.True(Game1.isShowingBuyScreen);
            Assert.False(Game1.isPlayingMachine);

            // X on the buy screen: nobody is signed in, so the purchase fails; one Escape closes both.
            f.Press(Keys.X);
            Assert.True(Game1.isShowingBuyError);
            f.Press(Keys.Escape);
            Assert.False(Game1.isShowingBuyError);
            Assert.False(Game1.isShowingBuyScreen);
            Assert.False(f.TakeExit());

            int clawType = Game1.machine1ClawType;
            f.Press(Keys.Down);
            f.Press(Keys.Right);
            Assert.True(Game1.isShowingBuyScreen);
            Assert.Equal(clawType, Game1.machine1ClawType);
            f.Press(Keys.Escape);

            f.Press(Keys.Up);
            f.Press(Keys.Up);
            f.Press(Keys.Right);
            Assert.Equal(2, Game1.currentMachine);
            f.Press(Keys.Down);
            f.Press(Keys.X);
            Assert.True(Game1.isShowingBuyError);
            f.Press(Keys.Escape);
            f.Press(Keys.Enter);
            Assert.True(Game1.isPlayingMachine);
            Assert.False(Game1.isShowingBuyScreen);
        }

        /// <summary>Escape quits from the menu, and pauses instead while a machine is played.</summary>
        [Fact]
        public void EscapeQuitsFromTheMenuAndPausesInAMachine()
        {
            f.ToMenu();
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.True(Game1.isPlayingMachine);
            f.Press(Keys.Escape);
            Assert.True(Game1.isShowingPauseMenu);
            Assert.False(f.TakeExit());

            f.ToMenu();
            f.Press(Keys.Escape);
            Assert.True(f.TakeExit());
        }

        /// <summary>
        /// Pause menu: resume, reset claw, reload machine, controls (Escape closes only them),
        /// music off, quit machine; R reloads the machine while playing.
        /// </summary>
        [Fact]
        public void PauseMenuItems()
        {
            f.ToMenu();
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.True(f.Until(() => (bool)GameFixture.Get(f.Claw, "canControl"), 900));

            f.Press(Keys.Escape);
            Assert.True(Game1.isShowingPauseMenu);
            Assert.Equal(0, Game1.pauseMenuSelection);
            f.Press(Keys.Enter);
            Assert.False(Game1.isShowingPauseMenu);

            object clawBase = GameFixture.Get(f.Claw, "eClawBase");
            f.Press(Keys.Escape);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.False(Game1.isShowingPauseMenu);
            Assert.NotSame(clawBase, GameFixture.Get(f.Claw, "eClawBase"));

            object claw = f.Claw;
            f.Press(Keys.Escape);
            f.Press(Keys.Down);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.NotSame(claw, f.Claw);
            Assert.True(Game1.isPlayingMachine);

            claw = f.Claw;
            f.Press(Keys.R);
            Assert.NotSame(claw, f.Claw);

            f.Press(Keys.Escape);
            f.Press(Keys.Up);
            f.Press(Keys.Up);
            f.Press(Keys.Up);
            Assert.Equal(3, Game1.pauseMenuSelection);
            f.Press(Keys.Enter);
            Assert.True(Game1.isShowingControls);
            f.Press(Keys.Escape);
            Assert.False(Game1.isShowingControls);
            Assert.True(Game1.isShowingPauseMenu);

            Game1.machine2Music = true;
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.False(Game1.machine2Music);
            Assert.True(Game1.isShowingPauseMenu);

            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.False(Game1.isShowingPauseMenu);
            Assert.False(Game1.isPlayingMachine);
            Assert.True(Game1.isSelectingMachine);
            Assert.Equal(0, Game1.clawMenuSelection);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Game1.machine2Music = true;
        }
    }
}
