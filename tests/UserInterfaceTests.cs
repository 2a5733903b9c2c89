/*
 * Checks interface elements one at a time by setting each as the root of a running game's
 * interface and reading back the meshes its sprite batches hold. The helpers find a batch by image
 * and element ID, read a quad's top-left corner in top-down screen pixels, and simulate mouse
 * presses inside or outside an element. The last facts drive the title menu and its popups with
 * keys. Coordinates assume the 864 by 480 screen that TestGame.Start sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dragon;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UserInterfaceTests
    {
        /// <summary>
        /// Sets the inherited alpha field so that its children are drawn faded.
        /// </summary>
        private class FadedDock : Dock
        {
            public FadedDock(float alpha)
            {
                this.alpha = alpha;
            }
        }

        private static PixImage Font
        {
            get { return new PixImage((Texture2D)Resources.Load("Fonts/04b25-2")); }
        }

        private static PixImage Square(int size)
        {
            return PixImageGen.CreateRectangleImage(size, size, PixColor.White, PixColor.White);
        }

        private static void Show(UIElement root)
        {
            PixGame.Instance.UserInterface.RootUIElement = root;
            // One frame lays out and draws the new root before its batches are read.
            TestGame.Frame();
        }

        private static SpriteBatch Batch(PixImage image, UIElement element)
        {
            return SpriteBatch.GetSpriteBatch(image, element.ID);
        }

        private static bool Drawn(PixImage image, UIElement element)
        {
            return Batch(image, element).gameObject.activeSelf;
        }

        private static Mesh MeshOf(PixImage image, UIElement element)
        {
            return Batch(image, element).gameObject.GetComponent<MeshFilter>().mesh;
        }

        // Screen top-left of a quad drawn for the element
        private static (float, float) Corner(PixImage image, UIElement element, int quad = 0)
        {
            // Each quad has four vertices, and the fourth is taken as the top-left; its y, which
            // Unity counts up from the bottom, is flipped against the 480-pixel height.
            Vector3 vertex = MeshOf(image, element).vertices[quad * 4 + 3];
            return (vertex.x, 480 - vertex.y);
        }

        private static void Mouse(UIElement inside, bool held)
        {
            Input.NextFrame();
            // Outside, the mouse is at (20, 20)
            Input.mousePosition = inside == null ? new Vector3(20, 459, 0) : new Vector3(inside.ContentLayout.Offset.X + 1, 479 - inside.ContentLayout.Offset.Y, 0);
            Input.SetMouseButton(0, held);
            Application.Step(1f / 60);
        }

        [Fact]
        public void TextBlockIsSizedToItsTextAndDrawnAlignedAndFadedByItsLayout()
        {
            TestGame.StartAtTitle();
            TextBlock block = new TextBlock("ab\ncd") { HorizontalPadding = 4, HorizontalAlignment = EHorizontalAlignment.Left, TextColor = new PixColor(255, 255, 255, 200) };
            block.GetSize(out float width, out float height);
            // Width is two 8-pixel glyphs plus 4 padding on each side: 16 + 8 = 24.
            Assert.Equal((24f, 24f), (width, height));
            Show(new FadedDock(0.5f) { Children = { block } });
            // Quad 3 is the d, which sits after 4 padding and one 8-pixel glyph, at x 12.
            Assert.Equal((12f, 240f), Corner(Font, block, 3));
            // Text alpha 200 times the dock's 0.5 gives 100 out of 255.
            Assert.Equal(100 / 255f, MeshOf(Font, block).colors[0].a);
        }

        [Fact]
        public void WrappedTextBreaksAtTheLastSpaceThatFitsOrElseBeforeTheLetterThatOverflows()
        {
            TestGame.StartAtTitle();
            // 64 pixels wide: eight glyphs
            TextBlock block = new TextBlock { HorizontalAlignment = EHorizontalAlignment.Stretch, HorizontalPadding = 400 };
            block.SetWrappedText("one two three");
            Show(block);
            // "one two" is seven glyphs and fits, but adding "three" would not, so the line breaks
            // at the space before it.
            Assert.Equal("one two\nthree", block.Text);
            block.SetWrappedText("onetwothree four");
            TestGame.Frame();
            // No space falls within the first eight letters, so the line breaks before the ninth
            // letter; the rest, "ree four", is exactly eight glyphs.
            Assert.Equal("onetwoth\nree four", block.Text);
        }

        [Fact]
        public void TextConsoleKeepsTheNewestLinesStackedDown()
        {
            TestGame.StartAtTitle();
            TextConsole console = new TextConsole { NumLines = 2, VerticalAlignment = EVerticalAlignment.Top };
            Show(console);
            Array.ForEach(new[] { "a", "b", "c" }, console.AddLine);
            TestGame.Frame();
            Assert.Equal(new[] { "b", "c" }, console.Children.Select(line => ((TextBlock)line).Text));
            // One 8-pixel glyph centered across 864 pixels starts at x 428.
            Assert.Equal((428f, 12f), Corner(Font, console.Children[1]));
            console.NumLines = 1;
            // Lowering NumLines trims the lines at once, without a frame, and keeps the newest.
            Assert.Equal("c", ((TextBlock)console.Children.Single()).Text);
        }

        [Fact]
        public void DockLaysEveryVisibleChildOverTheWholeArea()
        {
            TestGame.StartAtTitle();
            PixImage small = Square(1), big = Square(6);
            ImageElement topLeft = new ImageElement(small) { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Top };
            ImageElement bottomRight = new ImageElement(small) { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom };
            ImageElement hidden = new ImageElement(big) { Visible = false };
            Dock dock = new Dock { Children = { topLeft, bottomRight, hidden } };
            dock.GetSize(out float width, out float height);
            Assert.Equal((6f, 6f), (width, height));
            Show(dock);
            // A 1-pixel square in the bottom-right corner of 864 by 480 starts at (863, 479).
            Assert.Equal(((0f, 0f), (863f, 479f)), (Corner(small, topLeft), Corner(small, bottomRight)));
            Assert.False(Drawn(big, hidden));
        }

        [Fact]
        public void OverlayStackShowsOnlyTheNewestElement()
        {
            TestGame.StartAtTitle();
            PixImage image = Square(2);
            ImageElement lower = new ImageElement(image), upper = new ImageElement(image);
            OverlayStack stack = new OverlayStack();
            stack.PushElement(lower);
            stack.PushElement(upper);
            Show(stack);
            Assert.Equal((false, true), (Drawn(image, lower), Drawn(image, upper)));
            // A 2-pixel square centered on the screen starts at ((864 - 2) / 2, (480 - 2) / 2),
            // which is (431, 239).
            Assert.Equal((431f, 239f), Corner(image, upper));
            Assert.Same(upper, stack.PopElement());
            TestGame.Frame();
            Assert.Equal((true, false), (Drawn(image, lower), Drawn(image, upper)));
            Assert.Equal((431f, 239f), Corner(image, lower));
        }

        [Fact]
        public void TextTouchButtonLooksPressedWhileHeldAndClicksOnReleaseInside()
        {
            TestGame.StartAtTitle();
            TextTouchButton button = new TextTouchButton("Go");
            Show(button);
            // Pressing and releasing outside neither presses the button nor registers a click on
            // its name.
            Mouse(null, true);
            Assert.False(button.Pressed);
            Mouse(null, false);
            Assert.False(PixGameBase.InputManager.WasClicked("Go"));
            Mouse(button, true);
            Assert.Equal((true, false), (Drawn(PixUI.DefaultPressedNinePatch, button.Child), Drawn(PixUI.DefaultUnpressedNinePatch, button.Child)));
            // Releasing inside registers the click under the button's text and switches back to
            // the unpressed nine-patch.
            Mouse(button, false);
            Assert.True(PixGameBase.InputManager.WasClicked("Go"));
            Assert.True(Drawn(PixUI.DefaultUnpressedNinePatch, button.Child));
        }

        [Fact]
        public void ImageTouchButtonIsTintedOnlyWhileTheMouseIsHeldInside()
        {
            TestGame.StartAtTitle();
            PixImage image = Square(4);
            SimpleImageTouchButton button = new SimpleImageTouchButton("Poke", image);
            Show(new VerticalStack { Children = { button } });
            Mouse(button, true);
            // Held inside, the image's vertex colour turns yellow; moving out while still holding
            // turns it back to white.
            Assert.Equal(new Color(1, 1, 0, 1), MeshOf(image, button.Child).colors[0]);
            Mouse(null, true);
            Assert.Equal(new Color(1, 1, 1, 1), MeshOf(image, button.Child).colors[0]);
        }

        [Fact]
        public void MenuArrowsWrapAroundTheChoicesAndContinuePicksTheHighlightedOne()
        {
            TestGame.StartAtTitle();
            // Left then Right, each followed by a release frame, leaves the highlight on the
            // default choice, which Return takes to LevelSelection.
            foreach (KeyCode move in new[] { KeyCode.LeftArrow, KeyCode.RightArrow })
            {
                TestGame.Frame(move);
                TestGame.Frame();
            }
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("LevelSelection", PixGame.Instance.CurrentGameState.Name);
        }

        [Fact]
        public void AChoiceWaitingForReleaseIsPickedByItsOwnInputAndClosesThePopup()
        {
            TestGame.StartAtTitle();
            List<string> picked = new List<string>();
            TitleScreen.Instance.ShowPopup("Sure?",
                new DialogInput { ButtonName = "Continue", Text = "Yes" },
                new DialogInput { ButtonName = "Back", Text = "No", WaitForRelease = true, CloseOnInput = true, Action = () => picked.Add("No") });
            // Escape alone picks nothing; the empty frame that releases it runs the No action and
            // closes the popup, so the next Return reaches the title menu again.
            TestGame.Frame(KeyCode.Escape);
            Assert.Empty(picked);
            TestGame.Frame();
            Assert.Equal(new[] { "No" }, picked);
            TestGame.Frame(KeyCode.Return);
            Assert.Equal("LevelSelection", PixGame.Instance.CurrentGameState.Name);
        }

        [Fact]
        public void OnlyTheTopPopupGetsInputUntilThePopupsAreClosed()
        {
            TestGame.StartAtTitle();
            TitleScreen title = TitleScreen.Instance;
            List<string> picked = new List<string>();
            title.ShowPopup("A", new DialogInput { ButtonName = "Continue", Text = "A", Action = () => picked.Add("A") });
            // B is shown over A and takes the first Return; after the release frame A is on top,
            // and its Return runs A's action.
            title.ShowContinuePopup("B");
            TestGame.Frame(KeyCode.Return);
            Assert.Empty(picked);
            TestGame.Frame();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal(new[] { "A" }, picked);
            title.ShowContinuePopup("C");
            // CloseAllPopups removes C and A, and a ClosePopup with nothing left open does not
            // throw; Return then reaches the title menu without running A's action again.
            title.CloseAllPopups();
            title.ClosePopup();
            TestGame.Frame();
            TestGame.Frame(KeyCode.Return);
            Assert.Equal(("LevelSelection", 1), (PixGame.Instance.CurrentGameState.Name, picked.Count));
        }
    }
}
