/*
 * Defines a rule whose Execute ignores the model and both mark maps and returns null rather than a
 * result table.
 */
using System.Collections.Generic;
using System.Data;
using Tekla.Structures.Model;

namespace BIMReview.Validation.Rules
{
    internal sealed class InvalidMarkItemRule : Rule
    {
        internal InvalidMarkItemRule()
        {
        }
        internal override DataTable Execute(Model teklaModel, Dictionary<string, List<Part>> partMarkMap, Dictionary<string, List<Assembly>> assemblyMarkMap)
        {
            return null;
        }
    }
}
