/*
 * Two TextMesh Pro input validators. Each receives the current text, the caret position and the
 * typed character, and returns the character if accepted or (char)0 if rejected. The digit
 * validator appends digits only. The phone validator also accepts only digits and builds a "(123)
 * 456-7890" layout: it appends the digit plus whatever punctuation belongs at the current text
 * length, then moves the caret.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid characters 
            if (ch >= '0' && ch <= '9')
            {
                // Appends at the end of text and advances pos by one, whatever pos was.
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }


    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;

            int length = text.Length;

            // Every index up to the text length is visited, but only the case equal to the length
            // appends. pos ends at the value set by that last case.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:

                        if (i == length) // Last character
                            text = "(" + ch;

                        pos = 2;
                        break;
                    case 1:

                        if (i == length)
                            text += ch;

                        pos = 2;
                        break;
                    case 2:

                        if (i == length)
                            text += ch;

                        pos = 3;
                        break;
                    case 3:

                        // For example, "(12" has length 3, so this case makes "(123) " and sets
                        // pos to 6. Cases 4 and 5 supply the ") " or " " if that text is shorter.
                        if (i == length)
                            text += ch + ") ";

                        pos = 6;
                        break;
                    case 4:

                        if (i == length)
                            text += ") " + ch;

                        pos = 7;
                        break;
                    case 5:

                        if (i == length)
                            text += " " + ch;

                        pos = 7;
                        break;
                    case 6:

                        if (i == length)
                            text += ch;

                        pos = 7;
                        break;
                    case 7:

                        if (i == length)
                            text += ch;

                        pos = 8;
                        break;
                    case 8:

                        if (i == length)
                            text += ch + "-";

                        pos = 10;
                        break;
                    case 9:

                        // For example, "(123) 456" has length 9, so this case makes "(123) 456-7"
                        // with pos 11.
                        if (i == length)
                            text += "-" + ch;

                        pos = 11;
                        break;
                    case 10:

                        if (i == length)
                            text += ch;

                        pos = 11;
                        break;
                    case 11:

                        if (i == length)
                            text += ch;

                        pos = 12;
                        break;
                    case 12:

                        if (i == length)
                            text += ch;

                        pos = 13;
                        break;
                    case 13:

                        if (i == length)
                            text += ch;

                        pos = 14;
                        break;
                }
 
            }   

            // At length 14 or more no case matches, so the text stays unchanged, pos ends at 14,
            // and ch is still returned.
            return ch;
        }
    }
}
