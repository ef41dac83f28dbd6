/*
 * A progress bar control that shows Value as a share of Maximum, painted in one of three ways
 * picked in OnPaint. If ImagenMarco is set, the frame image is cut into five slices laid across
 * the width. If both ImagenVacia and ImagenLlena are set, the full image is clipped over the empty
 * one. Otherwise the bar is drawn entirely in code, with a rounded rail, a blood gradient, a glow
 * and gems. All three ways use the same fraction, _valor / Maximum. The Value setter keeps that
 * fraction in range and repaints only when the value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Drawing2D = System.Drawing.Drawing2D;

namespace SydaVel;

// Barra de progreso con aspecto de vidrio de sangre: hueco interior casi negro y
// velo de sangre vertical.
internal sealed class BarraGotica : Control
{
	private int _valor;
	public int Maximum { get; set; } = 100;

	public BarraGotica()
	{
		SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
			ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		BackColor = Color.Transparent;
	}

	[DefaultValue(null)]
	public Image ImagenVacia { get; set; }
	[DefaultValue(null)]
	public Image ImagenLlena { get; set; }
	[DefaultValue(null)]
	public Image ImagenMarco { get; set; }

	// Marco del skinner: los extremos y las puntas van fijos; los tramos entre
	// ellos se estiran. Así cabe en cualquier ancho.
	private void PintarConMarco(Graphics g)
	{
		Image img = ImagenMarco;
		// The frame is scaled to the control's height, and all source widths are multiplied by
		// this factor. For example, a 80 px tall image in a 40 px control gives 0.5, so fijo = 60
		// and puntas = 78.
		float escala = Height / (float)img.Height;
		float fijo = 120f * escala;        // extremo que no se estira, sin contar las puntas
		float puntas = 156f * escala;      // puntas de la cadena
		// The dark well is inset by 0.42·fijo on each side and covers the band from 27% to 73% of
		// the height, so the frame's ends overlap its edges.
		var interior = new RectangleF(fijo * 0.42f, Height * 0.27f, Width - fijo * 0.84f, Height * 0.46f);
		using (var hueco = new SolidBrush(Color.FromArgb(240, 6, 3, 5)))
			g.FillRectangle(hueco, interior);
		// When Maximum is not positive the fraction is 0, which avoids a division by zero and
		// leaves the well empty.
		float frac = Maximum > 0 ? (float)_valor / Maximum : 0f;
		if (frac > 0)
		{
			var relleno = new RectangleF(interior.X, interior.Y, interior.Width * frac, interior.Height);
			// The brush rectangle reaches one pixel above and below the fill, so the top and
			// bottom rows do not pick up GDI+'s wrapped-around gradient colour. The two black
			// colours are replaced by InterpolationColors.
			using (var brocha = new Drawing2D.LinearGradientBrush(
					new RectangleF(interior.X, interior.Y - 1, interior.Width, interior.Height + 2),
					Color.Black, Color.Black, Drawing2D.LinearGradientMode.Vertical))
			{
				brocha.InterpolationColors = new Drawing2D.ColorBlend
				{
					Colors = new[] { Color.FromArgb(255, 120, 100), Color.FromArgb(214, 20, 30), Color.FromArgb(120, 2, 10), Color.FromArgb(52, 0, 4) },
					Positions = new[] { 0f, 0.35f, 0.75f, 1f }
				};
				g.FillRectangle(brocha, relleno);
			}
		}
		// These are set after the fill and before the slices are stretched, so they only affect
		// the scaled frame image.
		g.InterpolationMode = Drawing2D.InterpolationMode.HighQualityBicubic;
		g.PixelOffsetMode = Drawing2D.PixelOffsetMode.HighQuality;
		// This is the width left after the two fixed ends and the central points, halved. With
		// Width 600, fijo 60 and puntas 78, each stretched span is (600 − 120 − 78) / 2 = 201.
		float zonaLarga = (Width - 2 * fijo - puntas) / 2f;
		// Los dos tramos que se estiran se reparten el sitio sobrante a partes iguales.
		float[] origen = { 0, 120, 250, 406, img.Width - 120, img.Width };
		float[] ancho = { fijo, zonaLarga, puntas, zonaLarga, fijo };
		float x = 0;
		for (int i = 0; i < 5; i++)
		{
			// Each destination slice is drawn half a pixel wider than the step x advances by, so
			// neighbouring slices overlap slightly and no seam shows.
			g.DrawImage(img, new RectangleF(x, 0, ancho[i] + 0.5f, Height),
				new RectangleF(origen[i], 0, origen[i + 1] - origen[i], img.Height), GraphicsUnit.Pixel);
			x += ancho[i];
		}
	}

	public int Value
	{
		get => _valor;
		// The value is clamped to [0, Maximum]; with Maximum 100, setting 150 gives 100 and
		// setting −5 gives 0. Invalidate runs only when the stored value actually changes.
		set { int v = Math.Max(0, Math.Min(Maximum, value)); if (v != _valor) { _valor = v; Invalidate(); } }
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		Estilo.Calidad(g);
		// The frame image takes precedence, and the two images below are ignored while it is set.
		if (ImagenMarco != null)
		{
			PintarConMarco(g);
			return;
		}
		if (ImagenVacia != null && ImagenLlena != null)
		{
			// Imagen vacía de fondo y, encima, la llena recortada hasta el progreso.
			var area = new RectangleF(0, 0, Width, Height);
			BotonGotico.DibujarImagen(g, ImagenVacia, RectangleF.Inflate(area, 0f, -2f), 1f, 1f);
			float frac = Maximum > 0 ? (float)_valor / Maximum : 0f;
			if (frac > 0)
			{
				var sg = g.Save();
				// Progress is mapped onto the span from 2% to 98% of the width. At frac 0.5 the
				// clip is 0.02 + 0.48 = half the width, and at frac 1 it stops at 98%. Save and
				// Restore put the previous clip back.
				g.SetClip(new RectangleF(0, 0, Width * (0.02f + 0.96f * frac), Height));
				BotonGotico.DibujarImagen(g, ImagenLlena, area, 1f, 1f);
				g.Restore(sg);
			}
			return;
		}
		// The rail is inset 8 px on the left and 9 px on the right, where the gems are drawn, and
		// 2 px at the top and 3 px at the bottom.
		var carril = new RectangleF(8, 2, Width - 17, Height - 5);
		// The radius is half the rail height, and the inner path uses 2 px less to match its 3 px
		// inset.
		float radio = carril.Height / 2f;
		using (var caja = Estilo.Filo(carril, radio))
		using (var dentro = Estilo.Filo(RectangleF.Inflate(carril, -3f, -3f), radio - 2f))
		{
			// hueco casi negro
			using (var hueco = new Drawing2D.LinearGradientBrush(carril,
					Color.FromArgb(4, 1, 2), Color.FromArgb(30, 12, 13), Drawing2D.LinearGradientMode.Vertical))
				g.FillPath(hueco, caja);
			float frac = Maximum > 0 ? (float)_valor / Maximum : 0f;
			var cuerpo = dentro.GetBounds();
			if (frac > 0)
			{
				var sg = g.Save();
				// Clipping to the inner path makes the square fill, reflection and halo take that
				// path's shape.
				g.SetClip(dentro);
				float w = cuerpo.Width * frac;
				var relleno = new RectangleF(cuerpo.X, cuerpo.Y, w, cuerpo.Height);
				using (var brocha = new Drawing2D.LinearGradientBrush(
						new RectangleF(cuerpo.X, cuerpo.Y - 1, cuerpo.Width, cuerpo.Height + 2),
						Color.Black, Color.Black, Drawing2D.LinearGradientMode.Vertical))
				{
					// Zona superior clara -> núcleo rojo -> granate -> sombra inferior
					brocha.InterpolationColors = new Drawing2D.ColorBlend
					{
						Colors = new[] { Color.FromArgb(255, 112, 96), Color.FromArgb(214, 20, 30), Color.FromArgb(120, 2, 10), Color.FromArgb(52, 0, 4) },
						Positions = new[] { 0f, 0.35f, 0.75f, 1f }
					};
					g.FillRectangle(brocha, relleno);
				}
				// reflejo centelleante en la mitad superior
				using (var reflejo = new Drawing2D.LinearGradientBrush(
						new RectangleF(cuerpo.X, cuerpo.Y, cuerpo.Width, cuerpo.Height / 2 + 1),
						Color.FromArgb(90, 255, 255, 255), Color.FromArgb(0, 255, 255, 255),
						Drawing2D.LinearGradientMode.Vertical))
					g.FillRectangle(reflejo, cuerpo.X, cuerpo.Y, w, cuerpo.Height / 2);
				// resplandor en el borde del progreso
				float xb = cuerpo.X + w;
				using (var halo = new Drawing2D.GraphicsPath())
				{
					// The glow is an ellipse 28 px wide centred on the progress edge xb. It
					// reaches 6 px beyond the body at the top and bottom, and the clip trims it.
					halo.AddEllipse(xb - 14, cuerpo.Y - 6, 28, cuerpo.Height + 12);
					using (var pb = new Drawing2D.PathGradientBrush(halo)
					{
						CenterColor = Color.FromArgb(220, 255, 200, 180),
						SurroundColors = new[] { Color.FromArgb(0, 255, 40, 40) }
					})
						g.FillPath(pb, halo);
				}
				g.Restore(sg);
			}
			// diez particiones verticales muy finas
			using (var pluma = new Pen(Color.FromArgb(70, 0, 0, 0), 1f))
				for (int i = 1; i < 10; i++)
				{
					// With i running from 1 to 9 there are nine lines at each tenth of the body,
					// which split it into ten parts with none at the ends.
					float xl = cuerpo.X + cuerpo.Width * i / 10f;
					g.DrawLine(pluma, xl, cuerpo.Y + 1, xl, cuerpo.Bottom - 1);
				}
			// marco metálico
			using (var metal = new Drawing2D.LinearGradientBrush(RectangleF.Inflate(carril, 1, 1), Estilo.MetalClaro, Color.FromArgb(40, 30, 32), Drawing2D.LinearGradientMode.Vertical))
			using (var marco = new Pen(metal, 2f))
			using (var borde = new Pen(Color.FromArgb(210, 0, 0, 0), 1f))
			{
				// The dark inner edge goes first and the 2 px metal pen on the outer path goes
				// over it.
				g.DrawPath(borde, dentro);
				g.DrawPath(marco, caja);
			}
		}
		// gemas terminales
		float cy = carril.Top + carril.Height / 2f;
		// The gems are drawn last and outside the clip, so they sit over the rail ends at its
		// vertical centre.
		Estilo.Gema(g, new PointF(carril.Left, cy), 5);
		Estilo.Gema(g, new PointF(carril.Right, cy), 5);
	}
}
