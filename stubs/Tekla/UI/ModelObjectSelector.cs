// Stand-in for the Tekla Structures Open API user interface: the selection (kept in selection.txt of the model
// folder, one object ID a line, so that another process sees it) and the model views (View elements of the
// model file; a redraw is only recorded in host.log).
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model.UI
{
    public class ModelObjectSelector
    {
        /// <summary>
        /// The selected objects that are still in the model.
        /// </summary>
        public ModelObjectEnumerator GetSelectedObjects()
        {
            string[] lines = File.Exists(ModelStore.SelectionFile) ? File.ReadAllLines(ModelStore.SelectionFile) : new string[0];
            var ids = lines.Where(line => line.Trim().Length > 0).Select(line => int.Parse(line.Trim(), CultureInfo.InvariantCulture));
            return new ModelObjectEnumerator(ids.Select(ModelStore.FindById).Where(element => element != null).Select(ModelObject.Create).Where(modelObject => modelObject != null));
        }

        /// <summary>
        /// Replaces the selection with the given model objects.
        /// </summary>
        public bool Select(ArrayList modelObjects)
        {
            File.WriteAllLines(ModelStore.SelectionFile, modelObjects.Cast<ModelObject>().Select(modelObject => modelObject.Identifier.ID.ToString(CultureInfo.InvariantCulture)));
            return true;
        }
    }

    public class View
    {
        public string Name { get; set; }
    }

    public class ModelViewEnumerator
    {
        private readonly View[] mViews;
        private int mIndex = -1;

        internal ModelViewEnumerator(View[] views)
        {
            mViews = views;
        }

        public View Current
        {
            get { return mIndex >= 0 && mIndex < mViews.Length ? mViews[mIndex] : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mViews.Length;
        }
    }

    public static class ViewHandler
    {
        public static ModelViewEnumerator GetVisibleViews()
        {
            return new ModelViewEnumerator(ModelStore.Root.Elements("View").Select(element => new View { Name = (string)element.Attribute("Name") }).ToArray());
        }

        public static bool RedrawView(View view)
        {
            ModelStore.Record("RedrawView " + view.Name);
            return true;
        }
    }
}
