// Stand-in for XNA's Xbox Live gamer services, absent from MonoGame: nobody signs in, nothing is bought.
// Lets the test project set the game bought (Guide.IsTrialMode); nothing in the game does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ClawMachine.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The gamer services pump; there is nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        { }
    }

    /// <summary>
    /// The system guide and marketplace. The game always runs as an unpaid trial.
    /// </summary>
    public static class Guide
    {
        /// <summary>Kept but ignored: the game is a trial whatever this says.</summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>
        /// True: the game is an unpaid trial. The setter is for tests only; the game never calls it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>False: no guide window is ever shown.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>There is no marketplace: nothing is shown or bought.</summary>
        public static void ShowMarketplace(PlayerIndex player) { }
    }

    /// <summary>
    /// Gamer profiles.
    /// </summary>
    public static class Gamer
    {
        /// <summary>The signed-in gamer of each player; always none.</summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>
    /// Signed-in gamers by player.
    /// </summary>
    public class SignedInGamerCollection
    {
        /// <summary>Null: nobody is signed in.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A signed-in profile; none ever exists.
    /// </summary>
    public class SignedInGamer
    {
        SignedInGamer() { }

        public GamerPrivileges Privileges { get; }
        public bool IsSignedInToLive { get; }
    }

    /// <summary>
    /// What a profile may do.
    /// </summary>
    public class GamerPrivileges
    {
        GamerPrivileges() { }

        public bool AllowPurchaseContent { get; }
    }
}
