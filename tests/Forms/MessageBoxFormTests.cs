using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MessageBoxApp;
using Xunit;

namespace Program.Tests.Forms
{
    public class MessageBoxFormTests
    {
        [Fact]
        public void ShownFormHoldsWhatWasSetAndItsButtonClosesIt()
        {
            using (var form = new MessageBoxForm())
            {
                form.MessageBoxCaption = "Heading";
                form.MessageBoxText = "Body";
                form.MessageBoxGradientBegin = Color.Red;
                form.MessageBoxGradientEnd = Color.Blue;
                form.Show();
                var panel = form.Controls.OfType<MessageBoxForm.GradientPanel>().Single();
                var labels = panel.Controls.OfType<Label>().ToList();
                Assert.Contains(labels, l => l.Text == "Heading");
                Assert.Contains(labels, l => l.Text == "Body");
                Assert.Equal(Color.Red, panel.BeginColor);
                Assert.Equal(Color.Blue, panel.EndColor);
                using (var bitmap = new Bitmap(panel.Width, panel.Height))
                {
                    panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
                    var left = bitmap.GetPixel(1, panel.Height / 2);
                    var right = bitmap.GetPixel(panel.Width - 2, panel.Height / 2);
                    Assert.True(left.R > 200 && left.B < 60, left.ToString());
                    Assert.True(right.B > 200 && right.R < 60, right.ToString());
                }
                panel.Controls.OfType<Button>().Single().PerformClick();
                Assert.False(form.Visible);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void BothPropertyPairsReachTheSameLabelsAndPanel()
        {
            using (var form = new MessageBoxForm())
            {
                form.Snag_Caption = "Caption";
                form.Snag_Text = "Text";
                form.Gradient_Begin = Color.Green;
                form.Gradient_End = Color.Yellow;
                Assert.Equal("Caption", form.MessageBoxCaption);
                Assert.Equal("Text", form.MessageBoxText);
                Assert.Equal(Color.Green, form.MessageBoxGradientBegin);
                Assert.Equal(Color.Yellow, form.MessageBoxGradientEnd);
            }
        }

        [Fact]
        public void ProgressFormOpensAsSmallTopMostToolWindowWithItsBar()
        {
            using (var form = new ProgressForm())
            {
                Assert.Equal(new Size(123, 10), form.ClientSize);
                form.Show();
                Assert.True(form.Visible);
                Assert.True(form.TopMost);
                Assert.Equal(FormBorderStyle.FixedToolWindow, form.FormBorderStyle);
                Assert.Same(form.progressBar1, form.Controls.Cast<Control>().Single());
                Assert.Equal(65, form.progressBar1.Value);
                form.Close();
            }
        }

        [Fact]
        public void StartupStaysBehindTheRefusedActivation()
        {
            var error = Assert.Throws<System.TypeInitializationException>(() => new App.Startup.StartupInitializer());
            Assert.IsType<System.UnauthorizedAccessException>(error.InnerException);
        }
    }
}
