using System;
using System.Windows.Forms;

using Eleven.Common;

namespace ControlsV5.Filters
{
    public class FiltersPanel : UserControl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        public FilterMain FilterMain;
        private System.Windows.Forms.Panel panel1;
        public SearchControl searchControl;
        public DateFilterControl DateFilterControl;
        public ContactFilter   contactFilter;

        public FiltersPanel()
        {
            InitializeComponent();
            FilterMain.checkBoxDate   .CheckedChanged += checkBoxDate_CheckedChanged;
            FilterMain.checkBoxContact.CheckedChanged += checkBoxContact_CheckedChanged;

            DateFilterControl.HideClick += DateFilterControl_HideClick;
            contactFilter.HideClick += ContactFilter_HideClick;
            CalcHeight();
        }

        public void ClearSearch()
        {
            searchControl.SearchText = String.Empty;
        }

        private void ContactFilter_HideClick(object sender, EventArgs e)
        {
            FilterMain.checkBoxContact.Checked = false;
        }

        private void DateFilterControl_HideClick(object sender, EventArgs e)
        {
            FilterMain.checkBoxDate.Checked = false;
        }

        void CalcHeight()
        {
            var height = FilterMain.Height + panel1.Height + searchControl.Height ;

            if(contactFilter.Visible) 
                height += contactFilter.Height;

            if(DateFilterControl.Visible) 
                height += DateFilterControl.Height;
            height += 6;

            Height=height;
        }

        void checkBoxContact_CheckedChanged(object sender, EventArgs e)
        {
            SuspendLayout();

            if (FilterMain.checkBoxContact.Checked) 
                contactFilter.Visible = true;

            else
            {
                contactFilter.Visible = false;
                contactFilter.Reset();
            }

          CalcHeight();
          ResumeLayout();
        }

        void checkBoxDate_CheckedChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            if (FilterMain.checkBoxDate.Checked) 
                DateFilterControl.Visible = true;

            else
            {
                DateFilterControl.Visible = false;
                DateFilterControl.BtnClose_Click(sender,e);
            }
            CalcHeight();
            ResumeLayout();
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            this.contactFilter = new ControlsV5.ContactFilter();
            this.DateFilterControl = new ControlsV5.DateFilterControl();
            this.FilterMain = new ControlsV5.FilterMain();
            this.searchControl = new ControlsV5.SearchControl();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 254);
            this.panel1.Name = Utils.DecryptString(@"3\DYw1-uGgssj57p1162" );
            this.panel1.Size = new System.Drawing.Size(300, 10);
            this.panel1.TabIndex = 4;
            // 
            // contactFilter
            // 
            this.contactFilter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.contactFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.contactFilter.Location = new System.Drawing.Point(3, 5);
            this.contactFilter.Name = Utils.DecryptString(@"CRnKFaaSkEeebbpaiUcp0Z" );
            this.contactFilter.Size = new System.Drawing.Size(300, 82);
            this.contactFilter.TabIndex = 2;
            this.contactFilter.Visible = false;
            // 
            // DateFilterControl
            // 
            this.DateFilterControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.DateFilterControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DateFilterControl.EndDate = new System.DateTime(((long)(0)));
            this.DateFilterControl.Location = new System.Drawing.Point(3, 87);
            this.DateFilterControl.Name = Utils.DecryptString(@"CRwA3mUENjZT5JvefAh1aMd2I" );
            this.DateFilterControl.Size = new System.Drawing.Size(300, 82);
            this.DateFilterControl.StartDate = new System.DateTime(((long)(0)));
            this.DateFilterControl.TabIndex = 1;
            this.DateFilterControl.Visible = false;
            // 
            // FilterMain
            // 
            this.FilterMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.FilterMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FilterMain.Location = new System.Drawing.Point(3, 169);
            this.FilterMain.Name = Utils.DecryptString(@"4k054szzfS1xxrIh1o6a" );
            this.FilterMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.FilterMain.Size = new System.Drawing.Size(300, 85);
            this.FilterMain.TabIndex = 0;
            // 
            // searchControl
            // 
            this.searchControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchControl.Location = new System.Drawing.Point(3, 264);
            this.searchControl.Name = Utils.DecryptString(@"cOp1fP3eE8m07qVUgW9i" );
            this.searchControl.SearchText = "";
            this.searchControl.Size = new System.Drawing.Size(300, 32);
            this.searchControl.TabIndex = 3;
            // 
            // FiltersPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.contactFilter);
            this.Controls.Add(this.DateFilterControl);
            this.Controls.Add(this.FilterMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.searchControl);
            this.DoubleBuffered = true;
            this.Name = Utils.DecryptString(@"1APIiY19zWtj7uqb8PjuL" );
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(306, 299);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
