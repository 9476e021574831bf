using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Produces repeatable shuffles of 0..HowMany-1 from a seed.
    /// </summary>
    public class RandomList
    {
        /// <summary>
        /// Create a random list of Items from a seed by name - used with named random sections
        /// and user received seed (not using world seed).
        /// </summary>
        /// <param name="Seed">Users seed.</param>
        /// <param name="strName">Name for the group.</param>
        /// <param name="HowMany">The number of items in the random list required.</param>
        /// <returns>The shuffled list converted from an int64 to int32.</returns>
        public static int[] RandomListGet(int Seed, string strName, int HowMany)
        {
            // Want to convert the name to a number (must stay constant)
            MD5 md5Hasher = new MD5CryptoServiceProvider();
            byte[] bNameBytes = Encoding.UTF8.GetBytes(strName);
            byte[] hashBytes = md5Hasher.ComputeHash(bNameBytes);
            // MD5 of the name gives a value that stays the same across runs, unlike
            // string.GetHashCode. Math.Abs throws if the four bytes equal int.MinValue.
            int iNameBasedValue = Math.Abs((BitConverter.ToInt32(hashBytes, 0)));

            // Now we have a numberic name based salt add to seed.
            return RandomListGet(Math.Abs(Seed) ^ iNameBasedValue, HowMany);
        }

        /// <summary>
        /// Create a random list of Items from a seed - used with named random sections
        /// when using world seed.
        /// </summary>
        /// <param name="Seed">World seed (already adjusted to the id).</param>
        /// <param name="HowMany">The number of items in the random list required.</param>
        /// <returns>The shuffled list converted from an int64 to int32.</returns>
        public static int[] RandomListGet(int Seed, int HowMany)
        {
            // Zero or negative counts give null, not an empty array.
            if (HowMany <= 0)
                return null;

            // Plans array for index to which is shuffled.
            int[] iPlans = new int[HowMany];
            int iPlansCount = 0;
 
            // Create our sorted list for source.
            List<int> liAllFrom = new List<int>(HowMany);
            for (int i = 0; i < HowMany; i++)
                liAllFrom.Add(i);

            // Make the random number gesnerator deterministic.
            int i2 = Seed;
            Random rndNew = new Random(i2);
            // Discards two values so results depend on the seed past the first draws; removing
            // this changes every stored order.
            rndNew.Next(); rndNew.Next(); // Just an easy way to break in case latest generator being used
            int iPickedOne;
            while (liAllFrom.Count > 0)
            {
                // Picks without replacement, so every index appears exactly once; the same seed
                // always gives the same order within the same Random implementation.
                iPickedOne = rndNew.Next(liAllFrom.Count);
                iPlans[iPlansCount++] = liAllFrom[iPickedOne];
                liAllFrom.RemoveAt(iPickedOne);
            }

            return iPlans;
        }
    }
}
