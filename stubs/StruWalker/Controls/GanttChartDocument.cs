// Replacement for the viewer library's document model (stand-in): a Gantt chart of a model.
using System;
using System.Collections.Generic;
using System.Data;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A Gantt chart of planned tasks: the attribute definition that tags the charted entities with
    /// their task name, the project and task tables, the entities of each task and the working and
    /// non-working days.
    /// </summary>
    public class GanttChartDocument
    {
        /// <summary>
        /// Creates the chart. <paramref name="ganttDataSet"/> holds the tables "Projects" and
        /// "Tasks"; <paramref name="objectIdMap"/> gives the entities of each task ID;
        /// <paramref name="nonWorkingDays"/> gives, by day name, a working flag and shift times.
        /// </summary>
        public GanttChartDocument(AttributeDefinition attributeDefinition, StruWalkerModel model, DataSet ganttDataSet,
            Dictionary<object, List<Entity>> objectIdMap, Dictionary<string, Pair<bool, List<DateTime>>> nonWorkingDays)
        {
            if (attributeDefinition == null)
                throw new ArgumentNullException("attributeDefinition");
            if (model == null)
                throw new ArgumentNullException("model");
            if (ganttDataSet == null)
                throw new ArgumentNullException("ganttDataSet");
            AttributeDefinition = attributeDefinition;
            Model = model;
            DataSet = ganttDataSet;
            ObjectIdMap = objectIdMap ?? new Dictionary<object, List<Entity>>();
            NonWorkingDays = nonWorkingDays ?? new Dictionary<string, Pair<bool, List<DateTime>>>();
        }

        internal AttributeDefinition AttributeDefinition { get; private set; }

        internal StruWalkerModel Model { get; private set; }

        internal DataSet DataSet { get; private set; }

        internal Dictionary<object, List<Entity>> ObjectIdMap { get; private set; }

        internal Dictionary<string, Pair<bool, List<DateTime>>> NonWorkingDays { get; private set; }
    }
}
