/*
 * Shows the saved templates as a scrollable two-column grid of bordered panels, each holding the
 * template name, a delete button and one row per ad entry with clock and Wi-Fi icons.
 * createShowList rebuilds the whole grid from TemplateXmlUtils.GetAdInfoList, and fillPanelAdd
 * fills each panel using getPreAd for the row prefixes. Clicking any part of a panel asks for
 * confirmation, then puts that template's entries and top character into Program's static fields
 * and calls the parent Form1's showTemplate. Each delete button carries the template id in its
 * Name, which DeleteTile_Click passes to TemplateXmlUtils.deleteAdInfo before rebuilding the grid.
 */
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Obrimex
{
    public class TemplateControl : MetroUserControl
    {
        /// <summary>
        /// InitializeComponent here never creates this, so Dispose only disposes it when it is
        /// non-null.
        /// </summary>
        private IContainer components;

        public TemplateControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Labels and picture boxes take the name of their parent panel, and a panel uses its own
        /// name, so every click leads back to a "panelN" name.
        /// </summary>
        private void Panel_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(LanguageHelper.getStr("cover.Msg", typeof(Form1)), LanguageHelper.getStr("prompt.Msg", typeof(Form1)), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (DialogResult.Yes != dr)
            {
                return;
            }
            string name = "";
            if (typeof(MetroLabel).Equals(sender.GetType()))
            {
                name = ((MetroLabel)sender).Parent.Name;
            }else if (typeof(MetroPanel).Equals(sender.GetType()))
            {
                name = ((MetroPanel)sender).Name;
            }else if (typeof(PictureBox).Equals(sender.GetType()))
            {
                name = ((PictureBox)sender).Parent.Name;
            }
            
            // "panel" is five characters long, so Substring(5) leaves the index, e.g. "panel12"
            // gives 12.
            int index = int.Parse(name.Substring(5));
            // The list is read again here, so the index only matches if the stored order has not
            // changed since the last rebuild.
            AdInfo info = TemplateXmlUtils.GetAdInfoList().ElementAt(index);
            // Both static fields are set before showTemplate is called with the template's two
            // flags.
            Program.adDataList = info.adDatas;
            Program.topChar = info.topChar;

            ((Form1)ParentForm).showTemplate(info.isTopChar,info.isOrder);
        }

        /// <summary>
        /// 获取前置字母
        /// </summary>
        private string getPreAd(string topChar,int rowIndex,bool isNeedTopChar,bool isOrder,bool isOverTen)
        {
            // Starts with topChar if requested, then adds the 1-based row number; e.g. topChar "A"
            // with rowIndex 2 and both flags gives "A03" when isOverTen and "A3" otherwise, and
            // with neither flag the prefix is empty.
            string result = "";
            if (isNeedTopChar) {
                result += topChar;
            }
            if (isOrder) {
                if (isOverTen)
                {
                    // D2 pads 1 to 9 to "01" to "09" so they line up with two-digit numbers; 100
                    // and above still print in full.
                    result += string.Format("{0:D2}",(rowIndex+1));
                }
                else
                {
                    result += (rowIndex + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// The grid is first built when the control loads, not in the constructor.
        /// </summary>
        private void TemplateControl_Load(object sender, EventArgs e)
        {
            createShowList();
        }

        private void createShowList()
        {
            // The whole list is rebuilt on load, after a delete and on refresh. The old controls
            // are disposed, so their window handles are released.
            List<Control> oldControls = Controls.Cast<Control>().ToList();
            Controls.Clear();
            oldControls.ForEach(control => control.Dispose());
            List<AdInfo> infos = TemplateXmlUtils.GetAdInfoList();
            // With no templates, a single centred message label is shown in place of the grid.
            if (infos.Count == 0)
            {
                Font fontPhrase = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                MetroLabel labelPhrase = new MetroLabel();
                labelPhrase.Location = new Point(200, 300);
                labelPhrase.Size = new Size(400, 30);
                labelPhrase.Font = fontPhrase;
                labelPhrase.Text = LanguageHelper.getStr("noTemplate.Text", typeof(Form1));
                labelPhrase.TextAlign = ContentAlignment.MiddleCenter;
                Controls.Add(labelPhrase);
            }
            if (infos.Count > 0)
            {
                int index = 0;
                //定义宽度
                int width = 330;
                // This starting value is always overwritten before use: each panel is 25 pixels
                // per row plus two rows for the header.
                int height = 500;

                int lablerHeight = 25;

                // Panels go two per row, at x 10 and x 350, each 330 pixels wide.
                int startX = 0, startY = 20;
                while (index < infos.Count)
                {
                    MetroPanel panelRight = null;
                    //left
                    AdInfo info = infos.ElementAt(index);
                    MetroPanel panel = new MetroPanel();
                    height = lablerHeight * (info.adDatas.Count + 2);
                    panel.Location = new Point(startX + 10, startY + 10);
                    fillPanelAdd(width,lablerHeight,info,panel);
                    // The name holds the list index that Panel_Click parses back.
                    panel.Name = "panel" + index;

                    index++;
                    if (index < infos.Count)
                    {
                        //right
                        panelRight = new MetroPanel();
                        info = infos.ElementAt(index);
                        // Both panels in a row share the taller height; e.g. 3 and 5 entries give
                        // 125 and 175, so both become 175.
                        height = Math.Max(height, lablerHeight * (info.adDatas.Count + 2));
                        panelRight.Location = new Point(startX + 10 + (width + 10), startY + 10);
                        panelRight.Name = "panel" + index;
                        fillPanelAdd(width, lablerHeight, info, panelRight);
                        index++;
                    }
                    //单行高度
                    if (panelRight != null)
                    {
                        // Paired rows get 10 pixels of margin. With the 175 example the row is 185
                        // high and the next row starts at startY 215, with its panels at y 225.
                        height = height + 10;
                        panel.Size = new Size(width, height);
                        panelRight.Size = new Size(width, height);
                        Controls.Add(panel);
                        Controls.Add(panelRight);
                        startY = startY + height + 10;
                        height = 0;
                    }
                    else
                    {
                        // A lone panel is always the last one, so startY does not need to move on.
                        panel.Size = new Size(width, height);
                        Controls.Add(panel);
                    }
                }
            }
        }

        /// <summary>
        /// The header uses two label heights: the name label is centred at x 60, and the delete
        /// button sits in its right 60 pixels.
        /// </summary>
        private void fillPanelAdd(int width,int lablerHeight,AdInfo info,MetroPanel panel)
        {
            Font fontAdinfo = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            panel.BorderStyle = BorderStyle.FixedSingle;
            MetroLabel labelName = new MetroLabel();
            labelName.Location = new Point(60, 0);
            labelName.Size = new Size(width - 120, lablerHeight * 2);
            labelName.Text = info.name;
            labelName.ForeColor = Color.Green;

            labelName.Font = fontAdinfo;
            labelName.TextAlign = ContentAlignment.MiddleCenter;

            labelName.Click += new EventHandler(Panel_Click);

            Button buttonDelete = new Button();
            buttonDelete.BackgroundImage = Properties.Resources.blue;
            buttonDelete.BackgroundImageLayout = ImageLayout.Stretch;
            buttonDelete.FlatAppearance.BorderSize = 0;
            buttonDelete.FlatStyle = FlatStyle.Flat;
            buttonDelete.Location = new Point(width - 60, lablerHeight / 2);
            buttonDelete.Size = new Size(55, lablerHeight);
            buttonDelete.Text = LanguageHelper.getStr("template.delete", typeof(Form1));
            buttonDelete.Click += new EventHandler(DeleteTile_Click);
            // The template id goes into the button's Name so DeleteTile_Click can read it back.
            buttonDelete.Name = "" + info.id;
            buttonDelete.TextAlign = ContentAlignment.MiddleCenter;
            buttonDelete.Font = fontAdinfo;

            panel.Controls.Add(labelName);
            panel.Controls.Add(buttonDelete);

            panel.Click += new EventHandler(Panel_Click);
            int subIndex = 1;
            // Computed once per template so every row is padded the same way.
            bool isOverTen= info.adDatas.Count >= 10;
            foreach (AdData item in info.adDatas)
            {
                MetroLabel labelTips = new MetroLabel();
                // subIndex - 1 is 0 for the first entry, so numbering starts at 1.
                labelTips.Text = getPreAd(info.topChar, subIndex - 1, info.isTopChar, info.isOrder, isOverTen) + item.adContent;
                // The pre-increment places entry k (counting from 0) at y (k + 2) * 25, just under
                // the 50-pixel header. The last row ends at the panel's height of (count + 2) *
                // 25.
                labelTips.Location = new Point(0, ++subIndex * lablerHeight);
                labelTips.Size = new Size(width-60, lablerHeight);
                labelTips.Font = fontAdinfo;
                PictureBox pb = new PictureBox();
                pb.Image = Properties.Resources.icon_clock;

                //设置控件位置，注意是相对于父容器的左上角计算的
                pb.Location = new Point(width - 40, subIndex * lablerHeight);
                //设置控件大小
                pb.Size = new Size(20, lablerHeight);
               
                PictureBox pb0 = new PictureBox();
                // The two 20-pixel icons fill the right 40 pixels beside the text label, which is
                // width - 60 wide.
                pb0.Image = Properties.Resources.WIFI__2_;

                //设置控件位置，注意是相对于父容器的左上角计算的
                pb0.Location = new Point(width - 20, subIndex * lablerHeight);
                //设置控件大小
                pb0.Size = new Size(20, lablerHeight);

                //将控件添加到面板中显示

                panel.Controls.Add(labelTips);
                panel.Controls.Add(pb);
                panel.Controls.Add(pb0);
                // Every part of the row sends its clicks to Panel_Click, which resolves the panel
                // through Parent.
                pb.Click += new EventHandler(Panel_Click);
                pb0.Click += new EventHandler(Panel_Click);
                labelTips.Click += new EventHandler(Panel_Click);

            }
        }

        private void DeleteTile_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(LanguageHelper.getStr("deleteConfirm.Msg", typeof(Form1)), LanguageHelper.getStr("prompt.Msg", typeof(Form1)), MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                string id = ((Button)sender).Name;

                // After the deletion the grid is rebuilt, so panel names are renumbered to match
                // the new list order.
                if (!string.IsNullOrEmpty(id))
                {
                    TemplateXmlUtils.deleteAdInfo(id);
                    createShowList();
                }
            }
        }

        /// <summary>
        /// Lets other code rebuild the grid after the stored templates change.
        /// </summary>
        public void refeshDisplay()
        {
            createShowList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "TemplateControl";
            this.Size = new Size(776, 541);
            this.Load += new EventHandler(this.TemplateControl_Load);
            this.ResumeLayout(false);
        }
    }
}
