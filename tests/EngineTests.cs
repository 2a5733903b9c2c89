/*
 * Tests engine parts, some alone and some inside a started test game: generated images read row by
 * row, weighted random buckets, scripted sequences run by a live scene, particle physics, the
 * thread-safe linked lists both alone and under racing threads, and scene updates that remove
 * objects partway through. The nested classes subclass engine types only to record what the engine
 * does to them: how many updates arrive, which particle is handed out, and in what order objects
 * update. Remover.Seen is static and shared by every Remover, so the removal test clears it
 * between its two scene updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PixelEngine;
using PixelEngine.Image;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Rows turns any pixel whose red is above zero into 'a', so A reads as 'a' and the blue B
        /// as 'b'.
        /// </summary>
        private static readonly PixColor A = new PixColor(255, 0, 0, 255), B = new PixColor(0, 0, 255, 255);

        /// <summary>
        /// Counts every Update the scene delivers, so the sequence test can see that updates stop
        /// once the sequence has removed itself.
        /// </summary>
        private class CountedSequence : ScriptedSequence
        {
            public int Updates;

            public override void Update(float secondsElapsed)
            {
                Updates++;
                base.Update(secondsElapsed);
            }
        }

        /// <summary>
        /// Keeps the particle last passed to InitParticle, which is how the physics test reaches
        /// the particle it emitted.
        /// </summary>
        private class WatchedParticle : SimplePhysicsParticle
        {
            public PixParticle Particle;

            public override void InitParticle(PixParticle particle)
            {
                base.InitParticle(particle);
                Particle = particle;
            }
        }

        // Notes its update and removes its target
        private class Remover : PixObject
        {
            /// <summary>
            /// Records the order in which Removers were updated; being static, it keeps gathering
            /// across instances and scene updates until it is cleared.
            /// </summary>
            public static List<Remover> Seen = new List<Remover>();
            public Remover Target;

            public override void Update(float secondsElapsed)
            {
                Seen.Add(this);
                scene.RemoveObject(Target);
            }
        }

        // Pixel rows as letters, 'a' for red
        private static string Rows(PixImage image)
        {
            // Chunk(Width) cuts GetData's flat pixel sequence into rows of Width letters joined by
            // '/', so a 3-wide, 2-high image reads like "aba/bab"; the expected strings show that
            // GetData's first row is the image's top row.
            return string.Join("/", image.GetData().Select(c => c.R > 0 ? 'a' : 'b').Chunk(image.Width).Select(row => new string(row)));
        }

        private static bool Near(float x, float y)
        {
            // Values built from several multiplications by 0.1 and 0.5 are not exact in float, so
            // particle values are compared within 0.0001.
            return Math.Abs(x - y) < 1e-4;
        }

        private static IEnumerable<string> Items(ThreadSafeList<string> list)
        {
            // Walks the list through its own enumerator, so the tests see the linked order and the
            // number of reachable nodes rather than CurrentCount.
            foreach (string item in list)
            {
                yield return item;
            }
        }

        private static RandomBucket<string> Bucket(uint seed)
        {
            // "a" is added with weight 2 and "b" once, so a cycle has three draws; the seed is set
            // after filling, so two buckets built with the same seed draw alike.
            RandomBucket<string> bucket = new RandomBucket<string>(new PixRandom()).Add("a", 2).Add("b");
            bucket.SetSeed(seed);
            return bucket;
        }

        [Fact]
        public void GeneratedImagesGiveTheirRowsTopDown()
        {
            // The expected rows make a 6 by 4 image of 2-pixel squares, three across and two down,
            // alternating from A at the top left.
            Assert.Equal("aabbaa/aabbaa/bbaabb/bbaabb", Rows(PixImageGen.CreateGridImage(2, 3, 2, A, B)));
            // Single() fails unless the texture holds exactly one pixel, and the Color32 keeps the
            // channel bytes 1, 2, 3, 4 unchanged.
            Assert.Equal(new Color32(1, 2, 3, 4), PixImageGen.CreateSinglePixelImage(new PixColor(1, 2, 3, 4)).Texture.GetPixels32().Single());
        }

        [Fact]
        public void RectangleImageOutlinesItsFill()
        {
            // Five wide and four tall: a one-pixel A border around a 3 by 2 fill of B.
            Assert.Equal("aaaaa/abbba/abbba/aaaaa", Rows(PixImageGen.CreateRectangleImage(5, 4, A, B)));
        }

        [Fact]
        public void PixelatedImageKeepsEachBlocksTopLeftPixel()
        {
            PixImage grid = PixImageGen.CreateGridImage(2, 3, 2, A, B);
            // Factor 2 shrinks the 6 by 4 grid to 3 by 2, and each output pixel is the top-left
            // pixel of its 2 by 2 block. Row 0 samples x 0, 2, 4 of the top row (A, B, A), and row
            // 1 does the same on the third row (B, A, B).
            Assert.Equal("aba/bab", Rows(PixImageGen.GetPixelatedImage(grid, 2)));
        }

        [Fact]
        public void BucketsHandOutEveryItemOncePerCycleInTheSeedsOrder()
        {
            RandomBucket<string> bucket = Bucket(5), again = Bucket(5);
            string[] draws = Enumerable.Range(0, 6).Select(i => bucket.Choose()).ToArray();
            // Sorting each half shows that each cycle of three hands out "a" twice and "b" once,
            // whatever the order inside the cycle.
            Assert.Equal(new[] { "a", "a", "b" }, draws[..3].Order());
            Assert.Equal(new[] { "a", "a", "b" }, draws[3..].Order());
            // A second bucket with the same seed repeats all six draws in the same order.
            Assert.Equal(draws, Enumerable.Range(0, 6).Select(i => again.Choose()));
            // One draw starts a new cycle; Reset puts the bucket back to a full cycle, so three of
            // three remain to be chosen.
            bucket.Choose();
            bucket.Reset();
            Assert.Equal((3, 3), (bucket.ChooseCount(), bucket.TotalCount()));
            bucket.Clear();
            // After Clear the bucket holds nothing, and Choose throws ArgumentOutOfRangeException
            // instead of returning a default.
            Assert.Throws<ArgumentOutOfRangeException>(() => bucket.Choose());
            BoolBucket bools = new BoolBucket(new PixRandom());
            bools.SetSeed(3);
            // Each pair of draws differs, so the bool bucket gives true and false once each per
            // cycle of two, with cycles starting at the first draw after seeding.
            Assert.All(Enumerable.Range(0, 5), pair => Assert.NotEqual(bools.Choose(), bools.Choose()));
        }

        [Fact]
        public void ScriptedSequenceRunsItsStepsInTheSceneAndThenRemovesItself()
        {
            // A started game supplies the current state's scene, and that scene updates the
            // sequence on each test frame.
            TestGame.StartAtTitle();
            List<string> log = new List<string>();
            bool done = false;
            // The first step lasts 0.09 s. At 1/60 s a frame, five frames come to 0.083 s and six
            // to 0.1 s, so the second step starts on the sixth frame. The second step ends only
            // once its FinishCheck returns true.
            CountedSequence sequence = new CountedSequence
            {
                RemoveFromSceneOnFinish = true,
                Steps = new[]
                {
                    new SequenceStep { StartAction = () => log.Add("wait"), StepLengthSeconds = 0.09f },
                    new SequenceStep { StartAction = () => log.Add("check"), FinishCheck = obj => done, UpdateAction = seconds => log.Add("update") },
                }
            };
            PixGame.Instance.CurrentGameState.Scene.AddObject(sequence);
            sequence.Start();
            TestGame.Frames(5);
            Assert.Equal(new[] { "wait" }, log);
            TestGame.Frame();
            Assert.Equal(new[] { "wait", "check" }, log);
            // Setting done lets FinishCheck pass on the next frame, which ends the last step and
            // with it the sequence.
            done = true;
            TestGame.Frame();
            Assert.True(sequence.Finished);
            TestGame.Frames(3);
            // Ten frames ran but only eight updates were counted, so the sequence stopped getting
            // updates after it finished and removed itself; the second step's update action ran
            // once.
            Assert.Equal((8, 3), (sequence.Updates, log.Count));
        }

        [Fact]
        public void PhysicsParticleFallsBouncesAtItsBaseAndEndsWithItsLife()
        {
            PixParticleSystem system = new PixParticleSystem();
            // Gravity adds 120 to DY per second, BaseY 10 is where the particle bounces, and the
            // particle lives one second.
            WatchedParticle type = new WatchedParticle { Gravity = 120, BaseY = 10, LifeSeconds = 1 };
            system.AddParticleType("spark", type);
            system.Emit("spark", 0, 0, 30, 0, 0);
            // After 0.1 s, X = 30 × 0.1 = 3 and DY = 120 × 0.1 = 12; Y = 12 × 0.1 = 1.2 shows that
            // the new DY is applied before Y moves.
            system.Update(0.1f);
            PixParticle particle = type.Particle;
            Assert.Equal(new[] { 3, 1.2f, 12 }, new[] { particle.X, particle.Y, particle.DY }, Near);
            // Half a second more gives X = 3 + 30 × 0.5 = 18. DY would be 12 + 60 = 72, which
            // takes Y to 37.2, past BaseY, so Y is held at 10 and DY becomes -36, reversed and
            // halved.
            system.Update(0.5f);
            Assert.Equal(new[] { 18, 10, -36f, 1 }, new[] { particle.X, particle.Y, particle.DY, system.Count }, Near);
            // At 1.1 s the particle has outlived its one-second life, and the system drops it.
            system.Update(0.5f);
            Assert.Equal(0, system.Count);
        }

        [Fact]
        public void ListsKeepTheirOrderThroughAddsAndRemovesAndReuseNodesCleanly()
        {
            ThreadSafeList<string> list = new ThreadSafeList<string>(2);
            Array.ForEach(new[] { "b", "c", "d" }, list.AddLast);
            // Each add reuses the node just removed, which still holds its old links
            list.RemoveFirst();
            list.AddLast("e");
            // The reused node was the old front, still linked to "c"; as the new tail its Next
            // must be cleared.
            Assert.Null(list.Last.Next);
            list.RemoveLast();
            list.AddFirst("a");
            // Likewise, the node just taken off the tail still points back to "c", so as the new
            // head its Previous must be null.
            Assert.Null(list.First.Previous);
            // Trace: b c d, then c d, c d e, c d, a c d. Removing "c" leaves a d, and removing the
            // absent "x" changes nothing.
            list.Remove("c");
            list.Remove("x");
            Assert.Equal(new[] { "a", "d" }, Items(list));
            list.Clear();
            // RemoveLast on the emptied list must leave it usable: one add then makes "f" both
            // First and Last, with a count of 1.
            list.RemoveLast();
            list.AddLast("f");
            Assert.Equal((1, "f", "f"), (list.CurrentCount, list.First.Value, list.Last.Value));
            OrderedThreadSafeList<string> ordered = new OrderedThreadSafeList<string>();
            Array.ForEach(new[] { "c", "i", "e", "g" }, ordered.AddSorted);
            // AddSorted keeps the list in descending order, "i" first and "c" last, whatever order
            // the items arrived in.
            Assert.Equal(new[] { "i", "g", "e", "c" }, Items(ordered));
        }

        [Fact]
        public async Task ListsStayWholeWhileThreadsAddAndRemoveAtBothEnds()
        {
            ThreadSafeList<string> list = new ThreadSafeList<string>();
            DateTime end = DateTime.Now.AddSeconds(1);
            // Eight long-running threads each add two items and remove three per pass for a
            // second, so removes outnumber adds and can find the list empty or race at the same
            // end.
            await Task.WhenAll(Enumerable.Range(0, 8).Select(i => Task.Factory.StartNew(() =>
            {
                while (DateTime.Now < end)
                {
                    list.AddLast("a");
                    list.AddFirst("b");
                    list.RemoveFirst();
                    list.RemoveLast();
                    list.RemoveFirst();
                }
            }, TaskCreationOptions.LongRunning)));
            // Once every thread has stopped, the count the list keeps must match the nodes
            // reachable by walking it.
            Assert.Equal(list.CurrentCount, Items(list).Count());
        }

        [Fact]
        public async Task ContainsFindsAnItemWhileAnotherThreadReusesTheNodesBeforeIt()
        {
            ThreadSafeList<string> list = new ThreadSafeList<string>();
            // The list holds "a" then "x". "x" stays in the list, because the other thread removes
            // only the item it has just added at either end.
            Array.ForEach(new[] { "a", "x" }, list.AddLast);
            DateTime end = DateTime.Now.AddSeconds(0.5);
            bool found = true;
            Task reuse = Task.Factory.StartNew(() =>
            {
                while (DateTime.Now < end)
                {
                    // The front node is handed out again as the tail, its Next cleared
                    list.AddFirst("z");
                    list.RemoveFirst();
                    list.AddLast("w");
                    list.RemoveLast();
                }
            }, TaskCreationOptions.LongRunning);
            // The loop stops at the first miss, so found stays true only if every Contains call
            // reached "x"; a walk standing on a node just reused as the tail, with its Next
            // cleared, would end before "x".
            while (DateTime.Now < end && found)
            {
                found = list.Contains("x");
            }
            await reuse;
            Assert.True(found);
        }

        [Fact]
        public void ObjectsRemovedWhileTheSceneUpdatesAreSkippedAndTheRestStillUpdate()
        {
            List<Remover> seen = Remover.Seen;
            // b targets c, which comes after it; a targets itself; c and d have no target.
            Remover c = new Remover(), d = new Remover(), b = new Remover { Target = c }, a = new Remover();
            a.Target = a;
            PixScene scene = new PixScene();
            Array.ForEach(new[] { a, b, c, d }, scene.AddObject);
            // First update: a removes itself after its own turn and b removes c before c's turn,
            // so c is skipped while d still runs.
            scene.Update(0);
            Assert.Equal(new[] { a, b, d }, seen);
            seen.Clear();
            // Second update: a and c are gone, which leaves b and d.
            scene.Update(0);
            Assert.Equal(new[] { b, d }, seen);
        }
    }
}
