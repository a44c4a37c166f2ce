// Stand-in for the Tekla Structures Open API user interface: temporary colours of model objects are recorded as
// lines of host.log in the model folder ("SetTemporaryState r g b id id ..."), not drawn.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Tekla.Structures.Model.UI
{
    /// <summary>
    /// A colour with red, green and blue parts from 0 to 1.
    /// </summary>
    public class Color
    {
        public Color(double red, double green, double blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public double Red { get; set; }

        public double Green { get; set; }

        public double Blue { get; set; }
    }

    public static class ModelObjectVisualization
    {
        public static bool SetTemporaryState(List<ModelObject> modelObjects, Color color)
        {
            string rgb = string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", color.Red, color.Green, color.Blue);
            ModelStore.Record("SetTemporaryState " + rgb + " " + string.Join(" ", modelObjects.Select(modelObject => modelObject.Identifier.ID)));
            return true;
        }

        public static bool ClearAllTemporaryStates()
        {
            ModelStore.Record("ClearAllTemporaryStates");
            return true;
        }
    }
}
