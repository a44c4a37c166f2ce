/*
 * Compares marks case-insensitively by lower-casing both strings, treating two nulls as equal and
 * null as unequal to any string.
 */
using System;
using System.Collections.Generic;

namespace BIMReview
{
    internal sealed class MarkEqualityComparer : IEqualityComparer<string>
    {
        public bool Equals(string left, string right)
        {
            if (left != null && right != null)
            {
                if (left.ToLower() == right.ToLower())
                {
                    return true;
                }
            }
            else if (left == null && right == null)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(string value)
        {
            // Hashing the lower-cased value keeps the hash consistent with Equals; null hashes to
            // 0.
            return value == null ? 0 : value.ToLower().GetHashCode();
        }
    }
}
