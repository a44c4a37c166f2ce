// Stand-in for the Tekla Structures internal operations: starting a program action is recorded in host.log,
// not imitated.
namespace Tekla.Structures.ModelInternal
{
    public static class Operation
    {
        /// <summary>
        /// Records "dotStartAction &lt;action&gt; &lt;parameters&gt;" in host.log.
        /// </summary>
        public static void dotStartAction(string actionName, string parameters)
        {
            ModelStore.Record(("dotStartAction " + actionName + " " + parameters).TrimEnd());
        }
    }
}
