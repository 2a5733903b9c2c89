/*
 * Plays named frame sequences from an animation XML file: the constructor loads the data and its
 * image through PixGame, Play picks a sequence and resets the clock, Update adds elapsed seconds,
 * and CurrentFrame turns those seconds into a frame number that GetFrameRectangle maps to a
 * rectangle of the image.
 */
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    // Frames are read left to right, then top to bottom, from the animation's image.
    public class PixAnimation
    {
        private PixAnimationData data;
        private PixAnimationSequence sequence;
        private float seconds;

        public PixImage Image { get; private set; }

        public int FrameWidth
        {
            get { return data.FrameWidth; }
        }

        public int FrameHeight
        {
            get { return data.FrameHeight; }
        }

        public PixAnimation(string name)
        {
            data = PixGame.Instance.DeserializeXml("Animations/" + name + ".xml", typeof(PixAnimationData)) as PixAnimationData;
            Image = PixGame.Instance.GetImage(data.ImageName);
        }

        public void AddSequence(string name, int[] frames, int framesPerSecond, bool loop)
        {
            data.Sequences.Add(new PixAnimationSequence() { Name = name, Frames = frames, FramesPerSecond = framesPerSecond, Loop = loop });
        }

        // Playing the sequence already playing goes on with it.
        public void Play(string name)
        {
            if (sequence == null || sequence.Name != name)
            {
                // Find gives null for an unknown name, so CurrentFrame then falls back to the
                // first sequence.
                sequence = data.Sequences.Find(s => s.Name == name);
                seconds = 0;
            }
        }

        public void Update(float secondsElapsed)
        {
            seconds += secondsElapsed;
        }

        // The first sequence plays when none was chosen; one that does not loop stays on its last frame.
        public int CurrentFrame
        {
            get
            {
                if (sequence == null)
                {
                    sequence = data.Sequences[0];
                }
                // At 0.5 seconds and 8 frames per second the index is 4; with 3 frames a loop
                // shows Frames[1], otherwise Frames[2].
                int index = (int)(seconds * sequence.FramesPerSecond);
                index = sequence.Loop ? index % sequence.Frames.Length : Math.Min(index, sequence.Frames.Length - 1);
                return sequence.Frames[index];
            }
        }

        public Rectangle GetFrameRectangle(int frame)
        {
            // With a 64-wide image and 16-wide frames there are 4 columns, so frame 5 sits at x
            // 16, one frame height down.
            int columns = Image.Width / FrameWidth;
            return new Rectangle(frame % columns * FrameWidth, frame / columns * FrameHeight, FrameWidth, FrameHeight);
        }
    }
}
