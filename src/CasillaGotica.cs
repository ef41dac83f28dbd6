/*
 * Gothic-styled option controls. CasillaGotica keeps CheckBox's checking behaviour but paints
 * everything itself: a dark diamond at x = 10, a gem inside when Checked, the text from x = 24,
 * and a dotted focus box around the text. ListaGotica.Aplicar switches a ComboBox to fixed-height
 * owner drawing and hooks a DrawItem handler that paints each row with a dark or red background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SydaVel;

internal sealed class CasillaGotica : CheckBox
{
	public CasillaGotica()
	{
		SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor |
			ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		BackColor = Color.Transparent;
		Cursor = Cursors.Hand;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		Estilo.Calidad(g);
		// Clearing happens only for a fully opaque BackColor. With the default transparent colour
		// the parent's background is left showing.
		if (BackColor.A == 255) g.Clear(BackColor);
		// Aspa pequeña estilo hechizo, dibujada a mano; sin caja blanca detrás.
		var aspa = new PointF(10, Height / 2f);
		using (var diamante = new GraphicsPath())
		{
			diamante.AddPolygon(new[]
			{
				new PointF(aspa.X, aspa.Y - 8),
				new PointF(aspa.X + 8, aspa.Y),
				new PointF(aspa.X, aspa.Y + 8),
				new PointF(aspa.X - 8, aspa.Y)
			});
			using (var negro = new SolidBrush(Color.FromArgb(8, 3, 4)))
			using (var metal = new LinearGradientBrush(new RectangleF(aspa.X - 8, aspa.Y - 8, 16, 16), Estilo.MetalClaro, Estilo.MetalOscuro, LinearGradientMode.Vertical))
			using (var filo = new Pen(metal, 1.5f))
			{
				g.FillPath(negro, diamante);
				g.DrawPath(filo, diamante);
			}
		}
		if (Checked)
			Estilo.Gema(g, aspa, 4.5f);
		// texto
		using (var pincel = new SolidBrush(Enabled ? Estilo.Texto : Estilo.TextoSuave))
		using (var formato = new StringFormat { LineAlignment = StringAlignment.Center })
			g.DrawString(Text, Font, pincel, new RectangleF(24, 0, Width - 24, Height), formato);
		// The dotted box follows the text area from x = 22, and it appears only when the control
		// has focus and Windows asks for focus cues.
		if (Focused && ShowFocusCues)
			using (var pluma = new Pen(Color.FromArgb(90, 255, 60, 60), 1f) { DashStyle = DashStyle.Dot })
				g.DrawRectangle(pluma, 22, 2, Width - 24, Height - 5);
	}
}

internal static class ListaGotica
{
	// Deja una lista desplegable en penumbra con letras claras.
	public static void Aplicar(ComboBox lista)
	{
		lista.FlatStyle = FlatStyle.Flat;
		lista.BackColor = Color.FromArgb(30, 15, 17);
		lista.ForeColor = Estilo.Texto;
		// Fija el alto de la fila y dibuja cada elemento a mano.
		lista.DrawMode = DrawMode.OwnerDrawFixed;
		lista.ItemHeight = 20;
		// The handler captures lista and reads its items and font at draw time, so items added
		// later are drawn the same way.
		lista.DrawItem += (s, e) =>
		{
			// Index is −1 when there is no item to draw, for example with an empty list.
			if (e.Index < 0) return;
			// Only rows in the open dropdown get the red highlight. The edit part of the closed
			// box keeps the dark background even when selected.
			bool marcado = (e.State & DrawItemState.Selected) != 0 && (e.State & DrawItemState.ComboBoxEdit) == 0;
			using (var fondo = new SolidBrush(marcado ? Color.FromArgb(130, 12, 20) : Color.FromArgb(30, 15, 17)))
				e.Graphics.FillRectangle(fondo, e.Bounds);
			TextRenderer.DrawText(e.Graphics, lista.GetItemText(lista.Items[e.Index]),
				lista.Font,
				new Rectangle(e.Bounds.X + 4, e.Bounds.Y, e.Bounds.Width - 4, e.Bounds.Height),
				Estilo.Texto,
				TextFormatFlags.VerticalCenter);
		};
	}
}
