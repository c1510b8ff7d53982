/*
 * Runs an interactive right-triangle calculator in the text window: _Main draws a triangle sketch,
 * labels and five white input fields, then idles while keyb, attached to LDTextWindow.KeyDown,
 * handles each key press. The five fields live in fd, each holding column, row, text and colour
 * code; colour 0 marks a value confirmed with Enter, 1 a computed value and 8 an unconfirmed or
 * cleared one. calc counts the colour-0 fields and, given exactly two, derives the other three
 * from right-triangle relations, then redraws all fields. keyb must run code before it reads dn,
 * and oldstr and oldcl are captured whenever the current field changes.
 */
using Microsoft.SmallBasic.Library;
using Microsoft.SmallBasic.Library.Internal;

internal sealed class _SmallBasicProgram
{
	/// <summary>
	/// Result of code for key k: a digit, ".", "" when a second decimal point must be dropped, or
	/// "False" for a key that types nothing.
	/// </summary>
	private static Primitive dn;
	private static Primitive ni;
	/// <summary>
	/// Name of the last key reported by LDTextWindow, read by code.
	/// </summary>
	private static Primitive k;
	/// <summary>
	/// dk[n][1] and dk[n][2] hold the top-row and keypad key names for digit n, 0 to 9.
	/// </summary>
	private static Primitive dk;
	/// <summary>
	/// Fields 1 to 5 are leg a, leg b, hypotenuse, angle A and angle B; part 1 is the column, 2 the
	/// row, 3 the text and 4 the colour code.
	/// </summary>
	private static Primitive fd;
	/// <summary>
	/// Index 1 to 5 of the field being edited.
	/// </summary>
	private static Primitive cf;
	private static Primitive ij;
	private static Primitive str;
	/// <summary>
	/// 1 after Delete or Enter on the current field, 0 after any edit; while it is 0, leaving the
	/// field with an arrow key restores oldstr and oldcl.
	/// </summary>
	private static Primitive entfl;
	/// <summary>
	/// Text and colour of the current field when it was entered or last confirmed with Enter.
	/// </summary>
	private static Primitive oldstr;
	private static Primitive oldcl;
	private static Primitive i;
	/// <summary>
	/// Number of fields with colour 0, that is, values the user confirmed.
	/// </summary>
	private static Primitive bln;
	/// <summary>
	/// Lower and higher indices of the two confirmed fields when bln is 2.
	/// </summary>
	private static Primitive f1;
	private static Primitive f2;
	private static Primitive j;
	private static Primitive y;

	private static Primitive Field(Primitive index, Primitive part)
	{
		return Primitive.GetArrayValue(Primitive.GetArrayValue(fd, index), part);
	}

	/// <summary>
	/// Small Basic arrays are values, so the inner entry is read, updated at part and stored back
	/// into fd; updating only the inner array would leave fd unchanged.
	/// </summary>
	private static void SetField(Primitive index, Primitive part, Primitive value)
	{
		fd = Primitive.SetArrayValue(Primitive.SetArrayValue(value, Primitive.GetArrayValue(fd, index), part), fd, index);
	}

