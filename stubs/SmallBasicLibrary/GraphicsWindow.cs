// A stand-in for Microsoft Small Basic's library: GraphicsWindow, a real Windows Forms window that
// opens on first use and runs on its own thread. What is drawn lies on a clear canvas over the
// background colour; closing the window ends the program.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
	public static class GraphicsWindow
	{
		private static Form form;

		private static PictureBox box;

		private static Bitmap canvas;

		private static int width = 640;

		private static int height = 480;

		private static Color brushColor = Color.Black;

		private static string lastKey = "";

		public static Primitive BackgroundColor
		{
			set
			{
				Call(() => box.BackColor = ColorTranslator.FromHtml(value.ToString()));
			}
		}

		public static Primitive BrushColor
		{
			set
			{
				brushColor = ColorTranslator.FromHtml(value.ToString());
			}
		}

		public static Primitive Title
		{
			set
			{
				Call(() => form.Text = value.ToString());
			}
		}

		public static Primitive Width
		{
			get
			{
				return width;
			}
			set
			{
				Resize((int)value.Number, height);
			}
		}

		public static Primitive Height
		{
			get
			{
				return height;
			}
			set
			{
				Resize(width, (int)value.Number);
			}
		}

		public static Primitive LastKey
		{
			get
			{
				return lastKey;
			}
		}

		public static Primitive GetColorFromRGB(Primitive red, Primitive green, Primitive blue)
		{
			return ColorTranslator.ToHtml(Color.FromArgb((int)red.Number, (int)green.Number, (int)blue.Number));
		}

		public static void Clear()
		{
			Draw(graphics => graphics.Clear(Color.Transparent));
		}

		public static void DrawImage(Primitive path, Primitive x, Primitive y)
		{
			Image image = ImageList.Get(path);
			Draw(graphics => graphics.DrawImage(image, (float)x.Number, (float)y.Number, image.Width, image.Height));
		}

		public static void DrawBoundText(Primitive x, Primitive y, Primitive textWidth, Primitive text)
		{
			Draw(graphics => graphics.DrawString(text.ToString(), new Font(FontFamily.GenericSansSerif, 12), new SolidBrush(brushColor), new RectangleF((float)x.Number, (float)y.Number, (float)textWidth.Number, height)));
		}

		private static void Resize(int newWidth, int newHeight)
		{
			width = newWidth;
			height = newHeight;
			Call(Fit);
		}

		// The window and a new, clear canvas take the size Width x Height.
		private static void Fit()
		{
			form.ClientSize = new Size(width, height);
			canvas = new Bitmap(width, height);
			box.Image = canvas;
		}

		private static void Draw(Action<Graphics> draw)
		{
			Call(() =>
			{
				using (Graphics graphics = Graphics.FromImage(canvas))
				{
					draw(graphics);
				}
				box.Invalidate();
			});
		}

		// Every change to the window is made on the window's own thread.
		private static void Call(MethodInvoker change)
		{
			if (form == null)
			{
				Open();
			}
			form.Invoke(change);
		}

		private static void Open()
		{
			form = new Form();
			box = new PictureBox();
			box.Dock = DockStyle.Fill;
			form.Controls.Add(box);
			Fit();
			form.KeyDown += (sender, e) => lastKey = e.KeyCode.ToString();
			ManualResetEvent shown = new ManualResetEvent(false);
			form.Shown += (sender, e) => shown.Set();
			Thread thread = new Thread(() =>
			{
				Application.Run(form);
				Environment.Exit(0);
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			shown.WaitOne();
			Internal.SmallBasicApplication.window = thread;
		}
	}
}
