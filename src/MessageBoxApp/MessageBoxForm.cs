/*
 * Builds a fixed-size, always-on-top message window: a gradient panel fills the form and holds a
 * bold heading label, a message label and a close button. The constructor runs runtime setup and
 * then InitializeComponent, which creates the controls and loads their names and texts through
 * EmbeddedResourceLoader. After construction, the public properties read and write the labels'
 * text and the panel's two gradient colors. GradientPanel stores its colors and mode flags,
 * repaints whenever one changes, and in OnPaint turns them into a LinearGradientBrush that covers
 * its whole client area. Most static helpers are thin cast-and-forward wrappers around single
 * Control, Form or GradientPanel members.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace MessageBoxApp
{
	internal partial class MessageBoxForm : Form
	{
		/// <summary>
		/// Only disposed in Dispose when not null, so Dispose is safe to call while it stays
		/// unassigned.
		/// </summary>
		private System.ComponentModel.Container components;
		private GradientPanel gradientPanel;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.Label textLabel;

		#region Конструктор

		/// <summary>
		/// The four control fields are null until InitializeComponent returns, so every property
		/// below throws if it is reached before construction finishes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MessageBoxForm()
		{
			EnableVisualStyles();
			InitializeInstance(this);
			// Lays out a 282x154 client area filled by the panel, which is white on the left and
			// RGB 157,211,252 on the right because DrawForeBrush is true, FillBackground is true
			// and UseAlternateGradient is false. The message label is anchored to all four sides,
			// and the button to the right edge.
			InitializeComponent();
		}

		/// <summary>
		/// Runs once, before the first instance is built, so the resolver is registered before
		/// InitializeComponent requests any resource string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static MessageBoxForm()
		{
			InitializeRuntime();
		}
		#endregion

		#region Диспоузер

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Managed children are released only on an explicit Dispose; on the finalizer path
			// only the base class cleans up.
			if (disposing)
			{
				if (components != null)
				{
					DisposeContainer(components);
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Закрытие окна при клике на кнопку

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void closeButton_Click(object sender, EventArgs e)
		{
			// Closes the form, so a ShowDialog call that opened it returns.
			Close();
		}
		#endregion

		#region Дополнительные методы

		//Код, сгенерированный дизайнером

		#region Дизайн формы

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			gradientPanel = new GradientPanel();
			textLabel = new System.Windows.Forms.Label();
			captionLabel = new System.Windows.Forms.Label();
			closeButton = new System.Windows.Forms.Button();
			gradientPanel.SuspendLayout();
			SuspendLayout();
			gradientPanel.BeginColor = Color.White;
			gradientPanel.Controls.Add(textLabel);
			gradientPanel.Controls.Add(captionLabel);
			gradientPanel.Controls.Add(closeButton);
			gradientPanel.UseAlternateGradient = false;
			gradientPanel.UseForwardDiagonal = true;
			gradientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			gradientPanel.EndColor = Color.FromArgb(157, 211, 252);
			gradientPanel.DrawForeBrush = true;
			gradientPanel.FillBackground = true;
			gradientPanel.Location = new Point(0, 0);
			gradientPanel.Name = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14042);
			gradientPanel.UseBellShape = false;
			gradientPanel.Size = new Size(282, 154);
			gradientPanel.TabIndex = 0;
			textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			textLabel.BackColor = System.Drawing.Color.Transparent;
			textLabel.Location = new System.Drawing.Point(8, 32);
			textLabel.Name = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14058);
			textLabel.Size = new System.Drawing.Size(268, 88);
			textLabel.TabIndex = 2;
			textLabel.Text = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14074);
			captionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			captionLabel.BackColor = System.Drawing.Color.Transparent;
			captionLabel.Font = new System.Drawing.Font(Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14240), 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			captionLabel.Location = new System.Drawing.Point(0, 8);
			captionLabel.Name = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14284);
			captionLabel.Size = new Size(280, 16);
			captionLabel.TabIndex = 1;
			captionLabel.Text = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14300);
			captionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | AnchorStyles.Right));
			closeButton.BackColor = SystemColors.Control;
			closeButton.Location = new Point(200, 127);
			closeButton.Name = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14346);
			closeButton.Size = new Size(75, 20);
			closeButton.TabIndex = 0;
			closeButton.Text = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14364);
			closeButton.UseVisualStyleBackColor = false;
			closeButton.Click += new EventHandler(closeButton_Click);
			AutoScaleBaseSize = new Size(5, 13);
			ClientSize = new Size(282, 154);
			Controls.Add(gradientPanel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(14372);
			ShowIcon = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			TopMost = true;
			gradientPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion

		#endregion

		#region Поля, свойства методы формы (Текста внутри Window, Caption, Text) 

		/// <summary>
		/// Snag_Caption and MessageBoxCaption both read and write captionLabel, so the heading set
		/// through one is visible through the other.
		/// </summary>
		public string Snag_Caption // Текст Caption
		{
			// Goes through the helper, which casts the label to Control and returns its Text.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetControlText(captionLabel);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetControlText(captionLabel, value);
			}
		}

		public string MessageBoxCaption // Текст Caption
		{
			// Reads the same captionLabel as Snag_Caption, so the two always return equal text.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetControlText(captionLabel);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetControlText(captionLabel, value);
			}
		}

		/// <summary>
		/// Snag_Text and MessageBoxText are two names for the same textLabel text, the message body
		/// under the heading.
		/// </summary>
		public string Snag_Text // Текст формы
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetControlText(textLabel);
			}
			// SetControlText casts value to string, so a null value passes the cast.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetControlText(textLabel, value);
			}
		}

		public string MessageBoxText // Текст формы
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Reads textLabel directly rather than through GetControlText; the result is the
				// same as Snag_Text.
				return textLabel.Text;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				textLabel.Text = value;
			}
		}

		/// <summary>
		/// Gradient_Begin and MessageBoxGradientBegin share gradientPanel.BeginColor; Gradient_End and
		/// MessageBoxGradientEnd share EndColor.
		/// </summary>
		public System.Drawing.Color Gradient_Begin // Цвет градиента
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetPanelBeginColor(gradientPanel);
			}
			// Assigns the panel property directly, so its setter invalidates the panel and the
			// next paint uses the new color.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				gradientPanel.BeginColor = value;
			}
		}

		public System.Drawing.Color MessageBoxGradientBegin // Цвет градиента
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetPanelBeginColor(gradientPanel);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Same effect as the Gradient_Begin setter, routed through SetPanelBeginColor.
				SetPanelBeginColor(gradientPanel, value);
			}
		}

		public System.Drawing.Color MessageBoxGradientEnd // Цвет градиента 2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetPanelEndColor(gradientPanel);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// The EndColor setter invalidates the panel, so the change shows on the next
				// repaint.
				gradientPanel.EndColor = value;
			}
		}

		public System.Drawing.Color Gradient_End // Цвет градиента 2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Reads the same endColor field as MessageBoxGradientEnd.
				return gradientPanel.EndColor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetPanelEndColor(gradientPanel, value);
			}
		}
		#endregion
		/// <summary>
		/// Throws InvalidCastException when target is not a Control, and NullReferenceException
		/// when it is null.
		/// </summary>
		internal static object GetControlText(object target)
		{
			return ((Control)target).Text;
		}
		/// <summary>
		/// value must be a string or null; any other type throws InvalidCastException.
		/// </summary>
		internal static void SetControlText(object target, object value)
		{
			((Control)target).Text = (string)value;
		}
		/// <summary>
		/// The target must be a GradientPanel, not just any Control.
		/// </summary>
		internal static Color GetPanelBeginColor(object target)
		{
			return ((GradientPanel)target).BeginColor;
		}
		internal static void SetPanelBeginColor(object target, Color value)
		{
			((GradientPanel)target).BeginColor = value;
		}
		internal static Color GetPanelEndColor(object target)
		{
			return ((GradientPanel)target).EndColor;
		}
		internal static void SetPanelEndColor(object target, Color value)
		{
			((GradientPanel)target).EndColor = value;
		}
		/// <summary>
		/// Only forwards to AppBootstrap.PrepareRuntime; it sets no WinForms visual-style option
		/// itself.
		/// </summary>
		internal static void EnableVisualStyles()
		{
			App.Bootstrap.AppBootstrap.PrepareRuntime();
		}
		/// <summary>
		/// Works for any IDisposable, here the components container.
		/// </summary>
		internal static void DisposeContainer(object target)
		{
			((IDisposable)target).Dispose();
		}
		internal static void SuspendPanelLayout(object target)
		{
			((Control)target).SuspendLayout();
		}
		internal static void SuspendFormLayout(object target)
		{
			((Control)target).SuspendLayout();
		}
		internal static Color GetWhiteColor()
		{
			return System.Drawing.Color.White;
		}
		internal static object GetControls(object target)
		{
			return ((Control)target).Controls;
		}
		internal static void AddControl(object target, object value)
		{
			((Control.ControlCollection)target).Add((Control)value);
		}
		internal static void SetPanelUseForwardDiagonal(object target, bool value)
		{
			((GradientPanel)target).UseForwardDiagonal = value;
		}
		internal static void SetDock(object target, DockStyle value)
		{
			((Control)target).Dock = value;
		}
		/// <summary>
		/// Alpha is fixed at 255, and any channel outside 0 to 255 makes Color.FromArgb throw
		/// ArgumentException.
		/// </summary>
		internal static Color ColorFromRgb(int red, int green, int blue)
		{
			return Color.FromArgb(red, green, blue);
		}
		internal static void SetPanelDrawForeBrush(object target, bool value)
		{
			((GradientPanel)target).DrawForeBrush = value;
		}
		internal static void SetPanelFillBackground(object target, bool value)
		{
			((GradientPanel)target).FillBackground = value;
		}
		internal static void SetLocation(object target, Point value)
		{
			((Control)target).Location = value;
		}
		internal static void SetControlName(object target, object value)
		{
			((Control)target).Name = (string)value;
		}
		internal static void SetSize(object target, Size value)
		{
			((Control)target).Size = value;
		}
		internal static void SetTabIndex(object target, int value)
		{
			((Control)target).TabIndex = value;
		}
		internal static void SetBackColor(object target, Color value)
		{
			((Control)target).BackColor = value;
		}
		/// <summary>
		/// Returns the loader's result as object, so callers must cast it to string.
		/// </summary>
		internal static object GetResourceString(int id)
		{
			return Cryptography.Resources.EmbeddedResourceLoader.DecryptResourceString(id);
		}
		internal static void SetAnchor(object target, AnchorStyles value)
		{
			((Control)target).Anchor = value;
		}
		/// <summary>
		/// value must be a Font, or null.
		/// </summary>
		internal static void SetFont(object target, object value)
		{
			((Control)target).Font = (Font)value;
		}
		internal static Color GetDefaultControlColor()
		{
			return System.Drawing.SystemColors.Control;
		}
		/// <summary>
		/// Needs a ButtonBase such as Button; a plain Control fails the cast.
		/// </summary>
		internal static void SetUseVisualStyleBackColor(object target, bool value)
		{
			((ButtonBase)target).UseVisualStyleBackColor = value;
		}
		/// <summary>
		/// Adds to the Click handlers rather than replacing them, so calling it twice makes the
		/// handler run twice per click.
		/// </summary>
		internal static void AddClickHandler(object target, object value)
		{
			((Control)target).Click += (EventHandler)value;
		}
		internal static void SetAutoScaleBaseSize(object target, Size value)
		{
			((Form)target).AutoScaleBaseSize = value;
		}
		internal static void SetClientSize(object target, Size value)
		{
			((Form)target).ClientSize = value;
		}
		internal static void SetFormBorderStyle(object target, FormBorderStyle value)
		{
			((Form)target).FormBorderStyle = value;
		}
		internal static void SetFormName(object target, object value)
		{
			((Control)target).Name = (string)value;
		}
		internal static void SetShowIcon(object target, bool value)
		{
			((Form)target).ShowIcon = value;
		}
		internal static void SetStartPosition(object target, FormStartPosition value)
		{
			((Form)target).StartPosition = value;
		}
		/// <summary>
		/// Passing false ends the suspension without forcing an immediate layout pass.
		/// </summary>
		internal static void ResumeControlLayout(object target, bool value)
		{
			((Control)target).ResumeLayout(value);
		}
		/// <summary>
		/// Called by the static constructor, so it runs once per application domain.
		/// </summary>
		internal static void InitializeRuntime()
		{
			EmbeddedResources.ResourceResolver.Register();
		}
		internal partial class GradientPanel : Panel
		{
			#region Цвета и режимы отрисовки

			/// <summary>
			/// Start color of the gradient; with FillBackground false it is drawn at the far end
			/// instead.
			/// </summary>
			private System.Drawing.Color beginColor;
			private System.Drawing.Color endColor;
			/// <summary>
			/// Picks horizontal (true) or vertical (false) in OnPaint unless UseAlternateGradient
			/// overrides it.
			/// </summary>
			private bool drawForeBrush;
			private bool fillBackground;
			/// <summary>
			/// When true, the diagonal choice from useForwardDiagonal replaces the horizontal or
			/// vertical mode.
			/// </summary>
			private bool useAlternateGradient;
			private bool useForwardDiagonal;
			private bool useBellShape;

			public System.Drawing.Color BeginColor
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return beginColor;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					// Stores the value first, so the repaint requested by the invalidation reads
					// the new color.
					beginColor = value;
					InvalidateControl(this);
				}
			}

			public bool UseBellShape
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return useBellShape;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					useBellShape = value;
					// Calls Invalidate directly; this has the same effect as
					// InvalidateControl(this).
					Invalidate();
				}
			}

			public bool DrawForeBrush
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return drawForeBrush;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					drawForeBrush = value;
					InvalidateControl(this);
				}
			}

			public bool UseAlternateGradient
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return useAlternateGradient;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					useAlternateGradient = value;
					InvalidateControl(this);
				}
			}

			public bool UseForwardDiagonal
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return useForwardDiagonal;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					useForwardDiagonal = value;
					InvalidateControl(this);
				}
			}

			public bool FillBackground
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return fillBackground;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					fillBackground = value;
					InvalidateControl(this);
				}
			}

			public System.Drawing.Color EndColor
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return endColor;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					endColor = value;
					InvalidateControl(this);
				}
			}
			#endregion

			#region Конструктор

			/// <summary>
			/// Writes the fields directly, so these defaults cause no invalidation while the panel
			/// is being built.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public GradientPanel()
			{
				App.Bootstrap.AppBootstrap.PrepareRuntime();
				InitializePanelInstance(this);
				// ResizeRedraw repaints the whole panel on every resize, which the gradient needs
				// because its rectangle is the panel's full size.
				SetControlStyle(this, ControlStyles.ResizeRedraw, true);
				// Double buffering with all painting done in WM_PAINT and user paint lets OnPaint
				// draw every pixel without a separate background erase, which reduces flicker.
				SetControlStyle(this, ControlStyles.DoubleBuffer, true);
				SetControlStyle(this, ControlStyles.AllPaintingInWmPaint, true);
				SetControlStyle(this, ControlStyles.UserPaint, true);
				SetControlStyle(this, ControlStyles.ContainerControl, true);
				// Default gradient runs from the active caption color to the control color,
				// horizontally with no swap; InitializeComponent then replaces both colors.
				beginColor = GetActiveCaptionColor();
				endColor = System.Drawing.SystemColors.Control;
				drawForeBrush = true;
				fillBackground = true;
				useAlternateGradient = false;
				useBellShape = false;
				useForwardDiagonal = true;
			}
			#endregion
			#region Отрисовка 

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnPaint(PaintEventArgs e)
			{
				// Определяем как будет выполняться градиент
				LinearGradientMode theMode;
				// Local copies let the swap below reverse the colors for this paint only, leaving
				// the fields unchanged.
				Color theBeginColor = beginColor;
				Color theEndColor = endColor;
				Rectangle theRect;
				LinearGradientBrush theBrush;

				// Example: DrawForeBrush true with UseAlternateGradient false gives Horizontal; if
				// UseAlternateGradient were also true with UseForwardDiagonal true, the mode would
				// become ForwardDiagonal.
				if (drawForeBrush)
					theMode = LinearGradientMode.Horizontal;
				else
					theMode = LinearGradientMode.Vertical;

				// With FillBackground false the gradient runs from endColor to beginColor.
				if (!fillBackground)
				{
					theBeginColor = endColor;
					theEndColor = beginColor;
				}

				if (useAlternateGradient)
				{
					if (useForwardDiagonal)
						theMode = LinearGradientMode.ForwardDiagonal;
					else
						theMode = LinearGradientMode.BackwardDiagonal;
				}

				// Определяем окно отрисовки

				if (GetControlWidth(this) <= 0 || GetControlHeight(this) <= 0)
					return;

				// The guard above matters here because LinearGradientBrush throws
				// ArgumentException for a rectangle with zero width or height, for example while
				// the panel is collapsed to 0 by 0.
				theRect = new Rectangle(0, 0, GetControlWidth(this), GetControlHeight(this));

				// Настраиваем область градиента и цвета

				theBrush = new LinearGradientBrush(theRect, theBeginColor, theEndColor, theMode);


				// Применяем эффект

				if (useBellShape)
					theBrush.SetSigmaBellShape((float)0.7);

				// Закрашиваем

				FillGraphicsRectangle(GetGraphics(e), theBrush, theRect);

				System.Drawing.Brush B = new SolidBrush(this.ForeColor);
			}
			#endregion

			/// <summary>
			/// Runs from the static constructor, once, before the first GradientPanel is created.
			/// </summary>
			internal static void InitializeStaticRuntime()
			{
				EmbeddedResources.ResourceResolver.Register();
			}
			internal static void InvalidateControl(object target)
			{
				((Control)target).Invalidate();
			}
			/// <summary>
			/// The cast is required because SetStyle is protected; this nested static helper can
			/// call it on a GradientPanel.
			/// </summary>
			internal static void SetControlStyle(object target, ControlStyles style, bool enabled)
			{
				((GradientPanel)target).SetStyle(style, enabled);
			}
			internal static System.Drawing.Color GetActiveCaptionColor()
			{
				return System.Drawing.SystemColors.ActiveCaption;
			}
			internal static int GetControlWidth(object target)
			{
				return ((Control)target).Width;
			}
			internal static int GetControlHeight(object target)
			{
				return ((Control)target).Height;
			}
			internal static object GetGraphics(object target)
			{
				return ((PaintEventArgs)target).Graphics;
			}
			/// <summary>
			/// Fills the rectangle from the panel's top-left corner, using the brush's colors and
			/// mode.
			/// </summary>
			internal static void FillGraphicsRectangle(object graphics, object brush, Rectangle rectangle)
			{
				((Graphics)graphics).FillRectangle((Brush)brush, rectangle);
			}
			/// <summary>
			/// SetSigmaBellShape with 0.7 puts the strongest end color at 70 percent of the way
			/// across the gradient, falling off toward both edges.
			/// </summary>
			internal static void ApplySigmaBellShape(object target, float value)
			{
				((LinearGradientBrush)target).SetSigmaBellShape(value);
			}
			#region Статический конструктор
			/// <summary>
			/// Registers the resolver once, before any GradientPanel instance or static member is
			/// used.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static GradientPanel()
			{
				InitializeStaticRuntime();
			}
			#endregion
		}

	}
}
