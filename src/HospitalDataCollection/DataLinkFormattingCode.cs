using System;
using System.Text;
using System.Data;
namespace Almera.DataCollection.Group1
{
    /// <summary>
    /// One record per line in fixed-width columns: Field11, an int in characters 0-1, then Field12,
    /// a string in characters 2-3, so each line is 4 characters long.
    /// </summary>
    public class Message1
    {
        #region fields

        private FieldDefinition[] fieldsDefinition;
        
        #endregion
        #region init
        
        /// <summary>
        /// structure the message1 fields definition
        /// </summary>
        public Message1()
        {
            //define the fields of message1
            fieldsDefinition = new FieldDefinition[2];

            // From and To are zero-based and both inclusive, so this field is 2 characters wide.
            fieldsDefinition[0] = new FieldDefinition();
            fieldsDefinition[0].Name = "Field11";
            fieldsDefinition[0].From = 0;
            fieldsDefinition[0].To = 1;
            fieldsDefinition[0].FieldType = typeof(int);

            fieldsDefinition[1] = new FieldDefinition();
            fieldsDefinition[1].Name = "Field12";
            fieldsDefinition[1].From = 2;
            fieldsDefinition[1].To = 3;
            fieldsDefinition[1].FieldType = typeof(string);
        }
        #endregion
        #region encode
        /// <summary>
        /// This method fullfills the task of encoding function
        /// </summary>
        /// <param name="dataTable">input data</param>
        /// <returns>encoded returning string</returns>
        public string Encode(DataTable dataTable)
        {
            // Encode never reads From. It writes fields back to back in array order, so the
            // definitions must be in position order, start at 0 and leave no gaps. Each row needs
            // a column named after every field, or the row lookup throws.
            StringBuilder encodedData = new StringBuilder();

            // read selected data
            foreach (DataRow dataRow in dataTable.Rows)
            {
                //run out of every field of the data row
                for (int column = 0; column < fieldsDefinition.Length; column++)
                {
                    //definition of message is from beginning to end of a line
                    object fieldData = dataRow[fieldsDefinition[column].Name];

                    //define the width of every field
                    int length = fieldsDefinition[column].To - fieldsDefinition[column].From+1;
                    //a null field is written as an empty string
                    if (fieldData is string || fieldData is DBNull)
                    {
                        // DBNull becomes an empty string and is written as a field of spaces. For
                        // an int field, Decode reads those spaces back as DBNull.
                        string inputData =Convert.ToString(fieldData);
                        // A value longer than its field is rejected, never truncated.
                        if(inputData.Length>length)
                            throw new GeneralMessageException("The length of "
                                + fieldsDefinition[column].Name +" is too long! ");

                        encodedData.Append(inputData);
                        //pad null spaces in the end of field
                        for (int i = 0; i < length-inputData.Length; i++)
                        {
                            encodedData.Append(" ");
                        }


                    }
                    else if (fieldData is int)
                    {

                        //define the result of data transformation
                        //the length of output format based on the length of message field definition
                        StringBuilder outputData = new StringBuilder();
                        // The format has one zero per character, so ints get leading zeros. For
                        // width 2 the format is "00": 7 becomes "07", while 123, or -5 as "-05",
                        // is too long and throws.
                        for (int i = 0; i < length; i++)
                        {
                            outputData.Append("0");
                        }
                        int inputData = (int)fieldData;
                        string formattedData = inputData.ToString(outputData.ToString());
                        if (formattedData.Length > length)
                            throw new GeneralMessageException("The length of "
                                + fieldsDefinition[column].Name + " is too long! ");
                        encodedData.Append(formattedData);
                    }
                }
                // Every row ends with a line break. The last one is removed below, so an empty
                // table encodes to an empty string.
                encodedData.Append("\n");
            }

            // Delete the last line break
            string encodedResult = encodedData.ToString();
            if (encodedResult.EndsWith("\n"))
            {
                encodedResult = encodedResult.Substring(0, encodedResult.Length - 1);
            }

            return encodedResult;
        }
        #endregion

        #region decode
        /// <summary>
        /// run the commands to decode the input data from server 
        /// </summary>
        /// <param name="data">encoded input data</param>
        /// <returns>decoded data table</returns>
        public DataTable Decode(string data)
        {
            //decoded output data format
            DataTable dataTable = new DataTable();

            //define colums for output data
            for (int column = 0; column < fieldsDefinition.Length; column++)
            {
                //use the name property as the column name
                DataColumn dc = new DataColumn(fieldsDefinition[column].Name, fieldsDefinition[column].FieldType);
                dataTable.Columns.Add(dc);
            }

            //split the input at the line break \n, which separates the lines in a table
            //and then use them to read each line individually
            string[] lines = data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty lines were dropped by the split and produce no rows.
            foreach (string input in lines)
            {
                //every line in a table is a data row
                DataRow newRow = dataTable.NewRow();
                // String fields keep their padding, so "A" encoded into a width-2 field decodes as
                // "A ". Int fields accept surrounding spaces ("7 " gives 7), and any other
                // non-digit text throws FormatException.
                for (int column = 0; column < fieldsDefinition.Length; column++)
                {
                    // Padding to To+1 lets a short line read as spaces instead of making Substring
                    // throw; characters past To are ignored. For example, the line "7" gives
                    // Field11 "7 " and Field12 "  ".
                    string fieldData = input.PadRight(fieldsDefinition[column].To + 1).Substring(fieldsDefinition[column].From, fieldsDefinition[column].To - fieldsDefinition[column].From+1);
                    
                    //validate the data type
                    if(fieldsDefinition[column].FieldType == typeof(string))
                    {
                        //the runtime data type
                        newRow[fieldsDefinition[column].Name] = fieldData;
                    }
                    else if(fieldsDefinition[column].FieldType == typeof(int))
                    {
                        //transfer string to int, a blank field is null
                        newRow[fieldsDefinition[column].Name] = fieldData.Trim().Length == 0 ? (object)DBNull.Value : Convert.ToInt32(fieldData);
                    }
                }
                //transfer every row data to the table
                dataTable.Rows.Add(newRow);
            }

            return dataTable;
        }
        #endregion
    }

