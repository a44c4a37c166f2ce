using System.Collections.Generic;
using System.Data;
using Tekla.Structures.Model;

namespace BIMReview.Validation.Rules
{
    /// <summary>
    /// A check of the model: each rule returns its findings as a table, one row an object, with the
    /// columns Mark, GUID, Description, IsAssembly and Identifier.
    /// </summary>
    internal abstract class Rule
    {
        /// <summary>
        /// Both kinds of object are checked unless a rule turns one off.
        /// </summary>
        internal Rule()
        {
            ValidateParts = true;
            ValidateAssemblies = true;
        }

        /// <summary>
        /// Whether the rule checks the parts of the part-mark map.
        /// </summary>
        internal bool ValidateParts { get; set; }

        /// <summary>
        /// Whether the rule checks the assemblies of the assembly-mark map.
        /// </summary>
        internal bool ValidateAssemblies { get; set; }

        /// <summary>
        /// Checks the objects of the maps (keyed by part or assembly mark) and returns the findings,
        /// or null when the rule has none to give.
        /// </summary>
        internal abstract DataTable Execute(Model teklaModel, Dictionary<string, List<Part>> partMarkMap, Dictionary<string, List<Assembly>> assemblyMarkMap);
    }
}
