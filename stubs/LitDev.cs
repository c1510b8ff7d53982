// Stand-in for the LitDev extension (LitDev): LDText.Replace and the key events of LDTextWindow.
using System;
using System.Threading;
using Microsoft.SmallBasic.Library;

namespace LitDev
{
	public static class LDText
	{
		public static Primitive Replace(Primitive text, Primitive oldText, Primitive newText) => text.ToString().Replace(oldText.ToString(), newText.ToString());
	}

	public static class LDTextWindow
	{
		private static SmallBasicCallback _keyDown;
		private static Thread _reader;

		public static Primitive LastKey { get; private set; }

		public static event SmallBasicCallback KeyDown
		{
			add
			{
				_keyDown += value;
				if (_reader == null)
				{
					_reader = new Thread(ReadKeys) { IsBackground = true };
					_reader.Start();
				}
			}
			remove
			{
				_keyDown -= value;
			}
		}

		private static void ReadKeys()
		{
			while (true)
			{
				// With redirected input this stub takes each trimmed line as the key name, unlike
				// LitDev, which reports real key presses.
				if (Console.IsInputRedirected)
				{
					string line = Console.ReadLine();
					if (line == null)
					{
						return;
					}
					LastKey = line.Trim();
				}
				else
				{
					LastKey = KeyName(Console.ReadKey(true).Key);
				}
				_keyDown?.Invoke();
			}
		}

		private static string KeyName(ConsoleKey key) => key switch
		{
			ConsoleKey.Enter => "Return",
			ConsoleKey.Backspace => "Back",
			ConsoleKey.UpArrow => "Up",
			ConsoleKey.DownArrow => "Down",
			ConsoleKey.OemComma => "Oemcomma",
			ConsoleKey.Divide => "OemQuestion",
			_ => key.ToString()
		};
	}
}
