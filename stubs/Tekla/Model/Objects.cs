// Stand-in for the Tekla Structures Open API: reinforcement, grids, hierarchic objects and 4D tasks, stored
// plainly in the model file:
//   <Reinforcement ID GUID Name Class Grade Father="part id"><Rebar Diameter><Point X Y Z/>...</Rebar>...</Reinforcement>
//   <Grid ID GUID CoordinateX CoordinateY CoordinateZ LabelX LabelY LabelZ ExtensionLeftX ...>
//     <GridPlane ID GUID Label ExtensionLeft ExtensionRight Origin="x y z" AxisX="x y z" AxisY="x y z"/>
//   <HierarchicObject ID GUID Name/>   (a task scenario is one of these)
//   <Task ID GUID Name Description Completeness Critical PlannedStartDate ... Scenario="id" Children="id ...">
//     (nested Task elements are its child tasks)
//   <TaskDependency ID GUID/>
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Reinforcement : ModelObject
    {
        public string Name { get; set; }

        public int Class { get; set; }

        public string Grade { get; set; }

        public int GetNumberOfRebars()
        {
            XElement element = Element;
            return element == null ? 0 : element.Elements("Rebar").Count();
        }

        /// <summary>
        /// The bar of that index (from 0) in the current plane, or null. The stand-in's bars have no hooks, so
        /// withHooks changes nothing.
        /// </summary>
        public RebarGeometry GetSingleRebar(int index, bool withHooks)
        {
            XElement element = Element;
            XElement rebar = element == null ? null : element.Elements("Rebar").ElementAtOrDefault(index);
            return rebar == null ? null : new RebarGeometry(new PolyLine(Polygon.Read(rebar, WorkPlaneHandler.Current.ToLocal).Points), (double)rebar.Attribute("Diameter"));
        }
    }

    /// <summary>
    /// One bar: its centre line and diameter.
    /// </summary>
    public class RebarGeometry
    {
        internal RebarGeometry(PolyLine shape, double diameter)
        {
            Shape = shape;
            Diameter = diameter;
        }

        public PolyLine Shape { get; private set; }

        public double Diameter { get; private set; }
    }

    public class Grid : ModelObject
    {
        public string CoordinateX { get; set; }

        public string CoordinateY { get; set; }

        public string CoordinateZ { get; set; }

        public string LabelX { get; set; }

        public string LabelY { get; set; }

        public string LabelZ { get; set; }

        public double ExtensionLeftX { get; set; }

        public double ExtensionLeftY { get; set; }

        public double ExtensionRightX { get; set; }

        public double ExtensionRightY { get; set; }
    }

    /// <summary>
    /// An origin and two axes: a grid plane's axis X spans the plane's width.
    /// </summary>
    public class Plane
    {
        public Point Origin { get; set; }

        public Vector AxisX { get; set; }

        public Vector AxisY { get; set; }
    }

    public class GridPlane : ModelObject
    {
        /// <summary>
        /// The plane in the current work plane.
        /// </summary>
        public Plane Plane { get; private set; }

        public string Label { get; set; }

        public double ExtensionLeft { get; set; }

        public double ExtensionRight { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            CoordinateSystem system = WorkPlaneHandler.Current.ToLocal(GlobalCoordinateSystem(element));
            Plane = new Plane { Origin = system.Origin, AxisX = system.AxisX, AxisY = system.AxisY };
        }
    }

    public class HierarchicObject : ModelObject
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A scenario of tasks; the model keeps it as a HierarchicObject element.
    /// </summary>
    public class TaskScenario : ModelObject
    {
    }

    public class Task : ModelObject
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public int Completeness { get; set; }

        public bool Critical { get; set; }

        public System.DateTime PlannedStartDate { get; set; }

        public System.DateTime PlannedEndDate { get; set; }

        public System.DateTime ActualStartDate { get; set; }

        public System.DateTime ActualEndDate { get; set; }

        /// <summary>
        /// The scenario the element's Scenario attribute names, or null.
        /// </summary>
        public TaskScenario Scenario { get; private set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            Scenario = ModelStore.Ids(element, "Scenario").Select(id => new TaskScenario { Identifier = new Identifier(id) }).FirstOrDefault();
            if (Scenario != null)
            {
                Scenario.Select();
            }
        }
    }

    public class TaskDependency : ModelObject
    {
    }
}
