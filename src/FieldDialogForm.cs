using System.Drawing;
using System.Windows.Forms;

namespace DorraBex
{
    /// <summary>
    /// The small dialogs built in code: captioned rows filling the window over a right-aligned
    /// button row, styled as AboutForm is. The first button added sits at the right.
    /// </summary>
    internal class FieldDialogForm : Form
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel();
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

        protected FieldDialogForm(string title, Size clientSize)
        {
            layout.ColumnCount = 2;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Dock = DockStyle.Fill;
            layout.Padding = new Padding(12, 12, 12, 0);

            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Height = 44;
            buttonPanel.Padding = new Padding(12, 4, 12, 8);
            buttonPanel.WrapContents = false;

            // The fill layout is added first, so the bottom row docks before it takes the rest.
            Controls.Add(layout);
            Controls.Add(buttonPanel);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = clientSize;
            Font = new Font("Segoe UI", 9F);
            ForeColor = SystemColors.ControlText;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
        }

        /// <summary>
        /// A caption of null lets the control span both columns. A height of 0 gives the row the
        /// space left over.
        /// </summary>
        protected T AddRow<T>(string caption, T control, float height) where T : Control
        {
            int row = layout.RowCount++;
            layout.RowStyles.Add(height > 0 ? new RowStyle(SizeType.Absolute, height) : new RowStyle(SizeType.Percent, 100F));
            control.Dock = DockStyle.Fill;
            if (caption == null)
            {
                layout.Controls.Add(control, 0, row);
                layout.SetColumnSpan(control, 2);
            }
            else
            {
                layout.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(0, 6, 10, 0) }, 0, row);
                layout.Controls.Add(control, 1, row);
            }

            return control;
        }

        /// <summary>A read-only grid of whole-row selection filling the space left, with the columns named.</summary>
        protected DataGridView AddGrid(params string[] columnHeaders)
        {
            DataGridView grid = AddRow(null, new DataGridView(), 0F);
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.MultiSelect = false;
            grid.ReadOnly = true;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (string header in columnHeaders)
            {
                grid.Columns.Add(header, header);
            }

            return grid;
        }

        protected Button AddButton(string text, DialogResult result)
        {
            Button button = new Button();
            button.DialogResult = result;
            button.FlatStyle = FlatStyle.System;
            button.Margin = new Padding(8, 0, 0, 0);
            button.AutoSize = true;
            button.MinimumSize = new Size(82, 28);
            button.Text = text;
            buttonPanel.Controls.Add(button);
            return button;
        }
    }
}
