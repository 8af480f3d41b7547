// A stand-in for Microsoft Small Basic's library: ImageList, Math, Program, TextWindow and the
// start and end of a program, Internal.SmallBasicApplication.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace Microsoft.SmallBasic.Library
{
	public static class ImageList
	{
		private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

		// An image is named by the path it was loaded from, which GraphicsWindow.DrawImage takes too.
		public static Primitive LoadImage(Primitive path)
		{
			Get(path);
			return path;
		}

		public static Primitive GetWidthOfImage(Primitive name)
		{
			return Get(name).Width;
		}

		public static Primitive GetHeightOfImage(Primitive name)
		{
			return Get(name).Height;
		}

		internal static Image Get(Primitive path)
		{
			string file = path.ToString();
			Image image;
			if (!images.TryGetValue(file, out image))
			{
				// Read through a stream: Image.FromFile does not see the paths that MONO_IOMAP maps.
				image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
				images[file] = image;
			}
			return image;
		}
	}

	public static class Math
	{
		private static readonly Random random = new Random();

		// A whole number from 0 to max, both included.
		public static Primitive GetRandomNumber(Primitive max)
		{
			return random.Next((int)max.Number + 1);
		}
	}

	public static class Program
	{
		public static Primitive Directory
		{
			get
			{
				return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			}
		}

		public static void Delay(Primitive milliseconds)
		{
			Thread.Sleep((int)milliseconds.Number);
		}

		public static void End()
		{
			Environment.Exit(0);
		}
	}

	public static class TextWindow
	{
		// The stand-in never shows a text window, so there is no key to wait for.
		public static void PauseIfVisible()
		{
		}
	}

	public static class Internal
	{
		public static class SmallBasicApplication
		{
			// The window's thread, once GraphicsWindow has opened it.
			internal static Thread window;

			// Nothing needs setting up before the program runs.
			public static void BeginProgram()
			{
			}

			// The program goes on until its window is closed, which ends the process.
			public static void EndProgram()
			{
				if (window != null)
				{
					window.Join();
				}
			}
		}
	}
}
