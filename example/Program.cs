// The start: does the host's part and no more. It shows the host stand-in's main window, builds a
// small station in code, creates the add-in and calls OnLoad, CanActivate and OnActivate as the
// host does, writes what they return, and runs the window.
using System;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPacHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            UIEnvironment.MainWindow.Show();
            Project.ActiveProject = BuildStation();

            ProcessPac.MainClass addIn = new ProcessPac.MainClass();
            addIn.OnLoad();
            string reason;
            bool canActivate = addIn.CanActivate(out reason);
            Console.WriteLine("CanActivate: " + canActivate + (canActivate ? "" : " (" + reason + ")"));
            if (canActivate)
            {
                Console.WriteLine("OnActivate: " + addIn.OnActivate());
            }
            Application.Run(UIEnvironment.MainWindow);
        }

        /// <summary>
        /// A robot controller in Started state with one motion task, a tool, a work object and a
        /// part with a box body.
        /// </summary>
        private static Station BuildStation()
        {
            Station station = new Station();
            RsIrc5Controller controller = new RsIrc5Controller("IRC5_1") { SystemState = SystemState.Started };
            station.Irc5Controllers.Add(controller);
            RsTask task = new RsTask("T_ROB1") { Mechanism = new Mechanism("IRB_1", MechanismType.Robot) };
            controller.Tasks.Add(task);
            station.GraphicComponents.Add(task.Mechanism);

            RsToolData tool = new RsToolData { Name = "tWeldGun", ModuleName = "CalibData" };
            tool.Frame.Translation = new Vector3(0, 0, 0.4);
            task.DataDeclarations.Add(tool);
            task.ActiveTool = tool;
            RsWorkObject wobj = new RsWorkObject { Name = "wobjPlate", ModuleName = "CalibData" };
            wobj.UserFrame.Translation = new Vector3(0.6, 0, 0.2);
            task.DataDeclarations.Add(wobj);
            task.ActiveWorkObject = wobj;

            Part plate = new Part { Name = "Plate" };
            plate.Bodies.Add(Body.CreateBox(new Vector3(0.6, -0.2, 0.2), new Vector3(0.4, 0.4, 0.01)));
            station.GraphicComponents.Add(plate);
            return station;
        }
    }
}
