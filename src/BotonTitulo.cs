/*
 * A small diamond-shaped button drawn entirely in code. The constructor flag chooses between an X
 * icon and a horizontal bar, and also which hover colour the diamond uses. Entering and leaving
 * with the mouse flips _encima and repaints, so hover is the only state that changes after
 * construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SydaVel;

// Botón de marco: rombo gótico con el icono dibujado a mano.
internal sealed class BotonTitulo : Control
{
	private readonly bool _cerrar;
	private bool _encima;

	public BotonTitulo(bool cerrar)
	{
		_cerrar = cerrar;
		Cursor = Cursors.Hand;
		SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.Selectable, false);   // nunca se lleva el foco ni el estilo por defecto
		BackColor = Color.Transparent;
	}
	protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); _encima = true; Invalidate(); }
	protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); _encima = false; Invalidate(); }

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		Estilo.Calidad(g);
		var c = new PointF(Width / 2f, Height / 2f);
		// The diamond's half-diagonal comes from the width alone, with 2 px kept clear so the 1.5
		// px outline is not cut. A 24 px wide button gives r = 10.
		float r = Width / 2f - 2;
		using (var diamante = new GraphicsPath())
		{
			diamante.AddPolygon(new[] { new PointF(c.X, c.Y - r), new PointF(c.X + r, c.Y), new PointF(c.X, c.Y + r), new PointF(c.X - r, c.Y) });
			// On hover, the X variant turns bright red and the other variant greyish; without
			// hover both use the same dark tint. The tint fades to near black at the bottom.
			Color tinte = _encima
				? (_cerrar ? Color.FromArgb(230, 30, 40) : Color.FromArgb(110, 80, 84))
				: Color.FromArgb(60, 30, 33);
			using (var fondo = new LinearGradientBrush(new RectangleF(0, 0, Width, Height), tinte, Color.FromArgb(14, 6, 7), LinearGradientMode.Vertical))
			using (var metal = new LinearGradientBrush(new RectangleF(0, 0, Width, Height), Estilo.MetalClaro, Estilo.MetalOscuro, LinearGradientMode.Vertical))
			using (var filo = new Pen(metal, 1.5f))
			{
				g.FillPath(fondo, diamante);
				g.DrawPath(filo, diamante);
			}
		}
		using (var trazo = new Pen(Estilo.Texto, 1.8f) { StartCap = LineCap.Round, EndCap = LineCap.Round })
		{
			if (_cerrar)
			{
				// The X arms run 4 px from the centre in each diagonal. The other icon is a 10 px
				// line sitting 1 px below the centre.
				g.DrawLine(trazo, c.X - 4, c.Y - 4, c.X + 4, c.Y + 4);
				g.DrawLine(trazo, c.X + 4, c.Y - 4, c.X - 4, c.Y + 4);
			}
			else g.DrawLine(trazo, c.X - 5, c.Y + 1, c.X + 5, c.Y + 1);
		}
	}
}
