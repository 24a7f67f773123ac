/*
 * Checks saving, listing, deleting and applying templates end to end, against a template.xml in a
 * fresh temporary folder. The constructor points TemplateXmlUtils.PATH and basePath at that
 * folder, and Dispose removes the folder and the form. Each test fills the file through
 * CreateAdXml and AddAdXml or through the Save button. It then reads the file back with
 * GetAdInfoList, or reads the label texts of the panels templateControl1 shows once the form is
 * visible.
 */
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obrimex.Tests
{
    // One class, so the tests that share template.xml's path and Program's lists run one at a time.
    public class TemplateTests : IDisposable
    {
        /// <summary>
        /// This is a random folder name under the temp path, and nothing here creates it, so
        /// Dispose deletes it only if a save did.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own form and its own
        /// folder.
        /// </summary>
        private readonly Form1 form = new Form1();

        public TemplateTests()
        {
            TemplateXmlUtils.PATH = dir;
            TemplateXmlUtils.basePath = Path.Combine(dir, "template.xml");
        }

        public void Dispose()
        {
            form.Dispose();
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Builds a template with count entries named ad1, ad2 and so on.
        /// </summary>
        private static AdInfo Ad(long id, string name, string topChar, bool isTopChar, bool isOrder, int count)
        {
            return new AdInfo
            {
                id = id, name = name, topChar = topChar, isTopChar = isTopChar, isOrder = isOrder,
                adDatas = Enumerable.Range(1, count).Select(i => new AdData { adContent = "ad" + i }).ToList()
            };
        }

        /// <summary>
        /// Searches all nested controls by Name, and Single throws unless exactly one matches.
        /// </summary>
        private T Find<T>(string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private List<MetroPanel> ShownPanels()
        {
            form.Show();
            return Find<TemplateControl>("templateControl1").Controls.OfType<MetroPanel>().ToList();
        }

        /// <summary>
        /// Returns the label texts in control order; in these tests the first one is the template
        /// name.
        /// </summary>
        private static string[] Texts(MetroPanel panel)
        {
            return panel.Controls.OfType<MetroLabel>().Select(label => label.Text).ToArray();
        }

        /// <summary>
        /// Morning has only a top character, so its entries read Aad1. Evening has only numbering
        /// and ten entries, so its numbers take two digits, 01 to 10. Night has both and two
        /// entries, so its first entry reads N1ad1. Each delete button is named after its
        /// template's id. The first two panels share a row, and the third starts below them.
        /// </summary>
        [Fact]
        public void ListShowsEachTemplateWithPrefixedEntriesTwoPanelsARow()
        {
            TemplateXmlUtils.CreateAdXml(Ad(7, "Morning", "A", true, false, 2));
            TemplateXmlUtils.AddAdXml(Ad(8, "Evening", "", false, true, 10));
            TemplateXmlUtils.AddAdXml(Ad(9, "Night", "N", true, true, 2));

            List<MetroPanel> panels = ShownPanels();

            Assert.Equal(new[] { "panel0", "panel1", "panel2" }, panels.Select(panel => panel.Name));
            Assert.Equal(new[] { "Morning", "Aad1", "Aad2" }, Texts(panels[0]));
            string[] evening = Texts(panels[1]);
            Assert.Equal(11, evening.Length);
            Assert.Equal(new[] { "Evening", "01ad1", "02ad2" }, evening.Take(3));
            Assert.Equal("10ad10", evening.Last());
            Assert.Equal(new[] { "Night", "N1ad1", "N2ad2" }, Texts(panels[2]));
            Assert.Equal("8", panels[1].Controls.OfType<Button>().Single().Name);
            Assert.Equal(panels[0].Top, panels[1].Top);
            Assert.True(panels[1].Left > panels[0].Left);
            Assert.Equal(panels[0].Left, panels[2].Left);
            Assert.True(panels[2].Top > panels[1].Bottom);
        }

        /// <summary>
        /// With no template.xml, the list is empty and templateControl1 holds only its notice
        /// label.
        /// </summary>
        [Fact]
        public void MissingTemplateFileGivesEmptyListAndNoTemplateText()
        {
            Assert.Empty(TemplateXmlUtils.GetAdInfoList());

            Assert.Empty(ShownPanels());
            Assert.Equal("No templates saved yet.",
                Find<TemplateControl>("templateControl1").Controls.OfType<MetroLabel>().Single().Text);
        }

        /// <summary>
        /// deleteAdInfo takes the id as a string, the same form as a delete button's Name, and
        /// refreshing disposes the old panels.
        /// </summary>
        [Fact]
        public void DeletingByIdLeavesTheOthersAndRefreshDropsIt()
        {
            TemplateXmlUtils.CreateAdXml(Ad(1, "One", "", false, false, 1));
            TemplateXmlUtils.AddAdXml(Ad(2, "Two", "", false, false, 1));
            TemplateXmlUtils.AddAdXml(Ad(3, "Three", "", false, false, 1));
            List<MetroPanel> before = ShownPanels();
            Assert.Equal(3, before.Count);

            TemplateXmlUtils.deleteAdInfo("2");
            Find<TemplateControl>("templateControl1").refeshDisplay();

            Assert.Equal(new long[] { 1, 3 }, TemplateXmlUtils.GetAdInfoList().Select(info => info.id));
            Assert.Equal(new[] { "One", "Three" }, ShownPanels().Select(panel => Texts(panel)[0]));
            Assert.True(before.All(panel => panel.IsDisposed));
        }

        [Fact]
        public void SavingTwiceFromTheMainScreenAddsTwoTemplatesInOrder()
        {
            ShownPanels();
            Find<TextBox>("textBoxName").Text = "First";
            Find<TextBox>("textBoxTopChar").Text = "A";
            Find<CheckBox>("checkBoxTopChar").Checked = true;
            // The blank middle line is dropped on save, which leaves tea and cake.
            Find<TextBox>("textBoxAds").Lines = new[] { "tea", "", "cake" };
            // A file at the folder's own path makes CreateAdXml throw. Once that file is deleted,
            // the assertions below show that the failed Lost template left nothing behind.
            File.WriteAllText(dir, "");
            Assert.ThrowsAny<IOException>(() => TemplateXmlUtils.CreateAdXml(Ad(1, "Lost", "", false, false, 1)));
            File.Delete(dir);
            Find<Button>("buttonSave").PerformClick();
            Find<TextBox>("textBoxName").Text = "Second";
            // The top character A and its checkbox carry over from the first save, so the second
            // template's entry reads A1milk.
            Find<CheckBox>("checkBoxOrder").Checked = true;
            Find<TextBox>("textBoxAds").Lines = new[] { "milk" };
            Find<Button>("buttonSave").PerformClick();

            List<AdInfo> infos = TemplateXmlUtils.GetAdInfoList();
            Assert.Equal(new[] { "First", "Second" }, infos.Select(info => info.name));
            Assert.NotEqual(infos[0].id, infos[1].id);
            Assert.Equal(new[] { "tea", "cake" }, infos[0].adDatas.Select(item => item.adContent));
            Assert.True(infos[0].isTopChar && !infos[0].isOrder && infos[1].isTopChar && infos[1].isOrder);
            Assert.Equal("A", infos[1].topChar);
            Assert.Equal(new[] { "A1milk" }, Texts(ShownPanels()[1]).Skip(1));
        }

        [Fact]
        public void ShowTemplatePutsTheAppliedAdsOnTheMainScreen()
        {
            Program.adDataList = new List<AdData> { new AdData { adContent = "one" }, new AdData { adContent = "two" } };
            Program.topChar = "Z";

            // showTemplate reads Program's static fields, which are set directly above, so no file
            // is involved.
            form.showTemplate(true, false);

            Assert.Equal(new[] { "one", "two" }, Find<TextBox>("textBoxAds").Lines);
            Assert.Equal("Z", Find<TextBox>("textBoxTopChar").Text);
            Assert.True(Find<CheckBox>("checkBoxTopChar").Checked);
            Assert.False(Find<CheckBox>("checkBoxOrder").Checked);
        }
    }
}
