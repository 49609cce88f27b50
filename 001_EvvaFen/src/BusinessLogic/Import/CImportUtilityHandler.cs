/*
 * Splits one delimited text line into fields, with optional wrapper characters around fields, and
 * turns a failed import-engine result into readable text. CSVSplit uses only the first character
 * of the delimiter and of the wrapper, and grows its result array by one slot per field.
 */
using System;
using System.Text;
using Elravik.Import;

namespace EvvaFen.BusinessLogic.Import
{
    class CImportUtilityHandler
    {
        public static string[] CSVSplit(string strInput, string strDelimiter, string strWrapper)
        {
            // A tab can arrive as the two characters backslash and t; this turns it into a real
            // tab character.
            if (strDelimiter == "\\t")
                strDelimiter = "\t";
            // With a wrapper, a trailing space is added so the lookahead at i + 1 stays inside the
            // string on the last real character. The end handling below steps back over it.
            if (strWrapper != "")
                strInput = strInput + " ";

            string[] strReturnValue = new string[0];
            int i = 0;
            int j = 0;
            int k = 0;

            try
            {
                // Without a wrapper, every delimiter ends a field, so "a,b,,c" gives a, b, an
                // empty field and c, and an empty line gives one empty field.
                if (strWrapper == "")
                {
                    for (i = 0; i < strInput.Length; i++)
                    {
                        if ((strInput[i] == strDelimiter[0]))
                        {
                            Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                            strReturnValue[j] = strInput.Substring(k, i - k);
                            k = i + 1;
                            j = j + 1;
                        }
                    }

                    Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                    strReturnValue[j] = strInput.Substring(k, i - k);
                }

                // blnNewLine is true while the scan is inside a wrapped field, where delimiters
                // count as text. i is 0 here because the no-wrapper branch did not run.
                bool blnNewLine = false;
                if ((strWrapper != ""))
                {
                    // A leading wrapper opens the first field, so both the scan position and the
                    // field start move past it.
                    if (strInput[i] == strWrapper[0])
                    {
                        i++;
                        k++;
                        blnNewLine = true;
                    }

                    while (i < strInput.Length)
                    {
                        // A delimiter outside a wrapper closes an unwrapped field, and a wrapper
                        // right after it opens the next field wrapped. For a,"b,c",d this stores a
                        // here and then scans b,c as wrapped text.
                        if ((strInput[i] == strDelimiter[0]) && !blnNewLine)
                        {
                            if (strInput[k] == strWrapper[0])
                                k++;

                            Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                            strReturnValue[j] = strInput.Substring(k, i - k);

                            if ((strInput[i + 1] == strWrapper[0]))
                            {
                                i++;
                                k++;
                                blnNewLine = true;
                            }

                            k = i + 1;
                            j = j + 1;
                        }
                        else if ((strInput[i] == strWrapper[0]) && (strInput[i + 1] == strDelimiter[0]))
                        {
                            // A wrapper followed by a delimiter closes a wrapped field; the scan
                            // then jumps to the first character of the next field.
                            Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                            strReturnValue[j] = strInput.Substring(k, i - k);
                            i = i + 1;
                            i = i + 1;
                            if (i >= strInput.Length)
                                break;

                            // Two wrappers in a row start an empty wrapped field, so in "a","","c"
                            // the middle field comes out empty.
                            if ((strInput[i] == strWrapper[0]) && (strInput[i + 1] == strWrapper[0]))
                            {
                                k = i + 1;
                                blnNewLine = true;
                            }
                            else if ((strInput[i] == strWrapper[0]))
                            {
                                i = i + 1;
                                k = i;
                                blnNewLine = true;
                            }
                            else
                            {
                                // Otherwise the next field is unwrapped. Stepping i back by one
                                // lets the increment below land on that field's first character.
                                blnNewLine = false;
                                i = i - 1;
                                k = i + 1;
                            }

                            j = j + 1;
                        }

                        i = i + 1;
                    }

                    // The loop ends past the padding space, and stepping back twice lands on the
                    // last real character. A closing wrapper there is left out of the final field,
                    // while an unwrapped last character is kept.
                    i = i - 1;
                    i = i - 1;
                    if ((strInput[i] == strWrapper[0]))
                    {
                        Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                        strReturnValue[j] = strInput.Substring(k, i - k);
                    }
                    else
                    {
                        i = i + 1;
                        Array.Resize(ref strReturnValue, strReturnValue.Length + 1);
                        strReturnValue[j] = strInput.Substring(k, i - k);
                    }
                }
            }
            catch
            {
                // Any index error puts the whole input in element zero. If nothing was added yet,
                // element zero is added first, because the array is still empty.
                if (strReturnValue.Length == 0)
                    Array.Resize(ref strReturnValue, 1);
                // With a wrapper set, the stored input includes the trailing space added above.
                strReturnValue[0] = strInput;
            }

            return strReturnValue;
        }

        /// <summary>
        /// Only General and Method results add text; any other ExceptionType gives an empty string.
        /// </summary>
        public static string GetImportEngineErrorMessage(ImportResult importResult)
        {
            StringBuilder message = new StringBuilder();

            if (importResult.ExceptionType == ImportResult.Exception.General)
            {
                message.AppendLine("General exception: " + importResult.GeneralException.ExceptionMessage);
                message.AppendLine("General exception info: " + importResult.GeneralException.Info);
                message.AppendLine();
            }

            if (importResult.ExceptionType == ImportResult.Exception.Method)
            {
                message.AppendLine("Method exception: " + importResult.MethodException.ExceptionMessage);
                message.AppendLine("Method type: " + importResult.MethodException.MethodType);
                // ErrorRow is shown plus one, so row 0 reads as "Row: 1".
                message.AppendLine("Row: " + (importResult.MethodException.ErrorRow + 1));
                message.AppendLine("Column: " + importResult.MethodException.Column);
                message.AppendLine("Content: '" + importResult.MethodException.Content + "'");
                message.AppendLine();
            }

            return message.ToString();
        }
    }
}
