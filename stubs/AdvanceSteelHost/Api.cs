// A plain stand-in for the Advance Steel / AutoCAD .NET API: only the members that the plug-in calls,
// with a model of the current drawing that holds the beams written to it. Not the real product.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum CommandFlags
    {
        Modal
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public string GlobalName { get; }

        /// <summary>
        /// Only the global name is kept here. The group name, localized name and flags are dropped,
        /// whereas AutoCAD's attribute exposes them.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedName, CommandFlags flags)
        {
            GlobalName = globalName;
        }
    }
}

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Point3d
    {
        public double x;
        public double y;
        public double z;

        public Point3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }

    public class Vector3d
    {
        /// <summary>
        /// This stub gives a vector with no components, unlike the host's unit Z axis.
        /// </summary>
        public static readonly Vector3d kZAxis = new Vector3d();
    }
}

namespace Autodesk.AdvanceSteel.Modelling
{
    using Autodesk.AdvanceSteel.Geometry;
    using Autodesk.AutoCAD.ApplicationServices.Core;

    public class StraightBeam
    {
        public string ProfileName { get; }
        public Point3d Start { get; }
        public Point3d End { get; }
        public string Material { get; set; }
        public double Angle { get; set; }

        /// <summary>
        /// The orientation is ignored here, while the host uses it to orient the section.
        /// </summary>
        public StraightBeam(string profileName, Point3d start, Point3d end, Vector3d orientation)
        {
            ProfileName = profileName;
            Start = start;
            End = end;
        }

        public void WriteToDb()
        {
            Application.DocumentManager.MdiActiveDocument.Beams.Add(this);
        }
    }
}

namespace Autodesk.AdvanceSteel.CADAccess
{
    using Autodesk.AutoCAD.ApplicationServices.Core;

    public class Transaction
    {
        // Beams written before the transaction started; Abort takes back the ones written since.
        private readonly int beamsBefore = Application.DocumentManager.MdiActiveDocument.Beams.Count;

        public void Commit()
        {
        }

        public void Abort()
        {
            var beams = Application.DocumentManager.MdiActiveDocument.Beams;
            beams.RemoveRange(beamsBefore, beams.Count - beamsBefore);
        }
    }

    public static class TransactionManager
    {
        public static Transaction StartTransaction()
        {
            return new Transaction();
        }
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class DocumentManager
    {
        public static void LockCurrentDocument()
        {
        }

        public static void UnlockCurrentDocument()
        {
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        /// <summary>
        /// This stub writes to standard output, where AutoCAD writes to its command line.
        /// </summary>
        public void WriteMessage(string message)
        {
            Console.Write(message);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    using Autodesk.AdvanceSteel.Modelling;
    using Autodesk.AutoCAD.EditorInput;

    public class Document
    {
        public Editor Editor { get; } = new Editor();
        public List<StraightBeam> Beams { get; } = new List<StraightBeam>();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public class OpenFileDialog
    {
        public enum OpenFileDialogFlags
        {
            DoNotTransferRemoteFiles
        }

        private readonly string title;

        public string Filename { get; private set; }

        public OpenFileDialog(string title, string defaultName, string extension, string dialogName, OpenFileDialogFlags flags)
        {
            this.title = title;
        }

        // Asks on the command line, as the host does when its file dialogs are off.
        public DialogResult ShowDialog()
        {
            Console.Write(title + ": ");
            Filename = Console.ReadLine();
            return string.IsNullOrWhiteSpace(Filename) ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}
