// A plain stand-in for the Advance Steel host program: it loads the plug-in named on its command line,
// starts its IExtensionApplication, runs the commands read from standard input and prints the model's beams.
using System;
using System.Linq;
using System.Reflection;
using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace AdvanceSteelHost
{
    public static class Host
    {
        public static void Main(string[] args)
        {
            Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
            var applications = types
                .Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToList();
            applications.ForEach(a => a.Initialize());

            string command;
            while ((command = Console.ReadLine()) != null)
            {
                command = command.Trim();
                if (command.Length == 0) { continue; }
                MethodInfo method = types.SelectMany(t => t.GetMethods())
                    .FirstOrDefault(m => m.GetCustomAttributes<CommandMethodAttribute>()
                        .Any(c => string.Equals(c.GlobalName, command, StringComparison.OrdinalIgnoreCase)));
                if (method == null)
                {
                    Console.WriteLine("Unknown command \"{0}\".", command);
                    continue;
                }
                // AutoCAD keeps one instance of a command class per document, but this stub makes
                // a new one for each call.
                method.Invoke(Activator.CreateInstance(method.DeclaringType), null);
                Console.WriteLine();
                // Listing the beams after each command is this stub's own addition, and the host
                // prints none.
                foreach (var beam in Application.DocumentManager.MdiActiveDocument.Beams)
                {
                    Console.WriteLine("Beam: {0} from {1} to {2}, material {3}, angle {4}", beam.ProfileName, beam.Start, beam.End, beam.Material, beam.Angle);
                }
            }

            applications.ForEach(a => a.Terminate());
        }
    }
}
