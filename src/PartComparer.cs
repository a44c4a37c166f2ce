/*
 * Treats two parts as equal when their model identifier IDs match, and hashes them by that same
 * ID.
 */
using System.Collections.Generic;
using Tekla.Structures.Model;

namespace BIMReview {
    internal class PartComparer : IEqualityComparer<Part> {
        public int GetHashCode(Part part) => part.Identifier.ID;

        public bool Equals(Part a, Part b) => a.Identifier.ID == b.Identifier.ID;
    }
}
