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
    }
}
