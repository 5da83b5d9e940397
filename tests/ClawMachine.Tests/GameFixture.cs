using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ClawMachine.Tests
{
    /// <summary>
    /// One running Game1 for all tests: MonoGame runs one game per process and Game1 keeps its
    /// state in statics. Frames go through the game's own loop (Game.Tick: Update, then Draw); keys
    /// reach Keyboard.GetState, which is where the game reads them.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", Any);

        public readonly Game1 Game = new Game1();

        public GameFixture()
        {
            // As the game runs for its users: a fixed 1/60 s step. At most one step's time is taken per frame,
            // so each frame is one Update of 1/60 s of game time, however long it really takes.
            Game.IsFixedTimeStep = true;
            Game.MaxElapsedTime = Game.TargetElapsedTime;
            Game.RunOneFrame();
        }

        /// <summary>Runs one frame with the given keys held.</summary>
        public void Frame(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
            Game.Tick();
        }

        /// <summary>Presses and releases a key.</summary>
        public void Press(Keys key)
        {
            Frame(key);
            Frame();
        }

        /// <summary>Runs frames with the keys held until the condition holds; false if it never does.</summary>
        public bool Until(Func<bool> done, int frames, params Keys[] keys)
        {
            for (int i = 0; i < frames && !done(); i++)
                Frame(keys);
            return done();
        }

        /// <summary>True once the game has asked to exit; clears the request so the tests go on.</summary>
        public bool TakeExit()
        {
            object platform = Get(Game, "Platform");
            bool exiting = (int)Get(platform, "_isExiting") > 0;
            platform.GetType().GetField("_isExiting", Any).SetValue(platform, 0);
            return exiting;
        }

        /// <summary>The claw of the machine on show (Game1 keeps them private).</summary>
        public dynamic Claw
        {
            get { return Get(Game, "claw" + Game1.currentMachine); }
        }

        public static object Get(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, Any).SetValue(owner, value);
        }

        /// <summary>
        /// Back to the title screen as the splash leaves it, no overlay, trial mode as the stand-in answers, then Enter:
        /// the machine-select menu opens on the fish machine.
        /// </summary>
        public void ToMenu()
        {
            Guide.IsTrialMode = true;
            Game1.isShowingSplashScreen = false;
            // As the end of the splash leaves it: the menu song repeats.
            MediaPlayer.IsRepeating = true;
            Game1.isPlayingMachine = Game1.isSelectingMachine = false;
            Game1.isShowingPauseMenu = Game1.isShowingControls = false;
            Game1.isShowingBuyScreen = Game1.isShowingBuyError = false;
            Game1.isShowingTitleScreen = true;
            Game1.clawMenuSelection = 0;
            Frame();
            Press(Keys.Enter);
        }

        /// <summary>From the menu, picks the machine, presses Play, reloads it and waits until the claw can be moved.</summary>
        public void Play(int machine)
        {
            ToMenu();
            Guide.IsTrialMode = false;
            while (Game1.currentMachine != machine)
                Press(Keys.Left);
            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.True(Game1.isPlayingMachine);
            // R reloads the machine, so no earlier test's game carries over.
            Press(Keys.R);
            Assert.True(Until(() => (bool)Get(Claw, "canControl"), 900));
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
