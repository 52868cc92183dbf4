/*
 * Describes how one CSV column is mapped: an optional new key name and an optional
 * string-to-object transform, with stock transforms that return 0 when parsing fails.
 */
using System;

public class CsvColumn
{
		public string name;
		public Func<string, object> Transform;

		public CsvColumn(Func<string, object> transform = null)
		{
				Transform = transform;
		}

		public CsvColumn(string name, Func<string, object> transform = null)
		{
				this.name = name;
				Transform = transform;
		}

		public static object ToInt32(string val)
		{
				int value;
				return int.TryParse(val, out value) ? value : 0;
		}

		public static object ToSingle(string val)
		{
				float value;
				return float.TryParse(val, out value) ? value : 0;
		}

		public static object ToBoolean(string val)
		{
				// Booleans come out as ints: "1" gives 1, unparsable text gives 0.
				return ToInt32(val);
		}
}
