/*
 * These tests check Alnetec.Global against the example's string resources. The static constructor
 * registers the resources and one property tag provider once for the class; both lists are static,
 * so every test shares them. Because xunit builds a new instance for each test, the instance
 * constructor resets the UI culture to zh-CN each time, and tests that change the culture cannot
 * affect the next one. The tests cover translation of a whole control tree, the property names
 * that a PropertyGrid sees, the rules of Parse, and missing resource strings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Alnetec.Global;
using Xunit;

// Uses the example's string resources; needs a display (Xvfb).
public class GlobalTests
{
    /// <summary>
    /// The class has one property whose keys all exist, one whose key has no resource, and a plain
    /// public field with no attribute.
    /// </summary>
    public class Settings : PropertyBase
    {
        [GlobalizedProperty("Example.StationName", "Example.StationNameHelp", "Example.Station")]
        public string StationName { get; set; }

        /// <summary>
        /// No resource holds this key, so the display name falls back to the key itself.
        /// </summary>
        [GlobalizedProperty("Test.NoSuchKey")]
        public int Elevation { get; set; }

        /// <summary>
        /// This is a field, not a property, yet the tag provider still answers for it, as
        /// ParseTakesResourcesCustomTagsAndProviders shows.
        /// </summary>
        public string Remark;
    }

    static GlobalTests()
    {
        ResourceService.RegisterResources(GlobalExample.Program.Resources);
        // This instance's "53772" is what ${StationName} gives in every test that has no custom
        // pair.
        StringParser.RegisterStringTagProvider(new PropertyObjectTagProvider(new Settings { StationName = "53772" }));
    }

    public GlobalTests()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
    }

    [Fact]
    public void UpdateTextTranslatesTheWholeControlTree()
    {
        Form form = new Form { Text = "${res:Example.Title}" };
        Panel panel = new Panel();
        ComboBox combo = new ComboBox();
        combo.Items.AddRange(new object[] { "${res:Example.Rain}", "${res:Example.Snow}" });
        panel.Controls.Add(combo);
        TreeView tree = new TreeView();
        TreeNode leaf = tree.Nodes.Add("${res:Example.Station}").Nodes.Add("${res:Example.Rain}");
        panel.Controls.Add(tree);
        form.Controls.Add(panel);
        MenuStrip menu = new MenuStrip();
        ToolStripMenuItem recent = new ToolStripMenuItem("${res:Example.Recent}");
        ToolStripItem today = recent.DropDownItems.Add("${res:Example.Today}");
        menu.Items.Add(new ToolStripMenuItem("${res:Example.File}", null, recent));
        form.Controls.Add(menu);

        // One call reaches the panel's nested controls, the combo box items, the tree's child
        // nodes and the menu's drop-down items.
        GlobalUtil.UpdateText(form);

        Assert.Equal("站点设置", form.Text);
        Assert.Equal("雪", combo.Items[1]);
        Assert.Equal("雨", leaf.Text);
        Assert.Equal("今天", today.Text);

        // A later culture change is taken up by calling it again.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        GlobalUtil.UpdateText(form);
        Assert.Equal("Station settings", form.Text);
        Assert.Equal("Snow", combo.Items[1]);
        Assert.Equal("Rain", leaf.Text);
        Assert.Equal("Today", today.Text);
    }

    [Fact]
    public void PropertyGridSeesTranslatedNamesOrTheKey()
    {
        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(new Settings());
        PropertyDescriptor name = properties["StationName"];
        Assert.Equal("站名", name.DisplayName);
        Assert.Equal("气象站的站号", name.Description);
        Assert.Equal("站点", name.Category);
        Assert.Equal("Test.NoSuchKey", properties["Elevation"].DisplayName);
    }

    [Fact]
    public void ParseTakesResourcesCustomTagsAndProviders()
    {
        // In order, the resource key gives "站点", the provider gives "53772", and the custom pair
        // alone gives "9:00"; the spaces between them are kept.
        Assert.Equal("站点 53772 9:00", StringParser.Parse("${res:Example.Station} ${StationName} ${Time}", new StringTagPair("Time", "9:00")));
        // A member that holds null answers with an empty text.
        IStringTagProvider unset = new PropertyObjectTagProvider(new Settings());
        // A fresh Settings leaves both StationName and Remark null.
        Assert.Equal("", unset.ProvideString("StationName", null));
        Assert.Equal("", unset.ProvideString("Remark", null));
    }

    [Fact]
    public void ParseRules()
    {
        // A tag that nothing answers and a resource that does not exist are both left as written.
        // The final "${StationName" has no closing brace, so the scan stops and the rest is copied
        // unchanged.
        Assert.Equal("${Nothing} ${res:No.Such} ${StationName", StringParser.Parse("${Nothing} ${res:No.Such} ${StationName"));
        // Custom pairs are checked before the providers, so "54511" wins over the registered
        // "53772".
        Assert.Equal("54511", StringParser.Parse("${StationName}", new StringTagPair("StationName", "54511")));
        Assert.Null(StringParser.Parse(null));
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        // There are no French strings, so the lookup falls back to the neutral "Station".
        Assert.Equal("Station", StringParser.Parse("${res:Example.Station}"));
    }

    [Fact]
    public void MissingResourceGivesNullOrThrows()
    {
        Assert.Null(ResourceService.GetString("No.Such", false));
        Assert.Throws<KeyNotFoundException>(() => ResourceService.GetString("No.Such", true));
    }
}
