// Stand-in for CodeArchitects.VB6Library (not served by any registry): the VB6 form and controls
// that the program uses, with only the members it calls, each doing its work on Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CodeArchitects.VB6Library
{
    public class VB6Form : Form
    {
        internal readonly List<VB6Line> Lines = new List<VB6Line>();

        public bool ObjectIsInitializing { get; set; }
        public string Caption { get => Text; set => Text = value; }
        public bool MaxButton { get => MaximizeBox; set => MaximizeBox = value; }
        public bool MinButton { get => MinimizeBox; set => MinimizeBox = value; }

        // vbFixedDouble, the only style in use, is a fixed dialog frame.
        public VBRUN.FormBorderStyleConstants BorderStyle { set => FormBorderStyle = FormBorderStyle.FixedDialog; }

        // vbStartUpOwner: centred on the owner, on the screen when there is none.
        public VBRUN.StartUpPositionConstants StartUpPosition { set => StartPosition = FormStartPosition.CenterParent; }

        public new event Action Load;

        protected virtual void InitializeComponents() { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (StartPosition == FormStartPosition.CenterParent && Owner == null)
                CenterToScreen();
            Load?.Invoke();
        }

        // The form draws its lines, whose coordinates are in twips.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float x = e.Graphics.DpiX / 1440, y = e.Graphics.DpiY / 1440;
            foreach (var line in Lines)
                using (var pen = new Pen(line.BorderColor, line.BorderWidth))
                    e.Graphics.DrawLine(pen, line.X1 * x, line.Y1 * y, line.X2 * x, line.Y2 * y);
        }
    }

    public class VB6CommandButton : Button
    {
        public string Caption { get => Text; set => Text = value; }
        public new event Action Click;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Click?.Invoke();
        }
    }

    public class VB6Label : Label
    {
        public string Caption { get => Text; set => Text = value; }
    }

    public class VB6PictureBox : PictureBox
    {
        public Image Picture { get => Image; set => Image = value; }
        public float ScaleHeight { get; set; }
        public float ScaleWidth { get; set; }
        public VBRUN.ScaleModeConstants ScaleMode { get; set; }
        public new bool AutoSize
        {
            get => SizeMode == PictureBoxSizeMode.AutoSize;
            set => SizeMode = value ? PictureBoxSizeMode.AutoSize : PictureBoxSizeMode.Normal;
        }
    }

    public class VB6Component
    {
        public string Name { get; set; }
        public VB6Form ParentForm { get; set; }
    }

    // A lightweight control is no window: its form draws it.
    public class VB6LightweightControl : VB6Component
    {
        public Color BorderColor { get; set; } = Color.Black;
        // Solid and inside solid, the styles in use, draw the same on a line.
        public VBRUN.BorderStyleConstants BorderStyle { get; set; }
        public short BorderWidth { get; set; } = 1;
    }

    public class VB6Line : VB6LightweightControl, ISupportInitialize
    {
        public float X1 { get; set; }
        public float X2 { get; set; }
        public float Y1 { get; set; }
        public float Y2 { get; set; }

        public void BeginInit() { }
        // Once set up, the line is drawn by its form. Controls are set up topmost first,
        // so each line goes under those before it.
        public void EndInit() => ParentForm.Lines.Insert(0, this);
    }

    public class VB6ControlArray<T> : ReadOnlyCollection<T>
    {
        public VB6ControlArray(T[] controls) : base(controls) { }
    }
}