	internal static void _Main()
	{
		SmallBasicApplication.BeginProgram();
		LitDev.LDTextWindow.KeyDown += keyb;
		// Editing starts on field 1; oldcl 8 matches that field's starting colour.
		cf = 1;
		oldstr = "";
		oldcl = 8;
		entfl = 0;
		// Digit n matches both its top-row key name and its keypad key name.
		for (i = 0; Primitive.ConvertToBoolean(i <= 9); i += 1)
		{
			dk = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"D" + i, Primitive.GetArrayValue(dk, i), 1), dk, i);
			dk = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"NumPad" + i, Primitive.GetArrayValue(dk, i), 2), dk, i);
		}
		// Each field's box starts just after its label, so field 3 starts at column 22, after the
		// longer hypotenuse label.
		SetField(1, 1, 17);
		SetField(1, 2, 10);
		SetField(2, 1, 17);
		SetField(2, 2, 11);
		SetField(3, 1, 22);
		SetField(3, 2, 12);
		SetField(4, 1, 11);
		SetField(4, 2, 14);
		SetField(5, 1, 11);
		SetField(5, 2, 15);
		// Every field starts empty and grey, so the first calc finds nothing confirmed and
		// computes nothing.
		for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
		{
			SetField(i, 3, "");
			SetField(i, 4, 8);
		}
		// The sketch has a vertical leg at column 3 from row 1 to row 7 and a bottom leg along row
		// 7. The hypotenuse is a staircase of "---" pieces from (4,1) to (19,6), dropping one row
		// every three columns.
		TextWindow.Clear();
		TextWindow.CursorLeft = 3;
		TextWindow.CursorTop = 1;
		TextWindow.Write("+");
		for (i = 2; Primitive.ConvertToBoolean(i <= 6); i += 1)
		{
			TextWindow.CursorLeft = 3;
			TextWindow.CursorTop = i;
			TextWindow.Write("|");
		}
		TextWindow.CursorLeft = 3;
		TextWindow.CursorTop = 7;
		TextWindow.Write("+---------------------+");
		y = 1;
		for (i = 4; Primitive.ConvertToBoolean(i <= 19); i += 3)
		{
			TextWindow.CursorLeft = i;
			TextWindow.CursorTop = y;
			TextWindow.Write("---");
			y += 1;
		}
		// A right-angle mark is drawn at corner C, followed by the vertex and side letters.
		TextWindow.CursorLeft = 5;
		TextWindow.CursorTop = 6;
		TextWindow.Write("|");
		TextWindow.CursorLeft = 4;
		TextWindow.CursorTop = 5;
		TextWindow.Write("_");
		TextWindow.CursorLeft = 1;
		TextWindow.CursorTop = 4;
		TextWindow.Write("a");
		TextWindow.CursorLeft = 14;
		TextWindow.CursorTop = 8;
		TextWindow.Write("b");
		TextWindow.CursorLeft = 16;
		TextWindow.CursorTop = 3;
		TextWindow.Write("c");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 8;
		TextWindow.Write("C");
		TextWindow.CursorLeft = 26;
		TextWindow.CursorTop = 8;
		TextWindow.Write("A");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 0;
		TextWindow.Write("B");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 10;
		TextWindow.Write("Катет a |BC| = ");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 11;
		TextWindow.Write("Катет b |AC| = ");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 12;
		TextWindow.Write("Гипотенуза с |AB| = ");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 14;
		TextWindow.Write("Угол А = ");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 15;
		TextWindow.Write("Угол B = ");
		TextWindow.CursorLeft = 2;
		TextWindow.CursorTop = 16;
		TextWindow.Write("Угол C = ");
		// Angle C is always 90, so it is printed once and is never handled as a field.
		TextWindow.BackgroundColor = 15;
		TextWindow.ForegroundColor = 0;
		TextWindow.Write("90.0                 ");
		TextWindow.BackgroundColor = 0;
		TextWindow.ForegroundColor = 7;
		TextWindow.CursorTop = 0;
		TextWindow.CursorLeft = 20;
		TextWindow.WriteLine("Калькулятор треугольников v. 2.3 (с) GallaRo 10.11.2021");
		TextWindow.CursorTop = 18;
		TextWindow.CursorLeft = 0;
		TextWindow.WriteLine("Расчёт - автоматически после ввода двух значений. Углы - в градусах. Cтрелки - смена поля,");
		TextWindow.Write("BS, цифры, точки - редактирование поля, Del - очистка поля, Enter - ввод данных поля, Esc - выход.");
		// The background stays white from here on; writef and calc never set it, so every later
		// field redraw appears on white.
		TextWindow.BackgroundColor = 15;
		TextWindow.ForegroundColor = 0;
		TextWindow.CursorLeft = 17;
		TextWindow.CursorTop = 10;
		TextWindow.Write("                     ");
		TextWindow.CursorLeft = 17;
		TextWindow.CursorTop = 11;
		TextWindow.Write("                     ");
		TextWindow.CursorLeft = 22;
		TextWindow.CursorTop = 12;
		TextWindow.Write("                     ");
		TextWindow.CursorLeft = 11;
		TextWindow.CursorTop = 14;
		TextWindow.Write("                     ");
		TextWindow.CursorLeft = 11;
		TextWindow.CursorTop = 15;
		TextWindow.Write("                     ");
		// In this first draw bln is 0, so calc only shows the grey 0 placeholders and leaves the
		// cursor in field 1.
		calc();
		// Keeps the program alive: input arrives only through keyb, and Escape ends the program
		// from there.
		while (Primitive.ConvertToBoolean("True"))
		{
			Program.Delay(100);
		}
		TextWindow.PauseIfVisible();
		SmallBasicApplication.EndProgram();
	}
	/// <summary>
	/// Maps the key name in k to dn. For example, k = "NumPad7" matches dk[7][2] and gives 7,
	/// "Oemcomma" gives ".", and "Up" gives "False".
	/// </summary>
	internal static void code()
	{
		dn = "";
		for (ni = 0; Primitive.ConvertToBoolean(ni <= 9); ni += 1)
		{
			if (Primitive.ConvertToBoolean(Primitive.op_Or(k == Primitive.GetArrayValue(Primitive.GetArrayValue(dk, ni), 1), k == Primitive.GetArrayValue(Primitive.GetArrayValue(dk, ni), 2))))
			{
				dn = ni;
			}
		}
		// The decimal-point keys are checked only when no digit matched.
		if (Primitive.ConvertToBoolean(Primitive.op_And(dn == (Primitive)"", Primitive.op_Or(Primitive.op_Or(Primitive.op_Or(k == (Primitive)"Decimal", k == (Primitive)"OemQuestion"), k == (Primitive)"OemPeriod"), k == (Primitive)"Oemcomma"))))
		{
			dn = ".";
		}
		if (Primitive.ConvertToBoolean(dn == (Primitive)""))
		{
			dn = "False";
		}
	}
	/// <summary>
	/// Redraws only field cf, blanking 22 cells from its column to column+21 before writing its
	/// text in its colour. Text over 21 characters is cut to its first 20 and shown after a "~";
	/// the cut text is also saved in fd, so the stored value itself is shortened. An empty field
	/// shows a grey 0 and leaves the cursor on it, so the next character overwrites the
	/// placeholder.
	/// </summary>
	internal static void writef()
	{
		TextWindow.CursorTop = Field(cf, 2);
		for (ij = Field(cf, 1); Primitive.ConvertToBoolean(ij <= Field(cf, 1) + 21); ij += 1)
		{
			TextWindow.CursorLeft = ij;
			TextWindow.Write(" ");
		}
		TextWindow.ForegroundColor = Field(cf, 4);
		TextWindow.CursorLeft = Field(cf, 1);
		if (Primitive.ConvertToBoolean(Text.GetLength(Field(cf, 3)) > 21))
		{
			SetField(cf, 3, Text.GetSubText(Field(cf, 3), 1, 20));
			str = Text.Append("~", Field(cf, 3));
			TextWindow.Write(str);
		}
		else
		{
			TextWindow.Write(Field(cf, 3));
		}
		if (Primitive.ConvertToBoolean(Field(cf, 3) == (Primitive)""))
		{
			TextWindow.CursorLeft = Field(cf, 1);
			TextWindow.ForegroundColor = 8;
			TextWindow.Write("0");
			TextWindow.CursorLeft = Field(cf, 1);
		}
	}
	/// <summary>
	/// Typing keys edit the current field, Delete clears it and Enter confirms it and recalculates.
	/// Up and Down move between fields with wrap-around, Back removes the last character, Escape
	/// ends the program, and other keys are ignored.
	/// </summary>
	internal static void keyb()
	{
		k = LitDev.LDTextWindow.LastKey;
		code();
		if (Primitive.ConvertToBoolean(dn != (Primitive)"False"))
		{
			// A second decimal point is dropped when the text already holds "." or ",", so typing
			// "." after "3.5" leaves "3.5".
			if (Primitive.ConvertToBoolean(Primitive.op_And(dn == (Primitive)".", Primitive.op_Or(Text.IsSubText(Field(cf, 3), dn), Text.IsSubText(Field(cf, 3), ",")))))
			{
				dn = "";
			}
			// Typing stops at 21 characters, the width writef can show without cutting.
			if (Primitive.ConvertToBoolean(Text.GetLength(Field(cf, 3)) < 21))
			{
				SetField(cf, 3, Text.Append(Field(cf, 3), dn));
			}
			entfl = 0;
			// Any edit makes the field unconfirmed until Enter, so calc stops counting it.
			SetField(cf, 4, 8);
			writef();
		}
		else if (Primitive.ConvertToBoolean(k == (Primitive)"Delete"))
		{
			// A cleared field is grey but counts as settled, so moving away keeps it empty instead
			// of restoring oldstr.
			entfl = 1;
			SetField(cf, 3, "");
			SetField(cf, 4, 8);
			writef();
		}
		else if (Primitive.ConvertToBoolean(k == (Primitive)"Return"))
		{
			entfl = 1;
			oldstr = Field(cf, 3);
			oldcl = 0;
			SetField(cf, 4, 0);
			// The second call recounts from the colours the first call left. For example, with a
			// side and angle A confirmed, entering angle B makes the first call see bln 3, grey
			// everything and keep only B at 0. The second call then sees bln 1 and sets A to 90
			// minus B.
			calc();
			calc();
		}
		else if (Primitive.ConvertToBoolean(k == (Primitive)"Up"))
		{
			// Leaving a field with unconfirmed edits restores its text and colour from oldstr and
			// oldcl, so half-typed values are discarded.
			if (Primitive.ConvertToBoolean(entfl == 0))
			{
				SetField(cf, 3, oldstr);
				SetField(cf, 4, oldcl);
				writef();
			}
			else
			{
				entfl = 0;
			}
			cf = cf - 1;
			if (Primitive.ConvertToBoolean(cf < 1))
			{
				cf = 5;
			}
			// The new field's state is saved for a later restore, and the cursor is placed after
			// its text, at most 21 cells in.
			oldcl = Field(cf, 4);
			oldstr = Field(cf, 3);
			TextWindow.CursorTop = Field(cf, 2);
			if (Primitive.ConvertToBoolean(Text.GetLength(Field(cf, 3)) > 21))
			{
				TextWindow.CursorLeft = Field(cf, 1) + 21;
			}
			else
			{
				TextWindow.CursorLeft = Field(cf, 1) + Text.GetLength(Field(cf, 3));
			}
		}
		else if (Primitive.ConvertToBoolean(k == (Primitive)"Down"))
		{
			if (Primitive.ConvertToBoolean(entfl == 0))
			{
				SetField(cf, 3, oldstr);
				SetField(cf, 4, oldcl);
				writef();
			}
			else
			{
				entfl = 0;
			}
			// Works like Up but moves forward, wrapping from field 5 to field 1.
			cf = cf + 1;
			if (Primitive.ConvertToBoolean(cf > 5))
			{
				cf = 1;
			}
			oldcl = Field(cf, 4);
			oldstr = Field(cf, 3);
			TextWindow.CursorTop = Field(cf, 2);
			if (Primitive.ConvertToBoolean(Text.GetLength(Field(cf, 3)) > 21))
			{
				TextWindow.CursorLeft = Field(cf, 1) + 21;
			}
			else
			{
				TextWindow.CursorLeft = Field(cf, 1) + Text.GetLength(Field(cf, 3));
			}
		}
		else if (Primitive.ConvertToBoolean(k == (Primitive)"Back"))
		{
			entfl = 0;
			// Keeps the first length minus one characters, and the field becomes unconfirmed.
			SetField(cf, 3, Text.GetSubText(Field(cf, 3), 1, Text.GetLength(Field(cf, 3)) - 1));
			SetField(cf, 4, 8);
			writef();
		}
		else
		{
			if (!Primitive.ConvertToBoolean(k == (Primitive)"Escape"))
			{
				return;
			}
			TextWindow.BackgroundColor = 0;
			// The farewell text is rewritten in colours 1 to 15, 100 ms apart, before the program
			// ends.
			for (i = 1; Primitive.ConvertToBoolean(i <= 15); i += 1)
			{
				TextWindow.ForegroundColor = i;
				TextWindow.CursorLeft = 0;
				TextWindow.CursorTop = 20;
				TextWindow.WriteLine("                                  До свидания!");
				Program.Delay(100);
			}
			Program.End();
		}
	}
	/// <summary>
	/// Fields 1 to 3 are sides and fields 4 and 5 are angles A and B, with A + B = 90 because C is
	/// the right angle. Computed fields get colour 1, which is not counted, so each call treats
	/// only colour-0 fields as inputs.
	/// </summary>
	internal static void calc()
	{
		bln = 0;
		for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
		{
			if (Primitive.ConvertToBoolean(Field(i, 4) == 0))
			{
				bln += 1;
			}
		}
		// Confirmed values of zero or less become 1, so divisions and trigonometry get positive
		// values.
		for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
		{
			if (Primitive.ConvertToBoolean(Primitive.op_And(Field(i, 4) == 0, Field(i, 3) <= 0)))
			{
				SetField(i, 3, 1);
			}
		}
		// A confirmed angle of 90 or more becomes 89, and the other angle's text is set to 1.
		if (Primitive.ConvertToBoolean(Primitive.op_And(Field(4, 4) == 0, Field(4, 3) >= 90)))
		{
			SetField(4, 3, 89);
			SetField(5, 3, 1);
		}
		if (Primitive.ConvertToBoolean(Primitive.op_And(Field(5, 4) == 0, Field(5, 3) >= 90)))
		{
			SetField(5, 3, 89);
			SetField(4, 3, 1);
		}
		// With one confirmed value, only an angle yields anything: its complement. The sides are
		// greyed but keep their text.
		if (Primitive.ConvertToBoolean(bln == 1))
		{
			if (Primitive.ConvertToBoolean(Field(4, 4) == 0))
			{
				SetField(5, 3, 90 - Field(4, 3));
				SetField(5, 4, 1);
				for (i = 1; Primitive.ConvertToBoolean(i <= 3); i += 1)
				{
					SetField(i, 4, 8);
				}
			}
			else if (Primitive.ConvertToBoolean(Field(5, 4) == 0))
			{
				SetField(4, 3, 90 - Field(5, 3));
				SetField(4, 4, 1);
				for (i = 1; Primitive.ConvertToBoolean(i <= 3); i += 1)
				{
					SetField(i, 4, 8);
				}
			}
		}
		if (Primitive.ConvertToBoolean(bln == 2))
		{
			f1 = 0;
			f2 = 0;
			for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
			{
				if (Primitive.ConvertToBoolean(Field(i, 4) == 0))
				{
					if (Primitive.ConvertToBoolean(f1 == 0))
					{
						f1 = i;
					}
					else
					{
						f2 = i;
					}
				}
			}
			if (Primitive.ConvertToBoolean(f1 == 1))
			{
				if (Primitive.ConvertToBoolean(f2 == 2))
				{
					// For legs a and b, A = atan(a/b), B = 90 - A and c = b / sin B. For a = 3 and
					// b = 4, A is about 36.87, B about 53.13 and c = 4 / 0.8 = 5.
					SetField(4, 3, Math.GetDegrees(Math.ArcTan(Field(1, 3) / Field(2, 3))));
					SetField(4, 4, 1);
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
					SetField(3, 3, Field(2, 3) / Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(3, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 3))
				{
					// For leg a and the hypotenuse, A = asin(a/c) and b = c sin B; a = 3 and c = 5
					// give b = 5 * 0.8 = 4.
					SetField(4, 3, Math.GetDegrees(Math.ArcSin(Field(1, 3) / Field(3, 3))));
					SetField(4, 4, 1);
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
					SetField(2, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(2, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 4))
				{
					// For leg a and an angle, c = a / sin A and then b = c sin B.
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
					SetField(3, 3, Field(1, 3) / Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(3, 4, 1);
					SetField(2, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(2, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 5))
				{
					SetField(4, 3, 90 - Field(5, 3));
					SetField(4, 4, 1);
					SetField(3, 3, Field(1, 3) / Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(3, 4, 1);
					SetField(2, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(2, 4, 1);
				}
			}
			else if (Primitive.ConvertToBoolean(f1 == 2))
			{
				if (Primitive.ConvertToBoolean(f2 == 3))
				{
					// For leg b and the hypotenuse, B = asin(b/c) and a = c sin A.
					SetField(5, 3, Math.GetDegrees(Math.ArcSin(Field(2, 3) / Field(3, 3))));
					SetField(5, 4, 1);
					SetField(4, 3, 90 - Field(5, 3));
					SetField(4, 4, 1);
					SetField(1, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(1, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 4))
				{
					// For leg b and an angle, c = b / sin B and then a = c sin A.
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
					SetField(3, 3, Field(2, 3) / Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(3, 4, 1);
					SetField(1, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(1, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 5))
				{
					SetField(4, 3, 90 - Field(5, 3));
					SetField(4, 4, 1);
					SetField(3, 3, Field(2, 3) / Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(3, 4, 1);
					SetField(1, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(1, 4, 1);
				}
			}
			else if (Primitive.ConvertToBoolean(f1 == 3))
			{
				if (Primitive.ConvertToBoolean(f2 == 4))
				{
					// For the hypotenuse and angle A, a = c sin A and b = c cos A.
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
					SetField(1, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(4, 3))));
					SetField(1, 4, 1);
					SetField(2, 3, Field(3, 3) * Math.Cos(Math.GetRadians(Field(4, 3))));
					SetField(2, 4, 1);
				}
				else if (Primitive.ConvertToBoolean(f2 == 5))
				{
					// For the hypotenuse and angle B, b = c sin B and a = c cos B.
					SetField(4, 3, 90 - Field(5, 3));
					SetField(4, 4, 1);
					SetField(2, 3, Field(3, 3) * Math.Sin(Math.GetRadians(Field(5, 3))));
					SetField(2, 4, 1);
					SetField(1, 3, Field(3, 3) * Math.Cos(Math.GetRadians(Field(5, 3))));
					SetField(1, 4, 1);
				}
			}
			else
			{
				// Two angles fix no size, so the angle in the current field stays confirmed and
				// the other becomes its complement with colour 1, while the sides are greyed.
				if (Primitive.ConvertToBoolean(cf == 4))
				{
					SetField(5, 3, 90 - Field(4, 3));
					SetField(5, 4, 1);
				}
				else
				{
					SetField(4, 3, 90 - Field(5, 3));
					SetField(4, 4, 1);
				}
				for (i = 1; Primitive.ConvertToBoolean(i <= 3); i += 1)
				{
					SetField(i, 4, 8);
				}
				SetField(cf, 4, 0);
			}
		}
		else if (Primitive.ConvertToBoolean(bln >= 2))
		{
			// With three or more confirmed, all fields are greyed and only the current field stays
			// confirmed, so the latest entry wins.
			for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
			{
				SetField(i, 4, 8);
			}
			SetField(cf, 4, 0);
		}
		// Each field is blanked over 22 cells and drawn in its colour. A decimal comma in the
		// stored text becomes a point, and text over 21 characters is cut to 20 behind a "~", with
		// the cut stored. Empty fields show a grey 0.
		for (i = 1; Primitive.ConvertToBoolean(i <= 5); i += 1)
		{
			TextWindow.CursorTop = Field(i, 2);
			for (j = Field(i, 1); Primitive.ConvertToBoolean(j <= Field(i, 1) + 21); j += 1)
			{
				TextWindow.CursorLeft = j;
				TextWindow.Write(" ");
			}
			TextWindow.CursorLeft = Field(i, 1);
			TextWindow.ForegroundColor = Field(i, 4);
			SetField(i, 3, LitDev.LDText.Replace(Field(i, 3), ",", "."));
			str = Field(i, 3);
			if (Primitive.ConvertToBoolean(Text.GetLength(Field(i, 3)) > 21))
			{
				SetField(i, 3, Text.GetSubText(Field(i, 3), 1, 20));
				str = Text.Append("~", Field(i, 3));
			}
			TextWindow.Write(str);
			if (Primitive.ConvertToBoolean(Field(i, 3) == (Primitive)""))
			{
				TextWindow.CursorLeft = Field(i, 1);
				TextWindow.ForegroundColor = 8;
				TextWindow.Write("0");
			}
		}
		// The cursor returns to the end of the current field's text, at most 21 cells in.
		TextWindow.CursorTop = Field(cf, 2);
		if (Primitive.ConvertToBoolean(Text.GetLength(Field(cf, 3)) < 21))
		{
			TextWindow.CursorLeft = Field(cf, 1) + Text.GetLength(Field(cf, 3));
		}
		else
		{
			TextWindow.CursorLeft = Field(cf, 1) + 21;
		}
	}
}
