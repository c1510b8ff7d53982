// Stand-in for Microsoft's Small Basic library (SmallBasicLibrary): the text window, text, math and program members the program calls.
using System;
using System.Threading;

namespace Microsoft.SmallBasic.Library
{
	public delegate void SmallBasicCallback();

	public static class TextWindow
	{
		private static int _left;
		private static int _top;

		public static Primitive CursorLeft
		{
			set
			{
				_left = (int)value.Number;
				MoveCursor();
			}
		}

		public static Primitive CursorTop
		{
			set
			{
				_top = (int)value.Number;
				MoveCursor();
			}
		}

		public static Primitive ForegroundColor
		{
			set
			{
				if (!Console.IsOutputRedirected)
				{
					// Only numbers are read here: a colour name such as Red has Number 0 and gives
					// black, unlike Small Basic, which also takes colour names.
					Console.ForegroundColor = (ConsoleColor)(int)value.Number;
				}
			}
		}

		public static Primitive BackgroundColor
		{
			set
			{
				if (!Console.IsOutputRedirected)
				{
					Console.BackgroundColor = (ConsoleColor)(int)value.Number;
				}
			}
		}

		public static void Write(Primitive data)
		{
			Console.Write(data.ToString());
		}

		public static void WriteLine(Primitive data)
		{
			Console.WriteLine(data.ToString());
		}

		public static void Clear()
		{
			if (!Console.IsOutputRedirected)
			{
				Console.Clear();
			}
		}

		public static void PauseIfVisible()
		{
			if (!Console.IsInputRedirected)
			{
				Console.ReadKey(true);
			}
		}

		private static void MoveCursor()
		{
			if (!Console.IsOutputRedirected)
			{
				Console.SetCursorPosition(_left, _top);
			}
		}
	}

	public static class Text
	{
		public static Primitive GetLength(Primitive text) => text.ToString().Length;

		public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
		{
			string value = text.ToString();
			int from = System.Math.Max((int)start.Number - 1, 0);
			int count = System.Math.Min((int)length.Number, value.Length - from);
			return count < 1 ? "" : value.Substring(from, count);
		}

		public static Primitive Append(Primitive text1, Primitive text2) => text1.ToString() + text2.ToString();

		public static Primitive IsSubText(Primitive text, Primitive subText) => Primitive.Of(text.ToString().Contains(subText.ToString()));
	}

	public static class Math
	{
		public static Primitive GetDegrees(Primitive angle) => (double)angle.Number * 180 / System.Math.PI;

		public static Primitive GetRadians(Primitive angle) => (double)angle.Number * System.Math.PI / 180;

		public static Primitive Sin(Primitive angle) => System.Math.Sin((double)angle.Number);

		public static Primitive Cos(Primitive angle) => System.Math.Cos((double)angle.Number);

		public static Primitive ArcSin(Primitive sinValue) => System.Math.Asin((double)sinValue.Number);

		public static Primitive ArcTan(Primitive tanValue) => System.Math.Atan((double)tanValue.Number);
	}

	public static class Program
	{
		public static void Delay(Primitive milliSeconds)
		{
			Thread.Sleep((int)milliSeconds.Number);
		}

		public static void End()
		{
			Environment.Exit(0);
		}
	}
}

namespace Microsoft.SmallBasic.Library.Internal
{
	public static class SmallBasicApplication
	{
		public static void BeginProgram()
		{
		}

		public static void EndProgram()
		{
			Library.Program.End();
		}
	}
}
