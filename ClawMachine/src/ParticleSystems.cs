/*
 * Defines seven particle effects: a claw trail, a sun's steady glow, two layers of a sun
 * exploding, and three black hole layers. Each type only fills a ParticleSettings in
 * InitializeSettings, which the ParticleSystem constructor runs, so the values must be complete
 * before content loads. No system has gravity, and all but one add their colors. The caller
 * supplies position and base velocity to AddParticle, and these settings only add random spread
 * and set the size, color, spin and lifetime.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ClawMachine
{
    /// <summary>
    /// Small glowing puffs left behind the claw base every frame; they shrink and fade in half a
    /// second.
    /// </summary>
    class TrailParticleSystem : ParticleSystem
    {
        public TrailParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            // Every glowing system here uses the fire texture, while the black hole wisps and
            // swirls use smoke.
            settings.TextureName = "Textures\\Particles\\fire";

            // At most 200 particles are alive at once, each living 0.5 s, so about 400 new puffs a
            // second can be kept before further ones are dropped.
            settings.MaxParticles = 200;

            settings.Duration = TimeSpan.FromSeconds(0.5);

            // With no random horizontal or vertical speed, a puff moves only with the velocity
            // passed in when it is added, so it normally stays where the claw left it.
            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.0f;

            settings.MinVerticalVelocity = 0.0f;
            settings.MaxVerticalVelocity = 0.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            // The alpha values of 160–200 are below 255, so each blue puff starts partly
            // see-through before it fades.
            settings.MinColor = new Color(80, 120, 255, 160); settings.MaxColor = new Color(160, 200, 255, 200);

            settings.EndVelocity = 1.0f;
            settings.MinRotateSpeed = -1.0f;
            settings.MaxRotateSpeed = 1.0f;

            // Puffs start 1–1.5 units across and end 0.2–0.4, shrinking to about a fifth over
            // their half second.
            settings.MinStartSize = 1.0f;
            settings.MaxStartSize = 1.5f;

            settings.MinEndSize = 0.2f;
            settings.MaxEndSize = 0.4f;
        }
    }

    /// <summary>
    /// A steady white sun glow whose particles sit still and swell from 4–5 to 7–8 over one second.
    /// </summary>
    class SunParticleSystem : ParticleSystem
    {
        public SunParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\fire";

            // A cap of 200 over a one-second life allows about 200 new particles a second.
            settings.MaxParticles = 200;

            settings.Duration = TimeSpan.FromSeconds(1);

            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.0f;

            settings.MinVerticalVelocity = 0.0f;
            settings.MaxVerticalVelocity = 0.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            settings.MinColor = Color.White; settings.MaxColor = Color.White;

            settings.EndVelocity = 1.0f;
            // The spin range of -0.5 to 0.5 is half the trail's, so the glow turns slowly in
            // either direction.
            settings.MinRotateSpeed = -0.5f;
            settings.MaxRotateSpeed = 0.5f;

            settings.MinStartSize = 4f;
            settings.MaxStartSize = 5f;

            settings.MinEndSize = 7;
            settings.MaxEndSize = 8;
        }
    }

    /// <summary>
    /// The flash of an exploding sun: bright fireballs thrown outward that swell well past the
    /// sun's own glow.
    /// </summary>
    class SunParticleSystem2 : ParticleSystem
    {
        public SunParticleSystem2(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\fire";

            // Only 50 particles over 1.5 s, so one burst of up to 50 can be alive at once.
            settings.MaxParticles = 50;

            settings.Duration = TimeSpan.FromSeconds(1.5);

            // Each particle gets 2–4 units a second outward in a random horizontal direction, plus
            // up to 2 up or down, which spreads the burst.
            settings.MinHorizontalVelocity = 2.0f;
            settings.MaxHorizontalVelocity = 4.0f;

            settings.MinVerticalVelocity = -2.0f;
            settings.MaxVerticalVelocity = 2.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            settings.MinColor = new Color(255, 220, 120); settings.MaxColor = Color.White;

            // An EndVelocity of 0 slows each fireball to a stop by the end of its 1.5 s.
            settings.EndVelocity = 0.0f;
            settings.MinRotateSpeed = -1.0f;
            settings.MaxRotateSpeed = 1.0f;

            settings.MinStartSize = 6f;
            settings.MaxStartSize = 8f;

            settings.MinEndSize = 20;
            // Fireballs grow from 6–8 to 20–25 units, about three times their start size.
            settings.MaxEndSize = 25;
        }
    }

    /// <summary>
    /// The slower red-orange shock wave of an exploding sun, outlasting the flash.
    /// </summary>
    class SunParticleSystem3 : ParticleSystem
    {
        public SunParticleSystem3(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\fire";

            settings.MaxParticles = 50;

            // A 2.5 s life outlasts the 1.5 s flash, so the wave is still spreading after the
            // fireballs fade.
            settings.Duration = TimeSpan.FromSeconds(2.5);

            // Outward speed is 1–3 with up to 1 vertically, slower than the flash's 2–4 and 2.
            settings.MinHorizontalVelocity = 1.0f;
            settings.MaxHorizontalVelocity = 3.0f;

            settings.MinVerticalVelocity = -1.0f;
            settings.MaxVerticalVelocity = 1.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            settings.MinColor = new Color(255, 60, 0); settings.MaxColor = new Color(255, 140, 40);

            settings.EndVelocity = 0.0f;
            settings.MinRotateSpeed = -0.5f;
            settings.MaxRotateSpeed = 0.5f;

            settings.MinStartSize = 3f;
            settings.MaxStartSize = 4f;

            // The wave grows from 3–4 to 30–35 units, about nine times its start size.
            settings.MinEndSize = 30;
            settings.MaxEndSize = 35;
        }
    }

    /// <summary>
    /// A resting black hole: dim purple wisps that shrink into it.
    /// </summary>
    class BlackHoleParticleSystem : ParticleSystem
    {
        public BlackHoleParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\smoke";

            settings.MaxParticles = 50;

            // With 50 particles lasting 2 s each, about 25 wisps a second can be kept alive.
            settings.Duration = TimeSpan.FromSeconds(2);

            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.0f;

            settings.MinVerticalVelocity = 0.0f;
            settings.MaxVerticalVelocity = 0.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            // These dim purples add only a little light under additive blending, so the wisps stay
            // faint.
            settings.MinColor = new Color(40, 0, 60); settings.MaxColor = new Color(90, 30, 130);

            settings.EndVelocity = 1.0f;
            settings.MinRotateSpeed = -1.0f;
            settings.MaxRotateSpeed = 1.0f;

            settings.MinStartSize = 5f;
            settings.MaxStartSize = 6f;

            // The end size of 1–2 is smaller than the start size of 5–6, so each wisp shrinks as
            // it ages.
            settings.MinEndSize = 1;
            settings.MaxEndSize = 2;
        }
    }

    /// <summary>
    /// An active black hole's field: large dark swirls spinning fast as they are pulled in.
    /// </summary>
    class BlackHoleParticleSystem2 : ParticleSystem
    {
        public BlackHoleParticleSystem2(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\smoke";

            settings.MaxParticles = 50;

            settings.Duration = TimeSpan.FromSeconds(2.5);

            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.0f;

            settings.MinVerticalVelocity = 0.0f;
            settings.MaxVerticalVelocity = 0.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            // Alpha blending is the only non-additive choice here, so these near-black colors
            // cover the scene and darken it instead of brightening it.
            settings.BlendState = BlendState.AlphaBlend;
            settings.MinColor = new Color(10, 0, 20); settings.MaxColor = new Color(40, 10, 60);

            settings.EndVelocity = 1.0f;
            // The spin range of 2–4 is all positive, so every swirl turns the same way and faster
            // than the other systems, which draw from ranges around zero.
            settings.MinRotateSpeed = 2.0f;
            settings.MaxRotateSpeed = 4.0f;

            settings.MinStartSize = 12f;
            settings.MaxStartSize = 14f;

            // The swirls shrink from 12–14 units to 0–1, so they vanish into the center.
            settings.MinEndSize = 0;
            settings.MaxEndSize = 1;
        }
    }

    /// <summary>
    /// An active black hole's glow: bright purple light collapsing into it.
    /// </summary>
    class BlackHoleParticleSystem3 : ParticleSystem
    {
        public BlackHoleParticleSystem3(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures\\Particles\\fire";

            settings.MaxParticles = 50;

            settings.Duration = TimeSpan.FromSeconds(1.5);

            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.0f;

            settings.MinVerticalVelocity = 0.0f;
            settings.MaxVerticalVelocity = 0.0f;

            settings.Gravity = new Vector3(0.0f, 0.0f, 0.0f);

            settings.BlendState = BlendState.Additive;
            // These bright purples are added to the scene, so this layer lights up while the
            // alpha-blended swirls darken it.
            settings.MinColor = new Color(140, 40, 255); settings.MaxColor = new Color(200, 120, 255);

            settings.EndVelocity = 1.0f;
            // The spin range of -3 to 3 is the widest here, so particles spin fast in either
            // direction.
            settings.MinRotateSpeed = -3.0f;
            settings.MaxRotateSpeed = 3.0f;

            settings.MinStartSize = 8f;
            settings.MaxStartSize = 10f;

            settings.MinEndSize = 0;
            // The glow shrinks from 8–10 units to 0–1 over 1.5 s, collapsing faster than the 2.5 s
            // swirls.
            settings.MaxEndSize = 1;
        }
    }
}
