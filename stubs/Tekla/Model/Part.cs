// Stand-in for the Tekla Structures Open API: parts (beams and contour plates) and assemblies.
using System.Xml.Linq;

namespace Tekla.Structures.Model
{
    public abstract class Part : ModelObject
    {
        public string Name { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            Name = (string)element.Attribute("Name");
        }
    }

    public class Beam : Part
    {
    }

    public class ContourPlate : Part
    {
    }

    public class Assembly : ModelObject
    {
        public string Name { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            Name = (string)element.Attribute("Name");
        }
    }
}
