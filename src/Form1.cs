/*
 * Main screen for building a template: the user types a name, a top character, two switches and
 * one ad a line. Save stores these as a new template through TemplateXmlUtils and then refreshes
 * templateControl1, which sits to the right. Save also copies the lines and the top character into
 * Program's static fields. showTemplate writes those fields back into the controls, together with
 * the two switches.
 */
using MetroFramework.Controls;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Obrimex
{
    public class Form1 : Form
    {
        private MetroLabel labelName;
        private TextBox textBoxName;
        private MetroLabel labelTopChar;
        private TextBox textBoxTopChar;
        private CheckBox checkBoxTopChar;
        private CheckBox checkBoxOrder;
        private MetroLabel labelAds;
        private TextBox textBoxAds;
        private Button buttonSave;
        private TemplateControl templateControl1;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows Program.adDataList and Program.topChar, set from a template, on the main screen.
        /// </summary>
        public void showTemplate(bool isTopChar, bool isOrder)
        {
            // Each entry's adContent becomes one line, in list order.
            textBoxAds.Lines = Program.adDataList.Select(item => item.adContent).ToArray();
            textBoxTopChar.Text = Program.topChar;
            checkBoxTopChar.Checked = isTopChar;
            checkBoxOrder.Checked = isOrder;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // One entry a line; blank lines are left out.
            Program.adDataList = textBoxAds.Lines.Where(line => line.Trim().Length > 0)
                .Select(line => new AdData { adContent = line }).ToList();
            Program.topChar = textBoxTopChar.Text;

            // The new id is one above the largest saved id: with 7, 8 and 9 saved it is 10, and
            // with none saved, DefaultIfEmpty(0) gives 1 instead of Max throwing on an empty
            // sequence.
            AdInfo info = new AdInfo();
            // Ids only need to differ from the saved ones, which the delete button finds by id.
            info.id = TemplateXmlUtils.GetAdInfoList().Select(item => item.id).DefaultIfEmpty(0).Max() + 1;
            info.name = textBoxName.Text;
            info.topChar = Program.topChar;
            info.isTopChar = checkBoxTopChar.Checked;
            info.isOrder = checkBoxOrder.Checked;
            // This is the same list object as Program.adDataList, not a copy.
            info.adDatas = Program.adDataList;
            try
            {
                if (File.Exists(TemplateXmlUtils.basePath))
                {
                    TemplateXmlUtils.AddAdXml(info);
                }
                else
                {
                    TemplateXmlUtils.CreateAdXml(info);
                }
            }
            catch (Exception ex)
            {
                // The ads stay on the screen, so the user can save them again.
                MessageBox.Show(LanguageHelper.getStr("saveFailed.Msg", typeof(Form1)) + Environment.NewLine + ex.Message,
                    LanguageHelper.getStr("prompt.Msg", typeof(Form1)));
            }
            // This also runs after a failed save.
            templateControl1.refeshDisplay();
        }

        /// <summary>
        /// The texts come from Form1's resources through LanguageHelper, and the Names let
        /// Controls.Find locate the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = new MetroLabel();
            this.textBoxName = new TextBox();
            this.labelTopChar = new MetroLabel();
            this.textBoxTopChar = new TextBox();
            this.checkBoxTopChar = new CheckBox();
            this.checkBoxOrder = new CheckBox();
            this.labelAds = new MetroLabel();
            this.textBoxAds = new TextBox();
            this.buttonSave = new Button();
            this.templateControl1 = new TemplateControl();
            this.SuspendLayout();
            this.labelName.Location = new Point(10, 10);
            this.labelName.Size = new Size(320, 25);
            this.labelName.Text = LanguageHelper.getStr("templateName.Text", typeof(Form1));
            this.textBoxName.Location = new Point(10, 35);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(320, 25);
            this.labelTopChar.Location = new Point(10, 70);
            this.labelTopChar.Size = new Size(320, 25);
            this.labelTopChar.Text = LanguageHelper.getStr("topChar.Text", typeof(Form1));
            this.textBoxTopChar.Location = new Point(10, 95);
            this.textBoxTopChar.Name = "textBoxTopChar";
            this.textBoxTopChar.Size = new Size(80, 25);
            this.checkBoxTopChar.Location = new Point(110, 95);
            this.checkBoxTopChar.Name = "checkBoxTopChar";
            this.checkBoxTopChar.Size = new Size(100, 25);
            this.checkBoxTopChar.Text = LanguageHelper.getStr("isTopChar.Text", typeof(Form1));
            this.checkBoxOrder.Location = new Point(220, 95);
            this.checkBoxOrder.Name = "checkBoxOrder";
            this.checkBoxOrder.Size = new Size(110, 25);
            this.checkBoxOrder.Text = LanguageHelper.getStr("isOrder.Text", typeof(Form1));
            this.labelAds.Location = new Point(10, 130);
            this.labelAds.Size = new Size(320, 25);
            this.labelAds.Text = LanguageHelper.getStr("ads.Text", typeof(Form1));
            this.textBoxAds.AcceptsReturn = true;
            this.textBoxAds.Location = new Point(10, 155);
            this.textBoxAds.Multiline = true;
            this.textBoxAds.Name = "textBoxAds";
            this.textBoxAds.ScrollBars = ScrollBars.Vertical;
            this.textBoxAds.Size = new Size(320, 330);
            this.buttonSave.Location = new Point(10, 500);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(320, 30);
            this.buttonSave.Text = LanguageHelper.getStr("save.Text", typeof(Form1));
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.templateControl1.Location = new Point(350, 10);
            this.templateControl1.Name = "templateControl1";
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1136, 561);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelTopChar);
            this.Controls.Add(this.textBoxTopChar);
            this.Controls.Add(this.checkBoxTopChar);
            this.Controls.Add(this.checkBoxOrder);
            this.Controls.Add(this.labelAds);
            this.Controls.Add(this.textBoxAds);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.templateControl1);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Name = "Form1";
            this.Text = "ObriMex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