    /// <summary>
    /// A single string field, Field21, in characters 0-9, so each line is 10 characters long.
    /// </summary>
    public class Message2
    {
        #region fields

        private FieldDefinition[] fieldsDefinition;
        
        #endregion
        #region init
        /// <summary>
        /// structure the message2 fields definition
        /// </summary>
        public Message2()
        {
            //define the fields of message2
            fieldsDefinition = new FieldDefinition[1];
            
            fieldsDefinition[0] = new FieldDefinition();
            fieldsDefinition[0].Name = "Field21";
            fieldsDefinition[0].From = 0;
            fieldsDefinition[0].To = 9;
            fieldsDefinition[0].FieldType=typeof(string);
        }
        #endregion
        #region encode
        /// <summary>
        /// This method fullfills the task of encoding function
        /// </summary>
        /// <param name="dataTable">input data</param>
        /// <returns>encoded returning string</returns>
        public string Encode(DataTable dataTable)
        {
            // Follows the same rules as Message1.Encode: fields are written back to back in array
            // order, padded with spaces or zeros, and values that are too long throw.
            StringBuilder encodedData = new StringBuilder();

            // read selected data
            foreach (DataRow dataRow in dataTable.Rows)
            {
                //run out of every field of the data row
                for (int column = 0; column < fieldsDefinition.Length; column++)
                {
                    //definition of message is from beginning to end of a line
                    object fieldData = dataRow[fieldsDefinition[column].Name];

                    //define the width of every field
                    int length = fieldsDefinition[column].To - fieldsDefinition[column].From + 1;
                    //a null field is written as an empty string
                    if (fieldData is string || fieldData is DBNull)
                    {
                        string inputData = Convert.ToString(fieldData);
                        if (inputData.Length > length)
                            throw new GeneralMessageException("The length of "
                                + fieldsDefinition[column].Name + " is too long! ");

                        encodedData.Append(inputData);
                        //pad null spaces in the end of field
                        for (int i = 0; i < length - inputData.Length; i++)
                        {
                            encodedData.Append(" ");
                        }


                    }
                    else if (fieldData is int)
                    {

                        //define the result of data transformation
                        //the length of output format based on the length of message field definition
                        StringBuilder outputData = new StringBuilder();
                        for (int i = 0; i < length; i++)
                        {
                            outputData.Append("0");
                        }
                        int inputData = (int)fieldData;
                        string formattedData = inputData.ToString(outputData.ToString());
                        if (formattedData.Length > length)
                            throw new GeneralMessageException("The length of "
                                + fieldsDefinition[column].Name + " is too long! ");
                        encodedData.Append(formattedData);
                    }
                }
                encodedData.Append("\n");
            }

            // Delete the last line break
            string encodedResult = encodedData.ToString();
            if (encodedResult.EndsWith("\n"))
            {
                encodedResult = encodedResult.Substring(0, encodedResult.Length - 1);
            }

            return encodedResult;
        }
        #endregion

        #region decode
        /// <summary>
        /// run the commands to decode the input data from server 
        /// </summary>
        /// <param name="data">encoded input data</param>
        /// <returns>decoded data table</returns>
        public DataTable Decode(string data)
        {
            //decoded output data format
            DataTable dataTable = new DataTable();

            //define colums for output data
            for (int column = 0; column < fieldsDefinition.Length; column++)
            {
                //use the name property as the column name
                DataColumn dc = new DataColumn(fieldsDefinition[column].Name, fieldsDefinition[column].FieldType);
                dataTable.Columns.Add(dc);
            }

            //split the input at the line break \n, which separates the lines in a table
            //and then use them to read each line individually
            string[] lines = data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string input in lines)
            {
                //every line in a table is a data row
                DataRow newRow = dataTable.NewRow();
                for (int column = 0; column < fieldsDefinition.Length; column++)
                {
                    // A short line is padded, so a 3-character line yields Field21 with 7 trailing
                    // spaces, which are kept.
                    string fieldData = input.PadRight(fieldsDefinition[column].To + 1).Substring(fieldsDefinition[column].From, fieldsDefinition[column].To - fieldsDefinition[column].From + 1);

                    //validate the data type
                    if (fieldsDefinition[column].FieldType == typeof(string))
                    {
                        //the runtime data type
                        newRow[fieldsDefinition[column].Name] = fieldData;
                    }
                    else if (fieldsDefinition[column].FieldType == typeof(int))
                    {
                        //transfer string to int, a blank field is null
                        newRow[fieldsDefinition[column].Name] = fieldData.Trim().Length == 0 ? (object)DBNull.Value : Convert.ToInt32(fieldData);
                    }
                }
                //transfer every row data to the table
                dataTable.Rows.Add(newRow);
            }

            return dataTable;
        }
    }
    #endregion

    #region private class

    /// <summary>
    /// Describes one field of a line by name, zero-based inclusive character range and column type.
    /// </summary>
    class FieldDefinition
    {
        public string Name;
        public int From;
        public int To;
        public Type FieldType;
    }
    #endregion

    /// <summary>
    /// Thrown by Encode when a value does not fit the width of its field.
    /// </summary>
    public class GeneralMessageException :ApplicationException
    {
        public GeneralMessageException(string message)
            : base(message)
        {
        }
    }


}
