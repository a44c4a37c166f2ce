// Stand-in for the Tekla Structures Open API drawings: the drawing list of the model. A drawing is an element of
// the model file named by its class (<GADrawing ID GUID Name/>, <MultiDrawing ID GUID Name/>) with its
// ReportProperty and UserProperty children.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures.Drawing
{
    public class DrawingHandler
    {
        /// <summary>
        /// The drawings of the model file.
        /// </summary>
        public DrawingEnumerator GetDrawings()
        {
            var drawings = ModelStore.IsOpen ? ModelStore.Objects.Select(Drawing.Create).Where(drawing => drawing != null).ToArray() : new Drawing[0];
            return new DrawingEnumerator(drawings);
        }
    }

    public class DrawingEnumerator
    {
        private readonly Drawing[] mDrawings;
        private int mIndex = -1;

        internal DrawingEnumerator(Drawing[] drawings)
        {
            mDrawings = drawings;
        }

        /// <summary>
        /// Whether to read each drawing's whole data; the stand-in always has it, so this changes nothing.
        /// </summary>
        public bool SelectInstances { get; set; }

        public Drawing Current
        {
            get { return mIndex >= 0 && mIndex < mDrawings.Length ? mDrawings[mIndex] : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mDrawings.Length;
        }
    }

    public abstract class Drawing
    {
        public string Name { get; set; }

        /// <summary>
        /// The drawing's identity in the model database (not public in the API).
        /// </summary>
        internal Identifier Identifier { get; set; }

        /// <summary>
        /// The drawing of the class the element names, or null when the element is no drawing.
        /// </summary>
        internal static Drawing Create(XElement element)
        {
            Type type = typeof(Drawing).Assembly.GetType(typeof(Drawing).Namespace + "." + element.Name.LocalName);
            if (type == null || !typeof(Drawing).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            var drawing = (Drawing)Activator.CreateInstance(type, true);
            drawing.Identifier = new Identifier((int)element.Attribute("ID"));
            drawing.Identifier.GUID = element.Attribute("GUID") == null ? Guid.Empty : Guid.Parse((string)element.Attribute("GUID"));
            ModelStore.ReadValues(drawing, element);
            return drawing;
        }
    }

    public class GADrawing : Drawing
    {
    }

    public class MultiDrawing : Drawing
    {
    }
}
