using System;

namespace Elravik
{
    /// <summary>
    /// One k-element combination of the indexes 0..n-1, in lexicographic order. BundleHandler walks
    /// every subset of a bundle of a given size with new BundleCombination(n, k) and Successor(),
    /// which returns null after the last combination.
    /// </summary>
    internal class BundleCombination
    {
        private readonly int n;
        private readonly int[] data;

        public BundleCombination(int n, int k)
        {
            if (n < 0 || k < 0 || k > n)
            {
                throw new ArgumentException("Invalid combination size.");
            }

            this.n = n;
            data = new int[k];
            for (int i = 0; i < k; i++)
            {
                data[i] = i;
            }
        }

        private BundleCombination(int n, int[] data)
        {
            this.n = n;
            this.data = data;
        }

        /// <summary>
        /// The next combination in lexicographic order, or null when this is the last one.
        /// </summary>
        public BundleCombination Successor()
        {
            int k = data.Length;
            int i = k - 1;
            while (i >= 0 && data[i] == n - k + i)
            {
                i--;
            }

            if (i < 0)
            {
                return null;
            }

            int[] next = (int[])data.Clone();
            next[i]++;
            for (int j = i + 1; j < k; j++)
            {
                next[j] = next[j - 1] + 1;
            }

            return new BundleCombination(n, next);
        }

        /// <summary>
        /// The elements of items that this combination selects.
        /// </summary>
        public string[] ApplyTo(string[] items)
        {
            string[] result = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = items[data[i]];
            }

            return result;
        }
    }
}
