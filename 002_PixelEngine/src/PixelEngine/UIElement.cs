/*
 * Base of the UI tree. An element's size is its content size plus padding. SetLayout gives it a
 * space and places its content rectangle in that space by alignment. Layout flows top-down: a
 * parent asks each child's size through GetSize and then hands it a UILayout through SetLayout.
 * Subclasses supply GetContentSize, lay out their children in UpdateContentLayout and draw in
 * DrawContents. Draw first paints an optional background over the whole space it was given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class UIElement
    {
        /// <summary>
        /// One counter shared by all elements. Each element takes the next ID, and that ID is also
        /// its background's draw depth.
        /// </summary>
        private static int nextID = 1;
        /// <summary>
        /// One white pixel shared by every element. It is created on the first background draw,
        /// then stretched and tinted per element.
        /// </summary>
        private static PixImage backgroundImage;

        protected bool visible = true;
        protected float alpha = 1;

        public int ID { get; private set; }
        public EHorizontalAlignment HorizontalAlignment { get; set; }
        public EVerticalAlignment VerticalAlignment { get; set; }
        public float HorizontalPadding { get; set; }
        public float VerticalPadding { get; set; }
        public PixColor BackgroundColor { get; set; }
        public UILayout Layout { get; private set; }
        public UILayout ContentLayout { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                VisibilityChanged();
            }
        }

        public UIElement()
        {
            ID = nextID++;
            // Starts as a zero-size rectangle, so ContentLayout is set before the first SetLayout.
            // Layout stays null until then.
            ContentLayout = new UILayout(Vector2.Zero, 0, 0, 1);
        }

        // Content size plus padding on both sides.
        public void GetSize(out float width, out float height)
        {
            GetContentSize(out width, out height);
            width += HorizontalPadding * 2;
            height += VerticalPadding * 2;
        }

        // Places the content inside the layout by alignment and padding.
        public void SetLayout(UILayout layout)
        {
            Layout = layout;
            float width, height;
            GetContentSize(out width, out height);
            float x = Align(HorizontalAlignment == EHorizontalAlignment.Left, HorizontalAlignment == EHorizontalAlignment.Right,
                HorizontalAlignment == EHorizontalAlignment.Stretch, layout.Offset.X, layout.Width, HorizontalPadding, ref width);
            float y = Align(VerticalAlignment == EVerticalAlignment.Top, VerticalAlignment == EVerticalAlignment.Bottom,
                VerticalAlignment == EVerticalAlignment.Stretch, layout.Offset.Y, layout.Height, VerticalPadding, ref height);
            ContentLayout = new UILayout(new Vector2(x, y), width, height, layout.Alpha);
            UpdateContentLayout();
        }

        /// <summary>
        /// Stretch replaces size with the space minus both paddings: 100 - 2 × 5 = 90, starting at
        /// offset + padding. End with offset 0, space 100, padding 5 and size 20 gives 75. Centre
        /// gives (100 - 20) / 2 = 40 and ignores padding.
        /// </summary>
        private static float Align(bool start, bool end, bool stretch, float offset, float space, float padding, ref float size)
        {
            if (stretch)
            {
                size = space - padding * 2;
            }
            if (start || stretch)
            {
                return offset + padding;
            }
            return end ? offset + space - padding - size : offset + (space - size) / 2;
        }

        public virtual void UpdateContentLayout()
        {
        }

        protected virtual void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
        }

        /// <summary>
        /// Draw does not check Visible; containers skip their hidden children themselves.
        /// </summary>
        public void Draw()
        {
            if (BackgroundColor.A > 0 && Layout != null)
            {
                if (backgroundImage == null)
                {
                    backgroundImage = PixImageGen.CreateSinglePixelImage(PixColor.White);
                }
                Rectangle destination = new Rectangle((int)Layout.Offset.X, (int)Layout.Offset.Y, (int)Layout.Width, (int)Layout.Height);
                Rectangle source = new Rectangle(0, 0, 1, 1);
                PixColor color = BackgroundColor;
                // Alpha multiplies down: a color alpha of 200, layout alpha 0.5 and own alpha 1
                // give 100, truncated to int.
                color.A = (int)(color.A * Layout.Alpha * alpha);
                // The 1x1 source is stretched over the whole Layout, padding included, not just
                // the content, and drawn at depth ID.
                SpriteBatch.GetSpriteBatch(backgroundImage, ID).Draw(backgroundImage, ref destination, ref source, ID, color, 1, SpriteEffects.None);
            }
            DrawContents();
        }

        protected virtual void DrawContents()
        {
        }

        public virtual void HandleInput(PixInputManager inputManager)
        {
        }

        public virtual void VisibilityChanged()
        {
        }
    }
}
