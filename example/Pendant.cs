// The example host: does the teach pendant's part (finds, shows and activates the app) and the robot
// controller's part (the active weld system and the tuning calls, typed on standard input).
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Arc;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;

/// <summary>
/// Runs the app in a plain Form on this STA thread, while a background thread reads controller
/// commands from standard input; the two threads share the window, the view and the tuning object.
/// </summary>
static class Pendant
{
    /// <summary>
    /// Printed for any line whose name and word count match no case, so a known command with too
    /// few or too many words also gets it.
    /// </summary>
    const string Usage = "commands: ws DEFINITION IOSTATE | query | read NAME | write NAME VALUE | start | segment | stop | activate | deactivate | quit";

    [STAThread]
    static void Main(string[] args)
    {
        // The app's Debug lines go through Trace; this listener puts them on standard error, apart
        // from command output on standard output.
        System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener(true));
        // Set before the app assembly loads, so views built later read it; the second argument
        // must be an IOState name or number, or Enum.Parse throws and startup ends.
        Process.SetActiveWeldSystem(new WeldSystem(args.Length > 0 ? args[0] : "Arcitec",
            args.Length > 1 ? (IOState)Enum.Parse(typeof(IOState), args[1]) : IOState.Disconnected));

        // The pendant's part.
        Assembly app = TafAssembly.Load("TpsViewIntegratedPS.dll");
        // If no type carries the attribute, info stays null and the lookup of info.TypeName below
        // throws.
        TacStartPanelInfoAttribute info = null;
        foreach (Type type in app.GetTypes())
        {
            // The ?? keeps the first match and skips the attribute lookup for every later type.
            info = info ?? (TacStartPanelInfoAttribute)Attribute.GetCustomAttribute(type, typeof(TacStartPanelInfoAttribute));
        }
        // The named type is cast to Control here and to ITacSetup and ITacActivation below, so it
        // must be all three.
        Control view = (Control)Activator.CreateInstance(app.GetType(info.TypeName));
        ((ITacSetup)view).Install(null, null);
        Form window = new Form();
        // The same 640 by 390 that GTPUMasterDialog gives a view.
        window.ClientSize = new Size(640, 390);
        // The title comes from the resource set the attribute names, loaded from the base folder
        // and looked up by TextKey.
        window.Text = new TpsResourceManager(info.ResourceBaseName, TafAssembly.Load(info.ResourceAssembly)).GetString(info.TextKey);
        window.Controls.Add(view);

        // The controller's part.
        ITune tuning = null;
        // The command thread starts only after Activate and after tuning is assigned, so no
        // command runs against an inactive view or a null tuning object.
        window.Shown += delegate
        {
            ((ITacActivation)view).Activate();
            // Created by full type name from the app assembly; the result must derive from ITune.
            tuning = (ITune)Activator.CreateInstance(app.GetType("DRAVEVIO.Robotics.AW.PowerSources.ArcTuningPluginSelector"));
            // As a background thread, a reader blocked in Console.ReadLine does not keep the
            // process alive once Application.Run returns.
            new Thread(() => ReadCommands(window, view, tuning)) { IsBackground = true }.Start();
        };
        window.FormClosed += delegate
        {
            view.Dispose();
            tuning.Dispose();
        };
        Application.Run(window);
    }

    static void ReadCommands(Form window, Control view, ITune tuning)
    {
        string line;
        // End of input gives null and ends the loop; the window stays open.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words; tabs are not separators.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The key is the name plus the word count, e.g. "write Voltage 2" gives "write/3",
            // while "write Voltage" gives "write/2" and falls to Usage; an empty line gives "".
            string command = words.Length > 0 ? words[0] + "/" + words.Length : "";
            TuningVariable variable;
            try
            {
                switch (command)
                {
                    case "ws/3":
                        // Raised on this thread, so ActiveWeldSystemChanged handlers run here; the
                        // base dialog posts its label update to the UI thread with BeginInvoke.
                        Process.SetActiveWeldSystem(new WeldSystem(words[1], (IOState)Enum.Parse(typeof(IOState), words[2])));
                        break;
                    case "query/1":
                        foreach (TuningVariable v in tuning.QueryVariables())
                        {
                            Print(v);
                        }
                        break;
                    case "read/2":
                        // Tuning calls run directly on this thread, not through Invoke.
                        tuning.ReadVariable(words[1], out variable);
                        if (variable != null)
                        {
                            Print(variable);
                        }
                        else
                        {
                            Console.WriteLine(words[1] + " is unknown");
                        }
                        break;
                    case "write/3":
                        // Invariant culture makes "1.5" parse the same in every locale; a bad
                        // number throws FormatException, which the catch prints.
                        tuning.WriteVariable(new TuningVariable(words[1], double.Parse(words[2], CultureInfo.InvariantCulture)));
                        break;
                    case "start/1":
                        tuning.Start();
                        break;
                    case "segment/1":
                        tuning.NewWeldSegment();
                        break;
                    case "stop/1":
                        tuning.Stop();
                        break;
                    case "activate/1":
                        // Activate touches controls, so it runs on the UI thread; Invoke waits
                        // until it has finished.
                        window.Invoke(new MethodInvoker(((ITacActivation)view).Activate));
                        break;
                    case "deactivate/1":
                        window.Invoke(new MethodInvoker(((ITacActivation)view).Deactivate));
                        break;
                    case "quit/1":
                        // The return ends the reader right after asking the UI thread to close the
                        // window.
                        window.Invoke(new MethodInvoker(window.Close));
                        return;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Each failing command prints its message and the loop goes on, e.g. an unknown
                // IOState name in ws.
                Console.WriteLine(ex.Message);
            }
        }
    }

    static void Print(TuningVariable variable)
    {
        Console.WriteLine(variable.Name + " = " + variable.Value.ToString(CultureInfo.InvariantCulture));
    }
}
