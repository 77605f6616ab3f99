/*
 * Builds a small, always-on-top tool window centered on screen, filled by a progress bar that
 * starts at 65; the static constructor calls ResourceResolver.Register before any instance is
 * created.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using App.Bootstrap;
using App.Metadata;
using Cryptography.Resources;
using EmbeddedResources;

namespace MessageBoxApp
{
	internal class ProgressForm : Form
	{
		private Container components;
		public ProgressBar progressBar1;

		public ProgressForm()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Only a true disposing call releases the component container; finalizer calls skip
			// it.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ResourceManager resourceManager = new ResourceManager(Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandleFromToken(33554538)));
			this.progressBar1 = new ProgressBar();
			this.SuspendLayout();
			this.progressBar1.Dock = DockStyle.Fill;
			this.progressBar1.Location = new Point(0, 0);
			this.progressBar1.Name = EmbeddedResourceLoader.DecryptResourceString(13940);
			this.progressBar1.Size = new Size(123, 10);
			this.progressBar1.TabIndex = 0;
			this.progressBar1.Value = 65;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(123, 10);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = (Icon)resourceManager.GetObject(EmbeddedResourceLoader.DecryptResourceString(13968));
			this.Name = EmbeddedResourceLoader.DecryptResourceString(13992);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = EmbeddedResourceLoader.DecryptResourceString(14018);
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs once before first use, so registration precedes every InitializeComponent call.
		/// </summary>
		static ProgressForm()
		{
			ResourceResolver.Register();
		}

		internal static void StartApplication()
		{
			AppBootstrap.PrepareRuntime();
		}
	}
}
