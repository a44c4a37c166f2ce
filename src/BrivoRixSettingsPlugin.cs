/*
 * Registers a Tekla plugin whose shown behaviour is just its form: it asks for no picked input,
 * and its run step reports success without touching the model.
 */
using System.Collections.Generic;
using Tekla.Structures.Plugins;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace BIMReview
{
    [Plugin("BRIVORIX Settings")]
    [PluginUserInterface("BIMReview.BrivoRixSettingsForm")]
    [InputObjectDependency(InputObjectDependency.NOT_DEPENDENT)]
    public class BrivoRixSettingsPlugin : PluginBase
    {
        #region DefineInput - The definition of picking information
        public override List<InputDefinition> DefineInput()
        {
            // An empty list means no objects are picked as input.
            return new List<InputDefinition>();
        }
        #endregion //DefineInput

        #region Run
        public override bool Run(List<InputDefinition> Input)
        {
            // True reports success; nothing else happens here.
            return true;
        }
        #endregion //Run
    }
}
