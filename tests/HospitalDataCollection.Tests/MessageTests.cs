/*
 * Checks the fixed-width text encoding of Message1 and Message2: Encode turns DataTable rows into
 * newline-separated records, and Decode parses them back into typed columns. As these tests show,
 * Message1 has a two-digit int Field11 and a two-character string Field12, and Message2 has a
 * ten-character string Field21.
 */
using System;
using System.Data;
using Almera.DataCollection.Group1;
using Xunit;

namespace Almera.DataCollection.Tests
{
	public class MessageTests
	{
		[Fact]
		public void EncodePadsIntsWithZerosAndStringsWithSpaces()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Field11", typeof(int));
			table.Columns.Add("Field12", typeof(string));
			// 7 becomes "07" and "a" becomes "a ", so each record is four characters wide.
			table.Rows.Add(7, "a");
			table.Rows.Add(42, "bc");
			table.Rows.Add(DBNull.Value, DBNull.Value);

			// a null field is left blank, so the record keeps its width
			Assert.Equal("07a \n42bc\n    ", new Message1().Encode(table));
		}

		[Fact]
		public void DecodeReadsTypedRowsFromFixedWidthLines()
		{
			// Decode restores the column types, so Field11 comes back as an int, and string fields
			// keep their padding.
			DataTable table = new Message1().Decode("07a \n42bc");

			Assert.Equal(typeof(int), table.Columns["Field11"].DataType);
			Assert.Equal(2, table.Rows.Count);
			Assert.Equal(7, table.Rows[0]["Field11"]);
			Assert.Equal("a ", table.Rows[0]["Field12"]);
			Assert.Equal(42, table.Rows[1]["Field11"]);

			DataTable table2 = new Message2().Decode("Hospital  ");
			Assert.Equal("Hospital  ", table2.Rows[0]["Field21"]);

			// the encoding of an empty table, and lines whose trailing spaces are lost
			Assert.Equal(0, new Message1().Decode("").Rows.Count);
			Assert.Equal(0, new Message2().Decode("").Rows.Count);
			// A line cut short is padded back to full width before slicing, so "07a" gives Field12
			// "a ".
			Assert.Equal("a ", new Message1().Decode("07a").Rows[0]["Field12"]);
			Assert.Equal("Hospital  ", new Message2().Decode("Hospital").Rows[0]["Field21"]);
			// A blank int field decodes to DBNull instead of failing.
			Assert.Equal(DBNull.Value, new Message1().Decode("  a ").Rows[0]["Field11"]);
		}

		[Fact]
		public void EncodeRejectsValueLongerThanItsField()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Field21", typeof(string));
			// "HospitalData" is twelve characters against Field21's ten, so Encode throws and
			// names the field.
			table.Rows.Add("HospitalData");

			GeneralMessageException error = Assert.Throws<GeneralMessageException>(() => new Message2().Encode(table));
			Assert.Contains("Field21", error.Message);

			DataTable table1 = new DataTable();
			table1.Columns.Add("Field11", typeof(int));
			table1.Columns.Add("Field12", typeof(string));
			// 100 needs three digits, one more than Field11 holds.
			table1.Rows.Add(100, "a");

			error = Assert.Throws<GeneralMessageException>(() => new Message1().Encode(table1));
			Assert.Contains("Field11", error.Message);
		}
	}
}
