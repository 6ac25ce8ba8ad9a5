// Does Internet Explorer's part for BrimeTor's two ActiveX controls: docks NewForm (or, with --com, ComApi) in a
// window, subscribes to its events, and once the window is shown calls the public methods named on the command
// line by reflection, printing "Method -> result" and "EVENT name data"; then closes.
//   ControlHost.exe [--com] "OpenFile a.pdf; GetFilePages; GotoPage 2; SaveAs b.pdf"
// Arguments: text in double quotes may hold spaces; a byte[] parameter takes a file name (its bytes are passed),
// a List<int> parameter takes "1,2,3"; anything else is converted with Convert.ChangeType.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BrimeTor.UI;
using BrimeTor.UI.Dialog;

namespace ControlHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            bool com = args.Length > 0 && args[0] == "--com";
            string script = string.Join(" ", args.Skip(com ? 1 : 0));

            // What the control's installer did: the settings, here under this program's folder.
            BrimeTor.Program.InitSettings(AppDomain.CurrentDomain.BaseDirectory);
            Application.EnableVisualStyles();

            UserControl control;
            if (com)
            {
                ComApi api = new ComApi();
                api.OnNotify += data => Console.WriteLine("EVENT OnNotify " + data);
                control = api;
            }
            else
            {
                NewForm viewer = new NewForm();
                // The events the page listens to are switched on in the settings.
                AppPreferences.Instance.EventType = "Opened AfterSignPDF AfterDelSignature";
                viewer.AfterOpenFile += data => Console.WriteLine("EVENT AfterOpenFile " + data);
                viewer.AfterSignPDF += data => Console.WriteLine("EVENT AfterSignPDF " + data);
                viewer.AfterDelSignature += data => Console.WriteLine("EVENT AfterDelSignature " + data);
                viewer.AfterUploadFile += data => Console.WriteLine("EVENT AfterUploadFile " + data);
                control = viewer;
            }

            Form form = new Form { Text = "ControlHost", ClientSize = new Size(1000, 720) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Shown += delegate { form.BeginInvoke(new Action(delegate { Run(control, script); form.Close(); })); };
            form.FormClosed += delegate { (control as NewForm)?.Release(); };
            Application.Run(form);
        }

        static void Run(Control control, string script)
        {
            foreach (string command in script.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = Regex.Matches(command, "\"[^\"]*\"|\\S+").Cast<Match>()
                    .Select(m => m.Value.Trim('"')).ToArray();
                if (words.Length == 0) continue;
                string name = words[0];
                string[] values = words.Skip(1).ToArray();
                MethodInfo method = control.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == values.Length);
                if (method == null)
                {
                    Console.WriteLine(name + " -> no public method with " + values.Length + " argument(s)");
                    continue;
                }
                try
                {
                    ParameterInfo[] ps = method.GetParameters();
                    object[] arguments = ps.Select((p, i) => Convert(values[i], p.ParameterType)).ToArray();
                    object result = method.Invoke(control, arguments);
                    Console.WriteLine(name + " -> " + (method.ReturnType == typeof(void) ? "(void)" : result));
                }
                catch (Exception e)
                {
                    Console.WriteLine(name + " -> error: " + (e.InnerException ?? e).Message);
                }
                Settle(control);
            }
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(byte[])) return File.ReadAllBytes(value);
            if (type == typeof(List<int>)) return value.Split(',').Select(int.Parse).ToList();
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // Lets the control finish its background work, as a page waits on IsFileOpenFinish, and delivers its events.
        static void Settle(Control control)
        {
            MethodInfo finished = control.GetType().GetMethod("IsFileOpenFinish", Type.EmptyTypes);
            DateTime end = DateTime.Now.AddSeconds(60);
            do
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            while (finished != null && !(bool)finished.Invoke(control, null) && DateTime.Now < end);
            Application.DoEvents();
        }
    }
}
