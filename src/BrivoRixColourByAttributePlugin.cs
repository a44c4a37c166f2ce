/*
 * Registers a Tekla Structures plugin that needs no picked model objects. When run, it starts
 * BIMReviewStatusV2018.exe, which sits in the same folder as this plugin assembly, and passes it
 * the -colour argument. The plugin changes nothing in the model itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;


namespace BIMReview
{
    [Plugin("BRIVORIX Colour By Attribute")]
    [PluginUserInterfaceAttribute("BIMReview.ColourPluginForm")]
    [InputObjectDependency(PluginBase.InputObjectDependency.INDEPENDENT)]
    public class BrivoRixColourByAttributePlugin : PluginBase
    {
        public override List<InputDefinition> DefineInput()
        {
            // An empty input list fits the INDEPENDENT dependency above, so Run is never bound to
            // a selection.
            return new List<InputDefinition>();
        }

        public override bool Run(List<InputDefinition> Input)
        {
            //get location of the running plugin and starting directory

            string plugin_path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            //go to driver directory
            string driver_path = Path.Combine(plugin_path, "BIMReviewStatusV2018.exe");
            
            //exec the driver
            ProcessStartInfo psi = new ProcessStartInfo(driver_path, "-colour");
            // Process.Start does not wait for the driver to exit, so Run returns true whatever the
            // driver later does.
            Process.Start(psi);
                
            return true;
        }
    }
}
