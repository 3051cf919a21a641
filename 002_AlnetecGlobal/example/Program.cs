// Does a host program's part for Alnetec.Global: registers its string resources, sets the UI
// culture from its argument, builds a form whose texts carry ${...} tags and translates it.
using System;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Alnetec.Global;

namespace GlobalExample
{
    /// <summary>
    /// Each of the attribute's three arguments is a resource key: the tests read them back as the
    /// property's display name, description and category.
    /// </summary>
    public class StationSettings : PropertyBase
    {
        [GlobalizedProperty("Example.StationName", "Example.StationNameHelp", "Example.Station")]
        public string StationName { get; set; }
    }

    public static class Program
    {
        /// <summary>
        /// The base name must match the embedded resources' qualified name. The tests register this
        /// same field, so they share its strings.
        /// </summary>
        public static readonly ResourceManager Resources = new ResourceManager("GlobalExample.Strings", typeof(Program).Assembly);

        /// <summary>
        /// Windows Forms needs the main thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The culture is set before any text is translated, because the translation reads it.
            // With no argument the thread keeps its default UI culture, and a culture name that is
            // not known throws.
            if (args.Length > 0) Thread.CurrentThread.CurrentUICulture = new CultureInfo(args[0]);
            // Without this registration the ${res:...} tags find no string, and Parse leaves them
            // in the text as they are.
            ResourceService.RegisterResources(Resources);
            StationSettings settings = new StationSettings { StationName = "53772" };
            // This lets ${StationName} tags resolve through this settings object, here to "53772".
            StringParser.RegisterStringTagProvider(new PropertyObjectTagProvider(settings));

            // Until UpdateText runs, every text below is a tag and not yet a display string.
            Form form = new Form { Text = "${res:Example.Title}", Width = 640, Height = 480 };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { Text = "${res:Example.Hello}" });
            ComboBox combo = new ComboBox();
            combo.Items.AddRange(new object[] { "${res:Example.Rain}", "${res:Example.Snow}" });
            combo.SelectedIndex = 0;
            panel.Controls.Add(combo);
            TreeView tree = new TreeView { Height = 120 };
            tree.Nodes.Add("${res:Example.Station}").Nodes.Add("${res:Example.Rain}");
            tree.ExpandAll();
            panel.Controls.Add(tree);
            ListView list = new ListView { View = View.Details, Height = 120 };
            list.Columns.Add("${res:Example.StationName}", 100);
            list.Columns.Add("${res:Example.Rain}", 100);
            list.Items.Add(new ListViewItem(new[] { "${StationName}", "${res:Example.Snow}" }));
            panel.Controls.Add(list);
            panel.Controls.Add(new PropertyGrid { SelectedObject = settings, Width = 300, Height = 200 });
            form.Controls.Add(panel);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem recent = new ToolStripMenuItem("${res:Example.Recent}");
            recent.DropDownItems.Add("${res:Example.Today}");
            menu.Items.Add(new ToolStripMenuItem("${res:Example.File}", null, recent));
            form.Controls.Add(menu);
            form.MainMenuStrip = menu;
            StatusStrip status = new StatusStrip();
            // Parse expands both tags in the one text; under zh-CN this reads "站点: 53772".
            status.Items.Add("${res:Example.Station}: ${StationName}");
            form.Controls.Add(status);

            // This call comes after every control, the menu and the status strip are added, so one
            // pass reaches them all. A later change of culture takes another call, as the tests
            // show.
            GlobalUtil.UpdateText(form);
            Application.Run(form);
        }
    }
}
