// Stand-in for the host program Tekla Structures, its part and no more: it opens a model folder (sets the
// TEKLA_STANDIN_MODEL setting), loads BIMReview.dll from its own folder, finds the plug-in of the given name and
// shows its dialog. Without a plug-in name it lists the plug-ins found.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Plugins;

namespace TeklaHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: TeklaHost.exe <model folder> [\"<plug-in name>\"]");
                return 2;
            }
            Environment.SetEnvironmentVariable("TEKLA_STANDIN_MODEL", Path.GetFullPath(args[0]));
            // The host works in the open model's folder: relative paths such as .\file.bswx are the model folder's.
            Directory.SetCurrentDirectory(Path.GetFullPath(args[0]));

            Assembly pluginAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BIMReview.dll"));
            var pluginTypes = pluginAssembly.GetTypes().Where(type => type.GetCustomAttribute<PluginAttribute>() != null).ToList();
            if (args.Length == 1)
            {
                foreach (Type type in pluginTypes)
                {
                    Console.WriteLine(type.GetCustomAttribute<PluginAttribute>().Name);
                }
                return 0;
            }

            Type pluginType = pluginTypes.FirstOrDefault(type => type.GetCustomAttribute<PluginAttribute>().Name == args[1]);
            if (pluginType == null)
            {
                Console.Error.WriteLine("No plug-in named \"" + args[1] + "\".");
                return 1;
            }
            Type formType = pluginAssembly.GetType(pluginType.GetCustomAttribute<PluginUserInterfaceAttribute>().Description, true);
            Application.EnableVisualStyles();
            Application.Run((Form)Activator.CreateInstance(formType));
            return 0;
        }
    }
}
