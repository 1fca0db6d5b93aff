using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;


namespace TMPro
{
    /// <summary>
    /// Formats typed digits as "(ddd) ddd-dddd". Typing 1234567890 into an empty field gives "(123)
    /// 456-7890" with the caret at 14.
    /// </summary>
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {

        // Custom text input validation function.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Check to make sure the character is a digit.
            if (ch < '0' || ch > '9') return (char)0;

            // Only digits get here; anything else returned 0 above, with text and pos untouched.
            int length = text.Length;

            // Iterating through the current text.
            for (int i = 0; i < length + 1; i++)
            {
                // Every case from 0 up to length runs, but only the one where i equals length
                // appends. Each case sets pos, so the last one run decides the caret. From length
                // 14 on nothing is appended and pos ends at 14.
                switch (i)
                {
                    case 0:
                        if (i == length)
                        {
                            text = "(" + ch;
                        }

                        pos = 2; // Progress caret position to 2nd digit and ready to insert.
                        break;
                    case 1:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 2; // Progress caret position to 2nd digit and ready to insert.
                        break;
                    case 2:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 3; // Progress caret position to 3rd digit and ready to insert.
                        break;
                    case 3:
                        // The third digit brings ") " with it, so the next digit lands at index 6.
                        if (i == length)
                        {
                            text = text + ch + ") ";
                        }

                        pos = 6; // Progress caret position beyond the ") " part and ready to insert the following character.
                        break;
                    // Typing from empty never yields lengths 1, 4, 5 or 9. These cases add the
                    // missing punctuation instead, e.g. "(123" plus 4 gives "(123) 4".
                    case 4:
                        if (i == length)
                        {
                            text = text + ") " + ch;
                        }

                        pos = 7; // Progress caret position beyond the ") " part and ready to insert the following character.
                        break;
                    case 5:
                        if (i == length)
                        {
                            text = text + " " + ch;
                        }

                        pos = 7; // Progress caret position to 8th digit and ready to insert.
                        break;
                    case 6:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 7; // Progress caret position to 8th digit and ready to insert.
                        break;
                    case 7:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 8; // Progress caret position to number before the '-'  
                        break;
                    case 8:
                        if (i == length)
                        {
                            // The sixth digit brings the '-': "(123) 45" plus 6 gives "(123)
                            // 456-", length 10.
                            text = text + ch + "-";
                        }

                        pos = 10; // Progress caret past the '-' so we can insert the next character.
                        break;
                    case 9:
                        if (i == length)
                        {
                            text = text + "-" + ch;
                        }

                        pos = 11; // Progress caret position to 11th digit so we can insert the next character.
                        break;
                    case 10:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 11; // Progress caret position to 11th digit so we can insert the next character.
                        break;
                    case 11:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 12; // Progress caret position to 12th digit so we can insert the next character.
                        break;
                    case 12:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 13; // Progress caret position to 13th digit so we can insert the next character.
                        break;
                    case 13:
                        if (i == length)
                        {
                            text = text + ch;
                        }

                        pos = 14; // Progress caret position to 14th digit so we can insert the next character.
                        break;
                }
            }

            return ch;
        }

    }
}
