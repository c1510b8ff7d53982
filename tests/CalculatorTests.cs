/*
 * Runs the built calculator as a child process and checks what it writes to standard output after
 * given keys. Run waits for the start screen, then sends each key name as one line of standard
 * input, which the LDTextWindow reader takes as the last key when input is redirected, and splits
 * the later output into pieces. Shown keeps the last five pieces, which the cases read as a, b, c,
 * angle A and angle B.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

public class CalculatorTests
{
	private static (string Start, string[] Writes, int ExitCode) Run(params string[] keys)
	{
		// The program is killed after 30 seconds if it is still running, so ReadToEnd below cannot
		// wait forever.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "tmp8E38.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
		using Process program = Process.Start(start);
		using CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
		using CancellationTokenRegistration kill = timeout.Token.Register(() => program.Kill());
		StringBuilder screen = new StringBuilder();
		int placeholders = 0, c;
		// Only '0' characters seen after the help line has appeared are counted; reading stops at
		// the fifth, taken as the last field placeholder, so Writes holds only output that follows
		// the keys.
		while (placeholders < 5 && (c = program.StandardOutput.Read()) >= 0)
		{
			screen.Append((char)c);
			if (c == '0' && screen.ToString().Contains("Esc - выход."))
			{
				placeholders++;
			}
		}
		// Escape is always sent last so the program exits and ReadToEnd reaches end of output;
		// with no keys only Escape is sent.
		foreach (string key in keys.Append("Escape"))
		{
			program.StandardInput.WriteLine(key);
		}
		string rest = program.StandardOutput.ReadToEnd();
		program.WaitForExit();
		// Later output is cut at each run of 22 spaces and empty pieces are dropped; the editing
		// test counts on one piece per key.
		return (screen.ToString(), rest.Split(new string(' ', 22), StringSplitOptions.RemoveEmptyEntries), program.ExitCode);
	}

	/// <summary>
	/// The goodbye pieces are dropped first, so the last five are the field values after the final
	/// key.
	/// </summary>
	private static string[] Shown(string keys) => Run(keys.Split(' ')).Writes.Where(write => !write.Contains("До свидания!")).TakeLast(5).ToArray();

	[Fact]
	public void StartScreenDrawsTheTriangleLabelsAndFields()
	{
		string start = Run().Start;
		foreach (string text in new[] { "Катет a |BC| = ", "Катет b |AC| = ", "Гипотенуза с |AB| = ", "Угол А = ", "Угол B = ", "Угол C = 90.0", "Калькулятор треугольников v. 2.3 (с) GallaRo 10.11.2021", "Расчёт - автоматически после ввода двух значений.", "Enter - ввод данных поля, Esc - выход." })
		{
			Assert.Contains(text, start);
		}
	}

	[Fact]
	public void EditingAppendsDigitsOnePointAndTakesOffOrClears()
	{
		string[] keys = new[] { "D1", "NumPad2", "OemPeriod", "Decimal", "Back", "Delete", "Back", "D3" }.Concat(Enumerable.Repeat("D9", 22)).ToArray();
		string[] writes = Run(keys).Writes;
		// Trace: D1 gives 1, NumPad2 12, OemPeriod 12., a second point via Decimal leaves 12.,
		// Back 12, Delete 0, Back on 0 stays 0, D3 replaces the 0 with 3, D9 gives 39.
		Assert.Equal(new[] { "1", "12", "12.", "12.", "12", "0", "0", "3", "39" }, writes.Take(9));
		// Pieces 27 to 29 answer the 20th to 22nd D9, and all three hold 3 and twenty nines, so
		// the text stops growing at 21 characters.
		Assert.Equal(Enumerable.Repeat("3" + new string('9', 20), 3), writes.Skip(27).Take(3));
	}

	[Fact]
	public void MovingUndoesTextNotEnteredAndWraps()
	{
		string[] writes = Run("D3", "Return", "D7", "Down", "Up", "Up", "D6", "D0", "Return").Writes;
		// Piece 11 answers Down: the 37 never confirmed with Return falls back to 3.
		Assert.Equal(new[] { "37", "3" }, writes.Skip(11).Take(2));
		// Up from the first field wraps to the last, so 60 goes to angle B: a = 3, b = 3 * tan 60
		// = 5.196..., c = 3 / cos 60 = 6, A = 30.
		Assert.Equal(new[] { "3", "5.19615242270664", "6", "30", "60" }, writes.Skip(22).Take(5));
	}

	[Fact]
	public void EnteredLegsGiveHypotenuseAndAngles()
	{
		Assert.Equal(new[] { "3", "4", "5", "36.869897645844", "53.130102354156" }, Shown("D3 Return Down D4 Return"));
	}

	/// <summary>
	/// In the last case a, b, c and A are entered in turn and the result follows only c = 10 and A
	/// = 30; an angle of 95 is shown as 89 with 1 left for B.
	/// </summary>
	[Theory]
	[InlineData("D3 Return Down Down D5 Return", "3|4.0|5|36.869897645844|53.130102354156")]
	[InlineData("Down Down D1 D0 Return Down D3 D0 Return", "5.0|8.660254037844390|10|30|60")]
	[InlineData("Up Up D4 D5 Return Down Down D1 Return", "1|~1.000000000000000000|~1.414213562373096097|45|45")]
	[InlineData("Up Up D3 D0 Return", "0|0|0|30|60")]
	[InlineData("Up Up D3 D0 Return Down Delete D7 D0 Return", "0|0|0|20|70")]
	[InlineData("Return Down OemPeriod Return", "1|1|~1.414213562373096097|45|45")]
	[InlineData("Up Up D9 D5 Return", "0|0|0|89|1")]
	[InlineData("D3 Return Down D4 Return Down Delete D1 D0 Return Down Delete D3 D0 Return", "5.0|8.660254037844390|10|30|60")]
	public void SolvingFollowsTheRules(string keys, string shown)
	{
		Assert.Equal(shown.Split('|'), Shown(keys));
	}

	[Fact]
	public void EscapeSaysGoodbyeInFifteenColoursAndExits()
	{
		(string _, string[] writes, int exitCode) = Run();
		// With no keys but Escape, the goodbye text must appear in exactly 15 pieces and the exit
		// code must be 0.
		Assert.Equal(15, writes.Count(write => write.Contains("До свидания!")));
		Assert.Equal(0, exitCode);
	}
}
