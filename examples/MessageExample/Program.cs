/*
 * Builds a small DataTable for each generated message class and encodes it into text with that
 * class's Encode. Show prints each encoded line in brackets, so trailing padding stays visible. It
 * then passes the same text to the matching Decode and prints every row, with cells joined by " |
 * ".
 */
using System;
using System.Data;
using Almera.DataCollection.Group1;

namespace Almera.DataCollection.Example
{
	/// <summary>
	/// Encodes a table for each generated message into fixed-width lines and decodes the lines back.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			DataTable table1 = new DataTable();
			table1.Columns.Add("Field11", typeof(int));
			table1.Columns.Add("Field12", typeof(string));
			table1.Rows.Add(7, "ab");
			table1.Rows.Add(42, "c");
			Message1 message1 = new Message1();
			Show("Message1", message1.Encode(table1), message1.Decode);

			DataTable table2 = new DataTable();
			table2.Columns.Add("Field21", typeof(string));
			table2.Rows.Add("Hospital");
			Message2 message2 = new Message2();
			Show("Message2", message2.Encode(table2), message2.Decode);
		}

		private static void Show(string name, string encoded, Func<string, DataTable> decode)
		{
			Console.WriteLine(name + " encoded:");
			// Splits on '\n' only, so a trailing newline would show as an empty "[]" line.
			foreach (string line in encoded.Split('\n'))
			{
				Console.WriteLine("[" + line + "]");
			}
			Console.WriteLine(name + " decoded:");
			foreach (DataRow row in decode(encoded).Rows)
			{
				Console.WriteLine(string.Join(" | ", Array.ConvertAll(row.ItemArray, Convert.ToString)));
			}
		}
	}
}
