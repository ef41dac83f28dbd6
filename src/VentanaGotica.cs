/*
 * Provides a borderless WinForms dialog base class with a gothic look, plus an owner-drawn button
 * to place on it. VentanaGotica sizes its client area from a requested content size plus fixed
 * margins and adds its own close and minimize buttons. It lets the user drag the window by the
 * title band and paints everything in OnPaintBackground: a gradient background, the title band,
 * the content area and then the frame. Subclasses override PintarContenido to draw their content,
 * or MarcoPropio to skip the title and frame. BotonGotico implements IButtonControl, so a form can
 * use it as its accept or cancel button. It tracks hover and press state and paints either a
 * recolored image or a beveled body with gems.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SydaVel
{
    /// <summary>Ventana de diálogo de fantasía: borde de metal, esquinas con volutas y gemas rojas.</summary>
    internal class VentanaGotica : Form
    {
        /// <summary>
        /// Lado is the margin on the left, right and bottom sides of the content area, and Titulo
        /// is the height of the title band; Contenido, the client size and the button positions are
        /// all derived from these two values.
        /// </summary>
        protected const int Lado = 16;
        protected const int Titulo = 40;

        /// <summary>
        /// _minimizar stays null when the constructor gets minimizar false, which is why
        /// MoverBotonesTitulo checks it before moving it.
        /// </summary>
        readonly BotonTitulo _cerrar;
        readonly BotonTitulo _minimizar;

        /// <summary>
        /// These two native calls are used as a pair in OnMouseDown so that pressing on the title
        /// band drags the whole window, which has no system caption.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ReleaseCapture();
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// contenido is the size of the inner content area, not the window; for example, 300×200
        /// gives a client size of 332×256 (300 + 2×16 wide, 200 + 40 + 16 high).
        /// </summary>
        protected VentanaGotica(Size contenido, bool minimizar)
        {
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(contenido.Width + Lado * 2, contenido.Height + Titulo + Lado);
            DoubleBuffered = true;
            BackColor = Estilo.Fondo;
            ForeColor = Estilo.Texto;
            Font = new Font("Segoe UI", 9.5f);
            Icon = Recursos.Icono();
            SetStyle(ControlStyles.ResizeRedraw, true);

            _cerrar = new BotonTitulo(true);
            // The close button is 26 px square, 30 px in from the right margin; with a client
            // width of 332 it sits at x = 286, and the minimize button sits 30 px further left at
            // 256, leaving 4 px between them.
            _cerrar.SetBounds(ClientSize.Width - Lado - 30, 8, 26, 26);
            _cerrar.Click += (s, e) => Close();
            Controls.Add(_cerrar);
            if (minimizar)
            {
                _minimizar = new BotonTitulo(false);
                _minimizar.SetBounds(ClientSize.Width - Lado - 30 * 2, 8, 26, 26);
                _minimizar.Click += (s, e) => WindowState = FormWindowState.Minimized;
                Controls.Add(_minimizar);
            }
        }

        /// <summary>Si es true, el diálogo pinta su propio marco (sin el estilo gótico de la ventana principal).</summary>
        protected virtual bool MarcoPropio { get { return false; } }

        /// <summary>Recoloca los botones de cerrar y minimizar (para diálogos con otros márgenes).</summary>
        protected void MoverBotonesTitulo(int derecha, int y)
        {
            // derecha is the right edge of the close button; the minimize button ends at derecha −
            // 30, which keeps the same 4 px gap the constructor uses.
            _cerrar.SetBounds(derecha - 26, y, 26, 26);
            if (_minimizar != null) _minimizar.SetBounds(derecha - 56, y, 26, 26);
        }

        protected Rectangle Contenido
        {
            // Contenido is recomputed from ClientSize on every access, so it follows resizing; a
            // 332×256 client gives (16, 40, 300, 200).
            get { return new Rectangle(Lado, Titulo, ClientSize.Width - Lado * 2, ClientSize.Height - Titulo - Lado); }
        }

        /// <summary>
        /// En converts coordinates relative to the content area into client coordinates; for
        /// example, En(10, 5) with the default margins returns (26, 45).
        /// </summary>
        protected Point En(int x, int y) { return new Point(Contenido.X + x, Contenido.Y + y); }

        protected override CreateParams CreateParams
        {
            get
            {
                const int CS_DROPSHADOW = 0x20000;
                const int WS_MINIMIZEBOX = 0x20000;
                const int WS_SYSMENU = 0x80000;
                // The borderless style removes the system menu and minimize box, so they are added
                // back here so the taskbar can minimize the window. CS_DROPSHADOW and
                // WS_MINIMIZEBOX share the value 0x20000 but are applied to different fields,
                // ClassStyle and Style.
                CreateParams p = base.CreateParams;
                p.Style |= WS_MINIMIZEBOX | WS_SYSMENU;   // minimizable desde la barra de tareas
                p.ClassStyle |= CS_DROPSHADOW;      // sombra del sistema alrededor del marco
                return p;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a left press in the top Titulo pixels starts a drag; the title buttons are
            // child controls, so presses on them reach the buttons instead.
            if (e.Button == MouseButtons.Left && e.Y < Titulo)
            {
                // Releasing the capture taken by the press comes first; the message sent to the
                // window's own handle then hands the drag to the system.
                ReleaseCapture();
                SendMessage(Handle, 0xA1, (IntPtr)2, IntPtr.Zero);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The title text is painted in OnPaintBackground, so changing Text must force a
            // repaint or the old title would remain.
            Invalidate();
        }

        /// <summary>Pinta el contenido de ventana (por defecto, fondo oscuro suave).</summary>
        protected virtual void PintarContenido(Graphics g, Rectangle area)
        {
            using (LinearGradientBrush b = new LinearGradientBrush(area,
                Color.FromArgb(24, 10, 11), Color.FromArgb(9, 4, 5), LinearGradientMode.Vertical))
                g.FillRectangle(b, area);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Estilo.Calidad(g);
            Rectangle cliente = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
            // With MarcoPropio, the title band, title text and frame are all skipped, and the
            // subclass's PintarContenido draws everything inside Contenido over a black clear; the
            // title buttons are still child controls and still appear.
            if (MarcoPropio)
            {
                // El contenido se pinta entero con el marco propio del diálogo.
                g.Clear(Color.Black);
                PintarContenido(g, Contenido);
                return;
            }
            // Fondo degradado oscuro de toda la ventana.
            using (LinearGradientBrush f = new LinearGradientBrush(cliente,
                Color.FromArgb(30, 12, 13), Color.FromArgb(8, 3, 4), LinearGradientMode.Vertical))
                g.FillRectangle(f, cliente);
            // The order matters: the frame is drawn last so its metal band and bevels overlap the
            // edges of whatever PintarContenido painted.
            PintarTitulo(g);
            PintarContenido(g, Contenido);
            PintarMarco(g);
        }

        private void PintarTitulo(Graphics g)
        {
            Rectangle bandaRect = new Rectangle(0, 0, ClientSize.Width, Titulo);
            using (LinearGradientBrush banda = new LinearGradientBrush(bandaRect,
                Color.Black, Color.Black, LinearGradientMode.Horizontal))
            {
                // The band fades horizontally from near black at both edges to dark red at the
                // center; the two Black colors in the constructor are replaced by this blend.
                banda.InterpolationColors = new ColorBlend
                {
                    Colors = new[] { Color.FromArgb(10, 4, 5), Color.FromArgb(58, 10, 14), Color.FromArgb(10, 4, 5) },
                    Positions = new[] { 0f, 0.5f, 1f }
                };
                g.FillRectangle(banda, bandaRect);
            }

            // Título en dos pasadas: halo rojo ancho ("emisión") y caras de metal con contorno.
            string texto = Text.ToUpperInvariant();
            FontFamily fam = Estilo.Familia(true);
            using (GraphicsPath ruta = new GraphicsPath())
            {
                // The text is added at the origin with an em size of 20 and measured first,
                // because its bounds are only known after the glyphs exist.
                ruta.AddString(texto, fam, (int)Estilo.EstiloDe(fam), 20f, Point.Empty, StringFormat.GenericTypographic);
                RectangleF caja = ruta.GetBounds();
                using (Matrix mov = new Matrix())
                {
                    // Subtracting caja.X and caja.Y removes the glyphs' offset from the origin, so
                    // the text is centered horizontally and around y = 21 in the 40 px band.
                    mov.Translate(ClientSize.Width / 2f - caja.Width / 2f - caja.X,
                                  20f - caja.Height / 2f - caja.Y + 1f);
                    ruta.Transform(mov);
                }
                // The bounds are measured again after the move because the side lines below are
                // placed relative to the title's final position.
                caja = ruta.GetBounds();

                // Three semi-transparent red strokes of width 9, 6 and 3 are drawn; they overlap
                // near the glyph edges, so the red gets denser close to the text.
                for (int grosor = 9; grosor >= 3; grosor -= 3)
                {
                    using (Pen halo = new Pen(Color.FromArgb(46, 230, 20, 30), grosor)
                    { LineJoin = LineJoin.Round })
                        g.DrawPath(halo, ruta);
                }
                using (LinearGradientBrush cara = new LinearGradientBrush(RectangleF.Inflate(caja, 0, 1),
                    Color.White, Color.FromArgb(120, 108, 110), LinearGradientMode.Vertical))
                using (Pen contorno = new Pen(Color.FromArgb(20, 0, 0), 1.2f))
                {
                    // The outline is stroked before the fill, so the fill covers its inner half
                    // and only a thin dark edge shows outside the metal faces.
                    g.DrawPath(contorno, ruta);
                    g.FillPath(cara, ruta);
                }

                // Filetes a los lados del título y gemas en sus extremos.
                float yFilete = 21f;
                // One line runs out from each side of the title, starting 14 px from the text and
                // ending 150 px from it, and fades from alpha 220 to fully transparent.
                foreach (var lado in new[] { new { De = caja.Left - 14f, A = caja.Left - 150f },
                                             new { De = caja.Right + 14f, A = caja.Right + 150f } })
                {
                    using (LinearGradientBrush b = new LinearGradientBrush(
                               new PointF(lado.De, yFilete), new PointF(lado.A, yFilete),
                               Color.FromArgb(220, 210, 30, 36), Color.FromArgb(0, 210, 30, 36)))
                    using (Pen p = new Pen(b, 1.6f))
                        g.DrawLine(p, lado.De, yFilete, lado.A, yFilete);
                    // The gem is moved a further 4 px outward from the title on each side: +4 on
                    // the right, where A > De, and −4 on the left.
                    Estilo.Gema(g, new PointF(lado.De + (lado.A > lado.De ? 4 : -4), yFilete), 3.5f);
                }
            }
        }

        private void PintarMarco(Graphics g)
        {
            Rectangle area = Contenido;
            // The gradient spans the content height plus 8 px above and below, so it covers the
            // whole frame band from top to bottom.
            using (LinearGradientBrush metal = new LinearGradientBrush(
                       new Rectangle(0, area.Top - 8, ClientSize.Width, area.Height + 16),
                       Color.FromArgb(96, 82, 84), Color.FromArgb(26, 18, 20), LinearGradientMode.Vertical))
            using (Pen grueso = new Pen(metal, 5))
            {
                // A 5 px pen centered 4.5 px outside the content covers the band from 2 to 7 px
                // outside it; the bevel lines at 7 and 1 px and the red line at 2 px sit on and
                // around its edges.
                RectangleF re = RectangleF.Inflate(area, 4.5f, 4.5f);
                g.DrawRectangle(grueso, re.X, re.Y, re.Width, re.Height);
            }
            // Biseles oscuros…
            using (Pen bisel = new Pen(Color.FromArgb(220, 0, 0, 0), 1))
            {
                g.DrawRectangle(bisel, Rectangle.Inflate(area, 7, 7));
                g.DrawRectangle(bisel, Rectangle.Inflate(area, 1, 1));
            }
            // …y un filete rojo que funde el marco con el diseño gótico de fondo.
            using (Pen rojo = new Pen(Color.FromArgb(70, 255, 30, 30), 3))
            using (Pen fino = new Pen(Estilo.Sangre, 1))
            {
                g.DrawRectangle(rojo, Rectangle.Inflate(area, 2, 2));
                g.DrawRectangle(fino, Rectangle.Inflate(area, 2, 2));
            }
            // The outermost pixel of the window is black, and a lighter line one pixel inside it
            // gives the window edge a metal rim.
            using (Pen dentro = new Pen(Color.FromArgb(70, 54, 56), 1))
                g.DrawRectangle(dentro, 1, 1, ClientSize.Width - 3, ClientSize.Height - 3);
            using (Pen borde = new Pen(Color.Black, 1))
                g.DrawRectangle(borde, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);

            // Esquinas de voluta (cuatro) con gema roja en el remate y acento en la central.
            Esquina(g, new PointF(area.Left - 4, area.Top - 4), 1, 1);
            Esquina(g, new PointF(area.Right + 4, area.Top - 4), -1, 1);
            Esquina(g, new PointF(area.Left - 4, area.Bottom + 4), 1, -1);
            Esquina(g, new PointF(area.Right + 4, area.Bottom + 4), -1, -1);

            // The top and bottom gems sit on the frame band, horizontally centered on the content.
            Estilo.Gema(g, new PointF(area.Left + area.Width / 2f, area.Top - 4), 6f);
            Estilo.Gema(g, new PointF(area.Left + area.Width / 2f, area.Bottom + 4), 5f);
        }

        private static void Esquina(Graphics g, PointF p, int sx, int sy)
        {
            // Esquina de voluta de acero: hoja grabada en la dirección (sx,sy) hacia fuera
            // con un filete rojo y una gema al final del remate.
            GraphicsState estado = g.Save();
            // The leaf is defined once for the top-left case; scaling by ±1 mirrors it, so for the
            // top-right corner (sx = −1) its 30 px arm runs left along the top edge.
            g.TranslateTransform(p.X, p.Y);
            g.ScaleTransform(sx, sy);
            using (GraphicsPath hoja = new GraphicsPath())
            {
                hoja.AddPolygon(new[] {
                    new PointF(-11, -11), new PointF(30, -3), new PointF(9, 2),
                    new PointF(5, 5), new PointF(2, 9), new PointF(-3, 30) });
                using (LinearGradientBrush metal = new LinearGradientBrush(
                           new RectangleF(-11, -11, 41, 41),
                           Estilo.MetalClaro, Color.FromArgb(40, 30, 32), 45f))
                using (Pen contorno = new Pen(Color.FromArgb(230, 0, 0, 0), 1.2f))
                using (Pen filete = new Pen(Color.FromArgb(170, 255, 50, 50), 1))
                {
                    g.FillPath(metal, hoja);
                    g.DrawPath(contorno, hoja);
                    g.DrawLine(filete, -9, -9, 4, 4);
                }
            }
            // The transform is restored before the gem is drawn, so the gem's position is mirrored
            // by hand: 3 px from p in the (sx, sy) direction.
            g.Restore(estado);
            Estilo.Gema(g, new PointF(p.X + sx * 3, p.Y + sy * 3), 4f);
        }
    }

    /// <summary>Botón dibujado: cuerpo biselado de metal con gemas a los lados. El principal lleva el relleno rojo.</summary>
    internal sealed class BotonGotico : Control, IButtonControl
    {
        /// <summary>
        /// Hover and pressed flags drive the painting; leaving the control clears both, so a press
        /// dragged outside no longer shows as pressed.
        /// </summary>
        bool _encima, _apretado;

        public BotonGotico(string texto, bool principal, float puntos)
        {
            Text = texto;
            Principal = principal;
            Font = Estilo.Gotica(puntos, false);
            Cursor = Cursors.Hand;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor
                     | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Setting Selectable to false keeps the button from taking keyboard focus, which is
            // also why NotifyDefault can be a no-op.
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Principal is fixed at construction and chooses the red fill and red inner line instead
        /// of the gray ones.
        /// </summary>
        public bool Principal { get; }

        /// <summary>Imagen del botón (estado normal). Si se asigna, se pinta atenuada por código
        /// (más oscura al pulsar, más luminosa al pasar el ratón) y reemplaza el dibujo de fantasía.</summary>
        [System.ComponentModel.DefaultValue(null)]
        public Image Imagen { get; set; }

        /// <summary>Pinta la imagen con una atenuación calculada por código: brillo ajustado
        /// por «brillo» (&lt;1 oscurece, &gt;1 aclara) y color mezclado con grises según
        /// «color» (0 = totalmente apagado a escala de grises, 1 = intacto).
        /// No depende de ningún efecto del propio fichero.</summary>
        internal static void DibujarImagen(Graphics g, Image imagen, RectangleF destino,
            float brillo, float color)
        {
            // Matriz de color que combina saturación y brillo en una sola pasada.
            // Each output channel is brillo × (color × its own input + (1 − color) × luminance),
            // with weights 0.3086, 0.6094 and 0.0820 for red, green and blue. color 1 with brillo
            // 1 gives the identity, and color 0 gives gray. In the disabled state (0.55, 0.12),
            // red keeps (0.3086×0.88+0.12)×0.55 ≈ 0.215 of itself. Alpha passes through unchanged.
            ColorMatrix cm = new ColorMatrix(new float[][]
            {
                new float[] { (0.3086f * (1 - color) + color) * brillo, 0.3086f * (1 - color) * brillo, 0.3086f * (1 - color) * brillo, 0, 0 },
                new float[] { 0.6094f * (1 - color) * brillo, (0.6094f * (1 - color) + color) * brillo, 0.6094f * (1 - color) * brillo, 0, 0 },
                new float[] { 0.0820f * (1 - color) * brillo, 0.0820f * (1 - color) * brillo, (0.0820f * (1 - color) + color) * brillo, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 }
            });
            using (ImageAttributes atributos = new ImageAttributes())
            {
                atributos.SetColorMatrix(cm);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // DrawImage with three points maps the image's corners to top-left, top-right and
                // bottom-left, and the fourth corner follows; the source rectangle takes the whole
                // image in pixels.
                PointF[] paralelogramo = {
                    new PointF(destino.Left, destino.Top),
                    new PointF(destino.Right, destino.Top),
                    new PointF(destino.Left, destino.Bottom)
                };
                g.DrawImage(imagen, paralelogramo,
                    new RectangleF(0, 0, imagen.Width, imagen.Height),
                    GraphicsUnit.Pixel, atributos);
            }
        }

        /// <summary>
        /// When this is not None, a click copies it to the parent form's DialogResult, which closes
        /// a form shown modally.
        /// </summary>
        [System.ComponentModel.DefaultValue(DialogResult.None)]
        public DialogResult DialogResult { get; set; }
        public void NotifyDefault(bool value) { }
        /// <summary>
        /// PerformClick goes through OnClick, so the Enabled check and the DialogResult copy also
        /// apply when the form triggers the button from the keyboard.
        /// </summary>
        public void PerformClick() { OnClick(EventArgs.Empty); }

        protected override void OnClick(EventArgs e)
        {
            // A disabled button raises no Click event and sets no DialogResult.
            if (!Enabled) return;
            base.OnClick(e);
            if (DialogResult != DialogResult.None)
            {
                Form f = FindForm();
                if (f != null) f.DialogResult = DialogResult;
            }
        }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); _encima = true; Invalidate(); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); _encima = _apretado = false; Invalidate(); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); _apretado = true; Invalidate(); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _apretado = false; Invalidate(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Estilo.Calidad(g);
            if (Imagen != null)
            {
                // Atenuación por estado: normal = intacta, pasar el ratón = 22 % más luminosa,
                // pulsado = 22 % más oscura, deshabilitado = apagada y casi gris.
                float brillo = !Enabled ? 0.55f : (_apretado ? 0.78f : (_encima ? 1.22f : 1.00f));
                DibujarImagen(g, Imagen,
                    new RectangleF(0, _apretado ? 1 : 0, Width, Height - 1),
                    brillo, Enabled ? 1f : 0.12f);
                return;
            }
            // d grows with the button's height and shapes both Filo outlines and the gem
            // positions. For example, Height 40 gives d = 16.8. The 3 px inset leaves room for the
            // hover halo and the outer contour.
            float d = Height * 0.42f;
            RectangleF area = new RectangleF(3, 3, Width - 7, Height - 7);
            bool activo = Enabled && _encima;

            using (GraphicsPath forma = Estilo.Filo(area, d))
            using (GraphicsPath interior = Estilo.Filo(RectangleF.Inflate(area, -4, -4), d - 2))
            {
                // Halo rojo que "irradia" del botón al pasar el ratón (antes del relleno).
                if (activo)
                {
                    // The hover halo is stroked at widths 7, 5 and 3 before the fill, so only its
                    // part outside the shape stays visible.
                    for (int grosor = 7; grosor >= 3; grosor -= 2)
                    {
                        using (Pen halo = new Pen(Color.FromArgb(50, 255, 40, 40), grosor)
                        { LineJoin = LineJoin.Round })
                            g.DrawPath(halo, forma);
                    }
                }

                Color[] relleno;
                // Disabled is checked first, then Principal with separate pressed, hover and
                // normal colors; secondary buttons have no pressed color, only hover and normal.
                if (!Enabled)
                    relleno = new[] { Color.FromArgb(70, 62, 63), Color.FromArgb(40, 34, 35), Color.FromArgb(20, 16, 17) };
                else if (Principal)
                    relleno = _apretado
                        ? new[] { Color.FromArgb(120, 8, 14), Color.FromArgb(70, 4, 8), Color.FromArgb(30, 2, 3) }
                        : (activo
                            ? new[] { Color.FromArgb(232, 34, 42), Color.FromArgb(140, 8, 16), Color.FromArgb(52, 3, 6) }
                            : new[] { Color.FromArgb(196, 20, 30), Color.FromArgb(108, 5, 11), Color.FromArgb(40, 2, 4) });
                else
                    relleno = activo
                        // Realce al pasar el ratón: más claro que el gris habitual.
                        ? new[] { Color.FromArgb(86, 58, 62), Color.FromArgb(44, 28, 31), Color.FromArgb(18, 11, 12) }
                        : new[] { Color.FromArgb(62, 46, 49), Color.FromArgb(32, 22, 24), Color.FromArgb(14, 9, 10) };
                using (LinearGradientBrush cuerpo = new LinearGradientBrush(area, Color.Black, Color.Black, LinearGradientMode.Vertical)
                { InterpolationColors = new ColorBlend
                    { Colors = relleno, Positions = new[] { 0f, 0.55f, 1f } } })
                    g.FillPath(cuerpo, forma);

                // Brillo sutil en la mitad superior, recortado a la forma.
                GraphicsState estado = g.Save();
                // The highlight is clipped to the button shape, and the state is restored
                // afterwards so the bevel and contour strokes below are not clipped.
                g.SetClip(forma);
                using (LinearGradientBrush brillo = new LinearGradientBrush(
                           new RectangleF(area.X, area.Y, area.Width, area.Height / 2 + 1),
                           Color.FromArgb(Enabled ? 60 : 25, 255, 255, 255), Color.FromArgb(0, 255, 255, 255), LinearGradientMode.Vertical))
                    g.FillRectangle(brillo, area.X, area.Y, area.Width, area.Height / 2);
                g.Restore(estado);

                // Bisel metálico: claro arriba, oscuro abajo, y filete interior que lo realza.
                using (LinearGradientBrush biselMetal = new LinearGradientBrush(
                           RectangleF.Inflate(area, 1, 1),
                           Enabled ? Estilo.MetalClaro : Color.FromArgb(120, 112, 112), Color.FromArgb(44, 34, 36), LinearGradientMode.Vertical))
                using (Pen bisel = new Pen(biselMetal, 2))
                using (Pen filete = new Pen(Principal && Enabled ? Color.FromArgb(150, 255, 70, 70) : Color.FromArgb(90, 160, 140, 140), 1))
                using (Pen contorno = new Pen(Color.FromArgb(200, 0, 0, 0), 1))
                {
                    // The inner line is drawn first, then the bevel over the shape's edge, then a
                    // dark contour on an outline 1.5 px larger so it frames the bevel from
                    // outside.
                    g.DrawPath(filete, interior);
                    g.DrawPath(bisel, forma);
                    using (GraphicsPath fuera = Estilo.Filo(RectangleF.Inflate(area, 1.5f, 1.5f), d + 0.8f))
                        g.DrawPath(contorno, fuera);
                }

                // Gemas en los extremos (más grandes con botones más altos).
                if (Enabled)
                {
                    float centroY = area.Top + area.Height / 2;
                    // Gems sit 0.62·d in from each end with a radius of at least 2.5; Height 40
                    // gives 2.8, and Height 30 would give 2.1, so it is raised to 2.5.
                    Estilo.Gema(g, new PointF(area.Left + d * 0.62f, centroY), Math.Max(2.5f, Height * 0.07f));
                    Estilo.Gema(g, new PointF(area.Right - d * 0.62f, centroY), Math.Max(2.5f, Height * 0.07f));
                }
            }

            // Pressing moves the text down 1 px, matching the image case; the shadow is drawn
            // first, offset by (1, 1.5).
            RectangleF texto = new RectangleF(0, _apretado ? 1 : 0, Width, Height);
            using (StringFormat formato = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (SolidBrush sombra = new SolidBrush(Color.FromArgb(190, 0, 0, 0)))
            using (SolidBrush cara = new SolidBrush(Enabled ? Estilo.Texto : Estilo.TextoSuave))
            {
                g.DrawString(Text, Font, sombra, new RectangleF(texto.X + 1, texto.Y + 1.5f, texto.Width, texto.Height), formato);
                g.DrawString(Text, Font, cara, texto, formato);
            }
        }
    }
}
