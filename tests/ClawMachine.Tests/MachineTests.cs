using System;
using BEPUphysics.Constraints.TwoEntity.JointLimits;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ClawMachine.Tests
{
    /// <summary>
    /// The jobs of each machine (1 normal, 2 fish, 3 space), played through the game's own loop.
    /// </summary>
    [Collection("game")]
    public class MachineTests
    {
        readonly GameFixture f;

        public MachineTests(GameFixture fixture)
        {
            f = fixture;
        }

        static bool Flag(object claw, string name)
        {
            return (bool)GameFixture.Get(claw, name);
        }

        /// <summary>
        /// Plays the machine, freshly loaded, with credit mode 1 and the timer on.
        /// </summary>
        dynamic Start(int m)
        {
            Game1.machine1CreditMode = Game1.machine2CreditMode = Game1.machine3CreditMode = 1;
            Game1.machine1Timer = Game1.machine2Timer = Game1.machine3Timer = true;
            f.Play(m);
            return f.Claw;
        }

        /// <summary>Moves the claw off its start until a credit is taken and the timer runs.</summary>
        void Move(object claw)
        {
            Assert.True(f.Until(() => Flag(claw, "hasMoved"), 120, Keys.Right, Keys.Up));
        }

        /// <summary>
        /// Guards the turn: the claw follows the arrows, the first move spends a credit and starts
        /// the timer, Enter drops it (rope lengthens), it closes, lifts, returns to the start
        /// corner and hands control back.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void TurnMovesDropsGrabsAndReturns(int m)
        {
            dynamic c = Start(m);
            int credits = c.credits;
            Vector3 p0 = c.eBase.Position;
            Assert.False(Flag(c, "timerRunning"));

            Move(c);
            for (int i = 0; i < 20; i++)
                f.Frame(Keys.Right, Keys.Up);
            Vector3 p1 = c.eBase.Position;
            Assert.True(p1.X > p0.X + 1, $"base X {p0.X} -> {p1.X}");
            Assert.True(p1.Z < p0.Z - 1, $"base Z {p0.Z} -> {p1.Z}");
            Assert.Equal(credits - 1, (int)c.credits);
            Assert.True(Flag(c, "timerRunning"));
            Assert.True((float)GameFixture.Get(c, "timer") < 15.4f);

            DistanceLimit rope = (DistanceLimit)GameFixture.Get(c, "dRope");
            float length = rope.MaximumLength;
            f.Press(Keys.Enter);
            Assert.True(Flag(c, "isDropping"));
            Assert.False(Flag(c, "canControl"));
            Assert.True(f.Until(() => Flag(c, "isLifting"), 600));
            Assert.True(rope.MaximumLength > length + 1, $"rope {length} -> {rope.MaximumLength}");
            dynamic arm = ((dynamic)GameFixture.Get(c, "jClaws"))[0];
            Assert.Equal((float)GameFixture.Get(c, "clawCloseAngle"), (float)arm.Motor.Settings.Servo.Goal);

            Assert.True(f.Until(() => Flag(c, "canControl"), 2000));
            Vector3 home = c.eBase.Position, start = (Vector3)GameFixture.Get(c, "vStartPos");
            Assert.True(Math.Abs(home.X - start.X) < 1.5f && Math.Abs(home.Z - start.Z) < 1.5f, $"base {home}, start {start}");
            Assert.False(Flag(c, "hasMoved"));
            Assert.Equal((float)GameFixture.Get(c, "clawOpenAngle"), (float)arm.Motor.Settings.Servo.Goal);
        }

        /// <summary>
        /// Guards the reset: C on the menu leaves the machine's claw alone, and the game pad's reset
        /// button, which is also its close button, closes a dropping claw instead of rebuilding it.
        /// </summary>
        [Theory]
        [InlineData(1, Buttons.Y)]
        [InlineData(2, Buttons.Y)]
        [InlineData(3, Buttons.X)]
        public void CloseButtonDuringADropClosesTheClaw(int m, Buttons close)
        {
            f.ToMenu();
            while (Game1.currentMachine != m)
                f.Press(Keys.Left);
            object shown = f.Claw.eBase;
            f.Press(Keys.C);
            Assert.Same(shown, (object)f.Claw.eBase);

            dynamic c = Start(m);
            Move(c);
            f.Press(Keys.Enter);
            Assert.True(Flag(c, "isDropping"));
            object dropping = c.eBase;
            c.Update(1 / 60f, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, close), new GamePadState());
            Assert.Same(dropping, (object)c.eBase);
            Assert.False(Flag(c, "isDropping"));
            dynamic arm = ((dynamic)GameFixture.Get(c, "jClaws"))[0];
            Assert.Equal((float)GameFixture.Get(c, "clawCloseAngle"), (float)arm.Motor.Settings.Servo.Goal);
        }

        /// <summary>Guards the timer: when it runs out the claw drops by itself.</summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void TimerRunningOutDropsTheClaw(int m)
        {
            dynamic c = Start(m);
            Move(c);
            GameFixture.Set(c, "timer", 1.2f);
            Assert.True(f.Until(() => Flag(c, "isDropping"), 200));
            Assert.True((float)GameFixture.Get(c, "timer") < 0.5f);
            Assert.False(Flag(c, "timerRunning"));
            Assert.False(Flag(c, "canControl"));
        }

        /// <summary>
        /// Guards scoring: a prize reaching the chute is counted once and removed; the last one wins.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void PrizeInTheChuteScoresAndTheLastOneWins(int m)
        {
            dynamic c = Start(m);
            Entity chute = (Entity)GameFixture.Get(c, "dChute");
            Assert.Equal("chute", chute.CollisionInformation.Tag);

            Entity[] prizes = c.eBoxes;
            Entity first = prizes[0];
            int won = c.prizesWon;
            Drop(prizes[0], chute);
            Assert.True(f.Until(() => (int)c.prizesWon == won + 1, 120), "prize 0 not scored");
            Assert.Null(prizes[0]);
            // Another initial contact of the same prize with the chute is not counted again.
            c.cPrizeHit(first.CollisionInformation, chute.CollisionInformation, null);
            Assert.Equal(won + 1, (int)c.prizesWon);
            Assert.False((bool)c.gameWon);

            c.prizesWon = c.numPrizes - 1;
            Drop(prizes[1], chute);
            Assert.True(f.Until(() => (bool)c.gameWon, 120), "prize 1 not scored");
            Assert.Equal((int)c.numPrizes, (int)c.prizesWon);
        }

        /// <summary>Puts a prize just above the chute floor, falling.</summary>
        static void Drop(Entity prize, Entity chute)
        {
            prize.Position = chute.Position + Vector3.Up * 4;
            prize.LinearVelocity = Vector3.Down * 5;
        }

        /// <summary>
        /// Guards the end of the game: the turn that spends the last credit ends in a loss, Enter
        /// replays with a new claw, and Escape after a loss goes back to the menu.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void OutOfCreditsLosesThenReplayAndMenu(int m)
        {
            dynamic c = Start(m);
            c.credits = 1;
            Move(c);
            Assert.Equal(0, (int)c.credits);
            f.Press(Keys.Enter);
            Assert.True(f.Until(() => Flag(c, "canControl"), 2000));
            Assert.False((bool)c.gameLost);
            Assert.True(f.Until(() => (bool)c.gameLost, 300));

            f.Press(Keys.Enter);
            dynamic replay = f.Claw;
            Assert.NotSame((object)c, (object)replay);
            Assert.False((bool)replay.gameLost);
            Assert.True(Game1.isPlayingMachine);

            replay.gameLost = true;
            f.Press(Keys.Escape);
            Assert.True(Game1.isSelectingMachine);
            Assert.False(Game1.isPlayingMachine);
            Assert.False(f.TakeExit());
        }
    }
}
