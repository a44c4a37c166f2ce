// Replacement for the viewer library's Pair<,> (AC.Shared.Utility): two values kept together.
namespace AC.Shared.Utility
{
    /// <summary>
    /// Two values kept together, e.g. a working-day flag and its shift times.
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
        private readonly TFirst mFirst;
        private readonly TSecond mSecond;

        /// <summary>
        /// Creates a pair of <paramref name="first"/> and <paramref name="second"/>.
        /// </summary>
        public Pair(TFirst first, TSecond second)
        {
            mFirst = first;
            mSecond = second;
        }

        /// <summary>
        /// The first value.
        /// </summary>
        public TFirst First
        {
            get { return mFirst; }
        }

        /// <summary>
        /// The second value (a list stays the same object, so it can be added to).
        /// </summary>
        public TSecond Second
        {
            get { return mSecond; }
        }
    }
}
