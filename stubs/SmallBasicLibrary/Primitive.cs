// A stand-in for Microsoft Small Basic's library: Primitive, Small Basic's one kind of value,
// text that is read as a number where it holds one.
using System;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
	public struct Primitive
	{
		/// <summary>
		/// Holds only text; the real Small Basic Primitive can also hold an array of values, which
		/// this stub cannot.
		/// </summary>
		private readonly string text;

		private Primitive(string text)
		{
			this.text = text;
		}

		internal double Number
		{
			get
			{
				double number;
				IsNumber(out number);
				return number;
			}
		}

		private bool IsNumber(out double number)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		public static implicit operator Primitive(string text)
		{
			return new Primitive(text);
		}

		public static implicit operator Primitive(double number)
		{
			return new Primitive(number.ToString(CultureInfo.InvariantCulture));
		}

		public static implicit operator Primitive(bool value)
		{
			return new Primitive(value ? "True" : "False");
		}

		public static bool ConvertToBoolean(Primitive value)
		{
			return string.Equals(value.text, "true", StringComparison.OrdinalIgnoreCase);
		}

		public static Primitive operator +(Primitive a, Primitive b)
		{
			double x, y;
			if (a.IsNumber(out x) && b.IsNumber(out y))
			{
				return x + y;
			}
			return a.text + b.text;
		}

		public static Primitive operator -(Primitive a, Primitive b)
		{
			return a.Number - b.Number;
		}

		public static Primitive operator /(Primitive a, Primitive b)
		{
			return a.Number / b.Number;
		}

		public static Primitive operator &(Primitive a, Primitive b)
		{
			return ConvertToBoolean(a) && ConvertToBoolean(b);
		}

		public static bool operator ==(Primitive a, Primitive b)
		{
			double x, y;
			if (a.IsNumber(out x) && b.IsNumber(out y))
			{
				return x == y;
			}
			return string.Equals(a.text, b.text, StringComparison.OrdinalIgnoreCase);
		}

		public static bool operator !=(Primitive a, Primitive b)
		{
			return !(a == b);
		}

		public static bool operator <(Primitive a, Primitive b)
		{
			return a.Number < b.Number;
		}

		public static bool operator >(Primitive a, Primitive b)
		{
			return a.Number > b.Number;
		}

		public static bool operator <=(Primitive a, Primitive b)
		{
			return a.Number <= b.Number;
		}

		public static bool operator >=(Primitive a, Primitive b)
		{
			return a.Number >= b.Number;
		}

		public override string ToString()
		{
			return text ?? "";
		}
	}
}
