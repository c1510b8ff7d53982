// Stand-in for Microsoft's Small Basic library (SmallBasicLibrary): Primitive, the value of every variable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;

namespace Microsoft.SmallBasic.Library
{
	public struct Primitive
	{
		private string _text;
		private Dictionary<string, Primitive> _array;

		public Primitive(string text)
		{
			_text = text;
			_array = null;
		}

		internal decimal Number => IsNumber(out decimal number) ? number : 0;

		public static implicit operator Primitive(string text) => new Primitive(text);

		public static implicit operator Primitive(int number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));

		public static implicit operator Primitive(double number) => double.IsFinite(number) && System.Math.Abs(number) < 7.9e28 ? Of((decimal)number) : new Primitive(number.ToString(CultureInfo.InvariantCulture));

		public static Primitive operator +(Primitive left, Primitive right) => left.IsNumber(out decimal x) && right.IsNumber(out decimal y) ? Arithmetic(x, y, '+') : new Primitive(left.ToString() + right.ToString());

		public static Primitive operator -(Primitive left, Primitive right) => Arithmetic(left.Number, right.Number, '-');

		public static Primitive operator *(Primitive left, Primitive right) => Arithmetic(left.Number, right.Number, '*');

		public static Primitive operator /(Primitive left, Primitive right) => Arithmetic(left.Number, right.Number, '/');

		public static Primitive operator ==(Primitive left, Primitive right) => Of(left.IsNumber(out decimal x) && right.IsNumber(out decimal y) ? x == y : left.ToString() == right.ToString());

		public static Primitive operator !=(Primitive left, Primitive right) => Of(!ConvertToBoolean(left == right));

		public static Primitive operator <(Primitive left, Primitive right) => Of(left.Number < right.Number);

		public static Primitive operator >(Primitive left, Primitive right) => Of(left.Number > right.Number);

		public static Primitive operator <=(Primitive left, Primitive right) => Of(left.Number <= right.Number);

		public static Primitive operator >=(Primitive left, Primitive right) => Of(left.Number >= right.Number);

		public static Primitive op_And(Primitive left, Primitive right) => Of(ConvertToBoolean(left) && ConvertToBoolean(right));

		public static Primitive op_Or(Primitive left, Primitive right) => Of(ConvertToBoolean(left) || ConvertToBoolean(right));

		public static bool ConvertToBoolean(Primitive primitive) => string.Equals(primitive.ToString(), "True", StringComparison.OrdinalIgnoreCase);

		public static Primitive GetArrayValue(Primitive array, Primitive index) => array._array != null && array._array.TryGetValue(index.ToString(), out Primitive value) ? value : default;

		public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
		{
			Dictionary<string, Primitive> items = array._array == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array._array);
			items[index.ToString()] = value;
			// An array made here keeps no text, so its ToString gives an empty string, unlike
			// Small Basic, which writes an array as its key=value; pairs.
			return new Primitive { _array = items };
		}

		public override string ToString() => _text ?? "";

		private bool IsNumber(out decimal number) => decimal.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);

		internal static Primitive Of(bool value) => value ? "True" : "False";

		private static Primitive Of(decimal number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));

		private static Primitive Arithmetic(decimal x, decimal y, char operation)
		{
			try
			{
				return Of(Apply(x, y, operation));
			}
			catch (ArithmeticException)
			{
				return Apply((double)x, (double)y, operation);
			}
		}

		private static T Apply<T>(T x, T y, char operation) where T : INumber<T> => operation switch { '+' => x + y, '-' => x - y, '*' => x * y, _ => x / y };
	}
}
