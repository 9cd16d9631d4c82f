/*
 * Formats a number for display. Below a million in magnitude, the whole part gets comma grouping,
 * plus one rounded decimal digit when decimal places are asked for. Larger values are divided by
 * thousands and given a word suffix up to decillion.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Util {
	public Util () {

	}
	public static string FormatNumber(double floatValue, int decimalPlaces = 0) {
		bool isNegative = floatValue < 0;
		double num = Math.Floor(Math.Abs(floatValue));

		string decimalString = string.Empty;
		if (Math.Abs(floatValue) < 1000000 && decimalPlaces > 0) {
			// The whole part comes from the same rounded value as the decimal digit, so 2.96 gives 3.0.
			num = Math.Floor(Math.Abs(Math.Round(floatValue, 1)));
			string value = Math.Round(floatValue, 1).ToString(CultureInfo.InvariantCulture);
			if (value.Contains(".")) {
				decimalString = "." + Math.Round(floatValue, 1).ToString(CultureInfo.InvariantCulture).Split(".".ToCharArray())[1];
			}
			else
			{
				decimalString = ".0";
			}

		}

		string[] chars = new string[]{string.Empty, " million", " billion", " trillion",
			" quadrillion", " quintillion", " sextillion", " septillion", " octillion",
			" nonillion", " decillion" };
		int index = 0;
		string output = string.Empty;
		string number = string.Empty;
		if (num >= 1000000 && !Double.IsInfinity(num) && !Double.IsNaN(num))
		{
			num = num / 1000.0d;
			// Testing the rounded value moves up a step any value that would print as 1000:
			// 999,999,999 becomes 0.999999999 and prints as 1 billion.
			while (Math.Round(num) >= 1000.0d) {
				num = num / 1000.0d;
				index++;
			}
			// Past decillion there is no suffix, so it returns Infinity.
			if (index >= chars.Length) {
				return "Infinity";
			}
			output = chars[index];
			number = (Math.Round(num * 1000.0d) / 1000.0d).ToString("##0.###", CultureInfo.InvariantCulture);
		} else {
			number = (Math.Round(num * 1000.0d) / 1000.0d).ToString("#,##0", CultureInfo.InvariantCulture);
		}
		return (isNegative ? "-" : string.Empty) + number + decimalString + output;
	}
}
