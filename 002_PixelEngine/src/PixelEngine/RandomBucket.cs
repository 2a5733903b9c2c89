using Microsoft.Xna.Framework;
using System.Collections.Generic;

// Gets a 'bucket' of things and returns them one by one. Every thing put in is returned before the items are
//  returned the second time.

namespace PixelEngine
{
    public class RandomBucket<T>
    {
        private List<T> chooseList = new List<T>();
        private List<T> discardList = new List<T>();
        private PixRandom random;

        public IEnumerable<T> AllItems()
        {
            foreach (T choice in chooseList)
                yield return choice;
            foreach (T choice in discardList)
                yield return choice;
        }

        public RandomBucket()
            : this(new PixRandom())
        {
        }

        public RandomBucket(PixRandom random)
        {
            this.random = random;
        }

        public void SetSeed(uint seed)
        {
            random.SetSeed(seed);
        }

        public RandomBucket<T> Add(T value)
        {
            return Add(value, 1);
        }

        /// <summary>
        /// Adding an item several times raises its odds; for example, adding "a" three times and
        /// "b" once gives "a" three draws in four per cycle.
        /// </summary>
        public RandomBucket<T> Add(T value, int number)
        {
            for (int i = 0; i < number; i++)
            {
                chooseList.Add(value);
            }
            return this;
        }

        /// <summary>
        /// Each item is returned once per cycle, in random order; when the choose list runs out,
        /// the discards become the next cycle's pile.
        /// </summary>
        public T Choose()
        {
            if (chooseList.Count == 0)
            {
                // Move the entire set of items back over once we are out. They weren't used this cycle.
                List<T> tempList = chooseList;
                chooseList = discardList;
                discardList = tempList;
            }

            // An empty bucket leaves both lists empty after the swap, and Next(0) is asked for a
            // choice from nothing.
            int choice = random.Next(chooseList.Count);
            T value = chooseList[choice];
            chooseList.RemoveAt(choice);
            discardList.Add(value);

            return value;
        }

        public void Clear()
        {
            chooseList.Clear();
            discardList.Clear();
        }

        // Restuff all of the discards into our pile, so they can be used again
        public void Reset()
        {
            foreach (T value in discardList)
            {
                chooseList.Add(value);
            }
            discardList.Clear();
        }

        // Returns the total amount of items left to be returned this cycle.
        public int ChooseCount()
        {
            return chooseList.Count;
        }

        // Returns the total number of items in the bucket, regardless if they've been handed out or not.
        public int TotalCount()
        {
            return chooseList.Count + discardList.Count;
        }
    }

    /// <summary>
    /// Returns true and false alternately in random order within each pair of draws.
    /// </summary>
    public class BoolBucket : RandomBucket<bool>
    {
        public BoolBucket(PixRandom random)
            : base(random)
        {
            Add(true, 1);
            Add(false, 1);
        }
    }
}
