// Stand-in for the physics library's demo model drawer: draws each display model at its entity's pose.
using System.Collections.Generic;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BEPUphysicsDrawer.Models
{
    /// <summary>
    /// Keeps the display models added to it and draws them with their own BasicEffects.
    /// Bare entities (debug shapes) are accepted but not drawn.
    /// </summary>
    public abstract class ModelDrawer
    {
        readonly Game game;
        readonly List<DisplayEntityModel> models = new List<DisplayEntityModel>();

        protected ModelDrawer(Game game)
        {
            this.game = game;
        }

        public void Add(Entity entity) { }
        public void Add(Entity entity, int textureIndex) { }
        public void Remove(Entity entity) { }

        public void Add(DisplayEntityModel model)
        {
            models.Add(model);
        }

        public void Remove(DisplayEntityModel model)
        {
            models.Remove(model);
        }

        public void Clear()
        {
            models.Clear();
        }

        /// <summary>
        /// Nothing to do: poses are read when drawing.
        /// </summary>
        public void Update() { }

        public void Draw(Matrix view, Matrix projection)
        {
            game.GraphicsDevice.BlendState = BlendState.Opaque;
            game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            foreach (DisplayEntityModel model in models)
                model.Draw(view, projection);
        }
    }

    /// <summary>
    /// The drawer the game creates; draws like its base.
    /// </summary>
    public class InstancedModelDrawer : ModelDrawer
    {
        public InstancedModelDrawer(Game game)
            : base(game)
        { }
    }

    /// <summary>
    /// A graphics model that follows an entity. Add it to a ModelDrawer to have it drawn.
    /// </summary>
    public class DisplayEntityModel
    {
        readonly Entity entity;
        readonly Model model;
        readonly Matrix[] bones;

        /// <summary>
        /// Transform applied in the entity's own space before its pose; starts as identity.
        /// </summary>
        public Matrix LocalTransform { get; set; } = Matrix.Identity;

        public DisplayEntityModel(Entity entity, Model model, ModelDrawer drawer)
        {
            this.entity = entity;
            this.model = model;
            bones = new Matrix[model.Bones.Count];
        }

        internal void Draw(Matrix view, Matrix projection)
        {
            Matrix world = LocalTransform * Matrix.CreateFromQuaternion(entity.Orientation) * Matrix.CreateTranslation(entity.Position);
            model.CopyAbsoluteBoneTransformsTo(bones);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    BasicEffect basic = effect as BasicEffect;
                    if (basic == null)
                        continue;
                    basic.World = bones[mesh.ParentBone.Index] * world;
                    basic.View = view;
                    basic.Projection = projection;
                }
                mesh.Draw();
            }
        }
    }
}
