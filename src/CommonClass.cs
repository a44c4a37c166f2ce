using System.Linq;

namespace BIMReview
{
    /// <summary>
    /// Checks shared by the validation rules.
    /// </summary>
    internal static class CommonClass
    {
        /// <summary>
        /// True when the name can be a user attribute key: letters, digits and underscores only. An
        /// empty name is valid only when allowEmpty is set.
        /// </summary>
        internal static bool IsValidParameter(bool allowEmpty, string attributeName)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                return allowEmpty;
            }
            return attributeName.All(c => char.IsLetterOrDigit(c) || c == '_');
        }
    }
}
