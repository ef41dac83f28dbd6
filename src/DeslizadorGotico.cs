/*
 * A horizontal slider control. Canal is the single geometry used both for mapping a mouse x to a
 * value and for painting the groove, the ticks and the thumb, so clicks land where the thumb is
 * drawn. Every change from mouse or keyboard goes through the Value setter, which clamps to
 * [Minimum, Maximum] and repaints. ValueChanged is raised only when the stored value differs.
 * Mouse down takes focus and starts a drag, mouse move follows it while the flag is set, and mouse
 * up ends it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SydaVel;

internal sealed class DeslizadorGotico : Control
{
	private int _valor;
	private bool _arrastrando;

	public DeslizadorGotico()
	{
		SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable |
			ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
			ControlStyles.OptimizedDoubleBuffer, true);
		BackColor = Color.Transparent;
		Cursor = Cursors.Hand;
		TabStop = true;
	}

	public event EventHandler ValueChanged;
	public int Minimum { get; set; }
	public int Maximum { get; set; } = 10;
	public int TickFrequency { get; set; } = 1;
	public int SmallChange { get; set; } = 1;
	public int LargeChange { get; set; } = 5;
	public int Value
	{
		get => _valor;
		set
		{
			int v = Math.Max(Minimum, Math.Min(Maximum, value));
			if (v != _valor) { _valor = v; Invalidate(); ValueChanged?.Invoke(this, EventArgs.Empty); }
		}
	}

	/// <summary>
	/// The groove leaves 10 px on each side and is 8 px tall, centred vertically. A 220 px wide
	/// control gives Left 10 and Width 200.
	/// </summary>
	private RectangleF Canal => new RectangleF(10, Height / 2f - 4, Width - 20, 8);

	private void Mover(int x)
	{
		RectangleF c = Canal;
		// x is turned into a 0–1 position, clamped so that points beyond the groove give the end
		// values. With the 200 px groove above, Minimum 0 and Maximum 10, x = 110 gives t = 0.5
		// and Value 5. Math.Round rounds halves to even, so t·10 = 2.5 becomes 2.
		float t = Math.Max(0f, Math.Min(1f, (x - c.Left) / c.Width));
		Value = Minimum + (int)Math.Round(t * (Maximum - Minimum));
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// Taking focus here lets the arrow keys work right after a click, and it also shows the
		// focus halo.
		Focus();
		_arrastrando = true;
		Mover(e.X);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (_arrastrando) Mover(e.X);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		_arrastrando = false;
	}

	// Las flechas laterales llegan al control en vez de mover el foco.
	protected override bool IsInputKey(Keys keyData)
	{
		// Only Left and Right are declared as input keys, so they reach OnKeyDown instead of
		// moving focus to another control.
		switch (keyData)
		{
			case Keys.Left:
			case Keys.Right:
				return true;
		}
		return base.IsInputKey(keyData);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		// Left and Down lower the value by SmallChange, and Right and Up raise it. Keys.Next
		// (PageDown) and Prior (PageUp) move by LargeChange. The setter stops any overshoot at the
		// bounds.
		if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down) Value -= SmallChange;
		else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up) Value += SmallChange;
		else if (e.KeyCode == Keys.Next) Value -= LargeChange;
		else if (e.KeyCode == Keys.Prior) Value += LargeChange;
	}

	/// <summary>
	/// Repainting on focus changes adds or removes the red halo around the thumb.
	/// </summary>
	protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
	protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		Estilo.Calidad(g);
		RectangleF c = Canal;
		// The fraction is taken over the range Minimum to Maximum. An empty or inverted range
		// gives 0, which puts the thumb at the groove's left end and avoids a division by zero.
		float frac = Maximum > Minimum ? (float)(_valor - Minimum) / (Maximum - Minimum) : 0f;
		using (var ranura = Estilo.Filo(c, 4f))
		{
			using (var hueco = new SolidBrush(Color.FromArgb(6, 2, 3)))
				g.FillPath(hueco, ranura);
			var sg = g.Save();
			// Clipping to the rounded groove lets the plain fill rectangle follow its rounded
			// ends.
			g.SetClip(ranura);
			using (var relleno = new LinearGradientBrush(c, Color.FromArgb(240, 50, 50), Color.FromArgb(90, 0, 8), LinearGradientMode.Vertical))
				g.FillRectangle(relleno, c.X, c.Y, c.Width * frac, c.Height);
			g.Restore(sg);
			using (var metal = new LinearGradientBrush(RectangleF.Inflate(c, 1f, 1f), Color.FromArgb(150, 138, 138), Color.FromArgb(40, 30, 32), LinearGradientMode.Vertical))
			using (var marco = new Pen(metal, 1.2f))
				g.DrawPath(marco, ranura);
		}
		// marcas de tick
		if (TickFrequency > 0 && Maximum > Minimum)
			using (var tick = new Pen(Color.FromArgb(110, 150, 120, 120), 1f))
				for (int v = Minimum; v <= Maximum; v += TickFrequency)
				{
					float x = c.Left + c.Width * (v - Minimum) / (Maximum - Minimum);
					g.DrawLine(tick, x, c.Bottom + 4, x, c.Bottom + 7);
				}
		// zafiro puntiagudo
		var centro = new PointF(c.Left + c.Width * frac, c.Top + c.Height / 2f);
		using (var diamante = new GraphicsPath())
		{
			diamante.AddPolygon(new[]
			{
				new PointF(centro.X, centro.Y - 10),
				new PointF(centro.X + 7, centro.Y),
				new PointF(centro.X, centro.Y + 10),
				new PointF(centro.X - 7, centro.Y)
			});
			// The wide halo is drawn before the thumb, so only its outer part shows around the
			// metal.
			if (Focused)
				using (var halo = new Pen(Color.FromArgb(70, 255, 40, 40), 5f))
					g.DrawPath(halo, diamante);
			using (var metal = new LinearGradientBrush(new RectangleF(centro.X - 7, centro.Y - 10, 14, 20), Estilo.MetalClaro, Estilo.MetalOscuro, LinearGradientMode.Vertical))
			using (var filo = new Pen(Color.Black, 1f))
			{
				g.FillPath(metal, diamante);
				g.DrawPath(filo, diamante);
			}
		}
		Estilo.Gema(g, centro, 3f);
	}
}
