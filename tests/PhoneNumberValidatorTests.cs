/*
 * Types ten digits one at a time into TMP_PhoneNumberValidator. Each digit is accepted, and the
 * text becomes "(123) 456-7890" with the caret at 14.
 */
using TMPro;
using Xunit;

public class PhoneNumberValidatorTests
{
    [Fact]
    public void DigitsTypedOneByOneAreFormattedAndOtherCharactersRefused()
    {
        var validator = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        foreach (var ch in "1234567890")
        {
            Assert.Equal(ch, validator.Validate(ref text, ref pos, ch));
        }
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);

        // A letter returns char 0 and changes neither the text nor the caret.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
    }
}
